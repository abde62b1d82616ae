namespace PelteRix.Models.DataWedge
{
    /// <summary>
    /// Scanner settings handed to IScanner.SetConfig.
    /// </summary>
    public interface IScannerConfig
    {
    }

    /// <summary>
    /// DataWedge decoder switches: UPC-E0 and UPC-E1 on or off.
    /// </summary>
    public class ZebraScannerConfig : IScannerConfig
    {
        public bool IsUPCE0 { get; set; }
        public bool IsUPCE1 { get; set; }
    }
}
