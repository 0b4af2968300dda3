/*
 * Keeps a process-wide registry of SQLNetCreateData repositories keyed by database path, along
 * with a default one. CreateRepository builds a repository, and with it the tables, only the first
 * time a path is seen. Later calls and the lookup methods reuse that instance, and the Get and Set
 * methods return null or false for a path never created.
 */
using Branenor.Portable.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

namespace Branenor.Portable.DataAccess
{
    public class SQLNetDataFactory
    {
        private static Dictionary<string, SQLNetCreateData> repositoryDict = new Dictionary<string, SQLNetCreateData>();

        private static SQLNetCreateData defaultRepository = null;

        public static Dictionary<string, SQLNetCreateData> RepositoryDict
        {
            get
            {
                return repositoryDict;
            }
        }

        public static SQLNetCreateData CreateRepository(SQLite.Net.SQLiteConnection sqlConn, bool setDefault = true)
        {
            if (sqlConn == null)
            {
                throw new ArgumentNullException("sqlConn");
            }
            var path = sqlConn.DatabasePath;
            // The same path returns the stored repository, so the connection passed here is left
            // unused and the tables are not created again.
            if (RepositoryDict.Keys.Contains(path))
            {
                if(setDefault)
                {
                   defaultRepository = repositoryDict[path];
                }
                return RepositoryDict[path];
            }
            var repository = new SQLNetCreateData(sqlConn);
            repositoryDict.Add(path, repository);
            // A null default is filled even when setDefault is false, so GetDefaultRepository
            // returns non-null once any repository exists.
            if (defaultRepository == null || setDefault)
            {
                defaultRepository = repository;
            }
            return repository;
        }

        public static SQLNetCreateData GetRepository(string dbPath)
        {
            if (RepositoryDict.Keys.Contains(dbPath))
            {
                return RepositoryDict[dbPath];
            }
            return null;
        }

        public static SQLNetCreateData GetDefaultRepository()
        {
            return defaultRepository;
        }
        public static bool SetDefaultRepository(string dbPath)
        {
            if (!RepositoryDict.Keys.Contains(dbPath))
            {
                return false;
            }
            defaultRepository = repositoryDict[dbPath];
            return true;
        }
    }
}
