/*
 * Business-layer inventory contract: fetch inventory levels and their labels for a primary
 * location, and filter loaded levels against a search string.
 */
using System.Threading.Tasks;
using PelteRix.Models.ListItem;
using PelteRix.Models.LotStatus;
using PelteRix.Models.Locations;
using System.Collections.Generic;

namespace PelteRix.BAO.Contracts
{
	public interface IInventoryLevelsBAO
    {
		Task<InventoryLevels> GetInventoryLevels(string primaryLocation);
		Task<LotStatuses> GetInventoryLevelLabels(string primaryLocation);
		/// <summary>
		/// Synchronous, unlike the other members: it works on an InventoryLevels object the caller
		/// already holds and fetches nothing itself.
		/// </summary>
		List<ListItem> FilterLevels(string searchString, InventoryLevels inventoryLevels, string levelType, string levelTwo, string levelThree, string lelvelFour);
	}
}
