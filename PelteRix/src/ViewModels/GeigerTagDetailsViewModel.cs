/*
 * Shows the details of one scanned RFID tag that is passed in at navigation. Prepare stores the
 * tag and turns on the one flag that matches its tag type. It fills the attribute list from the
 * asset or employee record, then appends the location's attributes when the tag has a location.
 * The flags and AreUserDefinedAttributes decide which parts of the view are shown; they all start
 * false and Prepare only ever sets them to true. The back command closes this view model through
 * the navigation service.
 */
using System;
using PelteRix.Models.Geiger;
using PelteRix.Models.SearchResult;

using MvvmCross;
using MvvmCross.ViewModels;
using MvvmCross.Commands;
using MvvmCross.Navigation;

namespace PelteRix.ViewModels
{
    /// <summary>
    /// Takes a GeigerRfidTag as its navigation parameter, which MvvmCross hands to Prepare before
    /// the view is shown.
    /// </summary>
    public class GeigerTagDetailsViewModel : MvxViewModel<GeigerRfidTag>
    {
        #region Member Variables

        private readonly IMvxNavigationService _navigationService;

        private bool isProductTag;

        private bool isAssetTag;

        private bool isEmployeeTag;

        private bool isUnmappedTag;

        private bool isInInventory;
        private GeigerRfidTag _geigerRfidTag;
        /// <summary>
        /// Created empty at construction and filled in place by Prepare. The bound list therefore
        /// learns of additions through the collection's own change events, not through a property
        /// change.
        /// </summary>
        private MvxObservableCollection<UserDefinedAttribute> userDefinedAttributes = new MvxObservableCollection<UserDefinedAttribute>();
        private bool areUserDefinedAttributes;

        #endregion

        #region Properties

        //data
        public GeigerRfidTag GeigerRfidTag
        {
            get => _geigerRfidTag;

            set
            {
                // Returns early when the same tag is set again, so no change notification is
                // raised.
                if (Equals(_geigerRfidTag, value))
                {
                    return;
                }

                SetProperty(ref _geigerRfidTag, value);
            }
        }

        public bool IsProductTag
        {
            get => isProductTag;
            set
            {
                // Each flag setter returns early on an unchanged value, so bindings are only
                // notified of real changes.
                if (isProductTag == value)
                {
                    return;
                }
                SetProperty(ref isProductTag, value);
            }
        }

        public bool IsAssetTag
        {
            get => isAssetTag;
            set
            {
                if (isAssetTag == value)
                {
                    return;
                }
                SetProperty(ref isAssetTag, value);
            }
        }

        public bool IsEmployeeTag
        {
            get => isEmployeeTag;
            set
            {
                if (isEmployeeTag == value)
                {
                    return;
                }
                SetProperty(ref isEmployeeTag, value);
            }
        }

        public bool IsUnmappedTag
        {
            get => isUnmappedTag;
            set
            {
                if (isUnmappedTag == value)
                {
                    return;
                }
                SetProperty(ref isUnmappedTag, value);
            }
        }

        public bool IsInInventory
        {
            get => isInInventory;
            set
            {
                if (isInInventory == value)
                {
                    return;
                }
                SetProperty(ref isInInventory, value);
            }
        }

        // We use the MvxObservableCollection to provide support for DataBinding from the Xamarin.Forms datagrid and listview elements.
        public MvxObservableCollection<UserDefinedAttribute> UserDefinedAttributes
        {
            get => userDefinedAttributes;
            set
            {
                if (Equals(UserDefinedAttributes, value))
                {
                    return;
                }
                SetProperty(ref userDefinedAttributes, value);
            }
        }

        public bool AreUserDefinedAttributes
        {
            get => areUserDefinedAttributes;
            set
            {
                if(areUserDefinedAttributes == value)
                {
                    return;
                }
                SetProperty(ref areUserDefinedAttributes, value);
            }
        }



        #endregion

        #region Commands

        /// <summary>
        /// A new MvxCommand is built on each read of this property.
        /// </summary>
        public IMvxCommand NavigateBackCommand => new MvxCommand(OnNavigateBack);

        #endregion

        #region Constructor

        public GeigerTagDetailsViewModel(IMvxNavigationService navigationService)
        {
            _navigationService = navigationService;
        }

        #endregion

        #region Lifecycle

        /// <summary>
        /// Has a void signature to match the Action that MvxCommand takes. It closes this view
        /// model, which returns the user to the previous page.
        /// </summary>
        private async void OnNavigateBack()
        {
            await _navigationService.Close(this);
        }

        public override void Prepare(GeigerRfidTag geigerRfidTag)
        {
            GeigerRfidTag = geigerRfidTag;

            // A tag type outside these four cases sets no flag and adds no attributes, but the
            // location step below still runs.
            switch (GeigerRfidTag.RfidTag.TagType)
            {
                case RfidTagType.Product:
                    IsProductTag = true;
                    break;
                case RfidTagType.Asset:
                    IsAssetTag = true;
                    // Asset attributes are copied into the list in their original order, with none
                    // skipped.
                    foreach (var userDefinedAttribute in GeigerRfidTag.RfidTag.Asset.UserDefinedAttributes)
                    {
                        userDefinedAttributes.Add(userDefinedAttribute);
                    }
                    break;
                case RfidTagType.Employee:
                    IsEmployeeTag = true;
                    foreach(var userDefinedAttribute in GeigerRfidTag.RfidTag.Employee.UserDefinedAttributes)
                    {
                        // Leaves out employee attributes whose trimmed name is exactly "PSWD" (a
                        // case-sensitive match) and adds all the others.
                        if (userDefinedAttribute.Name.Trim().Equals("PSWD"))
                        {
                            continue;
                        }
                        userDefinedAttributes.Add(userDefinedAttribute);
                    }
                    break;
                case RfidTagType.Unmapped:
                    IsUnmappedTag = true;
                    break;
            }
            // A non-null location marks the tag as in inventory. Its attributes are appended after
            // any from the asset or employee, so 2 employee attributes plus 3 location ones give a
            // list of 5.
            if (GeigerRfidTag.RfidTag.Location != null)
            {
                IsInInventory = true;

                foreach (var userDefinedAttribute in GeigerRfidTag.RfidTag.Location.UserDefinedAttributes)
                {
                    userDefinedAttributes.Add(userDefinedAttribute);
                }
            }

            // Set only when at least one attribute was added; with none it stays false and the
            // attribute section stays hidden.
            if(userDefinedAttributes.Count > 0)
            {
                AreUserDefinedAttributes = true;
            }

           
        }

        #endregion
    }
}
