/*
 * The page bound to ScanTagsRFIdViewModel, shown as the detail of the master-detail page and kept
 * out of navigation history; the constructor only builds the markup.
 */
using MvvmCross.Forms.Presenters.Attributes;
using MvvmCross.Forms.Views;
using PelteRix.Constants;
using PelteRix.Models;
using PelteRix.ViewModels.Auth;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace PelteRix.Views.Auth
{
    [MvxMasterDetailPagePresentation(MasterDetailPosition.Detail, Position = MasterDetailPosition.Detail, Title = "Scan RFID Tags", NoHistory = true)]
    public partial class ScanTagsRFIdPage : MvxContentPage<ScanTagsRFIdViewModel>
    {
        public ScanTagsRFIdPage()
        {
            InitializeComponent();
        }
    }
}
