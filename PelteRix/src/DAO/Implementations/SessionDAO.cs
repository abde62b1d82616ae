/*
 * Wraps the server calls for physical-inventory sessions. Each method builds an endpoint under
 * App.API_BASE_URL, posts the caller's request through IApisRepository and returns the typed
 * response as received.
 */
using System;
using System.Net.Http;
using System.Threading.Tasks;
using PelteRix.DAO.Contracts;
using PelteRix.Models;
using PelteRix.Models.Session;
using PelteRix.Repository.Contracts;

namespace PelteRix.DAO.Implementations
{
    public class SessionDAO : ISessionDAO
    {
        private readonly IApisRepository _repository;
        private readonly ISQLliteRepository _localDatabase;
        public SessionDAO(
            IApisRepository repository, ISQLliteRepository localDatabase
            )
        {
            _repository = repository;
            _localDatabase = localDatabase;
        }

        /// <summary>
        /// DeleteSession and SetSession post to the same endpoint and differ only in body type.
        /// Setting App.APP_USE_EF_APIS swaps the jsmdirect path for the /ef proxy path with the
        /// same query.
        /// </summary>
        public async Task<SessionSyncResponse> DeleteSession(DeleteSessionSync body)
        {
            var apiUri = $"{App.API_BASE_URL}/cgi-bin-jsmdirect/jsmdirect.exe?RFDOBJECTSYNC+RFDEXEC(PHYINVSYNC)";
            if (App.APP_USE_EF_APIS)
                apiUri = $"{App.API_BASE_URL}/ef/api/v1/jsm/proxy?RFDOBJECTSYNC+RFDEXEC(PHYINVSYNC)";

            var response = await _repository.PostAsync<DeleteSessionSync, SessionSyncResponse>(
                    apiUri,
                    body,
                    string.Empty,
                    false, false);

            return response;
        }

        public async Task<SessionSyncResponse> SetSession(PelteRix.Models.Session.SessionSync body)
        {
            var apiUri = $"{App.API_BASE_URL}/cgi-bin-jsmdirect/jsmdirect.exe?RFDOBJECTSYNC+RFDEXEC(PHYINVSYNC)";
            if (App.APP_USE_EF_APIS)
                apiUri = $"{App.API_BASE_URL}/ef/api/v1/jsm/proxy?RFDOBJECTSYNC+RFDEXEC(PHYINVSYNC)";

            var response = await _repository.PostAsync<PelteRix.Models.Session.SessionSync, SessionSyncResponse>(
                    apiUri,
                    body,
                    string.Empty,
                    false, false);

            return response;
        }

        /// <summary>
        /// Always uses the /ef session-reset endpoint whatever App.APP_USE_EF_APIS holds, and goes
        /// through PostInventoryResetAsync rather than PostAsync.
        /// </summary>
        public async Task<PhysicalInventorySessionSyncResetResponse> InventoryReset(PhysicalInventorySessionSyncResetRequest body)
        {
            var apiUri = $"{App.API_BASE_URL}/ef/api/v1/pi/session-reset";
			var response = await _repository.PostInventoryResetAsync<PhysicalInventorySessionSyncResetRequest, PhysicalInventorySessionSyncResetResponse>(
					apiUri,
					body,
					string.Empty,
					false, false);

            return response;
        }
    }
}
