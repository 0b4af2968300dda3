using System;
using Rentetra.SDK.Enum;
using Branenor.Portable.Common.Enum;

namespace Branenor.Portable.Model
{
    /// <summary>
    /// 自己本身的证书信息
    /// </summary>
    public class CertificateInfo : BaseModel
    {
        /// <summary>
        /// Own certificates. Several rows may share one CertAccount, and the index only speeds up
        /// lookup by it.
        /// </summary>
        [SQLite.PrimaryKey]
        [SQLite.AutoIncrement]
        public int Id { get; set; }

        /// <summary>
        /// Indexed but not NotNull. A null account can be stored if the empty default is
        /// overwritten with null.
        /// </summary>
        [SQLite.Net.Attributes.Indexed]
        public string CertAccount { get; set; } = string.Empty;

        /// <summary>
        /// Holds the serial as it was set, already upper-cased by the setter.
        /// </summary>
        private string _serialnumber;
        /// <summary>
        /// 证书的序列号
        /// </summary>
        public string SerialNumber
        {
            // Upper-cased again on read, so comparisons by serial never depend on letter case. For
            // example, "0a1f" is both stored and returned as "0A1F". Null stays null.
            get { return _serialnumber?.ToUpperInvariant(); }
            // Normalising here means every path that writes the column, including loading a row,
            // stores upper case.
            set { _serialnumber = value?.ToUpperInvariant(); }
        }

        /// <summary>
        /// 证书的主题者（人名）
        /// </summary>
        public string SubjectName { get; set; } = string.Empty;

        /// <summary>
        /// 证书的主题者（证书编号）
        /// </summary>
        public string SubjectNumber { get; set; } = string.Empty;

        /// <summary>
        /// 签发者
        /// </summary>
        public string Issuer { get; set; } = string.Empty;

        /// <summary>
        /// 持有者
        /// </summary>
        public string Holder { get; set; } = string.Empty;

        /// <summary>
        /// 证书的原始数据
        /// </summary>
        public byte[] Raw { get; set; }

        /// <summary>
        /// 数字证书的开始时间
        /// </summary>
        public DateTime BeginDate { get; set; }

        /// <summary>
        /// 证书的结束时间
        /// </summary>
        public DateTime AfterDate { get; set; }

        /// <summary>
        /// 安装证书的时间
        /// </summary>
        public DateTime InstallDate { get; set; }

        /// <summary>
        /// 证书的类型
        /// </summary>
        public CertSourceType CertSoucreType { get; set; }

        /// <summary>
        /// 证书的等级
        /// </summary>
        public int CertLevel { get; set; }

        /// <summary>
        /// 证书的用途
        /// </summary>
        public CertUsableType CertUse { get; set; }

        /// <summary>
        /// 证书的当前使用的用途
        /// </summary>
        public CertUsableType CertOptionUseType { get; set; }

        /// <summary>
        /// 是否是默认的服务器证书
        /// </summary>
        public bool IsDelaultServerCert { get; set; }

        /// <summary>
        /// 是否匹配邮箱(应用签名用)
        /// </summary>
        public bool IsMatchMail { get; set; }

        /// <summary>
        /// 是否设置证书密码
        /// </summary>
        public bool IsSetPassWord { get; set; }

        /// <summary>
        /// 证书算法
        /// </summary>
        public CertAlgType AlgType { get; set; }

        /// <summary>
        /// pfx证书的原始数据
        /// </summary>
        public byte[] PfxRaw { get; set; }

        /// <summary>
        /// 存储证书的各种状态
        /// </summary>
        public CertStatusType Status { get; set; }

        /// <summary>
        /// 证书是否用于密钥管理
        /// </summary>
        public bool IsKM { get; set; }

    }
}
