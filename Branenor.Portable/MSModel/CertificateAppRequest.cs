using System;
using System.Collections.Generic;

namespace Branenor.Portable.MSModel
{
    /// <summary>
    /// 证书申请，当申请一张服务器证书是会自动生成一次性证书，这个Model为一次性证书申请的Model
    /// </summary>
    public class CertificateAppRequest
    {
        /// <summary>
        /// 发送日期
        /// </summary>
        public DateTime SentTime { get; set; }

        /// <summary>
        /// 邮件的Mime
        /// </summary>
        public List<string> MessageId { get; set; } = new List<string>();
    }
}
