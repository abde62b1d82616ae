/*
 * Messenger message carrying scanned data text and a success flag, both fixed at construction.
 */
using MvvmCross.Plugin.Messenger;

namespace PelteRix.MvxMessages
{
    public class ScannedDataMessage : MvxMessage
    {
        public string ScannedDataString { get; private set; }
        public bool IsScanSuccess { get; private set; }

        /// <summary>
        /// The url parameter is the value stored as ScannedDataString.
        /// </summary>
        public ScannedDataMessage(object sender, string url, bool isSuccess) : base(sender)
        {
            ScannedDataString = url;
            IsScanSuccess = isSuccess;
        }
    }
}
