/*
 * Reads and prunes per-account usage records through the repository inherited from BaseBLL,
 * filtering on ActionType and ActionTime. Both queries compare ActionTime against a midnight
 * cutoff, so records from the current day are left out, and DeleteAllBefore removes the rows older
 * than a cutoff the caller supplies.
 */
using Branenor.Portable.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Branenor.Portable.Business
{
    public class UsedCountBLL : BaseBLL<UsedCount>
    {
        /// <summary>
        /// 获取昨天发送的邮件列表
        /// </summary>
        /// <param name="email">邮箱账号</param>
        /// <returns>昨天发件列表</returns>
        public List<UsedCount> GetAllSentYesterDay(string email)
        {
            DateTime today = DateTime.UtcNow;
            // Dropping the time part gives midnight UTC of the current UTC day, and any ActionType
            // 2 record for the account that is earlier than that instant matches.
            today = new DateTime(today.Year, today.Month, today.Day);
            return LogHelper.OperateList(() =>
            {
                return this._repository.GetList<UsedCount>(t => t.MailAccount == email && t.ActionType == 2 && t.ActionTime < today);
            }, "UsedCountBLL_GetAllYesterDay", false);
        }

        /// <summary>
        /// 获取最新一次同步邮件时间记录
        /// </summary>
        /// <returns>邮件同步记录</returns>
        public UsedCount GetLastUpdate()
        {
            // Local midnight converted to UTC: at UTC+8 it becomes 16:00 UTC of the previous date,
            // so this cutoff can differ from the UTC midnight used in GetAllSentYesterDay.
            var today = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day).ToUniversalTime();

            var list = this._repository.GetListOrderByDesc<UsedCount>(t => t.ActionType == 0 && t.ActionTime < today, t => t.ActionTime, 0, 1);
            // Returns null when no ActionType 0 record comes before the cutoff.
            if (list != null && list.Count > 0)
            {
                return list.FirstOrDefault();
            }
            return null;
        }

        /// <summary>
        /// 删除指定日期之前的记录
        /// </summary>
        /// <param name="today">当天日期</param>
        /// <returns>操作是否成功</returns>
        public bool DeleteAllBefore(DateTime today)
        {
            return LogHelper.OperateBool(() =>
            {
                var sql = "DELETE FROM " + this._tableName + " WHERE ActionTime < ?;";
                // The ? placeholder is bound to today, and the result is true only when at least
                // one row was deleted.
                return this._repository.Execute<UsedCount>(sql, today) > 0;
            }, "UsedCountBLL_DeleteAllBefore", false);
        }
    }
}
