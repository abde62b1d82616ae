/*
 * Startup checks: a server test and reading the extension framework version.
 */
using System.Threading.Tasks;

namespace PelteRix.BAO.Contracts
{
    public interface IStartupTestsBAO
    {
        Task<bool> InitiateServerTest();
        Task<string> GetExtensionFrameworkVersion();
    }
}
