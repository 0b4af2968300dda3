using System;
using Rentetra.SDK.Enum;
using Branenor.Portable.Common.Enum;
using PkValidateResult = Branenor.Portable.Common.Enum.PkValidateResult;

namespace Branenor.Portable.Model
{
    /// <summary>
    /// 联系人对方的证书
    /// </summary>
    public class CertPublicKeyInfo : BaseModel
    {
        /// <summary>
        /// A contact's certificate, one row per certificate found for an address.
        /// </summary>
        [SQLite.PrimaryKey]
        [SQLite.AutoIncrement]
        public int Id { get; set; }

        /// <summary>
        /// Indexed for lookup by contact address. Not unique, so one address may have several
        /// certificates.
        /// </summary>
        [SQLite.Net.Attributes.Indexed]
        public string CerEmail { get; set; } = string.Empty;

        /// <summary>
        /// Field behind SerialNumber, already upper-cased by the setter.
        /// </summary>
        private string _serialnumber;

        /// <summary>
        /// 证书的序列号
        /// </summary>
        public string SerialNumber
        {
            // Same rule as CertificateInfo: returned upper-cased so serials match across both
            // tables regardless of how they were written. Null stays null.
            get { return _serialnumber?.ToUpperInvariant(); }
            // Upper-cased before storing, so "ab12" and "AB12" are stored as the same serial.
            set { _serialnumber = value?.ToUpperInvariant(); }
        }

        /// <summary>
        /// 签发者
        /// </summary>
        public string Issuer { get; set; } = string.Empty;

        /// <summary>
        /// 持有者
        /// </summary>
        public string Holder { get; set; } = string.Empty;

        /// <summary>
        /// 证书的故则话题
        /// </summary>
        public byte[] Raw { get; set; }

        /// <summary>
        /// 证书的结束时间
        /// </summary>
        public DateTime AfterDate { get; set; }

        /// <summary>
        /// 证书的类型
        /// </summary>
        public CertSourceType CertSourceType { get; set; }

        /// <summary>
        /// 证书获取的时间 邮件的时间
        /// </summary>
        public DateTime MailDate { get; set; }

        /// <summary>
        /// 证书的等级
        /// </summary>
        public int CertLevel { get; set; }

        /// <summary>
        /// 证书的上传结果
        /// </summary>
        public int UploadStatus { get; set; }

        /// <summary>
        /// 开启数字证书
        /// </summary>
        public bool Enable { get; set; }


        /// <summary>
        /// 证书的MD5值
        /// </summary>
        public string MD5 { get; set; }

        /// <summary>
        /// 服务器上去批次号
        /// </summary>
        public string BatchNo { get; set; }

        /// <summary>
        /// 公钥里面提取的
        /// </summary>
        public string SubjectKeyId { get; set; }

        public string ThumbPrint { get; set; }

        /// <summary>
        /// Enum stored as its integer value, so reordering PkValidateResult changes the meaning of
        /// saved rows.
        /// </summary>
        public PkValidateResult ValidateResult { get; set; }

        public CertAlgType AlgType { get; set; }

        public bool IsPrivateKM { get; set; }
    }
}
