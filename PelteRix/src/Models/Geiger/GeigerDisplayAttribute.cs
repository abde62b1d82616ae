/*
 * Holds an ID and a display name as a plain settable pair.
 */
namespace PelteRix.Models.Geiger
{
    public class GeigerDisplayAttribute
    {
        public string ID { get; set; }
        public string Name { get; set; }
    }
}
