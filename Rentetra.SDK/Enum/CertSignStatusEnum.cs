using System;

namespace Rentetra.SDK.Enum
{
    /// <summary>
    /// 证书签名状态
    /// </summary>
    public enum CertSignStatusEnum
    {
        /// <summary>
        /// 成功 （验签时返回）
        /// </summary>
        Success = 0,
        Succeed = Success,
        /// <summary>
        /// 证书校验时 证书字符串转换证书失败
        /// </summary>
        Error = 1,
        Failed = Error,
        Faild = Error,
        /// <summary>
        /// 证书校验时 证书密码错误
        /// </summary>
        CertPasswordError = 2,
        WrongProtectPassword = CertPasswordError,
        ProtectPasswordError = CertPasswordError,
        ErrorProtectedPassword = CertPasswordError,
        InvalidPassword = CertPasswordError,
        /// <summary>
        /// 服务器Code认证失败
        /// </summary>
        AuthCodeError = 3,
        Auth = AuthCodeError,
        /// <summary>
        /// 账户身份安全锁 验证未通过
        /// </summary>
        SafeLockedError = 4,
        Locked = SafeLockedError,
        LockCert = SafeLockedError,
        LockForErrorTooMuch = SafeLockedError,
        TooManyTries = SafeLockedError,
        /// <summary>
        /// 证书内容无法读取
        /// </summary>
        PfxError = 5,
        CertException = PfxError,
        PackError = PfxError,
        ComposeFail = PfxError,
        /// <summary>
        /// 证书密码为空
        /// </summary>
        CertPasswordEmpty = 6,
        NeedProtectPassword = CertPasswordEmpty,
        NeedProtectedPassword = CertPasswordEmpty,
        /// <summary>
        /// 时间戳超过范围
        /// </summary>
        RequestTimeLimitError = 7,
        /// <summary>
        /// 服务器包异常
        /// </summary>
        ServerToCommonService = 8,
        ServerError = ServerToCommonService,
        /// <summary>
        /// 邮件错误 / 消息错误 / 未找到消息ID / 执行错误
        /// </summary>
        MailError = 9,
        MessageError = 10,
        NotFoundMessageId = 11,
        ExecuteError = 12
    }
}
