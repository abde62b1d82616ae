/*
 * Drives RFID validation of a search list. Trigger presses start and stop inventory, and reads of
 * expected tags mark them seen and beep. Reads of tags not on the list become red "unexpected"
 * rows, which a 100 ms timer resolves through SubmitReadEventValidation in batches of up to five.
 * The read handler and the timer share the queue of unexpected IDs, and a semaphore guards the
 * timer's dequeue and count checks. On completion BuildValidationResult turns the list into a
 * GeigerSearchListValidationResult. An incomplete result, or one with unexpected items, first
 * raises a confirmation popup, and SubmitResults posts the result before the base completion runs.
 */
using Acr.UserDialogs;
using MvvmCross.Commands;
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PelteRix.BAO.Contracts;
using PelteRix.DS;
using PelteRix.Models.Geiger;
using PelteRix.Models.SearchResult;
using PelteRix.MvxMessages;
using PelteRix.ViewModels.Base;
using Xamarin.Forms;

namespace PelteRix.ViewModels
{
	public class GeigerSearchValidateViewModel : GeigerSearchBaseViewModel
	{
		#region Private Members

		/// <summary>
		/// Re-entry guard for the timer handler: a tick that arrives while the previous batch is
		/// still being resolved returns at once instead of starting a second lookup.
		/// </summary>
		private bool _isProcessingUnexpecteTagQueue;
		/// <summary>
		/// Set by ViewDisappearing so that ticks already queued on the timer's thread do nothing
		/// after the view has gone.
		/// </summary>
		private bool _stopProcessingUnexpectedTagQueue;
		private System.Timers.Timer _unexpectedQueueTimer;
		/// <summary>
		/// Holds IDs of unexpected tags waiting for lookup; TagReadHandler enqueues them and the
		/// timer handler drains them.
		/// </summary>
		private readonly ConcurrentQueue<string> _unexpectedTagQueue = new ConcurrentQueue<string>();
		private readonly SemaphoreSlim _semaphore = new SemaphoreSlim(1, 1);
		/// <summary>
		/// Replaced wholesale by each BuildValidationResult call, so tags from an earlier build
		/// never accumulate into a later submission.
		/// </summary>
		private GeigerSearchListValidationResult _validationResult = new GeigerSearchListValidationResult();
		/// <summary>
		/// Captured once at construction; it becomes DateStarted and the basis of the generated
		/// SearchListID, so reopening the view does not restart the clock.
		/// </summary>
		private readonly DateTime _validationStartTime;
		private string _validationBarBackgroundColor = "White";
		private string _validationBarBorderColor = "#4d4dbe";
		private bool _isProcessingUnexpectedTags;
		private bool _isSubmittingValidationResults;
		private bool _isValidationIssuePopupVisible;
		private string _validationIssueMessage;
		private bool _isCancelValidationPopupVisible;

        #endregion

        #region Public Members

        public string ValidationBarBackgroundColor
        {
			get => _validationBarBackgroundColor;
			set
            {
				if (string.Equals(_validationBarBackgroundColor, value, StringComparison.Ordinal)) return;
				_validationBarBackgroundColor = value; 
				RaisePropertyChanged("ValidationBarBackgroundColor");
			}
        }

		public string ValidationBarBorderColor
		{
			get => _validationBarBorderColor;
			set
			{
				if (string.Equals(_validationBarBorderColor, value, StringComparison.Ordinal)) return;
				_validationBarBorderColor = value;
				RaisePropertyChanged("ValidationBarBorderColor");
			}
		}

		public bool IsProcessingUnexpectedTags
        {
			get => _isProcessingUnexpectedTags;
			set
            {
				if (_isProcessingUnexpectedTags == value) return;
				_isProcessingUnexpectedTags = value;
				RaisePropertyChanged("IsProcessingUnexpectedTags");
			}
        }

