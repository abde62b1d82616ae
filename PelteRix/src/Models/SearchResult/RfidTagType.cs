/*
 * Kinds an RFID tag can resolve to: Unmapped, Product, Asset or Employee.
 */
namespace PelteRix.Models.SearchResult
{
    public enum RfidTagType
    {
        Unmapped,
        Product,
        Asset,
        Employee
    }

}
