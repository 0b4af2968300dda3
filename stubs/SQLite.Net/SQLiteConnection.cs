// Stand-in for SQLite.Net-PCL (served by no registry here): its connection hands on to
// sqlite-net-pcl, whose members the repositories call under the same names.
namespace SQLite.Net
{
    public class SQLiteConnection : SQLite.SQLiteConnection
    {
        public SQLiteConnection(string databasePath)
            : base(databasePath)
        {
        }
    }
}
