using Branenor.Portable.Common.Enum;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Branenor.Server.Service
{
    /// <summary>
    /// status is 1 on success, 0 for a known failure with errorCode 400 to 403, and -1 with
    /// errorCode -1 otherwise.
    /// </summary>
    public class  CertApplyResponse
    {
        /// <summary>
        /// 回话ID
        /// </summary>
        public string SecondPassword { get; set; }
        /// <summary>
        /// 1 成功 0 失效 -1 异常
        /// </summary>
        public int status { get; set; }
        /// <summary>
        /// 错误码 400 激活码失效 401 邮箱错误
        /// </summary>
        public int errorCode { get; set; }
        /// <summary>
        /// GetCertSign never sets this field.
        /// </summary>
        public string availSerial { get; set; }

        /// <summary>
        /// Set only when status is 1.
        /// </summary>
        public List<ServiceCertinFo> data { get; set; }
    }

    /// <summary>
    /// 返回解析出来的证书信息
    /// </summary>
    public class ServiceCertinFo
    {
        public string serial { get; set; }
        /// <summary>
        /// Filled from the response's PFX field, together with PinCode from the response's Pin.
        /// </summary>
        public string PFX { get; set; }
        public string PinCode { get; set; }
        public Rentetra.SDK.Enum.CertStatus status { get; set; }
        /// <summary>
        /// 证书用途
        /// </summary>
        public CertUsableType CertUsableType { get; set; }
        public DateTime beginTime { get; set; }
        public DateTime endTime { get; set; }
    }

    /// <summary>
    /// 获取公钥请求
    /// </summary>
    public class CertPublicKeyRequset
    {
        public string email { get; set; }
        /// <summary>
        /// 要获取的列表
        /// </summary>
        public IList<string> RequestEmail { get; set; }
        /// <summary>
        /// 同步条件(服务端使用)、最后一个邮箱的最后更新时间
        /// </summary>
        public DateTime LastUpdate { get; set; }
        /// <summary>
        /// 同步条件(服务端使用)
        /// </summary>
        public int SkipNum { get; set; }
        /// <summary>
        /// 同步条件(服务端使用)
        /// </summary>
        public int TakeNum { get; set; }

        /// <summary>
        /// GetPublicKey never copies this field into the request.
        /// </summary>
        public string DeviceNo { get; set; }

        /// <summary>
        /// 请求类型
        /// </summary>
        public string actionType = "GetPublicKey";
    }

    /// <summary>
    /// 获取公钥返回
    /// </summary>
    public class CertPublicKeyResponse
    {
        /// <summary>
        /// 1成功 其他失败
        /// </summary>
        public int status { get; set; }
        /// <summary>
        /// 错误码 101 指定的邮箱不存在 102无公钥 103 证书吊销 104 邮箱暂时不用此种加密 
        /// </summary>
        public int errorCode { get; set; }
        /// <summary>
        /// 简短提示信息(客户端不会弹出该信息给用户，仅供客户端开发人员查看日志时参考）
        /// </summary>
        public string shortMsg { get; set; }
        /// <summary>
        /// 获取请求中，目前公钥库中存在的邮箱列表
        /// </summary>
        public List<PublicKeyinfo> data { get; set; }
        /// <summary>
        /// 5秒获取公钥失败的、关闭5秒获取的用户
        /// </summary>
       public List<string> CloseMails { get; set; }
    }

    /// <summary>
    /// One public key entry per requested mailbox that has a key.
    /// </summary>
    public class PublicKeyinfo
    {
        /// <summary>
        /// 请求的邮箱
        /// </summary>
        public string RequestEmail { get; set; }
        /// <summary>
        /// 证书序列号
        /// </summary>
        public string SerialNo { get; set; }
        /// <summary>
        /// 证书内容
        /// </summary>
        public string CertContent { get; set; }
        /// <summary>
        /// 有效期
        /// </summary>
        public DateTime NotAfter { get; set; }
        /// <summary>
        ///  true for 公钥服务器
        /// </summary>
        public bool IsPre { get; set; }
        /// <summary>
        ///  true for 密钥管理系统
        /// </summary>
        public bool IsPrivateKM { get; set; }
        /// <summary>
        ///  true 正常
        /// </summary>
        public bool Enable { get; set; }
        /// <summary>
        ///  过滤证书内容
        /// </summary>
        public string FilterCertContent()
        {
            // Returns null or an empty string unchanged.
            if (string.IsNullOrEmpty(this.CertContent))
            {
                return this.CertContent;
            }
            var result = this.CertContent;
            // Removes only the PEM marker lines. Line breaks and whitespace stay, so the caller
            // gets raw base64 body text. A marker in any other spelling passes the check but is
            // not removed.
            if (result.Contains("BEGIN CERTIFICATE") || result.Contains("END CERTIFICATE"))
            {
                result = result.Replace("-----BEGIN CERTIFICATE-----", "").Replace("-----END CERTIFICATE-----", "");
            }
            return result;
        }
    }
}
