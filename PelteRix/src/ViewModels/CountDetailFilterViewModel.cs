/*
 * Drives a two-level filter screen for count details. The first level shows three filter types:
 * object ID, tag ID and status. Each starts from the app-wide value stored for it. Tapping a type
 * builds the candidate values for that type and shows them as a second level. Object and tag
 * candidates come from session rows loaded when the view appears, while status uses four fixed
 * labels. Tapping a candidate writes it into the selected type and returns to the first level, and
 * typed search text narrows the shown candidates. Apply copies non-empty choices back to the
 * app-wide values and pops the page, while cancel runs the app's detail reset and navigates back.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Acr.UserDialogs;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using PelteRix.BAO.Contracts;
using PelteRix.DAO.Contracts;
using PelteRix.Models.Session;
using PelteRix.Repository.Contracts;
using PelteRix.ViewModels.Base;
using Xamarin.Forms;

namespace PelteRix.ViewModels
{
    public class CountDetailFilterViewModel : PhysicalInventoryBaseViewModel
    {
        #region Declarations

        Command filterTypeCommand;
        public Command FilterTypeCommand
        {
            get => filterTypeCommand;
            set
            {
                if (Equals(filterTypeCommand, value))
                {
                    return;
                }

                filterTypeCommand = value;
                RaisePropertyChanged(() => FilterTypeCommand);
            }
        }

        Command itemTapped;
        public Command ItemTapped
        {
            get => itemTapped;
            set
            {
                if (Equals(itemTapped, value))
                {
                    return;
                }

                itemTapped = value;
                RaisePropertyChanged(() => ItemTapped);
            }
        }

        /// <summary>
        /// The three filter-type rows built in the constructor; their Type strings are the keys
        /// that ApplyCommandAsync and FilterTypeCommandAsync match on, so all three places must use
        /// identical text.
        /// </summary>
        ObservableCollection<Filter> item;
        public ObservableCollection<Filter> Item
        {
            get => item;
            set
            {
                if (Equals(Item, value))
                {
                    return;
                }

                item = value;
                RaisePropertyChanged(() => Item);
            }
        }

        ObservableCollection<ItemsList> itemslist;
        /// <summary>
        /// Candidates currently on screen, always a fresh collection built from itemsListTotalData,
        /// either whole or narrowed by the search text.
        /// </summary>
        public ObservableCollection<ItemsList> itemsList
        {
            get => itemslist;
            set
            {
                if (Equals(itemsList, value))
                {
                    return;
                }

                itemslist = value;
                RaisePropertyChanged(() => itemsList);
            }
        }

        List<ItemsList> itemsListDetailTotalData;
        /// <summary>
        /// Full candidate list for the last tapped filter type, replaced on each type tap; search
        /// filtering always starts from this list, so narrowing never compounds.
        /// </summary>
        public List<ItemsList> itemsListTotalData
        {
            get => itemsListDetailTotalData;
            set
            {
                if (Equals(itemsListTotalData, value))
                {
                    return;
                }

                itemsListDetailTotalData = value;
                RaisePropertyChanged(() => itemsListTotalData);
            }
        }

        /// <summary>
        /// True while the candidate level is showing; ItemTapped and NavigateBackAsync set it false
        /// to return to the type level.
        /// </summary>
        bool isFirstLayerSelected;
        public bool IsFirstLayerSelected
        {
            get => isFirstLayerSelected;
            set
            {
                if (isFirstLayerSelected == value)
                {
                    return;
                }

                isFirstLayerSelected = value;
                RaisePropertyChanged(() => IsFirstLayerSelected);
            }
        }

        public IMvxAsyncCommand<TextChangedEventArgs> FilterItems => new MvxAsyncCommand<TextChangedEventArgs>(FilterItems_Handler);

        private readonly ISQLliteRepository _localDatabase;
        /// <summary>
        /// Stays null until the load in ViewAppearing finishes; building object or tag candidates
        /// before then throws inside FilterTypeCommandAsync, where the catch only ends the busy
        /// state.
        /// </summary>
        List<SessionInfo> SessionLocalData;

        IMvxCommand cancelCommand;
        public IMvxCommand CancelCommand
        {
            get => cancelCommand;
            set
            {
                if (Equals(cancelCommand, value))
                {
                    return;
                }

                cancelCommand = value;
                RaisePropertyChanged(() => CancelCommand);
            }
        }

        IMvxCommand applyCommand;
        public IMvxCommand ApplyCommand
        {
            get => applyCommand;
            set
            {
                if (Equals(applyCommand, value))
                {
                    return;
                }

                applyCommand = value;
                RaisePropertyChanged(() => ApplyCommand);
            }
        }
        #endregion


        #region Constructor
        public CountDetailFilterViewModel(IMvxNavigationService navigationService
                                          , ISQLliteRepository localDatabase
                                          , IProvisioningBAO provisioningBAO
                                          , ISessionDAO sessionDAO
                                          , IEmployeeBAO employeeBAO
                                          , ILoginBAO loginBAO
                                          , IScanTagsRFIdBAO scanTagsRFIDBAO) : base(navigationService, provisioningBAO, employeeBAO, sessionDAO, loginBAO, localDatabase, scanTagsRFIDBAO)
        {
            _localDatabase = localDatabase;
            FilterTypeCommand = new Command(FilterTypeCommandAsync);
            ItemTapped = new Command(ItemTappedAsync);
            CancelCommand = new MvxCommand(CancelCommandAsync);
            ApplyCommand = new MvxCommand(ApplyCommandAsync);
            Item = new ObservableCollection<Filter>();
            // Seeding each row with the stored app-wide value lets the screen reopen showing
            // earlier choices.
            Item.Add(new Filter { Type = "Object ID", FilterSelected = App.ObjectID });
            Item.Add(new Filter { Type = "Tag ID", FilterSelected = App.TagID });
            Item.Add(new Filter { Type = "Status", FilterSelected = App.Status });
            Title = "Count Detail Filter";
        }
        #endregion
        #region Async Methods

        /// <summary>
        /// Only non-empty selections overwrite the app-wide values, so a filter left empty keeps
        /// whatever value it had before, rather than clearing it.
        /// </summary>
        private async void ApplyCommandAsync()
        {
            foreach (var filter in Item)
            {
                if (filter.Type == "Object ID" && !string.IsNullOrEmpty(filter.FilterSelected))
                {
                    App.ObjectID = filter.FilterSelected;
                }
                if (filter.Type == "Tag ID" && !string.IsNullOrEmpty(filter.FilterSelected))
                {
                    App.TagID = filter.FilterSelected;
                }
                if (filter.Type == "Status" && !string.IsNullOrEmpty(filter.FilterSelected))
                {
                    App.Status = filter.FilterSelected;
                }

            }
            await Application.Current.MainPage.Navigation.PopAsync();
        }

        private void CancelCommandAsync()
        {
            // Cancel resets the app-wide details before leaving, unlike the back button, which
            // only leaves or steps back a level.
            App.cleanDetails();
            NavigateBackCommand.Execute();
        }

        /// <summary>
        /// Blank or whitespace text restores the full list; otherwise the match is a
        /// case-insensitive substring test done by upper-casing both sides. For example, typing
        /// "ab" keeps "XAB1". It relies on a filter type having been tapped first, because
        /// itemsListTotalData is only built there.
        /// </summary>
        async Task FilterItems_Handler(TextChangedEventArgs arg)
        {
            if (String.IsNullOrWhiteSpace(arg.NewTextValue))
            {
                itemsList = new ObservableCollection<ItemsList>(itemsListTotalData);
                return;
            }
            itemsList = new ObservableCollection<ItemsList>(itemsListTotalData.Where(x => x.ItemText.ToUpper().Contains(arg.NewTextValue.ToUpper())));
        }

        public override async void ViewAppearing()
        {
            base.ViewAppearing();

            // Loads the session rows that the object ID and tag ID candidate lists are built from.
            SessionLocalData = await _localDatabase.GetSessionInfoAsync();
        }

        /// <summary>
        /// The layer is hidden first, so a tap on anything that is not an ItemsList just returns to
        /// the type level. Otherwise the text goes to the row marked IsSelected, which
        /// FilterTypeCommandAsync set when the candidates were built.
        /// </summary>
        private void ItemTappedAsync(object obj)
        {
            IsFirstLayerSelected = false;
            var txt = obj as ItemsList;
            if (txt != null)
            {
                foreach (var item in Item)
                {
                    if (item.IsSelected)
                    {
                        item.FilterSelected = txt.ItemText;
                    }
                }
            }

        }

        private async void FilterTypeCommandAsync(object obj)
        {
            try
            {
                // Taps arriving while a previous candidate build is still running are dropped.
                if (IsBusy)
                    return;

                using (var dialogs = UserDialogs.Instance.Loading())
                {
                    BeginBusy();
                    // Clearing every mark first leaves only the tapped type selected, which is the
                    // row ItemTapped later writes into.
                    Item?.ToList().ForEach(x => { x.IsSelected = false; });
                    var txt = obj as Filter;
                    if (txt != null)
                    {
                        IsFirstLayerSelected = true;
                        Item?.ToList().ForEach(filterItem =>
                        {
                            if (filterItem.Type == txt.Type)
                            {
                                filterItem.IsSelected = true;
                            }
                        });
                        switch (txt.Type)
                        {
                            case "Object ID":

                                itemsListTotalData = new List<ItemsList>();
                                foreach (var item in SessionLocalData)
                                {
                                    // Skips a session row when an existing candidate already
                                    // equals its PartID or its Item.
                                    if (!itemsListTotalData.Where(x=> x.ItemText == item.PartID || x.ItemText == item.Item).Any())
                                    {
                                        // With the part-ID setting on, the candidate is the row's
                                        // PartID, falling back to the asset-or-item value when
                                        // PartID is empty. With it off, the asset-or-item value is
                                        // always used, and empty results are dropped in both
                                        // branches. For example, if PartID is "", Type is "ASSET"
                                        // and AssetId is "A7", the candidate is "A7".
                                        if (App.APP_SETTING_USE_PARTID)
                                        {
                                            var partId = string.IsNullOrEmpty(item.PartID) ? CheckIfItemTypeAsset(item) : item.PartID; 

                                            if (!string.IsNullOrEmpty(partId))
                                            {
                                                itemsListTotalData.Add(new ItemsList { ItemText = partId });
                                            }
                                           
                                        }
                                        else if (!string.IsNullOrEmpty(CheckIfItemTypeAsset(item)))
                                        {
                                            itemsListTotalData.Add(new ItemsList { ItemText = CheckIfItemTypeAsset(item) });
                                        }
                                    }
                                }

                                await Task.Delay(500);
                                break;

                            case "Tag ID":
                                itemsListTotalData = new List<ItemsList>();
                                // Each distinct tag ID becomes one candidate, in the order first
                                // seen; rows are not filtered for empty IDs here.
                                foreach (var item in SessionLocalData.Select(id => id.TagID).Distinct().ToList())
                                {
                                    itemsListTotalData.Add(new ItemsList { ItemText = item });
                                }
                                await Task.Delay(500);
                                break;

                            // Status candidates are a fixed list and do not read the session data,
                            // so this branch works before ViewAppearing's load completes.
                            case "Status":
                                itemsListTotalData = new List<ItemsList>();
                                itemsListTotalData.Add(new ItemsList { ItemText = "Found" });
                                itemsListTotalData.Add(new ItemsList { ItemText = "Not Found" });
                                itemsListTotalData.Add(new ItemsList { ItemText = "Unexpected" });
                                itemsListTotalData.Add(new ItemsList { ItemText = "Unmapped" });
                                break;
                        }
                        // The search box starts from the complete candidate list for the chosen
                        // type.
                        itemsList = new ObservableCollection<ItemsList>(itemsListTotalData);

                    }
                    // Busy is cleared inside the using block, before the loading dialog is
                    // disposed.
                    EndBusy();
                }
            }
            catch (Exception)
            {
                // On failure the loading dialog is still disposed by the using block, and busy is
                // released here so later taps are not blocked.
                EndBusy();
            }
        }

        /// <summary>
        /// Rows whose Type is exactly "ASSET" (case-sensitive) yield AssetId, and all others yield
        /// Item. A null Type throws here, which the caller's catch absorbs.
        /// </summary>
        private string CheckIfItemTypeAsset(SessionInfo item)
        {
            if (item.Type.Equals("ASSET"))
                return item.AssetId;
            else
                return item.Item;
        }

        /// <summary>
        /// Back from the candidate level returns to the type list instead of leaving the page; a
        /// second back press then leaves.
        /// </summary>
        public override void NavigateBackAsync()
        {
            if (IsFirstLayerSelected)
            {
                IsFirstLayerSelected = !IsFirstLayerSelected;
                return;
            }

            base.NavigateBackAsync();
        }
        #endregion
    }
}
