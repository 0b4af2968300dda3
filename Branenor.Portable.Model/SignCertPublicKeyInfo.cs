/*
 * Maps one received signing certificate to a SQLite row with an auto-incremented Id. The
 * certificate's identifiers, its raw encoded bytes, dates, level and algorithm are stored beside
 * the sender address.
 */
using System;
using Branenor.Portable.Common.Enum;

namespace Branenor.Portable.Model
{
    /// <summary>
    /// A signing certificate seen on a received mail, kept by its sender address.
    /// </summary>
    public class SignCertPublicKeyInfo : BaseModel
    {
        [SQLite.PrimaryKey]
        [SQLite.AutoIncrement]
        public int Id { get; set; }
        /// <summary>
        /// The sender address column is indexed, so finding stored certificates by address does not
        /// need a scan of the whole table.
        /// </summary>
        [SQLite.Net.Attributes.Indexed]
        public string CerEmail { get; set; } = string.Empty;
        public string SerialNumber { get; set; } = string.Empty;
        public string ThumbPrint { get; set; } = string.Empty;
        public string SubjectKeyId { get; set; } = string.Empty;
        public string MD5 { get; set; } = string.Empty;
        public byte[] Raw { get; set; }
        public DateTime AfterDate { get; set; }
        public DateTime MailDate { get; set; }
        public int CertLevel { get; set; }
        public CertAlgType AlgType { get; set; }
    }
}
