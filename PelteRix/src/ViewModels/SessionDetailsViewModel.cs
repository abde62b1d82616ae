/*
 * Drives a count-session details screen that merges the session's expected items with tags read
 * live from an RFID reader. On appearing it reloads stored tag IDs into tagListDict and builds
 * ScannedSyncedItems from stored session info. It then runs Init on a pool thread:
 * PreparePageState connects the reader and subscribes to reader messages, and
 * FetchTagsDetailsRetryAndWait loops, sending unresolved unexpected tags to the BAO in batches.
 * Reader messages add or update rows, start and stop inventory, and save the session when the
 * trigger is released. RefreshDataCount rebuilds the visible list after each change, and the loop
 * and TagRead_Handler share the item list under lock(this).
 */
#pragma warning disable 1591

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using PelteRix.ViewModels.Base;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using System.Linq;
using System.Runtime.CompilerServices;
using PelteRix.Utils.Enums;
using PelteRix.Views.Auth;
using PelteRix.ViewModels.Auth;
using PelteRix.Models.Session;
using System.Threading;
using PelteRix.MvxMessages;
using PelteRix.BAO.Contracts;
using PelteRix.DS;
using MvvmCross.Commands;
using PelteRix.DAO.Contracts;
using MvvmCross.ViewModels;
using System.Threading.Tasks;
using PelteRix.Repository.Contracts;
using Com.Zebra.Rfid.Api3;
using PelteRix.Models;
using PelteRix.Controls.Hamburger.DashBoardModelModel;
using Device = Xamarin.Forms.Device;

namespace PelteRix.ViewModels
{
    public class SessionDetailsViewModel : PhysicalInventoryBaseViewModel
    {

        #region  FIELDS

        /// <summary>
        /// Set only when PreparePageState finds a connected reader. It is cleared when the
        /// connection fails and when the view disappears.
        /// </summary>
        RFIDReader _rfidReader;
        /// <summary>
        /// Subscription made in PreparePageState and disposed in ViewDestroy, which stops reader
        /// messages reaching this instance.
        /// </summary>
        MvxSubscriptionToken _token;
        /// <summary>
        /// Keeps the resolve loop running. ViewAppearing sets it and ViewDisappearing clears it,
        /// and the loop checks it at the top of every pass.
        /// </summary>
        private bool _canFetchExecute = false;
        /// <summary>
        /// While true, ShowReaderConnectionErrorMessage shows nothing, so repeated trigger presses
        /// without a reader give one toast about every 3 seconds.
        /// </summary>
        bool _blockToast = false;

        /// <summary>
        /// Id of the newest resolve loop. An older loop stops once a newer one has started.
        /// </summary>
        int _fetchGeneration;


        /// <summary>
        /// Largest number of items handed to ProcessTagsInSequenceForCountSummary in one pass of
        /// the resolve loop.
        /// </summary>
        const int BATCH_SIZE = 25;
        private readonly IMvxMessenger _mvxMessenger;
        private readonly IScanTagsRFIdBAO _scanTagsRFIDBAO;
        private readonly ISQLliteRepository _localDatabase;

        /// <summary>
        /// Tag IDs seen so far, from the local database and from live reads, mapped to a seen
        /// count. TagRead_Handler uses key presence to tell a first read from a repeat.
        /// </summary>
        Dictionary<string, int> tagListDict = new Dictionary<string, int>();

        /// <summary>
        /// While a save task has this set, any other new tag's save task skips its database write.
        /// </summary>
        private bool isSaveScannedTagsInProgress = false;

        /// <summary>
        /// Rows shown and counted on this screen. The resolve loop replaces the list object when it
        /// drops rows marked ToBeRemoved.
        /// </summary>
        List<ScannedSyncedItems> ScannedSyncedItems = new List<ScannedSyncedItems>();
        #endregion

        #region PROPERTIES

