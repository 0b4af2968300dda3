/*
 * Reads and deletes a mail account's groups, matching the MailAccount column exactly.
 */
using Branenor.Portable.Model;
using System.Collections.Generic;
using Branenor.Portable.Common;
using Rentetra;
using Branenor.Portable.ViewModel;

namespace Branenor.Portable.Business
{
    public class MailGroupBLL : BaseBLL<MailGroupInfo>
    {
        /// <summary>
        /// 获取该邮箱所有分组列表
        /// </summary>
        /// <param name="mailAccount"></param>
        /// <returns></returns>
        public List<MailGroupInfo> GetAllByMailAccount(string mailAccount)
        {
            // Returns every group whose MailAccount equals the argument; groups of other accounts
            // are excluded.
            return _repository.GetList<MailGroupInfo>(r => r.MailAccount == mailAccount);
        }

        /// <summary>
        /// 删除该邮箱的所有分组
        /// </summary>
        /// <param name="mailAccount"></param>
        /// <returns></returns>
        public bool DeleteByMailAccount(string mailAccount)
        {
            // Deletes by the column name "MailAccount" and reports true only if at least one group
            // was removed, so an account with no groups yields false.
            return _repository.Delete<MailGroupInfo>("MailAccount", mailAccount) > 0;
        }
    }
}
