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

        /// <summary>A physical-inventory session at WH1 (A-0001, A-0003, WIDGET-100 and BOLT-M8 expected), open for counting.</summary>
        private const string CountingAtWH1 = @"
menu
tap Modules
tap Physical Inventory
tap Select Location
select WH1
tap tick
tap tick
answer Yes
wait 1000
tap Continue
wait 2500";

        /// <summary>A Geiger search list built for Employee Trade "Supervisor" (Ada, tag …0301).</summary>
        private const string GeigerSupervisors = @"
menu
tap Modules
tap Geiger Counter
tap Choose a Search Field...
select Employee Trade
tap Choose a Search Value...
select Supervisor";

        /// <summary>Tag details reached from the scan list, with the image of asset A-0001.</summary>
        private const string DrillDetails = @"
tags 300000000000000000000101
tap INVENTORY
wait 500
tap READ
wait 1000
select 300000000000000000000101
wait 1500";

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
            var output = Harness.RunPhone(Harness.LoggedIn + GeigerSupervisors + @"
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
type GeigerQuickSearchRegexPattern (?<asset>A-\d+)
tap Save
wait 1000
menu
tap Settings
wait 1000");

            Assert.Contains("== Scan RFID Tags ==", Harness.After(output, "tap Save"));
            Assert.Contains("[Entry SessionTimeout] 45", Harness.After(output, "tap Settings"));
            Assert.Contains(@"[Entry GeigerQuickSearchRegexPattern] (?<asset>A-\d+)", Harness.After(output, "tap Settings"));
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

        [Fact]
        public void ImageFull_ShowsTheItemsImage_AndBackReturnsToTheDetails()
        {
            var output = Harness.RunPhone(Harness.LoggedIn + DrillDetails + @"
tap Uri: {server}/rfidimages/drill.png
wait 1000
back
wait 1000");

            Assert.Contains("[Image] Uri: " + Harness.ServerUrl + "/rfidimages/drill.png", Harness.After(output, "wait 1500"));
            var full = Harness.After(output, "tap Uri: " + Harness.ServerUrl + "/rfidimages/drill.png");
            Assert.Contains("== ImageFull ==", full);
            Assert.Contains("[Image] Uri: " + Harness.ServerUrl + "/rfidimages/drill.png", full);
            var back = Harness.After(output, "wait 1000");
            Assert.Contains("== Tag Details ==", back);
            Assert.DoesNotContain("Please wait...", back);
        }

        /// <summary>Details asked for once the server (one of its own) is gone: the failure is shown, the page stops loading.</summary>
        [Fact]
        public void TagDetails_WithTheServerGone_ShowTheFailure_AndStopLoading()
        {
            var server = Harness.StartServer();
            var output = Harness.RunPhone(Harness.LoggedIn.Replace("{server}", server) + @"
tags 300000000000000000000101
tap INVENTORY
wait 500
tap READ
wait 1000", then: () => Harness.StopServer(server), rest: @"
select 300000000000000000000101
wait 1500");

            Assert.Contains("toast: Failed to get tag details", output);
            var screen = Harness.After(output, "wait 1500");
            Assert.Contains("== Tag Details ==", screen);
            Assert.DoesNotContain("Please wait...", screen);
        }

        /// <summary>A cleared tag leaves the scan list; in a session an expected tag is refused.</summary>
        [Fact]
        public void ClearTag_RemovesItsStoredRow_ButNotAnExpectedTagOfTheSession()
        {
            var output = Harness.RunPhone(Harness.LoggedIn + @"
tags 300000000000000000000201 300000000000000000000202
tap INVENTORY
wait 500
tap READ
wait 1000
select 300000000000000000000202
wait 1500
tap Actions
tap Clear
answer Yes
wait 2000" + CountingAtWH1 + @"
select WIDGET-100
wait 1500
tap Actions
tap Clear
answer Yes
wait 1001");

            var list = Harness.After(output, "wait 2000");
            Assert.Contains("300000000000000000000201", list);
            Assert.DoesNotContain("300000000000000000000202", list);
            Assert.Contains("00001", list);
            Assert.Contains("Only unexpected or unmapped tags can be cleared from the PI session.", Harness.After(output, "wait 1001"));
        }

        [Fact]
        public void SoundOff_StopsTheBeeps_ButNotTheErrorTones()
        {
            var output = Harness.RunPhone(Harness.LoggedIn + @"
menu
tap Sound On
tags 300000000000000000000201
tap INVENTORY
wait 500
tap READ
wait 1000
menu
tap Modules
tap Physical Inventory
scan NOPE");

            Assert.Contains("Sound Off", Harness.After(output, "tap Sound On"));
            Assert.Contains("1 of 1 tags", Harness.After(output, "wait 1000"));
            Assert.DoesNotContain("CdmaAlertCallGuard", output);
            var invalid = Harness.After(output, "scan NOPE");
            Assert.Contains("Invalid Location Tag", invalid);
            Assert.Contains("tones: CdmaSoftErrorLite", invalid);
        }

        [Fact]
        public void CountDetailFilter_ByStatusAndTagId_AndResetShowsAll()
        {
            var output = Harness.RunPhone(Harness.LoggedIn + CountingAtWH1 + @"
tags 300000000000000000000101 300000000000000000000999
trigger
wait 2500
tap Filter
tap Status
select Found
tap Apply
wait 1500
tap Filter
tap Reset
wait 1501
tap Filter
tap Tag ID
wait 800
select 300000000000000000000999
tap Apply
wait 1502");

            var found = Harness.After(output, "wait 1500");
            Assert.Contains("A-0001 | Found", found);
            Assert.DoesNotContain("NotFound", found);
            var all = Harness.After(output, "wait 1501");
            Assert.Contains("A-0001 | Found", all);
            Assert.Contains("WIDGET-100 | NotFound", all);
            var byTag = Harness.After(output, "wait 1502");
            Assert.Contains("300000000000000000000999 | Unmapped", byTag);
            Assert.DoesNotContain("A-0001", byTag);
        }

        [Fact]
        public void CountSummary_RatesTheCount_NotFoundItemsAreDiscrepancies()
        {
            var output = Harness.RunPhone(Harness.LoggedIn + CountingAtWH1 + @"
tags 300000000000000000000101
trigger
wait 2500
tap hamburger
tap Count Summary
wait 3000");

            var summary = Harness.After(output, "wait 3000");
            Assert.Contains("Not Found: 3", summary);
            Assert.Contains("Accuracy: 25.00", summary);
            Assert.Contains("Discrepancy: 75.00", summary);
        }

        /// <summary>After a deletion the next session at the location is downloaded anew, not resumed.</summary>
        [Fact]
        public void DeleteSession_NoKeepsIt_YesEndsIt()
        {
            var output = Harness.RunPhone(Harness.LoggedIn + CountingAtWH2 + @"
tap hamburger
tap Delete Session
answer No
tap hamburger
tap Delete Session
answer Yes
wait 1500
tap tick
answer Yes
wait 1001");

            Assert.Contains("== SessionDetailsPage ==", Harness.After(output, "answer No"));
            Assert.Contains("== SessionLocation ==", Harness.After(output, "wait 1500"));
            var next = Harness.After(output, "wait 1001");
            Assert.Contains("items downloaded", next);
            Assert.DoesNotContain("is ready", next);
        }

        [Fact]
        public void RfAttenuation_AtALowerPower_TheFarTagIsNoLongerRead()
        {
            var output = Harness.RunPhone(Harness.LoggedIn + CountingAtWH1 + @"
tap hamburger
tap RF Attenuation
slide 50
tap Save
wait 1000
tags 300000000000000000000101@-50 300000000000000000000201@-80
trigger
wait 2000");

            Assert.Contains("[Slider ] 50", Harness.After(output, "slide 50"));
            var counted = Harness.After(output, "wait 2000");
            Assert.Contains("A-0001 | Found", counted);
            Assert.Contains("WIDGET-100 | NotFound", counted);
        }

        /// <summary>Validation with a listed tag not seen: Submit posts the result; a row opens its details.</summary>
        [Fact]
        public void GeigerValidation_SubmitsAnIncompleteList_AndARowOpensItsDetails()
        {
            var output = Harness.RunPhone(Harness.LoggedIn + GeigerSupervisors + @"
tap Validation Mode
wait 2500
select 300000000000000000000301
back
tap Complete
tap Submit
wait 2500");

            var details = Harness.After(output, "select 300000000000000000000301");
            Assert.Contains("== Item Details ==", details);
            Assert.Contains("Ada Admin", details);
            Assert.Contains("0 of 1 Employees seen", Harness.After(output, "back"));
            Assert.Contains("Some items from the Search List have not been validated", Harness.After(output, "tap Complete"));
            Assert.Contains("== GeigerBuildBasicSearchList ==", Harness.After(output, "wait 2500"));
            using var client = new System.Net.Http.HttpClient();
            client.DefaultRequestHeaders.Add("X-API-KEY", Harness.ApiKey);
            var results = client.GetStringAsync(Harness.ServerUrl + "/ef/api/v1/geiger/search-list-validation-result").Result;
            Assert.Contains("\"SearchValue\":\"Supervisor\",\"ExpectedCount\":1,\"ValidatedCount\":0,\"NotValidatedCount\":1", results);
        }

        /// <summary>With a session timeout (on a server of its own), Geiger asks for the password again.</summary>
        [Fact]
        public void GeigerReauthentication_RefusesAWrongPassword_AndTakesTheRightOne()
        {
            var output = Harness.RunPhone(Harness.LoggedIn.Replace("{server}", Harness.StartServer()) + @"
menu
tap Settings
wait 1000
type SessionTimeout 5
tap Save
wait 1000
menu
tap Modules
tap Geiger Counter
tap Session expires in 5 minutes. Tap to reauthenticate.
type Enter Password nope
tap Login
tap Session expires in 5 minutes. Tap to reauthenticate.
type Enter Password pass1
tap Login");

            Assert.Contains("[Entry Enter badge ID] 1001", Harness.After(output, "tap Session expires in 5 minutes. Tap to reauthenticate."));
            Assert.Contains("toast: Login failed.", Harness.After(output, "type Enter Password pass1"));
            var done = Harness.After(output, "tap Login");
            Assert.Contains("toast: Login successful.", done);
            Assert.DoesNotContain("Reautenticate to Continue", done);
        }

        /// <summary>With EncodeWhenCommissioning on (on a server of its own), the trigger writes the next tag ID first.</summary>
        [Fact]
        public void EncodeWhileCommissioning_WritesTheNextTagId_AndAnEmptyFieldIsAnError()
        {
            var output = Harness.RunPhone(Harness.LoggedIn.Replace("{server}", Harness.StartServer()) + @"
menu
tap Settings
wait 1000
toggle EncodeWhenCommissioning
tap Save
wait 1000
tags 300000000000000000000999
tap INVENTORY
wait 500
tap READ
wait 1000
select 300000000000000000000999
wait 1500
tap Actions
tap Commission
tap Type
tap Product
tap Select Item
type Search BOLT
wait 1500
select Bolt M8
tap Select Location
select WH1
tap tick
tap Select Lot Status
select Available
type LotNumber LOT-B
tags
tap Commission
trigger
tap OK
tags 300000000000000000000999
tap Commission
trigger
wait 2000
back
wait 1000");

            Assert.Contains("wasn't detected nearby", output);
            Assert.Contains("toast: TAGID 300000000000000000001001 SUCCESSFULLY MAPPED TO PRODUCT BOLT-M8", output);
            var list = Harness.After(output, "wait 1000");
            Assert.Contains("BOLT-M8 | Bolt M8 | 300000000000000000001001", list);
            Assert.DoesNotContain("300000000000000000000999", list);
        }
    }
}
