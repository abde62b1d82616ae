/*
 * Loads the list of Geiger search fields once from IGeigerBAO. The full set is kept in
 * AvailableItems, and a filtered copy is shown in Items as the user types. Text changes go through
 * FilterItems, which debounces them for 50 ms and then runs BindItemType. BindItemType rebuilds
 * Items from AvailableItems by a case-insensitive substring match on Name. Tapping an item closes
 * the view model and returns that field to the caller, while going back returns null. If loading
 * fails, an alert is shown and navigation moves to GeigerBuildSearchListViewModel.
 */
using Acr.UserDialogs;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PelteRix.BAO.Contracts;
using PelteRix.DS;
using PelteRix.Models.Geiger;
using Xamarin.Forms;

namespace PelteRix.ViewModels
{
    public class GeigerSearchFilterFieldsViewModel : MvxViewModel<GeigerSearchField, GeigerSearchField>
    {
        private readonly IMvxNavigationService _navigationService;
        private readonly IMvxMessenger _mvxMessenger;
        private readonly IGeigerBAO _geigerBAO;

        /// <summary>
        /// Holds the source for the pending debounce delay. Each text change swaps in a new source
        /// and cancels the old one, so only the last change within the delay window reaches
        /// BindItemType.
        /// </summary>
        private CancellationTokenSource _throttleCts = new CancellationTokenSource();
        private bool _isBusy;
        private string _searchedItem = string.Empty;
        public string SearchedItem
        {
            get { return _searchedItem; }
            set
            {
                if (string.Equals(_searchedItem, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetProperty(ref _searchedItem, value);
            }
        }

        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                if (_isBusy == value)
                {
                    return;
                }

                SetProperty(ref _isBusy, value);
            }
        }

        private ObservableCollection<GeigerSearchField> _items = new ObservableCollection<GeigerSearchField>();
        public ObservableCollection<GeigerSearchField> Items
        {
            get { return _items; }
            set
            {
                if (Equals(Items, value))
                    return;

                _items = value;

                this.RaisePropertyChanged(() => Items);
            }
        }

        /// <summary>
        /// The full, unfiltered list loaded in Initialize. Filtering never changes it and only
        /// replaces Items, so clearing the search text brings every field back.
        /// </summary>
        private List<GeigerSearchField> _availableItems = new List<GeigerSearchField>();
        public List<GeigerSearchField> AvailableItems
        {
            get { return _availableItems; }
            set
            {
                if (Equals(AvailableItems, value))
                    return;

                _availableItems = value;

                this.RaisePropertyChanged(() => AvailableItems);
            }
        }

        public IMvxAsyncCommand<TextChangedEventArgs> FilterItemsCommand
        {
            get
            {
                return new MvxAsyncCommand<TextChangedEventArgs>(FilterItems);
            }
        }

        public IMvxCommand NavigateBackCommand
        {
            get
            {
                return new MvxCommand(NavigateBackAsync);
            }
        }

        public IMvxCommand<GeigerSearchField> ItemTappedCommand
        {
            get
            {
                return new MvxCommand<GeigerSearchField>(ItemTappedAsync);
            }
        }

        public GeigerSearchFilterFieldsViewModel(IMvxNavigationService navigationService, IMvxMessenger mvxMessenger, IGeigerBAO geigerBAO)
        {
            _navigationService = navigationService;
            _mvxMessenger = mvxMessenger;
            _geigerBAO = geigerBAO;
        }

        public override void Prepare(GeigerSearchField geigerSearchField)
        {
            base.Prepare();
        }

        public override async Task Initialize()
        {
            // IsBusy is cleared after the try/catch, whether the load succeeded or the alert path
            // ran to completion.
            IsBusy = true;

            try
            {
                IList<GeigerSearchField> geigerSearchFields = await _geigerBAO.GetSearchFilterFields();

                AvailableItems.Clear();
                foreach (GeigerSearchField geigerSearchField in geigerSearchFields)
                {
                    AvailableItems.Add(geigerSearchField);
                }

                // Items gets its own copy, so later filtering can replace it without touching
                // AvailableItems.
                Items = new ObservableCollection<GeigerSearchField>(AvailableItems);
            }
            catch (Exception ex)
            {
                string alertMessage = $"An error occurred loading Geiger Search Fields from PelteRix: {ex.Message}";
                var confirmConfig = new ConfirmConfig()
                {
                    Title = "Alert!",
                    Message = alertMessage,
                    OkText = "Ok",
                    CancelText = string.Empty,
                };
                await UserDialogs.Instance.ConfirmAsync(confirmConfig);
                // After the alert is dismissed, the user is sent to GeigerBuildSearchListViewModel
                // instead of staying on an empty list.
                await _navigationService.Navigate<GeigerBuildSearchListViewModel>();
            }

            IsBusy = false;
        }

        public async void NavigateBackAsync()
        {
            await _navigationService.Close(this, null);
        }

        private async void ItemTappedAsync(GeigerSearchField geigerSearchField)
        {
            // Closing with the tapped field hands it back as this view model's GeigerSearchField
            // result.
            await _navigationService.Close(this, geigerSearchField);
        }


        async Task FilterItems(TextChangedEventArgs args)
        {
            try
            {
                // The exchange installs the new source and cancels whichever delay the previous
                // change started. A cancelled delay skips the continuation because of
                // OnlyOnRanToCompletion, and the resulting cancellation exception is absorbed by
                // the empty catch. Example: changes at 0 ms and 30 ms cancel the first delay, so
                // only the second runs BindItemType, at about 80 ms.
                var cts = new CancellationTokenSource();
                Interlocked.Exchange(ref _throttleCts, cts).Cancel();

                // The continuation is scheduled on the synchronization context captured when
                // FilterItems runs, so BindItemType updates bound properties on that context.
                await Task.Delay(TimeSpan.FromMilliseconds(50), _throttleCts.Token)
                    .ContinueWith(async delegate
                    {
                        await BindItemType();
                    }, CancellationToken.None, TaskContinuationOptions.OnlyOnRanToCompletion, TaskScheduler.FromCurrentSynchronizationContext());
            }
            catch
            {
            }
        }

        private async Task BindItemType()
        {
            IsBusy = true;

            try
            {
                // Both sides are upper-cased, so the match ignores case, and an empty SearchedItem
                // matches every field. Example: the text "ser" becomes "SER" and matches a field
                // named "Serial". A null Name throws here and is reported by the catch below.
                List<GeigerSearchField> filteredItems = AvailableItems.Where(i => i.Name.ToUpper().Contains(SearchedItem.ToUpper())).ToList();

                Items = new ObservableCollection<GeigerSearchField>(filteredItems);

                await RaisePropertyChanged(() => Items);
            }
            catch (Exception ex)
            {
                // The toast is posted through Device.BeginInvokeOnMainThread so it runs on the UI
                // thread.
                Device.BeginInvokeOnMainThread(() =>
                {
                    DependencyService.Get<IToast>().ErrorShowLong($"Failed to get items: {ex.Message}");

                    IsBusy = false;
                });
            }

            IsBusy = false;
        }

    }
}
