/*
 * Drives a count summary screen for an RFID physical inventory session. When the view appears,
 * session records are loaded from the local database into ScannedSyncedItems. Status counts,
 * accuracy and discrepancy rates and a donut chart are computed from that list, while a worker
 * thread connects to the Zebra reader and subscribes to its events. Each new tag read either marks
 * an expected row Found or adds an Unexpected row. Releasing the trigger (or toggling off) ends
 * inventory and runs RunDbSave, which saves the whole list and then loops in
 * FetchTagsDetailsRetryAndWait, sending unresolved unexpected tags in batches of 25 until none
 * remain. The flags isSaveExisting, IsInventoryInProgress, IsTagResolveInProgress and
 * _canFetchExecute are shared by these paths and decide whether reads are taken, saves start, the
 * loop keeps running and navigation is allowed.
 */
using Acr.UserDialogs;
using Com.Zebra.Rfid.Api3;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using Xamarin.Forms;
using Microcharts;
using Newtonsoft.Json;
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using PelteRix.BAO.Contracts;
using PelteRix.Constants;
using PelteRix.DAO.Contracts;
using PelteRix.DS;
using PelteRix.Models;
using PelteRix.Models.Session;
using PelteRix.MvxMessages;
using PelteRix.Repository.Contracts;
using PelteRix.Utils.Enums;
using System.Collections.ObjectModel;
using PelteRix.ViewModels.Base;
using PelteRix.Controls.Hamburger.DashBoardModelModel;
using static PelteRix.Utils.Enums.Enumerators;
using Entry = Microcharts.Entry;
using Device = Xamarin.Forms.Device;

namespace PelteRix.ViewModels
{
    /// <summary>
    /// This class declares its own IsInventoryInProgress alongside the base class's one, so the
    /// toggle and disappear paths set base.IsInventoryInProgress separately; the two values are not
    /// linked.
    /// </summary>
    public class CountSummaryViewModel : PhysicalInventoryBaseViewModel
    {
        private readonly ISQLliteRepository _localDatabase;
        /// <summary>
        /// Set to the first connected reader found by PreparePageState, and cleared to null when
        /// the connection fails and when the view disappears.
        /// </summary>
        private RFIDReader _rfidReader;
        private readonly IMvxMessenger _mvxMessenger;
        /// <summary>
        /// Limits the reader connection error toast: ShowReaderConnectionErrorMessage sets it when
        /// the toast posts and clears it after about 3 seconds, and a failed connection in
        /// PreparePageState clears it so the next trigger event can warn again.
        /// </summary>
        private bool _blockToast;
        /// <summary>
        /// Keeps FetchTagsDetailsRetryAndWait looping while true. EndTagInventory starts a
        /// save-and-resolve cycle only while it is false, so releasing the trigger during
        /// resolution does not start a second cycle.
        /// </summary>
        private bool _canFetchExecute;
        /// <summary>
        /// Set while a worker writes one newly read tag to the local database; a new tag that
        /// arrives during that write skips its own write instead of waiting.
        /// </summary>
        bool isSaveScannedTagsInProgress;
        /// <summary>
        /// Largest number of unresolved tags sent in one pass of the resolve loop; with 60 eligible
        /// rows, successive passes send 25, 25 and then 10.
        /// </summary>
        const int BATCH_SIZE = 25;
        /// <summary>
        /// Holds the expected rows loaded from the session plus the unexpected rows added as tags
        /// are read. BindData and the ToBeRemoved purge replace the whole collection, so bindings
        /// refresh through the property change rather than through collection events.
        /// </summary>
        ObservableCollection<ScannedSyncedItems> scannedSyncedItems;
        public ObservableCollection<ScannedSyncedItems> ScannedSyncedItems
        {
            get => scannedSyncedItems;

            set
            {
                // ObservableCollection does not override Equals, so only assigning the same
                // instance is skipped.
                if (Equals(ScannedSyncedItems, value))
                {
                    return;
                }
                scannedSyncedItems = value;
                RaisePropertyChanged(() => ScannedSyncedItems);
            }
        }
        readonly IScanTagsRFIdBAO _scanTagsRFIDBAO;
        List<Entry> entries;
        public List<Entry> Entries
        {
            get => entries;

            set
            {
                if (Equals(Entries, value))
                {
                    return;
                }
                entries = value;
                RaisePropertyChanged(() => Entries);
            }
        }
        /// <summary>
        /// Tag IDs already seen, mapped to their seen count. TagRead_Handler treats a tag as new
        /// only while its ID is absent, so each tag is mapped, saved and beeped once. BindData
        /// seeds it from previously saved scanned tags, so those count as repeats after the view
        /// reappears.
        /// </summary>
        Dictionary<string, int> tagListDict = new Dictionary<string, int>();
        MvxSubscriptionToken _token;

        #region Properties
        int _totalTags;
        bool _isReaderConnected;
        bool _isInventoryInProgress;
        bool _isTagResolveInProgress;
        bool _quickViewVisible;
        string _quickViewRecordStatus;
        bool _quickViewFiltersVisible;
        int _quickViewItemCount;
        string _accuracyRate;
        string _discrepancyRate;
        /// <summary>
        /// Number of unexpected rows eligible to be sent in the current resolve pass, before the
        /// batch limit is applied.
        /// </summary>
        int pendingCount;
        /// <summary>
        /// Count of expected rows as text. ShowRealTimeChart parses all counters back with
        /// Convert.ToInt32, so they must hold numeric strings.
        /// </summary>
        string _countTags = string.Empty;
        string _countFoundTags = "0";
        string _countNotFoundTags = "0";
        string _countUnexpectedTags = "0";
        string _countNotMappedTags = "0";
        /// <summary>
        /// These strings must match the case labels in BuildQuickViewList; any other value gives an
        /// empty filtered list.
        /// </summary>
        List<string> recordStatusTypes = new List<string>() { "Total Expected", "Not Found", "Found", "Unexpected", "Unmapped" };
        /// <summary>
        /// Must match the sort cases in BuildQuickViewList; "Tag ID" orders by ItemIdentifier and
        /// "Item ID" by Item.
        /// </summary>
        List<string> sortMethodTypes = new List<string>() { "Tag ID", "Item ID" };
        string _quickViewSortMethod = "Tag ID";
        ObservableCollection<ScannedSyncedItems> quickViewItems = new ObservableCollection<ScannedSyncedItems>();
        public int PendingCount
        {
            get => pendingCount;

            set
            {
                if (pendingCount == value)
                {
                    return;
                }

                pendingCount = value;
                RaisePropertyChanged(() => PendingCount);
            }
        }

