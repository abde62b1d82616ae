using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Com.Zebra.Rfid.Api3;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using PelteRix.BAO.Contracts;
using PelteRix.DS;
using PelteRix.Models;
using PelteRix.Models.TagMovements;
using PelteRix.MvxMessages;
using Xamarin.Forms;

namespace PelteRix.ViewModels.Auth
{
    /// <summary>
    /// The main screen's detail: reads the tags in the reader's field while reading runs (the
    /// INVENTORY button or the trigger), resolves them through the server when reading stops (the
    /// READ button or the trigger's release) and lists them, by group when the profile groups, and
    /// without unmapped tags unless the profile shows them. SEARCH resolves the list again. A tap on
    /// a tag's ID opens its details, on its other texts selects it, and on the rest of its row
    /// forwards it, with the selected tags, to the move.
    /// </summary>
    public class ScanTagsRFIdViewModel : MvxViewModel
    {
        private readonly IScanTagsRFIdBAO _scanTagsRFIdBAO;
        private readonly IMvxMessenger _mvxMessenger;
        private readonly IMvxNavigationService _navigationService;
        private readonly List<ScannedItem> _scannedItems = new List<ScannedItem>();
        private MvxSubscriptionToken _readerToken;
        private MvxSubscriptionToken _refreshToken;
        private bool _isReaderConnected;

        public ScanTagsRFIdViewModel(IScanTagsRFIdBAO scanTagsRFIdBAO, IMvxMessenger mvxMessenger, IMvxNavigationService navigationService)
        {
            _scanTagsRFIdBAO = scanTagsRFIdBAO;
            _mvxMessenger = mvxMessenger;
            _navigationService = navigationService;
        }

        private string _tagResult = "No Tags detected yet!!";
        public string TagResult
        {
            get => _tagResult;
            set => SetProperty(ref _tagResult, value);
        }

        /// <summary>
        /// The shown rows, or their groups by GroupKey when IsGrouped.
        /// </summary>
        private IEnumerable _tagData = new ObservableCollection<ScannedItem>();
        public IEnumerable TagData
        {
            get => _tagData;
            set => SetProperty(ref _tagData, value);
        }

        private bool _isGrouped;
        public bool IsGrouped
        {
            get => _isGrouped;
            set => SetProperty(ref _isGrouped, value);
        }

        public IMvxAsyncCommand<string> ItemTappedCommand => new MvxAsyncCommand<string>(itemIdentifier => _navigationService.Navigate<TagDetailsViewModel, string>(itemIdentifier));

        public IMvxAsyncCommand<ScannedItemSelectedData> ItemSelectedCommand => new MvxAsyncCommand<ScannedItemSelectedData>(selected =>
        {
            lock (_scannedItems)
            {
                TagResult = $"{_scannedItems.Count(x => x.IsSelected)} of {_scannedItems.Count} tags selected";
            }
            return Task.CompletedTask;
        });

        public IMvxAsyncCommand<string> ForwardItemCommand => new MvxAsyncCommand<string>(ForwardItem);

        public override void ViewAppearing()
        {
            base.ViewAppearing();
            App.SetCurrentAuthPage("rfidscan");
            _readerToken = _mvxMessenger.Subscribe<ZebraRFIDEventMessages>(ZebraRFIDEvent_Handler);
            _refreshToken = _mvxMessenger.SubscribeOnMainThread<RefreshTagRecords>(message => StartSearchTag());
            LoadStoredTags();
            Task.Run(() =>
            {
                var device = DependencyService.Get<IReaderModel>().ConnectReader(SESSION.SessionS1, INVENTORY_STATE.InventoryStateA).FirstOrDefault();
                _isReaderConnected = device != null && !string.IsNullOrEmpty(device.Name) && device.RFIDReader.IsConnected;
                if (!_isReaderConnected)
                {
                    Device.BeginInvokeOnMainThread(() => DependencyService.Get<IToast>().ErrorShowShort("No Active Connection with Reader"));
                }
            });
        }

        public override void ViewDisappearing()
        {
            base.ViewDisappearing();
            _readerToken?.Dispose();
            _refreshToken?.Dispose();
            DependencyService.Get<IReaderModel>().DisconnectReader();
            App.SetCurrentAuthPage(string.Empty);
        }

        /// <summary>
        /// Lists the stored tags with their stored details: the tag details, commissioning, encoding
        /// and clearing change them while this page is away.
        /// </summary>
        private void LoadStoredTags()
        {
            Task.Run(async () =>
            {
                var items = (await _scanTagsRFIdBAO.GetScannedTag()).OrderBy(x => x.TagReadIndex)
                    .Select(x => new ScannedItem(ForwardItemCommand, ItemTappedCommand, ItemSelectedCommand)
                    {
                        TagReadIndex = x.TagReadIndex,
                        ItemCategory = x.ItemCategory,
                        ItemIdentifier = x.ItemIdentifier,
                        BadgeNumber = x.BadgeNumber,
                        IsSelected = x.IsSelected,
                        ItemName = x.ItemName,
                        GroupKey = x.GroupKey,
                        Description = x.Description,
                        ItemGTIN = x.ItemGTIN,
                        RSSI = x.RSSI,
                        ItemNumber = x.ItemNumber,
                        TagDataXml = x.TagDataXml,
                        InfoStatus = x.InfoStatus,
                        LastRequestSent = x.LastRequestSent
                    }).ToList();
                Device.BeginInvokeOnMainThread(() =>
                {
                    lock (_scannedItems)
                    {
                        _scannedItems.Clear();
                        _scannedItems.AddRange(items);
                    }
                    ShowTags(items);
                });
            });
        }

