/*
 * Sends item-move requests to the backend MOVE operation and returns the parsed MoveItemResponse.
 * Both methods build the same route: the jsmdirect CGI path by default, or the EF proxy path when
 * App.APP_USE_EF_APIS is set at call time. They then post through the API repository. They differ
 * only in the request body type, MoveItem or MoveItemWithLotStatus.
 */
using System.Threading.Tasks;
using PelteRix.DAO.Contracts;
using PelteRix.DB.Models.ScannedTags;
using PelteRix.Models.TagMovements;
using PelteRix.Repository.Contracts;
using PelteRix.Utils.Contracts;

namespace PelteRix.DAO.Implementations
{
    public class TagMovementDAO : ITagMovementDAO
    {

        private readonly ISQLliteRepository _localDatabase;
        private readonly IApisRepository _apisRepository;
        private readonly IXmlUtils _xmlUtils;
        public TagMovementDAO(ISQLliteRepository localDatabase, IApisRepository apisRepository, IXmlUtils xmlUtils)
        {
            _localDatabase = localDatabase;
            _apisRepository = apisRepository;
            _xmlUtils = xmlUtils;
        }

        public async Task<MoveItemResponse> TagMovement(MoveItem body)
        {
            var routeSuffix = $"{App.API_BASE_URL}/cgi-bin-jsmdirect/jsmdirect.exe?RFDSUGGESTEDLOCATION+RFDEXEC(MOVE)";

            if (App.APP_USE_EF_APIS)
            {
                routeSuffix = $"{App.API_BASE_URL}/ef/api/v1/jsm/proxy?RFDSUGGESTEDLOCATION+RFDEXEC(MOVE)";
            }

            // The body object is given to PostAsync as is, so how it is serialized is decided by
            // the repository.
            var route = await _apisRepository.PostAsync<MoveItem, MoveItemResponse>(routeSuffix, body, string.Empty, false, false);

            return route;
        }

        /// <summary>
        /// Same endpoint and flags as TagMovement. Only the request type differs, since it carries
        /// lot status.
        /// </summary>
        public async Task<MoveItemResponse> TagMovementWithLotStatus(MoveItemWithLotStatus body)
        {
            var routeSuffix = $"{App.API_BASE_URL}/cgi-bin-jsmdirect/jsmdirect.exe?RFDSUGGESTEDLOCATION+RFDEXEC(MOVE)";

            if (App.APP_USE_EF_APIS)
            {
                routeSuffix = $"{App.API_BASE_URL}/ef/api/v1/jsm/proxy?RFDSUGGESTEDLOCATION+RFDEXEC(MOVE)";
            }

            var route = await _apisRepository.PostAsync<MoveItemWithLotStatus, MoveItemResponse>(routeSuffix, body, string.Empty, false, false);

            return route;

        }
    }
}
