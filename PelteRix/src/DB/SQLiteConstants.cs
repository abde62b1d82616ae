/*
 * Supplies where the app's SQLite database file lives and how it is opened.
 */
using SQLite;
using System;
using System.IO;

namespace PelteRix.DB
{
    // DB Path name and connection string
    public static class SQLiteConstants
    {
        public const string DatabaseFilename = "PelteRixDBLOCAL1234.db3";

        /// <summary>
        /// Create lets the first open make the file when it does not exist yet; without it, opening
        /// on a new install would fail.
        /// </summary>
        public const SQLite.SQLiteOpenFlags Flags =
            SQLite.SQLiteOpenFlags.ReadWrite |
            SQLite.SQLiteOpenFlags.SharedCache |
            SQLite.SQLiteOpenFlags.Create;

        public static string DatabasePath
        {
            get
            {
                var basePath = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                return System.IO.Path.Combine(basePath, DatabaseFilename);
            }
        }
    }
}
