/*
 * Xamarin.Forms slider preset to a 0–100 range, blue filled track, gray remainder.
 */
using Xamarin.Forms;

namespace PelteRix.Controls
{
	public class PelteRixSlider : Slider
	{
		public PelteRixSlider()
		{
			Minimum = 0;

			Maximum = 100;

			MinimumTrackColor = Color.Blue;

			MaximumTrackColor = Color.Gray;
		}
	}
}
