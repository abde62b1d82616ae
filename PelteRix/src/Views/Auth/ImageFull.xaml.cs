/*
 * XAML-compiled MvvmCross page bound to ImageFullViewModel that sets a static App flag each time
 * the page disappears.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelteRix.Views.Auth
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ImageFull : MvvmCross.Forms.Views.MvxContentPage<PelteRix.ViewModels.Auth.ImageFullViewModel>
    {
        public ImageFull()
        {
            InitializeComponent();
        }

        protected override void OnDisappearing()
        {
            // The flag is set before the base disappearing logic runs, and this page never clears
            // it.
            App.APP_OVERRIDE_TAG_DETAILS_FETCH = true;
            base.OnDisappearing();
        }
    }
}
