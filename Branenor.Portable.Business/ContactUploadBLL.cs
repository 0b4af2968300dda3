/*
 * Reads and deletes the stored contact upload and download record of one mail account, matched on
 * MailAccount. Each repository call runs inside a LogHelper call with its own operation name.
 */
using Branenor.Portable.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Branenor.Portable.Business
{
    /// <summary>
    /// 联系人上传下载时间
    /// </summary>
    public class ContactUploadBLL : BaseBLL<ContactUploadInfo>
    {
        public ContactUploadInfo GetByMailAccount(string mailAccount)
        {
            return LogHelper.OperateT(() => _repository.Get<ContactUploadInfo>(c => c.MailAccount == mailAccount), "ContactUploadBLL_GetByMailAccount");
        }

        public bool DeleteByMailAccount(string mailAccount, bool isRunInTransaction = false)
        {
            // Returns true only when at least one row was removed; isRunInTransaction is handed to
            // LogHelper unchanged.
            return LogHelper.OperateBool(() => _repository.Delete<ContactUploadInfo>("MailAccount", mailAccount) > 0, "ContactUploadBLL_DeleteByMailAccount", isRunInTransaction);
        }
    }
}
