/*
 * Code-behind for a Xamarin.Forms page, typed through the MvvmCross base to its matching view
 * model.
 */
using PelteRix.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelteRix.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GeigerSearchListMode : MvvmCross.Forms.Views.MvxContentPage<GeigerSearchListModeViewModel>
    {
        public GeigerSearchListMode()
        {
            // Builds the compiled XAML layout; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
