using System;
using System.Linq;
using PelteRix.Models.SearchResult;
using PropertyChanged;
using Xamarin.Forms;

namespace PelteRix.Models.Geiger
{
    /// <summary>
    /// One row of a Geiger search list: the resolved tag, what the row shows, and how the reader
    /// has seen it so far.
    /// </summary>
    [AddINotifyPropertyChangedInterface]
    public class GeigerRfidTag
    {
        public GeigerRfidTag(RfidTag rfidTag)
        {
            UpdateRfidTag(rfidTag);
        }

        public RfidTag RfidTag { get; private set; }
        public string TagID { get; private set; }
        public bool IsFound { get; set; }
        public string DisplayItem { get; set; }
        public string InventoryLocation { get; set; }
        /// <summary>The tag type as the colour bar names it: ASSET, PRODUCT, EMPLOYEE or empty.</summary>
        public string ItemCategory { get; set; }
        public GeigerTagScan TagScan { get; } = new GeigerTagScan();

        /// <summary>
        /// Takes a newly resolved tag. The row shows the configured display attribute
        /// (Type.Entity.Element) when the tag has it, else its name.
        /// </summary>
        public void UpdateRfidTag(RfidTag rfidTag)
        {
            RfidTag = rfidTag;
            TagID = rfidTag.TagId;
            ItemCategory = rfidTag.TagType == RfidTagType.Unmapped ? string.Empty : rfidTag.TagType.ToString().ToUpper();
            var location = rfidTag.Location;
            InventoryLocation = location == null ? string.Empty
                : string.Join(".", new[] { location.Level1, location.Level2, location.Level3, location.Level4, location.Level5 }.Where(l => !string.IsNullOrEmpty(l)));

            var attribute = (App.APP_GEIGER_DISPLAY_ATTRIBUTE ?? string.Empty).Split('.');
            var display = attribute.Length == 3 ? GetSearchFieldValue(attribute[0], attribute[1], attribute[2]) : string.Empty;
            if (string.IsNullOrEmpty(display))
            {
                switch (rfidTag.TagType)
                {
                    case RfidTagType.Product:
                        display = rfidTag.Product?.ItemName;
                        break;
                    case RfidTagType.Asset:
                        display = rfidTag.Asset?.ItemName;
                        break;
                    case RfidTagType.Employee:
                        display = rfidTag.Employee == null ? null : rfidTag.Employee.FirstName + " " + rfidTag.Employee.LastName;
                        break;
                    default:
                        display = "Not Mapped";
                        break;
                }
            }
            DisplayItem = display;
        }

        /// <summary>
        /// The value of a search field on this tag: the property Element of the part Entity
        /// (Asset, Product, Employee or Location), else its user-defined attribute of that name;
        /// empty when the tag is not of the field's type.
        /// </summary>
        public string GetSearchFieldValue(string searchType, string searchEntity, string searchElement)
        {
            if (RfidTag == null || !string.Equals(RfidTag.TagType.ToString(), searchType, StringComparison.OrdinalIgnoreCase))
                return string.Empty;
            var part = typeof(RfidTag).GetProperty(searchEntity ?? string.Empty)?.GetValue(RfidTag);
            if (part == null || string.IsNullOrEmpty(searchElement))
                return string.Empty;
            var property = part.GetType().GetProperty(searchElement);
            if (property != null)
                return property.GetValue(part)?.ToString() ?? string.Empty;
            var attributes = part.GetType().GetProperty("UserDefinedAttributes")?.GetValue(part) as System.Collections.Generic.IEnumerable<UserDefinedAttribute>;
            return attributes?.FirstOrDefault(a => a.Name == searchElement)?.Value ?? string.Empty;
        }
    }

    /// <summary>
    /// How the reader has seen one tag: the latest signal gives a relative closeness (0 far, 100
    /// at the antenna) that sets the beep rate and volume.
    /// </summary>
    [AddINotifyPropertyChangedInterface]
    public class GeigerTagScan
    {
        private const int FarRssi = -80;
        private const int NearRssi = -30;

        public bool IsUnexpected { get; set; }
        public int TagSeenCount { get; set; }
        public bool HasBeenScanned => TagSeenCount > 0;
        public DateTime LastSeen { get; set; }
        public DateTime LastBeep { get; set; }
        public short LastRssi { get; set; }
        public int RelativeDistance { get; private set; }

        public Color ItemBackgroundColor => IsUnexpected ? Color.FromHex("#FFCDD2") : HasBeenScanned ? Color.FromHex("#C8E6C9") : Color.White;

        public void UpdateRelativeDistance()
        {
            var closeness = (LastRssi - FarRssi) * 100 / (NearRssi - FarRssi);
            RelativeDistance = Math.Max(0, Math.Min(100, closeness));
        }

        /// <summary>Milliseconds between beeps: 1 s when far, 100 ms at the antenna.</summary>
        public double CalculateDelay() => 1000 - 9 * RelativeDistance;

        public int CalculateVolume() => Math.Max(10, RelativeDistance);
    }
}
