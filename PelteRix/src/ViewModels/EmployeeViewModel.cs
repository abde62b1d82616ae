/*
 * Shows one employee record fetched from the employee business object. The record starts as a
 * placeholder with empty strings and a single empty element, so bindings have values before any
 * fetch. CmdFetchEmployee replaces it with the first employee returned and then publishes a
 * logged-in status of true through the messaging utility.
 */
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using System.Linq;
using System.Threading.Tasks;
using PelteRix.BAO.Contracts;
using PelteRix.Models.Employees.Employee;
using PelteRix.Models.Employees.Employee.Element;
using PelteRix.Utils.Contracts;

namespace PelteRix.ViewModels
{
    public class EmployeeViewModel : MvxViewModel
    {
        private readonly IMvxNavigationService _navigationService;
        private readonly IEmployeeBAO _employeeBAO;
        private readonly IMessagingUtils _messagingUtils;

        public EmployeeViewModel(IEmployeeBAO employeeBAO, IMessagingUtils messagingUtils, IMvxNavigationService navigationService)
        {
            _employeeBAO = employeeBAO;
            _messagingUtils = messagingUtils;
            _navigationService = navigationService;
        }
        
        public override Task Initialize()
        {
            return base.Initialize();
        }

        /// <summary>
        /// The placeholder has empty text fields and exactly one Element whose Name, Value and
        /// Description are empty.
        /// </summary>
        private Employee _employee = new Employee
        {
            FirstName = string.Empty,
            LastName = string.Empty,
            BadgeNumber = string.Empty,
            Company = string.Empty,
            Element = new System.Collections.Generic.List<Element>
             {
                new Models.Employees.Employee.Element.Element
                {
                    Name = string.Empty,
                    Value = string.Empty,
                    Description = string.Empty,
                }
             }
        };
        public Employee EmployeeRecord
        {
            get => _employee;
            set
            {
                // The update is skipped when the new record equals the current one, so no change
                // notification is raised.
                if (Employee.Equals(_employee, value))
                {
                    return;
                }
                SetProperty(ref _employee, value);
            }
        }
        public IMvxCommand CmdFetchEmployee
        {
            // The lambda discards the async void call, so the command returns before the fetch
            // completes.
            get => new MvxCommand(() => FetchEmployee());
        }
        /// <summary>
        /// FirstOrDefault gives null when the list is empty, which sets EmployeeRecord to null. The
        /// login status is published as true whenever GetEmployee completes, even in that case.
        /// Exceptions from the fetch are not observed by the command.
        /// </summary>
        async void FetchEmployee()
        {
            var e = await _employeeBAO.GetEmployee();
            EmployeeRecord = e.Employee.FirstOrDefault();
            _messagingUtils.PublishLoginStatus(this, true);
        }
    }
}
