/*
 * Moves device provisioning data between a local database and the remote API. Scanned items and
 * server details are written to and read from the local store only. Mobile device settings travel
 * both ways. SaveApplicationSettingsAsync fills an XML template from the caller's settings, sends
 * it to the server with a PUT, flattens the server's reply into a local settings record and stores
 * it there. FindApplicationSettingsAsync reads that stored record back, so it returns
 * server-confirmed values only after a save has run. The two injected repositories are the only
 * state the methods share.
 */
using System;
using System.Threading.Tasks;
using PelteRix.Models.Provisioning;
using PelteRix.DB.Models;
using PelteRix.DAO.Contracts;
using PelteRix.Repository.Contracts;
using PelteRix.Utils.Enums;
using System.Collections.Generic;
using System.Security;
using PelteRix.Models.Geiger;

namespace PelteRix.DAO.Implementations
{
    /// <summary>
    /// ProvisioningDAO Class implements the IProvisioningDAO Interface
    /// Class to interact with <see cref="ISQLliteRepository"/> and <see cref="IApisRepository"/> to save provisioning data, server details and application settings
    /// </summary>
    public class ProvisioningDAO : IProvisioningDAO
    {

        /// <summary>
        /// Local store behind every method that does not call the server: scanned items, the
        /// flattened settings record and server details.
        /// </summary>
        private readonly ISQLliteRepository _localDatabase;
        /// <summary>
        /// Remote API client used for the settings GET and PUT and for the two Geiger list
        /// requests.
        /// </summary>
        private readonly IApisRepository _apisRepository;

        /// <summary>
        /// Initializes a new instance of the <see cref="ProvisioningDAO"/> class.
        /// </summary>
        /// <param name="localDatabase">Instance of <see cref="ISQLliteRepository"/></param>
        /// <param name="apisRepository">Instance of <see cref="IApisRepository"/></param>
        public ProvisioningDAO(ISQLliteRepository localDatabase, IApisRepository apisRepository)
        {
            // Both dependencies are stored as given, with no checks.
            _localDatabase       = localDatabase;
            // The same API client instance serves every remote call made by this class.
            _apisRepository      = apisRepository;
        }


        /// <summary>
        /// Saves the Provisioning Data In Local Database
        /// </summary>
        /// <returns>The Provisioning Data isSaved.</returns>
        /// <param name="provisioning">Provisioning OBJ</param>
        public async Task<bool> SaveProvisioningData(ScannedItems provisioning)
        {
            // The return value is the store's own success flag for this save.
            bool isSaved = await _localDatabase.SaveDataAsync(provisioning);
            IEnumerable<ScannedItems> dataLocal = await _localDatabase.GetDataAsync();
            // The result depends only on the save call's flag, not on the data read back on the
            // line above.
            return isSaved;
        }

        /// <summary>
        /// Gets the settings async.
        /// </summary>
        /// <returns>The Application settings.</returns>
        public async Task<MobileDeviceSetting> GetApplicationSettingsAsync(string urlString)
        {
            // The URL is used exactly as the caller passes it. The Geiger methods below prepend
            // App.API_BASE_URL to a fixed path, but this method adds nothing to it.
            MobileDeviceSetting response = await _apisRepository.GetAsync<MobileDeviceSetting>(urlString, "");
            return response;
        }

        /// <summary>
        /// Find the application settings async.
        /// </summary>
        /// <returns>The application settings.</returns>
        public async Task<DB.Models.ApplicationSettings.ApplicationSettings> FindApplicationSettingsAsync()
        {
            // Reads the record that SaveApplicationSettingsAsync last stored, which holds the
            // server's reply rather than the values the caller sent.
            DB.Models.ApplicationSettings.ApplicationSettings accountDTO = await _localDatabase.GetApplicationSettingsAsync();
            return accountDTO;
        }

