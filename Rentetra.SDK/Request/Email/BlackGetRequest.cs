/*
 * Downloads the blacklist for one mail account as "Email" and "DownLoadBlack", sending the local
 * and global last-update times as 64-bit numbers.
 */
using Rentetra.SDK.Enum;
using Rentetra.SDK.Model;
using System;

namespace Rentetra.SDK.Request.Email
{
    public class BlackGetRequest : BaseRequest<BlackGetResponse>
    {
        public BlackGetRequest() : base("Email", "DownLoadBlack")
        {
        }
        /// <summary>
        /// 下载用邮箱
        /// </summary>
        public string MailAccount { get; set; }
        /// <summary>
        /// 本地最后更新时间
        /// </summary>
        public Int64 LocalTime { get; set; }
        /// <summary>
        /// 全局最后更新时间
        /// </summary>
        public Int64 GlobalTime { get; set; }

        /// <summary>
        /// Only the presence of MailAccount is checked. Unlike BlackAddRequest, the account is
        /// neither format-checked nor lowercased.
        /// </summary>
        public override void Validate()
        {
            base.Validate();
            Validator.Required("MailAccount", MailAccount);
        }
    }
}
