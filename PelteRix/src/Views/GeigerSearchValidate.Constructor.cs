/*
 * Constructs a compiled-XAML MvvmCross page typed to GeigerSearchValidateViewModel, building its
 * markup layout on creation.
 */
using MvvmCross.Forms.Views;
using PelteRix.ViewModels;
using Xamarin.Forms.Xaml;

namespace PelteRix.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GeigerSearchValidate : MvxContentPage<GeigerSearchValidateViewModel>
    {
        public GeigerSearchValidate()
        {
            // Builds the XAML-declared elements; code touching them before this call would find
            // them unset.
            InitializeComponent();
        }
    }
}
