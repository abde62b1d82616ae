/*
 * Declares a generic HTTP layer: typed GET, POST, PUT, DELETE and any-method sends, server and
 * remote file checks, and JSON and XML posting variants.
 */
using System.Net;
using System.Net.Http;
using System.Threading.Tasks;
using PelteRix.Models;
using PelteRix.Models.TagMovements;
using PelteRix.Utils.Enums;

namespace PelteRix.Repository.Contracts
{
    public interface IApisRepository
    {
        /// <summary>
        /// Optional arguments default to an empty auth token, hasJsonResponse false and the Default
        /// response format; TSV_LOTSTATUS is the other format.
        /// </summary>
        Task<T> GetAsync<T>(string uri, string authToken = "", bool hasJsonResponse = false, Enumerators.ResponseFormat responseFormat = Enumerators.ResponseFormat.Default);
        Task<T> PostAsync<TData, T>(string uri, TData data, string authToken = "", bool isTagCommission = false, bool isTagEncoding = false);
        Task<T> PutAsync<T>(string uri, string data, string authToken = "");
        Task DeleteAsync(string uri, string authToken = "");
        Task<bool> CheckServerState(string uri);
        Task<HttpStatusCode> CheckRemoteFileExist(string resourceUri);
        Task<T> SendAsync<T>(string uri, string data, HttpMethod method, string authToken = "", bool isTagCommission = false);
        Task<T> PostInventoryResetAsync<TData, T>(string uri, TData data, string authToken = "", bool isTagCommission = false, bool isTagEncoding = false);
        Task<T> PostJsonAsync<TData, T>(string uri, TData data);
        /// <summary>
        /// The only call taking an explicit timeout, and the only one returning an
        /// HttpServiceResult wrapper rather than a bare T.
        /// </summary>
        Task<HttpServiceResult<T>> PostXmlAsync<TData, T>(string uri, TData data, System.TimeSpan timeout);
		Task<T> GetJsonAsync<T>(string uri);
    }
}
