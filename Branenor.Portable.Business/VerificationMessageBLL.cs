/*
 * Looks up and removes verification-message rows by mail account or by certificate message ID. It
 * uses the inherited repository inside LogHelper calls, each tagged with the method name.
 */
using Branenor.Portable.Model;
using System.Collections.Generic;

namespace Branenor.Portable.Business
{
    public class VerificationMessageBLL : BaseBLL<VerificationMessageInfo>
    {
        /// <summary>
        /// 验证邮箱账户
        /// </summary>
        /// <param name="mailAccount">邮箱账户</param>
        /// <returns>验证信息列表</returns>
        public List<VerificationMessageInfo> GetListByMailAccount(string mailAccount)
        {
            return LogHelper.OperateList(() =>
            {
                // Matches MailAccount by exact string equality and returns every message stored
                // for that account.
                return this._repository.GetList<VerificationMessageInfo>(r => r.MailAccount == mailAccount);
            }, "GetListByMailAccount", false);
        }

        /// <summary>
        /// 通过证书的消息ID删除
        /// </summary>
        /// <param name="certMessageId">证书消息</param>
        /// <returns>结果</returns>
        public bool DeleteByCertMessageId(string certMessageId)
        {
            return LogHelper.OperateBool(() =>
            {
                // Deletes by the CertMessageId column and returns true only when at least one row
                // matched, so an unknown ID gives false.
                return this._repository.Delete<VerificationMessageInfo>("CertMessageId", certMessageId) > 0;
            }, "DeleteByCertMessageId", false);
        }

        /// <summary>
        /// 通过邮箱账户删除
        /// </summary>
        /// <param name="mailAccount">邮箱账户</param>
        /// <returns>结果</returns>
        public bool DeleteByMailAccount(string mailAccount)
        {
            return LogHelper.OperateBool(() =>
            {
                // The same column-based delete as DeleteByCertMessageId, keyed on MailAccount, so
                // all of an account's messages are removed in one call.
                return this._repository.Delete<VerificationMessageInfo>("MailAccount", mailAccount) > 0;
            }, "DeleteByMailAccount", false);
        }
    }
}
