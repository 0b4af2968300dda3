using System;

namespace Branenor.Portable.Common.Enum
{
    //// <summary>
    //// 验证证书缓存的验证真实性结果
    //// </summary>
    public enum VerifyCertCachResult
    {
        //// <summary>
        //// 过期的证书
        //// </summary>
        Expired = 0,
        //// <summary>
        //// 吊销的证书
        //// </summary>
        Revoked = 1,
        //// <summary>
        //// 不被信任的证书
        //// </summary>
        Untrust = 3,
        ////  <summary>
        ////  被除了本产品根证书的信任链信任（证书吊销或者证书是否存在缓存中,IsExsitCacheCert == false 等错误）
        ////  <summary>
        TrustExceptBranenor = 4,
        //// <summary>
        //// 未知的（比如缓存公钥）
        //// </summary>
        UnKnow = 5,
        //// <summary>
        //// 正确公钥
        //// </summary>
        Good = 6,
        //// <summary>
        //// 其他错误
        //// </summary>
        OtherError = 7,
        //// <summary>
        //// 不是私有连接
        //// </summary>
        NotPrivateConnection = 8,
        //// <summary>
        //// 当前连接的域名与缓存中域名空间不匹配
        //// </summary>
        NoMatchDoMail = 9,
        //// <summary>
        //// 默认值
        //// </summary>
        Default = 10

    }
}
