using Xamarin.Forms;
using MvvmCross.Forms.Views;
using PelteRix.ViewModels;

namespace PelteRix.Views
{
    /// <summary>
    /// Item page.
    /// </summary>
    public partial class ItemPage : MvxContentPage<ItemViewModel>
    {
        /// <summary>
        /// Constructor for the page.
        /// </summary>
        public ItemPage()
        {

            // Loads the XAML layout, so the bindings on the entries and buttons apply only after
            // this call.
            InitializeComponent();
        }
    }
}
