/*
 * Plain bound rows for the count detail filter screen. Filter holds one filter type, whether it is
 * being edited, and its chosen value, while ItemsList holds one candidate's text. The
 * PropertyChanged weaving attribute adds change notifications to the auto-properties so bindings
 * refresh.
 */
using System;
using System.ComponentModel;
using PropertyChanged;

namespace PelteRix.ViewModels
{
    [AddINotifyPropertyChangedInterface]
    public class Filter : INotifyPropertyChanged
    {
        #region Declarations

        public string Type { get; set; }
        public bool IsSelected { get; set; }
        public string FilterSelected { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Constructor
        public Filter()
        {
        }
        #endregion
    }

    [AddINotifyPropertyChangedInterface]
    public class ItemsList : INotifyPropertyChanged
    {
        #region Declarations

        public string ItemText { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region Constructor
        public ItemsList()
        {
        }
        #endregion
    }
}
