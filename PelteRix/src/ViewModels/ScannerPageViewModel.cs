/*
 * Gives the scanner page a view model that holds the navigation and messenger services from
 * dependency injection. It declares no properties or commands, so a view bound to it gets no data
 * from it.
 */
using PelteRix.DS;
using PelteRix.Models.DataWedge;
using PelteRix.MvxMessages;
using MvvmCross;
using MvvmCross.ViewModels;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using Acr.UserDialogs;
using Xamarin.Forms;

namespace PelteRix.ViewModels
{
    public class ScannerPageViewModel : MvxViewModel
    {
        private readonly IMvxNavigationService _mvxNavigationService;
        private readonly IMvxMessenger _mvxMessenger;
        
        #region Constructor

        public ScannerPageViewModel(IMvxNavigationService mvxNavigationService, IMvxMessenger mvxMessenger)
        {
            _mvxNavigationService = mvxNavigationService;
            _mvxMessenger = mvxMessenger;
        }
        #endregion
    }
}
