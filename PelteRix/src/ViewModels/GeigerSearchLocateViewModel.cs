/*
 * Runs the Geiger locate mode, where a held trigger scans for the tags of a loaded search list.
 * Beeps are paced and sized from each tag's scan data. Pressing the trigger rebuilds
 * GeigerSearchListRfidTags, SearchListTags and tagListDictionary from GeigerSearchListResponse,
 * keeps tags already marked found, and starts inventory; releasing stops it. TagReadHandler then
 * updates scan data only for listed tags not yet found, re-sorts the list by relative distance and
 * raises the change for the view. The shared state and the inventory calls come from
 * GeigerSearchBaseViewModel.
 */
using MvvmCross.Navigation;
using MvvmCross.Plugin.Messenger;
using MvvmCross.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using PelteRix.BAO.Contracts;
using PelteRix.DS;
using PelteRix.Models.Geiger;
using PelteRix.MvxMessages;
using PelteRix.ViewModels.Base;
using Xamarin.Forms;

namespace PelteRix.ViewModels
{
    public class GeigerSearchLocateViewModel : GeigerSearchBaseViewModel
    {
        public GeigerSearchLocateViewModel(IMvxNavigationService navigationService, IMvxMessenger mvxMessenger, IGeigerBAO geigerBAO, IScanTagsRFIdBAO scanTagsRFIDBAO, IReadEventValidationBAO readEventValidationBAO) : base(navigationService, mvxMessenger, geigerBAO, scanTagsRFIDBAO, readEventValidationBAO)
        {
        }

        public override async Task Initialize()
        {
            await base.Initialize();

            GeigerModeHeaderLabel = App.APP_GEIGER_LOCATE_MODE_NAME;

        }

        public override void DeviceTriggerHandler(ZebraRFIDEventMessages deviceTriggerEventArgs)
        {
            // Trigger events are ignored while a reader connection is in progress, and events that
            // IgnoreFirstTimeTriggerRelease flags for its EventState are dropped.
            if (IsConnectingToReader)
                return;

            if (IgnoreFirstTimeTriggerRelease(deviceTriggerEventArgs.EventState))
            {
                return;
            }

            //Always hide these messages when a trigger is pulled, it is usually because the user is getting into a better position to search
            //or the reader lost its connection to the device
            IsInformationalMessageVisible = false;
            IsMenuVisible = false;

            if (IsReaderConnected)
            {
                switch (deviceTriggerEventArgs.EventState)
                {
                    // EventState is matched exactly against "Pressed" and "Released"; any other
                    // state does nothing.
                    case "Pressed":
                        {
                            SearchListTags.Clear();
                            tagListDictionary.Clear();
                            // IDs of tags already found are captured before the list is cleared,
                            // so their found state survives each new trigger press.
                            HashSet<string> readTagIds = new HashSet<string>(GeigerSearchListRfidTags.Where(t => t.IsFound).Select(t=> t.TagID));

                            GeigerSearchListRfidTags.Clear();

                            foreach (var tag in GeigerSearchListResponse.RfidTags)
                            {
                                GeigerRfidTag geigerTag = new GeigerRfidTag(tag);
                                if(readTagIds.Contains(tag.TagId))
                                {
                                    //Retain the read status across trigger pulls
                                    geigerTag.IsFound = true;
                                }

                                GeigerSearchListRfidTags.Add(geigerTag);
                                // SearchListTags and tagListDictionary are filled together with
                                // the same keys, which TagReadHandler relies on when it increments
                                // the count. Because of Dictionary.Add, each TagId in the response
                                // has to be distinct.
                                SearchListTags.Add(tag.TagId, tag.TagId);
                                tagListDictionary.Add(tag.TagId, 0);
                            }

                            this.RaisePropertyChanged(() => this.GeigerSearchListRfidTags);

                            BeginTagInventory();
                            break;
                        }
                    case "Released":
                        {
                            EndTagInventory();
                            break;
                        }
                }
            }
            else
            {
                ShowReaderConnectionErrorMessage();
            }
        }

        /// <summary>
        /// Synchronized locks on this instance, so overlapping reader callbacks update the tag list
        /// one at a time.
        /// </summary>
        [MethodImpl(MethodImplOptions.Synchronized)]
        public override void TagReadHandler(ZebraRFIDEventMessages tagReadEventArgs)
        {
            for (int i = 0; i < tagReadEventArgs.Tags.Length; i++)
            {
                string tagID = tagReadEventArgs.Tags[i].TagID;

                //Ignore anything that is not in the current search list
                if(!SearchListTags.ContainsKey(tagID))
                {
                    continue;
                }


                short peakRSSI = tagReadEventArgs.Tags[i].PeakRSSI;
                bool playBeep = false;
                GeigerRfidTag geigerRfidTag = GeigerSearchListRfidTags.FirstOrDefault(x => x.RfidTag.TagId.Equals(tagID));

                // Tags already marked found are left alone, so their scan data and beeps stop once
                // found.
                if (geigerRfidTag != null && !geigerRfidTag.IsFound)
                {
                    DateTime timeOfTag = DateTime.Now;
                    geigerRfidTag.TagScan.LastSeen = timeOfTag;
                    geigerRfidTag.TagScan.LastRssi = peakRSSI;
                    geigerRfidTag.TagScan.TagSeenCount++;
                    geigerRfidTag.TagScan.UpdateRelativeDistance();

                    // A beep happens only when the time since the last beep exceeds CalculateDelay
                    // milliseconds. Example: with a delay of 300 ms and the last beep at 10.000 s,
                    // a read at 10.200 s gives no beep, but a read at 10.350 s beeps and becomes
                    // the new LastBeep.
                    if ((geigerRfidTag.TagScan.LastSeen - geigerRfidTag.TagScan.LastBeep).TotalMilliseconds > geigerRfidTag.TagScan.CalculateDelay())
                    {
                        geigerRfidTag.TagScan.LastBeep = geigerRfidTag.TagScan.LastSeen;
                        playBeep = true;
                    }
                    
                    // The sort is descending on RelativeDistance, so the tag with the highest
                    // value comes first.
                    GeigerSearchListRfidTags = new MvxObservableCollection<GeigerRfidTag>(GeigerSearchListRfidTags.OrderByDescending(x => x.TagScan.RelativeDistance)); //Resort our list changing item positions
                    // The key exists because tagListDictionary was filled alongside SearchListTags
                    // on trigger press.
                    tagListDictionary[tagID]++;

                    if (playBeep)
                    {
                        // The volume comes from the tag's scan data as updated by this read.
                        DependencyService.Get<IBeeper>().GenerateBeep(geigerRfidTag.TagScan.CalculateVolume());
                    }

                    this.RaisePropertyChanged("GeigerSearchListRfidTags");
                }
            }
        }

        public override void EvaluateSearchList()
        {
            //no-op
        }

    }
}
