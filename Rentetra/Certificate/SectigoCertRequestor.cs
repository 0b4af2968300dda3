/*
 * Sends a collection code to the V5 certificate endpoint for a mail account and reports whether
 * the server accepted it, logging into the caller's buffer. Nothing here installs a certificate.
 */
using System.Text;
using Branenor.Server.Service;
using Rentetra.SDK.Request.NewCert;
using Branenor.Portable.Common.Enum;
using Rentetra.SDK.Enum;
using Branenor.Portable.Business;
using Branenor.Portable.Model;
using Rentetra.SDK.Model;
using Rentetra.SDK.Request;

namespace Rentetra.Certificate
{
    public class SectigoCertRequestor
    {
        public static bool RequestSectigoCert(MailAccountInfo mailAccountInfo,string collectionCode, StringBuilder logs)
        {
            string mailAccount = mailAccountInfo.MailAccount;

            LogBuilder.AddLog("正在请求Sectigo证书", logs);

            V5CertGetModel v5CertGetModel = new V5CertGetModel()
            {
                captcha = collectionCode
            };

            var response = CertNewService.GetV5Cert(mailAccount, v5CertGetModel);
            if (!HandleResponse(response,logs))
            {
                return false;
            }

            return true;
        }

        private static bool HandleResponse(V5CertGetResponse response, StringBuilder logs)
        {
            // A null response or an error message fails. When a result is present, statuses 1 and
            // 2 pass and any other status fails and is logged. A null result counts as success.
            if (response == null || response.ErrorMessage != null)
            {
                LogBuilder.AddLog("请求Sectigo V5证书结果为空; 错误信息：" + response?.ErrorMessage, logs);
                return false;
            }

            if (response.result != null)
            {
                if(response.result.status != 1 && response.result.status != 2) 
                {
                    LogBuilder.AddLog("请求Sectigo V5证书错误信息："+ response.result.ToString(), logs);
                    return false;
                }
            }

            return true;
        }
    }
}
