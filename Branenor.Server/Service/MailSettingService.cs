/*
 * Wraps the server calls for mail server settings, receive-server configs, mail rules, domain and
 * IP lookups, and notices. Each method fills an SDK request, stamps a request type taken from a
 * new RandomHelper and runs it through the inherited Execute. All but GetDomainIPs then check
 * IsSuccess and IsSuccessExecute. Methods built from an account put that account into
 * Connect.Email, while those that take a prepared request only overwrite its RequestType and leave
 * the rest to the caller. Failures surface as false, null, or null out parameters, except in
 * GetDomainIPs, which returns the raw response.
 */
using Rentetra.SDK;
using Rentetra.SDK.Commom;
using Rentetra.SDK.Enum;
using Rentetra.SDK.Model;
using Rentetra.SDK.Model.Result;
using Rentetra.SDK.Request.MailSetting;
using System;
using System.Collections.Generic;

namespace Branenor.Server.Service
{
    /// <summary>
    /// 邮件配置的云服务
    /// </summary>
    public class MailSettingService : BaseService
    {
        #region 邮件配置服务

        /// <summary>
        /// 邮件配置保存服务
        /// </summary>
        /// <param name="userEmail">用户邮件</param>
        /// <param name="setting">用户的配置</param>
        public static bool SaveMailSetting(string userEmail, MailServerSettingModel setting)
        {
            MailSettingSaveRequest request = new MailSettingSaveRequest() { MailServerSetting = setting };
            request.Connect.Email = userEmail;
            RandomHelper api = new RandomHelper();
            request.RequestType = api.SaveMailSetting;

            var response = Execute<MailSettingSaveResponse>(request);
            // True means both flags held; nothing else in the response is read.
            if (response.IsSuccess && response.IsSuccessExecute)
            {
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// 获取邮件配置服务
        /// </summary>
        /// <param name="userEmail">用户信息</param>
        /// <param name="configUpdate">所有等级的配置最近更新时间。</param>
        /// <param name="configMXUpdate">收件服务器的配置最近更新时间</param>
        /// <param name="configs">邮件配置信息</param>
        /// <param name="configMXs">收件服务器的配置信息</param>
        public static void GetMailConfig(string userEmail, DateTime configUpdate, DateTime configMXUpdate,
            out IList<ConfigModel> configs, out IList<ConfigMXModel> configMXs)
        {
            // Both out values start as null, so a failed call hands back null for both and never
            // partial data.
            configs = null;
            configMXs = null;
            MailConfigGetRequest request = new MailConfigGetRequest()
            {
                ConfigLastUpdate = configUpdate.AddSeconds(1),
                ConfigMXLastUpdate = configMXUpdate.AddSeconds(1)
            };
            request.Connect.Email = userEmail;
            RandomHelper api = new RandomHelper();
            request.RequestType = api.GetMailConfig;

            var response = Execute<MailConfigGetResponse>(request);
            // Both out lists are assigned together from the one response, and only on this path.
            if (response.IsSuccess && response.IsSuccessExecute)
            {
                configs = response.Config;
                configMXs = response.ConfigMX;
            }
        }

        /// <summary>
        /// 获取Mail Server配置信息
        /// </summary>
        /// <param name="mailAccount">邮件账户</param>
        public static MailServerSettingModel GetMailConfigAudit(string mailAccount)
        {
            // The account goes into the request body and into the connection info.
            MailConfigAuditGetRequest request = new MailConfigAuditGetRequest { MailAccount = mailAccount };
            request.Connect.Email = mailAccount;
            RandomHelper api = new RandomHelper();
            request.RequestType = api.GetMailConfigAudit;

            var response = Execute<MailConfigAuditGetResponse>(request);
            if (response.IsSuccess && response.IsSuccessExecute)
            {
                return response.mailServerSettingModel;
            }
            return null;
        }
        #endregion

        #region 邮件规则相关

        /// <summary>
        /// 保存邮件规则
        /// </summary>
        /// <param name="mailAccount">邮件账户</param>
        /// <param name="saveModel">邮件规则保存模型</param>
        public static MailRuleSaveResult SaveMailRule(string mailAccount, MailRuleSaveModel saveModel)
        {
            MailRuleSaveRequest request = new MailRuleSaveRequest
            {
                SaveModel = saveModel
            };
            request.Connect.Email = mailAccount;
            RandomHelper api = new RandomHelper();
            request.RequestType = api.SaveMailRule;

            var response = Execute<MailRuleSaveResponse>(request);
            // Null on failure, so callers must null-check the result before reading it.
            if (response.IsSuccess && response.IsSuccessExecute)
            {
                return response.Result;
            }
            return null;
        }

        /// <summary>
        /// 获取邮件规则
        /// </summary>
        /// <param name="mailAccount">邮件账户</param>
        /// <param name="getModel">获取模型</param>
        public static MailRuleGetResult GetMailRule(string mailAccount, MailRuleGetModel getModel)
        {
            MailRuleGetRequest request = new MailRuleGetRequest
            {
                GetModel = getModel
            };
            request.Connect.Email = mailAccount;
            RandomHelper api = new RandomHelper();
            request.RequestType = api.GetMailRule;

            var response = Execute<MailRuleGetResponse>(request);
            if (response.IsSuccess && response.IsSuccessExecute)
            {
                return response.Result;
            }
            return null;
        }

        /// <summary>
        /// 获取Domain相关的IP地址信息。
        /// </summary>
        public static DomainIPGetResponse GetDomainIPs(DomainIPGetRequest model_get)
        {
            RandomHelper api = new RandomHelper();
            // The caller's request object is modified in place. Its RequestType is overwritten and
            // nothing else, including Connect, is set here.
            model_get.RequestType = api.GetDomainIps;
            // The response is returned whatever its success flags, unlike IPVerify and IPsGet
            // below, so callers must check IsSuccess and IsSuccessExecute themselves.
            return Execute<DomainIPGetResponse>(model_get);
        }

        /// <summary>
        /// 校验IP的方法。
        /// </summary>
        /// <param name="request">IP的请求参数</param>
        /// <returns>返回IP的检验结果</returns>
        public static IPVerifyResponse IPVerify(IPVerifyRequest request)
        {
            RandomHelper api = new RandomHelper();
            request.RequestType = api.IPVerify;
            var response = Execute<IPVerifyResponse>(request);
            if (response.IsSuccess && response.IsSuccessExecute)
            {
                // On success the whole response object is returned rather than a field of it;
                // failure yields null.
                return response;
            }
            return null;
        }

        /// <summary>
        /// 获取IP的集合
        /// </summary>
        /// <param name="request">按照条件之后获取的IP类型</param>
        public static IPsGetResponse IPsGet(IPsGetRequest request)
        {
            RandomHelper api = new RandomHelper();
            // As in IPVerify, the caller-built request only gets its RequestType set before
            // execution.
            request.RequestType = api.IPsGet;
            var response = Execute<IPsGetResponse>(request);
            if (response.IsSuccess && response.IsSuccessExecute)
            {
                return response;
            }
            return null;
        }

        /// <summary>
        /// 获取通知
        /// </summary>
        public static NoticeGetResponse GetNotice(NoticeGetRequest model_get)
        {
            RandomHelper api = new RandomHelper();
            // Notices follow the IPVerify pattern: a failed transport or execution gives null, and
            // success returns the full response.
            model_get.RequestType = api.GetNotice;
            var response = Execute<NoticeGetResponse>(model_get);
            if (response.IsSuccess && response.IsSuccessExecute)
            {
                return response;
            }
            return null;
        }
        #endregion
    }
}
