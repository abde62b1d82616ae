/*
 * MvvmCross messenger message that carries one read-only flag, isNativeBackPressed, which is fixed
 * when the message is constructed.
 */
using MvvmCross.Plugin.Messenger;
namespace PelteRix.MvxMessages
{
    public class CommissionNativeBackPress : MvxMessage
    {
        public bool isNativeBackPressed
        {
            get;
            private set;
        }
        public CommissionNativeBackPress(object sender, bool _isNativeBackPressed) : base(sender)
        {
            isNativeBackPressed = _isNativeBackPressed;
         }
    }
}
