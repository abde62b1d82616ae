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

            Assert.Contains("[Entry IP Address]", Harness.After(output, "tap Continue"));
            Assert.Contains("toast: Please enter Hostname or IP Address.", Harness.After(output, "tap Continue"));
        }

        [Fact]
        public void ProvisionedPhone_PassesStartupTests_AndLogsInToTheMainScreen()
        {
            var output = Harness.RunPhone(Harness.LoggedIn + "menu");

            Assert.Contains("Server Test Passed", Harness.After(output, "wait 1000"));
            Assert.Contains("Reader Test Passed", Harness.After(output, "wait 1000"));
            var menu = Harness.After(output, "menu");
            Assert.Contains("== Scan RFID Tags ==", menu);
            Assert.Contains("Ada Admin", menu);
            Assert.Contains("Profile Name : Handheld Profile", menu);
        }

        [Fact]
        public void WrongPassword_StaysOnLogin()
        {
            var output = Harness.RunPhone(Harness.LoggedIn.Replace("pass1", "nope"));

            Assert.Contains("toast: Wrong password.", Harness.After(output, "tap Continue"));
        }
    }
}
