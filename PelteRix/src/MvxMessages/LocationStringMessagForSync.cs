/*
 * Messenger message carrying a location string together with its primary location, facility,
 * building, area and level5 parts, all fixed at construction.
 */
using MvvmCross.Plugin.Messenger;

namespace PelteRix.MvxMessages
{
    public class LocationStringMessagForSync : MvxMessage
    {
        /// <summary>
        /// Arguments are stored as given with no checks, so null or empty parts reach subscribers
        /// unchanged. The message type, not its fields, decides which subscribers receive it.
        /// </summary>
        public LocationStringMessagForSync(object sender, string _locationString, string _primaryLocation, string _facility,
            string _building, string _area, string _level5) : base(sender)
        {
            locationString = _locationString;
            primaryLocation = _primaryLocation;
            facility = _facility;
            building = _building;
            area = _area;
            level5 = _level5;
        }
        public string locationString { get; private set; }
        public string primaryLocation { get; private set; }
        public string facility { get; private set; }
        public string building { get; private set; }
        public string area { get; private set; }
        public string level5 { get; private set; }
    }
}
