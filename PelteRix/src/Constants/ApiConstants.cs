/*
 * Request paths, reply texts and XML templates for the app's server calls. Most calls come in
 * pairs: a path to the jsmdirect.exe CGI program and an _EF twin that routes the same query tail
 * through /ef/api/v1/jsm/proxy. A few EF twins take query parameters instead, and newer features
 * such as Geiger search, read-event validation and session reset have only /ef/api paths.
 * Templates use two placeholder styles: numbered {0} items meant for string.Format, and named
 * tokens such as {RFDTAGID} that must be replaced as text.
 */
namespace PelteRix.Constants
{
	public static class ApiConstants
	{
		/// <summary>
		/// Has slashes at both ends, so it sits between a base and a file name with no extra
		/// separators.
		/// </summary>
		public const string IMAGE_FOLDER_PATH = "/rfidimages/";

		/// <summary>
		/// Legacy CGI form; its twin below differs only in the prefix, with everything after the
		/// question mark copied unchanged.
		/// </summary>
		public const string GET_EMPLOYEES_LIST = "/cgi-bin-jsmdirect/jsmdirect.exe?RFDOBJECTSYNC+RFDEXEC(PHYINVINIT)+RFDTABLE(EMPLOYEE)";
      
		public const string GET_EMPLOYEES_LIST_EF = "/ef/api/v1/jsm/proxy?RFDOBJECTSYNC+RFDEXEC(PHYINVINIT)+RFDTABLE(EMPLOYEE)";
        
		/// <summary>
		/// Ends with a slash, so the identifier is appended as the last path segment.
		/// </summary>
		public const string GET_PROVISIONING_DATA = "/ef/api/v1/mobile-device/settings/";

		/// <summary>
		/// The three search paths end in searchString=, so the search text is appended directly and
		/// must be URL-encoded first, or a space or ampersand would split or change the query.
		/// </summary>
		public const string GET_PRODUCT_LIST_DATA = "/ef/api/v1/search/products?searchString=";

		public const string GET_LOCATION_LIST_DATA = "/ef/api/v1/search/location-items?searchString=";

		public const string GET_ASSET_LIST_DATA = "/ef/api/v1/search/assets?searchString=";

		public const string GET_PRIMARY_LOCATION = "/cgi-bin-jsmdirect/jsmdirect.exe?RFDOBJECTSYNC+RFDEXEC(PHYINVINIT)+RFDTABLE(LOCATION)";

		public const string GET_PRIMARY_LOCATION_EF = "/ef/api/v1/jsm/proxy?RFDOBJECTSYNC+RFDEXEC(PHYINVINIT)+RFDTABLE(LOCATION)";

		/// <summary>
		/// Takes one string.Format argument, the primary location, with the record limit already in
		/// the path. The EF form below takes two, location then limit, as query parameters:
		/// string.Format(GET_PRIMARY_LOCATION_INVENTORY_EF, "WH1", 500) gives
		/// ?primaryLocation=WH1&amp;locationLimit=500.
		/// </summary>
		public const string GET_PRIMARY_LOCATION_INVENTORY = "/cgi-bin-jsmdirect/jsmdirect.exe?RFDOBJECTSYNC+RFDEXEC(PHYINVINIT)+RFDTABLE(INVENTORYLEVEL)+RFDREQPRI({0})+RFDSTRLV2()+RFDSTRLV3()+RFDSTRLV4()+RFDSTRLV5()+RFDMAXREC(5000)";

		public const string GET_PRIMARY_LOCATION_INVENTORY_EF = "/ef/api/v1/inventory-levels?primaryLocation={0}&locationLimit={1}";

		/// <summary>
		/// {0} fills the RFDLVL1 argument in both forms.
		/// </summary>
		public const string GET_PRIMARY_LOCATION_INVENTORY_LABELS = "/cgi-bin-jsmdirect/jsmdirect.exe?RFDTAGIDVERIFY+RFDEXEC(LOCATIONS)+RFDLVL1({0})";

