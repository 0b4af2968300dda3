/*
 * One signer within an order: email and name, a Sequence number, status and level, whether a
 * person or an organisation and at home or abroad, sign date, seal data and seal type, and the
 * organisation certificate's ValidationID with its RSA and SM2 serial numbers.
 */
using System.Collections.Generic;

namespace Rentetra.SDK.Model.Sign
{
    public class Signer
    {
        public string Email { get; set; }

        public string Name { get; set; }

        public int Sequence { get; set; }

        public string Signatories { get; set; }

        public int Status { get; set; }
        /// <summary>
        /// 签收人级别
        /// </summary>
        public int Level { get; set; }
        /// <summary>
        /// 1个人2企业
        /// </summary>
        public int IdentityType { get; set; }
        /// <summary>
        /// 1国内2国外
        /// </summary>
        public int RegionType { get; set; }
        /// <summary>
        /// One SignInfo per place this signer signs; the list may hold several.
        /// </summary>
        public List<SignInfo> SignInfos { get; set; }

        public string SignDate { get; set; }

        public string SealBase { get; set; }
        /// <summary>
        /// 签章方式
        /// </summary>
        public int SealType { get; set; }
        /// <summary>
        /// 企业证书主键
        /// </summary>
        public string ValidationID { get; set; }
        /// <summary>
        /// 企业证书RSA序列号
        /// </summary>
        public string CertRsa { get; set; }
        /// <summary>
        /// 企业证书国密序列号
        /// </summary>
        public string CertSm2 { get; set; }
    }
    /// <summary>
    /// Where a signature goes: a position string, an IsShowCert flag held as a string, and an
    /// integer page size.
    /// </summary>
    public class SignInfo
    {
        public string Position { get; set; }
        public string IsShowCert { get; set; }
        public int SignPageSize{get;set;}
    }
}
