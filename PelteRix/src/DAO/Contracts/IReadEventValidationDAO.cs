/*
 * Declares one asynchronous call that submits a read event validation request and returns its
 * response.
 */
using System.Threading.Tasks;
using PelteRix.Models.ReadEventValidation;

namespace PelteRix.DAO.Contracts
{
    public interface IReadEventValidationDAO
    {
        Task<ReadEventValidationResponse> SubmitReadEventValidation(ReadEventValidationRequest request);
    }
}
