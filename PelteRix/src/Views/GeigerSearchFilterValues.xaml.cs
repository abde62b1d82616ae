/*
 * Code-behind for an MvvmCross Xamarin.Forms page typed to GeigerSearchFilterValuesViewModel, with
 * XAML compiled at build time.
 */
using Xamarin.Forms.Xaml;
using MvvmCross.Forms.Views;
using Xamarin.Forms;
using PelteRix.ViewModels;

namespace PelteRix.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GeigerSearchFilterValues : MvxContentPage<GeigerSearchFilterValuesViewModel>
    {
        public GeigerSearchFilterValues()
        {
            // Builds the XAML-defined controls; they stay null until this runs.
            InitializeComponent();
        }
    }
}
