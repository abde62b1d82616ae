/*
 * Bindable model for a scanned tag that is reconciled against synced records. It carries the same
 * read, display and status fields as a scanned row, plus sync-side fields such as record status,
 * found-locally and removal flags, and part, asset and item identifiers. Each setter stores a
 * value and raises PropertyChanged only when it differs from the stored one, so views bound to
 * these flags update once per real change. Unlike the scanned row, it holds no commands; it only
 * stores state for other code to read and set.
 */
using MvvmCross.Commands;
using System;
using System.ComponentModel;
using static PelteRix.Utils.Enums.Enumerators;

namespace PelteRix.Models
{
    public class ScannedSyncedItems : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises PropertyChanged synchronously and skips the call when no handler is attached. It
        /// is virtual so subclasses can intercept notifications.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }


        /// <summary>
        /// No handler exists yet, so these defaults set state without raising events. A new item
        /// starts as NotFound and InfoNotUpdated, with the placeholder ItemNumber shown until data
        /// arrives.
        /// </summary>
        public ScannedSyncedItems()
        {
            ItemNumber = "Loading...";
            InfoStatus = TagInfoStatus.InfoNotUpdated;
            RecordStatus = SyncedRecordStatus.NotFound;
            ToBeRemoved = false;
        }

        private int _tagReadIndex;
        public int TagReadIndex
        {
            get
            {
                return _tagReadIndex;
            }
            set
            {
                // Value-equality guard used by every setter here: assigning the current value
                // returns before the event fires.
                if (_tagReadIndex == value)
                    return;

                _tagReadIndex = value; OnPropertyChanged("TagReadIndex");
            }
        }

        private string _itemName;
        public string ItemName
        {
            get
            {
                return _itemName;
            }
            set
            {
                // Ordinal comparison: case differences count as changes, and null assigned over
                // null is ignored. For example, setting "x" and then "X" raises two events.
                if (string.Equals(_itemName, value, StringComparison.Ordinal))
                    return;

                _itemName = value; OnPropertyChanged("ItemName");
            }
        }

        /// <summary>
        /// Signal strength is kept as text, so the guard compares strings: "-50" and "-50.0" count
        /// as different and both raise a notification.
        /// </summary>
        private string _RSSI;
        public string RSSI
        {
            get
            {
                return _RSSI;
            }
            set
            {
                if (string.Equals(_RSSI, value, StringComparison.Ordinal))
                    return;

                _RSSI = value; OnPropertyChanged("RSSI");
            }
        }


        private string _itemCategory;
        public string ItemCategory
        {
            get
            {
                return _itemCategory;
            }
            set
            {
                if (string.Equals(_itemCategory, value, StringComparison.Ordinal))
                    return;

                _itemCategory = value; OnPropertyChanged("ItemCategory");
            }
        }


        private string _badgeNumber;
        public string BadgeNumber
        {
            get
            {
                return _badgeNumber;
            }
            set
            {
                if (string.Equals(_badgeNumber, value, StringComparison.Ordinal))
                    return;

                _badgeNumber = value; OnPropertyChanged("BadgeNumber");
            }
        }

        private string _itemIdentifier;
        public string ItemIdentifier
        {
            get
            {
                return _itemIdentifier;
            }
            set
            {
                if (string.Equals(_itemIdentifier, value, StringComparison.Ordinal))
                    return;

                _itemIdentifier = value; OnPropertyChanged("ItemIdentifier");
            }
        }

        private string _itemNumber;
        public string ItemNumber
        {
            get
            {
                return _itemNumber;
            }
            set
            {
                // Replaces the constructor's placeholder; assigning the same placeholder again
                // raises nothing.
                if (string.Equals(_itemNumber, value, StringComparison.Ordinal))
                    return;

                _itemNumber = value; OnPropertyChanged("ItemNumber");
            }
        }


