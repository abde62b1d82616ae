/*
 * Every call goes through IProvisioningDAO. GetApplicationSettings downloads a MobileDeviceSetting
 * and passes it to SaveApplicationSettingsAsync. That method replaces the stored row, converts the
 * row the DAO returns with ToSetting, and copies the values into App's static settings with Apply.
 * CheckApplicationSettings and LoadSettings read the row back through the same ToSetting but do
 * not apply it. The provisioning payload, the server details and the Geiger lists are stored or
 * read with no further logic.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using PelteRix.BAO.Contracts;
using PelteRix.Constants;
using PelteRix.DAO.Contracts;
using PelteRix.DB.Models;
using PelteRix.DB.Models.Server;
using PelteRix.Models.Geiger;
using PelteRix.Models.Provisioning;
using ApplicationSettings = PelteRix.DB.Models.ApplicationSettings.ApplicationSettings;

namespace PelteRix.BAO.Implementations
{
    /// <summary>
    /// The device profile: fetched from the server by configuration ID, kept as one local row
    /// (which the app start and login read back), and applied to the App settings.
    /// </summary>
    public class ProvisioningBAO : IProvisioningBAO
    {
        private readonly IProvisioningDAO _provisioningDAO;

        public ProvisioningBAO(IProvisioningDAO provisioningDAO)
        {
            _provisioningDAO = provisioningDAO;
        }

        public async Task<bool> SaveProvisioningData(Provisioning provisionigData)
        {
            // The provisioning data is stored as a JSON string in a row named "Provisioning".
            return await _provisioningDAO.SaveProvisioningData(new ScannedItems
            {
                Name = nameof(Provisioning),
                Data = JsonConvert.SerializeObject(provisionigData)
            });
        }

        /// <summary>
        /// Pulls the profile of the configuration from the host and keeps it as the local profile.
        /// False when the server has no such profile.
        /// </summary>
        public async Task<bool> GetApplicationSettings(string hostName, string configurationID)
        {
            // The host, the constant path and the ID are joined exactly as given, with nothing
            // added between them.
            var setting = await _provisioningDAO.GetApplicationSettingsAsync(hostName + ApiConstants.GET_PROVISIONING_DATA + configurationID);
            // A null download returns false before anything is deleted, so the stored profile and
            // App settings stay as they were.
            return setting != null && await SaveApplicationSettingsAsync(setting);
        }

        /// <summary>
        /// The local row is replaced, not added to: the store reads back its first row.
        /// </summary>
        public async Task<bool> SaveApplicationSettingsAsync(MobileDeviceSetting setting)
        {
            // The delete comes first. If the save then returns null, no profile is stored and App
            // settings are left unchanged.
            await _provisioningDAO.DeleteApplicationSettings();
            var saved = await _provisioningDAO.SaveApplicationSettingsAsync(setting);
            if (saved == null)
            {
                return false;
            }

            // The values applied are those of the row the DAO returns, not the incoming setting.
            Apply(ToSetting(saved));
            return true;
        }

        /// <summary>
        /// The stored profile, or one with Key 0 when the device was never provisioned.
        /// </summary>
        public async Task<MobileDeviceSetting> CheckApplicationSettings()
        {
            var stored = await _provisioningDAO.FindApplicationSettingsAsync();
            // The EncodingCounter is set so callers can read its fields. Nothing is applied to App
            // here.
            return stored == null ? new MobileDeviceSetting { EncodingCounter = new EncodingCounter() } : ToSetting(stored);
        }

        public async Task<MobileDeviceSetting> LoadSettings()
        {
            return await CheckApplicationSettings();
        }

        public async Task<bool> DeleteServerDetails()
        {
            return await _provisioningDAO.DeleteServerDetails();
        }

        public async Task<bool> SaveServerDetails(ServerDetails record)
        {
            return await _provisioningDAO.SaveServerDetails(record);
        }

        public async Task<ServerDetails> GetServerDetails()
        {
            return await _provisioningDAO.GetServerDetails();
        }

        public async Task<List<GeigerDisplayAttribute>> GetGeigerDisplayAttrbutes()
        {
            return await _provisioningDAO.GetGeigerDisplayAttributesAsync();
        }

        public async Task<List<GeigerSearchFieldSelection>> GetGeigerSearchFieldSelections()
        {
            // A null list from the DAO is treated as empty. Only Key and Name are copied to each
            // selection.
            var fields = await _provisioningDAO.GetGeigerSearchFieldsAsync() ?? new List<GeigerSearchField>();
            return fields.Select(f => new GeigerSearchFieldSelection { Key = f.Key, Name = f.Name }).ToList();
        }

        /// <summary>
        /// Rebuilds the nested values from the flat row. The EC columns become the EncodingCounter,
        /// and a default search field is created only when its stored name is non-empty.
        /// </summary>
        private static MobileDeviceSetting ToSetting(ApplicationSettings stored)
        {
            // The text columns are parsed. A quick-search mode of "LocateWithBarcode" becomes that
            // value, while null or unknown text becomes Off. A session timeout of "30" becomes 30,
            // while null or "abc" becomes 0.
            return new MobileDeviceSetting
            {
                Key = stored.Key,
                ID = stored.ID,
                Name = stored.Name,
                PelteRixServer = stored.PelteRixServer,
                ServerTimeout = stored.ServerTimeout,
                DeviceID = stored.DeviceID,
                SendDeviceID = stored.SendDeviceID,
                UsePartID = stored.UsePartID,
                AllowProductCommissioning = stored.AllowProductCommissioning,
                AllowAssetCommissioning = stored.AllowAssetCommissioning,
                AllowEmployeeCommissioning = stored.AllowEmployeeCommissioning,
                AllowLocationCommissioning = stored.AllowLocationCommissioning,
                EnableInventoryCommissioning = stored.EnableInventoryCommissioning,
                RfAttenuation = stored.RfAttenuation,
                EncodingCounter = new EncodingCounter { ID = stored.ECID, Name = stored.ECName, Prefix = stored.ECPrefix, HexValue = stored.ECHexValue },
                EncodeWhenCommissioning = stored.EncodeWhenCommissioning,
                AllowEncodingToggle = stored.AllowEncodingToggle,
                Xsd = stored.Xsd,
                Xsi = stored.Xsi,
                AllowGrouping = stored.AllowGrouping,
                ShowUnmapped = stored.ShowUnmapped,
                UseEfApis = stored.UseEfApis,
                GeigerDisplayAttribute = stored.GeigerDisplayAttribute,
                GeigerSearchListTagLimit = stored.GeigerSearchListTagLimit,
                GeigerDefaultSearchFieldKey = stored.GeigerDefaultSearchFieldKey,
                GeigerDefaultSearchField = string.IsNullOrEmpty(stored.GeigerDefaultSearchFieldName) ? null : new GeigerSearchField
                {
                    Key = stored.GeigerDefaultSearchFieldKey,
                    Name = stored.GeigerDefaultSearchFieldName,
                    SearchType = stored.GeigerDefaultSearchFieldSearchType,
                    Entity = stored.GeigerDefaultSearchFieldEntity,
                    Element = stored.GeigerDefaultSearchFieldElement
                },
                GeigerLocateModeName = stored.GeigerLocateModeName,
                GeigerValidateModeName = stored.GeigerValidateModeName,
                GeigerHideLocateModeButton = stored.GeigerHideLocateModeButton,
                GeigerHideValidateModeButton = stored.GeigerHideValidateModeButton,
                GeigerShowUnexpectedValidationItems = stored.GeigerShowUnexpectedValidationItems,
                GeigerQuickSearchMode = Enum.TryParse(stored.GeigerQuickSearchMode, out GeigerQuickSearchMode mode) ? mode : GeigerQuickSearchMode.Off,
                GeigerQuickSearchRegexPattern = stored.GeigerQuickSearchRegexPattern,
                SessionTimeout = int.TryParse(stored.SessionTimeout, out var timeout) ? timeout : 0
            };
        }

        /// <summary>
        /// The profile values the screens read at run time, as the app start sets them.
        /// </summary>
        private static void Apply(MobileDeviceSetting setting)
        {
            // The flags go through Convert.ToBoolean, so the stored values must convert to bool.
            // Only UseEfApis is checked for null first, and null counts as false.
            App.APP_SETTING_USE_PARTID = Convert.ToBoolean(setting.UsePartID);
            App.APP_SETTING_USE_DEVICEID = Convert.ToBoolean(setting.SendDeviceID);
            App.DEVICE_ID = setting.DeviceID;
            App.API_REQUEST_TIMEOUT = Convert.ToInt32(setting.ServerTimeout);
            App.APP_IS_INVENTORY_COMMISSIONING_ALLOWED = Convert.ToBoolean(setting.EnableInventoryCommissioning);
            App.APP_SETTING_USE_GROUP_LIST = Convert.ToBoolean(setting.AllowGrouping);
            App.APP_SETTING_SHOW_UNMAPPED_TAGS = Convert.ToBoolean(setting.ShowUnmapped);
            App.APP_USE_EF_APIS = setting.UseEfApis != null && Convert.ToBoolean(setting.UseEfApis);
            // A missing display attribute becomes an empty string.
            App.APP_GEIGER_DISPLAY_ATTRIBUTE = setting.GeigerDisplayAttribute ?? "";
            // A missing tag limit means 100 tags.
            App.APP_GEIGER_TAG_LIMIT = setting.GeigerSearchListTagLimit == null ? 100 : Convert.ToInt32(setting.GeigerSearchListTagLimit);
            App.APP_GEIGER_DEFAULT_SEARCH_FIELD_KEY = setting.GeigerDefaultSearchFieldKey;
            App.APP_GEIGER_DEFAULT_SEARCH_FIELD = setting.GeigerDefaultSearchField;
            App.APP_GEIGER_QUICK_SEARCH_MODE = setting.GeigerQuickSearchMode;
            // Empty mode names fall back to fixed labels. This must come before the quick-search
            // block, which copies these already-defaulted names.
            App.APP_GEIGER_LOCATE_MODE_NAME = string.IsNullOrEmpty(setting.GeigerLocateModeName) ? "Locator Mode" : setting.GeigerLocateModeName;
            App.APP_GEIGER_VALIDATE_MODE_NAME = string.IsNullOrEmpty(setting.GeigerValidateModeName) ? "Validation Mode" : setting.GeigerValidateModeName;
            App.APP_GEIGER_HIDE_LOCATE_MODE = Convert.ToBoolean(setting.GeigerHideLocateModeButton);
            App.APP_GEIGER_HIDE_VALIDATE_MODE = Convert.ToBoolean(setting.GeigerHideValidateModeButton);
            App.APP_GEIGER_SHOW_UNEXPECTED_VALIDATION_ITEMS = Convert.ToBoolean(setting.GeigerShowUnexpectedValidationItems);
            App.APP_GEIGER_QUICK_SEARCH_REGEX_PATTERN = setting.GeigerQuickSearchRegexPattern ?? string.Empty;
            // When the mode is Off, the quick-search mode name keeps whatever value it had.
            // LocateWithBarcode takes the locate name, so an empty locate name gives "Locator
            // Mode". Any other mode takes the validate name.
            if (setting.GeigerQuickSearchMode != GeigerQuickSearchMode.Off)
            {
                App.APP_GEIGER_QUICK_SEARCH_MODE_NAME = setting.GeigerQuickSearchMode == GeigerQuickSearchMode.LocateWithBarcode
                    ? App.APP_GEIGER_LOCATE_MODE_NAME : App.APP_GEIGER_VALIDATE_MODE_NAME;
            }
            // The value is already an int, with 0 when the stored text did not parse.
            App.APP_SESSION_TIMEOUT = setting.SessionTimeout;
        }
    }
}
