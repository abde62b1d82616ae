/*
 * Serves as the shared base for physical inventory screens. It holds bindable UI state: a busy
 * flag, the hamburger menu, profile and device labels, and the reader power slider. The
 * constructor wires the commands and fills the menu. Initialize loads the user name, the user
 * image and the device settings, and ViewAppearing fetches the logged-in user into `user`, which
 * the session delete request reads. A menu selection dispatches on its item kind to navigate,
 * toggle sound, delete the session or open the RF attenuation panel. The slider edits SliderValue
 * until SliderValueChanged either commits it to RFAttenuation and the reader or reverts it.
 */
using System;
using System.Net;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using System.Threading.Tasks;
using Acr.UserDialogs;
using MvvmCross;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using PelteRix.Controls.Hamburger.DashBoardModelModel;
using PelteRix.DependencyServices;
using PelteRix.Models.Provisioning;
using PelteRix.ViewModels.Auth;
using PelteRix.BAO.Contracts;
using PelteRix.DAO.Contracts;
using PelteRix.DS;
using PelteRix.Models.Employees.Employee;
using PelteRix.Models.Session;
using PelteRix.Repository;
using PelteRix.Repository.Contracts;
using PelteRix.Utils.Settings;
using PelteRix.Views;
using Xamarin.Essentials;
using Xamarin.Forms;
using Employee = PelteRix.Models.Employees.Employee.Employee;

namespace PelteRix.ViewModels.Base {
    /// <summary>
    /// Back, accept, hamburger and menu handlers are virtual, so derived screens can replace that
    /// behaviour while keeping the shared state.
    /// </summary>
    public class PhysicalInventoryBaseViewModel : MvxViewModel {

        #region fields

        /// <summary>
        /// Public so that derived view models can navigate through the same service.
        /// </summary>
        public readonly IMvxNavigationService _navigationService;
        private readonly IProvisioningBAO _provisioningBAO;
        private readonly IEmployeeBAO _employeeBAO;
        private readonly ILoginBAO _loginBAO;
        private readonly ISQLliteRepository _localDatabase;

        private bool _isBackVisible = true;
        private bool _isTickVisible = true;

        /// <summary>
        /// The constructor fills this with six entries through LoadHamburgerData, so the menu is
        /// populated before Initialize runs.
        /// </summary>
        private ObservableCollection<NavigationItems> _HamburgerItems = new ObservableCollection<NavigationItems>();

        private bool _isBusy = false;
        private bool _isHamburgerVisible = false;
        private string _title = string.Empty;
        private string _userImageText = string.Empty;
        private string _userNameText = string.Empty;
        private bool _isImageAvailable;
        private string _deviceIdText = string.Empty;
        private string _profileNameText = string.Empty;
        private string _provisioningIdText = string.Empty;
        private string _versionNumberText = string.Empty;
        private bool _isInventoryInProgress = false;
        private bool _isConnectingToReader = false;
        /// <summary>
        /// Stays null until GetUserDetails completes. DeleteSessionInfo reads it
        /// null-conditionally, so a missing user sends employee ID 0.
        /// </summary>
        public Employee user;
        /// <summary>
        /// SliderValue is the value being edited, while RFAttenuation is the last committed value
        /// that a cancel reverts to; both start from the App-wide power.
        /// </summary>
        private int _sliderValue = App.READER_TRANSMISSION_POWER;
        private int _RFAttenuation = App.READER_TRANSMISSION_POWER;
        private bool _isSetting = false;

        private IMvxCommand _navigateBackCommand;
        private IMvxCommand _hamburgerCommand;
        private IMvxAsyncCommand<string> _toggleScannerState;
        private IMvxCommand _acceptCommand;
        private IMvxCommand _navigate_Command;
        private readonly ISessionDAO _sessionDAO;
        private readonly IScanTagsRFIdBAO _scanTagsRFIDBAO;

