/*
 * Wraps the first available Zebra RFID reader and keeps it in _device, so every later call uses
 * the same instance. It is registered as a Xamarin.Forms dependency for IReaderModel.
 * ConnectReader runs under a lock: it finds the reader once, hooks its tag and trigger events
 * once, connects the reader when needed and resets the transmit power. Reader events and connect
 * or disconnect changes are published through the MvvmCross messenger. The session stored by
 * ConnectReader is the one BeginInventory later starts with. Power changes, inventory and tag
 * writes all check the connection first.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Com.Zebra.Rfid.Api3;
using MvvmCross;
using MvvmCross.Plugin.Messenger;
using PelteRix.DS;
using PelteRix.Models.Encoding;
using PelteRix.MvxMessages;

[assembly: Xamarin.Forms.Dependency(typeof(PelteRix.Droid.DS.ReaderModel))]

namespace PelteRix.Droid.DS
{
    /// <summary>
    /// The Zebra RFID reader paired with the handheld. Its trigger and the tags it reads between
    /// BeginInventory and EndInventory reach the pages as ZebraRFIDEventMessages.
    /// </summary>
    public class ReaderModel : IReaderModel
    {
        private readonly object _lock = new object();
        private ReaderDevice _device;
        /// <summary>
        /// Replaced on each ConnectReader call, whether or not a reader is found. BeginInventory
        /// reads it.
        /// </summary>
        private SESSION _session = SESSION.SessionS1;

        public IList<ReaderDevice> ConnectReader()
        {
            // The parameterless form always asks for session S1 and inventory state A.
            return ConnectReader(SESSION.SessionS1, INVENTORY_STATE.InventoryStateA);
        }

        public Task<IList<ReaderDevice>> ConnectReaderAsync()
        {
            // Runs the blocking find-and-connect on the thread pool.
            return Task.Run(() => ConnectReader());
        }

        /// <summary>
        /// Always one entry: the paired reader, connected at the current transmission power, or
        /// one with no name when none is found.
        /// </summary>
        public IList<ReaderDevice> ConnectReader(SESSION session, INVENTORY_STATE inventoryState)
        {
            lock (_lock)
            {
                _session = session;
                // When no reader is found, _device stays null, so the next call searches again.
                // The placeholder returned is never stored, gets no power setting and causes no
                // "Connected" message.
                if (_device == null)
                {
                    _device = new Readers().GetAvailableRFIDReaderList().FirstOrDefault();
                    if (_device == null)
                    {
                        return new List<ReaderDevice> { new ReaderDevice(string.Empty, new RFIDReader()) };
                    }
                    // Handlers are attached only when the reader is first found. A reconnect after
                    // DisconnectReader therefore publishes each read once, not once per connect.
                    _device.RFIDReader.TagsRead += (sender, tags) => Publish("TagRead", string.Empty, tags);
                    // Trigger messages carry "Pressed" or "Released" with an empty array, not
                    // null, for the tags.
                    _device.RFIDReader.TriggerChanged += (sender, pressed) => Publish("DeviceTrigger", pressed ? "Pressed" : "Released", new TagData[0]);
                }
                // "Connected" is published only on a real connect. Calling again on a connected
                // reader publishes nothing.
                if (!_device.RFIDReader.IsConnected)
                {
                    _device.RFIDReader.Connect();
                    Publish("ReaderLifeCycle", "Connected", new TagData[0]);
                }
                // Runs on every call, so it overrides any power set earlier through
                // ChangeRFAttenuation.
                _device.RFIDReader.TransmitPower = App.READER_TRANSMISSION_POWER;
                return new List<ReaderDevice> { _device };
            }
        }

        public void DisconnectReader()
        {
            lock (_lock)
            {
                // A missing device or a reader that is already disconnected does nothing and
                // publishes nothing.
                if (_device?.RFIDReader.IsConnected == true)
                {
                    _device.RFIDReader.Disconnect();
                    Publish("ReaderLifeCycle", "Disconnected", new TagData[0]);
                }
            }
        }

        public bool IsReaderConnected()
        {
            return _device?.RFIDReader.IsConnected == true;
        }

        public bool ChangeRFAttenuation(int powerIndex)
        {
            if (!IsReaderConnected())
            {
                return false;
            }
            // powerIndex is assigned to TransmitPower as given, with no range check here.
            _device.RFIDReader.TransmitPower = powerIndex;
            return true;
        }

        public bool BeginInventory()
        {
            // The && means StartInventory is never called on a disconnected reader. It uses the
            // session from the last ConnectReader call.
            return IsReaderConnected() && _device.RFIDReader.StartInventory(_session);
        }

        public void EndInventory()
        {
            // There is no connection check. With no device found yet, this call does nothing.
            _device?.RFIDReader.StopInventory();
        }

        /// <summary>
        /// Writes the new EPC into the tag that now answers to tagPattern. A tag the reader
        /// cannot hear gives NoResponse; one it hears too faintly to write gives InsufficientPower.
        /// </summary>
        public TagWriteResult AccessOperationsWriteClicked(string tagPattern, string password, MEMORY_BANK memoryBankParam, int offset, string accessData)
        {
            if (!IsReaderConnected())
            {
                return TagWriteResult.Fail(EncodeErrorType.ReaderNotConnected, "Reader not connected");
            }
            // Only tagPattern and accessData reach the reader's write.
            var result = _device.RFIDReader.WriteEpc(tagPattern, accessData);
            if (result.Success)
            {
                return TagWriteResult.Ok();
            }
            // The RSSI reading and the true flag go with the result only when the reader saw the
            // tag.
            return result.TargetSeen
                ? TagWriteResult.Fail(EncodeErrorType.InsufficientPower, "Signal too weak to write", result.Rssi, true)
                : TagWriteResult.Fail(EncodeErrorType.NoResponse, "Tag did not answer", null, false);
        }

        private void Publish(string eventName, string eventState, TagData[] tags)
        {
            // The messenger is resolved on each publish, so MvvmCross must be set up before any
            // reader event fires.
            Mvx.IoCProvider.Resolve<IMvxMessenger>().Publish(new ZebraRFIDEventMessages(this, eventName, eventState, tags));
        }
    }
}
