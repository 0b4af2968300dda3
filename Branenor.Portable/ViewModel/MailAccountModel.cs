/*
 * Holds the settings of one mail account as a bindable view model and converts them to and from
 * MailAccountInfo. IsDefault is the only property whose setter raises a change notification; the
 * rest are plain auto-properties or fields. The constructor that takes a MailAccountInfo and
 * ToMailAccountInfo copy the same 23 settings. Other members, such as IsAllowPull, the two mail
 * servers, PullFrequency, IsUseV1, OAServerType, BlackType and MRuleManager, are not carried by
 * either conversion and keep their defaults in a model built from MailAccountInfo.
 */
using Branenor.Portable.Common.Enum;
using Branenor.Portable.Common.Enum.Mail;
using Branenor.Portable.Model;
using Branenor.Portable.Rule;
using Branenor.Portable.ViewModel.NotifyProperty;

namespace Branenor.Portable.ViewModel
{
    /// <summary>
    /// 邮件账号
    /// </summary>
    public class MailAccountModel : NotifyPropertyChanged
    {
        #region 属性
        /// <summary>
        /// 是否允许拉取邮件(ture是默认～可拉取 false是不可拉取)
        /// </summary>
        public bool IsAllowPull { get; set; } = true;

        /// <summary>
        /// 账号（如:xxx@139.com）
        /// </summary>
        public string MailAccount { get; set; }

        /// <summary>
        /// 账户名称（类似邮件客户端的设置－如"张三"）
        /// </summary>
        public string UserName { get; set; }

        /// <summary>
        /// 类似于QQ邮箱的右键-编辑操作（是否是自己的邮箱，默认不是自己的邮箱（hasAddedThrough为“1”））
        /// </summary>
        public string Priority { get; set; }

        /// <summary>
        /// 昵称（如:abc）
        /// </summary>
        public string NickName { get; set; }

        /// <summary>
        /// 账户域
        /// </summary>
        public string Domain { get; set; }

        /// <summary>
        /// 账户名
        /// </summary>
        public string LoginName { get; set; }

        /// <summary>
        /// 是否是默认邮件账户
        /// </summary>
        private bool isDefault;

        /// <summary>
        /// 邮件规则管理
        /// </summary>
        public MailRuleManager MRuleManager;

        /// <summary>
        /// Backed by the isDefault field so that a change can be announced to bound views.
        /// </summary>
        public bool IsDefault
        {
            get { return isDefault; }
            set
            {
                // The notification is raised on every set, even when the value does not change.
                isDefault = value;
                OnPropertyChanged("IsDefault");
            }
        }

        /// <summary>
        /// 签名
        /// </summary>
        public string Signature { get; set; }

        /// <summary>
        /// 同步邮件天数
        /// </summary>
        public PullMailDays SyncMailDays { get; set; }

        /// <summary>
        /// 邮件拉取频率枚举类型
        /// </summary>
        public MailRefreshFrequency MailPullFrequency { get; set; }

        /// <summary>
        /// 是否显示邮件头部记录标记开关标志
        /// </summary>
        public bool IsMailHeaderTagChecked { get; set; }

        /// <summary>
        /// 是否回复和转发自动添加被回复者或被转发者及回复或转发发送时间开关标记
        /// </summary>
        public bool IsMailHeaderReplyOrForwardChecked { get; set; }

        /// <summary>
        /// 手机号
        /// </summary>
        public string PhoneNumber { get; set; }

        /// <summary>
        /// 签名摘要算法枚举类型（目前就SHA2-256）
        /// </summary>
        public DigestAlgorithmType DigestAlgorithm { get; set; }

        /// <summary>
        /// 邮件加密算法枚举类型（目前只有RSA-OAEP－v1.5）
        /// </summary>
        public EncryptionAlgorithmType EncryptionAlgorithm { get; set; }

        /// <summary>
        /// 是否创建时同步域账户通讯录
        /// </summary>
        public bool HasDownContact { get; set; }

        /// <summary>
        /// 收信服务器model类
        /// </summary>
        public MailServerInfo ReceiveMailServer { get; set; }

        /// <summary>
        /// 发信服务器model类
        /// </summary>
        public MailServerInfo SmtpMailServer { get; set; }

        /// <summary>
        /// 默认服务器证书是否已经安装
        /// </summary>
        public bool IsDefalltServerCertInstall { get; set; }

        /// <summary>
        /// 邮件账户同步邮件的开始时间
        /// </summary>
        public System.DateTime SyncMailDatetime { get; set; }

        /// <summary>
        /// 拉取邮件频率秒
        /// </summary>
        public double PullFrequency { get; set; }

        /// <summary>
        /// 是否可以解密账号邮登录密码
        /// </summary>
        public bool IsDecryptedPassword { get; set; }

        /// <summary>
        /// 是否首次登陆（首次登陆时拉取联系人以及拉取个人名片）
        /// </summary>
        public bool IsFirstLogin { get; set; }

        /// <summary>
        /// ApiBaseAddress
        /// </summary>
        public string ApiBaseAddress { get; set; }

        /// <summary>
        /// 黑名单类型
        /// </summary>
        public Rentetra.SDK.Enum.BlacklistBlockType BlackType { get; set; }

        /// <summary>
        /// 个人名片二维码
        /// </summary>
        public string PersonCardQRBase64 { get; set; }

