/*
 * Runs a startup check of the backend server and the RFID reader and shows the results through
 * bindable properties. When the view appears and no run is in progress, the two tests start
 * together on a background task. Once both finish, UpdateOverallTestResults combines them on the
 * main thread so the continue button is lit only when both pass. The server test also syncs
 * settings, employees and the logged-in user, and stores version and reader data in static App
 * fields. Commands let the user retry the tests, show reader details, go back to provisioning, or
 * go on to employee login.
 */
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Acr.UserDialogs;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using PelteRix.BAO.Contracts;
using PelteRix.DS;
using PelteRix.Exceptions;
using Xamarin.Forms;

namespace PelteRix.ViewModels
{
    public class StartupTestsViewModel : MvxViewModel
    {
        
        #region| Private |

        private readonly IMvxNavigationService _mvxNavigationService;
        private readonly IStartupTestsBAO _startupTestsBAO;
        private readonly IProvisioningBAO _provisioningBAO;
        private readonly IEmployeeBAO _employeeBAO;
        private readonly ILoginBAO _loginBAO;

        /// <summary>
        /// Set when TryAgain starts a retry and cleared two seconds after that retry's tests
        /// finish; while set, further TryAgain clicks are ignored.
        /// </summary>
        bool _preventClick = false;
        /// <summary>
        /// Set and cleared inside the background task started by ViewAppearing, so a view that
        /// reappears during a run does not start a second one.
        /// </summary>
        bool _testsInProgress = false;
        /// <summary>
        /// The loading flags start true so the screen shows spinners until the first run reports.
        /// </summary>
        bool _isAllTestsLoading = true;
        bool _isLoadingReader = true;
        bool _isLoadingServer = true;
        /// <summary>
        /// Both the server result and the success visuals start positive; a failing test turns them
        /// off, and UpdateOverallTestResults sets them from the combined result.
        /// </summary>
        bool _isServerTestSuccess = true;
        bool _isReaderAvailable = false;
        bool _showContinueButton = true;
        bool _mainIconSuccess = true;
        bool _isBusy;
        
        string _errorMessageServer = string.Empty;
        string _errorMessageReader = string.Empty;
        string _readerDetails;
        private string _serverStatusMessage = string.Empty;

        /// <summary>
        /// Dimmed value for the continue button; UpdateOverallTestResults raises it to 1 only when
        /// both tests pass.
        /// </summary>
        double _buttonOpacity = 0.2;

        #endregion

        #region| ctor |
        public StartupTestsViewModel(
            IMvxNavigationService mvxNavigationService,
            IStartupTestsBAO startupTestsBAO,
            IProvisioningBAO provisioningBAO,
            IEmployeeBAO employeeBAO,
            ILoginBAO loginBAO)
        {
            _mvxNavigationService = mvxNavigationService;
            _startupTestsBAO = startupTestsBAO;
            _provisioningBAO = provisioningBAO;
            _employeeBAO = employeeBAO;
            _loginBAO = loginBAO;
        }
        #endregion

        #region| Overrides |
        public override async Task Initialize()
        {
            await base.Initialize();
        }

        public override void ViewAppearing()
        {
            if (_testsInProgress)
                return;

            // Both tests run concurrently off the UI thread, and the combined result is computed
            // only after both tasks have completed.
            Task.Run(async () =>
            {
                _testsInProgress = true;

                Task sTest = ServerTestAsync();
                Task rTest = ReaderTestAsync();

                await Task.WhenAll(sTest, rTest);

                UpdateOverallTestResults();
                _testsInProgress = false;
            });

            base.ViewAppearing();
        }

        public override void ViewDisappearing()
        {
            base.ViewDisappearing();
        }
        #endregion

        #region| Properties |

        /// <summary>
        /// Each property below returns early on an unchanged value, so no notification is sent; a
        /// real change raises PropertyChanged twice.
        /// </summary>
        public bool IsAllTestsLoading
        {
            get => _isAllTestsLoading;
            set
            {
                if (_isAllTestsLoading == value) return;

                _isAllTestsLoading = value;
                RaisePropertyChanged(() => IsAllTestsLoading);
                this.RaisePropertyChanged(() => IsAllTestsLoading);
            }
        }

