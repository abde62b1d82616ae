/*
 * Handles the session sync, count and commit calls for physical inventory. GetSessionData fetches
 * session tag records from the server and also copies every non-location record into the local
 * session table; the other methods only post a request and return the reply. Endpoints are
 * relative paths joined to App.API_BASE_URL. Where both a jsmdirect and an /ef form exist,
 * App.APP_USE_EF_APIS chooses between them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PelteRix.DAO.Contracts;
using PelteRix.Models;
using PelteRix.Models.Session;
using PelteRix.Repository.Contracts;

namespace PelteRix.DAO.Implementations
{
    public class SessionSync : ISyncSessionDAO
    {
        private readonly IApisRepository _repository;
        private readonly ISQLliteRepository _localDatabase;
        public SessionSync(IApisRepository repository, ISQLliteRepository localDatabase)
        {
            _repository = repository;
            _localDatabase = localDatabase;
        }

        /// <summary>
        /// count goes into the URL on either path, as RFDMAXREC(count) for jsmdirect or
        /// maxRecords=count for /ef; count 500 gives maxRecords=500.
        /// </summary>
        public async Task<SessionSyncResponseData> GetSessionData(SessionSyncData body, int count)
        {
            var apiUri = $"/cgi-bin-jsmdirect/jsmdirect.exe?RFDOBJECTSYNC+RFDEXEC(PHYINVSYNC)+RFDMAXREC({count})";
            if (App.APP_USE_EF_APIS)
                apiUri = $"/ef/api/v1/pi/session-sync?maxRecords={count}";

            var response = await _repository.PostInventoryResetAsync<SessionSyncData, SessionSyncResponseData>(
                    $"{App.API_BASE_URL}{apiUri}",
                    body,
                    string.Empty,
                    false, false);

            // Saving tag data to database for each tag
            try
            {
                // The save runs only when there are tags and CreateSessionDataTable returns true.
                // Any exception in this block is caught and ignored, so the caller gets the server
                // response either way.
                if (response.TagLocation.Tag.Any())
                {
                    // Create a session info table
                    if (await _localDatabase.CreateSessionDataTable())
                    {
                        var tag = response.TagLocation.Tag;
                        // ToUpper makes the LOCATION check case-insensitive, so "Location" records
                        // are skipped too.
                        var allTags = tag.Where(x => x.Type.ToUpper() != "LOCATION");
                        var sessionInfo = new List<SessionInfo>();
                        foreach (var t in allTags)
                        {
                            // Null text fields are stored as empty strings, and each row is marked
                            // IsSyncedFromServer true, unlike the rows
                            // ScanTagsRFidDAO.UpdateTagDetailsForCountSummary adds with false.
                            var info = new SessionInfo
                            {
                                TagID = t.TagID,
                                PartID = t.PartID ?? "",
                                Item = t.Item ?? "",
                                TagLevel1 = t.TagLevel1 ?? "",
                                TagLevel2 = t.TagLevel2 ?? "",
                                TagLevel3 = t.TagLevel3 ?? "",
                                TagLevel4 = t.TagLevel4 ?? "",
                                TagLevel5 = t.TagLevel5 ?? "",
                                Type = t.Type ?? "",
                                FrozenCount = t.FrozenCount,
                                PhysicalCount = t.PhysicalCount,
                                CountDate = t.CountDate ?? "",
                                CountTime = t.CountTime ?? "",
                                CountEmployeeID = t.CountEmployeeID,
                                CountDeviceID = t.CountDeviceID ?? "",
                                IsSyncedFromServer = true,
                                AssetId = t.AssetID ?? ""
                            };
                            sessionInfo.Add(info);
                        }
                        await _localDatabase.SaveTageData(sessionInfo);
                        await _localDatabase.GetSessionInfoAsync(0);
                    }
                }
            }
            catch (Exception)
            {
            }

            return response;
        }

        /// <summary>
        /// Uses only the /ef location-info endpoint, with no jsmdirect form.
        /// </summary>
        public async Task<PhysicalInventoryLocationInfoResponse> GetTotalDataCount(PhysicalInventoryLocationInfoRequest body)
        {
            var response = await _repository.PostInventoryResetAsync<PhysicalInventoryLocationInfoRequest, PhysicalInventoryLocationInfoResponse>(
                $"{App.API_BASE_URL}/ef/api/v1/pi/location-info",
                    body,
                    string.Empty,
                    false, false);

            return response;
        }

        /// <summary>
        /// Incremental and final commits share the same endpoint; the incremental one goes through
        /// PostAsync and returns only the response body.
        /// </summary>
        public async Task<SessionCommitResponse> SubmitIncrementalCommit(SessionCommit body)
        {
            var apiUri = "/cgi-bin-jsmdirect/jsmdirect.exe?RFDOBJECTSYNC+RFDEXEC(PHYINVCOMMIT)";
            if (App.APP_USE_EF_APIS)
                apiUri = "/ef/api/v1/jsm/proxy?RFDOBJECTSYNC+RFDEXEC(PHYINVCOMMIT)";

            var response = await _repository.PostAsync<SessionCommit, SessionCommitResponse>(
                    App.API_BASE_URL + apiUri,
                    body,
                    string.Empty,
                    false, false);

            return response;
        }

        /// <summary>
        /// The final commit goes through PostXmlAsync with a 15-second timeout and returns the
        /// HttpServiceResult wrapper instead of only the response body.
        /// </summary>
        public async Task<HttpServiceResult<SessionCommitResponse>> SubmitFinalCommit(SessionCommit body)
        {
            var timeout = TimeSpan.FromSeconds(15);

            var apiUri = "/cgi-bin-jsmdirect/jsmdirect.exe?RFDOBJECTSYNC+RFDEXEC(PHYINVCOMMIT)";
            if (App.APP_USE_EF_APIS)
                apiUri = "/ef/api/v1/jsm/proxy?RFDOBJECTSYNC+RFDEXEC(PHYINVCOMMIT)";

            var response = await _repository.PostXmlAsync<SessionCommit, SessionCommitResponse>(
                    App.API_BASE_URL + apiUri,
                    body,
                    timeout);

            return response;
        }

        /// <summary>
        /// Posts through PostJsonAsync to the /ef submit-summary endpoint; there is no jsmdirect
        /// form.
        /// </summary>
        public async Task<PhysicalInventoryCountSummaryResponse> SubmitCountSummary(PhysicalInventoryCountSummaryRequest body)
        {
            var response = await _repository.PostJsonAsync<PhysicalInventoryCountSummaryRequest, PhysicalInventoryCountSummaryResponse>(
                $"{App.API_BASE_URL}/ef/api/v1/pi/submit-summary",
                    body);

            return response;
        }
    }
}
