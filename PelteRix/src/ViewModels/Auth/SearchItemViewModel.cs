/*
 * Backs a search-and-pick page whose behaviour depends on the item-type string passed to Prepare.
 * For list types it loads ListItems from the tag commission business object, reloads them 500 ms
 * after the search text stops changing, and on a tap publishes an ItemMessage or opens a location
 * inventory page before closing itself. For location types it connects a Zebra RFID reader and
 * subscribes to reader messages. Tag reads collect in ScannedItems, with tagListDict used to skip
 * tags already seen. On trigger release a background loop fetches tag details in batches and keeps
 * only location tags, in ScannedTagList and App.APP_SCANNED_LOCATIONS. Picking a location tag, or
 * having exactly one resolved, publishes a dotted location string and closes the page. Prepare
 * must run before the view lifecycle methods, since they all branch on _itemType; the
 * _isNavigating flag is shared by every handler that closes or navigates.
 */
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using PelteRix.BAO.Contracts;
using PelteRix.DS;
using PelteRix.Models;
using PelteRix.Models.ListItem;
using PelteRix.Models.Locations;
using PelteRix.Models.ScannedTags;
using PelteRix.Models.TagMovements;
using PelteRix.MvxMessages;
using PelteRix.Utils;
using PelteRix.Utils.Contracts;
using PelteRix.Utils.Enums;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using static PelteRix.Utils.Enums.Enumerators;
using Location = PelteRix.Models.TagMovements.Location;
using Device = Xamarin.Forms.Device;

namespace PelteRix.ViewModels.Auth
{
    /// <summary>
    /// MvvmCross view model whose navigation parameter is the item-type string. Its lifecycle
    /// overrides, reader handlers and commands all read the shared fields below rather than passing
    /// state between each other.
    /// </summary>
    public class SearchItemViewModel : MvxViewModel<string>
    {
        #region Internal Members

        /// <summary>
        /// These services are set once in the constructor; the messenger both delivers reader
        /// events to this page and carries the chosen item or location back to other subscribers.
        /// </summary>
        private readonly IMvxNavigationService _mvxNavigationService;
        private readonly IMvxMessenger _mvxMessenger;
        private readonly IXmlUtils _xmlUtils;
        /// <summary>
        /// Returned by the reader-message subscription in PrepareLocationFunctionality; keeping it
        /// referenced keeps the subscription alive, and disposing it in ViewDisappearing stops
        /// delivery.
        /// </summary>
        private MvxSubscriptionToken _tokenTag;

        private readonly ITagCommissionBAO _iTagCommissionBAO;
        readonly IScanTagsRFIdBAO _scanTagsRFIDBAO;

        private ObservableCollection<ListItem> items;

        private bool _canExecute;
        /// <summary>
        /// Set in Prepare and compared against "PRODUCT", "ASSET", "LotStatus", "LOCATION",
        /// "LOCATION_WITHOUT_LIST" and "LOCATION_ONLY_LIST"; it is also passed as the type argument
        /// to GetListItems.
        /// </summary>
        private string _itemType = String.Empty;
        /// <summary>
        /// Written when a location tag is tapped and read back by SetLocation_Handler to publish
        /// the same location again.
        /// </summary>
        private Location _locationSelected;
        /// <summary>
        /// Number of batches sent in the current fetch round; the background loop stops once it
        /// reaches 2. It is reset to 0 on ViewAppeared for location types, on trigger release and
        /// when the scanned tags are cleared.
        /// </summary>
        int iteration;
        /// <summary>
        /// Upper bound on how many scanned items one ProcessTagsInSequenceOnlyFetch call receives.
        /// </summary>
        public const int BATCH_SIZE = 50;

        /// <summary>
        /// Maps each tag ID read so far to its summed seen count. A key's presence is what stops a
        /// repeated read from adding a second ScannedItem row.
        /// </summary>
        private Dictionary<string, int> tagListDict = new Dictionary<string, int>();

        /// <summary>
        /// Replaced on every search-text change so that only the latest pending 500 ms delay can
        /// complete.
        /// </summary>
        CancellationTokenSource _throttleCts = new CancellationTokenSource();
        /// <summary>
        /// Cancels the running fetch loop; FetchTagDetailsInParallel swaps in a new source for each
        /// round and ViewDisappearing cancels the current one.
        /// </summary>
        CancellationTokenSource _cancelBackgroundThread = new CancellationTokenSource();

         /// <summary>
         /// Every distinct tag read on this page, kept newest first by TagReadIndex.
         /// </summary>
         ObservableCollection<ScannedItem> _scannedItems = new ObservableCollection<ScannedItem>();
        /// <summary>
        /// Only the scanned items whose ItemCategory is "LOCATION", ordered oldest first; this is
        /// the list the user picks from.
        /// </summary>
        ObservableCollection<ScannedItem> _scannedTagList = new ObservableCollection<ScannedItem>();
        ObservableCollection<ListItem> _recentItems = new ObservableCollection<ListItem>();
        /// <summary>
        /// Stays true until a tag is read or earlier scanned locations are restored.
        /// </summary>
        bool _isDefaultMessageVisible = true;
        string _searchedItem = String.Empty;
        string _searchedSerialFilter = String.Empty;
        string _itemTypeText = String.Empty;
        bool _isBusy = false;
        bool _isStopScanningVisible = true;
        bool _isReaderConnected = false;
        /// <summary>
        /// Set while a "no reader" toast is on cooldown so that repeated trigger presses show only
        /// one toast.
        /// </summary>
        bool _blockToast = false;
        /// <summary>
        /// Holds the connected reader when the connection check succeeds, and null after a failed
        /// check.
        /// </summary>
        private Com.Zebra.Rfid.Api3.RFIDReader _rfidReader;
        /// <summary>
        /// Only stores the injected services; all loading and reader work starts from the lifecycle
        /// overrides.
        /// </summary>
        public SearchItemViewModel(ITagCommissionBAO iTagCommissionBAO, IMvxNavigationService mvxNavigationService,
             IXmlUtils xmlUtils, IScanTagsRFIdBAO scanTagsRFIDBAO,
            IMvxMessenger mvxMessenger)
        {
            _mvxNavigationService = mvxNavigationService;
            _mvxMessenger = mvxMessenger;
             _xmlUtils = xmlUtils;
             _scanTagsRFIDBAO = scanTagsRFIDBAO; 
             _iTagCommissionBAO = iTagCommissionBAO;
        }