        #endregion
        public bool IsBackVisible {
            get { return _isBackVisible; }
            set {
                if (_isBackVisible == value)
                    return;

                _isBackVisible = value;
                RaisePropertyChanged(() => IsBackVisible);
            }
        }
        public bool IsTickVisible {
            get { return _isTickVisible; }
            set {
                if (_isTickVisible == value)
                    return;

                _isTickVisible = value;
                RaisePropertyChanged(() => IsTickVisible);
            }
        }
        // this is the data the hamburger is using
        public ObservableCollection<NavigationItems> hamburgerItems {
            get { return _HamburgerItems; }
            set {
                // ObservableCollection keeps reference equality, so only a different instance
                // raises this notification. Items added to the current collection are reported by
                // the collection itself.
                if (Equals(hamburgerItems, value))
                    return;

                _HamburgerItems = value;
                RaisePropertyChanged(() => hamburgerItems);
            }
        }
        public bool IsBusy {
            get { return _isBusy; }
            set {
                if (_isBusy == value)
                    return;

                _isBusy = value;
                RaisePropertyChanged(() => IsBusy);
            }
        }
        public bool IsHamburgerVisible {
            get { return _isHamburgerVisible; }
            set {
                if (_isHamburgerVisible == value)
                    return;

                _isHamburgerVisible = value;
                RaisePropertyChanged(() => IsHamburgerVisible);
            }
        }
        public string Title {
            get { return _title; }
            set {
                if (string.Equals(_title, value, StringComparison.Ordinal))
                    return;

                _title = value;
                RaisePropertyChanged(() => Title);
            }
        }



        /// <summary>
        /// NavigateBackAsync uses BeginBusy and EndBusy as a guard against a second back tap.
        /// </summary>
        public void BeginBusy() {
            IsBusy = true;
        }

        public void EndBusy() {
            IsBusy = false;
        }

        public string UserImageText {
            get { return _userImageText; }
            set {
                if (string.Equals(_userImageText, value, StringComparison.Ordinal))
                    return;

                _userImageText = value;
                RaisePropertyChanged(() => UserImageText);
            }
        }

        public string UserNameText {
            get { return _userNameText; }
            set {
                if (string.Equals(_userNameText, value, StringComparison.Ordinal))
                    return;

                _userNameText = value;
                RaisePropertyChanged(() => UserNameText);
            }
        }


        public bool IsImageAvailable {
            get { return _isImageAvailable; }
            set {
                if (_isImageAvailable == value)
                    return;

                _isImageAvailable = value;
                RaisePropertyChanged(() => IsImageAvailable);
            }
        }
        public string DeviceID {
            get { return _deviceIdText; }
            set {
                if (string.Equals(_deviceIdText, value, StringComparison.Ordinal))
                    return;

                _deviceIdText = value;
                RaisePropertyChanged(() => DeviceID);
            }
        }

        public string ProfileName {
            get { return _profileNameText; }
            set {
                if (string.Equals(_profileNameText, value, StringComparison.Ordinal))
                    return;

                _profileNameText = value;
                RaisePropertyChanged(() => ProfileName);
            }
        }

        public string ProvisioningIdentifier {
            get { return _provisioningIdText; }
            set {
                if (string.Equals(_provisioningIdText, value, StringComparison.Ordinal))
                    return;

                _provisioningIdText = value;
                RaisePropertyChanged(() => ProvisioningIdentifier);
            }
        }

        public string VersionNumber {
            get { return _versionNumberText; }
            set {
                if (string.Equals(_versionNumberText, value, StringComparison.Ordinal))
                    return;

                _versionNumberText = value;
                RaisePropertyChanged(() => VersionNumber);
            }
        }

        public bool IsInventoryInProgress {
            get {
                return _isInventoryInProgress;
            }
            set {
                if (_isInventoryInProgress == value) {
                    return;
                }
                _isInventoryInProgress = value;
                RaisePropertyChanged(() => IsInventoryInProgress);
                RaisePropertyChanged(() => IsInventoryInProgress);
            }
        }

