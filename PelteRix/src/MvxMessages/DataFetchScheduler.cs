/*
 * Messenger message carrying one FireRequest flag, fixed when constructed and passed along with
 * the sender to MvxMessage.
 */
using MvvmCross.Plugin.Messenger;

namespace PelteRix.MvxMessages
{
    public class DataFetchScheduler : MvxMessage
    {
        public bool FireRequest { get; private set; }

        public DataFetchScheduler(object sender, bool fireRequest) : base(sender)
        {
            FireRequest = fireRequest;
        }
    }
}
