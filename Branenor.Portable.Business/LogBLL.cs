/*
 * Adds, lists and deletes log rows through the inherited repository and table name, passing each
 * operation to LogHelper as a delegate with a label; the date queries cut at day boundaries.
 */
using Branenor.Portable.Common.Enum;
using Branenor.Portable.Model;
using System;
using System.Collections.Generic;
namespace Branenor.Portable.Business
{
    public class LogBLL : BaseBLL<LogInfo>
    {
        public bool AddLog(LogType logType, string content)
        {
            return LogHelper.OperateBool(() =>
            {
                LogInfo logInfo = new LogInfo()
                {
                    LogType = logType,
                    Content = content,
                    Time = DateTime.Now
                };
                // Success means Add returned a count above zero.
                return _repository.Add(logInfo) > 0;
            }, "DeleteBeforeDate", false);
        }

        /// <summary>
        /// Same as the overload above, but the caller sets the timestamp instead of the local
        /// clock.
        /// </summary>
        public bool AddLog(LogType logType, string content, DateTime dateTime)
        {
            return LogHelper.OperateBool(() =>
            {
                LogInfo logInfo = new LogInfo()
                {
                    LogType = logType,
                    Content = content,
                    Time = dateTime
                };
                return _repository.Add(logInfo) > 0;
            }, "DeleteBeforeDate", false);
        }
        /// <summary>
        /// Shortcut that fixes the log type and uses the current local time.
        /// </summary>
        public bool AddErrorLog(string content)
        {
            return AddLog(LogType.错误日志, content);
        }

        public bool AddDebugLog(string content)
        {
            return AddLog(LogType.调试日志, content);
        }

        public List<LogInfo> GetListBefore(DateTime dateTime)
        {
            return LogHelper.OperateList(() =>
            {
                // Only the date part is compared, so a call at any time on day D cuts at the
                // midnight that starts D and excludes D's own entries.
                string sql = $"select * from {_tableName} where Time < ?";
                return _repository.GetList<LogInfo>(sql, dateTime.Date);
            }, "GetListBeforeToday", false);
        }

        public bool DeleteByDate(DateTime dateTime)
        {
            return LogHelper.OperateBool(() =>
            {
                // Bounds run from one minute before the midnight that starts D to the midnight
                // that ends D, both exclusive; the result is true only if a row was removed.
                string sql = $"delete from {_tableName} where Time <? and Time >?;";
                return _repository.Execute<LogInfo>(sql, dateTime.Date.AddDays(1), dateTime.Date.AddMinutes(-1)) > 0;
            }, "DeleteBeforeDate", false);
        }
    }
}
