/*
 * Three ways to prove control of an account's mailbox, which ServerCertManager.GetV1RsaSignCert
 * tries in turn: SignleLogin checks for a mail through the app's existing mail service,
 * SimulatedLogin logs in against each IP resolved from the mail domain until one works, and
 * StartProcess verifies the incoming server's domain, name and settings. After a successful proof,
 * each calls GetRequestSeverCertParam for the verification server's token and passes its v_random
 * to RsaSignCertRequestor. Each method writes its steps to its own StringBuilder, which the
 * helpers also append to. A finally block uploads that log on success, early return and exception
 * alike.
 */
using System;
using System.Text;
using Branenor.Portable.Business;
using Branenor.Portable.Common.Enum;
using Branenor.Portable.Common.Enum.Mail;
using Branenor.Portable.ViewModel;
using Branenor.Server.PKI;
using Rentetra.Dependencies;
using Rentetra.Helper;
using Newtonsoft.Json;
using Org.BouncyCastle.Crypto;
using Xamarin.Forms;
using Branenor.Portable.Model;
using System.Collections.Generic;
using Org.BouncyCastle.X509;

namespace Rentetra.Certificate
{
    /// <summary>
    /// Proves mailbox control through the incoming server, then requests an RSA signing certificate
    /// with the verification server's token.
    /// </summary>
    public static class VerifyServerProcess
    {
        /// <summary>
        /// Only a failed server check counts as a failure and bumps IPFailedCount; other failures
        /// and exceptions return true.
        /// </summary>
        public static bool StartProcess(MailAccountInfo accountInfo, GetCertFailedInfo getCertFailedInfo)
        {
            StringBuilder logs = new StringBuilder();
            string mailAccount = accountInfo.MailAccount;
            try
            {
                logs.AppendLine("【获取证书新流程】(" + mailAccount + ")");
                //验证邮箱服务器信息 
                int vmsiRsult = VerifyMailServerInfo(accountInfo, logs);
                // VerifyMailServerInfo returns 0 when a check fails, 1 on success and -1 when no
                // incoming server is stored. On -1 the code skips both branches and returns true,
                // with no request sent and no failure counted.
                if (vmsiRsult == 0)
                {
                    // Example: a count of 1 becomes 2 and is saved. GetV1RsaSignCert calls
                    // StartProcess only while IPFailedCount < 2, so it stops calling it after
                    // this.
                    getCertFailedInfo.IPFailedCount += 1;
                    BusinessFactory.GetInstance<GetCertFailedBLL>().Update(getCertFailedInfo, false);
                    logs.AppendLine($"新流程获取证书失败; 失败次数:{getCertFailedInfo.IPFailedCount};");
                    return false;
                }
                else if (vmsiRsult == 1)
                {
                    PKIRecord pKIRecord = GetRequestSeverCertParam(mailAccount, logs);
                    if (pKIRecord == null)
                    {
                        // Missing token returns true without counting a failure.
                        return true;
                    }
                    // The request carries an empty auth code and message id and only the token's
                    // v_random, tagged ServerCheckCertRealLogin. Its return value is ignored, so
                    // true is returned either way.
                    string authCode = string.Empty;
                    string messageId = string.Empty;
                    var vsRandomId = pKIRecord.v_random;
                    RsaSignCertRequestor.RequstRsaSignCert(accountInfo, authCode, messageId, vsRandomId, GetCertType.ServerCheckCertRealLogin, logs);
                }
                return true;
            }
            catch (Exception ex)
            {
                UploadLog("获取证书新流程出现异常; 账号:" + mailAccount + "; 错误信息:" + ex.Message + "; 错误堆栈:" + ex.StackTrace, mailAccount);
                return true;
            }
            finally
            {
                // This runs after every return inside the try, so the log of a failed step is
                // still uploaded. The header line means this log is never empty.
                UploadLog(logs.ToString(), mailAccount);
            }
        }

