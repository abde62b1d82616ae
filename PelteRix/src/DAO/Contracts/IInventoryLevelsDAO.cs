/*
 * Takes a ready query string, where the business layer takes a primary location; the label method
 * is named GetInventoryLevelsLabels here.
 */
using System.Threading.Tasks;
using PelteRix.Models.Locations;
using PelteRix.Models.LotStatus;

namespace PelteRix.DAO.Contracts
{
    public interface IInventoryLevelsDAO
    {
        Task<InventoryLevels> GetInventoryLevels(string queryString);
        Task<LotStatuses> GetInventoryLevelsLabels(string queryString);
    }
}
