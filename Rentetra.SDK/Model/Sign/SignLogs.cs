/*
 * Groups the log entries of one signing order; each SignLogInfo gives a process date string, an
 * integer log type, a target email and a sequence number.
 */
using System.Collections.Generic;

namespace Rentetra.SDK.Model.Sign
{
    public class SignLogs
    {
        public string SignOrderId { get; set; }
        public List<SignLogInfo> Logs { get; set; }
    }
    public class SignLogInfo
    {
        public string ProcessDate { get; set; }

        /// <summary>
        /// 操作大类别
        /// </summary>
        public int LogType { get; set; }
        public string toEmail { get; set; }

        public int sequence { get; set; }
    }
}
