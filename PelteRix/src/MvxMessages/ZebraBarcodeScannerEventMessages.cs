/*
 * Messenger message relaying a barcode scanner event as text: its name and state, plus the decoded
 * data and its type.
 */
using MvvmCross.Plugin.Messenger;

namespace PelteRix.MvxMessages
{
    public class ZebraBarcodeScannerEventMessages : MvxMessage
    {
        public string EventState { get; private set; }
        public string EventName { get; private set; }
        public string BarcodeData { get; private set; }
        public string BarcodeType { get; private set; }

        /// <summary>
        /// Parameter order is name then state, unlike the property order, so positional callers
        /// must follow this signature.
        /// </summary>
        public ZebraBarcodeScannerEventMessages(object sender, string eventName, string eventState, string barcodeData, string barcodeType) : base(sender)
        {
            EventName = eventName;
            EventState = eventState;
            BarcodeData = barcodeData;
            BarcodeType = barcodeType;
        }
    }
}
