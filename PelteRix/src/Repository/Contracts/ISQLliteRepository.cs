/*
 * Declares the local SQLite store, grouped by data: provisioning scanned items, application
 * settings, employees, the logged-in user and last location, scanned tags and session info,
 * scanned locations, server details, reader configuration, a session data table with commit flags,
 * and scanned tag info. Every member is asynchronous.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PelteRix.DB.Models;
using PelteRix.DB.Models.ApplicationSettings;
using PelteRix.DB.Models.Employees;
using PelteRix.DB.Models.Login;
using PelteRix.DB.Models.ScannedLocation;
using PelteRix.DB.Models.ScannedTags;
using PelteRix.DB.Models.Server;
using PelteRix.Models.Session;
using PelteRix.Models.Employees.Employee;
using PelteRix.Models.TagMovements;
using PelteRix.Models.Locations;
using Location = PelteRix.Models.TagMovements.Location;

namespace PelteRix.Repository.Contracts
{
    public interface ISQLliteRepository
    {
        /// <summary>
        /// Two overloads: with no argument it returns all ScannedItems rows, with an int id a
        /// single row.
        /// </summary>
        Task<List<ScannedItems>> GetDataAsync();
        Task<ScannedItems> GetDataAsync(int id);
        Task<bool> SaveDataAsync(ScannedItems instance);
        Task DeleteDataAsync(ScannedItems instance);
        Task DeleteAllData();

        Task<ApplicationSettings> GetApplicationSettingsAsync();
        Task<bool> SaveApplicationDataAsync(ApplicationSettings instance);

        Task<bool> DeleteApplicationSettings();


        Task<bool> DeleteEmployees();
        Task<bool> SaveEmployees(List<EmployeeRecord> list);
        Task<List<EmployeeRecord>> GetEmployees();

        /// <summary>
        /// Works on DB Login records, whereas ILoginDAO exposes the Employee model for calls of the
        /// same names.
        /// </summary>
        Task<Login> GetLoggedInUser();
        Task<Boolean> LoginUser(Login user);
        Task<Boolean> LogoutUser();
        /// <summary>
        /// Location resolves to the TagMovements type through the alias, as in
        /// ILoginDAO.UpdateUserLastLocation.
        /// </summary>
        Task<Boolean> UpdateUserLastLocation(string lastLocationString, Location location);
        Task<UserLastLocation> GetLastSelectedLocation();

        //ScannedTags
        Task<bool> DeleteScannedTags();
        Task<bool> DeleteScannedTagsById(string itemIdentifier);
        /// <summary>
        /// Takes the old and new tag IDs as two strings, where IScanTagsRFidDAO.ReplaceTagId takes
        /// an EncodedTagMap.
        /// </summary>
        Task<bool> ReplaceTagId(string existingTagId, string updatedTagId);
        Task<bool> DeleteScannedTagsList(List<string> itemIdentifierList);
        Task<bool> DeleteAndSaveScannedTags(List<ScannedTag> list);
        Task<bool> DeleteAndSaveSessionInfo(List<SessionInfo> list);
         Task<bool> DeleteSessionInfoById(string idenitifier);
        Task<bool> SaveSyncedAndScannedTagsCountSummary(List<SessionInfo> list);
        Task<bool> SaveScannedTags(List<ScannedTag> list);
        Task<bool> SaveScannedBatchTags(List<ScannedTag> list);
        Task<List<ScannedTag>> GetScannedTags();
        /// <summary>
        /// Fetch ScannedTag and SessionInfo rows respectively for a given list of batch tag IDs.
        /// </summary>
        Task<List<ScannedTag>> GetScannedTagsById(List<string> batchTagIds);
        Task<List<SessionInfo>> GetScannedSessionInfoTagsById(List<string> batchTagIds);

        //ScannedLocations
        Task<bool> DeleteScannedLocations();
        Task<bool> DeleteScannedLocationById(string itemIdentifier);
        Task<bool> DeleteScannedLocationsList(List<string> itemIdentifierList);
        Task<bool> SaveScannedLocations(List<ScannedLocation> list);
        Task<List<ScannedLocation>> GetScannedLocations();

        Task<bool> DeleteServerDetails();
        Task<bool> SaveServerDetails(ServerDetails record);
        Task<ServerDetails> GetServerDetails();

        Task<ReaderConfiguration> GetReaderConfig();
        Task<bool> SaveReaderConfig(ReaderConfiguration reader);
        Task<bool> DeleteReaderConfiguration();

        Task<bool> CreateSessionDataTable();
        Task<bool> SaveTageData(List<SessionInfo> list);
        /// <summary>
        /// This and DeleteDataTable both take an optional batchCount that defaults to 0.
        /// </summary>
        Task<List<SessionInfo>> GetSessionInfoAsync(int batchCount = 0);
        Task<bool> DeleteDataTable(int batchCount = 0);
        /// <summary>
        /// Takes CommitTag entries; committed and uncommitted SessionInfo rows are read back by
        /// GetAllCommitedTags and GetAllUncommitedSessionInfoAsync.
        /// </summary>
        Task<bool> UpdateCommitFlagOfTags(List<CommitTag> Tag);
        Task<List<SessionInfo>> GetAllCommitedTags();
        Task<bool> DeleteTag(string ID);

        /// <summary>
        /// ScannedTagInfo rows are saved one at a time and deleted by a string ID, unlike the
        /// list-based tag methods.
        /// </summary>
        Task<bool> SaveScannedTaginfo(ScannedTagInfo tagInfo);

        Task<List<ScannedTagInfo>> GetScannedTagList();
        Task<bool> DeleteScannedTaginfo(string ID);
        Task<List<SessionInfo>> GetAllUncommitedSessionInfoAsync();
    }
}
