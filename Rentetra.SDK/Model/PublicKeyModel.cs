using Rentetra.SDK.Enum;
using System;

namespace Rentetra.SDK.Model
{
    /// <summary>
    /// 证书（公钥）模型
    /// </summary>
    public class PublicKeyModel
    {
        #region 基本信息<	所有证书等级都会存在的基本信息属性>
        /// <summary>
        /// 账户
        /// </summary>
        public string Email { get; set; }

        /// <summary>
        /// 证书算法
        /// </summary>
        public string Algorithm { get; set; }

        /// <summary>
        /// 公钥模长
        /// </summary>
        public string KmMode { get; set; }

        /// <summary>
        /// 证书序列号
        /// </summary>
        public string SerailNo { get; set; }

        /// <summary>
        /// 公钥
        /// </summary>
        public string PublicKey { get; set; }

        /// <summary>
        /// 证书起始日期
        /// </summary>
        public DateTime NotBefore { get; set; }

        /// <summary>
        /// 证书过期日期
        /// </summary>
        public DateTime NotAfter { get; set; }

        /// <summary>
        /// PKI
        /// </summary>
        public bool IsPre { get; set; }
        #endregion

        #region 用户延伸属性
        /// <summary>
        /// 证书收发邮件日期
        /// </summary>
        public DateTime MailDate { get; set; }
        #endregion

        /// <summary>
        /// SubjectKeyId and ThumbPrint identify the certificate when matching against server
        /// records.
        /// </summary>
        public string SubjectKeyId { get; set; }//用于此证书生成指纹证书时计算指纹编号以供Mixin服务器端比查用
        public string ThumbPrint { get; set; }
        /// <summary>
        /// Defaults to false and is filled in by the server; the client does not work it out
        /// locally.
        /// </summary>
        public bool IsRevoke { get; set; } = false;//证书已吊销否；由服务器端注入，本地不计算(服务器端计算)
        public CertSourceType certSourceType { get; set; }
        public DateTime UpdateTime { get; set; }
        /// <summary>
        /// Enable is an int flag and ValidateResult holds the result of checking this public key.
        /// </summary>
        public int Enable { get; set; }
        public PkValidateResult ValidateResult { get; set; }
    }
}
