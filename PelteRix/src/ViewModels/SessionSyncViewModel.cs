/*
 * Downloads a session in two steps on a background task and shows each step in Downloads, with the
 * text and bar in ProgressText and ProgressStatus. When the download ends it shows Continue, or
 * Retry after an error. Settings holds the shared state: SessionID, NextTag and
 * SessionDownloadInProcess survive a broken download, so the next Download sends a reset with the
 * stored next tag before it pages again. App.AlreadySynced together with a finished session skips
 * the download. Initialize starts Download, RetryCommand reruns it, and Cancel stops the page loop
 * through _cancelled before it clears the local table and the settings.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using Newtonsoft.Json;
using PelteRix.BAO.Contracts;
using PelteRix.DAO.Contracts;
using PelteRix.Models.Session;
using PelteRix.Repository.Contracts;
using PelteRix.Utils.Settings;
using PelteRix.ViewModels.Base;
using PropertyChanged;
using Location = PelteRix.Models.TagMovements.Location;

namespace PelteRix.ViewModels
{
    /// <summary>
    /// Downloads the physical-inventory session of the chosen location (Settings.Location): how
    /// many items the location holds, then the session's expected tags page by page into the local
    /// session table. A broken download resumes after the last tag received (Retry); Continue
    /// opens the count, Cancel drops the session.
    /// </summary>
    public class SessionSyncViewModel : PhysicalInventoryBaseViewModel
    {
        /// <summary>
        /// Tags asked for per GetSessionData call. The loop keeps requesting pages while the server
        /// returns a next tag ID.
        /// </summary>
        private const int PageSize = 100;
        private readonly ISyncSessionDAO _syncSessionDAO;
        private readonly ISessionDAO _sessionDAO;
        private readonly ISQLliteRepository _localDatabase;
        /// <summary>
        /// Set by Cancel and read by the page loop only after each page, so a page already
        /// requested still arrives before the loop stops.
        /// </summary>
        private bool _cancelled;

        public SessionSyncViewModel(IMvxNavigationService navigationService, IProvisioningBAO provisioningBAO, IEmployeeBAO employeeBAO,
            ISessionDAO sessionDAO, ILoginBAO loginBAO, ISQLliteRepository localDatabase, IScanTagsRFIdBAO scanTagsRFIDBAO,
            ISyncSessionDAO syncSessionDAO)
            : base(navigationService, provisioningBAO, employeeBAO, sessionDAO, loginBAO, localDatabase, scanTagsRFIDBAO)
        {
            _syncSessionDAO = syncSessionDAO;
            _sessionDAO = sessionDAO;
            _localDatabase = localDatabase;
            IsBackVisible = false;
            IsTickVisible = false;
            CancelCommand = new MvxAsyncCommand(Cancel);
            // Download starts its own task and returns at once, so Retry does not wait for the
            // download.
            RetryCommand = new MvxCommand(() => Download());
            ContinueCommand = new MvxAsyncCommand(() => _navigationService.Navigate<SessionDetailsViewModel>());
        }

        /// <summary>
        /// PropertyChanged.Fody weaves change notification into this class, so Step and the error
        /// handler update a row's spinner and icon on screen just by setting its properties.
        /// </summary>
        [AddINotifyPropertyChangedInterface]
        public class DownloadStep
        {
            public string Name { get; set; }
            public bool isAnimating { get; set; }
            public string imageSource { get; set; }
        }

        /// <summary>
        /// Step and the error handler address these rows by position: 0 is the location check and 1
        /// is the session items.
        /// </summary>
        public ObservableCollection<DownloadStep> Downloads { get; } = new ObservableCollection<DownloadStep>
        {
            new DownloadStep { Name = "Location Information" },
            new DownloadStep { Name = "Session Items" }
        };

        public string ProgressText { get; set; }
        public double ProgressStatus { get; set; }
        public bool IsRetry { get; set; }
        public bool IsContinue { get; set; }
        public IMvxCommand CancelCommand { get; }
        public IMvxCommand RetryCommand { get; }
        public IMvxCommand ContinueCommand { get; }

        /// <summary>
        /// Download is not awaited, so the base initialization runs while the download is still
        /// going.
        /// </summary>
        public override Task Initialize()
        {
            Download();
            return base.Initialize();
        }

        private void Download()
        {
            IsRetry = false;
            _cancelled = false;
            Task.Run(async () =>
            {
                try
                {
                    var location = JsonConvert.DeserializeObject<Location>(Settings.Location);
                    // A session whose download finished is not downloaded again.
                    if (App.AlreadySynced && !string.IsNullOrEmpty(Settings.SessionID) && !Settings.SessionDownloadInProcess)
                    {
                        // Both steps show as done and Continue appears without any server request.
                        Step(0, true);
                        Step(1, true);
                        Finish("Session " + Settings.SessionID + " is ready.");
                        return;
                    }

                    Step(0, null);
                    ProgressText = "Checking the location...";
                    var info = await _syncSessionDAO.GetTotalDataCount(new PhysicalInventoryLocationInfoRequest
                    {
                        Level1 = location.Level1,
                        Level2 = location.Level2,
                        Level3 = location.Level3,
                        Level4 = location.Level4,
                        Level5 = location.Level5
                    });
                    // Without location info the total is 0, which makes the bar show full below
                    // rather than divide by zero.
                    var total = info?.NumberOfItems ?? 0;
                    Step(0, true);

                    Step(1, null);
                    // With no session yet, the local table is emptied before a new one starts. A
                    // session whose download was interrupted is reset on the server to the stored
                    // next tag. A stored session that is neither new nor interrupted takes neither
                    // branch.
                    if (string.IsNullOrEmpty(Settings.SessionID))
                    {
                        await _localDatabase.DeleteDataTable();
                    }
                    else if (Settings.SessionDownloadInProcess)
                    {
                        await _sessionDAO.InventoryReset(new PhysicalInventorySessionSyncResetRequest { SessionID = Settings.SessionID, LastTagID = Settings.NextTag });
                    }
                    // Set before the first page, so a failure in the middle of the loop leaves it
                    // true and Retry takes the reset branch above.
                    Settings.SessionDownloadInProcess = true;
                    var received = 0;
                    do
                    {
                        var page = await _syncSessionDAO.GetSessionData(Request(location), PageSize)
                            ?? throw new InvalidOperationException("The server sent no session data.");
                        // The first page can supply the session ID, and Request reads
                        // Settings.SessionID again for every later page. A page without one keeps
                        // the ID already stored.
                        Settings.SessionID = page.Session?.SessionID ?? Settings.SessionID;
                        // Stored after every page so that a later Retry can reset to it; an empty
                        // value ends the loop.
                        Settings.NextTag = page.TagLocation?.NextTagID ?? string.Empty;
                        received += page.TagLocation?.Tag?.Count ?? 0;
                        // Example: with a total of 250, the first page of 100 gives 0.4. A count
                        // that passes the total is capped at 1.
                        ProgressStatus = total == 0 ? 1 : Math.Min(1, (double)received / total);
                        ProgressText = $"Downloaded {received} of {total} items...";
                    }
                    while (!string.IsNullOrEmpty(Settings.NextTag) && !_cancelled);

                    // Cancel has already dropped the session, so no step is ticked and Continue is
                    // not shown.
                    if (_cancelled)
                    {
                        return;
                    }
                    // AlreadySynced together with the cleared flag sends a later Download straight
                    // to the early exit at the top.
                    Settings.SessionDownloadInProcess = false;
                    Settings.StartTime = DateTime.Now.ToString();
                    App.AlreadySynced = true;
                    Step(1, true);
                    Finish($"Session {Settings.SessionID}: {received} items downloaded.");
                }
                catch (Exception ex)
                {
                    // Only the step that was running turns into the cancel icon; steps already
                    // finished keep their tick.
                    foreach (var step in Downloads)
                    {
                        if (step.isAnimating)
                        {
                            step.isAnimating = false;
                            step.imageSource = "Cancel_icon";
                        }
                    }
                    ProgressText = "Download failed: " + ex.Message;
                    IsRetry = true;
                }
            });
        }

        /// <summary>
        /// Asks for asset and product objects for this device, employee, session and all five
        /// location levels; it is rebuilt for every page so that it carries the current session ID.
        /// </summary>
        private SessionSyncData Request(Location location)
        {
            return new SessionSyncData
            {
                ObjectTypes = new ObjectTypes { Object = new List<Models.Session.Object> { new Models.Session.Object { ObjectType = "ASSET" }, new Models.Session.Object { ObjectType = "PRODUCT" } } },
                Device = new Device { DeviceID = App.DEVICE_ID },
                Employee = new Employee { EmployeeID = Convert.ToInt32(App.LOGGEDIN_EMPLOYEE_ID) },
                Session = new SessionIDClass { SessionID = Settings.SessionID },
                Locations = new Locations
                {
                    Location = new Models.Session.Location { Level1 = location.Level1, Level2 = location.Level2, Level3 = location.Level3, Level4 = location.Level4, Level5 = location.Level5 }
                }
            };
        }

        /// <summary>done null: the step runs; true: it finished.</summary>
        private void Step(int index, bool? done)
        {
            // Only null counts as running: the spinner turns only while the step is in progress.
            Downloads[index].isAnimating = done == null;
            Downloads[index].imageSource = done == null ? "loading" : "tick";
        }

        private void Finish(string text)
        {
            // The bar is shown full and the Continue button appears.
            ProgressStatus = 1;
            ProgressText = text;
            IsContinue = true;
        }

        /// <summary>
        /// Stops the download and drops the session, back to choosing a location.
        /// </summary>
        private async Task Cancel()
        {
            // Set before anything else so that a running page loop stops after its current page
            // rather than marking the session done.
            _cancelled = true;
            await _localDatabase.DeleteDataTable();
            Settings.ClearData();
            // When closing this page does not succeed, the location choice is opened instead.
            if (!await _navigationService.Close(this))
            {
                await _navigationService.Navigate<SessionLocationViewModel>();
            }
        }
    }
}
