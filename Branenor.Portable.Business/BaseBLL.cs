/*
 * Generic business-layer base that gives each model type T get, list, count, add, update and
 * delete operations over one repository. The constructor picks the repository once, based on
 * Setting.IsEncryption, and every operation then sends its repository call through a LogHelper
 * wrapper tagged with T's name plus the operation, e.g. "Order_Get" for T = Order. The write
 * methods pass their isRunInTransaction flag on to that wrapper.
 */
using System;
using System.Collections.Generic;
using Branenor.Portable.Common;
using Branenor.Portable.DataAccess;
using Branenor.Portable.Model;

namespace Branenor.Portable.Business
{
    public abstract class BaseBLL<T> : BusinessBase where T : BaseModel, new()
    {
        protected IRepository _repository { get; private set; }
        protected string _tableName { get; private set; }

        /// <summary>
        /// The repository factory is chosen by Setting.IsEncryption, and a null result aborts
        /// construction with an exception naming T, so a built instance always holds a non-null
        /// repository.
        /// </summary>
        public BaseBLL()
        {
            if (Setting.IsEncryption)
            {
                _repository = SQLNetDataFactory.GetDefaultRepository();
            }
            else
            {
                _repository = DataFactory.GetDefaultRepository();
            }
            if (_repository == null)
            {
                throw new Exception("Can't find repository: " + typeof(T).Name);
            }
            // The table name is T's class name as it stands, so a model class Order gives "Order".
            _tableName = typeof(T).Name;
        }

        public T Get(object primaryKey)
        {
            return LogHelper.OperateT(() =>
            {
                return _repository.Get<T>(primaryKey);
            }, typeof(T).Name + "_Get");
        }

        public List<T> GetAll()
        {
            return LogHelper.OperateList(() =>
            {
                return _repository.GetAll<T>();
            }, typeof(T).Name + "_GetAll");
        }

        public int GetCount()
        {
            return LogHelper.OperateT(() =>
            {
                return _repository.GetCount<T>();
            }, typeof(T).Name + "_GetCount");
        }

        public bool Add(T item, bool isRunInTransaction = false)
        {
            return LogHelper.OperateBool(() =>
            {
                // Success means the repository returned a value above zero; a result of 0 is
                // reported as false.
                return _repository.Add<T>(item) > 0;
            }, typeof(T).Name + "_Add", isRunInTransaction);
        }

        public bool AddAll(List<T> items, bool isRunInTransaction = false)
        {
            return LogHelper.OperateBool(() =>
            {
                return _repository.AddAll(items) > 0;
            }, typeof(T).Name + "_AddAll", isRunInTransaction);
        }

        public bool Update(T item, bool isRunInTransaction = false)
        {
            return LogHelper.OperateBool(() =>
            {
                return _repository.Update<T>(item) > 0;
            }, typeof(T).Name + "_Update", isRunInTransaction);
        }

        public bool Delete(object primaryKey, bool isRunInTransaction = false)
        {
            return LogHelper.OperateBool(() =>
            {
                return _repository.Delete<T>(primaryKey) > 0;
            }, typeof(T).Name + "_Delete", isRunInTransaction);
        }

        public bool DeleteAll(bool isRunInTransaction = false)
        {
            return LogHelper.OperateBool(() =>
            {
                // A return of 0 here, as with the other writes, yields false.
                return _repository.DeleteAll<T>() > 0;
            }, typeof(T).Name + "_DeleteAll", isRunInTransaction);
        }

        public bool Transaction(Action action)
        {
            return LogHelper.OperateBool(() =>
            {
                // True is returned once RunInTransaction comes back; the log tag is "Transaction:"
                // joined with the action's ToString text.
                this._repository.RunInTransaction(action);
                return true;
            }, "Transaction:" + action);
        }
    }
}
