/*
 * Drives a screen where the user picks a Geiger search field and value, then builds a
 * GeigerSearchList and hands it to a locate or validate view model. Prepare restores the field and
 * value from an app-wide default or from JSON saved in Settings. ViewAppearing checks the user
 * session, connects the RFID reader and barcode scanner on a background task, and starts a
 * ten-second timer that keeps checking the session. Scans arrive through scanner events or
 * messenger messages and end in HandleScannedDataAsync, which fills in the search value and, in a
 * barcode quick-search mode, also starts the search. ViewDisappearing undoes what ViewAppearing
 * set up, because every appearing adds handlers, subscriptions and a new timer again.
 */
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using Newtonsoft.Json;
using System;
using System.Diagnostics;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using PelteRix.BAO.Contracts;
using PelteRix.DS;
using PelteRix.Models.DataWedge;
using PelteRix.Models.Geiger;
using PelteRix.MvxMessages;
using PelteRix.Utils.Settings;
using Xamarin.Essentials;
using Xamarin.Forms;
using Timer = System.Timers.Timer;
using System.Timers;
using static PelteRix.Utils.Enums.Enumerators;

namespace PelteRix.ViewModels
{
	public partial class GeigerBuildSearchListViewModel : MvxViewModel
	{
		#region Private Properties
		private readonly IMvxNavigationService _navigationService;
		private readonly ILoginBAO _loginBAO;

        /// <summary>
        /// Created anew on each ViewAppearing and stopped, unhooked and disposed in
        /// ViewDisappearing; every 10 seconds it rechecks the session.
        /// </summary>
        private Timer _timer;

		/// <summary>
		/// Set only when ConnectToRfidReader finds a connected first reader, and set back to null
		/// on the main thread when it does not.
		/// </summary>
		protected Com.Zebra.Rfid.Api3.RFIDReader _rfidReader;
		/// <summary>
		/// Messenger subscriptions stay active only while these tokens are alive; ViewDisappearing
		/// disposes both so handlers stop firing after the screen leaves.
		/// </summary>
		private MvxSubscriptionToken _rfidMessagesToken;
        private MvxSubscriptionToken _sledBarcodeMessagesToken;
        private readonly IMvxMessenger _mvxMessenger;
        private GeigerSearchField _selectedSearchField;
        private GeigerSearchValueResult _selectedSearchValueResult;
        private string _selectedSearchFieldName;
        private string _selectedSearchValue;
        private bool _canSelectSearchValue;
        private bool _locatorModeIsVisible;
        private bool _validationModeIsVisible;
        private string _locatorModeName;
        private string _validationModeName;
        private bool _quickSearchIsEnabled;
        private string _quickSearchInputType;
        private bool _loadingMessageIsVisible;
        private string _loadingMessageText;
        private bool _quickSearchBarcodeButtonIsVisible;

        private bool _sessionExpired;
        private double _minutesRemainingInSession;
        /// <summary>
        /// Starts as the plural so the label reads correctly before SetSessionTimeoutAlert first
        /// runs.
        /// </summary>
        private string _minutesRemainingWording = "minutes";
        private bool _showSessionTimeout;

        private bool _showLoginPrompt;
        private string _badgeNumber;
        private string _password;

        private bool _isReaderConnected;

        /// <summary>
        /// Each setter below returns early when the value is unchanged, so SetProperty only raises
        /// a change notification for a real change.
        /// </summary>
        public GeigerSearchField SelectedSearchField
        {
            get => _selectedSearchField;
            set
            {
                if (Equals(_selectedSearchField, value))
                {
                    return;
                }

                SetProperty(ref _selectedSearchField, value);
            }
        }

        public GeigerSearchValueResult SelectedSearchValueResult
        {
            get => _selectedSearchValueResult;
            set
            {
                if (Equals(_selectedSearchValueResult, value))
                {
                    return;
                }

                SetProperty(ref _selectedSearchValueResult, value);
            }
        }

