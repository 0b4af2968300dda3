/*
 * Reads and deletes the mail server settings stored for an account, one per protocol type.
 * GetIncomingMailServer picks the receiving server from the account's rows by a fixed protocol
 * order. Each call runs inside a LogHelper call with its own operation name.
 */
using Branenor.Portable.Common.Enum.Mail;
using Branenor.Portable.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Branenor.Portable.Business
{
    /// <summary>
    /// 收发邮件服务器：每个账户每种协议一行
    /// </summary>
    public class MailServerBLL : BaseBLL<MailServerInfo>
    {
        public List<MailServerInfo> GetListByMailAccount(string mailAccount)
        {
            return LogHelper.OperateList(() => _repository.GetList<MailServerInfo>(s => s.MailAccount == mailAccount), "MailServerBLL_GetListByMailAccount");
        }

        public MailServerInfo GetMailServer(string mailAccount, MailProtocolType serverType)
        {
            // Matches on account and protocol together, so each protocol's row is read separately.
            return LogHelper.OperateT(() => _repository.Get<MailServerInfo>(s => s.MailAccount == mailAccount && s.ServerType == serverType), "MailServerBLL_GetMailServer");
        }

        /// <summary>
        /// The receiving server: IMAP, else POP3, else Exchange.
        /// </summary>
        public MailServerInfo GetIncomingMailServer(string mailAccount)
        {
            return LogHelper.OperateT(() =>
            {
                // All the account's rows are read once and picked in memory. An account with POP3
                // and Exchange rows yields the POP3 one; with none of the three, the lambda yields
                // null.
                var servers = _repository.GetList<MailServerInfo>(s => s.MailAccount == mailAccount);
                return servers.FirstOrDefault(s => s.ServerType == MailProtocolType.IMAP)
                    ?? servers.FirstOrDefault(s => s.ServerType == MailProtocolType.POP3)
                    ?? servers.FirstOrDefault(s => s.ServerType == MailProtocolType.ExChange);
            }, "MailServerBLL_GetIncomingMailServer");
        }

        public bool DeleteByMailAccount(string mailAccount)
        {
            return LogHelper.OperateBool(() => _repository.Delete<MailServerInfo>("MailAccount", mailAccount) > 0, "MailServerBLL_DeleteByMailAccount");
        }
    }
}
