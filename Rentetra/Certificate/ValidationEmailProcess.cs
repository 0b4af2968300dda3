/*
 * Obtains a signed certificate for an account through a verification email. StartProcess has
 * ValidationEmailRequestor request a mail and wait for its code, then passes the code and message
 * id to RsaSignCertRequestor. CheckLocalValidationEmail reuses verification mails already stored
 * locally. For each one it verifies the signature, extracts message id, code and pin, and accepts
 * it only if the message id is one this client sent. Stored mails that fail to parse, fail the
 * signature check, lack fields or carry an unknown id are removed from the local list. Both paths
 * upload their logs under the account.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Collections.Generic;

using MailKit;
using MailKit.Net.Pop3;
using MailKit.Net.Imap;
using MimeKit;

using Branenor.Portable.Business;
using Branenor.Portable.Common.Enum;
using Branenor.Portable.Helper;
using Branenor.Portable.Model;
using Branenor.Portable.MSModel;

using Rentetra.SDK;
using Rentetra.SDK.Enum;
using Rentetra.Helper;
using Rentetra.Dependencies;

namespace Rentetra.Certificate
{
    public static class ValidationEmailProcess
    {
        /// <summary>
        /// Returns false only when the email search ran and failed. Otherwise it returns the
        /// certificate request's result, or true when no code was obtained or an exception
        /// occurred.
        /// </summary>
        public static bool StartProcess(MailAccountInfo mailAccountInfo, GetCertFailedInfo getCertFailedInfo)
        {
            StringBuilder logBuilder = new StringBuilder();
            string mailAccount = mailAccountInfo.MailAccount;
            try
            {
                logBuilder.AppendLine($"【验证码邮件流程】({mailAccount})");
                var requestor = new ValidationEmailRequestor(mailAccount);
                requestor.StartRequestValidationEmail(getCertFailedInfo);
                // The requestor's own log is merged into this flow's log so one upload covers
                // both.
                logBuilder.AppendLine(requestor.GetLog());

                if (requestor.SearchValidationEmailFailed)
                {
                    return false;
                }

                // An empty code without a failed search happens when no search ran, for example
                // when the send limit was hit or no message ids exist. This path reports true.
                if (string.IsNullOrEmpty(requestor.ValidCode))
                {
                    return true;
                }

                string validationCode = requestor.ValidCode;
                string messageId = requestor.MessageId;
                var vsRandomId = string.Empty;

                // The request uses CheckValidEmailCode as its type and an empty VS random id, and
                // it appends its steps to the same log builder.
                return RsaSignCertRequestor.RequstRsaSignCert(mailAccountInfo, validationCode, messageId, vsRandomId, GetCertType.CheckValidEmailCode, logBuilder);
            }
            catch (Exception ex)
            {
                // The exception is uploaded as a separate entry. Control then falls through to the
                // final return true.
                UploadLog($"获取验证码流程出现异常; 账号:{mailAccount}; 错误信息:{ex.Message}; 错误堆栈:{ex.StackTrace}", mailAccount);
            }
            finally
            {
                // Runs on every exit, including the early returns, so the flow log is always
                // uploaded.
                UploadLog(logBuilder.ToString(), mailAccount);
            }
            return true;
        }

        /// <summary>
        /// Returns true at the first stored mail whose certificate request succeeds. It returns
        /// false if either local list is empty, if no mail succeeds, or on an exception.
        /// </summary>
        public static bool CheckLocalValidationEmail(MailAccountInfo mailAccountInfo)
        {
            try
            {
                var mailAccount = mailAccountInfo.MailAccount;
                // These are the ids of verification mails stored locally for this account.
                var local_AllMailId = Branenor.Portable.Helper.ValidationEmailManager.GetByMailAccount(mailAccount);
                if (local_AllMailId.Count == 0)
                {
                    return false;
                }

                // These are the message ids this client asked to be sent. A stored mail counts
                // only if its payload carries one of them.
                var local_SendMessageId = ValidationMessageIdHandler.GetLocalMessageIds(mailAccount);
                if (local_SendMessageId.Count == 0)
                {
                    return false;
                }

                var result = false;
                var bll = BusinessFactory.GetInstance<MailBodyBLL>();

                foreach (var mailId in local_AllMailId)
                {
                    var mailBodyInfo = bll.GetByMailId(mailId);
                    // A mail with no stored body content is skipped but stays in the local list.
                    if (mailBodyInfo?.BodyContent != null)
                    {
                        MimeMessage message = null;
                        try
                        {
                            MemoryStream stream = new MemoryStream(mailBodyInfo.BodyContent);
                            // The raw MIME bytes are parsed into a message. A parse exception
                            // leaves message null, and that mail is removed below.
                            message = new MimeParser(stream).ParseMessage();
                        }
                        catch (Exception ex)
                        {
                        }

                        if (message == null)
                        {
                            Branenor.Portable.Helper.ValidationEmailManager.Remove(mailAccount, mailId);
                            continue;
                        }

                        var verifySignResult = "";
                        // VerifySignature both checks the signature and returns the signed payload
                        // text through verifySignResult.
                        if (!VerifySignatureHelper.VerifySignature(message, ref verifySignResult))
                        {
                            Branenor.Portable.Helper.ValidationEmailManager.Remove(mailAccount, mailId);
                            continue;
                        }

                        //messageId|验证码|pin码
                        if (!GetValidInfo(verifySignResult, out string validationCode, out string messageId, out string pinCode))
                        {
                            Branenor.Portable.Helper.ValidationEmailManager.Remove(mailAccount, mailId);
                            continue;
                        }

                        if (!local_SendMessageId.Contains(messageId))
                        {
                            Branenor.Portable.Helper.ValidationEmailManager.Remove(mailAccount, mailId);
                            continue;
                        }

                        StringBuilder logBuilder = new StringBuilder();
                        logBuilder.AppendLine($"【获取证书-历史邮件流程】({mailAccount})");

                        var vsRandomId = string.Empty;
                        // Each accepted mail triggers its own HistoryEmailCheck request, and that
                        // request's log is uploaded at once. Mails whose request fails stay
                        // stored.
                        var requestResult = RsaSignCertRequestor.RequstRsaSignCert(mailAccountInfo, validationCode, messageId, vsRandomId, GetCertType.HistoryEmailCheck, logBuilder);
                        UploadLog(logBuilder.ToString(), mailAccount);

                        if (requestResult)
                        {
                            result = true;
                            break;
                        }
                    }
                }
                return result;
            }
            catch (Exception ex)
            {
            }
            // Reached only after an exception in the loop or in the list lookups.
            return false;
        }

        /// <summary>
        /// Splits on '|' and needs at least three fields. For example, "id|123456|789" gives
        /// messageId "id", validCode "123456" and pinCode "789", and any extra fields are ignored.
        /// With fewer fields, all three outputs stay empty.
        /// </summary>
        static bool GetValidInfo(string validString, out string validCode, out string messageId, out string pinCode)
        {
            validCode = string.Empty;
            messageId = string.Empty;
            pinCode = string.Empty;
            if (string.IsNullOrEmpty(validString))
            {
                return false;
            }
            var strArray = validString.Split('|');
            if (strArray.Count() > 2)
            {
                messageId = strArray[0].Trim();
                validCode = strArray[1].Trim();
                pinCode = strArray[2].Trim();
                return true;
            }
            return false;
        }

        /// <summary>
        /// Empty messages are not uploaded.
        /// </summary>
        static void UploadLog(string message, string mailAccount)
        {
            if (string.IsNullOrEmpty(message))
            {
                return;
            }
            UploadLogHelper.Upload(mailAccount, message);
        }
    }
}
