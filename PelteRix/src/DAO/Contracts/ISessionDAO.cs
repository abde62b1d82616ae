/*
 * Declares asynchronous server calls that set or delete a session and reset a physical inventory
 * session, each with its own request and response types.
 */
using System.Threading.Tasks;
using PelteRix.Models.Session;

namespace PelteRix.DAO.Contracts
{
    public interface ISessionDAO
    {	
        Task<SessionSyncResponse> SetSession(SessionSync body);
        Task<SessionSyncResponse> DeleteSession(DeleteSessionSync body);
        Task<PhysicalInventorySessionSyncResetResponse> InventoryReset(PhysicalInventorySessionSyncResetRequest body);
    }
}
