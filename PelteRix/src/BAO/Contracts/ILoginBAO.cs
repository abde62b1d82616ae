/*
 * Login and session contract: read, log in and log out the user, check credentials, look a user up
 * by unique id, and store or read the last selected location.
 */
using PelteRix.Models.Employees.Employee;
using System.Threading.Tasks;
using PelteRix.Models.Locations;
using System;
using PelteRix.Models.TagMovements;
using Location = PelteRix.Models.TagMovements.Location;

namespace PelteRix.BAO.Contracts
{
    public interface ILoginBAO
    {
        Task<Employee> GetLoggedInUser();
        Task<bool> LoginUser(Employee employee);
        Task<bool> LogoutUser();
        Task<bool> UpdateUserLastLocation(string lastLocationString, Location location);
        Task<UserLastLocation> GetLastSelectedLocation();
        /// <summary>
        /// Returns the base Enum type, so callers must test or cast to the concrete enum to read
        /// the outcome.
        /// </summary>
        Task<Enum> CheckLogin(string badgeNumber, string password, bool isRemember);
        Task<Employee> GetUserByUniqueId(int uniqueId);
        Task<bool> SetApplicationForLoggedInUser();
    }
}
