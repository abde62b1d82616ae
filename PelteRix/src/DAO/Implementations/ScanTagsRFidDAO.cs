/*
 * Moves RFID scan data between the local SQLite repository's scanned-tag and session tables, the
 * ScannedItem objects the app works with, and server calls that look up or decommission tags.
 * Reads and saves map field by field between ScannedItem and DB.Models.ScannedTags.ScannedTag,
 * turning the stored IsDetailsFetched flag into a TagInfoStatus and back. A
 * VerifyTagInformationResponse, such as the one GetTagData returns, can be passed to
 * UpdateTagDetails, which fills display fields on scanned-tag rows. It can also go to
 * UpdateTagDetailsForCountSummary, which adds session rows for tags the local session data lacks.
 * Both update methods catch any exception and return false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PelteRix.DAO.Contracts;
using PelteRix.Models;
using PelteRix.Models.Assets;
using PelteRix.Models.Encoding;
using PelteRix.Models.ScannedTags;
using PelteRix.Models.Session;
using PelteRix.Repository.Contracts;
using PelteRix.Utils.Contracts;
using static PelteRix.Utils.Enums.Enumerators;

namespace PelteRix.DAO.Implementations
{
    public class ScanTagsRFidDAO : IScanTagsRFidDAO
    {
        private readonly ISQLliteRepository _localDatabase;
        private readonly IApisRepository _apisRepository;
        private readonly IXmlUtils _xmlUtils;

        public ScanTagsRFidDAO(ISQLliteRepository localDatabase,
            IApisRepository apisRepository,
                                         IXmlUtils xmlUtils)
        {
            _localDatabase = localDatabase;
            _apisRepository = apisRepository;
            _xmlUtils = xmlUtils;
        }

        /// <summary>
        /// Converts each row GetScannedTags returns into a ScannedItem; when there are no rows the
        /// result is an empty list, not null.
        /// </summary>
        public async Task<List<ScannedItem>> GetScannedTag()
        {
            var scannedItems = new List<ScannedItem>();

            var scannedTags = await _localDatabase.GetScannedTags();
            foreach (var tag in scannedTags)
            {
                // The three constructor arguments are null and the properties come from the
                // initializer. InfoStatus has only two outcomes here: a row with IsDetailsFetched
                // true becomes InfoUpdated, any other row InfoNotUpdated.
                var scannedItem = new ScannedItem(null, null, null)
                {
                    TagReadIndex = tag.TagReadIndex,
                    ItemCategory = tag.ItemCategory,
                    ItemIdentifier = tag.ItemIdentifier,
                    BadgeNumber = tag.BadgeNumber,
                    IsSelected = tag.IsSelected,
                    ItemName = tag.ItemName,
                    GroupKey = tag.GroupKey,
                    Description = tag.Description,
                    ItemGTIN = tag.ItemGTIN,
                    RSSI = tag.RSSI,
                    ItemNumber = tag.ItemNumber,
					TagDataXml = tag.TagDetailXml,
					InfoStatus = tag.IsDetailsFetched ? TagInfoStatus.InfoUpdated : TagInfoStatus.InfoNotUpdated,
                    LastRequestSent = tag.LastFetchAttempt
                };

                scannedItems.Add(scannedItem);
            }

            return scannedItems;
        }

        /// <summary>
        /// Builds one ScannedTag row per item and hands the whole list to the repository's
        /// SaveScannedTags in one call, returning its result. Only InfoUpdated is stored as
        /// IsDetailsFetched true, so any other status reads back from GetScannedTag as
        /// InfoNotUpdated.
        /// </summary>
        public async Task<bool> SaveScannedTags(List<ScannedItem> items)
        {
            var scannedTags = new List<DB.Models.ScannedTags.ScannedTag>();

            foreach (var item in items)
            {
                // Key is 0 on every row built here; no identity from the item is carried into the
                // key.
                var scannedTag = new DB.Models.ScannedTags.ScannedTag
                {
                    Key = 0,
                    TagReadIndex = item.TagReadIndex,
                    BadgeNumber = item.BadgeNumber,
                    ItemIdentifier = item.ItemIdentifier,
                    ItemName = item.ItemName,
                    GroupKey = item.GroupKey,
                    Description = item.Description,
                    ItemGTIN = item.ItemGTIN,
                    RSSI = item.RSSI,
                    ItemNumber = item.ItemNumber,
                    IsSelected = item.IsSelected,
                    ItemCategory = item.ItemCategory,
                    TagDetailXml = item.TagDataXml,
                    LastFetchAttempt = item.LastRequestSent,
                    IsDetailsFetched = item.InfoStatus == TagInfoStatus.InfoUpdated,
                };

                scannedTags.Add(scannedTag);
            }

            return await _localDatabase.SaveScannedTags(scannedTags);
        }

        /// <summary>
        /// Uses the same mapping as SaveScannedTags but sends the list to the repository's
        /// DeleteAndSaveScannedTags, so a field added to one mapping has to be added to the other
        /// as well.
        /// </summary>
        public async Task<bool> DeleteAndSaveScannedTags(List<ScannedItem> items)
        {
            var scannedTags = new List<DB.Models.ScannedTags.ScannedTag>();

            foreach (var item in items)
            {
                var scannedTag = new DB.Models.ScannedTags.ScannedTag
                {
                    Key = 0,
                    TagReadIndex = item.TagReadIndex,
                    BadgeNumber = item.BadgeNumber,
                    ItemIdentifier = item.ItemIdentifier,
                    ItemName = item.ItemName,
                    GroupKey = item.GroupKey,
                    Description = item.Description,
                    ItemGTIN = item.ItemGTIN,
                    RSSI = item.RSSI,
                    ItemNumber = item.ItemNumber,
                    IsSelected = item.IsSelected,
                    ItemCategory = item.ItemCategory,
                    TagDetailXml = item.TagDataXml,
                    LastFetchAttempt = item.LastRequestSent,
                    IsDetailsFetched = item.InfoStatus == TagInfoStatus.InfoUpdated,
                };

                scannedTags.Add(scannedTag);
            }

            return await _localDatabase.DeleteAndSaveScannedTags(scannedTags);
        }

        /// <summary>
        /// Stamps the stored session rows that match the given items with each item's RecordStatus
        /// and the current local date and time, then passes only those rows to
        /// DeleteAndSaveSessionInfo. Items whose ItemIdentifier matches no session TagID are
        /// dropped, and an empty items list sends an empty list.
        /// </summary>
        public async Task<bool> DeleteAndSaveSessionInfo(List<ScannedSyncedItems> items)
        {
            var sessionInfoRecords = new List<SessionInfo>();
            var tagsDB = await _localDatabase.GetSessionInfoAsync(0);

            foreach (var item in items)
            {
                // TagID and ItemIdentifier are compared by exact string equality; if several
                // session rows share a TagID, only the first one is updated.
                var session = tagsDB.Where(x => x.TagID == item.ItemIdentifier).FirstOrDefault();
                if (session != null)
                {
                    session.RecordStatus = item.RecordStatus;
                    // Date and time are kept as separate strings in yyyyMMdd and HHmmss form, the
                    // same shape UpdateTagDetailsForCountSummary writes for new rows.
                    session.CountDate = Convert.ToString(DateTime.Now.ToString("yyyyMMdd"));
                    session.CountTime = Convert.ToString(DateTime.Now.ToString("HHmmss"));
                    sessionInfoRecords.Add(session);
                }
            }

            return await _localDatabase.DeleteAndSaveSessionInfo(sessionInfoRecords);
        }

        public async Task<bool> DeleteAllTags()
        {
            return await _localDatabase.DeleteScannedTags();
        }

        public async Task<bool> DeleteScannedTagsById(string itemIdentifier)
        {
            return await _localDatabase.DeleteScannedTagsById(itemIdentifier);
        }

        /// <summary>
        /// Passes the map's existing and updated tag IDs to the repository in that order.
        /// </summary>
        public async Task<bool> ReplaceTagId(EncodedTagMap tagMap)
        {
            return await _localDatabase.ReplaceTagId(tagMap.ExistingTagID, tagMap.UpdatedTagID);
        }

        public async Task<bool> DeleteScannedTagsList(List<string> itemIdentifierList)
        {
            return await _localDatabase.DeleteScannedTagsList(itemIdentifierList);
        }

        /// <summary>
        /// Posts the caller's body to the caller's URL and returns the repository's typed response
        /// unchanged; no URL is built here.
        /// </summary>
        public async Task<VerifyTagInformationResponse> GetTagData(VerifyTagInformation body, string apiUrl)
        {
            var response = await _apisRepository.PostAsync<VerifyTagInformation, VerifyTagInformationResponse>(
                apiUrl,
                    body,
                    string.Empty,
                        false, false);

            return response;
        }

        /// <summary>
        /// Adds a SessionInfo row for each response tag whose TagID the local session data does not
        /// hold yet, then saves the response's ASSET, PRODUCT and empty-Object rows through
        /// SaveSyncedAndScannedTagsCountSummary. Rows that already exist are saved as they are, not
        /// refreshed from the response. Any exception, including a failed conversion, makes the
        /// method return false.
        /// </summary>
        public async Task<bool> UpdateTagDetailsForCountSummary(VerifyTagInformationResponse response)
        {
            try
            {
                var tags = response.Tags.Tag.ToList();
                List<string> tagIds = tags.Select(x => x.TagID).ToList();

                List<SessionInfo> tagsDB = await _localDatabase.GetSessionInfoAsync(0);

                // The Where is evaluated lazily while tagsDB grows, so a TagID repeated in the
                // response is added only once: its second occurrence finds the row the first one
                // added.
                foreach (var t in tags.Where(t => tagsDB.All(tb => tb.TagID != t.TagID)))
                {
                    SessionInfo info = new SessionInfo();
                    info.TagID = t.TagID;
                    // Object is matched case-sensitively. For any other value only TagID is set,
                    // so the new row has no Type and the filter below leaves it out.
                    if (t.Object == "ASSET" || t.Object == "PRODUCT" || t.Object == "")
                    {
                        info.PartID = t.PartID;
                        info.Item = t.Item;
                        info.TagLevel1 = t.Level1;
                        info.TagLevel2 = t.Level2;
                        info.TagLevel3 = t.Level3;
                        info.TagLevel4 = t.Level4;
                        info.TagLevel5 = t.Level5.ToString();
                        info.Type = t.Object;
                        // FrozenCount and PhysicalCount start equal, both converted from the
                        // response Quantity.
                        info.FrozenCount = Convert.ToDouble(t.Quantity);
                        info.PhysicalCount = Convert.ToDouble(t.Quantity);
                        info.CountDate = Convert.ToString(DateTime.Now.ToString("yyyyMMdd"));
                        info.CountTime = Convert.ToString(DateTime.Now.ToString("HHmmss"));
                        // If this conversion throws, the catch below returns false and nothing is
                        // saved.
                        info.CountEmployeeID = Convert.ToInt32(App.LOGGEDIN_EMPLOYEE_ID);
                        info.CountDeviceID = App.DEVICE_ID;
                        // An empty Object marks a tag with no mapping, so it is recorded as
                        // Unmapped, not Unexpected.
                        info.RecordStatus = t.Object == "" ? SyncedRecordStatus.Unmapped : SyncedRecordStatus.Unexpected;
                        // New rows here are marked as not synced from the server, unlike the rows
                        // SessionSync.GetSessionData stores with IsSyncedFromServer true.
                        info.IsSyncedFromServer = false;

                        info.AssetId = t.AssetID;
                        info.AssetStatus = t.AssetStatus;
                    }
                    tagsDB.Add(info);
                }
                // Keeps rows whose TagID appeared in this response and whose Type is ASSET,
                // PRODUCT or empty. Example: a response holding A1 as ASSET and L1 as LOCATION,
                // neither stored yet, saves only A1.
                List<SessionInfo> tags1 = tagsDB.Where(x => tagIds.Contains(x.TagID) && (x.Type == "ASSET" || x.Type == "PRODUCT" || x.Type == "")).ToList();

                return await _localDatabase.SaveSyncedAndScannedTagsCountSummary(tags1);
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Fills display fields on local scanned-tag rows from a lookup response and creates a row
        /// for any response tag not found locally. It then saves only the rows whose ItemIdentifier
        /// is among the response tag IDs, and returns false on any exception.
        /// </summary>
        public async Task<bool> UpdateTagDetails(VerifyTagInformationResponse response)
        {
            try
            {
                var tags = response.Tags.Tag.ToList();
                var tagIds = tags.Select(x => x.TagID).ToList();

                var tagsDB = await _localDatabase.GetScannedTagsById(tagIds);

                foreach (var tag in tags)
                {
                    // A TagID repeated in the response finds the row created or filled for its
                    // first occurrence, so the later entry overwrites the earlier one.
                    var scannedTagFromDb = tagsDB.Where(x => x.ItemIdentifier == tag.TagID)
                        .FirstOrDefault();

                    // A created row holds only ItemIdentifier before the switch runs, so its RSSI
                    // is the type's default when it is written into ItemNumber.
                    if (scannedTagFromDb == null)
                    {
                        scannedTagFromDb = new DB.Models.ScannedTags.ScannedTag
                        {
                            ItemIdentifier = tag.TagID
                        };
                        tagsDB.Add(scannedTagFromDb);
                    }

                    // Object is matched exactly; a value outside these five cases leaves the
                    // display fields as they were, but ItemCategory and TagDetailXml are still set
                    // below.
                    switch (tag.Object)
                    {
                        case "EMPLOYEE":
                            scannedTagFromDb.ItemName = tag.Description;
                            scannedTagFromDb.GroupKey = tag.EmployeeBadgeNumber;
                            scannedTagFromDb.Description = tag.Description;
                            scannedTagFromDb.ItemGTIN = tag.Item;
                            // With EmployeeBadgeNumber 1042 this gives "Badge (1042)", while
                            // GroupKey keeps the bare number.
                            scannedTagFromDb.BadgeNumber = "Badge (" + tag.EmployeeBadgeNumber + ")";
                            // The signal strength comes from the stored row, not the response; an
                            // RSSI of -52 shows as "RSSI (-52)".
                            scannedTagFromDb.ItemNumber = "RSSI (" + scannedTagFromDb.RSSI + ")";
                            break;
                        case "LOCATION":
                            var locationName = _xmlUtils.GetConcatenatedLocationName(tag.Level1, tag.Level2, tag.Level3, tag.Level4, tag.Level5);
                            scannedTagFromDb.ItemName = locationName;
                            scannedTagFromDb.GroupKey = locationName;
                            scannedTagFromDb.ItemGTIN = tag.Item;
                            scannedTagFromDb.Description = tag.Description;
                            scannedTagFromDb.BadgeNumber = tag.Description;
                            scannedTagFromDb.ItemNumber = "RSSI (" + scannedTagFromDb.RSSI + ")";
                            break;
                        case "PRODUCT":
                            // ItemName and GroupKey use PartID when App.APP_SETTING_USE_PARTID is
                            // set and PartID is non-empty, otherwise Item. Example: setting on,
                            // PartID "P7", Item "X9" gives "P7"; setting on with an empty PartID
                            // gives "X9"; setting off always gives "X9".
                            scannedTagFromDb.ItemName = App.APP_SETTING_USE_PARTID ? 
                                    string.IsNullOrEmpty(tag.PartID) ? tag.Item : 
                                    tag.PartID : 
                                    tag.Item;
                            scannedTagFromDb.BadgeNumber = tag.ItemName;
                            scannedTagFromDb.GroupKey = App.APP_SETTING_USE_PARTID ? 
                                    string.IsNullOrEmpty(tag.PartID) ? tag.Item : 
                                    tag.PartID : 
                                    tag.Item;
                            scannedTagFromDb.ItemGTIN = tag.Item;
                            scannedTagFromDb.Description = tag.Description;
                            scannedTagFromDb.ItemNumber = "RSSI (" + scannedTagFromDb.RSSI + ")";
                            scannedTagFromDb.LotStatus = tag.LotStatus;
                            break;
                        case "ASSET":
                            // An asset shows its AssetID as ItemName but groups by the same
                            // PartID-or-Item rule as a product.
                            scannedTagFromDb.ItemName = tag.AssetID;
                            scannedTagFromDb.BadgeNumber = tag.ItemName;
                            scannedTagFromDb.GroupKey = App.APP_SETTING_USE_PARTID ? 
                                    string.IsNullOrEmpty(tag.PartID) ? tag.Item : 
                                    tag.PartID : 
                                    tag.Item;
                            scannedTagFromDb.Description = tag.Description;
                            scannedTagFromDb.ItemGTIN = tag.Item;
                            scannedTagFromDb.ItemNumber = "RSSI (" + scannedTagFromDb.RSSI + ")";
                            break;
                        // Unmapped tags get the "Not Mapped" placeholder in ItemName, GroupKey and
                        // ItemGTIN and an empty BadgeNumber.
                        case "":
                            scannedTagFromDb.ItemName = "Not Mapped";
                            scannedTagFromDb.GroupKey = "Not Mapped";
                            scannedTagFromDb.Description = tag.Description;
                            scannedTagFromDb.ItemGTIN = "Not Mapped";
                            scannedTagFromDb.BadgeNumber = string.Empty;
                            scannedTagFromDb.ItemNumber = "RSSI (" + scannedTagFromDb.RSSI + ")";
                            break;
                    }
                    scannedTagFromDb.ItemCategory = tag.Object;
                    // The whole response tag is kept as serialized XML, which GetScannedTag later
                    // exposes as TagDataXml.
                    scannedTagFromDb.TagDetailXml = _xmlUtils.SerializeXml(tag);
                }

                // Rows fetched by ID that the response did not mention are excluded, so only tags
                // from this response are written.
                var tags1 = tagsDB.Where(x => tagIds.Contains(x.ItemIdentifier)).ToList();

                return await _localDatabase.SaveScannedTags(tags1);
            }
            catch (Exception)
            {
                return false;
            }
        }

		/// <summary>
		/// Posts the caller's body to the decommission endpoint and returns the typed reply. The
		/// jsmdirect URL is used unless App.APP_USE_EF_APIS is set, in which case the same query
		/// goes through the /ef proxy path.
		/// </summary>
		public async Task<CommissionResponseMessage> DecommissionTag(string body)
		{
			var apiUri = $"{App.API_BASE_URL}/cgi-bin-jsmdirect/jsmdirect.exe?RFDMAPTAGSTOBIN+RFDEXEC(DECOMMISSION)";
			if (App.APP_USE_EF_APIS)
				apiUri = $"{App.API_BASE_URL}/ef/api/v1/jsm/proxy?RFDMAPTAGSTOBIN+RFDEXEC(DECOMMISSION)";

			var response = await _apisRepository.SendAsync<CommissionResponseMessage>(apiUri, body, System.Net.Http.HttpMethod.Post, string.Empty, true);
			return response;
		}

		/// <summary>
		/// Sends to the same URL with the same arguments as DecommissionTag, so whether one or
		/// several tags are affected depends only on the body.
		/// </summary>
		public async Task<CommissionResponseMessage> DecommissionMultipleTags(string body)
		{
			var apiUri = $"{App.API_BASE_URL}/cgi-bin-jsmdirect/jsmdirect.exe?RFDMAPTAGSTOBIN+RFDEXEC(DECOMMISSION)";
			if (App.APP_USE_EF_APIS)
				apiUri = $"{App.API_BASE_URL}/ef/api/v1/jsm/proxy?RFDMAPTAGSTOBIN+RFDEXEC(DECOMMISSION)";

			var response = await _apisRepository.SendAsync<CommissionResponseMessage>(apiUri, body, System.Net.Http.HttpMethod.Post, string.Empty, true);
			return response;
		}

		/// <summary>
		/// Replaces the stored reader configuration with one row holding
		/// App.READER_TRANSMISSION_POWER. The delete runs first and its result is not checked, so
		/// the returned value reflects only the save.
		/// </summary>
		public async Task<bool> SaveReaderConfiguration()
        {
            await _localDatabase.DeleteReaderConfiguration();
            var saveLastReaderConfig = await _localDatabase.SaveReaderConfig(new DB.Models.ReaderConfiguration
            {
                Key = 0,
                TransmissionPowerIndex = App.READER_TRANSMISSION_POWER
            });
            return saveLastReaderConfig;
        }
    }
}