		public const string GET_PRIMARY_LOCATION_INVENTORY_LABELS_EF = "/ef/api/v1/jsm/proxy?RFDTAGIDVERIFY+RFDEXEC(LOCATIONS)+RFDLVL1({0})";

		public const string GET_SERVER_TEST = "/cgi-bin-jsmdirect/jsmdirect.exe?RFDMAPTAGSTOBIN+RFDEXEC(SERVER_TEST)";

        public const string GET_SERVER_TEST_EF = "/ef/api/v1/jsm/proxy?RFDMAPTAGSTOBIN+RFDEXEC(SERVER_TEST)";

		public const string POST_TAG_RESOLVE = "/cgi-bin-jsmdirect/jsmdirect.exe?RFDOBJECTSYNC+RFDEXEC(VERIFYTAGINFO)";

		public const string POST_TAG_RESOLVE_EF = "/ef/api/v1/jsm/proxy?RFDOBJECTSYNC+RFDEXEC(VERIFYTAGINFO)";

		public const string POST_TAG_ASSET_DECOMMISSION = "/cgi-bin-jsmdirect/jsmdirect.exe?RFDMAPTAGSTOBIN+RFDEXEC(DECOMMISSION)";

		public const string POST_TAG_ASSET_DECOMMISSION_EF = "/ef/api/v1/jsm/proxy?RFDMAPTAGSTOBIN+RFDEXEC(DECOMMISSION)";

		/// <summary>
		/// Named tokens such as {RFDBINID} are not valid string.Format items, so these templates
		/// must be filled by text replacement; passing one to string.Format throws FormatException.
		/// </summary>
		public const string POST_TAG_MAPPING_CONTAINER = "/cgi-bin-jsmdirect/jsmdirect.exe?RFDMAPTAGSTOBIN+RFDEXEC(MAPBIN)+RFDBINID({RFDBINID})+RFDBINOVR({RFDBINOVR})";

		public const string POST_TAG_MAPPING_CONTAINER_EF = "/ef/api/v1/jsm/proxy?RFDMAPTAGSTOBIN+RFDEXEC(MAPBIN)+RFDBINID({RFDBINID})+RFDBINOVR({RFDBINOVR})";

		/// <summary>
		/// Identical to the product template except that RFDUPDINV is fixed to Y here instead of
		/// being a token.
		/// </summary>
		public const string POST_TAG_LOCATION_COMMISSION_TEMPLATE = "/cgi-bin-jsmdirect/jsmdirect.exe?RFDMAPITEMTOTAG+RFDIID({RFDIID})+RFDTAGID({RFDTAGID})+RFDLVL1({RFDLVL1})+RFDLVL2({RFDLVL2})+RFDLVL3({RFDLVL3})+RFDLVL4({RFDLVL4})+RFDLVL5({RFDLVL5})+RFDLOCLOT({RFDLOCLOT})+RFDLTCODE({RFDLTCODE})+RFDQTY1({RFDQTY1})+RFDUPDINV(Y)+RFDLHAPPL(AT)+RFDLHMODE(NEW)";

		public const string POST_TAG_LOCATION_COMMISSION_TEMPLATE_EF = "/ef/api/v1/jsm/proxy?RFDMAPITEMTOTAG+RFDIID({RFDIID})+RFDTAGID({RFDTAGID})+RFDLVL1({RFDLVL1})+RFDLVL2({RFDLVL2})+RFDLVL3({RFDLVL3})+RFDLVL4({RFDLVL4})+RFDLVL5({RFDLVL5})+RFDLOCLOT({RFDLOCLOT})+RFDLTCODE({RFDLTCODE})+RFDQTY1({RFDQTY1})+RFDUPDINV(Y)+RFDLHAPPL(AT)+RFDLHMODE(NEW)";

		public const string GET_LOT_STATUS = "/cgi-bin-jsmdirect/jsmdirect.exe?RFDTAGIDVERIFY+RFDEXEC(LOTSTATUS)";

