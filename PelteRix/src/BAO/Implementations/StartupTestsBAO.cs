/*
 * Passes the two startup checks, a server test and the extension framework version, straight
 * through to the injected DAO and returns its results unchanged.
 */
using System.Threading.Tasks;
using PelteRix.BAO.Contracts;
using PelteRix.DAO.Contracts;

namespace PelteRix.BAO.Implementations
{
    public class StartupTestsBAO : IStartupTestsBAO
    {
        private readonly IStartupTestsDAO _startupTestsDAO;

        public StartupTestsBAO(IStartupTestsDAO startupTestsDAO)
        {
            _startupTestsDAO = startupTestsDAO;
        }

        /// <summary>
        /// Awaits the DAO's result, so any exception it throws reaches the caller.
        /// </summary>
        public async Task<bool> InitiateServerTest()
        {
            return await _startupTestsDAO.InitiateServerTest();
        }

        public async Task<string> GetExtensionFrameworkVersion()
        {
            return await _startupTestsDAO.GetExtensionFrameworkVersion();
        }
    }
}
