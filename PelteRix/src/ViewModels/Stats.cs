using System;
using System.CodeDom.Compiler;
using System.ComponentModel;
using System.Diagnostics;
using System.Runtime.CompilerServices;

namespace PelteRix.ViewModels
{
    public class Stats : INotifyPropertyChanged
    {
        #region Properties
        private string headingBackLight;
        public string Heading
        {
            get { return headingBackLight; }
            set
            {
                if (!string.Equals(headingBackLight, value, System.StringComparison.Ordinal))
                {
                    headingBackLight = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(Heading)));
                }
            }
        }

        private int quantityBackLight;
        public int Quantity
        {
            get { return quantityBackLight; }
            set
            {
                if (quantityBackLight != value)
                {
                    quantityBackLight = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(Quantity)));
                }
            }
        }

        private string unitBackLight;
        public string Unit
        {
            get { return unitBackLight; }
            set
            {
                if (!string.Equals(unitBackLight, value, System.StringComparison.Ordinal))
                {
                    unitBackLight = value;
                    OnPropertyChanged(new PropertyChangedEventArgs(nameof(Unit)));
                }
            }
        }
        #endregion

        public Stats()
        { }

        [field: NonSerialized]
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
