/*
 * Drives the screen that finalizes an inventory count session: it summarizes the locally stored
 * tag records, sends them to the server and then clears local session data. On first appearance
 * ViewAppearing resolves the location, computes the statistics in LoadData and warns once about
 * scanned inactive assets. Submit and Retry both run ProcessCommit. It loops over batches of
 * filtered tags, sending incremental commits and then a final one, flags each accepted batch as
 * committed in the local database, and re-reads counts until _areAllSynced is set. After the loop
 * it posts a count summary, deletes the local table, clears Settings, and sets IsDone and
 * IsCommitCompleted so that Submit and back navigation lead to the session location screen
 * instead.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;
using MvvmCross.Navigation;
using PelteRix.Repository.Contracts;
using MvvmCross.Commands;
using MvvmCross.ViewModels;
using PelteRix.Models.Session;
using PelteRix.Utils;
using static PelteRix.Models.Session.SessionInfo;
using static PelteRix.Utils.Enums.Enumerators;
using PelteRix.Utils.Enums;
using Newtonsoft.Json;
using PelteRix.Models.TagMovements;
using PelteRix.BAO.Contracts;
using Acr.UserDialogs;
using PelteRix.Models;
using PelteRix.DAO.Contracts;
using PelteRix.ViewModels.Base;
using Plugin.Connectivity;
using MvvmCross.ViewModels;
using System.Text;
using PelteRix.Utils.Settings;
using PelteRix.Views;
using PelteRix.DS;
using Xamarin.Forms;
using Location = PelteRix.Models.TagMovements.Location;

namespace PelteRix.ViewModels
{
    public class CommitSessionViewModel : PhysicalInventoryBaseViewModel
    {
        #region Variables
        /// <summary>
        /// Maximum number of filtered tags sent in one commit request; the limit plus one is also
        /// passed to the local query that decides whether anything is left after a batch.
        /// </summary>
        private int _batchSize = 100;

        /// <summary>
        /// Exit condition of the commit loop in ProcessCommit. LoadData sets it when no session
        /// record has IsCommittedToServer false; after each batch it is set when the follow-up
        /// local query returns no rows.
        /// </summary>
        private bool _areAllSynced;
        private bool _isDone;
        /// <summary>
        /// Makes ViewAppearing load data only once; SubmitCommandAsync sets it back to true before
        /// navigating away after a completed commit.
        /// </summary>
        private bool _isFirstAppearing = true;
        /// <summary>
        /// Number of tags already committed, seeded from the committed tags query on first
        /// appearance and recomputed in UpdateProgressIndicator as the numerator of the progress
        /// ratio.
        /// </summary>
        private int _totalCommitted;
        private IProgress<double> _progress;
        private double _progressStatus;

        /// <summary>
        /// Also acts as a re-entry guard: SubmitCommandAsync and RetryCommandAsync return at once
        /// while it is true, so a second tap cannot start a parallel commit.
        /// </summary>
        private bool _isSyncing;
        /// <summary>
        /// Set after a failed commit or when offline so the view can offer RetryCommand;
        /// ProcessCommit clears it on entry.
        /// </summary>
        private bool _isRetry;
        /// <summary>
        /// Set by SubmitFinalCommit when the final request times out; UpdateProgressTextAfterCommit
        /// then reports that adjustments are still processing instead of plain success.
        /// </summary>
        private bool _isTimeoutOnFinalRequest;
        private bool _isPopUpVisible;

        private IMvxCommand _submitCommand;
        private IMvxCommand _showDetailPopUPCommand;
        private IMvxCommand _closePopUpCommand;
        private IMvxCommand _retryCommand;
        private IMvxCommand _debugCommand;
        private IMvxCommand _hidePopUPCommand;

        /// <summary>
        /// Location parsed from Settings, or the last one selected in the app; its five levels are
        /// copied onto each committed tag and into the count summary.
        /// </summary>
        private Location _location;

        /// <summary>
        /// Dotted display form of _location built in ViewAppearing.
        /// </summary>
        private string _location_String;
        private string _countDuration;
        private bool _canSubmit;

        private readonly ISQLliteRepository _localDatabase;
        private readonly ISyncSessionDAO _syncSessionDAO;

        MvxObservableCollection<Stats> _statsList;

        /// <summary>
        /// Number of filtered records left to commit. A value of zero on entry to ProcessCommit
        /// selects the empty final commit, and the value is refreshed from the local database after
        /// every batch.
        /// </summary>
        private int count;
        /// <summary>
        /// Filtered record count captured once in LoadData and used as the fixed denominator of the
        /// progress ratio.
        /// </summary>
        private int TotalCount;
        private bool _isCommitCompleted;
        /// <summary>
        /// Ensures the inactive asset warning is shown at most once per view model instance.
        /// </summary>
        private bool isInactivePopupMessgeShown;

        #endregion

        #region TextLabels Region

        /// <summary>
        /// Diagnostic text describing the last built batch; PrepareLogMessage fills it and the view
        /// shows it only after the debug gesture.
        /// </summary>
        private string _logMessage;

        private bool _isLogMessageVisible;
        #endregion

        #region Public Properties

        /// <summary>
        /// False while the first-appearance load runs. It stays false if that load fails, since the
        /// view is then navigated back.
        /// </summary>
        public bool CanSubmit
        {
            get
            {
                return _canSubmit;
            }
            set
            {
                if (_canSubmit == value)
                    return;

                _canSubmit = value;
                RaisePropertyChanged(() => CanSubmit);
            }
        }
        public bool IsDone
        {
            get
            {
                return _isDone;
            }
            set
            {
                if (_isDone == value)
                    return;

                _isDone = value;
                RaisePropertyChanged(() => IsDone);
            }
        }

        /// <summary>
        /// LoadData replaces the whole collection; ProcessCommit later edits the Session Time entry
        /// in place.
        /// </summary>
        public MvxObservableCollection<Stats> StatsList
        {
            get
            {
                return _statsList;
            }
            set
            {
                if (Equals(StatsList, value))
                    return;

                _statsList = value;
                RaisePropertyChanged(() => StatsList);
            }
        }

        public bool IsSyncing
        {
            get
            {
                return _isSyncing;
            }
            set
            {
                if (_isSyncing == value)
                    return;

                _isSyncing = value;
                RaisePropertyChanged(() => IsSyncing);
            }
        }

        public IMvxCommand SubmitCommand
        {
            get
            {
                return _submitCommand;
            }
            set
            {
                if (Equals(_submitCommand, value))
                    return;

                _submitCommand = value;
                RaisePropertyChanged(() => SubmitCommand);
            }
        }
        public IMvxCommand ShowDetailPopUPCommand
        {
            get
            {
                return _showDetailPopUPCommand;
            }
            set
            {
                if (Equals(_showDetailPopUPCommand, value))
                    return;

                _showDetailPopUPCommand = value;
                RaisePropertyChanged(() => ShowDetailPopUPCommand);
            }
        }

        public IMvxCommand ClosePopUpCommand
        {
            get
            {
                return _closePopUpCommand;
            }
            set
            {
                if (Equals(_closePopUpCommand, value))
                    return;

                _closePopUpCommand = value;
                RaisePropertyChanged(() => ClosePopUpCommand);
            }
        }

        public bool isPopUpVisible
        {
            get
            {
                return _isPopUpVisible;
            }
            set
            {
                if (_isPopUpVisible == value)
                    return;

                _isPopUpVisible = value;
                RaisePropertyChanged(() => isPopUpVisible);
            }
        }
        string _progressText;
        public string ProgressText
        {
            get
            {
                return _progressText;
            }
            set
            {
                if (string.Equals(_progressText, value, StringComparison.Ordinal))
                    return;

                _progressText = value;
                RaisePropertyChanged(() => ProgressText);
            }
        }

        /// <summary>
        /// Public property over the _progress field. ViewAppearing assigns a Progress&lt;double&gt;
        /// whose callback is Progress, so each Report updates ProgressStatus through the
        /// synchronization context captured when it was constructed.
        /// </summary>
        public IProgress<double> _progressIndicator
        {
            get
            {
                return _progress;
            }
            set
            {
                if (Equals(_progress, value))
                    return;

                _progress = value;
                RaisePropertyChanged(() => _progressIndicator);
            }
        }

        /// <summary>
        /// Fraction from 0 to 1 reported through _progressIndicator: 0.2 and then 1 for an empty
        /// commit, the committed/TotalCount ratio after each batch, and 1 at the end.
        /// </summary>
        public double ProgressStatus
        {
            get
            {
                return _progressStatus;
            }
            set
            {
                if (_progressStatus == value)
                    return;

                _progressStatus = value;
                RaisePropertyChanged(() => ProgressStatus);
            }
        }

        public bool IsRetry
        {
            get
            {
                return _isRetry;
            }
            set
            {
                if (_isRetry == value)
                    return;

                _isRetry = value;
                RaisePropertyChanged(() => IsRetry);
            }
        }

        public IMvxCommand RetryCommand
        {
            get
            {
                return _retryCommand;
            }
            set
            {
                if (Equals(_retryCommand, value))
                    return;

                _retryCommand = value;
                RaisePropertyChanged(() => RetryCommand);
            }
        }

        public IMvxCommand DebugCommand
        {
            get
            {
                return _debugCommand;
            }
            set
            {
                if (Equals(_debugCommand, value))
                    return;

                _debugCommand = value;
                RaisePropertyChanged(() => DebugCommand);
            }
        }

        public IMvxCommand HidePopUPCommand
        {
            get
            {
                return _hidePopUPCommand;
            }
            set
            {
                if (Equals(_hidePopUPCommand, value))
                    return;

                _hidePopUPCommand = value;
                RaisePropertyChanged(() => HidePopUPCommand);
            }
        }

        /// <summary>
        /// Once true, NavigateBackAsync resets the main page to the session location screen rather
        /// than returning to the previous page.
        /// </summary>
        bool IsCommitCompleted
        {
            get
            {
                return _isCommitCompleted;
            }
            set
            {
                if (_isCommitCompleted == value)
                    return;

                _isCommitCompleted = value;
                RaisePropertyChanged(() => IsCommitCompleted);
            }
        }
        public string Location
        {
            get
            {
                return _location_String;
            }
            set
            {
                if (string.Equals(_location_String, value, StringComparison.Ordinal))
                    return;

                _location_String = value;
                RaisePropertyChanged(() => Location);
            }
        }

        public string CountDuration
        {
            get
            {
                return _countDuration;
            }
            set
            {
                if (string.Equals(_countDuration, value, StringComparison.Ordinal))
                    return;

                _countDuration = value;
                RaisePropertyChanged(() => CountDuration);
            }
        }
        public string LogMessage
        {
            get
            {
                return _logMessage;
            }
            set
            {
                if (string.Equals(_logMessage, value, StringComparison.Ordinal))
                    return;

                _logMessage = value;
                RaisePropertyChanged(() => LogMessage);
            }
        }

        public bool IsLogMessageVisible
        {
            get
            {
                return _isLogMessageVisible;
            }
            set
            {
                if (_isLogMessageVisible == value)
                    return;

                _isLogMessageVisible = value;
                RaisePropertyChanged(() => IsLogMessageVisible);
            }
        }

        #endregion

        #region System & Custom Methods

        /// <summary>
        /// Each command is bound to an async void handler. SubmitCommandAsync and RetryCommandAsync
        /// catch exceptions themselves, since an async void method gives a caller no task to
        /// observe.
        /// </summary>
        public CommitSessionViewModel(IMvxNavigationService navigationService, ISQLliteRepository localDatabase, IProvisioningBAO provisioningBAO, ISessionDAO sessionDAO, IEmployeeBAO employeeBAO, ILoginBAO loginBAO, ISyncSessionDAO syncSessionDAO, IScanTagsRFIdBAO scanTagsRFIDBAO) : base(navigationService, provisioningBAO, employeeBAO, sessionDAO, loginBAO, localDatabase, scanTagsRFIDBAO)
        {
            _localDatabase = localDatabase;
            _syncSessionDAO = syncSessionDAO;

            SubmitCommand = new MvxCommand(SubmitCommandAsync);
            RetryCommand = new MvxCommand(RetryCommandAsync);
            ShowDetailPopUPCommand = new MvxCommand(ShowDetailPopUPCommandAsync);
            ClosePopUpCommand = new MvxCommand(ClosePopUpCommandAsync);
            DebugCommand = new MvxCommand(DebugCommandAsync);
            HidePopUPCommand = new MvxCommand(HidePopUPCommandAsync);
        }
        /// <summary>
        /// Runs the one-time load on first appearance. On failure it shows the error and leaves
        /// IsSyncing true and CanSubmit false. After base.ViewAppearing it then navigates back, so
        /// nothing can be submitted from a half-loaded screen.
        /// </summary>
        public override async void ViewAppearing()
        {
            bool isError = false;
            if (_isFirstAppearing)
            {
                IsSyncing = true;
                CanSubmit = false;
                try
                {
                    // Seeds _totalCommitted with the number of tags already committed before this
                    // visit.
                    var totalTags = await _localDatabase.GetAllCommitedTags();
                    _totalCommitted = totalTags.Count();
                    ProgressText = "Click Submit to finalize the Count";
                    // Paired with EndBusy in the finally block, so the busy state ends on success
                    // and on error alike.
                    BeginBusy();
                    // Settings.Location holds the location as JSON. When it deserializes to null,
                    // the last location selected in the app is used. The result is written back,
                    // so later visits and the summary request read the same value.
                    _location = JsonConvert.DeserializeObject<Location>(Settings.Location);
                    if (_location == null)
                    {
                        _location = App.APP_LAST_LOCATION_SELECTED;
                    }

                    Settings.Location = JsonConvert.SerializeObject(_location);
                    // Appends each of Level2 to Level5 only when it is non-empty. For example,
                    // Level1 "A", Level2 "B", an empty Level3 and Level4 "D" give "A.B.D".
                    Location = _location.Level1;
                    if (!string.IsNullOrEmpty(_location.Level2))
                    {
                        Location = Location + "." + _location.Level2;
                    }

                    if (!string.IsNullOrEmpty(_location.Level3))
                    {
                        Location = Location + "." + _location.Level3;
                    }

                    if (!string.IsNullOrEmpty(_location.Level4))
                    {
                        Location = Location + "." + _location.Level4;
                    }

                    if (!string.IsNullOrEmpty(_location.Level5))
                    {
                        Location = Location + "." + _location.Level5;
                    }
                    // Must exist before any commit, because ProcessCommit and
                    // UpdateProgressIndicator call Report on it without a null check.
                    _progressIndicator = new Progress<double>(Progress);
                    // Statistics come first, then the inactive asset warning, which reads the same
                    // local records.
                    await LoadData();
                    await ShowInactiveAssetTagsAlert();
                }
                catch (Exception ex)
                {
                    isError = true;
                    // The exception text is appended so the user can pass on the underlying cause.
                    var message = "There was a problem loading count data from local storage. Please try committing the session again. If the problem persists, please reach out to your application administrator. (" + ex.Message + ")";
                    ConfirmConfig config = new ConfirmConfig()
                    {
                        Title = "Error Loading Count Data",
                        Message = message,
                        OkText = "Ok",
                        CancelText = ""
                    };
                    await UserDialogs.Instance.ConfirmAsync(config);

                }
                finally
                {
                    EndBusy();
                    // Cleared even on error so a later appearance does not reload; the error path
                    // navigates back instead.
                    _isFirstAppearing = false;
                    if (!isError)
                    {
                        IsSyncing = false;
                        CanSubmit = true;
                    }
                }
            }
            base.ViewAppearing();

            // IsCommitCompleted is still false here, so NavigateBackAsync takes the base class
            // back navigation.
            if (isError)
            {
                NavigateBackAsync();
            }
        }

        async void ShowDetailPopUPCommandAsync()
        {
            isPopUpVisible = true;
        }
        async void ClosePopUpCommandAsync()
        {
            isPopUpVisible = false;
        }

        /// <summary>
        /// Callback handed to Progress&lt;double&gt;; it only forwards the value to the bound
        /// ProgressStatus.
        /// </summary>
        internal void Progress(double value)
        {
            ProgressStatus = value;
        }

        /// <summary>
        /// Computes the summary shown before submit. The unfiltered records give the status counts.
        /// The filtered set (GetFilteredTags over a query given 100000) gives count and TotalCount,
        /// which drive the commit loop and the progress ratio.
        /// </summary>
        async Task LoadData()
        {
            List<SessionInfo> totalTagIds = await _localDatabase.GetSessionInfoAsync();
            IEnumerable<SessionInfo> ScannedRecords = GetFilteredTags(await _localDatabase.GetSessionInfoAsync(100000));


            // True only when no record is still uncommitted; in that case ProcessCommit skips the
            // batch loop.
            _areAllSynced = totalTagIds.Where(x => !x.IsCommittedToServer).Count() == 0;
            count = ScannedRecords.Count();
            TotalCount = count;

            var totalRecords = totalTagIds;

            var notFoundCount = totalRecords.Where(x => x.RecordStatus == SyncedRecordStatus.NotFound).Count();
            var foundCount = totalRecords.Where(x => x.RecordStatus == SyncedRecordStatus.Found).Count();
            var totalExpectedCount = totalRecords.Where(x => x.IsSyncedFromServer).Count();
            var unexpectedCount = totalRecords.Where(x => x.RecordStatus == SyncedRecordStatus.Unexpected).Count();

            var unmappedCount = totalRecords.Where(x => x.RecordStatus == SyncedRecordStatus.Unmapped).Count();




            // Accuracy = 100 × (1 − (notFound + unexpected) / (expected + unexpected)). For
            // example, 50 expected, 5 not found and 5 unexpected give 100 × (1 − 10/55) = 81.82.
            // With no expected or unexpected records the value stays "0.00", which avoids dividing
            // by zero.
            double totalExclusionCounts = notFoundCount + unexpectedCount;
            double totalInclusionCounts = totalExpectedCount + unexpectedCount;
            var accuracy = "0.00";
            if (totalInclusionCounts > 0)
            {
                accuracy = (100 * (1 - (totalExclusionCounts) / (totalInclusionCounts))).ToString("F2");
            }
            StatsList = new MvxObservableCollection<Stats>();
            StatsList.Add(new Stats() { Heading = "Total Expected", Unit = totalExpectedCount.ToString() });
            StatsList.Add(new Stats() { Heading = "Not Found (-)", Unit = notFoundCount.ToString() });
            StatsList.Add(new Stats() { Heading = "Found (+)", Unit = foundCount.ToString() });
            StatsList.Add(new Stats() { Heading = "Unexpected (+)", Unit = unexpectedCount.ToString() });
            StatsList.Add(new Stats() { Heading = "Unmapped", Unit = unmappedCount.ToString() });
            StatsList.Add(new Stats() { Heading = "Accuracy", Unit = accuracy.ToString() + "%" });
            // Settings.StartTime is parsed with Convert.ToDateTime and measured against the local
            // clock. Only a day count above 1 uses "Days", so 0 or 1 day shows "Day". For example,
            // 2 days 3 hours reads "2 Days 03:00:00".
            TimeSpan timeElapsed = DateTime.Now.Subtract(Convert.ToDateTime(Settings.StartTime));
            CountDuration = timeElapsed.ToString();
            StatsList.Add(new Stats() { Heading = "Session Time", Unit = timeElapsed.Days > 1 ? (timeElapsed.Days.ToString() + " Days " + timeElapsed.ToString(@"hh\:mm\:ss")) : (timeElapsed.Days.ToString() + " Day " + timeElapsed.ToString(@"hh\:mm\:ss")) });
            ProgressText = "Click Submit to finalize the count";
        }
        /// <summary>
        /// After a completed commit the whole navigation stack is replaced by a new NavigationPage
        /// rooted at SessionLocation, so the user cannot go back into the finished session.
        /// </summary>
        public override void NavigateBackAsync()
        {
            if (IsCommitCompleted)
            {
                App.Current.MainPage = new NavigationPage(new SessionLocation());
            }
            else
            {
                base.NavigateBackAsync();
            }
        }
        /// <summary>
        /// Before completion, Submit starts a commit. Once IsDone is true, the same command resets
        /// _isFirstAppearing and opens SessionLocationViewModel instead. Any exception from
        /// ProcessCommit, including server rejection text, ends up in a dialog and turns on
        /// IsRetry.
        /// </summary>
        async void SubmitCommandAsync()
        {
            if (!IsDone)
            {
                try
                {
                    // The check sits inside the try, so returning here leaves IsSyncing and
                    // IsRetry untouched.
                    if (IsSyncing)
                        return;

                    IsSyncing = true;

                    await ProcessCommit();
                }
                catch (Exception ex)
                {
                    IsSyncing = false;
                    await ShowDialog(ex.Message);
                    IsRetry = true;
                }
            }
            else
            {
                _isFirstAppearing = true;
                await _navigationService.Navigate<SessionLocationViewModel>();
            }
        }


        /// <summary>
        /// Finds Unexpected ASSET records whose upper-cased, trimmed AssetStatus is not "A"; a null
        /// status also counts, because the comparison then sees null. These are the records
        /// GetFilteredTags leaves out of the commit.
        /// </summary>
        async private Task ShowInactiveAssetTagsAlert()
        {
            List<SessionInfo> sessionInfos = await _localDatabase.GetSessionInfoAsync();
            var inactiveAssetTags = sessionInfos?.ToList().Where(x =>
                x.RecordStatus == SyncedRecordStatus.Unexpected &&
                x.AssetStatus?.ToUpper()?.Trim() != "A" && x.Type.Equals("ASSET")
                ).ToList();
            if (inactiveAssetTags != null && inactiveAssetTags.Count() > 0 && !isInactivePopupMessgeShown)
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("The following inactive assets were scanned during the inventory count. Because they are marked as inactive, they will not be included in the session commit.\n\n");
                // The total counts every matching record, while the list below skips records with
                // an empty AssetId, so the two can differ.
                sb.Append("Total inactive assets scanned: " + inactiveAssetTags.Count().ToString() + "\n");
                foreach (var asset in inactiveAssetTags)
                {
                    if (!string.IsNullOrEmpty(asset.AssetId))
                        sb.Append("\n" + asset.AssetId);
                }

                await ShowDialog(sb.ToString());
                isInactivePopupMessgeShown = true;
            }
        }

        /// <summary>
        /// Generic alert used for commit errors and the inactive asset list. The ConfirmAsync
        /// result is ignored, so this only waits for the dialog to close.
        /// </summary>
        async private Task ShowDialog(string message)
        {
            ConfirmConfig config = new ConfirmConfig()
            {
                Title = "Alert!",
                Message = message,
                OkText = "Ok",
                CancelText = ""
            };
            await UserDialogs.Instance.ConfirmAsync(config);
        }

        /// <summary>
        /// Commits everything and then finalizes locally. Any throw leaves local data in place,
        /// with already accepted batches flagged, so a retry resumes with what remains. When
        /// offline it only signals retry.
        /// </summary>
        async Task ProcessCommit()
        {
            IsRetry = false;
            // Connectivity is checked once, before any request is built.
            if (CrossConnectivity.Current.IsConnected)
            {
                // With nothing to commit, a single final commit without tags closes the session on
                // the server. The loop below is then skipped because count is 0.
                if (count == 0)
                {
                    ProgressText = "Commit in progress";
                    _progressIndicator.Report(.2);
                    await CommitEmptyData();
                    UpdateProgressTextAfterCommit();
                    _progressIndicator.Report(1);
                }

                if (count > 0 && !_areAllSynced)
                    ProgressText = "Commit in progress";
                while (count > 0 && !_areAllSynced)
                {
                    // Each pass re-reads the records from the local database after the previous
                    // batch updated their commit flags, so the batch is rebuilt from current
                    // state.
                    var totalTagIds = await _localDatabase.GetAllUncommitedSessionInfoAsync();

                    IEnumerable<SessionInfo> ScannedRecords = GetFilteredTags(totalTagIds);

                    // Takes the first _batchSize filtered records in the order GetFilteredTags
                    // produces: Found, then Unexpected non-assets, then Unexpected active assets.
                    IEnumerable<SessionInfo> ScannedRecordsIncremental = ScannedRecords.Take(_batchSize);

                    var countDateTime = ScannedRecords.Where(x => !string.IsNullOrEmpty(x.CountTime) && x.CountTime != "0").FirstOrDefault()?.CountTime;
                    var countDate = ScannedRecords.Where(x => !string.IsNullOrEmpty(x.CountDate) && x.CountDate != "0").FirstOrDefault()?.CountDate;
                    // Fallback employee for tags with no CountEmployeeID: the first non-zero one
                    // among the filtered records, or else the logged-in employee.
                    var countEmployeeID = ScannedRecords.Where(x => !string.IsNullOrEmpty(Convert.ToString(x.CountEmployeeID)) && x.CountEmployeeID != 0).FirstOrDefault()?.CountEmployeeID;
                    if (countEmployeeID == null)
                    {
                        countEmployeeID = Convert.ToInt32(App.LOGGEDIN_EMPLOYEE_ID);
                    }

                    // NextTagID carries the last filtered record's TagID while more records remain
                    // than fit in this batch, and is empty otherwise; an empty value later selects
                    // the final commit. For example, 250 filtered records with a batch of 100 give
                    // a non-empty NextTagID, while 80 give an empty one.
                    SessionCommit sessionCommit = new SessionCommit()
                    {
                        ObjectTypes = new CommitObjectTypes()
                        {
                            Object = new List<CommitObject>()
                            {
                                new CommitObject() { ObjectType = "ASSET" },
                                new CommitObject() { ObjectType = "PRODUCT" },
                                new CommitObject() { ObjectType = "GTIN" }
                            }
                        },
                        Device = new CommitDevice()
                        {
                            DeviceID = App.DEVICE_ID
                        },
                        Employee = new CommitEmployee()
                        {
                            EmployeeID = Convert.ToInt32(App.LOGGEDIN_EMPLOYEE_ID)
                        },
                        Session = new CommitSession()
                        {
                            SessionID = Settings.SessionID
                        },
                        LocationCount = new LocationCount()
                        {
                            NextTagID = ScannedRecords.Count() > ScannedRecordsIncremental.Count() ? ScannedRecords.LastOrDefault().TagID : "",
                            Tag = new List<CommitTag>()
                        }
                    };
                    foreach (var tagId in ScannedRecordsIncremental)
                    {
                        // Unmapped records and records with status value 0 still use up batch
                        // slots but are not sent. They are also absent from the Tag list that is
                        // later flagged as committed locally.
                        if (tagId.RecordStatus != SyncedRecordStatus.Unmapped && tagId.RecordStatus != 0)
                        {
                            int.TryParse(tagId.CountDate, out int countdate);
                            int.TryParse(tagId.CountTime, out int countTime);
                            // For Found records both counts are the frozen count; otherwise
                            // PhysicalCount is sent and FrozenCount is 0. For example, Found with
                            // frozen 3 and physical 5 sends 3 and 3, while Unexpected with
                            // physical 2 sends 2 and 0. Missing employee and device IDs fall back
                            // to countEmployeeID and App.DEVICE_ID.
                            sessionCommit.LocationCount.Tag.Add(new CommitTag()
                            {
                                TagID = tagId.TagID,
                                TagLevel1 = _location?.Level1,
                                TagLevel2 = _location?.Level2,
                                TagLevel3 = _location?.Level3,
                                TagLevel4 = _location?.Level4,
                                TagLevel5 = _location?.Level5,
                                PhysicalCount = tagId.RecordStatus == SyncedRecordStatus.Found ? tagId.FrozenCount : tagId.PhysicalCount,
                                FrozenCount = tagId.RecordStatus == SyncedRecordStatus.Found ? tagId.FrozenCount : 0,
                                CountDate = tagId.CountDate,
                                CountTime = tagId.CountTime,
                                CountEmployeeID = string.IsNullOrEmpty(Convert.ToString(tagId.CountEmployeeID)) || tagId.CountEmployeeID == 0 ? countEmployeeID.Value : tagId.CountEmployeeID,
                                CountDeviceID = string.IsNullOrEmpty(tagId.CountDeviceID) ? App.DEVICE_ID : tagId.CountDeviceID
                            });
                        }

                    }


                    // Filled before the request, so the hidden diagnostic text still describes
                    // this batch if the request throws.
                    PrepareLogMessage(ScannedRecords, ScannedRecordsIncremental, sessionCommit);

                    // An empty batch means only records that GetFilteredTags excludes are left;
                    // the else branch handles that case.
                    if (ScannedRecordsIncremental != null && ScannedRecordsIncremental.ToList().Count > 0)
                    {
                        SessionCommitResponse response;
                        // The last batch, with no NextTagID, goes through SubmitFinalCommit, which
                        // also handles Error and Timeout statuses. Earlier batches use the
                        // incremental endpoint.
                        if (string.IsNullOrEmpty(sessionCommit.LocationCount.NextTagID))
                        {
                            response = await SubmitFinalCommit(sessionCommit);
                        }
                        else
                        {
                            response = await _syncSessionDAO.SubmitIncrementalCommit(sessionCommit);
                        }
                        // On OK the sent tags are flagged locally. The follow-up query, limited to
                        // _batchSize + 1, then decides _areAllSynced, and count is recomputed.
                        if (response?.Session?.MessageStatus.ToUpper() == "OK")
                        {
                            await _localDatabase.UpdateCommitFlagOfTags(sessionCommit.LocationCount.Tag);
                            var totalTagIdsBatch = await _localDatabase.GetSessionInfoAsync(_batchSize + 1);
                            if (totalTagIdsBatch.Count() == 0)
                                _areAllSynced = true;
                            var ScannedRecordsBatch = await _localDatabase.GetSessionInfoAsync(100000);
                            count = ScannedRecordsBatch.Count();
                        }
                        else
                        {
                            // Any other response becomes an exception holding the server message
                            // plus each ERROR tag's ID and message. The Submit or Retry handler
                            // catches it and shows it to the user.
                            var errorMessage = new StringBuilder();
                            errorMessage.Append(response?.Session?.MessageText + "\n");
                            var tagErrors = response?.LocationCount?.TagDetails?.Where(x => x.TagStatus.ToUpper().Equals("ERROR")).ToList();
                            if (tagErrors?.Count > 0)
                            {
                                errorMessage.Append("\nTag Errors:\n\n");
                                foreach (var tagError in tagErrors)
                                {
                                    if (!string.IsNullOrEmpty(tagError.TagMessage))
                                    {
                                        errorMessage.Append(tagError.TagID + ":\n" + tagError.TagMessage);
                                        errorMessage.Append("\n\n");
                                    }
                                }
                            }

                            throw new Exception(errorMessage.ToString());

                        }


                    }
                    else
                    {
                        // Flags inactive Unexpected assets (a non-empty AssetStatus other than
                        // "A") as committed locally without sending them, so local state moves on
                        // and the loop can reach _areAllSynced.
                        var result1 = totalTagIds.Where(x => x.RecordStatus == SyncedRecordStatus.Unexpected && x.Type.Equals("ASSET") && !string.IsNullOrEmpty(x.AssetStatus) && x.AssetStatus.ToUpper().Trim() != "A").ToList();
                        List<CommitTag> commitTags = new List<CommitTag>();
                        foreach (var tagId in result1)
                        {
                            commitTags.Add(new CommitTag()
                            {
                                TagID = tagId.TagID
                            });
                        }

                        await _localDatabase.UpdateCommitFlagOfTags(commitTags);
                        var totalTagIdsBatch = await _localDatabase.GetSessionInfoAsync(_batchSize + 1);
                        if (totalTagIdsBatch.Count() == 0)
                            _areAllSynced = true;
                        var ScannedRecordsBatch = await _localDatabase.GetSessionInfoAsync(100000);
                        count = ScannedRecordsBatch.Count();
                    }

                    // Refreshes the progress ratio and text; this also reassigns count, which the
                    // loop condition reads.
                    await UpdateProgressIndicator(_areAllSynced);
                    sessionCommit = null;
                }

                // Session Time is recalculated at the end of the commit and CountDuration updated,
                // because SubmitCountSummaryRequest sends CountDuration.
                foreach (var emp in StatsList)
                {
                    if (emp.Heading == "Session Time")
                    {
                        TimeSpan timeElapsed = DateTime.Now.Subtract(Convert.ToDateTime(Settings.StartTime));
                        emp.Unit = timeElapsed.Days > 1 ? (timeElapsed.Days.ToString() + " Days " + timeElapsed.ToString(@"hh\:mm\:ss")) : (timeElapsed.Days.ToString() + " Day " + timeElapsed.ToString(@"hh\:mm\:ss"));
                        CountDuration = timeElapsed.ToString();
                        break;
                    }
                }
                // The summary is built from the local records, so it must run before the local
                // table and Settings are cleared below.
                await SubmitCountSummaryRequest();

                await _localDatabase.DeleteDataTable();
                Settings.ClearData();
                IsSyncing = false;
                _progressIndicator.Report(1);
                // IsCommitCompleted changes back navigation and IsDone turns Submit into
                // navigation; IsDone's change is then raised once more explicitly.
                IsCommitCompleted = true;
                IsDone = true;
                await RaisePropertyChanged(() => IsDone);
            }
            else
            {

                // Offline: nothing is sent, and Retry becomes available so the user can try again
                // after reconnecting.
                DependencyService.Get<IToast>().SuccessShowShort("Please check internet connectivity");
                IsSyncing = false;
                IsRetry = true;
            }
        }

        /// <summary>
        /// Sends status counts, duration, location and the employee badge, but only when
        /// App.ACTUAL_EF_VERSION meets the minimum version checked below. The finally block
        /// restores the committed progress text whether the summary is sent, skipped or fails.
        /// </summary>
        async Task SubmitCountSummaryRequest()
        {
            try
            {
                var minAppVersion = "1.80.8605.24842";
                bool supportsCountSummary = PelteRix.Utils.VersionChecker.AtRequiredVersion(App.ACTUAL_EF_VERSION, minAppVersion);
                if (supportsCountSummary)
                {
                    ProgressText = "Submitting Count Summary...";

                    var sessionInfo = await _localDatabase.GetSessionInfoAsync();
                    var location = JsonConvert.DeserializeObject<Location>(Settings.Location);
                    // Badge of the employee whose UniqueID equals the logged-in ID; the request
                    // uses an empty string when there is no such employee.
                    var loggedInEmployee = (await _localDatabase.GetEmployees())?.FirstOrDefault(x => x.UniqueID.Equals(App.LOGGEDIN_EMPLOYEE_ID));
                    PhysicalInventoryCountSummaryRequest request = new PhysicalInventoryCountSummaryRequest()
                    {
                        SessionID = Settings.SessionID,
                        DeviceID = App.DEVICE_ID,
                        EmployeeBadge = loggedInEmployee?.BadgeNumber ?? string.Empty,
                        Level1 = _location?.Level1 ?? string.Empty,
                        Level2 = _location?.Level2 ?? string.Empty,
                        Level3 = _location?.Level3 ?? string.Empty,
                        Level4 = _location?.Level4 ?? string.Empty,
                        Level5 = _location?.Level5 ?? string.Empty,
                        TotalExpectedCount = sessionInfo.Where(x => x.IsSyncedFromServer).Count(),
                        NotFoundCount = sessionInfo.Where(x => x.RecordStatus == SyncedRecordStatus.NotFound).Count(),
                        FoundCount = sessionInfo.Where(x => x.RecordStatus == SyncedRecordStatus.Found).Count(),
                        UnexpectedCount = sessionInfo.Where(x => x.RecordStatus == SyncedRecordStatus.Unexpected).Count(),
                        UnmappedCount = sessionInfo.Where(x => x.RecordStatus == SyncedRecordStatus.Unmapped).Count(),
                        CountDuration = this.CountDuration
                    };
                    await _syncSessionDAO.SubmitCountSummary(request);
                }
            }
            catch (Exception ex)
            {
                // A failed or unsupported summary must not block the commit, so the error is not shown.
                return;
            }
            finally
            {
                UpdateProgressTextAfterCommit();
            }
        }
        /// <summary>
        /// Builds the hidden diagnostic text from NextTagID, the batch size sent, the filtered
        /// total and the session ID.
        /// </summary>
        private void PrepareLogMessage(IEnumerable<SessionInfo> result, IEnumerable<SessionInfo> commitresult, SessionCommit sessionCommit)
        {
            LogMessage = "NextTagId" + sessionCommit.LocationCount.NextTagID + "\ncommitresult.Count() = " + commitresult.Count() + "\nresult.Count() = " + result.Count() + "\nSessionID = " + Settings.SessionID;
        }
        /// <summary>
        /// Counts debug taps. The log message appears on exactly the second tap, and
        /// HidePopUPCommandAsync resets the count to 0, so two more taps are needed to show it
        /// again.
        /// </summary>
        private int tapCount = 0;
        async void DebugCommandAsync()
        {
            tapCount++;
            if (tapCount == 2)
            {
                IsLogMessageVisible = true;
            }
        }
        async void HidePopUPCommandAsync()
        {
            IsLogMessageVisible = false;
            tapCount = 0;
        }

        /// <summary>
        /// Selects the records to commit: all Found records, Unexpected records of any type other
        /// than ASSET, and Unexpected ASSET records whose trimmed, upper-cased AssetStatus is "A".
        /// Records of any other status, such as NotFound or Unmapped, are not returned. The result
        /// is a lazy sequence, and its order matters, because ProcessCommit takes batches from the
        /// front and reads NextTagID from the end.
        /// </summary>
        private static IEnumerable<SessionInfo> GetFilteredTags(List<SessionInfo> totalTags)
        {
            var foundRecords = totalTags.Where(x => x.RecordStatus == SyncedRecordStatus.Found);
            var unexpectedTags = totalTags.Where(x => x.RecordStatus == SyncedRecordStatus.Unexpected && x.Type != "ASSET");
            var unexpectedAssets = totalTags.Where(x => x.RecordStatus == SyncedRecordStatus.Unexpected && x.Type.Equals("ASSET") && !string.IsNullOrEmpty(x.AssetStatus) && x.AssetStatus.ToUpper().Trim().Equals("A"));
            var result1 = foundRecords?.Concat(unexpectedTags ?? new List<SessionInfo>()).Concat(unexpectedAssets ?? new List<SessionInfo>()) ?? new List<SessionInfo>();
            return result1;
        }

        /// <summary>
        /// Final commit with no tags and an empty NextTagID, used when nothing was scanned. A
        /// non-OK response throws with the server's MessageText, while Error and Timeout statuses
        /// are handled inside SubmitFinalCommit.
        /// </summary>
        async Task CommitEmptyData()
        {
            SessionCommit sessionCommit = new SessionCommit()
            {
                ObjectTypes = new CommitObjectTypes()
                {
                    Object = new List<CommitObject>()
                    {
                            new CommitObject() { ObjectType = "ASSET" },
                            new CommitObject() { ObjectType = "PRODUCT" },
                            new CommitObject() { ObjectType = "GTIN" }
                    }
                },
                Device = new CommitDevice()
                {
                    DeviceID = App.DEVICE_ID
                },
                Employee = new CommitEmployee()
                {
                    EmployeeID = Convert.ToInt32(App.LOGGEDIN_EMPLOYEE_ID)
                },
                Session = new CommitSession()
                {
                    SessionID = Settings.SessionID
                },
                LocationCount = new LocationCount()
                {
                    NextTagID = ""
                }
            };
            var response = await SubmitFinalCommit(sessionCommit);
            if (response?.Session?.MessageStatus?.ToUpper() != "OK")
                throw new Exception(response?.Session?.MessageText);
        }

        /// <summary>
        /// The timeout flag persists for this view model, so once a final request times out every
        /// later completion message uses the still-processing wording.
        /// </summary>
        void UpdateProgressTextAfterCommit()
        {
            if (_isTimeoutOnFinalRequest)
            {
                ProgressText = "Session committed, final adjustments may take several minutes to process.";
                return;
            }

            ProgressText = "Session committed successfully!";
        }

        /// <summary>
        /// Wraps the DAO final commit. Error throws with the service message. Timeout sets
        /// _isTimeoutOnFinalRequest, tells the user processing continues, and substitutes an OK
        /// response, so callers treat it as success and flag the tags committed. Otherwise the
        /// service's own response is returned.
        /// </summary>
        private async Task<SessionCommitResponse> SubmitFinalCommit(SessionCommit sessionCommit)
        {
            var serviceResponse = await _syncSessionDAO.SubmitFinalCommit(sessionCommit);

            if (serviceResponse.ServiceResultStatus == HttpServiceResultStatus.Error)
            {
                throw new Exception(serviceResponse.ServiceResponseMessage);
            }
            else
            {
                if (serviceResponse.ServiceResultStatus == HttpServiceResultStatus.Timeout)
                {
                    _isTimeoutOnFinalRequest = true;

                    var message = "Inventory updates are currently being processed. This may take a few minutes. You can continue using the app, but please avoid making additional updates to this location until processing is complete.";
                    ConfirmConfig config = new ConfirmConfig()
                    {
                        Title = "Processing Inventory Adjustments",
                        Message = message,
                        OkText = "Ok",
                        CancelText = ""
                    };
                    await UserDialogs.Instance.ConfirmAsync(config);

                    serviceResponse.Response = new SessionCommitResponse()
                    {
                        Session = new CommitSessionResponse()
                        {
                            MessageStatus = "OK"
                        }
                    };
                }

                var response = serviceResponse.Response;
                return response;
            }

        }

        /// <summary>
        /// Recomputes _totalCommitted from up to 100000 local records and reports _totalCommitted /
        /// TotalCount; for example, 250 committed with a TotalCount of 400 reports 0.625. count
        /// becomes this query's row count, which feeds the loop condition in ProcessCommit.
        /// </summary>
        private async Task UpdateProgressIndicator(bool isDone = false)
        {
            var totalTagIds = await _localDatabase.GetSessionInfoAsync(100000);
            _totalCommitted = totalTagIds.Where(x => x.IsCommittedToServer).Count();
            count = totalTagIds.Count();
            ProgressText = "Comitting " + _totalCommitted + "/" + totalTagIds.Count();

            double newProgress = (double)((double)_totalCommitted / TotalCount);
            _progressIndicator.Report(newProgress);

            // Only the final pass, with _areAllSynced true, replaces the "Comitting x/y" text with
            // the completion message.
            if (isDone) // if we're done, update text to say we're finished
            {
                UpdateProgressTextAfterCommit();
            }

        }
        /// <summary>
        /// Same flow as SubmitCommandAsync before completion, except that IsRetry is cleared up
        /// front so the retry option hides while the attempt runs.
        /// </summary>
        async void RetryCommandAsync()
        {
            try
            {
                if (IsSyncing)
                    return;

                IsSyncing = true;
                IsRetry = false;
                await ProcessCommit();
            }
            catch (Exception ex)
            {
                IsSyncing = false;
                await ShowDialog(ex.Message);
                IsRetry = true;
            }
        }
        #endregion
    }
}
