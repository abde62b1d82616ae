/*
 * Root page for ScanTagsRootViewModel, which MvvmCross presents as the root of a master-detail
 * layout with no back history and no navigation-page wrapper.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using MvvmCross.Forms.Presenters.Attributes;
using MvvmCross.Forms.Views;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using PelteRix.ViewModels.Auth;

namespace PelteRix.Views.Auth
{
    [MvxMasterDetailPagePresentationAttribute(
      MasterDetailPosition.Root,
      Title = "MasterDetail Page",
      NoHistory = true,
      WrapInNavigationPage = false
      )]
    public partial class ScanTagsRootPage : MvxMasterDetailPage<ScanTagsRootViewModel>
    {
        public ScanTagsRootPage()
        {
            // Builds the XAML-defined layout, so it must run before any named elements are used.
            InitializeComponent ();
        }

    }
}
