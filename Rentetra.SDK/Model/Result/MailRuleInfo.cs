using System;

namespace Rentetra.SDK.Model.Result
{
    /// <summary>
    /// A mail filing rule: matching criteria and the target folder.
    /// </summary>
    public class MailRuleInfo
    {
        /// <summary>
        /// 该规则ID
        /// </summary>
        public string RuleID { get; set; }
        /// <summary>
        /// 接收到邮件的发送端邮箱账户
        /// </summary>
        public string Sender { get; set; }
        /// <summary>
        /// 接收到邮件的接收端邮箱账户
        /// </summary>
        public string Recipient { get; set; }
        /// <summary>
        /// 接收到邮件的标题
        /// </summary>
        public string Subject { get; set; }
        /// <summary>
        /// SMail邮箱特制客户端发送邮件的证书签名，应用程序已验证接收到的邮件是否为SMail发送的邮件
        /// </summary>
        public string SenderKey { get; set; }
        /// <summary>
        /// 客户端创建规则时间，该属性值为13位字符串，用于计算服务器记录的增量更新业务规则重要属性
        /// </summary>
        public DateTime ClientCreateTime { get; set; }
        /// <summary>
        /// 命中接收邮件的存储目录
        /// </summary>
        public string TargetFolder { get; set; }
        /// <summary>
        /// 该规则创建时的过期时间
        /// </summary>
        public int status { get; set; }
    }
}
