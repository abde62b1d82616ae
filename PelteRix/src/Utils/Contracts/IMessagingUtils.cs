/*
 * Declares user feedback helpers: publishing the login state along with its sender, and showing
 * short or long success and failure messages.
 */
using MvvmCross.Plugin.Messenger;
using Acr.UserDialogs;
using PelteRix.Models.Locations;
using PelteRix.Utils.Contracts;

namespace PelteRix.Utils.Contracts
{
	public interface IMessagingUtils
	{
		void PublishLoginStatus(object sender, bool isLoggedIn);
		void ShowSuccessShort(string message);
		void ShowSuccessLong(string message);
		void ShowFailureLong(string message);
		void ShowFailureShort(string message);
	}
}
