/*
 * Chooses the first page at startup after loading stored configuration into App's static fields.
 * NavigateToFirstViewModel starts the reader-power sync, then blocks until the server details are
 * loaded. That step sets the API base URL and key and, when a base URL is stored, starts an
 * employee sync to the local database. The method then blocks on the provisioning check, which
 * copies the device settings into App and decides between the startup tests page and the
 * provisioning page.
 */
using System;
using System.Threading.Tasks;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using PelteRix.BAO.Contracts;
using PelteRix.DB.Models;
using PelteRix.DB.Models.ApplicationSettings;
using PelteRix.DB.Models.Server;
using PelteRix.Models.Geiger;
using PelteRix.Models.Provisioning;
using PelteRix.Repository.Contracts;
using PelteRix.ViewModels;
using PelteRix.ViewModels.Base;

namespace PelteRix
{
    public class CoreAppStart : MvxAppStart
    {
        private readonly IMvxNavigationService _navigationService;
        private readonly IEmployeeBAO _employeeBAO;
        private readonly IProvisioningBAO _provisioningBAO;
        private readonly ISQLliteRepository _sQLliteRepository;

        public CoreAppStart(
            IMvxApplication application,
            IMvxNavigationService navigationService,
            IEmployeeBAO employeeBAO,
            IProvisioningBAO provisioningBAO,
            ISQLliteRepository sQLliteRepository
        ) : base(application, navigationService)
        {
            _navigationService = navigationService;
            _employeeBAO = employeeBAO;
            _provisioningBAO = provisioningBAO;
            _sQLliteRepository = sQLliteRepository;
        }

        protected override Task NavigateToFirstViewModel(object hint = null)
        {
            // GetAwaiter only obtains an awaiter and nothing waits on it, so the reader sync runs
            // alongside the rest of this method. Its write to READER_TRANSMISSION_POWER is
            // therefore not ordered against the one in CheckProvisioningData.
            var readerResult = SyncReaderConfiguration().GetAwaiter();

            // The async check runs on a pool thread while the calling thread blocks on Wait, so
            // API_BASE_URL and API_KEY are set before the employee sync and navigation.
            // Continuations inside the check run on the pool and do not need the blocked thread's
            // synchronization context.
            Task<bool> serverResult = Task.Factory.StartNew<bool>(() => CheckServerDetails().GetAwaiter().GetResult());
            serverResult.Wait();
            if (serverResult.Result)
            {
                // Skipped when no stored base URL was found.
                SyncEmployees();
            }
            Task<bool> provisioningResult = Task.Factory.StartNew<bool>(() => CheckProvisioningData().GetAwaiter().GetResult());
            provisioningResult.Wait();
            // True means stored device settings were found and applied, so the app goes to the
            // startup tests. False sends the user to provisioning. HAS_PROVISIONING_PAGE records
            // which path was taken.
            if (provisioningResult.Result)
            {
                App.HAS_PROVISIONING_PAGE = false;
                return NavigationService.Navigate<StartupTestsViewModel>();
            }
            else
            {
                App.HAS_PROVISIONING_PAGE = true;
                return NavigationService.Navigate<ProvisioningViewModel>();
            }
        }

        /// <summary>
        /// Starts the local employee sync without awaiting it, so navigation continues while the
        /// sync runs.
        /// </summary>
        private void SyncEmployees()
        {
            var syncResult = _employeeBAO.SyncEmployeeToLocalDB().GetAwaiter();
        }

