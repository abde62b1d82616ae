/*
 * Lets the user pick one value for a given Geiger search field, fetching the values from
 * IGeigerBAO page by page with a continuation token. Prepare stores the field, and Initialize
 * loads the first page with empty search text. LoadMoreValues appends further pages until a short
 * page marks the end. Typing restarts the search from the first page after a one-second debounce.
 * GetSearchValuesFromServer is the one place that builds requests and updates the shared paging
 * state, continuationToken and reachedLastSearchResult. Choosing a value closes the view model
 * with it unless its Count exceeds the configured tag limit; going back or a failed first load
 * closes with null.
 */
using Acr.UserDialogs;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PelteRix.BAO.Contracts;
using PelteRix.Models.Geiger;
using Xamarin.Forms;

namespace PelteRix.ViewModels
{
    public class GeigerSearchFilterValuesViewModel : MvxViewModel<GeigerSearchField, GeigerSearchValueResult>
    {
        private readonly IMvxNavigationService _navigationService;
        private readonly IGeigerBAO _geigerBAO;
        
        /// <summary>
        /// Page size sent with every request. A page with fewer results than this is treated as the
        /// last one.
        /// </summary>
        private const int SEARCH_LIMIT = 100;
        /// <summary>
        /// Token from the last non-empty page, sent with the next request so results continue after
        /// it. It is reset to empty whenever a search starts over.
        /// </summary>
        private string continuationToken;
        /// <summary>
        /// Set once a page comes back short. LoadMoreValuesAsync does nothing while it is true, and
        /// only ExecuteSearchRequestAsync clears it.
        /// </summary>
        private bool reachedLastSearchResult;

        /// <summary>
        /// Source of the pending debounce delay; each text change replaces and cancels it.
        /// </summary>
        private CancellationTokenSource _throttleCts = new CancellationTokenSource();

        private ObservableCollection<GeigerSearchValueResult> _collectionViewItems = new ObservableCollection<GeigerSearchValueResult>();
        public ObservableCollection<GeigerSearchValueResult> CollectionViewItems
        {
            get { return _collectionViewItems; }
            set
            {
                if (Equals(CollectionViewItems, value))
                    return;

                _collectionViewItems = value;
                RaisePropertyChanged(() => CollectionViewItems);
            }
        }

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

        private bool _isBusy;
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

        private GeigerSearchField _geigerSearchField;
        public GeigerSearchField GeigerSearchField
        {
            get { return _geigerSearchField; }
            set
            {
                if (Equals(_geigerSearchField, value))
                    return;

                SetProperty(ref _geigerSearchField, value);
            }
        }
 
