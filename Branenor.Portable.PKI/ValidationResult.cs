namespace Branenor.Portable.PKI
{
    /// <summary>
    /// Values are explicit and 2 is skipped, so casting stored integers back needs the same
    /// numbers.
    /// </summary>
    public enum ValidationResult
    {
        /// <summary>
        /// 过期
        /// </summary>
        Expired = 0,
        ValidityEnd = Expired,
        KeyExpired = Expired,

        /// <summary>
        /// 吊销
        /// </summary>
        Revoked = 1,
        Revoke = Revoked,
        Rovoke = Revoked,
        RevocationStatusInvaild = Revoked,

        /// <summary>
        /// 不信任
        /// </summary>
        Untrust = 3,
        Untrusted = Untrust,
        NotTrust = Untrust,
        UntrustedCa = Untrust,
        Untrustworthy = Untrust,
        TrustFailure = Untrust,
        ChainFail = Untrust,

        /// <summary>
        /// 除自有根以外的系统信任证书
        /// </summary>
        TrustExceptBranenor = 4,

        /// <summary>
        /// 未知错误。一般为CRL验证queue返回撤销
        /// </summary>
        UnKnow = 5,
        Unknown = UnKnow,

        /// <summary>
        /// The only value meaning the certificate passed.
        /// </summary>
        Good = 6,
        Valid = Good,
        Pass = Good,
        Trusted = Good,
        TrustedCertificateStore = Good,
        ChainTrusted = Good,

        /// <summary>
        /// 其他错误信息
        /// </summary>
        OtherError = 7,
        Other = OtherError,
        Failure = OtherError,
        VerifyFail = OtherError,
        VerifyFailure = OtherError,

        /// <summary>
        /// Default is 10, not zero; a zero-initialized value reads as Expired.
        /// </summary>
        NotPrivateConnection = 8,
        ConnectNotServer = NotPrivateConnection,
        NotSecure = NotPrivateConnection,

        /// <summary>
        /// 域名匹配失败
        /// </summary>
        NoMatchDoMail = 9,
        HostNameNotMatch = NoMatchDoMail,
        NotNameMatch = NoMatchDoMail,
        EndUserCertOrServerNameInvalid = NoMatchDoMail,

        /// <summary>
        /// 默认
        /// </summary>
        Default = 10,
        Latest = Default,
        Unchecked = Default,

        /// <summary>
        /// 需要再次判断
        /// </summary>
        NeedReCheck = 11,

        /// <summary>
        /// 找不到签发者，无法判断是否可信
        /// </summary>
        IssuerCertificateNotFound = 12,
        UntrustRoot = IssuerCertificateNotFound,
        Undetermined = IssuerCertificateNotFound,

        /// <summary>
        /// 尚未生效
        /// </summary>
        NotYetValid = 13,

        /// <summary>
        /// 无网络、连接失败
        /// </summary>
        NoNetWork = 14,
        ConnectionFaild = NoNetWork,

        /// <summary>
        /// 缓存已过时 / 来自缓存
        /// </summary>
        StaleCache = 15,
        Cache = 16,

        /// <summary>
        /// 证书校验的警告与错误
        /// </summary>
        Warning = 17,
        Error = 18,

        /// <summary>
        /// 无CRL / CRL状态过期
        /// </summary>
        NoCrl = 19,
        RevokeStatusExpired = 20,

        /// <summary>
        /// 一般错误 / 没有签名数据
        /// </summary>
        General = 21,
        SignatureDataNotFound = 22,

        /// <summary>
        /// 在线(CCSP)吊销列表验证成功/失败，服务不可用，未验证(排除)
        /// </summary>
        VerifyUcrlSuccess = 23,
        VerifyUcrlFailed = 24,
        NotAvailable = 25,
        Excluded = 26,

        /// <summary>
        /// 密文损坏
        /// </summary>
        CipherCorrupted = 27,

        /// <summary>
        /// 服务器证书链的检查结果
        /// </summary>
        ChainTrusted820 = 28,
        ChainUnknownVerisignTrusted8201 = 29,
        CertValidUntilDate8201 = 30,
    }
}