        /// <summary>
        /// Saves/updates the application settings in our local database async.
        /// </summary>
        /// <returns>The application settings async.</returns>
        /// <param name="settings">Settings.</param>
        public async Task<DB.Models.ApplicationSettings.ApplicationSettings> SaveApplicationSettingsAsync(MobileDeviceSetting settings)
        {
            // Each brace token is a placeholder that a Replace call below swaps for a value.
            // Replace changes every occurrence. No token appears inside another, since "{ID}" does
            // not occur in "{DeviceID}" or "{ECID}", so the order of the Replace calls does not
            // affect the result. The order of elements in the request body comes from this
            // template alone.
            string xmlData = 
                        @"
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

            // These values are inserted with XML escaping as their only conversion. A null here has
            // nothing to substitute, and these fields get no null fallback.
            xmlData = xmlData.Replace("{ID}", SecurityElement.Escape(settings.ID));
            // SecurityElement.Escape turns the XML special characters into entity references, so a
            // name such as "A&B" is sent as "A&amp;B" and cannot break the document.
            xmlData = xmlData.Replace("{Name}", SecurityElement.Escape(settings.Name));
            xmlData = xmlData.Replace("{PelteRixServer}", SecurityElement.Escape(settings.PelteRixServer));
            // ServerTimeout is a string here and is inserted as text, not converted to a number.
            xmlData = xmlData.Replace("{ServerTimeout}", SecurityElement.Escape(settings.ServerTimeout));
            xmlData = xmlData.Replace("{DeviceID}", SecurityElement.Escape(settings.DeviceID));
            // ToLower gives the lowercase form used in xs:boolean, so "True" becomes "true". It is
            // called before any null check, so a null flag throws NullReferenceException before
            // any request is sent.
            xmlData = xmlData.Replace("{SendDeviceID}", SecurityElement.Escape(settings.SendDeviceID.ToLower()));
            xmlData = xmlData.Replace("{UsePartID}", SecurityElement.Escape(settings.UsePartID.ToLower()));
            // The four commissioning flags follow the same lowercase-then-escape rule as
            // SendDeviceID.
            xmlData = xmlData.Replace("{AllowProductCommissioning}", SecurityElement.Escape(settings.AllowProductCommissioning.ToLower()));
            xmlData = xmlData.Replace("{AllowAssetCommissioning}", SecurityElement.Escape(settings.AllowAssetCommissioning.ToLower()));
            xmlData = xmlData.Replace("{AllowEmployeeCommissioning}", SecurityElement.Escape(settings.AllowEmployeeCommissioning.ToLower()));
            xmlData = xmlData.Replace("{AllowLocationCommissioning}", SecurityElement.Escape(settings.AllowLocationCommissioning.ToLower()));
            xmlData = xmlData.Replace("{EnableInventoryCommissioning}", SecurityElement.Escape(settings.EnableInventoryCommissioning.ToLower()));
            // RfAttenuation is escaped but not lowercased, because it is not one of the true/false
            // flags.
            xmlData = xmlData.Replace("{RfAttenuation}", SecurityElement.Escape(settings.RfAttenuation));
            // These four values come from the nested EncodingCounter object. If EncodingCounter is
            // null, reading its members throws NullReferenceException here.
            xmlData = xmlData.Replace("{ECID}", SecurityElement.Escape(settings.EncodingCounter.ID));
            xmlData = xmlData.Replace("{ECName}", SecurityElement.Escape(settings.EncodingCounter.Name));
            xmlData = xmlData.Replace("{ECPrefix}", SecurityElement.Escape(settings.EncodingCounter.Prefix));
            // The counter's HexValue is inserted as text, with only XML escaping applied.
            xmlData = xmlData.Replace("{HexValue}", SecurityElement.Escape(settings.EncodingCounter.HexValue));
            xmlData = xmlData.Replace("{EncodeWhenCommissioning}", SecurityElement.Escape(settings.EncodeWhenCommissioning.ToLower()));
            xmlData = xmlData.Replace("{AllowEncodingToggle}", SecurityElement.Escape(settings.AllowEncodingToggle.ToLower()));
            xmlData = xmlData.Replace("{AllowGrouping}", SecurityElement.Escape(settings.AllowGrouping.ToLower()));
            // The template token is ShowUnmappedTags, but its value comes from the ShowUnmapped
            // property.
            xmlData = xmlData.Replace("{ShowUnmappedTags}", SecurityElement.Escape(settings.ShowUnmapped.ToLower()));
            // A null UseEfApis becomes "false", so this element always carries a boolean.
            // Otherwise "TRUE" becomes "true".
            xmlData = xmlData.Replace("{UseEfApis}", settings.UseEfApis == null ? "false" : SecurityElement.Escape(settings.UseEfApis.ToLower()));
            // A null display attribute leaves the element empty, giving
            // <GeigerDisplayAttribute></GeigerDisplayAttribute>.
            xmlData = xmlData.Replace("{GeigerDisplayAttribute}", settings.GeigerDisplayAttribute == null ? "" : SecurityElement.Escape(settings.GeigerDisplayAttribute));
            // Both null and the exact text "0" become "100". For example, "0" sends 100 and "250"
            // sends 250. Any other text, such as " 0", is escaped and sent as it is.
            xmlData = xmlData.Replace("{GeigerSearchListTagLimit}", settings.GeigerSearchListTagLimit == null || settings.GeigerSearchListTagLimit.Equals("0") ? "100" : SecurityElement.Escape(settings.GeigerSearchListTagLimit));
            // This and the two mode names below map null to an empty element and escape everything
            // else.
            xmlData = xmlData.Replace("{GeigerDefaultSearchFieldKey}", settings.GeigerDefaultSearchFieldKey == null ? "" : SecurityElement.Escape(settings.GeigerDefaultSearchFieldKey));
            xmlData = xmlData.Replace("{GeigerLocateModeName}", settings.GeigerLocateModeName == null ? "" : SecurityElement.Escape(settings.GeigerLocateModeName));
            xmlData = xmlData.Replace("{GeigerValidateModeName}", settings.GeigerValidateModeName == null ? "" : SecurityElement.Escape(settings.GeigerValidateModeName));
            // The two hide-button flags and the unexpected-items flag are lowercased only when
            // present, and are left empty when null.
            xmlData = xmlData.Replace("{GeigerHideLocateModeButton}", settings.GeigerHideLocateModeButton == null ? "" : SecurityElement.Escape(settings.GeigerHideLocateModeButton.ToLower()));
            xmlData = xmlData.Replace("{GeigerHideValidateModeButton}", settings.GeigerHideValidateModeButton == null ? "" : SecurityElement.Escape(settings.GeigerHideValidateModeButton.ToLower()));
            xmlData = xmlData.Replace("{GeigerShowUnexpectedValidationItems}", settings.GeigerShowUnexpectedValidationItems == null ? "" : SecurityElement.Escape(settings.GeigerShowUnexpectedValidationItems.ToLower()));
            // QuickSearchMode is written through ToString with no escaping, so its text goes into
            // the XML unchanged.
            xmlData = xmlData.Replace("{GeigerQuickSearchMode}", settings.GeigerQuickSearchMode.ToString());
            // Regex patterns often contain < or &, so escaping matters here. A pattern a<b is sent
            // as a&lt;b.
            xmlData = xmlData.Replace("{GeigerQuickSearchRegexPattern}", settings.GeigerQuickSearchRegexPattern == null? "" : SecurityElement.Escape(settings.GeigerQuickSearchRegexPattern.ToString()));
            // SessionTimeout, like QuickSearchMode, goes in through ToString without escaping.
            xmlData = xmlData.Replace("{SessionTimeout}", settings.SessionTimeout.ToString());

            // The settings ID is appended to the path with no encoding. The PUT returns the
            // server's version of the settings, and everything below is built from that reply, not
            // from the input.
            MobileDeviceSetting result = await _apisRepository.PutAsync<MobileDeviceSetting>(App.API_BASE_URL + "/ef/api/v1/mobile-device/settings/" + settings.ID, xmlData, string.Empty);
            // Key is set to 0 on every call, so each save builds a record with the same key. The
            // nested EncodingCounter is flattened into the four EC fields, and
            // GeigerDefaultSearchField is split into four fields that are empty when the reply has
            // none. UseEfApis and the tag limit get the same null defaults as on the way out.
            // Here, though, only null maps to "100", not "0". The hide-button and unexpected-items
            // flags are copied without a fallback, so they can stay null.
            DB.Models.ApplicationSettings.ApplicationSettings response = new DB.Models.ApplicationSettings.ApplicationSettings
            {
                Key                                  = 0,
                ID                                   = result.ID,
                Name                                 = result.Name,
                PelteRixServer                         = result.PelteRixServer,
                ServerTimeout                        = result.ServerTimeout,
                DeviceID                             = result.DeviceID,
                SendDeviceID                         = result.SendDeviceID,
                UsePartID                            = result.UsePartID,
                AllowProductCommissioning            = result.AllowProductCommissioning,
                AllowAssetCommissioning              = result.AllowAssetCommissioning,
                AllowEmployeeCommissioning           = result.AllowEmployeeCommissioning,
                AllowLocationCommissioning           = result.AllowLocationCommissioning,
                EnableInventoryCommissioning         = result.EnableInventoryCommissioning,
                RfAttenuation                        = result.RfAttenuation,
                EncodeWhenCommissioning              = result.EncodeWhenCommissioning,
                AllowEncodingToggle                  = result.AllowEncodingToggle,
                Xsd                                  = result.Xsd,
                Xsi                                  = result.Xsi,
                ECID                                 = result.EncodingCounter.ID,
                ECName                               = result.EncodingCounter.Name,
                ECPrefix                             = result.EncodingCounter.Prefix,
                ECHexValue                           = result.EncodingCounter.HexValue,
                AllowGrouping                        = result.AllowGrouping,
                ShowUnmapped                         = result.ShowUnmapped,
                UseEfApis                            = result.UseEfApis == null ? "false" : result.UseEfApis,
                GeigerSearchListTagLimit             = result.GeigerSearchListTagLimit == null ? "100" : result.GeigerSearchListTagLimit,
                GeigerDisplayAttribute               = result.GeigerDisplayAttribute == null ? "" : result.GeigerDisplayAttribute,
                GeigerDefaultSearchFieldKey          = result.GeigerDefaultSearchFieldKey == null ? "" : result.GeigerDefaultSearchFieldKey,
                GeigerDefaultSearchFieldSearchType   = result.GeigerDefaultSearchField == null ? "" : result.GeigerDefaultSearchField.SearchType,
                GeigerDefaultSearchFieldEntity       = result.GeigerDefaultSearchField == null ? "" : result.GeigerDefaultSearchField.Entity,
                GeigerDefaultSearchFieldElement      = result.GeigerDefaultSearchField == null ? "" : result.GeigerDefaultSearchField.Element,
                GeigerDefaultSearchFieldName         = result.GeigerDefaultSearchField == null ? "" : result.GeigerDefaultSearchField.Name,
                GeigerLocateModeName                 = result.GeigerLocateModeName == null ? "" : result.GeigerLocateModeName,
                GeigerValidateModeName               = result.GeigerValidateModeName == null ? "" : result.GeigerValidateModeName,
                GeigerHideLocateModeButton           = result.GeigerHideLocateModeButton,
                GeigerHideValidateModeButton         = result.GeigerHideValidateModeButton,
                GeigerShowUnexpectedValidationItems  = result.GeigerShowUnexpectedValidationItems,
                GeigerQuickSearchMode                = result.GeigerQuickSearchMode.ToString(),
                GeigerQuickSearchRegexPattern        = result.GeigerQuickSearchRegexPattern == null ? "" : result.GeigerQuickSearchRegexPattern,
                SessionTimeout                       = result.SessionTimeout.ToString()
            };

            //Save or Update the application settings in the local database
            await _localDatabase.SaveApplicationDataAsync(response);
            // The caller gets the same record object that was just written to the local store. The
            // local save finishes before this method returns.
            return response;
        }

