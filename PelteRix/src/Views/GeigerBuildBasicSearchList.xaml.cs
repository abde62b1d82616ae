/*
 * Code-behind for an MvvmCross Xamarin.Forms page typed to GeigerBuildSearchListViewModel, with
 * its XAML compiled at build time.
 */
using MvvmCross.Forms.Views;
using PelteRix.ViewModels;
using Xamarin.Forms.Xaml;

namespace PelteRix.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GeigerBuildBasicSearchList : MvxContentPage<GeigerBuildSearchListViewModel>
    {
        public GeigerBuildBasicSearchList()
        {
            // Builds the page from its XAML markup; named elements exist only after this call.
            InitializeComponent();
        }
    }
}
