/*
 * Holds the scan-tags view model that the root page binds to, starting it as a
 * ScanTagsDeviceViewModel and raising a property-changed notification whenever it is replaced so
 * bound views switch to the new instance. Initialize adds nothing beyond the base behaviour.
 */
using System.Threading.Tasks;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using MvvmCross.Plugin.Messenger;
using PelteRix.Models;
using PelteRix.ViewModels.Support;
using Xamarin.Forms;
using Xamarin.Essentials;

namespace PelteRix.ViewModels.Auth
{
    public class ScanTagsRootViewModel: BaseViewModel
    {
        private ScanTagsViewModel _baseScanTagsViewModel { get; set; }
        public ScanTagsViewModel baseScanTagsViewModel 
        {
            set 
            {
                _baseScanTagsViewModel = value;
                // Raised on every assignment, even when the same instance is set again.
                RaisePropertyChanged(() => baseScanTagsViewModel);
            }
            get { return _baseScanTagsViewModel; }
        }

        public ScanTagsRootViewModel(
        )
        {
            baseScanTagsViewModel = new ScanTagsDeviceViewModel();

        }


        public override Task Initialize()
        {
            return base.Initialize();
        }
    }
}
