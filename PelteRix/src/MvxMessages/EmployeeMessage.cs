/*
 * Messenger message carrying the Employee given at construction; SelectedEmployee is read-only
 * afterwards, and a null is stored as given.
 */
using MvvmCross.Plugin.Messenger;
using PelteRix.Models.Employees.Employee;

namespace PelteRix.MvxMessages
{
    public class EmployeeMessage : MvxMessage
    {
        public Employee SelectedEmployee { get; private set; }

        public EmployeeMessage(object sender, Employee _selectedEmployee) : base(sender)
        {
            SelectedEmployee = _selectedEmployee;
        }  
    }
}
