/*
 * Hands a read-event validation request to IReadEventValidationDAO and returns its response
 * unchanged, with no checks of its own.
 */
using System.Threading.Tasks;
using PelteRix.BAO.Contracts;
using PelteRix.DAO.Contracts;
using PelteRix.Models.ReadEventValidation;

namespace PelteRix.BAO.Implementations
{
    public class ReadEventValidationBAO : IReadEventValidationBAO
    {
        private readonly IReadEventValidationDAO _readEventValidationDAO;

        public ReadEventValidationBAO(IReadEventValidationDAO readEventValidationDAO)
        {
            _readEventValidationDAO = readEventValidationDAO;
        }

        public async Task<ReadEventValidationResponse> SubmitReadEventValidation(ReadEventValidationRequest request)
        {
            return await _readEventValidationDAO.SubmitReadEventValidation(request);
        }
    }
}
