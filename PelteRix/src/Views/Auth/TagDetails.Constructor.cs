/*
 * Constructs the page tied to TagDetailsViewModel by loading its XAML-declared layout.
 */
using MvvmCross.Forms.Views;
using PelteRix.ViewModels.Auth;

namespace PelteRix.Views.Auth
{
    public partial class TagDetails : MvxContentPage<TagDetailsViewModel>
    {
        public TagDetails()
        {
            InitializeComponent();
        }
    }
}
