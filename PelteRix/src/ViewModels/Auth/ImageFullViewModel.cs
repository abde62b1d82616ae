/*
 * Shows one image in full view: the image URL comes in as the navigation parameter, and a remote
 * check decides whether the view should treat it as available. Prepare starts the check on a
 * thread-pool task and does not wait for it. When the check finishes, ShowImage sets
 * IsImageAvailable and ImagePath through their setters so bindings refresh. The close command sets
 * an App-wide flag and then closes this view model.
 */
using System;
using System.Linq.Expressions;
using System.Net;
using System.Threading.Tasks;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using PelteRix.BAO.Contracts;

namespace PelteRix.ViewModels.Auth
{
    public class ImageFullViewModel : MvxViewModel<string>
    {
        private readonly IMvxNavigationService _navigationService;
        private readonly IEmployeeBAO _employeeBAO;

        private bool _isImageAvailable = false;
        private string _imagePath = string.Empty;

        public ImageFullViewModel(IMvxNavigationService navigationService, IEmployeeBAO employeeBAO)
        {
            _navigationService = navigationService;
            _employeeBAO = employeeBAO;
        }

        /// <summary>
        /// The check is not awaited, so Prepare returns while ImagePath and IsImageAvailable still
        /// hold their defaults (empty and false); the view fills in once the task completes.
        /// </summary>
        public override void Prepare(string imageUrl)
        {
            base.Prepare();
            Task.Run(async () =>
            {
                await ShowImage(imageUrl);
            });
        }

        public override void ViewAppearing()
        {
            // Records "imagefull" as the current auth page before the base appearing logic runs.
            App.SetCurrentAuthPage("imagefull");
            base.ViewAppearing();
        }

        public override void ViewDisappearing()
        {
            base.ViewDisappearing();
        }

        public string ImagePath
        {
            get
            {
                return _imagePath;
            }
            set
            {
                // With an ordinal comparison, only an exact character-for-character match skips
                // the change notification.
                if (string.Equals(_imagePath, value, StringComparison.Ordinal))
                    return;

                _imagePath = value;
                RaisePropertyChanged(() => ImagePath);
                RaisePropertyChanged(() => ImagePath);
            }
        }

        public bool IsImageAvailable
        {
            get
            {
                return _isImageAvailable;
            }
            set
            {
                if (_isImageAvailable == value)
                {
                    return;
                }
                _isImageAvailable = value;
                RaisePropertyChanged(() => IsImageAvailable);
                RaisePropertyChanged(() => IsImageAvailable);
            }
        }

        private async Task ShowImage(string url)
        {
            string uri = url;
            // Only an HTTP 200 result marks the image as available; any other status code clears
            // the flag. The path is set to the same URL in both branches, so the view relies on
            // IsImageAvailable to decide what to show.
            if (await _employeeBAO.CheckRemoteFileExist(uri) == HttpStatusCode.OK)
            {
                IsImageAvailable = true;
                ImagePath = uri;
            }
            else
            {
                IsImageAvailable = false;
                ImagePath = uri;
            }
        }

        public IMvxAsyncCommand CloseFullImageCommand
        {
            get
            {
                // Each read of this property builds a new command instance.
                return new MvxAsyncCommand(async () =>
                {
                    // The App-level flag is set before the close is awaited, so it is already true
                    // by the time navigation completes.
                    App.APP_OVERRIDE_TAG_DETAILS_FETCH = true;
                    await _navigationService.Close(this);
                });
            }
        }

    }
}