        public bool IsConnectingToReader {
            get {
                return _isConnectingToReader;
            }
            set {
                if (_isConnectingToReader == value) {
                    return;
                }
                _isConnectingToReader = value;
                RaisePropertyChanged(() => IsConnectingToReader);
                RaisePropertyChanged(() => IsConnectingToReader);
            }
        }
        
        /// <summary>
        /// Raises the notification by name without changing the value, so bindings re-read
        /// IsInventoryInProgress.
        /// </summary>
        public void InventoryStatusChanged() {
            RaisePropertyChanged("IsInventoryInProgress");
        }

        public int SliderValue {
            get {
                return _sliderValue;
            }
            set {
                if (_sliderValue == value) {
                    return;
                }
                // Besides SliderValue, the setter notifies SliderDrag and SliderValueChanged, so
                // bound controls re-read those getters and receive new command instances.
                _sliderValue = value;
                RaisePropertyChanged(() => SliderDrag);
                RaisePropertyChanged(() => SliderValueChanged);
                RaisePropertyChanged(() => SliderValue);
            }
        }
        /// <summary>
        /// Holds the committed power. In this class it is assigned only in
        /// SliderValueChanged_Handler, on save.
        /// </summary>
        public int RFAttenuation {
            get {
                return _RFAttenuation;
            }
            set {
                if (_RFAttenuation == value) {
                    return;
                }
                _RFAttenuation = value;
                RaisePropertyChanged(() => SliderValueChanged);
                RaisePropertyChanged(() => RFAttenuation);
            }
        }
        /// <summary>
        /// The RFAttenuation menu entry sets this to true, and each SliderValueChanged call flips
        /// it, which closes the panel after a save or a cancel.
        /// </summary>
        public bool IsSetting {
            get { return _isSetting; }
            set {
                if (_isSetting == value)
                    return;

                _isSetting = value;
                RaisePropertyChanged(() => SliderValueChanged);
                RaisePropertyChanged(() => IsSetting);
            }
        }

        public IMvxCommand NavigateBackCommand {
            get { return _navigateBackCommand; }
            set {
                if (Equals(_navigateBackCommand, value))
                    return;

                _navigateBackCommand = value;
                RaisePropertyChanged(() => NavigateBackCommand);
            }
        }
        public IMvxCommand HamburgerCommand {
            get { return _hamburgerCommand; }
            set {
                if (Equals(_hamburgerCommand, value))
                    return;

                _hamburgerCommand = value;
                RaisePropertyChanged(() => HamburgerCommand);
            }
        }
        public IMvxAsyncCommand<string> ToggleScannerState {
            get { return _toggleScannerState; }
            set {
                // The comparison reads through the getter, which returns the backing field.
                if (Equals(ToggleScannerState, value))
                    return;

                _toggleScannerState = value;
                RaisePropertyChanged(() => ToggleScannerState);
            }
        }
        public IMvxCommand AcceptCommand {
            get { return _acceptCommand; }
            set {
                if (Equals(_acceptCommand, value))
                    return;

                _acceptCommand = value;
                RaisePropertyChanged(() => AcceptCommand);
            }
        }
        public IMvxCommand Navigate_Command {
            get { return _navigate_Command; }
            set {
                if (Equals(_navigate_Command, value))
                    return;

                _navigate_Command = value;
                RaisePropertyChanged(() => Navigate_Command);
            }
        }
        #region constructors
        /// <summary>
        /// The constructor creates the back, accept, hamburger and menu commands here.
        /// ToggleScannerState is not assigned, so it stays null until something sets it.
        /// </summary>
        public PhysicalInventoryBaseViewModel(
            IMvxNavigationService navigationService,
            IProvisioningBAO provisioningBAO,
            IEmployeeBAO employeeBAO,
            ISessionDAO sessionDAO,
            ILoginBAO loginBAO,             
            ISQLliteRepository localDatabase,
            IScanTagsRFIdBAO scanTagsRFIDBAO) {
            _navigationService = navigationService;
            _provisioningBAO = provisioningBAO;
            _employeeBAO = employeeBAO;
            _sessionDAO = sessionDAO;
            _loginBAO = loginBAO;
            _localDatabase = localDatabase;
            _scanTagsRFIDBAO = scanTagsRFIDBAO;
            NavigateBackCommand = new MvxCommand(NavigateBackAsync);
            AcceptCommand = new MvxCommand(AcceptCommandAsync);
            HamburgerCommand = new MvxCommand(HamburgerCommandAsync);
            Navigate_Command = new MvxCommand<NavigationItems>(Navigate_CommandAsync);
            LoadHamburgerData();
        }
        #endregion