        /// <returns>0 失败; 1成功</returns>
        private static int VerifyMailServerInfo(MailAccountInfo mailAccountInfo, StringBuilder logs)
        {
            // The result starts at 0, so each early failure return below reports failure. Only the
            // last step sets it to 1.
            int result = 0;
            var incomingMailServer = BusinessFactory.GetInstance<MailServerBLL>().GetIncomingMailServer(mailAccountInfo.MailAccount);
            if (incomingMailServer == null)
            {
                // -1 lets StartProcess tell a missing server apart from a failed check.
                result = -1;
                return result;
            }
            // Domain checks run in order: account suffix, then autodiscover, then DNS, each only
            // when the previous one failed.
            MailServerDomainVerifier mailServerDomainVerifier = new MailServerDomainVerifier();
            bool success = mailServerDomainVerifier.VerifyAccountSuffix(mailAccountInfo.MailAccount, incomingMailServer.ServerName);
            if (!success)
            {
                success = mailServerDomainVerifier.VerifyAutodiscover(mailAccountInfo.MailAccount, mailAccountInfo.Priority, incomingMailServer.ServerName, incomingMailServer.ServerType);
            }
            if (!success)
            {
                //由域名推导DNS解析的IP进行验证
                success = mailServerDomainVerifier.VerifyDomain(mailAccountInfo.MailAccount, incomingMailServer.ServerName, incomingMailServer.ServerType);
            }
            logs.AppendLine(mailServerDomainVerifier.GetLog());
            if (!success)
            {
                return result;
            }
            //验证邮箱服务器名
            success = mailServerDomainVerifier.VerifyMailServerName(mailAccountInfo.MailAccount, incomingMailServer.ServerName);
            logs.AppendLine(mailServerDomainVerifier.GetLog());
            if (!success)
            {
                return result;
            }
            // The server settings check runs only after both the domain check and the server-name
            // check have passed.
            MailServerInfoVerifier mailServerInfoVerifier = new MailServerInfoVerifier();
            success = mailServerInfoVerifier.Verify(mailAccountInfo, incomingMailServer);
            logs.AppendLine(mailServerInfoVerifier.GetLog());
            if (!success)
            {
                return result;
            }
            result = 1;
            return result;
        }

        /// <summary>
        /// Two calls run in order: first the public key and key id, then the token request that
        /// uses them. A null return means either step failed, and the log of each step that ran is
        /// appended.
        /// </summary>
        private static PKIRecord GetRequestSeverCertParam(string mailAccount, StringBuilder logs)
        {
            VerifyServerParamHandler verifyServerParamHandler = new VerifyServerParamHandler();
            string key = string.Empty;
            string kid = string.Empty;
            bool success = verifyServerParamHandler.GetVSPublicKey(mailAccount, out key, out kid);
            logs.AppendLine(verifyServerParamHandler.GetLog());
            if (!success)
            {
                return null;
            }
            PKIRecord pKIRecord = verifyServerParamHandler.GetTokenFromVS(mailAccount, key, kid);
            logs.AppendLine(verifyServerParamHandler.GetLog());
            return pKIRecord;
        }

        /// <summary>
        /// 获取证书模拟登录流程
        /// </summary>
        /// <param name="mailAccount"></param>
        /// <returns></returns>
        public static bool SimulatedLogin(MailAccountInfo accountInfo)
        {
            StringBuilder logs = new StringBuilder();
            string mailAccount = accountInfo.MailAccount;
            try
            {
                logs.AppendLine("【获取证书模拟登录流程】(" + mailAccount + ")");
                var incomingMailServer = BusinessFactory.GetInstance<MailServerBLL>().GetIncomingMailServer(mailAccount);
                if (incomingMailServer == null)
                {
                    return false;
                }
                MailServerDomainVerifier mailServerDomainVerifier = new MailServerDomainVerifier();
                List<string> ipList;
                mailServerDomainVerifier.GetIPListByMailDomain(mailAccount, incomingMailServer.ServerName, out ipList, true);
                logs.AppendLine(mailServerDomainVerifier.GetLog());
                // With no resolved IPs there is nothing to try a login against, so the method
                // returns false and GetV1RsaSignCert moves on to its next method.
                if (ipList.Count == 0)
                {
                    return false;
                }
                string ipLogInfo = string.Empty;
                // Each address is followed by " ||" so that all of them fit on one log line.
                foreach (string ip in ipList)
                {
                    ipLogInfo += ip + " ||";
                }
                logs.AppendLine("模拟登录获取到IP地址：" + ipLogInfo);

                //尝试模拟登录  需要遍历IP地址，最近为一个IP失败后再尝试其他IP地址
                bool success = false;
                MailServerInfoVerifier mailServerInfoVerifier = new MailServerInfoVerifier();
                foreach (string ip in ipList)
                {
                    // The log is cleared per IP so only the successful attempt's log is kept.
                    mailServerInfoVerifier.ClearLog();
                    // Each attempt is pinned to one IP. The loop stops at the first success, so
                    // success is false after the loop only when every IP failed.
                    mailServerInfoVerifier.SimulatedLoginIP = ip;
                    success = mailServerInfoVerifier.Verify(accountInfo, incomingMailServer);
                    if (success)
                    {
                        logs.AppendLine(mailServerInfoVerifier.GetLog());
                        logs.AppendLine("模拟登录成功；成功IP " + ip);
                        break;
                    }
                }

                if (!success)
                {
                    //模拟登录失败
                    logs.AppendLine("模拟登录失败");
                    return false;
                }

                // Unlike in StartProcess, a missing token here returns false, so the caller goes
                // on to its other methods.
                PKIRecord pKIRecord = GetRequestSeverCertParam(mailAccount, logs);
                if (pKIRecord == null)
                {
                    return false;
                }
                string authCode = string.Empty;
                string messageId = string.Empty;
                var vsRandomId = pKIRecord.v_random;
                // Returns true once the request is sent, whatever its result.
                RsaSignCertRequestor.RequstRsaSignCert(accountInfo, authCode, messageId, vsRandomId, GetCertType.ServerCheckCertForge, logs);
                return true;
            }
            catch (Exception ex)
            {
                UploadLog("获取证书模拟登录出现异常; 账号:" + mailAccount + "; 错误信息:" + ex.Message + "; 错误堆栈:" + ex.StackTrace, mailAccount);
                return false;
            }
            finally
            {
                UploadLog(logs.ToString(), mailAccount);
            }
        }

