/*
 * Messenger message reporting a chosen value together with its GeigerSearchType. Both properties
 * have public setters, so subscribers can overwrite them.
 */
using MvvmCross.Plugin.Messenger;
using PelteRix.Parameters;

namespace PelteRix.MvxMessages
{

    public class GeigerSearchValueSelectedMessage : MvxMessage
    {
        public string SelectedValue
        {
            get { return _selectedValue; }
            set
            {
                _selectedValue = value;
            }
        }
        public GeigerSearchType GeigerSearchType
        {
            get { return _geigerSearchType; }
            set
            {
                _geigerSearchType = value;
            }
        }

        /// <summary>
        /// The only constructor always overwrites this initializer, so passing a null selectedValue
        /// leaves SelectedValue null.
        /// </summary>
        private string _selectedValue = string.Empty;
        private GeigerSearchType _geigerSearchType;

        public GeigerSearchValueSelectedMessage(object sender, string selectedValue, GeigerSearchType geigerSearchType) : base(sender)
        {
            SelectedValue = selectedValue;
            GeigerSearchType = geigerSearchType;
        }
    }

}