        public bool IsLoadingReader
        {
            get => _isLoadingReader;
            set
            {
                if (_isLoadingReader == value) return;

                _isLoadingReader = value;
                RaisePropertyChanged(() => IsLoadingReader);
                this.RaisePropertyChanged(() => IsLoadingReader);
            }
        }

        public bool IsLoadingServer
        {
            get => _isLoadingServer;
            set
            {
                if (_isLoadingServer == value) return;

                _isLoadingServer = value;
                RaisePropertyChanged(() => IsLoadingServer);
                this.RaisePropertyChanged(() => IsLoadingServer);
            }
        }

        public bool IsServerTestSuccess
        {
            get => _isServerTestSuccess;
            set
            {
                if (_isServerTestSuccess == value) return;

                _isServerTestSuccess = value;
                RaisePropertyChanged(() => IsServerTestSuccess);
                this.RaisePropertyChanged(() => IsServerTestSuccess);
            }
        }

        public bool IsReaderAvailable
        {
            get => _isReaderAvailable;
            set
            {
                if (_isReaderAvailable == value) return;

                _isReaderAvailable = value;
                RaisePropertyChanged(() => IsReaderAvailable);
                this.RaisePropertyChanged(() => IsReaderAvailable);
            }
        }
        
        public bool ShowContinueButton
        {
            get => _showContinueButton;
            set
            {
                if (_showContinueButton == value) return;

                _showContinueButton = value;
                RaisePropertyChanged(() => ShowContinueButton);
                this.RaisePropertyChanged(() => ShowContinueButton);
            }
        }

        public bool MainIconSuccess
        {
            get => _mainIconSuccess;
            set
            {
                if (_mainIconSuccess == value) return;

                _mainIconSuccess = value;
                RaisePropertyChanged(() => MainIconSuccess);
                this.RaisePropertyChanged(() => MainIconSuccess);
            }
        }

        public string ErrorMessageServer
        {
            get => _errorMessageServer;
            set
            {
                if (string.Equals(_errorMessageServer, value, StringComparison.Ordinal)) return;

                _errorMessageServer = value;
                RaisePropertyChanged(() => ErrorMessageServer);
                this.RaisePropertyChanged(() => ErrorMessageServer);
            }
        }

        public string ErrorMessageReader
        {
            get => _errorMessageReader;
            set
            {
                if (string.Equals(_errorMessageReader, value, StringComparison.Ordinal)) return;

                _errorMessageReader = value;
                RaisePropertyChanged(() => ErrorMessageReader);
                this.RaisePropertyChanged(() => ErrorMessageReader);
            }
        }

        public double ButtonOpacity
        {
            get => _buttonOpacity;
            set
            {
                if (_buttonOpacity == value) return;

                _buttonOpacity = value;
                RaisePropertyChanged(() => ButtonOpacity);
                this.RaisePropertyChanged(() => ButtonOpacity);
            }
        }

        /// <summary>
        /// SetProperty already stores the value and raises the notification, and the following call
        /// raises it a second time.
        /// </summary>
        public bool IsBusy
        {
            get => _isBusy;
            set
            {
                if (_isBusy == value)
                    return;

                SetProperty(ref _isBusy, value, nameof(IsBusy));
                RaisePropertyChanged(nameof(IsBusy));
            }
        }

        public string ReaderDetails
        {
            get => _readerDetails;
            set
            {
                if (string.Equals(_readerDetails, value, StringComparison.Ordinal)) return;

                SetProperty(ref _readerDetails, value, nameof(ReaderDetails));
                RaisePropertyChanged(nameof(ReaderDetails));
            }
        }

        public string ServerStatusMessage
        {
            get => _serverStatusMessage;
            set
            {
                if (string.Equals(_serverStatusMessage, value, StringComparison.Ordinal)) return;

                _serverStatusMessage = value;
                RaisePropertyChanged(() => ServerStatusMessage);
                this.RaisePropertyChanged(() => ServerStatusMessage);
            }
        }
        #endregion

        #region| Command |
        /// <summary>
        /// A new command object is built on every read of this property.
        /// </summary>
        public IMvxCommand Submit => new MvxCommand(Redirect);

