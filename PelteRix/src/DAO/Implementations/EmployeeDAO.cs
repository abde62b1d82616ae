/*
 * Moves employee data between a remote API and the local database repository. GetEmployee
 * downloads the employee list, and SaveEmployeesToLocalDB flattens each employee's name/value
 * Element list into eight fixed columns of an EmployeeRecord. GetEmployeeFromLocalDB rebuilds
 * Employee objects from those columns. Only the eight element names handled in both directions
 * survive a save and reload; any other element is dropped on save. The remaining methods hand
 * calls straight to one of the two repositories.
 */
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using PelteRix.DAO.Contracts;
using PelteRix.DB.Models;
using PelteRix.DB.Models.Employees;
using PelteRix.Models.Employees;
using PelteRix.Models.Employees.Employee;
using PelteRix.Models.Employees.Employee.Element;
using PelteRix.Repository.Contracts;
using PelteRix.Utils.Enums;
using System;

namespace PelteRix.DAO.Implementations
{
    public class EmployeeDAO : IEmployeeDAO
    {
        /// <summary>
        /// Remote repository, used for the employee download and the remote file check.
        /// </summary>
        private readonly IApisRepository _repository;
        /// <summary>
        /// Local repository, used for saving, reading and deleting employee records and for reading
        /// scanned items.
        /// </summary>
        private readonly ISQLliteRepository _localDatabase;


        public EmployeeDAO(IApisRepository repository, ISQLliteRepository localDatabase)
        {
            _repository = repository;
            _localDatabase = localDatabase;
        }

        public async Task<Employees> GetEmployee()
        {
            // Default endpoint; the check below may replace it with the proxy path that carries
            // the same query string.
            var url = App.API_BASE_URL + @"/cgi-bin-jsmdirect/jsmdirect.exe?RFDOBJECTSYNC+RFDEXEC(PHYINVINIT)+RFDTABLE(EMPLOYEE)";

            if (App.APP_USE_EF_APIS)
            {
                url = App.API_BASE_URL + @"/ef/api/v1/jsm/proxy?RFDOBJECTSYNC+RFDEXEC(PHYINVINIT)+RFDTABLE(EMPLOYEE)";
            }

            // The response is parsed with the Default format, the same call shape
            // InventoryLevelsDAO uses for its default-format request.
            return await _repository.GetAsync<Employees>(url, "", false, Enumerators.ResponseFormat.Default);
        }

        public async Task<List<ScannedItems>> GetScannedItems()
        {
            return await _localDatabase.GetDataAsync();
        }

        public async Task<HttpStatusCode> CheckRemoteFileExist(string resourceUri)
        {
            return await _repository.CheckRemoteFileExist(resourceUri);
        }

        /// <summary>
        /// Builds the whole insert list first and then saves it in one repository call, returning
        /// that call's result. Status is upper-cased before the compare, so "I" and "i" are both
        /// skipped, while "A" or "" are kept.
        /// </summary>
        public async Task<bool> SaveEmployeesToLocalDB(Employees employees)
        {
            var employeeInsert = new List<EmployeeRecord>();
            foreach (var item in employees.Employee)
            {

                if (!item.Status.ToUpper().Equals("I"))
                {
                    // Copied to a list once so that each GetKeyValue call below can search the
                    // same elements.
                    var elements = item.Element.ToList();


                    // Element values that are missing from an employee are stored as an empty
                    // string rather than null, through GetKeyValue.
                    var eInsert = new EmployeeRecord
                    {
                        Key = 0,
                        FirstName = item.FirstName,
                        LastName = item.LastName,
                        BadgeNumber = item.BadgeNumber,
                        Company = item.Company,
                        Image = item.Image,
                        LastUpdateDate = item.LastUpdateDate,
                        LastUpdateTime = item.LastUpdateTime,
                        Status = item.Status,
                        TagID = item.TagID,
                        Trade = item.Trade,
                        UniqueID = item.UniqueID,
                        DEPT = GetKeyValue(elements, "DEPT"),
                        COSTCENTER = GetKeyValue(elements, "COSTCENTER"),
                        GATE_AUTH = GetKeyValue(elements, "GATE_AUTH"),
                        AUTHLEVEL = GetKeyValue(elements, "AUTHLEVEL"),
                        USERID = GetKeyValue(elements, "USERID"),
                        PSWD = GetKeyValue(elements, "PSWD"),
                        RPTACCESS = GetKeyValue(elements, "RPTACCESS"),
                        RPTGROUP = GetKeyValue(elements, "RPTGROUP")
                    };

                    employeeInsert.Add(eInsert);
                }
            }

            return await _localDatabase.SaveEmployees(employeeInsert);
        }

        /// <summary>
        /// Returns the Value of the first element whose Name matches exactly, case-sensitive, or an
        /// empty string when none matches. For example, elements [DEPT=10, DEPT=20] give "10", and
        /// a lookup of "dept" against them gives "".
        /// </summary>
        private string GetKeyValue(List<Element> keys, string name)
        {
            if (keys.Where(x => x.Name == name).Count() > 0)
            {
                return keys.Where(x => x.Name == name).FirstOrDefault().Value;
            }
            else
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Each stored record becomes one Employee whose Element list always holds all eight names
        /// in the fixed order DEPT, COSTCENTER, GATE_AUTH, AUTHLEVEL, USERID, PSWD, RPTACCESS,
        /// RPTGROUP. Columns that were saved empty still appear, with an empty Value. The result
        /// keeps the order in which the repository returned the records.
        /// </summary>
        public async Task<List<Employee>> GetEmployeeFromLocalDB()
        {
            var employees = new List<Employee>();
            var employeesRecord = await _localDatabase.GetEmployees();

            foreach (var item in employeesRecord)
            {
                try
                {
                var employee = new Employee
                {
                    FirstName = item.FirstName,
                    LastName = item.LastName,
                    BadgeNumber = item.BadgeNumber,
                    Company = item.Company,
                    Image = item.Image,
                    LastUpdateDate = item.LastUpdateDate,
                    LastUpdateTime = item.LastUpdateTime,
                    Status = item.Status,
                    TagID = item.TagID,
                    Trade = item.Trade,
                    UniqueID = item.UniqueID,
                    Element = new List<Element>
                    {
                         new Element
                         {
                             Name = "DEPT",
                             Value = item.DEPT
                         },
                          new Element
                         {
                             Name = "COSTCENTER",
                             Value = item.COSTCENTER
                         },
                           new Element
                         {
                             Name = "GATE_AUTH",
                             Value = item.GATE_AUTH
                         },
                            new Element
                         {
                             Name = "AUTHLEVEL",
                             Value = item.AUTHLEVEL
                         },
                          new Element
                         {
                             Name = "USERID",
                             Value = item.USERID
                         },
                            new Element
                         {
                             Name = "PSWD",
                             Value = item.PSWD
                         },
                             new Element
                         {
                             Name = "RPTACCESS",
                             Value = item.RPTACCESS
                         },
                              new Element
                         {
                             Name = "RPTGROUP",
                             Value = item.RPTGROUP
                         }
                    }
                };

                    employees.Add(employee);
                }
                catch(Exception) {}
            }


            return employees;
        }

        public async Task<bool> DeleteEmployeesFromLocalDB()
        {
            return await _localDatabase.DeleteEmployees();
        }
    }
}
