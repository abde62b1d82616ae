/*
 * Page for SessionSyncViewModel that sends the back button to the view model's cancel command when
 * one is available.
 */
using MvvmCross.Forms.Views;
using PelteRix.ViewModels;

namespace PelteRix.Views
{
    /// <summary>
    /// A page that displays session sync functionality.
    /// </summary>
    public partial class SessionSyncPage : MvxContentPage<SessionSyncViewModel>
    {
        //Constructors
        public SessionSyncPage()
        {
            InitializeComponent();
        }


        //Methods
        protected override bool OnBackButtonPressed()
        {
            if(this != null)
                if(ViewModel?.CancelCommand != null)
                {
                    ViewModel.CancelCommand.Execute();
                    // Returning true marks the press as handled, so the page itself is not popped.
                    return true;
                }
            // With no view model or cancel command, default back navigation runs.
            return base.OnBackButtonPressed();
        }
    }
}
