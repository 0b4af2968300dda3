/*
 * One group certificate: holder email and group ID, then serial number, PFX content, status,
 * validity window from NotBefore to NotAfter, algorithm name and the Kvc and KeyID values, the
 * same certificate data CertPFXModel holds.
 */
using System;

namespace Rentetra.SDK.Model.Result
{
    /// <summary>
    /// 账户签发的证书
    /// </summary>
    public class GroupCertInfo
    {
        /// <summary>
        /// 持有人
        /// </summary>
        public string email { get; set; }
        /// <summary>
        /// 群
        /// </summary>
        public string groupId { get; set; }

        public string SerialNo { get; set; }

        public string PFX { get; set; }

        public Rentetra.SDK.Enum.CertStatus Status { get; set; }

        public DateTime NotBefore { get; set; }
        public DateTime NotAfter { get; set; }
        public string Algorithm { get; set; }
        public string Kvc { get; set; }
        public string KeyID { get; set; }
    }
}
