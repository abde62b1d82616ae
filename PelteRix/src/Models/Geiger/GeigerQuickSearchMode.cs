/*
 * Quick search setting for Geiger search: off, or locating or validating with a barcode.
 */
namespace PelteRix.Models.Geiger
{
    public enum GeigerQuickSearchMode
    {
        Off,
        LocateWithBarcode,
        ValidateWithBarcode
    }
}
