using MvvmCross.Forms.Views;
using PelteRix.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelteRix.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GeigerSearchLocate : MvxContentPage<GeigerSearchLocateViewModel>
    {
        /// <summary>
        /// The generic argument ties this page to its view model for MvvmCross binding.
        /// </summary>
        public GeigerSearchLocate()
        {
            // Loads the compiled XAML; named controls are null until this runs.
            InitializeComponent();
        }

        /// <summary>
        /// The hardware back goes through the view model's back, as the page's back button does.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            ViewModel.NavigateBackCommand.Execute(null);
            return true;
        }
    }
}
