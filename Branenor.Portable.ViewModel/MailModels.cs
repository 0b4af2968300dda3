/*
 * View models for mail, contacts and folders. MailBaseModel holds the fields common to a mail and
 * raises change notifications for Subject, SecurityType, BingCertLevel, ResolveResult and
 * TsaStatus. Its MailDate is stored as given and converted to local time on each read.
 * MailDetailModel fills these and its own fields from a MailInfo record, and it overrides the
 * certificate level when a verified timestamp covers an expired certificate. ContactModel builds
 * one display entry from either a contact or a group and derives the upper-case first letter of
 * its name. MailFolderModel carries folder identity, bindable tree and selection state, and flags
 * and counters for fetching mail.
 */
using System;
using System.Collections.Generic;
using Branenor.Portable.Common.Enum;
using Branenor.Portable.Common.Enum.Mail;
using Branenor.Portable.Model;
using Branenor.Portable.Model.Helper;
using Branenor.Portable.ViewModel.NotifyProperty;

namespace Branenor.Portable.ViewModel
{
    /// <summary>
    /// 邮件基础业务实体
    /// </summary>
    public class MailBaseModel : NotifyPropertyChanged
    {
        /// <summary>
        /// 邮件标题
        /// </summary>
        private string subject;

        /// <summary>
        /// 邮件安全类型 D P N / 电子签名 电子签章 普通邮件
        /// </summary>
        private SecurityType securityType;

        /// <summary>
        /// 保存展示使用的CertLevel
        /// </summary>
        private string bingCertLevel;

        /// <summary>
        /// 邮件解析结果
        /// </summary>
        private ResolveMailResult _resolveResult;

        /// <summary>
        /// Holds the raw value from the last MailDate assignment. The getter converts it, so this
        /// field and MailDate can differ by the local UTC offset.
        /// </summary>
        private DateTime _mailDate;
        public int Id { get; set; }

        /// <summary>
        /// 邮箱账户
        /// </summary>
        public string MailAccount { get; set; }

        /// <summary>
        /// 邮箱文件夹ID
        /// </summary>
        public int MailFolderId { get; set; }

        /// <summary>
        /// 发送人
        /// </summary>
        public string MailFrom { get; set; }

        /// <summary>
        /// 邮件接收人
        /// </summary>
        public string MailTo { get; set; }

        /// <summary>
        /// 注销邮件
        /// </summary>
        public string ListSubscribe { get; set; }

        /// <summary>
        /// 第三方发送人
        /// </summary>
        public string Sender { get; set; }

        /// <summary>
        /// 邮件uid
        /// </summary>
        public string Uid { get; set; }

        /// <summary>
        /// 邮件标题
        /// </summary>
        public string Subject
        {
            get => subject;
            set
            {
                // A null subject is accepted. MailDetailModel copies mailInfo.Subject through
                // this setter.
                if (!string.Equals(value, subject))
                {
                    subject = value;
                    OnPropertyChanged(nameof(Subject));
                }
            }
        }

        /// <summary>
        /// 邮件Mime
        /// </summary>
        public string MimeMessagePath { get; set; }

        /// <summary>
        /// 邮件大小
        /// </summary>
        public int Size { get; set; }

        /// <summary>
        /// 邮件安全类型
        /// </summary>
        public SecurityType SecurityType
        {
            get => securityType;
            set
            {
                // Enum comparison, so the event fires only when the security type actually
                // changes.
                if (!value.Equals(securityType))
                {
                    securityType = value;
                    OnPropertyChanged(nameof(SecurityType));
                }
            }
        }

        /// <summary>
        /// 邮件证书级别
        /// </summary>
        public int CertLevel { get; set; }



        /// <summary>
        /// bing使用的客户端证书级别
        /// </summary>
        public string BingCertLevel
        {
            get => bingCertLevel;
            set
            {
                if (!value.Equals(bingCertLevel))
                {
                    bingCertLevel = value;
                    OnPropertyChanged(nameof(BingCertLevel));
                }
            }
        }

        /// <summary>
        /// 邮件解析结果
        /// </summary>
        public ResolveMailResult ResolveResult
        {
            // Notifies only when the new result differs from the stored one by Equals.
            get => _resolveResult;
            set
            {
                if (!value.Equals(_resolveResult))
                {
                    _resolveResult = value;
                    OnPropertyChanged(nameof(ResolveResult));
                }
            }
        }

        /// <summary>
        /// 邮件签名证书验证结果
        /// </summary>
        public MatchCertEmailEnum MatchSenderSignCertEmail { get; set; }

