/*
 * Fetches signing and other certificates from the server for a user account and reduces the raw
 * SDK responses to two small result types. Each public method stamps the account email onto the
 * request, runs it through the inherited Execute and maps the success flags into Result and
 * ErrorMsg. Three of the methods also set a request type and a 55-second client timeout.
 * GetCertResponse carries one certificate and GetCertsResponse a list, while GetV5Cert skips this
 * mapping and returns the SDK response as it is.
 */
using Rentetra.SDK;
using Rentetra.SDK.Commom;
using Rentetra.SDK.Enum;
using Rentetra.SDK.Model;
using Rentetra.SDK.Request;
using Rentetra.SDK.Request.NewCert;
using System;
using System.Collections.Generic;

namespace Branenor.Server.Service
{
    /// <summary>
    /// 获取证书通讯
    /// </summary>
    public class CertNewService : BaseService
    {
        /// <summary>
        /// 获取基于RSA 的签名证书
        /// </summary>
        /// <param name="email">用户帐号</param>
        /// <param name="request">请求内容</param>
        public static GetCertResponse GetRsaSignCert(string email, V1SignRSAGetRequest request)
        {
            // A null request yields null instead of a GetCertResponse. Callers therefore face
            // three outcomes: null, a failure object with ErrorMsg set, or a success object.
            if (request == null)
            {
                return null;
            }
            request.Connect.Email = email;
            // When the caller filled v_random, mode becomes "deviceId". A null or empty v_random
            // leaves mode as an empty string.
            request.mode = (!string.IsNullOrEmpty(request.v_random)) ? "deviceId" : string.Empty;
            RandomHelper api = new RandomHelper();
            request.RequestType = api.GetRsaSignCert;
            request.ClientRequestTimeout = new TimeSpan(0, 0, 55);

            var resopnse = Execute<V1SignRSAGetResponse>(request);
            if (!resopnse.IsSuccess || !resopnse.IsSuccessExecute)
            {
                // On failure ErrorMsg is never null (it is empty when the server gave no message)
                // and Result stays at its default, so a non-null ErrorMsg is the failure signal.
                return new GetCertResponse { ErrorMsg = resopnse.ErrorMessage ?? string.Empty };
            }
            else
            {
                // Success sets ErrorMsg to null explicitly, which keeps the null/non-null split
                // that callers can test.
                return new GetCertResponse { Result = resopnse.Status, CertModel = resopnse.Cert, ErrorMsg = null };
            }
        }

        /// <summary>
        /// 获取消息中心v1证书
        /// </summary>
        /// <param name="email">用户名</param>
        /// <param name="request">请求内容</param>
        public static GetCertsResponse GetBraneNorV1Cert(string email, V1CertGetRequest request)
        {
            if (request == null)
            {
                return null;
            }
            RandomHelper api = new RandomHelper();
            request.RequestType = api.GetBraneNorV1Cert;
            request.Connect.Email = email;
            request.ClientRequestTimeout = new TimeSpan(0, 0, 55);

            var response = Execute<V1CertGetResponse>(request);
            // Same mapping as the RSA path, but the list of certificates goes into CertModels.
            if (!response.IsSuccess || !response.IsSuccessExecute)
            {
                return new GetCertsResponse { ErrorMsg = response.ErrorMessage ?? string.Empty };
            }
            else
            {
                return new GetCertsResponse { Result = response.Status, CertModels = response.Certs, ErrorMsg = null };
            }
        }

        /// <summary>
        /// 获取私钥管理的证书
        /// </summary>
        public static GetCertsResponse GetPrivateKMCert(string email, V1CertPrivateGetRequest request)
        {
            if (request == null)
            {
                return null;
            }

            request.Connect.Email = email;
            V1CertPrivateGetResponse response = Execute<V1CertPrivateGetResponse>(request);
            if (!response.IsSuccess || !response.IsSuccessExecute)
            {
                return new GetCertsResponse { ErrorMsg = response.ErrorMessage ?? string.Empty };
            }
            else
            {
                return new GetCertsResponse { Result = response.Status, CertModels = response.Certs, ErrorMsg = null };
            }
        }
        /// <summary>
        /// 通过接口去获取证书信息
        /// </summary>
        /// <param name="email">用户帐号</param>
        /// <param name="getModel">要下载的证书附加信息</param>
        public static V5CertGetResponse GetV5Cert(string email, V5CertGetModel getModel)
        {
            // Here the guard is on the email, not on the model. A null, empty or whitespace-only
            // account returns null before any request is built.
            if (string.IsNullOrWhiteSpace(email))
            {
                return null;
            }
            V5CertGetRequest request = new V5CertGetRequest
            {
                getModel = getModel,
                ClientRequestTimeout = new TimeSpan(0, 0, 55)
            };
            request.Connect.Email = email;
            RandomHelper api = new RandomHelper();
            request.RequestType = api.GetV5Cert;

            var response = Execute<V5CertGetResponse>(request);

            // The SDK response comes back without IsSuccess or IsSuccessExecute being checked, so
            // the caller must test those flags itself.
            return response;
        }
    }

    #region 新证书服务返回值
    /// <summary>
    /// 获取新证书《基于RSA的证书》返回值
    /// </summary>
    public class GetCertResponse
    {
        /// <summary>
        /// 请求结果
        /// </summary>
        public CertSignStatusEnum Result { get; set; }

        /// <summary>
        /// 请求的证书
        /// </summary>
        public CertPFXModel CertModel { get; set; }

        /// <summary>
        /// 错误代码
        /// </summary>
        public string ErrorMsg { get; set; }
    }


    /// <summary>
    /// 证书列表类
    /// </summary>
    public class GetCertsResponse
    {
        /// <summary>
        /// 请求的结果
        /// </summary>
        public CertSignStatusEnum Result { get; set; }

        /// <summary>
        /// 证书列表
        /// </summary>
        public IList<CertPFXModel> CertModels { get; set; }

        /// <summary>
        /// 错误代码
        /// </summary>
        public string ErrorMsg { get; set; }

    }
    #endregion




}
