/*
 * Registers an Android renderer for ColoredPlaceholder entries that greys the hint text, removes
 * the native background and sets bottom padding to 4 pixels.
 */
using Android.Content;
using PelteRix;
using PelteRix.Droid.CustomRenderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(PelteRix.Controls.ColoredPlaceholder), typeof(ColoredPlaceholderRenderer))]
namespace PelteRix.Droid.CustomRenderers
{
    public class ColoredPlaceholderRenderer : EntryRenderer
    {
        public ColoredPlaceholderRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);

            // Control is only set once the base call has created the native view, so the styling
            // waits for it.
            if (Control != null)
            {
                Control.SetHintTextColor(global::Android.Graphics.Color.Gray);
                Control.Background = null;
                // Left, top and right padding keep their current values; only the bottom changes.
                Control.SetPadding(Control.PaddingLeft, Control.PaddingTop, Control.PaddingRight, 4);
            }
        }
    }
}
