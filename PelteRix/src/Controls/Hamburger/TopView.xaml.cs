/*
 * Code-behind for a XAML content view whose constructor just loads its compiled XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace PelteRix.Controls.Hamburger
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TopView :ContentView
    {
        public TopView()
        {
            InitializeComponent();
        }
    }
}
