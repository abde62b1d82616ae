/*
 * Pins down rules in the app's own classes: the Geiger server-version gate, session expiry, XML
 * bodies and server replies, search-field equality, beep delay by signal strength, and
 * location-level filtering. Most tests call the classes directly without a running app. The first
 * two set static App fields and so share that state with anything else reading them in the
 * process.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PelteRix.BAO.Implementations;
using PelteRix.Models.Geiger;
using PelteRix.Models.ListItem;
using PelteRix.Models.Locations;
using PelteRix.Models.ScannedTags;
using PelteRix.Models.Session;
using PelteRix.Models.SearchResult;
using PelteRix.Utils;
using PelteRix.Utils.Implementations;
using Xunit;

namespace PelteRix.Tests
{
    /// <summary>Rules the jobs rest on, in the app's own classes.</summary>
    public class RulesTests
    {
        [Fact]
        public void GeigerNeedsTheMinimumServerVersion_AndAnUnknownVersionThrows()
        {
            // 1.84.8699.18959 passes and 18958 fails, so this exact version is the lowest one
            // accepted.
            App.ACTUAL_EF_VERSION = "1.84.8699.18959";
            Assert.True(App.AtRequiredEfVersionForGeiger());
            App.ACTUAL_EF_VERSION = "1.84.8699.18958";
            Assert.False(App.AtRequiredEfVersionForGeiger());
            // 1.113.0 counts as newer than 1.84.8699.18959 because components compare as numbers
            // (113 > 84), even with fewer components; a string comparison would put "1.113" first.
            Assert.True(VersionChecker.AtRequiredVersion("1.113.0", "1.84.8699.18959"));
            // An unset version throws instead of returning false.
            App.ACTUAL_EF_VERSION = null;
            Assert.ThrowsAny<Exception>(() => App.AtRequiredEfVersionForGeiger());
        }

        [Fact]
        public void SessionTimeout_ExpiresAfterTheTimeout_AndZeroNeverExpires()
        {
            App.APP_SESSION_TIMEOUT = 30;
            // Logged in 28.2 minutes ago with a 30-minute timeout leaves 1.8 minutes, which is
            // reported as 2, so the remainder is not truncated.
            App.APP_LOGIN_TIME = DateTime.Now.AddMinutes(-28.2);
            Assert.False(App.UserSessionExpired());
            Assert.Equal(2, App.MinutesRemainingInSession());
            App.APP_LOGIN_TIME = DateTime.Now.AddMinutes(-31);
            Assert.True(App.UserSessionExpired());
            // A timeout of zero disables expiry even though the login is still 31 minutes old.
            App.APP_SESSION_TIMEOUT = 0;
            Assert.False(App.UserSessionExpired());
        }

        [Fact]
        public void SessionCommitBody_CarriesItsTags()
        {
            var body = new XmlUtils().SerializeXml(new SessionCommit
            {
                Session = new CommitSession { SessionID = "S1" },
                LocationCount = new LocationCount { NextTagID = "", Tag = new List<CommitTag> { new CommitTag { TagID = "3000A1", PhysicalCount = 3, TagLevel5 = "BIN01" } } }
            });

            // The tag's fields must appear as XML attributes on the serialized tag.
            Assert.Contains("TagID=\"3000A1\"", body);
            Assert.Contains("TagLevel5=\"BIN01\"", body);
        }

        [Fact]
        public void ServerReplies_ParseIntoTheModelsTheDaosRead()
        {
            var xml = new XmlUtils();
            // These inline replies carry their values in attributes and nested elements, which is
            // the shape the models must map.
            var resolved = xml.DeserializeXml<VerifyTagInformationResponse>(
                "<VerifyTagInformation-Response><Device DeviceID=\"HH01\"/><Tags><Tag TagID=\"T1\" Object=\"ASSET\" Level5=\"\"><Element Name=\"COLOR\" Description=\"Color\" Value=\"Red\"/></Tag></Tags></VerifyTagInformation-Response>");
            var synced = xml.DeserializeXml<SessionSyncResponseData>(
                "<SessionSync-Response><Session SessionID=\"S1\"/><TagLocation NextTagID=\"T2\"><Tag TagID=\"T1\" Type=\"ASSET\" FrozenCount=\"1\"/></TagLocation></SessionSync-Response>");
            // Fully qualified because `using System` would otherwise make `String` mean
            // System.String.
            var nextTag = xml.DeserializeXml<Models.Encoding.String>("<string>300000000000000000001000</string>");

            Assert.Equal("Red", resolved.Tags.Tag.Single().Element.Single().Value);
            Assert.Equal(("T2", "T1"), (synced.TagLocation.NextTagID, synced.TagLocation.Tag.Single().TagID));
            Assert.Equal("300000000000000000001000", nextTag.Text);
        }

        [Fact]
        public void GeigerSearchFields_NamingTheSameFieldAreEqual()
        {
            var field = new GeigerSearchField { Key = "K", Name = "Serial", SearchType = "Asset", Entity = "Asset", Element = "SerialNumber" };

            // The two fields are equal though only the first has a Key, so Key does not take part
            // in equality.
            Assert.Equal(field, new GeigerSearchField { Name = "Serial", SearchType = "Asset", Entity = "Asset", Element = "SerialNumber" });
            // Changing only Element makes them unequal, so Element does.
            Assert.NotEqual(field, new GeigerSearchField { Name = "Serial", SearchType = "Asset", Entity = "Asset", Element = "Item" });
        }

        [Fact]
        public void GeigerTag_ShowsItsSearchValue_AndBeepsFasterWhenCloser()
        {
            var tag = new GeigerRfidTag(new RfidTag { TagId = "T1", TagType = RfidTagType.Asset, Asset = new Asset { AssetID = "A-1", ItemName = "Drill", SerialNumber = "SN-1" } });
            // RSSI goes from -75 to -35, a stronger signal, and the delay must shrink.
            tag.TagScan.LastRssi = -75;
            tag.TagScan.UpdateRelativeDistance();
            var far = tag.TagScan.CalculateDelay();
            tag.TagScan.LastRssi = -35;
            tag.TagScan.UpdateRelativeDistance();

            Assert.Equal(("ASSET", "Drill"), (tag.ItemCategory, tag.DisplayItem));
            Assert.Equal("SN-1", tag.GetSearchFieldValue("Asset", "Asset", "SerialNumber"));
            // A search field the tag has no value for yields an empty string, not null.
            Assert.Equal("", tag.GetSearchFieldValue("Product", "Product", "Item"));
            Assert.True(tag.TagScan.CalculateDelay() < far);
        }

        [Fact]
        public void LevelFilter_ListsTheDistinctValuesUnderTheChosenLevels()
        {
            var levels = new InventoryLevels
            {
                InventoryLevel = new List<InventoryLevel>
                {
                    new InventoryLevel { Level1 = "WH1", Level2 = "STOR", Level3 = "A1" },
                    new InventoryLevel { Level1 = "WH1", Level2 = "STOR", Level3 = "A2" },
                    new InventoryLevel { Level1 = "WH1", Level2 = "RECV", Level3 = "DOCK" },
                    new InventoryLevel { Level1 = "WH1", Level2 = "STOR", Level3 = "A1" }
                }
            };
            // A null dependency is enough here because FilterLevels works only on the levels
            // passed in.
            var bao = new InventoryLevelsBAO(null);

            // Level two values in input order are STOR, STOR, RECV, STOR; the result is distinct
            // and sorted as RECV, STOR.
            Assert.Equal(new[] { "RECV", "STOR" }, bao.FilterLevels("", levels, "levelTwo", null, null, null).Select(i => i.ItemText));
            // Under STOR the level-three values are A1, A2, A1; the duplicate A1 is dropped and
            // RECV's DOCK excluded.
            Assert.Equal(new[] { "A1", "A2" }, bao.FilterLevels("", levels, "levelThree", "STOR", null, null).Select(i => i.ItemText));
            // The search text "a2" still matches A2, so filtering ignores case.
            Assert.Equal(new[] { "A2" }, bao.FilterLevels("a2", levels, "levelThree", "STOR", null, null).Select(i => i.ItemText));
        }
    }
}
