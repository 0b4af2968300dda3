/*
 * Hands out objects derived from BusinessBase, either as one shared instance per type or as a new
 * instance on each call. GetInstance keeps a static dictionary keyed by the requested type. The
 * first call for a type creates the object and stores it, and later calls return that same object.
 * CreateInstance never touches the dictionary and returns null when construction throws.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Branenor.Portable.Business
{
    /// <summary>
    /// 业务逻辑类工厂
    /// </summary>
    public class BusinessFactory
    {
        /// <summary>
        /// 存放实例的字典
        /// </summary>
        private static Dictionary<Type, BusinessBase> _dictInstance
            = new Dictionary<Type, BusinessBase>();

        /// <summary>
        /// Shared by every GetInstance call, because Dictionary does not support concurrent reads
        /// and writes.
        /// </summary>
        private static object _objLock = new object();

        /// <summary>
        /// 得到实例
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static T GetInstance<T>() where T : BusinessBase,new()
        {
            // The lock covers both the lookup and the Add, so two threads cannot each create an
            // object for the same type; a second Add of that key would throw.
            lock (_objLock)
            {
                Type type = typeof(T);
                if (_dictInstance.Keys.Contains(type))
                {
                    return _dictInstance[type] as T;
                }
                else
                {
                    try
                    {
                        T instance = Activator.CreateInstance(type) as T;
                        _dictInstance.Add(type, instance);
                        return instance;
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                }
            }
        }

        /// <summary>
        /// 创建一个新的实例
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public static T CreateInstance<T>() where T : BusinessBase,new()
        {
            try
            {
                return Activator.CreateInstance(typeof(T)) as T;
            }
            catch (Exception)
            {
                // Any construction failure is swallowed, so callers must check for null.
                return null;
            }
        }
    }
}
