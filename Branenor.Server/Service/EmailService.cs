using Rentetra.SDK;
using Rentetra.SDK.Commom;
using Rentetra.SDK.Enum;
using Rentetra.SDK.Model;
using Rentetra.SDK.Model.Result;
using Rentetra.SDK.Request.Email;
using Rentetra.SDK.Request.Server;
using System;

namespace Branenor.Server.Service
{
    /// <summary>
    /// email server API
    /// </summary>
    public class EmailService : BaseService
    {
        /// <summary>
        /// 发送证书邮件
        /// </summary>
        /// <param name="bussionId">业务号</param>
        /// <param name="email">用户帐号</param>
        /// <param name="certificateMessID">留言ID</param>
        /// <param name="serverType">所属的服务器签名类型</param>
        public static bool SendPKI(string bussionId, string email, string certificateMessID, EmailServerType serverType, Language language)
        {
            // This is the PKI template at the BranenorV1 level. Validation mail goes through the
            // same path with a level the caller gives.
            return SendMailPKI(bussionId, email, certificateMessID, UserLevel.BranenorV1, EmailTemplate.PKI, serverType, language);
        }

        /// <summary>
        /// 发送邮件
        /// </summary>
        public static bool SendPKINew(string messageId, string email, Language language, Language sendLanguage, int count, string emailSetting)
        {
            var model_send = new SendMailModel() { Email = email, MessageId = messageId, Language = language, SendLanguage = sendLanguage, count = count, EmailSetting = emailSetting };
            EmailSendNewRequest request = new EmailSendNewRequest { RequestModel = model_send };

            request.Connect.Email = email;
            request.ClientRequestTimeout = new TimeSpan(0, 0, 55);
            RandomHelper api = new RandomHelper();
            request.RequestType = api.SendPKINew;

            //send mail.
            var response = Execute<EmailSendNewResponse>(request);
            // This returns true only when the call and its server run succeeded and the mail
            // was reported sent.
            return response.IsSuccess && response.IsSuccessExecute && response.IsSend;
        }

        /// <summary>
        /// 发送验证邮件
        /// </summary>
        public static bool SendValidationEmail(string bussionId, string email, string certificateMessID, UserLevel level, EmailServerType serverType, Language language)
        {
            return SendMailPKI(bussionId, email, certificateMessID, level, EmailTemplate.Validation, serverType, language);
        }

        /// <summary>
        /// 发送证书类邮件
        /// </summary>
        /// <param name="bussionId">业务号</param>
        /// <param name="email">用户帐号</param>
        /// <param name="certificateMessID">留言ID</param>
        /// <param name="tempType">使用的模板</param>
        private static bool SendMailPKI(string bussionId, string email, string certificateMessID, UserLevel level, EmailTemplate tempType, EmailServerType serverType, Language language)
        {
            //send mail
            PKIEmail model_pki = new PKIEmail()
            {
                Random = bussionId,
                Email = email,
                MessageId = certificateMessID,
                Level = level,
                Template = tempType,
                ServerType = serverType,
                Language = language
            };

            // RequestType is not set before the call here, unlike the other senders.
            EmailSendPKIRequest request = new EmailSendPKIRequest { PKIEmail = model_pki };
            request.Connect.Email = email;
            request.ClientRequestTimeout = new TimeSpan(0, 0, 55);

            var response = Execute<EmailSendPKIResponse>(request);
            // Success needs all three flags: the call, the server run and the sent flag.
            return response.IsSuccess && response.IsSuccessExecute && response.IsSend;
        }

        /// <summary>
        /// 发送邮件服务通知类邮件信息
        /// </summary>
        /// <param name="mailAccount">发送邮件的用户邮件</param>
        /// <param name="requestModel">发送邮件参数模型</param>
        /// <returns>返回是否成功</returns>
        public static EmailSendNoticeResult SendNotice(string mailAccount, EmailSendNoticeModel requestModel)
        {
            EmailSendNoticeRequest request = new EmailSendNoticeRequest { RequestModel = requestModel };

            request.Connect.Email = mailAccount;
            RandomHelper api = new RandomHelper();
            request.RequestType = api.SendNotice;

            var response = Execute<EmailSendNoticeResponse>(request);
            if (response.IsSuccess && response.IsSuccessExecute)
            {
                // Null means the call or its server run failed.
                return response.Result;
            }
            else
                return null;
        }
    }
}
