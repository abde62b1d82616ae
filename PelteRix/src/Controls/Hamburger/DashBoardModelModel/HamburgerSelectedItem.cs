/*
 * Hamburger menu choices with explicit values 1 to 7, so zero, the enum's default value, matches
 * no named item.
 */
namespace PelteRix.Controls.Hamburger.DashBoardModelModel
{
    public enum HamburgerSelectedItem
    {
        DetailView = 1,
        Sound = 2,
        CommitSession = 3,
        DeleteSession = 4,
        RFAttenuation = 5,
        ReturnToHome = 6,
        CountSummary = 7
    }
}