        /// <summary>
        /// 邮件加密证书验证结果
        /// </summary>
        public MatchCertEmailEnum MatchSenderEncryptCertEmail { get; set; }

        /// <summary>
        /// 邮件加密时的当前接收者账户的证书验证结果
        /// </summary>
        public MatchCertEmailEnum MatchCurrentReceiverEncryptCertEmail { get; set; }

        /// <summary>
        /// 邮件时间
        /// </summary>
        public DateTime MailDate
        {
            // ToLocalTime treats a Utc or Unspecified value as UTC and shifts it by the local
            // offset, while a Local value is returned unchanged. For example, 08:00 stored as UTC
            // reads 16:00 on a UTC+8 machine.
            get
            {
                try
                {

                    return _mailDate.ToLocalTime();
                }
                catch (Exception)
                {
                    // Any exception from the conversion yields DateTime.MinValue instead of
                    // propagating to the caller.
                    return DateTime.MinValue;
                }
            }
            // Stores the value untouched, so a Utc or Unspecified value written here reads back
            // shifted by the local offset.
            set => _mailDate = value;
        }

        /// <summary>
        /// 临时戳返回结果
        /// </summary>
        private TsaStatus tsaStatus;

        /// <summary>
        /// 临时戳返回结果
        /// </summary>
        public TsaStatus TsaStatus
        {
            get => tsaStatus;
            set
            {
                // Notifies only when the timestamp status changes.
                if (!value.Equals(tsaStatus))
                {
                    tsaStatus = value;
                    OnPropertyChanged(nameof(TsaStatus));
                }
            }
        }

        /// <summary>
        /// 主旨证书过期时间
        /// </summary>
        public DateTime CertAfterDate { get; set; }

        /// <summary>
        /// 文件夹的ChangeKey
        /// </summary>
        public string ChangeKey { get; set; }

        /// <summary>
        /// 是否要求已读回执
        /// </summary>
        public bool HasDispositionNotificationTo { get; set; }

        /// <summary>
        /// 证书算法
        /// </summary>
        public CertAlgType AlgType { get; set; }
    }


    /// <summary>
    /// 通讯录模型
    /// </summary>
    public class ContactModel : NotifyPropertyChanged
    {
        /// <summary>
        /// Leaves all fields at their defaults, including FirstNameWord, which stays null rather
        /// than empty.
        /// </summary>
        public ContactModel()
        {

        }


        /// <summary>
        /// 构造通讯录显示
        /// </summary>
        /// <param name="contactInfo"></param>
        public ContactModel(ContactInfo contactInfo)
        {
            // A null contact leaves every property at its default, and FirstNameWord then stays
            // null, unlike the empty string set below for a blank name.
            if (contactInfo == null)
                return;
            MailAccount = contactInfo.MailAccount;
            MailAddress = contactInfo.MailAddress;
            NickName = contactInfo.NickName;
            PhoneNumber = contactInfo.PhoneNumber;
            Remarks = contactInfo.Remarks;
            NamePinYin = contactInfo.NamePinYin;
            NameInitials = contactInfo.NameInitials;
            NameFirstLetter = contactInfo.NameFirstLetter;
            // Type comes straight from the record; ContactsType, Photo and CertNum are set by
            // neither constructor and stay at defaults unless assigned.
            Type = contactInfo.Type;
            RelationId = contactInfo.RelationId;
            // For a single contact, the information line is the mail address itself.
            Information = contactInfo.MailAddress;
            // Starts empty, so a missing or empty NickName gives an empty FirstNameWord rather
            // than null.
            string firstNameWord = string.Empty;
            if (!string.IsNullOrEmpty(NickName))
            {
                // Takes the first character and upper-cases it independently of culture: "alice"
                // gives "A", and characters without case, such as Chinese ones, stay as they are.
                firstNameWord = NickName.Substring(0, 1).ToUpperInvariant();
            }
            FirstNameWord = firstNameWord;
        }



        /// <summary>
        /// 构造群组模型
        /// </summary>
        /// <param name="contact"></param>
        public ContactModel(ContactGroup contact)
        {
            // Same null rule as the contact constructor: nothing is copied, and all properties
            // keep their defaults.
            if (contact == null)
                return;
            MailAccount = contact.MailAccount;
            MailAddress = contact.MailAddress;
            // The group name is placed in NickName, so FirstNameWord is derived from it exactly as
            // for a contact.
            NickName = contact.GroupName;
            PhoneNumber = contact.PhoneNumber;
            Remarks = contact.Remarks;
            NamePinYin = contact.NamePinYin;
            NameInitials = contact.NameInitials;
            NameFirstLetter = contact.NameFirstLetter;
            Type = contact.Type;
            RelationId = contact.RelationId;
            // For a group, the information line is the account that created the group instead of a
            // mail address.
            Information = contact.GroupCreateMailAccount;
            string firstNameWord = string.Empty;
            if (!string.IsNullOrEmpty(NickName))
            {
                firstNameWord = NickName.Substring(0, 1).ToUpperInvariant();
            }
            FirstNameWord = firstNameWord;
        }

