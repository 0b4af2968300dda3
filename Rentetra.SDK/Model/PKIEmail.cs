using System;
using Rentetra.SDK.Enum;

namespace Rentetra.SDK.Model
{
    /// <summary>
    /// 用户密钥发布邮件实体
    /// </summary>
    public class PKIEmail
    {
        /// <summary>
        /// Stored exactly as assigned; normalisation happens only when Email is read.
        /// </summary>
        private string _email;

        /// <summary>
        /// 24位数字组成，客户端随机生成 用于服务器端识别邮件身份
        /// </summary>
        public string Random { get; set; }
        /// <summary>
        /// 用户邮箱账户
        /// </summary>
        public string Email {
            get {
                return !string.IsNullOrEmpty(_email) ? _email.Trim().ToLower() : _email;
            }
            set
            {
                // The raw value is kept, so serialising the field rather than the property keeps
                // the original casing and spaces.
                _email = value;
            }
        }
        /// <summary>
        /// 密钥发布邮件客户端的唯一编号，用于区分邮件发布顺序
        /// </summary>
        public string MessageId { get; set; }
        /// <summary>
        /// 邮件等级
        /// </summary>
        public UserLevel Level { get; set; }
        /// <summary>
        /// 重发次数
        /// </summary>
        [Obsolete]
        public int ResendNum { get; set; } = 1;
        /// <summary>
        /// 服务模板
        /// </summary>
        public EmailTemplate Template { get; set; }
        /// <summary>
        /// 邮件语言版本
        /// </summary>
        public Language Language { get; set; } = Language.English;
        /// <summary>
        /// SMTP(已废弃)
        /// </summary>
        [Obsolete]
        public EmailServer Server { get; set; }
        /// <summary>
        /// 邮件服务器类型
        /// </summary>
        public EmailServerType ServerType { get; set; }
    }
}
