/*
 * Declares the asynchronous contract for RFID scanned tags: reading, saving, replacing and
 * deleting locally held items and session info, plus server calls that decommission tags and fetch
 * tag data.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using PelteRix.DB.Models.ScannedTags;
using PelteRix.Models;
using PelteRix.Models.Assets;
using PelteRix.Models.Encoding;
using PelteRix.Models.ScannedTags;

namespace PelteRix.DAO.Contracts
{
    public interface IScanTagsRFidDAO
    {
        Task<List<ScannedItem>> GetScannedTag();
        Task<bool> SaveScannedTags(List<ScannedItem> items);
        Task<bool> DeleteAndSaveScannedTags(List<ScannedItem> items);
        Task<bool> DeleteAndSaveSessionInfo(List<ScannedSyncedItems> items);
        Task<bool> DeleteAllTags();
        Task<bool> DeleteScannedTagsById(string itemIdentifier);
        Task<bool> ReplaceTagId(EncodedTagMap tagMap);
        Task<bool> DeleteScannedTagsList(List<string> itemIdentifierList);
        Task<CommissionResponseMessage> DecommissionTag(string body);
        /// <summary>
        /// The API URL comes from the caller; the response type returned here is the one
        /// UpdateTagDetails and UpdateTagDetailsForCountSummary accept.
        /// </summary>
        Task<VerifyTagInformationResponse> GetTagData(VerifyTagInformation body, string apiUrl);
        Task<bool> UpdateTagDetails(VerifyTagInformationResponse response);
        Task<bool> UpdateTagDetailsForCountSummary(VerifyTagInformationResponse response);
        Task<bool> SaveReaderConfiguration();
        Task<CommissionResponseMessage> DecommissionMultipleTags(string body);
    }
}
