/*
 * Reads and updates mail account rows, with each operation wrapped by LogHelper so that errors are
 * logged and come back as false, 0 or null. Updates are parameterised SQL against the base class's
 * table name, and each ? is filled positionally by the arguments that follow. Booleans are stored
 * as 1 or 0, and success means at least one row changed. Methods that take a transaction flag
 * rethrow on error, which is how ChangeDefaultAccount composes two of them inside one Transaction
 * call.
 */
using Branenor.Portable.Common.Enum;
using Branenor.Portable.Model;
using Branenor.Portable.Common.Enum.Mail;
using Branenor.Portable.DataAccess;
using Branenor.Portable.ViewModel;
using System.Collections.Generic;

namespace Branenor.Portable.Business
{
    /// <summary>
    /// 邮箱账户
    /// </summary>
    public class MailAccountBLL : BaseBLL<MailAccountInfo>
    {
        /// <summary>
        /// 获取默认账户
        /// </summary>
        /// <returns></returns>
        public List<MailAccountInfo> GetListDefaultAccount()
        {
            // Returns every account flagged IsDefault, so several rows can come back if several
            // were flagged. It uses OperateT, so an error yields null rather than an empty list.
            return LogHelper.OperateT(() =>
            {
                return _repository.GetList<MailAccountInfo>(r => r.IsDefault);
            }, "MailAccountBLL_GetDefaultAccount");
        }

        /// <summary>
        /// 根据账户查找
        /// </summary>
        /// <param name="mailAccount"></param>
        /// <returns></returns>
        public MailAccountInfo GetByAccount(string mailAccount)
        {
            return LogHelper.OperateT(() =>
            {
                // Delegates to the base class lookup with the account string; an error gives null.
                return Get(mailAccount);
            }, "MailAccountBLL_GetByAccount");
        }

        /// <summary>
        /// 根据邮箱账户删除账户信息
        /// </summary>
        /// <param name="mailAccount"></param>
        /// <param name="isRunInTransaction">是否为事务性操作</param>
        /// <returns></returns>
        public bool DelelteByAccount(string mailAccount, bool isRunInTransaction = false)
        {
            return LogHelper.OperateT(() =>
            {
                // Deletes by the MailAccount column and is true only when at least one row was
                // removed. When isRunInTransaction is set, an error is rethrown instead of
                // returning false.
                return _repository.Delete<MailAccountInfo>("MailAccount", mailAccount) > 0;
            }, "MailAccountBLL_DelelteByAccount", isRunInTransaction);
        }

        /// <summary>
        /// 更新国际化选项
        /// </summary>
        /// <param name="mailAccount"></param>
        /// <param name="isMailHeaderTagChecked"></param>
        /// <param name="isMailHeaderReplyOrForwardChecked"></param>
        /// <returns></returns>
        public bool UpdateInternationalOption(string mailAccount, bool isMailHeaderTagChecked, bool isMailHeaderReplyOrForwardChecked)
        {
            return LogHelper.OperateBool(() =>
            {
                string sqlStr = $"update {_tableName} set IsMailHeaderTagChecked=?, IsMailHeaderReplyOrForwardChecked=? where MailAccount=?;";
                // The three values bind to the three placeholders in order, so the argument order
                // must match the SQL. A false result can also mean that no row had this account.
                return _repository.Execute<MailAccountInfo>(sqlStr, isMailHeaderTagChecked ? 1 : 0, isMailHeaderReplyOrForwardChecked ? 1 : 0, mailAccount) > 0;
            }, "MailAccountBLL_UpdateInternationalOption");
        }

        public bool UpdateReadReceipt(string mailAccount, bool isReadReceiptChecked)
        {
            return LogHelper.OperateBool(() =>
            {
                string sqlStr = $"update {_tableName} set HasDispositionNotificationTo=?  where MailAccount=?;";
                // Stores the read-receipt choice in the HasDispositionNotificationTo column as 1
                // or 0.
                return _repository.Execute<MailAccountInfo>(sqlStr, isReadReceiptChecked ? 1 : 0, mailAccount) > 0;
            }, "MailAccountBLL_UpdateReadReceipt");
        }

        public bool UpdateNickName(string mailAccount, string nickName)
        {
            return LogHelper.OperateBool(() =>
            {
                string sqlStr = $"Update {_tableName}" + " set NickName=? where MailAccount=?;";
                // The nickname, phone number and signature updates share one pattern: one text
                // column is set for the matching account, and the result is true when a row
                // changed.
                return _repository.Execute<MailAccountInfo>(sqlStr, nickName, mailAccount) > 0;
            }, "MailAccountBLL_UpdateNickName");
        }

        public bool UpdatePhoneNumber(string mailAccount, string phoneNumber)
        {
            return LogHelper.OperateBool(() =>
            {
                string sqlStr = $"Update {_tableName}" + " set PhoneNumber=? where MailAccount=?;";
                return _repository.Execute<MailAccountInfo>(sqlStr, phoneNumber, mailAccount) > 0;
            }, "MailAccountBLL_UpdatePhoneNumber");
        }

