/*
 * Queries and maintains an account's black list rows, both the user's own (IsGlobal 0) and the
 * server's, and decides whether an incoming mail is blocked. GetLocal narrows own rows by key
 * type, and its public callers either drop deleted rows (Status -1) for display or keep them so a
 * deleted key can be found again. IsBlackList reads own and server rows together with the
 * account's white list.
 */
using Branenor.Portable.Common.Enum;
using Branenor.Portable.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Branenor.Portable.Business
{
    /// <summary>
    /// 黑名单。IsGlobal 0 is the user's own list, other values come from the server; isUpload 0 is not uploaded yet.
    /// </summary>
    public class BlackEmaillistBLL : BaseBLL<BlackEmaillist>
    {
        /// <summary>
        /// IsGlobal is tested in the repository query and the key type afterwards on the fetched
        /// rows.
        /// </summary>
        private List<BlackEmaillist> GetLocal(string mailAccount, params BlackKeyType[] keyTypes)
        {
            return LogHelper.OperateList(() => _repository.GetList<BlackEmaillist>(b => b.MailAccount == mailAccount && b.IsGlobal == 0).Where(b => keyTypes.Contains(b.KeyType)).ToList(), "BlackEmaillistBLL_GetLocal");
        }

        public List<BlackEmaillist> GetLocalEmails(string mailAccount)
        {
            // Address and domain rows share one list; the null-conditional passes a null from
            // GetLocal through as null.
            return GetLocal(mailAccount, BlackKeyType.EmailAddress, BlackKeyType.Domain)?.Where(b => b.Status != -1).ToList();
        }

        /// <summary>
        /// Deleted rows (Status -1) included: adding a deleted entry again brings its row back.
        /// </summary>
        public BlackEmaillist GetLocalEmail(string mailAccount, string key)
        {
            return GetLocal(mailAccount, BlackKeyType.EmailAddress, BlackKeyType.Domain)?.FirstOrDefault(b => b.Key == key);
        }

        public List<BlackEmaillist> GetLocalKeywords(string mailAccount)
        {
            return GetLocal(mailAccount, BlackKeyType.Keyword)?.Where(b => b.Status != -1).ToList();
        }

        public BlackEmaillist GetLocalKeyword(string mailAccount, string key)
        {
            return GetLocal(mailAccount, BlackKeyType.Keyword)?.FirstOrDefault(b => b.Key == key);
        }

        public List<BlackEmaillist> GetCloudBlackList(string mailAccount)
        {
            // Every server row of the account, of any key type or Status.
            return LogHelper.OperateList(() => _repository.GetList<BlackEmaillist>(b => b.MailAccount == mailAccount && b.IsGlobal != 0), "BlackEmaillistBLL_GetCloudBlackList");
        }

        public BlackEmaillist GetCloudBlackListBykey(string mailAccount, string key)
        {
            return LogHelper.OperateT(() => _repository.Get<BlackEmaillist>(b => b.MailAccount == mailAccount && b.IsGlobal != 0 && b.Key == key), "BlackEmaillistBLL_GetCloudBlackListBykey");
        }

        public BlackEmaillist BlackEmaillistType(string mailAccount, string key, BlackKeyType keyType)
        {
            // Looks in own and server rows and ignores Status, so deleted rows are found too.
            return LogHelper.OperateT(() => _repository.Get<BlackEmaillist>(b => b.MailAccount == mailAccount && b.Key == key && b.KeyType == keyType), "BlackEmaillistBLL_BlackEmaillistType");
        }

        public List<BlackEmaillist> GetUpLoadBlackList(string mailAccount)
        {
            // Rows still to upload, of any IsGlobal value and any Status, deleted rows included.
            return LogHelper.OperateList(() => _repository.GetList<BlackEmaillist>(b => b.MailAccount == mailAccount && b.isUpload == 0), "BlackEmaillistBLL_GetUpLoadBlackList");
        }

        public List<BlackEmaillist> GetUploaBlackListByOK(string mailAccount)
        {
            return LogHelper.OperateList(() => _repository.GetList<BlackEmaillist>(b => b.MailAccount == mailAccount && b.isUpload != 0), "BlackEmaillistBLL_GetUploaBlackListByOK");
        }

        /// <summary>
        /// Whether a mail from mailAddress (sent from ip, with keyword) is blocked by a row in force
        /// (Status 1): type 1 by its address or domain, 3 by its IP, 2 by a keyword; 0 when not, and
        /// 0 for a sender (address or its @domain) in force in the account's white list.
        /// </summary>
        public bool IsBlackList(string mailAccount, string mailAddress, string ip, string keyword, out int type)
        {
            // Set first because the out parameter must be assigned on every path, the white list
            // return included.
            type = 0;
            var rows = LogHelper.OperateList(() => _repository.GetList<BlackEmaillist>(b => b.MailAccount == mailAccount && b.Status == 1), "BlackEmaillistBLL_IsBlackList") ?? new List<BlackEmaillist>();
            var address = (mailAddress ?? string.Empty).ToLowerInvariant();
            var domain = address.Contains("@") ? address.Substring(address.IndexOf('@')) : null;
            // A key matches the domain written either way, "@mail.example.com" as it is or
            // "mail.example.com" once '@' is prefixed.
            bool IsDomain(string key) => domain != null && (key?.ToLowerInvariant() == domain || "@" + key?.ToLowerInvariant() == domain);
            var white = LogHelper.OperateList(() => _repository.GetList<WhiteList>(w => w.MailAccount == mailAccount && w.Status == 1), "BlackEmaillistBLL_IsBlackList") ?? new List<WhiteList>();
            // The white list is checked before any black row, so a listed sender is not blocked
            // even by IP or keyword.
            if (white.Any(w => w.WhiteName?.ToLowerInvariant() == address || IsDomain(w.WhiteName)))
            {
                return false;
            }
            // Address and domain rows are tested alike, and rows was not filtered on IsGlobal, so
            // own and server rows both count.
            if (rows.Any(b => (b.KeyType == BlackKeyType.EmailAddress || b.KeyType == BlackKeyType.Domain)
                && (b.Key?.ToLowerInvariant() == address || IsDomain(b.Key))))
            {
                type = 1;
            }
            else if (!string.IsNullOrEmpty(ip) && rows.Any(b => b.KeyType == BlackKeyType.IP && b.Key == ip))
            {
                // The IP must equal the key exactly; this runs only when no address row matched,
                // so type reports the first hit in that order.
                type = 3;
            }
            else if (!string.IsNullOrEmpty(keyword) && rows.Any(b => b.KeyType == BlackKeyType.Keyword && !string.IsNullOrEmpty(b.Key) && keyword.ToLowerInvariant().Contains(b.Key.ToLowerInvariant())))
            {
                // Matches when the keyword contains the key, ignoring case: key "sale" blocks "Big
                // SALE today"; empty keys are skipped since every string contains them.
                type = 2;
            }
            return type != 0;
        }

        public bool DeleteBlackByAccount(string mailAccount, bool isRunInTransaction = false)
        {
            // Removes own and server rows alike; false when the account had none.
            return LogHelper.OperateBool(() => _repository.Delete<BlackEmaillist>("MailAccount", mailAccount) > 0, "BlackEmaillistBLL_DeleteBlackByAccount", isRunInTransaction);
        }
    }
}
