/*
 * Lets the user view and edit the device's tag-scan settings as bindable properties, then
 * validates and saves them. Initialize loads the stored setting through the provisioning service.
 * Only when the App version check passes does it also fill the Geiger display attribute and search
 * field lists, preselecting the entries matching the stored ID and key. It then builds the
 * encoding counter label and sets IsSettingsDisabled from the logged-in employee's record.
 * SaveData validates the setting and copies the chosen Geiger entries back into it. It saves
 * through the same service and closes the page only on success.
 */
using System.Collections.Generic;
using System;
using System.Threading.Tasks;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.ViewModels;
using System.Linq;
using PelteRix.BAO.Contracts;
using PelteRix.Models.Provisioning;
using Xamarin.Forms;
using PelteRix.DS;
using System.Text.RegularExpressions;
using PelteRix.Models.Geiger;
using PelteRix.Models.Employees.Employee;
using PelteRix.Models.Employees.Employee.Element;

namespace PelteRix.ViewModels.Auth
{
    public class ScanTagsUserSettingsViewModel : MvxViewModel
    {
        private readonly IMvxNavigationService _mvxNavigationService;
        private readonly IProvisioningBAO _provisioningBAO;
        private readonly IEmployeeBAO _employeeBAO;

        #region Private properties
        /// <summary>
        /// Display label built in LoadSettings from the setting's encoding counter; it stays empty
        /// until loading finishes.
        /// </summary>
        private string _encodingCounter = string.Empty;
        private bool _isSettingsDisabled = false;
        /// <summary>
        /// Stays null until LoadSettings assigns it; the TagScanSetting getter supplies a default
        /// while it is null.
        /// </summary>
        private MobileDeviceSetting _tagScanSettings;
        private MvxObservableCollection<GeigerDisplayAttribute> _geigerDisplayAttributes = new MvxObservableCollection<GeigerDisplayAttribute>();
        private GeigerDisplayAttribute _selectedGeigerDisplayAttribute;
        private bool _geigerSettingsVisible;
        private List<GeigerQuickSearchMode> _geigerQuickSearchModes;
        private MvxObservableCollection<GeigerSearchFieldSelection> _geigerSearchFieldSelections = new MvxObservableCollection<GeigerSearchFieldSelection>();
        private GeigerSearchFieldSelection _selectedGeigerSearchField;
        #endregion Private properties

        #region Constructor(s).
        public ScanTagsUserSettingsViewModel(IMvxNavigationService mvxNavigationService, IProvisioningBAO provisioningBAO, IEmployeeBAO employeeBAO)
        {
            _mvxNavigationService = mvxNavigationService;
            _provisioningBAO = provisioningBAO;
            _employeeBAO = employeeBAO;
        }

        public override async Task Initialize()
        {
            await LoadSettings();
        }

        /// <summary>
        /// Marks "settings" as the current auth page in App while this view is shown;
        /// ViewDisappearing clears the mark back to an empty string.
        /// </summary>
        public override void ViewAppearing()
        {
            App.SetCurrentAuthPage("settings");

            base.ViewAppearing();
        }

        public override void ViewDisappearing()
        {
            App.SetCurrentAuthPage(string.Empty);

            base.ViewDisappearing();
        }

        #endregion Constructor(s).

