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
    }
}
