/*
 * Drives the tag commissioning screen: Prepare takes one or several RFID tag IDs, the user picks a
 * type (asset, employee, location or product) and its fields, and the commission calls go through
 * ITagCommissionBAO. When the settings turn on encoding, a trigger press from the messenger first
 * rewrites the tag ID through EncodedTagID and then commissions. Picker results come back as
 * messenger messages handled on the main thread. App static fields carry the last type, the last
 * location and the commissioned-tags list that picks the next tag. Prepare must run before
 * ViewAppeared, which connects the reader and subscribes to the trigger and back-press messages
 * that ViewDestroy disposes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Com.Zebra.Rfid.Api3;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using PelteRix.BAO.Contracts;
using PelteRix.Diagnostics;
using PelteRix.Models.Assets;
using PelteRix.Models.Commissioning;
using PelteRix.Models.Employees.Employee;
using PelteRix.Models.Encoding;
using PelteRix.Models.Provisioning;
using PelteRix.Models.TagMovements;
using PelteRix.MvxMessages;
using PelteRix.Utils.Contracts;
using Xamarin.Forms;
using Device = Xamarin.Forms.Device;

namespace PelteRix.ViewModels.Auth
{
    /// <summary>
    /// The navigation parameter TagCommissionInput arrives in Prepare and is kept in _info. Its
    /// IsSingleTag and IsAltogether flags choose between the three modes used throughout: one tag,
    /// several tags in one pass, or several tags one at a time.
    /// </summary>
    public class TagCommissionViewModel : MvxViewModel<TagCommissionInput>
    {
        private const string _defaultHeading = "Commission";
        /// <summary>
        /// MvvmCross messenger subscriptions end when their token is disposed or collected. The
        /// ItemMessage and LocationStringMessage tokens are therefore held for the whole life of
        /// the view model, while _tokenTag and _tokenBackPress are created in ViewAppeared and
        /// disposed in ViewDestroy.
        /// </summary>
        private readonly MvxSubscriptionToken _token;
        private MvxSubscriptionToken _tokenTag;
        private MvxSubscriptionToken _tokenBackPress;
        private readonly MvxSubscriptionToken _tokenLocation;
        /// <summary>
        /// These placeholder texts double as the markers for nothing chosen yet. Validation and the
        /// commission routines compare the displayed text against them, so a selection counts as
        /// made only once the shown text differs from its placeholder.
        /// </summary>
        private const string defaultSelectItemText = "Select Item";
        private const string defaultSelectLocationText = "Select Location";
        private const string defaultLotStatusText = "Select Lot Status";
        private const string defaultSelectedAssetText = "Select Asset";
        /// <summary>
        /// ExecuteTagCommision refuses to commission while TagTypeText still equals this text.
        /// LoadSettings resets TagTypeText to it when the current type is no longer permitted.
        /// </summary>
        private const string defaultTagTypetText = "Type";

        private readonly IMvxMessenger _mvxMessenger;
        private readonly IMessagingUtils _messagingUtils;
        private readonly IMvxNavigationService _navigationService;
        /// <summary>
        /// Holds the upper-case type key ("ASSET", "EMPLOYEE", "LOCATION", "PRODUCT") or an empty
        /// string, and is set only by SelectTagType_Handler. The commission, validation-dispatch
        /// and settings switches branch on it. Because it starts empty, the first ViewAppeared
        /// restores any saved last type.
        /// </summary>
        private string _tagType = string.Empty;
        /// <summary>
        /// Tag ID used in single-tag mode. A successful encode in DeviceTrigger_Handler overwrites
        /// it with the newly written ID, so the commission call and App.LATEST_ENCODED_TAGID_ID use
        /// the new value.
        /// </summary>
        private string _tagID = string.Empty;
        /// <summary>
        /// Location passed to the asset, location and product commission calls. It is null until
        /// SetLastLocation restores the saved one or LocationString_Handler builds one from a
        /// picker message.
        /// </summary>
        private Location _location;
        private readonly ITagCommissionBAO _iTagCommissionBAO;
        private readonly IEmployeeBAO _employeeBAO;
        private readonly IProvisioningBAO _provisioningBAO;
        private TagCommissionInput _info;
        /// <summary>
        /// LoadSettings copies this from EncodeWhenCommissioning. When it is true, CommissionTag
        /// and EmployeeTapped do not commission directly but leave the work to the trigger press.
        /// DeviceTrigger_Handler reloads the setting itself instead of reading this field.
        /// </summary>
        private bool IsEncodingEnabled;
        /// <summary>
        /// Debounce token for the employee search. Each keystroke swaps in a fresh source and
        /// cancels the previous one, so only the last pending delay reaches BindEmployees.
        /// </summary>
        private CancellationTokenSource _throttleCts = new CancellationTokenSource();

        public ObservableCollection<Employee> Employees
        {
            get => _employees;
            set
            {
                if (Equals(_employees, value)) return;
                _employees = value;
                RaisePropertyChanged(() => Employees);
            }
        }

        public ObservableCollection<string> ListOfTags
        {
            get => _listOfTags;
            set
            {
                if (Equals(_listOfTags, value)) return;
                _listOfTags = value;
                RaisePropertyChanged(() => ListOfTags);
            }
        }

        /// <summary>
        /// Shows the per-tag results list in the multi-tag modes. It is set before each commission
        /// call and cleared by CloseErrorPopup.
        /// </summary>
        private bool _showResponsePopup;

        public ObservableCollection<TagCommissionResponses> CommissionResponses
        {
            get => _commissionResponses;
            set
            {
                if (Equals(_commissionResponses, value)) return;
                _commissionResponses = value;
                RaisePropertyChanged(() => CommissionResponses);
            }
        }

        /// <summary>
        /// Gate that admits one trigger press at a time. DeviceTrigger_Handler closes it on a
        /// press, and the background work reopens it when done. ViewAppeared also closes it while
        /// the reader connects.
        /// </summary>
        private bool _isTriggerPressEnabled = true;
        private string _currentIndividualTagText = string.Empty;

        private bool _isBusy;
        private bool _showAllTagsPopupButton = false;
        private bool _showIterationCounter = false;
        private bool _showTagList = false;
        private bool _showTagListButton = false;
        private bool _showIndividualTag = false;
        private string _tagButtonText = string.Empty;
        private bool _isProductCommissionEnabled;
        private bool _isAssetCommissionEnabled;
        private bool _isEmployeeCommissionEnabled;
        private bool _isLocationCommissionEnabled;
        private bool _isInventoryCommissionEnabled;
        private bool _showTypeDropdown = false;
        /// <summary>
        /// While true, the type chooser is showing. SelectTagType_Handler sets it false to show the
        /// chosen type's form, and BackPress_Handler reads it to decide between returning to the
        /// chooser and closing the view.
        /// </summary>
        private bool _showType = true;
        private string _tagTypeText = defaultTagTypetText;
        private bool _isEmployeeType;
        private bool _isLocationType;
        private bool _isAssetType;
        private bool _isProductType;

        private string _searchedEmployee = string.Empty;
        private string _headerText = _defaultHeading;
        private string _iterationCounterText = string.Empty;
        private string _selectedItemText = defaultSelectItemText;
        private string _selectedLocationText = defaultSelectLocationText;
        private string _selectedLotStatusText = defaultLotStatusText;
        private string _selectedEmployeeText = "";
        private string _selectedEmployeeID = "";
        private string _rFIDTagNumber = string.Empty;
        private string _selectedAssetText = defaultSelectedAssetText;
        private string _selectedLocationID = "";
        private string _selectedAssetID = "";
        private string _selectedProductID = "";
        private string _containerText = "";
        /// <summary>
        /// Quantity is held as text and starts at "1". It is passed unchanged to the asset and
        /// product commission calls. Only ValidateAssetCommissioning checks it, and only for
        /// emptiness.
        /// </summary>
        private string _s1electedQuantity = "1";
        private string _lotNumber = string.Empty;
        private bool _isRFIDTagVisible;
        private bool _isTypeVisible;
        private bool _isSelectItemVisible;
        private bool _isSelectLocationVisible;
        private bool _isContainerVisible;
        private bool _isLotNumberVisible;
        private bool _isQuantityVisible;
        private bool _isSelectLotStatusVisible;
        private bool _isSelectAssetVisible;
        private bool _isItemVisible;

        /// <summary>
        /// These two subscriptions are made here and are not tied to the view lifecycle, so picker
        /// results are received whenever the messenger publishes them. SubscribeOnMainThread runs
        /// both handlers on the UI thread, so they may set bound properties directly.
        /// </summary>
        public TagCommissionViewModel(ITagCommissionBAO iTagCommissionBAO, IMvxNavigationService navigationService, IEmployeeBAO employeeBAO, IMvxMessenger mvxMessenger, IProvisioningBAO provisioningBAO, IMessagingUtils messagingUtils)
        {
            _iTagCommissionBAO = iTagCommissionBAO;
            _mvxMessenger = mvxMessenger;
            _employeeBAO = employeeBAO;
            _provisioningBAO = provisioningBAO;
            _messagingUtils = messagingUtils;
            _navigationService = navigationService;
            _token = _mvxMessenger.SubscribeOnMainThread<ItemMessage>(SelectedItem_Handler);
            _tokenLocation = _mvxMessenger.SubscribeOnMainThread<LocationStringMessage>(LocationString_Handler);
        }

        /// <summary>
        /// Employee loading and the last-location restore run as unawaited background tasks.
        /// Initialize therefore completes at once, and the list and location text appear later
        /// through property change notifications. BindEmployees may read the local database and run
        /// a sync before the list fills.
        /// </summary>
        public override Task Initialize()
        {
            Task.Run(async () => await BindEmployees());
            Task.Run(() => SetLastLocation());
            return base.Initialize();
        }

        /// <summary>
        /// Sets up the display for the mode in info. A single tag only stores its ID. Multiple tags
        /// fill ListOfTags and then show either the first tag with a counter (one at a time) or a
        /// button for the whole batch (altogether). Example: three IDs, not altogether, give
        /// TagButtonText "3 tags selected", the first ID as the current tag and "Commissioning:
        /// 1/3". In one-at-a-time mode, First() needs at least one ID; an empty list throws
        /// InvalidOperationException.
        /// </summary>
        public override void Prepare(TagCommissionInput info)
        {
            _info = info;

            if (_info.IsSingleTag)
            {
                _tagID = _info.SingleTagId;
            }
            else
            {
                ListOfTags = new ObservableCollection<string>(_info.MultipleTagIds);
                TagButtonText = $"{ListOfTags.Count()} tags selected";
                RaisePropertyChanged(() => TagButtonText);
                RaisePropertyChanged(() => ListOfTags);

                if (!_info.IsAltogether)
                {
                    ShowIndividualTag = true;
                    CurrentIndividualTagText = ListOfTags.First();
                    RaisePropertyChanged(() => CurrentIndividualTagText);
                    RaisePropertyChanged(() => ShowIndividualTag);

                    ShowIterationCounter = true;
                    IterationCounterText = $"Commissioning: 1/{ListOfTags.Count()}";
                    RaisePropertyChanged(() => IterationCounterText);
                    RaisePropertyChanged(() => ShowIterationCounter);
                }
                else
                {
                    ShowAllTagsPopupButton = true;
                    RaisePropertyChanged(() => ShowAllTagsPopupButton);
                }
            }
        }

        /// <summary>
        /// Runs each time the view shows. Settings load in the background, and the tag number or
        /// its visibility is set from the mode. The saved type is re-applied if it differs from the
        /// current one. Trigger and back-press messages are subscribed, and the reader connects on
        /// a worker thread while the trigger is locked.
        /// </summary>
        public override void ViewAppeared()
        {
            Task.Run(async () => await LoadSettings());
            if (_info.IsSingleTag)
            {
                RFIDTagNumber = _tagID;
                RaisePropertyChanged(() => RFIDTagNumber);
            }
            else
            {
                IsRFIDTagVisible = false;
            }

            // Because _tagType starts empty, the first appearance re-applies any saved type,
            // opening the dropdown state first. Later appearances with the same type skip this
            // step, since SelectTagType_Handler would reset the field visibility and the item
            // text.
            if (!string.IsNullOrEmpty(App.APP_LAST_SELECTED_COMMISSIONING_TAG_TYPE)
                && App.APP_LAST_SELECTED_COMMISSIONING_TAG_TYPE != _tagType)
            {
                ShowTypeDropdown = true;
                Task.Run(async () => await SelectTagType_Handler(App.APP_LAST_SELECTED_COMMISSIONING_TAG_TYPE));
            }
            // These are subscribed on every appearance. Each new token replaces the previous field
            // value, and ViewDestroy disposes only the tokens held at that time.
            _tokenTag = _mvxMessenger.SubscribeOnMainThread<ZebraRFIDEventMessages>(ZebraRFIDEvent_Handler);
            _tokenBackPress = _mvxMessenger.SubscribeOnMainThread<CommissionNativeBackPress>(NativeBackPress_Handler);

            // Trigger presses are ignored and the busy indicator is shown until the connection
            // attempt below finishes, whether it succeeds, finds no reader or throws.
            IsTriggerPressEnabled = false;
            RaisePropertyChanged(() => IsTriggerPressEnabled);

            IsBusy = true;
            RaisePropertyChanged(() => IsBusy);
            Task.Run(() =>
            {
                try
                {
                    // Connects using the RFID API's session S1 and inventory state A.
                    // App.IS_READER_CONNECTED is set only when the first reader returned has a
                    // name and reports connected; otherwise the flag keeps whatever value it
                    // already had.
                    var list = DependencyService.Get<DS.IReaderModel>().ConnectReader(SESSION.SessionS1, INVENTORY_STATE.InventoryStateA);
                    if (list != null)
                    {
                        if (!string.IsNullOrEmpty(list.FirstOrDefault()?.Name) && list.FirstOrDefault().RFIDReader.IsConnected)
                        {
                            App.IS_READER_CONNECTED = list.FirstOrDefault().RFIDReader.IsConnected;
                        }
                    }
                }
                catch (Exception)
                {
                    // Returning from the catch still runs the finally block, so a failed
                    // connection also unlocks the trigger and clears the busy state.
                    return;
                }
                finally
                {
                    // The finally block runs on the worker thread, so the UI updates are posted to
                    // the main thread.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        IsBusy = false;
                        RaisePropertyChanged(() => IsBusy);
                        IsTriggerPressEnabled = true;
                        RaisePropertyChanged(() => IsTriggerPressEnabled);
                    });
                }
            });
            base.ViewAppeared();
        }

        /// <summary>
        /// Disconnects the reader and clears App.IS_READER_CONNECTED each time the view disappears.
        /// ViewAppeared reconnects on the next appearance.
        /// </summary>
        public override void ViewDisappearing()
        {
            DependencyService.Get<DS.IReaderModel>().DisconnectReader();
            App.IS_READER_CONNECTED = false;
            base.ViewDisappearing();
        }

        /// <summary>
        /// Disposes the trigger and back-press subscriptions made in ViewAppeared, so hardware
        /// events stop reaching this view model once its view is gone.
        /// </summary>
        public override void ViewDestroy(bool viewFinishing = true)
        {
            _tokenTag.Dispose();
            _tokenBackPress.Dispose();
            base.ViewDestroy(viewFinishing);
        }

        public bool ShowResponsePopup
        {
            get => _showResponsePopup;
            set
            {
                if (_showResponsePopup == value) return;
                _showResponsePopup = value;
                RaisePropertyChanged(() => ShowResponsePopup);
            }
        }

        /// <summary>
        /// Like the other bindable properties here, the setter raises PropertyChanged only on a
        /// real change. Callers that raise it again afterwards send a second, identical
        /// notification.
        /// </summary>
        public bool IsBusy
        {
            get => _isBusy;
            set
            {
                if (_isBusy == value) return;
                _isBusy = value;
                RaisePropertyChanged(() => IsBusy);
            }
        }

        public bool ShowAllTagsPopupButton
        {
            get => _showAllTagsPopupButton;
            set
            {
                if (_showAllTagsPopupButton == value) return;
                _showAllTagsPopupButton = value;
                RaisePropertyChanged(() => ShowAllTagsPopupButton);
            }
        }

        public bool ShowIterationCounter
        {
            get => _showIterationCounter;
            set
            {
                if (_showIterationCounter == value) return;
                _showIterationCounter = value;
                RaisePropertyChanged(() => ShowIterationCounter);
            }
        }

        public bool ShowTagList
        {
            get => _showTagList;
            set
            {
                if (_showTagList == value) return;
                _showTagList = value;
                RaisePropertyChanged(() => ShowTagList);
            }
        }

        public bool ShowTagListButton
        {
            get => _showTagListButton;
            set
            {
                if (_showTagListButton == value) return;
                _showTagListButton = value;
                RaisePropertyChanged(() => ShowTagListButton);
            }
        }

        public bool ShowIndividualTag
        {
            get => _showIndividualTag;
            set
            {
                if (_showIndividualTag == value) return;
                _showIndividualTag = value;
                RaisePropertyChanged(() => ShowIndividualTag);
            }
        }

        public bool IsTriggerPressEnabled
        {
            get => _isTriggerPressEnabled;
            set
            {
                if (_isTriggerPressEnabled == value) return;
                _isTriggerPressEnabled = value;
                RaisePropertyChanged(() => IsTriggerPressEnabled);
            }
        }

        public string CurrentIndividualTagText
        {
            get => _currentIndividualTagText;
            set
            {
                if (string.Equals(_currentIndividualTagText, value, StringComparison.Ordinal)) return;
                _currentIndividualTagText = value;
                RaisePropertyChanged(() => CurrentIndividualTagText);
            }
        }

        public string TagButtonText
        {
            get => _tagButtonText;
            set
            {
                if (string.Equals(_tagButtonText, value, StringComparison.Ordinal)) return;
                SetProperty(ref _tagButtonText, value, () => TagButtonText);
            }
        }

        public bool IsProductCommissionEnabled
        {
            get => _isProductCommissionEnabled;
            set
            {
                if (_isProductCommissionEnabled == value) return;
                _isProductCommissionEnabled = value;
                RaisePropertyChanged(() => IsProductCommissionEnabled);
            }
        }

        public bool IsAssetCommissionEnabled
        {
            get => _isAssetCommissionEnabled;
            set
            {
                if (_isAssetCommissionEnabled == value) return;
                _isAssetCommissionEnabled = value;
                RaisePropertyChanged(() => IsAssetCommissionEnabled);
            }
        }

        public bool IsEmployeeCommissionEnabled
        {
            get => _isEmployeeCommissionEnabled;
            set
            {
                if (_isEmployeeCommissionEnabled == value) return;
                _isEmployeeCommissionEnabled = value;
                RaisePropertyChanged(() => IsEmployeeCommissionEnabled);
            }
        }

        public bool IsLocationCommissionEnabled
        {
            get => _isLocationCommissionEnabled;
            set
            {
                if (_isLocationCommissionEnabled == value) return;
                _isLocationCommissionEnabled = value;
                RaisePropertyChanged(() => IsLocationCommissionEnabled);
            }
        }

        public bool IsInventoryCommissionEnabled
        {
            get => _isInventoryCommissionEnabled;
            set
            {
                if (_isInventoryCommissionEnabled == value) return;
                _isInventoryCommissionEnabled = value;
                RaisePropertyChanged(() => IsInventoryCommissionEnabled);
            }
        }

        public bool ShowTypeDropdown
        {
            get => _showTypeDropdown;
            set
            {
                if (_showTypeDropdown == value) return;
                _showTypeDropdown = value;
                RaisePropertyChanged(() => ShowTypeDropdown);
            }
        }

        public bool ShowType
        {
            get => _showType;
            set
            {
                if (_showType == value) return;
                _showType = value;
                RaisePropertyChanged(() => ShowType);
            }
        }

        public string TagTypeText
        {
            get => _tagTypeText;
            set
            {
                if (string.Equals(_tagTypeText, value, StringComparison.Ordinal)) return;
                _tagTypeText = value;
                RaisePropertyChanged(() => TagTypeText);
            }
        }

        public bool IsEmployeeType
        {
            get => _isEmployeeType;
            set
            {
                if (_isEmployeeType == value) return;
                _isEmployeeType = value;
                RaisePropertyChanged(() => IsEmployeeType);
            }
        }

        public bool IsLocationType
        {
            get => _isLocationType;
            set
            {
                if (_isLocationType == value) return;
                _isLocationType = value;
                RaisePropertyChanged(() => IsLocationType);
            }
        }

        public bool IsAssetType
        {
            get => _isAssetType;
            set
            {
                if (_isAssetType == value) return;
                _isAssetType = value;
                RaisePropertyChanged(() => IsAssetType);
            }
        }

        public bool IsProductType
        {
            get => _isProductType;
            set
            {
                if (_isProductType == value) return;
                _isProductType = value;
                RaisePropertyChanged(() => IsProductType);
            }
        }

        public string SearchedEmployee
        {
            get => _searchedEmployee;
            set
            {
                if (string.Equals(_searchedEmployee, value, StringComparison.Ordinal)) return;
                SetProperty(ref _searchedEmployee, value, () => SearchedEmployee);
            }
        }

        public string HeaderText
        {
            get => _headerText;
            set
            {
                if (string.Equals(_headerText, value, StringComparison.Ordinal)) return;
                SetProperty(ref _headerText, value, () => HeaderText);
            }
        }

        public string IterationCounterText
        {
            get => _iterationCounterText;
            set
            {
                if (string.Equals(_iterationCounterText, value, StringComparison.Ordinal)) return;
                SetProperty(ref _iterationCounterText, value, () => IterationCounterText);
                RaisePropertyChanged(() => IterationCounterText);
            }
        }

        public string SelectedItemText
        {
            get => _selectedItemText;
            set
            {
                if (string.Equals(_selectedItemText, value, StringComparison.Ordinal)) return;
                SetProperty(ref _selectedItemText, value, () => SelectedItemText);
            }
        }

        public string SelectedLocationText
        {
            get => _selectedLocationText;
            set
            {
                if (string.Equals(_selectedLocationText, value, StringComparison.Ordinal)) return;
                SetProperty(ref _selectedLocationText, value, () => SelectedLocationText);
            }
        }

        public string SelectedLotStatusText
        {
            get => _selectedLotStatusText;
            set
            {
                if (string.Equals(_selectedLotStatusText, value, StringComparison.Ordinal)) return;
                SetProperty(ref _selectedLotStatusText, value, () => SelectedLotStatusText);
            }
        }

        public string SelectedEmployeeText
        {
            get => _selectedEmployeeText;
            set
            {
                if (string.Equals(_selectedEmployeeText, value, StringComparison.Ordinal)) return;
                SetProperty(ref _selectedEmployeeText, value, () => SelectedEmployeeText);
            }
        }

        public string SelectedEmployeeID
        {
            get => _selectedEmployeeID;
            set
            {
                if (string.Equals(_selectedEmployeeID, value, StringComparison.Ordinal)) return;
                SetProperty(ref _selectedEmployeeID, value, () => SelectedEmployeeID);
            }
        }

        public string RFIDTagNumber
        {
            get => _rFIDTagNumber;
            set
            {
                if (string.Equals(_rFIDTagNumber, value, StringComparison.Ordinal)) return;
                SetProperty(ref _rFIDTagNumber, value, () => RFIDTagNumber);
            }
        }

        public string SelectedAssetText
        {
            get => _selectedAssetText;
            set
            {
                if (string.Equals(_selectedAssetText, value, StringComparison.Ordinal)) return;
                SetProperty(ref _selectedAssetText, value, () => SelectedAssetText);
            }
        }

        public string SelectedLocationID
        {
            get => _selectedLocationID;
            set
            {
                if (string.Equals(_selectedLocationID, value, StringComparison.Ordinal)) return;
                SetProperty(ref _selectedLocationID, value, () => SelectedLocationID);
            }
        }

        public string SelectedAssetID
        {
            get => _selectedAssetID;
            set
            {
                if (string.Equals(_selectedAssetID, value, StringComparison.Ordinal)) return;
                SetProperty(ref _selectedAssetID, value, () => SelectedAssetID);
            }
        }

        public string SelectedProductID
        {
            get => _selectedProductID;
            set
            {
                if (string.Equals(_selectedProductID, value, StringComparison.Ordinal)) return;
                SetProperty(ref _selectedProductID, value, () => SelectedProductID);
            }
        }

        public string ContainerText
        {
            get => _containerText;
            set
            {
                if (string.Equals(_containerText, value, StringComparison.Ordinal)) return;
                SetProperty(ref _containerText, value, () => ContainerText);
            }
        }

        public string SelectedQuantity
        {
            get => _s1electedQuantity;
            set
            {
                if (string.Equals(_s1electedQuantity, value, StringComparison.Ordinal)) return;
                SetProperty(ref _s1electedQuantity, value, () => SelectedQuantity);
            }
        }

        public string LotNumber
        {
            get => _lotNumber;
            set
            {
                if (string.Equals(_lotNumber, value, StringComparison.Ordinal)) return;
                SetProperty(ref _lotNumber, value, () => LotNumber);
            }
        }

        public bool IsRFIDTagVisible
        {
            get => _isRFIDTagVisible;
            set
            {
                if (_isRFIDTagVisible == value) return;
                _isRFIDTagVisible = value;
                RaisePropertyChanged(() => IsRFIDTagVisible);
            }
        }

        public bool IsTypeVisible
        {
            get => _isTypeVisible;
            set
            {
                if (_isTypeVisible == value) return;
                _isTypeVisible = value;
                RaisePropertyChanged(() => IsTypeVisible);
            }
        }

        public bool IsSelectItemVisible
        {
            get => _isSelectItemVisible;
            set
            {
                if (_isSelectItemVisible == value) return;
                _isSelectItemVisible = value;
                RaisePropertyChanged(() => IsSelectItemVisible);
            }
        }

        public bool IsSelectLocationVisible
        {
            get => _isSelectLocationVisible;
            set
            {
                if (_isSelectLocationVisible == value) return;
                _isSelectLocationVisible = value;
                RaisePropertyChanged(() => IsSelectLocationVisible);
            }
        }

        public bool IsContainerVisible
        {
            get => _isContainerVisible;
            set
            {
                if (_isContainerVisible == value) return;
                _isContainerVisible = value;
                RaisePropertyChanged(() => IsContainerVisible);
            }
        }

        public bool IsLotNumberVisible
        {
            get => _isLotNumberVisible;
            set
            {
                if (_isLotNumberVisible == value) return;
                _isLotNumberVisible = value;
                RaisePropertyChanged(() => IsLotNumberVisible);
            }
        }

        public bool IsQuantityVisible
        {
            get => _isQuantityVisible;
            set
            {
                if (_isQuantityVisible == value) return;
                _isQuantityVisible = value;
                RaisePropertyChanged(() => IsQuantityVisible);
            }
        }

        public bool IsSelectLotStatusVisible
        {
            get => _isSelectLotStatusVisible;
            set
            {
                if (_isSelectLotStatusVisible == value) return;
                _isSelectLotStatusVisible = value;
                RaisePropertyChanged(() => IsSelectLotStatusVisible);
            }
        }

        public bool IsSelectAssetVisible
        {
            get => _isSelectAssetVisible;
            set
            {
                if (_isSelectAssetVisible == value) return;
                _isSelectAssetVisible = value;
                RaisePropertyChanged(() => IsSelectAssetVisible);
            }
        }

        public bool IsItemVisible
        {
            get => _isItemVisible;
            set
            {
                if (_isItemVisible == value) return;
                _isItemVisible = value;
                RaisePropertyChanged(() => IsItemVisible);
            }
        }

        /// <summary>
        /// True only around the blocking EncodedTagID call in DeviceTrigger_Handler, so the view
        /// can show that a write is in progress. It is set from the worker thread that runs the
        /// encode.
        /// </summary>
        private bool isEncoding;

        public bool IsEncoding
        {
            get { return isEncoding; }
            set
            {
                if (isEncoding == value) { return; }
                isEncoding = value;
                RaisePropertyChanged(() => IsEncoding);
            }
        }

        /// <summary>
        /// ShowEncodeFailure shows this panel. It is cleared when the user dismisses it, when a
        /// press starts a new encode, after a successful encode, and when CommissionTag shows the
        /// pull-trigger prompt.
        /// </summary>
        public bool ShowEncodeError
        {
            get => _showEncodeError;
            set
            {
                if (_showEncodeError == value) return;
                _showEncodeError = value;
                RaisePropertyChanged(() => ShowEncodeError);
            }
        }

        public string EncodeErrorMessage
        {
            get => _encodeErrorMessage;
            set
            {
                if (string.Equals(_encodeErrorMessage, value, StringComparison.Ordinal)) return;
                _encodeErrorMessage = value;
                RaisePropertyChanged(() => EncodeErrorMessage);
            }
        }

        public string EncodeErrorDetail
        {
            get => _encodeErrorDetail;
            set
            {
                if (string.Equals(_encodeErrorDetail, value, StringComparison.Ordinal)) return;
                _encodeErrorDetail = value;
                RaisePropertyChanged(() => EncodeErrorDetail);
            }
        }

        /// <summary>
        /// A new command object is built on each read of the property. It only hides the error
        /// panel and leaves the message text in place.
        /// </summary>
        public IMvxCommand DismissEncodeErrorCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    ShowEncodeError = false;
                    RaisePropertyChanged(() => ShowEncodeError);
                });
            }
        }

        private bool _showPullTriggerPrompt;
        /// <summary>
        /// CommissionTag_Handler sets this when encoding is on and the fields are filled, telling
        /// the user to pull the trigger. DeviceTrigger_Handler hides it once a press passes
        /// validation.
        /// </summary>
        public bool ShowPullTriggerPrompt
        {
            get => _showPullTriggerPrompt;
            set
            {
                if (_showPullTriggerPrompt == value) return;
                _showPullTriggerPrompt = value;
                RaisePropertyChanged(() => ShowPullTriggerPrompt);
            }
        }

        public IMvxCommand DismissPullTriggerPromptCommand
        {
            get
            {
                return new MvxCommand(() =>
                {
                    ShowPullTriggerPrompt = false;
                    RaisePropertyChanged(() => ShowPullTriggerPrompt);
                });
            }
        }

        /// <summary>
        /// Builds the error panel from an encode result. The detail prefers the tag's new ID, then
        /// the reader's raw reason, then nothing. For example, DetectedTagId "E1" gives "Tag now
        /// reads as: E1" even when RawReason is set. The failure is reported with the current type
        /// before the panel is shown. Text properties are set on the calling worker thread and then
        /// announced again on the main thread together with the error tune.
        /// </summary>
        private void ShowEncodeFailure(EncodeResult result)
        {
            EncodeErrorMessage = EncodeFailureMessage(result);
            EncodeErrorDetail = !string.IsNullOrWhiteSpace(result.DetectedTagId)
                ? "Tag now reads as: " + result.DetectedTagId
                : string.IsNullOrWhiteSpace(result.RawReason)
                    ? string.Empty
                    : "Reader: " + result.RawReason;
            EncodeFailureReporter.Report(result.ErrorType, result.RawReason, _tagType, result.TagID, result.Rssi, result.TargetSeen, result.DetectedTagId);

            Device.BeginInvokeOnMainThread(() =>
            {
                DependencyService.Get<DS.IBeeper>().GenerateErrorTune();
                ShowEncodeError = true;
                RaisePropertyChanged(() => EncodeErrorMessage);
                RaisePropertyChanged(() => EncodeErrorDetail);
                RaisePropertyChanged(() => ShowEncodeError);
            });
        }

        /// <summary>
        /// Maps each listed error type to user guidance. Any other value gets the generic
        /// repositioning text.
        /// </summary>
        private static string FriendlyEncodeError(EncodeErrorType type)
        {
            switch (type)
            {
                case EncodeErrorType.InsufficientPower:
                    return "Not enough signal to write the tag. Move closer or increase the reader power, then pull the trigger to try again.";
                case EncodeErrorType.NoResponse:
                    return "The tag didn't respond. Point straight at the tag and keep your hand clear of the antenna - move closer or increase the reader power, then pull the trigger to try again.";
                case EncodeErrorType.Timeout:
                    return "Couldn't reach the tag in time. Hold the reader steady on the tag, move closer or increase the reader power, then pull the trigger to try again.";
                case EncodeErrorType.ReaderNotConnected:
                    return "The reader isn't connected. Reconnect the reader, then pull the trigger to try again.";
                case EncodeErrorType.NextTagIdFetchFailed:
                    return "Couldn't get the next tag ID from the server. Check your connection, then pull the trigger to try again.";
                case EncodeErrorType.DatabaseUpdateFailed:
                    return "The tag was written but couldn't be saved on the device. Pull the trigger to try again.";
                case EncodeErrorType.PartialWrite:
                    return "This tag was only partially encoded and its ID changed. Re-scan the tags to pick it up under its new ID, then encode it again.";
                default:
                    return "Couldn't encode the tag. Reposition the reader, move closer or increase the reader power, then pull the trigger to try again.";
            }
        }

        // Prefer a precise explanation when the SDK gives enough signal to distinguish the cause:
        // the locate confirmed the tag isn't near the reader at all, or its signal is known to be
        // too weak at this setting. Fall back to the generic per-error guidance otherwise.
        private static string EncodeFailureMessage(EncodeResult result)
        {
            // Partial writes are checked first, so their re-scan guidance wins even when the
            // locate data would also produce a distance or signal message.
            if (result.ErrorType == EncodeErrorType.PartialWrite)
            {
                return "This tag was only partially encoded, so its ID changed and the app can no longer match it. Re-scan the tags to pick it up under its new ID, then encode it again.";
            }

            // Checked before signal strength, so a tag the locate reported as not seen gets the
            // not-nearby message whatever Rssi holds.
            if (result.TargetSeen == false)
            {
                return "Can't reach that tag as it wasn't detected nearby. Move closer or increase the reader power, and make sure you're encoding the tag in your hand, not one elsewhere in the area.";
            }

            // Only a seen target with a known reading below App.COMMISSIONING_RSSI_FLOOR gets the
            // weak-signal text. Example with a floor of -70: an Rssi of -75 gives "Weak signal
            // from the tag (-75 dBm)...", while -65 or a missing reading falls through to
            // FriendlyEncodeError.
            if (result.TargetSeen == true && result.Rssi.HasValue && result.Rssi.Value < App.COMMISSIONING_RSSI_FLOOR)
            {
                return $"Weak signal from the tag ({result.Rssi.Value} dBm). Move closer or increase the reader power, then pull the trigger to try again.";
            }

            return FriendlyEncodeError(result.ErrorType);
        }

        /// <summary>
        /// Only trigger events are handled, and only while the gate is open. Other event names from
        /// the reader are ignored here.
        /// </summary>
        private void ZebraRFIDEvent_Handler(ZebraRFIDEventMessages zebraEventArgs)
        {
            if (zebraEventArgs.EventName == "DeviceTrigger" && IsTriggerPressEnabled)
            {
                DeviceTrigger_Handler(zebraEventArgs);
            }
        }

        /// <summary>
        /// Handles a trigger press. It closes the gate, then on a worker thread reloads settings
        /// and validates the chosen type's fields. It encodes the tag when in single or
        /// one-at-a-time mode, and commissions on success. Releases are ignored because only
        /// "Pressed" is acted on. The outer catch covers only failures before the worker task
        /// starts; the OnlyOnFaulted continuation handles faults inside it.
        /// </summary>
        private void DeviceTrigger_Handler(ZebraRFIDEventMessages deviceTriggerEventArgs)
        {
            try
            {
                if (deviceTriggerEventArgs.EventState == "Pressed" && IsTriggerPressEnabled)
                {
                    IsTriggerPressEnabled = false;
                    Task.Run(() =>
                    {
                        // Settings are reloaded on each press and waited on synchronously. This
                        // blocks only the worker thread, and the fresh EncodeWhenCommissioning
                        // value decides whether the press does anything.
                        var deviceSetting = _provisioningBAO.LoadSettings().GetAwaiter().GetResult();
                        if (Convert.ToBoolean(deviceSetting.EncodeWhenCommissioning))
                        {
                            bool isFieldsValidated = false;
                            // Uses the same rules as AreRequiredFieldsEntered. An empty or unknown
                            // type leaves the flag false, so the press ends with the
                            // required-fields toast.
                            switch (_tagType)
                            {
                                case "ASSET":
                                    isFieldsValidated = ValidateAssetCommissioning();
                                    break;
                                case "LOCATION":
                                    isFieldsValidated = ValidateLocationCommissioning();
                                    break;
                                case "PRODUCT":
                                    isFieldsValidated = ValidateProductCommissioning();
                                    break;
                                case "EMPLOYEE":
                                    if (!string.IsNullOrEmpty(SelectedEmployeeID))
                                    {
                                        isFieldsValidated = true;
                                    }
                                    break;
                            }

                            if (!isFieldsValidated)//If fields are not entered then don't Encode
                            {
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    DependencyService.Get<DS.IToast>().ErrorShowLong("Please enter the required fields.");
                                    IsTriggerPressEnabled = true;
                                    RaisePropertyChanged(() => IsTriggerPressEnabled);
                                });
                                return;
                            }

                            //All the fields needed to Commission a tag are validated hence Encode the tag
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                ShowEncodeError = false;
                                RaisePropertyChanged(() => ShowEncodeError);
                                ShowPullTriggerPrompt = false;
                                RaisePropertyChanged(() => ShowPullTriggerPrompt);
                            });

                            //Encoding when a single Tag encounters
                            if (_info.IsSingleTag)
                            {
                                // Single-tag mode encodes _tagID. On success, the new ID replaces
                                // _tagID, RFIDTagNumber and CurrentIndividualTagText, so the
                                // commission that follows uses the written ID. isFieldsValidated
                                // is reused to carry the encode outcome.
                                IsEncoding = true;
                                RaisePropertyChanged(() => IsEncoding);
                                var res = _iTagCommissionBAO.EncodedTagID(_tagID, deviceSetting).GetAwaiter().GetResult();
                                IsEncoding = false;
                                RaisePropertyChanged(() => IsEncoding);
                                isFieldsValidated = res.Success;
                                if (isFieldsValidated)
                                {
                                    _tagID = res.TagID;
                                    RFIDTagNumber = res.TagID;
                                    CurrentIndividualTagText = res.TagID;
                                }
                                else
                                {
                                    ShowEncodeFailure(res);
                                }
                            }

                            //Encoding when a Individual Tag encounters
                            else if (!_info.IsAltogether)
                            {
                                IsEncoding = true;
                                RaisePropertyChanged(() => IsEncoding);
                                // One-at-a-time mode encodes the current tag. On success, the old
                                // ID is removed from ListOfTags and the new one appended at the
                                // end, on the main thread because the collection is bound to the
                                // view. The commission post further down is queued after this one,
                                // so it sees the new current ID.
                                var res = _iTagCommissionBAO.EncodedTagID(CurrentIndividualTagText, deviceSetting).GetAwaiter().GetResult();
                                IsEncoding = false;
                                RaisePropertyChanged(() => IsEncoding);
                                isFieldsValidated = res.Success;
                                if (isFieldsValidated)
                                {
                                    // The old ID is captured before posting because
                                    // CurrentIndividualTagText changes inside the posted action.
                                    var previousTagId = CurrentIndividualTagText;
                                    Device.BeginInvokeOnMainThread(() =>
                                    {
                                        ListOfTags.Remove(previousTagId);
                                        ListOfTags.Add(res.TagID);
                                        CurrentIndividualTagText = res.TagID;
                                        RaisePropertyChanged(() => CurrentIndividualTagText);
                                    });
                                }
                                else
                                {
                                    ShowEncodeFailure(res);
                                }
                            }
                            // In altogether mode neither encode branch runs, so the flag still
                            // holds the validation result and the tags are commissioned under
                            // their existing IDs. On success, the gate reopens only after
                            // ExecuteTagCommision finishes, so presses during the commission are
                            // ignored.
                            if (isFieldsValidated)
                            {
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    ShowEncodeError = false;
                                    RaisePropertyChanged(() => ShowEncodeError);
                                    DependencyService.Get<DS.IBeeper>().GenerateBeep();//Beep Sound
                                    await ExecuteTagCommision();
                                    IsTriggerPressEnabled = true;
                                    RaisePropertyChanged(() => IsTriggerPressEnabled);
                                });
                            }
                            else
                            {
                                Device.BeginInvokeOnMainThread(() =>
                                {
                                    IsTriggerPressEnabled = true;
                                    RaisePropertyChanged(() => IsTriggerPressEnabled);
                                });
                            }
                        }
                        else
                        {
                            Device.BeginInvokeOnMainThread(() =>
                            {
                                IsTriggerPressEnabled = true;
                                RaisePropertyChanged(() => IsTriggerPressEnabled);
                            });
                        }
                    }).ContinueWith(t => Device.BeginInvokeOnMainThread(() =>
                    {
                        // Runs only if the worker task throws, reopening the gate so a failed
                        // press does not leave the trigger locked.
                        IsTriggerPressEnabled = true;
                        RaisePropertyChanged(() => IsTriggerPressEnabled);
                    }), TaskContinuationOptions.OnlyOnFaulted);
                }
            }
            catch (Exception)
            {
                // Reached only by failures before the worker task is started. The gate is set on
                // the calling thread.
                IsTriggerPressEnabled = true;
            }
        }

        /// <summary>
        /// Restores the last location text and Location object from App statics. SelectedLocationID
        /// is not restored, so only the text and _location carry over.
        /// </summary>
        private void SetLastLocation()
        {
            if (!string.IsNullOrEmpty(App.APP_LAST_LOCATION_SELECTED_TEXT))
            {
                SelectedLocationText = App.APP_LAST_LOCATION_SELECTED_TEXT;
                RaisePropertyChanged(() => SelectedLocationText);
                _location = App.APP_LAST_LOCATION_SELECTED;
            }
        }

        /// <summary>
        /// Builds the five-level Location from a picker message and uses the combined location
        /// string as both the shown text and the ID. For products, choosing a location also reveals
        /// lot number and lot status. This matches BindProduct, which shows them only once the
        /// location text differs from its placeholder.
        /// </summary>
        private void LocationString_Handler(LocationStringMessage objectLocation)
        {
            _location = new Location()
            {
                Level1 = objectLocation.primaryLocation,
                Level2 = objectLocation.facility,
                Level3 = objectLocation.building,
                Level4 = objectLocation.area,
                Level5 = objectLocation.level5
            };
            SelectedLocationText = objectLocation.locationString;
            SelectedLocationID = objectLocation.locationString;
            if (_tagType == "PRODUCT")
            {
                IsLotNumberVisible = true;
                IsSelectLotStatusVisible = true;
            }
            RaisePropertyChanged(() => SelectedLocationText);
            RaisePropertyChanged(() => IsLotNumberVisible);
            RaisePropertyChanged(() => IsSelectLotStatusVisible);
        }

        /// <summary>
        /// The event arguments are ignored, because filtering reads the SearchedEmployee text bound
        /// from the view. Each read of this property builds a new command.
        /// </summary>
        public IMvxAsyncCommand<Xamarin.Forms.TextChangedEventArgs> FilterEmployee => new MvxAsyncCommand<Xamarin.Forms.TextChangedEventArgs>((NamedArgs) => FilterEmployee_Handler(NamedArgs));

        private async Task FilterEmployee_Handler(Xamarin.Forms.TextChangedEventArgs args)
        {
            try
            {
                // Debounces the search: the previous delay's source is cancelled and a 500 ms
                // delay starts on the new one. Example: keystrokes at 0 ms and 300 ms cancel the
                // first delay, and BindEmployees runs once near 800 ms. A cancelled delay cancels
                // the OnlyOnRanToCompletion continuation, and the exception from the await is
                // swallowed below. The await finishes once BindEmployees has started, not
                // finished.
                var cts = Interlocked.Exchange(ref _throttleCts, new CancellationTokenSource());
                cts.Cancel();
                await Task.Delay(TimeSpan.FromMilliseconds(500), _throttleCts.Token)
                    .ContinueWith(async task => await BindEmployees(), CancellationToken.None, TaskContinuationOptions.OnlyOnRanToCompletion, TaskScheduler.FromCurrentSynchronizationContext());
            }
            catch
            {
                //ignored
            }
        }

        /// <summary>
        /// Shows a two-option action sheet and discards the chosen button.
        /// </summary>
        public MvxAsyncCommand ShowAlertComm => new MvxAsyncCommand(() => ShowAlert_Handler());

        private async Task ShowAlert_Handler()
        {
            await Application.Current.MainPage.DisplayActionSheet("ActionSheet: SavePhoto?", null, null, "Photo Roll", "Email");
        }

        public MvxCommand SelectItemCommand => new MvxCommand(SelectItemCommand_Handler);
        /// <summary>
        /// Shared guard for SelectItem, SelectLocation, SelectLotStatus and BackPress, so a double
        /// tap or a second command during a navigation is ignored. Each handler clears it in a
        /// finally block.
        /// </summary>
        private bool _isNavigating;

        private void SelectItemCommand_Handler()
        {
            if (_isNavigating)
            {
                return;
            }
            _isNavigating = true;
            // The busy indicator is posted to the main thread while navigation proceeds on a
            // worker thread. The finally block below clears it from that worker thread.
            Device.BeginInvokeOnMainThread(async () =>
            {
                IsBusy = true;
                await RaisePropertyChanged(nameof(IsBusy));
            });
            Task.Run(async () =>
            {
                try
                {
                    // Passes _tagType as the search parameter. The chosen item comes back as an
                    // ItemMessage, whose ItemType cases in SelectedItem_Handler match the
                    // parameters these commands send. Navigate completes once the search page is
                    // shown, so the guard is released then, not when the user picks.
                    await _navigationService.Navigate<SearchItemViewModel, string>(_tagType);
                }
                finally
                {
                    IsBusy = false;
                    await RaisePropertyChanged(nameof(IsBusy));
                    _isNavigating = false;
                }
            });
        }

        public MvxCommand SelectLocationCommand => new MvxCommand(SelectLocationCommand_Handler);

        private void SelectLocationCommand_Handler()
        {
            if (_isNavigating)
            {
                return;
            }
            _isNavigating = true;
            Device.BeginInvokeOnMainThread(async () =>
            {
                IsBusy = true;
                await RaisePropertyChanged(nameof(IsBusy));
            });
            Task.Run(async () =>
            {
                try
                {
                    // Requests "LOCATION" whatever the current type is. SelectedItem_Handler has a
                    // matching "LOCATION" case that fills SelectedLocationText and
                    // SelectedLocationID.
                    await _navigationService.Navigate<SearchItemViewModel, string>("LOCATION");
                }
                finally
                {
                    IsBusy = false;
                    await RaisePropertyChanged(nameof(IsBusy));
                    _isNavigating = false;
                }
            });
        }

        public MvxAsyncCommand SelectLotStatusCommand => new MvxAsyncCommand(() => SelectLotStatusCommand_Handler());

        /// <summary>
        /// Navigates from the calling thread and awaits directly, without the busy indicator the
        /// other pickers use. SelectedItem_Handler stores the returned key as
        /// SelectedLotStatusText.
        /// </summary>
        private async Task SelectLotStatusCommand_Handler()
        {
            if (_isNavigating)
            {
                return;
            }
            _isNavigating = true;
            try
            {
                await _navigationService.Navigate<SearchItemViewModel, string>("LotStatus");
            }
            finally
            {
                _isNavigating = false;
            }
        }

        public MvxAsyncCommand ToggleTagType => new MvxAsyncCommand(() => ToggleTagType_Handler());

        /// <summary>
        /// Only flips the dropdown. Choosing an entry goes through SelectTagType, which closes it
        /// again.
        /// </summary>
        private async Task ToggleTagType_Handler()
        {
            ShowTypeDropdown = !ShowTypeDropdown;
            await RaisePropertyChanged(nameof(ShowTypeDropdown));
        }

        public MvxAsyncCommand CommissionTag => new MvxAsyncCommand(() => CommissionTag_Handler());

        /// <summary>
        /// With encoding off, the button commissions straight away. With encoding on, it only
        /// validates and shows the pull-trigger prompt; the encode and commission then happen in
        /// DeviceTrigger_Handler when the trigger is pressed.
        /// </summary>
        private async Task CommissionTag_Handler()
        {
            if (!IsEncodingEnabled)
            {
                await ExecuteTagCommision();
            }
            else
            {
                if (!AreRequiredFieldsEntered())
                {
                    DependencyService.Get<DS.IToast>().ErrorShowLong("Please enter the required fields.");
                    return;
                }
                ShowEncodeError = false;
                RaisePropertyChanged(() => ShowEncodeError);
                ShowPullTriggerPrompt = true;
                RaisePropertyChanged(() => ShowPullTriggerPrompt);
            }
        }

        /// <summary>
        /// Checks the required fields for each type. An empty or unrecognized type counts as
        /// incomplete, so with encoding on the prompt is not shown for it.
        /// </summary>
        private bool AreRequiredFieldsEntered()
        {
            switch (_tagType)
            {
                case "ASSET":
                    return ValidateAssetCommissioning();
                case "LOCATION":
                    return ValidateLocationCommissioning();
                case "PRODUCT":
                    return ValidateProductCommissioning();
                case "EMPLOYEE":
                    return !string.IsNullOrEmpty(SelectedEmployeeID);
                default:
                    return false;
            }
        }

        /// <summary>
        /// Dispatches to the routine for the input mode, but only once a type has been chosen.
        /// While TagTypeText still reads "Type", only a toast is shown. Choosing the empty type
        /// sets TagTypeText to "Not Mapped", so it passes this check.
        /// </summary>
        private async Task ExecuteTagCommision()
        {
            if (TagTypeText != defaultTagTypetText)
            {
                if (_info.IsSingleTag)
                {
                    await SingleTagCommission();
                }
                else if (_info.IsAltogether)
                {
                    await MultipleAltogetherTagCommission();
                }
                else
                {
                    await MultipleIndividualTagCommission();
                }
            }
            else
            {
                DependencyService.Get<DS.IToast>().ErrorShowLong("Please select commission type");
            }
        }

        /// <summary>
        /// Commissions _tagID with the chosen type. Asset, location and product validate first and
        /// clear the busy state on failure; employee commissions without a field check. An empty
        /// type reaches the default branch and is sent through the asset call with whatever asset
        /// ID is set.
        /// </summary>
        private async Task SingleTagCommission()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                IsBusy = true;
                await RaisePropertyChanged(nameof(IsBusy));
            });
            CommissionResponseMessage tagCommissionResult;
            switch (_tagType)
            {
                case "ASSET":
                    if (!ValidateAssetCommissioning())
                    {
                        DependencyService.Get<DS.IToast>().ErrorShowLong("Please enter required fields.");
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            IsBusy = false;
                            await RaisePropertyChanged(nameof(IsBusy));
                        });
                        return;
                    }
                    tagCommissionResult = await _iTagCommissionBAO.CommissionAssetTag(_tagID, SelectedAssetID, _location, SelectedQuantity);
                    break;
                case "LOCATION":
                    if (!ValidateLocationCommissioning())
                    {
                        DependencyService.Get<DS.IToast>().ErrorShowLong("Please enter required fields.");
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            IsBusy = false;
                            await RaisePropertyChanged(nameof(IsBusy));
                        });
                        return;
                    }
                    tagCommissionResult = await _iTagCommissionBAO.CommissionLocationTag(_tagID, _location);
                    break;
                case "EMPLOYEE":
                    // The employee branch clears busy right after the call, before the status
                    // handling below, which clears it again.
                    tagCommissionResult = await _iTagCommissionBAO.CommissionEmployeeTag(_tagID, SelectedEmployeeID);
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        IsBusy = false;
                        await RaisePropertyChanged(nameof(IsBusy));
                    });
                    break;
                case "PRODUCT":
                    if (!ValidateProductCommissioning())
                    {
                        DependencyService.Get<DS.IToast>().ErrorShowLong("Please enter required fields.");
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            IsBusy = false;
                            await RaisePropertyChanged(nameof(IsBusy));
                        });
                        return;
                    }
                    // A lot status left at its placeholder is sent as an empty string rather than
                    // the placeholder text.
                    var selectedLotStatus = SelectedLotStatusText == defaultLotStatusText ? string.Empty : SelectedLotStatusText;
                    tagCommissionResult = await _iTagCommissionBAO.CommissionProductTag(_tagID, SelectedProductID, LotNumber, selectedLotStatus, _location, SelectedQuantity, ContainerText);
                    break;
                default:
                    tagCommissionResult = await _iTagCommissionBAO.CommissionAssetTag(_tagID, SelectedAssetID, _location, SelectedQuantity);
                    break;
            }

            // The result is acted on only when it exists and its Status is not "001". In that case
            // App.APP_COMMISSIONED_TAGS is replaced by a list holding just this tag. A success
            // toast is shown when the trimmed status contains "SUCCESSFULLY MAPPED", an error
            // toast otherwise, and the view closes. A null result or "001" leaves the view open,
            // with busy cleared below.
            if (tagCommissionResult != null && tagCommissionResult.Status != "001")
            {
                var tagCommissionedMessage = tagCommissionResult.Status.Trim();
                App.APP_COMMISSIONED_TAGS = new List<string> { _tagID };

                if (tagCommissionedMessage.Contains("SUCCESSFULLY MAPPED"))
                {
                    DependencyService.Get<DS.IToast>().SuccessShowLong(tagCommissionedMessage);
                }
                else
                {
                    DependencyService.Get<DS.IToast>().ErrorShowLong(tagCommissionedMessage);
                }

                IsBusy = false;

                App.LATEST_ENCODED_TAGID_ID = _tagID; // to store the TagID in LATEST_ENCODED_TAGID_ID
                await RaisePropertyChanged(nameof(IsBusy));
                await _navigationService.Close(this);
            }
            IsBusy = false;
            await RaisePropertyChanged(nameof(IsBusy));
        }

        /// <summary>
        /// Commissions each tag in the batch in order, filling one result row per tag. Validation
        /// runs inside the loop, so a missing field returns at the first tag before any call is
        /// made. tagIndex advances with the foreach, so MultipleTagIds[tagIndex] is the same ID as
        /// item.
        /// </summary>
        private async Task MultipleAltogetherTagCommission()
        {
            await Task.Run(() => SetupAltogetherPopMessageTemplate());
            var tagIndex = 0;
            foreach (var item in _info.MultipleTagIds)
            {
                CommissionResponseMessage tagCommissionResult;
                switch (_tagType)
                {
                    case "ASSET":
                        if (!ValidateAssetCommissioning())
                        {
                            DependencyService.Get<DS.IToast>().ErrorShowLong("Please enter required fields.");
                            return;
                        }
                        ShowResponsePopup = true;
                        await RaisePropertyChanged(nameof(ShowResponsePopup));
                        tagCommissionResult = await _iTagCommissionBAO.CommissionAssetTag(_info.MultipleTagIds[tagIndex], SelectedAssetID, _location, SelectedQuantity);
                        break;
                    case "LOCATION":
                        if (!ValidateLocationCommissioning())
                        {
                            DependencyService.Get<DS.IToast>().ErrorShowLong("Please enter required fields.");
                            return;
                        }
                        ShowResponsePopup = true;
                        await RaisePropertyChanged(nameof(ShowResponsePopup));
                        tagCommissionResult = await _iTagCommissionBAO.CommissionLocationTag(_info.MultipleTagIds[tagIndex], _location);
                        break;
                    case "EMPLOYEE":
                        ShowResponsePopup = true;
                        await RaisePropertyChanged(nameof(ShowResponsePopup));
                        tagCommissionResult = await _iTagCommissionBAO.CommissionEmployeeTag(_info.MultipleTagIds[tagIndex], SelectedEmployeeID);
                        break;
                    case "PRODUCT":
                        if (!ValidateProductCommissioning())
                        {
                            DependencyService.Get<DS.IToast>().ErrorShowLong("Please enter required fields.");
                            return;
                        }
                        ShowResponsePopup = true;
                        await RaisePropertyChanged(nameof(ShowResponsePopup));
                        var selectedLotStatus = SelectedLotStatusText == defaultLotStatusText ? string.Empty : SelectedLotStatusText;
                        tagCommissionResult = await _iTagCommissionBAO.CommissionProductTag(_info.MultipleTagIds[tagIndex], SelectedProductID, LotNumber, selectedLotStatus, _location, SelectedQuantity, ContainerText);
                        break;
                    default:
                        tagCommissionResult = await _iTagCommissionBAO.CommissionAssetTag(_info.MultipleTagIds[tagIndex], SelectedAssetID, _location, SelectedQuantity);
                        break;
                }
                // A null result leaves the row's message null; otherwise the trimmed status text
                // becomes the message.
                var tagCommissionedMessage = tagCommissionResult?.Status.Trim();
                await Task.Run(async () =>
                {
                    // The list is copied, the matching row updated, and a new collection assigned
                    // so the binding sees a new instance. With a duplicated ID, FirstOrDefault
                    // finds the first row each time, so both results land there.
                    var result = CommissionResponses.ToList();
                    result.FirstOrDefault(x => x.TagId == item).ResponseMessage = tagCommissionedMessage;
                    CommissionResponses = new ObservableCollection<TagCommissionResponses>(result);
                    await RaisePropertyChanged(nameof(CommissionResponses));
                });
                // The shared list is created on first use. Each tag is appended after its result
                // row is updated, whether the call succeeded, failed or returned null.
                if (App.APP_COMMISSIONED_TAGS == null)
                {
                    App.APP_COMMISSIONED_TAGS = new List<string>();
                }
                App.APP_COMMISSIONED_TAGS.Add(item);
                tagIndex++;
            }
        }

        /// <summary>
        /// Commissions the current tag in one-at-a-time mode and then moves on. A result row is
        /// created for the tag if missing, the commission is sent, and the row gets the status. The
        /// tag then joins App.APP_COMMISSIONED_TAGS, and the next tag is the first entry of
        /// ListOfTags not yet in that list. When none is left, the view closes after a pause.
        /// </summary>
        private async Task MultipleIndividualTagCommission()
        {
            await Task.Run(() =>
            {
                var result = new List<TagCommissionResponses>();
                if (CommissionResponses != null && CommissionResponses.Count() > 0)
                {
                    result = CommissionResponses.ToList();
                }

                // A row is added only when none exists for the current ID, so commissioning the
                // same current tag again updates its existing row instead of adding another.
                if (result.Count(x => x.TagId == CurrentIndividualTagText) == 0)
                {
                    result.Add(new TagCommissionResponses
                    {
                        TagId = CurrentIndividualTagText,
                    });
                }
                CommissionResponses = new ObservableCollection<TagCommissionResponses>(result);
                RaisePropertyChanged(() => CommissionResponses);
            });
            CommissionResponseMessage tagCommissionResult;

            switch (_tagType)
            {
                case "ASSET":
                    if (!ValidateAssetCommissioning())
                    {
                        DependencyService.Get<DS.IToast>().ErrorShowLong("Please enter required fields.");
                        return;
                    }
                    ShowResponsePopup = true;
                    await RaisePropertyChanged(nameof(ShowResponsePopup));
                    tagCommissionResult = await _iTagCommissionBAO.CommissionAssetTag(CurrentIndividualTagText, SelectedAssetID, _location, SelectedQuantity);
                    break;
                case "LOCATION":
                    if (!ValidateLocationCommissioning())
                    {
                        DependencyService.Get<DS.IToast>().ErrorShowLong("Please enter required fields.");
                        return;
                    }
                    ShowResponsePopup = true;
                    await RaisePropertyChanged(nameof(ShowResponsePopup));
                    tagCommissionResult = await _iTagCommissionBAO.CommissionLocationTag(CurrentIndividualTagText, _location);
                    break;
                case "EMPLOYEE":
                    ShowResponsePopup = true;
                    await RaisePropertyChanged(nameof(ShowResponsePopup));
                    tagCommissionResult = await _iTagCommissionBAO.CommissionEmployeeTag(CurrentIndividualTagText, SelectedEmployeeID);
                    break;
                case "PRODUCT":
                    if (!ValidateProductCommissioning())
                    {
                        DependencyService.Get<DS.IToast>().ErrorShowLong("Please enter required fields.");
                        return;
                    }
                    ShowResponsePopup = true;
                    await RaisePropertyChanged(nameof(ShowResponsePopup));
                    var selectedLotStatus = SelectedLotStatusText == defaultLotStatusText ? string.Empty : SelectedLotStatusText;
                    tagCommissionResult = await _iTagCommissionBAO.CommissionProductTag(CurrentIndividualTagText, SelectedProductID, LotNumber, selectedLotStatus, _location, SelectedQuantity, ContainerText);
                    break;
                default:
                    tagCommissionResult = await _iTagCommissionBAO.CommissionAssetTag(CurrentIndividualTagText, SelectedAssetID, _location, SelectedQuantity);
                    break;
            }
            var tagCommissionedMessage = tagCommissionResult?.Status.Trim();
            await Task.Run(async () =>
            {
                var result = new List<TagCommissionResponses>();
                result = CommissionResponses.ToList();
                // The row exists because the first Task.Run above added it for this ID.
                result.FirstOrDefault(x => x.TagId == CurrentIndividualTagText).ResponseMessage = tagCommissionedMessage;
                CommissionResponses = new ObservableCollection<TagCommissionResponses>(result);
                await RaisePropertyChanged(nameof(CommissionResponses));
            });
            if (App.APP_COMMISSIONED_TAGS == null)
            {
                App.APP_COMMISSIONED_TAGS = new List<string>();
            }
            App.APP_COMMISSIONED_TAGS.Add(CurrentIndividualTagText);

            // Example: with ListOfTags [A, B, C] and an empty commissioned list, after A the list
            // is [A], the next tag is B and the counter reads "Commissioning : 2/3". The counter
            // counts every entry in App.APP_COMMISSIONED_TAGS. ShowType returns to the type
            // chooser so the next tag can take its own type.
            var nextTagToCommission = ListOfTags.Where(x => !App.APP_COMMISSIONED_TAGS.Contains(x)).FirstOrDefault();
            if (nextTagToCommission != null)
            {
                CurrentIndividualTagText = nextTagToCommission;
                await RaisePropertyChanged(nameof(CurrentIndividualTagText));
                IterationCounterText = $"Commissioning : {App.APP_COMMISSIONED_TAGS.Count() + 1}/{ListOfTags.Count()}";
                await RaisePropertyChanged(nameof(IterationCounterText));
                ShowType = true;
                await RaisePropertyChanged(nameof(ShowType));
            }
            else
            {
                // Blocks the current thread for 2000 ms, then closes the view.
                System.Threading.Thread.Sleep(2000);
                await _navigationService.Close(this);
            }
        }

        private async Task ToggleTagList()
        {
            ShowTagList = !ShowTagList;
            await RaisePropertyChanged(nameof(ShowTagList));
        }

        /// <summary>
        /// Seeds CommissionResponses with one row per batch tag and no message, so
        /// MultipleAltogetherTagCommission can fill each row by TagId as results arrive. It runs on
        /// a worker thread through Task.Run.
        /// </summary>
        private void SetupAltogetherPopMessageTemplate()
        {
            CommissionResponses = new ObservableCollection<TagCommissionResponses>();
            foreach (var item in _info.MultipleTagIds)
            {
                CommissionResponses.Add(new TagCommissionResponses
                {
                    TagId = item,
                });
            }
            RaisePropertyChanged(() => CommissionResponses);
        }

        /// <summary>
        /// Hides the results popup and re-applies the current type without waiting for it, which
        /// resets field visibility and the item text. In altogether mode the view also closes;
        /// single and one-at-a-time modes stay open.
        /// </summary>
        public IMvxCommand CloseErrorPopup => new MvxCommand(() =>
        {
            ShowResponsePopup = false;
            RaisePropertyChanged(() => ShowResponsePopup);
            SelectTagType_Handler(_tagType).GetAwaiter();
            if (!_info.IsSingleTag)
            {
                if (_info.IsAltogether)
                {
                    _navigationService.Close(this);
                }
            }
        });

        private ObservableCollection<Employee> _employees = new ObservableCollection<Employee>();
        private ObservableCollection<string> _listOfTags = new ObservableCollection<string>();
        private bool _showEncodeError;
        private string _encodeErrorMessage;
        private string _encodeErrorDetail;
        private ObservableCollection<TagCommissionResponses> _commissionResponses = new ObservableCollection<TagCommissionResponses>();

        public IMvxAsyncCommand<Employee> EmployeeTapped => new MvxAsyncCommand<Employee>((employee) => EmployeeTapped_Handler(employee));

        /// <summary>
        /// Highlights the tapped employee by clearing every row's background and setting light gray
        /// on rows with the same UniqueID, then stores its ID. With encoding off, a confirmation
        /// names the employee and Yes commissions at once. With encoding on, only a toast tells the
        /// user to press the trigger, which then encodes and commissions.
        /// </summary>
        private async Task EmployeeTapped_Handler(Employee selectedEmployee)
        {
            Employees.ToList().ForEach(x =>
            {
                x.BackgroundColor = Color.Transparent;
                x.OnPropertyChanged("BackgroundColor");
            });
            // Matching uses UniqueID, so every list entry sharing the tapped employee's ID is
            // highlighted.
            Employees.ToList().Where(x => x.UniqueID == selectedEmployee.UniqueID).ToList().ForEach(x =>
            {
                x.BackgroundColor = Color.LightGray;
                x.OnPropertyChanged("BackgroundColor");
            });

            SelectedEmployeeID = selectedEmployee.UniqueID;
            await RaisePropertyChanged(nameof(SelectedEmployeeID));

            if (!IsEncodingEnabled)
            {
                var fullName = $"{selectedEmployee.FirstName} {selectedEmployee.LastName}";
                var msg = "Are you sure you want to commission " + fullName + "?";
                var result = await Application.Current.MainPage.DisplayAlert("Alert!", msg, "Yes", "No");
                if (result)
                {
                    await ExecuteTagCommision();
                }
            }
            else
            {
                DependencyService.Get<DS.IToast>().ErrorShowLong("Point Reader towards tag and press trigger to encode/commission");
            }
        }

        /// <summary>
        /// Messenger callback for the hardware back button. It is posted to the main thread and
        /// shares BackPress_Handler with the on-screen back command.
        /// </summary>
        private void NativeBackPress_Handler(CommissionNativeBackPress _bkPress)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                await BackPress_Handler();
            });
        }

        public MvxAsyncCommand BackPress => new MvxAsyncCommand(() => BackPress_Handler());

        /// <summary>
        /// Handles back in two steps. While a type's form is showing (ShowType false), back returns
        /// to the type chooser and resets the header and type flags. From the chooser, the mode's
        /// tags are added to App.APP_COMMISSIONED_TAGS and the view closes. The guard drops a back
        /// press that arrives during another navigation.
        /// </summary>
        private async Task BackPress_Handler()
        {
            if (_isNavigating)
            {
                return;
            }
            _isNavigating = true;
            try
            {
                if (!ShowType)
                {
                    ShowType = true;
                    IsAssetType = false;
                    IsLocationType = false;
                    IsProductType = false;
                    IsEmployeeType = false;
                    HeaderText = _defaultHeading;
                    await RaiseAllPropertiesChanged();
                }
                else
                {
                    if (_info.IsSingleTag)
                    {
                        // Requires App.APP_COMMISSIONED_TAGS to be non-null here; unlike the
                        // commission paths, this branch does not create it.
                        App.APP_COMMISSIONED_TAGS.Add(_tagID);
                    }
                    else
                    {
                        App.APP_COMMISSIONED_TAGS.AddRange(ListOfTags);
                    }

                    await _navigationService.Close(this);
                }
            }
            finally
            {
                _isNavigating = false;
            }
        }

        /// <summary>
        /// Reads employees from the local database. When none are stored, it syncs once and reads
        /// again if the sync reports success. The list is then filtered to names whose lower-case
        /// "first last" contains the trimmed lower-case search text, and sorted by first name.
        /// Example: the search " Ann" matches "Joanne Smith" because "joanne smith" contains "ann".
        /// </summary>
        private async Task BindEmployees()
        {
            var employees = await _employeeBAO.GetEmployeeFromLocalDB();
            // The count is checked on the local read, so a sync is attempted only when the local
            // table returns no employees. A failed sync keeps the empty list.
            if (employees.Count == 0)
            {
                var isEmployeeSynced = await _employeeBAO.SyncEmployeeToLocalDB();
                if (isEmployeeSynced)
                {
                    employees = await _employeeBAO.GetEmployeeFromLocalDB();
                }
            }

            Employees = new ObservableCollection<Employee>(employees.Where(emp => $"{emp.FirstName.ToLower()} { emp.LastName.ToLower()}".Contains(_searchedEmployee.ToLower().Trim())).OrderBy(x => x.FirstName).ToList());
            await RaisePropertyChanged(nameof(Employees));
        }

        public MvxAsyncCommand<string> SelectTagType => new MvxAsyncCommand<string>((type) => SelectTagType_Handler(type));

        /// <summary>
        /// Applies a chosen type. All type flags and field visibilities are reset, the type is
        /// saved in App.APP_LAST_SELECTED_COMMISSIONING_TAG_TYPE for the next visit, and the
        /// matching Bind method shows that type's fields. A value none of the cases match leaves
        /// TagTypeText and _tagType unchanged but still hides the chooser.
        /// RaiseAllPropertiesChanged re-announces everything at the end.
        /// </summary>
        private async Task SelectTagType_Handler(string type)
        {
            IsAssetType = false;
            IsLocationType = false;
            IsProductType = false;
            IsEmployeeType = false;

            ClearUI();

            App.APP_LAST_SELECTED_COMMISSIONING_TAG_TYPE = type;
            switch (type)
            {
                case "ASSET":
                    TagTypeText = "Asset";
                    _tagType = "ASSET";
                    BindAsset();
                    IsAssetType = true;
                    break;
                case "EMPLOYEE":
                    TagTypeText = "Employee";
                    _tagType = "EMPLOYEE";
                    BindEmployee();
                    IsEmployeeType = true;
                    break;
                case "LOCATION":
                    TagTypeText = "Location";
                    _tagType = "LOCATION";
                    BindLocation();
                    IsLocationType = true;
                    break;
                case "PRODUCT":
                    TagTypeText = "Product";
                    _tagType = "PRODUCT";
                    BindProduct();
                    IsProductType = true;
                    break;
                // An empty type string is a valid choice: it shows "Not Mapped", clears _tagType
                // and leaves no fields shown. Commissioning it later falls to the default asset
                // call.
                case "":
                    TagTypeText = "Not Mapped";
                    _tagType = "";
                    break;
            }
            ShowTypeDropdown = false;
            await RaisePropertyChanged(nameof(ShowTypeDropdown));

            // Inventory fields are hidden again when inventory commissioning is off, overriding
            // what the Bind method just showed. Example: an asset with inventory off ends with the
            // asset picker shown but quantity and location hidden. Before LoadSettings finishes
            // the flag is still false, so the fields are hidden then too.
            if (!IsInventoryCommissionEnabled)
            {
                IsSelectLotStatusVisible = false;
                IsLotNumberVisible = false;
                IsQuantityVisible = false;
                IsSelectLocationVisible = false;
                await RaisePropertyChanged(nameof(IsSelectLotStatusVisible));
                await RaisePropertyChanged(nameof(IsLotNumberVisible));
                await RaisePropertyChanged(nameof(IsQuantityVisible));
                await RaisePropertyChanged(nameof(IsSelectLocationVisible));
            }

            ShowType = false;
            await RaisePropertyChanged(nameof(ShowType));
            await RaisePropertyChanged(nameof(IsAssetType));
            await RaisePropertyChanged(nameof(IsLocationType));
            await RaisePropertyChanged(nameof(IsProductType));
            await RaisePropertyChanged(nameof(IsEmployeeType));
            await RaisePropertyChanged(nameof(TagTypeText));
            await RaiseAllPropertiesChanged();
        }

        /// <summary>
        /// Applies a picker selection by ItemType. Asset, location and product store ItemText for
        /// display and ItemKey as the ID. Lot status stores ItemKey as the displayed text, which
        /// the commission routines then send. Employee, empty and unlisted types are ignored.
        /// </summary>
        private void SelectedItem_Handler(ItemMessage item)
        {
            switch (item.SelectedItem.ItemType)
            {
                case "":
                case "EMPLOYEE":
                    break;
                case "ASSET":
                    SelectedAssetText = item.SelectedItem.ItemText;
                    SelectedAssetID = item.SelectedItem.ItemKey;
                    RaisePropertyChanged(() => SelectedAssetText);
                    break;
                case "LOCATION":
                    SelectedLocationText = item.SelectedItem.ItemText;
                    SelectedLocationID = item.SelectedItem.ItemKey;
                    RaisePropertyChanged(() => SelectedLocationText);
                    break;
                case "PRODUCT":
                    SelectedItemText = item.SelectedItem.ItemText;
                    SelectedProductID = item.SelectedItem.ItemKey;
                    RaisePropertyChanged(() => SelectedItemText);
                    break;
                case "LotStatus":
                    SelectedLotStatusText = item.SelectedItem.ItemKey;
                    RaisePropertyChanged(() => SelectedLotStatusText);
                    break;
            }
        }

        /// <summary>
        /// Loads the device settings and applies them: a permission flag per type, the encoding
        /// flag, and inventory commissioning, which is on only when the setting is exactly "True"
        /// or "true". With no type permitted, a toast is shown and the view closes. A current type
        /// that is no longer permitted is reset; otherwise inventory decides whether quantity,
        /// location and, for products, the lot fields are shown. A null settings object changes
        /// nothing.
        /// </summary>
        private async Task LoadSettings()
        {
            MobileDeviceSetting devsettings = await this._provisioningBAO.LoadSettings();
            if (devsettings != null)
            {
                IsEncodingEnabled = Convert.ToBoolean(devsettings.EncodeWhenCommissioning);
                IsProductCommissionEnabled = Convert.ToBoolean(devsettings.AllowProductCommissioning);
                IsAssetCommissionEnabled = Convert.ToBoolean(devsettings.AllowAssetCommissioning);
                IsEmployeeCommissionEnabled = Convert.ToBoolean(devsettings.AllowEmployeeCommissioning);
                IsLocationCommissionEnabled = Convert.ToBoolean(devsettings.AllowLocationCommissioning);
                IsInventoryCommissionEnabled = false;
                if (devsettings.EnableInventoryCommissioning == "True" || devsettings.EnableInventoryCommissioning == "true")
                {
                    IsInventoryCommissionEnabled = true;
                    await RaisePropertyChanged(nameof(IsInventoryCommissionEnabled));
                }

                // The close is posted to the main thread and does not stop the rest of this
                // method, so the type switch below still runs.
                if (!IsProductCommissionEnabled && !IsAssetCommissionEnabled && !IsEmployeeCommissionEnabled && !IsLocationCommissionEnabled)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        DependencyService.Get<DS.IToast>().ErrorShowLong("You don't have the permission to commission tags.");
                        await _navigationService.Close(this);
                    });
                }
                switch (_tagType)
                {
                    case "ASSET":
                        if (!IsAssetCommissionEnabled)
                        {
                            // ShowType is set false first, so BackPress_Handler takes its first
                            // branch and returns to the type chooser instead of closing the view.
                            TagTypeText = defaultTagTypetText;
                            ShowType = false;
                            await BackPress_Handler();
                        }
                        else
                        {
                            // Asset forms show quantity and location only with inventory
                            // commissioning on; the lot fields are not touched for assets.
                            if (IsInventoryCommissionEnabled)
                            {
                                IsQuantityVisible = true;
                                IsSelectLocationVisible = true;
                            }
                            else
                            {
                                IsQuantityVisible = false;
                                IsSelectLocationVisible = false;
                            }
                        }
                        break;
                    case "EMPLOYEE":
                        if (!IsEmployeeCommissionEnabled)
                        {
                            TagTypeText = defaultTagTypetText;
                            ShowType = false;
                            await BackPress_Handler();
                        }
                        break;
                    case "LOCATION":
                        if (!IsLocationCommissionEnabled)
                        {
                            TagTypeText = defaultTagTypetText;
                            ShowType = false;
                            await BackPress_Handler();
                        }
                        break;
                    case "PRODUCT":
                        if (!IsProductCommissionEnabled)
                        {
                            TagTypeText = defaultTagTypetText;
                            ShowType = false;
                            await BackPress_Handler();
                        }
                        else
                        {
                            if (IsInventoryCommissionEnabled)
                            {
                                IsQuantityVisible = true;
                                IsSelectLocationVisible = true;
                                IsLotNumberVisible = true;
                                IsSelectLotStatusVisible = true;
                            }
                            else
                            {
                                IsQuantityVisible = false;
                                IsSelectLocationVisible = false;
                                IsLotNumberVisible = false;
                                IsSelectLotStatusVisible = false;
                            }
                        }
                        break;
                }
                // All four visibility flags are announced again whichever branch ran, even though
                // each setter already notifies on change.
                await RaisePropertyChanged(nameof(IsQuantityVisible));
                await RaisePropertyChanged(nameof(IsSelectLocationVisible));
                await RaisePropertyChanged(nameof(IsLotNumberVisible));
                await RaisePropertyChanged(nameof(IsSelectLotStatusVisible));
            }
        }

        /// <summary>
        /// Hides every type-specific field; the Bind methods then show the set their type needs.
        /// Values already entered stay as they are.
        /// </summary>
        private void ClearUI()
        {
            IsRFIDTagVisible = false;
            IsTypeVisible = false;
            IsItemVisible = false;
            IsSelectLocationVisible = false;
            IsContainerVisible = false;
            IsLotNumberVisible = false;
            IsQuantityVisible = false;
            IsSelectLotStatusVisible = false;
            IsSelectAssetVisible = false;
        }

        /// <summary>
        /// Shows none of the field set. In multi-tag modes the tag number stays hidden, and
        /// one-at-a-time mode shows the current tag instead.
        /// </summary>
        private void BindEmployee()
        {
            if (!_info.IsSingleTag)
            {
                IsRFIDTagVisible = false;
                if (!_info.IsAltogether)
                {
                    ShowIndividualTag = true;
                    RaisePropertyChanged(() => ShowIndividualTag);
                }
            }
            SelectedItemText = defaultSelectItemText;
            RaisePropertyChanged(() => SelectedItemText);
            HeaderText = "Commission Employee";
        }

        /// <summary>
        /// Location type needs only the location picker besides the tag display. Multi-tag modes
        /// hide the single tag number, and one-at-a-time mode shows the current tag instead.
        /// </summary>
        private void BindLocation()
        {
            IsRFIDTagVisible = true;
            IsTypeVisible = true;
            IsSelectLocationVisible = true;
            SelectedItemText = defaultSelectItemText;
            RaisePropertyChanged(() => SelectedItemText);
            HeaderText = "Commission Location";
            if (!_info.IsSingleTag)
            {
                IsRFIDTagVisible = false;
                if (!_info.IsAltogether)
                {
                    ShowIndividualTag = true;
                    RaisePropertyChanged(() => ShowIndividualTag);
                }
            }
        }

        /// <summary>
        /// Asset type adds the asset picker and quantity to the location field. Inventory settings
        /// may hide quantity and location again afterwards in SelectTagType_Handler.
        /// </summary>
        private void BindAsset()
        {
            IsRFIDTagVisible = true;
            IsTypeVisible = true;
            IsSelectLocationVisible = true;
            IsSelectAssetVisible = true;
            IsQuantityVisible = true;
            HeaderText = "Commission Asset";
            SelectedItemText = defaultSelectItemText;
            RaisePropertyChanged(() => SelectedItemText);
            if (!_info.IsSingleTag)
            {
                IsRFIDTagVisible = false;
                if (!_info.IsAltogether)
                {
                    ShowIndividualTag = true;
                    RaisePropertyChanged(() => ShowIndividualTag);
                }
            }
        }

        /// <summary>
        /// Product type shows item, location, container and quantity. Lot number and lot status
        /// appear only once a location is chosen, judged by the location text differing from its
        /// placeholder.
        /// </summary>
        private void BindProduct()
        {
            IsRFIDTagVisible = true;
            IsTypeVisible = true;
            IsItemVisible = true;
            IsSelectLocationVisible = true;
            if (SelectedLocationText != defaultSelectLocationText)
            { 
                IsLotNumberVisible = true;
                IsSelectLotStatusVisible = true;
            }
            IsContainerVisible = true;
            IsQuantityVisible = true;
            HeaderText = "Commission Product";
            SelectedItemText = defaultSelectItemText;
            RaisePropertyChanged(() => SelectedItemText);
            if (!_info.IsSingleTag)
            {
                IsRFIDTagVisible = false;
                if (!_info.IsAltogether)
                {
                    ShowIndividualTag = true;
                    RaisePropertyChanged(() => ShowIndividualTag);
                }
            }
        }

        /// <summary>
        /// Fails when no asset is chosen, when no location is chosen while
        /// App.APP_IS_INVENTORY_COMMISSIONING_ALLOWED is set, or when the quantity is empty.
        /// Example: an asset chosen, the location at its placeholder, the App flag false and a
        /// quantity of "1" passes.
        /// </summary>
        private bool ValidateAssetCommissioning()
        {
            bool isFieldValidated = true;
            if (SelectedAssetText == defaultSelectedAssetText || ((SelectedLocationText == defaultSelectLocationText) && App.APP_IS_INVENTORY_COMMISSIONING_ALLOWED))
            {
                isFieldValidated = false;
            }

            if (string.IsNullOrEmpty(SelectedQuantity))
            {
                isFieldValidated = false;
            }

            return isFieldValidated;
        }

        /// <summary>
        /// Same as the asset check but on the product item and without a quantity test. Lot number,
        /// lot status and container are optional.
        /// </summary>
        private bool ValidateProductCommissioning()
        {
            bool isFieldValidated = true;
            if (SelectedItemText == defaultSelectItemText || ((SelectedLocationText == defaultSelectLocationText) && App.APP_IS_INVENTORY_COMMISSIONING_ALLOWED))
            {
                isFieldValidated = false;
            }
            return isFieldValidated;
        }

        /// <summary>
        /// Passes once a location has been chosen, either through a picker or by the restored last
        /// location text.
        /// </summary>
        bool ValidateLocationCommissioning()
        {
            bool isFieldValidated = true;
            if (SelectedLocationText == defaultSelectLocationText)
            {
                isFieldValidated = false;
            }

            return isFieldValidated;
        }

        public IMvxCommand ShowTagListCommand => new MvxCommand(() => ToggleTagList());

        /// <summary>
        /// Skips the current tag in one-at-a-time mode. A row is ensured for it and marked
        /// "Commissioning Skipped", and the tag is added to App.APP_COMMISSIONED_TAGS so the
        /// next-tag search passes over it. The rest mirrors MultipleIndividualTagCommission,
        /// including the counter and the two-second pause before closing when no tag remains.
        /// </summary>
        public IMvxAsyncCommand SkipTagCommand => new MvxAsyncCommand(async (arg) =>
        {
            await Task.Run(() =>
            {
                var result = new List<TagCommissionResponses>();
                if (CommissionResponses != null && CommissionResponses.Count() > 0)
                {
                    result = CommissionResponses.ToList();
                }

                if (result.Where(x => x.TagId == CurrentIndividualTagText).Count() == 0)
                {
                    result.Add(new TagCommissionResponses
                    {
                        TagId = CurrentIndividualTagText,
                    });
                }
                CommissionResponses = new ObservableCollection<TagCommissionResponses>(result);
                RaisePropertyChanged(() => CommissionResponses);
            });
            await Task.Run(async () =>
            {
                var result = new List<TagCommissionResponses>();
                result = CommissionResponses.ToList();
                result.FirstOrDefault(x => x.TagId == CurrentIndividualTagText).ResponseMessage = "Commissioning Skipped";
                CommissionResponses = new ObservableCollection<TagCommissionResponses>(result);
                await RaisePropertyChanged(nameof(CommissionResponses));
            });

            if (App.APP_COMMISSIONED_TAGS == null)
            {
                App.APP_COMMISSIONED_TAGS = new List<string>();
            }
            App.APP_COMMISSIONED_TAGS.Add(CurrentIndividualTagText);

            // Because skipped tags join App.APP_COMMISSIONED_TAGS, the counter advances for a skip
            // just as for a commission. With [A, B, C], skipping A shows "Commissioning : 2/3"
            // with B current.
            var nextTagToCommission = ListOfTags.Where(x => !App.APP_COMMISSIONED_TAGS.Contains(x)).FirstOrDefault();
            if (nextTagToCommission != null)
            {
                CurrentIndividualTagText = nextTagToCommission;
                await RaisePropertyChanged(nameof(CurrentIndividualTagText));
                IterationCounterText = $"Commissioning : {App.APP_COMMISSIONED_TAGS.Count() + 1}/{ListOfTags.Count()}";
                await RaisePropertyChanged(nameof(IterationCounterText));
                ShowType = true;
                await RaisePropertyChanged(nameof(ShowType));
            }
            else
            {
                System.Threading.Thread.Sleep(2000);
                await _navigationService.Close(this);
            }
        });
    }
}