        #endregion

        #region Inheritance
        /// <summary>
        /// First step of the lifecycle for this page. It fixes _itemType, which every later
        /// override switches on, and starts Items empty so the list shows nothing until a load
        /// runs.
        /// </summary>
        public override void Prepare(string itemType)
        {
            Items = new ObservableCollection<ListItem>();
            RaisePropertyChanged(nameof(Items));
            _itemType = itemType;
            // Only PRODUCT pages get recent entries. The ObservableCollection constructor copies
            // the list, so later changes made by RememberRecentProduct show up only when the page
            // is prepared again.
            RecentItems = new ObservableCollection<ListItem>(itemType == "PRODUCT" ? App.APP_RECENT_PRODUCTS : new List<ListItem>());
            // Raised explicitly because ShowRecentItems also depends on _itemType, which has no
            // change notification of its own.
            RaisePropertyChanged(nameof(ShowRecentItems));
        }
        /// <summary>
        /// Sets the header text and the initial busy and popup state per type. In this class, Items
        /// for PRODUCT and ASSET are filled only when FilterItems runs, while LotStatus loads its
        /// whole list as soon as the page appears.
        /// </summary>
        public override void ViewAppearing()
        {
            switch (_itemType)
            {
                case "PRODUCT":
                    ItemTypeText = "Select Product";
                    break;
                case "LOCATION_WITHOUT_LIST":
                    // Bound properties are changed on the main thread; this type shows the tag
                    // popup at once and is not busy.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        IsBusy = false;
                        ShowLocationTags = true;
                        RaisePropertyChanged(nameof(ShowLocationTags));
                        RaisePropertyChanged(nameof(IsBusy));
                    });
                    break;
                case "LOCATION_ONLY_LIST":
                    Device.BeginInvokeOnMainThread(() =>
                    {

                        IsBusy = false;
                        ShowLocationTags = false;
                        RaisePropertyChanged(nameof(ShowLocationTags));
                        RaisePropertyChanged(nameof(IsBusy));
                    });
                    break;
                case "LOCATION":
                    // Plain LOCATION starts out busy because the reader connection in ViewAppeared
                    // follows; PrepareLocationFunctionality clears the flag at its end.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        IsBusy = true;
                        ShowLocationTags = false;
                        RaisePropertyChanged(nameof(ShowLocationTags));
                        RaisePropertyChanged(nameof(IsBusy));
                    });
                    break;
                case "ASSET":
                    ItemTypeText = "Select Asset";
                    IsAsset = true;
                    RaisePropertyChanged(nameof(IsAsset));
                    break;
                case "LotStatus":
                    ItemTypeText = "Select Lot Status";
                    // Not awaited; BindItemType catches its own errors and reports them with a
                    // toast.
                    Task.Run(async () => { await BindItemType(); });
                    break;
            }

            base.ViewAppearing();
        }

        /// <summary>
        /// Location work starts only once the view is visible. The two reader types run
        /// PrepareLocationFunctionality on the thread pool, keeping the connection attempt off the
        /// UI thread. LOCATION_ONLY_LIST just loads the list, with no reader and no subscription,
        /// which is why ViewDisappearing leaves the token alone for that type.
        /// </summary>
        public override void ViewAppeared()
        {
            switch (_itemType)
            {
                case "LOCATION":
                    ItemTypeText = "Select Location";
                    _canExecute = true;
                    iteration = 0;
                    Task.Run(() => { PrepareLocationFunctionality(); });
                    break;


                case "LOCATION_WITHOUT_LIST":
                    ItemTypeText = "Select Location";
                    _canExecute = true;
                    iteration = 0;
                    Task.Run(() => { PrepareLocationFunctionality(); });
                    break;

                case "LOCATION_ONLY_LIST":

                    ItemTypeText = "Select Location";
                    _canExecute = true;
                    iteration = 0;
                    // Sets the same current auth page value as the reader types, but no reader is
                    // connected for this type.
                    App.SetCurrentAuthPage("primarylocation");
                    Task.Run(async () => { await BindItemType(); });
                    break;


            }
            base.ViewAppeared();
        }

        /// <summary>
        /// Runs on a worker thread. It restores the locations found on an earlier visit, starts the
        /// list load, connects the reader and then subscribes to reader messages, so no tag event
        /// can arrive before the restored tags are in tagListDict, unless the queued main-thread
        /// restore has not yet run.
        /// </summary>
        private void PrepareLocationFunctionality()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                IsBusy = true;
                await RaisePropertyChanged(nameof(IsBusy));
                if (App.APP_SCANNED_LOCATIONS != null && App.APP_SCANNED_LOCATIONS.Any())
                {
                    ShowLocationTags = true;
                    IsDefaultMessageVisible = false;
                    ScannedItems = new ObservableCollection<ScannedItem>(App.APP_SCANNED_LOCATIONS);
                    ScannedTagList = new ObservableCollection<ScannedItem>(App.APP_SCANNED_LOCATIONS);
                    // Restored locations are seeded with a zero count so that reading them again
                    // only adds to their count instead of creating duplicate rows. Dictionary.Add
                    // throws on a repeated key, so the restored identifiers must be distinct.
                    tagListDict = new Dictionary<string, int>();
                    ScannedTagList.ForEach(x => { tagListDict.Add(x.ItemIdentifier, 0); });
                    await RaisePropertyChanged(nameof(IsDefaultMessageVisible));
                    await RaisePropertyChanged(nameof(ShowLocationTags));
                    await RaisePropertyChanged(nameof(ScannedTagList));
                }
            });

            App.SetCurrentAuthPage("primarylocation");
            Task.Run(async () => { await BindItemType(); });

            // The first reader device counts as connected only if it has a non-empty name and its
            // RFIDReader reports IsConnected; any other result takes the failure branch.
            IList<Com.Zebra.Rfid.Api3.ReaderDevice> readerConnection = DependencyService.Get<IReaderModel>().ConnectReader(Com.Zebra.Rfid.Api3.SESSION.SessionS1, Com.Zebra.Rfid.Api3.INVENTORY_STATE.InventoryStateA);
            if (readerConnection != null && !string.IsNullOrEmpty(readerConnection.FirstOrDefault().Name) && readerConnection.FirstOrDefault().RFIDReader.IsConnected == true)
            {
                _rfidReader = readerConnection.FirstOrDefault().RFIDReader;
                IsReaderConnected = true;
                RaisePropertyChanged(nameof(IsReaderConnected));
            }
            else
            {
                // Failure path: it clears the reader, shows a toast and drops the busy and
                // connected flags on the main thread. DeviceTrigger_Handler then rejects trigger
                // events because IsReaderConnected is false.
                Device.BeginInvokeOnMainThread(() =>
                {
                    _rfidReader = null;
                    DependencyService.Get<IToast>().ErrorShowShort("No Active Connection with Reader");
                    IsBusy = false;
                    IsReaderConnected = false;
                    RaisePropertyChanged(nameof(IsReaderConnected));
                    RaisePropertyChanged(nameof(IsBusy));
                });
                // Clears any toast cooldown so the next trigger press without a reader can warn
                // again.
                _blockToast = false;
            }
            // Tag-read and trigger events start arriving only from here on. The token is disposed
            // in ViewDisappearing for the "LOCATION" and "LOCATION_WITHOUT_LIST" item types.
            _tokenTag = _mvxMessenger.Subscribe<ZebraRFIDEventMessages>(ZebraRFIDEvent_Handler);
            IsBusy = false;
            RaisePropertyChanged(nameof(IsBusy));
        }
        /// <summary>
        /// Only the reader types subscribed and may have a fetch loop running. Cancelling makes the
        /// loop stop at its next check of the token, which happens once per pass.
        /// </summary>
        public override void ViewDisappearing()
        {
            if (_itemType == "LOCATION" || _itemType == "LOCATION_WITHOUT_LIST")
            {
                App.SetCurrentAuthPage(string.Empty);
                // Any exception from disposing the token or cancelling is swallowed so that
                // base.ViewDisappearing still runs.
                try
                {
                    _tokenTag.Dispose();
                    // With false, Cancel runs all registered callbacks before throwing an
                    // AggregateException of their failures; the loop itself only polls
                    // IsCancellationRequested.
                    _cancelBackgroundThread.Cancel(false);
                }
                catch
                { }

            }
            base.ViewDisappearing();
        }

        /// <summary>
        /// Disconnects the reader for every item type, including list-only types that never
        /// connected one.
        /// </summary>
        public override void ViewDisappeared()
        {
            _canExecute = false;
            DependencyService.Get<IReaderModel>().DisconnectReader();
            base.ViewDisappeared();
        }
        #endregion

        #region Property Bindings

        public ObservableCollection<ScannedItem> ScannedItems
        {
            get { return _scannedItems; }
            set
            {
                // The setter skips reassignment of the same instance; a new collection raises a
                // change so the bound list rebinds.
                if (Equals(ScannedItems, value)) return;

                _scannedItems = value;
                RaisePropertyChanged(() => ScannedItems);
            }
        }

        public ObservableCollection<ScannedItem> ScannedTagList
        {
            get { return _scannedTagList; }
            set
            {
                if (Equals(ScannedTagList, value)) return;

                _scannedTagList = value;
                RaisePropertyChanged(() => ScannedTagList);
                RaisePropertyChanged(nameof(ScannedTagList));
            }
        }

        /// <summary>
        /// No initialization work beyond the base; loading happens in Prepare and the view
        /// lifecycle overrides.
        /// </summary>
        public override Task Initialize()
        {
            return base.Initialize();
        }

        public ObservableCollection<ListItem> Items
        {
            get { return items; }
            set
            {
                if (Equals(Items, value)) return;

                items = value;
                RaisePropertyChanged(() => Items);
            }
        }

        List<ListItem> assetsItems;
        public List<ListItem> AssetsItems
        {
            get { return assetsItems; }
            set
            {
                if (Equals(AssetsItems, value)) return;

                assetsItems = value;
                RaisePropertyChanged(() => AssetsItems);
            }
        }

        /// <summary>
        /// Changing the collection also changes ShowRecentItems, so both notifications are raised.
        /// </summary>
        public ObservableCollection<ListItem> RecentItems
        {
            get { return _recentItems; }
            set
            {
                if (Equals(RecentItems, value)) return;
                SetProperty(ref _recentItems, value);
                RaisePropertyChanged(nameof(ShowRecentItems));
            }
        }

        /// <summary>
        /// For example, a PRODUCT page with three recent products and an empty search box shows
        /// them; once "ab" is typed, the search results take their place.
        /// </summary>
        public bool ShowRecentItems =>
            _itemType == "PRODUCT" && RecentItems != null && RecentItems.Count > 0 && string.IsNullOrWhiteSpace(SearchedItem);


        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                if (_isBusy == value) return;

                SetProperty(ref _isBusy, value);
            }
        }

        public bool IsReaderConnected
        {
            get { return _isReaderConnected; }
            set
            {
                if (_isReaderConnected == value) return;

                _isReaderConnected = value;
                RaisePropertyChanged(nameof(IsReaderConnected));
                RaisePropertyChanged(() => IsReaderConnected);
            }
        }

        public bool IsDefaultMessageVisible
        {
            get { return _isDefaultMessageVisible; }
            set
            {
                if (_isDefaultMessageVisible == value) return;

                SetProperty(ref _isDefaultMessageVisible, value);
            }
        }

        /// <summary>
        /// Bound to the search box and passed as the query to GetListItems. The ordinal check
        /// avoids redundant notifications, and ShowRecentItems is re-evaluated because it hides
        /// once text is entered.
        /// </summary>
        public string SearchedItem
        {
            get { return _searchedItem; }
            set
            {
                if (string.Equals(_searchedItem, value, StringComparison.Ordinal)) return;
                SetProperty(ref _searchedItem, value);
                RaisePropertyChanged(nameof(ShowRecentItems));
            }
        }

        /// <summary>
        /// Only used when IsAsset is true; BindItemType copies it into App.ASSET_FILTER_TEXT before
        /// querying.
        /// </summary>
        public string SearchedSerialFilter
        {
            get { return _searchedSerialFilter; }
            set
            {
                if (string.Equals(_searchedSerialFilter, value, StringComparison.Ordinal)) return;

                SetProperty(ref _searchedSerialFilter, value);
            }
        }

        public string ItemTypeText
        {
            get { return _itemTypeText; }
            set
            {
                if (string.Equals(_itemTypeText, value, StringComparison.Ordinal)) return;

                SetProperty(ref _itemTypeText, value);
            }
        }

        /// <summary>
        /// True while an inventory run is active; it is hidden one second after trigger release or
        /// "turnoff".
        /// </summary>
        public bool IsStopScanningVisible
        {
            get { return _isStopScanningVisible; }
            set
            {
                if (_isStopScanningVisible == value) return;

                _isStopScanningVisible = value;
                RaisePropertyChanged(nameof(IsStopScanningVisible));
                RaisePropertyChanged(() => IsStopScanningVisible);
            }
        }

        bool _isAsset = false;
        public bool IsAsset
        {
            get { return _isAsset; }
            set
            {
                if (_isAsset == value) return;

                _isAsset = value;
                RaisePropertyChanged(nameof(IsAsset));
                RaisePropertyChanged(() => IsAsset);
            }
        }

        bool _showLocationTags = false;
        public bool ShowLocationTags
        {
            get { return _showLocationTags; }
            set
            {
                if (_showLocationTags == value) return;

                _showLocationTags = value;
                RaisePropertyChanged(nameof(ShowLocationTags));
                RaisePropertyChanged(() => ShowLocationTags);
            }
        }

        #endregion

        #region Reader Events

        /// <summary>
        /// Routes reader messages by EventName. Only tag reads and trigger changes are acted on;
        /// inventory, lifecycle and any unlisted event names are ignored.
        /// </summary>
        private void ZebraRFIDEvent_Handler(ZebraRFIDEventMessages zebraEventArgs)
        {
            switch (zebraEventArgs.EventName)
            {
                case "TagRead":
                    TagRead_Handler(zebraEventArgs);
                    break;
                case "DeviceTrigger":
                    DeviceTrigger_Handler(zebraEventArgs);
                    break;
                case "InventoryEvent":
                    break;
                case "ReaderLifeCycle":
                    break;
            }
        }

        /// <summary>
        /// Trigger presses without a connected reader only warn, throttled. Release ends the
        /// inventory, resets the batch counter and starts a fresh fetch round before hiding the
        /// stop button.
        /// </summary>
        private void DeviceTrigger_Handler(ZebraRFIDEventMessages deviceTriggerEventArgs)
        {
            if (!IsReaderConnected)
            {
                ShowReaderConnectionErrorMessage();
                return;
            }

            switch (deviceTriggerEventArgs.EventState)
            {
                case "Pressed":
                    BeginTagInventory();
                    break;
                case "Released":
                    EndTagInventory();
                    iteration = 0;
                    FetchTagDetailsInParallel();
                    // Pauses the thread that delivered the message for one second before the stop
                    // button is hidden.
                    Thread.Sleep(1000);
                    IsStopScanningVisible = false;
                    RaisePropertyChanged(nameof(IsStopScanningVisible));
                    break;
            }
        }

        /// <summary>
        /// Synchronized takes a lock on this instance for the whole call, so overlapping read
        /// events update tagListDict and ScannedItems one at a time.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        private void TagRead_Handler(ZebraRFIDEventMessages tagReadEventArgs)
        {
            for (int index = 0; index < tagReadEventArgs.Tags.Length; index++)
            {
                string tagId = tagReadEventArgs.Tags[index].TagID;
                // Example: tag "T1" first arrives with a seen count of 3, so it is added with 3
                // and gets a row; a later read of "T1" with count 2 raises it to 5 and adds no
                // row.
                if (tagListDict.ContainsKey(tagId))
                {
                    tagListDict[tagId] = tagListDict[tagId] + tagReadEventArgs.Tags[index].TagSeenCount;
                }
                else
                {
                    tagListDict.Add(tagId, tagReadEventArgs.Tags[index].TagSeenCount);
                    // TagReadIndex is the dictionary size after the add, so it numbers tags by
                    // first sighting starting at 1. With two restored locations, the next new tag
                    // gets index 3.
                    ScannedItems.Add(new ScannedItem(null, null, null)
                    {
                        TagReadIndex = tagListDict.Count,
                        ItemIdentifier = tagId,
                        RSSI = tagReadEventArgs.Tags[index].PeakRSSI.ToString(),
                        IsSelected = false
                    });
                    DependencyService.Get<IBeeper>().GenerateBeep();
                    // A new collection sorted newest first replaces the old one, and later new
                    // tags in this same event are added to the replacement.
                    ScannedItems = new ObservableCollection<ScannedItem>(ScannedItems.OrderByDescending(x => x.TagReadIndex));
                    RaisePropertyChanged(nameof(ScannedItems));
                    IsDefaultMessageVisible = false;
                    ShowLocationTags = true;
                    RaisePropertyChanged(nameof(ShowLocationTags));
                    RaisePropertyChanged(nameof(IsDefaultMessageVisible));
                    // While no location tags are known yet, the page shows busy until the fetch
                    // loop reports back.
                    if (ScannedTagList.Count() == 0)
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            IsBusy = true;
                            await RaisePropertyChanged(nameof(IsBusy));
                        });
                    }
                }
            }
        }

        private void BeginTagInventory()
        {
            StartScanningPressed();
        }

        /// <summary>
        /// Starts a reader inventory and opens the tag popup with the stop button visible; the
        /// reads then arrive as "TagRead" messages.
        /// </summary>
        private void StartScanningPressed()
        {
            DependencyService.Get<IReaderModel>().BeginInventory();
            ShowLocationTags = true;
            IsStopScanningVisible = true;
            RaisePropertyChanged(nameof(ShowLocationTags));
            RaisePropertyChanged(nameof(IsStopScanningVisible));
        }

        /// <summary>
        /// A new command object is built on each property read.
        /// </summary>
        public IMvxCommand<ScannedItem> LocationTagTapped =>
            new MvxCommand<ScannedItem>(LocationTagTapped_Handler);

        /// <summary>
        /// Handles a picked location tag, from a user tap or automatically from the fetch loop on a
        /// worker thread. It highlights only the matching row, turns the tag's XML data into
        /// location levels, publishes the location and closes the page.
        /// </summary>
        private void LocationTagTapped_Handler(ScannedItem locationTag)
        {
            if (_isNavigating) return;
            _isNavigating = true;
            try
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    IsBusy = true;
                    RaisePropertyChanged(nameof(IsBusy));
                    ScannedTagList.ForEach(x =>
                    {
                        x.IsSelected = false;
                        x.OnPropertyChanged("IsSelected");
                    });
                    ScannedTagList.Where(x => x.ItemIdentifier == locationTag.ItemIdentifier).ForEach(x =>
                    {
                        x.IsSelected = true;
                        x.OnPropertyChanged("IsSelected");
                    });
                });

                // If deserialization yields null, an empty Location is used and its levels keep
                // their defaults.
                Tag tagData = _xmlUtils.DeserializeXml<Tag>(locationTag.TagDataXml);
                Location location = new Location();
                if (tagData != null)
                {
                    // Null or empty levels become empty strings, so the checks below treat both
                    // the same way.
                    location.Level1 = string.IsNullOrEmpty(tagData.Level1) ? string.Empty : tagData.Level1;
                    location.Level2 = string.IsNullOrEmpty(tagData.Level2) ? string.Empty : tagData.Level2;
                    location.Level3 = string.IsNullOrEmpty(tagData.Level3) ? string.Empty : tagData.Level3;
                    location.Level4 = string.IsNullOrEmpty(tagData.Level4) ? string.Empty : tagData.Level4;
                    location.Level5 = string.IsNullOrEmpty(tagData.Level5) ? string.Empty : tagData.Level5;
                }
                _locationSelected = location;

                string locationLevel1 = string.Empty;
                string locationLevel2 = string.Empty;
                string locationLevel3 = string.Empty;
                string locationLevel4 = string.Empty;
                string locationLevel5 = string.Empty;

                // Empty levels are skipped rather than leaving gaps. Example: levels "B1", "F2",
                // "", "R4", "" give "B1.F2.R4", with locationLevel3 and locationLevel5 published
                // as empty strings.
                string locationText = location.Level1;
                locationLevel1 = location.Level1;

                if (!string.IsNullOrEmpty(location.Level2))
                {
                    locationText = locationText + "." + location.Level2;
                    locationLevel2 = location.Level2;
                }

                if (!string.IsNullOrEmpty(location.Level3))
                {
                    locationText = locationText + "." + location.Level3;
                    locationLevel3 = location.Level3;
                }

                if (!string.IsNullOrEmpty(location.Level4))
                {
                    locationText = locationText + "." + location.Level4;
                    locationLevel4 = location.Level4;
                }

                if (!string.IsNullOrEmpty(location.Level5))
                {
                    locationText = locationText + "." + location.Level5;
                    locationLevel5 = location.Level5;
                }

                // The message type decides which subscribers receive it: LOCATION_WITHOUT_LIST
                // pages publish the sync variant, and all other types publish
                // LocationStringMessage.
                if (_itemType == "LOCATION_WITHOUT_LIST")
                {
                    LocationStringMessagForSync syncMessage = new LocationStringMessagForSync(this, locationText, locationLevel1,
                        locationLevel2, locationLevel3, locationLevel4, locationLevel5);
                    _mvxMessenger.Publish(syncMessage);
                }
                else
                {
                    LocationStringMessage message = new LocationStringMessage(this, locationText, locationLevel1,
                        locationLevel2, locationLevel3, locationLevel4, locationLevel5);
                    _mvxMessenger.Publish(message);
                }

                // Close is not awaited, so the busy flag is cleared right after the close is
                // requested.
                _mvxNavigationService.Close(this);
                IsBusy = false;
                RaisePropertyChanged(nameof(IsBusy));
            }
            catch (Exception)
            {
                _isNavigating = false;
            }
        }

        public IMvxCommand CloseScannerPopup =>
            new MvxCommand(CloseScannerPopup_Handler);

        /// <summary>
        /// Hides the popup and ends the inventory, and resets the stop button to visible for the
        /// next time the popup opens. Unlike trigger release, no fetch round is started.
        /// </summary>
        private void CloseScannerPopup_Handler()
        {
            ShowLocationTags = false;
            IsStopScanningVisible = true;
            RaisePropertyChanged(nameof(ShowLocationTags));
            RaisePropertyChanged(nameof(IsStopScanningVisible));
            EndTagInventory();
        }

        /// <summary>
        /// "turnon" and "turnoff" mirror trigger press and release, but "turnoff" starts no fetch
        /// round; other state strings do nothing.
        /// </summary>
        public IMvxAsyncCommand<string> ToggleTagReadCommand =>
            new MvxAsyncCommand<string>(async state =>
            {
                switch (state)
                {
                    case "turnon":
                        BeginTagInventory();
                        // Blocks the command's thread for one second before the button state
                        // changes.
                        Thread.Sleep(1000);
                        IsStopScanningVisible = true;
                        await RaisePropertyChanged(nameof(IsStopScanningVisible));
                        break;
                    case "turnoff":
                        EndTagInventory();
                        Thread.Sleep(1000);
                        IsStopScanningVisible = false;
                        await RaisePropertyChanged(nameof(IsStopScanningVisible));
                        break;
                }
            });

        private void EndTagInventory()
        {
            DependencyService.Get<IReaderModel>().EndInventory();
        }

        #endregion

        #region Core Methods

        /// <summary>
        /// Loads Items for the current search text and item type. The global asset filter is set
        /// before the query and cleared when this is not an asset page or the filter is empty, so
        /// an earlier asset filter is not left in place. A failed load keeps the previous Items and
        /// shows the exception message in a toast.
        /// </summary>
        async Task BindItemType()
        {

            IsBusy = true;
            try
            {
                if (IsAsset && !string.IsNullOrEmpty(SearchedSerialFilter))
                {
                    App.ASSET_FILTER_TEXT = SearchedSerialFilter;
                }
                else
                {
                    App.ASSET_FILTER_TEXT = string.Empty;
                }

                var result = await _iTagCommissionBAO.GetListItems(SearchedItem, _itemType);
                // The whole collection is replaced, not merged, so the list always reflects only
                // the latest completed query.
                Items = new ObservableCollection<ListItem>(result);
                await RaisePropertyChanged(nameof(Items));
            }
            catch (Exception ex)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    DependencyService.Get<IToast>().ErrorShowLong("Failed to get items: " + ex.Message);
                    IsBusy = false;
                });
            }
            // Reached after both success and a caught failure, so the busy flag always drops once
            // the load ends.
            IsBusy = false;
        }


        /// <summary>
        /// Throttles reloads. Example: text changes at 0, 200 and 400 ms cancel the first two
        /// delays, and a single load runs at about 900 ms. A cancelled delay makes the
        /// OnlyOnRanToCompletion continuation cancelled, and awaiting it throws, which the catch
        /// absorbs.
        /// </summary>
        async Task FilterItems_Handler(TextChangedEventArgs args)
        {
            try
            {
                // Cancel any existing filter command and make new CancellationTokenSource
                Interlocked.Exchange(ref _throttleCts, new CancellationTokenSource()).Cancel();

                // The continuation runs on the captured UI context. Because the lambda is async,
                // awaiting ContinueWith only waits until BindItemType has been started, not until
                // it finishes.
                await Task.Delay(TimeSpan.FromMilliseconds(500), _throttleCts.Token) // throttle workload by 500ms
                      .ContinueWith(
                              async task => await BindItemType(),
                              CancellationToken.None,
                              TaskContinuationOptions.OnlyOnRanToCompletion,
                              TaskScheduler.FromCurrentSynchronizationContext());

            }
            catch
            {
                // Eat throttle exceptions
            }

        }

        public IMvxAsyncCommand<TextChangedEventArgs> FilterItems =>
            new MvxAsyncCommand<TextChangedEventArgs>(FilterItems_Handler);
        #endregion

        /// <summary>
        /// Moves the product to the front of the recent products list,
        /// keeping at most eight entries.
        /// </summary>
        private static void RememberRecentProduct(ListItem item)
        {
            if (item == null || string.IsNullOrEmpty(item.ItemKey))
            {
                return;
            }

            List<ListItem> recentProducts = App.APP_RECENT_PRODUCTS;
            // Example: with [A, B, C], picking B gives [B, A, C]; picking a ninth distinct product
            // drops the oldest. The shared App list is changed in place.
            recentProducts.RemoveAll(x => x.ItemKey == item.ItemKey);
            recentProducts.Insert(0, item);

            if (recentProducts.Count > 8)
            {
                recentProducts.RemoveRange(8, recentProducts.Count - 8);
            }
        }

        public IMvxAsyncCommand<ListItem> ItemTapped =>
            new MvxAsyncCommand<ListItem>(ItemTapped_Handler);

        /// <summary>
        /// Three outcomes. A LOCATION list item opens the location inventory page; an asset whose
        /// background is not white is refused with a toast and the page stays open; anything else
        /// is published as an ItemMessage, with products also recorded as recent. Every outcome
        /// except the refusal then closes this page.
        /// </summary>
        private async Task ItemTapped_Handler(ListItem selectedItem)
        {
            if (_isNavigating) return;
            _isNavigating = true;
            try
            {
                if (selectedItem.ItemType == "LOCATION")
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        IsBusy = true;
                        await RaisePropertyChanged(nameof(IsBusy));
                    });
                    await Task.Run(async () =>
                    {
                        // The chosen row's text becomes PrimaryLocation and its key becomes
                        // Description for the next page.
                        PelteRix.Models.Locations.Location selectedLocation = new PelteRix.Models.Locations.Location
                        {
                            PrimaryLocation = selectedItem.ItemText,
                            Description = selectedItem.ItemKey
                        };
                        await _mvxNavigationService.Navigate<SearchLocationInventoryViewModel, PelteRix.Models.Locations.Location>(selectedLocation);
                        IsBusy = true;
                        await RaisePropertyChanged(nameof(IsBusy));
                    }).ConfigureAwait(false);
                }
                else if (selectedItem.ItemType == "ASSET" && selectedItem.ItemBackgroundColor != Color.White)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        DependencyService.Get<IToast>().ErrorShowLong("Asset is already mapped to another tag, please decommission first then reattempt.");
                    });
                    // Returning from inside try still runs the finally, so the navigation guard is
                    // released.
                    return;
                }
                else
                {
                    if (_itemType == "PRODUCT")
                    {
                        RememberRecentProduct(selectedItem);
                    }

                    var message = new ItemMessage(this, selectedItem);
                    _mvxMessenger.Publish(message);
                }
                await _mvxNavigationService.Close(this);
            }
            finally
            {
                _isNavigating = false;
            }
        }


        public IMvxAsyncCommand ClosePage =>
            new MvxAsyncCommand(ClosePage_Handler);
        /// <summary>
        /// Shared guard for the handlers that close or navigate. While it is set, further taps on
        /// any of them are ignored.
        /// </summary>
        bool _isNavigating = false;

        private async Task ClosePage_Handler()
        {
            if (_isNavigating) return;
            _isNavigating = true;
            try
            {
                await _mvxNavigationService.Close(this);
            }
            finally
            {
                _isNavigating = false;
            }
        }

        /// <summary>
        /// This method fetches the scanned tags from the ScannedItems list and sends them
        /// to the API for processing.
        /// </summary>
        private void FetchTagDetailsInParallel()
        {
            // The new source is swapped in before the old one is cancelled, so a loop from an
            // earlier release stops while this round starts. Passing the token to Task.Run also
            // means the body never starts if cancellation comes first.
            CancellationTokenSource fetchCts = new CancellationTokenSource();
            Interlocked.Exchange(ref _cancelBackgroundThread, fetchCts).Cancel();
            CancellationToken token = fetchCts.Token;
            Task.Run(() =>
            {
                try
                {
                    // The loop ends after two batches have been sent, or when the run is
                    // cancelled. A pass that finds
                    // nothing to send sleeps 4 seconds and does not count, so the loop keeps
                    // polling until new or timed-out items appear. Resetting iteration to 0 lets a
                    // new trigger release start a fresh round.
                    while (iteration < 2 && !token.IsCancellationRequested)
                    {
                        // Works on a snapshot. An item is picked if its info was never requested,
                        // or if its last request is older than App.API_REQUEST_TIMEOUT
                        // milliseconds and its FailureCount is below 5. Example: with 120 eligible
                        // items, two passes send 50 each, and the loop ends with 20 left for the
                        // next release.
                        List<ScannedItem> scannedItems = ScannedItems.ToList()
                            .Where(x => (x.InfoStatus == TagInfoStatus.InfoRequestSent && (DateTime.Now - x.LastRequestSent).TotalMilliseconds > App.API_REQUEST_TIMEOUT && x.FailureCount < 5) || x.InfoStatus == TagInfoStatus.InfoNotUpdated).ToList().Take(BATCH_SIZE).ToList();
                        if (scannedItems.Count() > 0)
                        {
                            scannedItems.ForEach(x =>
                            {
                                // Items are marked as sent before the call so that the next pass
                                // skips them until they time out; each send raises FailureCount,
                                // which caps resends.
                                x.LastRequestSent = DateTime.Now;
                                x.InfoStatus = TagInfoStatus.InfoRequestSent;
                                x.FailureCount = x.FailureCount + 1;
                            });

                            // After this call the code below reads ItemCategory and InfoStatus
                            // from ScannedItems to decide what to show.
                            _scanTagsRFIDBAO.ProcessTagsInSequenceOnlyFetch(scannedItems);

                            if (ScannedItems != null && ScannedItems.Count > 0)
                            {

                                // Rebuilds the pickable list from all scanned items, oldest first,
                                // and stores it in App so the next visit can restore it.
                                ScannedTagList = new ObservableCollection<ScannedItem>(ScannedItems.ToList().Where(x => x.ItemCategory == "LOCATION").OrderBy(x => x.TagReadIndex).ToList());
                                RaisePropertyChanged(nameof(ScannedTagList));
                                App.APP_SCANNED_LOCATIONS = ScannedTagList.ToList();
                                // If every item is resolved and none is a location, the user is
                                // told. If exactly one location exists and everything is resolved,
                                // it is selected as if tapped, which publishes it and closes the
                                // page. Otherwise the user picks from the list.
                                if (ScannedItems.Where(x => x.InfoStatus != TagInfoStatus.InfoUpdated).Count() == 0 && ScannedTagList.Count == 0)
                                {
                                    Device.BeginInvokeOnMainThread(() =>
                                    {
                                        DependencyService.Get<IToast>().ErrorShowShort("No location tag found.");
                                    });
                                }
                                else if (ScannedTagList.Count() == 1)
                                {
                                    if (ScannedItems.Where(x => x.InfoStatus != TagInfoStatus.InfoUpdated).Count() == 0)
                                    {
                                        LocationTagTapped_Handler(ScannedTagList.FirstOrDefault());
                                    }
                                }

                            }

                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                IsBusy = false;
                                await RaisePropertyChanged(nameof(ScannedTagList));
                                await RaisePropertyChanged(nameof(IsBusy));
                            });


                            /// increments everytime reading finishes
                            iteration++;
                        }
                        else
                        {
                            // Nothing eligible yet: wait four seconds and poll again, without
                            // counting the pass.
                            Thread.Sleep(4000);
                        }

                    }
                }
                catch
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        DependencyService.Get<IToast>().ErrorShowShort("No location tag found.");
                        IsBusy = false;
                        await RaisePropertyChanged(nameof(IsBusy));
                    });
                }

            }, token);
        }

        public IMvxAsyncCommand SetLocation =>
            new MvxAsyncCommand(SetLocation_Handler);

        /// <summary>
        /// Publishes the last tapped location again as a LocationStringMessage, for every item
        /// type. Without a selection, or with an empty Level1, it only closes the page.
        /// </summary>
        private async Task SetLocation_Handler()
        {
            if (_isNavigating) return;
            _isNavigating = true;
            try
            {
                if (_locationSelected != null && !string.IsNullOrEmpty(_locationSelected.Level1))
                {
                    string locationLevel1 = string.Empty;
                    string locationLevel2 = string.Empty;
                    string locationLevel3 = string.Empty;
                    string locationLevel4 = string.Empty;
                    string locationLevel5 = string.Empty;

                    // Same dotted join as in LocationTagTapped_Handler; empty levels are skipped
                    // and published as empty strings.
                    string locationText = _locationSelected.Level1;
                    locationLevel1 = _locationSelected.Level1;

                    if (!string.IsNullOrEmpty(_locationSelected.Level2))
                    {
                        locationText = locationText + "." + _locationSelected.Level2;
                        locationLevel2 = _locationSelected.Level2;
                    }

                    if (!string.IsNullOrEmpty(_locationSelected.Level3))
                    {
                        locationText = locationText + "." + _locationSelected.Level3;
                        locationLevel3 = _locationSelected.Level3;
                    }

                    if (!string.IsNullOrEmpty(_locationSelected.Level4))
                    {
                        locationText = locationText + "." + _locationSelected.Level4;
                        locationLevel4 = _locationSelected.Level4;
                    }

                    if (!string.IsNullOrEmpty(_locationSelected.Level5))
                    {
                        locationText = locationText + "." + _locationSelected.Level5;
                        locationLevel5 = _locationSelected.Level5;
                    }


                    LocationStringMessage message = new LocationStringMessage(this, locationText, locationLevel1,
                        locationLevel2, locationLevel3, locationLevel4, locationLevel5);
                    _mvxMessenger.Publish(message);
                }

                await _mvxNavigationService.Close(this);
            }
            finally
            {
                _isNavigating = false;
            }
        }

        public IMvxCommand CloseTagsPage =>
            new MvxCommand(CloseTagsPage_Handler);

        /// <summary>
        /// Shows busy, requests the close without awaiting it, then ends the reader inventory. The
        /// guard is released in finally as soon as these calls return.
        /// </summary>
        private void CloseTagsPage_Handler()
        {
            if (_isNavigating) return;
            _isNavigating = true;
            try
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    IsBusy = true;
                    await RaisePropertyChanged(nameof(IsBusy));
                });
                _mvxNavigationService.Close(this);
                EndTagInventory();
                IsBusy = false;
                RaisePropertyChanged(nameof(IsBusy));
            }
            finally
            {
                _isNavigating = false;
            }
        }

        public IMvxAsyncCommand CleanScannedTags =>
         new MvxAsyncCommand(CleanScannedTags_Handler);

        /// <summary>
        /// After a "Yes" confirmation it forgets every scanned tag, including the ones stored in
        /// App, and resets the batch counter. Because tagListDict is emptied, tags read afterwards
        /// are added again as new rows. LOCATION_WITHOUT_LIST keeps its popup open and the default
        /// message hidden.
        /// </summary>
        private async Task CleanScannedTags_Handler()
        {
            bool answer = await Application.Current.MainPage.DisplayAlert("Alert!",
                       "Are you sure you want to clear all the scanned location tags", "Yes", "No");
            if (answer)
            {
                if (_itemType != "LOCATION_WITHOUT_LIST")
                {
                    ShowLocationTags = false;
                    IsDefaultMessageVisible = true;
                }
                ScannedItems = new ObservableCollection<ScannedItem>();
                ScannedTagList = new ObservableCollection<ScannedItem>();
                App.APP_SCANNED_LOCATIONS = new List<ScannedItem>();
                tagListDict = new Dictionary<string, int>();
                iteration = 0;
                await RaisePropertyChanged(nameof(IsDefaultMessageVisible));
                await RaisePropertyChanged(nameof(ShowLocationTags));
                await RaisePropertyChanged(nameof(ScannedTagList));
            }

        }

        /// <summary>
        /// Warns the user when the reader trigger is used without an active RFID reader connection.
        /// The 3-second throttle avoids repeated toasts.
        /// </summary>
        private void ShowReaderConnectionErrorMessage()
        {
            if (_blockToast) return;
            Device.BeginInvokeOnMainThread(() =>
            {
                DependencyService.Get<IToast>().ErrorShowShort("No Active Connection with Reader");
                _blockToast = true;
            });
            // Releases the cooldown after three seconds. Example: presses at 0 s and 1 s show one
            // toast, and a press at 3.5 s shows another.
            Task.Run(() =>
            {
                Thread.Sleep(3000);
                _blockToast = false;
            });
        }
    }
}
