/*
 * MvvmCross presents this Xamarin.Forms page in the master-detail detail area, titled "User
 * Settings", with navigation history kept, bound to its view model.
 */
using MvvmCross.Forms.Presenters.Attributes;
using MvvmCross.Forms.Views;
using PelteRix.ViewModels.Auth;
using Xamarin.Forms;

namespace PelteRix.Views.Auth
{
    [MvxMasterDetailPagePresentationAttribute(MasterDetailPosition.Detail, Position = MasterDetailPosition.Detail, NoHistory = false, Title = "User Settings")]
    public partial class ScanTagsUserSettingsPage : MvxContentPage<ScanTagsUserSettingsViewModel>
    {
        public ScanTagsUserSettingsPage()
        {
            // Builds the controls declared in the page's XAML, so they exist before bindings use
            // them.
            InitializeComponent();
        }
    }
}
