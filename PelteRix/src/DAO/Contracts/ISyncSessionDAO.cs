/*
 * Declares asynchronous calls for syncing physical inventory sessions: fetching session data and
 * location totals, submitting incremental and final commits, and sending a count summary.
 */
using System.Threading.Tasks;
using PelteRix.Models;
using PelteRix.Models.DataWedge;
using PelteRix.Models.Session;

namespace PelteRix.DAO.Contracts
{
    public interface ISyncSessionDAO
    {
        Task<SessionSyncResponseData> GetSessionData(SessionSyncData body, int count);
        Task<PhysicalInventoryLocationInfoResponse> GetTotalDataCount(PhysicalInventoryLocationInfoRequest body);
        Task<SessionCommitResponse> SubmitIncrementalCommit(SessionCommit body);
        /// <summary>
        /// Unlike the incremental commit, the final commit returns an HttpServiceResult wrapper
        /// rather than the bare response.
        /// </summary>
        Task<HttpServiceResult<SessionCommitResponse>> SubmitFinalCommit(SessionCommit body);
        Task<PhysicalInventoryCountSummaryResponse> SubmitCountSummary(PhysicalInventoryCountSummaryRequest body);
    }
}
