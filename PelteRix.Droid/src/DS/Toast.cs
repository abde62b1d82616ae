/*
 * Shows Android toast messages using the application context, registered with the Xamarin.Forms
 * DependencyService as IToast. Show and ShowShort pass the text unchanged, with long and short
 * duration. The Success and Error variants wrap the text in bold HTML. On Android versions before
 * R they also tint the toast background green or translucent red and make the text white. On R and
 * later the tinting step is skipped, so those toasts show bold text in the default look.
 */
using Android.Graphics;
using AndroidX.Core.Text;
using PelteRix.DS;
using PelteRix.Droid.DS;
using Xamarin.Forms.Platform.Android;

[assembly: Xamarin.Forms.Dependency(typeof(Toast))]

namespace PelteRix.Droid.DS
{
    /// <summary>
    /// Toast implementation used to display messages directly to the user.  (For Android)
    /// </summary>
    public class Toast : PelteRix.DS.IToast
    {
        public void Show(string message)
        {
            // The application context is used instead of an activity, so no current page is needed
            // to show the message.
            Android.Widget.Toast.MakeText(Android.App.Application.Context, message, Android.Widget.ToastLength.Long).Show();
        }

        public void ShowShort(string message)
        {
            Android.Widget.Toast.MakeText(Android.App.Application.Context, message, Android.Widget.ToastLength.Short).Show();
        }

        public void SuccessShowShort(string message)
        {
            // The message is placed into HTML without escaping, so markup inside it, such as
            // <i>x</i>, is rendered rather than shown as literal characters.
            Android.Widget.Toast toast = Android.Widget.Toast.MakeText(Android.App.Application.Context, HtmlCompat.FromHtml($"<b> {message}</b>", HtmlCompat.FromHtmlModeLegacy), Android.Widget.ToastLength.Short);
            // From R onward toast.View can be null for text toasts, so reading it and restyling it
            // is limited to older versions.
            if (Android.OS.Build.VERSION.SdkInt < Android.OS.BuildVersionCodes.R)
            {
                var view = toast.View;
                // SrcIn keeps the shape of the default background drawable and replaces its colour
                // with the given one.
                view.Background.SetColorFilter(Android.Graphics.Color.ParseColor("#39801D"), PorterDuff.Mode.SrcIn);
                // Android.Resource.Id.Message is the TextView inside the platform's default toast
                // layout; the colour is set on it so the text stays readable on the tinted
                // background.
                var text = view.FindViewById<Android.Widget.TextView>(Android.Resource.Id.Message);
                text.SetTextColor(Android.Graphics.Color.White);
            }
            toast.Show();
        }

        public void SuccessShowLong(string message)
        {
            // Same styling as SuccessShowShort; only the duration differs.
            Android.Widget.Toast toast = Android.Widget.Toast.MakeText(Android.App.Application.Context, HtmlCompat.FromHtml($"<b> {message}</b>", HtmlCompat.FromHtmlModeLegacy), Android.Widget.ToastLength.Long);
            if (Android.OS.Build.VERSION.SdkInt < Android.OS.BuildVersionCodes.R)
            {
                var view = toast.View;
                view.Background.SetColorFilter(Android.Graphics.Color.ParseColor("#39801D"), PorterDuff.Mode.SrcIn);
                var text = view.FindViewById<Android.Widget.TextView>(Android.Resource.Id.Message);
                text.SetTextColor(Android.Graphics.Color.White);
            }
            toast.Show();
        }

        public void ErrorShowShort(string message)
        {
            Android.Widget.Toast toast = Android.Widget.Toast.MakeText(Android.App.Application.Context, HtmlCompat.FromHtml($"<b> {message}</b>", HtmlCompat.FromHtmlModeLegacy), Android.Widget.ToastLength.Short);
            if (Android.OS.Build.VERSION.SdkInt < Android.OS.BuildVersionCodes.R)
            {
                var view = toast.View;
                // Argb(216, 255, 0, 0) is pure red with alpha 216 of 255, about 85% opaque, so a
                // little of the view behind shows through.
                view.Background.SetColorFilter(Android.Graphics.Color.Argb(216, 255, 0, 0), PorterDuff.Mode.SrcIn);
                var text = view.FindViewById<Android.Widget.TextView>(Android.Resource.Id.Message);
                text.SetTextColor(Android.Graphics.Color.White);
            }
            toast.Show();
        }

        public void ErrorShowLong(string message)
        {
            // Same styling as ErrorShowShort; only the duration differs.
            Android.Widget.Toast toast = Android.Widget.Toast.MakeText(Android.App.Application.Context, HtmlCompat.FromHtml($"<b> {message}</b>", HtmlCompat.FromHtmlModeLegacy), Android.Widget.ToastLength.Long);
            if (Android.OS.Build.VERSION.SdkInt < Android.OS.BuildVersionCodes.R)
            {
                var view = toast.View;
                view.Background.SetColorFilter(Android.Graphics.Color.Argb(216, 255, 0, 0), PorterDuff.Mode.SrcIn);
                var text = view.FindViewById<Android.Widget.TextView>(Android.Resource.Id.Message);
                text.SetTextColor(Android.Graphics.Color.White);
            }
            toast.Show();
        }
    }
}
