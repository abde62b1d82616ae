/*
 * Gives the shared slider control its own track and thumb drawables on Android, and the assembly
 * attribute registers this renderer for that control type.
 */
using Android.Content;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using PelteRix;

[assembly: ExportRenderer(typeof(PelteRix.Controls.PelteRixSlider), typeof(PelteRix.Droid.CustomRenderers.PelteRixSliderRenderer))]

namespace PelteRix.Droid.CustomRenderers
{
    public class PelteRixSliderRenderer : SliderRenderer
    {
        public PelteRixSliderRenderer(Context context) : base(context)
        {
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Slider> e)
        {
            base.OnElementChanged(e);

            // Styling is applied only when an element is attached, after the base call has created
            // the native Control.
            if (e.NewElement != null)
            {
                Control.SplitTrack = false;
                Control.SetProgressDrawableTiled(Resources.GetDrawable(Resource.Drawable.custom_progressbar_style, Context.Theme));
                Control.SetThumb(Resources.GetDrawable(Resource.Drawable.custom_thumb, Context.Theme));
            }
        }
    }
}