        private GeigerSearchValueResult selectedGeigerSearchValueResult;      
        public GeigerSearchValueResult SelectedGeigerSearchValueResult
        {
            get { return selectedGeigerSearchValueResult; }
            set
            {
                if (Equals(selectedGeigerSearchValueResult, value))
                    return;

                selectedGeigerSearchValueResult = value;
                RaisePropertyChanged(() => SelectedGeigerSearchValueResult);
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

        public IMvxAsyncCommand LoadMoreValues
        {
            get
            {
                return new MvxAsyncCommand(LoadMoreValuesAsync);
            }
        }

        public IMvxCommand<GeigerSearchValueResult> GeigerSearchValueResultSelectedCommand
        {
            get
            {
                return new MvxCommand<GeigerSearchValueResult>(GeigerSearchValueResultSelected);
            }
        }

        public GeigerSearchFilterValuesViewModel(IMvxNavigationService navigationService,  IGeigerBAO geigerBAO)
        {
            _navigationService = navigationService;
            _geigerBAO = geigerBAO;
        }

        public override void Prepare(GeigerSearchField geigerSearchField)
        {
            // The field has to be set before Initialize, because every request built in
            // GetSearchValuesFromServer carries it.
            GeigerSearchField = geigerSearchField;
        }

        public override async Task Initialize()
        {
            IsBusy = true;

            try
            {
                // Paging starts from the beginning with no search text.
                continuationToken = string.Empty;
                SearchedItem = string.Empty;

                GeigerSearchValueResponse response = await GetSearchValuesFromServer();

                CollectionViewItems = new ObservableCollection<GeigerSearchValueResult>(response.GeigerSearchValue.SearchValues);
            }
            catch (Exception ex)
            {
                await HandleSearchValueRequestErrorDialogAsync(ex.Message);
                // A failed first load closes the view model with a null result instead of leaving
                // an empty list open.
                await _navigationService.Close(this, (GeigerSearchValueResult)null);  
            }

            IsBusy = false;
        }

        public async void NavigateBackAsync()
        {
            await _navigationService.Close(this, (GeigerSearchValueResult)null);            
        }

        private async void GeigerSearchValueResultSelected(GeigerSearchValueResult selectedSearchValue)
        {
            // Values whose Count is above App.APP_GEIGER_TAG_LIMIT are refused: the alert is shown
            // and the view stays open so another value can be picked. Example: with a limit of
            // 500, a value with Count 750 shows the alert, while one with Count 500 closes with
            // that value.
            if (selectedSearchValue.Count > App.APP_GEIGER_TAG_LIMIT)
            {
                string alertMessage = $"The Geiger module is configured with a Search List limit of {App.APP_GEIGER_TAG_LIMIT} item(s) or less. " +
                    $"Please select a different search value or increase the allowable limit in your Mobile Device Settings. Keep in mind that larger result sets may impact performance or usability.";
                var confirmConfig = new ConfirmConfig()
                {
                    Title = "Geiger Tag Limit Exceeded",
                    Message = alertMessage,
                    OkText = "Ok",
                    CancelText = string.Empty,
                };
                await UserDialogs.Instance.ConfirmAsync(confirmConfig);
            }
            else
            {
                await _navigationService.Close(this, selectedSearchValue);
            }
        }

        async Task LoadMoreValuesAsync()
        {
            // Once a short page has been seen there is nothing more to request, so further
            // load-more calls return at once.
            if (reachedLastSearchResult)
            {
                return;
            }

            try
            {
                GeigerSearchValueResponse response = await GetSearchValuesFromServer();

                foreach (GeigerSearchValueResult searchValue in response.GeigerSearchValue.SearchValues)
                {
                    // Results are appended to the existing collection, so rows already loaded keep
                    // their place.
                    CollectionViewItems.Add(searchValue);
                }
            }
            catch (Exception ex)
            {
                // A failure here only shows the alert. Loaded items stay, and the paging state
                // keeps its values from before the failed call.
                await HandleSearchValueRequestErrorDialogAsync(ex.Message);
            }

        }

        private async Task FilterItems(TextChangedEventArgs args)
        {
            try
            {
                // Each text change cancels the previous pending delay, so a search runs only after
                // 1000 ms without further typing. A cancelled delay skips the continuation, and
                // the resulting cancellation is absorbed by the empty catch.
                var cts = new CancellationTokenSource();
                Interlocked.Exchange(ref _throttleCts, cts).Cancel();

                await Task.Delay(TimeSpan.FromMilliseconds(1000), _throttleCts.Token)
                    .ContinueWith(async delegate
                    {
                        await ExecuteSearchRequestAsync();
                        
                    }, CancellationToken.None, TaskContinuationOptions.OnlyOnRanToCompletion, TaskScheduler.FromCurrentSynchronizationContext());
            }
            catch
            {
            }
        }

        private async Task ExecuteSearchRequestAsync()
        {
            IsBusy = true;

            try
            {
                // New search text makes the old paging position meaningless. The token and the end
                // flag are reset before fetching the first page, and the list is replaced rather
                // than appended to.
                continuationToken = string.Empty;
                reachedLastSearchResult = false;

                GeigerSearchValueResponse response = await GetSearchValuesFromServer();

                CollectionViewItems = new ObservableCollection<GeigerSearchValueResult>(response.GeigerSearchValue.SearchValues);
            }
            catch (Exception ex)
            {
                await HandleSearchValueRequestErrorDialogAsync(ex.Message);
            }

            IsBusy = false;
        }

        private async Task<GeigerSearchValueResponse> GetSearchValuesFromServer()
        {
            // A null token or null search text is sent as an empty string.
            GeigerSearchValueRequest request = new GeigerSearchValueRequest()
            {
                GeigerSearchField = GeigerSearchField,
                SearchLimit = SEARCH_LIMIT,
                ContinuationToken = continuationToken ?? string.Empty,
                SearchParameter = SearchedItem ?? string.Empty
            };
            GeigerSearchValueResponse response = await _geigerBAO.GetSearchFilterValues(request);

            // Example: with SEARCH_LIMIT at 100, a page of 100 leaves more pages possible, while a
            // page of 37 sets the flag and stops LoadMoreValuesAsync.
            if (response.GeigerSearchValue.SearchValues.Count < SEARCH_LIMIT)
            {
                //No need to be executing requests if the current request did not fill the allowable 
                //search limit, meaning it was the last possible search result
                reachedLastSearchResult = true;
            }

            // An empty page keeps the previous token instead of taking the one the response
            // carries.
            if(response.GeigerSearchValue.SearchValues.Count > 0)
            {
                continuationToken = response.ContinuationToken;
            }

            return response;
        }

        /// <summary>
        /// Shared by the initial load, paging and searching to report a failure in a one-button
        /// dialog. It does not navigate.
        /// </summary>
        private async Task HandleSearchValueRequestErrorDialogAsync(string exceptionMessage)
        {
            string alertMessage = $"An error occurred loading Geiger Search Values from PelteRix: { exceptionMessage }";
            var confirmConfig = new ConfirmConfig()
            {
                Title = "Alert!",
                Message = alertMessage,
                OkText = "Ok",
                CancelText = string.Empty,
            };
            await UserDialogs.Instance.ConfirmAsync(confirmConfig);
        }

    }
}
