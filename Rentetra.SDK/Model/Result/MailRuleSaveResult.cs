using System.Collections.Generic;

namespace Rentetra.SDK.Model.Result
{
    /// <summary>
    /// 保存业务规则返回模型
    /// </summary>
    public class MailRuleSaveResult
    {
        /// <summary>
        /// 保存业务规则状态集合
        /// </summary>
        public List<MailRuleStatus> StatusInfo;
    }

    /// <summary>
    /// Per-rule save outcome; OldRuleID lets the client map its local rule to the ID the server
    /// assigns.
    /// </summary>
    public class MailRuleStatus
    {
        /// <summary>
        /// 保存业务规则ID
        /// </summary>
        public string RuleID { get; set; }
        /// <summary>
        ///保存业务规则的OLDID
        /// </summary>
        public string OldRuleID { get; set; }
        /// <summary>
        ///保存业务规则状态 0 表示成功，1 表示失败 2 未知
        /// </summary>
        public RuleSaveType Status { get; set; }
    }
}
