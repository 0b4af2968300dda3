using Rentetra.Dependencies;

[assembly: Xamarin.Forms.Dependency(typeof(Rentetra.Host.Platform.SQLNetPlatform))]

namespace Rentetra.Host.Platform
{
    /// <summary>
    /// ISQLNet of this machine: a SQLite.Net connection to the same data directory as ISQLite.
    /// </summary>
    public class SQLNetPlatform : ISQLNet
    {
        public SQLite.Net.SQLiteConnection GetConnection(string dbName)
        {
            return new SQLite.Net.SQLiteConnection(SQLitePlatform.GetDatabasePath(dbName));
        }
    }
}
