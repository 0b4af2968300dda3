/*
 * Wraps a caller's delegate so that any exception is written to trace output under a caller-chosen
 * tag and turned into a fallback value: false, 0, default(T) or null. Passing isRunInTransaction
 * as true makes the exception propagate after logging instead, so a surrounding operation sees the
 * failure.
 */
using System;
using System.Collections.Generic;

namespace Branenor.Portable.Business
{
    /// <summary>
    /// 操作类的基类
    /// 提供简单方法统一集中处理错误
    /// </summary>
    internal class LogHelper
    {
        internal static bool OperateBool(Func<bool> func, string errorMessage, bool isRunInTransaction = false)
        {
            try
            {
                return (func?.Invoke()).Value;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.TraceError("{0}: {1}", errorMessage, ex);
                // Only transactional callers get the exception. Everyone else receives the
                // fallback below, so false can mean either a failure or a genuine false result.
                if (isRunInTransaction)
                {
                    throw ex;
                }
            }
            return false;
        }

        internal static int OperateInt(Func<int> func, string errorMessage, bool isRunInTransaction = false)
        {
            try
            {
                return (func?.Invoke()).Value;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.TraceError("{0}: {1}", errorMessage, ex);
                if (isRunInTransaction)
                {
                    throw ex;
                }
            }
            return 0;
        }

        internal static T OperateT<T>(Func<T> func, string errorMessage, bool isRunInTransaction = false)
        {
            try
            {
                // A null delegate is not treated as an error here: it falls through to default(T),
                // which is null for reference types.
                if (func != null)
                {
                    return func();
                }
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.TraceError("{0}: {1}", errorMessage, ex);
                if (isRunInTransaction)
                {
                    throw ex;
                }
            }
            return default(T);
        }

        internal static List<T> OperateList<T>(Func<List<T>> func, string errorMessage, bool isRunInTransaction = false)
        {
            try
            {
                // Outside transaction mode, both a null delegate and a failed call yield null, so
                // callers cannot tell an error from an absent list by the return value alone.
                return (func != null) ? func() : null;
            }
            catch (Exception ex)
            {
                System.Diagnostics.Trace.TraceError("{0}: {1}", errorMessage, ex);
                if (isRunInTransaction)
                {
                    throw ex;
                }
            }
            return null;
        }
    }
}
