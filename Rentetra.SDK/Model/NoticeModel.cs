using System;

namespace Rentetra.SDK.Model
{
    /// <summary>
    /// Status uses 0 for unread, 1 for read and 2 for deleted; MsgType uses 0 for system, 1 for
    /// mail and 2 for quick sending.
    /// </summary>
    public class NoticeModel
    {

        public string MsgID { set; get; }

        public string Account { set; get; }

        public string Subject { set; get; }

        public string Content { set; get; }

        /// <summary>
        /// 0:未读 1：已读 2：删除
        /// </summary>
        public int Status { set; get; }
        /// <summary>
        /// 0:系统消息 1：邮件消息 2：快速发信信息
        /// </summary>
        public int MsgType { set; get; }

        public DateTime MsgTime { get; set; }

    }
}
