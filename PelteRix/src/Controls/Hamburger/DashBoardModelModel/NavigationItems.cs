/*
 * Holds a page name and a HamburgerSelectedItem; the attribute makes both properties raise change
 * notifications.
 */
using PropertyChanged;

namespace PelteRix.Controls.Hamburger.DashBoardModelModel
{
    [AddINotifyPropertyChangedInterface]
    public class NavigationItems
    {
        public string PageName { get; set; }

        public HamburgerSelectedItem hamburgerSelectedItem { get; set; }
    }
}
