using System;

namespace Rentetra.SDK.Model
{
    /// <summary>
    /// Whitelist entry pairing a mail address key with its type and authorisation status.
    /// </summary>
    public class WhiteModel
    {
        /// <summary>
        /// 用于对应发送和接收邮件地址
        /// </summary>
        public string Key { get; set; }

        /// <summary>
        /// Mixin提供的白名单类型 
        /// </summary>
        public Enum.WhiteKeyType KeyType { get; set; }

        /// <summary>
        /// Mixin提供授权的白名单
        /// </summary>
        public int Status { get; set; }
    }
}
