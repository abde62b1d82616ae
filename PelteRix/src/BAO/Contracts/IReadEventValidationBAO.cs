/*
 * Submits one read-event validation request and returns the server's validation response.
 */
using System.Threading.Tasks;
using PelteRix.Models.ReadEventValidation;

namespace PelteRix.BAO.Contracts
{
	public interface IReadEventValidationBAO
	{
		Task<ReadEventValidationResponse> SubmitReadEventValidation(ReadEventValidationRequest request);
	}
}
