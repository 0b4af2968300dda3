/*
 * Builds the view model for one row of a mail list from a stored MailInfo record. The constructor
 * copies the record's fields, works out a display certificate level, and packs several values into
 * pipe-separated strings for binding. The status properties declared here raise OnPropertyChanged
 * only when the new value differs from the stored one. Properties assigned but not declared here,
 * such as Id, Subject and CertLevel, are inherited from MailBaseModel.
 */
using System;
using Branenor.Portable.Common.Enum.Mail;
using Branenor.Portable.Model;

namespace Branenor.Portable.ViewModel
{
    public class MailListModel : MailBaseModel
    {
        #region private variables
        #region binding status

        /// <summary>
        /// Holds "ResolveResult|MatchSenderSignCertEmail|CertLevel" as built by the mapping
        /// constructor, and stays null after the parameterless constructor.
        /// </summary>
        private string _bindingResolveResult = null;
        private MailStarStatus _starMail;
        private MailReadStatus _readStatus;
        private MailSendStatus _sendStatus;
        private bool _hasAttachment = false;
        private string _mailSummary = null;
        private bool _isSelected = false;
        private MailAnswerStatus _answerStatus;//邮件回复状态

        #endregion
        #endregion


        /// <summary>
        /// Leaves every field at its default, so the bound strings stay null and the flags stay
        /// false.
        /// </summary>
        public MailListModel()
        {

        }

        /// <summary>
        /// Order matters here: CertLevel, ResolveResult and MatchSenderSignCertEmail must be
        /// assigned before the two packed strings that read them are built.
        /// </summary>
        public MailListModel(MailInfo mailInfo)
        {
            Id = mailInfo.Id;
            MailAccount = mailInfo.MailAccount;
            MailFolderId = mailInfo.MailFolderId;
            Uid = mailInfo.Uid;
            Subject = mailInfo.Subject;
            MimeMessagePath = mailInfo.MimeMessagePath;
            Size = mailInfo.Size;
            SecurityType = mailInfo.SecurityType;
            MailDate = mailInfo.MailDate;
            CertAfterDate = mailInfo.CertAfterDate;
            // TsaStatus is only copied from mailInfo further down, so this check reads the
            // stored record's value directly.
            if (mailInfo.TsaStatus == Common.Enum.Mail.TsaStatus.NoPassException)
            {
                // A real expiry date forces the level to -1 once it has passed (compared against
                // UtcNow). The lower bound of one day after DateTime.MinValue keeps an unset
                // default date out of this case. Example: a date one day ago gives -1, while
                // DateTime.MinValue falls through to the stored level.
                if (mailInfo.CertAfterDate > DateTime.MinValue.AddHours(24)
                    && mailInfo.CertAfterDate < DateTime.UtcNow)
                    CertLevel = -1;
                else
                {
                    CertLevel = mailInfo.CertLevel;
                    // Stored level 1 on a record flagged IsVP is shown as 5. The else branch
                    // applies the same rule when the TSA status is anything else.
                    if (mailInfo.CertLevel == 1 && mailInfo.IsVP)
                    {
                        CertLevel = 5;
                    }
                }
            }
            else
            {
                CertLevel = mailInfo.CertLevel;
                if (mailInfo.CertLevel == 1 && mailInfo.IsVP)
                {
                    CertLevel = 5;
                }
            }
            TsaStatus = mailInfo.TsaStatus;
            StarMail = mailInfo.StarStatus;
            ReadStatus = mailInfo.ReadStatus;
            SendStatus = mailInfo.SendStatus;
            MailReply = mailInfo.MailReply;
            ResolveResult = mailInfo.ResolveResult;
            MatchSenderSignCertEmail = mailInfo.MatchSenderSignCertEmail;
            MatchSenderEncryptCertEmail = mailInfo.MatchSenderEncryptCertEmail;
            MatchCurrentReceiverEncryptCertEmail = mailInfo.MatchCurrentReceiverEncryptCertEmail;
            // Enums are cast to int, so the string carries numeric codes. Example: ResolveResult
            // 2, MatchSenderSignCertEmail 1 and CertLevel 5 give "2|1|5".
            BindingResolveResult = ((int)ResolveResult) + "|" + ((int)MatchSenderSignCertEmail) + "|" + CertLevel;
            HasAttachment = mailInfo.HasAttach;
            MailFrom = mailInfo.MailFrom;
            MailTo = mailInfo.MailTo;
            Sender = mailInfo.Sender;
            ListSubscribe = mailInfo.ListSubscribe;
            NewFolderId = mailInfo.NewFolderId;
            IsFiltered = mailInfo.IsFiltered;
            ChangeKey = mailInfo.ChangeKey;
            MailNickName = mailInfo.MailNickName;
            LastVerifytime = mailInfo.LastVerifytime;
            HasDispositionNotificationTo = mailInfo.HasDispositionNotificationTo;
            // isDate becomes 1 only when LastVerifytime is more than two years past
            // DateTime.MinValue, which treats near-minimum values as never verified. Example:
            // CertLevel -1 with an unset time gives "-1|0".
            int isDate = 0;
            if (mailInfo.LastVerifytime > DateTime.MinValue.AddYears(2))
                isDate = 1;
            BingCertLevel = CertLevel + "|" + isDate;
            IP = mailInfo.IP;
            FromDomain = mailInfo.FromDomain;
            Keyword = mailInfo.Keyword;
            AnswerStatus = mailInfo.AnswerStatus;
            AlgType = mailInfo.AlgType;
        }


