/*
 * Data access for tag commissioning. It fetches locations, lot statuses, and product or asset
 * search results from the backend, and posts commission, container-mapping and new-encoding
 * requests. Every shown call goes through the injected IApisRepository. The location and
 * lot-status routes come in two forms, a jsmdirect CGI path or an EF proxy path carrying the same
 * query. App.APP_USE_EF_APIS picks between them on each call, so changing it at runtime affects
 * the next request. The search routes always use the EF API. The commission, map and encoding
 * methods take a path and query built by the caller, which is appended directly to
 * App.API_BASE_URL.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Threading.Tasks;
using PelteRix.DAO.Contracts;
using PelteRix.Models.Assets;
using PelteRix.Models.Locations;
using PelteRix.Models.LotStatus;
using PelteRix.Models.Products;
using PelteRix.Repository.Contracts;
using PelteRix.Utils.Enums;

namespace PelteRix.DAO.Implementations
{
    public class TagCommissionDAO : ITagCommissionDAO
    {
        private readonly IApisRepository _repository;
        private readonly ISQLliteRepository _localDatabase;

        public TagCommissionDAO(IApisRepository repository, ISQLliteRepository localDatabase)
        {
            _repository = repository;
            _localDatabase = localDatabase;    
        }

        public async Task<Locations> GetLocationList()
        {
            // The CGI route is the starting value and is replaced only when the EF flag is set.
            // The text after the question mark is identical in both routes.
            var routeSuffix = $"{App.API_BASE_URL}/cgi-bin-jsmdirect/jsmdirect.exe?RFDOBJECTSYNC+RFDEXEC(PHYINVINIT)+RFDTABLE(LOCATION)";

            if (App.APP_USE_EF_APIS)
            {
                routeSuffix = $"{App.API_BASE_URL}/ef/api/v1/jsm/proxy?RFDOBJECTSYNC+RFDEXEC(PHYINVINIT)+RFDTABLE(LOCATION)";
            }

            // The empty string and false are passed the same way as in the other GET calls. The
            // Default format is used here, unlike the lot-status call.
            var locations = await _repository.GetAsync<Locations>(routeSuffix, string.Empty, false, Enumerators.ResponseFormat.Default);

            return locations;
        }

        public async Task<LotStatuses> GetLotStatus()
        {
            var routeSuffix = $"{App.API_BASE_URL}/cgi-bin-jsmdirect/jsmdirect.exe?RFDTAGIDVERIFY+RFDEXEC(LOTSTATUS)";

            if (App.APP_USE_EF_APIS)
            {
                routeSuffix = $"{App.API_BASE_URL}/ef/api/v1/jsm/proxy?RFDTAGIDVERIFY+RFDEXEC(LOTSTATUS)";
            }

            // Passes ResponseFormat.TSV_LOTSTATUS instead of Default, so how the body becomes
            // LotStatuses depends on how the repository handles that format.
            var lotStatuses = await _repository.GetAsync<LotStatuses>(routeSuffix, string.Empty, false, Enumerators.ResponseFormat.TSV_LOTSTATUS);

            return lotStatuses;
        }

        public async Task<List<Product>> GetProductList(string searchString)
        {
            // Search uses the EF route whatever App.APP_USE_EF_APIS says. searchString is inserted
            // into the query text as given.
            var productList = await _repository.GetAsync<List<Product>>($"{App.API_BASE_URL}/ef/api/v1/search/products?searchString={searchString}", string.Empty, false, Enumerators.ResponseFormat.Default);

            return productList;
        }

        public async Task<List<Asset>> GetAssetList(string searchString)
        {
            var assetList = await _repository.GetAsync<List<Asset>>($"{App.API_BASE_URL}/ef/api/v1/search/assets?searchString={searchString}", string.Empty, false, Enumerators.ResponseFormat.Default);

            return assetList;
        }

        public async Task<CommissionResponseMessage> CommissionTag(string queryString)
        {
            // queryString is concatenated straight onto API_BASE_URL with no separator, so the
            // caller must supply any leading slash. The request body is an empty string.
            var vehicleType = await _repository.PostAsync<string, CommissionResponseMessage>($"{App.API_BASE_URL}{queryString}", string.Empty, "", true, false);

            return vehicleType;
        }

        public async Task<CommissionResponseMessage> MapContainer(string queryString, string body)
        {
            // Unlike CommissionTag, this sends a caller-supplied body through SendAsync with an
            // explicit POST method.
            var mapContainerResponse = await _repository.SendAsync<CommissionResponseMessage>($"{App.API_BASE_URL}{queryString}", body, HttpMethod.Post, string.Empty, true);

            return mapContainerResponse;
        }

        public async Task<string> FetchNewTagIDEnconding(string queryString)
        {
            // Only the Text of the deserialized Models.Encoding.String is returned. If the
            // repository returns null, reading Text throws NullReferenceException.
            var encoding = await _repository.PostAsync<string, Models.Encoding.String>($"{App.API_BASE_URL}{queryString}", string.Empty, "", true, true);

            return encoding.Text;
        }
    }
}
