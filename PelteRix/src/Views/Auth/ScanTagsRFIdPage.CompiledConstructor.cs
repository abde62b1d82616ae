/*
 * Constructs the XAML-compiled scan page, which MvvmCross presents in the detail pane of a
 * master-detail layout.
 */
using Xamarin.Forms.Xaml;
using PelteRix.ViewModels.Auth;
using MvvmCross.Forms.Presenters.Attributes;

namespace PelteRix.Views.Auth
{
    [MvxMasterDetailPagePresentation(MasterDetailPosition.Detail, Position = MasterDetailPosition.Detail, Title = "Scan RFID Tags", NoHistory = true)]
    //Hides previous pages.
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ScanTagsRFIdPage
    {
        public ScanTagsRFIdPage()
        {
            // Builds the controls declared in XAML; code added here must come after this call
            // before using named elements.
            InitializeComponent();
        }
    }
}
