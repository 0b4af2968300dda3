
namespace Branenor.Portable.ComConst
{
    /// <summary>
    /// 定义常量
    /// </summary>
    public class CommonConst
    {
        /// <summary>
        /// 名片新链接 2019.02.21
        /// </summary>
        public const string ContactUrl = "https://www.service.example/namecard?";

        /// <summary>
        /// 名片旧链接
        /// </summary>
        public const string ContactUrlOld1 = "https://www.service.example/?";
        /// <summary>
        /// 名片旧链接
        /// </summary>
        public const string ContactUrlOld2 = "https://www.service.example/BusinessCard?";

        /// <summary>
        /// 名片中文链接
        /// </summary>
        public const string ContactUrlCN = "https://www.portal.example/zh-cn/BusinessCard/?";

        /// <summary>
        /// 名片英文链接
        /// </summary>
        public const string ContactUrlEN = "https://www.portal.example/en-us/BusinessCard/?";

        /// <summary>
        /// Name of the local SQLite database file; changing it makes existing installs open a new
        /// empty database.
        /// </summary>
        public const string Sqlite_Filename = "wsmail.db3";

        /// <summary>
        /// 临时文件夹
        /// </summary>
        public const string CONST_TEMPDIR = "BraneNor/Temp";
        /// <summary>
        /// 照片位置
        /// </summary>
        public const string CONST_Photo = "BraneNor/Photo";
        /// <summary>
        /// 崩溃日志位置
        /// </summary>
        public const string CONST_Crash = "BraneNor/Crash";
        /// <summary>
        /// 文件路径
        /// </summary>
        public const string CONST_File = "BraneNor/File";
        /// <summary>
        /// 附件位置
        /// </summary>
        public const string CONST_Attach_File = "MSAttachFile";

        /// <summary>
        /// 每次解析邮件个数
        /// </summary>
        public const int Number_ExtractMail = 7;

        /// <summary>
        /// 用户大头照片夹
        /// </summary>
        public const string UserPhotoBig_Filder = "UserPhotoBig";

        /// <summary>
        /// 用户小头照片夹
        /// </summary>
        public const string UserPhotoSmall_Filder = "UserPhotoSmall";


        /// <summary>
        /// WoSingl证书付费申请 证书编号
        /// </summary>
        public const string WoSign_Certificate_Code = "NoticeID";
        /// <summary>
        /// WoSingl证书付费申请 证书页面MessageId
        /// </summary>
        public const string WoSign_Certificate_Messid = "MessageID";

        /// <summary>
        /// 用户界面下载大小 1024*1024最小单位
        /// </summary>
        public const int mailDownSizeMax = 1048576;

        /// <summary>
        /// 本地加载邮件个数
        /// </summary>
        public const int LocalLoadMailCount = 40;

        /// <summary>
        ///轮询时间2秒
        /// </summary>
        public const double interval = 2000d;
        /// <summary>
        /// 系统管理员账户
        /// </summary>
        public const string ManageMailAccount = "bug@portal.example";

        /// <summary>
        /// AccountType-Imap
        /// </summary>
        public const string ImapFolder = "IMAP";
        /// <summary>
        /// AccountType-Pop3
        /// </summary>
        public const string Pop3Folder = "POP3";
        /// <summary>
        /// AccountType-Exchange
        /// </summary>
        public const string ExchangeFolder = "Exchange";
        /// <summary>
        /// AES密钥Key 存储MailSetting 下面
        /// </summary>
        public const string EncryptSalt = "";
        /// <summary>
        ///  群组
        /// </summary>
        public const string GroupInfo = "groupid";
        /// <summary>
        /// 旧版原匹配规则
        /// </summary>
        public const string MatchMailSubjectNew = "welcome";
        /// <summary>
        /// 新版匹配规则
        /// </summary>
        public const string MatchMailFrom = "no-reply@service.example";
        /// <summary>
        /// 新版匹配规则
        /// </summary>
        public const string MatchMailFromNew = "no-reply@service-net.example";
        /// <summary>
        /// 新版国内规则
        /// </summary>
        public const string MatchMailFromNewCN = "no-reply@service-cn.example";


        /// <summary>
        /// CardDavContact Between this time to sync
        /// </summary>
        public const int ContactTimeSpan = 30;

        /// <summary>
        /// 应用名称
        /// </summary>
        public const string AppName = "Portal.example";
        /// <summary>
        /// 应用版本
        /// </summary>
        public const string AppVersion = "1.0";
        /// <summary>
        /// X-Mailer
        /// </summary>
        public const string XMailer = "X-Mailer";

        /// <summary>
        /// 发送已读回执
        /// </summary>
        public const string DispositionNotificationTo = "Disposition-Notification-To";
        /// <summary>
        /// 客户端请求链接1
        /// </summary>
        public const string Url1 = "https://www.service.example";

        /// <summary>
        /// 客户端请求链接2
        /// </summary>
        public const string Url2 = "https://www.service-cn.example";
    }
}
