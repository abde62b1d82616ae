/*
 * Sends a single GET to the location endpoint and deserializes the JSON reply into a
 * LocationQueryResponse.
 */
using System.Threading.Tasks;
using PelteRix.DAO.Contracts;
using PelteRix.Models.EntityCreation;
using PelteRix.Repository.Contracts;

namespace PelteRix.DAO.Implementations
{
    public class EntityCreationDAO : IEntityCreationDAO
    {
        private readonly IApisRepository _apisRepository;

        public EntityCreationDAO(IApisRepository apisRepository)
        {
            _apisRepository = apisRepository;
        }

        public async Task<LocationQueryResponse> SubmitLocationQueryRequest(string uriParameters)
        {
            // uriParameters is appended with no separator, so the caller must supply the leading
            // "?" or "/". For example, "?id=5" produces ".../pelterix/location?id=5".
            return await _apisRepository.GetJsonAsync<LocationQueryResponse>(App.API_BASE_URL + "/ef/api/v1/pelterix/location" + uriParameters);
        }
    }
}
