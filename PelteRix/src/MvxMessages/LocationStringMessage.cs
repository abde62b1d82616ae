/*
 * Messenger message carrying a location string plus its primary location, facility, building, area
 * and level5 parts, each set once and read-only afterward.
 */
using MvvmCross.Plugin.Messenger;

namespace PelteRix.MvxMessages
{
    public class LocationStringMessage : MvxMessage
    {
        /// <summary>
        /// Has the same fields as LocationStringMessagForSync, but the messenger delivers by type,
        /// so subscribers to one never receive the other.
        /// </summary>
        public LocationStringMessage(object sender, string _locationString, string _primaryLocation, string _facility,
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