        private ObservableCollection<FilterList> _filteresList;
        /// <summary>
        /// Replaced as a whole on every RefreshDataCount, so bindings see a new collection rather
        /// than item changes.
        /// </summary>
        public ObservableCollection<FilterList> FilteresList
        {
            get { return _filteresList; }
            set
            {
                if (Equals(FilteresList, value)) { return; }
                _filteresList = value;
                RaisePropertyChanged(() => FilteresList);
            }
        }

        private MvxObservableCollection<Stats> _statsList;
        public MvxObservableCollection<Stats> StatsList
        {
            get { return _statsList; }
            set
            {
                if (Equals(StatsList, value)) { return; }
                _statsList = value;
                RaisePropertyChanged(() => StatsList);
            }
        }

        private bool _isStatusVisible;
        /// <summary>
        /// Flipped by StatusPopUPCommand each time the stats are rebuilt.
        /// </summary>
        public bool IsStatusVisible
        {
            get { return _isStatusVisible; }
            set
            {
                if (_isStatusVisible == value) { return; }
                _isStatusVisible = value;
                RaisePropertyChanged(() => IsStatusVisible);
            }
        }

        private bool _isReaderConnected;
        public bool IsReaderConnected
        {
            get { return _isReaderConnected; }
            set
            {
                if (_isReaderConnected == value) { return; }
                _isReaderConnected = value;
                RaisePropertyChanged(() => IsReaderConnected);
            }
        }

        private bool isTagResolveInProgress;
        /// <summary>
        /// True while any Unexpected item still waits for info (request sent or not yet sent).
        /// Navigate_CommandAsync uses it to block committing the session.
        /// </summary>
        public bool IsTagResolveInProgress
        {
            get { return isTagResolveInProgress; }
            set
            {
                if (isTagResolveInProgress == value) { return; }
                isTagResolveInProgress = value;
                RaisePropertyChanged(() => IsTagResolveInProgress);
            }
        }

        private IMvxCommand _filterCommand;
        public IMvxCommand FilterCommand
        {
            get { return _filterCommand; }
            set
            {
                if (Equals(_filterCommand, value)) { return; }
                _filterCommand = value;
                RaisePropertyChanged(() => FilterCommand);
            }
        }

        private IMvxCommand _statusPopUPCommand;
        public IMvxCommand StatusPopUPCommand
        {
            get { return _statusPopUPCommand; }
            set
            {
                if (Equals(_statusPopUPCommand, value)) { return; }
                _statusPopUPCommand = value;
                RaisePropertyChanged(() => StatusPopUPCommand);
            }
        }

        private Command _deleteCommand;
        public Command DeleteCommand
        {
            get { return _deleteCommand; }
            set
            {
                if (Equals(_deleteCommand, value)) { return; }
                _deleteCommand = value;
                RaisePropertyChanged(() => DeleteCommand);
            }
        }

        private Command _detailsCommand;
        public Command DetailsCommand
        {
            get { return _detailsCommand; }
            set
            {
                if (Equals(_detailsCommand, value)) { return; }
                _detailsCommand = value;
                RaisePropertyChanged(() => DetailsCommand);
            }
        }

        #endregion

        #region CONSTRUCTOR
        /// <summary>
        /// Wires the four bound commands. Data loading waits until the view appears.
        /// </summary>
        public SessionDetailsViewModel(IMvxNavigationService navigationService,
                                       ISQLliteRepository localDatabase,
                                       IProvisioningBAO provisioningBAO,
                                       ISessionDAO sessionDAO,
                                       IEmployeeBAO employeeBAO,
                                       ILoginBAO loginBAO,
                                       IScanTagsRFIdBAO scanTagsRFIDBAO,
                                       IMvxMessenger mvxMessenger)
                                       : base(navigationService, provisioningBAO, employeeBAO, sessionDAO, loginBAO,localDatabase,scanTagsRFIDBAO)
        {
            _localDatabase = localDatabase;
            _mvxMessenger = mvxMessenger;
            _scanTagsRFIDBAO = scanTagsRFIDBAO;
            FilterCommand = new MvxCommand(FilterCommandAsync);
            DeleteCommand = new Command(DeleteCommandAsync);
            DetailsCommand = new Command(DetailsCommandAsync);
            StatusPopUPCommand = new MvxCommand(StatusPopUPCommandAsync);
            Title = "Count Detail";
        }
        #endregion

