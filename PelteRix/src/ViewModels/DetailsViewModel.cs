/*
 * Builds a greeting from the user name passed in at navigation and offers a command that navigates
 * to ItemViewModel. MvvmCross calls Prepare with the string parameter before Initialize, so the
 * greeting is already set when the view first reads WelcomeMessage.
 */
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using System;
using System.Threading.Tasks;

namespace PelteRix.ViewModels
{
    public class DetailsViewModel : MvxViewModel<string>
    {
        private readonly IMvxNavigationService _navigationService;

        private string _welcomeMessage = string.Empty;
        
        public DetailsViewModel(IMvxNavigationService navigationService)
        {
            _navigationService = navigationService;
        }
        
        public string WelcomeMessage
        {
            get { return _welcomeMessage; }
            set
            {
                // An ordinal comparison skips the update when the text is unchanged, so equal
                // strings raise no change notification.
                if (string.Equals(_welcomeMessage, value, StringComparison.Ordinal))
                {
                    return;
                }

                SetProperty(ref _welcomeMessage, value);
            }
        }
        
        public IMvxCommand BackCommand
        {
            get
            {
                // A new command bound to BackToItem is created each time this property is read.
                return new MvxCommand(BackToItem);
            }
        }

        public override Task Initialize()
        {
            return base.Initialize();
        }


        public override void Prepare(string userName)
        {
            // The field is assigned directly, so no change notification is raised. For example,
            // userName "Sam" gives "Hey Sam, Welcome to MvvmCross! " with a trailing space.
            _welcomeMessage = string.Format("Hey {0}, Welcome to MvvmCross! ", userName);
        }

        private void BackToItem()
        {
            _navigationService.Navigate<ItemViewModel>();
        }
    }
}
