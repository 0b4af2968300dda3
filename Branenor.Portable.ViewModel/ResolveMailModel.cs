/*
 * Carries one mail through parsing. The constructors load state saved with the mail: security
 * type, certificate-to-address match results, certificate end date, mail date and timestamp
 * status. Parsing fills the remaining properties with certificates, recipients, summary and HTML.
 * Each constructor chains to a shorter one and adds a few values; the rest keep their defaults
 * until assigned.
 */
using System;
using System.Collections;
using Branenor.Portable.Common.Enum;
using Branenor.Portable.Common.Enum.Mail;
using MimeKit;
using Org.BouncyCastle.X509;

namespace Branenor.Portable.ViewModel
{
    /// <summary>
    /// 邮件解析的输入与结果：解析前带入邮件已保存的状态，解析后写回邮件
    /// </summary>
    public class ResolveMailModel
    {
        public ResolveMailModel(string mailAccount)
        {
            MailAccount = mailAccount;
        }

        /// <summary>
        /// Both start with the saved type, so they stay equal until parsing assigns
        /// ResloveSecurityType.
        /// </summary>
        public ResolveMailModel(string mailAccount, SecurityType securityType)
            : this(mailAccount)
        {
            SecurityType = securityType;
            ResloveSecurityType = securityType;
        }

        public ResolveMailModel(string mailAccount, SecurityType securityType, ResolveMailResult resolveResult,
            MatchCertEmailEnum matchSenderSignCertEmail, MatchCertEmailEnum matchSenderEncryptCertEmail,
            MatchCertEmailEnum matchCurrentReceiverEncryptCertEmail, DateTime certAfterDate, DateTime mailDate)
            : this(mailAccount, securityType)
        {
            ResolveResult = resolveResult;
            MatchSenderSignCertEmail = matchSenderSignCertEmail;
            MatchSenderEncryptCertEmail = matchSenderEncryptCertEmail;
            MatchCurrentReceiverEncryptCertEmail = matchCurrentReceiverEncryptCertEmail;
            CertAfterDate = certAfterDate;
            MailDate = mailDate;
        }

        /// <summary>
        /// This overload has no saved parse result, so ResolveResult gets the enum's default value;
        /// it adds the timestamp status and last verification time instead.
        /// </summary>
        public ResolveMailModel(string mailAccount, SecurityType securityType, TsaStatus tsaStatus, DateTime lastVerifytime,
            MatchCertEmailEnum matchSenderSignCertEmail, MatchCertEmailEnum matchSenderEncryptCertEmail,
            MatchCertEmailEnum matchCurrentReceiverEncryptCertEmail, DateTime certAfterDate, DateTime mailDate)
            : this(mailAccount, securityType, default(ResolveMailResult), matchSenderSignCertEmail, matchSenderEncryptCertEmail,
                  matchCurrentReceiverEncryptCertEmail, certAfterDate, mailDate)
        {
            TsaStatus = tsaStatus;
            LastVerifytime = lastVerifytime;
        }

        public string MailAccount { get; set; }

        public string SenderMailAddress { get; set; }

        public MimeMessage Message { get; set; }

        /// <summary>
        /// 邮件保存的安全类型；ResloveSecurityType 为解析得出的类型
        /// </summary>
        public SecurityType SecurityType { get; set; }

        public SecurityType ResloveSecurityType { get; set; }

        public ResolveMailResult ResolveResult { get; set; }

        public MatchCertEmailEnum MatchSenderSignCertEmail { get; set; }

        public MatchCertEmailEnum MatchSenderEncryptCertEmail { get; set; }

        public MatchCertEmailEnum MatchCurrentReceiverEncryptCertEmail { get; set; }

        /// <summary>
        /// None of the certificate properties are set by the constructors, so each is null until
        /// parsing assigns it.
        /// </summary>
        public X509Certificate SenderSignCertificate { get; set; }

        public X509Certificate SenderEncryptCertificate { get; set; }

        public X509Certificate SenderVpCertificate { get; set; }

        public X509Certificate CurrentRecipientEncryptCertificate { get; set; }

        public X509Certificate TsaCertificate { get; set; }

        /// <summary>
        /// Same type as the ref parameter of SecureMimeState.Decrypt, which fills it with one
        /// RecipientInformation per recipient of the enveloped data.
        /// </summary>
        public ICollection RecipientInformations { get; set; }

        public int CertLevel { get; set; }

        public CertAlgType CertAlgType { get; set; }

        public string CertCn { get; set; }

        public string CertO { get; set; }

        public string CertOu { get; set; }

        public DateTime CertAfterDate { get; set; }

        public DateTime MailDate { get; set; }

        public DateTime LastVerifytime { get; set; }

        public TsaStatus TsaStatus { get; set; }

        /// <summary>
        /// Nullable, unlike the other DateTime properties, so a missing timestamp time is null
        /// rather than a default date.
        /// </summary>
        public DateTime? Tsa { get; set; }

        public bool IsVP { get; set; }

        public bool IsVerifyCcsp { get; set; }

        public bool IsHtml { get; set; }

        public bool HasAttachment { get; set; }

        public string MailSummary { get; set; }

        public MailSummaryType SummaryType { get; set; }

        public string MailHtmlDetail { get; set; }
    }
}