        public IMvxCommand SliderDrag {
            // Each read builds a new command instance.
            get { return new MvxCommand(SliderDrag_Handler); }
        }
        /// <summary>
        /// Clamps the slider to the range 0 to 100. For example, 130 becomes 100 and -5 becomes 0.
        /// Each assignment goes through the setter, which notifies only when the value actually
        /// changes.
        /// </summary>
        private void SliderDrag_Handler() {
            SliderValue = SliderValue > 100 ? 100 : SliderValue;
            SliderValue = SliderValue < 0 ? 0 : SliderValue;
            SliderValue = SliderValue == 0 ? 0 : SliderValue;
        }

        public IMvxCommand<string> SliderValueChanged {
            get { return new MvxCommand<string>(SliderValueChanged_Handler); }
        }
        /// <summary>
        /// The parameter goes through bool.Parse, so it must be "true" or "false" in any casing;
        /// any other text throws FormatException. On save, one task raises busy, a second copies
        /// the slider into RFAttenuation, and the continuation commits it. On cancel, the slider
        /// snaps back to the committed value. Either way, IsSetting flips at the end.
        /// </summary>
        private void SliderValueChanged_Handler(string isSave) {
            if (bool.Parse(isSave)) {
                // Busy is raised on its own thread-pool task, separately from the save chain
                // below.
                Task.Run(async () => {
                    IsBusy = true;
                    await RaisePropertyChanged("IsBusy");
                });
                Task.Run(() => {
                    RFAttenuation = SliderValue;
                }).ContinueWith(async (args) => {
                    try {
                        // The App-wide power is updated before the configuration is saved. It is
                        // also the starting value for both slider fields the next time this view
                        // model is created.
                        App.READER_TRANSMISSION_POWER = RFAttenuation;
                        await _scanTagsRFIDBAO.SaveReaderConfiguration();
                        // Pushes the committed attenuation to the reader through the platform
                        // dependency service.
                        DependencyService.Get<IReaderModel>().ChangeRFAttenuation(RFAttenuation);
                        // Blocks the continuation's thread for one second, so the busy state lasts
                        // at least that long after the reader call.
                        System.Threading.Thread.Sleep(1000);
                    } catch (Exception e) {
                        // Any failure in saving or applying the setting is only written to the
                        // console. The finally block still clears busy.
                        Console.WriteLine(e.Message);
                    } finally {
                        IsBusy = false;
                        await RaisePropertyChanged("IsBusy");
                    }
                });
            } else {
                // A cancel restores the committed value, for example the slider moved from 80 back
                // to a saved 60.
                SliderValue = RFAttenuation;
            }
            IsSetting = !IsSetting;
        }

        /// <summary>
        /// LoadUserDetails starts the image check without waiting for it, and the settings load
        /// runs on the thread pool. The base Initialize result is returned right away, so the
        /// labels fill in after the view shows.
        /// </summary>
        public override Task Initialize() {
            LoadUserDetails();
            Task.Run(async () => {
                await LoadSettings();
            });

            return base.Initialize();
        }

