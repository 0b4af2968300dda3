using Rentetra.SDK.Enum;

namespace Rentetra.SDK
{
    /// <summary>
    /// A single blacklist or whitelist entry for an address, a domain or an IP.
    /// </summary>
    public class BlacklistModel
    {
        /// <summary>
        /// 黑名单目标，邮件地址|域名|IP
        /// </summary>
        public string Target { get; set; }

        /// <summary>
        /// 目标类型：邮件、域名或IP
        /// </summary>
        public BlacklistTargetType TargetType { get; set; }

        /// <summary>
        /// 黑名单类型：黑名单或白名单
        /// </summary>
        public BlacklistBlockType BlockType { get; set; }
    }
}
