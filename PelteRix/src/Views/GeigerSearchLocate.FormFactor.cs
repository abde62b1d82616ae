/*
 * Builds the page's XAML controls, sets the layout by the device form factor from the dependency
 * service, then hides SearchedTags.
 */
using MvvmCross.Plugin.Messenger;
using PelteRix.Messages;
using PelteRix.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelteRix.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GeigerSearchLocate
    {
        public GeigerSearchLocate()
        {

            var aTest1Messages = new Test1Messages();
            var FormFactor = DependencyService.Resolve<IFormFactor>();
            InitializeComponent();

            InitializeComponent();
            // Only phone and tablet are handled; any other form factor leaves ScanImage and Frame1
            // as the XAML set them.
            switch (FormFactor.GetFormFactorEnum())
            {
                case FormFactorEnum.Phone:
                    // Phones rotate the scan image 90 degrees and hide Frame1.
                    ScanImage.Rotation = 90;

                    Frame1.IsVisible = false;
                    break;
                case FormFactorEnum.Tablet:
                    Frame1.IsVisible = true;
                    break;


            }

            SearchedTags.IsVisible = false;



        }
    }
}
