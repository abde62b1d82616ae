using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using MvvmCross;
using MvvmCross.ViewModels;
using PelteRix.BAO.Contracts;
using PelteRix.Bootstrap;
using PelteRix.DAO.Contracts;
using PelteRix.Models.Geiger;
using PelteRix.Models.Session;
using Location = PelteRix.Models.TagMovements.Location;
using PelteRix.Repository.Contracts;
using Xunit;

namespace PelteRix.Tests
{
    /// <summary>The business classes against the server stand-in, resolved as the app resolves them.</summary>
    public class BusinessTests
    {
        private const string Drill = "300000000000000000000101";
        private const string Widget = "300000000000000000000201";
        private const string Bolts = "300000000000000000000202";

        [Fact]
        public void Container_ResolvesTheAppStartAndEveryRegisteredContract()
        {
            InProcess.Start();

            Assert.IsType<CoreAppStart>(Mvx.IoCProvider.Resolve<IMvxAppStart>());
            foreach (var contract in typeof(AppContainer).Assembly.GetTypes().Where(t => t.IsInterface && t.Namespace != null
                         && (t.Namespace.EndsWith("BAO.Contracts") || t.Namespace.EndsWith("DAO.Contracts") || t.Namespace.EndsWith("Repository.Contracts"))
                         && t.Name != "IEmployeeLoginDAO"))
                Assert.NotNull(Mvx.IoCProvider.Resolve(contract));
        }

        [Fact]
        public async Task Provisioning_KeepsTheServersProfile_AsTheOneStoredProfile()
        {
            var provisioning = InProcess.Resolve<IProvisioningBAO>();

            Assert.True(await provisioning.GetApplicationSettings(Harness.ServerUrl, "1"));
            Assert.True(await provisioning.GetApplicationSettings(Harness.ServerUrl, "1"));
            var stored = await provisioning.CheckApplicationSettings();

            Assert.True(stored.Key > 0);
            Assert.Equal("HH01", stored.DeviceID);
            Assert.Equal("1", stored.EncodingCounter.ID);
            Assert.Equal(Harness.ServerUrl, stored.PelteRixServer);
            await Assert.ThrowsAnyAsync<System.Exception>(() => provisioning.GetApplicationSettings(Harness.ServerUrl, "no-such-profile"));
        }

        [Fact]
        public async Task EmployeeSync_ReplacesTheLocalEmployees_WithoutTheInactiveOnes()
        {
            var employees = InProcess.Resolve<IEmployeeBAO>();

            Assert.True(await employees.SyncEmployeeToLocalDB());
            Assert.True(await employees.SyncEmployeeToLocalDB());
            var local = await employees.GetEmployeeFromLocalDB();

            Assert.Equal(new[] { "1001", "1002" }, local.Select(e => e.BadgeNumber).OrderBy(b => b));
        }

        [Fact]
        public async Task CommissionThenDecommission_ChangesWhatTheTagResolvesTo()
        {
            var tagId = "3000000000000000000AB001";
            var scan = InProcess.Resolve<IScanTagsRFIdBAO>();
            var location = new Location { Level1 = "WH1", Level2 = "STOR", Level3 = "AISLE01", Level4 = "SH01", Level5 = "BIN02" };

            var commissioned = await InProcess.Resolve<ITagCommissionBAO>().CommissionProductTag(tagId, "WIDGET-100", "LOT-9", "A", location, "5", "");
            var mapped = (await scan.ResolveRfidTag(tagId)).Tags.Tag.Single();
            var decommissioned = await scan.DecomiisonTag(tagId);
            var unmapped = (await scan.ResolveRfidTag(tagId)).Tags.Tag.Single();

            Assert.Contains("SUCCESSFULLY MAPPED", commissioned.Status);
            Assert.Equal(("PRODUCT", "WIDGET-100", "BIN02"), (mapped.Object, mapped.Item, mapped.Level5));
            Assert.Contains("SUCCESSFULLY DECOMMISSIONED", decommissioned.Status);
            Assert.Equal("", unmapped.Object);
        }

