/*
 * Lets the user pick an employee from a searchable list. Employees come from the local database,
 * which is synced from the server once when it is empty. They are then filtered by
 * SearchedEmployee and sorted by first name. Typing is debounced by swapping in a new cancellation
 * source on each change, so only the last change in a 500 ms window reloads the list. Tapping an
 * employee publishes an EmployeeMessage with the choice and closes the page.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using PelteRix.BAO;
using PelteRix.BAO.Contracts;
using PelteRix.DS;
using PelteRix.Models.Employees;
using PelteRix.Models.Employees.Employee;
using PelteRix.MvxMessages;
using Xamarin.Forms;


namespace PelteRix.ViewModels
{
    public class SearchEmployeeViewModel : MvxViewModel
    {
        #region Member Variables

        private readonly IMvxNavigationService _mvxNavigationService;
        private readonly IMvxMessenger _mvxMessenger;
        private readonly IEmployeeBAO _employeeBAO;
        private ObservableCollection<Employee> _employees;
        private bool _isBusy = false;
        /// <summary>
        /// Starts with a live source so the first keystroke has one to cancel; each keystroke then
        /// replaces it.
        /// </summary>
        private CancellationTokenSource _throttleCts = new CancellationTokenSource();
        private string _searchedEmployee = string.Empty;

        #endregion

        #region Properties


        public ObservableCollection<Employee> Employees
        {
            get { return _employees; }
            set
            {
                if (Equals(Employees, value))
                {
                    return;
                }
                _employees = value;
                RaisePropertyChanged(() => Employees);
            }
        }

        public bool IsBusy
        {
            get => _isBusy;
            set
            {
                if (_isBusy == value)
                {
                    return;
                }
                _isBusy = value;
                RaisePropertyChanged(nameof(IsBusy));
            }
        }

        public string SearchedEmployee
        {
            get => _searchedEmployee;
            set
            {
                if (string.Equals(_searchedEmployee, value, StringComparison.Ordinal))
                {
                    return;
                }
                _searchedEmployee = value;
                RaisePropertyChanged(nameof(SearchedEmployee));
            }
        }

        private async Task BindEmployees()
        {
            IsBusy = true;
            try
            {
                List<Employee> employees = await _employeeBAO.GetEmployeeFromLocalDB();
                // An empty local table triggers one sync. The table is read again only if the sync
                // reports success; otherwise the empty list is shown.
                if (employees.Count == 0)
                {
                    bool hasSycned = await _employeeBAO.SyncEmployeeToLocalDB();
                    if (hasSycned)
                    {
                        employees = await _employeeBAO.GetEmployeeFromLocalDB();
                    }
                }

                // Matches against "first last" in lower case, so a search can span the space.
                // Names "Ab" and "Cd" give "ab cd", which the search " B C " matches once it is
                // trimmed and lowered to "b c". An empty search matches every employee.
                Employees = new ObservableCollection<Employee>(employees.Where(emp => (string.Format("{0} {1}", emp.FirstName.ToLower(), emp.LastName.ToLower()).Contains(_searchedEmployee.ToLower().Trim()))).OrderBy(x => x.FirstName).ToList());

                // Raises Employees again after the setter, which has already raised it if the
                // collection changed.
                await RaisePropertyChanged(() => Employees);
            }
            catch (Exception ex)
            {
                DependencyService.Get<IToast>().ErrorShowLong("An error occurred syncing employees: " + ex.Message);
            }

            // Reached after both success and a caught error, so the busy state is cleared in both
            // cases.
            IsBusy = false;
        }

        public IMvxAsyncCommand<TextChangedEventArgs> FilterEmployee => new MvxAsyncCommand<TextChangedEventArgs>(FilterEmployee_Handler);
        private async Task FilterEmployee_Handler(TextChangedEventArgs args)
        {
            try
            {
                // Swaps in a fresh source and cancels the old one, so a delay still pending from
                // an earlier keystroke ends as cancelled.
                Interlocked.Exchange(ref _throttleCts, new CancellationTokenSource()).Cancel();
                // The reload runs only if the 500 ms delay finishes without being cancelled, and
                // it runs on the current synchronization context. The search text comes from
                // SearchedEmployee, not from the event arguments.
                await Task.Delay(TimeSpan.FromMilliseconds(500), _throttleCts.Token)
                    .ContinueWith(async task => { await BindEmployees(); },
                            System.Threading.CancellationToken.None,
                            TaskContinuationOptions.OnlyOnRanToCompletion,
                            TaskScheduler.FromCurrentSynchronizationContext());
            }
            catch { }
        }

        public IMvxAsyncCommand<Employee> EmployeeTapped => new MvxAsyncCommand<Employee>(EmployeeTapped_Handler);
        private async Task EmployeeTapped_Handler(Employee selectedEmployee)
        {
            var employeeMessage = new EmployeeMessage(this, selectedEmployee);
            // The selected employee reaches other code only through this messenger message;
            // closing the page passes no result back.
            _mvxMessenger.Publish(employeeMessage);
            await _mvxNavigationService.Close(this);
        }

        public IMvxAsyncCommand ClosePage => new MvxAsyncCommand(ClosePage_Handler);
        private async Task ClosePage_Handler()
        {
            await _mvxNavigationService.Close(this);
        }

        #endregion

        #region Constructor

        public SearchEmployeeViewModel(IEmployeeBAO employeeBAO, IMvxNavigationService mvxNavigationService, IMvxMessenger mvxMessenger)
        {
            _mvxNavigationService = mvxNavigationService;
            _mvxMessenger = mvxMessenger;
            _employeeBAO = employeeBAO;

            // Starts the first load at construction without awaiting it. The search text is still
            // empty then, so every employee is listed.
            BindEmployees();
        }
        #endregion
    }
}
