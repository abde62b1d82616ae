/*
 * Collects the server address, configuration ID and API key the app needs, either typed in or read
 * from a scanned code, and then provisions the device. Scans arrive in two ways: through the
 * scanner's data event, hooked up only while the view is visible, and through a messenger
 * subscription. Both feed ScannedData_Handler, which parses the text and starts provisioning.
 * ProcessProvisioningData validates the fields, sets the app-wide base URL and key, requests
 * settings from the server, replaces the stored server record and moves on to the startup tests.
 * At start-up, stored settings fill in the fields without navigating.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using PelteRix.BAO;
using PelteRix.BAO.Contracts;
using PelteRix.DS;
using PelteRix.Models.DataWedge;
using PelteRix.MvxMessages;
using Xamarin.Forms;

namespace PelteRix.ViewModels
{
    public class ProvisioningViewModel : MvxViewModel
    {
        #region Member Variables

        private readonly IMvxNavigationService _mvxNavigationService;
        /// <summary>
        /// Kept in a field so the main-thread subscription made in the constructor stays alive.
        /// MvvmCross messenger subscriptions are held weakly by default.
        /// </summary>
        private readonly MvxSubscriptionToken _token;
        private readonly IMvxMessenger _mvxMessenger;
        private readonly IProvisioningBAO _provisioningBAO;
        private bool _isBusy = false;

        #endregion

        #region Properties

        private string _ipAddress = string.Empty;
        public string IPAddress
        {
            get => _ipAddress;
            set
            {
                if (string.Equals(_ipAddress, value, StringComparison.Ordinal))
                {
                    return;
                }
                _ipAddress = value;
                RaisePropertyChanged(nameof(IPAddress));
            }
        }

        public bool IsBusy
        {
            get => _isBusy;
            set
            {
                if(_isBusy==value)
                {
                    return;
                }
                _isBusy = value;
                RaisePropertyChanged(nameof(IsBusy));
            }
        }
        
        
        private string _configurationID = string.Empty;
        public string ConfigurationID
        {
            get => _configurationID;
            set
            {
                if (string.Equals(_configurationID, value, StringComparison.Ordinal))
                {
                    return;
                }
                _configurationID = value;
                RaisePropertyChanged(nameof(ConfigurationID));
            }
        }

        private string _apiKey = string.Empty;
        public string ApiKey
        {
            get => _apiKey;
            set
            {
                if (string.Equals(_apiKey, value, StringComparison.Ordinal))
                {
                    return;
                }
                _apiKey = value;
                RaisePropertyChanged(nameof(ApiKey));
            }
        }

       
        public IMvxAsyncCommand Submit => new MvxAsyncCommand(Continue_Handler);

        public IMvxAsyncCommand IPAddressFocussed => new MvxAsyncCommand(Focus_Handler);

        public IMvxAsyncCommand StartScan => new MvxAsyncCommand(StartScanning_Handler);

        #endregion


        #region Lifecycle

        public ProvisioningViewModel(IMvxNavigationService mvxNavigationService, IProvisioningBAO provisioningBAO, IMvxMessenger mvxMessenger)
        {
            _mvxNavigationService = mvxNavigationService;
            _mvxMessenger = mvxMessenger;
            _provisioningBAO = provisioningBAO;

            _token = _mvxMessenger.SubscribeOnMainThread<ScannedDataMessage>(ScannedData_Handler);
        }

        public override Task Initialize()
        {
            // Runs the stored-settings check on a background task that is not awaited. Passing
            // false means the fields are only filled in and no navigation happens.
            Task.Run(async () => {
                await CheckProvisioningData(false);
            });
            return base.Initialize();
        }

        public override void ViewAppearing()
        {
            base.ViewAppearing();
            IsBusy = true;
            RaisePropertyChanged(nameof(IsBusy));
            // The scanner is enabled and its two events hooked each time the page appears.
            // ViewDisappearing removes the same handlers, so they don't stack up over repeated
            // visits.
            IScanner scanner = DependencyService.Resolve<IScanner>();
            scanner.Enable();
            scanner.OnScanDataCollected += ScannedDataCollected;
            scanner.OnStatusChanged += ScannedStatusChanged;

            // Turns off the UPC-E0 and UPC-E1 barcode types before the configuration is applied to
            // the scanner.
            var configuration = new ZebraScannerConfig();
            configuration.IsUPCE0 = false;
            configuration.IsUPCE1 = false;
            scanner.SetConfig(configuration);
            IsBusy = false;
            RaisePropertyChanged(nameof(IsBusy));
        }
        public override void ViewDisappearing()
        {
            base.ViewDisappearing();
            IsBusy = true;
            RaisePropertyChanged(nameof(IsBusy));
            IScanner scanner = DependencyService.Resolve<IScanner>();
            // Unlike ViewAppearing, this tolerates a missing scanner and simply skips the cleanup.
            if (scanner != null)
            {
                scanner.Disable();
                scanner.OnScanDataCollected -= ScannedDataCollected;
                scanner.OnStatusChanged -= ScannedStatusChanged;
            }
            IsBusy = false;
            RaisePropertyChanged(nameof(IsBusy));

        }
        #endregion

        public void ScannedStatusChanged(object sender, string e)
        {
        }

        /// <summary>
        /// Wraps the scanner event in the same message type the messenger delivers, marks it as a
        /// successful scan, and calls the handler directly. Events without data are ignored.
        /// </summary>
        public void ScannedDataCollected(object sender, StatusEventArgs e)
        {
            if (e.Data != null)
            {
                ScannedData_Handler(new ScannedDataMessage(this, e.Data, true));
            }
        }

        private async Task Continue_Handler()
        {
            await ProcessProvisioningData();
        }

        private void ScannedData_Handler(ScannedDataMessage scannedData)
        {
            // A scan is accepted only if it succeeded and its text contains the settings path.
            // Anything else clears all three fields and shows an error toast.
            if (scannedData.IsScanSuccess && scannedData.ScannedDataString.Contains("/ef/api/v1/mobile-device/settings/"))
            {
                // Splitting on the settings path separates the server part from the configuration
                // part. The text "srv/ef/api/v1/mobile-device/settings/42?key=abc" gives IPAddress
                // "srv", ConfigurationID "42" and ApiKey "abc". With no '?', the API key is
                // cleared.
                string[] lstSplit = scannedData.ScannedDataString.Split(new string[] { "/ef/api/v1/mobile-device/settings/" }, StringSplitOptions.None);

                if (lstSplit.Length > 0)
                {
                    IPAddress = lstSplit[0];
                    if (lstSplit.Length > 1)
                    {
                        // Only the text between the path and the first '?' becomes the ID, and
                        // text after a second '?' is ignored.
                        string[] others = lstSplit[1].Split(new char[] { '?' });
                        if (others.Length == 1)
                        {
                            ConfigurationID = others[0];
                            ApiKey = string.Empty;
                        }
                        else if (others.Length >= 2)
                        {
                            ConfigurationID = others[0];
                            // Takes the text after the first '=' in the query, so "key=abc" gives
                            // "abc". A query with no '=' gives an empty API key.
                            string[] keyParts = others[1].Split(new char[] { '=' });
                            ApiKey = keyParts.Length > 1 ? keyParts[1].Trim() : string.Empty;
                        }
                    }
                }

                // Provisioning starts as soon as a valid scan is parsed, without the user pressing
                // Submit.
                ProcessProvisioningData();
            }
            else
            {
                IPAddress = string.Empty;
                ConfigurationID = string.Empty;
                ApiKey = string.Empty;
                // These raise the notifications again even when a field was already empty, so
                // bound entries refresh.
                RaisePropertyChanged(nameof(IPAddress));
                RaisePropertyChanged(nameof(ConfigurationID));
                RaisePropertyChanged(nameof(ApiKey));
                DependencyService.Get<IToast>().ErrorShowLong("Invalid QR code scanned, please scan a valid QR code");
            }
        }

        private async Task Focus_Handler()
        {
            // Shows an informational alert with a single Ok button, and only when an address is
            // already filled in; it changes no field.
            if (IPAddress != string.Empty)
            {
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Alert!", "You want to edit IP Address?", "Ok");
            }

        }

        private async Task StartScanning_Handler()
        {
            IScanner scanner = DependencyService.Resolve<IScanner>();
            if (scanner != null)
            {
                // Asks the scanner for a read. The result comes back through OnScanDataCollected,
                // which is hooked only while the view is visible.
                scanner.Read();
            }
        }

        private async Task ProcessProvisioningData()
        {
            // A failed validation has already shown its toast, so this simply stops.
            if (!ValidatePage())
            {
                return;
            }
            IsBusy = true;

            // The app-wide base URL and key are set before the settings request and are not
            // restored if the request fails.
            App.API_BASE_URL = _ipAddress;
            App.API_KEY = ApiKey;
   

            try
            {
                // The request receives the entered address and configuration ID, not the API key.
                var apiResponse = await _provisioningBAO.GetApplicationSettings(_ipAddress, _configurationID);
                // A false response, like an exception, resets IsBusy and reports the failure.
                if (apiResponse)
                {
                    // The old stored server record is deleted first. The new record, with Key 0,
                    // is saved only if that delete reports success, but navigation to the startup
                    // tests happens either way.
                    bool isDeletSuccess = await _provisioningBAO.DeleteServerDetails();
                    if(isDeletSuccess)
                    {
                        var serverDetails = new DB.Models.Server.ServerDetails
                        {
                            Key = 0,
                            BaseURL = _ipAddress,
                            ApiKey = ApiKey
                        };
                        await _provisioningBAO.SaveServerDetails(serverDetails);
                    }
                    await _mvxNavigationService.Navigate(typeof(StartupTestsViewModel));
                    IsBusy = false;
                    return;
                }
                IsBusy = false;
                DependencyService.Get<IToast>().ErrorShowLong("Provisioning failed: server settings could not be loaded.");
            }
            catch (Exception ex)
            {
                IsBusy = false;
                DependencyService.Get<IToast>().ErrorShowLong("Provisioning failed: " + ex.Message);
            }
        }
        private bool ValidatePage()
        {
            string error = string.Empty;
            bool isSuccess = true;
            // The checks run in order, so when both fields are empty only the address message
            // appears. The API key is not required.
            if (string.IsNullOrEmpty(_ipAddress))
            {
                error = "Please enter Hostname or IP Address.";
                isSuccess = false;
            }
            else if (string.IsNullOrEmpty(_configurationID))
            {
                error = "Please enter ConfigurationID.";
                isSuccess = false;
            }

            if (!isSuccess)
            {
                DependencyService.Get<IToast>().ErrorShowLong(error);
                return isSuccess;
            }
            return isSuccess;
        }

        private async Task CheckProvisioningData(bool isForward=true)
        {
            var isServerConfigurationAvailable = await _provisioningBAO.CheckApplicationSettings();
            var serverDetails = await _provisioningBAO.GetServerDetails();

            // A Key above 0 means stored settings exist. The address comes from their
            // PelteRixServer value, trimmed, and the API key from the saved server record, or
            // stays empty when there is no such record.
            if (isServerConfigurationAvailable.Key > 0)
            {
                IPAddress = isServerConfigurationAvailable.PelteRixServer.Trim();
                ConfigurationID = isServerConfigurationAvailable.ID;
                ApiKey = serverDetails != null ? serverDetails.ApiKey : string.Empty;

                if (isForward)
                {
                    IsBusy = true;
                    // When forwarding, the thread is held for 5 × 1000 = 5000 ms before navigating
                    // to the startup tests.
                    System.Threading.Thread.Sleep(5 * 1000);
                    await _mvxNavigationService.Navigate(typeof(StartupTestsViewModel));
                    IsBusy = false;
                }
            }
        }
    }
}