        public virtual void HamburgerCommandAsync() {
            IsHamburgerVisible = !IsHamburgerVisible;
        }
        /// <summary>
        /// The logged-in user is fetched again each time the view appears, after the base appearing
        /// logic runs.
        /// </summary>
        public override async void ViewAppearing() {
            base.ViewAppearing();
            await GetUserDetails();
        }
        public async Task GetUserDetails() {
            user = await _loginBAO.GetLoggedInUser();
        }
        /// <summary>
        /// The order of these Add calls sets the order of the menu entries.
        /// </summary>
        private void LoadHamburgerData() {
            hamburgerItems.Add(new NavigationItems {
                PageName = "Detail View",
                hamburgerSelectedItem = HamburgerSelectedItem.DetailView
            });
            hamburgerItems.Add(new NavigationItems {
                PageName = "Count Summary",
                hamburgerSelectedItem = HamburgerSelectedItem.CountSummary
            });
            hamburgerItems.Add(new NavigationItems {
                PageName = "Commit Session",
                hamburgerSelectedItem = HamburgerSelectedItem.CommitSession
            });
            hamburgerItems.Add(new NavigationItems {
                PageName = "Delete Session",
                hamburgerSelectedItem = HamburgerSelectedItem.DeleteSession
            });
            hamburgerItems.Add(new NavigationItems {
                PageName = "RF Attenuation",
                hamburgerSelectedItem = HamburgerSelectedItem.RFAttenuation
            });
            hamburgerItems.Add(new NavigationItems {
                PageName = "Return To Home",
                hamburgerSelectedItem = HamburgerSelectedItem.ReturnToHome
            });
        }

        public virtual void AcceptCommandAsync() {
        }

        /// <summary>
        /// A second tap while a pop is in progress returns at the busy check. The finally block
        /// clears busy even when the pop throws. This pops the Xamarin.Forms navigation stack
        /// directly, not through the MvvmCross service.
        /// </summary>
        public virtual async void NavigateBackAsync() {
            try {
                if (IsBusy) {
                    return;
                }
                BeginBusy();
                await Application.Current.MainPage.Navigation.PopAsync();
            } catch (Exception e) {
                Console.WriteLine(e.Message);
            } finally {
                EndBusy();
            }
        }

        /// <summary>
        /// A selection is ignored while busy. The loading dialog stays up for the whole using
        /// block, and the first step toggles the menu's visibility. Because of the type pattern, a
        /// null item matches no case, so only the toggle happens.
        /// </summary>
        public virtual async void Navigate_CommandAsync(NavigationItems obj) {
            if (IsBusy) {
                return;
            }
            using (var enumerator = UserDialogs.Instance.Loading()) {
                IsHamburgerVisible = !IsHamburgerVisible;
                switch (obj) {
                    case NavigationItems item:
                        IsBusy = true;
                        // App.cleanDetails runs before every menu action, whichever entry was
                        // chosen.
                        App.cleanDetails();
                        switch (item.hamburgerSelectedItem) {
                            case HamburgerSelectedItem.DetailView:
                                await _navigationService.Navigate<SessionDetailsViewModel>();
                                break;
                            case HamburgerSelectedItem.Sound:
                                // Sound flips the persisted setting, relabels the tapped item,
                                // copies the setting to App, and sets the menu visible again after
                                // the toggle above.
                                Settings.IsSoundOn = !Settings.IsSoundOn;
                                SetSound(item);
                                App.IsSoundOn = Settings.IsSoundOn;
                                IsHamburgerVisible = true;
                                break;
                            case HamburgerSelectedItem.CommitSession:
                                await _navigationService.Navigate<CommitSessionViewModel>();
                                break;
                            case HamburgerSelectedItem.DeleteSession:
                                await ManuallyDeleteSession();
                                break;
                            case HamburgerSelectedItem.RFAttenuation:
                                // Opens the slider panel. The next SliderValueChanged call sets
                                // this back to false.
                                IsSetting = true;
                                break;
                            case HamburgerSelectedItem.ReturnToHome:
                                await _navigationService.Navigate(typeof(ScanTagsRootViewModel));
                                break;
                            case HamburgerSelectedItem.CountSummary:
                                await _navigationService.Navigate<CountSummaryViewModel>();
                                break;

                        }
                        break;

                }
                // Cleared only after the awaited action in the switch returns.
                IsBusy = false;
            }
        }