        public bool UpdateSignture(string mailAccount, string signature)
        {
            return LogHelper.OperateBool(() =>
            {
                string sqlStr = $"Update {_tableName}" + " set Signature=? where MailAccount=?;";
                return _repository.Execute<MailAccountInfo>(sqlStr, signature, mailAccount) > 0;
            }, "MailAccountBLL_UpdateSignture");
        }

        public bool UpdateSyncMailDays(string mailAccount, PullMailDays syncMailDays)
        {
            return LogHelper.OperateBool(() =>
            {
                string sqlStr = $"Update {_tableName}" + " set SyncMailDays=? where MailAccount=?;";
                // The enum is cast to its integer, so the column holds the numeric value.
                return _repository.Execute<MailAccountInfo>(sqlStr, (int)syncMailDays, mailAccount) > 0;
            }, "MailAccountBLL_UpdateSyncMailDays");
        }

        public bool UpdateMailPullFrequency(string mailAccount, MailRefreshFrequency pullFrequency)
        {
            return LogHelper.OperateBool(() =>
            {
                string sqlStr = $"Update {_tableName}" + " set MailPullFrequency=? where MailAccount=?;";
                // Same as the sync-days update: the refresh frequency is stored as its integer
                // value.
                return _repository.Execute<MailAccountInfo>(sqlStr, (int)pullFrequency, mailAccount) > 0;
            }, "MailAccountBLL_UpdateMailPullFrequency");
        }

        public bool UpdateAlgType(string mailAccount, CertAlgType type)
        {
            return LogHelper.OperateBool(() =>
            {
                string sqlStr = $"Update {_tableName}" + " set AlgType=? where MailAccount=?;";
                return _repository.Execute<MailAccountInfo>(sqlStr, type, mailAccount) > 0;
            }, "MailAccountBLL_UpdateAlgType");
        }

        /// <summary>
        /// 更新账户为默认账户
        /// 0-非默认 1-默认
        /// </summary>
        /// <param name="mailAccount">邮箱账户</param>
        /// <param name="isDefault">是否默认</param>
        /// <param name="isTransaction">是否为事务操作</param>
        /// <returns></returns>
        public bool UpdateDefaultAccount(string mailAccount, bool isDefault, bool isTransaction = false)
        {
            // The SQL is built outside the lambda. With isTransaction true, an error escapes to
            // the caller rather than returning false.
            string sqlStr = $"Update {_tableName} set IsDefault=? where MailAccount=?";
            return LogHelper.OperateBool(() =>
            {
                return _repository.Execute<MailAccountInfo>(sqlStr, isDefault ? 1 : 0, mailAccount) > 0;
            }, "MailAccountBLL_UpdateDefaultAccount", isTransaction);
        }

        /// <summary>
        /// 更改默认邮箱账户
        /// </summary>
        /// <param name="oldMailAccount"></param>
        /// <param name="newMailAccount"></param>
        /// <returns></returns>
        public bool ChangeDefaultAccount(string oldMailAccount, string newMailAccount)
        {
            // Clears the old default before setting the new one, so if old and new are the same
            // account it ends up as the default. Both calls pass true for the transaction flag, so
            // an exception leaves the lambda and reaches Transaction. A call that matches no row
            // just returns false, which is ignored here.
            return Transaction(() =>
            {
                UpdateDefaultAccount(oldMailAccount, false, true);
                UpdateDefaultAccount(newMailAccount, true, true);
            });
        }

        public bool UpdateAccountWithQr(string mailAccount, bool isQrCode, bool isTransaction = false)
        {
            string sqlStr = $"Update {_tableName}" + " set IsQRCode=? where MailAccount=?";
            return LogHelper.OperateBool(() =>
            {
                return _repository.Execute<MailAccountInfo>(sqlStr, isQrCode ? 1 : 0, mailAccount) > 0;
            }, "MailAccountBLL_UpdateAccountWithQr", isTransaction);
        }

        public bool UpdateAccountWithAutoSendMail(string mailAccount, int isAutoSendMail, bool isTransaction = false)
        {
            string sqlStr = $"Update {_tableName}" + " set IsAutoSendNoticeMail=? where MailAccount=?";
            return LogHelper.OperateBool(() =>
            {
                // The int goes into the column unchanged, so callers choose the stored value
                // rather than a bool mapped to 1 or 0.
                return _repository.Execute<MailAccountInfo>(sqlStr, isAutoSendMail, mailAccount) > 0;
            }, "MailAccountBLL_UpdateAccountWithAutoSendMailr", isTransaction);
        }

        public int GetCount()
        {
            return LogHelper.OperateInt(() =>
            {
                // Counts all account rows; an error gives 0, the same as an empty table.
                return _repository.GetCount<MailAccountInfo>();
            }, "MailBLL_GetCountOfOutbox");
        }


        public bool UpdateAppend(string mailAccount, int isAppend)
        {
            return LogHelper.OperateBool(() =>
            {
                string sqlStr = $"Update {_tableName}" + " set IsAppend=? where MailAccount=?;";
                // Like the auto-send flag, the int is written as given.
                return _repository.Execute<MailAccountInfo>(sqlStr, isAppend, mailAccount) > 0;
            }, "MailAccountBLL_UpdateAppend");
        }
    }
}
