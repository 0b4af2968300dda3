/*
 * Looks up and deletes SyncTimeInfo records by mail account through the inherited _repository,
 * with each call wrapped by LogHelper under its own operation key.
 */
using Branenor.Portable.Common;
using Branenor.Portable.Model;
using System;
using System.Linq.Expressions;

namespace Branenor.Portable.Business
{
    /// <summary>
    /// 同步时间记录业务处理
    /// </summary>
    public class SyncTimeBLL : BaseBLL<SyncTimeInfo>
    {
        /// <summary>
        /// 根据邮箱账号获取最新的同步时间
        /// </summary>
        /// <param name="mailAccount"></param>
        /// <returns></returns>
        public SyncTimeInfo GetSyncTimeInfo(string mailAccount, int type)
        {
            return LogHelper.OperateT(() =>
            {
                return _repository.Get<SyncTimeInfo>(t => t.MailAccount == mailAccount);
            }, "SyncTimeBLL_GetInfoByAccount");
        }

        /// <summary>
        /// 根据邮箱账号删除同步时间记录
        /// </summary>
        /// <param name="mailAccount"></param>
        /// <returns></returns>
        public bool DeleteByMailAccount(String mailAccount)
        {
           return  LogHelper.OperateBool(() =>
            {
                // The column name is passed as a string and must match the stored field. The
                // result is true only if at least one row was deleted.
                return _repository.Delete<SyncTimeInfo>("MailAccount", mailAccount) > 0;
            }, "SyncTimeBLL_DeleteByMailAccount");
        }
    }
}
