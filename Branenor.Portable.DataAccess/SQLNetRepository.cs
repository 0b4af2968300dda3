/*
 * Wraps a sqlite-net connection with generic read, write and raw-SQL methods, each run while
 * holding one lock. The lock is static, so calls are serialized across every SQLNetRepository
 * instance and subclass such as SQLNetCreateData, even ones on different connections. Query
 * methods build LINQ or SQL against the table for type T and materialize a List before the lock is
 * released. Write methods return the count sqlite-net reports.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Branenor.Portable.DataAccess
{  
    public class SQLNetRepository : IRepository
    {
        /// <summary>
        /// Public and writable; SQLNetCreateData uses it directly to create tables.
        /// </summary>
        public SQLite.Net.SQLiteConnection _dbConnection;
        /// <summary>
        /// Shared by every instance and not tied to _dbConnection.
        /// </summary>
        private static readonly object lockObj = new object();
        public SQLNetRepository(SQLite.Net.SQLiteConnection dbConnection)
        {
            if (dbConnection == null)
            {
                throw new ArgumentNullException("dbConnection");
            }
            _dbConnection = dbConnection;
        }
        /// <summary>
        /// Find returns null when no row has that primary key.
        /// </summary>
        public T Get<T>(object primaryKey) where T : class, new()
        {
            lock (lockObj)
            {
                return _dbConnection.Find<T>(primaryKey);
            }
        }
        public T Get<T>(Expression<Func<T, bool>> func) where T : class, new()
        {
            lock (lockObj)
            {
                return _dbConnection.Find<T>(func);
            }
        }
        public T FindWithQuery<T>(string sqlStr, params object[] args) where T : class, new()
        {           
            lock (lockObj)
            {
                return _dbConnection.FindWithQuery<T>(sqlStr, args);
            }
        }

        public List<T> GetAll<T>() where T : class, new()
        {
            lock (lockObj)
            {
                // ToList runs the query inside the lock; returning the lazy table query would run
                // it later without the lock.
                return _dbConnection.Table<T>().ToList();
            }
        }
        public List<T> GetList<T>(Expression<Func<T, bool>> func) where T : class, new()
        {
            lock (lockObj)
            {
                return _dbConnection.Table<T>().Where(func).ToList();
            }
        }
     
        public List<T> GetList<T>(string sqlStr, params object[] args) where T : class, new()
        {
            // A null or empty query fails before the lock is taken.
            if (string.IsNullOrEmpty(sqlStr))
            {
                throw new ArgumentNullException("sqlStr");
            }
            lock (lockObj)
            {
                return _dbConnection.Query<T>(sqlStr, args);
            }
           
        }
        /// <summary>
        /// Filters, sorts descending by an int key, then pages: skipCount 20 and takeCount 10 give
        /// the 21st to 30th matching rows.
        /// </summary>
        public List<T> GetListOrderByDesc<T>(Expression<Func<T, bool>> whereExpr, Expression<Func<T, int>> orderExpr, int skipCount, int takeCount) where T : class, new()
        {
            lock (lockObj)
            {
                return _dbConnection.Table<T>().Where(whereExpr).OrderByDescending(orderExpr).Skip(skipCount).Take(takeCount).ToList();
            }
        }
        public List<T> GetListOrderByDesc<T>(Expression<Func<T, bool>> whereExpr, Expression<Func<T, DateTime>> orderExpr, int skipCount, int takeCount) where T : class, new()
        {
            lock (lockObj)
            {
                return _dbConnection.Table<T>().Where(whereExpr).OrderByDescending(orderExpr).Skip(skipCount).Take(takeCount).ToList();
            }
        }
        public List<T> GetListOrderByDesc<T>(Expression<Func<T, bool>> whereExpr, Expression<Func<T, DateTime>> orderExpr) where T : class, new()
        {
            lock (lockObj)
            {
                return _dbConnection.Table<T>().Where(whereExpr).OrderByDescending(orderExpr).ToList();
            }
        }
        public List<T> GetListOrderBy<T>(Expression<Func<T, bool>> whereExpr, Expression<Func<T, DateTime>> orderExpr, int skipCount, int takeCount) where T : class, new()
        {
            lock (lockObj)
            {
                return _dbConnection.Table<T>().Where(whereExpr).OrderBy(orderExpr).Skip(skipCount).Take(takeCount).ToList();
            }
        }
         /// <summary>
         /// begin and end are 1-based and inclusive: begin 11, end 20 gives LIMIT 10 OFFSET 10,
         /// which is rows 11 to 20 in table order. The table name is typeof(T).Name.
         /// </summary>
         public List<T> GetList<T>(int begin, int end) where T : class, new()
        {
            lock (lockObj)
            {
                var sql = string.Format("SELECT * FROM {0} LIMIT {1} OFFSET {2}", typeof(T).Name,(end-begin+1),(begin-1));
                return _dbConnection.Query<T>(sql);
            }
        }
        public List<T> GetListDesc<T>(int begin, int end) where T : class, new()
        {
            lock (lockObj)
            {
                // Sorts by a column named Id, so T's table must have one; begin 1, end 5 returns
                // the five rows with the highest Id.
                var sql = string.Format("SELECT * FROM {0} order by Id desc  LIMIT {1} OFFSET {2}", typeof(T).Name, (end - begin + 1), (begin - 1));
                return _dbConnection.Query<T>(sql);
            }
        }
        public int GetCount<T>() where T : class, new()
        {
            lock (lockObj)
            {
                return _dbConnection.Table<T>().Count();
            }
        }
        public int GetCount<T>(Expression<Func<T, bool>> func) where T : class, new()
        {
            lock (lockObj)
            {
                return _dbConnection.Table<T>().Where(func).Count();
            }
        }
        /// <summary>
        /// Takes no lock itself; Get takes it for the single lookup.
        /// </summary>
        public bool IsExist<T>(Expression<Func<T, bool>> func) where T : class, new()
        {
            return Get<T>(func) != null;
        }
        public int Add<T>(T item) where T : class, new()
        {
            lock (lockObj)
            {
                return _dbConnection.Insert(item);
            }
        }

        public int AddAll<T>(IEnumerable<T> items) where T : class, new()
        {
            lock (lockObj)
            {
                // The true argument makes sqlite-net wrap all the inserts in one transaction, so a
                // failure leaves none of them written.
                return _dbConnection.InsertAll(items, true);
            }
        }

        public int Update<T>(T item) where T : class, new()
        {
            lock (lockObj)
            {
                return _dbConnection.Update(item);
            }
        }
        public int UpdateAll<T>(IEnumerable<T> items) where T : class, new()
        {
            lock (lockObj)
            {
                // Updates also run as one transaction.
                return _dbConnection.UpdateAll(items, true);
            }
        }

        public int Delete<T>(object id) where T : class, new()
        {
            lock (lockObj)
            {
                return _dbConnection.Delete<T>(id);
            }
        }
        public int Delete<T>(string fieldName, object value) where T : class, new()
        {
            lock (lockObj)
            {
                // Double quotes in fieldName are doubled so it stays one quoted identifier. A null
                // name becomes an empty one, and value is bound to the ? parameter.
                string strSql = string.Format("Delete From {0} Where \"{1}\" =?;", typeof(T).Name, (fieldName ?? string.Empty).Replace("\"", "\"\""));
                return _dbConnection.Execute(strSql, value);
            }
        }
        public int DeleteAll<T>() where T : class, new()
        {
            lock (lockObj)
            {
                return _dbConnection.DeleteAll<T>();
            }
        }
      
        public int Execute<T>(string sqlStr, params object[] args) where T : class, new()
        {
            lock (lockObj)
            {
                return _dbConnection.Execute(sqlStr, args);
            }
        }

        /// <summary>
        /// The class constraint limits T to reference types such as string.
        /// </summary>
        public T ExecuteScalar<T>(string sqlStr, params object[] args) where T : class, new()
        {
            lock (lockObj)
            {
                return _dbConnection.ExecuteScalar<T>(sqlStr, args);
            }
        }
      

    
        /// <summary>
        /// The lock is held for the whole transaction. C# locks are reentrant, so action may call
        /// this repository's methods on the same thread while other threads wait.
        /// </summary>
        public void RunInTransaction(Action action)
        {
            lock (lockObj)
            {
                _dbConnection.RunInTransaction(action);
            }
           
        }
     
      
        
    }
}
