/*
 * Messenger message that carries a GeigerSearchField from the sender to subscribers. Unlike the
 * other message types beside it, its payload has a public setter, so any code holding the message
 * can replace the field it exposes.
 */
using MvvmCross.Plugin.Messenger;
using PelteRix.Models.Geiger;

namespace PelteRix.MvxMessages
{
    public class GeigerSearchFieldSelectedMessage : MvxMessage
    {
        private PelteRix.Models.Geiger.GeigerSearchField _geigerSearchField;

        public GeigerSearchFieldSelectedMessage(object sender, PelteRix.Models.Geiger.GeigerSearchField geigerSearchField) : base(sender)
        {
            _geigerSearchField = geigerSearchField;
        }
        public PelteRix.Models.Geiger.GeigerSearchField GeigerSearchField
        {
            get
            {
                return _geigerSearchField;
            }

            set
            {
                _geigerSearchField = value;
            }
        }
    }
}
