using System;

namespace Branenor.Portable.Common.Enum.Mail
{
    /// <summary>
    /// Default is 0 and Success is 4, so a success check must compare with Success and not with
    /// zero. Values 7 to 12 cover the same certificate results as VerifyCertCachResult, but with
    /// other numbers. For example, Good is 6 there and ServerCertVailtGood is 11 here, so map
    /// between them by name.
    /// </summary>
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
    }
}
