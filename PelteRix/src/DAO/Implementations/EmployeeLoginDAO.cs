/*
 * The class holds no fields and defines only a parameterless constructor, so it carries no state.
 */
using PelteRix.DAO.Contracts;
using PelteRix.DB.Models;
using PelteRix.Models.Employees;
using PelteRix.Models.Employees.Employee;
using PelteRix.Models.Employees.Employee.Element;
using PelteRix.Repository.Contracts;
using PelteRix.Utils.Enums;

namespace PelteRix.DAO.Implementations
{
    public class EmployeeLoginDAO : IEmployeeLoginDAO
    {
        public EmployeeLoginDAO() { }
    }
}
