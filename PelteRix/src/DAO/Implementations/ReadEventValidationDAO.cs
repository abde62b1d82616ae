using System;
using PelteRix.DAO.Contracts;
using PelteRix.Models.ReadEventValidation;
using PelteRix.Repository.Contracts;
using System.Threading.Tasks;

namespace PelteRix.DAO.Implementations
{
    /// <summary>
    /// ReadEventValidationDAO Class 
    /// </summary>
    public class ReadEventValidationDAO : IReadEventValidationDAO
    {
        /// <summary>
        /// This is the only dependency, because this DAO makes no local database calls.
        /// </summary>
        private readonly IApisRepository _apisRepository;

        /// <summary>
        /// Initializes a new instance of the <see cref="ReadEventValidationDAO"/> class.
        /// </summary>
        /// <param name="apisRepository">Instance of <see cref="IApisRepository"/></param>
        public ReadEventValidationDAO(IApisRepository apisRepository)
        {
            // No null check is made here, so a null repository fails on the first submit.
            _apisRepository = apisRepository;
        }

        /// <summary>
        /// Submits the read event validation.
        /// </summary>
        /// <param name="readEventValidationRequest">Read event validation request.</param>
        public async Task<ReadEventValidationResponse> SubmitReadEventValidation(ReadEventValidationRequest readEventValidationRequest)
        {
            // The request is posted as JSON to the app's base URL plus the validation path. The
            // response is returned unchanged, so any error handling happens in the repository or
            // the caller.
            ReadEventValidationResponse response = await _apisRepository.PostJsonAsync<ReadEventValidationRequest, ReadEventValidationResponse>(App.API_BASE_URL + "/ef/api/v1/read-event-validation", readEventValidationRequest);
            return response;
        }

    }
}
