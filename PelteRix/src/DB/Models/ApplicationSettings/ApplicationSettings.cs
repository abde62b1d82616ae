/*
 * Describes one stored row of application settings. Key is the table's primary key, which SQLite
 * fills in on insert. Every other setting is a string, including on/off flags such as
 * AllowGrouping and numbers such as ServerTimeout or GeigerSearchListTagLimit, so readers must
 * parse them and handle empty or unparseable text.
 */
namespace PelteRix.DB.Models.ApplicationSettings
{
    public class ApplicationSettings
    {
        /// <summary>
        /// With AutoIncrement, an insert lets SQLite assign Key, which is separate from the string
        /// ID below.
        /// </summary>
        [SQLite.PrimaryKey, SQLite.AutoIncrement]
        public int Key { get; set; }

        public string ID { get; set; }

        public string Name { get; set; }

        public string PelteRixServer { get; set; }

        /// <summary>
        /// Held as text, so the unit and number format depend entirely on what the code that writes
        /// it stores.
        /// </summary>
        public string ServerTimeout { get; set; }

        public string SendDeviceID { get; set; }

        public string DeviceID { get; set; }

        public string UsePartID { get; set; }

        public string AllowProductCommissioning { get; set; }

        public string AllowAssetCommissioning { get; set; }

        public string AllowEmployeeCommissioning { get; set; }

        public string AllowLocationCommissioning { get; set; }

        public string EnableInventoryCommissioning { get; set; }

        public string RfAttenuation { get; set; }

        public string EncodeWhenCommissioning { get; set; }

        public string AllowEncodingToggle { get; set; }

        public string Xsd { get; set; }

        public string Xsi { get; set; }

        public string ECID { get; set; }

        public string ECName { get; set; }

        public string ECPrefix { get; set; }

        public string ECHexValue { get; set; }

        public string AllowGrouping { get; set; }

        public string ShowUnmapped { get; set; }

        public string UseEfApis { get; set; }

        public string GeigerDisplayAttribute { get; set; }

        /// <summary>
        /// Stored as text and has to be converted before it can serve as a count.
        /// </summary>
        public string GeigerSearchListTagLimit { get; set; }

        public string GeigerDefaultSearchFieldKey { get; set; }

        public string GeigerDefaultSearchFieldSearchType { get; set; }

        public string GeigerDefaultSearchFieldEntity { get; set; }

        public string GeigerDefaultSearchFieldElement { get; set; }

        public string GeigerDefaultSearchFieldName { get; set; }

        public string GeigerLocateModeName { get; set; }

        public string GeigerValidateModeName { get; set; }

        public string GeigerHideLocateModeButton { get; set; }

        public string GeigerHideValidateModeButton { get; set; }

        public string GeigerQuickSearchMode { get; set; }

        /// <summary>
        /// Kept as a raw pattern string, so it must be valid for whatever regex engine later
        /// compiles it.
        /// </summary>
        public string GeigerQuickSearchRegexPattern { get; set; }

        public string GeigerShowUnexpectedValidationItems { get; set; }

        /// <summary>
        /// A text value like ServerTimeout and needs the same parsing before use.
        /// </summary>
        public string SessionTimeout { get; set; }

    }
}
