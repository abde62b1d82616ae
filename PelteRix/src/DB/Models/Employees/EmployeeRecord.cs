/*
 * Defines the SQLite row shape for a locally stored employee: an auto-incremented integer key,
 * with every other column kept as text.
 */
using SQLite;

namespace PelteRix.DB.Models.Employees
{
    public class EmployeeRecord
    {
        /// <summary>
        /// SQLite assigns Key on insert, so it is separate from UniqueID, which has no uniqueness
        /// constraint here.
        /// </summary>
        [PrimaryKey, AutoIncrement]
        public int Key { get; set; }
        public string UniqueID { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string BadgeNumber { get; set; }
        public string Company { get; set; }
        public string Trade { get; set; }
        public string Image { get; set; }
        public string Status { get; set; }
        public string LastUpdateDate { get; set; }
        public string LastUpdateTime { get; set; }
        public string TagID { get; set; }

        public string DEPT { get; set; }
        public string COSTCENTER { get; set; }
        public string GATE_AUTH { get; set; }
        public string AUTHLEVEL { get; set; }
        public string USERID { get; set; }
        public string PSWD { get; set; }
        public string RPTACCESS { get; set; }
        public string RPTGROUP { get; set; }
    }
}
