/*
 * Holds a first and last name entered by the user. NavCommand opens DetailsViewModel and passes it
 * the two names joined into one string. The name setters compare ordinally and raise
 * PropertyChanged only on a real change.
 */
using System;
using System.Threading.Tasks;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;

namespace PelteRix.ViewModels
{
    public class ItemViewModel : MvxViewModel
    {
        #region Member Variables

        private readonly IMvxNavigationService _navigationService;
        private string _firstName = string.Empty;
        private string _lastName = string.Empty;

        #endregion

        #region Constructor

        public ItemViewModel(IMvxNavigationService navigationService)
        {
            _navigationService = navigationService;
        }

        public override Task Initialize()
        {
            return base.Initialize();
        }

        #endregion

        #region ItemViewModel

        public string FirstName
        {
            get => _firstName;
            set
            {
                // The comparison is ordinal, so a change in letter case alone counts as a change
                // and is raised.
                if (string.Equals(_firstName, value, StringComparison.Ordinal))
                {
                    return;
                }
               _firstName = value;
               RaisePropertyChanged(nameof(FirstName));
            }
        }

        public string LastName
        {
            get => _lastName;
            set
            {
                if (string.Equals(_lastName, value, StringComparison.Ordinal))
                {
                    return;
                }
                _lastName = value;
                RaisePropertyChanged(nameof(LastName));
            }
        }

        #endregion

        #region Commands

        /// <summary>
        /// A new command is created on each read of this property.
        /// </summary>
        public IMvxCommand NavCommand => new MvxCommand(NavToDetails);

        #endregion

        #region Navigation

        private async void NavToDetails()
        {
            // Joins the names with one space and does no trimming. Names "X" and "Y" give "X Y",
            // and two empty names give a single space.
            var navigateTo = $"{_firstName} {_lastName}";
            await _navigationService.Navigate<DetailsViewModel, string>(navigateTo);
        }

        #endregion
    }
}
