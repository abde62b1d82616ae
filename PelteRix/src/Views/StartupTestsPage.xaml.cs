/*
 * The compiled XAML page bound to StartupTestsViewModel; its constructor only builds the markup.
 */
using MvvmCross.Forms.Views;
using PelteRix.ViewModels;
using Xamarin.Forms.Xaml;

namespace PelteRix.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class StartupTestsPage : MvxContentPage<StartupTestsViewModel>
    {
        public StartupTestsPage()
        {
            InitializeComponent();
        }
    }
}
