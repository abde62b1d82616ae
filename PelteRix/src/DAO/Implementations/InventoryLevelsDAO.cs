/*
 * Fetches inventory data through two GET requests whose path and query string come entirely from
 * the caller and are appended to App.API_BASE_URL. The two calls differ only in the result type
 * and the response format passed to the repository: Default or TSV_LOTSTATUS.
 */
using System.Threading.Tasks;
using PelteRix.DAO.Contracts;
using PelteRix.Models.Locations;
using PelteRix.Repository.Contracts;
using PelteRix.Utils.Enums;

namespace PelteRix.DAO.Implementations
{
    public class InventoryLevelsDAO : IInventoryLevelsDAO
    {
        private readonly ISQLliteRepository _localDatabase;
        private readonly IApisRepository _apisRepository;

        public InventoryLevelsDAO(ISQLliteRepository localDatabase, IApisRepository apisRepository)
        {
            _localDatabase = localDatabase;
            _apisRepository = apisRepository;
        }

        public async Task<InventoryLevels> GetInventoryLevels(string queryString)
        {
            // queryString is appended directly, so it must begin with its own path, for example
            // "/x?y".
            return await _apisRepository.GetAsync<InventoryLevels>(App.API_BASE_URL + queryString, string.Empty, false, Enumerators.ResponseFormat.Default);
        }

        public async Task<PelteRix.Models.LotStatus.LotStatuses> GetInventoryLevelsLabels(string queryString)
        {
            // Uses the TSV_LOTSTATUS format so the reply is parsed into LotStatuses rather than
            // the default format.
            return await _apisRepository.GetAsync<PelteRix.Models.LotStatus.LotStatuses>(App.API_BASE_URL + queryString, string.Empty, false, Enumerators.ResponseFormat.TSV_LOTSTATUS);
        }
    }
}
