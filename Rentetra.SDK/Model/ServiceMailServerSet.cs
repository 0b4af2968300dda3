using System;

namespace Rentetra.SDK.Model
{
    /// <summary>
    /// 其他邮箱账户发送PKI邮件时，另存的邮件服务器地址
    /// </summary>
    [Serializable]
    public class ServiceMailServerSet
    {
        /// <summary>
        /// 名称
        /// </summary>
        public string MailServerName { get; set; }
        /// <summary>
        /// 协议类型
        /// </summary>
        public ServiceMailProtocol ServerType { get; set; }
        /// <summary>
        /// 接收服务器地址
        /// </summary>
        public string ReceiveServerName { get; set; }
        /// <summary>
        /// 接收服务器端口
        /// </summary>
        public int ReceiveServerPort { get; set; }
        /// <summary>
        /// 是否加密连接接收服务器
        /// </summary>
        public bool ReceiveServerIsSSL { get; set; }
        /// <summary>
        /// 发送服务器地址
        /// </summary>
        public string SMTPServerName { get; set; }
        /// <summary>
        /// 发送服务器端口
        /// </summary>
        public int SMTPServerPort { get; set; }
        /// <summary>
        /// 是否加密连接发送服务器
        /// </summary>
        public bool SMTPServerIsSSL { get; set; }
    }
}
