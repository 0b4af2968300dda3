using System.Collections.Generic;
using Model = Rentetra.SDK.Model;

namespace Rentetra.SDK.Request.Cert
{
    /// <summary>
    /// Each HasNeed flag tells the client which kind of certificate it still has to obtain.
    /// </summary>
    public class CertCheckResponse : BaseResponse
    {
        /// <summary>
        /// 是否已设置密码
        /// </summary>
        public bool HasPassWord { set; get; } = false;
        /// <summary>
        /// 是否需要签名证书
        /// </summary>
        public bool HasNeedSignCert { set; get; }
        /// <summary>
        /// 是否需要加密证书
        /// </summary>
        public bool HasNeedEncryptCert { set; get; }

        /// <summary>
        /// 是否需要SM2签名证书
        /// </summary>
        public bool HasNeedSignCertSM2 { get; set; }
        /// <summary>
        /// 是否需要SM2密文证书
        /// </summary>
        public bool HasNeedEncryptCertSM2 { get; set; }
        /// <summary>
        /// 是否需要私有云证书
        /// </summary>
        public bool HasNeedEncryptCertPrivate { get; set; }

        /// <summary>
        /// 是否需要SM2私有云证书
        /// </summary>
        public bool HasNeedEncryptCertPrivateSM2 { get; set; }

        /// <summary>
        /// 证书情况
        /// </summary>
        public List<Model.CertCheckModel> CertList { get; set; }

        /// <summary>
        /// 是否需要V5私有云证书
        /// </summary>
        public bool HasNeedV5Cert { get; set; }
        /// <summary>
        /// 是否需要V5私有云私有化验证码
        /// </summary>
        public bool HasNeedV5Captcha { get; set; }

    }
}