        #region properties

        #region Binding status

        public string BindingResolveResult
        {
            get { return _bindingResolveResult; }
            set
            {
                // Assigning an equal string returns early, so no change event is raised.
                if (value.Equals(_bindingResolveResult)) return;
                _bindingResolveResult = value;
                OnPropertyChanged("BindingResolveResult");
            }
        }

        public MailStarStatus StarMail
        {
            get { return _starMail; }
            set
            {
                // Equals compares enum values, so setting the current status again raises no
                // notification.
                if (value.Equals(_starMail)) return;
                _starMail = value;
                OnPropertyChanged("StarMail");
            }
        }

        public MailReadStatus ReadStatus
        {
            get { return _readStatus; }
            set
            {
                if (value.Equals(_readStatus)) return;
                _readStatus = value;
                OnPropertyChanged("ReadStatus");
            }
        }

        public MailSendStatus SendStatus
        {
            get { return _sendStatus; }
            set
            {
                if (value.Equals(_sendStatus)) return;
                _sendStatus = value;
                OnPropertyChanged("SendStatus");
            }
        }

        /// <summary>
        /// A plain auto-property with no notification, so bound views do not refresh when it
        /// changes after construction.
        /// </summary>
        public bool MailReply { get; set; }

        public bool HasAttachment
        {
            get { return _hasAttachment; }
            set
            {
                if (value.Equals(_hasAttachment)) return;
                _hasAttachment = value;
                OnPropertyChanged("HasAttachment");
            }
        }

        /// <summary>
        /// The constructor never sets the summary, so it stays null until assigned elsewhere.
        /// </summary>
        public string MailSummary
        {
            get { return _mailSummary; }
            set
            {
                if (value.Equals(_mailSummary)) return;
                _mailSummary = value;
                OnPropertyChanged("MailSummary");
            }
        }

        /// <summary>
        /// Changes raise no notification, unlike the summary text itself.
        /// </summary>
        public MailSummaryType SummaryType { get; set; }

        #endregion

        /// <summary>
        /// List selection state only; it is not taken from MailInfo and starts false.
        /// </summary>
        public bool IsSelected
        {
            get { return _isSelected; }
            set
            {
                if (value.Equals(_isSelected)) return;
                _isSelected = value;
                OnPropertyChanged("IsSelected");
            }
        }

        public string MailNickName { get; set; }

        public int NewFolderId { get; set; }

        public int IsFiltered { get; set; }

        public string IP { get; set; }

        public string FromDomain { get; set; }
        public string Keyword { get; set; }

        /// <summary>
        /// This value feeds BingCertLevel only inside the constructor, so setting it later does not
        /// rebuild that string.
        /// </summary>
        public DateTime LastVerifytime { get; set; }

        /// <summary>
        /// 邮件回复状态
        /// </summary>
        public MailAnswerStatus AnswerStatus
        {
            get { return _answerStatus; }
            set
            {
                // The constructor sets this last from MailInfo; later changes with a different
                // value notify bound views.
                if (value.Equals(_answerStatus)) return;
                _answerStatus = value;
                OnPropertyChanged("AnswerStatus");
            }
        }
        #endregion

    }
}
