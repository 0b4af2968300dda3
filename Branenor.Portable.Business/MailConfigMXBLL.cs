/*
 * Seeds and queries a table of mail server settings keyed by MX host name. CustomMailConfig
 * appends fifteen hard-coded MailConfigMX entries to the static MailConfigListMX, each mapping an
 * MX host to its POP, IMAP and SMTP servers and ports. AddMailConfigMX runs that fill only while
 * the list is empty and inserts the entries only when the table has no rows. GetMailConfigMX then
 * finds a row by exact host name, GetLastUpdate returns the newest UpdateTime across all rows, and
 * DeleteByDomain removes the rows for a host. CustomMailConfig appends on every call, so calling
 * it outside that guard duplicates entries in the list.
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
    /// <summary>
    /// MailConfigListMX is static, so every instance shares one seed list, and the once-only check
    /// in AddMailConfigMX holds across instances.
    /// </summary>
    public class MailConfigMXBLL : BaseBLL<MailConfigMX>
    {
        /// <summary>
        /// 添加自定义配置
        /// </summary>
        private static List<MailConfigMX> MailConfigListMX = new List<MailConfigMX>();

        /// <summary>
        /// 额外自定义域名
        /// </summary>
        public void CustomMailConfig()
        {
            //新增 godaddy
            MailConfigListMX.Add(new MailConfigMX()
            {
                Domain = "smtp.secureserver.net",
                ExchangeServer = "",
                PopServer = "pop.secureserver.net",
                PopPort = 110,
                PopPortSSL = 995,
                PopPortStart = -1,
                ImapServer = "imap.secureserver.net",
                ImapPort = -1,
                ImapPortSSL = 993,
                ImapPortStart = -1,
                SmtpServer = "smtpout.secureserver.net",
                SmtpPort = -1,
                SmtpPortSSL = 465,
                SmtpPortStart = -1,
                CreateTime = DateTime.UtcNow,
                UpdateTime = DateTime.UtcNow
            });
            // The secureserver.net hosts come in pairs per region (smtp.* and mailstore1.*) that
            // share the same POP, IMAP and SMTP servers, so a lookup by either MX name yields
            // identical settings. The ports are the standard ones: 110 for plain POP3, 995 for
            // POP3 over TLS, 993 for IMAP over TLS and 465 for SMTP over TLS.
            MailConfigListMX.Add(new MailConfigMX()
            {
                Domain = "mailstore1.secureserver.net",
                ExchangeServer = "",
                PopServer = "pop.secureserver.net",
                PopPort = 110,
                PopPortSSL = 995,
                PopPortStart = -1,
                ImapServer = "imap.secureserver.net",
                ImapPort = -1,
                ImapPortSSL = 993,
                ImapPortStart = -1,
                SmtpServer = "smtpout.secureserver.net",
                SmtpPort = -1,
                SmtpPortSSL = 465,
                SmtpPortStart = -1,
                CreateTime = DateTime.UtcNow,
                UpdateTime = DateTime.UtcNow
            });
            // The europe pair keeps the ports of the first pair, with servers under the
            // europe.secureserver.net subdomain.
            MailConfigListMX.Add(new MailConfigMX()
            {
                Domain = "smtp.europe.secureserver.net",
                ExchangeServer = "",
                PopServer = "pop.europe.secureserver.net",
                PopPort = 110,
                PopPortSSL = 995,
                PopPortStart = -1,
                ImapServer = "imap.europe.secureserver.net",
                ImapPort = -1,
                ImapPortSSL = 993,
                ImapPortStart = -1,
                SmtpServer = "smtpout.europe.secureserver.net",
                SmtpPort = -1,
                SmtpPortSSL = 465,
                SmtpPortStart = -1,
                CreateTime = DateTime.UtcNow,
                UpdateTime = DateTime.UtcNow
            });
            // Same servers as smtp.europe.secureserver.net, so either MX host maps to one
            // configuration.
            MailConfigListMX.Add(new MailConfigMX()
            {
                Domain = "mailstore1.europe.secureserver.net",
                ExchangeServer = "",
                PopServer = "pop.europe.secureserver.net",
                PopPort = 110,
                PopPortSSL = 995,
                PopPortStart = -1,
                ImapServer = "imap.europe.secureserver.net",
                ImapPort = -1,
                ImapPortSSL = 993,
                ImapPortStart = -1,
                SmtpServer = "smtpout.europe.secureserver.net",
                SmtpPort = -1,
                SmtpPortSSL = 465,
                SmtpPortStart = -1,
                CreateTime = DateTime.UtcNow,
                UpdateTime = DateTime.UtcNow
            });
            // The asia pair keeps the same ports, with servers under asia.secureserver.net.
            MailConfigListMX.Add(new MailConfigMX()
            {
                Domain = "smtp.asia.secureserver.net",
                ExchangeServer = "",
                PopServer = "pop.asia.secureserver.net",
                PopPort = 110,
                PopPortSSL = 995,
                PopPortStart = -1,
                ImapServer = "imap.asia.secureserver.net",
                ImapPort = -1,
                ImapPortSSL = 993,
                ImapPortStart = -1,
                SmtpServer = "smtpout.asia.secureserver.net",
                SmtpPort = -1,
                SmtpPortSSL = 465,
                SmtpPortStart = -1,
                CreateTime = DateTime.UtcNow,
                UpdateTime = DateTime.UtcNow
            });
            // Last secureserver.net entry; it matches smtp.asia.secureserver.net in every field
            // except Domain.
            MailConfigListMX.Add(new MailConfigMX()
            {
                Domain = "mailstore1.asia.secureserver.net",
                ExchangeServer = "",
                PopServer = "pop.asia.secureserver.net",
                PopPort = 110,
                PopPortSSL = 995,
                PopPortStart = -1,
                ImapServer = "imap.asia.secureserver.net",
                ImapPort = -1,
                ImapPortSSL = 993,
                ImapPortStart = -1,
                SmtpServer = "smtpout.asia.secureserver.net",
                SmtpPort = -1,
                SmtpPortSSL = 465,
                SmtpPortStart = -1,
                CreateTime = DateTime.UtcNow,
                UpdateTime = DateTime.UtcNow
            });

            //新增 阿里
            MailConfigListMX.Add(new MailConfigMX()
            {
                Domain = "mxn.mxhichina.com",
                ExchangeServer = "",
                PopServer = "pop3.mxhichina.com",
                PopPort = -1,
                PopPortSSL = 110,
                PopPortStart = 995,
                ImapServer = "imap.mxhichina.com",
                ImapPort = -1,
                ImapPortSSL = 993,
                ImapPortStart = -1,
                SmtpServer = "smtp.mxhichina.com",
                SmtpPort = -1,
                SmtpPortSSL = 465,
                SmtpPortStart = -1,
                CreateTime = DateTime.UtcNow,
                UpdateTime = DateTime.UtcNow
            });
            // Second mxhichina.com MX host, copying every server and port of mxn.mxhichina.com so
            // both names resolve to the same settings.
            MailConfigListMX.Add(new MailConfigMX()
            {
                Domain = "mxw.mxhichina.com",
                ExchangeServer = "",
                PopServer = "pop3.mxhichina.com",
                PopPort = -1,
                PopPortSSL = 110,
                PopPortStart = 995,
                ImapServer = "imap.mxhichina.com",
                ImapPort = -1,
                ImapPortSSL = 993,
                ImapPortStart = -1,
                SmtpServer = "smtp.mxhichina.com",
                SmtpPort = -1,
                SmtpPortSSL = 465,
                SmtpPortStart = -1,
                CreateTime = DateTime.UtcNow,
                UpdateTime = DateTime.UtcNow
            });


            //新增 google
            MailConfigListMX.Add(new MailConfigMX()
            {
                Domain = "aspmx.l.google.com",
                ExchangeServer = "",
                PopServer = "pop.gmail.com",
                PopPort = -1,
                PopPortSSL = 995,
                PopPortStart = -1,
                ImapServer = "imap.gmail.com",
                ImapPort = -1,
                ImapPortSSL = 993,
                ImapPortStart = -1,
                SmtpServer = "smtp.gmail.com",
                SmtpPort = -1,
                SmtpPortSSL = 465,
                SmtpPortStart = -1,
                CreateTime = DateTime.UtcNow,
                UpdateTime = DateTime.UtcNow
            });
            // alt1 to alt4 repeat the aspmx.l.google.com row with only Domain changed, so
            // whichever of these MX hosts a domain lists, GetMailConfigMX returns the same
            // gmail.com servers.
            MailConfigListMX.Add(new MailConfigMX()
            {
                Domain = "alt1.aspmx.l.google.com",
                ExchangeServer = "",
                PopServer = "pop.gmail.com",
                PopPort = -1,
                PopPortSSL = 995,
                PopPortStart = -1,
                ImapServer = "imap.gmail.com",
                ImapPort = -1,
                ImapPortSSL = 993,
                ImapPortStart = -1,
                SmtpServer = "smtp.gmail.com",
                SmtpPort = -1,
                SmtpPortSSL = 465,
                SmtpPortStart = -1,
                CreateTime = DateTime.UtcNow,
                UpdateTime = DateTime.UtcNow
            });
            MailConfigListMX.Add(new MailConfigMX()
            {
                Domain = "alt2.aspmx.l.google.com",
                ExchangeServer = "",
                PopServer = "pop.gmail.com",
                PopPort = -1,
                PopPortSSL = 995,
                PopPortStart = -1,
                ImapServer = "imap.gmail.com",
                ImapPort = -1,
                ImapPortSSL = 993,
                ImapPortStart = -1,
                SmtpServer = "smtp.gmail.com",
                SmtpPort = -1,
                SmtpPortSSL = 465,
                SmtpPortStart = -1,
                CreateTime = DateTime.UtcNow,
                UpdateTime = DateTime.UtcNow
            });
            MailConfigListMX.Add(new MailConfigMX()
            {
                Domain = "alt3.aspmx.l.google.com",
                ExchangeServer = "",
                PopServer = "pop.gmail.com",
                PopPort = -1,
                PopPortSSL = 995,
                PopPortStart = -1,
                ImapServer = "imap.gmail.com",
                ImapPort = -1,
                ImapPortSSL = 993,
                ImapPortStart = -1,
                SmtpServer = "smtp.gmail.com",
                SmtpPort = -1,
                SmtpPortSSL = 465,
                SmtpPortStart = -1,
                CreateTime = DateTime.UtcNow,
                UpdateTime = DateTime.UtcNow
            });
            // Last of the five gmail.com rows; as in the other four, PopPort is -1 and only the
            // SSL slots carry port numbers.
            MailConfigListMX.Add(new MailConfigMX()
            {
                Domain = "alt4.aspmx.l.google.com",
                ExchangeServer = "",
                PopServer = "pop.gmail.com",
                PopPort = -1,
                PopPortSSL = 995,
                PopPortStart = -1,
                ImapServer = "imap.gmail.com",
                ImapPort = -1,
                ImapPortSSL = 993,
                ImapPortStart = -1,
                SmtpServer = "smtp.gmail.com",
                SmtpPort = -1,
                SmtpPortSSL = 465,
                SmtpPortStart = -1,
                CreateTime = DateTime.UtcNow,
                UpdateTime = DateTime.UtcNow
            });

            //新增 qq
            MailConfigListMX.Add(new MailConfigMX()
            {
                Domain = "mxbiz1.qq.com",
                ExchangeServer = "",
                PopServer = "pop.exmail.qq.com",
                PopPort = 110,
                PopPortSSL = 995,
                PopPortStart = -1,
                ImapServer = "imap.exmail.qq.com",
                ImapPort = -1,
                ImapPortSSL = 993,
                ImapPortStart = -1,
                SmtpServer = "smtp.exmail.qq.com",
                SmtpPort = -1,
                SmtpPortSSL = 465,
                SmtpPortStart = -1,
                CreateTime = DateTime.UtcNow,
                UpdateTime = DateTime.UtcNow
            });
            // Second qq.com MX host, mirroring mxbiz1.qq.com. Its PopPort of 110 next to
            // PopPortSSL 995 follows the secureserver.net entries rather than the gmail.com ones.
            MailConfigListMX.Add(new MailConfigMX()
            {
                Domain = "mxbiz2.qq.com",
                ExchangeServer = "",
                PopServer = "pop.exmail.qq.com",
                PopPort = 110,
                PopPortSSL = 995,
                PopPortStart = -1,
                ImapServer = "imap.exmail.qq.com",
                ImapPort = -1,
                ImapPortSSL = 993,
                ImapPortStart = -1,
                SmtpServer = "smtp.exmail.qq.com",
                SmtpPort = -1,
                SmtpPortSSL = 465,
                SmtpPortStart = -1,
                CreateTime = DateTime.UtcNow,
                UpdateTime = DateTime.UtcNow
            });
        }

        /// <summary>
        /// Calling this repeatedly does at most one fill and one table check per process, because
        /// the list stays non-empty after the first call.
        /// </summary>
        public void AddMailConfigMX()
        {
            if (MailConfigListMX.Count == 0)
            {
                // The list is filled before the table check, so it is non-empty even when the
                // table already had rows and nothing gets inserted.
                CustomMailConfig();
                // GetAll and AddAll run on a separate MailConfigMXBLL instance, which sees the
                // same static list.
                var mailConfigBLL = new MailConfigMXBLL();
                // For example, on an empty table all fifteen entries are inserted, but if any row
                // exists, even one added by other means, none are.
                if (mailConfigBLL.GetAll().Count == 0)
                {
                    mailConfigBLL.AddAll(MailConfigListMX, false);
                }
            }
        }

        /// <summary>
        /// 获取邮件配置
        /// </summary>
        /// <param name="domain"></param>
        /// <returns></returns>
        public MailConfigMX GetMailConfigMX(string domain)
        {
            return LogHelper.OperateT(() =>
            {
                // Matches Domain exactly, so the caller must pass an MX host name:
                // "alt2.aspmx.l.google.com" finds its row, while "gmail.com" finds none because no
                // seeded row uses that Domain.
                return _repository.Use<MailConfigMX>().Get(r => r.Domain == domain);
            }, "GetMailConfigMX");

        }

        /// <summary>
        /// 获取最新自定义配置的更新时间
        /// </summary>
        /// <returns></returns>
        public DateTime GetLastUpdate()
        {
            return LogHelper.OperateT(() =>
            {
                // r.Id > 0 matches every row with a positive Id, so unlike
                // MailConfigBLL.GetLastUpdate there is no SaveType restriction. Sorting by
                // UpdateTime descending with offset 0 and count 1 returns only the newest row.
                var list = _repository.Use<MailConfigMX>().GetListOrderByDesc(r => r.Id > 0, r => r.UpdateTime, 0, 1);
                if (list != null && list.Count > 0)
                {
                    // Right after seeding, this is the UpdateTime that CustomMailConfig stamped
                    // with DateTime.UtcNow.
                    return list.FirstOrDefault().UpdateTime;
                }
                // An empty table yields DateTime.MinValue.
                return DateTime.MinValue;
            }, "MailConfigMXBLL_GetLastUpdate");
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
                // Domain is bound to the ? placeholder as a parameter; only the table name comes
                // from _tableName.
                var sql = $"DELETE FROM {_tableName} WHERE Domain = ?";
                // Returns true when one or more rows matched and false when none did, so deleting
                // an unknown host returns false.
                return _repository.Execute<MailConfigMX>(sql, domain) > 0;
            }, "MailConfigMXBLL_DeleteByDomain");
        }
    }
}
