/*
 * Works out the mail server settings for an email address and keeps a local cache of them in step
 * with a remote service. GetMailSetting drives the lookup. SearchMailSetting tries the per-domain
 * MailConfig table, then the MailConfigMX table keyed by the domain's preferred MX host, then
 * AutoDiscover and AutoConfig over the network. GetMailSetting then falls back to
 * MailSettingService's audit data and writes any result not already in MailConfig back to it.
 * UpdateMailConfig separately pulls changed MailConfig and MailConfigMX rows from the service, at
 * most once every four hours as tracked by a LastRun app setting, and the converters give each
 * protocol a MailSettingModel, or null when it has no server.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Xamarin.Forms;
using Rentetra.Dependencies;
using Branenor.Portable.Model;
using Branenor.Server.Service;
using Branenor.Portable.Business;
using Rentetra.SDK.Model;
using static Rentetra.Helper.XmlHelper;

namespace Rentetra.Helper
{
    public class MailConfigHelper
    {
        /// <summary>
        /// Chooses which group of columns ToMailSettingModel reads. The MailConfigMX overload has
        /// no Exchange branch, so asking it for Exchange yields null.
        /// </summary>
        public enum MailConfigType
        {
            Pop = 0,
            Imap = 1,
            Smtp = 2,
            Exchange = 3
        }

        /// <summary>
        /// Returns null for a blank address, and also when every source comes up empty.
        /// exchangeVersion is handed on to AutoDiscover, so any value it sets reaches the caller.
        /// Step messages are appended to logs.
        /// </summary>
        public MailServerSettingModel GetMailSetting(string email, string password, ref string exchangeVersion, StringBuilder logs)
        {
            if (string.IsNullOrWhiteSpace(email))
            {
                return null;
            }

            email = email.Trim().ToLowerInvariant();
            var dbId = 0;
            var result = SearchMailSetting(email, password, ref exchangeVersion, logs, out dbId);
            if (result == null)
            {
                // Reached only when the local table, the MX table and both network methods have
                // all failed.
                result = MailSettingService.GetMailConfigAudit(email);
            }

            // dbId is non-zero only when the hit came from the MailConfig table. Results from the
            // MX table, the network or the audit service are stored under the domain, so the next
            // call for that domain is answered by the first search step.
            if (result != null && dbId == 0)
            {
                try
                {
                    //存入本地数据库
                    var domain = AutodiscoverHelper.ToDomain(email);
                    var mailConfigBLL = BusinessFactory.GetInstance<MailConfigBLL>();
                    // Deleting before adding keeps at most one row per domain.
                    mailConfigBLL.DeleteByDomain(domain);

                    // ExchangeServer stays null unless the Exchange block below finds a server.
                    var mailConfig = new MailConfig()
                    {
                        Domain = domain,
                        ExchangeServer = null,
                        SaveType = 1,
                        CreateTime = DateTime.UtcNow,
                        UpdateTime = DateTime.UtcNow
                    };

                    // A protocol is copied only when it has a server name; protocols without one
                    // are left unset on the row.
                    if (result.POP3 != null && !string.IsNullOrEmpty(result.POP3.Server))
                    {
                        mailConfig.PopServer = result.POP3.Server;
                        mailConfig.PopPort = result.POP3.Port;
                        mailConfig.PopPortSSL = result.POP3.PortSSL;
                        mailConfig.PopPortStart = result.POP3.PortStart;
                    }

                    if (result.IMAP != null && !string.IsNullOrEmpty(result.IMAP.Server))
                    {
                        mailConfig.ImapServer = result.IMAP.Server;
                        mailConfig.ImapPort = result.IMAP.Port;
                        mailConfig.ImapPortSSL = result.IMAP.PortSSL;
                        mailConfig.ImapPortStart = result.IMAP.PortStart;
                    }

                    if (result.SMTP != null && !string.IsNullOrEmpty(result.SMTP.Server))
                    {
                        mailConfig.SmtpServer = result.SMTP.Server;
                        mailConfig.SmtpPort = result.SMTP.Port;
                        mailConfig.SmtpPortSSL = result.SMTP.PortSSL;
                        mailConfig.SmtpPortStart = result.SMTP.PortStart;
                    }

                    if (result.EXCHANGE != null && !string.IsNullOrEmpty(result.EXCHANGE.Server))
                    {
                        mailConfig.ExchangeServer = result.EXCHANGE.Server;
                    }

                    // Any failure while caching is swallowed, and the result found is still
                    // returned to the caller.
                    mailConfigBLL.Add(mailConfig);
                }
                catch (Exception ex)
                {
                }
            }

            return result;
        }

        /// <summary>
        /// Tries each source in turn and returns the first usable one. An exception in any step
        /// only ends that step, so the search moves on to the next. dbId reports the MailConfig row
        /// id when the first step hits.
        /// </summary>
        private MailServerSettingModel SearchMailSetting(string email, string password, ref string exchangeVersion, StringBuilder logs, out int dbId)
        {
            var domain = AutodiscoverHelper.ToDomain(email);

            var autodiscoverHelper = new MailSettingHelper();
            var dnsHelper = new DNSHepler();
            // BaseUtcOffset.Hours is the whole-hour part of the local standard offset. UTC+8
            // selects DNSLocal.DNSPod; UTC+9, or UTC+8:30 (Hours is still 8, so DNSPod as well),
            // shows the truncation; UTC+5:30 gives 5 and selects DNSLocal.Cloudflare.
            var dns = TimeZoneInfo.Local.BaseUtcOffset.Hours == 8 ? DNSLocal.DNSPod : DNSLocal.Cloudflare;
            // The out parameter must be set before any return. It stays 0 unless the local domain
            // row is found.
            dbId = 0;
            #region 1. Get local config by email
            try
            {
                logs.AppendLine("1. 查询企业邮箱配置库 " + domain);
                // The lookup is by the part after '@', so every address on a domain shares one
                // row.
                var mailConfig = BusinessFactory.GetInstance<MailConfigBLL>().GetMailConfig(domain);
                if (mailConfig != null)
                {
                    dbId = mailConfig.Id;
                    var setting = new MailServerSettingModel();
                    setting.Email = email;
                    setting.POP3 = ToMailSettingModel(mailConfig, MailConfigType.Pop);
                    setting.IMAP = ToMailSettingModel(mailConfig, MailConfigType.Imap);
                    setting.SMTP = ToMailSettingModel(mailConfig, MailConfigType.Smtp);
                    // Unlike the MX step, this step also fills EXCHANGE from the row's
                    // ExchangeServer.
                    setting.EXCHANGE = ToMailSettingModel(mailConfig, MailConfigType.Exchange);
                    logs.AppendLine(string.Format("从本地获取成功 model => {0}", setting != null));
                    return setting;
                }
            }
            catch(Exception ex)
            {
            }
            #endregion

            #region 2. Get local config by MX
            try
            {
                logs.AppendLine("2. 查询MX配置库 " + domain);
                var mxRecords = dnsHelper.LookupMX(domain, dns);
                if (mxRecords != null && mxRecords.Count > 0)
                {
                    // The MX record with the lowest PREFERENCE wins, lower-cased and with its
                    // trailing root dot removed. For example, "mx2.example.com." at 20 and
                    // "MX1.Example.com." at 10 give "mx1.example.com". The list is known to be
                    // non-empty here, so FirstOrDefault returns a record.
                    var mxt = mxRecords.OrderBy(t => t.PREFERENCE).FirstOrDefault().EXCHANGE.ToLowerInvariant().TrimEnd(new char[] { '.' });
                    var mailConfigMX = BusinessFactory.GetInstance<MailConfigMXBLL>().GetMailConfigMX(mxt);
                    if (mailConfigMX != null)
                    {
                        var setting = new MailServerSettingModel();
                        setting.Email = email;
                        // The MX table carries only POP, IMAP and SMTP, so EXCHANGE is left null
                        // in this case.
                        setting.POP3 = ToMailSettingModel(mailConfigMX, MailConfigType.Pop);
                        setting.IMAP = ToMailSettingModel(mailConfigMX, MailConfigType.Imap);
                        setting.SMTP = ToMailSettingModel(mailConfigMX, MailConfigType.Smtp);
                        logs.AppendLine(string.Format("从本地获取成功"));
                        return setting;
                    }
                }
            }
            catch(Exception ex)
            {
            }
            #endregion

            #region 3. Get config from server
            try
            {
                logs.AppendLine("3 查询 AutoDiscover / AutoConfig : " + email);
                logs.AppendLine("3.1  AutoDiscover");
                var protocols = autodiscoverHelper.GetAutodiscover(dns, email, password, ref exchangeVersion, logs);
                if (protocols != null && protocols.Count > 0)
                {
                    var result = ProtocolToMailServerSetting(email, protocols);
                    // An AutoDiscover answer is accepted only if at least one of the four
                    // protocols ended up with a server.
                    if (result != null && (result.SMTP != null || result.IMAP != null || result.POP3 != null || result.EXCHANGE != null))
                    {
                        logs.AppendLine(string.Format("从 AutoDiscover 获取成功 model = {0}", result != null));
                        return result;
                    }
                }

                logs.AppendLine("3.2 AutoConfig");
                var autoconfig = autodiscoverHelper.GetAutoconfig(dns, email, password, logs);
                if (autoconfig != null)
                {
                    var result = AutoConfigToMailServerSetting(email, autoconfig);
                    // AutoConfigToMailServerSetting returns an object for any non-null input, so
                    // an AutoConfig answer is accepted even if all its protocols are null.
                    if (result != null)
                    {
                        logs.AppendLine(string.Format("从 AutoConfig 获取成功 model = {0}", result != null));
                        return result;
                    }
                }
            }
            catch (Exception ex)
            {
                // This is the only step whose exceptions are written to logs.
                logs.AppendLine("异常: " + ex.ToString());
            }
            #endregion

            return null;
        }
        #region sql

        /// <summary>
        /// Pulls updated cache rows from the service for the default account. The LastRun setting
        /// limits this to once per four hours. Every exception ends up swallowed.
        /// </summary>
        public void UpdateMailConfig()
        {
            try
            {
                try
                {
                    var isUpdate = true;
                    var lastRunDate = DateTime.MinValue;
                    AppSettingsInfo appSetting = null;
                    var appSettingsBLL = BusinessFactory.GetInstance<Branenor.Portable.Business.AppSettingsBLL>();
                    appSetting = appSettingsBLL.GetBySettingType(Branenor.Portable.Common.Enum.AppSettingsType.LastRun);
                    // On the first run the setting is created with the current time, and isUpdate
                    // is cleared so the four-hour check below cannot stop this run.
                    if (appSetting == null)
                    {
                        isUpdate = false;
                        appSetting = new AppSettingsInfo();
                        appSetting.ItemText = Branenor.Portable.Common.Enum.AppSettingsType.LastRun;
                        appSetting.ItemValue = DateTime.Now.ToString();
                        appSettingsBLL.Add(appSetting);
                    }

                    // LastRun is written with DateTime.Now.ToString and read back with TryParse,
                    // both in the current culture. A run 3 hours after LastRun returns here; after
                    // 5 hours the sync continues. If parsing fails, no throttling applies and the
                    // sync proceeds.
                    if (DateTime.TryParse(appSetting.ItemValue, out lastRunDate))
                    {
                        var ts = DateTime.Now - lastRunDate;
                        if (isUpdate && ts.TotalHours < 4)
                        {
                            return;
                        }
                    }

                    // Stamps the current time before syncing, so a sync that later fails still
                    // counts as a run.
                    if (appSetting != null && appSetting.Id > 0)
                    {
                        appSetting.ItemValue = DateTime.Now.ToString();
                        appSettingsBLL.Update(appSetting);
                    }
                }
                catch (Exception ex)
                {

                }


                var mailConfigBLL = BusinessFactory.GetInstance<MailConfigBLL>();
                var mailConfigMXBLL = BusinessFactory.GetInstance<MailConfigMXBLL>();
                var mailConfigDate = mailConfigBLL.GetLastUpdate();
                var mailConfigMXDate = mailConfigMXBLL.GetLastUpdate();

                // GetLastUpdate returning DateTime.MinValue for either table stops the sync. Only
                // tables that already hold rows are updated incrementally.
                if (mailConfigDate == DateTime.MinValue || mailConfigMXDate == DateTime.MinValue)
                {
                    return;
                }
                

                // The service call is keyed by the default account, so nothing is fetched without
                // one.
                var account = Comm.CurrentApp.DefaultAccountModel?.MailAccount;
                if (string.IsNullOrWhiteSpace(account)) return;

                IList<SDK.Model.ConfigModel> mailConfigs = new List<SDK.Model.ConfigModel>();
                IList<SDK.Model.ConfigMXModel> mailConfigMXs = new List<SDK.Model.ConfigMXModel>();

                // Only rows changed since each table's latest UpdateTime are requested; the two
                // dates go to the service as given.
                MailSettingService.GetMailConfig(account, mailConfigDate, mailConfigMXDate, out mailConfigs, out mailConfigMXs);

                if (mailConfigs != null && mailConfigs.Count > 0)
                {
                    var mailConfigList = new List<MailConfig>();
                    foreach (var model in mailConfigs)
                    {
                        // Each incoming domain's old rows are deleted at once, while the new rows
                        // are added together after the loop. If two incoming models share a
                        // domain, both new rows are added.
                        mailConfigBLL.DeleteByDomain(model.Domain);
                        // UpdateTime keeps the server's value, because GetLastUpdate reads it as
                        // the next sync point. CreateTime is local UTC.
                        mailConfigList.Add(new MailConfig()
                        {
                            ExchangeServer = model.ExchangeServer,
                            Domain = model.Domain,
                            PopServer = model.PopServer,
                            PopPort = model.PopPort,
                            PopPortSSL = model.PopPortSSL,
                            PopPortStart = model.PopPortStart,
                            ImapServer = model.ImapServer,
                            ImapPort = model.ImapPort,
                            ImapPortSSL = model.ImapPortSSL,
                            ImapPortStart = model.ImapPortStart,
                            SmtpServer = model.SmtpServer,
                            SmtpPort = model.SmtpPort,
                            SmtpPortSSL = model.SmtpPortSSL,
                            SmtpPortStart = model.SmtpPortStart,
                            CreateTime = DateTime.UtcNow,
                            UpdateTime = model.UpdateTime
                        });
                    }

                    mailConfigBLL.AddAll(mailConfigList);
                }

                if (mailConfigMXs != null && mailConfigMXs.Count > 0)
                {
                    var mailConfigMXList = new List<MailConfigMX>();
                    foreach (var model in mailConfigMXs)
                    {
                        // The MX table gets the same replace-by-domain treatment; here Domain is
                        // the MX host name that the search step looks up.
                        mailConfigMXBLL.DeleteByDomain(model.Domain);
                        mailConfigMXList.Add(new MailConfigMX()
                        {
                            Domain = model.Domain,
                            PopServer = model.PopServer,
                            PopPort = model.PopPort,
                            PopPortSSL = model.PopPortSSL,
                            PopPortStart = model.PopPortStart,
                            ImapServer = model.ImapServer,
                            ImapPort = model.ImapPort,
                            ImapPortSSL = model.ImapPortSSL,
                            ImapPortStart = model.ImapPortStart,
                            SmtpServer = model.SmtpServer,
                            SmtpPort = model.SmtpPort,
                            SmtpPortSSL = model.SmtpPortSSL,
                            SmtpPortStart = model.SmtpPortStart,
                            CreateTime = DateTime.UtcNow,
                            UpdateTime = model.UpdateTime
                        });
                    }

                    mailConfigMXBLL.AddAll(mailConfigMXList);
                }
            }
            catch (Exception ex)
            {

            }
        }
        #endregion

        /// <summary>
        /// Copies one protocol's columns from an MX row. A null row gives null, and so does
        /// Exchange or any protocol whose server is empty.
        /// </summary>
        private MailSettingModel ToMailSettingModel(MailConfigMX mailConfigMX, MailConfigType type)
        {
            if (mailConfigMX == null)
            {
                return null;
            }

            var result = new MailSettingModel();
            if (type == MailConfigType.Pop)
            {
                result.Server = mailConfigMX.PopServer;
                result.Port = mailConfigMX.PopPort;
                result.PortSSL = mailConfigMX.PopPortSSL;
                result.PortStart = mailConfigMX.PopPortStart;
            }
            else if (type == MailConfigType.Imap)
            {
                result.Server = mailConfigMX.ImapServer;
                result.Port = mailConfigMX.ImapPort;
                result.PortSSL = mailConfigMX.ImapPortSSL;
                result.PortStart = mailConfigMX.ImapPortStart;
            }
            else if (type == MailConfigType.Smtp)
            {
                result.Server = mailConfigMX.SmtpServer;
                result.Port = mailConfigMX.SmtpPort;
                result.PortSSL = mailConfigMX.SmtpPortSSL;
                result.PortStart = mailConfigMX.SmtpPortStart;
            }

            // Null rather than an empty model lets callers treat a missing protocol as "not
            // configured".
            if (string.IsNullOrEmpty(result.Server))
            {
                return null;
            }

            return result;
        }

        /// <summary>
        /// Same mapping as the MX overload, plus Exchange, which carries only a server name.
        /// </summary>
        private MailSettingModel ToMailSettingModel(MailConfig mailConfig, MailConfigType type)
        {
            if (mailConfig == null)
            {
                return null;
            }

            var result = new MailSettingModel();
            if (type == MailConfigType.Pop)
            {
                result.Server = mailConfig.PopServer;
                result.Port = mailConfig.PopPort;
                result.PortSSL = mailConfig.PopPortSSL;
                result.PortStart = mailConfig.PopPortStart;
            }
            else if (type == MailConfigType.Imap)
            {
                result.Server = mailConfig.ImapServer;
                result.Port = mailConfig.ImapPort;
                result.PortSSL = mailConfig.ImapPortSSL;
                result.PortStart = mailConfig.ImapPortStart;
            }
            else if (type == MailConfigType.Smtp)
            {
                result.Server = mailConfig.SmtpServer;
                result.Port = mailConfig.SmtpPort;
                result.PortSSL = mailConfig.SmtpPortSSL;
                result.PortStart = mailConfig.SmtpPortStart;
            }
            else if (type == MailConfigType.Exchange)
            {
                result.Server = mailConfig.ExchangeServer;
            }

            if (string.IsNullOrEmpty(result.Server))
            {
                return null;
            }

            return result;
        }

        /// <summary>
        /// Builds the settings from AutoDiscover protocol entries. Null protocols give a model with
        /// only Email set.
        /// </summary>
        public MailServerSettingModel ProtocolToMailServerSetting(string email, IList<XmlHelper.Protocol> protocols)
        {
            var result = new MailServerSettingModel();
            result.Email = email;
            var domain = AutodiscoverHelper.ToDomain(email);
            if (protocols == null)
            {
                return result;
            }

            // Type is compared case-insensitively, and the first entry of each type wins.
            var protocolSMTP = protocols.FirstOrDefault(t => t.Type.ToLowerInvariant() == "smtp");
            var protocolIMAP = protocols.FirstOrDefault(t => t.Type.ToLowerInvariant() == "imap");
            var protocolPOP3 = protocols.FirstOrDefault(t => t.Type.ToLowerInvariant() == "pop3");
            var protocolExchage = protocols.FirstOrDefault(t => t.Type.ToLowerInvariant() == "exchange");
            // "expr" entries stand in for Exchange when no entry has type "exchange".
            if (protocolExchage == null)
            {
                protocolExchage = protocols.FirstOrDefault(t => t.Type.ToLowerInvariant() == "expr");
            }

            var smtp_ = AutodiscoverHelper.ProtocolToMailSetting(protocolSMTP);
            var imap_ = AutodiscoverHelper.ProtocolToMailSetting(protocolIMAP);
            var pop3_ = AutodiscoverHelper.ProtocolToMailSetting(protocolPOP3);
            var exchange_ = AutodiscoverHelper.ProtocolToMailSetting(protocolExchage);

            // A converted protocol with a blank server is dropped, so the property stays null.
            if (smtp_ != null && !string.IsNullOrWhiteSpace(smtp_.Server))
            {
                result.SMTP = smtp_;
            }

            if (imap_ != null && !string.IsNullOrWhiteSpace(imap_.Server))
            {
                result.IMAP = imap_;
            }

            if (pop3_ != null && !string.IsNullOrWhiteSpace(pop3_.Server))
            {
                result.POP3 = pop3_;
            }

            if (exchange_ != null && !string.IsNullOrWhiteSpace(exchange_.Server))
            {
                result.EXCHANGE = exchange_;
            }

            return result;
        }

        /// <summary>
        /// Maps AutoConfig hosts and ports through AutodiscoverHelper. A null input gives a model
        /// with only Email set.
        /// </summary>
        private MailServerSettingModel AutoConfigToMailServerSetting(string email, MailAutoConfig autoConfig)
        {
            var result = new MailServerSettingModel();
            result.Email = email;
            var domain = AutodiscoverHelper.ToDomain(email);
            if (autoConfig == null)
            {
                return result;
            }

            result.IMAP = AutodiscoverHelper.AutoConfigToMailSetting(autoConfig.ImapHost, autoConfig.ImapPort, autoConfig.ImapPortSSL, autoConfig.ImapPortTLS);
            result.POP3 = AutodiscoverHelper.AutoConfigToMailSetting(autoConfig.PopHost, autoConfig.PopPort, autoConfig.PopPortSSL, autoConfig.PopPortTLS);
            result.SMTP = AutodiscoverHelper.AutoConfigToMailSetting(autoConfig.SmtpHost, autoConfig.SmtpPort, autoConfig.SmtpPortSSL, autoConfig.SmtpPortTLS);
            // AutoConfig gives Exchange a host only, so -1 is passed for each port.
            result.EXCHANGE = AutodiscoverHelper.AutoConfigToMailSetting(autoConfig.ExchageHost, -1, -1, -1);

            return result;
        }

        /// <summary>
        /// Reads only the local MailConfig row, with no MX or network lookup. Returns null when the
        /// domain has no row.
        /// </summary>
        public MailServerSettingModel GetLocalSetting(string email)
        {
            var domain = ToDomain(email);
            var mailConfigBLL = BusinessFactory.GetInstance<MailConfigBLL>();
            var mailConfig = mailConfigBLL.GetMailConfig(domain);
            if (mailConfig != null)
            {
                var setting = new MailServerSettingModel();
                setting.Email = email;
                setting.POP3 = ToMailSettingModel(mailConfig, MailConfigType.Pop);
                setting.IMAP = ToMailSettingModel(mailConfig, MailConfigType.Imap);
                setting.SMTP = ToMailSettingModel(mailConfig, MailConfigType.Smtp);
                setting.EXCHANGE = ToMailSettingModel(mailConfig, MailConfigType.Exchange);
                return setting;
            }

            return null;
        }

        /// <summary>
        /// Builds guessed host names from a domain that is used as given, with no trimming or
        /// lower-casing. Email is set to that domain.
        /// </summary>
        public MailServerSettingModel GetDefault(string domain)
        {
            return new MailServerSettingModel()
            {
                Email = domain,
                IMAP = new MailSettingModel() { Server = "imap." + domain, Port = 143, PortSSL = 993, PortStart = 143 },
                POP3 = new MailSettingModel() { Server = "pop." + domain, Port = 110, PortSSL = 995, PortStart = 110 },
                SMTP = new MailSettingModel() { Server = "smtp." + domain, Port = 25, PortSSL = 465, PortStart = 587 },
                EXCHANGE = new MailSettingModel() { Server = "mail." + domain }
            };
        }

        public MailServerSettingModel GetDefaultSetting(string email)
        {
            var domain = ToDomain(email);
            return new MailServerSettingModel()
            {
                Email = domain,
                IMAP = new MailSettingModel() { Server = "imap." + domain, Port = 143, PortSSL = 993, PortStart = 143 },
                POP3 = new MailSettingModel() { Server = "pop." + domain, Port = 110, PortSSL = 995, PortStart = 110 },
                SMTP = new MailSettingModel() { Server = "smtp." + domain, Port = 25, PortSSL = 465, PortStart = 587 },
                EXCHANGE = new MailSettingModel() { Server = "mail." + domain }
            };
        }

        public static string ToDomain(string email)
        {
            var domain = email.Trim().ToLowerInvariant();
            if (!string.IsNullOrEmpty(domain) && domain.Contains("@"))
            {
                domain = domain.Substring(domain.IndexOf('@') + 1);
            }

            return domain;
        }
    }
}
