/*
 * A Xamarin.Forms page whose ViewModel is typed through MvvmCross as
 * SearchLocationInventoryViewModel, with its layout built from the paired XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using MvvmCross.Forms.Views;
using MvvmCross.Forms.Presenters.Attributes;

using PelteRix.ViewModels;
using PelteRix.ViewModels.Auth;

namespace PelteRix.Views.Auth
{
    public partial class SearchLocationInventory : MvxContentPage<SearchLocationInventoryViewModel>
    {
        public SearchLocationInventory()
        {
            // Builds the controls declared in XAML, so named elements stay null until this call
            // runs.
            InitializeComponent();
        }
    }
}
