/*
 * Entry subclass with no added behavior; its constructor is empty.
 */
using Xamarin.Forms;

namespace PelteRix.Controls
{
    public class LightEntry : Entry
    {
        public LightEntry()
        {
        }
    }
}