		public const string GET_LOT_STATUS_EF = "/ef/api/v1/jsm/proxy?RFDTAGIDVERIFY+RFDEXEC(LOTSTATUS)";

		public const string POST_TAG_MOVEMENT = "/cgi-bin-jsmdirect/jsmdirect.exe?RFDSUGGESTEDLOCATION+RFDEXEC(MOVE)";

		public const string POST_TAG_MOVEMENT_EF = "/ef/api/v1/jsm/proxy?RFDSUGGESTEDLOCATION+RFDEXEC(MOVE)";

		// SUCCESS MESSAGE CONTAINER MAP
		public const string SUCCESS_MESSAGE_CONTAINER_MAP = "TAGIDS HAVE BEEN SUCCESSFULLY MAPPED TO";

		// TAG TYPES
		public const string TAG_TYPE_EMPLOYEE = "EMPLOYEE";
		/// <summary>
		/// Tag type values are uppercase, and C# string equality is case-sensitive by default, so
		/// "Product" would not match.
		/// </summary>
		public const string TAG_TYPE_PRODUCT = "PRODUCT";
		public const string TAG_TYPE_ASSET = "ASSET";
		public const string TAG_TYPE_LOCATION = "LOCATION";
		public const string TAG_TYPE_LOCATION_WITHOUT_LIST = "LOCATION_WITHOUT_LIST";
		public const string TAG_TYPE_LOCATION_ONLY_LIST = "LOCATION_ONLY_LIST";
		public const string TAG_TYPE_GTIN = "GTIN";
        public const string TAG_TYPE_NOT_MAPPED = "";
        /// <summary>
        /// Mixed case, unlike the uppercase tag types above.
        /// </summary>
        public const string LIST_TYPE_LOT_STATUS = "LotStatus";

		/// <summary>
		/// A string.Format template that wraps one status in a CommissionResponseMessage element;
		/// the status must be XML-escaped, because an ampersand would make the result malformed.
		/// </summary>
		public const string ASSET_COMMISSION_RESP_XML_TEMPLATE = "<CommissionResponseMessage><Status>{0}</Status></CommissionResponseMessage>";
		// Asset Commissioning Request
		public const string ASSET_COMMISSION_REQUEST_TEMPLATE = "/cgi-bin-jsmdirect/jsmdirect.exe?RFDMAPITEMTOTAG+RFDEXEC(ASSET)+RFDASSTID({ASSET})+RFDTAGID({TAGID})+RFDLVL1({RFDLVL1})+RFDLVL2({RFDLVL2})+RFDLVL3({RFDLVL3})+RFDLVL4({RFDLVL4})+RFDLVL5({RFDLVL5})+RFDLOCLOT()+RFDLTCODE()+RFDQTY1({RFDQTY1})+RFDUPDINV({RFDUPDINV})+RFDLHAPPL(AT)+RFDLHMODE(NEW)";

		/// <summary>
		/// Unlike the product template, RFDLOCLOT and RFDLTCODE are empty and the tag token is
		/// {TAGID}. string.Replace is case-sensitive, so {TAGID}, {RFDTAGID} and {TagID} must each
		/// be replaced with their exact spelling.
		/// </summary>
		public const string ASSET_COMMISSION_REQUEST_TEMPLATE_EF = "/ef/api/v1/jsm/proxy?RFDMAPITEMTOTAG+RFDEXEC(ASSET)+RFDASSTID({ASSET})+RFDTAGID({TAGID})+RFDLVL1({RFDLVL1})+RFDLVL2({RFDLVL2})+RFDLVL3({RFDLVL3})+RFDLVL4({RFDLVL4})+RFDLVL5({RFDLVL5})+RFDLOCLOT()+RFDLTCODE()+RFDQTY1({RFDQTY1})+RFDUPDINV({RFDUPDINV})+RFDLHAPPL(AT)+RFDLHMODE(NEW)";
		public const string PRODUCT_COMMISSION_REQUEST_TEMPLATE = "/cgi-bin-jsmdirect/jsmdirect.exe?RFDMAPITEMTOTAG+RFDIID({RFDIID})+RFDTAGID({RFDTAGID})+RFDLVL1({RFDLVL1})+RFDLVL2({RFDLVL2})+RFDLVL3({RFDLVL3})+RFDLVL4({RFDLVL4})+RFDLVL5({RFDLVL5})+RFDLOCLOT({RFDLOCLOT})+RFDLTCODE({RFDLTCODE})+RFDQTY1({RFDQTY1})+RFDUPDINV({RFDUPDINV})+RFDLHAPPL(AT)+RFDLHMODE(NEW)";

