/*
 * Keeps per-domain mail server configuration in two stores: header rows keyed by domain that hold
 * its Email, and per-protocol rows (IMAP, POP3, SMTP, EXCHANGE) that hold host and ports.
 * GetDomainServer reads both and assembles a MailServerSettingModel. ValidateServerDomain does the
 * reverse: it updates protocol rows that already exist and adds missing ones, or, when the domain
 * is new, creates the header and all given protocols through addDomainInfo. GetDefault builds
 * conventional host names and ports for a domain without touching storage. MailSettingBLL
 * instances are created per call to reach the protocol rows.
 */
using Branenor.Portable.Common.Enum.Mail;
using Branenor.Portable.Model;
using Rentetra.SDK.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Branenor.Portable.Business
{
    /// <summary>
    /// 邮件服务器配置信息
    /// </summary>
    public class MailServerSettingBLL : BaseBLL<MailServerSetting>
    {
        /// <summary>
        /// 缓存邮箱服务信息
        /// </summary>
        private static Dictionary<string, MailServerSettingModel> ServerList = new Dictionary<string, MailServerSettingModel>();

        #region privateMethod


        /// <summary>
        /// 增加域名信息
        /// </summary>
        /// <param name="mailServersettingmodel"></param>
        /// <param name="server"></param>
        private void addDomainInfo(MailServerSettingModel mailServersettingmodel, string server)
        {
            // Writes the header row first and adds protocol rows only if that insert reports
            // success, so a failed header insert writes no protocol rows.
            MailSettingBLL mailsetbll = new MailSettingBLL();
            MailServerSettingBLL serverbll = new MailServerSettingBLL();
            MailServerSetting serversetmodel = new MailServerSetting()
            {
                ServerDomain = server,
                Email = mailServersettingmodel.Email
            };
            if (serverbll.Add(serversetmodel, false))
            {
                // Each non-null protocol becomes its own row, tagged with the trimmed domain and
                // its protocol type; null protocols are skipped. The results of these inserts are
                // not checked.
                if (mailServersettingmodel.IMAP != null)
                {
                    mailsetbll.Add(AddMailSetting(mailServersettingmodel.IMAP, server.Trim(), MailProtocolType.IMAP), false);
                }
                if (mailServersettingmodel.POP3 != null)
                {
                    mailsetbll.Add(AddMailSetting(mailServersettingmodel.POP3, server.Trim(), MailProtocolType.POP3), false);
                }
                if (mailServersettingmodel.SMTP != null)
                {
                    mailsetbll.Add(AddMailSetting(mailServersettingmodel.SMTP, server.Trim(), MailProtocolType.SMTP), false);
                }
                if (mailServersettingmodel.EXCHANGE != null)
                {
                    // EXCHANGE rows carry whatever ports the model holds; GetDefault leaves them
                    // unset.
                    mailsetbll.Add(AddMailSetting(mailServersettingmodel.EXCHANGE, server.Trim(), MailProtocolType.EXCHANGE), false);
                }
            }
        }
        private MailSetting AddMailSetting(MailSettingModel mailServersettingmodel, string ServerDomain, MailProtocolType type)
        {
            // Returns null for a missing protocol. Otherwise it copies the six connection fields
            // and stamps the row with the domain and protocol type, leaving Id unset.
            if (mailServersettingmodel == null)
            {
                return null;
            }
            return new MailSetting()
            {
                IsFixed = mailServersettingmodel.IsFixed,
                IsUserSuccess = mailServersettingmodel.IsUserSuccess,
                Port = mailServersettingmodel.Port,
                PortSSL = mailServersettingmodel.PortSSL,
                PortStart = mailServersettingmodel.PortStart,
                Server = mailServersettingmodel.Server,
                ServerDomain = ServerDomain,
                ServerType = type
            };
        }
        /// <summary>
        /// 获取域名配置信息
        /// </summary>
        /// <param name="server">域名</param>
        /// <returns></returns>
        public MailServerSettingModel GetDomainServer(string server)
        {
            MailSettingBLL mailsetbll = new MailSettingBLL();
            MailServerSettingBLL serverbll = new MailServerSettingBLL();
            // server must be non-null, because it is trimmed here before any lookup and outside
            // any error wrapper.
            MailServerSetting model = GetMailSettingByDomain(server.Trim());
            // Protocol rows are read with the trimmed domain, matching how addDomainInfo stores
            // them.
            List<MailSetting> list = mailsetbll.GetMailSettingListByDomain(server.Trim());
            // A domain counts as configured only when both the header row and at least one
            // protocol row exist; otherwise the result is null.
            if (model != null && list != null && list.Count > 0)
            {
                MailServerSettingModel serverSetting = new MailServerSettingModel()
                {
                    Email = model.Email
                };

                // If storage holds several rows of one protocol, only the first one returned is
                // used.
                MailSetting EXCHANGE_Setting = GetModel(list, MailProtocolType.EXCHANGE);
                MailSetting IMAP_Setting = GetModel(list, MailProtocolType.IMAP);
                MailSetting POP3_Setting = GetModel(list, MailProtocolType.POP3);
                MailSetting SMTP_Setting = GetModel(list, MailProtocolType.SMTP);
                // Each protocol starts as whatever a freshly built MailServerSettingModel holds
                // for it. It is replaced only when a stored row exists, so absent protocols keep
                // those construction values.
                MailSettingModel exchangemodel = new MailServerSettingModel().EXCHANGE;
                MailSettingModel imapmodel = new MailServerSettingModel().IMAP;
                MailSettingModel pop3model = new MailServerSettingModel().POP3;
                MailSettingModel smtpmodel = new MailServerSettingModel().SMTP;
                if (EXCHANGE_Setting != null)
                {
                    // Stored rows are copied field by field into fresh models, so the returned
                    // object shares no instance with the storage entities.
                    exchangemodel = new MailSettingModel()
                    {
                        IsFixed = EXCHANGE_Setting.IsFixed,
                        IsUserSuccess = EXCHANGE_Setting.IsUserSuccess,
                        Port = EXCHANGE_Setting.Port,
                        PortSSL = EXCHANGE_Setting.PortSSL,
                        PortStart = EXCHANGE_Setting.PortStart,
                        Server = EXCHANGE_Setting.Server
                    };
                }
                if (IMAP_Setting != null)
                {
                    imapmodel = new MailSettingModel()
                    {
                        IsFixed = IMAP_Setting.IsFixed,
                        IsUserSuccess = IMAP_Setting.IsUserSuccess,
                        Port = IMAP_Setting.Port,
                        PortSSL = IMAP_Setting.PortSSL,
                        PortStart = IMAP_Setting.PortStart,
                        Server = IMAP_Setting.Server
                    };
                }
                if (POP3_Setting != null)
                {
                    pop3model = new MailSettingModel()
                    {
                        IsFixed = POP3_Setting.IsFixed,
                        IsUserSuccess = POP3_Setting.IsUserSuccess,
                        Port = POP3_Setting.Port,
                        PortSSL = POP3_Setting.PortSSL,
                        PortStart = POP3_Setting.PortStart,
                        Server = POP3_Setting.Server
                    };
                }
                if (SMTP_Setting != null)
                {
                    smtpmodel = new MailSettingModel()
                      {
                          IsFixed = SMTP_Setting.IsFixed,
                          IsUserSuccess = SMTP_Setting.IsUserSuccess,
                          Port = SMTP_Setting.Port,
                          PortSSL = SMTP_Setting.PortSSL,
                          PortStart = SMTP_Setting.PortStart,
                          Server = SMTP_Setting.Server
                      };
                }
                // The result carries Email from the header row and the four protocol models;
                // ServerDomain and ServerType are not part of it.
                serverSetting.EXCHANGE = exchangemodel;
                serverSetting.IMAP = imapmodel;
                serverSetting.POP3 = pop3model;
                serverSetting.SMTP = smtpmodel;
                return serverSetting;
            }
            return null;
        }
        /// <summary>
        /// 验证域名服务器是否存在,不存在新加
        /// </summary>
        /// <param name="model">服务器model</param>
        /// <param name="server">域名</param>
        public void ValidateServerDomain(MailServerSettingModel model, string server)
        {
            MailSettingBLL mailsetbll = new MailSettingBLL();
            MailServerSettingBLL serverbll = new MailServerSettingBLL();
            // Any exception in the checks and writes below is swallowed, so the method returns
            // normally and nothing here undoes writes already made. A failed protocol lookup that
            // returns null makes GetModel throw and ends the method here.
            try
            {
                // Whether the domain is new is decided by the header row alone. When it exists,
                // its Email is left as stored and only protocol rows change.
                if (GetMailSettingByDomain(server) != null)
                {
                    List<MailSetting> list = mailsetbll.GetMailSettingListByDomain(server.Trim());
                    MailSetting EXCHANGE_Setting = GetModel(list, MailProtocolType.EXCHANGE);
                    MailSetting IMAP_Setting = GetModel(list, MailProtocolType.IMAP);
                    MailSetting POP3_Setting = GetModel(list, MailProtocolType.POP3);
                    MailSetting SMTP_Setting = GetModel(list, MailProtocolType.SMTP);
                    // For each protocol, stored row plus incoming data means the row is
                    // overwritten in place. No stored row plus incoming data means a row is added.
                    // Null incoming data leaves storage as it is. For example, stored IMAP and
                    // SMTP with incoming IMAP and POP3 gives an updated IMAP, a new POP3 and an
                    // unchanged SMTP.
                    if (EXCHANGE_Setting != null)
                    {
                        if (model.EXCHANGE != null)
                        {
                            MailSetting exchangemodel = new MailSetting()
                            {
                                Id = EXCHANGE_Setting.Id,
                                IsFixed = model.EXCHANGE.IsFixed,
                                IsUserSuccess = model.EXCHANGE.IsUserSuccess,
                                Port = model.EXCHANGE.Port,
                                PortSSL = model.EXCHANGE.PortSSL,
                                PortStart = model.EXCHANGE.PortStart,
                                Server = model.EXCHANGE.Server,
                                ServerDomain = server,
                                ServerType = MailProtocolType.EXCHANGE
                            };
                            // The update carries the stored Id with the incoming values, so it
                            // targets the existing row rather than adding a duplicate.
                            mailsetbll.Update(exchangemodel, false);
                        }
                    }
                    else
                    {
                        if (model.EXCHANGE != null)
                        {
                            // AddMailSetting cannot return null here, since model.EXCHANGE was
                            // just checked.
                            mailsetbll.Add(AddMailSetting(model.EXCHANGE, server.Trim(), MailProtocolType.EXCHANGE), false);
                        }
                    }
                    if (IMAP_Setting != null)
                    {
                        if (model.IMAP != null)
                        {
                            MailSetting imapmodel = new MailSetting()
                            {
                                Id = IMAP_Setting.Id,
                                IsFixed = model.IMAP.IsFixed,
                                IsUserSuccess = model.IMAP.IsUserSuccess,
                                Port = model.IMAP.Port,
                                PortSSL = model.IMAP.PortSSL,
                                PortStart = model.IMAP.PortStart,
                                Server = model.IMAP.Server,
                                ServerDomain = server,
                                ServerType = MailProtocolType.IMAP
                            };
                            mailsetbll.Update(imapmodel, false);
                        }
                    }
                    else
                    {
                        if (model.IMAP != null)
                        {
                            mailsetbll.Add(AddMailSetting(model.IMAP, server.Trim(), MailProtocolType.IMAP), false);
                        }
                    }
                    if (POP3_Setting != null)
                    {
                        if (model.POP3 != null)
                        {
                            MailSetting pop3model = new MailSetting()
                            {
                                Id = POP3_Setting.Id,
                                IsFixed = model.POP3.IsFixed,
                                IsUserSuccess = model.POP3.IsUserSuccess,
                                Port = model.POP3.Port,
                                PortSSL = model.POP3.PortSSL,
                                PortStart = model.POP3.PortStart,
                                Server = model.POP3.Server,
                                ServerDomain = server,
                                ServerType = MailProtocolType.POP3
                            };
                            mailsetbll.Update(pop3model, false);
                        }
                    }
                    else
                    {
                        if (model.POP3 != null)
                        {
                            mailsetbll.Add(AddMailSetting(model.POP3, server.Trim(), MailProtocolType.POP3), false);
                        }
                    }
                    if (SMTP_Setting != null)
                    {
                        if (model.SMTP != null)
                        {
                            MailSetting smtpmodel = new MailSetting()
                            {
                                Id = SMTP_Setting.Id,
                                IsFixed = model.SMTP.IsFixed,
                                IsUserSuccess = model.SMTP.IsUserSuccess,
                                Port = model.SMTP.Port,
                                PortSSL = model.SMTP.PortSSL,
                                PortStart = model.SMTP.PortStart,
                                Server = model.SMTP.Server,
                                ServerDomain = server,
                                ServerType = MailProtocolType.SMTP
                            };
                            mailsetbll.Update(smtpmodel, false);
                        }
                    }
                    else
                    {
                        if (model.SMTP != null)
                        {
                            mailsetbll.Add(AddMailSetting(model.SMTP, server.Trim(), MailProtocolType.SMTP), false);
                        }
                    }
                }
                else
                {
                    // For a new domain, the header and every non-null protocol are inserted
                    // together.
                    addDomainInfo(model, server.Trim());
                }
            }
            catch (Exception)
            { 
            
            }
        }
        /// <summary>
        /// 获取指定的第一个邮箱服务配置
        /// </summary>
        /// <param name="server">域名地址</param>
        /// <returns></returns>
        public MailServerSetting GetMailSettingByDomain(string server)
        {
            // Returns the first header row whose ServerDomain equals server, with no trimming
            // here. It returns null when none matches or the lookup fails.
            return LogHelper.OperateT(() =>
            {
                return _repository.Get<MailServerSetting>(r => r.ServerDomain == server);
            }, "GetMailSettingByDomain");
        }
        private MailSetting GetModel(List<MailSetting> GetList, MailProtocolType type)
        {
            // Picks the first row of the given protocol in list order, or null if there is none.
            // The list must be non-null, because Where throws on null.
            return GetList.Where(l => l.ServerType == type).FirstOrDefault();
        }
        #endregion

        #region publicMethod
        #region MyRegion

        /// <summary>
        /// 根据域名获指定默认域名配置
        /// </summary>
        /// <param name="domain"></param>
        /// <returns></returns>
        public MailServerSettingModel GetDefault(string domain)
        {
            // Nothing is stored. Host names are the domain with a protocol prefix, and the ports
            // are the usual plain and SSL ones. For example.com this gives imap.example.com on 143
            // and 993, pop.example.com on 110 and 995, smtp.example.com on 25 and 465 with
            // PortStart 587, and mail.example.com for EXCHANGE with no ports set. Email is set to
            // the domain itself, not a full address.
            return new MailServerSettingModel
            {
                Email = domain,
                IMAP = new MailSettingModel
                {
                    Server = "imap." + domain,
                    Port = 143,
                    PortSSL = 993,
                    PortStart = 143
                },
                POP3 = new MailSettingModel
                {
                    Server = "pop." + domain,
                    Port = 110,
                    PortSSL = 995,
                    PortStart = 110
                },
                SMTP = new MailSettingModel
                {
                    Server = "smtp." + domain,
                    Port = 25,
                    PortSSL = 465,
                    PortStart = 587
                },
                EXCHANGE = new MailSettingModel
                {
                    Server = "mail." + domain
                }
            };
        }

        #endregion
        #endregion
    }
}
