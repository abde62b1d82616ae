/*
 * An MvvmCross Xamarin.Forms page for CommitSessionViewModel whose compiled XAML layout is built
 * in the constructor, and which ignores the hardware back button.
 */
using MvvmCross.Forms.Presenters.Attributes;
using MvvmCross.Forms.Views;
using PelteRix.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

namespace PelteRix.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CommitSessionPage : MvxContentPage<CommitSessionViewModel>
    {
        public CommitSessionPage()
        {
            InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true reports the back press as handled, so Xamarin.Forms does not pop this
            // page off the navigation stack.
            return true;
        }
    }
}