		public const string PRODUCT_COMMISSION_REQUEST_TEMPLATE_EF = "/ef/api/v1/jsm/proxy?RFDMAPITEMTOTAG+RFDIID({RFDIID})+RFDTAGID({RFDTAGID})+RFDLVL1({RFDLVL1})+RFDLVL2({RFDLVL2})+RFDLVL3({RFDLVL3})+RFDLVL4({RFDLVL4})+RFDLVL5({RFDLVL5})+RFDLOCLOT({RFDLOCLOT})+RFDLTCODE({RFDLTCODE})+RFDQTY1({RFDQTY1})+RFDUPDINV({RFDUPDINV})+RFDLHAPPL(AT)+RFDLHMODE(NEW)";

		/// <summary>
		/// Fills only {EMPUniqueID} and {TagID}, with no location levels or quantity.
		/// </summary>
		public const string EMPLOYEE_COMMISSION_REQUEST_TEMPLATE = "/cgi-bin-jsmdirect/jsmdirect.exe?RFDMAPITEMTOTAG+RFDEXEC(EMPLOYEE)+RFDIID({EMPUniqueID})+RFDTAGID({TagID})";

		public const string EMPLOYEE_COMMISSION_REQUEST_TEMPLATE_EF = "/ef/api/v1/jsm/proxy?RFDMAPITEMTOTAG+RFDEXEC(EMPLOYEE)+RFDIID({EMPUniqueID})+RFDTAGID({TagID})";

		/// <summary>
		/// {id} is a lowercase named token in the path, filled by replacement like the other named
		/// templates.
		/// </summary>
		public const string FETCH_NEXT_TAGID_ENCODING = "/ef/api/v1/commissioning/next-tag/{id}";

		/// <summary>
		/// The only v2 path among these constants.
		/// </summary>
		public const string POST_DIAGNOSTIC_LOG = "/ef/api/v2/rfddtag";

		/// <summary>
		/// Example: two children from the child template are concatenated and passed as {0}, giving
		/// &lt;LotStatuses&gt;&lt;LotStatus Key='A' Value='Open'&gt;&lt;/LotStatus&gt;&lt;LotStatus
		/// Key='B' Value='Hold'&gt;&lt;/LotStatus&gt;&lt;/LotStatuses&gt;.
		/// </summary>
		public const string LOTSTATUS_PARENT_XML_TEMPLATE = "<LotStatuses>{0}</LotStatuses>";
		/// <summary>
		/// Key and Value sit in single-quoted attributes, so an apostrophe, ampersand or less-than
		/// sign must be escaped before formatting, or the XML is malformed.
		/// </summary>
		public const string LOTSTATUS_CHILD_XML_TEMPLATE = "<LotStatus Key='{0}' Value='{1}'></LotStatus>";

		/// <summary>
		/// Keep the two spaces after Connect if this text is compared for equality.
		/// </summary>
		public const string ERROR_READER_ALREADY_CONNECTED = "Connect :  Cannot connect again. Try Reconnect()";
		public const string ERROR_TAG_ACTION_RESPONSE = "ERROR";

		public const string UDA_PASSWORD_TYPE_KEY_NAME = "PSWD";
		public const string UDA_USERNAME_TYPE_KEY_NAME = "USERID";

