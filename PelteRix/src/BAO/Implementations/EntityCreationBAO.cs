/*
 * Turns five location levels into a query string and hands it to the injected data-access object.
 * It returns that object's location response unchanged, and keeps no state between calls beyond
 * that dependency.
 */
using System.Threading.Tasks;
using PelteRix.BAO.Contracts;
using PelteRix.DAO.Contracts;
using PelteRix.Models.EntityCreation;
using PelteRix.Repository.Contracts;

namespace PelteRix.BAO.Implementations
{
    public class EntityCreationBAO : IEntityCreationBAO
    {
        private readonly IEntityCreationDAO _entityCreationDAO;

        public EntityCreationBAO
           (
          IEntityCreationDAO entityCreationDAO
           )
        {
            _entityCreationDAO = entityCreationDAO;
        }

        public async Task<LocationQueryResponse> QueryLocation(string level1, string level2, string level3, string level4, string level5)
        {

            // Every level is always written, in the fixed order level1 to level5. A null or empty
            // level becomes a bare key with no equals sign. For example, level1 "A", level2 "B"
            // and the rest null give "?level1=A&level2=B&level3&level4&level5".
            string requestParameters = string.IsNullOrEmpty(level1) ? "?level1" : $"?level1=" + level1;
            requestParameters += string.IsNullOrEmpty(level2) ? "&level2" : "&level2=" + level2;
            requestParameters += string.IsNullOrEmpty(level3) ? "&level3" : "&level3=" + level3;
            requestParameters += string.IsNullOrEmpty(level4) ? "&level4" : "&level4=" + level4;
            requestParameters += string.IsNullOrEmpty(level5) ? "&level5" : "&level5=" + level5;

            return await _entityCreationDAO.SubmitLocationQueryRequest(requestParameters);
        }
    }
}
