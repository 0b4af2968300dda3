/*
 * Describes one outgoing send: the sender email, a MessageId timestamp, the interface and
 * agreement languages (both English by default), an EmailSetting JSON string and a count.
 */
using Rentetra.SDK.Enum;
using System;

namespace Rentetra.SDK.Request.Email
{
    public class SendMailModel
    {
        private string _email;
        /// <summary>
        /// 发送人邮箱帐号
        /// </summary>
        public string Email
        {
            // The getter trims and lowercases, so " AbC " reads back as "abc". Null and empty
            // values return unchanged, and the field keeps the raw text.
            get => !string.IsNullOrEmpty(_email) ? _email.Trim().ToLower() : _email;
            set => _email = value;
        }
        /// <summary>
        /// 和客户端约定时间戳，不能重复
        /// </summary>
        public string MessageId { get; set; }
        /// <summary>
        /// 当前语言默认为英语
        /// </summary>
        public Language Language { get; set; } = Language.English;
        /// <summary>
        /// 协议语言默认为英语
        /// </summary>
        public Language SendLanguage { get; set; } = Language.English;
        /// <summary>
        /// 特殊邮件设置 后端对发信顺序做调整的时候，会将邮件设置json字符串发给客户端，客户端判断，80弹框不展示，81发挂起状态的邮件，82成功过后，发走其余邮件
        /// </summary>
        public string EmailSetting { get; set; }

        public int count { get; set; }
    }
}
