/*
 * Subclasses the Xamarin.Forms Entry and adds nothing beyond an empty constructor.
 */
using Xamarin.Forms;

namespace PelteRix.Controls
{
    public class ColoredPlaceholder : Entry
    {
        #region Constructors

        public ColoredPlaceholder()
        {
        }

        #endregion
    }
}
