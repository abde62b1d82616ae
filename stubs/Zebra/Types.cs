// Stand-in for the Zebra RFID SDK (Com.Zebra.Rfid.Api3): the reader, tag and setting types the app uses.
namespace Com.Zebra.Rfid.Api3
{
    public enum SESSION { SessionS0, SessionS1, SessionS2, SessionS3 }

    public enum INVENTORY_STATE { InventoryStateA, InventoryStateB }

    public enum MEMORY_BANK { MemoryBankReserved, MemoryBankEpc, MemoryBankTid, MemoryBankUser }

    public enum ENUM_TRANSPORT { ServiceSerial, Bluetooth }

    /// <summary>One tag seen during an inventory round.</summary>
    public class TagData
    {
        public string TagID { get; set; }
        public short PeakRSSI { get; set; }
        public int TagSeenCount { get; set; }
    }

    public class ReaderDevice
    {
        public ReaderDevice(string name, RFIDReader reader)
        {
            Name = name;
            RFIDReader = reader;
        }

        public string Name { get; }
        public RFIDReader RFIDReader { get; }
    }

    public class ReaderCapabilities
    {
        public string ModelName { get; set; }
        public string SerialNumber { get; set; }
    }

    public class RegulatoryConfig
    {
        public string Region { get; set; }
    }

    public class ReaderConfig
    {
        public RegulatoryConfig RegulatoryConfig { get; } = new RegulatoryConfig();
    }
}
