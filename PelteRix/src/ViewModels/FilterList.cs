using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using PelteRix.ViewModels;

namespace PelteRix.ViewModels
{
    public class FilterList : INotifyPropertyChanged
    {
        #region Properties

        private string iDType;

        public string IDType
        {
            get { return iDType; }
            set
            {
                if (!string.Equals(iDType, value, System.StringComparison.Ordinal))
                {
                    iDType = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(IDType)));
                }
            }
        }

        private string status;

        public string Status
        {
            get { return status; }
            set
            {
                if (!string.Equals(status, value, System.StringComparison.Ordinal))
                {
                    status = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(Status)));
                }
            }
        }

        private bool isDeleteIconVisible;

        public bool IsDeleteIconVisible
        {
            get { return isDeleteIconVisible; }
            set
            {
                if (value != isDeleteIconVisible)
                {
                    isDeleteIconVisible = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(IsDeleteIconVisible)));
                }
            }
        }

        private StatusOfObjectID currentStatusOfObjectID;

        public StatusOfObjectID statusOfObjectID
        {
            get { return currentStatusOfObjectID; }
            set
            {
                if (value != currentStatusOfObjectID)
                {
                    currentStatusOfObjectID = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(statusOfObjectID)));
                }
            }
        }

        private string tagID;

        public string TagID
        {
            get { return tagID; }
            set
            {
                if (!string.Equals(tagID, value, System.StringComparison.Ordinal))
                {
                    tagID = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(TagID)));
                }
            }
        }

        #endregion

        public FilterList()
        {
            IsDeleteIconVisible = false;
        }

        [field: System.NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        [GeneratedCode("PropertyChanged.Fody", "3.4.0.0")]
        [DebuggerNonUserCode]
        protected void OnPropertyChanged(PropertyChangedEventArgs eventArgs)
        {
            var changed = PropertyChanged;
            if (changed == null)
                return;

            changed(this, eventArgs);
        }
    }

}
