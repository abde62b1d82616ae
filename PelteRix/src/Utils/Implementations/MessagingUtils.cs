/*
 * Relays app-level notifications: login state changes go out as LoginMessage over the MvvmCross
 * messenger, and the four Show methods display colored toasts through Acr.UserDialogs. Each toast
 * is queued with Device.BeginInvokeOnMainThread, so callers on background threads can use them and
 * the call returns before the toast appears. Failures are red and successes green; long toasts
 * last 5000 ms and short ones 3000 ms, all with white text at the bottom of the screen.
 */
using System;
using System.Drawing;
using Acr.UserDialogs;
using MvvmCross.Plugin.Messenger;
using PelteRix.MvxMessages;
using PelteRix.Utils.Contracts;
using Xamarin.Forms;

namespace PelteRix.Utils.Implementations
{
    public class MessagingUtils : IMessagingUtils
    {
        private readonly IMvxMessenger _mvxMessenger;

        public MessagingUtils(IMvxMessenger mvxMessenger)
        {
            _mvxMessenger = mvxMessenger;
        }

        /// <summary>
        /// Subscribers to LoginMessage receive the sender and the new login state.
        /// </summary>
        public void PublishLoginStatus(object sender, bool isLoggedIn)
        {
            LoginMessage message = new LoginMessage(sender, isLoggedIn);
            _mvxMessenger.Publish(message);
        }

        public void ShowFailureLong(string message)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                // TimeSpan(0, 0, 0, 0, 5000) takes days, hours, minutes, seconds and milliseconds,
                // so this is five seconds; the short variants use 3000 for three seconds.
                var toastConfig = new ToastConfig(message)
                {
                    BackgroundColor = Xamarin.Forms.Color.Red,
                    Duration = new TimeSpan(0, 0, 0, 0, 5000),
                    MessageTextColor = Xamarin.Forms.Color.White,
                    Position = ToastPosition.Bottom
                };
                UserDialogs.Instance.Toast(toastConfig);
            });
        }

        public void ShowFailureShort(string message)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                var toastConfig = new ToastConfig(message)
                {
                    BackgroundColor = Xamarin.Forms.Color.Red,
                    Duration = new TimeSpan(0, 0, 0, 0, 3000),
                    MessageTextColor = Xamarin.Forms.Color.White,
                    Position = ToastPosition.Bottom
                };
                UserDialogs.Instance.Toast(toastConfig);
            });
        }

        public void ShowSuccessLong(string message)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                var toastConfig = new ToastConfig(message)
                {
                    BackgroundColor = Xamarin.Forms.Color.Green,
                    Duration = new TimeSpan(0, 0, 0, 0, 5000),
                    MessageTextColor = Xamarin.Forms.Color.White,
                    Position = ToastPosition.Bottom
                };
                UserDialogs.Instance.Toast(toastConfig);
            });
        }

        public void ShowSuccessShort(string message)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                var toastConfig = new ToastConfig(message)
                {
                    BackgroundColor = Xamarin.Forms.Color.Green,
                    Duration = new TimeSpan(0, 0, 0, 0, 3000),
                    MessageTextColor = Xamarin.Forms.Color.White,
                    Position = ToastPosition.Bottom
                };
                UserDialogs.Instance.Toast(toastConfig);
            });
        }
    }
}
