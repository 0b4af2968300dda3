using System.Collections.Generic;

namespace Rentetra.SDK.Model.Result
{
    /// <summary>
    /// 保存业务规则请求模型
    /// </summary>
    public class MailRuleSaveModel
    {
        /// <summary>
        /// 规则列表
        /// </summary>
        public List<MailRuleInfo> ListRule { get; set; }
    }
}
