/*
 * Sends the account a test mail addressed to itself, signed and encrypted with the certificates
 * the server holds for that account. SendNotice runs on a background task. It finds the account in
 * CurrentApp.MailAccountModelCollection, fetches the signing certificate and the encryption public
 * key, and passes them to SendSignAndEncrypt. SendSignAndEncrypt builds one MimeMessage through
 * GetMessage and GetMailContent, runs it through SmtpHelper.HandleMail for encryption and then
 * signing, and hands it to SendMail. The GetCertType property picks which subject line GetMessage
 * uses, so it is read when the message is built.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Branenor.Portable;
using Branenor.Portable.Business;
using Branenor.Portable.ComConst;
using Branenor.Portable.Helper;
using Branenor.Portable.Model;
using Branenor.Portable.PKI;
using static Branenor.Portable.PKI.SM2EmailAdapter;
using Branenor.Portable.Res;
using Branenor.Portable.Common.Enum.Mail;
using Branenor.Portable.Common.Enum;
using Branenor.Portable.ViewModel;

using Branenor.Server;
using Branenor.Server.Common;

using MimeKit;
using Rentetra.Dependencies;
using Rentetra.Helper;
using Rentetra.Sectigo;
using Rentetra.Comm;

namespace Rentetra.Certificate
{
    public class CertInstalledNoticeHelper
    {
        /// <summary>
        /// 获取成员证书后以邮件形式邮箱里自己一封邮件用于测试发送签名邮件与加密邮件是否成功
        /// </summary>
        /// <param name="mailAccount">发件地址</param>
        /// <param name="algType">算法类型</param>
        public void SendNotice(string mailAccount, CertAlgType algType)
        {
            // Fire-and-forget: the method returns before the mail is built or sent, and the bool
            // from SendSignAndEncrypt is discarded, so the caller never learns the outcome.
            Task.Run(() =>
            {
                try
                {
                    // If no account matches, FirstOrDefault yields null and the next property read
                    // throws; the catch below logs that instead of letting it escape the task.
                    var mailAccountModel = CurrentApp.MailAccountModelCollection.FirstOrDefault(t => t.MailAccount == mailAccount);
                    // The only recipient is the account itself, with its account string used as
                    // both account and address.
                    var contactInfos = new List<ContactInfo>()
                {
                    new ContactInfo()
                    {
                        MailAccount = mailAccountModel.MailAccount,
                        MailAddress = mailAccountModel.MailAccount,
                        NickName = mailAccountModel.NickName
                    }
                };
                    // Both lookups use the same account and algorithm; an exception from either is
                    // caught and logged below.
                    var signerInfo = CertHelper.GetServerSignCert(mailAccountModel.MailAccount, algType);
                    var encryptCertInfo = MailHelper.GetServerEncryptCertInfo(mailAccountModel.MailAccount, algType);
                    SendSignAndEncrypt(mailAccountModel, contactInfos, signerInfo, encryptCertInfo, algType);
                }
                catch (Exception ex)
                {
                    BusinessFactory.GetInstance<LogBLL>().AddErrorLog($"CertInstalledNoticeHelper.SendNotice错误信息:{ex.Message}，堆栈信息：{ex.StackTrace}");
                }
            });
        }

        private bool SendSignMail(MailAccountModel mailAccountModel, List<ContactInfo> contactInfos, CertificateInfo signerInfo, CertPublicKeyInfo encryptCertInfo)
        {
            try
            {
                var message = GetMessage(mailAccountModel, contactInfos, SecurityType.Sign);
                var allRecievers = GetAllRecievers(mailAccountModel);
                var result = SmtpHelper.HandleMail(mailAccountModel, message, allRecievers, SectigoAdapter.GetSignerWithV5, SecurityType.Sign, signerInfo, encryptCertInfo, signerInfo, encryptCertInfo, new List<CertPublicKeyInfo>(), true);
                if (!result)
                    return false;

                return SendMail(mailAccountModel, message);
            }
            catch { }
            return false;
        }

        private bool SendEncryptMail(MailAccountModel mailAccountModel, List<ContactInfo> contactInfos, CertPublicKeyInfo encryptCertInfo)
        {
            try
            {
                var message = GetMessage(mailAccountModel, contactInfos, SecurityType.Encrypt);
                var encryptedCertInfos = new List<CertPublicKeyInfo>() { encryptCertInfo };
                var allRecievers = GetAllRecievers(mailAccountModel);
                var result = SmtpHelper.HandleMail(mailAccountModel, message, allRecievers, SectigoAdapter.GetSignerWithV5, SecurityType.Encrypt, null, encryptCertInfo, null, null, encryptedCertInfos, true);
                if (!result)
                    return false;

                return SendMail(mailAccountModel, message);
            }
            catch { }
            return false;
        }
        public GetCertType GetCertType
        {
            get;set;
        }
        /// <summary>
        /// Each step must succeed before the next runs. The message goes through HandleMail with
        /// SecurityType.Encrypt, the only call given algType, then again with SecurityType.Sign on
        /// the same message object, and only then is sent. Any false result returns false without
        /// sending, and an exception is logged and also yields false.
        /// </summary>
        private bool SendSignAndEncrypt(MailAccountModel mailAccountModel, List<ContactInfo> contactInfos, CertificateInfo signerInfo, CertPublicKeyInfo encryptCertInfo, CertAlgType algType)
        {
            try
            {
                var message = GetMessage(mailAccountModel, contactInfos, SecurityType.SignAndEncrypt);
                // Encryption targets a single key, the sender's own, matching the single recipient
                // from GetAllRecievers.
                var encryptedCertInfos = new List<CertPublicKeyInfo>() { encryptCertInfo };
                var allRecievers = GetAllRecievers(mailAccountModel);
                var result = SmtpHelper.HandleMail(mailAccountModel, message, allRecievers, SectigoAdapter.GetSignerWithV5, SecurityType.Encrypt, signerInfo, encryptCertInfo, signerInfo, encryptCertInfo, encryptedCertInfos, true, algType);
                if (!result)
                    return false;

                result = SmtpHelper.HandleMail(mailAccountModel, message, allRecievers, SectigoAdapter.GetSignerWithV5, SecurityType.Sign, signerInfo, encryptCertInfo, signerInfo, encryptCertInfo, encryptedCertInfos, true);
                if (!result)
                    return false;

                return SendMail(mailAccountModel, message);
            }
            catch (Exception ex)
            {
                BusinessFactory.GetInstance<LogBLL>().AddErrorLog($"CertInstalledNoticeHelper.SendSignAndEncrypt错误信息:{ex.Message}，堆栈信息：{ex.StackTrace}");
            }
            return false;
        }

        private Dictionary<string, string> GetAllRecievers(MailAccountModel mailAccountModel)
        {
            // Keyed by the account address, with the display name as the value.
            Dictionary<string, string> allRecievers = new Dictionary<string, string>();

            // Only a null nickname falls back to the account; an empty nickname is kept as the
            // display name.
            string nickName = (mailAccountModel.NickName == null ? mailAccountModel.MailAccount : mailAccountModel.NickName);
            //发件人与收件人设为同一个用户
            allRecievers.Add(mailAccountModel.MailAccount, nickName);

            return allRecievers;
        }

        /// <summary>
        /// The initial Success value is always overwritten by the ref parameter of SendEmail.
        /// </summary>
        private bool SendMail(MailAccountModel mailAccountModel, MimeMessage message)
        {
            var sendResult = SmtpSendStatus.Success;
            MailSendHelper.SendEmail(mailAccountModel, MSMailServer.GetInstance(), message, ref sendResult);
            // True only if SendEmail left the status at Success.
            return sendResult == SmtpSendStatus.Success;
        }

        private MimeMessage GetMessage(MailAccountModel mailAccountModel, List<ContactInfo> contactInfos, SecurityType securityType)
        {
            string bodyContent = string.Empty, subjectContent = string.Empty;
            // Only SignAndEncrypt fills in text; for Sign, Encrypt or any other value, subject and
            // body stay empty strings.
            switch (securityType)
            {
                case SecurityType.SignAndEncrypt:
                    // Any GetCertType other than v2, including the default when the property was
                    // never set, selects the older-version subject.
                    if (GetCertType == GetCertType.v2)
                    {
                        subjectContent = AppResource.签名和加密邮件测试主题;
                    }
                    else {
                        subjectContent = AppResource.签名和加密邮件测试主题_老版本;
                    }
                    
                    bodyContent = AppResource.签名和加密邮件测试内容;
                    break;
                case SecurityType.Sign:
                    break;
                case SecurityType.Encrypt:
                    break;
            }

            var htmlContent = GetMailContent(bodyContent);
            return SmtpHelper.CreateMimeMessage(subjectContent, htmlContent, mailAccountModel, contactInfos, null, null, null, null, true);
        }

        /// <summary>
        /// Turns a resource string into an HTML page. Each [br] marker becomes a line break, and
        /// the {0} placeholder is filled with a link whose target is Client.BuySite plus a language
        /// path, and whose visible text is BuySite alone. Literal braces in the resource must be
        /// doubled, or string.Format throws. Empty content gives an empty body.
        /// </summary>
        private string GetMailContent(string content)
        {
            // Only the zh-cn culture gets /zh-cn/; every other culture, including an unset one,
            // gets /en-us/.
            string language = CurrentApp.IsChineseLang() ? "/zh-cn/" : "/en-us/";
            content = content.Replace("[br]", "<br/>");
            content = string.Format(content, "<a href=" + Client.BuySite + language + ">" + Client.BuySite + "</a>");
            return "<html><head><meta http-equiv=\"content-type\" content=\"text/html;charset=utf-8\"></ head><body>" + content + "</body></html>";
        }
    }
}
