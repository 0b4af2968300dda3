using System;
using System.Collections.Generic;

namespace Rentetra.SDK.Model
{
    /// <summary>
    /// Socket客户端使用信息统计
    /// </summary>
    public class ClientUsedCount
    {
        /// <summary>
        /// 使用统计-邮箱账户
        /// </summary>
        public string UserEmail { get; set; }
        /// <summary>
        /// 使用统计-最后统计时间
        /// </summary>
        public DateTime UsedTime { get; set; }
        /// <summary>
        /// Per-item usage records belonging to this account and statistics time.
        /// </summary>
        public List<ClientUsedCountItem> Useds { get; set; }
    }
}
