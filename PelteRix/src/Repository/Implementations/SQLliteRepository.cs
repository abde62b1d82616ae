/*
 * Local SQLite storage for the app, with read, save and reset methods for scanned items, settings,
 * employees, the logged-in user, scanned tags and locations, server details, reader configuration,
 * and session and tag info. Most single-record saves update when Key or ID is non-zero and insert
 * otherwise, while scanned tags and locations match an existing row by ItemIdentifier. Table-wide
 * deletes drop and recreate the table, leaving it empty but present. Many methods catch every
 * exception and report failure as false or an empty list. SessionInfo rows carry an
 * IsCommittedToServer flag that batch reads filter on and later calls set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using SQLite;
using PelteRix.DB;
using PelteRix.DB.Models;
using PelteRix.DB.Models.ApplicationSettings;
using PelteRix.DB.Models.Employees;
using PelteRix.DB.Models.Login;
using PelteRix.DB.Models.Server;
using PelteRix.DB.Models.ScannedLocation;
using PelteRix.DB.Models.ScannedTags;
using PelteRix.Models.Locations;
using PelteRix.Models.Session;
using PelteRix.Repository.Contracts;
using PelteRix.Parameters;
using SyncedRecordStatus = PelteRix.Utils.Enums.Enumerators.SyncedRecordStatus;
namespace PelteRix.Repository.Implementations
{
    /// <summary>
    /// Every method awaits one shared connection from PelteRixLocalDB.GetDBInstance, so all tables
    /// here live in the same local database file.
    /// </summary>
    public class SQLliteRepository : ISQLliteRepository
    {
        /// <summary>
        /// Connection obtained once in the constructor and reused by every method; no method here
        /// opens or closes it.
        /// </summary>
        SQLiteAsyncConnection database;
        public SQLliteRepository()
        {
            database = PelteRixLocalDB.GetDBInstance();
        }
        /// <summary>
        /// Returns every ScannedItems row; an empty table gives an empty list.
        /// </summary>
        public async Task<List<ScannedItems>> GetDataAsync()
        {
            var list = await database.Table<ScannedItems>().ToListAsync();
            return list;
        }
        /// <summary>
        /// First row whose ID equals id, or null when none matches.
        /// </summary>
        public async Task<ScannedItems> GetDataAsync(int id)
        {
            return await database.Table<ScannedItems>().Where(i => i.ID == id).FirstOrDefaultAsync();
        }
        /// <summary>
        /// A non-zero ID is treated as an existing row and updated, while zero inserts a new one.
        /// Any exception yields false; the update's row count is ignored, so an update that matched
        /// no row still returns true.
        /// </summary>
        public async Task<bool> SaveDataAsync(ScannedItems instance)
        {
            try
            {
                if (instance.ID != 0)
                {
                    var result = await database.UpdateAsync(instance);
                    return true;
                }
                else
                {
                    await database.InsertAsync(instance);
                    return true;
                }
            }
            catch (Exception ex)
            {
                return false;
            }
        }
        public async Task DeleteDataAsync(ScannedItems instance)
        {
            await database.DeleteAsync(instance);
        }

        /// <summary>
        /// Dropping and recreating empties the table and rebuilds it from the ScannedItems mapping;
        /// there is no try/catch here, so a failure reaches the caller.
        /// </summary>
        public async Task DeleteAllData()
        {
            await database.DropTableAsync<ScannedItems>();
            await database.CreateTableAsync<ScannedItems>();
        }

        /// <summary>
        /// Settings are read as a single row: only the first row is returned, or null when the
        /// table is empty.
        /// </summary>
        public async Task<DB.Models.ApplicationSettings.ApplicationSettings> GetApplicationSettingsAsync()
        {
            return await database.Table<DB.Models.ApplicationSettings.ApplicationSettings>().FirstOrDefaultAsync();
        }

        /// <summary>
        /// Same update-or-insert rule as SaveDataAsync, keyed on Key instead of ID.
        /// </summary>
        public async Task<bool> SaveApplicationDataAsync(DB.Models.ApplicationSettings.ApplicationSettings instance)
        {
            try
            {
                if (instance.Key != 0)
                {
                    await database.UpdateAsync(instance);
                    return true;
                }
                else
                {
                    await database.InsertAsync(instance);
                    return true;
                }
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        public async Task<bool> DeleteApplicationSettings()
        {
            try
            {
                await database.DropTableAsync<DB.Models.ApplicationSettings.ApplicationSettings>();
                await database.CreateTableAsync<DB.Models.ApplicationSettings.ApplicationSettings>();
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Clears all employee records by dropping and recreating the table; DeleteServerDetails
        /// also calls this.
        /// </summary>
        public async Task<bool> DeleteEmployees()
        {
            try
            {
                await database.DropTableAsync<EmployeeRecord>();
                await database.CreateTableAsync<EmployeeRecord>();
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }

        }

        /// <summary>
        /// Saves rows one at a time with the Key rule (non-zero updates, zero inserts). The first
        /// exception stops the loop and returns false; rows written before it stay written, as no
        /// transaction wraps the loop. An empty list returns false because isSaved is only set
        /// inside the loop.
        /// </summary>
        public async Task<bool> SaveEmployees(List<EmployeeRecord> list)
        {
            bool isSaved = false;
            foreach (var employeeRecord in list)
            {
                try
                {
                    if (employeeRecord.Key != 0)
                    {
                        await database.UpdateAsync(employeeRecord);

                    }
                    else
                    {
                        await database.InsertAsync(employeeRecord);

                    }
                    isSaved = true;
                }
                catch (Exception ex)
                {
                    isSaved = false;
                    break;
                }
            }
            return isSaved;
        }

        public async Task<List<EmployeeRecord>> GetEmployees()
        {
            return await database.Table<EmployeeRecord>().ToListAsync();
        }

        /// <summary>
        /// Logging out empties the Login table, which also discards the last location stored on
        /// that row.
        /// </summary>
        public async Task<bool> LogoutUser()
        {
            try
            {
                await database.DropTableAsync<Login>();
                await database.CreateTableAsync<Login>();
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Update-or-insert by Key like the other single-record saves; any exception gives false.
        /// </summary>
        public async Task<bool> LoginUser(Login user)
        {
            bool isSaved = false;
            try
            {
                if (user.Key != 0)
                {
                    await database.UpdateAsync(user);
                    isSaved = true;
                }
                else
                {
                    await database.InsertAsync(user);
                    isSaved = true;
                }
            }
            catch (Exception ex)
            {
                isSaved = false;
            }
            return isSaved;
        }

        /// <summary>
        /// Returns the first Login row, or null after LogoutUser or before any login has been
        /// saved.
        /// </summary>
        public async Task<Login> GetLoggedInUser()
        {
            return await database.Table<Login>().FirstOrDefaultAsync();
        }

        /// <summary>
        /// Writes the location onto the first Login row as display text plus a Newtonsoft JSON copy
        /// of the object. With no Login row, user is null, the property assignment throws, and the
        /// catch returns false.
        /// </summary>
        public async Task<bool> UpdateUserLastLocation(string lastLocationString, PelteRix.Models.TagMovements.Location location)
        {
            try
            {
                Login user = await database.Table<Login>().FirstOrDefaultAsync();
                user.LastLocationText = lastLocationString;
                user.LastLocationJson = JsonConvert.SerializeObject(location);
                await database.UpdateAsync(user);
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Rebuilds what UpdateUserLastLocation stored by deserializing LastLocationJson. Null is
        /// returned unless a Login row exists and both text and JSON are non-empty; a row with text
        /// set but empty JSON, for example, gives null.
        /// </summary>
        public async Task<UserLastLocation> GetLastSelectedLocation()
        {
            var user = await database.Table<Login>().FirstOrDefaultAsync();
               

            if (user != null && !string.IsNullOrEmpty(user.LastLocationText) && !string.IsNullOrEmpty(user.LastLocationJson))
            {
                UserLastLocation userLastLocation = new UserLastLocation
                {
                    LastLocationText = user.LastLocationText,
                    LastLocation = JsonConvert.DeserializeObject<PelteRix.Models.TagMovements.Location>(user.LastLocationJson)
                };
                return userLastLocation;
            }

            return null;
        }

        /// <summary>
        /// Drops and recreates ScannedTag, removing every scanned tag.
        /// </summary>
        public async Task<bool> DeleteScannedTags()
        {
            try
            {
                await database.DropTableAsync<ScannedTag>();
                await database.CreateTableAsync<ScannedTag>();
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Loads every scanned tag into memory and deletes the first whose ItemIdentifier matches;
        /// the result is true only when DeleteAsync reports at least one affected row.
        /// </summary>
        public async Task<bool> DeleteScannedTagsById(string itemIdentifier)
        {
            var scannedTag = (await GetScannedTags()).Where(x => x.ItemIdentifier == itemIdentifier).FirstOrDefault();
            return await database.DeleteAsync(scannedTag) > 0;
        }

        /// <summary>
        /// Renames a tag only when exactly one row carries existingTagId; no match, or duplicates
        /// (two rows with that id give Count 2), returns false and changes nothing.
        /// </summary>
        public async Task<bool> ReplaceTagId(string existingTagId,string updatedTagId)
        {
            try
            {
                // First We Get Old Id Row
                var scannedTag = await database.Table<ScannedTag>().Where(x => x.ItemIdentifier == existingTagId).ToListAsync();
                if (scannedTag != null && scannedTag.Count() == 1)
                {
                    //Update Its Id With New Id
                    scannedTag.First().ItemIdentifier = updatedTagId;
                    //Remove its Item Details To Pull Out New Ones
                    scannedTag.First().IsDetailsFetched = false;
                    await database.UpdateAsync(scannedTag.First());
                    // Get Updated List
                    var updatedList = await database.Table<ScannedTag>().Where(x => x.ItemIdentifier == updatedTagId).ToListAsync();
                    return true;
                }

                return false;


            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Deletes each stored tag whose ItemIdentifier is in the list. result is overwritten on
        /// every pass, so only the last delete decides it: ids A and B both deleted gives true,
        /// while no matching rows leaves the loop unrun and returns false. A thrown delete stops
        /// the loop with false and keeps earlier deletions.
        /// </summary>
        public async Task<bool> DeleteScannedTagsList(List<string> itemIdentifierList)
        {
            bool result = false;
            var scannedTagList = (await GetScannedTags()).Where(x => itemIdentifierList.Contains(x.ItemIdentifier));
            foreach (var scannedTag in scannedTagList)
            {
                try
                {
                    var resultCode = await database.DeleteAsync(scannedTag);
                    result = (resultCode == 1);
                }
                catch
                {
                    result = false;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// CreateTableAsync first makes sure SessionInfo exists, so this works before
        /// CreateSessionDataTable has run. Rows are inserted one by one, never updated; the first
        /// failure stops with false, and an empty list returns false.
        /// </summary>
        public async Task<bool> SaveSyncedAndScannedTagsCountSummary(List<SessionInfo> list)
        {
            bool isSaved = false;

            await database.CreateTableAsync<SessionInfo>();

            foreach (var tags in list)
            {
                try
                {
                    await database.InsertAsync(tags);
                    isSaved = true;
                }
                catch (Exception ex)
                {
                    isSaved = false;
                    break;
                }
            }
            return isSaved;
        }

        /// <summary>
        /// Matches by ItemIdentifier rather than Key: when a stored row with that identifier and a
        /// positive Key exists, the record's fields are copied onto it and it is updated; otherwise
        /// the record itself is inserted. Each record costs one query plus one write. Failure
        /// handling and the empty-list result match SaveEmployees.
        /// </summary>
        public async Task<bool> SaveScannedTags(List<ScannedTag> list)
        {
            bool isSaved = false;
            foreach (var record in list)
            {
                try
                {
                    var scannedRow = await database.Table<ScannedTag>().Where(x => x.ItemIdentifier == record.ItemIdentifier).FirstOrDefaultAsync();
                    if (scannedRow != null && scannedRow.Key > 0)
                    {
                        // Update Row
                        scannedRow.ItemIdentifier = record.ItemIdentifier;
                        scannedRow.TagReadIndex = record.TagReadIndex;
                        scannedRow.ItemCategory = record.ItemCategory;
                        scannedRow.ItemName = record.ItemName;
                        scannedRow.GroupKey = record.GroupKey;
                        scannedRow.RSSI = record.RSSI;
                        scannedRow.BadgeNumber = record.BadgeNumber;
                        scannedRow.ItemNumber = record.ItemNumber;
                        scannedRow.Description = record.Description;
                        scannedRow.ItemGTIN = record.ItemGTIN;
                        scannedRow.IsSelected = record.IsSelected;
                        // An updated row is always marked as having its details fetched, whatever
                        // the incoming record says; inserted rows keep the record's own flag.
                        scannedRow.IsDetailsFetched = true;
                        scannedRow.TagDetailXml = record.TagDetailXml;
                        scannedRow.LotStatus = record.LotStatus;
                        scannedRow.LastFetchAttempt = record.LastFetchAttempt;
                        await database.UpdateAsync(scannedRow);
                    }
                    else
                    {
                        await database.InsertAsync(record);
                    }
                    isSaved = true;
                }
                catch (Exception ex)
                {
                    isSaved = false;
                    break;
                }
            }
            return isSaved;
        }

        /// <summary>
        /// Replaces rows by identifier: every stored tag whose ItemIdentifier appears in the list
        /// is deleted, then the whole list is inserted as one transaction. The delete runs before
        /// and outside that transaction, so a failed insert leaves the matching rows deleted and
        /// returns false.
        /// </summary>
        public async Task<bool> DeleteAndSaveScannedTags(List<ScannedTag> list)
        {
            try
            {
                var tagIds = list.Select(x => x.ItemIdentifier).ToList();

                await database.Table<ScannedTag>().DeleteAsync(x => tagIds.Contains(x.ItemIdentifier));
                await database.InsertAllAsync(list, true);
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Empties SessionInfo with raw SQL and then fills it from the list, so when both steps
        /// succeed the table holds exactly the given rows.
        /// </summary>
        public async Task<bool> DeleteAndSaveSessionInfo(List<SessionInfo> list)
        {
            try
            {
                await database.ExecuteAsync("Delete from SessionInfo");
                await database.InsertAllAsync(list, true);
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }
        /// <summary>
        /// Deletes the first SessionInfo row with this TagID; unlike DeleteTag, other rows sharing
        /// that TagID stay. True is returned whenever no exception occurs, even if no row was
        /// affected.
        /// </summary>
        public async Task<bool> DeleteSessionInfoById(string idenitifier)
        {
            try
            {
                var scannedTag = await database.Table<SessionInfo>().FirstOrDefaultAsync(x => x.TagID == idenitifier);
                var affetedRows = await database.DeleteAsync(scannedTag);
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }
        /// <summary>
        /// Sets IsDetailsFetched on the caller's own objects, then updates them by primary key in
        /// one transaction. UpdateAllAsync only updates, so records without a stored row are not
        /// added.
        /// </summary>
        public async Task<bool> SaveScannedBatchTags(List<ScannedTag> list)
        {
            bool isSaved = false;
            try
            {
                list.ForEach(x=> { x.IsDetailsFetched = true; });  // Whenever Tag Is Updated Pass Details Flag As True
                await database.UpdateAllAsync(list, true); // For Saving Time As Only Details Are Being Fetched
                isSaved = true;
            }
            catch (Exception ex)
            {
                isSaved = false;
            }
            return isSaved;
        }

        public async Task<List<ScannedTag>> GetScannedTags()
        {
            return await database.Table<ScannedTag>().ToListAsync();
        }

        public async Task<List<ScannedTag>> GetScannedTagsById(List<string> batchTagIds)
        {
            return await database.Table<ScannedTag>().Where(x => batchTagIds.Contains(x.ItemIdentifier)).ToListAsync();
        }

        public async Task<List<SessionInfo>> GetScannedSessionInfoTagsById(List<string> batchTagIds)
        {
            return await database.Table<SessionInfo>().Where(x => batchTagIds.Contains(x.TagID)).ToListAsync();
        }

        public async Task<bool> DeleteScannedLocations()
        {
            try
            {
                await database.DropTableAsync<ScannedLocation>();
                await database.CreateTableAsync<ScannedLocation>();
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Same in-memory lookup and first-match delete as DeleteScannedTagsById, applied to
        /// ScannedLocation.
        /// </summary>
        public async Task<bool> DeleteScannedLocationById(string itemIdentifier)
        {
            var scannedTag = (await GetScannedLocations()).Where(x => x.ItemIdentifier == itemIdentifier).FirstOrDefault();
            return await database.DeleteAsync(scannedTag) > 0;
        }

        /// <summary>
        /// Same rule as DeleteScannedTagsList: only the final delete decides the return value, and
        /// no matching rows returns false.
        /// </summary>
        public async Task<bool> DeleteScannedLocationsList(List<string> itemIdentifierList)
        {
            bool result = false;
            var scannedLocationList = (await GetScannedLocations()).Where(x => itemIdentifierList.Contains(x.ItemIdentifier));
            foreach (var scannedTag in scannedLocationList)
            {
                try
                {
                    var resultCode = await database.DeleteAsync(scannedTag);
                    result = (resultCode == 1);
                }
                catch
                {
                    result = false;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// Matches locations by ItemIdentifier like SaveScannedTags, but copies IsDetailsFetched
        /// from the record instead of forcing it true, and does not copy GroupKey, Description or
        /// ItemGTIN.
        /// </summary>
        public async Task<bool> SaveScannedLocations(List<ScannedLocation> list)
        {
            bool isSaved = false;
            foreach (var record in list)
            {
                try
                {
                    var scannedRow = await database.Table<ScannedLocation>().Where(x => x.ItemIdentifier == record.ItemIdentifier).FirstOrDefaultAsync();
                    if (scannedRow != null && scannedRow.Key > 0)
                    {
                        // Update Row
                        scannedRow.ItemIdentifier = record.ItemIdentifier;
                        scannedRow.TagReadIndex = record.TagReadIndex;
                        scannedRow.ItemCategory = record.ItemCategory;
                        scannedRow.ItemName = record.ItemName;
                        scannedRow.RSSI = record.RSSI;
                        scannedRow.BadgeNumber = record.BadgeNumber;
                        scannedRow.ItemNumber = record.ItemNumber;
                        scannedRow.IsSelected = record.IsSelected;
                        scannedRow.IsDetailsFetched = record.IsDetailsFetched;
                        scannedRow.TagDetailXml = record.TagDetailXml;
                        scannedRow.LotStatus = record.LotStatus;
                        scannedRow.LastFetchAttempt = record.LastFetchAttempt;
                        await database.UpdateAsync(scannedRow);
                    }
                    else
                    {
                        await database.InsertAsync(record);
                    }
                    isSaved = true;
                }
                catch (Exception ex)
                {
                    isSaved = false;
                    break;
                }
            }
            return isSaved;
        }

        public async Task<List<ScannedLocation>> GetScannedLocations()
        {
            return await database.Table<ScannedLocation>().ToListAsync();
        }

        /// <summary>
        /// Resets employees along with server details. DeleteEmployees catches its own errors and
        /// its result is ignored here, so an employee reset failure does not stop the server
        /// details table from being recreated.
        /// </summary>
        public async Task<bool> DeleteServerDetails()
        {
            try
            {
                await DeleteEmployees();
                await database.DropTableAsync<ServerDetails>();
                await database.CreateTableAsync<ServerDetails>();
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Update-or-insert by Key; GetServerDetails reads back only the first row.
        /// </summary>
        public async Task<bool> SaveServerDetails(ServerDetails record)
        {
            bool isSaved = false;
            try
            {
                if (record.Key != 0)
                {
                    await database.UpdateAsync(record);
                }
                else
                {
                    await database.InsertAsync(record);
                }
                isSaved = true;
            }
            catch (Exception ex)
            {
                isSaved = false;
            }
            return isSaved;
        }

        public async Task<ServerDetails> GetServerDetails()
        {
            return await database.Table<ServerDetails>().FirstOrDefaultAsync();
        }

        /// <summary>
        /// Same single-record Key rule for the reader configuration, which GetReaderConfig reads
        /// back as the first row.
        /// </summary>
        public async Task<bool> SaveReaderConfig(ReaderConfiguration record)
        {
            bool isSaved = false;
            try
            {
                if (record.Key != 0)
                {
                    await database.UpdateAsync(record);
                }
                else
                {
                    await database.InsertAsync(record);
                }
                isSaved = true;
            }
            catch (Exception ex)
            {
                isSaved = false;
            }
            return isSaved;
        }

        public async Task<ReaderConfiguration> GetReaderConfig()
        {
            return await database.Table<ReaderConfiguration>().FirstOrDefaultAsync();
        }
        public async Task<bool> DeleteReaderConfiguration()
        {
            try
            {
                await database.DropTableAsync<ReaderConfiguration>();
                await database.CreateTableAsync<ReaderConfiguration>();
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }
        #region Session Data and tag Info tables Related

        /// <summary>
        /// ScannedTagInfo is dropped and recreated, so its rows are lost, while SessionInfo is only
        /// created when missing and keeps any existing rows.
        /// </summary>
        public async Task<bool> CreateSessionDataTable()
        {
            try
            {
                await database.DropTableAsync<ScannedTagInfo>();
                await database.CreateTableAsync<ScannedTagInfo>();
                await database.CreateTableAsync<SessionInfo>();
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Plain inserts into SessionInfo without creating the table, so a missing table makes the
        /// insert throw and returns false. The loop stops at the first failure, and an empty list
        /// returns false.
        /// </summary>
        public async Task<bool> SaveTageData(List<SessionInfo> list)
        {
            bool isSaved = false;
            foreach (var tags in list)
            {
                try
                {
                    await database.InsertAsync(tags);
                    isSaved = true;

                }
                catch (Exception ex)
                {
                    isSaved = false;
                    break;
                }
            }
            return isSaved;
        }

        /// <summary>
        /// Three cases by batchCount. Zero or less returns every SessionInfo row through raw SQL,
        /// including NotFound, Unmapped and committed rows. From 1 to 99999 it returns at most
        /// batchCount rows that are neither NotFound nor Unmapped and not yet committed; 500, for
        /// example, yields up to 500 pending rows. At 100000 or more the committed filter is
        /// dropped, so committed rows can be returned too. Any exception gives an empty list.
        /// </summary>
        public async Task<List<SessionInfo>> GetSessionInfoAsync(int batchCount = 0)
        {
            try
            {
                if (batchCount > 0)
                {
                    if (batchCount >= 100000)
                    {
                        var list22 = await database.Table<SessionInfo>().Take(batchCount).ToListAsync();
                        return await database.Table<SessionInfo>().Where(x => x.RecordStatus != SyncedRecordStatus.NotFound && x.RecordStatus != SyncedRecordStatus.Unmapped).Take(batchCount).ToListAsync();
                    }
                    return await database.Table<SessionInfo>().Where(x=> x.RecordStatus != SyncedRecordStatus.NotFound && x.RecordStatus != SyncedRecordStatus.Unmapped && x.IsCommittedToServer == false).Take(batchCount).ToListAsync();
                }
                else
                {
                    return await database.QueryAsync<SessionInfo>("Select * from SessionInfo");
                }
            }
            catch (Exception ex)
            {
                return new List<SessionInfo>();
            }
        }
        /// <summary>
        /// With batchCount above zero no row is deleted: up to batchCount rows matching the same
        /// pending filter and limit as GetSessionInfoAsync are marked committed, one update at a
        /// time, and an exception midway keeps earlier updates and returns false. Zero or less
        /// deletes all SessionInfo and ScannedTagInfo rows while keeping both tables.
        /// </summary>
        public async Task<bool> DeleteDataTable(int batchCount = 0)
        {
            try
            {
                if (batchCount > 0)
                {
                    var list = await database.Table<SessionInfo>().Where(x => x.RecordStatus != SyncedRecordStatus.NotFound && x.RecordStatus != SyncedRecordStatus.Unmapped && x.IsCommittedToServer == false).Take(batchCount).ToListAsync();
                    foreach (var item2 in list)
                    {
                        item2.IsCommittedToServer = true;
                        await database.UpdateAsync(item2);
                    }
                }
                else
                {
                    await database.DeleteAllAsync<SessionInfo>();
                    await database.DeleteAllAsync<ScannedTagInfo>();
                }
                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Marks every SessionInfo row whose TagID appears in the given tags as committed. No
        /// status filter applies here, so NotFound or Unmapped rows are marked as well, and
        /// duplicate TagIDs in the input cause no extra updates because matching rows are selected
        /// once.
        /// </summary>
        public async Task<bool> UpdateCommitFlagOfTags(List<CommitTag> Tag)
        {
            try
            {
                var tagIds = Tag.Select(x => x.TagID).ToList();
                var list = await database.Table<SessionInfo>().Where(x => tagIds.Contains(x.TagID)).ToListAsync();
                foreach (var item2 in list)
                {
                    item2.IsCommittedToServer = true;
                    await database.UpdateAsync(item2);
                }

                return true;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Committed rows that are neither NotFound nor Unmapped; any error returns an empty list.
        /// </summary>
        public async Task<List<SessionInfo>> GetAllCommitedTags()
        {
            try
            {
                return await database.Table<SessionInfo>().Where(x => x.RecordStatus != SyncedRecordStatus.NotFound && x.RecordStatus != SyncedRecordStatus.Unmapped && x.IsCommittedToServer == true).ToListAsync();

            }
            catch (Exception ex)
            {
                return new List<SessionInfo>();
            }
        }
        /// <summary>
        /// Parameterized delete that removes every SessionInfo row with this TagID, not just the
        /// first; the exception message is written to the console before returning false.
        /// </summary>
        public async Task<bool> DeleteTag(string ID)
        {
            try
            {
                await database.ExecuteAsync("Delete from SessionInfo where TagID=?", ID);
                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return false;
            }
        }
        /// <summary>
        /// Inserts one ScannedTagInfo row; any exception gives false.
        /// </summary>
        public async Task<bool> SaveScannedTaginfo(ScannedTagInfo tagInfo)
        {
            bool isSaved = false;
            try
            {
                await database.InsertAsync(tagInfo);
                isSaved = true;

            }
            catch (Exception ex)
            {
                isSaved = false;
            }
            return isSaved;
        }

        public async Task<List<ScannedTagInfo>> GetScannedTagList()
        {
            try
            {
                return await database.Table<ScannedTagInfo>().ToListAsync();

            }
            catch (Exception ex)
            {
                return new List<ScannedTagInfo>();
            }
        }
        /// <summary>
        /// Removes every ScannedTagInfo row with this TagID, writing the exception message to the
        /// console on failure.
        /// </summary>
        public async Task<bool> DeleteScannedTaginfo(string ID)
        {
            try
            {
                await database.ExecuteAsync("Delete from ScannedTagInfo where TagID=?", ID);
                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Unbounded form of GetSessionInfoAsync's pending filter: all uncommitted rows that are
        /// neither NotFound nor Unmapped.
        /// </summary>
        public async Task<List<SessionInfo>> GetAllUncommitedSessionInfoAsync()
        {
            try
            {
                return await database.Table<SessionInfo>().Where(x => x.RecordStatus != SyncedRecordStatus.NotFound && x.RecordStatus != SyncedRecordStatus.Unmapped && x.IsCommittedToServer == false).ToListAsync();

            }
            catch (Exception ex)
            {
                return new List<SessionInfo>();
            }
        }
        #endregion
    }
}
