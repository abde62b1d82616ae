/*
 * Page bound to CountDetailFilterViewModel that loads its compiled XAML and sends hardware back
 * presses to the view model's back command.
 */
using MvvmCross.Forms.Views;
using PelteRix.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelteRix.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CountDetailFilterPage : MvxContentPage<CountDetailFilterViewModel>
    {
        public CountDetailFilterPage()
        {
            InitializeComponent();
        }
        protected override bool OnBackButtonPressed()
        {
            if (this != null)
            {
                if (ViewModel?.NavigateBackCommand != null)
                {
                    ViewModel.NavigateBackCommand.Execute(null);
                    // Returning true marks the press as handled, so default back navigation does
                    // not also run.
                    return true;
                }
            }

            // Without a view model or command, the platform default back behavior applies.
            return base.OnBackButtonPressed();
        }
    }
}
