/*
 * Holds a name key, a GTIN string, an item count and a selection flag, and raises PropertyChanged
 * for each property whose setter stores a new value, so bound views can refresh. Each setter
 * compares the incoming value with the stored one first, so assigning an equal value raises no
 * event.
 */
using PropertyChanged;
using System;

namespace PelteRix.Models.ScannedItems
{
    public class GroupTagByItemName : System.ComponentModel.INotifyPropertyChanged
    {
        private string _itemNameKey;

        public string ItemNameKey
        {
            get { return _itemNameKey; }
            set
            {
                // Ordinal comparison is case-sensitive, so changing "abc" to "ABC" still notifies,
                // while null assigned over null counts as equal and is skipped.
                if (string.Equals(_itemNameKey, value, StringComparison.Ordinal))
                    return;
                _itemNameKey = value;
                OnPropertyChanged(nameof(ItemNameKey));
            }
        }

        /// <summary>
        /// Backs ItemGTIN despite its name.
        /// </summary>
        private string _itemCode;

        public string ItemGTIN
        {
            get { return _itemCode; }
            set
            {
                if (string.Equals(_itemCode, value, StringComparison.Ordinal))
                    return;
                _itemCode = value;
                OnPropertyChanged(nameof(ItemGTIN));
            }
        }



        private int _groupItemCount;
        public int GroupItemCount
        {
            get { return _groupItemCount; }
            set
            {
                if (_groupItemCount == value)
                    return;
                _groupItemCount = value;
                OnPropertyChanged(nameof(GroupItemCount));
            }
        }

        private bool _isGroupSelected;
        public bool IsGroupSelected
        {
            get { return _isGroupSelected; }
            set
            {
                if (_isGroupSelected == value)
                    return;
                _isGroupSelected = value;
                OnPropertyChanged(nameof(IsGroupSelected));
            }
        }




        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged(string propertyName)
        {
            // Copying the handler to a local keeps a subscriber removed on another thread between
            // the check and the call from causing a null invocation.
            var ev = PropertyChanged;
            if (ev != null)
                ev(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }
}
