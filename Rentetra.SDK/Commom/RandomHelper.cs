using Rentetra.SDK.Request.Server;
using System.Reflection.Emit;

namespace Rentetra.SDK.Commom
{
    /// <summary>
    /// Each property defaults to its own name via nameof, so renaming a property also changes the
    /// string it holds.
    /// </summary>
    public class RandomHelper
    {
        /// <summary>
        /// 获取域名IP接口
        /// </summary>
        public string GetDomainIps { set; get; } = nameof(GetDomainIps);

        /// <summary>
        /// 验证IP是否允许接口
        /// </summary>
        public string IPVerify { set; get; } = nameof(IPVerify);

        /// <summary>
        /// 记录IP信息接口
        /// </summary>
        public string IPsGet { set; get; } = nameof(IPsGet);

        
        /// <summary>
        /// 获取邮箱服务器设置
        /// </summary>
        public string GetMailRule { set; get; } = nameof(GetMailRule);
        /// <summary>
        /// 保存邮箱服务器设置
        /// </summary>
        public string SaveMailRule { set; get; } = nameof(SaveMailRule);
        /// <summary>
        /// 获取邮箱服务器设置
        /// </summary>
        public string GetMailConfigAudit { set; get; } = nameof(GetMailConfigAudit);
        /// <summary>
        /// 获取邮箱服务器配置
        /// </summary>
        public string GetMailConfig { set; get; } = nameof(GetMailConfig);
        /// <summary>
        /// 保存邮箱服务器设置
        /// </summary>
        public string SaveMailSetting { set; get; } = nameof(SaveMailSetting);

        /// <summary>
        /// 获取公告
        /// </summary>
        public string GetNotice { set; get; } = nameof(GetNotice);


        /// <summary>
        /// 上传黑名单
        /// </summary>
        public string UpLoadBlackMail { get; set; } = nameof(UpLoadBlackMail);

        /// <summary>
        /// 下载黑名单
        /// </summary>
        public string DownLoadBlackMail { get; set; } = nameof(DownLoadBlackMail);

        /// <summary>
        /// 上传白名单
        /// </summary>
        public string UpLoadWhiteMail { get; set; } = nameof(UpLoadWhiteMail);

        /// <summary>
        /// 下载白名单
        /// </summary>
        public string DownLoadWhiteMail { get; set; } = nameof(DownLoadWhiteMail);

        /// <summary>
        /// 上传 bug报告
        /// </summary>
        public string UploadBugReport { get; set; } = nameof(UploadBugReport);

        /// <summary>
        /// 获取我司 rsa 证书 （Lts，网关项目）
        /// </summary>
        public string GetRsaSignCert { set; get; } = nameof(GetRsaSignCert);

        /// <summary>
        /// 获取用户证书
        /// </summary>
        public string GetBraneNorV1Cert { set; get; } = nameof(GetBraneNorV1Cert);

        /// <summary>
        /// 获取用户证书
        /// </summary>
        public string GetCertSign { set; get; } = nameof(GetCertSign);


        /// <summary>
        /// 获取本邮箱联系⼈的证书
        /// </summary>
        public string GetPublicKeyOnMail { set; get; } = nameof(GetPublicKeyOnMail);

        /// <summary>
        ///  获取indexedDB 中公钥集合
        /// </summary>
        public string GetPublicKeyOnContact { set; get; } = nameof(GetPublicKeyOnContact);


        /// <summary>
        /// 向indexedDB 中添加 公钥
        /// </summary>
        public string AddPublicKey { set; get; } = nameof(AddPublicKey);

        /// <summary>
        /// 检查证书状态
        /// </summary>
        public string CheckCertStatus { set; get; } = nameof(CheckCertStatus);


        /// <summary>
        /// 获取最佳加密证书
        /// </summary>
        public string GetEncryptCertKey { set; get; } = nameof(GetEncryptCertKey);
        /// <summary>
        /// 发送PKI邮件
        /// </summary>
        public string SendPKINew { set; get; } = nameof(SendPKINew);
        /// <summary>
        /// 发送通知
        /// </summary>
        public string SendNotice { set; get; } = nameof(SendNotice);

        /// <summary>
        /// 获取身份验证
        /// </summary>
        public string GetIdentity { set; get; } = nameof(GetIdentity);

