using System;

namespace Branenor.Portable.Common.Enum.Mail
{
    public enum LoginStatus
    {
        /// <summary>
        ///Default
        /// </summary>
        Default = 0,
        ////  <summary>
        ////  连接失败
        ////  </summary>
        ConnectError = 1,
        ////  <summary>
        ////  认证失败
        ////  </summary>
        AuthenticatError = 2,
        ////  <summary>
        ////  不被信任的服务器证书
        ////  </summary>
        ServerCertVailtUntrust = 3,
        ////  <summary>
        ////  登录成功
        ////  </summary>
        Success = 4,
        ////  <summary>
        ////  连接超时
        ////  </summary>
        ValidateTimeOut = 5,
        /// <summary>
        /// Other and Error below equal this value (6), which is separate from
        /// ServerCertVailtOtherError (12) and from ErrorCertification (16).
        /// </summary>
        Unkonw = 6,
        ///// <summary>
        ///// 已过期证书
        ///// </summary>
        ServerCertVailtExpired = 7,
        ///// <summary>
        ///// 已撤销证书，比如已经被销毁的软硬证书
        ///// </summary>
        ServerCertVailtRevoked = 8,
        ///// <summary>
        ///// 除了本产品根证书的信任链信任
        ///// </summary>
        ServerCertVailtTrustExceptBranenor = 9,
        ///// <summary>
        ///// 未知的（比如缓存公钥）
        ///// </summary>
        ServerCertVailtUnKnow = 10,
        ///// <summary>
        ///// 正确公钥
        ///// </summary>
        ServerCertVailtGood = 11,
        ///// <summary>
        ///// 其他错误
        ///// </summary>
        ServerCertVailtOtherError = 12,
        //// <summary>
        //// 没有获取到服务器的证书公钥
        //// </summary>
        NoServerCertVailt = 13,
        //// <summary>
        //// 当前连接的域名与缓存中域名空间不匹配
        //// </summary>
        NoMatchDoMail = 14,
        //// <summary>
        //// 证书验证：警告、错误、证书链无效、缺少CRL、CRL状态无效、缺少颁发者证书
        //// </summary>
        WarmingCertification = 15,
        ErrorCertification = 16,
        ChainStatusInvaild = 17,
        MissingCRL = 18,
        CRLStatusInvaild = 19,
        MissingIssuerCertificate = 20,
        //// <summary>
        //// 没有安全证书（登录页不提示）
        //// </summary>
        NoSecureCert = 21,

        // The helpers and pages name the same states in their own words.
        Initialized = Default, UnLogin = Default, None = Default, Normal = Default,
        /// <summary>
        /// Connect failures from IMAP, SMTP, POP3 and TCP paths, and IOException, all compare equal
        /// to ConnectError (1).
        /// </summary>
        IMAP_Connect_Failed = ConnectError, WrongSmtpServerInfo = ConnectError, IOException = ConnectError,
        Fail = ConnectError, ServerError = ConnectError, ErrorPop3Form = ConnectError,
        TcpConnectOp = ConnectError, ConnectNotServer = ConnectError,
        /// <summary>
        /// Every credential failure name here equals AuthenticatError (2), so a wrong user and a
        /// wrong password give the same value.
        /// </summary>
        IMAP_Login_Failed = AuthenticatError, WrongUserOrPwd = AuthenticatError, Failured = AuthenticatError,
        ErrorPwd = AuthenticatError, AccountOrPwdError = AuthenticatError, ErrorUserNameOrPassword = AuthenticatError,
        IMAP_Cert_NoTrust = ServerCertVailtUntrust, Untrust = ServerCertVailtUntrust, UntrustServer = ServerCertVailtUntrust,
        IllegalCert = ServerCertVailtUntrust, SSLIsNotTrusted = ServerCertVailtUntrust, ImapUntrust = ServerCertVailtUntrust,
        /// <summary>
        /// Login success is 4, while Succeed below equals ServerCertVailtGood (11), so comparing a
        /// good certificate result with Success is false.
        /// </summary>
        IMAP_Successed = Success, LoginSuccess = Success, Successed = Success,
        Timeout = ValidateTimeOut,
        Other = Unkonw, Error = Unkonw,
        IMAP_Cert_Expire = ServerCertVailtExpired, Expired = ServerCertVailtExpired, ExpiredCetificate = ServerCertVailtExpired,
        CertExpire = ServerCertVailtExpired, SSLExpired = ServerCertVailtExpired, ServerCertValidityEnd = ServerCertVailtExpired,
        /// <summary>
        /// UnVailidCertification equals the expired value (7), not ErrorCertification (16).
        /// </summary>
        UnVailidCertification = ServerCertVailtExpired,
        IMAP_Cert_Revoked = ServerCertVailtRevoked, Revoked = ServerCertVailtRevoked, RevokedCetificate = ServerCertVailtRevoked,
        CertRevoked = ServerCertVailtRevoked, SSLRevoked = ServerCertVailtRevoked, ServerRevoked = ServerCertVailtRevoked,
        /// <summary>
        /// RootUntrust equals ServerCertVailtTrustExceptBranenor (9), not ServerCertVailtUntrust
        /// (3).
        /// </summary>
        IMAP_Cert_TrustExceptBranenor = ServerCertVailtTrustExceptBranenor, UntrustExceptBranenor = ServerCertVailtTrustExceptBranenor,
        TrustExceptBranenorServer = ServerCertVailtTrustExceptBranenor, RootUntrust = ServerCertVailtTrustExceptBranenor,
        IMAP_Cert_UnKnow = ServerCertVailtUnKnow, Unknow = ServerCertVailtUnKnow, UnKnowWhetherTrustServer = ServerCertVailtUnKnow,
        CertVerifyUndetermined = ServerCertVailtUnKnow, SSLIsNotTrustedWhenUntrustedRoot = ServerCertVailtUnKnow,
        IMAP_Cert_Good = ServerCertVailtGood, Good = ServerCertVailtGood, SafetyServer = ServerCertVailtGood, Succeed = ServerCertVailtGood,
        IMAP_Cert_OtherError = ServerCertVailtOtherError, OtherError = ServerCertVailtOtherError, UnHandleServerMsg = ServerCertVailtOtherError,
        CertValidationFailed = ServerCertVailtOtherError, SSLCheckFailWhenUntrustedRoot = ServerCertVailtOtherError,
        TlsHandshakeFailure = ServerCertVailtOtherError, OtherCertificateError = ServerCertVailtOtherError,
        /// <summary>
        /// NotPrivateConnection here is 13, while VerifyCertCachResult.NotPrivateConnection is 8;
        /// the two types do not share numbers.
        /// </summary>
        IMAP_Cert_NotPrivateConnection = NoServerCertVailt, NotPrivateConnection = NoServerCertVailt,
        CertNoSecure = NoServerCertVailt, SSLIsNoneType = NoServerCertVailt,
        IMAP_Cert_NoMatch = NoMatchDoMail, NoMatchDomain = NoMatchDoMail, CNMisMatchAccount = NoMatchDoMail,
        /// <summary>
        /// Host-name and account mismatch names all equal NoMatchDoMail (14).
        /// </summary>
        CertDomainMismatch = NoMatchDoMail, SSLIsInconformity = NoMatchDoMail, ServerCertHostNameNotMatch = NoMatchDoMail,
    }
}
