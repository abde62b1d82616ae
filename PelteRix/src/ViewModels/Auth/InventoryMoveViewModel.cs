/*
 * Drives the move page. Prepare copies the handed-over tags, the user types a destination, and
 * LoadRackContainer swaps the text box for a label showing the parsed levels. Save then sends
 * every tag to the move service, with or without a lot status, and closes the page on success.
 * StartOver resets the entry; ShowProducts toggles a filtered list of the tags. The typed
 * destination is the state these steps share, and Destination parses it again on each use.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using PelteRix.BAO.Contracts;
using PelteRix.DS;
using PelteRix.Models;
using PelteRix.Models.TagMovements;
using Xamarin.Forms;

namespace PelteRix.ViewModels.Auth
{
    /// <summary>
    /// Moves the tags handed over by the tag details page to a destination location, typed as
    /// its levels joined by dots (WH1.STOR.AISLE01.SH01.BIN02). A lot status on the tags goes with
    /// the move; the server's answer is shown as a toast.
    /// </summary>
    public class InventoryMoveViewModel : MvxViewModel<TagMoveViewModelParam>
    {
        private readonly ITagMovementBAO _tagMovementBAO;
        private readonly IMvxNavigationService _navigationService;

        public InventoryMoveViewModel(ITagMovementBAO tagMovementBAO, IMvxNavigationService navigationService)
        {
            _tagMovementBAO = tagMovementBAO;
            _navigationService = navigationService;
        }

        public string PageTitle { get; private set; }
        public string FindRackContainer { get; } = "Enter the destination location (levels separated by '.')";

        private string _newDeviceValue;
        public string NewDevice_Value
        {
            get => _newDeviceValue;
            set => SetProperty(ref _newDeviceValue, value);
        }

        /// <summary>
        /// Both lists start as copies of the same tags; Save and ShowProducts read MoveItemContent.
        /// </summary>
        public ObservableCollection<ScannedItem> InventoryList { get; private set; }
        public ObservableCollection<ScannedItem> MoveItemContent { get; private set; }

        private ObservableCollection<ScannedItem> _searchedStockList = new ObservableCollection<ScannedItem>();
        public ObservableCollection<ScannedItem> SearchedStockList
        {
            get => _searchedStockList;
            set => SetProperty(ref _searchedStockList, value);
        }

        private string _rackContainerLbl;
        public string RackContainerLbl
        {
            get => _rackContainerLbl;
            set => SetProperty(ref _rackContainerLbl, value);
        }

        /// <summary>
        /// The label flag and the text-box flag are flipped together in the shown methods, so one
        /// of the two is shown at a time.
        /// </summary>
        private bool _isRackContainerLb;
        public bool IsRackContainerLb
        {
            get => _isRackContainerLb;
            set => SetProperty(ref _isRackContainerLb, value);
        }

        private bool _isRackContainerTb = true;
        public bool IsRackContainerTb
        {
            get => _isRackContainerTb;
            set => SetProperty(ref _isRackContainerTb, value);
        }

        public override void Prepare(TagMoveViewModelParam parameter)
        {
            // Each collection is a new instance holding the same item objects; a null ScannedItems
            // throws here.
            InventoryList = new ObservableCollection<ScannedItem>(parameter.ScannedItems);
            MoveItemContent = new ObservableCollection<ScannedItem>(parameter.ScannedItems);
            PageTitle = $"Move {parameter.ScannedItems.Count} tag(s)";
        }

        /// <summary>
        /// Shows the destination read from the text.
        /// </summary>
        public void LoadRackContainer()
        {
            // Whitespace-only text counts as empty, so Destination is never reached with null
            // text.
            if (string.IsNullOrWhiteSpace(NewDevice_Value))
            {
                DependencyService.Get<IToast>().ErrorShowShort("Please enter the destination location.");
                return;
            }
            var location = Destination();
            // Empty levels are dropped: "WH1.STOR" shows "Destination: WH1 / STOR".
            RackContainerLbl = "Destination: " + string.Join(" / ", new[] { location.Level1, location.Level2, location.Level3, location.Level4, location.Level5 }.Where(l => l != string.Empty));
            IsRackContainerLb = true;
            IsRackContainerTb = false;
        }

        public void StartOver()
        {
            NewDevice_Value = string.Empty;
            RackContainerLbl = string.Empty;
            IsRackContainerLb = false;
            IsRackContainerTb = true;
            SearchedStockList = new ObservableCollection<ScannedItem>();
        }

        /// <summary>
        /// Lists the tags to move whose name or ID holds the text; again hides the list.
        /// </summary>
        public void ShowProducts()
        {
            var text = NewDevice_Value ?? string.Empty;
            // Works as a toggle: a non-empty list is cleared and an empty one is filled. The match
            // is a case-sensitive substring test on name or ID, so empty text matches every tag.
            SearchedStockList = SearchedStockList.Count > 0
                ? new ObservableCollection<ScannedItem>()
                : new ObservableCollection<ScannedItem>(MoveItemContent.Where(x => (x.ItemName ?? "").Contains(text) || (x.ItemIdentifier ?? "").Contains(text)));
        }

        public async Task Save()
        {
            if (string.IsNullOrWhiteSpace(NewDevice_Value))
            {
                DependencyService.Get<IToast>().ErrorShowShort("Please enter the destination location.");
                return;
            }
            var tagIds = MoveItemContent.Select(x => x.ItemIdentifier).ToList();
            // Only the first non-empty lot status is used, and it applies to the whole move; when
            // no tag has one, the plain move is called.
            var lotStatus = MoveItemContent.Select(x => x.LotStatus).FirstOrDefault(x => !string.IsNullOrEmpty(x));
            try
            {
                var response = lotStatus == null
                    ? await _tagMovementBAO.TagMovement(tagIds, Destination(), string.Empty)
                    : await _tagMovementBAO.TagMovementWithLotStatus(tagIds, Destination(), string.Empty, lotStatus);
                // Only an exact "OK" counts as success; a null response falls to the error branch.
                if (response?.MessageStatus == "OK")
                {
                    DependencyService.Get<IToast>().SuccessShowLong(response.MessageText);
                    await _navigationService.Close(this);
                }
                else
                {
                    // The error toast shows the server's message, or "Move failed." when there is
                    // none, followed by one "ID: message" line per tag whose own status is not OK.
                    var tagMessages = response?.Tags?.Tag?.Where(t => t.TagMessageStatus != "OK").Select(t => $"{t.TagID}: {t.TagMessageText}");
                    DependencyService.Get<IToast>().ErrorShowLong(string.Join("\n", new[] { response?.MessageText ?? "Move failed." }.Concat(tagMessages ?? Enumerable.Empty<string>())));
                }
            }
            catch (System.Exception ex)
            {
                // Exceptions from the service are shown, not rethrown, so the page stays open for
                // another try.
                DependencyService.Get<IToast>().ErrorShowLong("Move failed: " + ex.Message);
            }
        }

        private Location Destination()
        {
            // Appending five empty strings makes indices 0 to 4 always exist, and any levels past
            // the fifth are ignored. For example, " A.B " trims to "A.B" and gives A, B, "", "",
            // "". Only the outer spaces are trimmed.
            var levels = NewDevice_Value.Trim().Split('.').Concat(Enumerable.Repeat(string.Empty, 5)).ToArray();
            return new Location { Level1 = levels[0], Level2 = levels[1], Level3 = levels[2], Level4 = levels[3], Level5 = levels[4] };
        }
    }
}
