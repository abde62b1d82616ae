/*
 * Declares asynchronous lookups of products, assets, locations and lot statuses, and calls that
 * commission a tag, map a container and fetch a new tag ID encoding.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using PelteRix.Models.Assets;
using PelteRix.Models.Locations;
using PelteRix.Models.LotStatus;
using PelteRix.Models.Products;

namespace PelteRix.DAO.Contracts
{
    public interface ITagCommissionDAO
    {
		Task<List<Product>> GetProductList(string searchString);
		Task<Locations> GetLocationList();
		Task<List<Asset>> GetAssetList(string searchString);
		/// <summary>
		/// Takes only a query string, while MapContainer takes both a query string and a body.
		/// </summary>
		Task<CommissionResponseMessage> CommissionTag(string queryString);
        Task<LotStatuses> GetLotStatus();
        Task<CommissionResponseMessage> MapContainer(string queryString,string body);
        Task<string> FetchNewTagIDEnconding(string queryString);
    }
}