        #region Public properties
        public bool IsSettingsDisabled
        {
            get
            {
                return _isSettingsDisabled;
            }
            set
            {
                if (_isSettingsDisabled == value) return;
                _isSettingsDisabled = value;
                RaisePropertyChanged(() => IsSettingsDisabled);
                RaisePropertyChanged(() => this.IsSettingsDisabled);
            }
        }
        public MobileDeviceSetting TagScanSetting
        {
            get
            {
                // If the service returned null, the next read swaps in an empty setting with a
                // non-null EncodingCounter, so code reading TagScanSetting.EncodingCounter does
                // not get a null counter.
                if (_tagScanSettings == null)
                {
                    _tagScanSettings = new MobileDeviceSetting();
                    _tagScanSettings.EncodingCounter = new EncodingCounter();
                }

                return _tagScanSettings;
            }
            set
            {
                if (Equals(_tagScanSettings, value)) return;

                _tagScanSettings = value;
                RaisePropertyChanged(() => TagScanSetting);
                RaisePropertyChanged(() => this.TagScanSetting);
            }
        }
        public string EncodingCounter
        {
            get
            {
                return _encodingCounter;
            }
            set
            {
                if (String.Equals(_encodingCounter, value, StringComparison.Ordinal)) return;

                _encodingCounter = value;
                RaisePropertyChanged(() => EncodingCounter);
                RaisePropertyChanged(() => this.EncodingCounter);
            }
        }
        public MvxObservableCollection<GeigerDisplayAttribute> GeigerDisplayAttributes 
        { 
            get
            {
                return _geigerDisplayAttributes;
            }
            set
            {
                if (Equals(GeigerDisplayAttributes, value)) return;

                _geigerDisplayAttributes = value;
                RaisePropertyChanged(() => GeigerDisplayAttributes);
            }
        } 
        public GeigerDisplayAttribute SelectedGeigerDisplayAttribute
        {
            get
            {
                return _selectedGeigerDisplayAttribute;
            }
            set
            {
                if (Equals(_selectedGeigerDisplayAttribute, value)) return;

                _selectedGeigerDisplayAttribute = value;
                RaisePropertyChanged(() => SelectedGeigerDisplayAttribute);
                RaisePropertyChanged(() => this.SelectedGeigerDisplayAttribute);
            }
        }
        public bool GeigerSettingsVisible
        {
            get
            {
                return _geigerSettingsVisible;
            }
            set
            {
                if (_geigerSettingsVisible == value) return;
                _geigerSettingsVisible = value;
                RaisePropertyChanged(() => GeigerSettingsVisible);
                RaisePropertyChanged(() => this.GeigerSettingsVisible);
            }
        }
        public List<GeigerQuickSearchMode> GeigerQuickSearchModes
        { 
            get { return _geigerQuickSearchModes; } 
            set
            {
                if (Equals(GeigerQuickSearchModes, value)) return;
                _geigerQuickSearchModes = value;
                RaisePropertyChanged(() => GeigerQuickSearchModes);
                RaisePropertyChanged(() => this.GeigerQuickSearchModes);
            }
        }
        public MvxObservableCollection<GeigerSearchFieldSelection> GeigerSearchFieldSelections
        {
            get
            {
                return _geigerSearchFieldSelections;
            }
            set
            {
                if (Equals(GeigerSearchFieldSelections, value)) return;

                _geigerSearchFieldSelections = value;
                RaisePropertyChanged(() => GeigerSearchFieldSelections);
            }
        } 
        public GeigerSearchFieldSelection SelectedGeigerSearchFieldSelection
        {
            get
            {
                return _selectedGeigerSearchField;
            }
            set
            {
                if (Equals(_selectedGeigerSearchField, value)) return;

                _selectedGeigerSearchField = value;
                RaisePropertyChanged(() => SelectedGeigerSearchFieldSelection);
                RaisePropertyChanged(() => this.SelectedGeigerSearchFieldSelection);
            }
        }
        #endregion Public properties

        #region Commands
        
        /// <summary>
        /// Each read builds a new command instance around the handler.
        /// </summary>
        public IMvxAsyncCommand ClosePage
        {
            get
            {
                return new MvxAsyncCommand(ClosePage_Handler);
            }
        }

        private async Task ClosePage_Handler()
        {
            await _mvxNavigationService.Close(this);
        }

        public IMvxAsyncCommand SaveData
        {
            get
            {
                return new MvxAsyncCommand(SaveData_Handler);
            }
        }
        /// <summary>
        /// Does nothing unless every check in ValidateSettings passes. On a failed save it shows a
        /// toast and leaves the page open with the edits intact.
        /// </summary>
        private async Task SaveData_Handler()
        {
            if (ValidateSettings())
            {
                // Only the selected entries' ID and Key are stored, with an empty string when
                // nothing is selected. SetupGeigerDisplayAttributes and
                // SetupGeigerSearchFieldSelections match on these values when settings are next
                // loaded.
                TagScanSetting.GeigerDisplayAttribute = SelectedGeigerDisplayAttribute != null ? SelectedGeigerDisplayAttribute.ID : string.Empty;
                TagScanSetting.GeigerDefaultSearchFieldKey = SelectedGeigerSearchFieldSelection != null ? SelectedGeigerSearchFieldSelection.Key : string.Empty;

                if (await _provisioningBAO.SaveApplicationSettingsAsync(TagScanSetting))
                {
                    await _mvxNavigationService.Close(this);
                }
                else
                {
                    DependencyService.Get<IToast>().ErrorShowShort("Settings not updated, please try again.");
                }
            }
        }
        
        /// <summary>
        /// Checks run in order and stop at the first failure, which shows its own toast and returns
        /// false.
        /// </summary>
        private bool ValidateSettings()
        {
            double temp = 0;

            // The limit is parsed as a double and truncated toward zero. For example, "12.7"
            // becomes 12 and passes, while "0.5" becomes 0 and is rejected.
            if (double.TryParse(TagScanSetting.GeigerSearchListTagLimit, out temp))
            {
                int tagLimit = (int)temp;

                if (tagLimit < 1 || tagLimit > 9999)
                {
                    DependencyService.Get<IToast>().ErrorShowShort("The Geiger Search List Limit must be between 1 and 9999.");
                    return false;
                }

                // The normalised value, such as "12", is written back before the later checks run,
                // so it stays rewritten even if a later check fails.
                TagScanSetting.GeigerSearchListTagLimit = tagLimit.ToString();
            }
            else
            {
                DependencyService.Get<IToast>().ErrorShowShort("The Geiger Search List Limit is in an invalid format.");
                return false;
            }

            // An empty or null pattern is allowed. Otherwise the Regex is built only to see
            // whether its constructor throws on bad syntax, and the instance is discarded.
            if (!string.IsNullOrEmpty(TagScanSetting.GeigerQuickSearchRegexPattern))
            {
                try
                {
                    Regex x = new Regex(TagScanSetting.GeigerQuickSearchRegexPattern);
                }
                catch (Exception)
                {
                    DependencyService.Get<IToast>().ErrorShowShort("The Geiger Quick Search Regex Pattern is not valid.");
                    return false;
                }
            }
            
            // Both bounds are inclusive, so 0 and 9999 are accepted.
            if (TagScanSetting.SessionTimeout < 0 || TagScanSetting.SessionTimeout > 9999)
            {
                DependencyService.Get<IToast>().ErrorShowShort("The Session Timeout must be between 0 and 9999.");
                return false;
            }

            return true;
        }
        #endregion Commands