        /// <summary>
        /// 邮箱账户
        /// </summary>
        public string MailAccount { get; set; }
        /// <summary>
        /// 联系人邮箱
        /// </summary>
        public string MailAddress { get; set; }

        /// <summary>
        /// 联系人姓名
        /// </summary>
        public string NickName { get; set; }
        /// <summary>
        /// 联系人电话
        /// </summary>
        public string PhoneNumber { get; set; }
        /// <summary>
        /// 备注
        /// </summary>
        public string Remarks { get; set; }

        /// <summary>
        /// 姓名汉字转拼音
        /// </summary>
        public string NamePinYin { get; set; }
        /// <summary>
        /// 姓名拼音首写母
        /// </summary>
        public string NameInitials { get; set; }

        /// <summary>
        /// 姓名拼音第一个字母
        /// </summary>
        public string NameFirstLetter { get; set; }

        /// <summary>
        /// 头像
        /// </summary>
        public string Photo { get; set; }
        /// <summary>
        /// 通讯录类型
        /// </summary>
        public int ContactsType { get; set; }

        /// <summary>
        /// Backing field for IsSelected.
        /// </summary>
        private bool isSelected;

        public bool IsSelected
        {
            get { return isSelected; }
            set
            {
                // Raises the event only when the selection state changes.
                if (!value.Equals(isSelected))
                {
                    isSelected = value;
                    OnPropertyChanged("IsSelected");
                }
            }
        }
        /// <summary>
        /// 通讯录类型 0 联系人 1 个人群组
        /// </summary>
        public int Type { get; set; }

        /// <summary>
        /// 关联的DbID
        /// </summary>
        public string RelationId { get; set; }

        /// <summary>
        /// A notifying read flag whose backing field is declared after it; only assignments through
        /// this property raise IsReadStatus.
        /// </summary>
        public bool IsReadStatus
        {
            get { return isReadStatus; }
            set
            {
                if (!value.Equals(isReadStatus))
                {
                    isReadStatus = value;
                    OnPropertyChanged("IsReadStatus");
                }
            }
        }

        private bool isReadStatus;

        /// <summary>
        /// 通讯录展示
        /// </summary>
        public string Information { get; set; }

        /// <summary>
        /// Set once by either constructor, so later changes to NickName do not update it.
        /// </summary>
        public string FirstNameWord { get; set; }

        public int CertNum { get; set; }
    }

    /// <summary>
    /// 邮件详情页面实体
    /// </summary>
    public class MailDetailModel : MailBaseModel
    {
        /// <summary>
        /// Leaves all fields at defaults: CertLevel is 0 and TimestampDate is DateTime.MinValue.
        /// </summary>
        public MailDetailModel()
        {

        }

