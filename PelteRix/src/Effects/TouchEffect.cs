/*
 * Xamarin.Forms routing effect that resolves to the platform effect registered as
 * PelteRix.TouchEffect.
 */
using Xamarin.Forms;

namespace PelteRix.Effects
{
    public class TouchEffect : RoutingEffect
    {
        public TouchEffect() : base("PelteRix.TouchEffect")
        {
        }
    }
}
