using System;

namespace Rentetra.SDK.Model
{
    /// <summary>
    /// socket32k登陆对象
    /// </summary>
    public class Connect
    {
        /// <summary>
        /// 客户端随机数
        /// <remarks>首先由客户端生成，28位数字，客户端首先使用随机数加密自身证书公钥，然后在连接成功后将（随机数，加密过的证书，证书序列号，证书当前时间）
        /// SAP数据发送到服务器端，因为安全因素，服务器端默认每20秒钟更新一次，服务器端返回给客户端并且记录在服务器端备查，超过服务器端返回的时间
        /// 客户端需要发送一次保持活连。</remarks>
        /// </summary>
        public string Random { get; set; }
        /// <summary>
        /// 证书签名
        /// <remarks>客户端使用MixinPKI证书私钥对随机数进行签名并且将签名后的数据做为该属性的值发送到服务器端</remarks>
        /// </summary>
        public string Signed { get; set; }
        /// <summary>
        /// 用户邮箱账户私钥签名
        /// </summary>
        public string DeviceCertSigned { get; set; }
        /// <summary>
        /// 登陆的邮箱账户
        /// </summary>
        public string Email { get; set; }
        /// <summary>
        /// 证书序列化编号
        /// </summary>
        public string SerialNumber { get; set; }
        /// <summary>
        /// 客户端当前版本
        /// </summary>
        public string Version { get; set; }
        /// <summary>
        /// 客户端升级更新时间戳
        /// </summary>
        public int ServerVersion { get; set; }
        /// <summary>
        /// 客户端对随机数生成的KEY值
        /// </summary>
        public string SecurityKey { get; set; }
    }
}