        /// <summary>
        /// IsBusy is set on the main thread while navigation runs on a background task; the
        /// continuation clears IsBusy once that task completes, whether navigation succeeded or
        /// threw.
        /// </summary>
        private async void Redirect()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                IsBusy = true; await RaisePropertyChanged(nameof(IsBusy));
            });
            await Task.Run(async () => { await _mvxNavigationService.Navigate(typeof(EmployeeLoginViewModel)); })

                .ContinueWith(async args =>
                {
                    IsBusy = false; await RaisePropertyChanged(nameof(IsBusy));
                });

        }

        public IMvxCommand PopToProvisioning => new MvxCommand(
           PopToProvisioningPage
            );

        /// <summary>
        /// With a provisioning page already recorded, closing this view model returns to it;
        /// otherwise the flag is set and a new provisioning page is pushed. If the close throws,
        /// the catch falls back to pushing a new page.
        /// </summary>
        private async void PopToProvisioningPage()
        {
            try
            {
                if (App.HAS_PROVISIONING_PAGE)
                    await _mvxNavigationService.Close(this);
                else
                {
                    App.HAS_PROVISIONING_PAGE = true;
                    await _mvxNavigationService.Navigate<ProvisioningViewModel>();
                }
            }
            catch
            {
                App.HAS_PROVISIONING_PAGE = true;
                await _mvxNavigationService.Navigate<ProvisioningViewModel>();
            }
        }

        public IMvxCommand TryAgain => new MvxCommand(
            TryAgain_Handler
        );

        /// <summary>
        /// Does nothing while an earlier retry is still guarded. The loading flags are reset on the
        /// main thread, and both tests then run again in the background.
        /// </summary>
        private void TryAgain_Handler()
        {
            if (!_preventClick)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    IsAllTestsLoading = true;
                    IsLoadingServer = true;
                    IsLoadingReader = true;
                    _preventClick = true;

                    RaisePropertyChanged(() => IsAllTestsLoading);
                    RaisePropertyChanged(() => IsLoadingServer);
                    RaisePropertyChanged(() => IsLoadingReader);
                });

                Task.Run(async () =>
                {
                    Task sTest = ServerTestAsync();
                    Task rTest = ReaderTestAsync();

                    await Task.WhenAll(sTest, rTest);

                    UpdateOverallTestResults();
                    // Keeps the click guard set for two more seconds after results are shown,
                    // blocking the pool thread for that time.
                    Thread.Sleep(2000);

                    _preventClick = false;
                });
            }
        }

        public IMvxCommand ShowReaderDetailsCommand => new MvxCommand(
            ShowReaderDetails_Handler
        );

        /// <summary>
        /// Returns without a dialog when the reader test has not yet captured details, such as when
        /// no reader was found.
        /// </summary>
        private async void ShowReaderDetails_Handler()
        {
            if (string.IsNullOrEmpty(ReaderDetails))
                return;

            // The dialog serves as an information box with only an Ok action.
            var options = new ConfirmConfig
            {
                Title = "Reader Details",
                Message = ReaderDetails,
                OkText = "Ok",
                CancelText = string.Empty
            };

            await UserDialogs.Instance.ConfirmAsync(options);
        }
		#endregion

		#region| Private Methods|
		/// <summary>
		/// Steps run in order: the basic server test, then the version fetch, settings sync,
		/// employee sync and a check of the logged-in user. A failure at any step after the first
		/// is caught and marks the server test as failed.
		/// </summary>
		private async Task ServerTestAsync()
		{
            ServerStatusMessage = "Checking PelteRix Services...";

            // When this first check fails, the sync steps are skipped and the default host and
            // connection message is shown.
            IsServerTestSuccess = await _startupTestsBAO.InitiateServerTest();
            string errorMessage = "Server Test Failed: Please check your host and internet connection";
			string efVersion = string.Empty;

            if (IsServerTestSuccess)
			{
                try
                {
                    ServerStatusMessage = "Checking PelteRix Versions...";
                    efVersion = await _startupTestsBAO.GetExtensionFrameworkVersion();

					// The version is stored before the later steps, so if a later step throws,
					// efVersion stays non-empty and the version warning below can still appear
					// after a failed test.
					App.ACTUAL_EF_VERSION = efVersion;

                    ServerStatusMessage = "Syncing Settings...";
                    // check server settings and sync Mobile Device Application Settings
                    var serverSettings = await _provisioningBAO.CheckApplicationSettings();
                    // Uses the server address and ID returned by the check; a null result throws
                    // here and is handled by the general catch as a failure.
                    await _provisioningBAO.GetApplicationSettings(serverSettings.PelteRixServer, serverSettings.ID);

                    ServerStatusMessage = "Syncing Employee Logins...";
                    //sync Employee to local db 
                    await _employeeBAO.SyncEmployeeToLocalDB();
                    // validate if current user is supposed to be logged in
                    var loginUser = await _loginBAO.GetLoggedInUser();
                    // Only a logged-in user with a numeric UniqueID is rechecked; no user, or a
                    // non-numeric ID, leaves the login as it is.
                    if (loginUser != null && int.TryParse(loginUser.UniqueID, out int uniqueId))
                    {
                        var employee = await _loginBAO.GetUserByUniqueId(uniqueId);
                        // clears login if employee record no longer exits, has been removed or set to InActive
                        if (employee == null || string.IsNullOrEmpty(employee?.BadgeNumber))
                            await _loginBAO.LogoutUser();
                    }
                }
                catch (ServiceAuthenticationException)
                {
					// An authentication failure swaps in the API key message; any other exception
					// keeps the default connection message.
					errorMessage = "Server Test Failed: Please ensure you have a valid API Key";
					IsServerTestSuccess = false;
				}
				catch (Exception)
				{
					IsServerTestSuccess = false;
				}
			}

            IsLoadingServer = false;
            // Because the reader test runs concurrently, this stays true while the reader is still
            // loading.
            IsAllTestsLoading = IsLoadingServer || IsLoadingReader;

            if (IsServerTestSuccess)
			{
                ErrorMessageServer = string.Empty;
                ServerStatusMessage = string.Empty;
			}

            // A failure hides the continue button and shows the failure icon at once, before the
            // combined update runs.
            if (!IsServerTestSuccess)
            {
				ErrorMessageServer = errorMessage;
				ServerStatusMessage = string.Empty;

				ShowContinueButton = false;
                MainIconSuccess = false;
            }

            await RaisePropertyChanged(() => IsLoadingServer);
            await RaisePropertyChanged(() => IsAllTestsLoading);

            // Shown only when a version was obtained and falls below the minimum; a version that
            // does not parse also counts as below. For example, "1.4" against a minimum of "1.5"
            // compares as negative, so the warning appears.
            if (!string.IsNullOrEmpty(efVersion) && !AtRequiredEfVersion(efVersion))
			{
                var message = $"Current EF Version: v{efVersion}{Environment.NewLine}{Environment.NewLine}Required EF Version: v{App.MINIMUN_EF_VERSION}" +
					$"{Environment.NewLine}{Environment.NewLine}This version of PelteRix Mobile requires the server side Extension Framework (EF) version listed above. " +
					$"You will be able to continue using the application but some features may be unavailable or you may encounter instability with certain operations. " +
					$"Please update to the required EF version as soon as possible.";
				var options = new ConfirmConfig
				{
					Title = "Server Update Required",
					Message = message,
					OkText = "Ok",
					CancelText = string.Empty
				};

				await UserDialogs.Instance.ConfirmAsync(options);
			}
		}

        private bool AtRequiredEfVersion(string efVersion)
		{
            // A string that does not parse as System.Version counts as below the minimum. Comparison
            // goes part by part: "2.1.0" against a minimum of "2.0" gives a positive result, so
            // the server passes. An unset part counts as lower, so "2.1" falls below "2.1.0".
            if (!Version.TryParse(App.MINIMUN_EF_VERSION, out var minimumVersion)
                || !Version.TryParse(efVersion, out var currentVersion))
                return false;
			int result = currentVersion.CompareTo(minimumVersion);

            // Equal versions compare as zero, so "1.5" against "1.5" also passes.
            if (result > 0 || result == 0) // at or above minimum
                return true;
            
            return false;
		}

        /// <summary>
        /// Any problem is raised as an exception whose message ends up in ErrorMessageReader: a
        /// null or empty reader list, a reader that is not connected, or a region of "NA" in any
        /// letter case.
        /// </summary>
        private async Task ReaderTestAsync()
        {
            try
            {
                var readerList = await DependencyService.Get<IReaderModel>().ConnectReaderAsync();

                if (readerList == null)
                    throw new Exception("Reader Unavailable");

                if (!readerList.Any())
                    throw new Exception("Reader Unavailable");

                // Only the first reader in the list is tested.
                var readerDevice = readerList.FirstOrDefault();
                var reader = readerDevice.RFIDReader;

                // Details are captured before the connection check, so they can be shown even when
                // the connection or region check fails. A null reader gives details with empty
                // fields, and the IsConnected check then throws into the catch.
                ReaderDetails = GetReaderDetails(reader);
                if (!reader.IsConnected)
                    throw new Exception("Connection Failed");

                // A null config or region throws here as well and is reported with the runtime's
                // exception message.
                if (reader.Config.RegulatoryConfig.Region.ToUpper().Equals("NA"))
                    throw new Exception("Region Not Set");

                ErrorMessageReader = string.Empty;
                IsLoadingReader = false;
                IsReaderAvailable = true;
                Console.WriteLine("IsLoadingReader ==> " + IsLoadingReader.ToString());
                Console.WriteLine("IsReaderAvailable ==> " + IsReaderAvailable.ToString());
            }
            catch (Exception ex)
            {
                // For example, a disconnected reader shows "Reader Test Failed: Connection
                // Failed".
                ErrorMessageReader = $"Reader Test Failed: {ex.Message}";
                ShowContinueButton = false;
                MainIconSuccess = false;

                IsLoadingReader = false;
                IsReaderAvailable = false;
                Console.WriteLine("Error ==> " + ex.Message.ToString());
                Console.WriteLine("IsLoadingReader ==> " + IsLoadingReader.ToString());
                Console.WriteLine("IsReaderAvailable ==> " + IsReaderAvailable.ToString());
            }
            // Runs after both the success and failure paths so the reader spinner always stops.
            IsLoadingReader = false;
            IsReaderAvailable = IsReaderAvailable;
 
            this.RaisePropertyChanged(() => IsLoadingReader);
            this.RaisePropertyChanged(() => IsReaderAvailable);

        }

		/// <summary>
		/// Runs on the main thread once both tests have finished. The overall result passes only
		/// when the server test succeeded and a reader is available; it sets the icon, the continue
		/// button's visibility and its opacity to 1 or 0.2.
		/// </summary>
		private void UpdateOverallTestResults()
		{
			Device.BeginInvokeOnMainThread(() =>
			{
				bool tests = IsServerTestSuccess && IsReaderAvailable;

				IsAllTestsLoading = false;
				MainIconSuccess = tests;
				ShowContinueButton = tests;
				ButtonOpacity = tests ? 1 : 0.2;

				RaisePropertyChanged(() => IsAllTestsLoading);
				RaisePropertyChanged("IsLoading");
				RaisePropertyChanged(() => MainIconSuccess);
				RaisePropertyChanged(() => ShowContinueButton);
				RaisePropertyChanged(() => ButtonOpacity);
			});
		}

		/// <summary>
		/// Stores the host, transport and model in static App fields for use elsewhere, then builds
		/// a five-line summary for the details dialog. The null-conditional chains turn a missing
		/// reader or capability into an empty field rather than an exception.
		/// </summary>
		private string GetReaderDetails(Com.Zebra.Rfid.Api3.RFIDReader reader)
		{
			App.READER_HOST_NAME = reader?.HostName;
			App.READER_CONNECTION_TYPE = reader?.Transport.ToString();
			App.READER_MODEL = reader?.ReaderCapabilities?.ModelName;

			var deviceDetails = $"Host: {reader?.HostName}" +
				$"{Environment.NewLine}" + $"Model: {reader?.ReaderCapabilities?.ModelName}" +
				$"{Environment.NewLine}" + $"Serial No: {reader?.ReaderCapabilities?.SerialNumber}" +
				$"{Environment.NewLine}" + $"Transport: {reader?.Transport}" +
				$"{Environment.NewLine}" + $"Region: {reader?.Config?.RegulatoryConfig?.Region}";

			return deviceDetails;
		}

		#endregion
	}
}
