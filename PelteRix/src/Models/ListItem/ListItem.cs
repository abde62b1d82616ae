/*
 * Carries one list row: a key, its text, a type string and a background color.
 */
namespace PelteRix.Models.ListItem
{
    public class ListItem
    {
        public string ItemKey { get; set; }
        public string ItemText { get; set; }
        public string ItemType { get; set; }
        public Xamarin.Forms.Color ItemBackgroundColor { get; set; }
    }
}
