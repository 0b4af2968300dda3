/*
 * Uploads a locally stored account's mail server settings to the remote settings service once, but
 * only when a pending upload record exists for that account. The incoming server type decides
 * which blocks of the upload model are filled. CreateMailSettingModel places each port in the
 * field that matches its security type.
 */
using Branenor.Portable.Common.Enum;
using Branenor.Portable.Common.Enum.Mail;
using Branenor.Portable.Model;
using System;
namespace Rentetra.Helper
{
    public class UploadMailSettingHelper
    {
        /// <summary>
        /// Any exception is swallowed, and the pending record is left in place.
        /// </summary>
        public static void UploadServerSet(string mailAccount)
        {
            try
            {
                var uploadBll = new Branenor.Portable.Business.UpLoadAccountBLL();
                UpLoadAccountInfo uploadModel =uploadBll.GetByAccount(mailAccount);
                // Without a pending upload record there is nothing to do, so no server data is
                // read.
                if (uploadModel == null)
                    return;
                var mailServerBll = Branenor.Portable.Business.BusinessFactory.GetInstance<Branenor.Portable.Business.MailServerBLL>();
                MailServerInfo inMailServerInfo = mailServerBll.GetIncomingMailServer(mailAccount);
                MailServerInfo sendMailServerInfo = mailServerBll.GetMailServer(mailAccount, MailProtocolType.SMTP);
                // An account with no incoming server is skipped and its pending record is kept.
                if (inMailServerInfo == null)
                    return;
                var uploadSetting = new Rentetra.SDK.Model.MailServerSettingModel();
                uploadSetting.Email = mailAccount;
                switch (inMailServerInfo.ServerType)
                {
                    // Exchange settings are always sent as SSL/TLS, so the port lands in PortSSL
                    // whatever SecOption is stored.
                    case MailProtocolType.EWS:
                        uploadSetting.EXCHANGE = CreateMailSettingModel(inMailServerInfo.ServerName, inMailServerInfo.ServerPort, SSLTypeEnum.SSLTLS);
                        break;
                    case MailProtocolType.IMAP:
                        uploadSetting.IMAP = CreateMailSettingModel(inMailServerInfo.ServerName, inMailServerInfo.ServerPort, inMailServerInfo.SecOption);
                        // IMAP and POP3 also upload the SMTP server, since sending goes through
                        // it.
                        uploadSetting.SMTP = CreateMailSettingModel(sendMailServerInfo.ServerName, sendMailServerInfo.ServerPort, sendMailServerInfo.SecOption);
                        break;
                    case MailProtocolType.POP3:
                        uploadSetting.POP3 = CreateMailSettingModel(inMailServerInfo.ServerName, inMailServerInfo.ServerPort, inMailServerInfo.SecOption);
                        uploadSetting.SMTP = CreateMailSettingModel(sendMailServerInfo.ServerName, sendMailServerInfo.ServerPort, sendMailServerInfo.SecOption);
                        break;
                    // Other incoming types upload a model carrying only the email address.
                    default:
                        break;
                }
                // The pending record is deleted only after the service reports success; a failed
                // save leaves it there for a later attempt.
                if (Branenor.Server.Service.MailSettingService.SaveMailSetting(mailAccount, uploadSetting))
                {
                    uploadBll.Delete(uploadModel.Id, false);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The same port is stored in exactly one of three fields, chosen by security type. For
        /// example, 993 with SSLTLS sets PortSSL to 993, while Port and PortStart keep their
        /// defaults.
        /// </summary>
        private static Rentetra.SDK.Model.MailSettingModel CreateMailSettingModel(string serverName, int serverPort, SSLTypeEnum sslType)
        {
            var result = new Rentetra.SDK.Model.MailSettingModel();
            result.Server = serverName;
            switch (sslType)
            {
                case SSLTypeEnum.None:
                    result.Port = serverPort;
                    break;
                case SSLTypeEnum.SSLTLS:
                    result.PortSSL = serverPort;
                    break;
                case SSLTypeEnum.STARTTLS:
                    result.PortStart = serverPort;
                    break;
                // An unrecognised security type yields a model with only the server name and no
                // port set.
                default:
                    break;
            }
            return result;
        }
    }
}
