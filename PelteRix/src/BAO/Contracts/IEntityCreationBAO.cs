/*
 * Queries one location from its five level values and returns a LocationQueryResponse.
 */
using System.Threading.Tasks;
using PelteRix.Models.EntityCreation;

namespace PelteRix.BAO.Contracts
{
    public interface IEntityCreationBAO
    {
        Task<LocationQueryResponse> QueryLocation(string level1, string level2, string level3, string level4, string level5);
    }
}
