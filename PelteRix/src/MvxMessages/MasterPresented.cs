/*
 * Messenger message broadcasting an IsPresented flag, set once by the constructor and read-only to
 * subscribers.
 */
using MvvmCross.Plugin.Messenger;

namespace PelteRix.MvxMessages
{
    public class MasterPresented : MvxMessage
    {
        public MasterPresented(object sender, bool isPresented) : base(sender)
        {
            IsPresented = isPresented;
        }
        public bool IsPresented { get; private set; }
    }
}
