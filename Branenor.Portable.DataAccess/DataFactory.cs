/*
 * Keeps one process-wide registry of repositories keyed by database file path, plus a default
 * entry. CreateRepository is the only method that adds entries. GetRepository,
 * GetDefaultRepository and SetDefaultRepository only read the registry or move the default, so
 * they return null or false until a repository for that path has been created.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SQLite;

namespace Branenor.Portable.DataAccess
{
    public class DataFactory
    {
        private static Dictionary<string, DataRepository> repositoryDict = new Dictionary<string,DataRepository>();

        private static DataRepository defaultRepository = null;

        public static Dictionary<string, DataRepository> RepositoryDict 
        {  
            get
            {
                return repositoryDict;
            }
        } 

        public static DataRepository CreateRepository(SQLiteConnection sqlConn, bool setDefault = true)
        {
            if (sqlConn == null)
            {
                throw new ArgumentNullException("sqlConn");
            }
            var path = sqlConn.DatabasePath;
            // A path that is already registered returns the stored repository, and the connection
            // passed in is not used.
            if (RepositoryDict.Keys.Contains(path))
            {
                if(setDefault)
                {
                   defaultRepository = repositoryDict[path];
                }
                return RepositoryDict[path];
            }
            var repository = new DataRepository(sqlConn);
            repositoryDict.Add(path, repository);
            // The first repository created becomes the default even when setDefault is false:
            // create A(false), then B(false), and the default stays A.
            if (defaultRepository == null || setDefault)
            {
                defaultRepository = repository;
            }
            return repository;
        }

        public static DataRepository GetRepository(string dbPath)
        {
            if (RepositoryDict.Keys.Contains(dbPath))
            {
                return RepositoryDict[dbPath];
            }
            return null;
        }

        public static DataRepository GetDefaultRepository()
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
