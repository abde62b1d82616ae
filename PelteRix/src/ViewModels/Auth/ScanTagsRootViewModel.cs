/*
 * Coordinates the tag-scanning screen by opening its child view models when its own view appears.
 * Each appearance first awaits navigation to the menu view model, then to the RFID view model, so
 * the RFID view is always shown second.
 */
using System;
using System.Threading.Tasks;
using Acr.UserDialogs;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using PelteRix.BAO;
using PelteRix.BAO.Contracts;
using PelteRix.Models.Provisioning;

namespace PelteRix.ViewModels.Auth
{
    public class ScanTagsRootViewModel : MvxViewModel
    {
        private readonly IMvxNavigationService _navigationService;

        public ScanTagsRootViewModel(IMvxNavigationService navigationService)
        {
            _navigationService = navigationService;
        }

        public override async Task Initialize()
        {
            await base.Initialize();
        }

        /// <summary>
        /// This runs on every appearance, so each time the view reappears it navigates to both
        /// children again, in the same order.
        /// </summary>
        public async override void ViewAppearing()
        {
            base.ViewAppearing();

            // Setup child views...
            await this._navigationService.Navigate<ScanTagsMenuViewModel>();

            // RFID...
            await this._navigationService.Navigate<ScanTagsRFIdViewModel>();
        }

        public override void ViewDisappearing()
        {
            base.ViewDisappearing();
        }
    }
}
