/*
 * Code-behind for a compiled-XAML Xamarin.Forms page typed to SessionDetailsViewModel through
 * MvvmCross.
 */
using MvvmCross.Forms.Views;
using PelteRix.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelteRix.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SessionDetailsPage : MvxContentPage<SessionDetailsViewModel>
    {
        public SessionDetailsPage()
        {
            // Builds the controls declared in the XAML; without this call the page shows no
            // content.
            InitializeComponent();
        }
    }
}