        [Fact]
        public async Task CommissioningAMappedTag_IsRefused()
        {
            var result = await InProcess.Resolve<ITagCommissionBAO>().CommissionEmployeeTag(Drill, "8");

            Assert.DoesNotContain("SUCCESSFULLY MAPPED", result.Status);
        }

        [Fact]
        public async Task Move_ChangesTheTagsLocation()
        {
            var target = new Location { Level1 = "WH1", Level2 = "STOR", Level3 = "AISLE01", Level4 = "SH01", Level5 = "BIN02" };

            var moved = await InProcess.Resolve<ITagMovementBAO>().TagMovement(new List<string> { Bolts }, target, "");
            var tag = (await InProcess.Resolve<IScanTagsRFIdBAO>().ResolveRfidTag(Bolts)).Tags.Tag.Single();

            Assert.Equal("OK", moved.MessageStatus);
            Assert.Equal("BIN02", tag.Level5);
        }

        [Fact]
        public async Task ResolvedTags_FillTheScannedRows_InBatches()
        {
            var scan = InProcess.Resolve<IScanTagsRFIdBAO>();
            var items = Enumerable.Range(0, 51).Select(i => new Models.ScannedItem { ItemIdentifier = i == 0 ? Drill : "3000000000000000000FF" + i.ToString("000") }).ToList();

            var batches = scan.DefineBatches(items);
            scan.ProcessTagsInSequenceOnlyFetch(items.Take(2).ToList());

            Assert.Equal(new[] { 50, 1 }, batches.Select(b => b.Count));
            Assert.Equal(("ASSET", "A-0001"), (items[0].ItemCategory, items[0].ItemName));
            Assert.Equal(("", "Not Mapped"), (items[1].ItemCategory, items[1].ItemName));
        }

        [Fact]
        public async Task SessionSyncAndCommit_RecordTheCountsOnTheServer()
        {
            var sync = InProcess.Resolve<ISyncSessionDAO>();
            var request = new SessionSyncData
            {
                Device = new Device { DeviceID = "HH01" },
                Employee = new Employee { EmployeeID = 7 },
                Session = new SessionIDClass { SessionID = "" },
                Locations = new Locations { Location = new Models.Session.Location { Level1 = "WH1", Level2 = "STOR", Level3 = "AISLE01", Level4 = "SH01", Level5 = "BIN01" } }
            };

            var page = await sync.GetSessionData(request, 100);
            var commit = await sync.SubmitFinalCommit(new SessionCommit
            {
                Session = new CommitSession { SessionID = page.Session.SessionID },
                LocationCount = new LocationCount { NextTagID = "", Tag = new List<CommitTag> { new CommitTag { TagID = Widget, PhysicalCount = 42, TagLevel1 = "WH1", TagLevel2 = "STOR", TagLevel5 = "BIN01" } } }
            });
            var counted = (await InProcess.Resolve<IScanTagsRFIdBAO>().ResolveRfidTag(Widget)).Tags.Tag.Single();

            Assert.Contains(page.TagLocation.Tag, t => t.TagID == Widget);
            Assert.Equal("OK", commit.Response.Session.MessageStatus);
            Assert.Equal("42", counted.Quantity);
        }

        [Fact]
        public async Task GeigerSearchList_HoldsTheTagsWithTheSearchedValue()
        {
            var geiger = InProcess.Resolve<IGeigerBAO>();
            var field = (await geiger.GetSearchFilterFields()).Single(f => f.Element == "SerialNumber");

            var list = await geiger.GetSearchList(new GeigerSearchListRequest { SearchField = field, SearchValue = "SN-DR-001", ResultLimit = 100 });

            Assert.Equal("A-0001", list.RfidTags.Single().Asset.AssetID);
        }
    }
}
