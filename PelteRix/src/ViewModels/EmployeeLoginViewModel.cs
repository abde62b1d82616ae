/*
 * Drives employee sign-in. The user picks an employee on a search screen, and the choice comes
 * back as an EmployeeMessage that fills in the name and badge number. The user then enters a
 * password and submits. Submit validates the fields and asks the login business object to check
 * the credentials. On success the app is set up for the user and navigates to
 * ScanTagsRootViewModel; on failure a toast gives the reason. On Initialize, when
 * App.APP_SESSION_TIMEOUT is zero, a stored logged-in user is looked up, and navigation can skip
 * straight to the scan screen.
 */
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using System;
using System.Threading.Tasks;
using PelteRix.BAO.Contracts;
using PelteRix.DS;
using PelteRix.Models.Employees.Employee;
using PelteRix.MvxMessages;
using static PelteRix.Utils.Enums.Enumerators;
using PelteRix.Utils.Settings;
using PelteRix.ViewModels.Auth;
using Xamarin.Forms;


namespace PelteRix.ViewModels
{
    public class EmployeeLoginViewModel : MvxViewModel
    {
        private readonly IMvxNavigationService _mvxNavigationService;
        private readonly ILoginBAO _loginBAO;
        /// <summary>
        /// The token is kept in a field because the MvvmCross messenger holds subscriptions weakly
        /// by default, so dropping the token could end the subscription.
        /// </summary>
        private readonly MvxSubscriptionToken _token;
        private readonly IMvxMessenger _mvxMessenger;
        private readonly IProvisioningBAO _provisioningBAO;

        public EmployeeLoginViewModel(IMvxNavigationService mvxNavigationService,
                                      IMvxMessenger mvxMessenger,
                                      ILoginBAO loginBAO,
                                      IProvisioningBAO provisioningBAO)
        {
            _mvxNavigationService = mvxNavigationService;
            _mvxMessenger = mvxMessenger;
            _loginBAO = loginBAO;
            // The handler runs on the main thread, so the bound name and badge properties update
            // on the UI thread.
            _token = _mvxMessenger.SubscribeOnMainThread<EmployeeMessage>(SelectedEmployee_Handler);
            _provisioningBAO = provisioningBAO;
        }

        public override Task Initialize()
        {
            // The remember-me option is shown only when no session timeout is configured (value
            // zero), the same condition under which IsLoggedIn allows automatic login.
            RememberMeIsVisible = App.APP_SESSION_TIMEOUT == 0;
            
            // The stored-login check runs in the background and does not delay Initialize;
            // navigation happens only if IsLoggedIn returns true.
            Task.Run(async () => {
                if(await IsLoggedIn())
                {
                    await _mvxNavigationService.Navigate(typeof(ScanTagsRootViewModel));
                }
            });

            return base.Initialize();
        }

        Employee _selectedEmployee;
        bool _isBusy;
        public bool IsBusy
        {
            get { return _isBusy; }
            set
            {
                if (_isBusy == value)
                    return;

                SetProperty(ref _isBusy, value);
                RaisePropertyChanged(() => IsBusy);
            }
        }

        /// <summary>
        /// Placeholder text shown until an employee is picked through the messenger.
        /// </summary>
        string _employeeName = "Select Employee";
        public string EmployeeName
        {
            get => _employeeName;
            set
            {
                if (string.Equals(_employeeName, value))
                    return;

                SetProperty(ref _employeeName, value);
                RaisePropertyChanged(() => EmployeeName);
            }
        }

        string _badgeNumber = string.Empty;
        public string BadgeNumber
        {
            get => _badgeNumber;
            set
            {
                if (string.Equals(_badgeNumber, value))
                    return;

                SetProperty(ref _badgeNumber, value);
                RaisePropertyChanged(() => BadgeNumber);
            }
        }

        string _password = string.Empty;
        public string Password
        {
            get => _password;
            set
            {
                if (string.Equals(_password, value))
                   return;

                SetProperty(ref _password, value);
                RaisePropertyChanged(() => Password);
            }
        }

        bool _rememberMe;
        public bool RememberMe
        {
            get => _rememberMe;
            set
            {
                if (_rememberMe == value)
                    return;

                SetProperty(ref _rememberMe, value);
                RaisePropertyChanged(() => RememberMe);
            }
        }

        bool _rememberMeIsVisible;
        public bool RememberMeIsVisible
        {
            get => _rememberMeIsVisible;
            set
            {
                if (_rememberMeIsVisible == value)
                    return;

                SetProperty(ref _rememberMeIsVisible, value);
                RaisePropertyChanged(() => RememberMeIsVisible);
            }
        }

        /// <summary>
        /// Builds the name as "First Last", so FirstName "Sam" and LastName "Lee" give "Sam Lee".
        /// It also copies the badge number that Continue_Handler submits. SelectedEmployee is
        /// dereferenced without a null check, so the message must carry an employee.
        /// </summary>
        private void SelectedEmployee_Handler(EmployeeMessage employee)
        {
            _selectedEmployee = employee.SelectedEmployee;
            EmployeeName = string.Format("{0} {1}",
                                         _selectedEmployee.FirstName,
                                         _selectedEmployee.LastName);
            BadgeNumber = _selectedEmployee.BadgeNumber;
        }

