using System.Collections.Generic;

namespace Rentetra.SDK.Model.Result
{
    /// <summary>
    /// PKI邮件通知模型
    /// </summary>
    public class EmailSendNoticeModel
    {
        /// <summary>
        /// 通知语言模板类型
        /// </summary>
        public string Language { get; set; }
        /// <summary>
        /// 收件人列表
        /// </summary>
        public List<EmailAddress> Address { get; set; }
    }

    /// <summary>
    /// 收件人昵称和收件人邮箱对象
    /// </summary>
    public class EmailAddress
    {
        /// <summary>
        /// 昵称
        /// </summary>
        public string NickName { get; set; }
        /// <summary>
        /// 收件人邮箱
        /// </summary>
        public string Address { get; set; }
    }
}
