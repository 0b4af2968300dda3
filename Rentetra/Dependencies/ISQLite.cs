using SQLite;
using SQLite.Net;

namespace Rentetra.Dependencies
{
    /// <summary>
    /// WARN：Mustn't extend SQLiteConnection
    /// keyword
    /// new --屏蔽基类已存在的方法,屏蔽基类中已存在的同名方法
    /// virtual  -- 运行派生类重写 ，没实现
    /// override -- 重写基类函数，实现了方法
    /// sealed (密封的)-- 声明一个类不能被继承
    /// </summary>
    public interface ISQLite
    {
        /// <summary>
        /// Each name opens its own database file; this returns a connection from the sqlite-net
        /// library.
        /// </summary>
        SQLite.SQLiteConnection GetConnection(string dbName);
    }

    public interface ISQLNet
    {
        /// <summary>
        /// Same contract for the SQLite.Net library; the two connection types are distinct and
        /// cannot be swapped.
        /// </summary>
        SQLite.Net.SQLiteConnection GetConnection(string dbName);
    }
}