		public bool IsSubmittingValidationResults
        {
			get => _isSubmittingValidationResults;
			set
            {
				if (_isSubmittingValidationResults == value) return;
				_isSubmittingValidationResults = value;
				RaisePropertyChanged("IsSubmittingValidationResults");
			}
        }

		public bool IsValidationIssuePopupVisible
        {
			get => _isValidationIssuePopupVisible;
			set
            {
				if (_isValidationIssuePopupVisible == value) return;
				_isValidationIssuePopupVisible = value;
				RaisePropertyChanged("IsValidationIssuePopupVisible");
			}
        }

		public string ValidationIssueMessage
        {
			get => _validationIssueMessage;
			set
            {
				if (string.Equals(_validationIssueMessage, value, StringComparison.Ordinal)) return;
				_validationIssueMessage = value;
				RaisePropertyChanged("ValidationIssueMessage");
			}
        }

		public bool IsCancelValidationPopupVisible
        {
			get => _isCancelValidationPopupVisible;
			set
            {
				if (_isCancelValidationPopupVisible == value) return;
				_isCancelValidationPopupVisible = value;
				RaisePropertyChanged("IsCancelValidationPopupVisible");
			}
        }

		/// <summary>
		/// Each read of these properties creates a new MvxCommand; the popups' confirm and dismiss
		/// buttons bind to them.
		/// </summary>
		public IMvxCommand ConfirmCancelValidationCommand => new MvxCommand(ConfirmCancelValidation);
		public IMvxCommand DismissCancelValidationCommand => new MvxCommand(DismissCancelValidation);
        public IMvxCommand ConfirmValidationIssueCommand => new MvxCommand(ConfirmValidationIssues);
		public IMvxCommand DismissValidationIssueCommand => new MvxCommand(DismissValidationIssues);

        #endregion

        #region Constructors
        public GeigerSearchValidateViewModel(
		  IMvxNavigationService navigationService,
		  IMvxMessenger mvxMessenger,
		  IGeigerBAO geigerBAO,
		  IScanTagsRFIdBAO scanTagsRFIDBAO,
		  IReadEventValidationBAO readEventValidationBAO) : base(
			navigationService,
			mvxMessenger,
			geigerBAO,
			scanTagsRFIDBAO,
			readEventValidationBAO)
        {
			_validationStartTime = DateTime.Now;
		}

		#endregion

		#region GeigerSearchBaseViewModel Members

		public override async Task Initialize()
		{
			await base.Initialize();
			GeigerModeHeaderLabel = App.APP_GEIGER_VALIDATE_MODE_NAME;
		}

		/// <summary>
		/// Creates a fresh timer on every appearance, because ViewDisappearing disposes the
		/// previous one.
		/// </summary>
		public override void ViewAppearing()
		{
			base.ViewAppearing();
			_stopProcessingUnexpectedTagQueue = false;
			_unexpectedQueueTimer = new System.Timers.Timer(100);
			_unexpectedQueueTimer.Elapsed += _unexpectedQueueTimer_Elapsed;
			_unexpectedQueueTimer.Enabled = true;
			_unexpectedQueueTimer.Start();
		}

		/// <summary>
		/// The flags are cleared before the timer is checked, so a later ViewAppearing starts with
		/// the queue processor idle even if a batch was in flight.
		/// </summary>
		public override void ViewDisappearing()
		{
			base.ViewDisappearing();
			_stopProcessingUnexpectedTagQueue = true;
			_isProcessingUnexpecteTagQueue = false;
			if (_unexpectedQueueTimer == null) return;
			_unexpectedQueueTimer.Stop();
			_unexpectedQueueTimer.Enabled = false;
			_unexpectedQueueTimer.Elapsed -= _unexpectedQueueTimer_Elapsed;
			_unexpectedQueueTimer.Dispose();
		}