        /// <summary>
        /// Removes any application settings
        /// </summary>
        /// <returns>The application settings.</returns>
        public async Task<bool> DeleteApplicationSettings()
        {
            // Clears the locally stored settings. After this, FindApplicationSettingsAsync
            // reflects whatever the store returns when it has no record.
            return await _localDatabase.DeleteApplicationSettings();
        }

        /// <summary>
        /// Removes any server details.
        /// </summary>
        /// <returns>The server details. async.</returns>
        public async Task<bool> DeleteServerDetails()
        {
            // Affects only the local server details. Nothing is sent to the server.
            return await _localDatabase.DeleteServerDetails();
        }

        /// <summary>
        /// Saves or updates the server details async.
        /// </summary>
        /// <returns>The server details. async.</returns>
        /// <param name="record">Record.</param>
        public async Task<bool> SaveServerDetails(DB.Models.Server.ServerDetails record)
        {
            // Passes the record straight to the local store and returns the store's success flag
            // unchanged.
            return await _localDatabase.SaveServerDetails(record);
        }

        /// <summary>
        /// Gets the geiger display attributes Async.
        /// </summary>
        /// <returns>The geiger display attributes async.</returns>
        public async Task<List<GeigerDisplayAttribute>> GetGeigerDisplayAttributesAsync()
        {
            // Fixed endpoint under App.API_BASE_URL. The response is deserialized straight into
            // the list and returned without filtering.
            List<GeigerDisplayAttribute> response = await _apisRepository.GetAsync<List<GeigerDisplayAttribute>>(App.API_BASE_URL + "/ef/api/v1/geiger/display-attributes", "");
            return response;
        }

        /// <summary>
        /// Gets the geiger search fields async.
        /// </summary>
        /// <returns>The geiger search fields async.</returns>
        public async Task<List<GeigerSearchField>> GetGeigerSearchFieldsAsync()
        {
            // Same request pattern as the display attributes call, pointed at the search filter
            // fields endpoint.
            List<GeigerSearchField> response = await _apisRepository.GetAsync<List<GeigerSearchField>>(App.API_BASE_URL + "/ef/api/v1/geiger/search-filter/fields", "");
            return response;
        }

        /// <summary>
        /// Gets the server details async.
        /// </summary>
        /// <returns>The server details. async.</returns>
        public async Task<DB.Models.Server.ServerDetails> GetServerDetails()
        {
            // Reads back what SaveServerDetails stored. It makes no server call.
            DB.Models.Server.ServerDetails response = await _localDatabase.GetServerDetails();
            return response;
        }
        
    }
}