        /// <summary>
        /// The label follows the persisted setting, which Navigate_CommandAsync has already
        /// flipped: "Sound On" when it is now on, "Sound Off" otherwise.
        /// </summary>
        private static void SetSound(NavigationItems item) {
            if (Settings.IsSoundOn)
                item.PageName = "Sound On";
            else
                item.PageName = "Sound Off";
        }

        public async Task ManuallyDeleteSession() {
            var result = await UserDialogs.Instance.ConfirmAsync(new ConfirmConfig {
                Title = "Alert!",
                Message = "Are you sure you want to to delete this Physical Inventory session? Any progress you have made will be lost",
                OkText = "Yes",
                CancelText = "No"
            });
            // Only a "Yes" answer deletes the session; "No" leaves it untouched.
            if (result) {
                await DeleteSessionAndNavigateBack();
            }
        }

        /// <summary>
        /// The server delete request goes first, because DeleteSessionInfo reads Settings.SessionID
        /// before Settings.ClearData wipes it. Local table 0 is cleared next, then the user goes to
        /// session location. If the request throws, none of the local steps run.
        /// </summary>
        public async Task DeleteSessionAndNavigateBack() {
            await DeleteSessionInfo();
            await _localDatabase.DeleteDataTable(0);
            Settings.ClearData();
            await _navigationService.Navigate<SessionLocationViewModel>();
        }

        public async Task DeleteSessionInfo() {
            DeleteSessionSync deleteSessionSync = new DeleteSessionSync();
            deleteSessionSync.Device = new DeleteSessionDevice();
            deleteSessionSync.Device.DeviceID = App.DEVICE_ID;
            deleteSessionSync.Employee = new DeleteSessionEmployee();
            // If the user is null or UniqueID is not numeric, UPN stays 0. For example, "1234"
            // gives 1234 and "A12" gives 0.
            int.TryParse(user?.UniqueID, out int UPN);
            deleteSessionSync.Employee.EmployeeID = UPN;
            deleteSessionSync.Session = new DeleteSession();
            deleteSessionSync.Session.SessionID = Settings.SessionID;
            // Marks the request as a "DELETE" action for the session taken from Settings.
            deleteSessionSync.Session.Action = "DELETE";
            await _sessionDAO.DeleteSession(deleteSessionSync);
        }
        private void LoadUserDetails() {
            // LoadImage is started but not awaited. It returns at its first await, so the user
            // name is set immediately and the image fields follow later.
            LoadImage().GetAwaiter();
            UserNameText = App.USER_NAME;
        }
        private async Task LoadImage() {
            string url = App.USER_IMAGE;
            // The address is the API base URL, then "/rfidimages/", then the stored image name.
            string uri = App.API_BASE_URL + "/rfidimages/" + url;
            // Only an HTTP 200 result marks the image as available. The URL is stored in both
            // branches.
            if(await _employeeBAO.CheckRemoteFileExist(uri) == HttpStatusCode.OK) {
                IsImageAvailable = true;
                UserImageText = uri;
            } else {
                IsImageAvailable = false;
                UserImageText = uri;
            }           
        }       
        private async Task LoadSettings() {
            var device = await _provisioningBAO.LoadSettings();
            // Each label is stored already formatted with its caption, so the view binds the
            // strings directly. The version line asks the version provider separately for the
            // version number and the build number.
            DeviceID = $"Device ID : {device.DeviceID}";
            ProfileName = $"Profile Name : {device.Name}";
            ProvisioningIdentifier = $" ({device.ID}) ";
            VersionNumber = $"App Version : v{DependencyService.Get<IAppVersionProvider>().GetVersionNumber()} (Build {DependencyService.Get<IAppVersionProvider>().GetBuildNumber()})";
        }
    }
}
