using Xamarin.Forms;

namespace PelteRix.Controls
{
    /// <summary>
    /// The app's button; it behaves as a Forms Button.
    /// </summary>
    public class ExButton : Button
    {
    }
}
