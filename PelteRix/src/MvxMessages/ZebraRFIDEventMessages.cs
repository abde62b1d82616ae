/*
 * Messenger message relaying an RFID event's name and state together with the TagData array that
 * was read.
 */
using Com.Zebra.Rfid.Api3;
using MvvmCross.Plugin.Messenger;

namespace PelteRix.MvxMessages
{
    public class ZebraRFIDEventMessages : MvxMessage
    {
        public string EventState { get; private set; }
        public string EventName { get; private set; }
        public TagData[] Tags { get; private set; }

        /// <summary>
        /// The array reference is stored as passed, so later changes the sender makes to the array
        /// are visible to subscribers.
        /// </summary>
        public ZebraRFIDEventMessages(object sender, string eventName, string eventState, TagData[] tags) : base(sender)
        {
            EventName = eventName;
            EventState = eventState;
            Tags = tags;
        }
    }
}
