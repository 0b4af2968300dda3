/*
 * One PDF signing certificate as carried in PDFCertGetNewResult lists: its ValidationID key,
 * serial number, content, status and validity window, an RSA algorithm name, a Type of 1 for a
 * person or 2 for an organisation, organisation and personal names, country, state and city, and a
 * seal type with its seal data. Every field is a plain value with no checks, so Type and SealType
 * accept any integer.
 */
using System;

namespace Rentetra.SDK.Model.Sign
{
    public class PDFCertModel
    {
        /// <summary>
        /// 证书SM2主键
        /// </summary>
        public string ValidationID { get; set; }
        public string SerialNo { get; set; }

        public string Content { get; set; }

        public Rentetra.SDK.Enum.CertStatus Status { get; set; }

        public DateTime NotBefore { get; set; }
        public DateTime NotAfter { get; set; }
        public string AlgorithmRsa { get; set; }
        /// <summary>
        /// 1个人 2企业
        /// </summary>
        public int Type { get; set; }
        /// <summary>
        /// 组织机构
        /// </summary>
        public string OrgName { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }

        public string Country { get; set; }

        public string State { get; set; }

        public string City { get; set; }
        /// <summary>
        /// 签章类型
        /// </summary>
        public int SealType { get; set; }
        /// <summary>
        /// 签章数据
        /// </summary>
        public string Seal { get; set; }
    }
}
