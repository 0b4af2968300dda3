using System;

namespace Rentetra.SDK.Enum
{
    /// <summary>
    /// 异常错误代码
    /// </summary>
    public enum ExceptionErrorCode
    {
        /// <summary>
        /// 参数为空
        /// </summary>
        ParameterEmpty = -100,

        /// <summary>
        /// 邮箱格式错误
        /// </summary>
        EmailFormatError = -101,

        /// <summary>
        /// 参数长度超过限制
        /// </summary>
        ParameterLengthError = -102,

        /// <summary>
        /// 请求频繁
        /// </summary>
        RequestsFrequent = -103,

        /// <summary>
        /// 随机数错误
        /// </summary>
        RandomError = -104,

        /// <summary>
        /// 请求没有使用加密方式
        /// </summary>
        RequestNotEncrypt = -105,
        
        /// <summary>
        /// 解密参数失败
        /// </summary>
        DecryptionFailure = -106,

        /// <summary>
        /// 解密参数错误
        /// </summary>
        DecryptionError = -107,


        /// <summary>
        /// 签名错误
        /// </summary>
        SignError = -108,


        /// <summary>
        /// 被拦截
        /// </summary>
        BlacklistError = -109,

        /// <summary>
        /// IP格式错误
        /// </summary>
        IPFormatError = -110,

        /// <summary>
        /// 域名错误
        /// </summary>
        DomainFormatError = -111,

        /// <summary>
        /// 发送方账户已关闭
        /// </summary>
        AccountIsClosed = -112,

        /// <summary>
        /// Token 错误
        /// </summary>
        TokenError = -113,

        /// <summary>
        /// 邮件不能发送
        /// </summary>
        EmailCannotUseInDevice = -114,

        /// <summary>
        /// 禁止访问
        /// </summary>
        AccessHasBeenBlocked=-115
    }
}
