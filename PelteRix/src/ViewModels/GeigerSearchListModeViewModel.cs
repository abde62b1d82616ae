/*
 * Entry screen for the Geiger module, which allows navigation to GeigerBuildSearchListViewModel
 * only when the server's Extension Framework version is high enough. Initialize checks
 * App.AtRequiredEfVersionForGeiger. Only when that check passes does it set the flag that the
 * basic-filters command reads as its can-execute test. Going back leaves the module for
 * Auth.ScanTagsRootViewModel.
 */
using Acr.UserDialogs;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using System;
using System.Threading.Tasks;
using PelteRix.BAO.Contracts;
using PelteRix.DAO.Contracts;
using PelteRix.Models.Geiger;
using PelteRix.Repository.Contracts;
using PelteRix.ViewModels.Base;

namespace PelteRix.ViewModels
{
    public class GeigerSearchListModeViewModel : PhysicalInventoryBaseViewModel
    {
        /// <summary>
        /// Stays false until Initialize confirms the required version. A failed check or any
        /// exception leaves it false, so the basic-filters command cannot execute.
        /// </summary>
        private bool _canUseGeigerModule;

        private IMvxCommand _navigateToBasicFiltersCommand;
        public IMvxCommand NavigateToBasicFiltersCommand
        {
            get { return _navigateToBasicFiltersCommand; }
            set
            {
                if (Equals(_navigateToBasicFiltersCommand, value))
                    return;

                _navigateToBasicFiltersCommand = value;
                RaisePropertyChanged(() => NavigateToBasicFiltersCommand);
            }
        }

        public GeigerSearchListModeViewModel(IMvxNavigationService navigationService, IProvisioningBAO provisioningBAO, IEmployeeBAO employeeBAO, ISessionDAO sessionDAO, ILoginBAO loginBAO, ISQLliteRepository localDatabase, IScanTagsRFIdBAO scanTagsRFIDBAO) : base(navigationService, provisioningBAO, employeeBAO, sessionDAO, loginBAO, localDatabase, scanTagsRFIDBAO)
        {
            // CanUseGeigerModule is the command's can-execute test, so it reports
            // _canUseGeigerModule as it stands whenever the command is queried.
            NavigateToBasicFiltersCommand = new MvxCommand(NavigateToBasicFiltersAsync, CanUseGeigerModule);
        }

        public async override Task Initialize()
        {
            try
            {
                // When the version check fails, a one-button alert is shown and the method returns
                // without setting _canUseGeigerModule.
                if (!App.AtRequiredEfVersionForGeiger())
                {
                    string alertMessage = $"The Geiger module requires server side Extension Framework (EF) version {App.MINIMUN_GEIGER_EF_VERSION} or greater. " +
                        $"Please udpdate the server side to use this module. PelteRix Mobile must be restarted once the server side has been updated.";

                    await UserDialogs.Instance.ConfirmAsync(new ConfirmConfig()
                    {
                        Title = "Server Update Required",
                        Message = alertMessage,
                        OkText = "Ok",
                        CancelText = string.Empty,
                    });

                    //We dont want to navigate back here in case they just updated the server side
                    return;
                }

                _canUseGeigerModule = true;

            }
            catch (Exception)
            {
            }
        }

        public async override void NavigateBackAsync()
        {
            await _navigationService.Navigate<Auth.ScanTagsRootViewModel>();
        }

        private async void NavigateToBasicFiltersAsync()
        {
            await _navigationService.Navigate<GeigerBuildSearchListViewModel>();
        }

        private bool CanUseGeigerModule()
        {
            return _canUseGeigerModule;
        }
    }
}
