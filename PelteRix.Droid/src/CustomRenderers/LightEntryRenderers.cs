/*
 * Registers an Android renderer for LightEntry that removes the native background and sets bottom
 * padding to 4 pixels, without the grey hint colour the placeholder renderer applies.
 */
using Android.Content;
using PelteRix;
using PelteRix.Droid.CustomRenderers;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;

[assembly: ExportRenderer(typeof(PelteRix.Controls.LightEntry), typeof(LightEntryRenderers))]
namespace PelteRix.Droid.CustomRenderers
{
    public class LightEntryRenderers : EntryRenderer
    {
        public LightEntryRenderers(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Entry> e)
        {
            base.OnElementChanged(e);

            // Styling is applied only after the base call has created the native view.
            if (Control != null)
            {
                Control.Background = null;
                Control.SetPadding(Control.PaddingLeft, Control.PaddingTop, Control.PaddingRight, 4);
            }
        }
    }
}