        #region METHODS

        /// <summary>
        /// Order matters here: state is cleared, stored tags fill the dictionary, BindData fills
        /// the list, and only then does Init start reading and resolving. An exception anywhere
        /// ends the busy state and is only logged.
        /// </summary>
        public override async void ViewAppearing()
        {
            base.ViewAppearing();
            try
            {
                _canFetchExecute = true;
                App.IsRequestFromSessionDetails = false;
                IsStatusVisible = false;
                ScannedSyncedItems?.Clear();
                tagListDict?.Clear();

                var scannedTags = await _localDatabase.GetScannedTagList();

                if (scannedTags?.Count > 0)
                {
                    foreach (var item in scannedTags)
                    {
                        // If the stored list repeats a tag ID, the first row's seen count is kept.
                        if (!tagListDict.ContainsKey(item.TagId))
                        {
                            tagListDict.Add(item.TagId, item.TagSeenCount);
                        }
                    }
                }
                await BindData();
                // Init runs on a pool thread because PreparePageState may sleep and the resolve
                // loop does not return until _canFetchExecute goes false or a newer loop starts.
                await Task.Run(() =>
                {
                    Init();
                });
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                EndBusy();
            }
        }

        /// <summary>
        /// Every stored row is marked InfoUpdated, so the resolve loop never sends these rows for
        /// lookup; only Unexpected rows added by live reads start as not updated. The session is
        /// requested with the int default, 0.
        /// </summary>
        private async Task BindData()
        {
            BeginBusy();
            var sessionInfo = await _localDatabase.GetSessionInfoAsync(default(int));
            foreach (var currentItem in sessionInfo)
            {
                var item = new ScannedSyncedItems()
                {
                    ItemIdentifier = currentItem.TagID,
                    RecordStatus = currentItem.RecordStatus,
                    InfoStatus = Enumerators.TagInfoStatus.InfoUpdated,
                    IsSyncedFromServer = currentItem.IsSyncedFromServer,
                    PartID = currentItem.PartID,
                    ItemName = currentItem.Item,
                    AssetId = currentItem.AssetId,
                    ItemCategory = currentItem.Type
                };
                ScannedSyncedItems.Add(item);
            }
            RefreshDataCount();
            EndBusy();
        }

        void Init()
        {
            PreparePageState();
            FetchTagsDetailsRetryAndWait();
        }

        /// <summary>
        /// Connects the reader for session S1 and inventory state A. It counts as connected only
        /// when the first device exists, has a name and its reader reports IsConnected.
        /// </summary>
        public void PreparePageState()
        {
            IsConnectingToReader = true;
            var watch = System.Diagnostics.Stopwatch.StartNew();

            IList<ReaderDevice> device = DependencyService.Get<IReaderModel>().ConnectReader(SESSION.SessionS1, INVENTORY_STATE.InventoryStateA);
            if (device?.FirstOrDefault() != null && !string.IsNullOrEmpty(device.FirstOrDefault().Name) && device.FirstOrDefault().RFIDReader.IsConnected)
            {
                _rfidReader = device.FirstOrDefault().RFIDReader;
                IsReaderConnected = true;
            }
            else
            {
                // The failure toast and flag changes run on the main thread, while the rest of the
                // method stays on the calling pool thread.
                Device.BeginInvokeOnMainThread(() =>
                {
                    _rfidReader = null;
                    DependencyService.Get<IToast>().ErrorShowShort("No Active Connection with Reader");
                    IsReaderConnected = false;
                });
                _blockToast = false;
            }
            watch.Stop();

            IsInventoryInProgress = false;

            // Handlers for reader messages run on the main thread.
            _token = _mvxMessenger.SubscribeOnMainThread<ZebraRFIDEventMessages>(ZebraRFIDEvent_Handler);
            // The device name is stored whenever a first device is returned, even if the reader is
            // not connected.
            if (device?.FirstOrDefault() != null)
                App.APP_SETTING_DEVICEID = device.FirstOrDefault().Name;

            // Pads the connecting state to at least 2 seconds; if connecting took 600 ms, the
            // thread sleeps 1400 ms.
            var expectedTime = 2000;
            if (watch.ElapsedMilliseconds < expectedTime)
                System.Threading.Thread.Sleep((int)(expectedTime - watch.ElapsedMilliseconds));

            IsConnectingToReader = false;
            Device.BeginInvokeOnMainThread(() =>
            {
                DependencyService.Get<IToast>().SuccessShowShort("Reader Connection Successful");
            });
        }

