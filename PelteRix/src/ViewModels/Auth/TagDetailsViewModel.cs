/*
 * Shows the stored details of one scanned tag and offers actions on it from an overflow menu.
 * Prepare stores the navigation parameter in _itemIdentifier and Initialize copies it to TagID.
 * Each time the view appears, that identifier can be replaced by an app-wide pending identifier.
 * BindTagDetails then runs in the background: it raises IsBusy, clears every field, fetches a Tag
 * record into _details and branches on its Object string to fill the type's rows and menu flags,
 * then builds the element list and checks for a remote image. The four overflow actions read
 * _details and _itemIdentifier from that load, so they depend on a load having finished.
 */
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;
using PelteRix.BAO.Contracts;
using PelteRix.DS;
using PelteRix.Models.Assets;
using PelteRix.Models.Commissioning;
using PelteRix.Models.LotStatus;
using PelteRix.Models.ScannedTags;
using PelteRix.Models.TagMovements;
using PelteRix.MvxMessages;
using PelteRix.Utils.Contracts;
using Acr.UserDialogs;
using PelteRix.Utils.Enums;
using PelteRix.Repository.Contracts;
using System.Net;
using PelteRix.Models;
using PelteRix.Models.Employees.Employee;
using Element = PelteRix.Models.Employees.Employee.Element.Element;
using Device = Xamarin.Forms.Device;

namespace PelteRix.ViewModels.Auth
{
    public class TagDetailsViewModel : MvxViewModel<string>
    {
        /// <summary>
        /// Expression-bodied, so every read of the property builds a new command; the handler only
        /// flips ShowOverflowMenu. This is why the ShowOverflowMenu setter also raises a change for
        /// this property.
        /// </summary>
        public IMvxCommand ToggleOverflowMenu => new MvxCommand(ToggleOverflowMenu_Handler);

        private readonly IMvxNavigationService _navigationService;
        private readonly IXmlUtils _xmlUtils;
        private readonly IScanTagsRFIdBAO _scanTagsRFIdBAO;
        private readonly ITagDetailsBAO _iTagDetailsBAO;
        private readonly IInventoryLevelsBAO _iInventoryLevelsBAO;
        private readonly IMvxMessenger _mvxMessenger;
        private readonly IEmployeeBAO _employeeBAO;
        /// <summary>
        /// Record from the latest BindTagDetails run. The Bind* helpers, BindLevelLabels, the UDA
        /// list and every overflow action read it. It is null until the first load assigns it.
        /// </summary>
        private Tag _details;
        /// <summary>
        /// Assigned by BindLevelLabels from a lookup keyed on the record's Level1. Its LotStatus
        /// list supplies the labels for levels two to five.
        /// </summary>
        public LotStatuses inventoryLevelsLabels;
        /// <summary>
        /// Identifier of the tag on screen. Prepare sets it, and ViewAppearing may replace it.
        /// Every load, the commission, decommission and move actions, and the RefreshTagRecords
        /// message use it.
        /// </summary>
        private string _itemIdentifier = string.Empty;
        /// <summary>
        /// Used only by the clear action when the screen was opened from session details, to look
        /// up and delete a session tag.
        /// </summary>
        private readonly ISQLliteRepository _localDatabase;

        /// <summary>
        /// Only stores the injected collaborators. No data is fetched until the view appears.
        /// </summary>
        public TagDetailsViewModel(IMvxNavigationService navigationService, IXmlUtils xmlUtils,
            IScanTagsRFIdBAO scanTagsRFIdBAO, ITagDetailsBAO iTagDetailsBAO, IInventoryLevelsBAO iInventoryLevelsBAO,
            IMvxMessenger mvxMessenger, IEmployeeBAO employeeBAO, ISQLliteRepository localDatabase)
        {
            _navigationService = navigationService;
            _scanTagsRFIdBAO = scanTagsRFIdBAO;
            _iTagDetailsBAO = iTagDetailsBAO;
            _iInventoryLevelsBAO = iInventoryLevelsBAO;
            _xmlUtils = xmlUtils;
            _employeeBAO = employeeBAO;
            _mvxMessenger = mvxMessenger;
            _localDatabase = localDatabase;
        }

        /// <summary>
        /// In the MvvmCross lifecycle Initialize runs after Prepare, so _itemIdentifier already
        /// holds the navigation parameter when it is copied to the bound TagID here.
        /// </summary>
        public override Task Initialize()
        {
            TagID = _itemIdentifier;
            RaisePropertyChanged(() => TagID);
            return base.Initialize();

        }
        /// <summary>
        /// Runs on every appearance, including a return from a child page, so the tag is normally
        /// fetched again each time. The whole fetch is skipped once when
        /// App.APP_OVERRIDE_TAG_DETAILS_FETCH is set.
        /// </summary>
        public override void ViewAppearing()
        {
            try
            {
                if (!App.APP_OVERRIDE_TAG_DETAILS_FETCH)
                {
                    // A non-empty pending identifier wins over the navigation parameter. It is
                    // cleared right after reading, so each pending value is consumed once. Because
                    // _itemIdentifier keeps it, later appearances load that same tag again.
                    if (!string.IsNullOrEmpty(App.LATEST_ENCODED_TAGID_ID))
                    {
                        _itemIdentifier = App.LATEST_ENCODED_TAGID_ID;
                        App.LATEST_ENCODED_TAGID_ID = string.Empty;
                        TagID = _itemIdentifier;
                        RaisePropertyChanged(() => TagID);                        
                    }

                    // Started on a pool thread without waiting, so ViewAppearing returns before
                    // any data is loaded. Anything BindTagDetails throws is shown here and lowers
                    // the busy indicator; it does not reach the catch below.
                    Task.Run(async () =>
                    {
                        try
                        {
                            // The lambda reads _itemIdentifier when the task starts. Any change to
                            // it before then changes which tag is loaded.
                            await BindTagDetails(_itemIdentifier);
                        }
                        catch (Exception ex)
                        {
                            // Posted after BindTagDetails' own post of det, so IsBusy is lowered
                            // after it was raised.
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                IsBusy = false;
                                await RaisePropertyChanged(() => IsBusy);
                                DependencyService.Get<IToast>().ErrorShowLong("Failed to get tag details: " + ex.Message);
                            });
                        }
                    });
                }
                else
                {
                    // The one-shot override leaves the current fields as they are and resets
                    // itself, so the next appearance fetches again.
                    App.APP_OVERRIDE_TAG_DETAILS_FETCH = false;
                }

