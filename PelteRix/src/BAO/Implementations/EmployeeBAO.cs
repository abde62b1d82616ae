using System.Collections.Generic;
using System.Net;
using System.Threading.Tasks;
using PelteRix.BAO.Contracts;
using PelteRix.DAO.Contracts;
using PelteRix.Models.Employees;
using PelteRix.Models.Employees.Employee;

namespace PelteRix.BAO.Implementations
{
    /// <summary>
    /// Employees from the server, and the local copy that login reads.
    /// </summary>
    public class EmployeeBAO : IEmployeeBAO
    {
        private readonly IEmployeeDAO _employeeDAO;

        public EmployeeBAO(IEmployeeDAO employeeDAO)
        {
            _employeeDAO = employeeDAO;
        }

        public async Task<Employees> GetEmployee()
        {
            return await _employeeDAO.GetEmployee();
        }

        /// <summary>
        /// Replaces the local employees with the server's; a failed fetch leaves them as they were.
        /// </summary>
        public async Task<bool> SyncEmployeeToLocalDB()
        {
            var employees = await _employeeDAO.GetEmployee();
            if (employees?.Employee == null)
            {
                return false;
            }

            await _employeeDAO.DeleteEmployeesFromLocalDB();
            return await _employeeDAO.SaveEmployeesToLocalDB(employees);
        }

        public async Task<List<Employee>> GetEmployeeFromLocalDB()
        {
            return await _employeeDAO.GetEmployeeFromLocalDB();
        }

        public async Task<HttpStatusCode> CheckRemoteFileExist(string resourceUri)
        {
            return await _employeeDAO.CheckRemoteFileExist(resourceUri);
        }
    }
}