        /// <summary>
        /// MailDetailModel
        /// </summary>
        /// <param name="mailInfo"></param>
        public MailDetailModel(MailInfo mailInfo)
        {
            // mailInfo is dereferenced without a null check, so callers must pass a record.
            Id = mailInfo.Id;
            MailAccount = mailInfo.MailAccount;
            MailFolderId = mailInfo.MailFolderId;
            Uid = mailInfo.Uid;
            // Subject, SecurityType, ResolveResult and TsaStatus go through notifying setters,
            // which fire only when a value differs from what is stored.
            Subject = mailInfo.Subject;
            MimeMessagePath = mailInfo.MimeMessagePath;
            Size = mailInfo.Size;
            SecurityType = mailInfo.SecurityType;
            // The raw value is stored, and reading MailDate back returns it converted to local
            // time.
            MailDate = mailInfo.MailDate;

            // The timestamp time is kept only when the TSA status is TsaVerified. Any other status
            // leaves DateTime.MinValue, so MinValue means there is no verified timestamp.
            TimestampDate = mailInfo.TsaStatus == TsaStatus.TsaVerified ? mailInfo.TimestampDate : DateTime.MinValue;
            CertAfterDate = mailInfo.CertAfterDate;
            // Level -1 marks a mail with a verified timestamp whose certificate has since expired.
            // The lower bound of MinValue plus 24 hours skips an unset CertAfterDate. For example,
            // status TsaVerified with CertAfterDate a month before now gives -1. The same status
            // with CertAfterDate left at MinValue, or with a certificate still valid, keeps
            // mailInfo.CertLevel. The comparison with UtcNow looks only at ticks, not at
            // DateTimeKind.
            if (mailInfo.TsaStatus == TsaStatus.TsaVerified && mailInfo.CertAfterDate > DateTime.MinValue.AddHours(24) && mailInfo.CertAfterDate < DateTime.UtcNow)
                CertLevel = -1;
            else
                CertLevel = mailInfo.CertLevel;
            // TsaStatus is assigned after the checks above, which read it from mailInfo, so the
            // order of these lines does not affect the level.
            TsaStatus = mailInfo.TsaStatus;
            ResolveResult = mailInfo.ResolveResult;
            MatchSenderSignCertEmail = mailInfo.MatchSenderSignCertEmail;
            MatchSenderEncryptCertEmail = mailInfo.MatchSenderEncryptCertEmail;
            MatchCurrentReceiverEncryptCertEmail = mailInfo.MatchCurrentReceiverEncryptCertEmail;

            // MailFrom, MailTo, ReplyTo, MailCc and MailBcc are copied as single strings without
            // parsing.
            MailFrom = mailInfo.MailFrom;
            MailTo = mailInfo.MailTo;

            ReplyTo = mailInfo.ReplyTo;

            MailCc = mailInfo.MailCc;
            MailBcc = mailInfo.MailBcc;

            Sender = mailInfo.Sender;
            ListSubscribe = mailInfo.ListSubscribe;
            CertO = mailInfo.CertO;
            CertCN = mailInfo.CertCN;
            CertOU = mailInfo.CertOU;

            HasScanned = mailInfo.HasScanned;
            ChangeKey = mailInfo.ChangeKey;

            Group = mailInfo.Group;
            LastVerifytime = mailInfo.LastVerifytime;
            isSaveAttach = mailInfo.isSaveAttach;
            HasDispositionNotificationTo = mailInfo.HasDispositionNotificationTo;
            AlgType = mailInfo.AlgType;
            IsVP = mailInfo.IsVP;
            IsScanUrl = mailInfo.IsScanUrl;
        }

        /// <summary>
        /// 临时戳签发时间
        /// </summary>
        public DateTime TimestampDate { get; set; }

        /// <summary>
        /// 回复人
        /// </summary>
        public string ReplyTo { get; set; }




        /// <summary>
        /// 抄送
        /// </summary>
        public string MailCc { get; set; }

        /// <summary>
        /// 密送
        /// </summary>
        public string MailBcc { get; set; }

        /// <summary>
        /// 邮件对话
        /// </summary>
        public string MailDetail { get; set; }

        /// <summary>
        /// 主旨证书O
        /// </summary>
        public string CertO { get; set; }

        /// <summary>
        /// 主旨证书CN
        /// </summary>
        public string CertCN { get; set; }

        /// <summary>
        /// 主旨证书OU
        /// </summary>
        public string CertOU { get; set; }

        /// <summary>
        /// 是否已被扫描
        /// </summary>
        public bool HasScanned { get; set; }

        /// <summary>
        /// 最后验证时间
        /// </summary>
        public DateTime LastVerifytime { get; set; }

        /// <summary>
        /// 邮件群组
        /// </summary>
        public string Group { get; set; }

        public bool isSaveAttach { get; set; }

        public bool IsVP { get; set; }
        /// <summary>
        /// 域名收信扫描
        /// </summary>
        public bool IsScanUrl { get; set; }
    }

    /// <summary>
    /// 邮箱文件夹
    /// </summary>
    public class MailFolderModel : NotifyPropertyChanged
    {
        /// <summary>
        /// This is the only constructor and it takes a folder record. Passing null yields a model
        /// with every property at its default, including a null FolderName.
        /// </summary>
        public MailFolderModel(MailFolderInfo mailFolderInfo)
        {
            if (mailFolderInfo == null)
                return;
            Id = mailFolderInfo.Id;
            MailAccount = mailFolderInfo.MailAccount;
            FolderName = mailFolderInfo.FolderName;
            FullName = mailFolderInfo.FullName;
            FolderAttribute = mailFolderInfo.FolderAttribute;
            FolderType = mailFolderInfo.FolderType;

            // ChangeId and ChangeKey are copied as given. MailCount and the selection, tree and
            // fetch state are not in the record and start at defaults.
            ChangeId = mailFolderInfo.ChangeId;

            ChangeKey = mailFolderInfo.ChangeKey;

        }

