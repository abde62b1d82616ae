/*
 * Holds barcode data and its type, with Info joining the two for display.
 */
namespace PelteRix.Models.DataWedge
{
    public class Barcode
    {
        private string data;
        private string type;
        private string info;

        public string Data
        {
            get { return this.data; }
            set { this.data = value; }
        }

        public string Type
        {
            get { return this.type; }
            set { this.type = value; }
        }

        public string Info
        {
            // Info is computed on each read: data "123" and type "EAN13" give "123 / EAN13", and a
            // null part becomes an empty string.
            get { return (data + " / " + type); }
        }

        public Barcode()
        { }

        public Barcode(string a_data, string a_type)
        {
            data = a_data;
            type = a_type;
        }
    }
}