        public IMvxAsyncCommand SelectEmployee
        {
            get => new MvxAsyncCommand(SelectEmployee_Handler);
        }

        /// <summary>
        /// The picked employee does not come back as a navigation result; it arrives later through
        /// the EmployeeMessage subscription.
        /// </summary>
        private async Task SelectEmployee_Handler()
        {
            await _mvxNavigationService.Navigate(typeof(SearchEmployeeViewModel));
        }

        public IMvxAsyncCommand ServerURL
        {
            get => new MvxAsyncCommand(ServerURL_Handler);
        }

        private async Task ServerURL_Handler()
        {
            await _mvxNavigationService.Navigate(typeof(ProvisioningViewModel));
        }

        public IMvxAsyncCommand Submit
        {
            get => new MvxAsyncCommand(Continue_Handler);
        }

        /// <summary>
        /// Nothing happens when validation fails, because IsValidSubmission has already shown the
        /// toast.
        /// </summary>
        private async Task Continue_Handler()
        {
            if (IsValidSubmission())
            {
                // The busy flag is set on the main thread without waiting for it, so the
                // credential check can start before the flag takes effect.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    IsBusy = true;
                    await RaisePropertyChanged("IsBusy");
                });

                // Sound is switched on in the settings and mirrored to App, and the
                // first-visit-after-login flag is set, before the login result is known and
                // whatever it turns out to be.
                Settings.IsSoundOn = true;
                App.IsSoundOn = Settings.IsSoundOn;
                App.IS_FIRST_VISIT_POST_LOGIN = true;

                // call BAO to validate user credential
                LoginAttemptStatus loginAttemptStatus = (LoginAttemptStatus)await _loginBAO.CheckLogin(_badgeNumber, _password, _rememberMe);

                // The result of CheckLogin is cast to LoginAttemptStatus; a value not matched by
                // any case shows no message and leaves IsBusy true.
                switch (loginAttemptStatus)
                {
                    case LoginAttemptStatus.Success:

                        // On success IsBusy is not cleared; the app is configured for the user
                        // before navigating to the scan screen.
                        await _loginBAO.SetApplicationForLoggedInUser();
                        await _mvxNavigationService.Navigate(typeof(ScanTagsRootViewModel));
                        break;

                    case LoginAttemptStatus.NoUserFound:
                        // Each failure case clears the busy flag and notifies the view before
                        // showing a long error toast with the reason.
                        IsBusy = false;
                        await RaisePropertyChanged("IsBusy");
                        DependencyService.Get<IToast>().ErrorShowLong("User not found.");
                        break;

                    case LoginAttemptStatus.WrongPassword:
                        IsBusy = false;
                        await RaisePropertyChanged("IsBusy");
                        DependencyService.Get<IToast>().ErrorShowLong("Wrong password.");
                        break;
                    case LoginAttemptStatus.ErrorOccurred:
                        IsBusy = false;
                        await RaisePropertyChanged("IsBusy");
                        DependencyService.Get<IToast>().ErrorShowLong("Error occurred, please try again.");
                        break;
                }
            }
        }

        /// <summary>
        /// Checks the badge first and then the password, so only the first missing field is
        /// reported. Null and empty values both fail, while whitespace passes.
        /// </summary>
        private bool IsValidSubmission()
        {
            if(string.IsNullOrEmpty(_badgeNumber))
            {
                DependencyService.Get<IToast>().ErrorShowLong("Please enter Badge ID.");
                return false;
            }
            if(string.IsNullOrEmpty(_password))
            {
                DependencyService.Get<IToast>().ErrorShowLong("Please enter Password.");
                return false;
            }

            return true;
        }

        /// <summary>
        /// Returns false at once when a session timeout is configured. Otherwise it loads the
        /// stored user. The App fields are filled only when the first and last names are non-empty,
        /// but the return value depends only on the badge number, so a user with a badge but no
        /// name returns true without filling those fields.
        /// </summary>
        private async Task<bool> IsLoggedIn()
        {
            if (App.APP_SESSION_TIMEOUT != 0)
            {
                return false;
            }
            Employee user = await _loginBAO.GetLoggedInUser();
            if(user != null && !string.IsNullOrEmpty(user.FirstName) && !string.IsNullOrEmpty(user.LastName))
            {
                App.USER_NAME = string.Format("{0} {1}", user.FirstName, user.LastName);
                App.BADGE_NUMBER = user.BadgeNumber;
                App.USER_IMAGE = user.Image;
                App.LOGGEDIN_EMPLOYEE_ID = user.UniqueID;
                App.APP_LOGIN_TIME = DateTime.Now;
                // The profile name is read from the provisioning settings, which are loaded again
                // on each call.
                App.APP_MOBILE_DEVICE_PROFILE_NAME = (await _provisioningBAO.LoadSettings()).Name;
            }

            return user != null && !string.IsNullOrEmpty(user.BadgeNumber);
        }
    }
}
