// Stand-in for the Zebra RFID SDK (Com.Zebra.Rfid.Api3): one simulated handheld reader. The tags
// in its field and the trigger are set by whoever plays the user (SimulatedField); while an
// inventory runs the reader reports the tags it can hear at its power.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Com.Zebra.Rfid.Api3
{
    /// <summary>What the reader's antenna can reach: tag EPCs with their signal at full power.</summary>
    public static class SimulatedField
    {
        private static readonly Dictionary<string, short> Tags = new Dictionary<string, short>();

        /// <summary>Weakest signal the reader still decodes.</summary>
        public const short Sensitivity = -80;

        public static event EventHandler<bool> TriggerChanged;

        public static void SetTags(IEnumerable<KeyValuePair<string, short>> tags)
        {
            lock (Tags)
            {
                Tags.Clear();
                foreach (var tag in tags)
                    Tags[tag.Key.ToUpperInvariant()] = tag.Value;
            }
        }

        public static IList<KeyValuePair<string, short>> CurrentTags()
        {
            lock (Tags) return Tags.ToList();
        }

        public static void Trigger(bool pressed) => TriggerChanged?.Invoke(null, pressed);

        /// <summary>Signal of a tag at a power of 0..100 %: 0.3 dB weaker per percent below full.</summary>
        public static short RssiAt(short fullPowerRssi, int powerPercent)
            => (short)(fullPowerRssi - (100 - Math.Max(0, Math.Min(100, powerPercent))) * 3 / 10);

        internal static bool Rekey(string oldEpc, string newEpc)
        {
            lock (Tags)
            {
                if (!Tags.TryGetValue(oldEpc.ToUpperInvariant(), out var rssi))
                    return false;
                Tags.Remove(oldEpc.ToUpperInvariant());
                Tags[newEpc.ToUpperInvariant()] = rssi;
                return true;
            }
        }
    }

    public class Readers
    {
        private static readonly RFIDReader Reader = new RFIDReader();

        /// <summary>The one reader paired with this handheld.</summary>
        public IList<ReaderDevice> GetAvailableRFIDReaderList() => new List<ReaderDevice> { new ReaderDevice(Reader.HostName, Reader) };
    }

    /// <summary>Outcome of an EPC write.</summary>
    public class WriteResult
    {
        public bool TargetSeen { get; set; }
        public short? Rssi { get; set; }
        public bool Success { get; set; }
    }

    public class RFIDReader
    {
        private Timer _rounds;
        private SESSION _session;
        private readonly HashSet<string> _reported = new HashSet<string>();

        public RFIDReader()
        {
            ReaderCapabilities.ModelName = "RFD4030";
            ReaderCapabilities.SerialNumber = "SIM-0001";
            Config.RegulatoryConfig.Region = "USA";
            SimulatedField.TriggerChanged += (s, pressed) => { if (IsConnected) TriggerChanged?.Invoke(this, pressed); };
        }

        public string HostName { get; } = "RFD4030-SIM";
        public ENUM_TRANSPORT Transport { get; } = ENUM_TRANSPORT.ServiceSerial;
        public ReaderCapabilities ReaderCapabilities { get; } = new ReaderCapabilities();
        public ReaderConfig Config { get; } = new ReaderConfig();
        public bool IsConnected { get; private set; }
        /// <summary>Transmit power, 0..100 %.</summary>
        public int TransmitPower { get; set; } = 100;

        public event EventHandler<TagData[]> TagsRead;
        public event EventHandler<bool> TriggerChanged;

        public void Connect() => IsConnected = true;

        public void Disconnect()
        {
            StopInventory();
            IsConnected = false;
        }

        /// <summary>
        /// Starts inventory rounds every 100 ms. In S0 every tag heard is reported each round (its
        /// signal changes as it moves); in S1 and above a tag is reported once per inventory.
        /// </summary>
        public bool StartInventory(SESSION session)
        {
            if (!IsConnected)
                return false;
            lock (_reported)
            {
                _session = session;
                _reported.Clear();
            }
            _rounds?.Dispose();
            _rounds = new Timer(_ => Round(), null, 0, 100);
            return true;
        }

        public void StopInventory()
        {
            _rounds?.Dispose();
            _rounds = null;
        }

        private void Round()
        {
            List<TagData> heard;
            lock (_reported)
            {
                heard = SimulatedField.CurrentTags()
                    .Select(t => new TagData { TagID = t.Key, PeakRSSI = SimulatedField.RssiAt(t.Value, TransmitPower), TagSeenCount = 1 })
                    .Where(t => t.PeakRSSI >= SimulatedField.Sensitivity)
                    .Where(t => _session == SESSION.SessionS0 || _reported.Add(t.TagID))
                    .ToList();
            }
            if (heard.Count > 0)
                TagsRead?.Invoke(this, heard.ToArray());
        }

        /// <summary>Writes a new EPC into the tag whose EPC is tagPattern, if the reader can hear it.</summary>
        public WriteResult WriteEpc(string tagPattern, string newEpc)
        {
            var target = SimulatedField.CurrentTags().FirstOrDefault(t => string.Equals(t.Key, tagPattern, StringComparison.OrdinalIgnoreCase));
            if (!IsConnected || target.Key == null)
                return new WriteResult { TargetSeen = false };
            var rssi = SimulatedField.RssiAt(target.Value, TransmitPower);
            if (rssi < SimulatedField.Sensitivity)
                return new WriteResult { TargetSeen = false };
            // Writing needs about 10 dB more than reading.
            if (rssi < SimulatedField.Sensitivity + 10)
                return new WriteResult { TargetSeen = true, Rssi = rssi };
            return new WriteResult { TargetSeen = true, Rssi = rssi, Success = SimulatedField.Rekey(tagPattern, newEpc) };
        }
    }
}