        /// <summary>
        /// Starts reading with an empty list.
        /// </summary>
        public void StartSingleTag()
        {
            if (!_isReaderConnected)
            {
                DependencyService.Get<IToast>().ErrorShowShort("No Active Connection with Reader");
                return;
            }
            lock (_scannedItems)
            {
                _scannedItems.Clear();
            }
            TagData = new ObservableCollection<ScannedItem>();
            TagResult = "Reading...";
            DependencyService.Get<IReaderModel>().BeginInventory();
        }

        /// <summary>
        /// Stops reading and resolves what was read.
        /// </summary>
        public void StopSingleTag()
        {
            DependencyService.Get<IReaderModel>().EndInventory();
            StartSearchTag();
        }

        /// <summary>
        /// Resolves the listed tags against the server, keeps them locally and lists them.
        /// </summary>
        public void StartSearchTag()
        {
            List<ScannedItem> items;
            lock (_scannedItems)
            {
                items = _scannedItems.ToList();
            }
            if (items.Count == 0)
            {
                TagResult = "No Tags detected yet!!";
                return;
            }
            TagResult = "Resolving " + items.Count + " tags...";
            Task.Run(async () =>
            {
                try
                {
                    // The stored tags become this list, which the resolve then fills in.
                    await _scanTagsRFIdBAO.DeleteAndSaveScannedTags(items);
                    await _scanTagsRFIdBAO.ProcessBatchesInSequence(_scanTagsRFIdBAO.DefineBatches(items), items);
                }
                catch (System.Exception ex)
                {
                    Device.BeginInvokeOnMainThread(() => DependencyService.Get<IToast>().ErrorShowLong("Tags could not be resolved: " + ex.Message));
                }
                Device.BeginInvokeOnMainThread(() => ShowTags(items));
            });
        }

        private void ShowTags(List<ScannedItem> items)
        {
            var shown = items.Where(x => App.APP_SETTING_SHOW_UNMAPPED_TAGS || x.ItemCategory != "").ToList();
            // Emptied first: the list's grouping must not change while it holds the other shape.
            TagData = new ObservableCollection<ScannedItem>();
            IsGrouped = App.APP_SETTING_USE_GROUP_LIST;
            TagData = IsGrouped ? (IEnumerable)shown.GroupBy(x => x.GroupKey).ToList() : new ObservableCollection<ScannedItem>(shown);
            TagResult = items.Count == 0 ? "No Tags detected yet!!" : $"{shown.Count} of {items.Count} tags";
        }

        /// <summary>
        /// Opens the move for the forwarded tag and the selected ones; employee and unmapped tags
        /// cannot be moved.
        /// </summary>
        private async Task ForwardItem(string itemIdentifier)
        {
            List<ScannedItem> items;
            lock (_scannedItems)
            {
                items = _scannedItems.Where(x => x.IsSelected || x.ItemIdentifier == itemIdentifier)
                    .Where(x => !string.IsNullOrEmpty(x.ItemCategory) && x.ItemCategory != "EMPLOYEE").ToList();
            }
            if (items.Count == 0)
            {
                DependencyService.Get<IToast>().ErrorShowShort("Cannot move an employee or unmapped tag");
                return;
            }
            await _navigationService.Navigate<InventoryMoveViewModel, TagMoveViewModelParam>(new TagMoveViewModelParam { ScannedItems = items, IsIndividually = false });
        }

        private void ZebraRFIDEvent_Handler(ZebraRFIDEventMessages message)
        {
            switch (message.EventName)
            {
                case ZebraRFIDEventName.TagRead:
                    lock (_scannedItems)
                    {
                        foreach (var tag in message.Tags.Where(t => _scannedItems.All(x => x.ItemIdentifier != t.TagID)))
                        {
                            _scannedItems.Add(new ScannedItem(ForwardItemCommand, ItemTappedCommand, ItemSelectedCommand) { ItemIdentifier = tag.TagID, RSSI = tag.PeakRSSI.ToString(), TagReadIndex = _scannedItems.Count });
                            DependencyService.Get<IBeeper>().GenerateBeep();
                        }
                    }
                    Device.BeginInvokeOnMainThread(() => TagResult = _scannedItems.Count + " tags read");
                    break;
                case ZebraRFIDEventName.DeviceTrigger:
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        if (message.EventState == ZebraRFIDTriggerState.Pressed)
                            StartSingleTag();
                        else
                            StopSingleTag();
                    });
                    break;
            }
        }
    }
}