        #region Private functions
        /// <summary>
        /// The order matters because the Geiger setup methods read TagScanSetting to preselect
        /// entries. The stored setting must therefore be loaded before they run.
        /// </summary>
        private async Task LoadSettings()
        {   
            GeigerQuickSearchModes = Enum.GetValues(typeof(GeigerQuickSearchMode)).Cast<GeigerQuickSearchMode>().ToList();
            TagScanSetting = await _provisioningBAO.LoadSettings();

            // When this check fails, the Geiger lists are not loaded and keep their current
            // contents, which are empty on a first load. The Geiger section is hidden.
            if (App.AtRequiredEfVersionForGeiger())
            {
                GeigerSettingsVisible = true;

                await SetupGeigerDisplayAttributes();
                await SetupGeigerSearchFieldSelections();
            }
            else
            {
                GeigerSettingsVisible = false;
            }

            // Builds the label from the counter's parts, trimming only HexValue. For example, Name
            // "EC", Prefix "30" and HexValue " 0A " give "Encoding Counter (EC.30.0A)".
            EncodingCounter = "Encoding Counter (" + TagScanSetting.EncodingCounter.Name + "." + TagScanSetting.EncodingCounter.Prefix + "." + TagScanSetting.EncodingCounter.HexValue.Trim() + ")";
            await RaisePropertyChanged(nameof(EncodingCounter));
            await CheckLoggedInUserAuthLevel();            
        }

        /// <summary>
        /// Refills the existing collection in place with Clear and Add, so views bound to this
        /// instance see the change. If several attributes share the stored ID, the last one wins.
        /// If none match or no ID is stored, the selection is null.
        /// </summary>
        private async Task SetupGeigerDisplayAttributes()
        {
            List<GeigerDisplayAttribute> attributes = await _provisioningBAO.GetGeigerDisplayAttrbutes();
            GeigerDisplayAttributes.Clear();

            GeigerDisplayAttribute selectedAttribute = null;
            foreach (GeigerDisplayAttribute attribute in attributes)
            {
                if (!string.IsNullOrEmpty(TagScanSetting.GeigerDisplayAttribute) && TagScanSetting.GeigerDisplayAttribute.Equals(attribute.ID))
                {
                    selectedAttribute = attribute;
                }

                GeigerDisplayAttributes.Add(attribute);
            }

            SelectedGeigerDisplayAttribute = selectedAttribute;
        }

        /// <summary>
        /// Follows the same in-place refill and last-match preselection as
        /// SetupGeigerDisplayAttributes, but matches on Key instead of ID.
        /// </summary>
        private async Task SetupGeigerSearchFieldSelections()
        {
            List<GeigerSearchFieldSelection> fieldSelections = await _provisioningBAO.GetGeigerSearchFieldSelections();
            GeigerSearchFieldSelections.Clear();

            GeigerSearchFieldSelection selectedFieldSelection = null;

            // A default-constructed entry is always placed first, ahead of the service's entries.
            // If it is chosen and saved, its Key is stored as the default search field.
            GeigerSearchFieldSelections.Add(new GeigerSearchFieldSelection());
            foreach (GeigerSearchFieldSelection selection in fieldSelections)
            {
                if (!string.IsNullOrEmpty(TagScanSetting.GeigerDefaultSearchFieldKey) && TagScanSetting.GeigerDefaultSearchFieldKey.Equals(selection.Key))
                {
                    selectedFieldSelection = selection;
                }

                GeigerSearchFieldSelections.Add(selection);
            }

            SelectedGeigerSearchFieldSelection = selectedFieldSelection;
        }

        /// <summary>
        /// Looks up the local employee whose UniqueID equals App.LOGGEDIN_EMPLOYEE_ID and takes the
        /// value of that employee's first element named exactly "AUTHLEVEL". Any missing step in
        /// the null-conditional chain yields null.
        /// </summary>
        private async Task CheckLoggedInUserAuthLevel()
        {
            string roleValue = (await _employeeBAO.GetEmployeeFromLocalDB()).FirstOrDefault(x => x.UniqueID.Equals(App.LOGGEDIN_EMPLOYEE_ID))?.Element?.Where(x => x.Name.Equals("AUTHLEVEL"))?.FirstOrDefault()?.Value;
            // The role is compared after trimming and upper-casing, so " admin " counts as "ADMIN"
            // and sets this true. A null or empty role sets it false.
            IsSettingsDisabled = !string.IsNullOrEmpty(roleValue) && roleValue.ToUpper().Trim().Equals("ADMIN");
        }
        #endregion Private functions
    }
}