		/// <summary>
		/// Only "Pressed" and "Released" act on a connected reader; other states are ignored, and
		/// any trigger while disconnected shows the connection error instead.
		/// </summary>
		public override void DeviceTriggerHandler(ZebraRFIDEventMessages deviceTriggerEventArgs)
		{
			if (IsConnectingToReader) return;
			if (IgnoreFirstTimeTriggerRelease(deviceTriggerEventArgs.EventState)) return;
			IsInformationalMessageVisible = false;
			IsMenuVisible = false;

			if (IsReaderConnected)
			{
				switch (deviceTriggerEventArgs.EventState)
				{
					case "Pressed":
						BeginTagInventory();
						break;
					case "Released":
						EndTagInventory();
						break;
				}
			}
			else
				ShowReaderConnectionErrorMessage();
		}

		/// <summary>
		/// Each read either adds a new unexpected row or updates an expected one. Rows already
		/// marked unexpected or HasBeenScanned are skipped, so repeated reads of the same tag do
		/// not inflate the counts.
		/// </summary>
		public override async void TagReadHandler(ZebraRFIDEventMessages tagReadEventArgs)
		{
			if (NoTagsReturnedInSearchList) return;
			for (var i = 0; i < tagReadEventArgs.Tags.Length; i++)
			{
				var tagID = tagReadEventArgs.Tags[i].TagID;
				var rssi = tagReadEventArgs.Tags[i].PeakRSSI;
				// SearchListTags holds the expected IDs plus every unexpected ID added below, so
				// each unexpected tag is queued and listed only once.
				if (!SearchListTags.ContainsKey(tagID) && !_unexpectedTagQueue.Contains(tagID))
				{
					try
                    {
						// With the setting off, unknown tags are dropped silently and never reach
						// the update path.
						if (!App.APP_GEIGER_SHOW_UNEXPECTED_VALIDATION_ITEMS) continue;
						// At the tag limit, the popup and error tune fire only while the popup is
						// hidden, so a stream of reads produces one alert, not one per read.
						if (GeigerSearchListRfidTags.Count >= App.APP_GEIGER_TAG_LIMIT)
                        {
							if (!IsGeigerTagLimitPopupVisible)
                            {
								IsGeigerTagLimitPopupVisible = true;
								DependencyService.Get<IBeeper>().GenerateErrorTune();
							}
							continue;
						}
						_unexpectedTagQueue.Enqueue(tagID);
						SearchListTags.Add(tagID, tagID);
						// Adds a placeholder row marked unexpected; the timer handler later calls
						// UpdateRfidTag on it with the looked-up tag.
						var geigerRfidTag = new GeigerRfidTag(new RfidTag { TagId = tagID })
						{
							DisplayItem = "Resolving item..."
						};
						geigerRfidTag.TagScan.IsUnexpected = true;
						geigerRfidTag.TagScan.LastSeen = DateTime.Now;
						geigerRfidTag.TagScan.LastRssi = rssi;
						geigerRfidTag.TagScan.TagSeenCount++;
						geigerRfidTag.TagScan.UpdateRelativeDistance();
						GeigerSearchListRfidTags.Add(geigerRfidTag);
						DependencyService.Get<IBeeper>().GenerateShortErrorTune();
						ValidationBarBackgroundColor = "#E53935";
						ValidationBarBorderColor = "DarkRed";
						// OrderBy on a bool puts false first, so expected tags stay above
						// unexpected ones, each group ordered by most recent LastSeen.
						GeigerSearchListRfidTags = new MvxObservableCollection<GeigerRfidTag>(
                            GeigerSearchListRfidTags
                                .OrderBy(x => x.TagScan.IsUnexpected)
                                .ThenByDescending(x => x.TagScan.LastSeen));
						continue;
					}
					catch (Exception) { }
				}
				var tagToUpdate = GeigerSearchListRfidTags.FirstOrDefault(x => x.RfidTag.TagId.Equals(tagID));
				if (tagToUpdate == null || tagToUpdate.TagScan.IsUnexpected || tagToUpdate.TagScan.HasBeenScanned) continue;
				var updateTime = DateTime.Now;
				tagToUpdate.TagScan.LastSeen = updateTime;
				tagToUpdate.TagScan.LastRssi = rssi;
				tagToUpdate.TagScan.TagSeenCount++;
				tagToUpdate.TagScan.UpdateRelativeDistance();
				GeigerSearchListRfidTags = new MvxObservableCollection<GeigerRfidTag>(
                    GeigerSearchListRfidTags
                        .OrderBy(x => x.TagScan.IsUnexpected)
                        .ThenByDescending(x => x.TagScan.LastSeen));
				// tagListDictionary is indexed directly, so the ID must already be a key there.
				tagListDictionary[tagID]++;
				SeenCount++;
                DependencyService.Get<IBeeper>().GenerateBeep();
				await RaisePropertyChanged("GeigerSearchListRfidTags");
				// The success colours and tone fire only when SeenCount equals ExpectedCount
				// exactly and no unexpected row exists; a red bar set earlier stays red otherwise.
				if (SeenCount != ExpectedCount) continue;
				if (!GeigerSearchListRfidTags.Any(x => x.TagScan.IsUnexpected))
				{
					ValidationBarBackgroundColor = "LightGreen";
					ValidationBarBorderColor = "Green";
					await Task.Delay(25);
					DependencyService.Get<IBeeper>().GenerateSuccessTone();
				}
			}
		}

