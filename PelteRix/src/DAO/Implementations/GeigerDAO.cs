/*
 * Wraps four JSON calls to the geiger endpoints under /ef/api/v1/geiger. Each URL is fixed and
 * built on App.API_BASE_URL. The fields list is fetched with a GET and no body. The other three
 * methods POST their request object as JSON and deserialize the reply into the given response
 * type. The class keeps no state of its own beyond the injected repository.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using PelteRix.DAO.Contracts;
using PelteRix.Models.Geiger;
using PelteRix.Repository.Contracts;

namespace PelteRix.DAO.Implementations
{
    public class GeigerDAO : IGeigerDAO
    {
        private readonly IApisRepository _apisRepository;

        public GeigerDAO(IApisRepository apisRepository)
        {
            _apisRepository = apisRepository;
        }

        public async Task<IList<GeigerSearchField>> GetGeigerSearchFilterFields()
        {
            var url = App.API_BASE_URL + "/ef/api/v1/geiger/search-filter/fields";

            // Takes no input, so the field list depends only on the server.
            return await _apisRepository.GetJsonAsync<IList<GeigerSearchField>>(url);
        }

        public async Task<GeigerSearchValueResponse> GetGeigerSearchFilterValues(GeigerSearchValueRequest geigerSearchValueRequest)
        {
            var url = App.API_BASE_URL + "/ef/api/v1/geiger/search-filter/values";

            // The request object is the POST body. Its contents are passed through unchanged here.
            return await _apisRepository.PostJsonAsync<GeigerSearchValueRequest, GeigerSearchValueResponse>(url, geigerSearchValueRequest);
        }

        public async Task<GeigerSearchListResponse> GetSearchList(GeigerSearchListRequest geigerSearchListRequest)
        {
            var url = App.API_BASE_URL + "/ef/api/v1/geiger/search-list";

            return await _apisRepository.PostJsonAsync<GeigerSearchListRequest, GeigerSearchListResponse>(url, geigerSearchListRequest);
        }

        public async Task<GeigerSearchListValidationResult> SubmitSearchListValidationResult(GeigerSearchListValidationResult geigerSearchListValidationResult)
        {
            var url = App.API_BASE_URL + "/ef/api/v1/geiger/search-list-validation-result";

            // The same type is used for the posted body and the parsed reply.
            return await _apisRepository.PostJsonAsync<GeigerSearchListValidationResult, GeigerSearchListValidationResult>(url, geigerSearchListValidationResult);
        }
    }
}
