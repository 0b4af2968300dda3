using System;

namespace Rentetra.SDK.Model.Result
{
    /// <summary>
    /// 获取业务规则请求模型
    /// </summary>
    public class MailRuleGetModel
    {
        /// <summary>
        /// 客户端当前时间的时间戳
        /// </summary>
        public DateTime ClientTime { get; set; }
    }
}
