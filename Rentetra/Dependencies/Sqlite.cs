/*
 * Returns a SQLiteConnection obtained from the platform ISQLite service for the named database.
 */
using Xamarin.Forms;
using SQLite;

namespace Rentetra.Dependencies
{
    public class Sqlite
    {
        public static SQLiteConnection GetConnection(string dbName)
        {
            return DependencyService.Get<ISQLite>().GetConnection(dbName);

        }
    }
}
