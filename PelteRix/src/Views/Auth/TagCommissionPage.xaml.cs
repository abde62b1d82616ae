/*
 * Intercepts the hardware back button on this page and publishes it as a messenger message rather
 * than navigating back.
 */
using MvvmCross;
using MvvmCross.Forms.Views;
using MvvmCross.Plugin.Messenger;
using PelteRix.MvxMessages;
using PelteRix.ViewModels.Auth;
using Xamarin.Forms.Xaml;

namespace PelteRix.Views.Auth
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TagCommissionPage : MvxContentPage<TagCommissionViewModel>
    {
        private readonly IMvxMessenger _mvxMessenger;

        public TagCommissionPage()
        {
            InitializeComponent();

            _mvxMessenger = Mvx.IoCProvider.Resolve<IMvxMessenger>();
        }


        protected override bool OnBackButtonPressed()
        {
            _mvxMessenger.Publish(new CommissionNativeBackPress(this, true));
            // Returning true marks the press as handled, so Xamarin.Forms skips its default back
            // navigation.
            return true;
        }
    }
}
