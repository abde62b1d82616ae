/*
 * SQLite table holding a reader transmission-power index under an auto-incremented key.
 */
using SQLite;

namespace PelteRix.DB.Models
{
    public class ReaderConfiguration
    {
        [PrimaryKey, AutoIncrement]
        public int Key { get; set; }

        public int TransmissionPowerIndex { get; set; }
    }
}
