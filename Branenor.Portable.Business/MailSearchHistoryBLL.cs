/*
 * Reads and clears the saved mail search history of one account through the inherited repository
 * and table name. Each query runs inside a LogHelper call that is given an operation name.
 */
using Branenor.Portable.Model;
using System.Collections.Generic;

namespace Branenor.Portable.Business
{
    public class MailSearchHistoryBLL : BaseBLL<MailSearchHistoryInfo>
    {
        public List<MailSearchHistoryInfo> GetListByMailAccout(string mailAccount)
        {
            return LogHelper.OperateList(() =>
            {
                // The newest searches come first, because the results are sorted by SearchTime in
                // descending order.
                return this._repository.GetListOrderByDesc<MailSearchHistoryInfo>(t => t.MailAccount == mailAccount, t => t.SearchTime);
            }, "MailSearchHistoryBLL_GetListByMailAccout");
        }

        public MailSearchHistoryInfo GetInfoBySearchText(string mailAccount, string searchText)
        {
            return LogHelper.OperateT(() =>
            {
                // This matches both the account and the exact search text, so an earlier identical
                // search can be found.
                return this._repository.Get<MailSearchHistoryInfo>(t => t.MailAccount == mailAccount && t.SearchText == searchText);
            }, "MailSearchHistoryBLL_GetListByMailAccout");
        }

        public bool DeleteByAccount(string mailAccount)
        {
            return LogHelper.OperateBool(() =>
            {
                var sql = "delete from " + _tableName + " where MailAccount=? ";
                // The account fills the ? placeholder as a parameter. The method returns false
                // when no rows were deleted.
                return this._repository.Execute<MailSearchHistoryInfo>(sql, mailAccount) > 0;
            }, "MailSearchHistoryBLL_DeleteByAccount");
        }
    }
}
