/*
 * Runs the phone app through Harness with scripts of one command per line: tap, type, wait,
 * select, toggle, tags and menu. Harness.After picks out the captured screen text that follows a
 * given command for the asserts. Scripts extend shared prefixes such as Harness.LoggedIn and
 * Harness.Provisioned. One test passes a home directory and its own server so that three runs
 * share stored state.
 */
using Xunit;

namespace PelteRix.Tests
{
    /// <summary>The first jobs, on the phone against the server: provision, start-up tests, log in.</summary>
    public class StartJobsTests
    {
        [Fact]
        public void NewPhone_OpensProvisioning_AndAnEmptyHostIsRefused()
        {
            var output = Harness.RunPhone("tap Continue");

            // A plain run starts on provisioning, and pressing Continue with the host field empty
            // raises a toast instead of moving on.
            Assert.Contains("[Entry IP Address]", Harness.After(output, "tap Continue"));
            Assert.Contains("toast: Please enter Hostname or IP Address.", Harness.After(output, "tap Continue"));
        }

        [Fact]
        public void ProvisionedPhone_PassesStartupTests_AndLogsInToTheMainScreen()
        {
            var output = Harness.RunPhone(Harness.LoggedIn + "menu");

            // Both start-up checks must have passed within the first one-second wait.
            Assert.Contains("Server Test Passed", Harness.After(output, "wait 1000"));
            Assert.Contains("Reader Test Passed", Harness.After(output, "wait 1000"));
            var menu = Harness.After(output, "menu");
            Assert.Contains("== Scan RFID Tags ==", menu);
            Assert.Contains("Ada Admin", menu);
            Assert.Contains("Profile Name : Handheld Profile", menu);
        }

        [Fact]
        public void PickEmployee_SearchNarrowsTheList_AndTheTapFillsNameAndBadge()
        {
            // The waits use distinct values so each line is a unique marker for Harness.After.
            var output = Harness.RunPhone(Harness.Provisioned + @"
tap Select Employee
wait 1500
type Search zzz
wait 1501
type Search bob
wait 1502
select Bob");

            // Searching "zzz" leaves the list with no rows, so the output ends at its header.
            Assert.EndsWith("[List]", Harness.After(output, "wait 1501"));
            var found = Harness.After(output, "wait 1502");
            Assert.Contains("  - Bob | Counter", found);
            Assert.DoesNotContain("Ada", found);
            var login = Harness.After(output, "select Bob");
            // Choosing Bob fills the name on the login page and puts his badge ID in the entry.
            Assert.Contains("Bob Counter", login);
            Assert.Contains("[Entry Enter badge ID] 1002", login);
        }

        /// <summary>A remembered login signs in by itself on the next start; after a logout it does not.</summary>
        [Fact]
        public void Logout_ForgetsTheRememberedLoginAndTheScannedTags()
        {
            var server = Harness.StartServer();
            var home = System.IO.Directory.CreateTempSubdirectory("pelterix-phone").FullName;
            // Toggling Remember me is inserted before the badge entry, and one tag is then read in
            // an inventory before the run ends.
            Harness.RunPhone(Harness.LoggedIn.Replace("{server}", server).Replace("tap Continue\ntype Enter badge", "tap Continue\ntoggle Remember me\ntype Enter badge") + @"
tags 300000000000000000000201
tap INVENTORY
wait 500
tap READ
wait 1000", home);
            // This run enters no credentials, so reaching the main screen relies on the remembered
            // login from the first run.
            var remembered = Harness.RunPhone("wait 1000\ntap Continue\nwait 1000\nmenu\ntap Logout\nwait 1500", home);
            var after = Harness.RunPhone("wait 1000\ntap Continue\ntype Enter badge ID 1001\ntype Enter Password pass1\ntap Continue", home);

            // The count carried over from the first run's single tag read.
            Assert.Contains("00001", Harness.After(remembered, "wait 1000"));
            Assert.Contains("== Start-up Tests ==", Harness.After(remembered, "wait 1500"));
            // After the logout, the run that follows stops at the login page instead of signing in
            // by itself.
            Assert.Contains("== EmployeeLoginPage ==", Harness.After(after, "type Enter Password pass1"));
            var main = Harness.After(after, "tap Continue");
            Assert.Contains("No Tags detected yet!!", main);
            // A fresh login after logout shows no scanned tags and a zero count.
            Assert.Contains("00000", main);
        }

        [Fact]
        public void WrongPassword_StaysOnLogin()
        {
            // Only the password in the standard login script is swapped for a wrong one.
            var output = Harness.RunPhone(Harness.LoggedIn.Replace("pass1", "nope"));

            Assert.Contains("toast: Wrong password.", Harness.After(output, "tap Continue"));
        }
    }
}
