/*
 * Builds the location-inventory query, loads the rows through IInventoryLevelsDAO, and filters
 * level values in memory for a picker. Each query format is chosen at call time from
 * App.APP_USE_EF_APIS, which ProvisioningBAO.Apply sets from the device profile.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PelteRix.BAO.Contracts;
using PelteRix.Constants;
using PelteRix.DAO.Contracts;
using PelteRix.Models.ListItem;
using PelteRix.Models.Locations;
using PelteRix.Models.LotStatus;

namespace PelteRix.BAO.Implementations
{
    /// <summary>
    /// The inventory levels under a primary location, and the labels of its levels.
    /// </summary>
    public class InventoryLevelsBAO : IInventoryLevelsBAO
    {
        /// <summary>
        /// Passed as the second format argument, and only into the EF query. The other query gets
        /// the location alone.
        /// </summary>
        private const int LocationLimit = 5000;
        private readonly IInventoryLevelsDAO _inventoryLevelsDAO;

        public InventoryLevelsBAO(IInventoryLevelsDAO inventoryLevelsDAO)
        {
            _inventoryLevelsDAO = inventoryLevelsDAO;
        }

        public async Task<InventoryLevels> GetInventoryLevels(string primaryLocation)
        {
            var query = App.APP_USE_EF_APIS
                ? string.Format(ApiConstants.GET_PRIMARY_LOCATION_INVENTORY_EF, primaryLocation, LocationLimit)
                : string.Format(ApiConstants.GET_PRIMARY_LOCATION_INVENTORY, primaryLocation);
            return await _inventoryLevelsDAO.GetInventoryLevels(query);
        }

        public async Task<LotStatuses> GetInventoryLevelLabels(string primaryLocation)
        {
            // Unlike the levels query, both label formats take only the location.
            var query = string.Format(App.APP_USE_EF_APIS ? ApiConstants.GET_PRIMARY_LOCATION_INVENTORY_LABELS_EF : ApiConstants.GET_PRIMARY_LOCATION_INVENTORY_LABELS, primaryLocation);
            return await _inventoryLevelsDAO.GetInventoryLevelsLabels(query);
        }

        /// <summary>
        /// The distinct, non-empty values of one level ("levelTwo" to "levelFive") among the rows
        /// under the chosen upper levels, that contain the search text (any case), in order.
        /// </summary>
        public List<ListItem> FilterLevels(string searchString, InventoryLevels inventoryLevels, string levelType, string levelTwo, string levelThree, string lelvelFour)
        {
            // A null argument or a null row list gives an empty result.
            var rows = (inventoryLevels?.InventoryLevel ?? new List<InventoryLevel>()).AsEnumerable();
            Func<InventoryLevel, string> level;
            // Each level is filtered by every level above it, matched exactly and
            // case-sensitively. For example, "levelFour" with levelTwo "A" and levelThree "B"
            // keeps only rows whose Level2 is "A" and Level3 is "B". Any other levelType,
            // including null, falls to Level5.
            switch (levelType)
            {
                case "levelTwo":
                    level = x => x.Level2;
                    break;
                case "levelThree":
                    rows = rows.Where(x => x.Level2 == levelTwo);
                    level = x => x.Level3;
                    break;
                case "levelFour":
                    rows = rows.Where(x => x.Level2 == levelTwo && x.Level3 == levelThree);
                    level = x => x.Level4;
                    break;
                default:
                    rows = rows.Where(x => x.Level2 == levelTwo && x.Level3 == levelThree && x.Level4 == lelvelFour);
                    level = x => x.Level5;
                    break;
            }

            // Example: Level4 values "Bin 3", "Bin 1", "Bin 3" and "" with search "bin" give "Bin
            // 1" then "Bin 3". Each item uses the value as both key and text, and its ItemType is
            // the levelType passed in.
            return rows.Select(level)
                .Where(x => !string.IsNullOrEmpty(x) && (string.IsNullOrEmpty(searchString) || x.IndexOf(searchString, StringComparison.OrdinalIgnoreCase) >= 0))
                .Distinct()
                .OrderBy(x => x)
                .Select(x => new ListItem { ItemKey = x, ItemText = x, ItemType = levelType })
                .ToList();
        }
    }
}
