/*
 * Stores per-domain mail server settings and seeds them once: AddConfig fills the static
 * MailConfigList through CustomMailConfig and writes it to the table only when the table is empty.
 * After that, GetMailConfig looks rows up by Domain, GetLastUpdate reports the newest UpdateTime
 * among rows with SaveType 0, and DeleteByDomain removes rows by Domain.
 */
using Branenor.Portable.Common;
using Branenor.Portable.DataAccess;
using Branenor.Portable.Model;
using Branenor.Portable.ViewModel;
using Rentetra;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Branenor.Portable.Business
{
    public partial class MailConfigBLL : BaseBLL<MailConfig>
    {
        /// <summary>
        /// 添加自定义配置
        /// </summary>
        private static List<MailConfig> MailConfigList = new List<MailConfig>();

        /// <summary>
        /// The static list doubles as a once-per-process guard: after the first call fills it,
        /// later calls skip both the fill and the table check.
        /// </summary>
        public void AddConfig()
        {
            if (MailConfigList.Count == 0)
            {
                CustomMailConfig();
                MailConfigBLL mailConfigBLL = new MailConfigBLL();
                // A table holding even one row gets none of the list's entries, so seeding never
                // mixes with existing data.
                if (mailConfigBLL.GetAll().Count == 0)
                {
                    mailConfigBLL.AddAll(MailConfigList, false);
                }
            }
        }

        /// <summary>
        /// 获取邮件配置
        /// </summary>
        /// <param name="domain"></param>
        /// <returns></returns>
        public MailConfig GetMailConfig(string domain)
        {
            return LogHelper.OperateT(() =>
            {
                return _repository.Use<MailConfig>().Get(r => r.Domain == domain);
            }, "GetMailConfig");

        }

        /// <summary>
        /// 获取最新自定义配置的更新时间
        /// </summary>
        /// <returns></returns>
        public DateTime GetLastUpdate()
        {
            return LogHelper.OperateT(() =>
            {
                // Only rows with SaveType 0 are considered, sorted by UpdateTime descending,
                // taking one row from offset 0, which is the newest.
                var list = _repository.Use<MailConfig>().GetListOrderByDesc(r => r.SaveType == 0, r => r.UpdateTime, 0, 1);
                if (list != null && list.Count > 0)
                {
                    return list.FirstOrDefault().UpdateTime;
                }
                // An empty table, or no row with SaveType 0, yields DateTime.MinValue.
                return DateTime.MinValue;
            }, "MailConfigBLL_GetLastUpdate");
        }

        /// <summary>
        /// 删除记录
        /// </summary>
        /// <param name="domain"></param>
        /// <returns></returns>
        public bool DeleteByDomain(string domain)
        {
            return LogHelper.OperateBool(() =>
            {
                var sql = $"DELETE FROM {_tableName} WHERE Domain = ?";
                return _repository.Execute<MailConfig>(sql, domain) > 0;
            }, "MailConfigBLL_DeleteByDomain");
        }
    }
}
