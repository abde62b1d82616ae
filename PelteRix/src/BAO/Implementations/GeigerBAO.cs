/*
 * Passes each Geiger request directly to IGeigerDAO and returns its result unchanged, with no
 * checks, caching or changes of its own. The requests cover the list of search fields, the values
 * for a search, the search list itself, and the submission of a validation result. The DAO is
 * given once through the constructor and shared by every call.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using PelteRix.BAO.Contracts;
using PelteRix.DAO.Contracts;
using PelteRix.Models.Geiger;

namespace PelteRix.BAO.Implementations
{
    public class GeigerBAO : IGeigerBAO
    {
        private readonly IGeigerDAO _geigerDAO;

        public GeigerBAO(IGeigerDAO geigerDAO)
        {
            _geigerDAO = geigerDAO;
        }

        public async Task<IList<GeigerSearchField>> GetSearchFilterFields()
        {
            return await _geigerDAO.GetGeigerSearchFilterFields();
        }

        public async Task<GeigerSearchValueResponse> GetSearchFilterValues(GeigerSearchValueRequest geigerSearchValueRequest)
        {
            return await _geigerDAO.GetGeigerSearchFilterValues(geigerSearchValueRequest);
        }

        public async Task<GeigerSearchListResponse> GetSearchList(GeigerSearchListRequest geigerSearchListRequest)
        {
            return await _geigerDAO.GetSearchList(geigerSearchListRequest);
        }

        public async Task<GeigerSearchListValidationResult> SubmitSearchListValidationResult(GeigerSearchListValidationResult geigerSearchListValidationResult)
        {
            return await _geigerDAO.SubmitSearchListValidationResult(geigerSearchListValidationResult);
        }
    }
}
