/*
 * Declares startup checks: a server test and fetching the extension framework version string.
 */
using System.Threading.Tasks;

namespace PelteRix.DAO.Contracts
{
    public interface IStartupTestsDAO
    {
        Task<bool> InitiateServerTest();
        Task<string> GetExtensionFrameworkVersion();
    }
}
