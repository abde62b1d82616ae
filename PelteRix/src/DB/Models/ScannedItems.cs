using SQLite;

namespace PelteRix.DB.Models
{
    /// <summary>
    /// Model class for serving object of ScannedItems local table schema.
    /// </summary>
    public class ScannedItems
    {
        /// <summary>
        /// Gets or sets the identifier.
        /// </summary>
        /// <value>
        /// The identifier.
        /// </value>
        [PrimaryKey, AutoIncrement]
        public int ID { get; set; }

        /// <summary>
        /// Gets or sets the name of the document.
        /// </summary>
        /// <value>
        /// The name of the document.
        /// </value>
        public string Name { get; set; }

        /// <summary>
        /// Gets or sets the row data.
        /// </summary>
        /// <value>
        /// The row data.
        /// </value>
        public string Data { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether this item is pushed.
        /// </summary>
        /// <value>
        ///   <c>true</c> if pushed; otherwise, <c>false</c>.
        /// </value>
        public bool Pushed { get; set; }
    }
}
