/*
 * Reads and deletes an account's whitelist rows through the repository. Rows are matched on
 * MailAccount plus WhiteName, Status or isUpload.
 */
using Branenor.Portable.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Branenor.Portable.Business
{
    /// <summary>
    /// 白名单。A row whose isUpload is 0 is not uploaded yet.
    /// </summary>
    public class WhiteListBLL : BaseBLL<WhiteList>
    {
        public WhiteList GetLocalEmail(string mailAccount, string key)
        {
            // Returns a single row for the account and name, with no Status filter, so a row
            // marked -1 can still be found.
            return LogHelper.OperateT(() => _repository.Get<WhiteList>(w => w.MailAccount == mailAccount && w.WhiteName == key), "WhiteListBLL_GetLocalEmail");
        }

        /// <summary>
        /// Same lookup as GetLocalEmail.
        /// </summary>
        public WhiteList GetWhiteListModel(string mailAccount, string key)
        {
            return GetLocalEmail(mailAccount, key);
        }

        public List<WhiteList> GetLocalEmails(string mailAccount)
        {
            // Leaves out rows whose Status is -1.
            return LogHelper.OperateList(() => _repository.GetList<WhiteList>(w => w.MailAccount == mailAccount && w.Status != -1), "WhiteListBLL_GetLocalEmails");
        }

        public List<WhiteList> GetAllNoUpload(string mailAccount)
        {
            // Has no Status filter, so rows whose Status is -1 are returned too while isUpload is
            // 0.
            return LogHelper.OperateList(() => _repository.GetList<WhiteList>(w => w.MailAccount == mailAccount && w.isUpload == 0), "WhiteListBLL_GetAllNoUpload");
        }

        public List<WhiteList> GetWhiteListByisUpload(string mailAccount)
        {
            // The complement of GetAllNoUpload: any nonzero isUpload counts as uploaded.
            return LogHelper.OperateList(() => _repository.GetList<WhiteList>(w => w.MailAccount == mailAccount && w.isUpload != 0), "WhiteListBLL_GetWhiteListByisUpload");
        }

        public bool DeleteByAccount(string mailAccount)
        {
            return LogHelper.OperateBool(() => _repository.Delete<WhiteList>("MailAccount", mailAccount) > 0, "WhiteListBLL_DeleteByAccount");
        }
    }
}
