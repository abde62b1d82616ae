/*
 * Keeps the logged-in user and the last selected location in the local database, and looks up
 * employees in the locally stored employee records. LoginUser stores only the name, badge and
 * image. GetLoggedInUser therefore recovers UniqueID by looking the badge up again through
 * FindEmployeeByBadgeNumber. Both lookups load every stored employee record and take the first
 * exact string match. They report a miss with a mostly empty Employee rather than null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using PelteRix.DAO.Contracts;
using PelteRix.DB.Models.Login;
using PelteRix.Models.Employees;
using PelteRix.Models.Employees.Employee;
using PelteRix.Models.Employees.Employee.Element;
using PelteRix.Models.Locations;
using PelteRix.Models.TagMovements;
using PelteRix.Repository.Contracts;

namespace PelteRix.DAO.Implementations
{
    public class LoginDAO : ILoginDAO
    {
        private readonly ISQLliteRepository _localDatabase;

        public LoginDAO(ISQLliteRepository localDatabase)
        {
            _localDatabase = localDatabase;
        }

        /// <summary>
        /// With no login row, or a Key of 0 or less, the result has empty names, badge and image
        /// and an unassigned UniqueID. With a login row whose badge is not found, for example
        /// "1234", FindEmployeeByBadgeNumber returns no UniqueID and this method sets it to "0".
        /// </summary>
        public async Task<Employee> GetLoggedInUser()
        {
            Employee employee = new Employee
            {
                FirstName = string.Empty,
                LastName = string.Empty,
                BadgeNumber = string.Empty,
                Image = string.Empty
            };

            var login = await _localDatabase.GetLoggedInUser();

            if(login != null && login.Key > 0)
            {
                employee.BadgeNumber = login.BadgeNumber;
                employee.LastName = login.LastName;
                employee.FirstName = login.FirstName;
                employee.Image = login.Image;

                // The null-conditional operator also covers a null lookup result, which gives "0"
                // through the check below.
                var uniqueId = (await FindEmployeeByBadgeNumber(login.BadgeNumber))?.UniqueID;
                employee.UniqueID = string.IsNullOrEmpty(uniqueId) ? "0" : uniqueId;
            }

            return employee;
        }

        /// <summary>
        /// Compares the stored string UniqueID with uniqueId.ToString(), so a record stored as
        /// "007" does not match 7. Unlike FindEmployeeByBadgeNumber, a match leaves Element empty.
        /// A miss returns an empty badge with every other field unset.
        /// </summary>
        public async Task<Employee> GetUserByUniqueId(int uniqueId)
        {
            Employee employee = new Employee
            {
                BadgeNumber = string.Empty,
                Element = new List<Element>()
            };

            var employeeRecords = await _localDatabase.GetEmployees();

            // When several records share the id, the first one in repository order is used.
            var record = employeeRecords.ToList().Where(x => x.UniqueID == uniqueId.ToString()).FirstOrDefault();

            if (record != null)
            {
                employee.FirstName = record.FirstName;
                employee.LastName = record.LastName;
                employee.BadgeNumber = record.BadgeNumber;
                employee.Company = record.Company;
                employee.Trade = record.Trade;
                employee.Image = record.Image;
                employee.Status = record.Status;
                employee.LastUpdateDate = record.LastUpdateDate;
                employee.LastUpdateTime = record.LastUpdateTime;
                employee.TagID = record.TagID;
                employee.UniqueID = record.UniqueID;
            }

            return employee;
        }

        /// <summary>
        /// Only the first name, last name, badge and image are stored. Key is passed as 0, and the
        /// repository's result is returned.
        /// </summary>
        public async Task<bool> LoginUser(Employee employee)
        {
            var userData = new Login
            {
                Key = 0,
                FirstName = employee.FirstName,
                LastName = employee.LastName,
                BadgeNumber = employee.BadgeNumber,
                Image = employee.Image
            };

            return await _localDatabase.LoginUser(userData);
        }

        public async Task<bool> UpdateUserLastLocation(string lastLocationString, PelteRix.Models.TagMovements.Location location)
        {
            return await _localDatabase.UpdateUserLastLocation(lastLocationString, location);
        }

        public async Task<UserLastLocation> GetLastSelectedLocation()
        {
            return await _localDatabase.GetLastSelectedLocation();
        }

        public async Task<bool> LogoutUser()
        {
            return await _localDatabase.LogoutUser();
        }

        /// <summary>
        /// Matches the badge exactly and case-sensitively, and the first matching record wins. A
        /// hit adds the same eight elements in the same order that EmployeeDAO rebuilds. A miss
        /// returns an empty BadgeNumber and an empty Element list instead of null.
        /// </summary>
        public async Task<Employee> FindEmployeeByBadgeNumber(string badgeNumber)
        {
            Employee employee = new Employee
            {
                BadgeNumber = string.Empty,
                Element = new List<Element>()
            };


            var employeeRecords = await _localDatabase.GetEmployees();

            var record = employeeRecords.ToList().Where(x => x.BadgeNumber == badgeNumber).FirstOrDefault();

            if (record != null)
            {
                employee.FirstName = record.FirstName;
                employee.LastName = record.LastName;
                employee.BadgeNumber = record.BadgeNumber;
                employee.Company = record.Company;
                employee.Trade = record.Trade;
                employee.Image = record.Image;
                employee.Status = record.Status;
                employee.LastUpdateDate = record.LastUpdateDate;
                employee.LastUpdateTime = record.LastUpdateTime;
                employee.TagID = record.TagID;
                employee.UniqueID = record.UniqueID;
                employee.Element.Add(new Element { Name = "DEPT", Value = record.DEPT });
                employee.Element.Add(new Element { Name = "COSTCENTER", Value = record.COSTCENTER });
                employee.Element.Add(new Element { Name = "GATE_AUTH", Value = record.GATE_AUTH });
                employee.Element.Add(new Element { Name = "AUTHLEVEL", Value = record.AUTHLEVEL });
                employee.Element.Add(new Element { Name = "USERID", Value = record.USERID });
                employee.Element.Add(new Element { Name = "PSWD", Value = record.PSWD });
                employee.Element.Add(new Element { Name = "RPTACCESS", Value = record.RPTACCESS });
                employee.Element.Add(new Element { Name = "RPTGROUP", Value = record.RPTGROUP });
            }

            return employee;
        }
    }
}
