using System;
using System.IO;
using Rentetra.Dependencies;

[assembly: Xamarin.Forms.Dependency(typeof(Rentetra.Host.Platform.SQLitePlatform))]

namespace Rentetra.Host.Platform
{
    /// <summary>
    /// ISQLite of this machine: a sqlite-net connection to a file in the data directory.
    /// </summary>
    public class SQLitePlatform : ISQLite
    {
        /// <summary>
        /// RENTETRA_DATA (the host's data folder), else the user's local application data folder under "Rentetra".
        /// </summary>
        public static string GetDatabasePath(string dbName)
        {
            var directory = Environment.GetEnvironmentVariable("RENTETRA_DATA");
            if (string.IsNullOrEmpty(directory))
            {
                directory = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Rentetra");
            }
            Directory.CreateDirectory(directory);
            return Path.Combine(directory, dbName);
        }

        public SQLite.SQLiteConnection GetConnection(string dbName)
        {
            return new SQLite.SQLiteConnection(GetDatabasePath(dbName));
        }
    }
}
