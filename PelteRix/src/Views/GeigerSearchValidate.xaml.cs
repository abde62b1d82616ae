using MvvmCross.Forms.Views;
using PelteRix.ViewModels;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelteRix.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GeigerSearchValidate : MvxContentPage<GeigerSearchValidateViewModel>
    {
		/// <summary>
		/// Parameterless constructor so MvvmCross can create the page and attach
		/// GeigerSearchValidateViewModel as its context.
		/// </summary>
		public GeigerSearchValidate ()
		{
			// Loads the XAML that builds MyListView; the list is only available after this call.
			InitializeComponent ();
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
