/*
 * Maps one mail row of an account's folder: its headers, its flags, and the result of checking its
 * certificate and signature. String columns default to "". Date columns default to
 * DateTime.MinValue until set, and enum columns to their 0 value.
 */
using System;
using Branenor.Portable.Common.Enum;
using Branenor.Portable.Common.Enum.Mail;

namespace Branenor.Portable.Model
{
    /// <summary>
    /// One mail of an account's folder; its body and MIME file are kept apart (MailBodyInfo, MimeMessagePath).
    /// </summary>
    public class MailInfo : BaseModel
    {
        /// <summary>
        /// Set by the database on insert, and 0 before the row is saved.
        /// </summary>
        [SQLite.PrimaryKey]
        [SQLite.AutoIncrement]
        public int Id { get; set; }
        /// <summary>
        /// MailAccount and MailFolderId are indexed, the pair that a folder's mail list filters on.
        /// </summary>
        [SQLite.Net.Attributes.Indexed]
        public string MailAccount { get; set; } = string.Empty;
        [SQLite.Net.Attributes.Indexed]
        public int MailFolderId { get; set; }
        /// <summary>
        /// Kept as text. PriorityQueueHelper.AddQueue takes an int UID, so queueing by this value
        /// needs it as a number.
        /// </summary>
        public string Uid { get; set; } = string.Empty;
        public string Subject { get; set; } = string.Empty;
        public string MailFrom { get; set; } = string.Empty;
        public string MailNickName { get; set; } = string.Empty;
        public string MailTo { get; set; } = string.Empty;
        public string MailCc { get; set; } = string.Empty;
        public string MailBcc { get; set; } = string.Empty;
        public string ReplyTo { get; set; } = string.Empty;
        public string Sender { get; set; } = string.Empty;
        public string ListSubscribe { get; set; } = string.Empty;
        public DateTime MailDate { get; set; }
        public DateTime CreateDateTime { get; set; }
        public DateTime FirstReadTime { get; set; }
        /// <summary>
        /// Only a path is stored here, and the MIME content stays outside the row.
        /// </summary>
        public string MimeMessagePath { get; set; } = string.Empty;
        public int Size { get; set; }
        public bool HasAttach { get; set; }
        /// <summary>
        /// Each status is an enum column, and a new row takes the value that is 0.
        /// </summary>
        public MailReadStatus ReadStatus { get; set; }
        public MailStarStatus StarStatus { get; set; }
        public MailSendStatus SendStatus { get; set; }
        public MailAnswerStatus AnswerStatus { get; set; }
        public bool MailReply { get; set; }
        public SecurityType SecurityType { get; set; }
        public ResolveMailResult ResolveResult { get; set; }
        /// <summary>
        /// The three match results start as NoInit (0) until a check writes Match (1), NoMatch (2)
        /// or 3.
        /// </summary>
        public MatchCertEmailEnum MatchSenderSignCertEmail { get; set; }
        public MatchCertEmailEnum MatchSenderEncryptCertEmail { get; set; }
        public MatchCertEmailEnum MatchCurrentReceiverEncryptCertEmail { get; set; }
        /// <summary>
        /// An int rather than an enum. SignCertPublicKeyInfoBLL ranks certificates by its own
        /// CertLevel column, with higher first.
        /// </summary>
        public int CertLevel { get; set; }
        public DateTime CertAfterDate { get; set; }
        public string CertCN { get; set; } = string.Empty;
        public string CertO { get; set; } = string.Empty;
        public string CertOU { get; set; } = string.Empty;
        public string OMThumbPrint { get; set; } = string.Empty;
        /// <summary>
        /// Every alias of CertAlgType stores the same number, for example RSA2048 is saved as 1.
        /// </summary>
        public CertAlgType AlgType { get; set; }
        public TsaStatus TsaStatus { get; set; }
        public DateTime TimestampDate { get; set; }
        public string ChangeKey { get; set; } = string.Empty;
        public bool HasDispositionNotificationTo { get; set; }
        public string ReadReceiptAddress { get; set; } = string.Empty;
        public int NewFolderId { get; set; }
        /// <summary>
        /// An int rather than a bool, so values other than 0 and 1 can be stored.
        /// </summary>
        public int IsFiltered { get; set; }
        public string IP { get; set; } = string.Empty;
        public string FromDomain { get; set; } = string.Empty;
        public string Keyword { get; set; } = string.Empty;
        public DateTime LastVerifytime { get; set; }
        public bool HasScanned { get; set; }
        public bool IsScanUrl { get; set; }
        public bool IsVP { get; set; }
        public string Group { get; set; } = string.Empty;
        /// <summary>
        /// Lower-case like WhiteList.isUpload. The column name follows the property, so renaming it
        /// changes the stored schema.
        /// </summary>
        public bool isSaveAttach { get; set; }
        /// <summary>
        /// Deleted here and not yet on the server; the list and search leave such rows out.
        /// </summary>
        public bool IsSoftDelete { get; set; }
    }
}
