/*
 * Data-access contract under the employee business layer: remote fetch, saving to and deleting
 * from the local database, reading local employees and scanned items, and checking a remote URI's
 * status.
 */
using System.Collections.Generic;
using PelteRix.DB.Models;
using System.Net;
using PelteRix.Models.Employees;
using PelteRix.Models.Employees.Employee;
using System.Threading.Tasks;

namespace PelteRix.DAO.Contracts
{
	public interface IEmployeeDAO
	{
		Task<Employees> GetEmployee();
		Task<bool> SaveEmployeesToLocalDB(Employees employees);
		Task<List<ScannedItems>> GetScannedItems();
		Task<List<Employee>> GetEmployeeFromLocalDB();
		Task<bool> DeleteEmployeesFromLocalDB();
		Task<HttpStatusCode> CheckRemoteFileExist(string resourceUri);
	}
}