                // Reached only on the fetch path or after the override is reset. An exception
                // before this point skips it.
                base.ViewAppearing();
            }
            catch (Exception)
            {
                // Only failures in the synchronous part of ViewAppearing land here, because the
                // load runs in its own task. The pending identifier is dropped so it is not picked
                // up on the next appearance.
                App.LATEST_ENCODED_TAGID_ID = string.Empty;
                return;
            }
        }
        public override void ViewDisappearing()
        {
            base.ViewDisappearing();
        }

        /// <summary>
        /// Receives the tag identifier as the navigation parameter. It is only stored here and
        /// published to TagID by Initialize.
        /// </summary>
        public override void Prepare(string tagID)
        {
            _itemIdentifier = tagID;
            base.Prepare();
        }


        private string _tagID = string.Empty;

        /// <summary>
        /// Bound identifier shown at the top of the page. An ordinal comparison means only a real
        /// change of characters raises a notification.
        /// </summary>
        public string TagID
        {
            get => _tagID;
            set
            {
                if (string.Equals(_tagID, value, StringComparison.Ordinal))
                {
                    return;
                }

                _tagID = value;
                RaisePropertyChanged(() => TagID);
            }
        }

        #region Public Property

        /// <summary>
        /// Layout rectangle for the overflow menu, chosen per tag type by SetOverflowOptions.
        /// Equality compares all four components, so assigning the same rectangle again does not
        /// notify.
        /// </summary>
        private Xamarin.Forms.Rectangle _overflowBounds;

        public Xamarin.Forms.Rectangle OverflowBounds
        {
            get => _overflowBounds;
            set
            {
                if (_overflowBounds == value)
                {
                    return;
                }

                _overflowBounds = value;
                RaisePropertyChanged(() => OverflowBounds);
            }
        }


        /// <summary>
        /// One of six menu-mode flags (location, employee, product, asset, not mapped, session
        /// sync). SetOverflowOptions clears all six and then sets at most one.
        /// </summary>
        private bool _isTagTypeLocation;

        public bool IsTagTypeLocation
        {
            get => _isTagTypeLocation;
            set
            {
                if (_isTagTypeLocation == value)
                {
                    return;
                }

                _isTagTypeLocation = value;
                RaisePropertyChanged(() => IsTagTypeLocation);
            }
        }

        /// <summary>
        /// True for asset, location and product records, and false for employee and unmapped
        /// records. CleanPageUI does not touch it, so it keeps the last type's value until the next
        /// Bind* helper runs.
        /// </summary>
        private bool _isMappingInfoVisible;

        public bool IsMappingInfoVisible
        {
            get => _isMappingInfoVisible;
            set
            {
                if (_isMappingInfoVisible == value)
                {
                    return;
                }

                _isMappingInfoVisible = value;
                RaisePropertyChanged(() => IsMappingInfoVisible);
            }
        }

        /// <summary>
        /// Set together with IsMappingInfoVisible by every Bind* helper, with the same true/false
        /// split per tag type.
        /// </summary>
        private bool _isLocationInventoryVisible;

        public bool IsLocationInventoryVisible
        {
            get => _isLocationInventoryVisible;
            set
            {
                if (_isLocationInventoryVisible == value)
                {
                    return;
                }

                _isLocationInventoryVisible = value;
                RaisePropertyChanged(() => IsLocationInventoryVisible);
            }
        }

        private bool _isTagTypeEmployee;

        public bool IsTagTypeEmployee
        {
            get => _isTagTypeEmployee;
            set
            {
                if (_isTagTypeEmployee == value)
                {
                    return;
                }

                _isTagTypeEmployee = value;
                RaisePropertyChanged(() => IsTagTypeEmployee);
            }
        }

        private bool _isTagTypeProduct;

        public bool IsTagTypeProduct
        {
            get => _isTagTypeProduct;
            set
            {
                if (_isTagTypeProduct == value)
                {
                    return;
                }

                _isTagTypeProduct = value;
                RaisePropertyChanged(() => IsTagTypeProduct);
            }
        }

        private bool _isTagTypeAsset;

        public bool IsTagTypeAsset
        {
            get => _isTagTypeAsset;
            set
            {
                if (_isTagTypeAsset == value)
                {
                    return;
                }

                _isTagTypeAsset = value;
                RaisePropertyChanged(() => IsTagTypeAsset);
            }
        }

        /// <summary>
        /// Set in place of any per-type flag whenever App.IsRequestFromSessionDetails is true,
        /// whatever the tag's Object value is.
        /// </summary>
        private bool _isTagTypeAssetForSessionSync;

        public bool IsTagTypeAssetForSessionSync
        {
            get => _isTagTypeAssetForSessionSync;
            set
            {
                if (_isTagTypeAssetForSessionSync == value)
                {
                    return;
                }

                _isTagTypeAssetForSessionSync = value;
                RaisePropertyChanged(() => IsTagTypeAssetForSessionSync);
            }
        }

        /// <summary>
        /// Set when the record's Object is the empty string, which the overflow actions also treat
        /// as an unmapped tag.
        /// </summary>
        private bool _isTagTypeNotMapped;

        public bool IsTagTypeNotMapped
        {
            get => _isTagTypeNotMapped;
            set
            {
                if (_isTagTypeNotMapped == value)
                {
                    return;
                }

                _isTagTypeNotMapped = value;
                RaisePropertyChanged(() => IsTagTypeNotMapped);
            }
        }


        /// <summary>
        /// Rows taken from the record's Element list after BindTagDetails filters and stripes them.
        /// The list is replaced as a whole rather than edited. ObservableCollection does not
        /// override Equals, so the check in the setter compares references.
        /// </summary>
        private ObservableCollection<Element> _udas = new ObservableCollection<Element>();

        public ObservableCollection<Element> UDAs
        {
            get => _udas;
            set
            {
                if (Equals(UDAs, value))
                {
                    return;
                }
                _udas = value;
                RaisePropertyChanged(() => UDAs);
                RaisePropertyChanged(() => UDAs);
            }
        }


        /// <summary>
        /// Starts true so the image area is present until the remote check at the end of
        /// BindTagDetails decides it.
        /// </summary>
        private bool _isImageAvailable = true;

        public bool IsImageAvailable
        {
            get => _isImageAvailable;
            set
            {
                if (_isImageAvailable == value)
                {
                    return;
                }

                _isImageAvailable = value;
                RaisePropertyChanged(() => IsImageAvailable);
            }
        }

        /// <summary>
        /// Turned on by BindTagDetails when the filtered element list has rows, and turned off by
        /// BindNotMappedDetails. CleanPageUI leaves it as is, so it otherwise keeps its value
        /// across reloads.
        /// </summary>
        private bool _showUDA;

        public bool ShowUDA
        {
            get => _showUDA;
            set
            {
                if (_showUDA == value)
                {
                    return;
                }

                _showUDA = value;
                RaisePropertyChanged(() => ShowUDA);
            }
        }

        /// <summary>
        /// Height for the element list at 50 per row, computed in BindTagDetails. For example, 7
        /// rows give 350.
        /// </summary>
        private int _udaHeight;

        public int UdaHeight
        {
            get => _udaHeight;
            set
            {
                if (_udaHeight == value)
                {
                    return;
                }

                _udaHeight = value;
                RaisePropertyChanged(() => UdaHeight);
            }
        }

        /// <summary>
        /// Full URL of the record's image when the remote check returned OK, otherwise empty.
        /// ShowImageFullCommand passes it on unchanged.
        /// </summary>
        private string _imagePath = string.Empty;

        public string ImagePath
        {
            get => _imagePath;
            set
            {
                if (string.Equals(_imagePath, value, StringComparison.Ordinal))
                {
                    return;
                }

                _imagePath = value;
                RaisePropertyChanged(() => ImagePath);
            }
        }

        /// <summary>
        /// The string fields from here to EmployeeTradeRole, except the Level labels, are filled by
        /// the Bind* helpers from _details or the employee list. CleanPageUI empties each of them
        /// before every load.
        /// </summary>
        private string _assetID = string.Empty;

        public string AssetID
        {
            get => _assetID;
            set
            {
                if (string.Equals(_assetID, value, StringComparison.Ordinal))
                {
                    return;
                }

                _assetID = value;
                RaisePropertyChanged(() => AssetID);
            }
        }

        /// <summary>
        /// Holds the record's own Level1 value, not an entry from the label lookup. Only labels two
        /// to five come from the lookup list.
        /// </summary>
        private string _level1Label = string.Empty;

        public string Level1Label
        {
            get => _level1Label;
            set
            {
                if (string.Equals(_level1Label, value, StringComparison.Ordinal))
                {
                    return;
                }

                _level1Label = value;
                RaisePropertyChanged(() => Level1Label);
            }
        }

        /// <summary>
        /// Taken from entry index 1 of the lookup's LotStatus list, trimmed, when the list has at
        /// least two entries. Otherwise it keeps whatever it held before.
        /// </summary>
        private string _level2Label = string.Empty;

        public string Level2Label
        {
            get => _level2Label;
            set
            {
                if (string.Equals(_level2Label, value, StringComparison.Ordinal))
                {
                    return;
                }

                _level2Label = value;
                RaisePropertyChanged(() => Level2Label);
            }
        }

        /// <summary>
        /// Taken from index 2 when the list has three or more entries, and emptied otherwise.
        /// Level4Label follows the same rule with index 3.
        /// </summary>
        private string _level3Label = string.Empty;

        public string Level3Label
        {
            get => _level3Label;
            set
            {
                if (string.Equals(_level3Label, value, StringComparison.Ordinal))
                {
                    return;
                }

                _level3Label = value;
                RaisePropertyChanged(() => Level3Label);
            }
        }

        private string _level4Label = string.Empty;

        public string Level4Label
        {
            get => _level4Label;
            set
            {
                if (string.Equals(_level4Label, value, StringComparison.Ordinal))
                {
                    return;
                }

                _level4Label = value;
                RaisePropertyChanged(() => Level4Label);
            }
        }

        /// <summary>
        /// Taken from index 4 only when five or more entries exist. Otherwise it keeps its earlier
        /// value.
        /// </summary>
        private string _level5Label = string.Empty;

        public string Level5Label
        {
            get => _level5Label;
            set
            {
                if (string.Equals(_level5Label, value, StringComparison.Ordinal))
                {
                    return;
                }

                _level5Label = value;
                RaisePropertyChanged(() => Level5Label);
            }
        }

        private string _serialNo = string.Empty;

        public string SerialNo
        {
            get => _serialNo;
            set
            {
                if (string.Equals(_serialNo, value, StringComparison.Ordinal))
                {
                    return;
                }

                _serialNo = value;
                RaisePropertyChanged(() => SerialNo);
            }
        }

        private string _itemID = string.Empty;

        public string ItemID
        {
            get => _itemID;
            set
            {
                if (string.Equals(_itemID, value, StringComparison.Ordinal))
                {
                    return;
                }

                _itemID = value;
                RaisePropertyChanged(() => ItemID);
            }
        }

        private string _partID = string.Empty;

        public string PartID
        {
            get => _partID;
            set
            {
                if (string.Equals(_partID, value, StringComparison.Ordinal))
                {
                    return;
                }

                _partID = value;
                RaisePropertyChanged(() => PartID);
            }
        }

        private string _itemName = string.Empty;

        public string ItemName
        {
            get => _itemName;
            set
            {
                if (string.Equals(_itemName, value, StringComparison.Ordinal))
                {
                    return;
                }

                _itemName = value;
                RaisePropertyChanged(() => ItemName);
            }
        }

        private string _brandName = string.Empty;

        public string BrandName
        {
            get => _brandName;
            set
            {
                if (string.Equals(_brandName, value, StringComparison.Ordinal))
                {
                    return;
                }

                _brandName = value;
                RaisePropertyChanged(() => BrandName);
            }
        }

        private string _description = string.Empty;

        public string Description
        {
            get => _description;
            set
            {
                if (string.Equals(_description, value, StringComparison.Ordinal))
                {
                    return;
                }

                _description = value;
                RaisePropertyChanged(() => Description);
            }
        }

        /// <summary>
        /// Formatted text. Asset, location and product records produce MM/dd/yyyy HH:mm:ss from the
        /// date and time parts. Employee records produce MM/dd/yyyy from the date part only.
        /// </summary>
        private string _mapDate = string.Empty;

        public string MapDate
        {
            get => _mapDate;
            set
            {
                if (string.Equals(_mapDate, value, StringComparison.Ordinal))
                {
                    return;
                }

                _mapDate = value;
                RaisePropertyChanged(() => MapDate);
            }
        }

        private string _lotNumber = string.Empty;

        public string LotNumber
        {
            get => _lotNumber;
            set
            {
                if (string.Equals(_lotNumber, value, StringComparison.Ordinal))
                {
                    return;
                }

                _lotNumber = value;
                RaisePropertyChanged(() => LotNumber);
            }
        }

        /// <summary>
        /// Besides display, its current value is copied into the ScannedItem that the move action
        /// sends, so it reflects the last completed load.
        /// </summary>
        private string _lotStatus = string.Empty;

        public string LotStatus
        {
            get => _lotStatus;
            set
            {
                if (string.Equals(_lotStatus, value, StringComparison.Ordinal))
                {
                    return;
                }

                _lotStatus = value;
                RaisePropertyChanged(() => LotStatus);
            }
        }


        /// <summary>
        /// Filled only for employee records, from the record's EmployeeBadgeNumber once a matching
        /// local employee is found.
        /// </summary>
        private string _badgeNumber = string.Empty;

        public string BadgeNumber
        {
            get => _badgeNumber;
            set
            {
                if (string.Equals(_badgeNumber, value, StringComparison.Ordinal))
                {
                    return;
                }

                _badgeNumber = value;
                RaisePropertyChanged(() => BadgeNumber);
            }
        }

        /// <summary>
        /// Industry, Facility, Building, Area and LocLevel5 hold the record's Level1 to Level5
        /// values in that order.
        /// </summary>
        private string _industry = string.Empty;

        public string Industry
        {
            get => _industry;
            set
            {
                if (string.Equals(_industry, value, StringComparison.Ordinal))
                {
                    return;
                }

                _industry = value;
                RaisePropertyChanged(() => Industry);
            }
        }

        private string _facility = string.Empty;

        public string Facility
        {
            get => _facility;
            set
            {
                if (string.Equals(_facility, value, StringComparison.Ordinal))
                {
                    return;
                }

                _facility = value;
                RaisePropertyChanged(() => Facility);
            }
        }

        private string _building = string.Empty;

        public string Building
        {
            get => _building;
            set
            {
                if (string.Equals(_building, value, StringComparison.Ordinal))
                {
                    return;
                }

                _building = value;
                RaisePropertyChanged(() => Building);
            }
        }

        private string _area = string.Empty;

        public string Area
        {
            get => _area;
            set
            {
                if (string.Equals(_area, value, StringComparison.Ordinal))
                {
                    return;
                }

                _area = value;
                RaisePropertyChanged(() => Area);
            }
        }

        private string _locLevel5 = string.Empty;

        public string LocLevel5
        {
            get => _locLevel5;
            set
            {
                if (string.Equals(_locLevel5, value, StringComparison.Ordinal))
                {
                    return;
                }

                _locLevel5 = value;
                RaisePropertyChanged(() => LocLevel5);
            }
        }

        /// <summary>
        /// Filled only for asset records, from the record's Value.
        /// </summary>
        private string _itemValue = string.Empty;

        public string ItemValue
        {
            get => _itemValue;
            set
            {
                if (string.Equals(_itemValue, value, StringComparison.Ordinal))
                {
                    return;
                }

                _itemValue = value;
                RaisePropertyChanged(() => ItemValue);
            }
        }

        /// <summary>
        /// Filled for asset and product records, and only when the record's Quantity is non-empty.
        /// </summary>
        private string _itemQuantity = string.Empty;

        public string ItemQuantity
        {
            get => _itemQuantity;
            set
            {
                if (string.Equals(_itemQuantity, value, StringComparison.Ordinal))
                {
                    return;
                }

                _itemQuantity = value;
                RaisePropertyChanged(() => ItemQuantity);
            }
        }

        /// <summary>
        /// Filled from ContainerID for asset and product records, even when that value is empty.
        /// </summary>
        private string _itemContainer = string.Empty;

        public string ItemContainer
        {
            get => _itemContainer;
            set
            {
                if (string.Equals(_itemContainer, value, StringComparison.Ordinal))
                {
                    return;
                }

                _itemContainer = value;
                RaisePropertyChanged(() => ItemContainer);
            }
        }

        /// <summary>
        /// CompanyName, EmployeeStatus, EmployeeFullName and EmployeeTradeRole come from the local
        /// employee list entry whose badge matches the record, not from _details itself.
        /// </summary>
        private string _companyName = string.Empty;

        public string CompanyName
        {
            get => _companyName;
            set
            {
                if (string.Equals(_companyName, value, StringComparison.Ordinal))
                {
                    return;
                }
                _companyName = value;
                RaisePropertyChanged(() => CompanyName);
            }
        }

        private string _employeeStatus = string.Empty;

        public string EmployeeStatus
        {
            get => _employeeStatus;
            set
            {
                if (string.Equals(_employeeStatus, value, StringComparison.Ordinal))
                {
                    return;
                }
                _employeeStatus = value;
                RaisePropertyChanged(() => EmployeeStatus);
            }
        }

        private string _employeeFullName = string.Empty;

        public string EmployeeFullName
        {
            get => _employeeFullName;
            set
            {
                if (string.Equals(_employeeFullName, value, StringComparison.Ordinal))
                {
                    return;
                }
                _employeeFullName = value;
                RaisePropertyChanged(() => EmployeeFullName);
            }
        }

        private string _employeeTradeRole = string.Empty;

        public string EmployeeTradeRole
        {
            get => _employeeTradeRole;
            set
            {
                if (string.Equals(_employeeTradeRole, value, StringComparison.Ordinal))
                {
                    return;
                }
                _employeeTradeRole = value;
                RaisePropertyChanged(() => EmployeeTradeRole);
            }
        }

        /// <summary>
        /// Raised by det when a load starts and by the decommission, move, clear and full-image
        /// actions. Lowered at the end of BindTagDetails, by ViewAppearing's error handler, or
        /// after a navigation finishes.
        /// </summary>
        private bool _isBusy;

        public bool IsBusy
        {
            get => _isBusy;
            set
            {
                if (_isBusy == value)
                {
                    return;
                }

                _isBusy = value;
                RaisePropertyChanged(() => IsBusy);
            }
        }

        /// <summary>
        /// Toggled by ToggleOverflowMenu and reset to false after every overflow action. It also
        /// raises a change for ToggleOverflowMenu, so bindings read that property again and get a
        /// fresh command.
        /// </summary>
        private bool _showOverflowMenu;

        public bool ShowOverflowMenu
        {
            get => _showOverflowMenu;
            set
            {
                if (_showOverflowMenu == value)
                {
                    return;
                }

                _showOverflowMenu = value;
                RaisePropertyChanged(() => ToggleOverflowMenu);
                RaisePropertyChanged(() => ShowOverflowMenu);
            }
        }

        /// <summary>
        /// The row-visibility flags from ShowTagID to ShowEmployeeTradeRole decide which detail
        /// rows appear. CleanPageUI sets every one of them false, and the Bind* helper for the tag
        /// type turns on only its own rows.
        /// </summary>
        private bool _showtagID;
        public bool ShowTagID
        {
            get => _showtagID;
            set
            {
                if (_showtagID == value)
                {
                    return;
                }
                _showtagID = value;
                RaisePropertyChanged(() => ShowTagID);
            }
        }
        private bool _showassetID;
        public bool ShowAssetID
        {
            get => _showassetID ;
            set
            {
                if (_showassetID == value)
                {
                    return;
                }
                _showassetID = value;
                RaisePropertyChanged(() => AssetID);
            }
        }
        private bool _showSerialNo;
        public bool ShowSerialNo
        {
            get => _showSerialNo;
            set
            {
                if (_showSerialNo == value)
                {
                    return;
                }
                _showSerialNo = value;
                RaisePropertyChanged(() => ShowSerialNo);
            }
        }
        private bool _showitemID;
        public bool ShowItemID
        {
            get => _showitemID;
            set
            {
                if (_showitemID == value)
                {
                    return;
                }
                _showitemID = value;
                RaisePropertyChanged(() => ShowItemID);
            }
        }
        private bool _showpartID;
        public bool ShowPartID
        {
            get => _showpartID;
            set
            {
                if (_showpartID == value)
                {
                    return;
                }
                _showpartID = value;
                RaisePropertyChanged(() => ShowPartID);
            }
        }
        private bool _showitemName;
        public bool ShowItemName
        {
            get => _showitemName;
            set
            {
                if (_showitemName == value)
                {
                    return;
                }
                _showitemName = value;
                RaisePropertyChanged(() => ShowItemName);
            }
        }
        private bool _showbrandName;
        public bool ShowBrandName
        {
            get => _showbrandName;
            set
            {
                if (_showbrandName == value)
                {
                    return;
                }
                _showbrandName = value;
                RaisePropertyChanged(() => ShowBrandName);
            }
        }
        private bool _showdescription;
        public bool ShowDescription
        {
            get => _showdescription;
            set
            {
                if (_showdescription == value)
                {
                    return;
                }
                _showdescription = value;
                RaisePropertyChanged(() => ShowDescription);
            }
        }
        private bool _showmapDate;
        public bool ShowMapDate
        {
            get => _showmapDate;
            set
            {
                if (_showmapDate == value)
                {
                    return;
                }
                _showmapDate = value;
                RaisePropertyChanged(() => ShowMapDate);
            }
        }
        private bool _showlotNumber;
        public bool ShowLotNumber
        {
            get => _showlotNumber;
            set
            {
                if (_showlotNumber == value)
                {
                    return;
                }
                _showlotNumber = value;
                RaisePropertyChanged(() => ShowLotNumber);
            }
        }
        private bool _showlotStatus;
        public bool ShowLotStatus
        {
            get => _showlotStatus;
            set
            {
                if (_showlotStatus == value)
                {
                    return;
                }
                _showlotStatus = value;
                RaisePropertyChanged(() => ShowLotStatus);
            }
        }
        private bool _showbadgeNumber;
        public bool ShowBadgeNumber
        {
            get => _showbadgeNumber;
            set
            {
                if (_showbadgeNumber == value)
                {
                    return;
                }
                _showbadgeNumber = value;
                RaisePropertyChanged(() => ShowBadgeNumber);
            }
        }
        private bool _showindustry;
        public bool ShowIndustry
        {
            get => _showindustry;
            set
            {
                if (_showindustry == value)
                {
                    return;
                }
                _showindustry = value;
                RaisePropertyChanged(() => ShowIndustry);
            }
        }
        private bool _showfacility;
        public bool ShowFacility
        {
            get => _showfacility;
            set
            {
                if (_showfacility == value)
                {
                    return;
                }
                _showfacility = value;
                RaisePropertyChanged(() => ShowFacility);
            }
        }
        private bool _showbuilding;
        public bool ShowBuilding
        {
            get => _showbuilding;
            set
            {
                if (_showbuilding == value)
                {
                    return;
                }
                _showbuilding = value;
                RaisePropertyChanged(() => ShowBuilding);
            }
        }
        private bool _showarea;
        public bool ShowArea
        {
            get => _showarea;
            set
            {
                if (_showarea == value)
                {
                    return;
                }
                _showarea = value;
                RaisePropertyChanged(() => ShowArea);
            }
        }
        private bool _showLocLevel5;
        public bool ShowLocLevel5
        {
            get => _showLocLevel5;
            set
            {
                if (_showLocLevel5 == value)
                {
                    return;
                }
                _showLocLevel5 = value;
                RaisePropertyChanged(() => ShowLocLevel5);
            }
        }
        private bool _showItemValue;
        public bool ShowItemValue
        {
            get => _showItemValue;
            set
            {
                if (_showItemValue == value)
                {
                    return;
                }
                _showItemValue = value;
                RaisePropertyChanged(() => ShowItemValue);
            }
        }
        private bool _showItemQuantity;
        public bool ShowItemQuantity
        {
            get => _showItemQuantity;
            set
            {
                if (_showItemQuantity == value)
                {
                    return;
                }
                _showItemQuantity = value;
                RaisePropertyChanged(() => ShowItemQuantity);
            }
        }
        private bool _showItemContainer;
        public bool ShowItemContainer
        {
            get => _showItemContainer;
            set
            {
                if (_showItemContainer == value)
                {
                    return;
                }
                _showItemContainer = value;
                RaisePropertyChanged(() => ShowItemContainer);
            }
        }

        private bool _showCompanyName;
        public bool ShowCompanyName
        {
            get => _showCompanyName;
            set
            {
                if (_showCompanyName == value)
                {
                    return;
                }
                _showCompanyName = value;
                RaisePropertyChanged(() => ShowCompanyName);
            }
        }
        private bool _showemployeeStatus;
        public bool ShowEmployeeStatus
        {
            get => _showemployeeStatus;
            set
            {
                if (_showemployeeStatus == value)
                {
                    return;
                }
                _showemployeeStatus = value;
                RaisePropertyChanged(() => ShowEmployeeStatus);
            }
        }
        private bool _showemployeeFullName;
        public bool ShowEmployeeFullName
        {
            get => _showemployeeFullName;
            set
            {
                if (_showemployeeFullName == value)
                {
                    return;
                }
                _showemployeeFullName = value;
                RaisePropertyChanged(() => ShowEmployeeFullName);
            }
        }
        private bool _showemployeeTradeRole;
        public bool ShowEmployeeTradeRole
        {
            get => _showemployeeTradeRole;
            set
            {
                if (_showemployeeTradeRole == value)
                {
                    return;
                }
                _showemployeeTradeRole = value;
                RaisePropertyChanged(() => ShowEmployeeTradeRole);
            }
        }


        /// <summary>
        /// Background colors for the detail rows, paired with the visibility flags above.
        /// CleanPageUI resets all of them to White, and each Bind* helper assigns WhiteSmoke or
        /// White row by row in a fixed pattern so neighbouring rows usually differ.
        /// </summary>
        private Color _showtagIDColor = Color.White;
        public Color ShowTagIDColor
        {
            get => _showtagIDColor;
            set
            {
                if (_showtagIDColor == value)
                {
                    return;
                }
                _showtagIDColor = value;
                RaisePropertyChanged(() => ShowTagIDColor);
            }
        }
        private Color _showassetIDColor = Color.White;
        public Color ShowAssetIDColor
        {
            get => _showassetIDColor;
            set
            {
                if (_showassetIDColor == value)
                {
                    return;
                }
                _showassetIDColor = value;
                RaisePropertyChanged(() => ShowAssetIDColor);
            }
        }
        private Color _showSerialNoColor = Color.White;
        public Color ShowSerialNoColor
        {
            get => _showSerialNoColor;
            set
            {
                if (_showSerialNoColor == value)
                {
                    return;
                }
                _showSerialNoColor = value;
                RaisePropertyChanged(() => ShowSerialNoColor);
            }
        }
        private Color _showitemIDColor = Color.White;
        public Color ShowItemIDColor
        {
            get => _showitemIDColor;
            set
            {
                if (_showitemIDColor == value)
                {
                    return;
                }
                _showitemIDColor = value;
                RaisePropertyChanged(() => ShowItemIDColor);
            }
        }
        private Color _showpartIDColor = Color.White;
        public Color ShowPartIDColor
        {
            get => _showpartIDColor;
            set
            {
                if (_showpartIDColor == value)
                {
                    return;
                }
                _showpartIDColor = value;
                RaisePropertyChanged(() => ShowPartIDColor);
            }
        }
        private Color _showitemNameColor = Color.White;
        public Color ShowItemNameColor
        {
            get => _showitemNameColor;
            set
            {
                if (_showitemNameColor == value)
                {
                    return;
                }
                _showitemNameColor = value;
                RaisePropertyChanged(() => ShowItemNameColor);
            }
        }
        private Color _showbrandNameColor = Color.White;
        public Color ShowBrandNameColor
        {
            get => _showbrandNameColor;
            set
            {
                if (_showbrandNameColor == value)
                {
                    return;
                }
                _showbrandNameColor = value;
                RaisePropertyChanged(() => ShowBrandNameColor);
            }
        }
        private Color _showdescriptionColor = Color.White;
        public Color ShowDescriptionColor
        {
            get => _showdescriptionColor;
            set
            {
                if (_showdescriptionColor == value)
                {
                    return;
                }
                _showdescriptionColor = value;
                RaisePropertyChanged(() => ShowDescriptionColor);
            }
        }
        private Color _showmapDateColor = Color.White;
        public Color ShowMapDateColor
        {
            get => _showmapDateColor;
            set
            {
                if (_showmapDateColor == value)
                {
                    return;
                }
                _showmapDateColor = value;
                RaisePropertyChanged(() => ShowMapDateColor);
            }
        }
        private Color _showlotNumberColor = Color.White;
        public Color ShowLotNumberColor
        {
            get => _showlotNumberColor;
            set
            {
                if (_showlotNumberColor == value)
                {
                    return;
                }
                _showlotNumberColor = value;
                RaisePropertyChanged(() => ShowLotNumberColor);
            }
        }
        private Color _showlotStatusColor = Color.White;
        public Color ShowLotStatusColor
        {
            get => _showlotStatusColor;
            set
            {
                if (_showlotStatusColor == value)
                {
                    return;
                }
                _showlotStatusColor = value;
                RaisePropertyChanged(() => ShowLotStatusColor);
            }
        }
        private Color _showbadgeNumberColor = Color.White;
        public Color ShowBadgeNumberColor
        {
            get => _showbadgeNumberColor;
            set
            {
                if (_showbadgeNumberColor == value)
                {
                    return;
                }
                _showbadgeNumberColor = value;
                RaisePropertyChanged(() => ShowBadgeNumberColor);
            }
        }
        private Color _showindustryColor = Color.White;
        public Color ShowIndustryColor
        {
            get => _showindustryColor;
            set
            {
                if (_showindustryColor == value)
                {
                    return;
                }
                _showindustryColor = value;
                RaisePropertyChanged(() => ShowIndustryColor);
            }
        }
        private Color _showfacilityColor = Color.White;
        public Color ShowFacilityColor
        {
            get => _showfacilityColor;
            set
            {
                if (_showfacilityColor == value)
                {
                    return;
                }
                _showfacilityColor = value;
                RaisePropertyChanged(() => ShowFacilityColor);
            }
        }
        private Color _showbuildingColor = Color.White;
        public Color ShowBuildingColor
        {
            get => _showbuildingColor;
            set
            {
                if (_showbuildingColor == value)
                {
                    return;
                }
                _showbuildingColor = value;
                RaisePropertyChanged(() => ShowBuildingColor);
            }
        }
        private Color _showareaColor = Color.White;
        public Color ShowAreaColor
        {
            get => _showareaColor;
            set
            {
                if (_showareaColor == value)
                {
                    return;
                }
                _showareaColor = value;
                RaisePropertyChanged(() => ShowAreaColor);
            }
        }
        private Color _showLocLevel5Color = Color.White;
        public Color ShowLocLevel5Color
        {
            get => _showLocLevel5Color;
            set
            {
                if (_showLocLevel5Color == value)
                {
                    return;
                }
                _showLocLevel5Color = value;
                RaisePropertyChanged(() => ShowLocLevel5Color);
            }
        }
        private Color _showItemValueColor = Color.White;
        public Color ShowItemValueColor
        {
            get => _showItemValueColor;
            set
            {
                if (_showItemValueColor == value)
                {
                    return;
                }
                _showItemValueColor = value;
                RaisePropertyChanged(() => ShowItemValueColor);
            }
        }
        private Color _showItemQuantityColor = Color.White;
        public Color ShowItemQuantityColor
        {
            get => _showItemQuantityColor;
            set
            {
                if (_showItemQuantityColor == value)
                {
                    return;
                }
                _showItemQuantityColor = value;
                RaisePropertyChanged(() => ShowItemQuantityColor);
            }
        }
        private Color _showItemContainerColor = Color.White;
        public Color ShowItemContainerColor
        {
            get => _showItemContainerColor;
            set
            {
                if (_showItemContainerColor == value)
                {
                    return;
                }
                _showItemContainerColor = value;
                RaisePropertyChanged(() => ShowItemContainerColor);
            }
        }
        private Color _showCompanyNameColor = Color.White;
        public Color ShowCompanyNameColor
        {
            get => _showCompanyNameColor;
            set
            {
                if (_showCompanyNameColor == value)
                {
                    return;
                }
                _showCompanyNameColor = value;
                RaisePropertyChanged(() => ShowCompanyNameColor);
            }
        }
        private Color _showemployeeStatusColor = Color.White;
        public Color ShowEmployeeStatusColor
        {
            get => _showemployeeStatusColor;
            set
            {
                if (_showemployeeStatusColor == value)
                {
                    return;
                }
                _showemployeeStatusColor = value;
                RaisePropertyChanged(() => ShowEmployeeStatusColor);
            }
        }
        private Color _showemployeeFullNameColor = Color.White;
        public Color ShowEmployeeFullNameColor
        {
            get => _showemployeeFullNameColor;
            set
            {
                if (_showemployeeFullNameColor == value)
                {
                    return;
                }
                _showemployeeFullNameColor = value;
                RaisePropertyChanged(() => ShowEmployeeFullNameColor);
            }
        }
        private Color _showemployeeTradeRoleColor = Color.White;
        public Color ShowEmployeeTradeRoleColor
        {
            get => _showemployeeTradeRoleColor;
            set
            {
                if (_showemployeeTradeRoleColor == value)
                {
                    return;
                }
                _showemployeeTradeRoleColor = value;
                RaisePropertyChanged(() => ShowEmployeeTradeRoleColor);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Loads and shows the record for tagID in a fixed order: raise busy, clear, fetch,
        /// type-specific binding, label lookup, element list, image check, lower busy. Clearing
        /// must come before the type binding because each Bind* helper only turns rows on, never
        /// off. It is called from ViewAppearing's background task and again after a decommission.
        /// </summary>
        private async Task BindTagDetails(string tagID)
        {
            // det is queued on the main thread and this call returns at once, so the load below
            // proceeds without waiting for IsBusy to flip.
            Device.BeginInvokeOnMainThread(det);
            CleanPageUI();
            // The scanned-tag data is queried on every load, with the identifier wrapped in a
            // one-item ScannedItem list. Its result is used only in the session-details case just
            // below.
            var TagDetails = await _scanTagsRFIdBAO.GetTagData(new List<ScannedItem>
            {
                new ScannedItem
                {
                    ItemIdentifier=tagID
                }
            });
            // When opened from session details and that query returned at least one record, the
            // first one is used. In every other case, including a null or empty result, the tag
            // details service is asked for the record instead.
            if (App.IsRequestFromSessionDetails && TagDetails != null && TagDetails.Count > 0)
            {
                _details = TagDetails.FirstOrDefault();
            }
            else
            {
                _details = await _iTagDetailsBAO.GetTagDetails(tagID);
            }

            // Object selects the binding. A value outside the five cases, including null, binds no
            // rows and leaves the menu flags as the previous load set them, but the element list
            // and image check below still run.
            switch (_details.Object)
            {
                case "ASSET":
                    SetOverflowOptions("ASSET");
                    BindAssetDetails();
                    // The label lookup runs after the type binding for the four mapped types.
                    // Unmapped tags skip it, so their Level labels keep earlier values.
                    await BindLevelLabels();
                    break;

                case "EMPLOYEE":
                    SetOverflowOptions("EMPLOYEE");
                    await BindEmployeeDetails();
                    await BindLevelLabels();
                    break;

                case "LOCATION":
                    SetOverflowOptions("LOCATION");
                    BindLocationDetails();
                    await BindLevelLabels();
                    break;

                case "PRODUCT":
                    SetOverflowOptions("PRODUCT");
                    BindProductDetails();
                    await BindLevelLabels();
                    break;

                case "":
                    SetOverflowOptions("");
                    BindNotMappedDetails();
                    break;
            }

            var udaLists = new List<Element>();
            // Keeps elements with a non-empty Value whose Name does not contain PSWD or USERID,
            // compared case-sensitively. The original order is kept.
            var dataList = _details.Element.Where(x => !string.IsNullOrEmpty(x.Value) && !x.Name.Contains("PSWD") && !x.Name.Contains("USERID")).ToList();
            // Every kept row is reset to White before the loop stripes it, so a color from an
            // earlier pass over the same objects does not remain.
            dataList?.ForEach(x => { x.BgColor = Color.White; });
            for (int index = 0; index < dataList?.Count; index++)
            {
                var bindData = dataList[index];
                // Even positions get WhiteSmoke. With four rows, indexes 0 and 2 are WhiteSmoke
                // and indexes 1 and 3 stay White.
                if (index % 2 == 0)
                {
                    bindData.BgColor = Color.WhiteSmoke;
                }
                udaLists.Add(bindData);
            }

            // A new collection instance makes the UDAs setter's reference check see a change and
            // notify.
            UDAs = new ObservableCollection<Element>(udaLists);
            if (UDAs.Count > 0)
            {
                ShowUDA = true;
                // Fixed 50 per row, so 6 kept rows give a height of 300. With no rows, both
                // ShowUDA and UdaHeight keep their earlier values.
                UdaHeight = UDAs.Count * 50;
                await RaisePropertyChanged(() => ShowUDA);
                await RaisePropertyChanged(() => UdaHeight);
            }
            // The URL is App.API_BASE_URL, then /rfidimages/, then the record's Image name. Only
            // an OK status counts as present. Any other status clears the path and hides the
            // image.
            var fileExist = await _employeeBAO.CheckRemoteFileExist($"{App.API_BASE_URL}/rfidimages/{_details.Image}");

            if (fileExist == HttpStatusCode.OK)
            {
                ImagePath = $"{App.API_BASE_URL}/rfidimages/{_details.Image}";
                IsImageAvailable = true;
            }
            else
            {
                ImagePath = string.Empty;
                IsImageAvailable = false;
            }

            // Lowering IsBusy here ends the busy state that det raised at the start of the load.
            IsBusy = false;
            await RaisePropertyChanged(() => IsBusy);
            await RaisePropertyChanged(() => UDAs);
        }

        /// <summary>
        /// A new command on every read. It closes this view model through the navigation service.
        /// </summary>
        public IMvxAsyncCommand ClosePage => new MvxAsyncCommand(ClosePage_Handler);

        private async Task ClosePage_Handler()
        {
            await _navigationService.Close(this);
        }

        private async Task GetTagDetailsAsync(string tagID)
        {
            var ScannedTags = await _scanTagsRFIdBAO.GetScannedTag();
            var details = ScannedTags.Where(x => x.ItemIdentifier == tagID).FirstOrDefault();
        }

        private void ToggleOverflowMenu_Handler()
        {
            ShowOverflowMenu = !ShowOverflowMenu;
        }

        /// <summary>
        /// Receives the action name bound to a menu item. An unknown name runs no case and only
        /// closes the menu. Each case reads _details, so it relies on a finished load.
        /// </summary>
        public IMvxAsyncCommand<string> OverflowActions => new MvxAsyncCommand<string>(
            async (action_type) =>
            {
                switch (action_type)
                {
                    case "commission":
                        // An empty Object marks an unmapped tag. Only then does commissioning
                        // open, for this single tag. A mapped tag gets an error toast instead.
                        if (_details.Object == "")
                        {
                            var command = new TagCommissionInput()
                            {
                                IsSingleTag = true,
                                SingleTagId = _itemIdentifier
                            };
                            await _navigationService.Navigate<TagCommissionViewModel, TagCommissionInput>(command);
                            // Leaving here skips the "already mapped" toast below.
                            break;
                        }

                        DependencyService.Get<IToast>().ErrorShowShort("Cannot commission this tag, it is already mapped");
                        break;

                    case "decommission":
                        // Decommissioning needs a mapped tag and a Yes answer in the confirmation
                        // dialog. A No answer does nothing except close the menu.
                        if (_details.Object != "")
                        {
                            var decommResponse = await Application.Current.MainPage.DisplayAlert("Alert!", "Are you sure you want to decommission this tag?", "Yes", "No");
                            if (decommResponse)
                            {
                                // Posted to the main thread, so the decommission request below
                                // starts without waiting for the busy flag to appear.
                                Device.BeginInvokeOnMainThread(async () =>
                                {
                                    IsBusy = true;
                                    await RaisePropertyChanged(() => IsBusy);
                                });

                                CommissionResponseMessage decommTagResult = await _scanTagsRFIdBAO.DecomiisonTag(_itemIdentifier);

                                // RefreshTagRecords is published with this single identifier
                                // before the result is checked, so subscribers are told whatever
                                // the outcome.
                                var listOfDecommissionedTags = new List<string>() { _itemIdentifier };
                                var _ = new RefreshTagRecords(this, listOfDecommissionedTags);
                                _mvxMessenger.Publish(_);

                                // Success is recognised only by the text SUCCESSFULLY
                                // DECOMMISSIONED inside Status, compared case-sensitively. Any
                                // other status text is shown as an error toast.
                                if (decommTagResult.Status.Contains("SUCCESSFULLY DECOMMISSIONED"))
                                {
                                    DependencyService.Get<IToast>().SuccessShowLong(decommTagResult.Status);
                                }
                                else
                                {
                                    DependencyService.Get<IToast>().ErrorShowLong(decommTagResult.Status);
                                }

                                // Reloads the screen from the services, which also clears the busy
                                // state, so the page shows the record as the services now return
                                // it.
                                await BindTagDetails(_itemIdentifier);
                            }
                        }
                        else
                        {
                            DependencyService.Get<IToast>().ErrorShowShort("Cannot decommission this tag, it is already unmapped");
                        }

                        break;

                    case "move":
                        // Moving is allowed only for mapped tags other than employees. Each
                        // refusal has its own toast.
                        if (_details.Object != "" && _details.Object != "EMPLOYEE")
                        {
                            // mapIndex becomes the ItemName of the moved item: a joined location
                            // name, the asset ID, or the product's part or item identifier.
                            string mapIndex = string.Empty;

                            if (_details.Object == "LOCATION")
                            {
                                // The location name is built by the XML utility from all five
                                // level values of the record.
                                mapIndex = _xmlUtils.GetConcatenatedLocationName(_details.Level1, _details.Level2, _details.Level3, _details.Level4, _details.Level5);
                            }
                            else if (_details.Object == "ASSET")
                            {
                                mapIndex = _details.AssetID;
                            }
                            else if (_details.Object == "PRODUCT")
                            {
                                // With APP_SETTING_USE_PARTID on, PartID is used unless it is
                                // empty, in which case Item is used. With the setting off, Item is
                                // always used. For example, an empty PartID and an Item of A1 give
                                // A1 either way.
                                mapIndex = App.APP_SETTING_USE_PARTID ? string.IsNullOrEmpty(_details.PartID) ? _details.Item : _details.PartID : _details.Item;
                            }

                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                IsBusy = true;
                                await RaisePropertyChanged(() => IsBusy);
                            });

                            // The move screen receives one ScannedItem with IsIndividually false.
                            // It carries the whole record serialised to XML as TagDataXml,
                            // together with the current LotStatus.
                            var bundle = new TagMoveViewModelParam
                            {
                                ScannedItems = new List<ScannedItem>
                                {
                                    new ScannedItem
                                    {
                                        ItemIdentifier = _itemIdentifier,
                                        ItemCategory = _details.Object,
                                        Image = _details.Image,
                                        ItemName = mapIndex,
                                        LotStatus = LotStatus,
                                        TagDataXml = _xmlUtils.SerializeXml(_details)
                                    },
                                },
                                IsIndividually = false
                            };

                            // IsBusy is lowered once the Navigate task completes.
                            await _navigationService.Navigate<InventoryMoveViewModel, TagMoveViewModelParam>(bundle);
                            IsBusy = false;
                            await RaisePropertyChanged(() => IsBusy);
                        }
                        else if (_details.Object == "")
                        {
                            DependencyService.Get<IToast>().ErrorShowShort("Cannot move an unmapped tag");
                        }
                        else
                        {
                            DependencyService.Get<IToast>().ErrorShowShort("Cannot move a tag commissioned to an employee");
                        }

                        break;

                    // Clearing is not limited by tag type. It only needs a Yes answer in the
                    // confirmation dialog.
                    case "clear":
                        var response = await Application.Current.MainPage.DisplayAlert("Alert!", "Are you sure you want to clear this tag?", "Yes", "No");
                        if (response)
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                            {
                                IsBusy = true;
                                await RaisePropertyChanged(() => IsBusy);
                            });

                            // From session details, the session record with the same TagID is
                            // deleted from the local database only if it is marked Unexpected or
                            // Unmapped. If no such record exists or its status differs, the user
                            // is told and nothing is deleted. Outside session details, the scanned
                            // tag is deleted by TagID.
                            if (App.IsRequestFromSessionDetails)
                            {
                                var tags = await _localDatabase.GetSessionInfoAsync(0);
                                var tag = tags?.Where(t => t.TagID == _details.TagID).FirstOrDefault();
                                if (tag?.RecordStatus == Enumerators.SyncedRecordStatus.Unexpected || tag?.RecordStatus == Enumerators.SyncedRecordStatus.Unmapped)
                                {
                                    await _localDatabase.DeleteTag(_details.TagID);
                                }
                                else
                                {
                                    await UserDialogs.Instance.ConfirmAsync(new ConfirmConfig { Title = "Alert!", CancelText = string.Empty, OkText = "Ok", Message = "Only unexpected or unmapped tags can be cleared from the PI session." });
                                }
                            }
                            else
                                await _scanTagsRFIdBAO.DeleteScannedTagsById(_details.TagID);

                            // Blocks the current thread for one second. The page then closes in
                            // both branches, including when the session record was not deleted.
                            Thread.Sleep(1000);
                            await _navigationService.Close(this);
                            IsBusy = false;
                            await RaisePropertyChanged(() => IsBusy);
                        }
                        break;
                }

                // Runs after every action, including unknown names and refused actions, so the
                // menu always closes.
                ShowOverflowMenu = false;
                await RaisePropertyChanged(() => ShowOverflowMenu);
            });

        /// <summary>
        /// Empties every displayed field, hides every detail row and resets every row color, then
        /// issues a single notify-all. This stops a previous tag's values from staying visible for
        /// a type that does not set them. TagID, the Level labels, the element list, the image and
        /// the two section flags are left as they are.
        /// </summary>
        private void CleanPageUI()
        {
            AssetID = string.Empty;
            SerialNo = string.Empty;
            ItemID = string.Empty;
            PartID = string.Empty;
            ItemName = string.Empty;
            BrandName = string.Empty;
            Description = string.Empty;
            MapDate = string.Empty;
            LotNumber = string.Empty;
            LotStatus = string.Empty;
            BadgeNumber = string.Empty;
            ItemValue = string.Empty;
            ItemContainer = string.Empty;
            ItemQuantity = string.Empty;
            Industry = string.Empty;
            Facility = string.Empty;
            Building = string.Empty;
            Area = string.Empty;
            LocLevel5 = string.Empty;
            CompanyName = string.Empty;
            EmployeeStatus = string.Empty;
            EmployeeFullName = string.Empty;
            EmployeeTradeRole = string.Empty;

            ShowTagID = false;
            ShowAssetID = false;
            ShowSerialNo = false;
            ShowItemID = false;
            ShowPartID = false;
            ShowItemName = false;
            ShowBrandName = false;
            ShowDescription = false;
            ShowMapDate = false;
            ShowLotNumber = false;
            ShowLotStatus = false;
            ShowBadgeNumber = false;
            ShowItemValue = false;
            ShowItemContainer = false;
            ShowItemQuantity = false;
            ShowIndustry = false;
            ShowFacility = false;
            ShowBuilding = false;
            ShowArea = false;
            ShowLocLevel5 = false;
            ShowCompanyName = false;
            ShowEmployeeStatus = false;
            ShowEmployeeFullName = false;
            ShowEmployeeTradeRole = false;

            ShowTagIDColor = Color.White;
            ShowAssetIDColor = Color.White;
            ShowSerialNoColor = Color.White;
            ShowItemIDColor = Color.White;
            ShowPartIDColor = Color.White;
            ShowItemNameColor = Color.White;
            ShowBrandNameColor = Color.White;
            ShowDescriptionColor = Color.White;
            ShowMapDateColor = Color.White;
            ShowLotNumberColor = Color.White;
            ShowLotStatusColor = Color.White;
            ShowBadgeNumberColor = Color.White;
            ShowItemValueColor = Color.White;
            ShowItemContainerColor = Color.White;
            ShowItemQuantityColor = Color.White;
            ShowIndustryColor = Color.White;
            ShowFacilityColor = Color.White;
            ShowBuildingColor = Color.White;
            ShowAreaColor = Color.White;
            ShowLocLevel5Color = Color.White;
            ShowCompanyNameColor = Color.White;
            ShowEmployeeStatusColor = Color.White;
            ShowEmployeeFullNameColor = Color.White;
            ShowEmployeeTradeRoleColor = Color.White;
            // Notifies every bound property at once, so the view refreshes even where a setter
            // skipped raising because the value did not change.
            this.RaiseAllPropertiesChanged();
        }

        /// <summary>
        /// Rows shown without a condition are assigned even when the record's value is empty. The
        /// level, lot and quantity rows appear only when their value is non-empty.
        /// </summary>
        private void BindAssetDetails()
        {
            IsMappingInfoVisible = true;
            IsLocationInventoryVisible = true;
            ShowTagID = true;
            ShowTagIDColor = Color.WhiteSmoke;
            AssetID = _details.AssetID;
            ShowAssetID = true;
            ShowAssetIDColor = Color.White;
            SerialNo = _details.SerialNumber;
            ShowSerialNo = true;
            ShowSerialNoColor = Color.WhiteSmoke;
            ItemID = _details.Item;
            ShowItemID = true;
            ShowItemIDColor = Color.White;
            PartID = _details.PartID;
            ShowPartID = true;
            ShowPartIDColor = Color.WhiteSmoke;
            ItemName = _details.ItemName;
            ShowItemName = true;
            ShowItemNameColor = Color.White;
            BrandName = _details.BrandName;
            ShowBrandName = true;
            ShowBrandNameColor = Color.WhiteSmoke;
            Description = _details.Description;
            ShowDescription = true;
            ShowDescriptionColor = Color.White;
            ItemValue = _details.Value;
            ShowItemValue = true;
            ShowItemValueColor = Color.WhiteSmoke;
            // Joins date and time with a space and parses them exactly as yyyyMMdd HHmmss, then
            // reorders them to month, day and year with the time. A null provider means the
            // current culture, and the slashes in the output format become its date separator. Any
            // other input shape throws FormatException out of BindTagDetails.
            MapDate = DateTime.ParseExact($"{_details.ItemMapDate} {_details.ItemMapTime}", "yyyyMMdd HHmmss", null).ToString("MM/dd/yyyy HH:mm:ss");
            ShowMapDate = true;
            ShowMapDateColor = Color.White;
            ItemContainer = _details.ContainerID;
            ShowItemContainer = true;
            ShowItemContainerColor = Color.WhiteSmoke;
            if (!string.IsNullOrEmpty(_details.Level1))
            {
                Industry = _details.Level1;
                ShowIndustry = true;
                ShowIndustryColor = Color.WhiteSmoke;
            }
            if (!string.IsNullOrEmpty(_details.Level2))
            {
                Facility = _details.Level2;
                ShowFacility = true;
                ShowFacilityColor = Color.White;
            }
            if (!string.IsNullOrEmpty(_details.Level3))
            {
                Building = _details.Level3;
                ShowBuilding = true;
                ShowBuildingColor = Color.WhiteSmoke;
            }
            if (!string.IsNullOrEmpty(_details.Level4))
            {
                Area = _details.Level4;
                ShowArea = true;
                ShowAreaColor = Color.White;
            }
            if (!string.IsNullOrEmpty(_details.Level5))
            {
                LocLevel5 = _details.Level5;
                ShowLocLevel5 = true;
                ShowLocLevel5Color = Color.WhiteSmoke;
            }
            if (!string.IsNullOrEmpty(_details.LotNumber))
            {
                LotNumber = _details.LotNumber;
                ShowLotNumber = true;
                ShowLotNumberColor = Color.White;
            }
            if (!string.IsNullOrEmpty(_details.LotStatus))
            {
                LotStatus = _details.LotStatus;
                ShowLotStatus = true;
                ShowLotStatusColor = Color.WhiteSmoke;
            }
            if (!string.IsNullOrEmpty(_details.Quantity))
            {
                ItemQuantity = _details.Quantity;
                ShowItemQuantity = true;
                ShowItemQuantityColor = Color.White;
            }
            this.RaiseAllPropertiesChanged();
        }

        /// <summary>
        /// Shows location rows, with no asset, serial, value, container or quantity rows. Industry
        /// and Facility are shown even when Level1 or Level2 is empty. The blocks below set the
        /// same rows again and add levels three to five, lot number and lot status only when they
        /// are present.
        /// </summary>
        private void BindLocationDetails()
        {
            IsMappingInfoVisible = true;
            IsLocationInventoryVisible = true;
            RaisePropertyChanged(() => IsMappingInfoVisible);
            RaisePropertyChanged(() => IsLocationInventoryVisible);
            ShowTagID = true;
            ShowTagIDColor = Color.WhiteSmoke;
            ItemID = _details.Item;
            ShowItemID = true;
            ShowItemIDColor = Color.White;
            PartID = _details.PartID;
            ShowPartID = true;
            ShowPartIDColor = Color.WhiteSmoke;
            ItemName = _details.ItemName;
            ShowItemName = true;
            ShowItemNameColor = Color.White;
            BrandName = _details.BrandName;
            ShowBrandName = true;
            ShowBrandNameColor = Color.WhiteSmoke;
            Description = _details.Description;
            ShowDescription = true;
            ShowDescriptionColor = Color.White;
            Industry = _details.Level1;
            ShowIndustry = true;
            ShowIndustryColor = Color.WhiteSmoke;
            Facility = _details.Level2;
            ShowFacility = true;
            ShowFacilityColor = Color.White;
            MapDate = DateTime.ParseExact($"{_details.ItemMapDate} {_details.ItemMapTime}", "yyyyMMdd HHmmss", null).ToString("MM/dd/yyyy HH:mm:ss");
            ShowMapDate = true;
            ShowMapDateColor = Color.White;
            if (!string.IsNullOrEmpty(_details.Level1))
            {
                Industry = _details.Level1;
                ShowIndustry = true;
                ShowIndustryColor = Color.WhiteSmoke;
            }
            if (!string.IsNullOrEmpty(_details.Level2))
            {
                Facility = _details.Level2;
                ShowFacility = true;
                ShowFacilityColor = Color.White;
            }
            if (!string.IsNullOrEmpty(_details.Level3))
            {
                Building = _details.Level3;
                ShowBuilding = true;
                ShowBuildingColor = Color.WhiteSmoke;
            }
            if (!string.IsNullOrEmpty(_details.Level4))
            {
                Area = _details.Level4;
                ShowArea = true;
                ShowAreaColor = Color.White;
            }
            if (!string.IsNullOrEmpty(_details.Level5))
            {
                LocLevel5 = _details.Level5;
                ShowLocLevel5 = true;
                ShowLocLevel5Color = Color.WhiteSmoke;
            }
            if (!string.IsNullOrEmpty(_details.LotNumber))
            {
                LotNumber = _details.LotNumber;
                ShowLotNumber = true;
                ShowLotNumberColor = Color.White;
            }
            if (!string.IsNullOrEmpty(_details.LotStatus))
            {
                LotStatus = _details.LotStatus;
                ShowLotStatus = true;
                ShowLotStatusColor = Color.WhiteSmoke;
            }
            this.RaiseAllPropertiesChanged();
        }

        /// <summary>
        /// Shows the same rows as the asset binding except AssetID, SerialNo and ItemValue, with
        /// the same rule of showing level, lot and quantity rows only when non-empty.
        /// </summary>
        private void BindProductDetails()
        {
            IsMappingInfoVisible = true;
            IsLocationInventoryVisible = true;
            RaisePropertyChanged(() => IsMappingInfoVisible);
            RaisePropertyChanged(() => IsLocationInventoryVisible);
            ShowTagID = true;
            ShowTagIDColor = Color.WhiteSmoke;
            ItemID = _details.Item;
            ShowItemID = true;
            ShowItemIDColor = Color.White;
            PartID = _details.PartID;
            ShowPartID = true;
            ShowPartIDColor = Color.WhiteSmoke;
            ItemName = _details.ItemName;
            ShowItemName = true;
            ShowItemNameColor = Color.White;
            BrandName = _details.BrandName;
            ShowBrandName = true;
            ShowBrandNameColor = Color.WhiteSmoke;
            Description = _details.Description;
            ShowDescription = true;
            ShowDescriptionColor = Color.White;
            // Uses the same exact date and time parse as the asset binding, so a badly shaped date
            // or time aborts the load here.
            MapDate = DateTime.ParseExact($"{_details.ItemMapDate} {_details.ItemMapTime}", "yyyyMMdd HHmmss", null).ToString("MM/dd/yyyy HH:mm:ss");
            ShowMapDate = true;
            ShowMapDateColor = Color.White;
            ItemContainer = _details.ContainerID;
            ShowItemContainer = true;
            ShowItemContainerColor = Color.WhiteSmoke;
            if (!string.IsNullOrEmpty(_details.Level1))
            {
                Industry = _details.Level1;
                ShowIndustry = true;
                ShowIndustryColor = Color.WhiteSmoke;
            }
            if (!string.IsNullOrEmpty(_details.Level2))
            {
                Facility = _details.Level2;
                ShowFacility = true;
                ShowFacilityColor = Color.White;
            }
            if (!string.IsNullOrEmpty(_details.Level3))
            {
                Building = _details.Level3;
                ShowBuilding = true;
                ShowBuildingColor = Color.WhiteSmoke;
            }
            if (!string.IsNullOrEmpty(_details.Level4))
            {
                Area = _details.Level4;
                ShowArea = true;
                ShowAreaColor = Color.White;
            }
            if (!string.IsNullOrEmpty(_details.Level5))
            {
                LocLevel5 = _details.Level5;
                ShowLocLevel5 = true;
                ShowLocLevel5Color = Color.WhiteSmoke;
            }
            if (!string.IsNullOrEmpty(_details.LotNumber))
            {
                LotNumber = _details.LotNumber;
                ShowLotNumber = true;
                ShowLotNumberColor = Color.White;
            }
            if (!string.IsNullOrEmpty(_details.LotStatus))
            {
                LotStatus = _details.LotStatus;
                ShowLotStatus = true;
                ShowLotStatusColor = Color.WhiteSmoke;
            }
            if (!string.IsNullOrEmpty(_details.Quantity))
            {
                ItemQuantity = _details.Quantity;
                ShowItemQuantity = true;
                ShowItemQuantityColor = Color.White;
            }
            this.RaiseAllPropertiesChanged();
        }

        /// <summary>
        /// Reads the employee list from the local database and matches BadgeNumber to the record's
        /// EmployeeBadgeNumber with plain string equality. If the list is empty or no entry
        /// matches, every row stays hidden, including TagID. Only the two section flags change.
        /// </summary>
        private async Task BindEmployeeDetails()
        {
            IsMappingInfoVisible = false;
            IsLocationInventoryVisible = false;
            await RaisePropertyChanged(() => IsMappingInfoVisible);
            await RaisePropertyChanged(() => IsLocationInventoryVisible);
            var employees = await _employeeBAO.GetEmployeeFromLocalDB();
            if (employees?.Count > 0)
            {
                var employee = employees.Where(x => x.BadgeNumber == _details.EmployeeBadgeNumber).FirstOrDefault();
                if (employee != null)
                {
                    ShowTagID = true;
                    ShowTagIDColor = Color.WhiteSmoke;
                    EmployeeFullName = $"{employee.FirstName} {employee.LastName}";
                    ShowEmployeeFullName = true;
                    ShowEmployeeFullNameColor = Color.White;
                    CompanyName = employee.Company;
                    ShowCompanyName = true;
                    ShowCompanyNameColor = Color.WhiteSmoke;
                    EmployeeTradeRole = employee.Trade;
                    ShowEmployeeTradeRole = true;
                    ShowEmployeeTradeRoleColor = Color.White;
                    BadgeNumber = _details.EmployeeBadgeNumber;
                    ShowBadgeNumber = true;
                    ShowBadgeNumberColor = Color.WhiteSmoke;
                    // Only the date part is parsed here, from yyyyMMdd to MM/dd/yyyy. ItemMapTime
                    // is not used for employees.
                    MapDate = DateTime.ParseExact(_details.ItemMapDate, "yyyyMMdd", null).ToString("MM/dd/yyyy");
                    ShowMapDate = true;
                    ShowMapDateColor = Color.White;
                    EmployeeStatus = employee.Status;
                    ShowEmployeeStatus = true;
                    ShowEmployeeStatusColor = Color.WhiteSmoke;
                    await this.RaiseAllPropertiesChanged();
                }
            }
        }

        /// <summary>
        /// The record's MessageText is shown in the ItemID row. ShowUDA is turned off here, but
        /// BindTagDetails turns it on again afterwards if any elements survive its filter.
        /// </summary>
        private void BindNotMappedDetails()
        {
            IsMappingInfoVisible = false;
            IsLocationInventoryVisible = false;
            RaisePropertyChanged(() => IsMappingInfoVisible);
            RaisePropertyChanged(() => IsLocationInventoryVisible);
            ShowTagID = true;
            ShowTagIDColor = Color.WhiteSmoke;
            ItemID = _details.MessageText;
            ShowItemID = true;
            ShowItemIDColor = Color.White;
            ShowUDA = false;
            this.RaiseAllPropertiesChanged();
        }

        /// <summary>
        /// Looks up labels by the record's Level1. A null result leaves every label unchanged. For
        /// example, a list of three entries sets Level1 from the record, Level2 from index 1 and
        /// Level3 from index 2, empties Level4, and leaves Level5 as it was.
        /// </summary>
        private async Task BindLevelLabels()
        {
            inventoryLevelsLabels = await _iInventoryLevelsBAO.GetInventoryLevelLabels(_details.Level1);
            if (inventoryLevelsLabels != null)
            {
                // The first label is the Level1 value itself rather than lookup entry 0.
                Level1Label = _details.Level1;
                await RaisePropertyChanged(() => Level1Label);
                if (inventoryLevelsLabels.LotStatus.Count() >= 2)
                {
                    Level2Label = inventoryLevelsLabels.LotStatus[1].Value.Trim();
                    await RaisePropertyChanged(() => Level2Label);
                }
                if (inventoryLevelsLabels.LotStatus.Count() >= 3)
                {
                    Level3Label = inventoryLevelsLabels.LotStatus[2].Value.Trim();
                    await RaisePropertyChanged(() => Level3Label);
                }
                else
                {
                    Level3Label = string.Empty;
                    await RaisePropertyChanged(() => Level3Label);
                }
                if (inventoryLevelsLabels.LotStatus.Count() >= 4)
                {
                    Level4Label = inventoryLevelsLabels.LotStatus[3].Value.Trim();
                    await RaisePropertyChanged(() => Level4Label);
                }
                else
                {
                    Level4Label = string.Empty;
                    await RaisePropertyChanged(() => Level4Label);
                }
                if (inventoryLevelsLabels.LotStatus.Count() >= 5)
                {
                    Level5Label = inventoryLevelsLabels.LotStatus[4].Value.Trim();
                    await RaisePropertyChanged(() => Level5Label);
                }
            }
        }

        /// <summary>
        /// Opens the full-image page with the current ImagePath, which is empty when the remote
        /// check found no image. IsBusy is raised by a main-thread post and lowered after the
        /// navigation task completes.
        /// </summary>
        public IMvxAsyncCommand ShowImageFullCommand => new MvxAsyncCommand(async (arg1) =>
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                IsBusy = true;
                await RaisePropertyChanged(() => IsBusy);

            });

            await _navigationService.Navigate<ImageFullViewModel, string>(ImagePath);
            IsBusy = false;
            await RaisePropertyChanged(() => IsBusy);
        });

        /// <summary>
        /// Clears all six menu flags, then picks one. From session details, the session-sync flag
        /// and a rectangle of height 0.10 are used whatever the type. Otherwise the type's flag is
        /// set with height 0.17 for location, employee and unmapped, or 0.29 for product and asset.
        /// An unlisted type leaves every flag false and the bounds unchanged.
        /// </summary>
        public void SetOverflowOptions(string currentTagType)
        {
            IsTagTypeLocation = false;
            IsTagTypeEmployee = false;
            IsTagTypeProduct = false;
            IsTagTypeAsset = false;
            IsTagTypeNotMapped = false;
            IsTagTypeAssetForSessionSync = false;

            if (App.IsRequestFromSessionDetails)
            {
                OverflowBounds = new Xamarin.Forms.Rectangle(0.84, 0.01, 0.55, 0.10);
                IsTagTypeAssetForSessionSync = true;
            }
            else
            {
                switch (currentTagType)
                {
                    case "LOCATION":
                        OverflowBounds = new Xamarin.Forms.Rectangle(0.84, 0.01, 0.55, 0.17);
                        IsTagTypeLocation = true;
                        break;

                    case "EMPLOYEE":
                        OverflowBounds = new Xamarin.Forms.Rectangle(0.84, 0.01, 0.55, 0.17);
                        IsTagTypeEmployee = true;
                        break;

                    case "PRODUCT":
                        OverflowBounds = new Xamarin.Forms.Rectangle(0.84, 0.01, 0.55, 0.29);
                        IsTagTypeProduct = true;
                        break;

                    case "ASSET":
                        OverflowBounds = new Xamarin.Forms.Rectangle(0.84, 0.01, 0.55, 0.29);
                        IsTagTypeAsset = true;
                        break;

                    case "":
                        OverflowBounds = new Xamarin.Forms.Rectangle(0.84, 0.01, 0.55, 0.17);
                        IsTagTypeNotMapped = true;
                        break;
                }
            }

            // These raises run after all flags are settled, so bindings also see flags whose
            // setters did not change and so did not raise.
            RaisePropertyChanged(() => IsTagTypeLocation);
            RaisePropertyChanged(() => IsTagTypeEmployee);
            RaisePropertyChanged(() => IsTagTypeProduct);
            RaisePropertyChanged(() => IsTagTypeAsset);
            RaisePropertyChanged(() => IsTagTypeNotMapped);
            RaisePropertyChanged(() => OverflowBounds);
            RaisePropertyChanged(() => IsTagTypeAssetForSessionSync);
        }

        /// <summary>
        /// Declared async void so it matches the Action that BeginInvokeOnMainThread takes. It
        /// raises IsBusy on the main thread at the start of a load.
        /// </summary>
        private async void det()
        {
            IsBusy = true;
            await RaisePropertyChanged(() => IsBusy);
        }
        #endregion
    }
}
