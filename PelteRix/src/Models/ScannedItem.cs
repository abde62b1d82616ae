/*
 * Bindable row model for one scanned tag. Each setter stores a value and raises PropertyChanged
 * only when the value actually changes, so bound views refresh without redundant events. The item
 * holds three commands supplied by its owner and exposes wrapper commands that pass forward
 * requests, taps and selection toggles back to that owner. The selection path flips IsSelected
 * first and then sends a snapshot of the item's grouping fields, so the owner sees the new
 * selection state together with the data it needs.
 */
using MvvmCross.Commands;
using System;
using System.ComponentModel;
using System.Threading.Tasks;
using PelteRix.Utils.Enums;
using static PelteRix.Utils.Enums.Enumerators;

namespace PelteRix.Models
{
    public class ScannedItem : INotifyPropertyChanged
    {
        /// <summary>
        /// Owner-supplied commands are set only in the constructor. The parameterless constructor
        /// leaves all three null, so the wrapper commands depend on the three-argument constructor
        /// having supplied them.
        /// </summary>
        private readonly IMvxAsyncCommand<string> ForwardParentCommand;
        private readonly IMvxAsyncCommand<string> TappedParentCommand;
        private readonly IMvxAsyncCommand<ScannedItemSelectedData> SelectedParentCommand;

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Raises PropertyChanged synchronously on the calling thread and does nothing when no
        /// handler is attached. It is virtual so a subclass can intercept every notification.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Chains to the full constructor with null commands, so it gets the same placeholder
        /// ItemNumber and InfoStatus defaults.
        /// </summary>
        public ScannedItem() : this(null, null, null)
        {
        }

        public ScannedItem(IMvxAsyncCommand<string> forwardCommand,
                            IMvxAsyncCommand<string> itemTappedCommand,
                            IMvxAsyncCommand<ScannedItemSelectedData> itemSelectedCommand)
        {
            ForwardParentCommand = forwardCommand;
            TappedParentCommand = itemTappedCommand;
            SelectedParentCommand = itemSelectedCommand;
            // No handler can be attached during construction, so these defaults raise no
            // notifications. ItemNumber shows the placeholder until real data replaces it.
            ItemNumber = "Loading...";
            InfoStatus = TagInfoStatus.InfoNotUpdated;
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
                // Equality guard: assigning the current index returns early, so reporting the same
                // index again fires no event.
                if (_tagReadIndex == value)
                    return;

                _tagReadIndex = value;  OnPropertyChanged("TagReadIndex");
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
                // The ordinal comparison treats case differences as changes and two nulls as
                // equal. For example, setting "A" and then "a" raises two notifications, while
                // setting null twice raises none. Every string setter in this class follows the
                // same rule.
                if (string.Equals(_itemName, value, StringComparison.Ordinal))
                    return;

                // The literal must match the property name exactly, because bindings listen for
                // that name.
                _itemName = value;  OnPropertyChanged("ItemName");
            }
        }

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

                _itemCategory = value;  OnPropertyChanged("ItemCategory");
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

                _badgeNumber = value;   OnPropertyChanged("BadgeNumber");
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

                _itemIdentifier = value;    OnPropertyChanged("ItemIdentifier");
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
                if (string.Equals(_itemNumber, value, StringComparison.Ordinal))
                    return;

                _itemNumber = value; OnPropertyChanged("ItemNumber");
            }
        }


        private bool _isSelected;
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


        private string _tagDataXml;
        public string TagDataXml
        {
            get
            {
                return _tagDataXml;
            }
            set
            {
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
            set { if (_infoStatus == value) return;  _infoStatus = value; OnPropertyChanged("InfoStatus"); }
        }

        private string _image;
        public string Image
        {
            get
            {
                return _image;
            }

            set { if (string.Equals(_image, value, StringComparison.Ordinal)) return;  _image = value; OnPropertyChanged("Image"); }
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

                _lotStatus = value;     OnPropertyChanged("LotStatus");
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
                // DateTime.Equals compares ticks only, so two values with equal ticks but a
                // different Kind count as unchanged and raise nothing.
                if (DateTime.Equals(_lastRequestSent, value))
                    return;

                _lastRequestSent = value; OnPropertyChanged("LastRequestSent");
            }
        }

        private int _failureCount;
        /// <summary>
        /// Int equality guard: each increment produces a new value, so every count change raises
        /// exactly one notification.
        /// </summary>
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

                _failureCount = value;  OnPropertyChanged("FailureCount");
            }
        }

        private string _groupKey;
        public string GroupKey
        {
            get
            {
                return _groupKey;
            }
            set 
            {
                if (string.Equals(_groupKey, value, StringComparison.Ordinal))
                    return;

                _groupKey = value; OnPropertyChanged("GroupKey");
            }
        }

        private string _description;
        public string Description
        {
            get
            {
                return _description;
            }
            set 
            {
                if (string.Equals(_description, value, StringComparison.Ordinal))
                    return;

                _description = value; OnPropertyChanged("Description");
            }
        }

        private string _itemGTIN;
        public string ItemGTIN
        {
            get
            {
                return _itemGTIN;
            }
            set 
            {
                if (string.Equals(_itemGTIN, value, StringComparison.Ordinal))
                    return;

                _itemGTIN = value; OnPropertyChanged("ItemGTIN");
            }
        }


        #region ForwardItem Command
        /// <summary>
        /// A new command object is built on every get, so each binding read receives its own
        /// instance. The handler passes the parameter unchanged to the owner's forward command.
        /// </summary>
        public IMvxAsyncCommand<string> ForwardItemCommand
        {
            get
            {
                return new MvxAsyncCommand<string>(Forward_Handler);
            }
        }

        private async Task Forward_Handler(string itemIdentifier)
        {
            await ForwardParentCommand.ExecuteAsync(itemIdentifier);
        }
        #endregion

        #region ItemTapped Command
        /// <summary>
        /// Built fresh on every get; it passes the tapped identifier straight to the owner's tap
        /// command.
        /// </summary>
        public IMvxAsyncCommand<string> ItemTappedCommand
        {
            get
            {
                return new MvxAsyncCommand<string>(ItemTapped_Handler);
            }
        }

        private async Task ItemTapped_Handler(string itemIdentifier)
        {
            await TappedParentCommand.ExecuteAsync(itemIdentifier);
        }
        #endregion

        #region ItemSelected Command
        /// <summary>
        /// Exposed as a string command, but the owner's command receives a ScannedItemSelectedData
        /// built from that string and this item's fields.
        /// </summary>
        public IMvxAsyncCommand<string> ItemSelectedCommand
        {
            get
            {
                return new MvxAsyncCommand<string>(ItemSelected_Handler);
            }
        }

        private async Task ItemSelected_Handler(string itemIdentifier)
        {
            // Toggled before the snapshot and the await, so PropertyChanged for IsSelected fires
            // first and the owner already sees the new state. Selecting twice returns the item to
            // its original value.
            IsSelected = !IsSelected;
            // TagID comes from the command parameter, not from ItemIdentifier. The other four
            // values are read from this item at this moment, so later edits to the item don't
            // change the data being sent.
            var selectedData = new ScannedItemSelectedData()
            {
                TagID = itemIdentifier,
                GroupKey = this.GroupKey,
                ItemGTIN = this.ItemGTIN,
                BadgeNumber = this.BadgeNumber,
                ItemCategory = this.ItemCategory
            };
            // Awaited, so the returned task completes only after the owner's command finishes.
            await SelectedParentCommand.ExecuteAsync(selectedData);
        }
        #endregion
    }
}
