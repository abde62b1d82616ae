/*
 * Handles user login and logout. CheckLogin looks up an employee by badge number and compares the
 * entered password with the element named "PSWD". On success it either persists the user through
 * LoginUser (remember me) or only fills the static App session fields. LoginUser clears any stored
 * login before saving a reduced copy of the employee. LogoutUser also deletes scanned tags once
 * logout succeeds, and the remaining methods forward to the login DAO or the provisioning layer.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using PelteRix.BAO.Contracts;
using PelteRix.DAO.Contracts;
using PelteRix.Models.Employees.Employee;
using PelteRix.Models.Locations;
using PelteRix.Models.TagMovements;
using PelteRix.Utils.Enums;
using Location = PelteRix.Models.TagMovements.Location;

namespace PelteRix.BAO.Implementations
{
    /// <summary>
    /// User Login BAO layer.
    /// </summary>
    public class LoginBAO : ILoginBAO
    {
        private readonly IProvisioningBAO _provisioningBAO;
        private readonly ILoginDAO _loginDAO;
        private readonly IScanTagsRFIdBAO _scanTagsRFIdBAO;

        public LoginBAO(ILoginDAO loginDAO, IProvisioningBAO provisioningBAO, IScanTagsRFIdBAO scanTagsRFIdBAO)
        {
            _loginDAO = loginDAO;
            _provisioningBAO = provisioningBAO;
            _scanTagsRFIdBAO = scanTagsRFIdBAO;
        }

        public async Task<Employee> GetLoggedInUser()
        {
            return await _loginDAO.GetLoggedInUser();
        }

        public async Task<Employee> GetUserByUniqueId(int uniqueId)
        {
            return await _loginDAO.GetUserByUniqueId(uniqueId);
        }

        /// <summary>
        /// Saves User Records
        /// </summary>
        /// <param name="user">User emnployee object to be saved</param>
        public async Task<bool> LoginUser(Employee user)
        {
            bool isSaved = false;

            // The stored login is cleared first. If that fails, nothing new is saved and false is
            // returned without touching the App fields.
            isSaved = await _loginDAO.LogoutUser();

            if (isSaved)
            {
                // Only the badge number, names and image are copied into the saved record, so
                // other fields of user, such as UniqueID and Element, are not passed to the DAO.
                Employee employee = new Employee()
                {
                    BadgeNumber = user.BadgeNumber,
                    FirstName = user.FirstName,
                    LastName = user.LastName,
                    Image = user.Image
                };

                isSaved = await _loginDAO.LoginUser(employee);
            }

            if (isSaved)
            {
                // The App fields change only after both DAO calls succeed. For example, FirstName
                // "Ann" and LastName "Lee" give USER_NAME "Ann Lee".
                App.USER_NAME = string.Format("{0} {1}", user.FirstName, user.LastName);
                App.BADGE_NUMBER = user.BadgeNumber;
                App.USER_IMAGE = user.Image;
            }

            return isSaved;
        }

        /// <summary>
        /// Updates logged in user is log out to false
        /// </summary>
        public async Task<bool> LogoutUser()
        {
            // Tags are deleted only when logout reports success. The outcome of DeleteAllTags does
            // not change the returned value.
            bool logoutResult = await _loginDAO.LogoutUser();

            //if logoutResult is true then delete save tags.
            if (logoutResult)
                await _scanTagsRFIdBAO.DeleteAllTags();

            //return logout result
            return logoutResult;
        }

        public async Task<bool> UpdateUserLastLocation(string lastLocationString, Location location)
        {
            return await _loginDAO.UpdateUserLastLocation(lastLocationString, location);
        }

        public async Task<UserLastLocation> GetLastSelectedLocation()
        {
            return await _loginDAO.GetLastSelectedLocation();
        }

        /// <summary>
        /// Returns NoUserFound when no employee or no elements exist, WrongPassword on a mismatch,
        /// ErrorOccurred when saving a remembered login fails, and Success otherwise.
        /// </summary>
        public async Task<Enum> CheckLogin(string badgeNumber, string password, bool isRemember)
        {
            //Find requirend employee record.
            Employee selectedEmployee = await _loginDAO.FindEmployeeByBadgeNumber(badgeNumber);

            //Check if selected employers exists or not.
            if (selectedEmployee != null && selectedEmployee.Element.Count() > 0)
            {
                // When no element is named "PSWD", the ?. yields null, and the empty check below
                // then turns that into WrongPassword. The comparison is exact and case-sensitive.
                string employeeStoredPassword =
                    (selectedEmployee.Element.ToList().Where(x => x.Name == "PSWD")).FirstOrDefault()?.Value;

                //check if entered password is same as of employee.
                if (!string.IsNullOrEmpty(employeeStoredPassword) && employeeStoredPassword == password)
                {
                    //If user has checked login remember me
                    if (isRemember) //If remember is checked.
                    {
                        bool isUserAdded = await LoginUser(selectedEmployee);

                        // The employee ID is assigned before isUserAdded is checked, so it stays
                        // set even when ErrorOccurred is returned.
                        App.LOGGEDIN_EMPLOYEE_ID = selectedEmployee.UniqueID;

                        //Check if unable save record.
                        if (!isUserAdded)
                            return Enumerators.LoginAttemptStatus.ErrorOccurred;
                    }
                    else //If remember is unchecked.
                    {
                        // Without remember me, nothing is written through the DAO and the session
                        // exists only in the App fields. Login time and device profile name are
                        // set only on this branch.
                        App.LOGGEDIN_EMPLOYEE_ID = selectedEmployee.UniqueID;
                        App.USER_IMAGE = selectedEmployee.Image;
                        App.USER_NAME = string.Format("{0} {1}", selectedEmployee.FirstName,
                            selectedEmployee.LastName);
                        App.BADGE_NUMBER = selectedEmployee.BadgeNumber;

                        App.APP_LOGIN_TIME = DateTime.Now;
                        // The device profile name comes from the settings loaded by the
                        // provisioning layer.
                        App.APP_MOBILE_DEVICE_PROFILE_NAME = (await _provisioningBAO.LoadSettings()).Name;
                    }

                    return Enumerators.LoginAttemptStatus.Success;
                }

                return Enumerators.LoginAttemptStatus.WrongPassword;
            }

            return Enumerators.LoginAttemptStatus.NoUserFound;
        }

        /// <summary>
        /// Reads the local application settings, then requests settings using their server and ID,
        /// returning the result of that request.
        /// </summary>
        public async Task<bool> SetApplicationForLoggedInUser()
        {
            var appSettings = await _provisioningBAO.CheckApplicationSettings();

            return await _provisioningBAO.GetApplicationSettings(appSettings.PelteRixServer, appSettings.ID);
        }
    }
}