        private bool _isSelected;
        /// <summary>
        /// Plain flag with no command behind it; any code that changes selection must set it
        /// directly.
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return _isSelected;
            }
            set
            {
                if (_isSelected == value)
                    return;

                _isSelected = value; OnPropertyChanged("IsSelected");
            }
        }

        private bool _iSFoundLocally;
        public bool IsFoundLocally
        {
            get
            {
                return _iSFoundLocally;
            }
            set
            {
                // The field name differs in case from the property, but the notification uses the
                // property name, which is the name bindings listen for.
                if (_iSFoundLocally == value)
                    return;

                _iSFoundLocally = value; OnPropertyChanged("IsFoundLocally");
            }
        }


        private string _tagDataXml;
        public string TagDataXml
        {
            get
            {
                return _tagDataXml;
            }
            set
            {
                // The whole XML text is compared ordinally, so any character difference, including
                // whitespace, raises an event.
                if (string.Equals(_tagDataXml, value, StringComparison.Ordinal))
                    return;

                _tagDataXml = value; OnPropertyChanged("TagDataXml");
            }
        }

        private TagInfoStatus _infoStatus;
        public TagInfoStatus InfoStatus
        {
            get
            {
                return _infoStatus;
            }
            set { if (_infoStatus == value) return; _infoStatus = value; OnPropertyChanged("InfoStatus"); }
        }

        private SyncedRecordStatus _syncedrecordStatus;
        public SyncedRecordStatus RecordStatus
        {
            get
            {
                return _syncedrecordStatus;
            }
            // Starts as NotFound from the constructor, and each later status change raises one
            // RecordStatus notification.
            set { if (_syncedrecordStatus == value) return; _syncedrecordStatus = value; OnPropertyChanged("RecordStatus"); }
        }

        private string _image;
        public string Image
        {
            get
            {
                return _image;
            }

            set { if (string.Equals(_image, value, StringComparison.Ordinal)) return; _image = value; OnPropertyChanged("Image"); }
        }

        private string _lotStatus;
        public string LotStatus
        {
            get
            {
                return _lotStatus;
            }
            set
            {
                if (string.Equals(_lotStatus, value, StringComparison.Ordinal))
                    return;

                _lotStatus = value; OnPropertyChanged("LotStatus");
            }
        }

        private DateTime _lastRequestSent;
        public DateTime LastRequestSent
        {
            get
            {
                return _lastRequestSent;
            }
            set
            {
                // DateTime.Equals compares ticks only and ignores Kind, so a UTC value and a local
                // value with equal ticks raise no notification.
                if (DateTime.Equals(_lastRequestSent, value))
                    return;

                _lastRequestSent = value; OnPropertyChanged("LastRequestSent");
            }
        }

        private int _failureCount;
        public int FailureCount
        {
            get
            {
                return _failureCount;
            }
            set
            {
                if (_failureCount == value)
                    return;
                // Each increment is a new value, so every count change notifies exactly once.
                _failureCount = value; OnPropertyChanged("FailureCount");
            }
        }

        private bool _isSyncedFromServer;
        public bool IsSyncedFromServer
        {
            get
            {
                return _isSyncedFromServer;
            }
            set
            {
                // Independent of RecordStatus and IsFoundLocally; nothing here keeps these flags
                // consistent, so callers must set each one.
                if (_isSyncedFromServer == value)
                    return;

                _isSyncedFromServer = value; OnPropertyChanged("IsSyncedFromServer");
            }
        }

        private bool _toBeRemoved;
        public bool ToBeRemoved
        {
            get
            {
                return _toBeRemoved;
            }
            set
            {
                // The field already starts false, so the constructor's false assignment returns
                // here; only a switch to true raises ToBeRemoved.
                if (_toBeRemoved == value)
                    return;

                _toBeRemoved = value; OnPropertyChanged("ToBeRemoved");
            }
        }

        private string _partId;
        public string PartID
        {
            get
            {
                return _partId;
            }
            set
            {
                if (string.Equals(_partId, value, StringComparison.Ordinal))
                    return;

                // The notification name PartID keeps the property's exact capitalisation, which
                // bindings match against.
                _partId = value; OnPropertyChanged("PartID");
            }
        }

        private string _assetId;
        public string AssetId
        {
            get
            {
                return _assetId;
            }
            set
            {
                if (string.Equals(_assetId, value, StringComparison.Ordinal))
                    return;

                _assetId = value; OnPropertyChanged("AssetId");
            }
        }

        private string _item;
        public string Item
        {
            get
            {
                return _item;
            }
            set
            {
                if (string.Equals(_item, value, StringComparison.Ordinal))
                    return;

                _item = value; OnPropertyChanged("Item");
            }
        }
    }
}
