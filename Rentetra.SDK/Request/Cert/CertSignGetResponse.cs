/*
 * Returns the outcome of a sign-certificate request: a status, an error count with a lock time,
 * the PFX certificates, a second password, and two service-side certificate collections held as
 * strings.
 */
using Rentetra.SDK.Enum;
using Rentetra.SDK.Model;
using System;
using System.Collections.Generic;

namespace Rentetra.SDK.Request.Cert
{
    public class CertSignGetResponse : BaseResponse
    {

        public CertSignStatusEnum StatusType { get; set; }

        public int ErrorNum { get; set; }

        public DateTime LockedDateTime { get; set; }

        public IList<CertPFXModel> Certs { get; set; }

        /// <summary>
        /// 二次密码
        /// </summary>
        public string SecondPassword { get; set; }
        /// <summary>
        /// 本地数据证书证书集合
        /// </summary>
        public string DbCertsBySerivce { get; set; }

        /// <summary>
        /// 存为 service证书类
        /// </summary>
        public string DbCertSignBySerivce { get; set; }
    }
}