        /// <summary>
        /// 获取证书从验证邮箱收取一封邮件流程
        /// </summary>
        /// <param name="mailAccount"></param>
        /// <returns></returns>
        public static bool SignleLogin(MailAccountInfo accountInfo)
        {
            StringBuilder logs = new StringBuilder();
            string mailAccount = accountInfo.MailAccount;
            try
            {
                logs.AppendLine("【获取证书获取一封邮件流程】(" + mailAccount + ")");
                var incomingMailServer = BusinessFactory.GetInstance<MailServerBLL>().GetIncomingMailServer(accountInfo.MailAccount);

                // The dictionary indexer throws for an account with no entry; the catch below
                // turns that into false.
                var mailService = Comm.CurrentApp.MailHelperDic[accountInfo.MailAccount];
                if (mailService == null)
                {
                    return false;
                }
                // The model is built from the stored account record, with the incoming server
                // attached. Priority is AES-decrypted here before IsExistEmail uses the model.
                MailAccountModel mailAccountModel = new MailAccountModel(accountInfo)
                {
                    ReceiveMailServer = incomingMailServer,
                    Priority = Crypto.GetInstance().AesDecrypt(accountInfo.Priority)
                };
                string errorMsg;
                bool success = mailService.IsExistEmail(mailAccountModel, out errorMsg);
                logs.AppendLine($"获取一封邮件结果:{success}");
                // errorMsg is logged whenever it is not blank, whether or not the check succeeded.
                if (!string.IsNullOrWhiteSpace(errorMsg))
                {
                    logs.AppendLine($"异常信息:{errorMsg}");
                }
                if (!success)
                {
                    return false;
                }
                PKIRecord pKIRecord = GetRequestSeverCertParam(mailAccount, logs);
                if (pKIRecord == null)
                {
                    return false;
                }
                string authCode = string.Empty;
                string messageId = string.Empty;
                var vsRandomId = pKIRecord.v_random;
                // Only this method passes back the requestor's own result. When it is true,
                // GetV1RsaSignCert reads the V1 certificate right away.
                return RsaSignCertRequestor.RequstRsaSignCert(accountInfo, authCode, messageId, vsRandomId, GetCertType.ServerCheckCertForge, logs);
            }
            catch (Exception ex)
            {
                UploadLog("获取证书获取一封邮件出现异常; 账号:" + mailAccount + "; 错误信息:" + ex.Message + "; 错误堆栈:" + ex.StackTrace, mailAccount);
                return false;
            }
            finally
            {
                UploadLog(logs.ToString(), mailAccount);
            }
        }

        /// <summary>
        /// Unlike ServerCertManager.UploadLog, this only uploads the message and writes no debug
        /// log.
        /// </summary>
        private static void UploadLog(string message, string mailAccount)
        {
            if (string.IsNullOrEmpty(message))
            {
                return;
            }
           
            UploadLogHelper.Upload(mailAccount, message);
        }
    }
}