		public const string APP_PAGE_NAME_SCAN = "rfidscan";
		public const string APP_PAGE_NAME_PRIMARY_LOCATION = "primarylocation";
		public const string APP_PAGE_NAME_LOCATION_LEVELS = "locationlevels";
		public const string APP_PAGE_NAME_IMAGE_FULL = "imagefull";
		public const string APP_PAGE_NAME_SETTINGS = "settings";

		public const string TAG_LOADING_DETAIL_TEXT_TEMPLATE = "Loading...";
		public const string TAG_UPDATING_DETAIL_TEXT_TEMPLATE = "Updating...";
		/// <summary>
		/// As a const, this value is copied into every caller at compile time, so code compiled
		/// against it must be rebuilt when it changes.
		/// </summary>
		public const bool ALLOW_DUPLICATE_READ = false;

		public const int EPC_OFFSET = 2;
		/// <summary>
		/// Kept as a string so the leading zeros count in comparisons; the number 1 or the text "1"
		/// would not match.
		/// </summary>
		public const string ENCODING_ERROR_CODE = "001";

		/// <summary>
		/// Filled by replacing named tokens, never by string.Format. Outer and counter tokens are
		/// distinct: replacing {ID} leaves {ECID} untouched, because {ID} does not occur inside it.
		/// The verbatim value starts with a newline, which XML allows before the root element when
		/// there is no declaration. Every substituted value, such as the regex pattern, must be
		/// XML-escaped.
		/// </summary>
		public const string SETTINGS_PUT_TEMPLATE = @"
<MobileDeviceSetting>
    <ID>{ID}</ID>
    <Name>{Name}</Name>
    <PelteRixServer>{PelteRixServer}</PelteRixServer>
    <ServerTimeout>{ServerTimeout}</ServerTimeout>
    <DeviceID>{DeviceID}</DeviceID>
    <SendDeviceID>{SendDeviceID}</SendDeviceID>
    <UsePartID>{UsePartID}</UsePartID>
    <AllowProductCommissioning>{AllowProductCommissioning}</AllowProductCommissioning>
    <AllowAssetCommissioning>{AllowAssetCommissioning}</AllowAssetCommissioning>
    <AllowEmployeeCommissioning>{AllowEmployeeCommissioning}</AllowEmployeeCommissioning>
    <AllowLocationCommissioning>{AllowLocationCommissioning}</AllowLocationCommissioning>
    <EnableInventoryCommissioning>{EnableInventoryCommissioning}</EnableInventoryCommissioning>
    <RfAttenuation>{RfAttenuation}</RfAttenuation>
    <EncodingCounter>
        <ID>{ECID}</ID>
        <Name>{ECName}</Name>
        <Prefix>{ECPrefix}</Prefix>
        <HexValue>{HexValue}</HexValue>
    </EncodingCounter>
    <EncodeWhenCommissioning>{EncodeWhenCommissioning}</EncodeWhenCommissioning>
    <AllowEncodingToggle>{AllowEncodingToggle}</AllowEncodingToggle>
    <AllowGrouping>{AllowGrouping}</AllowGrouping>
    <ShowUnmappedTags>{ShowUnmappedTags}</ShowUnmappedTags>
    <UseEfApis>{UseEfApis}</UseEfApis>
    <GeigerSearchListTagLimit>{GeigerSearchListTagLimit}</GeigerSearchListTagLimit>
    <GeigerDisplayAttribute>{GeigerDisplayAttribute}</GeigerDisplayAttribute>
    <GeigerDefaultSearchFieldKey>{GeigerDefaultSearchFieldKey}</GeigerDefaultSearchFieldKey>
    <GeigerLocateModeName>{GeigerLocateModeName}</GeigerLocateModeName>
	<GeigerValidateModeName>{GeigerValidateModeName}</GeigerValidateModeName>
	<GeigerHideLocateModeButton>{GeigerHideLocateModeButton}</GeigerHideLocateModeButton>
	<GeigerHideValidateModeButton>{GeigerHideValidateModeButton}</GeigerHideValidateModeButton>
	<GeigerQuickSearchMode>{GeigerQuickSearchMode}</GeigerQuickSearchMode>
	<GeigerQuickSearchRegexPattern>{GeigerQuickSearchRegexPattern}</GeigerQuickSearchRegexPattern>
    <SessionTimeout>{SessionTimeout}</SessionTimeout>
    <GeigerShowUnexpectedValidationItems>{GeigerShowUnexpectedValidationItems}</GeigerShowUnexpectedValidationItems>
</MobileDeviceSetting>";
		public const string SUCCESSFUL_DECOMMISSION_MSG = "SUCCESSFULLY DECOMMISSIONED";
		/// <summary>
		/// SUCCESSFULLY MAPPED also occurs inside SUCCESS_MESSAGE_CONTAINER_MAP, so a Contains
		/// check for this text matches container-map text as well.
		/// </summary>
		public const string SUCCESSFUL_COMMISSION_MSG = "SUCCESSFULLY MAPPED";
		public const string SESSION_SYNC_ENDPOINT = "/cgi-bin-jsmdirect/jsmdirect.exe?RFDOBJECTSYNC+RFDEXEC(PHYINVSYNC)";
		public const string SESSION_SYNC_ENDPOINT_EF = "/ef/api/v1/jsm/proxy?RFDOBJECTSYNC+RFDEXEC(PHYINVSYNC)";
		/// <summary>
		/// {0} goes into RFDMAXREC here and into the maxRecords query value in the EF form below.
		/// </summary>
		public const string SESSION_SYNC_ENDPOINT_DATA = "/cgi-bin-jsmdirect/jsmdirect.exe?RFDOBJECTSYNC+RFDEXEC(PHYINVSYNC)+RFDMAXREC({0})";
		public const string SESSION_SYNC_ENDPOINT_DATA_EF = "/ef/api/v1/pi/session-sync?maxRecords={0}";
		/// <summary>
		/// The reset, location-info and count-summary paths have no jsmdirect.exe counterpart.
		/// </summary>
		public const string INVENTORY_RESET_ENDPOINT = "/ef/api/v1/pi/session-reset";
		public const string LOCATION_DATA_COUNT = "/ef/api/v1/pi/location-info";
		public const string COMMIT_SESSION_ENDPOINT = "/cgi-bin-jsmdirect/jsmdirect.exe?RFDOBJECTSYNC+RFDEXEC(PHYINVCOMMIT)";
		public const string COMMIT_SESSION_ENDPOINT_EF = "/ef/api/v1/jsm/proxy?RFDOBJECTSYNC+RFDEXEC(PHYINVCOMMIT)";
		/// <summary>
		/// Sits under /ef/api with no version segment, unlike the v1 and v2 paths.
		/// </summary>
		public const string EF_VERSION_CHECK = "/ef/api/SrcAgentSync/ServerTest";
        public const string PI_SESSION_COUNT_SUMMARY = "/ef/api/v1/pi/submit-summary";
		/// <summary>
		/// The Geiger, read-event validation and location query paths are EF-only as well, and none
		/// of them has a placeholder.
		/// </summary>
		public const string GEIGER_SEARCH_FILTER_FIELDS = "/ef/api/v1/geiger/search-filter/fields";
		public const string GEIGER_SEARCH_FILTER_VALUES = "/ef/api/v1/geiger/search-filter/values";
		public const string GEIGER_SEARCH_LIST = "/ef/api/v1/geiger/search-list";
		public const string GEIGER_DISPLAY_ATTRIBUTES = "/ef/api/v1/geiger/display-attributes";
		public const string READ_EVENT_VALIDATION = "/ef/api/v1/read-event-validation";
		public const string GEIGER_SEARCH_LIST_VALIDATION_RESULT = "/ef/api/v1/geiger/search-list-validation-result";
		public const string ENTITY_CREATION_LOCATION_QUERY = "/ef/api/v1/pelterix/location";
	}
}
