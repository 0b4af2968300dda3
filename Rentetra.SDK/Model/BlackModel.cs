/*
 * Holds one mailbox blacklist entry: the domain and key it matches, a global flag, its target and
 * constraint kinds, and a direction status.
 */
using System;

namespace Rentetra.SDK.Model
{
    /// <summary>
    /// 邮箱黑名单
    /// </summary>
    public class BlackModel
    {
        public string Domain { set; get; }
        public string Key { set; get; }
        public bool IsGlobal { set; get; }
        public Enum.BlacklistTargetType BlackType { set; get; }
        public Enum.ConstraintType Type { set; get; }
        /// <summary>
        /// 1:发件 2:收件 3:快速发件
        /// </summary>
        public int Status { set; get; }
    }
}
