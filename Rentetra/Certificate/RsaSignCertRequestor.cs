/*
 * Requests an RSA V1 signing certificate for a mail account with an authorization code and message
 * id, installs it with a locally generated RSA private key, and records how the certificate was
 * obtained. Log lines go into the caller's StringBuilder through the static LogBuilder.AddLog.
 */
using System.Text;
using Branenor.Server.Service;
using Rentetra.SDK.Request.NewCert;
using Branenor.Portable.Common.Enum;
using Rentetra.SDK.Enum;
using Branenor.Portable.Business;
using Branenor.Portable.Model;

namespace Rentetra.Certificate
{
    public class RsaSignCertRequestor
    {
        /// <summary>
        /// Returns false without installing when key generation fails or HandleResponse rejects the
        /// response. After an accepted response, the cached message id, the PKI parameters, the
        /// pending validation entry and any stored failure records are cleared before installation
        /// starts, so a failed install does not bring them back. The installer's result is
        /// returned, and ServerCertStatus is saved with getCertType in either case.
        /// </summary>
        public static bool RequstRsaSignCert(MailAccountInfo mailAccountInfo,string authCode, string messageId, string vsRamdomId, GetCertType getCertType, StringBuilder logs)
        {
            string mailAccount = mailAccountInfo.MailAccount;
            string nickname = mailAccountInfo.NickName;

            var keyPairModel = ServerCertUtil.GenerateKeyPairModel(CertAlgType.RSA);

            if (keyPairModel == null)
            {
                LogBuilder.AddLog("生成CSR失败", logs);
                return false;
            }

            V1SignRSAGetRequest requestModel = new V1SignRSAGetRequest()
            {
                nickname = nickname,
                authCode = authCode,
                messageId = messageId,
                csr = keyPairModel.CSR,
                v_random = vsRamdomId
            };

            LogBuilder.AddLog("正在请求RSA V1签名证书", logs);
            var response = CertNewService.GetRsaSignCert(mailAccount, requestModel);
            if (!HandleResponse(response, mailAccount, messageId, logs))
            {
                return false;
            }

            //处理成功移除缓存
            ValidationMessageIdHandler.RemoveMessageId(messageId);
            VerifyServerParamHandler.RemovePKIRecordParam(mailAccount);
            Branenor.Portable.Helper.ValidationEmailManager.RemoveAccount(mailAccount);
            BusinessFactory.GetInstance<GetCertFailedBLL>().DeleteByMailAccount(mailAccount);
            
            string pfxPassword = ServerCertUtil.GeneratePfxPassword(0);

            LogBuilder.AddLog("正在安装RSA V1签名证书", logs);
            bool result = ServerCertInstaller.InstallSignCert(mailAccount, response.CertModel.PFX, pfxPassword, keyPairModel.PrivateKey, CertAlgType.RSA, CertStatusType.正常, false, true);
            LogBuilder.AddLog("安装RSA V1签名证书成功", logs);

            ServerCertStatusBLL repo = BusinessFactory.GetInstance<ServerCertStatusBLL>();
            ServerCertStatus serverCertStatus = repo.GetByAccount(mailAccount);
            if (serverCertStatus == null)
            {
                serverCertStatus = new ServerCertStatus() { MailAccount = mailAccount };
            }
            serverCertStatus.GetCertType = getCertType;
            repo.Save(serverCertStatus);

            return result;
        }

        /// <summary>
        /// Clears the message id and PKI parameter caches for NotFoundMessageId, CertException,
        /// Failed or a missing certificate; other failure statuses keep them. Only Success with a
        /// signing certificate is accepted.
        /// </summary>
        private static bool HandleResponse(GetCertResponse response, string mailAccount, string messageId, StringBuilder logs)
        {
            if (response == null || response.ErrorMsg != null)
            {
                LogBuilder.AddLog("请求RSA V1签名证书结果为空; 错误信息：" + response?.ErrorMsg, logs);
                return false;
            }

            if (response.Result == CertSignStatusEnum.NotFoundMessageId ||
                response.Result == CertSignStatusEnum.CertException ||
                response.Result == CertSignStatusEnum.Failed ||
                response.CertModel == null)
            {
                //失败移除缓存
                ValidationMessageIdHandler.RemoveMessageId(messageId);
                VerifyServerParamHandler.RemovePKIRecordParam(mailAccount);
            }

            if (response.Result != CertSignStatusEnum.Success)
            {
                LogBuilder.AddLog("请求RSA V1签名证书错误信息：" + response.Result.ToString(),logs);
                return false;
            }

            if (!response.CertModel.IsSignCert)
            {
                return false;
            }

            return true;
        }
    }
}
