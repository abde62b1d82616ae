/*
 * Code-behind for a XAML-compiled Forms page whose view model is DetailsViewModel, via MvvmCross.
 */
using MvvmCross.Forms.Views;
using PelteRix.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelteRix.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DetailsPage : MvxContentPage<DetailsViewModel>
    {
        public DetailsPage()
        {
            // Builds the XAML-declared controls; they don't exist until this runs.
            InitializeComponent();
        }
    }
}
