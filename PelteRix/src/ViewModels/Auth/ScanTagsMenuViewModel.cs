/*
 * Backs the side menu of the signed-in area: it exposes the user name, user image, last location,
 * device, profile and version labels and a sound toggle as bindable properties, and turns menu
 * taps into navigation or page swaps. The constructor reads the sound setting and subscribes to
 * the MasterPresented and LocationStringMessage messages on the main thread. Initialize then
 * starts loading the last location, the user details and the provisioning settings without
 * awaiting any of them, so each property fills in when its task finishes. The last location is
 * shared through static App fields and stored through the login BAO; location messages write both,
 * SetLastLocation reads them, and logout clears the App copy.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using System.Net;
using System.Threading.Tasks;
using Acr.UserDialogs;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using PelteRix.BAO.Contracts;
using PelteRix.DependencyServices;
using PelteRix.Models.Employees;
using PelteRix.Models.TagMovements;
using PelteRix.Models.Provisioning;
using PelteRix.MvxMessages;
using PelteRix.Utils.Settings;
using Xamarin.Forms;

namespace PelteRix.ViewModels.Auth
{
    public class ScanTagsMenuViewModel : MvxViewModel
    {
        readonly IMvxNavigationService _navigationService;
        readonly IMvxMessenger _mvxMessenger;
        /// <summary>
        /// The subscription tokens are held in fields so the messenger subscriptions stay alive as
        /// long as this view model does.
        /// </summary>
        readonly MvxSubscriptionToken _token;
        readonly MvxSubscriptionToken _tokenLocation;
        readonly MvxSubscriptionToken _tokenStringLocation;

        readonly ILoginBAO _loginBAO;
        readonly IProvisioningBAO _provisioningBAO;
        readonly IEmployeeBAO _employeeBAO;

        /// <summary>
        /// Display text for the sound toggle, "Sound On" or "Sound Off", set from
        /// Settings.IsSoundOn by the constructor and by SetSound.
        /// </summary>
        string _soundName;
        public string SoundName
        {
            get
            {
                return _soundName;
            }
            set
            {
                // The ordinal comparison skips the change notification when the text is the same.
                if (string.Equals(_soundName, value, StringComparison.Ordinal)) { return; }
                _soundName = value;
                RaisePropertyChanged(() => SoundName);
            }
        }

        string _versionNumber;
        public string VersionNumber
        {
            get
            {
                return _versionNumber;
            }
            set
            {
                if (string.Equals(_versionNumber, value, StringComparison.Ordinal)) { return; }
                _versionNumber = value;
                RaisePropertyChanged(() => VersionNumber);
            }
        }

        /// <summary>
        /// Placeholder shown until LaodUserDetails copies App.USER_NAME in.
        /// </summary>
        string _userNameText = "Loading...";
        public string UserNameText
        {
            get
            {
                return _userNameText;
            }
            set
            {
                if (string.Equals(_userNameText, value, StringComparison.Ordinal)) { return; }
                _userNameText = value;
                RaisePropertyChanged(() => UserNameText);
                RaisePropertyChanged(() => UserNameText);
            }
        }

        /// <summary>
        /// Shows the chosen location path, or "Not Selected" when no location text is known.
        /// </summary>
        string _lastLocationSetText = string.Empty;
        public string LastLocationSetText
        {
            get
            {
                return _lastLocationSetText;
            }
            set
            {
                if (string.Equals(_lastLocationSetText, value, StringComparison.Ordinal)) { return; }
                _lastLocationSetText = value;
                RaisePropertyChanged(() => LastLocationSetText);
                RaisePropertyChanged(() => LastLocationSetText);
            }
        }


        /// <summary>
        /// Holds the full image URL whether or not the image exists; IsImageAvailable tells the
        /// view which case applies.
        /// </summary>
        string _userImageText = string.Empty;
        public string UserImageText
        {
            get
            {
                return _userImageText;
            }
            set
            {
                if (string.Equals(_userImageText, value, StringComparison.Ordinal)) { return; }
                _userImageText = value;
                RaisePropertyChanged(() => UserImageText);
                RaisePropertyChanged(() => UserImageText);
            }
        }

        bool _isImageAvailable = false;
        public bool IsImageAvailable
        {
            get
            {
                return _isImageAvailable;
            }
            set
            {
                if (_isImageAvailable == value) { return; }
                _isImageAvailable = value;
                RaisePropertyChanged(() => IsImageAvailable);
                RaisePropertyChanged(() => IsImageAvailable);
            }
        }

        /// <summary>
        /// DeviceID, ProvisioningIdentifier and ProfileName hold ready-made labels written by
        /// LoadSettings, such as "Device ID : " followed by the id.
        /// </summary>
        string _deviceID = string.Empty;
        public string DeviceID
        {
            get
            {
                return _deviceID;
            }
            set
            {
                if (string.Equals(_deviceID, value, StringComparison.Ordinal)) { return; }
                _deviceID = value;
                RaisePropertyChanged(() => DeviceID);
                RaisePropertyChanged(() => DeviceID);
            }
        }

        string _provisioningIdentifier = string.Empty;
        public string ProvisioningIdentifier
        {
            get
            {
                return _provisioningIdentifier;
            }
            set
            {
                if (string.Equals(_provisioningIdentifier, value, StringComparison.Ordinal)) { return; }
                _provisioningIdentifier = value;
                RaisePropertyChanged(() => ProvisioningIdentifier);
                RaisePropertyChanged(() => ProvisioningIdentifier);
            }
        }

        string _profileName = string.Empty;
        public string ProfileName
        {
            get
            {
                return _profileName;
            }
            set
            {
                if (string.Equals(_profileName, value, StringComparison.Ordinal)) { return; }
                _profileName = value;
                RaisePropertyChanged(() => ProfileName);
                RaisePropertyChanged(() => ProfileName);
            }
        }

        /// <summary>
        /// Toggled by ShowSubMenuTapped_Handler for every item other than "Sound"; the setter also
        /// raises a change for ShowSubMenuTapped, so bindings re-read that property and get a new
        /// command instance.
        /// </summary>
        bool _showModuleSubMenu;
        public bool ShowModuleSubMenu
        {
            get
            {
                return _showModuleSubMenu;
            }
            set
            {
                if (_showModuleSubMenu == value) { return; }
                _showModuleSubMenu = value;
                RaisePropertyChanged(() => ShowSubMenuTapped);
                RaisePropertyChanged(() => ShowModuleSubMenu);
                RaisePropertyChanged(() => ShowModuleSubMenu);
            }
        }

        /// <summary>
        /// None of the three loads is awaited: SetLastLocation and LoadImage run until their first
        /// await, LoadSettings runs on a thread-pool thread, and base.Initialize is returned at
        /// once.
        /// </summary>
        public override Task Initialize()
        {
            SetLastLocation().GetAwaiter();
            LaodUserDetails();
            Task.Run(async () => await LoadSettings());
            return base.Initialize();
        }

        public override void ViewAppearing()
        {
            base.ViewAppearing();
        }

        public ScanTagsMenuViewModel(
            IMvxNavigationService navigationService
            , ILoginBAO loginBAO
            , IEmployeeBAO employeeBAO
            , IMvxMessenger mvxMessenger
            , IProvisioningBAO provisioningBAO)
        {
            // The label and the app-wide App.IsSoundOn flag are both taken from the stored
            // setting, so they agree from the start.
            SoundName = Settings.IsSoundOn ? "Sound On" : "Sound Off";
            App.IsSoundOn = Settings.IsSoundOn;

            _navigationService = navigationService;
            _employeeBAO = employeeBAO;
            _loginBAO = loginBAO;
            _provisioningBAO = provisioningBAO;
            _mvxMessenger = mvxMessenger;

            // Main-thread subscriptions let the handlers touch Application.Current.MainPage and
            // bound properties directly.
            _token = _mvxMessenger.SubscribeOnMainThread<MasterPresented>(MasterPresented_Handler);
            _tokenStringLocation = _mvxMessenger.SubscribeOnMainThread<LocationStringMessage>(LocationString_Handler);

        }

        void LocationString_Handler(LocationStringMessage objectLocation)
        {

            // Maps the message fields to the five location levels: primaryLocation to Level1,
            // facility to Level2, building to Level3, area to Level4 and level5 to Level5.
            var location = new Location()
            {
                Level1 = objectLocation.primaryLocation,
                Level2 = objectLocation.facility,
                Level3 = objectLocation.building,
                Level4 = objectLocation.area,
                Level5 = objectLocation.level5,
            };

            // The App fields are the cache that SetLastLocation reads first; the login BAO call
            // stores the same text and location.
            App.APP_LAST_LOCATION_SELECTED_TEXT = objectLocation.locationString;
            App.APP_LAST_LOCATION_SELECTED = location;
            _loginBAO.UpdateUserLastLocation(objectLocation.locationString, location);

            LastLocationSetText = string.IsNullOrEmpty(App.APP_LAST_LOCATION_SELECTED_TEXT) ? "Not Selected"
                                    : App.APP_LAST_LOCATION_SELECTED_TEXT;
            RaisePropertyChanged(() => LastLocationSetText);
        }

        /// <summary>
        /// Prefers the cached App text; only when it is empty does it ask the login BAO. A null
        /// result or null fields fall back to empty text and a null location, which gives the label
        /// "Not Selected" and an empty App text.
        /// </summary>
        private async Task SetLastLocation()
        {
            var lastLocationText = string.Empty;
            Location lastLocationJson = null;

            if (!string.IsNullOrEmpty(App.APP_LAST_LOCATION_SELECTED_TEXT))
            {
                // In this branch the cached text is known to be non-empty, so the label always
                // gets the cached text.
                LastLocationSetText = string.IsNullOrEmpty(App.APP_LAST_LOCATION_SELECTED_TEXT) ? "Not Selected" : App.APP_LAST_LOCATION_SELECTED_TEXT;
                await RaisePropertyChanged(() => LastLocationSetText);
            }
            else
            {
                var lastLocation = await _loginBAO.GetLastSelectedLocation();

                lastLocationText = lastLocation != null && lastLocation.LastLocationText != null ? lastLocation.LastLocationText : string.Empty;
                lastLocationJson = lastLocation != null && lastLocation.LastLocation != null ? lastLocation.LastLocation : null;

                // The label and the App cache are updated together in a single posted main-thread
                // action.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    LastLocationSetText = string.IsNullOrEmpty(lastLocationText) ? "Not Selected" : lastLocationText;
                    App.APP_LAST_LOCATION_SELECTED_TEXT = string.IsNullOrEmpty(lastLocationText) ? string.Empty : lastLocationText;
                    App.APP_LAST_LOCATION_SELECTED = lastLocationJson != null ? lastLocationJson : null;
                    await RaisePropertyChanged(() => LastLocationSetText);
                });
            }

        }

        /// <summary>
        /// Each read builds a new command; its parameter is the menu key string matched in
        /// MenuItemTapped_Handler.
        /// </summary>
        public IMvxCommand<string> MenuItemTapped
        {
            get
            {
                return new MvxCommand<string>(MenuItemTapped_Handler);
            }
        }

        public IMvxCommand<string> ShowSubMenuTapped
        {
            get
            {
                return new MvxCommand<string>(ShowSubMenuTapped_Handler);
            }
        }

        ObservableCollection<string> _menuItemList;
        public ObservableCollection<string> MenuItemList
        {
            get
            {
                return _menuItemList;
            }
            set
            {
                // Returns early when the same or an equal collection is assigned; otherwise
                // SetProperty stores it and raises the change.
                if (Equals(MenuItemList, value))
                    return;

                SetProperty(ref _menuItemList, value);
            }
        }

        MobileDeviceSetting _tagScanSettings;
        public MobileDeviceSetting TagScanSetting
        {
            get
            {
                // Created lazily with an empty EncodingCounter on first read, so bindings to the
                // nested counter never see null.
                if (_tagScanSettings == null)
                {
                    _tagScanSettings = new MobileDeviceSetting
                    {
                        EncodingCounter = new EncodingCounter()
                    };
                }
                return _tagScanSettings;
            }
            set
            {
                if (Equals(_tagScanSettings, value))
                    return;

                _tagScanSettings = value;
                RaisePropertyChanged(() => TagScanSetting);
                RaisePropertyChanged(() => TagScanSetting);
            }
        }

        /// <summary>
        /// "Sound" flips the stored setting, refreshes the label and then mirrors the new value
        /// into App.IsSoundOn; any other value, null included, toggles the module submenu.
        /// </summary>
        void ShowSubMenuTapped_Handler(string SelectedMenuItem)
        {
            if (SelectedMenuItem == "Sound")
            {
                Settings.IsSoundOn = !Settings.IsSoundOn;
                SetSound();
                App.IsSoundOn = Settings.IsSoundOn;
            }
            else
            {
                ShowModuleSubMenu = !ShowModuleSubMenu;
            }
        }

        /// <summary>
        /// First posts the closing of the flyout, then acts on the key. Each navigation is skipped
        /// when App.GetCurrentAuthPage() already names the target page, so tapping the current item
        /// again pushes no duplicate page.
        /// </summary>
        async void MenuItemTapped_Handler(string SelectedMenuItem)
        {
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    // The flyout is found either as the MainPage itself or as the current page of
                    // a NavigationPage main page; any other page shape is left untouched.
                    var currentPage = Xamarin.Forms.Application.Current.MainPage as MasterDetailPage;
                    if (currentPage != null)
                    {
                        currentPage.IsPresented = false;
                    }
                    else
                    {
                        var navPage = Xamarin.Forms.Application.Current.MainPage as NavigationPage;
                        if (navPage != null)
                        {
                            var parent = navPage.CurrentPage as MasterDetailPage;
                            if (parent != null)
                            {
                                parent.IsPresented = false;
                            }
                        }
                    }
                });

                switch (SelectedMenuItem)
                {
                    case "Scan":

                        if (App.GetCurrentAuthPage() != "rfidscan")
                        {
                            // Scan navigation is started on a thread-pool thread and not awaited;
                            // the other navigations are posted to the main thread.
                            Task.Run(() => _navigationService.Navigate<ScanTagsRFIdViewModel>()).ConfigureAwait(false);
                        }
                        break;

                    case "LocationRead":
                        // Either location page counts as already open, and the search page is
                        // opened with the "LOCATION" parameter.
                        if (App.GetCurrentAuthPage() != "locationlevels" &&
                            App.GetCurrentAuthPage() != "primarylocation")
                        {
                            Device.BeginInvokeOnMainThread(() =>
                                _navigationService.Navigate<SearchItemViewModel, string>("LOCATION")
                            );
                        }
                        break;
                    case "Settings":
                        if (App.GetCurrentAuthPage() != "settings")
                        {
                            Device.BeginInvokeOnMainThread(() =>
                                    _navigationService.Navigate<ScanTagsUserSettingsViewModel>()
                            );
                        }
                        break;
                    case "Physical Inventory":
                        // Replaces the whole MainPage instead of navigating: with no stored
                        // location the session location page opens and AlreadySynced is false,
                        // otherwise the sync page opens and AlreadySynced is true.
                        if (string.IsNullOrEmpty(Settings.Location))
                        {
                            App.AlreadySynced = false;
                            Xamarin.Forms.Application.Current.MainPage = new NavigationPage(new Views.SessionLocation());
                        }
                        else
                        {
                            App.AlreadySynced = true;
                            Xamarin.Forms.Application.Current.MainPage = new NavigationPage(new Views.SessionSyncPage());
                        }
                        break;
                    case "Geiger Counter":
                        // Below the required EF version a dialog with an empty cancel text is
                        // awaited and no navigation happens.
                        if (!App.AtRequiredEfVersionForGeiger())
                        {
                            string msg = $"The Geiger module requires server side Extension Framework (EF) version {App.MINIMUN_GEIGER_EF_VERSION} or greater. " +
                                "Please udpdate the server side to use this module. PelteRix Mobile must be restarted once the server side has been updated.";

                            await UserDialogs.Instance.ConfirmAsync(new ConfirmConfig
                            {
                                Title = "Server Update Required",
                                Message = msg,
                                OkText = "Ok",
                                CancelText = string.Empty
                            });
                        }
                        else
                        {
                            Device.BeginInvokeOnMainThread(() =>
                               _navigationService.Navigate<GeigerBuildSearchListViewModel>()
                           );
                        }
                        break;

                    case "Logout":
                        // Logout is started without being awaited, so the handler returns before
                        // it completes.
                        LogoutUser().GetAwaiter();
                        break;
                    // Unknown keys only close the flyout.
                    default:
                        break;
                }
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Maps Settings.IsSoundOn to the label: true gives "Sound On", false gives "Sound Off".
        /// </summary>
        void SetSound()
        {
            if (Settings.IsSoundOn)
            {
                SoundName = "Sound On";
            }
            else
            {
                SoundName = "Sound Off";
            }
        }

        /// <summary>
        /// State is cleared and the startup screen opened only when the BAO reports a successful
        /// logout; on false the user stays on the current page with everything unchanged.
        /// </summary>
        async Task LogoutUser()
        {
            if (await _loginBAO.LogoutUser())
            {
                // Clears the cached last location and the remembered Geiger search field and
                // value, so the next login starts without them.
                App.APP_LAST_LOCATION_SELECTED = null;
                App.APP_LAST_LOCATION_SELECTED_TEXT = string.Empty;
                Settings.GeigerLastSelectedSearchField = string.Empty;
                Settings.GeigerLastSelectedSearchValue = string.Empty;
                await _navigationService.Navigate<StartupTestsViewModel>();
            }
        }

        /// <summary>
        /// Opens the flyout, finding it in the same two page shapes that MenuItemTapped_Handler
        /// uses to close it.
        /// </summary>
        void MasterPresented_Handler(MasterPresented obj)
        {
            var currentPage = Xamarin.Forms.Application.Current.MainPage as MasterDetailPage;
            if (currentPage != null)
            {
                currentPage.IsPresented = true;
            }
            else
            {
                var navPage = Xamarin.Forms.Application.Current.MainPage as NavigationPage;
                if (navPage != null)
                {
                    var parent = navPage.CurrentPage as MasterDetailPage;
                    if (parent != null)
                    {
                        parent.IsPresented = true;
                    }
                }
            }
        }

        /// <summary>
        /// The user name is set at once; the image check is started and finishes later.
        /// </summary>
        void LaodUserDetails()
        {
            LoadImage().GetAwaiter();
            UserNameText = App.USER_NAME;
        }

        async Task LoadImage()
        {
            // The URL is the API base, then "/rfidimages/", then App.USER_IMAGE, so an image name
            // "a.png" ends the URL with "/rfidimages/a.png".
            var uri = App.API_BASE_URL + "/rfidimages/" + App.USER_IMAGE;
            var status = await _employeeBAO.CheckRemoteFileExist(uri);

            // Only a 200 OK status marks the image available; any other status, for example 404,
            // sets it unavailable while the URL is still stored.
            if (status == HttpStatusCode.OK)
            {
                IsImageAvailable = true;
                UserImageText = uri;
            }
            else
            {
                IsImageAvailable = false;
                UserImageText = uri;
            }

        }

        /// <summary>
        /// Waits for the provisioning settings and formats each label; an ID of 42 becomes " (42) "
        /// with spaces on both sides, and the version label reads like "App Version : v1.2 (Build
        /// 34)" from the platform version provider.
        /// </summary>
        private async Task LoadSettings()
        {
            var settings = await _provisioningBAO.LoadSettings();
            DeviceID = DeviceID = string.Format("Device ID : {0}", settings.DeviceID);
            ProfileName = string.Format("Profile Name : {0}", settings.Name);
            ProvisioningIdentifier = string.Format(" ({0}) ", settings.ID);
            VersionNumber = $"App Version : v{Xamarin.Forms.DependencyService.Get<IAppVersionProvider>().GetVersionNumber()} (Build {Xamarin.Forms.DependencyService.Get<IAppVersionProvider>().GetBuildNumber()})";
        }

    }
}
