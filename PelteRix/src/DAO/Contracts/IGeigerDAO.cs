/*
 * Data-access twin of the Geiger business contract, with the same request and response types; only
 * the two filter methods carry a Geiger prefix in their names.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using PelteRix.Models.Geiger;

namespace PelteRix.DAO.Contracts
{
	public interface IGeigerDAO
	{
		Task<IList<GeigerSearchField>> GetGeigerSearchFilterFields();
		Task<GeigerSearchValueResponse> GetGeigerSearchFilterValues(GeigerSearchValueRequest geigerSearchValueRequest);
		Task<GeigerSearchListResponse> GetSearchList(GeigerSearchListRequest geigerSearchListRequest);
		Task<GeigerSearchListValidationResult> SubmitSearchListValidationResult(GeigerSearchListValidationResult geigerSearchListValidationResult);
	}
}
