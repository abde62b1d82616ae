/*
 * Lets the user pick levels two to five beneath the primary location given to Prepare, then
 * publishes the chosen location and closes. Initialize loads that location's level data and
 * heading labels. ToggleView opens the list for one level type, FilterItems narrows that list by
 * the typed text, and a tap records the choice. The _levels array is the state these steps share:
 * each slot gives a button its text, each of the first three unlocks the next level, and the slots
 * are passed as parents to FilterLevels; SaveData joins the filled slots into the published
 * string.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using PelteRix.BAO.Contracts;
using PelteRix.DS;
using PelteRix.Models.ListItem;
using PelteRix.Models.Locations;
using PelteRix.MvxMessages;
using Xamarin.Forms;

namespace PelteRix.ViewModels.Auth
{
    /// <summary>
    /// Drills down the inventory levels under a primary location, one level at a time; Save
    /// hands the chosen location to the screens that asked for one.
    /// </summary>
    public class SearchLocationInventoryViewModel : MvxViewModel<Location>
    {
        /// <summary>
        /// Same order as _levels, so the item type of a tapped entry is turned into the slot it
        /// fills by its position here: levelTwo is slot 0 and levelFive is slot 3. Tapped items are
        /// expected to carry one of these types.
        /// </summary>
        private static readonly string[] LevelTypes = { "levelTwo", "levelThree", "levelFour", "levelFive" };
        private readonly IInventoryLevelsBAO _inventoryLevelsBAO;
        private readonly IMvxNavigationService _navigationService;
        private readonly IMvxMessenger _mvxMessenger;
        /// <summary>
        /// Chosen texts of levels two to five; null means nothing is chosen, which shows "Select"
        /// and keeps the next level locked.
        /// </summary>
        private readonly string[] _levels = new string[4];
        private InventoryLevels _inventoryLevels;
        /// <summary>
        /// Level type from the last ToggleView; each filter keystroke reuses it, so typing searches
        /// the list that is open.
        /// </summary>
        private string _currentLevel;

        public SearchLocationInventoryViewModel(IInventoryLevelsBAO inventoryLevelsBAO, IMvxNavigationService navigationService, IMvxMessenger mvxMessenger)
        {
            _inventoryLevelsBAO = inventoryLevelsBAO;
            _navigationService = navigationService;
            _mvxMessenger = mvxMessenger;
        }

        public string ItemTypeText => "Select Location";
        public string PrimaryLocationText { get; private set; }
        public string PrimaryLocationDescription { get; private set; }
        public string Level2Heading { get; private set; } = "Level 2";
        public string Level3Heading { get; private set; } = "Level 3";
        public string Level4Heading { get; private set; } = "Level 4";
        public string Level5Heading { get; private set; } = "Level 5";
        /// <summary>
        /// Computed from _levels with no setter, so the view only sees a new choice through the
        /// RaiseAllPropertiesChanged call in ItemTapped_Handler.
        /// </summary>
        public string LevelTwoText => _levels[0] ?? "Select";
        public string LevelThreeText => _levels[1] ?? "Select";
        public string LevelFourText => _levels[2] ?? "Select";
        public string LevelFiveText => _levels[3] ?? "Select";
        /// <summary>
        /// A level opens only once the level above it has a value. Clearing a slot therefore locks
        /// the levels beneath it again.
        /// </summary>
        public bool IsLevel3Enabled => _levels[0] != null;
        public bool IsLevel4Enabled => _levels[1] != null;
        public bool IsLevel5Enabled => _levels[2] != null;

        private string _searchedItem;
        public string SearchedItem
        {
            get => _searchedItem;
            set => SetProperty(ref _searchedItem, value);
        }

        private bool _showFilter;
        public bool ShowFilter
        {
            get => _showFilter;
            set => SetProperty(ref _showFilter, value);
        }

        private bool _isBusy;
        public bool IsBusy
        {
            get => _isBusy;
            set => SetProperty(ref _isBusy, value);
        }

        private List<ListItem> _items = new List<ListItem>();
        public List<ListItem> Items
        {
            get => _items;
            set => SetProperty(ref _items, value);
        }

        public IMvxAsyncCommand ClosePage => new MvxAsyncCommand(() => _navigationService.Close(this));
        public IMvxAsyncCommand SaveData => new MvxAsyncCommand(SaveData_Handler);
        public IMvxCommand<string> ToggleView => new MvxCommand<string>(ToggleView_Handler);
        /// <summary>
        /// Each keystroke stores the new text and reruns the query for the level that is open, so
        /// the list follows the typing.
        /// </summary>
        public IMvxCommand<TextChangedEventArgs> FilterItems => new MvxCommand<TextChangedEventArgs>(e => { SearchedItem = e.NewTextValue; ShowLevel(); });
        public IMvxCommand<ListItem> ItemTapped => new MvxCommand<ListItem>(ItemTapped_Handler);

        /// <summary>
        /// MvvmCross calls Prepare before Initialize, so the primary location is already set when
        /// Initialize queries with it.
        /// </summary>
        public override void Prepare(Location parameter)
        {
            PrimaryLocationText = parameter.PrimaryLocation;
            PrimaryLocationDescription = parameter.Description;
        }

        public override void ViewAppearing()
        {
            base.ViewAppearing();
            App.SetCurrentAuthPage("locationlevels");
        }

        /// <summary>
        /// Loads the levels under the primary location and the labels of levels 2 to 5.
        /// </summary>
        public override async Task Initialize()
        {
            // The catch below does not rethrow, so IsBusy is cleared on failure as well as on
            // success.
            IsBusy = true;
            try
            {
                _inventoryLevels = await _inventoryLevelsBAO.GetInventoryLevels(PrimaryLocationText);
                // Entries 1 to 4 of the label list rename headings two to five, and entry 0 is not
                // used. A shorter list leaves the later defaults: with three entries only Level 2
                // and Level 3 are renamed, and "Level 4" and "Level 5" stay.
                var labels = (await _inventoryLevelsBAO.GetInventoryLevelLabels(PrimaryLocationText))?.LotStatus;
                if (labels != null)
                {
                    Level2Heading = labels.Count > 1 ? labels[1].Value.Trim() : Level2Heading;
                    Level3Heading = labels.Count > 2 ? labels[2].Value.Trim() : Level3Heading;
                    Level4Heading = labels.Count > 3 ? labels[3].Value.Trim() : Level4Heading;
                    Level5Heading = labels.Count > 4 ? labels[4].Value.Trim() : Level5Heading;
                    // One notification for every property makes the view reread the headings set
                    // above.
                    await RaiseAllPropertiesChanged();
                }
            }
            catch (System.Exception ex)
            {
                DependencyService.Get<IToast>().ErrorShowLong("Locations could not be loaded: " + ex.Message);
            }
            IsBusy = false;
        }

        private void ToggleView_Handler(string levelType)
        {
            // Clearing the search text means a newly opened level starts with its full list and
            // not the filter from the last one.
            _currentLevel = levelType;
            SearchedItem = string.Empty;
            ShowLevel();
            ShowFilter = true;
        }

        private void ShowLevel()
        {
            // The chosen texts of levels two to four are passed as the parents that narrow the
            // list. Level five's value is never passed, because no level lies below it.
            Items = _inventoryLevelsBAO.FilterLevels(SearchedItem, _inventoryLevels, _currentLevel, _levels[0], _levels[1], _levels[2]);
        }

        /// <summary>
        /// A level chosen clears the levels below it.
        /// </summary>
        private void ItemTapped_Handler(ListItem item)
        {
            // Example: tapping a levelThree item gives index 1. Slot 1 takes the item's text, and
            // slots 2 and 3 are cleared, so Level 4 and Level 5 show "Select" and Level 5 is
            // locked until level four is chosen again.
            var index = System.Array.IndexOf(LevelTypes, item.ItemType);
            _levels[index] = item.ItemText;
            for (var lower = index + 1; lower < _levels.Length; lower++)
            {
                _levels[lower] = null;
            }
            ShowFilter = false;
            // The texts and enabled flags are all computed, so a single notification for
            // everything makes the view reread them.
            RaiseAllPropertiesChanged();
        }

        private async Task SaveData_Handler()
        {
            // Always five entries, primary location first, with unchosen levels as empty strings
            // so each level keeps its position in the message. Example: primary WH1, level two A
            // and level three B give WH1, A, B and two empty strings, and the text WH1.A.B.
            var levels = new[] { PrimaryLocationText }.Concat(_levels.Select(l => l ?? string.Empty)).ToArray();
            var locationText = string.Join(".", levels.Where(l => l != string.Empty));
            _mvxMessenger.Publish(new LocationStringMessage(this, locationText, levels[0], levels[1], levels[2], levels[3], levels[4]));
            await _navigationService.Close(this);
        }
    }
}
