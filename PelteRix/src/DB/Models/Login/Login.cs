/*
 * SQLite table for a logged-in user's name, badge, image and last location, under an
 * auto-incremented key.
 */
using SQLite;

namespace PelteRix.DB.Models.Login
{
    public class Login
    {
        [PrimaryKey, AutoIncrement]
        public int Key { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string BadgeNumber { get; set; }
        public string Image { get; set; }

        public string LastLocationText { get; set; }
        public string LastLocationJson { get; set; }
    }
}