        Chart donutChart;
        /// <summary>
        /// ShowRealTimeChart replaces the whole chart object instead of editing its entries, so the
        /// setter's change notice is what redraws the view.
        /// </summary>
        public Chart DonutChart
        {
            get => donutChart;

            set
            {
                if (Equals(donutChart, value))
                {
                    return;
                }

                donutChart = value;
                RaisePropertyChanged(() => DonutChart);
            }
        }
        /// <summary>
        /// The status counters are kept as strings for display and are parsed again for the chart
        /// percentages.
        /// </summary>
        public string CountTags
        {
            get
            {
                return _countTags;
            }
            set
            {
                if (string.Equals(_countTags, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetProperty(ref _countTags, value);
            }
        }

        public string CountFoundTags
        {
            get
            {
                return _countFoundTags;
            }
            set
            {
                if (string.Equals(_countFoundTags, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetProperty(ref _countFoundTags, value);
            }
        }

        public string CountNotFoundTags
        {
            get
            {
                return _countNotFoundTags;
            }
            set
            {
                if (string.Equals(_countNotFoundTags, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetProperty(ref _countNotFoundTags, value);
            }
        }

        public string CountUnexpectedTags
        {
            get
            {
                return _countUnexpectedTags;
            }
            set
            {
                if (string.Equals(_countUnexpectedTags, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetProperty(ref _countUnexpectedTags, value);
            }
        }

        public string CountNotMappedTags
        {
            get
            {
                return _countNotMappedTags;
            }
            set
            {
                if (string.Equals(_countNotMappedTags, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetProperty(ref _countNotMappedTags, value);
            }
        }

        /// <summary>
        /// Count of every row, expected and unexpected together; it is the denominator of each
        /// chart slice percentage.
        /// </summary>
        public int TotalTags
        {
            get
            {
                return _totalTags;
            }
            set
            {
                if (_totalTags == value)
                {
                    return;
                }

                SetProperty(ref _totalTags, value);
            }
        }

        // To know the current reader connection status
        public bool IsReaderConnected
        {
            get
            {
                return _isReaderConnected;
            }
            set
            {
                if (_isReaderConnected == value)
                {
                    return;
                }

                _isReaderConnected = value;
                RaisePropertyChanged(() => IsReaderConnected);
                RaisePropertyChanged(() => IsReaderConnected);
            }
        }

        // To know the current inventory status
        public bool IsInventoryInProgress
        {
            get
            {
                return _isInventoryInProgress;
            }
            set
            {
                if (_isInventoryInProgress == value)
                {
                    return;
                }

                _isInventoryInProgress = value;
                RaisePropertyChanged(() => IsInventoryInProgress);
                RaisePropertyChanged(() => IsInventoryInProgress);
            }
        }

        // To know the current tag resolve status
        public bool IsTagResolveInProgress
        {
            get
            {
                return _isTagResolveInProgress;
            }
            set
            {
                if (_isTagResolveInProgress == value)
                {
                    return;
                }

                _isTagResolveInProgress = value;
                RaisePropertyChanged(() => IsTagResolveInProgress);
                RaisePropertyChanged(() => IsTagResolveInProgress);
            }
        }


        public List<string> RecordStatusTypes
        {
            get => recordStatusTypes;

            set
            {
                if (Equals(RecordStatusTypes, value))
                {
                    return;
                }
                recordStatusTypes = value;
                RaisePropertyChanged(() => RecordStatusTypes);
            }
        }

        public List<string> SortMethodTypes
        {
            get => sortMethodTypes;

            set
            {
                if (Equals(SortMethodTypes, value))
                {
                    return;
                }
                sortMethodTypes = value;
                RaisePropertyChanged(() => SortMethodTypes);
            }
        }

        public bool QuickViewVisible
        {
            get { return _quickViewVisible; }
            set
            {
                if (_quickViewVisible == value)
                {
                    return;
                }

                _quickViewVisible = value;
                RaisePropertyChanged(() => QuickViewVisible);
                RaisePropertyChanged(() => QuickViewVisible);
            }
        }

        /// <summary>
        /// Setting a new status rebuilds the quick view list at once, before any panel is shown.
        /// </summary>
        public string QuickViewRecordStatus
        {
            get { return _quickViewRecordStatus; }
            set
            {
                if (string.Equals(_quickViewRecordStatus, value, StringComparison.Ordinal))
                {
                    return;
                }
                _quickViewRecordStatus = value;
                RaisePropertyChanged(() => QuickViewRecordStatus);
                RaisePropertyChanged(() => QuickViewRecordStatus);
                BuildQuickViewList();
            }
        }

        /// <summary>
        /// Changing the sort also rebuilds the list with the current status filter.
        /// </summary>
        public string QuickViewSortMethod
        {
            get { return _quickViewSortMethod; }
            set
            {
                if (string.Equals(_quickViewSortMethod, value, StringComparison.Ordinal))
                {
                    return;
                }
                _quickViewSortMethod = value;
                RaisePropertyChanged(() => QuickViewSortMethod);
                RaisePropertyChanged(() => QuickViewSortMethod);
                BuildQuickViewList();
            }
        }
        public bool QuickViewFiltersIsVisible
        {
            get { return _quickViewFiltersVisible; }
            set
            {
                if (_quickViewFiltersVisible == value)
                {
                    return;
                }

                _quickViewFiltersVisible = value;
                RaisePropertyChanged(() => QuickViewFiltersIsVisible);
                RaisePropertyChanged(() => QuickViewFiltersIsVisible);
            }
        }
        /// <summary>
        /// Number of rows in QuickViewItems, recomputed by BuildQuickViewList after each rebuild.
        /// </summary>
        public int QuickViewItemCount
        {
            get
            {
                return _quickViewItemCount;
            }
            set
            {
                if (_quickViewItemCount == value)
                {
                    return;
                }

                SetProperty(ref _quickViewItemCount, value);
                RaisePropertyChanged(() => QuickViewItemCount);
            }
        }

        /// <summary>
        /// BuildQuickViewList replaces this with a new sorted collection instead of editing it in
        /// place.
        /// </summary>
        public ObservableCollection<ScannedSyncedItems> QuickViewItems
        {
            get => quickViewItems;

            set
            {
                if (Equals(QuickViewItems, value))
                {
                    return;
                }
                quickViewItems = value;
                RaisePropertyChanged(() => QuickViewItems);
            }
        }
        /// <summary>
        /// Percentage text with two decimals, written by CalculateAccuracyRates.
        /// </summary>
        public string AccuracyRate
        {
            get => _accuracyRate;
            set
            {
                if (string.Equals(_accuracyRate, value, StringComparison.Ordinal))
                {
                    return;
                }
                _accuracyRate = value;
                RaisePropertyChanged(() => AccuracyRate);
                RaisePropertyChanged(() => AccuracyRate);
            }
        }

        /// <summary>
        /// Two-decimal percentage text, or the literal "&gt;100" when the discrepancies outnumber
        /// the expected rows.
        /// </summary>
        public string DiscrepancyRate
        {
            get => _discrepancyRate;
            set
            {
                if (string.Equals(_discrepancyRate, value, StringComparison.Ordinal))
                {
                    return;
                }
                _discrepancyRate = value;
                RaisePropertyChanged(() => DiscrepancyRate);
                RaisePropertyChanged(() => DiscrepancyRate);
            }
        }

        #endregion Properties

        #region ICommands

        /// <summary>
        /// A new command is built on every get; its parameter is one of the RecordStatusTypes
        /// strings and becomes QuickViewRecordStatus.
        /// </summary>
        public IMvxCommand ShowQuickViewCommand
        {
            get
            {
                return new MvxCommand<string>(ShowQuickView);
            }
        }

        public IMvxCommand CloseQuickViewCommand
        {
            get
            {
                return new MvxCommand(CloseQuickView);
            }
        }
        public IMvxCommand ShowQuickViewFiltersCommand
        {
            get
            {
                return new MvxCommand(ShowQuickFiltersView);
            }
        }

        public IMvxCommand CloseQuickViewFiltersCommand
        {
            get
            {
                return new MvxCommand(CloseQuickFiltersView);
            }
        }

        #endregion

        #region Constructors
        /// <summary>
        /// Inventory toggling from the view goes through ToggleScannerState, which passes "on" to
        /// start scanning and any other value to stop.
        /// </summary>
        public CountSummaryViewModel(
            IMvxNavigationService navigationService, 
            ISQLliteRepository localDatabase,
            IProvisioningBAO provisioningBAO,
            ISessionDAO sessionDAO,
            IMvxMessenger mvxMessenger,
            IEmployeeBAO employeeBAO,
            ILoginBAO loginBAO,
            IScanTagsRFIdBAO scanTagsRFIDBAO) : base(navigationService, provisioningBAO, employeeBAO, sessionDAO, loginBAO, localDatabase, scanTagsRFIDBAO)
        {
            _localDatabase = localDatabase;
            _scanTagsRFIDBAO = scanTagsRFIDBAO;
            _mvxMessenger = mvxMessenger;
            Title = "Count Summary";
            ToggleScannerState = new MvxAsyncCommand<string>(ToggleScannerStateAsync);
        }
        #endregion

        #region Public Methods
        private void CloseQuickView()
        {
            QuickViewVisible = false;
        }

        private void ShowQuickView(string recordStatus)
        {
            // The status is set first so the filtered list is already built when the panel becomes
            // visible.
            QuickViewRecordStatus = recordStatus;
            QuickViewVisible = true;
        }

        private void ShowQuickFiltersView()
        {
            QuickViewFiltersIsVisible = true;
        }
        private void CloseQuickFiltersView()
        {
            QuickViewFiltersIsVisible = false;
        }
        /// <summary>
        /// Filters the working list by QuickViewRecordStatus, then copies it into a new collection
        /// sorted by QuickViewSortMethod. "Total Expected" filters on IsSyncedFromServer, not on
        /// status, so it takes every expected row whatever its status; with 10 expected rows, 7
        /// Found and 3 NotFound, all 10 appear.
        /// </summary>
        void BuildQuickViewList()
        {
            var filteredItems = new List<ScannedSyncedItems>();
            switch (QuickViewRecordStatus)
            {
                case "Total Expected":
                    // Expected rows are those that came from the server session; unexpected rows
                    // added during scanning have IsSyncedFromServer left false.
                    filteredItems = new List<ScannedSyncedItems>(ScannedSyncedItems.Where(s => s.IsSyncedFromServer));
                    break;
                case "Not Found":
                    filteredItems = new List<ScannedSyncedItems>(ScannedSyncedItems
                        .Where(s => s.RecordStatus == SyncedRecordStatus.NotFound).ToList());
                    break;
                case "Found":
                    filteredItems = new List<ScannedSyncedItems>(ScannedSyncedItems
                            .Where(s => s.RecordStatus == SyncedRecordStatus.Found).ToList());
                    break;
                case "Unexpected":
                    filteredItems = new List<ScannedSyncedItems>(ScannedSyncedItems
                            .Where(s => s.RecordStatus == SyncedRecordStatus.Unexpected).ToList());
                    break;
                case "Unmapped":
                    filteredItems = new List<ScannedSyncedItems>(ScannedSyncedItems.Where(s => s.RecordStatus == SyncedRecordStatus.Unmapped).ToList());
                    break;
            }

            // If the sort method matches neither case, QuickViewItems keeps its earlier contents
            // while the count below is still recomputed from it.
            switch (QuickViewSortMethod)
            {
                case "Tag ID":
                    QuickViewItems = new ObservableCollection<ScannedSyncedItems>(filteredItems.OrderBy(s => s.ItemIdentifier));
                    break;
                case "Item ID":
                    QuickViewItems = new ObservableCollection<ScannedSyncedItems>(filteredItems.OrderBy(s => s.Item));
                    break;
            }

            QuickViewItemCount = QuickViewItems.Count();
        }

        /// <summary>
        /// InitilizeData starts the data load from the calling thread. PreparePageState can sleep
        /// for up to 2 seconds, so it runs on a thread pool thread.
        /// </summary>
        public override void ViewAppearing()
        {
            base.ViewAppearing();
            InitilizeData();
            Task.Run(() =>
            {
                Init();
            });
        }
        /// <summary>
        /// Resets the list and shows a single grey placeholder slice. GetAwaiter is called without
        /// GetResult, so BindData runs until its first await and then finishes on its own,
        /// replacing the list and the chart later.
        /// </summary>
        void InitilizeData()
        {
            ScannedSyncedItems = new ObservableCollection<ScannedSyncedItems>();
            BindData().GetAwaiter();
            DonutChart = new DonutChart()
            {
                Entries = new[]
                {
                    new Entry(100)
                    {
                        Color = SKColor.Parse("#b5b5b5")
                    }
                }
            };
        }

        /// <summary>
        /// Runs on the worker started by ViewAppearing.
        /// </summary>
        void Init()
        {
            PreparePageState();
        }

        /// <summary>
        /// Turns each stored session record into a row marked InfoUpdated. The resolve loop only
        /// sends unexpected rows whose status is InfoRequestSent or InfoNotUpdated, so loaded rows
        /// are never re-sent. After building the list it sets the counters, seeds tagListDict from
        /// saved scanned tags, computes the rates, raises change notices and redraws the chart.
        /// </summary>
        async Task BindData()
        {
            var sessionList = await _localDatabase.GetSessionInfoAsync();
            var itemList = new List<ScannedSyncedItems>();
            foreach (var tag in sessionList)
            {
                var item = new ScannedSyncedItems
                {
                    ItemIdentifier = tag.TagID,
                    RecordStatus = tag.RecordStatus,
                    InfoStatus = TagInfoStatus.InfoUpdated,
                    IsSyncedFromServer = tag.IsSyncedFromServer,
                    Item = GetDisplayItem(tag),
                    PartID = tag.PartID,
                    AssetId = tag.AssetId
                };
                itemList.Add(item);
            }
            ScannedSyncedItems = new ObservableCollection<ScannedSyncedItems>(itemList);
            CountFoundTags = Convert.ToString(ScannedSyncedItems.Where(x => x.RecordStatus == SyncedRecordStatus.Found).Count());
            CountUnexpectedTags = Convert.ToString(ScannedSyncedItems.Where(x => x.RecordStatus == SyncedRecordStatus.Unexpected).Count());
            CountNotFoundTags = Convert.ToString(ScannedSyncedItems.Where(x => x.RecordStatus == SyncedRecordStatus.NotFound).Count());
            CountNotMappedTags = Convert.ToString(ScannedSyncedItems.Where(x => x.RecordStatus == SyncedRecordStatus.Unmapped).Count());
            // CountTags counts expected rows and TotalTags counts all rows: 40 expected records
            // plus 5 stored unexpected ones give CountTags "40" and TotalTags 45.
            CountTags = ScannedSyncedItems.Where(x => x.IsSyncedFromServer).Count().ToString();
            TotalTags = itemList.Count;
            tagListDict?.Clear();
            var tagList = await _localDatabase.GetScannedTagList();
            if (tagList?.Count > 0)
            {
                foreach (var item in tagList)
                {
                    // If a tag ID appears more than once in the saved list, the first entry's seen
                    // count is kept and later ones are ignored.
                    if (!tagListDict.ContainsKey(item.TagId))
                    {
                        tagListDict.Add(item.TagId, item.TagSeenCount);
                    }
                }
            }

            // Rates are computed after the counters and tag dictionary, from the freshly replaced
            // list.
            CalculateAccuracyRates();

            await RaisePropertyChanged("CountTags");
            await RaisePropertyChanged("CountFoundTags");
            await RaisePropertyChanged("CountUnexpectedTags");
            await RaisePropertyChanged("CountNotFoundTags");
            await RaisePropertyChanged("CountNotMappedTags");
            await RaisePropertyChanged("ScannedSyncedItems");
            ShowRealTimeChart();
        }

        /// <summary>
        /// Picks the label shown for a record, in this order: asset ID when present, then
        /// "UNMAPPED" for unmapped records, then part ID when App.APP_SETTING_USE_PARTID is set and
        /// a part ID exists, otherwise Item. An unmapped record that has an asset ID still shows
        /// the asset ID, because that check comes first.
        /// </summary>
        string GetDisplayItem(SessionInfo item)
        {
            var displayItem = string.Empty;
            if (!string.IsNullOrEmpty(item.AssetId))
            {
                displayItem = item.AssetId;
            }
            else if (item.RecordStatus == SyncedRecordStatus.Unmapped)
            {
                displayItem = "UNMAPPED";
            }
            else if (App.APP_SETTING_USE_PARTID)
            {
                displayItem = string.IsNullOrEmpty(item.PartID) ? item.Item : item.PartID;
            }
            else
            {
                displayItem = item.Item;
            }


            return displayItem;
        }

        /// <summary>
        /// Connects through the platform IReaderModel service, keeps the reader and its device
        /// name, subscribes to reader events, and pads the whole step to at least 2 seconds before
        /// posting the success toast. IsConnectingToReader stays true for that whole time, which
        /// blocks hamburger navigation in Navigate_CommandAsync.
        /// </summary>
        public void PreparePageState()
        {
            IsConnectingToReader = true;
            Stopwatch stopwatch = new Stopwatch();
            stopwatch.Start();

            #region rfid connection
            // Only the first device returned is used. It counts as connected only when it has a
            // non-empty name and its RFIDReader reports IsConnected.
            IList<ReaderDevice> readerDevices = DependencyService.Get<IReaderModel>().ConnectReader(SESSION.SessionS1, INVENTORY_STATE.InventoryStateA);
            if (readerDevices != null && !string.IsNullOrEmpty(readerDevices.FirstOrDefault()?.Name)
                                        && readerDevices.FirstOrDefault().RFIDReader.IsConnected)
            {
                _rfidReader = readerDevices.FirstOrDefault().RFIDReader;
                IsReaderConnected = true;
                RaisePropertyChanged(() => IsReaderConnected);
            }
            else
            {
                // On failure, the UI flags and the error toast are set on the main thread, because
                // this method runs on a worker.
                Device.BeginInvokeOnMainThread(() =>
                {
                    _rfidReader = null;
                    DependencyService.Get<IToast>().ErrorShowShort("No Active Connection with Reader");
                    IsBusy = false;
                    IsReaderConnected = false;
                    RaisePropertyChanged(() => IsReaderConnected);
                    RaisePropertyChanged(() => IsBusy);
                });
                // Clearing the flag lets the next trigger event on the unconnected reader show its
                // own error toast.
                _blockToast = false;
            }
            stopwatch.Stop();
            #endregion

            IsInventoryInProgress = false;

            //Subcribe the event publishing from ZebraRFID
            _token = _mvxMessenger.SubscribeOnMainThread<ZebraRFIDEventMessages>(ZebraRFIDEvent_Handler);
            // Becomes null when no device was returned.
            App.APP_SETTING_DEVICEID = readerDevices?.FirstOrDefault()?.Name;

            // Pads the step to at least 2 seconds: if connecting took 600 ms the thread sleeps
            // another 1400 ms; if it took 2500 ms it does not sleep.
            const int delayInMS = 2000;
            if (stopwatch.ElapsedMilliseconds < delayInMS)
            {
                Thread.Sleep(delayInMS - (int)stopwatch.ElapsedMilliseconds);
            }
            Device.BeginInvokeOnMainThread(() =>
            {
                // This toast is posted only when the connection above succeeded.
                if (IsReaderConnected)
                    DependencyService.Get<IToast>().SuccessShowShort("Reader Connection Successful");
            });
            IsConnectingToReader = false;
            IsBusy = false;
            RaisePropertyChanged(() => IsBusy);
        }

        #endregion

        #region private methods

        /// <summary>
        /// RFID event handler
        /// </summary>
        /// <param name="zebraEventArgs"></param>
        private void ZebraRFIDEvent_Handler(ZebraRFIDEventMessages zebraEventArgs)
        {
            switch (zebraEventArgs.EventName)
            {
                //process tag data for found tags
                case ZebraRFIDEventName.TagRead:
                    TagRead_Handler(zebraEventArgs);
                    break;
                //received event for trigger press or release
                case ZebraRFIDEventName.DeviceTrigger:
                    DeviceTrigger_Handler(zebraEventArgs);
                    break;
                case ZebraRFIDEventName.InventoryEvent:
                    break;
                case ZebraRFIDEventName.ReaderLifeCycle:
                    break;
            }
        }

        /// <summary>
        /// Tag reader handler do the following tasks
        /// 1.Check in list of found tags if we already found then need to skip to beep
        /// 2.If new tag then need to add the tag to the list and show the tag in screen
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        private void TagRead_Handler(ZebraRFIDEventMessages tagReadEventArgs)
        {
            try
            {

                // Reads that arrive while RunDbSave is saving are dropped whole rather than
                // queued, so tags seen only during a save are not added to the list.
                if (isSaveExisting)
                {
                    return;
                }

                // The Synchronized attribute locks on this instance for the whole method, so read
                // batches are handled one at a time.
                for (int index = 0; index < tagReadEventArgs.Tags.Length; index++)
                {
                    string tagID = tagReadEventArgs.Tags[index].TagID;
                    // A repeat read changes no status. It only raises TagReadIndex on the matching
                    // rows above the current maximum; with a maximum of 12 and one match, that row
                    // becomes 13.
                    if (tagListDict.ContainsKey(tagID))
                    {
                        //Update how many times the tag was seen..
                        var theItems = ScannedSyncedItems.Where(x => x.ItemIdentifier == tagID);
                        var maxIndex = ScannedSyncedItems.Max(m => m.TagReadIndex);
                        foreach (var item in theItems)
                        {
                            maxIndex += 1;
                            item.TagReadIndex = maxIndex;
                            item.OnPropertyChanged("TagReadIndex");
                        }
                        continue;
                    }

                    // The tag is added before mapping, so a new unexpected row's TagReadIndex,
                    // taken from tagListDict.Count, already includes it; with 7 tags already in
                    // the dictionary, the new row gets 8.
                    tagListDict.Add(tagID, tagReadEventArgs.Tags[index].TagSeenCount);

                    MapScannedAndSyncedRecordsToTable(tagReadEventArgs, tagID, index);

                    // Writes the new tag with seen count 1 on a worker, so the beep below does not
                    // wait for the database.
                    Task.Run(() =>
                    {
                        if (!isSaveScannedTagsInProgress)
                        {
                            isSaveScannedTagsInProgress = true;
                            try
                            {
                                var scannedTagInfo = new ScannedTagInfo()
                                {
                                    TagId = tagID,
                                    TagSeenCount = 1
                                };
                                _localDatabase.SaveScannedTaginfo(scannedTagInfo);
                            }
                            catch (Exception)
                            {
                                //ignore the error..
                            }
                            isSaveScannedTagsInProgress = false;
                        }
                    });
                    DependencyService.Get<IBeeper>().GenerateBeep();
                }
            }
            catch (Exception)
            {
                throw;
            }
            
        }

        /// <summary>
        /// Decides how a first read of a tag changes the list. If exactly one row has the tag ID
        /// and that row is expected, it becomes Found; if that single row is not expected, nothing
        /// changes. If there are zero rows, or several with none expected, a new Unexpected row is
        /// added with the read's peak RSSI. Several rows with one expected leave the list
        /// unchanged. Exceptions while mapping are swallowed, and the counts and chart refresh
        /// either way.
        /// </summary>
        void MapScannedAndSyncedRecordsToTable(ZebraRFIDEventMessages tagReadEventArgs, string tagID, int index)
        {
            try
            {
                if (ScannedSyncedItems.Where(x => x.ItemIdentifier == tagID).Count() == 1)
                {
                    //Mark it as Visited.
                    var foundedItem = ScannedSyncedItems.Where(x => x.ItemIdentifier == tagID && x.IsSyncedFromServer).FirstOrDefault();
                    if (foundedItem != null)
                    {
                        foundedItem.RecordStatus = SyncedRecordStatus.Found;
                    }
                }
                else if (ScannedSyncedItems.Where(x => x.ItemIdentifier == tagID && x.IsSyncedFromServer).Count() == 0)
                {
                    var item = new ScannedSyncedItems
                    {
                        TagReadIndex = tagListDict.Count(),
                        ItemIdentifier = tagID,
                        RSSI = tagReadEventArgs.Tags[index].PeakRSSI.ToString(),
                        RecordStatus = SyncedRecordStatus.Unexpected
                    };
                    ScannedSyncedItems.Add(item);
                }

            }
            catch (Exception)
            { }
            RefreshTagCounts();
            ShowRealTimeChart();
        }

        /// <summary>
        /// Builds a new four-slice donut on a worker: found, not found, unexpected and unmapped.
        /// Each slice is that count as a percentage of TotalTags, rounded to a whole number; 45
        /// rows with 30 found give round(66.67) = 67. Because of rounding the slices need not add
        /// up to 100; three rows in three categories give 33 each, 99 in all.
        /// </summary>
        void ShowRealTimeChart()
        {
            Task.Run(() =>
            {
                var total = Math.Round((double)(100 * Convert.ToInt32(CountTags)) / Convert.ToInt32(TotalTags));
                var found = (int)Math.Round((double)(100 * Convert.ToInt32(CountFoundTags)) / Convert.ToInt32(TotalTags));
                var notfound = (int)Math.Round((double)(100 * Convert.ToInt32(CountNotFoundTags)) / Convert.ToInt32(TotalTags));
                var unexpected = (int)Math.Round((double)(100 * Convert.ToInt32(CountUnexpectedTags)) / Convert.ToInt32(TotalTags));
                var unmapped = (int)Math.Round((double)(100 * Convert.ToInt32(CountNotMappedTags)) / Convert.ToInt32(TotalTags));

                DonutChart = new DonutChart()
                {
                    Entries = new[]
                    {
                        new Entry(float.Parse(found.ToString()))
                        {
                            Color = SKColor.Parse("#72BB53")
                        },
                        new Entry(float.Parse(notfound.ToString()))
                        {
                            Color = SKColor.Parse("#BEBEBE")
                        },
                        new Entry(float.Parse(unexpected.ToString()))
                        {
                            Color = SKColor.Parse("#F39D20")
                        },
                         new Entry(float.Parse(unmapped.ToString()))
                        {
                            Color = SKColor.Parse("#0dbaff")
                        }

                    }
                };
                RaisePropertyChanged("DonutChart");
            });
        }

        /// <summary>
        ///  Handler for trigger press/release. On trigger, perform inventory or stop based on current status
        /// </summary>
        /// <param name="deviceTriggerEventArgs"></param>

        private void DeviceTrigger_Handler(ZebraRFIDEventMessages deviceTriggerEventArgs)
        {
            // Pressing starts inventory and releasing stops it only while the reader is connected;
            // otherwise each trigger event asks for the rate-limited error toast.
            if (IsReaderConnected)
            {
                switch (deviceTriggerEventArgs.EventState)
                {
                    case ZebraRFIDTriggerState.Pressed:
                        BeginTagInventory();
                        break;

                    case ZebraRFIDTriggerState.Released:
                        EndTagInventory();
                        break;
                }
            }
            else
            {
                ShowReaderConnectionErrorMessage();
            }
        }

        /// <summary>
        /// begin inventory operation
        /// </summary>
        private void BeginTagInventory()
        {
            IsInventoryInProgress = true;
            RaisePropertyChanged(() => IsInventoryInProgress);
            // The reader then reports tags through TagRead events, which arrive in
            // TagRead_Handler.
            DependencyService.Get<IReaderModel>().BeginInventory();
        }

        /// <summary>
        /// True while RunDbSave is saving the list. While it is set, TagRead_Handler drops reads,
        /// the resolve loop does no work, and navigation and the hamburger menu are refused.
        /// </summary>
        bool _isSaveExisting = false;
        public bool isSaveExisting
        {
            get => _isSaveExisting;
            set
            {
                if (_isSaveExisting == value)
                {
                    return;
                }

                _isSaveExisting = value;
                RaisePropertyChanged(() => isSaveExisting);
            }
        }

        /// <summary>
        /// Always ends the reader inventory, but starts the save-and-resolve cycle only when no
        /// resolve loop is already running. A running loop catches rows added later through its
        /// oldCount and newCount check.
        /// </summary>
        private void EndTagInventory()
        {
            IsInventoryInProgress = false;
            RaisePropertyChanged(() => IsInventoryInProgress);
            DependencyService.Get<IReaderModel>().EndInventory();
            if (!_canFetchExecute)
            {
                 Task.Run(() =>
                 {
                     RunDbSave();
                 });
            }
        }
        /// <summary>
        /// Row counts at the start of the latest save and at the latest resolve pass; if they
        /// differ when the loop finishes, rows changed after the save, so it saves again.
        /// </summary>
        int oldCount;
        int newCount;
        /// <summary>
        /// Runs on a worker from EndTagInventory, or again from inside the resolve loop. It saves
        /// the whole list and waits, refreshes counts and chart, then blocks in the resolve loop
        /// until no unexpected row is pending. Only after that does it start the detail update and
        /// rebuild the quick view. It does nothing if a save is already running.
        /// </summary>
        void RunDbSave()
        {
            oldCount = this.ScannedSyncedItems.Count;
            if (!isSaveExisting)
            {
                try
                {
                    isSaveExisting = true;

                   var task = Task.Factory.StartNew(() => SaveExistingTagsToDBAndWait());
                   task.Wait();
                   // A false result from the save goes down the same path as success.
                   var result = task.Result;

                   RefreshTagCounts();
                   ShowRealTimeChart();
                   Console.WriteLine("Tag saved....");
                   isSaveExisting = false;
                }
                catch (Exception)
                {
                    isSaveExisting = false;
                }

                // Set before entering the loop, so trigger releases during resolution do not start
                // another cycle.
                _canFetchExecute = true;
                FetchTagsDetailsRetryAndWait();
                Task.Run(() => UpdateUnexpectedAndUnmappedTagItemDetails());
                BuildQuickViewList();
            }

           
        }

        /// <summary>
        /// Copies the display item, part ID and asset ID from stored session records onto
        /// unexpected and unmapped rows with the same tag ID; rows with no stored match keep their
        /// values. It runs after the resolve loop ends, so it reads the session store as it stands
        /// at that point.
        /// </summary>
        public async Task UpdateUnexpectedAndUnmappedTagItemDetails()
        {

            var session = (await _localDatabase.GetSessionInfoAsync()).Where(s => s.RecordStatus == SyncedRecordStatus.Unexpected ||
                                                s.RecordStatus == SyncedRecordStatus.Unmapped);
			foreach(var item in ScannedSyncedItems.Where(s => s.RecordStatus == SyncedRecordStatus.Unexpected ||
                                                s.RecordStatus == SyncedRecordStatus.Unmapped))
            {
                var foundItem = session.FirstOrDefault(s => s.TagID == item.ItemIdentifier);
                if(foundItem != null)
                {
                    item.Item = GetDisplayItem(foundItem);
                    item.PartID = foundItem.PartID;
                    item.AssetId = foundItem.AssetId;
                }
            }
		}

		private bool SaveExistingTagsToDBAndWait()
        {
            try
            {
                // ToList passes a copy of the list to DeleteAndSaveSessionInfo, so rows added
                // during the save are not part of it. The call blocks a second pool thread while
                // RunDbSave's thread waits on this one.
                var task = Task.Factory.StartNew<bool>(() => _scanTagsRFIDBAO.DeleteAndSaveSessionInfo(ScannedSyncedItems.ToList()).GetAwaiter().GetResult());
                task.Wait();
                return task.Result;
            }
            catch (Exception E)
            {
                // Any exception from the save becomes a false result.
                return false;
            }

        }

        /// <summary>
        /// Shows at most one connection error toast roughly every 3 seconds. The flag is set on the
        /// main thread when the toast posts and cleared by a worker after 3000 ms.
        /// </summary>
        private void ShowReaderConnectionErrorMessage()
        {
            if (_blockToast)
            {
                return;
            }
            Device.BeginInvokeOnMainThread(() =>
            {
                DependencyService.Get<IToast>().ErrorShowShort("No Active Connection with Reader");
                _blockToast = true;
            });

            Task.Run(() =>
            {
                Thread.Sleep(3000);
                _blockToast = false;
            });
        }

        /// <summary>
        /// Stores the chosen status in App.Status before opening the details screen. "Total Tags"
        /// clears it, any other non-empty value is stored as given, and a null or empty page leaves
        /// the earlier value. The request is ignored while busy, and a 500 ms delay comes before
        /// navigating.
        /// </summary>
        public async Task NavigateToDetails(string page)
        {
            if (IsBusy)
            {
                return;
            }
            try
            {
                BeginBusy();
                if (!string.IsNullOrEmpty(page))
                {
                    switch (page)
                    {
                        case "Total Expected":
                            App.Status = "Total Expected";
                            break;
                        case "Total Tags":
                            App.Status = string.Empty;
                            break;
                        default:
                            App.Status = page;
                            break;
                    }
                }
                await Task.Delay(500);
                await _navigationService.Navigate<SessionDetailsViewModel>();
                EndBusy();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                EndBusy();
            }
        }

        /// <summary>
        /// Any value other than "on", null included, stops inventory. The base class flag is set
        /// alongside this class's own, then InventoryStatusChanged is called.
        /// </summary>
        public async Task ToggleScannerStateAsync(string param)
        {
            if (param == "on")
            {
                BeginTagInventory();
                base.IsInventoryInProgress = true;
                InventoryStatusChanged();
            }
            else
            {
                EndTagInventory();
                base.IsInventoryInProgress = false;
                InventoryStatusChanged();
            }
        }

        #region FetchTagsDetailsRetryAndWait

        /// <summary>
        /// Blocks its thread until _canFetchExecute becomes false. A pass does nothing while a save
        /// or inventory is running. Otherwise, if no unexpected row is pending it clears the
        /// resolving flag, ends the loop and saves again when the row count changed; if rows are
        /// pending it sets the resolving flag. It then sends up to 25 eligible rows or, when none
        /// are eligible, purges rows marked ToBeRemoved and waits 4 seconds. Last, it moves
        /// resolved rows whose ItemName is "Not Mapped" to Unmapped.
        /// </summary>
        private void FetchTagsDetailsRetryAndWait()
        {
            while (_canFetchExecute)
            {
                try
                {

                    // Compared with oldCount below to see whether rows were added since the save.
                    newCount = ScannedSyncedItems.Count();
                    if (!isSaveExisting && !IsInventoryInProgress)
                    {
                        // Pending means unexpected rows still waiting for a reply or never sent.
                        // Timed-out rows with 5 failures still count here.
                        if (ScannedSyncedItems.Where(x => x.RecordStatus == SyncedRecordStatus.Unexpected &&
                                                                (x.InfoStatus == TagInfoStatus.InfoRequestSent || x.InfoStatus == TagInfoStatus.InfoNotUpdated)).Count() == 0)
                        {
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                IsTagResolveInProgress = false;
                            });
                            RaisePropertyChanged(() => IsTagResolveInProgress);
                            _canFetchExecute = false;
                            // If the save started with 50 rows and a later trigger pass added 3
                            // unexpected tags, newCount 53 differs from 50, so RunDbSave saves
                            // again and runs a nested resolve loop for the new rows.
                            if (oldCount != newCount)
                            {
                                //There was one process still in progress. We need to call resolve operation again..
                                RunDbSave();
                            }
                        }
                        else
                        {
                            IsTagResolveInProgress = true;
                            RaisePropertyChanged(() => IsTagResolveInProgress);
                        }
                        var allItems = ScannedSyncedItems.ToList().Where(x => x.RecordStatus == SyncedRecordStatus.Unexpected).ToList();
                        // A row is eligible if it was never sent (InfoNotUpdated), or if its
                        // request has been out longer than App.API_REQUEST_TIMEOUT milliseconds
                        // and it has fewer than 5 failures. Each send adds one to FailureCount, so
                        // while its status stays InfoRequestSent, a row that starts at 0 is sent
                        // at most five times: once at first and four retries at counts 1 to 4.
                        List<ScannedSyncedItems> ltUnMappedListToSendInfo = allItems.Where(x => (x.InfoStatus == TagInfoStatus.InfoRequestSent && (DateTime.Now - x.LastRequestSent).TotalMilliseconds > App.API_REQUEST_TIMEOUT && x.FailureCount < 5) || x.InfoStatus == TagInfoStatus.InfoNotUpdated).ToList();
                        PendingCount = ltUnMappedListToSendInfo.Count();

                        var itemListToSend = ltUnMappedListToSendInfo.Take(BATCH_SIZE).ToList();

                        if (itemListToSend.Count() > 0)
                        {
                            // Marking rows sent before the call starts their timeout clock, so the
                            // next pass does not pick them again until the timeout passes.
                            itemListToSend.ForEach(x =>
                            {
                                x.LastRequestSent = DateTime.Now;
                                x.InfoStatus = TagInfoStatus.InfoRequestSent;
                                x.FailureCount = x.FailureCount + 1;
                            });
                            _scanTagsRFIDBAO.ProcessTagsInSequenceForCountSummary(itemListToSend);
                        }
                        else
                        {
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                // The purge replaces the collection on the main thread, then
                                // refreshes the counters and chart from the smaller list.
                                if (ScannedSyncedItems.Where(x => x.ToBeRemoved).Count() > 0)
                                {
                                    ScannedSyncedItems = new ObservableCollection<ScannedSyncedItems>(ScannedSyncedItems.Where(x => !x.ToBeRemoved).ToList());
                                    RaisePropertyChanged("ScannedSyncedItems");
                                    RefreshTagCounts();
                                    ShowRealTimeChart();
                                }
                            });
                            // Only passes with nothing to send sleep; the 4 seconds set the pace
                            // of the checks for timed-out rows.
                            Thread.Sleep(4000);
                        }
                        // Rows that are InfoUpdated and whose ItemName is "Not Mapped" switch to
                        // Unmapped whatever their earlier status, so they leave the Unexpected
                        // count.
                        ScannedSyncedItems.Where(x => x.InfoStatus == TagInfoStatus.InfoUpdated && x.ItemName == "Not Mapped").ToList().ForEach(item =>
                        {
                            item.RecordStatus = SyncedRecordStatus.Unmapped;
                            item.OnPropertyChanged("RecordStatus");
                        });
                        RefreshTagCounts();
                        ShowRealTimeChart();
                    }
                }
                catch (Exception ex)
                {
                    throw;
                }
            }
        }

        /// <summary>
        /// Recomputes the four status counters, TotalTags and the rates from the current list.
        /// CountTags is set only in BindData, so the expected count stays as loaded.
        /// </summary>
        void RefreshTagCounts()
        {
            CountNotMappedTags = Convert.ToString(ScannedSyncedItems.Where(x => x.RecordStatus == SyncedRecordStatus.Unmapped).Count());
            CountUnexpectedTags = Convert.ToString(ScannedSyncedItems.Where(x => x.RecordStatus == SyncedRecordStatus.Unexpected).Count());
            CountNotFoundTags = Convert.ToString(ScannedSyncedItems.Where(x => x.RecordStatus == SyncedRecordStatus.NotFound).Count());
            CountFoundTags = Convert.ToString(ScannedSyncedItems.Where(x => x.RecordStatus == SyncedRecordStatus.Found).Count());
            TotalTags = ScannedSyncedItems.Count();
            CalculateAccuracyRates();
            RaisePropertyChanged("CountNotMappedTags");
            RaisePropertyChanged("CountUnexpectedTags");
            RaisePropertyChanged("CountNotFoundTags");
            RaisePropertyChanged("CountFoundTags");
        }
        #endregion

        /// <summary>
        /// Accuracy is (1 - (not found + unexpected) / (expected + unexpected)) × 100. Discrepancy
        /// is (not found + unexpected) / expected × 100. With 40 expected, 4 not found and 2
        /// unexpected, accuracy is (1 - 6/42) × 100 = 85.71 and discrepancy is 6/40 × 100 = 15.00.
        /// Unmapped rows count in neither rate.
        /// </summary>
        private void CalculateAccuracyRates()
        {
            var totalExpectdCount = ScannedSyncedItems.Where(x => x.IsSyncedFromServer).Count();
            var totalUnexpectedCount = ScannedSyncedItems.Where(x => x.RecordStatus == SyncedRecordStatus.Unexpected).Count();
            var totalNotFoundCount = ScannedSyncedItems.Where(x => x.RecordStatus == SyncedRecordStatus.NotFound).Count();
            var totalFoundCount = ScannedSyncedItems.Where(x => x.RecordStatus == SyncedRecordStatus.Found).Count();

            const double BASE_RATE = 100.0;
            double missingTotal = totalNotFoundCount + totalUnexpectedCount;
            double expectedCountResult = totalExpectdCount + totalUnexpectedCount;
            double foundExpectedDiscrepancies = totalNotFoundCount + totalUnexpectedCount;

            // With no expected and no unexpected rows, the accuracy is 0.00 rather than a division
            // by zero.
            if(expectedCountResult < 1)
                AccuracyRate = (0).ToString("F2");
            else
                AccuracyRate = ((1 - (missingTotal / expectedCountResult)) * BASE_RATE).ToString("F2");

            if (foundExpectedDiscrepancies < 1)
                DiscrepancyRate = (0).ToString("F2");
            else
            {
                // With 0 expected rows and 3 unexpected ones, the double division gives infinity,
                // so the text becomes ">100"; 30 discrepancies over 20 expected rows (150) give
                // the same.
                if ((foundExpectedDiscrepancies / totalExpectdCount * BASE_RATE) > 100.0)
                    DiscrepancyRate = ">100";
                else
                    DiscrepancyRate = ((foundExpectedDiscrepancies / totalExpectdCount) * 100.0).ToString("F2");
            }

        }

        /// <summary>
        /// Builds a new command on every get that awaits ManuallyDeleteSession.
        /// </summary>
        public IMvxCommand DeleteSessionCommand
        {
            get
            {
                return new MvxCommand(async () =>
                {
                    await ManuallyDeleteSession();
                });
            }
        }

        IMvxCommand _showInventoryCommand;
        /// <summary>
        /// Created once and cached, unlike the quick view commands, which are rebuilt on every get.
        /// </summary>
        public IMvxCommand ShowInventoryCommand
        {
            get
            {
                _showInventoryCommand = _showInventoryCommand ?? new MvxAsyncCommand<string>(NavigateToDetails);
                return _showInventoryCommand;
            }
        }

        public override async void Navigate_CommandAsync(NavigationItems obj)
        {
            // All navigation is refused while a save, inventory, tag resolution or reader
            // connection is under way.
            if (isSaveExisting || IsInventoryInProgress || IsTagResolveInProgress || IsConnectingToReader)
            {
                return;
            }
            if (obj != null &&
                obj.hamburgerSelectedItem.Equals(HamburgerSelectedItem.CommitSession) &&
                IsTagResolveInProgress)
            {
                IsHamburgerVisible = false;
                await Xamarin.Forms.Application.Current.MainPage.DisplayAlert("Alert",
                "During the inventory count RFID tagged items were scanned and could not be resolved against the PelteRix server, therefore the mapping status could not be validated." +
                "This usually happens if there are communication issues between this mobile device and PelteRix during the count." +
                "Before the session can be committed these items must be verified.", "Ok");
                return;
            }

            base.Navigate_CommandAsync(obj);
        }
        /// <summary>
        /// Same guard as navigation, except that a reader connection still in progress does not
        /// block the menu.
        /// </summary>
        public override void HamburgerCommandAsync()
        {
            if (isSaveExisting || IsInventoryInProgress || IsTagResolveInProgress)
            {
                return;
            }
            base.HamburgerCommandAsync();
        }
        /// <summary>
        /// Setting _canFetchExecute to false ends the resolve loop at its next check. The reader
        /// event subscription stays until ViewDestroy disposes the token.
        /// </summary>
        public override void ViewDisappearing()
        {
            _rfidReader = null;
            _canFetchExecute = false;
            base.IsInventoryInProgress = false;
            InventoryStatusChanged();
            base.ViewDisappearing();
        }

        public override void ViewDestroy(bool viewFinishing = true)
        {
            // Disposing the token ends the reader event subscription made in PreparePageState.
            _token?.Dispose();
            base.ViewDestroy(viewFinishing);
        }

        #endregion
    }
}
