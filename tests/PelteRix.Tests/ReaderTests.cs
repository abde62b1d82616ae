/*
 * Drives the reader model the app resolves through DependencyService against a simulated field of
 * tags and a simulated trigger. Events reach the test through the MvvmCross messenger and are
 * gathered in a list. The tests check that trigger presses are reported and tags arrive only
 * during an inventory. They also check that an EPC write changes a tag present in the field and
 * fails for one that is absent.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using Com.Zebra.Rfid.Api3;
using MvvmCross.Plugin.Messenger;
using PelteRix.Models.Encoding;
using PelteRix.MvxMessages;
using Xunit;

namespace PelteRix.Tests
{
    /// <summary>The Android head's reader model over the simulated Zebra reader.</summary>
    public class ReaderTests
    {
        /// <summary>The reader model as the app gets it.</summary>
        private static PelteRix.DS.IReaderModel Reader()
        {
            InProcess.Start();
            return Xamarin.Forms.DependencyService.Get<PelteRix.DS.IReaderModel>();
        }

        private static List<ZebraRFIDEventMessages> Listen(out MvxSubscriptionToken token)
        {
            var heard = new List<ZebraRFIDEventMessages>();
            // The callback locks the list because messages may be published from a thread other
            // than the test's own.
            token = InProcess.Resolve<IMvxMessenger>().Subscribe<ZebraRFIDEventMessages>(m => { lock (heard) heard.Add(m); });
            return heard;
        }

        [Fact]
        public void Trigger_IsReported_AndTagsArriveOnlyWhileAnInventoryRuns()
        {
            var reader = Reader();
            var heard = Listen(out var token);
            reader.ConnectReader(SESSION.SessionS1, INVENTORY_STATE.InventoryStateA);
            SimulatedField.SetTags(new[] { new KeyValuePair<string, short>("3000000000000000000000A1", -50) });

            SimulatedField.Trigger(true);
            // The sleeps give the simulated reader time to publish events before they are counted.
            Thread.Sleep(300);
            // Counted after the trigger is pressed with a tag in the field but before
            // BeginInventory; the assert below requires zero.
            var beforeInventory = heard.Count(m => m.EventName == "TagRead");
            reader.BeginInventory();
            Thread.Sleep(300);
            reader.EndInventory();
            SimulatedField.Trigger(false);
            reader.DisconnectReader();

            Assert.Contains(heard, m => m.EventName == "DeviceTrigger" && m.EventState == "Pressed");
            Assert.Contains(heard, m => m.EventName == "DeviceTrigger" && m.EventState == "Released");
            Assert.Equal(0, beforeInventory);
            // Single requires exactly one TagRead message carrying exactly one tag for the whole
            // 300 ms inventory.
            Assert.Equal("3000000000000000000000A1", heard.Single(m => m.EventName == "TagRead").Tags.Single().TagID);
            token.Dispose();
        }

        [Fact]
        public void Write_ChangesTheEpcOfATagInTheField_AndFailsForAnAbsentOne()
        {
            var reader = Reader();
            reader.ConnectReader();
            SimulatedField.SetTags(new[] { new KeyValuePair<string, short>("3000000000000000000000B1", -40) });

            // B9 is not in the field, so this write must fail with NoResponse and report the
            // target as not seen; the second call targets B1, which is present.
            var absent = reader.AccessOperationsWriteClicked("3000000000000000000000B9", "", MEMORY_BANK.MemoryBankEpc, 2, "300000000000000000001000");
            var written = reader.AccessOperationsWriteClicked("3000000000000000000000B1", "", MEMORY_BANK.MemoryBankEpc, 2, "300000000000000000001000");
            reader.DisconnectReader();

            Assert.Equal((false, EncodeErrorType.NoResponse, (bool?)false), (absent.Success, absent.ErrorType, absent.TargetSeen));
            Assert.True(written.Success);
            // The field still holds one tag, now under the written EPC instead of B1.
            Assert.Equal("300000000000000000001000", SimulatedField.CurrentTags().Single().Key);
        }
    }
}
