/*
 * MvvmCross page typed to ScannerPageViewModel; the constructor loads its XAML-defined layout.
 */
using PelteRix.ViewModels;
using MvvmCross.Forms.Views;

namespace PelteRix.Views
{
    public partial class ScannerPage : MvxContentPage<ScannerPageViewModel>
    {
        public ScannerPage()
        {
            InitializeComponent();
        }
    }
}
