namespace Rentetra.SDK.Model.Result
{
    /// <summary>
    /// PKI发送通知邮件服务返回结果
    /// </summary>
    public class EmailSendNoticeResult
    {
        /// <summary>
        /// 发送邮件请求结果
        /// </summary>
        public bool Status { get; set; }
    }
}
