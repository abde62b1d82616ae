/*
 * Hands out one shared SQLiteAsyncConnection after making sure all eight model tables exist. The
 * first GetDBInstance call builds the single PelteRixLocalDB, and its private constructor blocks
 * until InitializeAsync has created every table not yet mapped on the connection. The connection
 * is opened lazily from SQLiteConstants' path and flags and is static, so all callers share it.
 */
using System;
using System.Linq;
using SQLite;
using System.Linq.Expressions;
using PelteRix.Extensions;
using System.Threading.Tasks;

using PelteRix.DB.Models;
using PelteRix.DB.Models.Login;
using PelteRix.DB.Models.Employees;
using PelteRix.DB.Models.ScannedTags;
using PelteRix.DB.Models.Server;
using PelteRix.DB.Models.ScannedLocation;
using PelteRix.DB.Models.ApplicationSettings;

namespace PelteRix.DB
{
    public class PelteRixLocalDB
    {
        private SQLiteAsyncConnection Database => lazyInitializer.Value;
        /// <summary>
        /// The default Lazy mode is thread-safe, so the connection is opened once, on the first
        /// read of Database.
        /// </summary>
        private static readonly Lazy<SQLiteAsyncConnection> lazyInitializer =
            new Lazy<SQLiteAsyncConnection>(() => new SQLiteAsyncConnection(SQLiteConstants.DatabasePath, SQLiteConstants.Flags));

        static PelteRixLocalDB instance = null;

        private bool isDBInitialized { get; set; }


        /// <summary>
        /// Create the tables after initialization of the constructor
        /// </summary>
        private PelteRixLocalDB()
        {
            // Waited for, so no query can reach a table that is not created yet (a new install
            // has none). The creation never resumes on the caller's context, so this cannot deadlock.
            InitializeAsync().GetAwaiter().GetResult();
        }

        /// <summary>
        /// Create the tables if they don't exists
        /// </summary>
        /// <returns>The async.</returns>
        private async Task InitializeAsync()
        {
            if (!isDBInitialized)
            {
                // TableMappings holds the types this connection already knows, matched by simple
                // name. For any other type CreateTablesAsync runs, which creates the table when
                // the file lacks it.
                if (!Database.TableMappings.Any(m => m.MappedType.Name == typeof(ScannedItems).Name))
                {
                    // ConfigureAwait(false) keeps each continuation off the caller's context,
                    // which the blocking wait in the constructor relies on.
                    await Database.CreateTablesAsync(CreateFlags.None, typeof(ScannedItems)).ConfigureAwait(false);
                }

                if (!Database.TableMappings.Any(m => m.MappedType.Name == typeof(ApplicationSettings).Name))
                {
                    await Database.CreateTablesAsync(CreateFlags.None, typeof(ApplicationSettings)).ConfigureAwait(false);
                }

                if (!Database.TableMappings.Any(m => m.MappedType.Name == typeof(EmployeeRecord).Name))
                {
                    await Database.CreateTablesAsync(CreateFlags.None, typeof(EmployeeRecord)).ConfigureAwait(false);
                }

                // The class and its namespace are both named Login, so the full name
                // PelteRix.DB.Models.Login.Login picks out the type.
                if (!Database.TableMappings.Any(m => m.MappedType.Name == typeof(PelteRix.DB.Models.Login.Login).Name))
                {
                    await Database.CreateTablesAsync(CreateFlags.None, typeof(PelteRix.DB.Models.Login.Login)).ConfigureAwait(false);
                }

                if (!Database.TableMappings.Any(m => m.MappedType.Name == typeof(ScannedTag).Name))
                {
                    await Database.CreateTablesAsync(CreateFlags.None, typeof(ScannedTag)).ConfigureAwait(false);
                }

                if (!Database.TableMappings.Any(m => m.MappedType.Name == typeof(ScannedLocation).Name))
                {
                    await Database.CreateTablesAsync(CreateFlags.None, typeof(ScannedLocation)).ConfigureAwait(false);
                }

                if (!Database.TableMappings.Any(m => m.MappedType.Name == typeof(ServerDetails).Name))
                {
                    await Database.CreateTablesAsync(CreateFlags.None, typeof(ServerDetails)).ConfigureAwait(false);
                }

                if (!Database.TableMappings.Any(m => m.MappedType.Name == typeof(ReaderConfiguration).Name))
                {
                    await Database.CreateTablesAsync(CreateFlags.None, typeof(ReaderConfiguration)).ConfigureAwait(false);
                }

                // This line runs only when no creation threw. An exception leaves the constructor,
                // so GetInstance never assigns instance and the next call tries again.
                isDBInitialized = true;
            }
        }

        /// <summary>
        /// Generate or return object of Local Database.
        /// </summary>
        /// <returns>
        /// Object of PelteRixLocalDB
        /// </returns>
        private static PelteRixLocalDB GetInstance()
        {
            // The first call constructs the object, which runs table creation synchronously; later
            // calls return it without touching the database.
            if (instance == null)
            {
                instance = new PelteRixLocalDB();
            }

            return instance;
        }

        // Helper method to return DB instance
        public static SQLiteAsyncConnection GetDBInstance()
        {
            // Routing through GetInstance guarantees that table creation has run before any caller
            // gets the connection.
            return GetInstance().Database;
        }
    }
}
