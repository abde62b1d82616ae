/*
 * Resolve builds one VerifyTagInformation request from App.DEVICE_ID and the tag IDs, then posts
 * it through the DAO to ResolveUrl. Fetch copies each returned tag into every row with a matching
 * ItemIdentifier and marks those rows InfoUpdated. FetchAndSave then stores the response through
 * the DAO. The batch methods split rows into groups of BatchSize and either await each group in
 * order or start all groups as tasks and return at once. Display decides each tag's name, badge
 * and group from its Object type. The remaining members pass through to IScanTagsRFidDAO.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PelteRix.BAO.Contracts;
using PelteRix.Constants;
using PelteRix.DAO.Contracts;
using PelteRix.Models;
using PelteRix.Models.Assets;
using PelteRix.Models.Encoding;
using PelteRix.Models.ScannedTags;
using PelteRix.Utils.Contracts;
using static PelteRix.Utils.Enums.Enumerators;

namespace PelteRix.BAO.Implementations
{
    /// <summary>
    /// Resolves read tags against the server (VERIFYTAGINFO) in batches, writes what the server
    /// says into the scanned rows, and keeps the scanned tags locally.
    /// </summary>
    public class ScanTagsRFIdBAO : IScanTagsRFIdBAO
    {
        /// <summary>
        /// Example: 120 rows make batches of 50, 50 and 20.
        /// </summary>
        private const int BatchSize = 50;
        private readonly IScanTagsRFidDAO _scanTagsRFidDAO;
        private readonly IXmlUtils _xmlUtils;

        public ScanTagsRFIdBAO(IScanTagsRFidDAO scanTagsRFidDAO, IXmlUtils xmlUtils)
        {
            _scanTagsRFidDAO = scanTagsRFidDAO;
            _xmlUtils = xmlUtils;
        }

        /// <summary>
        /// Recomputed on each access, so the URL follows App's base URL and EF flag as they are at
        /// request time.
        /// </summary>
        private static string ResolveUrl => App.API_BASE_URL + (App.APP_USE_EF_APIS ? ApiConstants.POST_TAG_RESOLVE_EF : ApiConstants.POST_TAG_RESOLVE);

        public List<ScannedItem> UpdateSelectedList(string itemIdentifier, List<ScannedItem> items)
        {
            // Every row with the identifier is flipped, so duplicates all change. The list is
            // changed in place and the same instance is returned.
            foreach (var item in items.Where(x => x.ItemIdentifier == itemIdentifier))
            {
                item.IsSelected = !item.IsSelected;
            }
            return items;
        }

        public async Task<VerifyTagInformationResponse> ResolveRfidTag(string identifier)
        {
            return await Resolve(new[] { identifier });
        }

        public List<List<ScannedItem>> DefineBatches(List<ScannedItem> items)
        {
            // Integer division groups indexes 0–49 into batch 0, 50–99 into batch 1, and so on,
            // keeping the order. An empty list gives no batches.
            return items.Select((item, index) => new { item, index })
                .GroupBy(x => x.index / BatchSize)
                .Select(g => g.Select(x => x.item).ToList())
                .ToList();
        }

        public List<List<ScannedItem>> DefineMissedBatches(List<ScannedItem> items)
        {
            // Only rows that Fetch has not yet filled in are batched again.
            return DefineBatches(items.Where(x => x.InfoStatus != TagInfoStatus.InfoUpdated).ToList());
        }

        public void ProcessBatchesInParallel(List<List<ScannedItem>> batches, List<ScannedItem> items)
        {
            foreach (var batch in batches)
            {
                // The tasks are not awaited, so this returns before any batch finishes. The
                // batches run concurrently, each writing only into its own rows.
                Task.Run(() => FetchAndSave(batch));
            }
        }

        public void ProcessLocationBatchesInParallel(List<List<ScannedItem>> batches, List<ScannedItem> items)
        {
            foreach (var batch in batches)
            {
                // The same as the method above, but the results are not stored.
                Task.Run(() => Fetch(batch));
            }
        }

        public async Task ProcessBatchesInSequence(List<List<ScannedItem>> batches, List<ScannedItem> items)
        {
            foreach (var batch in batches)
            {
                // Each batch is resolved and stored before the next request starts.
                await FetchAndSave(batch);
            }
        }

        public void ProcessTagsInSequence(List<ScannedItem> items)
        {
            // Blocks the calling thread until every batch has been resolved and stored.
            ProcessBatchesInSequence(DefineBatches(items), items).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Resolves the session's unexpected reads and records them in the session; returns once
        /// the rows are filled in.
        /// </summary>
        public void ProcessTagsInSequenceForCountSummary(List<ScannedSyncedItems> items)
        {
            // All identifiers go in one request, not in batches.
            var response = Resolve(items.Select(x => x.ItemIdentifier)).GetAwaiter().GetResult();
            foreach (var tag in response?.Tags?.Tag ?? new List<Tag>())
            {
                foreach (var item in items.Where(x => x.ItemIdentifier == tag.TagID))
                {
                    item.ItemCategory = tag.Object;
                    // A tag with an empty Object is named "Not Mapped". Any other tag takes its
                    // Display name, which is also "Not Mapped" for an unknown Object.
                    item.ItemName = tag.Object == "" ? "Not Mapped" : Display(tag).Name;
                    item.PartID = tag.PartID;
                    item.Item = tag.Item;
                    item.AssetId = tag.AssetID;
                    item.LotStatus = tag.LotStatus;
                    item.TagDataXml = _xmlUtils.SerializeXml(tag);
                    item.InfoStatus = TagInfoStatus.InfoUpdated;
                }
            }
            // With no response, the rows stay unchanged and nothing is stored.
            if (response != null)
            {
                _scanTagsRFidDAO.UpdateTagDetailsForCountSummary(response).GetAwaiter().GetResult();
            }
        }

        /// <summary>
        /// Fills the rows in from the server without storing them; returns once they are filled.
        /// </summary>
        public void ProcessTagsInSequenceOnlyFetch(List<ScannedItem> items)
        {
            // Blocks the calling thread until the rows are filled in.
            Fetch(items).GetAwaiter().GetResult();
        }

        public async Task ProcessLocationTagsInSequence(List<ScannedItem> items)
        {
            await Fetch(items);
        }

        public async Task<List<ScannedItem>> GetScannedTag()
        {
            return await _scanTagsRFidDAO.GetScannedTag();
        }

        public async Task<bool> SaveScannedTags(List<ScannedItem> items)
        {
            return await _scanTagsRFidDAO.SaveScannedTags(items);
        }

        public async Task<bool> DeleteAndSaveScannedTags(List<ScannedItem> items)
        {
            return await _scanTagsRFidDAO.DeleteAndSaveScannedTags(items);
        }

        public async Task<bool> DeleteAndSaveSessionInfo(List<ScannedSyncedItems> items)
        {
            return await _scanTagsRFidDAO.DeleteAndSaveSessionInfo(items);
        }

        public async Task<bool> DeleteAllTags()
        {
            return await _scanTagsRFidDAO.DeleteAllTags();
        }

        public async Task<bool> DeleteScannedTagsById(string itemIdentifier)
        {
            return await _scanTagsRFidDAO.DeleteScannedTagsById(itemIdentifier);
        }

        public async Task<bool> DeleteScannedTagsList(List<string> itemIdentifierList)
        {
            return await _scanTagsRFidDAO.DeleteScannedTagsList(itemIdentifierList);
        }

        public async Task<bool> ReplaceTagId(EncodedTagMap tagMap)
        {
            return await _scanTagsRFidDAO.ReplaceTagId(tagMap);
        }

        /// <summary>
        /// The body is the tag ID, as for mapping tags to a bin.
        /// </summary>
        public async Task<CommissionResponseMessage> DecomiisonTag(string decommissionTagId)
        {
            return await _scanTagsRFidDAO.DecommissionTag(decommissionTagId);
        }

        /// <summary>
        /// One tag ID per line.
        /// </summary>
        public async Task<CommissionResponseMessage> DecomiisonMultipleTags(List<string> decommissionTagIds)
        {
            // Example: IDs "A" and "B" are sent as "A\nB".
            return await _scanTagsRFidDAO.DecommissionMultipleTags(string.Join("\n", decommissionTagIds));
        }

        /// <summary>
        /// Resolves the tags and stores what the server says; the tags of the reply.
        /// </summary>
        public async Task<List<Tag>> GetTagData(List<ScannedItem> list)
        {
            var response = await FetchAndSave(list);
            // Null when there was no response or it held no tag list.
            return response?.Tags?.Tag;
        }

        public async Task<List<Tag>> GetTagDataNotSaveDB(List<ScannedItem> list)
        {
            var response = await Fetch(list);
            return response?.Tags?.Tag;
        }

        public async Task<bool> UpdateTagDetails(VerifyTagInformationResponse response)
        {
            return await _scanTagsRFidDAO.UpdateTagDetails(response);
        }

        public async Task<bool> SaveReaderConfiguration()
        {
            return await _scanTagsRFidDAO.SaveReaderConfiguration();
        }

        private async Task<VerifyTagInformationResponse> Resolve(IEnumerable<string> tagIds)
        {
            var request = new VerifyTagInformation
            {
                Device = new Device { DeviceID = App.DEVICE_ID },
                Tags = new Tags { Tag = tagIds.Select(id => new Tag { TagID = id }).ToList() }
            };
            return await _scanTagsRFidDAO.GetTagData(request, ResolveUrl);
        }

        private async Task<VerifyTagInformationResponse> FetchAndSave(List<ScannedItem> items)
        {
            var response = await Fetch(items);
            if (response != null)
            {
                await _scanTagsRFidDAO.UpdateTagDetails(response);
            }
            return response;
        }

        /// <summary>
        /// Resolves the rows and writes the server's answer into them.
        /// </summary>
        private async Task<VerifyTagInformationResponse> Fetch(List<ScannedItem> items)
        {
            var response = await Resolve(items.Select(x => x.ItemIdentifier));
            // A null response or tag list leaves every row unchanged. The null response is still
            // returned.
            foreach (var tag in response?.Tags?.Tag ?? new List<Tag>())
            {
                // Computed once per tag and shared by every row with that ID.
                var display = Display(tag);
                foreach (var item in items.Where(x => x.ItemIdentifier == tag.TagID))
                {
                    item.ItemCategory = tag.Object;
                    item.ItemName = display.Name;
                    item.BadgeNumber = display.Badge;
                    item.GroupKey = display.Group;
                    item.Description = tag.Description;
                    // The GTIN becomes "Not Mapped" only when Object is exactly the empty string.
                    // Otherwise it is the tag's Item.
                    item.ItemGTIN = tag.Object == "" ? "Not Mapped" : tag.Item;
                    item.LotStatus = tag.LotStatus;
                    item.Image = tag.Image;
                    item.TagDataXml = _xmlUtils.SerializeXml(tag);
                    // Replaces the item number with the row's own RSSI: an RSSI of -52 gives "RSSI
                    // (-52)".
                    item.ItemNumber = "RSSI (" + item.RSSI + ")";
                    item.InfoStatus = TagInfoStatus.InfoUpdated;
                }
            }
            return response;
        }

        /// <summary>
        /// How a resolved tag is named, labelled and grouped in a list, as the stored rows are.
        /// </summary>
        private (string Name, string Badge, string Group) Display(Tag tag)
        {
            // Example: with the part-ID setting on, PartID "P1" and Item "I9" give "P1". With the
            // setting off or PartID empty, they give "I9".
            var partOrItem = App.APP_SETTING_USE_PARTID && !string.IsNullOrEmpty(tag.PartID) ? tag.PartID : tag.Item;
            // Object is matched exactly, upper case. Any other value, including empty or null, is
            // treated as not mapped.
            switch (tag.Object)
            {
                case "EMPLOYEE":
                    return (tag.Description, "Badge (" + tag.EmployeeBadgeNumber + ")", tag.EmployeeBadgeNumber);
                case "LOCATION":
                    // The utility joins the five levels into one name, which serves as both the
                    // name and the group. The tag's description becomes the badge.
                    var location = _xmlUtils.GetConcatenatedLocationName(tag.Level1, tag.Level2, tag.Level3, tag.Level4, tag.Level5);
                    return (location, tag.Description, location);
                case "PRODUCT":
                    return (partOrItem, tag.ItemName, partOrItem);
                case "ASSET":
                    // An asset is named by its asset ID but grouped by part or item, like a
                    // product.
                    return (tag.AssetID, tag.ItemName, partOrItem);
                default:
                    return ("Not Mapped", string.Empty, "Not Mapped");
            }
        }
    }
}
