/*
 * Business-layer Geiger search contract: load the filter fields, get values for a field request,
 * get a search list, and submit a validation result, which comes back as the same type.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using PelteRix.Models.Geiger;

namespace PelteRix.BAO.Contracts
{
	public interface IGeigerBAO
	{
		Task<IList<GeigerSearchField>> GetSearchFilterFields();
		Task<GeigerSearchValueResponse> GetSearchFilterValues(GeigerSearchValueRequest geigerSearchValueRequest);
		Task<GeigerSearchListResponse> GetSearchList(GeigerSearchListRequest geigerSearchListRequest);
		Task<GeigerSearchListValidationResult> SubmitSearchListValidationResult(GeigerSearchListValidationResult geigerSearchListValidationResult);
	}
}
