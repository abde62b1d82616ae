using MvvmCross.Forms.Presenters.Attributes;
using MvvmCross.Forms.Views;
using PelteRix.ViewModels.Auth;
using Xamarin.Forms.Xaml;

namespace PelteRix.Views.Auth;

[MvxMasterDetailPagePresentation(
    position: MasterDetailPosition.Detail,
    Title = "User Settings",
    NoHistory = false)]
[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class ScanTagsUserSettingsPage : MvxContentPage<ScanTagsUserSettingsViewModel>
{

}
