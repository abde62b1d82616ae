/*
 * SQLite table storing a server base URL and an API key under an auto-incremented key.
 */
using SQLite;

namespace PelteRix.DB.Models.Server
{
    public class ServerDetails
    {
        [PrimaryKey, AutoIncrement]
        public int Key { get; set; }
        public string BaseURL { get; set; }
        public string ApiKey { get; set; }
    }
}
