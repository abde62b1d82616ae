/*
 * A Xamarin.Forms content view whose child elements come from its XAML, compiled ahead of time and
 * loaded in the constructor.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelteRix.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class RFAttenuationPopUp : ContentView
    {
        public RFAttenuationPopUp()
        {
            InitializeComponent();
        }
    }
}
