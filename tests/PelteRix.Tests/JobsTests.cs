using Xunit;

namespace PelteRix.Tests
{
    /// <summary>The jobs after login, on the phone against the server, one short run each.</summary>
    public class JobsTests
    {
        /// <summary>A physical-inventory session at WH2, downloaded and open for counting.</summary>
        private const string CountingAtWH2 = @"
menu
tap Modules
tap Physical Inventory
tap Select Location
select WH2
tap tick
tap tick
answer Yes
wait 1000
tap Continue
wait 2500";

        [Fact]
        public void ScanTags_ListsTheTagsInTheField_ResolvedByTheServer()
        {
            var output = Harness.RunPhone(Harness.LoggedIn + @"
tags 300000000000000000000301 300000000000000000000999@-60
tap INVENTORY
wait 500
tap READ
wait 1000");

            var screen = Harness.After(output, "wait 1000");
            Assert.Contains("2 of 2 tags", screen);
            Assert.Contains("# 1001\n  - Ada Admin | Badge (1001) | 300000000000000000000301", screen);
            Assert.Contains("# Not Mapped\n  - Not Mapped | 300000000000000000000999", screen);
        }

        [Fact]
        public void MoveScannedTags_ForwardsTheSelectedWithTheRow_AndTheDetailsShowTheNewLocation()
        {
            var output = Harness.RunPhone(Harness.LoggedIn + @"
tags 300000000000000000000101 300000000000000000000202 300000000000000000000301
tap INVENTORY
wait 500
tap READ
wait 1000
select BOLT-M8
tap forward
type Type Here.. WH1.STOR
tap Save
type Type Here.. WH1.STOR.AISLE01.SH01.BIN01
tap Save
wait 1500
select 300000000000000000000202
wait 1000");

            Assert.Contains("Move 2 tag(s)", Harness.After(output, "tap forward"));
            Assert.Contains("300000000000000000000202: UNKNOWN LOCATION", output);
            Assert.Contains("2 TAG(S) MOVED", Harness.After(output, "tap Save"));
            var details = Harness.After(output, "wait 1000");
            Assert.Contains("BOLT-M8", details);
            Assert.Contains("BIN01", details);
        }

        [Fact]
        public void DefaultLocation_IsChosenByDrillingDownTheLevels()
        {
            var output = Harness.RunPhone(Harness.LoggedIn + @"
menu
tap Current Default Location
select WH1
tap Select
select RECV
tap tick
menu");

            Assert.Contains("WH1.RECV", Harness.After(output, "menu"));
        }

        [Fact]
        public void PhysicalInventory_DownloadsCountsAndCommitsASession()
        {
            var output = Harness.RunPhone(Harness.LoggedIn + CountingAtWH2 + @"
tags 300000000000000000000103
trigger
wait 2000
tap hamburger
tap Commit Session
answer Ok
tap Submit
wait 2000");

            Assert.Contains("Session S", Harness.After(output, "answer Yes"));
            Assert.Contains("inactive assets were scanned", Harness.After(output, "tap Commit Session"));
            Assert.Contains("Session committed successfully!", Harness.After(output, "wait 2000"));
        }

        [Fact]
        public void GeigerLocate_FindsTheSearchedTagAndRatesItsProximity()
        {
            var output = Harness.RunPhone(Harness.LoggedIn + @"
menu
tap Modules
tap Geiger Counter
tap Choose a Search Field...
select Employee Trade
tap Choose a Search Value...
select Supervisor
tap Locator Mode
wait 2500
tags 300000000000000000000301@-40
trigger down
wait 1000
trigger up");

            var screen = Harness.After(output, "wait 1000");
            Assert.Contains("Ada Admin | 300000000000000000000301", screen);
            Assert.Contains("tones: CdmaAlertCallGuard", Harness.After(output, "trigger down"));
            Assert.DoesNotContain("| 0", screen);
        }

        [Fact]
        public void UserSettings_AreSavedOnTheServer()
        {
            var output = Harness.RunPhone(Harness.LoggedIn + @"
menu
tap Settings
wait 1000
type SessionTimeout 45
tap Save
wait 1000
menu
tap Settings
wait 1000");

            Assert.Contains("[Entry SessionTimeout] 45", Harness.After(output, "tap Settings"));
        }

        [Fact]
        public void CommissionAnUnmappedTag_FromItsDetails()
        {
            var output = Harness.RunPhone(Harness.LoggedIn + CountingAtWH2 + @"
tags 300000000000000000000998
trigger
wait 3000
select 300000000000000000000998
wait 1000
tap Actions
tap Commission
tap Type
tap Product
tap Select Item
type Search BOLT
wait 1500
select Bolt M8
tap Commission
wait 2000");

            Assert.Contains("TAGID NOT MAPPED", Harness.After(output, "wait 1000"));
            var details = Harness.After(output, "wait 2000");
            Assert.Contains("== Tag Details ==", details);
            Assert.Contains("BOLT-M8", details);
        }
    }
}