        /// <summary>
        /// Each call takes a new generation number, so an older loop still running from an earlier
        /// appearance exits at its next check. A pass with items to send loops straight on; an idle
        /// pass sleeps 4 seconds. With 60 pending items the passes send 25, 25 and 10, then idle.
        /// </summary>
        void FetchTagsDetailsRetryAndWait()
        {
            int generation = Interlocked.Increment(ref _fetchGeneration);
            while (_canFetchExecute && generation == _fetchGeneration)
            {
                // Works on a copy taken under the same lock as TagRead_Handler, so rows added
                // meanwhile do not disturb the queries below.
                List<ScannedSyncedItems> snapshot;
                lock (this)
                {
                    snapshot = ScannedSyncedItems.ToList();
                }
                // Counts every pending Unexpected item, including ones whose retries are used up,
                // so the flag stays true until each one gets info.
                if (snapshot.Where(x => x.RecordStatus == Enumerators.SyncedRecordStatus.Unexpected
                                                      && (x.InfoStatus == Enumerators.TagInfoStatus.InfoRequestSent
                                                      || x.InfoStatus == Enumerators.TagInfoStatus.InfoNotUpdated)).Count() == 0)
                {
                    IsTagResolveInProgress = false;
                }
                else
                {
                    IsTagResolveInProgress = true;
                }

                // Picks Unexpected items never sent (InfoNotUpdated) or sent longer ago than
                // App.API_REQUEST_TIMEOUT with fewer than 5 sends. The first send makes
                // FailureCount 1, and retries are allowed at counts 1 to 4, so an item is sent at
                // most 5 times.
                List<ScannedSyncedItems> tagNeedsInfoItems = (from item in snapshot
                                                              where item.RecordStatus == Enumerators.SyncedRecordStatus.Unexpected
                                                              where
                                                              (item.InfoStatus == Enumerators.TagInfoStatus.InfoRequestSent
                                                                   && (((DateTime.Now - item.LastRequestSent).TotalMilliseconds > App.API_REQUEST_TIMEOUT)
                                                                   && item.FailureCount < 5))
                                                                   || item.InfoStatus == Enumerators.TagInfoStatus.InfoNotUpdated
                                                              select item).Take(BATCH_SIZE).ToList();

                if (tagNeedsInfoItems.Count() > 0)
                {
                    // Items are stamped and marked sent before the call, so the next pass skips
                    // them until the timeout runs out.
                    tagNeedsInfoItems.ForEach(x =>
                    {
                        x.LastRequestSent = DateTime.Now;
                        x.InfoStatus = Enumerators.TagInfoStatus.InfoRequestSent;
                        x.FailureCount = x.FailureCount + 1;
                    });
                    _scanTagsRFIDBAO.ProcessTagsInSequenceForCountSummary(tagNeedsInfoItems);
                }
                else
                {
                    if (snapshot.Where(x => x.ToBeRemoved).Count() > 0)
                    {
                        lock (this)
                        {
                            // Rows are removed by building a new list under the same lock
                            // TagRead_Handler holds, so a read in progress never sees the list
                            // change under it.
                            ScannedSyncedItems = new List<ScannedSyncedItems>(ScannedSyncedItems.Where(x => x.ToBeRemoved == false).ToList());
                        }
                    }
                    System.Threading.Thread.Sleep(4000);
                }

                // Items resolved with the item name "Not Mapped" become Unmapped, which also makes
                // them deletable in the list.
                snapshot.Where(x => x.InfoStatus == Enumerators.TagInfoStatus.InfoUpdated && x.ItemName == "Not Mapped").ForEach(item =>
                {
                    item.RecordStatus = Enumerators.SyncedRecordStatus.Unmapped;
                });

                RefreshDataCount();
            }
        }