        /// <summary>
        /// Returns true only when a stored record has a non-empty base URL. The URL is trimmed, and
        /// a null API key becomes an empty string, so App.API_KEY is non-null after success.
        /// </summary>
        private async Task<bool> CheckServerDetails()
        {
            ServerDetails serverDb = await _sQLliteRepository.GetServerDetails();
            if (serverDb != null && !string.IsNullOrEmpty(serverDb.BaseURL))
            {
                App.API_BASE_URL = serverDb.BaseURL.Trim();
                App.API_KEY = serverDb.ApiKey != null ? serverDb.ApiKey.Trim() : string.Empty;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Both records are read, and the reader configuration's power index takes precedence. The
        /// application settings' RfAttenuation is used only when no reader configuration exists;
        /// with neither, the current power is left unchanged.
        /// </summary>
        private async Task SyncReaderConfiguration()
        {
            ReaderConfiguration readerConfig = await _sQLliteRepository.GetReaderConfig();
            ApplicationSettings appSetting = await _sQLliteRepository.GetApplicationSettingsAsync();
            if (readerConfig != null)
            {
                App.READER_TRANSMISSION_POWER = readerConfig.TransmissionPowerIndex;
            }
            else if (appSetting != null)
            {
                App.READER_TRANSMISSION_POWER = Convert.ToInt32(appSetting.RfAttenuation);
            }
        }

        private async Task<bool> CheckProvisioningData()
        {
            MobileDeviceSetting mobileSettings = await _provisioningBAO.CheckApplicationSettings();
            // A key greater than zero is taken as the sign that device settings have been stored.
            if (mobileSettings.Key > 0)
            {
                App.APP_SETTING_USE_PARTID = Convert.ToBoolean(mobileSettings.UsePartID);
                App.APP_SETTING_USE_DEVICEID = Convert.ToBoolean(mobileSettings.SendDeviceID);
                App.DEVICE_ID = mobileSettings.DeviceID;
                App.API_REQUEST_TIMEOUT = Convert.ToInt32(mobileSettings.ServerTimeout);
                // This replaces whatever power value App holds at this point, including one
                // written by SyncReaderConfiguration if that finished first.
                App.READER_TRANSMISSION_POWER = Convert.ToInt32(mobileSettings.RfAttenuation);
                App.APP_IS_INVENTORY_COMMISSIONING_ALLOWED = Convert.ToBoolean(mobileSettings.EnableInventoryCommissioning);
                App.APP_SETTING_USE_GROUP_LIST = Convert.ToBoolean(mobileSettings.AllowGrouping);
                App.APP_SETTING_SHOW_UNMAPPED_TAGS = Convert.ToBoolean(mobileSettings.ShowUnmapped);
                // UseEfApis is checked for null before conversion, so a missing value means false.
                App.APP_USE_EF_APIS = mobileSettings.UseEfApis != null && Convert.ToBoolean(mobileSettings.UseEfApis);
                App.APP_GEIGER_DISPLAY_ATTRIBUTE = mobileSettings.GeigerDisplayAttribute == null ? "" : mobileSettings.GeigerDisplayAttribute;
                // A missing tag limit defaults to 100.
                App.APP_GEIGER_TAG_LIMIT = mobileSettings.GeigerSearchListTagLimit == null ? 100 : Convert.ToInt32(mobileSettings.GeigerSearchListTagLimit);
                App.APP_GEIGER_DEFAULT_SEARCH_FIELD_KEY = mobileSettings.GeigerDefaultSearchFieldKey;
                App.APP_GEIGER_DEFAULT_SEARCH_FIELD = mobileSettings.GeigerDefaultSearchField;
                App.APP_GEIGER_QUICK_SEARCH_MODE = mobileSettings.GeigerQuickSearchMode;
                // Null or empty mode names fall back to the fixed labels, which the quick-search
                // name below reuses.
                App.APP_GEIGER_LOCATE_MODE_NAME = !String.IsNullOrEmpty(mobileSettings.GeigerLocateModeName) ? mobileSettings.GeigerLocateModeName : "Locator Mode";
                App.APP_GEIGER_VALIDATE_MODE_NAME = !String.IsNullOrEmpty(mobileSettings.GeigerValidateModeName) ? mobileSettings.GeigerValidateModeName : "Validation Mode";
                App.APP_GEIGER_HIDE_LOCATE_MODE = Convert.ToBoolean(mobileSettings.GeigerHideLocateModeButton);
                App.APP_GEIGER_HIDE_VALIDATE_MODE = Convert.ToBoolean(mobileSettings.GeigerHideValidateModeButton);
                App.APP_GEIGER_SHOW_UNEXPECTED_VALIDATION_ITEMS = Convert.ToBoolean(mobileSettings.GeigerShowUnexpectedValidationItems);
                App.APP_GEIGER_QUICK_SEARCH_REGEX_PATTERN = !String.IsNullOrEmpty(mobileSettings.GeigerQuickSearchRegexPattern) ? mobileSettings.GeigerQuickSearchRegexPattern : String.Empty;
                // The quick-search label follows whichever mode the quick search launches. For any
                // other mode, APP_GEIGER_QUICK_SEARCH_MODE_NAME is not assigned and keeps its
                // previous value.
                if (App.APP_GEIGER_QUICK_SEARCH_MODE == GeigerQuickSearchMode.LocateWithBarcode)
                {
                    App.APP_GEIGER_QUICK_SEARCH_MODE_NAME = App.APP_GEIGER_LOCATE_MODE_NAME;
                }
                else if (App.APP_GEIGER_QUICK_SEARCH_MODE == GeigerQuickSearchMode.ValidateWithBarcode)
                {
                    App.APP_GEIGER_QUICK_SEARCH_MODE_NAME = App.APP_GEIGER_VALIDATE_MODE_NAME;
                }
                App.APP_SESSION_TIMEOUT = mobileSettings.SessionTimeout;
                return true;
            }
            else
            {
                // Without stored settings, only the two ID flags are reset; every other App
                // setting keeps its default or earlier value.
                App.APP_SETTING_USE_PARTID = false;
                App.APP_SETTING_USE_DEVICEID = false;
                return false;
            }
        }
    }

}