		/// <summary>
		/// Only ever switches the bar to green; it never turns it back to red or white.
		/// </summary>
		public override void EvaluateSearchList()
        {
			if (SeenCount != ExpectedCount) return;
			if (GeigerSearchListRfidTags.Any(x => x.TagScan.IsUnexpected)) return;
			ValidationBarBackgroundColor = "LightGreen";
			ValidationBarBorderColor = "Green";
		}

		/// <summary>
		/// Once any tag has been scanned, leaving goes through the cancel popup. Its confirm
		/// command calls the base navigation directly, bypassing this check.
		/// </summary>
		public override void NavigateBackAsync()
        {
			if (GeigerSearchListRfidTags.Any(x => x.TagScan.HasBeenScanned))
            {
				IsMenuVisible = false;
                IsCancelValidationPopupVisible = true;
				return;
			}
			base.NavigateBackAsync();
		}

		public override async void CompleteGeigerSearchAsync()
		{
			// An empty search list has nothing to validate, so the view is left without building
			// or posting a result.
			if(NoTagsReturnedInSearchList)
            {
				base.NavigateBackAsync();
				return;
            }
			BuildValidationResult();
			if(_validationResult.ValidationStatus != GeigerSearchListValidationStatus.Validated)
            {
				ValidationIssueMessage = string.Empty;
				// ValidatedWithExceptions caused only by cleared tags (UnexpectedCount 0) leaves
				// the message empty, so it submits without a popup. Example: 4 expected, 4
				// validated, 1 cleared.
				if (_validationResult.ValidationStatus == GeigerSearchListValidationStatus.Incomplete)
					ValidationIssueMessage = "Some items from the Search List have not been validated. Would you like to go back and continue searching for them or submit the Search List as is?";
				else if (_validationResult.ValidationStatus == GeigerSearchListValidationStatus.ValidatedWithExceptions && _validationResult.UnexpectedCount > 0)
					ValidationIssueMessage = "Some unexpected items have been scanned that were not a part of the initial Search List. Would you like to go back and remove these items or submit the Search List as is?";
				if (!string.IsNullOrEmpty(ValidationIssueMessage))
                {
					IsValidationIssuePopupVisible = true;
					return;
                }
			}
			// Submission is awaited here and the search completes only when posting succeeded,
			// as in ConfirmValidationIssues.
			if (await SubmitResults())
				base.CompleteGeigerSearchAsync();
		}

		#endregion

		#region Events

		private void ConfirmCancelValidation() => base.NavigateBackAsync();

		private void DismissCancelValidation() => IsCancelValidationPopupVisible = false;

		private void DismissValidationIssues() => IsValidationIssuePopupVisible = false;

