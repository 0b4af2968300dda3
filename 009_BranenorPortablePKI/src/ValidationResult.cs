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

        /// <summary>
        /// 吊销
        /// </summary>
        Revoked = 1,

        /// <summary>
        /// 不信任
        /// </summary>
        Untrust = 3,

        /// <summary>
        /// 除自有根以外的系统信任证书
        /// </summary>
        TrustExceptBranenor = 4,

        /// <summary>
        /// 未知错误。一般为CRL验证queue返回撤销
        /// </summary>
        UnKnow = 5,

        /// <summary>
        /// The only value meaning the certificate passed.
        /// </summary>
        Good = 6,

        /// <summary>
        /// 其他错误信息
        /// </summary>
        OtherError = 7,

        /// <summary>
        /// Default is 10, not zero; a zero-initialized value reads as Expired.
        /// </summary>
        NotPrivateConnection = 8,

        /// <summary>
        /// 域名匹配失败
        /// </summary>
        NoMatchDoMail = 9,

        /// <summary>
        /// 默认
        /// </summary>
        Default = 10,

        /// <summary>
        /// 需要再次判断
        /// </summary>
        NeedReCheck = 11,
    }
}
