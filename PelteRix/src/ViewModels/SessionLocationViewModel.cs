/*
 * Lets the user set the location for a physical inventory count and confirm it before moving to
 * the sync screen. A location can come from a barcode or RFID scan routed into
 * HandleScannedDataAsync, or from location messages received through the messenger subscriptions
 * made in the constructor. SetLastLocation restores the last saved text when the view appears. The
 * scan and message paths store the result in three places: SelectedLocationText for the view, the
 * app-wide APP_LAST_LOCATION_SELECTED and APP_LAST_LOCATION_SELECTED_TEXT fields, and the user's
 * last location through the login service. ViewAppearing hooks up the scanners and
 * ViewDisappearing unhooks them, so the two must stay paired.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using PelteRix.ViewModels.Base;

using MvvmCross.Commands;
using MvvmCross.Navigation;
using PelteRix.BAO.Contracts;
using MvvmCross.Plugin.Messenger;
using PelteRix.MvxMessages;
using System.Diagnostics;
using Com.Zebra.Rfid.Api3;
using Acr.UserDialogs;
using PelteRix.Models.Session;
using Newtonsoft.Json;
using Xamarin.Forms;
using PelteRix.ViewModels.Auth;
using PelteRix.DAO.Contracts;
using PelteRix.DS;
using PelteRix.Models.TagMovements;
using PelteRix.Repository.Contracts;
using PelteRix.Models.DataWedge;
using PelteRix.Models.ScannedTags;
using PelteRix.Models.EntityCreation;
using System.Text.RegularExpressions;
using Location = PelteRix.Models.TagMovements.Location;

namespace PelteRix.ViewModels
{
    public class SessionLocationViewModel : PhysicalInventoryBaseViewModel
    {

        #region Private Props
        private IMvxCommand _toggleCommand;
        private IMvxCommand _selectLocationCommand;
        private bool _isQrVisible;
        private bool _isReaderConnected;
        /// <summary>
        /// Text shown before any location is chosen; SetLastLocation, the scan handler and the
        /// message handlers replace it.
        /// </summary>
        private string _selectedLocationText = "Select Location";
        /// <summary>
        /// Location chosen on this screen. Each successful scan or message replaces it with a new
        /// instance, which is then passed to UpdateUserLastLocation.
        /// </summary>
        private Location locationSelected = new Location();
        private readonly IScanTagsRFIdBAO _scanTagsRFIdBAO;
        private ILoginBAO _loginBAO;
        private readonly IEntityCreationBAO _entityCreationBAO;
        /// <summary>
        /// Messenger tokens are kept in fields for the view model's lifetime, because an MvvmCross
        /// subscription ends once its token is released.
        /// </summary>
        private readonly MvxSubscriptionToken _tokenLocation;

        private readonly MvxSubscriptionToken _tokenLocationWithoutList;
        #endregion
        private readonly IMvxMessenger _mvxMessenger;
        /// <summary>
        /// Holds the first connected reader found by ConnectToRfidReader, or null when no connected
        /// reader was found.
        /// </summary>
        private RFIDReader _rfidReader;
        /// <summary>
        /// Created in ConnectToRfidReader and disposed in ViewDisappearing; it stays null when the
        /// RFID connection step is skipped.
        /// </summary>
        private MvxSubscriptionToken _sledBarcodeMessagesToken;
        #region Public Props
        public IMvxCommand ToggleCommand
        {
            get { return _toggleCommand; }
            set
            {
                // Returning early when the value is unchanged avoids a needless change
                // notification and rebinding.
                if (Equals(_toggleCommand, value))
                {
                    return;
                }

                _toggleCommand = value;
                RaisePropertyChanged(() => ToggleCommand);
            }
        }


        public IMvxCommand SelectLocationCommand
        {
            get { return _selectLocationCommand; }
            set
            {
                if (Equals(_selectLocationCommand, value))
                {
                    return;
                }

                _selectLocationCommand = value;
                RaisePropertyChanged(() => SelectLocationCommand);
            }
        }


        public bool IsQrVisible
        {
            get { return _isQrVisible; }
            set
            {
                if (_isQrVisible == value)
                {
                    return;
                }

                _isQrVisible = value;
                RaisePropertyChanged(() => IsQrVisible);
            }
        }

        public string SelectedLocationText
        {
            get { return _selectedLocationText; }
            set
            {
                // The comparison is ordinal, so "a" and "A" count as different and raise a
                // notification.
                if (string.Equals(_selectedLocationText, value, StringComparison.Ordinal))
                {
                    return;
                }

                _selectedLocationText = value;
                RaisePropertyChanged(() => SelectedLocationText);
            }
        }

        public bool IsReaderConnected
        {
            get { return _isReaderConnected; }
            set
            {
                if (_isReaderConnected == value)
                {
                    return;
                }

                _isReaderConnected = value;
                RaisePropertyChanged(() => IsReaderConnected);
                RaisePropertyChanged(() => IsReaderConnected);
            }
        }


        #endregion

        /// <summary>
        /// Two IScanTagsRFIdBAO parameters are taken: scanTagsRFIdBAO is stored here for resolving
        /// scanned tags, while scanTagsRFIDBAO is handed to the base class.
        /// </summary>
        public SessionLocationViewModel(
            IMvxNavigationService navigationService,
            IMvxMessenger mvxMessenger,
            IProvisioningBAO provisioningBAO,
            IEmployeeBAO employeeBAO,
            ISQLliteRepository localDatabase,
            ISessionDAO sessionDAO,
            IScanTagsRFIdBAO scanTagsRFIdBAO,
            ILoginBAO loginBAO,
            IScanTagsRFIdBAO scanTagsRFIDBAO,
            IEntityCreationBAO entityCreationBAO) : base(navigationService, provisioningBAO, employeeBAO, sessionDAO, loginBAO, localDatabase, scanTagsRFIDBAO)
        {
            try
            {

                _scanTagsRFIdBAO = scanTagsRFIdBAO;
                _loginBAO = loginBAO;

                ToggleCommand = new MvxCommand(ToggleCommandAsync);
                SelectLocationCommand = new MvxCommand(SelectLocationCommandAsync);

                _mvxMessenger = mvxMessenger;
                _entityCreationBAO = entityCreationBAO;

                // Both handlers run on the main thread, so they can set bound properties such as
                // SelectedLocationText directly.
                _tokenLocation = _mvxMessenger.SubscribeOnMainThread<LocationStringMessage>(LocationString_Handler);
                _tokenLocationWithoutList = _mvxMessenger.SubscribeOnMainThread<LocationStringMessagForSync>(LocationStringWithoutList_Handler);

                IsQrVisible = true;
            }
            catch (Exception)
            {
                throw;
            }
        }


        /// <summary>
        /// Each call flips IsQrVisible, so successive taps alternate the QR panel between shown and
        /// hidden.
        /// </summary>
        private void ToggleCommandAsync()
        {
            IsQrVisible = !IsQrVisible;
        }

        public override void ViewAppearing()
        {
            // Setup runs on a thread-pool task so that connecting to the reader does not block the
            // UI thread. base.ViewAppearing runs right away, before this task finishes.
            Task.Run(() =>
            {
                BeginBusy();

                // The RFID reader is connected only when this app flag is set; otherwise only the
                // scanner service is set up.
                if (App.READER_IS_ZEBRA_RFD_PREMIUM)
                {
                    ConnectToRfidReader();
                }

                SetupBarcodeScanner();

                // Each appearance sets the QR panel back to visible, even if it was toggled off
                // before.
                IsQrVisible = true;
                EndBusy();

                // Started as its own task after EndBusy and not awaited, so the busy state does
                // not cover restoring the last location.
                Task.Run(() => SetLastLocation());
            });

            base.ViewAppearing();
        }

        /// <summary>
        /// ScannedDataCollected is attached on every appearance and detached in ViewDisappearing.
        /// That pairing keeps exactly one subscription while the view is shown. The config turns
        /// off the UPC-E0 and UPC-E1 symbologies.
        /// </summary>
        private void SetupBarcodeScanner()
        {
            var dataWedgeService = Xamarin.Forms.DependencyService.Resolve<IScanner>();
            dataWedgeService.Enable();
            dataWedgeService.OnScanDataCollected += ScannedDataCollected;
            var zebraScannerSettings = new ZebraScannerConfig
            {
                IsUPCE0 = false,
                IsUPCE1 = false
            };
            dataWedgeService.SetConfig(zebraScannerSettings);
        }

        private void ConnectToRfidReader()
        {
            var stopWatch = new Stopwatch();
            stopWatch.Start();
            var readers = DependencyService.Get<IReaderModel>().ConnectReader();
            // The first reader is used only if it exists, has a non-empty name and reports itself
            // connected. Any other reader in the list is ignored.
            if (readers != null && readers.FirstOrDefault() != null && !string.IsNullOrEmpty(readers.FirstOrDefault().Name) && readers.FirstOrDefault().RFIDReader.IsConnected)
                _rfidReader = readers.FirstOrDefault().RFIDReader;
            else
            {
                // The field is cleared and the toast is shown on the main thread, because this
                // method runs on a background task.
                Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
                {
                    _rfidReader = null;

                    DependencyService.Get<IToast>().ErrorShowShort("No Active Connection with Reader");
                });
            }

            // The sled barcode subscription is made whether or not a reader was found.
            _sledBarcodeMessagesToken = _mvxMessenger.SubscribeOnMainThread<ZebraBarcodeScannerEventMessages>(ZebraBarcodeEvent_Handler);
        }

        private async void ZebraBarcodeEvent_Handler(ZebraBarcodeScannerEventMessages barcodeScannerMessage)
        {
            // Only messages named "BarcodeEvent" that carry data are handled. The beep sounds
            // before the value is looked up.
            if (barcodeScannerMessage.EventName == "BarcodeEvent" && !String.IsNullOrEmpty(barcodeScannerMessage.BarcodeData))
            {
                DependencyService.Get<IBeeper>().GenerateBeep();

                await HandleScannedDataAsync(barcodeScannerMessage.BarcodeData);
            }
        }

        /// <summary>
        /// Reverses ViewAppearing: the scanner is disabled and its handler detached, then the sled
        /// token is disposed. The reader is disconnected only while IsReaderConnected is true.
        /// </summary>
        public override void ViewDisappearing()
        {
            var dataWedgeService = Xamarin.Forms.DependencyService.Resolve<IScanner>();
            if (dataWedgeService != null)
            {
                dataWedgeService.Disable();
                dataWedgeService.OnScanDataCollected -= ScannedDataCollected;
            }

            _sledBarcodeMessagesToken?.Dispose();

            if (IsReaderConnected)
            {
                DependencyService.Get<IReaderModel>().DisconnectReader();
                IsReaderConnected = false;
            }

            base.ViewDisappearing();
        }


        /// <summary>
        /// Copies the app-wide last location text into SelectedLocationText when that text is
        /// non-empty; otherwise the current text stays.
        /// </summary>
        private async Task SetLastLocation()
        {
            
            if (!string.IsNullOrEmpty(App.APP_LAST_LOCATION_SELECTED_TEXT))
            {
                SelectedLocationText = string.IsNullOrEmpty(App.APP_LAST_LOCATION_SELECTED_TEXT) ? "Not Selected" : App.APP_LAST_LOCATION_SELECTED_TEXT;
                await RaisePropertyChanged("SelectedLocationText");
            }
        }

        #region 

        public IMvxCommand StartScan
        {
            get
            {
                // A new command instance is built on each read of the property.
                return new MvxCommand(StartScanning_Handler);
            }
        }

        /// <summary>
        /// The RFID and barcode commands both open the same search screen through
        /// NavigateToLocationRead.
        /// </summary>
        public IMvxCommand Command_ScanRfid_Tags => new MvxCommand(() =>
        {
            NavigateToLocationRead();
        });

        public IMvxCommand Command_BarcodeScan => new MvxCommand(() =>
        {
            NavigateToLocationRead();
        });

        /// <summary>
        /// Tries the scan as a dotted location code first, then as an RFID tag ID, and plays an
        /// error tune with an alert if neither works. Example: "A.B.C\r\n" is cleaned to "A.B.C"
        /// and sent to QueryLocation. If that query fails, the same value is tried as a tag.
        /// </summary>
        private async Task HandleScannedDataAsync(string barcodeData)
        {
            string scanData = CleanBarcodeScan(barcodeData);
            // A period marks a level-delimited location code. Values without one go straight to
            // tag lookup.
            if(scanData.Contains("."))
            {
                var locationResult = await GetLocationFromConcatenatedValue(scanData);
                if(locationResult.Item1)
                {
                    SelectedLocationText = locationResult.Item2;
                    locationSelected = locationResult.Item3;
                    App.APP_LAST_LOCATION_SELECTED = locationSelected;
                    App.APP_LAST_LOCATION_SELECTED_TEXT = SelectedLocationText;

                    await _loginBAO.UpdateUserLastLocation(SelectedLocationText, locationSelected);
                    // Returning here skips the tag lookup and the error alert below.
                    return;
                }
            }
            // Fallback path: the cleaned value, with spaces trimmed, is resolved as a tag ID.
            VerifyTagInformationResponse responseRfidReader = await _scanTagsRFIdBAO.ResolveRfidTag(scanData.Trim());
            if (responseRfidReader != null && responseRfidReader.Tags.Tag.ToList().Any())
            {
                // Only the first returned tag is checked, and it must have Object "LOCATION" to
                // count.
                if (responseRfidReader.Tags.Tag.ToList().FirstOrDefault()?.Object == "LOCATION")
                {
                    // Builds dotted text from the non-empty levels only. Example: Level1 "W1",
                    // Level2 empty, Level3 "R4" gives "W1.R4", and Level2 of locationSelected
                    // keeps its default value.
                    string locatioString = responseRfidReader.Tags.Tag.ToList().FirstOrDefault().Level1;
                    locationSelected = new Location();
                    locationSelected.Level1 = responseRfidReader.Tags.Tag.ToList().FirstOrDefault().Level1;

                    if (!string.IsNullOrEmpty(responseRfidReader.Tags.Tag.ToList().FirstOrDefault().Level2))
                    {
                        locatioString += "." + responseRfidReader.Tags.Tag.ToList().FirstOrDefault().Level2;
                        locationSelected.Level2 = responseRfidReader.Tags.Tag.ToList().FirstOrDefault().Level2;
                    }

                    if (!string.IsNullOrEmpty(responseRfidReader.Tags.Tag.ToList().FirstOrDefault().Level3))
                    {
                        locatioString += "." + responseRfidReader.Tags.Tag.ToList().FirstOrDefault().Level3;
                        locationSelected.Level3 = responseRfidReader.Tags.Tag.ToList().FirstOrDefault().Level3;
                    }

                    if (!string.IsNullOrEmpty(responseRfidReader.Tags.Tag.ToList().FirstOrDefault().Level4))
                    {
                        locatioString += "." + responseRfidReader.Tags.Tag.ToList().FirstOrDefault().Level4;
                        locationSelected.Level4 = responseRfidReader.Tags.Tag.ToList().FirstOrDefault().Level4;
                    }

                    if (!string.IsNullOrEmpty(responseRfidReader.Tags.Tag.ToList().FirstOrDefault().Level5))
                    {
                        locatioString += "." + responseRfidReader.Tags.Tag.ToList().FirstOrDefault().Level5;
                        locationSelected.Level5 = responseRfidReader.Tags.Tag.ToList().FirstOrDefault().Level5;
                    }

                    // Stored in the same places as in the dotted-code path above, so both paths
                    // leave the same state.
                    SelectedLocationText = locatioString;
                    App.APP_LAST_LOCATION_SELECTED = locationSelected;
                    App.APP_LAST_LOCATION_SELECTED_TEXT = SelectedLocationText;
                    await _loginBAO.UpdateUserLastLocation(SelectedLocationText, locationSelected);
                    return;
                }
            }

            // Reached when neither the dotted-code lookup nor the tag lookup gave a location.
            DependencyService.Get<IBeeper>().GenerateErrorTune();
            await App.Current.MainPage.DisplayAlert("Invalid Location Tag", $"The value \"{scanData}\" is not linked with a valid location. This should be an RFID Tag ID mapped to a LOC_TAG item in PelteRix, or a period delimited location code such as \"LOC1.LOC2.LOC3\".", "Ok");
        }

        /// <summary>
        /// Removes tabs, line feeds and carriage returns anywhere in the value, not only at the
        /// ends. Spaces stay, which is why the tag path trims them separately.
        /// </summary>
        string CleanBarcodeScan(string input)
        {
            return Regex.Replace(input, @"\t|\n|\r", "");
        }

        public async void ScannedDataCollected(object sender, StatusEventArgs e)
        {
            // Events with no args or no data are ignored without any beep or alert.
            if (e == null) return;
            if (e.Data == null) return;
            await HandleScannedDataAsync(e.Data);
        }

        /// <summary>
        /// Returns success, the display text and the Location. On any exception from the query it
        /// returns false, an empty string and null.
        /// </summary>
        public async Task<Tuple<bool, string, Location>> GetLocationFromConcatenatedValue( string scanData)
        {
            // Split tokens map to levels by position, and only the first five are used. Examples:
            // "L1.L2" sets level1 "L1" and level2 "L2" and leaves the rest empty; "L1..L3" leaves
            // level2 empty; in "L1.L2.L3.L4.L5.L6" the last token is dropped.
            var dataTokens = scanData.Split('.');
            // assume enough values were passed in as part of a string
            // we need to convert these to actual values in the provided order
            string level1 = string.Empty;
            string level2 = string.Empty;
            string level3 = string.Empty;
            string level4 = string.Empty;
            string level5 = string.Empty;

            // select with index to get our values based on array structure
            foreach (var dataToken in dataTokens.Select((value, index) => new { value, index }))
            {
                if(dataToken.index == 0)
                {
                    level1 = dataToken.value;
                }
                else if(dataToken.index == 1)
                {
                    level2 = dataToken.value;
                }
                else if (dataToken.index == 2)
                {
                    level3 = dataToken.value;
                }
                else if (dataToken.index == 3)
                {
                    level4 = dataToken.value;
                }
                else if (dataToken.index == 4)
                {
                    level5 = dataToken.value;
                }
            }

            // call to service to see if the location is valid based on hierarchy
            try
            {
                // A failed query, or a response without InventoryLevelRelationship, throws here
                // and ends in the false result below.
                LocationQueryResponse locationQueryResponse = await _entityCreationBAO.QueryLocation(level1, level2, level3, level4, level5);
                // The levels come from the service response, not from the scanned tokens, so the
                // returned text follows the service's values. Null levels become empty strings.
                var locationSelect = new Location
                {
                    Level1 = locationQueryResponse.InventoryLevelRelationship.LocationLevel1 ?? string.Empty,
                    Level2 = locationQueryResponse.InventoryLevelRelationship.LocationLevel2 ?? string.Empty,
                    Level3 = locationQueryResponse.InventoryLevelRelationship.LocationLevel3 ?? string.Empty,
                    Level4 = locationQueryResponse.InventoryLevelRelationship.LocationLevel4 ?? string.Empty,
                    Level5 = locationQueryResponse.InventoryLevelRelationship.LocationLevel5 ?? string.Empty,
                };

                // Non-empty levels are joined with periods. If Level1 is empty but Level2 is "B",
                // the result starts with a period: ".B".
                string locationString = string.Empty;
                if (!string.IsNullOrEmpty(locationSelect.Level1))
                {
                    locationString = locationSelect.Level1;
                }
                if (!string.IsNullOrEmpty(locationSelect.Level2))
                {
                    locationString = locationString + "." + locationSelect.Level2;
                }
                if (!string.IsNullOrEmpty(locationSelect.Level3))
                {
                    locationString = locationString + "." + locationSelect.Level3;
                }
                if (!string.IsNullOrEmpty(locationSelect.Level4))
                {
                    locationString = locationString + "." + locationSelect.Level4;
                }
                if (!string.IsNullOrEmpty(locationSelect.Level5))
                {
                    locationString = locationString + "." + locationSelect.Level5;
                }

                return new Tuple<bool, string, Location>(true, locationString, locationSelect);
            }
            catch(Exception)
            {
                return new Tuple<bool, string, Location>(false, string.Empty, null);
            }
        }

        private void StartScanning_Handler()
        {
            // Starts a read on the scanner service only when the service resolves.
            var dataWedgeService = Xamarin.Forms.DependencyService.Resolve<IScanner>();
            if (dataWedgeService != null)
                dataWedgeService.Read();
        }


        /// <summary>
        /// Maps the message fields to levels in this order: primaryLocation, facility, building,
        /// area, level5. The display text is taken from locationString as sent and is not rebuilt
        /// from the levels.
        /// </summary>
        private void LocationString_Handler(LocationStringMessage obj)
        {
            Location locationObjeObject = new Location();
            locationObjeObject.Level1 = obj.primaryLocation;
            locationObjeObject.Level2 = obj.facility;
            locationObjeObject.Level3 = obj.building;
            locationObjeObject.Level4 = obj.area;
            locationObjeObject.Level5 = obj.level5;
            App.APP_LAST_LOCATION_SELECTED = locationObjeObject;
            SelectedLocationText = obj.locationString;
            App.APP_LAST_LOCATION_SELECTED_TEXT = SelectedLocationText;
            locationSelected = locationObjeObject;

            // Saving the user's last location runs on a background task that is not awaited, so
            // the handler returns at once.
            Task.Run(async () =>
            {
                await _loginBAO.UpdateUserLastLocation(SelectedLocationText, locationSelected);
            });
        }

        /// <summary>
        /// Same mapping and storage as LocationString_Handler, for the sync variant of the message.
        /// </summary>
        private void LocationStringWithoutList_Handler(LocationStringMessagForSync obj)
        {
            Location locationObjeObject = new Location();
            locationObjeObject.Level1 = obj.primaryLocation;
            locationObjeObject.Level2 = obj.facility;
            locationObjeObject.Level3 = obj.building;
            locationObjeObject.Level4 = obj.area;
            locationObjeObject.Level5 = obj.level5;
            App.APP_LAST_LOCATION_SELECTED = locationObjeObject;
            SelectedLocationText = obj.locationString;
            App.APP_LAST_LOCATION_SELECTED_TEXT = SelectedLocationText;
            locationSelected = locationObjeObject;

            Task.Run(async () =>
            {
                await _loginBAO.UpdateUserLastLocation(SelectedLocationText, locationSelected);
            });
        }

        private async void SelectLocationCommandAsync()
        {
            // Opens the search screen with the string parameter "LOCATION_ONLY_LIST". The
            // navigation result is not used here.
            await _navigationService.Navigate<SearchItemViewModel, string>("LOCATION_ONLY_LIST");
        }

        public void NavigateToLocationRead()
        {
            // Navigation is posted to the main thread and not awaited, so the method returns
            // before the screen opens.
            Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
            {
                _navigationService.Navigate<SearchItemViewModel, string>("LOCATION_WITHOUT_LIST");
            });
        }

        public override async void NavigateBackAsync()
        {
            // Stored settings are cleared before returning to the root scan screen.
            Utils.Settings.Settings.ClearData();
            await _navigationService.Navigate(typeof(ScanTagsRootViewModel));
        }

        public override void ViewDestroy(bool viewFinishing = true)
        {
            // Settings are also cleared when the view is destroyed, so both exit paths leave them
            // empty.
            Utils.Settings.Settings.ClearData();
            base.ViewDestroy(viewFinishing);
        }

        public override async void AcceptCommandAsync()
        {
            try
            {
                // The IsBusy guard stops a second tap from opening a second confirmation while the
                // first is pending.
                if (IsBusy)
                    return;

                BeginBusy();
                if (!string.IsNullOrEmpty(SelectedLocationText))
                {
                    await NavigateToSyncSession();
                }
        }
            catch (Exception ex)
            {
                // Exceptions are only written to the console; the finally block still ends the
                // busy state.
                Console.WriteLine(ex.Message);
            }
            finally
            {
                EndBusy();
            }
        }

        /// <summary>
        /// Builds a multi-line summary from the non-empty levels of App.APP_LAST_LOCATION_SELECTED,
        /// not from locationSelected. Example: Level1 "A" and Level3 "C" give "A\nC\n", and Trim
        /// removes the final newline to leave "A\nC".
        /// </summary>
        private async Task NavigateToSyncSession()
        {
            string locationText = string.Empty;
            if (!string.IsNullOrEmpty(App.APP_LAST_LOCATION_SELECTED.Level1))
            {
                locationText =  App.APP_LAST_LOCATION_SELECTED.Level1 + Environment.NewLine;
            }
            if (!string.IsNullOrEmpty(App.APP_LAST_LOCATION_SELECTED.Level2))
            {
                locationText = locationText + App.APP_LAST_LOCATION_SELECTED.Level2 + Environment.NewLine;
            }
            if (!string.IsNullOrEmpty(App.APP_LAST_LOCATION_SELECTED.Level3))
            {
                locationText = locationText + App.APP_LAST_LOCATION_SELECTED.Level3 + Environment.NewLine;
            }
            if (!string.IsNullOrEmpty(App.APP_LAST_LOCATION_SELECTED.Level4))
            {
                locationText = locationText + App.APP_LAST_LOCATION_SELECTED.Level4 + Environment.NewLine;
            }
            if (!string.IsNullOrEmpty(App.APP_LAST_LOCATION_SELECTED.Level5))
            {
                locationText = locationText + App.APP_LAST_LOCATION_SELECTED.Level5 + Environment.NewLine;
            }

            locationText = locationText.Trim();

            if (await UserDialogs.Instance.ConfirmAsync(new ConfirmConfig
            {
                Title = "Location Confirmation",
                Message = "Are you sure you want to perform a Physical Inventory count on the following location?\n\n" + locationText,
                OkText = "Yes",
                CancelText = "No"
            }))
            {
                // The location shown and confirmed is stored as JSON before navigating, so the sync
                // screen can read it from settings.
                Utils.Settings.Settings.Location= (JsonConvert.SerializeObject(App.APP_LAST_LOCATION_SELECTED));
                await _navigationService.Navigate<SessionSyncViewModel>();
                // The base accept runs only after the user taps "Yes" and navigation completes;
                // "No" leaves the screen as it was.
                base.AcceptCommandAsync();
            }
        }

    }
}
#endregion