		/// <summary>
		/// The result is rebuilt rather than reused, so DateEnded and Duration reflect the moment
		/// the user confirmed, not when the popup opened.
		/// </summary>
		private async void ConfirmValidationIssues()
        {
			IsValidationIssuePopupVisible = false;
			BuildValidationResult();
			if(await SubmitResults())
				base.CompleteGeigerSearchAsync();
        }

		/// <summary>
		/// Returns true when posting succeeded or was skipped by the version check, and false after
		/// showing the error dialog, so callers complete the search only on true.
		/// </summary>
		private async Task<bool> SubmitResults()
        {
            try
            {
                // Below the minimum version nothing is posted, yet the search still completes as
                // if it had been.
                if (!CanSubmitResultsToServer()) return true;
                IsSubmittingValidationResults = true;
                var startTime = DateTime.Now;
                await SubmitValidationResult(_validationResult);
                var duration = DateTime.Now.Subtract(startTime).TotalMilliseconds;
                // A post that returns in under 750 ms is followed by a 1000 ms pause with the flag
                // still set. For example, a 300 ms post keeps IsSubmittingValidationResults true
                // for about 1300 ms.
                if(duration < 750)
                    await Task.Delay(1000);
                return true;
            }
            catch (Exception ex)
            {
                var message = $"There was an error submitting the Validation Results: {ex.Message}";
                // CancelText is empty, so the dialog acts as a single-button alert; its answer is
                // ignored.
                await UserDialogs.Instance.ConfirmAsync(new ConfirmConfig
                {
                    Title = "Error Posting Results",
                    Message = message,
                    OkText = "Ok",
                    CancelText = string.Empty
                });
                return false;
            }
			finally
            {
                // Runs on success, failure and the skipped path, so the submitting indicator can
                // never stay on.
                IsSubmittingValidationResults = false;
            }
        }

		/// <summary>
		/// Compares component by component, so an equal version passes. A malformed or null
		/// ACTUAL_EF_VERSION makes the Version constructor throw, which SubmitResults catches and
		/// reports as a posting error.
		/// </summary>
		private bool CanSubmitResultsToServer()
        {
            var minimumEFVersion = new Version("1.111.9209.23100");
            var currentEFVersion = new Version(App.ACTUAL_EF_VERSION);
            var versionCompare = currentEFVersion.CompareTo(minimumEFVersion);
            if (versionCompare > 0 || versionCompare == 0)
                return true;
            return false;
        }