        /// <summary>
        /// Besides its own notification, this also raises changes for both start commands, so bound
        /// views fetch the commands again and recheck CanStartGeigerSearch against the new name.
        /// </summary>
        public string SelectedSearchFieldName
        {
            get => _selectedSearchFieldName;
            set
            {
                if (string.Equals(_selectedSearchFieldName, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetProperty(ref _selectedSearchFieldName, value);
                RaisePropertyChanged(() => StartGeigerSearchLocateCommand);
                RaisePropertyChanged(() => StartGeigerSearchValidationCommand);
            }
        }

        /// <summary>
        /// Like the field name, a new value re-raises both start commands; a search can start only
        /// once both name and value are non-empty.
        /// </summary>
        public string SelectedSearchValue
        {
            get => _selectedSearchValue;
            set
            {
                if (string.Equals(_selectedSearchValue, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetProperty(ref _selectedSearchValue, value);
                RaisePropertyChanged(() => StartGeigerSearchLocateCommand);
                RaisePropertyChanged(() => StartGeigerSearchValidationCommand);
            }
        }

        public bool CanSelectSearchValue
        {
            get => _canSelectSearchValue;
            set
            {
                if (_canSelectSearchValue == value)
                {
                    return;
                }

                SetProperty(ref _canSelectSearchValue, value);
            }
        }

        public bool LocatorModeIsVisible
        {
            get => _locatorModeIsVisible;
            set
            {
                if (_locatorModeIsVisible == value)
                {
                    return;
                }

                SetProperty(ref _locatorModeIsVisible, value);
            }
        }

        public bool ValidationModeIsVisible
        {
            get => _validationModeIsVisible;
            set
            {
                if (_validationModeIsVisible == value)
                {
                    return;
                }

                SetProperty(ref _validationModeIsVisible, value);
            }
        }

        public string LocatorModeName
        {
            get => _locatorModeName;
            set
            {
                if (string.Equals(_locatorModeName, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetProperty(ref _locatorModeName, value);
            }
        }

        public string ValidationModeName
        {
            get => _validationModeName;
            set
            {
                if (string.Equals(_validationModeName, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetProperty(ref _validationModeName, value);
            }
        }

        public bool QuickSearchIsEnabled
        {
            get => _quickSearchIsEnabled;
            set
            {
                if (_quickSearchIsEnabled == value)
                {
                    return;
                }

                SetProperty(ref _quickSearchIsEnabled, value);
            }
        }

        public string QuickSearchInputType
        {
            get => _quickSearchInputType;
            set
            {
                if (string.Equals(_quickSearchInputType, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetProperty(ref _quickSearchInputType, value);
            }
        }

        public bool LoadingMessageIsVisible
        {
            get => _loadingMessageIsVisible;
            set
            {
                if (_loadingMessageIsVisible == value)
                {
                    return;
                }

                SetProperty(ref _loadingMessageIsVisible, value);
            }
        }

        public string LoadingMessageText
        {
            get => _loadingMessageText;
            set
            {
                if (string.Equals(_loadingMessageText, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetProperty(ref _loadingMessageText, value);
            }
        }

        public bool QuickSearchBarcodeButtonIsVisible
        {
            get => _quickSearchBarcodeButtonIsVisible;
            set
            {
                if (_quickSearchBarcodeButtonIsVisible == value)
                {
                    return;
                }

                SetProperty(ref _quickSearchBarcodeButtonIsVisible, value);
            }
        }

        public bool SessionExpired
        {
            get => _sessionExpired;
            set
            {
                if (_sessionExpired == value)
                {
                    return;
                }

                SetProperty(ref _sessionExpired, value);
            }
        }

        public double MinutesRemainingInSession
        {
            get => _minutesRemainingInSession;
            set
            {
                if (_minutesRemainingInSession == value)
                {
                    return;
                }

                SetProperty(ref _minutesRemainingInSession, value);
            }
        }

        public string MinutesRemainingWording
        {
            get => _minutesRemainingWording;
            set
            {
                if (string.Equals(_minutesRemainingWording, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetProperty(ref _minutesRemainingWording, value);
            }
        }

        public bool ShowSessionTimeout
        {
            get => _showSessionTimeout;
            set
            {
                if (_showSessionTimeout == value)
                {
                    return;
                }

                SetProperty(ref _showSessionTimeout, value);
            }
        }

        public bool ShowLoginPrompt
        {
            get => _showLoginPrompt;
            set
            {
                if (_showLoginPrompt == value)
                {
                    return;
                }

                SetProperty(ref _showLoginPrompt, value);
            }
        }

        public string BadgeNumber
        {
            get => _badgeNumber;
            set
            {
                if (string.Equals(_badgeNumber, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetProperty(ref _badgeNumber, value);
            }
        }

        public string Password
        {
            get => _password;
            set
            {
                if (string.Equals(_password, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetProperty(ref _password, value);
            }
        }

        public bool IsReaderConnected
        {
            get => _isReaderConnected;
            set
            {
                if (_isReaderConnected == value)
                {
                    return;
                }

                // Assigned directly instead of through SetProperty, with the change notification
                // raised by hand below.
                _isReaderConnected = value;

                RaisePropertyChanged(() => IsReaderConnected);
                RaisePropertyChanged(() => IsReaderConnected);
            }
        }

        #endregion

        #region MvvmCross Command Methods

        /// <summary>
        /// Each getter builds a new MvxCommand, which is why re-raising a command property is
        /// enough for a view to pick up a fresh can-execute result.
        /// </summary>
        public IMvxCommand SelectSearchFieldCommand =>
            new MvxCommand(SelectSearchFieldAsync);

        public IMvxCommand SelectSearchValueCommand =>
            new MvxCommand(SelectSearchValueAsync);

        public IMvxCommand NavigateBackCommand =>
            new MvxCommand(NavigateBackAsync);

        /// <summary>
        /// Both start commands share CanStartGeigerSearch, so they are enabled and disabled
        /// together.
        /// </summary>
        public IMvxCommand StartGeigerSearchLocateCommand =>
            new MvxCommand(StartGeigerSearchLocateAsync, CanStartGeigerSearch);

        public IMvxCommand StartGeigerSearchValidationCommand =>
            new MvxCommand(StartGeigerSearchValidationAsync, CanStartGeigerSearch);

        public IMvxCommand StartQuickSearchScanCommand =>
            new MvxCommand(StartQuickSearchScan);

        public IMvxCommand OnReauthenticateCommand =>
            new MvxCommand(ReauthenticateUser);

        public IMvxCommand OnLogoutCommand =>
            new MvxCommand(OnLogoutUser);

        public IMvxCommand OnLoginCommand =>
            new MvxCommand(OnLoginUser);

        #endregion

        #region Constructors

        public GeigerBuildSearchListViewModel(
			IMvxNavigationService navigationService,
			ILoginBAO loginBAO,
			IMvxMessenger mvxMessenger
		)
		{
			_navigationService = navigationService;
			_loginBAO = loginBAO;

            _mvxMessenger = mvxMessenger;
        }

		#endregion

		#region Lifecycle Methods

		/// <summary>
		/// Setup initial properties and bindings. Subscribe to messages.
		/// </summary>
		public override void Prepare()
		{
			try
			{
                // An app-wide default field wins over anything saved; on that path the saved
                // search value is not restored, so the user must pick a value again.
                if (!string.IsNullOrEmpty(App.APP_GEIGER_DEFAULT_SEARCH_FIELD_KEY)
                    && App.APP_GEIGER_DEFAULT_SEARCH_FIELD != null)
                {
					SelectedSearchField = App.APP_GEIGER_DEFAULT_SEARCH_FIELD;

					// Set the Search Field name
					SelectedSearchFieldName = App.APP_GEIGER_DEFAULT_SEARCH_FIELD.Name;
					CanSelectSearchValue = true;
                }
                else
                {
					// Last selected Search Field
					if (!string.IsNullOrEmpty(Settings.GeigerLastSelectedSearchField))
					{
						// Deserializing the saved JSON can throw on bad data; the catch below
						// turns that into a toast, and base.Prepare still runs afterwards.
						var geigerSearchField = JsonConvert.DeserializeObject<GeigerSearchField>(Settings.GeigerLastSelectedSearchField);
						SelectedSearchField = geigerSearchField;

						// Set the Search Field name
						SelectedSearchFieldName = geigerSearchField.Name;
						CanSelectSearchValue = true;
					}

					// Last selected Search Value
					if (!string.IsNullOrEmpty(Settings.GeigerLastSelectedSearchValue))
					{
						// The saved value is restored even when no saved field was found, because
						// the two settings are read independently.
						var savedSearchValue = JsonConvert.DeserializeObject<GeigerSearchValueResult>(Settings.GeigerLastSelectedSearchValue);
						SelectedSearchValueResult = savedSearchValue;
						SelectedSearchValue = savedSearchValue.Item;
					}
				}

				LocatorModeIsVisible = !App.APP_GEIGER_HIDE_LOCATE_MODE;
				ValidationModeIsVisible = !App.APP_GEIGER_HIDE_VALIDATE_MODE;
				LocatorModeName = App.APP_GEIGER_LOCATE_MODE_NAME;
				ValidationModeName = App.APP_GEIGER_VALIDATE_MODE_NAME;
				QuickSearchIsEnabled = App.APP_GEIGER_QUICK_SEARCH_MODE != GeigerQuickSearchMode.Off;
				// The scan button shows whenever at least one of the two mode buttons is hidden.
				QuickSearchBarcodeButtonIsVisible = App.APP_GEIGER_HIDE_LOCATE_MODE || App.APP_GEIGER_HIDE_VALIDATE_MODE;

				if (App.APP_GEIGER_QUICK_SEARCH_MODE == GeigerQuickSearchMode.LocateWithBarcode
					|| App.APP_GEIGER_QUICK_SEARCH_MODE == GeigerQuickSearchMode.ValidateWithBarcode)
				{
					// Left unset for the Off mode and any other quick search mode.
					QuickSearchInputType = "barcode";
				}

                // Prefills the badge number so a session re-login only needs the password.
                BadgeNumber = App.BADGE_NUMBER;
            }
            catch (Exception)
			{
				DependencyService.Get<IToast>().ErrorShowLong("An error occurred loading saved Geiger Search Field and Search Value settings.");
			}

			base.Prepare();
		}

		public override void ViewAppearing()
		{
			base.ViewAppearing();

            // An expired session is handled here before anything else: the flag is set, logout is
            // started without awaiting, and the method returns, so no reader, scanner or timer is
            // set up.
            if (App.EnforceUserSessionTimeout())
            {
                if (App.UserSessionExpired())
                {
                    SessionExpired = true;
                    Task.Delay(2500).GetAwaiter();
                    LogoutUser().GetAwaiter();
                    return;
                }

                // A live session only updates the countdown banner; the timer started below keeps
                // it current.
                SetSessionTimeoutAlert();
            }

            // Make sure RFID engine and reader is ready before handling any tag scans
            if (QuickSearchIsEnabled)
            {
                // Reader connection and scanner setup can block, so they run off the UI thread; in
                // quick-search mode a loading message covers the wait so scans are not handled
                // before the scanner is ready.
                Task.Run(() =>
                {
                    Stopwatch stopwatch = new Stopwatch();
                    stopwatch.Start();
                    LoadingMessageText = "One moment. Connecting to the barcode scanner...";
                    LoadingMessageIsVisible = true;

                    if (App.READER_IS_ZEBRA_RFD_PREMIUM)
                    {
                        ConnectToRfidReader();
                    }

                    SetupBarcodeScanner();

                    // Keeps the loading message on screen for at least 750 ms so it does not
                    // flash: if setup took 200 ms the task sleeps 550 ms more, and if it took 900
                    // ms it does not sleep.
                    var minimumDelay = 750;

                    if (stopwatch.ElapsedMilliseconds < minimumDelay)
                    {
                        System.Threading.Thread.Sleep(minimumDelay - (int)stopwatch.ElapsedMilliseconds);
                    }

                    LoadingMessageText = string.Empty;
                    LoadingMessageIsVisible = false;
                });
            }
            else
            {
                // Without quick search the same setup runs, but with no loading message or minimum
                // delay.
                Task.Run(() =>
                {
                    if (App.READER_IS_ZEBRA_RFD_PREMIUM)
                    {
                        ConnectToRfidReader();
                    }

                    SetupBarcodeScanner();
                });
            }

            // Interval is in milliseconds, so the session is checked every 10 seconds while the
            // view is shown.
            _timer = new Timer(10000);
            _timer.Elapsed += _timer_Elapsed;
            _timer.Enabled = true;

            _timer.Start();
        }

        /// <summary>
        /// Timer events fire on a thread-pool thread, so the checks are moved onto the main thread,
        /// where the bound properties and navigation are changed.
        /// </summary>
        private void _timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            MainThread.BeginInvokeOnMainThread(async () =>
            {
                if (App.EnforceUserSessionTimeout())
                {
                    if (App.UserSessionExpired())
                    {
                        // After the flag is set, the two-second-and-a-half pause lets the expired
                        // state show before logout navigates away.
                        SessionExpired = true;

                        await Task.Delay(2500);

                        await LogoutUser();
                    }

                    SetSessionTimeoutAlert();
                }
            });
        }

        /// <summary>
        /// Reverses ViewAppearing: disposing the tokens, removing the scan handler and disposing
        /// the timer stop duplicate handlers and timers from piling up when the view appears again.
        /// </summary>
        public override void ViewDisappearing()
		{
			_rfidMessagesToken?.Dispose();
            _sledBarcodeMessagesToken?.Dispose();

			if (IsReaderConnected)
			{
				DependencyService.Get<IReaderModel>().DisconnectReader();
				IsReaderConnected = false;
			}
				
			IScanner scanner = DependencyService.Resolve<IScanner>();
			if (scanner != null)
			{
				// The scanner is disabled before the handler is removed, so it stops reading
				// before the screen stops listening.
				scanner.Disable();
				scanner.OnScanDataCollected -= ScannedDataCollected;
			}

            if (_timer != null)
            {
                _timer.Stop();
                _timer.Enabled = false;
                _timer.Elapsed -= _timer_Elapsed;
                _timer.Dispose();
            }

            base.ViewDisappearing();
		}

		#endregion
		#region Navigation/Command Methods

		/// <summary>
		/// Disconnects the reader first so the next screen does not find it still held by this one.
		/// </summary>
		public async void NavigateBackAsync()
		{
			if (IsReaderConnected)
			{
				DependencyService.Get<IReaderModel>().DisconnectReader();
				IsReaderConnected = false;
			}

			await _navigationService.Navigate<ViewModels.Auth.ScanTagsRootViewModel>();
		}

		/// <summary>
		/// Locate and validate differ only in the session value set on the list and the view model
		/// navigated to; both use inventory state A.
		/// </summary>
		private async void StartGeigerSearchLocateAsync()
		{
			var geigerSearchList = CreateSearchList();
			geigerSearchList.Session = Com.Zebra.Rfid.Api3.SESSION.SessionS0;
			geigerSearchList.InventoryState = Com.Zebra.Rfid.Api3.INVENTORY_STATE.InventoryStateA;

			await _navigationService.Navigate<GeigerSearchLocateViewModel, GeigerSearchList>(geigerSearchList);
		}

		private async void StartGeigerSearchValidationAsync()
		{
            var geigerSearchList = CreateSearchList();
			geigerSearchList.Session = Com.Zebra.Rfid.Api3.SESSION.SessionS1;
            geigerSearchList.InventoryState = Com.Zebra.Rfid.Api3.INVENTORY_STATE.InventoryStateA;

            await _navigationService.Navigate<GeigerSearchValidateViewModel, GeigerSearchList>(geigerSearchList);
		}

		/// <summary>
		/// Combines the current field and value with the app-wide tag limit into the request;
		/// Session and InventoryState are left for the caller to set.
		/// </summary>
		private GeigerSearchList CreateSearchList()
		{
			GeigerSearchListRequest geigerSearchListRequest = new GeigerSearchListRequest()
			{
				SearchField = SelectedSearchField,
				SearchValue = SelectedSearchValue,
				ResultLimit = App.APP_GEIGER_TAG_LIMIT
			};

            GeigerSearchList geigerSearchList = new GeigerSearchList()
            {
                GeigerSearchListRequest = geigerSearchListRequest
            };

			return geigerSearchList;
        }

        /// <summary>
        /// True only when both the field name and the search value are non-empty; null and empty
        /// strings are treated alike.
        /// </summary>
        private bool CanStartGeigerSearch()
		{
			return !string.IsNullOrEmpty(SelectedSearchFieldName)
				&& !string.IsNullOrEmpty(SelectedSearchValue);
		}

		/// <summary>
		/// Opens the field picker with an empty GeigerSearchField and awaits the field chosen
		/// there; a null result means no field came back.
		/// </summary>
		private async void SelectSearchFieldAsync()
		{
            var geigerSearchField = await _navigationService.Navigate<GeigerSearchFilterFieldsViewModel, GeigerSearchField, GeigerSearchField>(new GeigerSearchField());

            if (geigerSearchField != null)
            {
                // Picking a field that Equals reports as different discards the value and its
                // saved copy, since a value belongs to one field; on the first pick, with no field
                // selected yet, nothing is cleared.
                if (SelectedSearchField != null && !SelectedSearchField.Equals(geigerSearchField))
                {
                    SelectedSearchValue = null;
                    SelectedSearchValueResult = null;
                    Settings.GeigerLastSelectedSearchValue = string.Empty;
                }

                SelectedSearchField = geigerSearchField;
				// The field is saved as JSON so Prepare can restore it the next time the screen
				// opens.
				Settings.GeigerLastSelectedSearchField = JsonConvert.SerializeObject(geigerSearchField);
                SelectedSearchFieldName = geigerSearchField.Name;
                CanSelectSearchValue = true;
            }
            else
			{
				// With no field returned, value selection is disabled and the value cleared, while
				// the earlier field and its name stay as they were.
				CanSelectSearchValue = false;
				SelectedSearchValue = null;
				SelectedSearchValueResult = null;
				Settings.GeigerLastSelectedSearchValue = string.Empty;
			}
        }

        /// <summary>
        /// Passes the current field to the value picker and awaits the chosen result.
        /// </summary>
        private async void SelectSearchValueAsync()
        {
			var geigerSearchValueResult = await _navigationService.Navigate<GeigerSearchFilterValuesViewModel, GeigerSearchField, GeigerSearchValueResult>(SelectedSearchField);
			
			// The result is stored even when it is null, but the visible value and the saved
			// setting change only for a non-null result, so the previous value text stays on
			// screen otherwise.
			SelectedSearchValueResult = geigerSearchValueResult;

			if (SelectedSearchValueResult != null)
			{
				Settings.GeigerLastSelectedSearchValue = JsonConvert.SerializeObject(SelectedSearchValueResult);
				SelectedSearchValue = SelectedSearchValueResult.Item;
			}
		}

		/// <summary>
		/// Only asks the scanner to read; the data comes back later through OnScanDataCollected to
		/// ScannedDataCollected.
		/// </summary>
		private void StartQuickSearchScan()
		{
			IScanner scanner = DependencyService.Resolve<IScanner>();
			if (scanner != null)
			{
				scanner.Read();
			}
		}

        /// <summary>
        /// Shows how long the session has left once it is within the warning window, unless the
        /// user is already re-entering the password.
        /// </summary>
        private void SetSessionTimeoutAlert()
        {
            // Example: 1 minute left gives "minute" and shows the banner; 3 minutes gives
            // "minutes" and shows it because 3 is at most 5; 12 minutes hides it; 1.5 gives
            // "minutes".
            MinutesRemainingInSession = App.MinutesRemainingInSession();
            MinutesRemainingWording = MinutesRemainingInSession == 1 ? "minute" : "minutes";
            ShowSessionTimeout = App.EnforceUserSessionTimeout() && !ShowLoginPrompt
                && MinutesRemainingInSession <= SessionTimeoutWarningMinutes;
        }

        private const double SessionTimeoutWarningMinutes = 5;

        /// <summary>
        /// Swaps the countdown banner for the login prompt; because SetSessionTimeoutAlert checks
        /// ShowLoginPrompt, timer ticks do not bring the banner back while the prompt is open.
        /// </summary>
        private void ReauthenticateUser()
        {
            ShowLoginPrompt = true;
            ShowSessionTimeout = false;
        }

        private async void OnLoginUser()
        {
            // The awaited result is cast to LoginAttemptStatus; anything other than Success counts
            // as a failure.
            var loginAttemptStatus = (LoginAttemptStatus)await _loginBAO.CheckLogin(BadgeNumber, Password, false);

            if ((loginAttemptStatus == LoginAttemptStatus.Success))
            {
                // On success the password is cleared so it does not stay bound in the prompt after
                // it closes.
                Password = string.Empty;
                ShowLoginPrompt = false;

                DependencyService.Get<IToast>().SuccessShowLong("Login successful.");
            }
            else
            {
                DependencyService.Get<IToast>().ErrorShowLong("Login failed.");
            }

            // Runs on both outcomes; after a failure the prompt is still open so the banner stays
            // hidden, and after a success it shows the new remaining time.
            SetSessionTimeoutAlert();
        }

        private async void OnLogoutUser()
        {
            await LogoutUser();
        }

        #endregion
        #region Private Methods

		/// <summary>
		/// Scanner event handler; a null event or null data is ignored, and anything else goes to
		/// the shared scan handling.
		/// </summary>
		private async void ScannedDataCollected(object sender, StatusEventArgs e)
		{
			if (e == null)
			{
				return;
			}

			if (e.Data == null)
			{
				return;
			}
			
			await HandleScannedDataAsync(e.Data);
		}

		// This is used to handle all the subscribed events from Zebra RFID messenger.
		protected void ZebraRFIDEvent_Handler(ZebraRFIDEventMessages zebraEventArgs)
		{
			switch (zebraEventArgs.EventName)
			{
				case "TagRead":
					{
						Console.WriteLine("############### TagRead ###############");
						break;
					}
				case "DeviceTrigger":
					{
						Console.WriteLine("############### DeviceTrigger ###############");
						break;
					}
				case "InventoryEvent":
					{
						Console.WriteLine("############### InventoryEvent ###############");
						break;
					}
				case "ReaderLifeCycle":
					{
						Console.WriteLine("############### ReaderLifeCycle ###############");
						Console.WriteLine("EventState: " + zebraEventArgs.EventState);
						break;
					}
			}
		}

		/// <summary>
		/// Only "BarcodeEvent" messages with non-empty data count: the device beeps, then handling
		/// runs on a background task so the main-thread messenger callback returns at once.
		/// </summary>
		private void ZebraBarcodeEvent_Handler(ZebraBarcodeScannerEventMessages barcodeScannerMessage)
		{
			if (barcodeScannerMessage.EventName == "BarcodeEvent")
			{
                if (!string.IsNullOrEmpty(barcodeScannerMessage.BarcodeData))
				{
					DependencyService.Get<IBeeper>().GenerateBeep();
					Task.Run(async () => await HandleScannedDataAsync(barcodeScannerMessage.BarcodeData));
                }
            }
		}

		private void SetupBarcodeScanner()
		{
			// Resolved without a null check, unlike the other scanner uses, so a missing scanner
			// service ends the setup task here.
			IScanner scanner = DependencyService.Resolve<IScanner>();
			scanner.Enable();
			scanner.OnScanDataCollected += ScannedDataCollected;

			ZebraScannerConfig zebraScannerConfig = new ZebraScannerConfig();
			// Turns off the UPC-E0 and UPC-E1 symbologies before the settings are applied to the
			// scanner.
			zebraScannerConfig.IsUPCE0 = false;
			zebraScannerConfig.IsUPCE1 = false;
			scanner.SetConfig(zebraScannerConfig);
		}

		private void ConnectToRfidReader()
		{
			Stopwatch stopwatch = new Stopwatch();
			stopwatch.Start();

			// Connect to the RFID Reader
			var readers = DependencyService.Get<IReaderModel>().ConnectReader();
			// Only the first reader is used, and it counts only when it has a non-empty name and
			// its RFIDReader reports itself connected.
			if (readers != null && readers.FirstOrDefault() != null && !string.IsNullOrEmpty(readers.FirstOrDefault().Name) && readers.FirstOrDefault().RFIDReader.IsConnected)
			{
				// Get the RFID reader
				_rfidReader = readers.FirstOrDefault().RFIDReader;
				IsReaderConnected = true;
				RaisePropertyChanged("IsReaderConnected");
			}
			else
			{
				// Some type of message or error if there is not an active connection to the RFID reader
				Device.BeginInvokeOnMainThread(() =>
				{
					_rfidReader = null;
					DependencyService.Get<IToast>().ErrorShowShort("No Active Connection with Reader");
					IsReaderConnected = false;
					RaisePropertyChanged("IsReaderConnected");
				});
			}

			// Subscribe to messages from the events that occur from Zebra RFID connection
			_rfidMessagesToken = _mvxMessenger.SubscribeOnMainThread<ZebraRFIDEventMessages>(ZebraRFIDEvent_Handler);

            // Subscribe to Barcode scanner messages
            _sledBarcodeMessagesToken = _mvxMessenger.SubscribeOnMainThread<ZebraBarcodeScannerEventMessages>(ZebraBarcodeEvent_Handler);
        }

		/// <summary>
		/// Example in a barcode quick-search mode: "ABC123\r\n" is stripped to "ABC123", trimmed by
		/// the quick-search regex, set as the search value, and after 500 ms the locate or validate
		/// search starts.
		/// </summary>
		private async Task HandleScannedDataAsync(string barcodeData)
		{
			if (QuickSearchIsEnabled)
			{
                LoadingMessageText = "One moment. Processing Quick Search scan...";
                LoadingMessageIsVisible = true;

				var scannedData = CleanBarcodeScan(barcodeData);
                // Setting the value here also re-raises both start commands before the search is
                // launched.
                SelectedSearchValue = GetQuickSearchRegexMatch(scannedData);

				await Task.Delay(500);

				// Quick-search modes other than the two barcode modes only fill in the value; no
				// search starts for them.
				if (App.APP_GEIGER_QUICK_SEARCH_MODE == GeigerQuickSearchMode.LocateWithBarcode)
				{
					StartGeigerSearchLocateAsync();
				}
				else if (App.APP_GEIGER_QUICK_SEARCH_MODE == GeigerQuickSearchMode.ValidateWithBarcode)
				{
					StartGeigerSearchValidationAsync();
				}

				// The start methods are async void and are not awaited, so the loading message
				// hides as soon as navigation begins, not when it ends.
				LoadingMessageIsVisible = false;
                LoadingMessageText = string.Empty;
            }

			else
			{
				// Without quick search, the scan only fills in the cleaned value and the user
				// starts the search by hand.
				SelectedSearchValue = CleanBarcodeScan(barcodeData);
            }
		}

		/// <summary>
		/// Removes every tab, line feed and carriage return, wherever it appears in the scan, not
		/// only at the ends.
		/// </summary>
		private string CleanBarcodeScan(string input)
		{
			return Regex.Replace(input, @"\t|\n|\r", "");
		}

		/// <summary>
		/// Returns the first match of the configured pattern, or the whole input when no pattern is
		/// set or nothing matches; for example a pattern of \d+ on "LOC-0042" gives "0042".
		/// </summary>
		private string GetQuickSearchRegexMatch(string input)
		{
			if (string.IsNullOrEmpty(App.APP_GEIGER_QUICK_SEARCH_REGEX_PATTERN))
			{
				return input;
			}

			Match match = Regex.Match(input, App.APP_GEIGER_QUICK_SEARCH_REGEX_PATTERN);

			if (match.Success)
			{
				return match.Value;
			}

			return input;
        }

        /// <summary>
        /// Cleanup and navigation happen only when logout reports success; on failure the user
        /// stays on this screen with nothing cleared.
        /// </summary>
        private async Task LogoutUser()
        {
            var logoutUserResult = await _loginBAO.LogoutUser();

            if (logoutUserResult)
            {
                App.APP_LAST_LOCATION_SELECTED = null;
                App.APP_LAST_LOCATION_SELECTED_TEXT = string.Empty;

                // Clearing the saved field and value stops Prepare from restoring the previous
                // user's search after the next login.
                Settings.GeigerLastSelectedSearchField = string.Empty;
                Settings.GeigerLastSelectedSearchValue = string.Empty;

                await _navigationService.Navigate<ViewModels.StartupTestsViewModel>();
            }
        }

        #endregion
    }
}
