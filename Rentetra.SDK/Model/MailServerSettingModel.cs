namespace Rentetra.SDK.Model
{
    /// <summary>
    /// 根据邮箱账户获取邮箱服务器地址协议
    /// </summary>
    public class MailServerSettingModel
    {
        /// <summary>
        /// 邮箱账户
        /// </summary>
        public string Email { get; set; }
        /// <summary>
        /// IMAP协议
        /// </summary>
        public MailSettingModel IMAP { get; set; }
        /// <summary>
        /// PO3协议
        /// </summary>
        public MailSettingModel POP3 { get; set; }
        /// <summary>
        /// Exchange协议
        /// </summary>
        public MailSettingModel EXCHANGE { get; set; }
        /// <summary>
        /// SMTP邮箱
        /// </summary>
        public MailSettingModel SMTP { get; set; }
    }
}
