namespace Rentetra.SDK.Model
{
    /// <summary>
    /// 服务器协议详细信息
    /// </summary>
    public class MailSettingModel
    {
        /// <summary>
        /// 服务器地址
        /// </summary>
        public string Server { get; set; }
        /// <summary>
        /// 服务器端口
        /// </summary>
        public int Port { get; set; } = -1;
        /// <summary>
        /// 服务器SSL端口
        /// </summary>
        public int PortSSL { get; set; } = -1;
        /// <summary>
        /// 服务器Starttls端口
        /// </summary>
        public int PortStart { get; set; } = -1;
        /// <summary>
        /// 该邮箱发送账户密码时，是否已验证通过
        /// </summary>
        public bool IsUserSuccess { get; set; }
        /// <summary>
        /// 是否固定该协议设置，该设置不允许被修改
        /// </summary>
        public bool IsFixed { get; set; }
        /// <summary>
        /// 是否SSL加密通讯
        /// </summary>
        public bool IsUseSSL{get{ return PortSSL != -1;}}
        /// <summary>
        /// 是否StartTLS加密通讯
        /// </summary>
        public bool IsUseStart { get { return PortStart != -1; } }
    }
}
