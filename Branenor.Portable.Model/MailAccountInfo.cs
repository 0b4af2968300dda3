/*
 * Holds the settings of one mail account, keyed by its address string: names, signature, sync
 * range and pull frequency, digest, encryption and certificate algorithms, and sending options.
 */
using Branenor.Portable.Common.Enum;
using Branenor.Portable.Common.Enum.Mail;

namespace Branenor.Portable.Model
{
    /// <summary>
    /// MailAccount for storing the Single Account Information
    /// </summary>
    public class MailAccountInfo : BaseModel
    {
        /// <summary>
        /// MailAccount is the primary key with no AutoIncrement, so each row needs a distinct
        /// account string before insert; two new objects left at the empty default would clash.
        /// </summary>
        [SQLite.PrimaryKey]
        public string MailAccount { get; set; } = string.Empty;

        public string NickName { get; set; } = string.Empty;

        public string UserName { get; set; } = string.Empty;

        public string Domain { get; set; } = string.Empty;

        public string LoginName { get; set; } = string.Empty;

        public bool IsDefault { get; set; }

        /// <summary>
        /// The column default and the initializer both give 1, so rows and new objects start with
        /// the notice option on.
        /// </summary>
        [SQLite.NotNull, SQLite.Net.Attributes.Default(value :1)]
        public int IsAutoSendNoticeMail { get; set; } = 1;

        public string Signature { get; set; } = string.Empty;

        public PullMailDays SyncMailDays { get; set; }

        public MailRefreshFrequency MailPullFrequency { get; set; }

        public bool IsMailHeaderTagChecked { get; set; }

        public bool IsMailHeaderReplyOrForwardChecked { get; set; }

        public DigestAlgorithmType DigestAlgorithm { get; set; }

        public EncryptionAlgorithmType EncryptionAlgorithm { get; set; }

        public bool HasDownContact { get; set; }

        public string PhoneNumber { get; set; } = string.Empty;

        /// <summary>
        /// SM2 is set twice for the same reason: as the column default and as the initial value of
        /// new objects.
        /// </summary>
        [SQLite.NotNull, SQLite.Net.Attributes.Default(value: CertAlgType.SM2)]
        public CertAlgType AlgType { get; set; } = CertAlgType.SM2;

        public bool IsQRCode { get; set; }

        /// <summary>
        /// 消息状态回执
        /// </summary>
        public bool HasDispositionNotificationTo { get; set; }

        /// <summary>
        /// 是否解密后修改签名
        /// </summary>
        public bool HasModifySignature { get; set; }
        public string ApiBaseAddress { get; set; } = string.Empty;

        /// <summary>
        /// 是否保留服务器文件夹(发送后是否存储在服务器文件夹里面)
        /// </summary>
        public int IsAppend { get; set; }

        /// <summary>
        /// 发送到服务器的优先级
        /// </summary>
        public string Priority { get; set; } = string.Empty;

        /// <summary>
        /// soap请求发送到服务器是否保存一份进入本地数据库
        /// </summary>
        public int IsLocalKeep { get; set; } 
    }
}