        /// <summary>
        /// 是否正在删除
        /// </summary>
        public bool IsDeleting { get; set; }

        /// <summary>
        /// 是否参与一次性邮件身份识别匹配，0不参与，1参与
        /// </summary>
        public int IsAppend { get; set; }

        /// <summary>
        /// 是否正在拉取文件夹
        /// </summary>
        public bool IsPullingFolder { get; set; }

        /// <summary>
        /// 是否显示邮件身份识别入口
        /// </summary>
        public bool IsShowIdentifyEntry { get; set; }
        #endregion 属性

        #region 构造函数
        /// <summary>
        /// Leaves every member at its default: IsAllowPull, IsQRCode and IsUseV1 are true,
        /// IsAutoSendNoticeMail is 1, AlgType is SM, IsLocalKeep is 0, and MRuleManager is null.
        /// </summary>
        public MailAccountModel()
        {
        }

        public MailAccountModel(MailAccountInfo accountInfo)
        {
            // A null accountInfo gives the same defaults as the parameterless constructor.
            if (accountInfo == null)
            {
                return;
            }
            MailAccount = accountInfo.MailAccount;
            UserName = accountInfo.UserName;
            Priority = accountInfo.Priority;
            NickName = accountInfo.NickName;
            // Assigned through the property, so the IsDefault notification already fires during
            // construction.
            IsDefault = accountInfo.IsDefault;
            Signature = accountInfo.Signature;
            SyncMailDays = accountInfo.SyncMailDays;
            MailPullFrequency = accountInfo.MailPullFrequency;
            IsMailHeaderTagChecked = accountInfo.IsMailHeaderTagChecked;
            IsMailHeaderReplyOrForwardChecked = accountInfo.IsMailHeaderReplyOrForwardChecked;
            PhoneNumber = accountInfo.PhoneNumber;
            DigestAlgorithm = accountInfo.DigestAlgorithm;
            EncryptionAlgorithm = accountInfo.EncryptionAlgorithm;
            HasDownContact = accountInfo.HasDownContact;
            ApiBaseAddress = accountInfo.ApiBaseAddress;
            // The decryption flag always starts false whatever the stored account holds, and
            // ToMailAccountInfo does not write it back.
            IsDecryptedPassword = false;
            // The property initializers run before this body, so the stored value replaces the
            // default true of IsQRCode, in the same way that the stored values below replace the
            // defaults of IsAutoSendNoticeMail, AlgType and IsLocalKeep.
            IsQRCode = accountInfo.IsQRCode;
            IsAppend = accountInfo.IsAppend;
            IsAutoSendNoticeMail = accountInfo.IsAutoSendNoticeMail;
            HasDispositionNotificationTo = accountInfo.HasDispositionNotificationTo;
            AlgType = accountInfo.AlgType;
            Domain = accountInfo.Domain;
            LoginName = accountInfo.LoginName;
            IsLocalKeep = accountInfo.IsLocalKeep;
        }
        #endregion 构造函数

        #region 方法
        public MailAccountInfo ToMailAccountInfo()
        {
            // Each call builds a separate MailAccountInfo from the current values, so later edits
            // to this model do not reach an object that was already returned.
            return new MailAccountInfo()
            {
                MailAccount = MailAccount,
                UserName = UserName,
                Priority = Priority,
                NickName = NickName,
                IsDefault = IsDefault,
                Signature = Signature,
                SyncMailDays = SyncMailDays,
                MailPullFrequency = MailPullFrequency,
                IsMailHeaderReplyOrForwardChecked = IsMailHeaderReplyOrForwardChecked,
                IsMailHeaderTagChecked = IsMailHeaderTagChecked,
                PhoneNumber = PhoneNumber,
                DigestAlgorithm = DigestAlgorithm,
                EncryptionAlgorithm = EncryptionAlgorithm,
                HasDownContact = HasDownContact,
                ApiBaseAddress = ApiBaseAddress,
                IsQRCode = IsQRCode,
                IsAppend = IsAppend,
                HasDispositionNotificationTo = HasDispositionNotificationTo,
                IsAutoSendNoticeMail = IsAutoSendNoticeMail,
                AlgType = AlgType,
                Domain = Domain,
                LoginName = LoginName,
                IsLocalKeep = IsLocalKeep
            };
        }
        #endregion 方法

        /// <summary>
        /// 是否开通个人名片二维码开关
        /// </summary>
        public bool IsQRCode { get; set; } = true;

        /// <summary>
        /// 服务器是否支持协议头
        /// </summary>
        public bool IsUseV1 { get; set; } = true;

        /// <summary>
        /// 认证超时后自动向原作者发送通知邮件(0:否；1：是)
        /// </summary>
        public int IsAutoSendNoticeMail { get; set; } = 1;

        /// <summary>
        /// 证书算法类型
        /// </summary>
        public CertAlgType AlgType { get; set; } = CertAlgType.SM;

        /// <summary>
        /// 阅读回执
        /// </summary>
        public bool HasDispositionNotificationTo { get; set; }

        /// <summary>
        /// 服务器类型（用于OAuth认证）
        /// </summary>
        public OAuthServerType OAServerType { get; set; }

        /// <summary>
        /// 是否本地保存附件（用于发件）（0：未选择；1：选择）
        /// </summary>
        public int IsLocalKeep { get; set; } = 0;
    }
}
