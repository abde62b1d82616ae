/*
 * Code-behind for a XAML content view whose markup is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelteRix.Controls.Hamburger {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HamburgerView : ContentView {
        public HamburgerView() {
            // Builds the child elements declared in the paired XAML markup.
            InitializeComponent();
        }
    }
}
