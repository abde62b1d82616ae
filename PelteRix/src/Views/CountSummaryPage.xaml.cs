/*
 * An MvvmCross Forms page bound to CountSummaryViewModel that ignores the hardware back button.
 */
using MvvmCross.Forms.Views;
using PelteRix.ViewModels;
using Xamarin.Forms.Xaml;

namespace PelteRix.Views
{
    public partial class CountSummaryPage : MvxContentPage<CountSummaryViewModel>
    {
        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the press as handled, so the page is not popped.
            return true;
        }

    }
}
