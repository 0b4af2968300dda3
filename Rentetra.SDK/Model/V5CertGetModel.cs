using System;
using System.Collections.Generic;

namespace Rentetra.SDK.Model
{
    /// <summary>
    /// V5获取私有化证书链
    /// </summary>
    public class V5CertGetModel
    {
        /// <summary>
        /// CSR请求签名
        /// </summary>
        public String sign { set; get; }

        /// <summary>
        /// 私有化云服务密码
        /// </summary>
        public String pfxpwd { set; get; }

        /// <summary>
        /// 验证码
        /// </summary>
        public String captcha { set; get; }
    }

    /// <summary>
    /// V5获取私有化证书链
    /// </summary>
    public class V5CertGetResult
    {
        /// <summary>
        /// 状态
        /// </summary>
        public int status { set; get; }
        /// <summary>
        /// 返回的证书链
        /// </summary>
        public List<CertPFXModel> certs { set; get; }
    }
}
