/*
 * Runs a tag search screen for an RFID reader. Prepare stores the navigation parameter, and
 * Initialize loads the expected tags from IGeigerBAO into a bound collection and two lookup
 * dictionaries. ViewAppearing connects to the reader on a background task and subscribes to reader
 * event messages. Those messages are routed by event name to abstract tag-read and trigger
 * handlers, which derived view models supply using the protected inventory, validation and toast
 * helpers here. Saving settings stops the inventory, persists the new transmit power and applies
 * it to the reader. Deleting a tag moves it to the cleared list, re-sorts the rest and asks the
 * derived class to re-evaluate.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Acr.UserDialogs;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using PelteRix.BAO.Contracts;
using PelteRix.DS;
using PelteRix.Models.Geiger;
using PelteRix.Models.ReadEventValidation;
using PelteRix.MvxMessages;
using Xamarin.Forms;

namespace PelteRix.ViewModels.Base
{
    public abstract class GeigerSearchBaseViewModel : MvxViewModel<GeigerSearchList>
    {
        private readonly IMvxNavigationService _navigationService;
        private readonly IMvxMessenger _mvxMessenger;
        private readonly IGeigerBAO _geigerBAO;
        private readonly IScanTagsRFIdBAO _scanTagsRFIDBAO;
        private readonly IReadEventValidationBAO _readEventValidationBAO;

        /// <summary>
        /// Set by ConnectToRfidReader to the first reader's RFIDReader when that reader reports
        /// connected. It is reset to null on the main thread when no connection is made.
        /// </summary>
        protected Com.Zebra.Rfid.Api3.RFIDReader _rfidReader;
        /// <summary>
        /// Armed in Prepare so that IgnoreFirstTimeTriggerRelease can skip one leading trigger
        /// release. The first Pressed or Released event disarms it.
        /// </summary>
        protected bool _ignoreFirstTriggerRelease;
        /// <summary>
        /// Keyed by tag ID, with a starting value of 0 for each tag Initialize loads. Nothing in
        /// this class reads or changes the values after loading.
        /// </summary>
        protected Dictionary<string, int> tagListDictionary = new Dictionary<string, int>();
        /// <summary>
        /// Subscription to ZebraRFIDEventMessages. Disposing it ends delivery to this instance; it
        /// is replaced on each connect and disposed in ViewDestroy.
        /// </summary>
        private MvxSubscriptionToken _token;
        /// <summary>
        /// Throttle for ShowReaderConnectionErrorMessage: while it is true, further
        /// connection-error toasts are suppressed.
        /// </summary>
        private bool _blockToast;
        /// <summary>
        /// Tag chosen in the delete popup. It is held between OnShowDeleteItemPopup and the confirm
        /// or cancel handler, then set back to null.
        /// </summary>
        private GeigerRfidTag _searchListItemToRemove;
        private GeigerSearchList _geigerSearchList;
        private GeigerSearchListRequest _geigerSearchListRequest;
        private GeigerSearchListResponse _geigerSearchListResponse;
        /// <summary>
        /// Bound list of tags still being searched for. OnDeleteItemFromSearchList replaces this
        /// instance with a re-sorted copy rather than reordering it in place.
        /// </summary>
        private MvxObservableCollection<GeigerRfidTag> _geigerSearchListRfidTags = new MvxObservableCollection<GeigerRfidTag>();
        /// <summary>
        /// Tags removed from the search. The delete handler adds a tag only if no entry with the
        /// same TagID is already present.
        /// </summary>
        private MvxObservableCollection<GeigerRfidTag> _clearedGeigerRfidTags = new MvxObservableCollection<GeigerRfidTag>();
        /// <summary>
        /// Maps each loaded tag ID to itself, so it acts as a set of the IDs still on the search
        /// list. Deleting a tag removes its key.
        /// </summary>
        private Dictionary<string, string> _searchListTags = new Dictionary<string, string>();
        /// <summary>
        /// Starts true so the screen shows as busy until Initialize has finished loading.
        /// </summary>
        private bool _isBusy = true;
        private bool _isScanning = true;
        private bool _isReaderConnected;
        private bool _isInventoryInProgress;
        private int _expectedCount;
        private int _seenCount;
        private bool settingsPopupVisible;
        /// <summary>
        /// Transmit power last applied. It starts from App.READER_TRANSMISSION_POWER, and
        /// OnSettingsChanged writes it back there.
        /// </summary>
        private int _rfAttenuation = App.READER_TRANSMISSION_POWER;
        /// <summary>
        /// Value bound to the settings slider. It becomes RFAttenuation only when settings are
        /// saved; cancelling resets it from RFAttenuation.
        /// </summary>
        private int rfAttenuationSliderValue = App.READER_TRANSMISSION_POWER;
        private bool _noTagsReturnedInSearchList;
        private string searchListLabel = "Items";
        private string _geigerModeHeaderLabel;
        private bool _isInformationalMessageVisible;
        private bool _isMenuVisible;
        private bool _isDeleteSearchListItemPopupVisible;
        private int _geigerTagLimit = App.APP_GEIGER_TAG_LIMIT;
        private bool _isGeigerTagLimitPopupVisible;
        private bool _isConnectingToReader;

        /// <summary>
        /// Navigation parameter set in Prepare. Its request feeds Initialize, and its Session and
        /// InventoryState are passed to the reader in ConnectToRfidReader.
        /// </summary>
        public GeigerSearchList GeigerSearchList
        {
            get { return this._geigerSearchList; }
            set
            {
                // Equals compares references unless the model type overrides it, so assigning the
                // same instance raises no notification.
                if (Equals(this._geigerSearchList, value))
                {
                    return;
                }

                this._geigerSearchList = value;
                this.RaisePropertyChanged(() => GeigerSearchList);
            }
        }

        public GeigerSearchListRequest GeigerSearchListRequest
        {
            get { return this._geigerSearchListRequest; }
            set
            {
                if (Equals(this._geigerSearchListRequest, value))
                {
                    return;
                }

                this._geigerSearchListRequest = value;
                this.RaisePropertyChanged(() => GeigerSearchListRequest);
            }
        }

        public GeigerSearchListResponse GeigerSearchListResponse
        {
            get { return this._geigerSearchListResponse; }
            set
            {
                if (Equals(this._geigerSearchListResponse, value))
                {
                    return;
                }

                this._geigerSearchListResponse = value;
                this.RaisePropertyChanged(() => GeigerSearchListResponse);
            }
        }

        /// <summary>
        /// The setter also raises a change for DeleteItemFromSearchListCommand, so bindings re-read
        /// that getter, which builds a new command on every read.
        /// </summary>
        public MvxObservableCollection<GeigerRfidTag> GeigerSearchListRfidTags
        {
            get { return this._geigerSearchListRfidTags; }
            set
            {
                if (Equals(GeigerSearchListRfidTags, value))
                {
                    return;
                }

                this._geigerSearchListRfidTags = value;
                this.RaisePropertyChanged(() => DeleteItemFromSearchListCommand);
                this.RaisePropertyChanged(() => GeigerSearchListRfidTags);
            }
        }

        public MvxObservableCollection<GeigerRfidTag> ClearedGeigerRfidTags
        {
            get { return this._clearedGeigerRfidTags; }
            set
            {
                if (Equals(ClearedGeigerRfidTags, value))
                {
                    return;
                }

                this._clearedGeigerRfidTags = value;
                this.RaisePropertyChanged(() => DeleteItemFromSearchListCommand);
                this.RaisePropertyChanged(() => ClearedGeigerRfidTags);
            }
        }

        public Dictionary<string, string> SearchListTags
        {
            get { return this._searchListTags; }
            set
            {
                if (Equals(SearchListTags, value))
                {
                    return;
                }

                this._searchListTags = value;
                this.RaisePropertyChanged(() => DeleteItemFromSearchListCommand);
                this.RaisePropertyChanged(() => SearchListTags);
            }
        }

        public bool IsBusy
        {
            get
            {
                return this._isBusy;
            }

            set
            {
                if (this._isBusy == value)
                {
                    return;
                }

                this._isBusy = value;
                this.RaisePropertyChanged(() => IsBusy);
            }
        }

        /// <summary>
        /// Starts true, and BeginTagInventory sets it false. No member of this class sets it back
        /// to true.
        /// </summary>
        public bool IsScanning
        {
            get
            {
                return this._isScanning;
            }

            set
            {
                if (this._isScanning == value)
                {
                    return;
                }

                this._isScanning = value;
                this.RaisePropertyChanged(() => IsScanning);
                this.RaisePropertyChanged(() => IsScanning);
            }
        }

        public bool IsReaderConnected
        {
            get
            {
                return this._isReaderConnected;
            }

            set
            {
                if (this._isReaderConnected == value)
                {
                    return;
                }

                this._isReaderConnected = value;
                this.RaisePropertyChanged(() => IsReaderConnected);
                this.RaisePropertyChanged(() => IsReaderConnected);
            }
        }

        public bool IsInventoryInProgress
        {
            get
            {
                return this._isInventoryInProgress;
            }

            set
            {
                if (this._isInventoryInProgress == value)
                {
                    return;
                }

                this._isInventoryInProgress = value;
                this.RaisePropertyChanged(() => IsInventoryInProgress);
                this.RaisePropertyChanged(() => IsInventoryInProgress);
            }
        }

        public int ExpectedCount
        {
            get
            {
                return this._expectedCount;
            }

            set
            {
                if (this._expectedCount == value)
                {
                    return;
                }

                this._expectedCount = value;
                this.RaisePropertyChanged(() => ExpectedCount);
            }
        }

        public int SeenCount
        {
            get
            {
                return this._seenCount;
            }

            set
            {
                if (this._seenCount == value)
                {
                    return;
                }

                this._seenCount = value;
                this.RaisePropertyChanged(() => SeenCount);
            }
        }

        public bool SettingsPopupVisible
        {
            get
            {
                return this.settingsPopupVisible;
            }

            set
            {
                if (this.settingsPopupVisible == value)
                {
                    return;
                }

                this.settingsPopupVisible = value;
                this.RaisePropertyChanged(() => SettingsPopupVisible);
            }
        }

        /// <summary>
        /// The setter also notifies SettingsCancelledCommand, so bindings fetch a fresh command
        /// instance along with the new value.
        /// </summary>
        public int RFAttenuation
        {
            get 
            {
                return this._rfAttenuation;
            }

            set
            {
                if (this._rfAttenuation == value)
                {
                    return;
                }

                this._rfAttenuation = value;
                this.RaisePropertyChanged(() => SettingsCancelledCommand);
                this.RaisePropertyChanged(() => RFAttenuation);
            }
        }

        /// <summary>
        /// Notifies both slider-related commands as well as the value, so bindings re-read each
        /// command getter.
        /// </summary>
        public int RFAttenuationSliderValue
        {
            get 
            {
                return this.rfAttenuationSliderValue;
            }

            set
            {
                if (this.rfAttenuationSliderValue == value)
                {
                    return;
                }

                this.rfAttenuationSliderValue = value;
                this.RaisePropertyChanged(() => SettingsChangedCommand);
                this.RaisePropertyChanged(() => RFAttenuationSliderDraggedCommand);
                this.RaisePropertyChanged(() => RFAttenuationSliderValue);
            }
        }

        /// <summary>
        /// Defaults to "Items". Initialize picks a label from the request's search type.
        /// </summary>
        public string SearchListLabel
        {
            get 
            {
                return this.searchListLabel;
            }

            set
            {
                if (string.Equals(this.searchListLabel, value, StringComparison.Ordinal))
                {
                    return;
                }

                this.searchListLabel = value;
                this.RaisePropertyChanged(() => SearchListLabel);
            }
        }

        /// <summary>
        /// Set true only when the loaded response contains no tags.
        /// </summary>
        public bool NoTagsReturnedInSearchList
        {
            get
            {
                return this._noTagsReturnedInSearchList;
            }
            set
            {
                if (this._noTagsReturnedInSearchList == value)
                {
                    return;
                }

                this._noTagsReturnedInSearchList = value;
                this.RaisePropertyChanged(() => NoTagsReturnedInSearchList);
            }
        }

        public string GeigerModeHeaderLabel
        {
            get
            {
                return this._geigerModeHeaderLabel;
            }

            set
            {
                if (string.Equals(this._geigerModeHeaderLabel, value, StringComparison.Ordinal))
                {
                    return;
                }

                this._geigerModeHeaderLabel = value;
                this.RaisePropertyChanged(() => GeigerModeHeaderLabel);
            }
        }

        public bool IsInformationalMessageVisible
        {
            get
            {
                return this._isInformationalMessageVisible;
            }

            set
            {
                if (this._isInformationalMessageVisible == value)
                {
                    return;
                }

                this._isInformationalMessageVisible = value;
                this.RaisePropertyChanged(() => GeigerInformationalMessageVisibleCommand);
                this.RaisePropertyChanged(() => IsInformationalMessageVisible);
            }
        }

        public bool IsMenuVisible
        {
            get
            {
                return this._isMenuVisible;
            }

            set
            {
                if (this._isMenuVisible == value)
                {
                    return;
                }

                this._isMenuVisible = value;
                this.RaisePropertyChanged(() => MenuVisibleCommand);
                this.RaisePropertyChanged(() => IsMenuVisible);
            }
        }

        public bool IsDeleteSearchListItemPopupVisible
        {
            get
            {
                return this._isDeleteSearchListItemPopupVisible;
            }

            set
            {
                if (this._isDeleteSearchListItemPopupVisible == value)
                {
                    return;
                }

                this._isDeleteSearchListItemPopupVisible = value;
                this.RaisePropertyChanged(() => IsDeleteSearchListItemPopupVisible);
            }
        }

        public bool IsGeigerTagLimitPopupVisible
        {
            get
            {
                return this._isGeigerTagLimitPopupVisible;
            }

            set
            {
                if (this._isGeigerTagLimitPopupVisible == value)
                {
                    return;
                }

                this._isGeigerTagLimitPopupVisible = value;
                this.RaisePropertyChanged(() => IsGeigerTagLimitPopupVisible);
            }
        }

        public int GeigerTagLimit
        {
            get
            {
                return this._geigerTagLimit;
            }

            set
            {
                if (this._geigerTagLimit == value)
                {
                    return;
                }

                this._geigerTagLimit = value;
                this.RaisePropertyChanged(() => GeigerTagLimit);
            }
        }

        /// <summary>
        /// True for the whole run of ConnectToRfidReader, which keeps it set for at least two
        /// seconds.
        /// </summary>
        public bool IsConnectingToReader
        {
            get
            {
                return this._isConnectingToReader;
            }

            set
            {
                if (this._isConnectingToReader == value)
                {
                    return;
                }

                this._isConnectingToReader = value;
                this.RaisePropertyChanged(() => IsConnectingToReader);
            }
        }

        /// <summary>
        /// Each command getter returns a new MvxCommand on every read. Whichever instance a binding
        /// holds, it calls the same handler.
        /// </summary>
        public IMvxCommand NavigateBackCommand
        {
            get
            {
                return new MvxCommand(NavigateBackAsync);
            }
        }

        public IMvxCommand CompleteGeigerSearchCommand
        {
            get
            {
                return new MvxCommand(CompleteGeigerSearchAsync);
            }
        }

        public IMvxCommand<GeigerRfidTag> ItemTappedCommand
        {
            get
            {
                return new MvxCommand<GeigerRfidTag>(OnItemTapped);
            }
        }

        public IMvxCommand SettingsTappedCommand
        {
            get
            {
                return new MvxCommand(OnSettingsTapped);
            }
        }

        public IMvxCommand SettingsCancelledCommand
        {
            get
            {
                return new MvxCommand(OnSettingsCancelled);
            }
        }

        public IMvxCommand<string> SettingsChangedCommand
        {
            get
            {
                return new MvxCommand<string>(OnSettingsChanged);
            }
        }

        public IMvxCommand MenuVisibleCommand
        {
            get
            {
                return new MvxCommand(OnMenuVisible);
            }
        }

        public IMvxCommand GeigerInformationalMessageVisibleCommand
        {
            get
            {
                return new MvxCommand(OnGeigerInformationalMessageVisible);
            }
        }

        public IMvxCommand RFAttenuationSliderDraggedCommand
        {
            get
            {
                return new MvxCommand(OnRFAttenuationSliderDragged);
            }
        }

        public IMvxCommand<GeigerRfidTag> ShowDeleteItemPopupCommand
        {
            get
            {
                return new MvxCommand<GeigerRfidTag>(OnShowDeleteItemPopup);
            }
        }

        public IMvxCommand DeleteItemFromSearchListCommand
        {
            get
            {
                return new MvxCommand(OnDeleteItemFromSearchList);
            }
        }

        public IMvxCommand CancelDeleteItemFromSearchListCommand
        {
            get
            {
                return new MvxCommand(OnCancelDeleteItemFromSearchList);
            }
        }

        /// <summary>
        /// Shares OnItemTapped with ItemTappedCommand, so both commands open the tag details page.
        /// </summary>
        public IMvxCommand<GeigerRfidTag> ViewItemDetailsCommand
        {
            get
            {
                return new MvxCommand<GeigerRfidTag>(OnItemTapped);
            }
        }

        public IMvxCommand CloseHasReachedGeigerTagLimitPopupCommand
        {
            get
            {
                return new MvxCommand(OnCloseHasReachedTagLimitPopup); 
            }
        }

        public IMvxCommand<GeigerRfidTag> ToggleItemFoundCommand
        {
            get
            {
                return new MvxCommand<GeigerRfidTag>(OnToggleItemFound);
            }
        }

        /// <summary>
        /// Stores the services used for navigation, reader messages, search-list loading, reader
        /// configuration and read-event validation.
        /// </summary>
        public GeigerSearchBaseViewModel(IMvxNavigationService navigationService, IMvxMessenger mvxMessenger, IGeigerBAO geigerBAO, IScanTagsRFIdBAO scanTagsRFIDBAO, IReadEventValidationBAO readEventValidationBAO)
        {
            this._navigationService = navigationService;
            this._mvxMessenger = mvxMessenger;
            this._geigerBAO = geigerBAO;
            this._scanTagsRFIDBAO = scanTagsRFIDBAO;
            this._readEventValidationBAO = readEventValidationBAO;
        }

        /// <summary>
        /// Runs before Initialize, which relies on GeigerSearchList and its request being set here.
        /// Re-arming the trigger flag makes each visit skip one leading trigger release.
        /// </summary>
        public override void Prepare(GeigerSearchList geigerSearchList)
        {
            this.GeigerSearchList = geigerSearchList;
            this.GeigerSearchListRequest = geigerSearchList.GeigerSearchListRequest;
            this._ignoreFirstTriggerRelease = true;
        }

        /// <summary>
        /// Loads the search list for the request and fills the bound list and both dictionaries in
        /// step, one entry per returned tag. Any exception shows an error dialog and then navigates
        /// back to the build screen. This includes a missing response or search type, or a repeated
        /// TagId hitting Dictionary.Add. IsBusy is cleared on both paths.
        /// </summary>
        public override async Task Initialize()
        {
            this.IsBusy = true;

            try
            {
                // The three checks use exact, case-sensitive string Equals. Any other search type
                // keeps the current label, "Items" by default.
                if (this.GeigerSearchList.GeigerSearchListRequest.SearchField.SearchType.Equals("Asset"))
                {
                    this.SearchListLabel = "Assets";
                }

                if (this.GeigerSearchList.GeigerSearchListRequest.SearchField.SearchType.Equals("Product"))
                {
                    this.SearchListLabel = "Items";
                }

                if (this.GeigerSearchList.GeigerSearchListRequest.SearchField.SearchType.Equals("Employee"))
                {
                    this.SearchListLabel = "Employees";
                }

                this.GeigerSearchListResponse = await this._geigerBAO.GetSearchList(this.GeigerSearchListRequest);

                // Only the bound list and tagListDictionary are cleared before refilling. If a
                // TagId repeats, the Add call throws partway through, leaving the earlier tags in
                // place when the catch runs.
                this.GeigerSearchListRfidTags.Clear();
                this.tagListDictionary.Clear();

                if (this.GeigerSearchListResponse.RfidTags.Any())
                {
                    foreach (var rfidTag in this.GeigerSearchListResponse.RfidTags)
                    {
                        this.GeigerSearchListRfidTags.Add(new GeigerRfidTag(rfidTag));
                        this.SearchListTags.Add(rfidTag.TagId, rfidTag.TagId);
                        this.tagListDictionary.Add(rfidTag.TagId, 0);
                    }
                }
                else
                {
                    // With no tags, the empty-state flag is raised and the informational message
                    // is hidden. ExpectedCount then becomes 0.
                    this.NoTagsReturnedInSearchList = true;
                    this.IsInformationalMessageVisible = false;
                }

                // For example, a response with 5 tags gives ExpectedCount 5 and SeenCount 0.
                this.ExpectedCount = this.GeigerSearchListRfidTags.Count;
                this.SeenCount = 0;
            }
            catch (Exception ex)
            {
                await this.HandleSearchListRequestErrorDialogAsync(ex.Message);
                await this._navigationService.Navigate(typeof(GeigerBuildSearchListViewModel));
            }

            this.IsBusy = false;

            await base.Initialize();
        }

        /// <summary>
        /// Connecting blocks on device calls and a sleep, so it runs on Task.Run. The task is not
        /// awaited: ViewAppearing returns at once, and any exception from the connect is not
        /// observed here.
        /// </summary>
        public override void ViewAppearing()
        {
            base.ViewAppearing();

            Task.Run(() =>
            {
                this.ConnectToRfidReader();
            });
        }

        public override void ViewAppeared()
        {
            base.ViewAppeared();
        }

        /// <summary>
        /// Disconnects the reader each time the page goes away. ViewAppearing connects again when
        /// the page returns.
        /// </summary>
        public override void ViewDisappearing()
        {
            DependencyService.Get<IReaderModel>().DisconnectReader();
            base.ViewDisappearing();
        }

        /// <summary>
        /// Disposing the token stops reader messages from reaching this instance after the view is
        /// gone.
        /// </summary>
        public override void ViewDestroy(bool viewFinishing = true)
        {
            this._token?.Dispose();

            base.ViewDestroy(viewFinishing);
        }

        /// <summary>
        /// Both base versions only navigate to GeigerBuildSearchListViewModel. Being virtual, they
        /// can be overridden by derived view models.
        /// </summary>
        public virtual async void NavigateBackAsync()
        {
            await this._navigationService.Navigate(typeof(GeigerBuildSearchListViewModel));
        }

        public virtual async void CompleteGeigerSearchAsync()
        {
            await this._navigationService.Navigate(typeof(GeigerBuildSearchListViewModel));
        }

        /// <summary>
        /// Called from ZebraRFIDEvent_Handler for each TagRead message. Because the subscription
        /// delivers on the main thread, the call runs there.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
        public abstract void TagReadHandler(ZebraRFIDEventMessages tagReadEventArgs);

        /// <summary>
        /// Called for each DeviceTrigger message. IgnoreFirstTimeTriggerRelease is the helper for
        /// deciding whether to skip the first event.
        /// </summary>
        public abstract void DeviceTriggerHandler(ZebraRFIDEventMessages deviceTriggerEventArgs);

        /// <summary>
        /// Called at the end of each confirmed delete so the derived class can recompute its state
        /// from the shortened list.
        /// </summary>
        public abstract void EvaluateSearchList();

        /// <summary>
        /// Navigates to the details page with the tapped tag as the parameter. Being async void,
        /// the command fires it without waiting.
        /// </summary>
        private async void OnItemTapped(GeigerRfidTag geigerRfidTag)
        {
            await this._navigationService.Navigate<GeigerTagDetailsViewModel, GeigerRfidTag>(geigerRfidTag);
        }

        private void OnSettingsTapped()
        {
            this.SettingsPopupVisible = true;
        }

        /// <summary>
        /// Discards any slider movement by restoring the slider from the applied power, then hides
        /// the popup.
        /// </summary>
        private void OnSettingsCancelled()
        {
            this.RFAttenuationSliderValue = this.RFAttenuation;
            this.SettingsPopupVisible = false;
        }

        /// <summary>
        /// Starts two unawaited tasks at once: one sets IsBusy, the other copies the slider value
        /// into RFAttenuation and stops the inventory. The continuation then stores the power in
        /// App.READER_TRANSMISSION_POWER, saves the reader configuration, applies the power to the
        /// reader and waits one second.
        /// </summary>
        private void OnSettingsChanged(string isSave)
        {
            Task.Run(async () =>
            {
                this.IsBusy = true;
                await this.RaisePropertyChanged(() => this.IsBusy);
            });

            Task.Run(() =>
            {
                this.RFAttenuation = this.RFAttenuationSliderValue;
                this.EndTagInventory();
            }).ContinueWith(async (args) =>
            {
                try
                {
                    App.READER_TRANSMISSION_POWER = this.RFAttenuation;
                    await this._scanTagsRFIDBAO.SaveReaderConfiguration();
                    DependencyService.Get<IReaderModel>().ChangeRFAttenuation(this.RFAttenuation);
                    Thread.Sleep(1000);
                }
                catch (Exception ex)
                {
                    Debug.WriteLine(ex);
                }

                this.SettingsPopupVisible = false;
                this.IsBusy = false;
                await this.RaisePropertyChanged(() => this.IsBusy);
            });
        }

        private void OnMenuVisible()
        {
            this.IsMenuVisible = !this.IsMenuVisible;
        }

        private void OnGeigerInformationalMessageVisible()
        {
            this.IsInformationalMessageVisible = !this.IsInformationalMessageVisible;
        }

        /// <summary>
        /// Clamps the slider to 0..100. For example, 130 becomes 100, -5 becomes 0, and 45 is left
        /// unchanged.
        /// </summary>
        private void OnRFAttenuationSliderDragged()
        {
            this.RFAttenuationSliderValue = this.RFAttenuationSliderValue > 100 ? 100 : this.RFAttenuationSliderValue;
            this.RFAttenuationSliderValue = this.RFAttenuationSliderValue < 0 ? 0 : this.RFAttenuationSliderValue;
            this.RFAttenuationSliderValue = this.RFAttenuationSliderValue == 0 ? 0 : this.RFAttenuationSliderValue;
        }

        /// <summary>
        /// Only remembers which tag to delete; the actual removal waits for the confirm command.
        /// </summary>
        private void OnShowDeleteItemPopup(GeigerRfidTag geigerRfidTag)
        {
            this._searchListItemToRemove = geigerRfidTag;
            this.IsDeleteSearchListItemPopupVisible = true;
        }

        /// <summary>
        /// Hides the popup first, so it closes even when no tag is pending. The tag's ID then
        /// leaves SearchListTags, the tag joins ClearedGeigerRfidTags unless its ID is already
        /// there, and it leaves the bound list.
        /// </summary>
        private void OnDeleteItemFromSearchList()
        {
            this.IsDeleteSearchListItemPopupVisible = false;

            if (this._searchListItemToRemove == null)
            {
                return;
            }

            if (this.SearchListTags.ContainsKey(this._searchListItemToRemove.TagID))
            {
                this.SearchListTags.Remove(this._searchListItemToRemove.TagID);
            }

            if (!this.ClearedGeigerRfidTags.Any(x => x.TagID.Equals(this._searchListItemToRemove.TagID)))
            {
                this.ClearedGeigerRfidTags.Add(this._searchListItemToRemove);
            }

            this.GeigerSearchListRfidTags.Remove(this._searchListItemToRemove);

            // Rebuilds the list with expected tags first (false sorts before true), and within
            // each group by later LastSeen first. Assigning a new collection fires the
            // notifications. For example, expected A (LastSeen 5), unexpected B (9) and expected C
            // (7) end up ordered C, A, B.
            this.GeigerSearchListRfidTags =
                new MvxObservableCollection<GeigerRfidTag>(
                    this.GeigerSearchListRfidTags
                        .OrderBy(x => x.TagScan.IsUnexpected)
                        .ThenByDescending(x => x.TagScan.LastSeen));

            // Cleared before EvaluateSearchList, so a later confirm without a new selection
            // returns early.
            this._searchListItemToRemove = null;

            this.EvaluateSearchList();
        }

        private void OnCancelDeleteItemFromSearchList()
        {
            this.IsDeleteSearchListItemPopupVisible = false;
            this._searchListItemToRemove = null;
        }

        private void OnCloseHasReachedTagLimitPopup()
        {
            this.IsGeigerTagLimitPopupVisible = false;
        }

        /// <summary>
        /// Flips IsFound on the given tag; a null argument is ignored.
        /// </summary>
        private void OnToggleItemFound(GeigerRfidTag geigerRfidTag)
        {
            if (geigerRfidTag == null)
            {
                return;
            }

            geigerRfidTag.IsFound = !geigerRfidTag.IsFound;
        }

        /// <summary>
        /// Runs off the UI thread from ViewAppearing. It asks the platform reader service to
        /// connect with the list's session and inventory state, and keeps the first reader only if
        /// it has a non-empty name and reports connected. Otherwise it shows an error toast on the
        /// main thread. Either way it resets the inventory flag, renews the message subscription
        /// and holds the spinner flag for at least two seconds.
        /// </summary>
        private void ConnectToRfidReader()
        {
            this.IsConnectingToReader = true;
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();

            IList<Com.Zebra.Rfid.Api3.ReaderDevice> readersList = DependencyService.Get<IReaderModel>().ConnectReader(this.GeigerSearchList.Session, this.GeigerSearchList.InventoryState);

            // A null list, an empty list, a first entry without a name, or a disconnected reader
            // all take the error branch.
            if (readersList != null && !string.IsNullOrEmpty(readersList.FirstOrDefault()?.Name) && readersList.FirstOrDefault().RFIDReader.IsConnected)
            {
                this._rfidReader = readersList.FirstOrDefault().RFIDReader;
                this.IsReaderConnected = true;
                this.RaisePropertyChanged(() => this.IsReaderConnected);
            }
            else
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    // Dropped on the main thread together with the status flags, so a reader kept
                    // from an earlier connect is not reused.
                    this._rfidReader = null;
                    DependencyService.Get<IToast>().ErrorShowShort("No Active Connection with Reader");
                    this.IsBusy = false;
                    this.IsReaderConnected = false;
                    this.RaisePropertyChanged(() => this.IsReaderConnected);
                    this.RaisePropertyChanged(() => this.IsBusy);
                });

                // Lets the next ShowReaderConnectionErrorMessage call show its toast.
                this._blockToast = false;
            }

            // Cleared whether or not the connect succeeded, so each visit starts with no inventory
            // marked as running.
            this.IsInventoryInProgress = false;
            // The subscription is made even when no reader connected. Because it is done on every
            // ViewAppearing, an earlier token is disposed before it is replaced.
            this._token?.Dispose();
            this._token = this._mvxMessenger.SubscribeOnMainThread<ZebraRFIDEventMessages>(this.ZebraRFIDEvent_Handler);
            stopwatch.Stop();

            // Pads the connect time to a two-second minimum. A connect that took 600 ms sleeps
            // another 1400 ms; one that took over 2000 ms does not sleep.
            int NUMBER_OF_MILLISECONDS_TO_SHOW_SPINNER = 2000;

            if (stopwatch.ElapsedMilliseconds < NUMBER_OF_MILLISECONDS_TO_SHOW_SPINNER)
            {
                Thread.Sleep(NUMBER_OF_MILLISECONDS_TO_SHOW_SPINNER - (int)stopwatch.ElapsedMilliseconds);
            }

            this.IsConnectingToReader = false;
        }

        /// <summary>
        /// Dispatches on the exact event name. InventoryEvent, ReaderLifeCycle and any unknown name
        /// are ignored.
        /// </summary>
        protected void ZebraRFIDEvent_Handler(ZebraRFIDEventMessages zebraEventArgs)
        {
            switch (zebraEventArgs.EventName)
            {
                case "TagRead":
                    this.TagReadHandler(zebraEventArgs);
                    break;
                case "DeviceTrigger":
                    this.DeviceTriggerHandler(zebraEventArgs);
                    break;
                case "InventoryEvent":
                    break;
                case "ReaderLifeCycle":
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Clears the post-login first-visit flag, marks scanning as started and inventory as
        /// running, then asks the platform reader to start reading.
        /// </summary>
        protected void BeginTagInventory()
        {
            App.IS_FIRST_VISIT_POST_LOGIN = false;
            this.IsScanning = false;
            this.IsInventoryInProgress = true;
            DependencyService.Get<IReaderModel>().BeginInventory();
        }

        /// <summary>
        /// Clears the in-progress flag before asking the platform reader to stop. OnSettingsChanged
        /// calls this before changing the power.
        /// </summary>
        protected void EndTagInventory()
        {
            this.IsInventoryInProgress = false;
            DependencyService.Get<IReaderModel>().EndInventory();
        }

        /// <summary>
        /// Shows at most one connection-error toast per throttle window. The main-thread callback
        /// sets _blockToast after showing the toast, and a background task clears it after 3000 ms.
        /// </summary>
        protected void ShowReaderConnectionErrorMessage()
        {
            if (this._blockToast)
            {
                return;
            }

            Device.BeginInvokeOnMainThread(() =>
            {
                DependencyService.Get<IToast>().ErrorShowShort("No Active Connection with Reader");
                this._blockToast = true;
            });

            Task.Run(() =>
            {
                Thread.Sleep(3000);
                this._blockToast = false;
            });
        }

        /// <summary>
        /// Returns true only for a Released event while the flag is armed, which tells the caller
        /// to skip that event. Whichever of Pressed or Released arrives first disarms the flag.
        /// After Prepare, Released then Pressed gives true, false; Pressed then Released gives
        /// false, false. Any other state leaves the flag armed and returns false.
        /// </summary>
        protected bool IgnoreFirstTimeTriggerRelease(string triggerEventState)
        {
            if (triggerEventState.Equals("Pressed") && this._ignoreFirstTriggerRelease)
            {
                this._ignoreFirstTriggerRelease = false;
                return false;
            }

            if (triggerEventState.Equals("Released") && this._ignoreFirstTriggerRelease)
            {
                this._ignoreFirstTriggerRelease = false;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Validates one tag in portal mode, with this device as the reader and antenna "1", and
        /// returns the RfidTag of the first result entry. If the result has no entries,
        /// FirstOrDefault yields null and reading RfidTag throws NullReferenceException.
        /// </summary>
        protected async Task<Models.SearchResult.RfidTag> SubmitReadEventValidation(string tagID)
        {
            ReadEventValidationRequest readEventValidationRequest = new ReadEventValidationRequest
            {
                LocationId = string.Empty,
                ReaderId = App.DEVICE_ID,
                AntennaId = "1",
                Mode = ReadEventValidationMode.Portal,
                Tags = new List<string> { tagID }
            };

            var read = await this._readEventValidationBAO.SubmitReadEventValidation(readEventValidationRequest);
            return read.Tags.FirstOrDefault().RfidTag;
        }

        /// <summary>
        /// Submits a list of tags in a read event validation request
        /// </summary>
        protected async Task<List<Models.SearchResult.RfidTag>> SubmitReadEventValidation(List<string> tagIDs)
        {
            // Builds the same request as the single-tag overload, with every ID copied in order.
            // It returns one RfidTag per entry in the response, in response order.
            ReadEventValidationRequest readEventValidationRequest = new ReadEventValidationRequest
            {
                LocationId = string.Empty,
                ReaderId = App.DEVICE_ID,
                AntennaId = "1",
                Mode = ReadEventValidationMode.Portal,
                Tags = new List<string>()
            };

            foreach (string id in tagIDs)
            {
                readEventValidationRequest.Tags.Add(id);
            }

            var readEvent = await this._readEventValidationBAO.SubmitReadEventValidation(readEventValidationRequest);
            return readEvent.Tags.Select(x => x.RfidTag).ToList();
        }

        /// <summary>
        /// Passes the derived class's validation result straight to IGeigerBAO and returns its
        /// reply.
        /// </summary>
        protected async Task<GeigerSearchListValidationResult> SubmitValidationResult(GeigerSearchListValidationResult geigerSearchListValidationResult)
        {
            return await this._geigerBAO.SubmitSearchListValidationResult(geigerSearchListValidationResult);
        }

        /// <summary>
        /// Appends the exception message to a fixed prefix. Initialize awaits this, so navigation
        /// back happens only after the user closes the dialog.
        /// </summary>
        private async Task HandleSearchListRequestErrorDialogAsync(string exceptionMessage)
        {
            var message = $"An error occurred loading the Geiger Search List from PelteRix: {exceptionMessage}";

            await UserDialogs.Instance.ConfirmAsync(new ConfirmConfig
            {
                Title = "Alert!",
                Message = message,
                OkText = "Ok",
                CancelText = string.Empty
            });
        }
    }
}
