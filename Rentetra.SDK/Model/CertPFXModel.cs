/*
 * Holds one certificate issued to an account: its level (CertLevel.V1 unless set), serial number,
 * PFX content with its Pin, status, validity window, algorithm name and the Kvc and KeyID values;
 * it has no behaviour.
 */
using System;
using Rentetra.SDK.Enum;

namespace Rentetra.SDK.Model
{
    /// <summary>
    /// 账户签发的证书
    /// </summary>
    public class CertPFXModel
    {
        public CertLevel Level { get; set; } = CertLevel.V1;

        public string SerialNo { get; set; }

        public string PFX { get; set; }

        public bool IsSignCert { get; set; }
        public string Pin { get; set; }

        public CertStatus Status { get; set; }

        public DateTime NotBefore { get; set; }
        public DateTime NotAfter { get; set; }
        public string AlgorithmRsa { get; set; }
        public string Kvc { get; set; }
        public string KeyID { get; set; }

        public string keyMode { get; set; }
    }
}
