/*
 * Messenger message carrying a single location string, set once in the constructor and read-only
 * to subscribers.
 */
using MvvmCross.Plugin.Messenger;

namespace PelteRix.MvxMessages
{
    public class LocationChangeMessage : MvxMessage
    {
        public LocationChangeMessage(object sender, string locationString) : base(sender)
        {
            LocationString = locationString;
        }
        public string LocationString { get; private set; }
    }
}
