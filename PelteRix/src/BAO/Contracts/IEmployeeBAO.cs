/*
 * Business-layer contract for employee data: loading the remote list, syncing it into the local
 * database, reading it back, and checking a remote URI's status.
 */
using System.Net;
using PelteRix.Models.Employees;
using PelteRix.Models.Employees.Employee;
using System.Collections.Generic;
using System.Threading.Tasks;
using PelteRix.DB.Models;

namespace PelteRix.BAO.Contracts
{
	public interface IEmployeeBAO
	{
		Task<Employees> GetEmployee();
		Task<bool> SyncEmployeeToLocalDB();
		Task<List<Employee>> GetEmployeeFromLocalDB();
		Task<HttpStatusCode> CheckRemoteFileExist(string resourceUri);
	}
}