		private void BuildValidationResult()
        {
            // SearchListID is "GC-" plus the start time as two-digit year, month, day, a dash,
            // then 24-hour time to hundredths of a second. DeviceName is cut to 255 characters and
            // stays null when the profile name is null.
            _validationResult = new GeigerSearchListValidationResult
            {
                DateStarted = _validationStartTime,
                SearchListID = "GC-" + _validationStartTime.ToString("yyMMdd-HHmmssff"),
                BadgeID = App.BADGE_NUMBER,
                EmployeeName = App.USER_NAME,
                DateEnded = DateTime.Now,
                DeviceName = App.APP_MOBILE_DEVICE_PROFILE_NAME?.Length > 255 ? App.APP_MOBILE_DEVICE_PROFILE_NAME?.Substring(0, 255) : App.APP_MOBILE_DEVICE_PROFILE_NAME
            };
            var duration = _validationResult.DateEnded.Subtract(_validationResult.DateStarted);
            // Formats as days:hh:mm:ss; a run of 1 h 2 min 5 s gives "0:01:02:05".
            _validationResult.Duration = string.Format("{0}:{1:D2}:{2:D2}:{3:D2}",
                duration.Days, duration.Hours, duration.Minutes, duration.Seconds);
            _validationResult.SearchElement = GeigerSearchListResponse.SearchField.Element;
            _validationResult.SearchEntity = GeigerSearchListResponse.SearchField.Entity;
            _validationResult.SearchFieldName = GeigerSearchListResponse.SearchField.Name;
            _validationResult.SearchType = GeigerSearchListResponse.SearchField.SearchType;
            _validationResult.SearchValue = GeigerSearchListResponse.SearchValue;

            foreach (var tag in GeigerSearchListRfidTags)
            {
                var searchListValidationTag = new GeigerSearchListValidationTag
                {
                    TagID = tag.TagID,
                    ObjectID = tag.RfidTag.ItemId,
                    ObjectType = tag.RfidTag.TagType.ToString()
                };
                try
                {
                    // Takes the third dot-separated segment, so "A.B.C" yields "C". With fewer
                    // than three segments the index error is swallowed and DisplayAttribute stays
                    // unset.
                    searchListValidationTag.DisplayAttribute = string.IsNullOrEmpty(App.APP_GEIGER_DISPLAY_ATTRIBUTE)
                         ? "Display Attribute" : App.APP_GEIGER_DISPLAY_ATTRIBUTE.Split('.')[2];
                }
                catch (Exception) { }
                searchListValidationTag.DisplayValue = tag.DisplayItem;
                searchListValidationTag.SearchValue = tag.GetSearchFieldValue(_validationResult.SearchType, _validationResult.SearchEntity, _validationResult.SearchElement);
                // Expected rows become Validated with their scan time, or NotValidated without
                // one. Unexpected rows always carry their last-seen time.
                if (!tag.TagScan.IsUnexpected)
                {
                    if (tag.TagScan.HasBeenScanned)
                    {
                        searchListValidationTag.ValidationStatus = GeigerSearchListValidationTagStatus.Validated;
                        searchListValidationTag.DateScanned = tag.TagScan.LastSeen;
                    }
                    else
                        searchListValidationTag.ValidationStatus = GeigerSearchListValidationTagStatus.NotValidated;
                }
                else
                {
                    searchListValidationTag.ValidationStatus = GeigerSearchListValidationTagStatus.Unexpected;
                    searchListValidationTag.DateScanned = tag.TagScan.LastSeen;
                }
                _validationResult.Tags.Add(searchListValidationTag);
            }
            // Tags the user cleared from the list are still reported, each with status
            // ClearedByUser.
            foreach (var tag in ClearedGeigerRfidTags)
            {
                var searchListValidationTag = new GeigerSearchListValidationTag
                {
                    TagID = tag.TagID,
                    ObjectID = tag.RfidTag.ItemId,
                    ObjectType = tag.RfidTag.TagType.ToString()
                };
                try
                {
                    searchListValidationTag.DisplayAttribute = string.IsNullOrEmpty(App.APP_GEIGER_DISPLAY_ATTRIBUTE)
                         ? "Display Attribute" : App.APP_GEIGER_DISPLAY_ATTRIBUTE.Split('.')[2];
                }
                catch (Exception) { }
                searchListValidationTag.DisplayValue = tag.DisplayItem;
                searchListValidationTag.SearchValue = tag.GetSearchFieldValue(_validationResult.SearchType, _validationResult.SearchEntity, _validationResult.SearchElement);
                searchListValidationTag.ValidationStatus = GeigerSearchListValidationTagStatus.ClearedByUser;
                searchListValidationTag.DateScanned = tag.TagScan.LastSeen;
                _validationResult.Tags.Add(searchListValidationTag);
            }

            // All counts except ClearedCount come from the live list, so unexpected rows never
            // count toward ExpectedCount or Accuracy.
            _validationResult.ExpectedCount = GeigerSearchListRfidTags.Count(x => !x.TagScan.IsUnexpected);
            _validationResult.ValidatedCount = GeigerSearchListRfidTags.Count(x => !x.TagScan.IsUnexpected && x.TagScan.HasBeenScanned);
            _validationResult.NotValidatedCount = GeigerSearchListRfidTags.Count(x => !x.TagScan.IsUnexpected && !x.TagScan.HasBeenScanned);
            _validationResult.UnexpectedCount = GeigerSearchListRfidTags.Count(x => x.TagScan.IsUnexpected);
            _validationResult.ClearedCount = ClearedGeigerRfidTags.Count();
            // Guards the division: 3 validated of 4 expected gives "75.00", while no expected or
            // no validated tags gives "0.00".
            if (_validationResult.ExpectedCount < 1 || _validationResult.ValidatedCount < 1)
                _validationResult.Accuracy = "0.00";
            else
                _validationResult.Accuracy = ((double)_validationResult.ValidatedCount / _validationResult.ExpectedCount * 100).ToString("F2");
            // Counts are never negative, so these three branches cover every case and a status is
            // always assigned. Any shortfall means Incomplete; a full match with unexpected or
            // cleared tags means ValidatedWithExceptions.
            if (_validationResult.ExpectedCount != _validationResult.ValidatedCount)
                _validationResult.ValidationStatus = GeigerSearchListValidationStatus.Incomplete;
            else if ((_validationResult.ExpectedCount == _validationResult.ValidatedCount && _validationResult.UnexpectedCount > 0) ||
                (_validationResult.ExpectedCount == _validationResult.ValidatedCount && _validationResult.ClearedCount > 0))
                _validationResult.ValidationStatus = GeigerSearchListValidationStatus.ValidatedWithExceptions;
            else if (_validationResult.ExpectedCount == _validationResult.ValidatedCount &&
                _validationResult.UnexpectedCount == 0 && _validationResult.ClearedCount == 0)
                _validationResult.ValidationStatus = GeigerSearchListValidationStatus.Validated;
        }

