/*
 * Queries the per-protocol mail server rows, either all rows for a domain or one row by host name.
 */
using Branenor.Portable.Model;
using Branenor.Portable.Common.Enum.Mail;
using Branenor.Portable.DataAccess;
using System.Collections.Generic;

namespace Branenor.Portable.Business
{
    /// <summary>
    /// 邮件服务配置信息
    /// </summary>
    public class MailSettingBLL : BaseBLL<MailSetting>
    {
        /// <summary>
        /// 根据域名获取所有服务
        /// </summary>
        /// <param name="server">域名</param>
        /// <returns></returns>
        public List<MailSetting> GetMailSettingListByDomain(string server)
        {
            // Returns every protocol row whose ServerDomain equals server; an error gives null,
            // not an empty list.
            return LogHelper.OperateList(() =>
            {
                return _repository.GetList<MailSetting>(r => r.ServerDomain == server);
            }, "GetMailSettingListByDomain");
        }

        /// <summary>
        /// 获取指定的第一个邮箱服务配置
        /// </summary>
        /// <param name="server">服务配置信息</param>
        /// <returns></returns>
        public MailSetting GetMailSettingByDomain(string server)
        {
            // Despite its name, this matches on the Server host field, not ServerDomain, and
            // returns the first such row or null.
            return LogHelper.OperateT(() =>
            {
                return _repository.Get<MailSetting>(r => r.Server == server);
            }, "GetMailSettingListByDomain");
        }
    }
}
