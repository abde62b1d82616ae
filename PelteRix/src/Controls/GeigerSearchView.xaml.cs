using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelteRix.Controls
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GeigerSearchView : ContentView
    {
        public GeigerSearchView()
        {
            // Builds the template around the page's list; its bindings resolve against the page's
            // view model.
            InitializeComponent();
        }
    }
}
