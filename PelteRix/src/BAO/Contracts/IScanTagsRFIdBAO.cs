/*
 * Contract for scanned RFID tags: resolving identifiers, updating the selected list, grouping
 * items into batches and processing them in parallel or in sequence, storing scanned tags and
 * session info locally, and replacing, decommissioning and fetching tag data. Batches from the
 * Define methods are passed to the Process batch methods together with the full item list.
 */
using System.Threading.Tasks;
using PelteRix.Models;
using System.Collections.Generic;
using PelteRix.Models.ScannedTags;
using PelteRix.Models.Assets;
using PelteRix.Models.Encoding;
using PelteRix.DB.Models;

namespace PelteRix.BAO.Contracts
{
    public interface IScanTagsRFIdBAO
    {
        List<ScannedItem> UpdateSelectedList(string itemIdentifier, List<ScannedItem> items);
		Task<VerifyTagInformationResponse> ResolveRfidTag(string identifier);
		List<List<ScannedItem>> DefineBatches(List<ScannedItem> items);
		List<List<ScannedItem>> DefineMissedBatches(List<ScannedItem> items);
		/// <summary>
		/// Returns void, so callers cannot await or observe completion through this contract;
		/// ProcessBatchesInSequence returns a Task instead.
		/// </summary>
		void ProcessBatchesInParallel(List<List<ScannedItem>> batches, List<ScannedItem> items);
		void ProcessLocationBatchesInParallel(List<List<ScannedItem>> batches, List<ScannedItem> items);
		Task ProcessBatchesInSequence(List<List<ScannedItem>> batches, List<ScannedItem> items);
		void ProcessTagsInSequence(List<ScannedItem> items);
        /// <summary>
        /// Works on ScannedSyncedItems rather than ScannedItem, the same type
        /// DeleteAndSaveSessionInfo stores.
        /// </summary>
        void ProcessTagsInSequenceForCountSummary(List<ScannedSyncedItems> items);
		void ProcessTagsInSequenceOnlyFetch(List<ScannedItem> items);
		Task ProcessLocationTagsInSequence(List<ScannedItem> items);
		Task<List<ScannedItem>> GetScannedTag();
		Task<bool> SaveScannedTags(List<ScannedItem> items);
        Task<bool> DeleteAndSaveScannedTags(List<ScannedItem> items);
        Task<bool> DeleteAndSaveSessionInfo(List<ScannedSyncedItems> items); 

        Task<bool> DeleteAllTags();
		Task<bool> DeleteScannedTagsById(string itemIdentifier);
		Task<bool> DeleteScannedTagsList(List<string> itemIdentifierList);
		Task<bool> ReplaceTagId(EncodedTagMap tagMap);
        Task<CommissionResponseMessage> DecomiisonTag(string decommissionTagId);
		Task<List<Tag>> GetTagData(List<ScannedItem> list);

		Task<List<Tag>> GetTagDataNotSaveDB(List<ScannedItem> list);
		Task<bool> UpdateTagDetails(VerifyTagInformationResponse response);
		Task<bool> SaveReaderConfiguration();

		Task<CommissionResponseMessage> DecomiisonMultipleTags(List<string> decommissionTagIds);
	}
}
