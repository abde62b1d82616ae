/*
 * Declares a compiled-XAML MvvmCross page for ScanTagsMenuViewModel, shown through the
 * master-detail presenter without a navigation-page wrapper.
 */
using PelteRix.ViewModels.Auth;
using MvvmCross.Forms.Presenters.Attributes;
using MvvmCross.Forms.Views;
using Xamarin.Forms.Xaml;

namespace PelteRix.Views.Auth
{
    [MvxMasterDetailPagePresentation(MasterDetailPosition.Detail, Title = "HamburgerMenu Demo", Position = MasterDetailPosition.Master, WrapInNavigationPage = false)]
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ScanTagsMenuPage : MvxContentPage<ScanTagsMenuViewModel>
    {
        public ScanTagsMenuPage()
        {
            // Builds the controls declared in the paired XAML file, so it must run before any of
            // them are used.
            InitializeComponent();
        }
    }
}