        /// <summary>
        /// Narrows the rows by App.ObjectID (part ID, asset ID or item name), then App.TagID, then
        /// App.Status, and rebuilds FilteresList. If the object filter leaves nothing, the tag
        /// filter falls back to all rows; for example ObjectID "X" matching no row with TagID "T"
        /// gives every row with tag "T".
        /// </summary>
        private void RefreshDataCount()
        {
            try
            {
                var filters = new List<FilterList>();
                var data = ScannedSyncedItems;

                if (!string.IsNullOrWhiteSpace(App.ObjectID))
                {
                    data = ScannedSyncedItems.Where(x => x.PartID == App.ObjectID || x.AssetId == App.ObjectID || x.ItemName==App.ObjectID).ToList();
                }

                if (!string.IsNullOrWhiteSpace(App.TagID))
                {
                    if (data != null && data.Any ())
                    {
                        data = data.Where(x => x.ItemIdentifier == App.TagID).ToList();
                    }
                    else
                    {
                        data = ScannedSyncedItems.Where(x => x.ItemIdentifier == App.TagID).ToList();
                    }
                }

                // Status text maps to a record status; any text not listed leaves the default
                // NotFound.
                if (!string.IsNullOrWhiteSpace(App.Status) && App.Status != "Total Expected")
                {
                    var status = Enumerators.SyncedRecordStatus.NotFound;
                    switch (App.Status)
                    {
                        case "Found":
                            {
                                status = Enumerators.SyncedRecordStatus.Found;
                                break;
                            }
                        case "Not Found":
                            {
                                status = Enumerators.SyncedRecordStatus.NotFound;
                                break;
                            }
                        case "Unexpected":
                            {
                                status = Enumerators.SyncedRecordStatus.Unexpected;
                                break;
                            }
                        case "Unmapped":
                            {
                                status = Enumerators.SyncedRecordStatus.Unmapped;
                                break;
                            }
                    }

                    if (data != null && data.Any())
                    {
                        data = data.Where(x => x.RecordStatus == status).ToList();
                    }
                    else if (string.IsNullOrEmpty(App.ObjectID) && !string.IsNullOrEmpty(App.TagID))
                    {
                        data = ScannedSyncedItems.Where(x => x.RecordStatus == status).ToList();
                    }
                    else
                    {
                        data = data.Where(x => x.RecordStatus == status).ToList();
                    }
                }
                // "Total Expected" keeps only rows that came from the server, whatever their
                // status.
                if (App.Status == "Total Expected")
                {
                    data = data.Where(x => x.IsSyncedFromServer == true).ToList();
                }
                foreach (var item in data)
                {
                    // The cast matches the two enums by numeric value, so SyncedRecordStatus and
                    // StatusOfObjectID must keep the same values.
                    filters.Add(new FilterList
                    {
                        IDType = GetIdType(item),
                        Status = item.RecordStatus.ToString(),
                        statusOfObjectID = (StatusOfObjectID)item.RecordStatus,
                        TagID = item.ItemIdentifier
                    });
                }

                FilteresList = new ObservableCollection<FilterList>(filters);
                // Only Unexpected and Unmapped rows get a delete icon, matching the statuses
                // DeleteCommandAsync accepts.
                FilteresList.Where(item => item.statusOfObjectID == StatusOfObjectID.Unexpected
                                                   || item.statusOfObjectID == StatusOfObjectID.Unmapped).ToList().ForEach(item =>
                                                   {
                                                       item.IsDeleteIconVisible = true;
                                                   });
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Chooses the label shown for a row. Unmapped rows show the tag ID. With the part-ID
        /// setting on and a part ID present, the part ID is shown. Otherwise it falls back to the
        /// asset ID for "ASSET" items and to the item name for everything else.
        /// </summary>
        private string GetIdType(ScannedSyncedItems item)
        {
            if (item.RecordStatus == Enumerators.SyncedRecordStatus.Unmapped)
            {
                return item.ItemIdentifier;
            }
            if (App.APP_SETTING_USE_PARTID == true)
            {
                if (!string.IsNullOrEmpty(item.PartID))
                {
                    return item.PartID;
                }
                else
                {
                    return CheckIfItemTypeAsset(item);
                }
            }
            else
            {
                return CheckIfItemTypeAsset(item);
            }
        }

        private string CheckIfItemTypeAsset(ScannedSyncedItems item)
        {
            if (!string.IsNullOrEmpty(item.ItemCategory) && item.ItemCategory.Equals("ASSET"))
            {
                return item.AssetId;
            }
            else
            {
                return item.ItemName;
            }
        }

        /// <summary>
        /// Routes reader messages by name. Inventory and life-cycle events are ignored, as is any
        /// other name.
        /// </summary>
        void ZebraRFIDEvent_Handler(ZebraRFIDEventMessages zebraEventArgs)
        {
            switch (zebraEventArgs.EventName)
            {
                case ("TagRead"):
                    {
                        TagRead_Handler(zebraEventArgs);
                        break;
                    }
                case ("DeviceTrigger"):
                    {
                        DeviceTrigger_Handler(zebraEventArgs);
                        break;
                    }
                case ("InventoryEvent"):
                    {
                        break;
                    }
                case ("ReaderLifeCycle"):
                    {
                        break;
                    }
            }
        }

        /// <summary>
        /// Synchronized locks on this, the same lock the resolve loop uses, so the inner lock(this)
        /// is re-entered on the same thread. A repeat read moves the row to the top of the read
        /// order. For example, with a highest index of 7 the row gets 8; a second matching row
        /// would get 9.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        void TagRead_Handler(ZebraRFIDEventMessages tagReadEventArgs)
        {
            for (int index = 0; index < tagReadEventArgs.Tags.Length; index++)
            {
                var tagID = tagReadEventArgs.Tags[index].TagID;

                if (tagListDict.ContainsKey(tagID))
                {
                    ScannedSyncedItems.Where(x => x.ItemIdentifier == tagID).ForEach(x =>
                    {
                        x.TagReadIndex = ScannedSyncedItems.Max(m => m.TagReadIndex) + 1;
                    });
                }
                else
                {
                    // The tag is added to the dictionary before mapping, so the new row's
                    // TagReadIndex counts this tag too.
                    tagListDict.Add(tagID, tagReadEventArgs.Tags[index].TagSeenCount);
                    lock (this)
                    {
                        MapScannedAndSyncedRecordsToTable(tagReadEventArgs, tagID, index);
                    }

                    // The database row always stores a seen count of 1, whatever count the reader
                    // reported.
                    Task.Run(() =>
                                {
                                    if (!isSaveScannedTagsInProgress)
                                    {
                                        isSaveScannedTagsInProgress = true;
                                        try
                                        {
                                            _localDatabase.SaveScannedTaginfo(new ScannedTagInfo()
                                            {
                                                TagId = tagID,
                                                TagSeenCount = 1
                                            }).GetAwaiter();
                                        }
                                        catch (Exception) { }
                                        isSaveScannedTagsInProgress = false;
                                    }
                                });
                    DependencyService.Get<IBeeper>().GenerateBeep();
                }
            }
        }

        /// <summary>
        /// With exactly one row for the tag, a server row becomes Found. With no server row for the
        /// tag, a new Unexpected row is added. Its index is the dictionary size: 10 known tags plus
        /// this one gives 11. Several rows including a server row change nothing. The list is
        /// refreshed even if this throws.
        /// </summary>
        private void MapScannedAndSyncedRecordsToTable(ZebraRFIDEventMessages tagReadEventArgs, string tagID, int index)
        {
            try
            {
                if (ScannedSyncedItems.Where(x => x.ItemIdentifier == tagID).Count() == 1)
                {
                    var item = ScannedSyncedItems.Where(x => x.ItemIdentifier == tagID && x.IsSyncedFromServer == true).FirstOrDefault();
                    if (item != null)
                        item.RecordStatus = Enumerators.SyncedRecordStatus.Found;
                }
                else if (ScannedSyncedItems.Where(x => x.ItemIdentifier == tagID && x.IsSyncedFromServer == true).Count() == 0)
                {
                    ScannedSyncedItems.Add(new ScannedSyncedItems
                    {
                        TagReadIndex = tagListDict.Count(),
                        ItemIdentifier = tagID,
                        RSSI = tagReadEventArgs.Tags[index].PeakRSSI.ToString(),
                        RecordStatus = Enumerators.SyncedRecordStatus.Unexpected
                    });
                }
            }
            catch (Exception) { }

            RefreshDataCount();
        }

        /// <summary>
        /// Trigger presses start inventory and releases stop it, but only while a reader is
        /// connected; otherwise a throttled error toast appears.
        /// </summary>
        void DeviceTrigger_Handler(ZebraRFIDEventMessages deviceTriggerEventArgs)
        {
            if (IsReaderConnected)
            {
                switch (deviceTriggerEventArgs.EventState)
                {
                    case ("Pressed"):
                        {
                            BeginTagInventory();
                            break;
                        }
                    case ("Released"):
                        {
                            EndTagInventory();
                            break;
                        }
                }
            }
            else
            {
                ShowReaderConnectionErrorMessage();
            }
        }

        private void BeginTagInventory()
        {
            IsInventoryInProgress = true;
            RaisePropertyChanged("IsInventoryInProgress");
            DependencyService.Get<IReaderModel>().BeginInventory();
        }

        /// <summary>
        /// After stopping the reader, the whole item list is written back through
        /// DeleteAndSaveSessionInfo on a pool thread, which blocks until the save finishes so the
        /// log line follows it.
        /// </summary>
        private void EndTagInventory()
        {
            IsInventoryInProgress = false;
            RaisePropertyChanged("IsInventoryInProgress");
            DependencyService.Get<IReaderModel>().EndInventory();
            Task.Run(() =>
            {
                var result = Task.Factory.StartNew(() =>
                {
                    return SaveExistingTagsToDBAndWait();
                });

                result.Wait();
                bool saveExistingTagsResult = result.Result;

                Console.WriteLine("Tag saved....");
            });
        }
        private bool SaveExistingTagsToDBAndWait()
        {
            var result = Task.Factory.StartNew(() =>
            {
                return _scanTagsRFIDBAO.DeleteAndSaveSessionInfo(ScannedSyncedItems).GetAwaiter().GetResult();
            });
            result.Wait();
            return result.Result;
        }

        /// <summary>
        /// The flag is set on the main thread when the toast shows, and a pool thread clears it
        /// after 3 seconds.
        /// </summary>
        private void ShowReaderConnectionErrorMessage()
        {
            if (_blockToast == true)
                return;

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
        /// Removes only Unexpected or Unmapped rows. The tag leaves the visible list, the
        /// dictionary, the item list and two local tables, so a later read of it counts as a new
        /// tag. It stops at the first matching row.
        /// </summary>
        private async void DeleteCommandAsync(object obj)
        {
            var filter = obj as FilterList;
            if (filter != null)
            {
                foreach (var item in FilteresList.ToArray())
                {
                    if (item.TagID == filter.TagID)
                    {
                        if (item.statusOfObjectID == StatusOfObjectID.Unexpected
                        || item.statusOfObjectID == StatusOfObjectID.Unmapped)
                        {
                            FilteresList.Remove(item);
                            tagListDict.Remove(item.TagID);
                            ScannedSyncedItems.Remove(ScannedSyncedItems.Where(x => x.ItemIdentifier == item.TagID).FirstOrDefault());
                            await _localDatabase.DeleteScannedTaginfo(item.TagID);
                            await _localDatabase.DeleteTag(filter.TagID);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Navigates only when no TagDetails page is already on the stack, so taps cannot stack two
        /// detail pages. The flag it sets is cleared again in ViewAppearing.
        /// </summary>
        private async void DetailsCommandAsync(object obj)
        {
            var page = Application.Current.MainPage.Navigation.NavigationStack.ToList().FirstOrDefault(p => p.GetType() == typeof(PelteRix.Views.Auth.TagDetails));
            var filter = obj as FilterList;
            if (filter != null)
            {
                if (page == null)
                {
                    App.IsRequestFromSessionDetails = true;
                    await _navigationService.Navigate<TagDetailsViewModel, string>(filter.TagID);
                }
            }
        }

        /// <summary>
        /// Rebuilds the five counts from the current rows and toggles the popup. The IsBusy check
        /// ignores taps while a rebuild is running.
        /// </summary>
        private void StatusPopUPCommandAsync()
        {
            if (IsBusy) { return; }
            try
            {
                BeginBusy();

                StatsList = new MvxObservableCollection<Stats>();
                StatsList.Add(new Stats()
                {
                    Heading = "Total Expected",
                    Quantity = ScannedSyncedItems.ToList().Where(x => x.IsSyncedFromServer == true).ToList().Count()
                });
                StatsList.Add(new Stats()
                {
                    Heading = "Not Found",
                    Quantity = ScannedSyncedItems.ToList().Where(x => x.RecordStatus == Enumerators.SyncedRecordStatus.NotFound).ToList().Count()
                });
                StatsList.Add(new Stats()
                {
                    Heading = "Found",
                    Quantity = ScannedSyncedItems.ToList().Where(x => x.RecordStatus == Enumerators.SyncedRecordStatus.Found).ToList().Count()
                });
                StatsList.Add(new Stats()
                {
                    Heading = "Unexpected",
                    Quantity = ScannedSyncedItems.ToList().Where(x => x.RecordStatus == Enumerators.SyncedRecordStatus.Unexpected).ToList().Count()
                });
                StatsList.Add(new Stats()
                {
                    Heading = "Unmapped",
                    Quantity = ScannedSyncedItems.ToList().Where(x => x.RecordStatus == Enumerators.SyncedRecordStatus.Unmapped).ToList().Count()
                });
                IsStatusVisible = !IsStatusVisible;

                EndBusy();
            }
            catch (Exception ex)
            {
                EndBusy();
                Console.WriteLine(ex.Message);
            }
        }
        /// <summary>
        /// The busy guard stops a second tap from opening the filter page twice. Busy ends once the
        /// navigation task completes.
        /// </summary>
        private async void FilterCommandAsync()
        {
            if (IsBusy) { return; }
            BeginBusy();
            await _navigationService.Navigate<CountDetailFilterViewModel>();
            EndBusy();
        }

        /// <summary>
        /// Clearing the flag stops the resolve loop at its next check, which can be up to 4 seconds
        /// later while it is sleeping.
        /// </summary>
        public override void ViewDisappearing()
        {
            _canFetchExecute = false;
            _rfidReader = null;

            base.ViewDisappearing();
        }

        public override void ViewDestroy(bool viewFinishing = true)
        {
            _token?.Dispose();
            base.ViewDestroy(viewFinishing);
        }
        /// <summary>
        /// Committing is refused with an alert while any unexpected tag is still unresolved. Every
        /// other menu choice goes to the base handler.
        /// </summary>
        public override async void Navigate_CommandAsync(NavigationItems obj)
        {
            if (obj != null
                && obj.hamburgerSelectedItem.Equals(HamburgerSelectedItem.CommitSession)
                && IsTagResolveInProgress == true)
            {
                IsHamburgerVisible = false;
                await Application.Current.MainPage.DisplayAlert("Alert", "During the inventory count RFID tagged items were scanned and could not be resolved against the PelteRix server, therefore the mapping status could not be validated." +
                                                                                                    "This usually happens if there are communication issues between this mobile device and PelteRix during the count." +
                                                                                                    "Before the session can be committed these items must be verified.", "Ok");
            }
            else
            {
                base.Navigate_CommandAsync(obj);
            }
        }
        #endregion
    }
}
