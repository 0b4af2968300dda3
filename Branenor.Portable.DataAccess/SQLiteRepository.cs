/*
 * Offers the same generic data-access methods as SQLNetRepository, but over a
 * SQLite.SQLiteConnection, with each call run under a lock. That lock is a static field of this
 * class, so all SQLiteRepository instances share it, and it is separate from the one
 * SQLNetRepository uses. Reads copy results into a List or a single object before the lock is
 * released, and writes return the count sqlite-net reports.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Branenor.Portable.DataAccess
{  
    public class SQLiteRepository : IRepository
    {
        /// <summary>
        /// Only subclasses can read the connection and only the constructor can set it, so it stays
        /// the one passed in.
        /// </summary>
        protected SQLite.SQLiteConnection _dbConnection { get; private set; }
        private static readonly object lockObj = new object();
        /// <summary>
        /// A null connection throws here, so every other method can use _dbConnection without
        /// checking it.
        /// </summary>
        public SQLiteRepository(SQLite.SQLiteConnection dbConnection)
        {
            if (dbConnection == null)
            {
                throw new ArgumentNullException("dbConnection");
            }
            _dbConnection = dbConnection;
        }
        public T Get<T>(object primaryKey) where T : class, new()
        {
            lock (lockObj)
            {
                // Find returns null if no row matches primaryKey.
                var result = _dbConnection.Find<T>(primaryKey);
                return result;
            }
        }
        public T Get<T>(Expression<Func<T, bool>> func) where T : class, new()
        {
            lock (lockObj)
            {
                // Returns the first row matching the expression, or null; IsExist depends on that
                // null.
                var result = _dbConnection.Find<T>(func);
                return result;
            }
        }
        public T FindWithQuery<T>(string sqlStr, params object[] args) where T : class, new()
        {           
            lock (lockObj)
            {
                var result = _dbConnection.FindWithQuery<T>(sqlStr, args);
                return result;
            }
        }

        public List<T> GetAll<T>() where T : class, new()
        {
            lock (lockObj)
            {
                var result = _dbConnection.Table<T>().ToList();
                return result;
            }
        }
        public List<T> GetList<T>(Expression<Func<T, bool>> func) where T : class, new()
        {
            lock (lockObj)
            {
                var result = _dbConnection.Table<T>().Where(func).ToList();
                return result;
            }
        }
     
        public List<T> GetList<T>(string sqlStr, params object[] args) where T : class, new()
        {
            // A null or empty query throws ArgumentNullException before the lock is taken.
            if (string.IsNullOrEmpty(sqlStr))
            {
                throw new ArgumentNullException("sqlStr");
            }
            lock (lockObj)
            {
                var result = _dbConnection.Query<T>(sqlStr, args);
                return result;
            }
           
        }
        public List<T> GetListOrderByDesc<T>(Expression<Func<T, bool>> whereExpr, Expression<Func<T, int>> orderExpr, int skipCount, int takeCount) where T : class, new()
        {
            lock (lockObj)
            {
                // sqlite-net translates Where, OrderByDescending, Skip and Take to SQL; skipCount
                // 0 and takeCount 20 give the 20 matches with the largest int key.
                var result = _dbConnection.Table<T>().Where(whereExpr).OrderByDescending(orderExpr).Skip(skipCount).Take(takeCount).ToList();
                return result;
            }
        }
        public List<T> GetListOrderByDesc<T>(Expression<Func<T, bool>> whereExpr, Expression<Func<T, DateTime>> orderExpr, int skipCount, int takeCount) where T : class, new()
        {
            lock (lockObj)
            {
                var result = _dbConnection.Table<T>().Where(whereExpr).OrderByDescending(orderExpr).Skip(skipCount).Take(takeCount).ToList();
                return result;
            }
        }
        /// <summary>
        /// Without paging, every matching row is returned, latest date first.
        /// </summary>
        public List<T> GetListOrderByDesc<T>(Expression<Func<T, bool>> whereExpr, Expression<Func<T, DateTime>> orderExpr) where T : class, new()
        {
            lock (lockObj)
            {
                var result = _dbConnection.Table<T>().Where(whereExpr).OrderByDescending(orderExpr).ToList();
                return result;
            }
        }
        /// <summary>
        /// Ascending counterpart: skipCount 10 and takeCount 5 return matches 11 to 15, counted
        /// from the earliest date.
        /// </summary>
        public List<T> GetListOrderBy<T>(Expression<Func<T, bool>> whereExpr, Expression<Func<T, DateTime>> orderExpr, int skipCount, int takeCount) where T : class, new()
        {
            lock (lockObj)
            {
                var result = _dbConnection.Table<T>().Where(whereExpr).OrderBy(orderExpr).Skip(skipCount).Take(takeCount).ToList();
                return result;
            }
        }
         public List<T> GetList<T>(int begin, int end) where T : class, new()
        {
            lock (lockObj)
            {
                // LIMIT is end-begin+1 and OFFSET is begin-1, so begin 1, end 1 returns the first
                // row in table order.
                var sql = string.Format("SELECT * FROM {0} LIMIT {1} OFFSET {2}", typeof(T).Name,(end-begin+1),(begin-1));
                var result = _dbConnection.Query<T>(sql);
                return result;
            }
        }
        public List<T> GetListDesc<T>(int begin, int end) where T : class, new()
        {
            lock (lockObj)
            {
                // Same paging, counted from the highest Id downward; the table must have an Id
                // column.
                var sql = string.Format("SELECT * FROM {0} order by Id desc  LIMIT {1} OFFSET {2}", typeof(T).Name, (end - begin + 1), (begin - 1));
                var result = _dbConnection.Query<T>(sql);
                return result;
            }
        }
        public int GetCount<T>() where T : class, new()
        {
            lock (lockObj)
            {
                // sqlite-net runs Count as SQL instead of loading the rows.
                var result = _dbConnection.Table<T>().Count();
                return result;
            }
        }
        public int GetCount<T>(Expression<Func<T, bool>> func) where T : class, new()
        {
            lock (lockObj)
            {
                var result = _dbConnection.Table<T>().Where(func).Count();
                return result;
            }
        }
        public bool IsExist<T>(Expression<Func<T, bool>> func) where T : class, new()
        {
            // Delegates to Get, which handles the locking.
            return Get<T>(func) != null;
        }
        public int Add<T>(T item) where T : class, new()
        {
            lock (lockObj)
            {
                var result = _dbConnection.Insert(item);
                return result;
            }
        }

        public int AddAll<T>(IEnumerable<T> items) where T : class, new()
        {
            lock (lockObj)
            {
                // true runs the whole batch in one transaction, so either all items are inserted
                // or, on a failure, none are.
                return _dbConnection.InsertAll(items, true);
            }
        }

        public int Update<T>(T item) where T : class, new()
        {
            lock (lockObj)
            {
                int result = _dbConnection.Update(item);
                return result;
            }
        }

        public int UpdateAll<T>(IEnumerable<T> items) where T : class, new()
        {
            lock (lockObj)
            {
                // The batch runs in one transaction; the result is the number of rows updated.
                return _dbConnection.UpdateAll(items, true);
            }
        }

        public int Delete<T>(object id) where T : class, new()
        {
            lock (lockObj)
            {
                // Deletes by primary key and returns 0 when no row has that key.
                var result = _dbConnection.Delete<T>(id);
                return result;
            }
        }
        public int Delete<T>(string fieldName, object value) where T : class, new()
        {
            lock (lockObj)
            {
                // fieldName is wrapped in double quotes with inner quotes doubled, so it is read
                // as one column name; value is passed as the ? parameter rather than placed in the
                // text.
                string strSql = string.Format("Delete From {0} Where \"{1}\" =?;", typeof(T).Name, (fieldName ?? string.Empty).Replace("\"", "\"\""));
                var result = _dbConnection.Execute(strSql, value);
                return result;
            }
        }
        public int DeleteAll<T>() where T : class, new()
        {
            lock (lockObj)
            {
                var result = _dbConnection.DeleteAll<T>();
                return result;
            }
        }
      
        public int Execute<T>(string sqlStr, params object[] args) where T : class, new()
        {
            lock (lockObj)
            {
                // Runs any statement, with args bound in order to its ? placeholders.
                return _dbConnection.Execute(sqlStr, args);
            }
        }

        public T ExecuteScalar<T>(string sqlStr, params object[] args) where T : class, new()
        {
            lock (lockObj)
            {
                var result = _dbConnection.ExecuteScalar<T>(sqlStr, args);
                return result;
            }
        }
      

    
        /// <summary>
        /// Holds the lock until action and its commit or rollback finish. Because the lock is
        /// reentrant, repository calls inside action on the same thread do not deadlock, while
        /// other threads block.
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
