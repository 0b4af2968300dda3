/*
 * Reads and deletes validation-mail rows for a mail account through the inherited repository, with
 * each call wrapped by LogHelper under a log tag. Both deletes report true only when at least one
 * row was removed.
 */
using Branenor.Portable.Model;
using System.Collections.Generic;
using System.Linq;

namespace Branenor.Portable.Business
{
    /// <summary>
    /// 验证邮件业务
    /// </summary>

    public class ValidationMailBLL : BaseBLL<ValidationMailInfo>
    {
        /// <summary>
        /// 根据邮箱账户查看
        /// </summary>
        /// <param name="mailAccount">邮箱账户</param>
        /// <returns>邮箱列表</returns>
        public List<ValidationMailInfo> GetByMailAccount(string mailAccount)
        {
            return LogHelper.OperateList(() =>
            {
                return this._repository.GetList<ValidationMailInfo>(m => m.MailAccount == mailAccount);
            }, "GetByMailAccount", false);
        }

        /// <summary>
        /// 通过邮箱账号删除记录
        /// </summary>
        /// <param name="mailAccount">邮箱账号</param>
        /// <param name="isRunInTransaction">是否开启事物</param>
        /// <returns>操作是否成功</returns>
        public bool DeleteByMailAccount(string mailAccount, bool isRunInTransaction = false)
        {
            return LogHelper.OperateBool(() =>
            {
                // This is the only method in the file that forwards isRunInTransaction to
                // LogHelper, while the other calls pass false.
                return this._repository.Delete<ValidationMailInfo>("MailAccount", mailAccount) > 0;
            }, "ValidationMailBLL_DeleteByMailAccount", isRunInTransaction);
        }

        /// <summary>
        /// 删除邮件
        /// </summary>
        /// <param name="mailAccount">邮件账户</param>
        /// <param name="mailId">邮件ID</param>
        /// <returns>删除结果</returns>
        public bool DeleteByMailId(string mailAccount, int mailId)
        {
            // Uses the same log tag as DeleteByMailAccount, so log entries from the two deletes
            // carry the same name.
            return LogHelper.OperateBool(() =>
            {
                // The table name goes in through string.Format, while the values stay ? parameters
                // bound in order, mailAccount first and then mailId.
                var sql = string.Format("delete from {0} where MailAccount=? and MailId=?;", this._tableName);
                return this._repository.Execute<ValidationMailInfo>(sql, mailAccount, mailId) > 0;
            }, "ValidationMailBLL_DeleteByMailAccount", false);
        }
    }
}