        /// <summary>
        /// 身份验证情况接口
        /// </summary>
        public string CheckIdentityCert { set; get; } = nameof(CheckIdentityCert);

        /// <summary>
        /// 完成身份验证页面获取证书
        /// </summary>
        public string GetIdentityCert { set; get; } = nameof(GetIdentityCert);

        /// <summary>
        /// 文件类型控制
        /// </summary>
        public string AllowType { set; get; } = nameof(AllowType);

        /// <summary>
        /// 安全资源检查
        /// </summary>
        public string CheckSecureResources { set; get; } = nameof(CheckSecureResources);

        /// <summary>
        /// 安全Url资源检查
        /// </summary>
        public string CheckSecureUrlResources { set; get; } = nameof(CheckSecureUrlResources);

        /// <summary>
        /// 统一创建订单
        /// </summary>
        public string CreateSignOrder { set; get; } = nameof(CreateSignOrder);

        /// <summary>
        /// 查询订单列表
        /// </summary>
        public string GetSignOrders { set; get; } = nameof(GetSignOrders);

        /// <summary>
        /// 申请签章证书
        /// </summary>
        public string ApplySignUKey { set; get; } = nameof(ApplySignUKey);

        /// <summary>
        /// 获取Pdf签名证书
        /// </summary>
        public string GetPDFCerts { set; get; } = nameof(GetPDFCerts);


        /// <summary>
        /// 签名
        /// </summary>
        public string GetPDFSignDataNew { set; get; } = nameof(GetPDFSignDataNew);

        /// <summary>
        /// 校验Pdf签名证书
        /// </summary>
        public string CheckPDFCerts { set; get; } = nameof(CheckPDFCerts);

        /// <summary>
        /// 获取联系人端
        /// </summary>
        public string GetContactInfo { set; get; } = nameof(GetContactInfo);

        /// <summary>
        /// 保存联系人和分组
        /// </summary>
        public string SaveContactAndGroup { set; get; } = nameof(SaveContactAndGroup);

        /// <summary>
        /// 获取开关标识
        /// </summary>
        public string GetClientPageFlag { set; get; } = nameof(GetClientPageFlag);

        /// <summary>
        /// 保存客户端使用次数
        /// </summary>
        public string UpdateUsedCount { set; get; } = nameof(UpdateUsedCount);

        /// <summary>
        /// 分组管理
        /// </summary>
        public string GroupModify { set; get; } = nameof(GroupModify);

        /// <summary>
        /// 下载
        /// </summary>
        public string GroupDownload { set; get; } = nameof(GroupDownload);

        /// <summary>
        /// 扫码登录
        /// </summary>
        public string LoginValidQR { set; get; } = nameof(LoginValidQR);

        /// <summary>
        /// 扫码确认
        /// </summary>
        public string LoginConfirmQR { set; get; } = nameof(LoginConfirmQR);


        /// <summary>
        /// 获取KM信息
        /// </summary>
        public string GetKmInfo { set; get; } = nameof(GetKmInfo);
        /// <summary>
        /// 上传签章日志
        /// </summary>
        public string UploadSignLogs { set; get; } = nameof(UploadSignLogs);
        /// <summary>
        /// 下载签章日志
        /// </summary>
        public string GetSignLogsDoc { set; get; } = nameof(GetSignLogsDoc);

        /// <summary>
        /// V5获取私有化证书链
        /// </summary>
        public string GetV5Cert { set; get; } = nameof(GetV5Cert);

        /// <summary>
        /// 上传骑缝章日志
        /// </summary>
        public string UploadStampLogs { set; get; } = nameof(UploadStampLogs);

        /// <summary>
        /// 修改页脚设置
        /// </summary>
        public string FooterSettingsModify { set; get; } = nameof(FooterSettingsModify);

        /// <summary>
        /// 验证证书密码
        /// </summary>
        public string VerifyCertPassword { set; get; } = nameof(VerifyCertPassword);

        /// <summary>
        /// 信任设置
        /// </summary>
        public string TrustRootSynData { get; set; } = nameof(TrustRootSynData);

        /// <summary>
        /// 获取证书
        /// </summary>
        public string GetGroupCert { get; set; } = nameof(GetGroupCert);

        /// <summary>
        /// 吊销证书
        /// </summary>
        public string RevokeCert { get; set; } = nameof(RevokeCert);
    }
}
