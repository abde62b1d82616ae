/*
 * Xamarin.Forms page tied by MvvmCross to SearchEmployeeViewModel that builds its XAML layout when
 * constructed.
 */
using MvvmCross.Forms.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace PelteRix.Views
{
    public partial class SearchEmployee : MvxContentPage<ViewModels.SearchEmployeeViewModel>
    {
        public SearchEmployee()
        {
            // Named XAML controls stay null until this call creates them.
            InitializeComponent();
        }
    }
}
