/*
 * Holds display text and selection state for one group of scanned items. The Fody PropertyChanged
 * weaver adds change notification to every property.
 */
using PropertyChanged;

namespace PelteRix.Models.ScannedItems
{
    [AddINotifyPropertyChangedInterface]
    public class ScannedItemGroup
    {
        public string GroupKey { get; set; }
        public string ItemGTIN { get; set; }
        public string ItemCategory { get; set; }
        public string PrimaryDisplayText { get; set; }
        public string SecondaryDisplayText { get; set; }

        /// <summary>
        /// Nothing here keeps SelectedCount within GroupItemCount or in step with IsGroupSelected.
        /// </summary>
        public int SelectedCount { get; set; }
        public int GroupItemCount { get; set; }
        public bool IsGroupSelected { get; set; }
    }
}
