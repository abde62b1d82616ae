/*
 * Xamarin.Forms page with build-time compiled XAML, typed by MvvmCross to ProvisioningViewModel.
 */
namespace PelteRix.Views
{
    using Xamarin.Forms.Xaml;
    using MvvmCross.Forms.Views;
    using PelteRix.ViewModels;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ProvisioningPage : MvxContentPage<ProvisioningViewModel>
    {
        public ProvisioningPage()
        {
            // Builds the XAML-declared controls, which are unusable until this runs.
            InitializeComponent();
        }
    }
}
