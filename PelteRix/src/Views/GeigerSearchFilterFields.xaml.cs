/*
 * Code-behind for an MvvmCross Forms page typed to GeigerSearchFilterFieldsViewModel, whose layout
 * is declared in XAML.
 */
using PelteRix.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelteRix.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GeigerSearchFilterFields : MvvmCross.Forms.Views.MvxContentPage<GeigerSearchFilterFieldsViewModel>
    {
        public GeigerSearchFilterFields()
        {
            // Builds the controls declared in XAML; they do not exist until this call returns.
            InitializeComponent();
        }
    }
}
