/*
 * The compiled XAML page bound to GeigerSearchValidateViewModel; its constructor only builds the
 * markup.
 */
using PelteRix.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelteRix.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GeigerSearchValidate : MvvmCross.Forms.Views.MvxContentPage<GeigerSearchValidateViewModel>
    {
        public GeigerSearchValidate ()
		{
			InitializeComponent ();
        }
    }
}
