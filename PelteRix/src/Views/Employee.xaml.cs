/*
 * XAML-backed page typed to EmployeeViewModel through the MvvmCross content page base.
 */
using MvvmCross.Forms.Views;
using PelteRix.ViewModels;

namespace PelteRix.Views
{
    public partial class EmployeePage : MvxContentPage<EmployeeViewModel>
    {
        public EmployeePage()
        {
            // Builds the controls declared in the page's XAML.
            InitializeComponent();
        }
    }
}