        /// <summary>
        /// Runs on a timer thread, so every UI-bound property change inside the lookup is
        /// marshalled through BeginInvokeOnMainThread.
        /// </summary>
        private async void _unexpectedQueueTimer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
		{
			if (_stopProcessingUnexpectedTagQueue) return;
			if (_isProcessingUnexpecteTagQueue) return;
			_isProcessingUnexpecteTagQueue = true;

			try
			{
				var tagIDs = new List<string>();
				try
				{
					await _semaphore.WaitAsync();
					while (true)
					{
						if (!_unexpectedTagQueue.TryDequeue(out string tagID)) break;
						tagIDs.Add(tagID);
						// Caps a batch at five IDs; the rest stay queued for the following ticks,
						// each 100 ms apart.
						if (tagIDs.Count >= 5) break;
					}
				}
				finally
				{
					_semaphore.Release();
				}

				if (tagIDs.Any())
				{
					Device.BeginInvokeOnMainThread(() => IsProcessingUnexpectedTags = true);
					// IDs dequeued here are not re-queued if the lookup throws; their rows get no
					// UpdateRfidTag call.
					var rfidTags = await SubmitReadEventValidation(tagIDs);
					foreach (var rfidTag in rfidTags)
						Device.BeginInvokeOnMainThread(() =>
						{
							// The row is looked up again on the main thread because the list may
							// have been replaced by a re-sort since the lookup began.
							var geigerRfidTag = GeigerSearchListRfidTags.FirstOrDefault(x => x.RfidTag.TagId.Equals(rfidTag.TagId));
							if (geigerRfidTag != null)
								geigerRfidTag.UpdateRfidTag(rfidTag);
						});
				}
			}
			catch (Exception) { }
			finally
			{
				_isProcessingUnexpecteTagQueue = false;
				// The flag is cleared first and then set back to true only if IDs remain queued,
				// so the indicator stays on across consecutive batches.
				IsProcessingUnexpectedTags = false;
				try
                {
					await _semaphore.WaitAsync();
					var isItemsInQueue = _unexpectedTagQueue.Count > 0;
					if (IsProcessingUnexpectedTags != isItemsInQueue)
                        Device.BeginInvokeOnMainThread(() => IsProcessingUnexpectedTags = isItemsInQueue);
				}
				finally
				{
					_semaphore.Release();
				}
			}
		}

		#endregion
	}
}
