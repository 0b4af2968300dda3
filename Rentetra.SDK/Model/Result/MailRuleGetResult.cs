using System.Collections.Generic;

namespace Rentetra.SDK.Model.Result
{
    /// <summary>
    /// 获取业务规则返回模型
    /// </summary>
    public class MailRuleGetResult
    {
        /// <summary>
        /// 规则列表
        /// </summary>
        public List<MailRuleInfo> ListRule { get; set; }
    }
}
