using MvvmCross.Commands;
using MvvmCross.Forms.Presenters.Attributes;
using MvvmCross.Forms.Views;
using PelteRix.Core.RFID;
using PelteRix.Core.RFID.Helpers;
using PelteRix.Services.Interfaces;
using PelteRix.ViewModels.Auth;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using XamarinZebraRFID;

namespace PelteRix.Views.Auth
{
    [MvxMasterDetailPagePresentation(MasterDetailPosition.Detail, Position = MasterDetailPosition.Detail, NoHistory = true, Title = "Scan RFID Tags")]
    public partial class ScanTagsRFIdPage : MvxContentPage<ScanTagsRFIdViewModel>
    {
    }
}
