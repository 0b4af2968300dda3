/*
 * Looks up and deletes the mail folders stored per account. Folders can be found by full name, by
 * attribute (such as Inbox) within an account or across all accounts, and counted by name,
 * attribute and type together. Each repository call runs inside a LogHelper call with its own
 * operation name.
 */
using Branenor.Portable.Common.Enum.Mail;
using Branenor.Portable.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Branenor.Portable.Business
{
    /// <summary>
    /// 邮件文件夹
    /// </summary>
    public class MailFolderBLL : BaseBLL<MailFolderInfo>
    {
        public List<MailFolderInfo> GetAllByMailAccount(string mailAccount)
        {
            // Returns all of the account's folders, custom folders included.
            return LogHelper.OperateList(() => _repository.GetList<MailFolderInfo>(f => f.MailAccount == mailAccount), "MailFolderBLL_GetAllByMailAccount");
        }

        /// <summary>
        /// The account's folders that mirror a server folder (folders made only here are left out).
        /// </summary>
        public List<MailFolderInfo> GetAllByMailAccountWithoutCutomFolder(string mailAccount)
        {
            return LogHelper.OperateList(() => _repository.GetList<MailFolderInfo>(f => f.MailAccount == mailAccount && f.FolderType != FolderType.CustomFolder), "MailFolderBLL_GetAllByMailAccountWithoutCutomFolder");
        }

        public List<MailFolderInfo> GetAllFoldersByFolderAttribute(FolderAttributeType folderAttribute)
        {
            // Not limited to one account: returns the folders with this attribute across every
            // stored account.
            return LogHelper.OperateList(() => _repository.GetList<MailFolderInfo>(f => f.FolderAttribute == folderAttribute), "MailFolderBLL_GetAllFoldersByFolderAttribute");
        }

        public MailFolderInfo GetByFolderAttribute(string mailAccount, FolderAttributeType folderAttribute)
        {
            // Returns a single folder; the account and attribute together pick it, so the
            // attribute serves as the folder's role, such as Inbox.
            return LogHelper.OperateT(() => _repository.Get<MailFolderInfo>(f => f.MailAccount == mailAccount && f.FolderAttribute == folderAttribute), "MailFolderBLL_GetByFolderAttribute");
        }

        public MailFolderInfo GetByFullName(string mailAccount, string fullName)
        {
            // FullName is matched exactly within the account.
            return LogHelper.OperateT(() => _repository.Get<MailFolderInfo>(f => f.MailAccount == mailAccount && f.FullName == fullName), "MailFolderBLL_GetByFullName");
        }

        /// <summary>
        /// 账号下同名、同属性、同类型的文件夹条数
        /// </summary>
        public int GetFolder(string mailAccount, string fullName, FolderAttributeType folderAttribute, FolderType folderType)
        {
            // Returns the count rather than a folder; 0 means no folder of the account matches all
            // four values.
            return LogHelper.OperateInt(() => _repository.GetCount<MailFolderInfo>(f => f.MailAccount == mailAccount && f.FullName == fullName && f.FolderAttribute == folderAttribute && f.FolderType == folderType), "MailFolderBLL_GetFolder");
        }

        public bool DeleteAllByMailAccount(string mailAccount, bool isRunInTransaction = false)
        {
            // True when any folder row of the account was removed; mails of those folders are not
            // touched by this call.
            return LogHelper.OperateBool(() => _repository.Delete<MailFolderInfo>("MailAccount", mailAccount) > 0, "MailFolderBLL_DeleteAllByMailAccount", isRunInTransaction);
        }
    }
}
