/*
 * Reads, checks, updates and deletes stored mail body rows by mail id or mail account, using the
 * repository and table name inherited from BaseBLL. Each method passes its query to a LogHelper
 * wrapper with an operation label, and the write methods also pass along whether they run in a
 * transaction.
 */
namespace Branenor.Portable.Business
{
    using Branenor.Portable.Model;
    using System.Collections.Generic;
    using System.Linq;

    public class MailBodyBLL : BaseBLL<MailBodyInfo>
    {
        public MailBodyInfo GetByMailId(int mailId)
        {
            return LogHelper.OperateT(
                () => { return _repository.Get<MailBodyInfo>(t => t.MailId == mailId); }, 
                "MailBody_GetByMailId");
        }

        /// <summary>
        /// 是否已经拥有了该邮件的内容
        /// </summary>
        public bool IsMailBodyExsit(int mailId)
        {
            return LogHelper.OperateBool(
                () => {

                    // Selects only Id and MailId, so the existence check never reads BodyContent;
                    // the ? placeholder takes mailId.
                    var sqlstr = string.Format("select Id, MailId from {0} where MailId =?", _tableName);
                    List<MailBodyInfo> bodyRows = _repository.GetList<MailBodyInfo>(sqlstr, mailId);
                    // A null or empty result means no body is stored for this mail yet.
                    if (null == bodyRows || bodyRows.Count == 0)
                    { return false; }
                    else
                    { return true; }
                }, "MailBody_IsMailBodyExsit");
        }

        /// <summary>
        /// 根据邮件id删除对应的body信息。
        /// </summary>
        public bool DeleteByMailId(int mailId, bool isRunInTransaction = false)
        {
            return LogHelper.OperateBool(
                () =>
                {
                    // True only when at least one row was removed, so a mail with no stored body
                    // yields false.
                    return _repository.Delete<MailBodyInfo>("MailId", mailId) > 0;
                }, "MailBody_IsMailBodyExsit", isRunInTransaction);
        }

        public bool UpdateMailBody(int mailId, byte[] mailBody, bool isRunInTransaction = false)
        {
            return LogHelper.OperateBool(
                () =>
                {
                    // Only changes existing rows: if no row has this MailId, nothing is inserted
                    // and the method returns false.
                    var sqlstr = string.Format("update {0} set BodyContent=? where MailId =?", _tableName);
                    return _repository.Execute<MailBodyInfo>(sqlstr, mailBody, mailId)>0;


                }, "MailBody_UpdateMailBody", isRunInTransaction);
        }

        /// <summary>
        /// 删除此邮箱下所有邮件的内容。
        /// </summary>
        public bool DeleteAllByMailAccount(string mailAccount, bool isRunInTransaction = false)
        {
            return LogHelper.OperateBool(
                () =>
                {
                    return _repository.Delete<MailBodyInfo>("MailAccount", mailAccount) > 0;
                }, "MailBody_DeleteAllByMailAccount", isRunInTransaction);
        }

    }
}