        /// <summary>
        /// ID
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// 邮箱账户
        /// </summary>
        public string MailAccount { get; set; }

        /// <summary>
        /// 邮箱文件夹名称
        /// </summary>
        private string folderName;

        /// <summary>
        /// Notifies only when the name changes; the constructor assigns it through this setter.
        /// </summary>
        public string FolderName
        {
            get => folderName;
            set
            {
                if (!value.Equals(folderName))
                {
                    folderName = value;
                    OnPropertyChanged(nameof(FolderName));
                }
            }
        }

        /// <summary>
        /// 文件夹完整路径名称
        /// </summary>
        public string FullName { get; set; }
        /// <summary>
        /// 邮箱文件夹自动给出的数据类型[枚举值 文件夹名称参照列表： Inbox,Drafts,Sent,Trash
        /// ,Archive，Junk，Outbox]
        /// </summary>
        public FolderAttributeType FolderAttribute { get; set; }

        /// <summary>
        /// 文件夹类型
        /// </summary>
        public FolderType FolderType { get; set; }

        /// <summary>
        /// 邮件数量
        /// </summary>
        private int mailCount;

        /// <summary>
        /// 邮件数量
        /// </summary>
        public int MailCount
        {
            get => mailCount;
            set
            {
                // Notifies only when the count changes, so assigning the same count again raises
                // nothing.
                if (!value.Equals(mailCount))
                {
                    mailCount = value;
                    OnPropertyChanged(nameof(MailCount));
                }
            }
        }


        /// <summary>
        /// 是否被选中
        /// </summary>
        private bool isSelected;

        public bool IsSelected
        {
            get => isSelected;
            set
            {
                // Raises IsSelected only on a real change.
                if (!value.Equals(isSelected))
                {
                    isSelected = value;
                    OnPropertyChanged(nameof(IsSelected));
                }
            }
        }

        /// <summary>
        /// 是否有二级目录
        /// </summary>
        public bool isHaveChilren;

        /// <summary>
        /// Backed by the public isHaveChilren field. Writing that field directly changes the value
        /// without raising IsHaveChilren, so bound views update only when this property is used.
        /// </summary>
        public bool IsHaveChilren
        {
            get => isHaveChilren;
            set
            {
                if (!value.Equals(isHaveChilren))
                {
                    isHaveChilren = value;
                    OnPropertyChanged(nameof(IsHaveChilren));
                }
            }
        }


        /// <summary>
        /// 是否显示二级目录
        /// </summary>
        public bool IsShowChildren
        {
            // A plain auto-property, so changes raise no notification, unlike ChilrensIsVisible.
            get;
            set;
        }

        /// <summary>
        /// 是否可见二级目录
        /// </summary>
        private bool _chilrensIsVisible;
        public bool ChilrensIsVisible
        {
            get => _chilrensIsVisible;
            set
            {
                // Notifies only when visibility actually changes.
                if (!value.Equals(_chilrensIsVisible))
                {
                    _chilrensIsVisible = value;
                    OnPropertyChanged(nameof(ChilrensIsVisible));
                }
            }
        }

        /// <summary>
        /// 目录缩进
        /// </summary>
        public string Space { get; set; }
        /// <summary>
        /// 文件夹的ChangeId
        /// </summary>
        public string ChangeId { get; set; }
        /// <summary>
        /// 文件夹的ChangeKey
        /// </summary>
        public string ChangeKey { get; set; }

        /// <summary>
        /// 正在拉取早于最下的邮件（等级较低）
        /// </summary>
        public bool IsPullingEarlyMail { get; set; }
        /// <summary>
        /// 正在拉取新邮件（等级较高）
        /// </summary>
        public bool IsPullNewMail { get; set; }

        /// <summary>
        /// 头部抓取失败次数超过2次，连接挂那种
        /// </summary>
        public int HeaderRetryCount { get; set; }

        /// <summary>
        /// 尝试下正文的list
        /// </summary>
        public bool IsDownBody { get; set; }

        /// <summary>
        /// 正常是0，超过3次就是不重试了
        /// </summary>
        public int BodyRetryCount { get; set; }
        
        /// <summary>
        /// 一次批量抓取头部后，优先队列排序
        /// </summary>
        public PriorityQueue<KeyValuePair<int, MailInfo>> MailQueue { get; set; }

        /// <summary>
        /// 正在抓取头部中，这一步比较快
        /// </summary>
        public bool IsSyncMail { get; set; }
    }
}
