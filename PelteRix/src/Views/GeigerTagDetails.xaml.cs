/*
 * Code-behind for a Xamarin.Forms page typed by MvvmCross to GeigerTagDetailsViewModel; its XAML
 * is compiled at build time.
 */
using MvvmCross.Forms.Views;
using PelteRix.ViewModels;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelteRix.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GeigerTagDetails : MvxContentPage<GeigerTagDetailsViewModel>
    {
        public GeigerTagDetails()
        {
            // Builds the controls declared in the paired XAML, so they exist before anything uses
            // them.
            InitializeComponent();
        }
    }
}
