/*
 * Declares the asynchronous contract for login state: reading the current user or one found by
 * unique ID or badge number, logging in and out, and storing or fetching the last chosen location.
 */
using System;
using System.Threading.Tasks;
using PelteRix.DB.Models;
using PelteRix.Models.DataWedge;
using PelteRix.Models.Encoding;
using PelteRix.Models.Employees.Employee;
using PelteRix.Models.TagMovements;
using PelteRix.Models.Locations;
using PelteRix.Models.Assets;
using Location = PelteRix.Models.TagMovements.Location;

namespace PelteRix.DAO.Contracts
{
	public interface ILoginDAO
	{
        Task<Employee> GetLoggedInUser();
        Task<Employee> GetUserByUniqueId(int uniqueId);
        Task<Boolean> LoginUser(Employee employee);
        Task<Boolean> LogoutUser();
        /// <summary>
        /// Location resolves to the TagMovements type through the alias above.
        /// </summary>
        Task<Boolean> UpdateUserLastLocation(string lastLocationString, Location location);
        Task<UserLastLocation> GetLastSelectedLocation();
		Task<Employee> FindEmployeeByBadgeNumber(string badgeNumber);
    }
}
