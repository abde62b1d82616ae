/*
 * Runs startup connection checks against the server. One method reads a string from the ServerTest
 * endpoint, and the other asks the repository whether the server answers at the jsmdirect or /ef
 * proxy test URL.
 */
using System.Net.Http;
using System.Threading.Tasks;
using PelteRix.DAO.Contracts;
using PelteRix.Repository.Contracts;
using static PelteRix.Utils.Enums.Enumerators;

namespace PelteRix.DAO.Implementations
{
    public class StartupTestsDAO : IStartupTestsDAO
    {
        private readonly IApisRepository _apiRepository;

        public StartupTestsDAO(IApisRepository apiRepository)
        {
            _apiRepository = apiRepository;
        }
        /// <summary>
        /// The response body, read with ResponseFormat.Default, is returned as the version string.
        /// </summary>
        public async Task<string> GetExtensionFrameworkVersion()
        {
            var apiUri = $"{App.API_BASE_URL}/ef/api/SrcAgentSync/ServerTest";

            var version = await _apiRepository.GetAsync<string>(
                    apiUri,
                    string.Empty,
                    false, ResponseFormat.Default);

            return version;
        }

        public async Task<bool> InitiateServerTest()
        {
            var apiUri = $"{App.API_BASE_URL}/cgi-bin-jsmdirect/jsmdirect.exe?RFDMAPTAGSTOBIN+RFDEXEC(SERVER_TEST)";
            if (App.APP_USE_EF_APIS)
                apiUri = $"{App.API_BASE_URL}/ef/api/v1/jsm/proxy?RFDMAPTAGSTOBIN+RFDEXEC(SERVER_TEST)";

            // CheckServerState gives the up-or-down answer; this method only picks the URL
            // according to App.APP_USE_EF_APIS.
            var isServerUp = await _apiRepository.CheckServerState(apiUri);
            return isServerUp;
        }
    }
}
