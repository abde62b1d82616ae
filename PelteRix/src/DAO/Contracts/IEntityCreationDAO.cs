/*
 * The business layer takes five location levels; this data layer takes them as one URI parameter
 * string.
 */
using System.Threading.Tasks;
using PelteRix.Models.EntityCreation;

namespace PelteRix.DAO.Contracts
{
    public interface IEntityCreationDAO
    {
        Task<LocationQueryResponse> SubmitLocationQueryRequest(string uriParameters);
    }
}
