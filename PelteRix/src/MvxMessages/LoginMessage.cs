/*
 * Messenger message broadcasting whether the user is logged in, with the flag fixed at
 * construction.
 */
using MvvmCross.Plugin.Messenger;

namespace PelteRix.MvxMessages
{
    public class LoginMessage : MvxMessage
    {
        public LoginMessage(object sender, bool isLoggedIn) : base(sender)
        {
            IsLoggedIn = isLoggedIn;
        }
        public bool IsLoggedIn { get; private set; }
    }
}
