/*
 * List of stamp log entries; each StampLogInfo records log ID, operator email, seal type, file
 * name and hash, a LogType of 1 for document or 2 for seal signing, a SignMode of 1, 3 or 4, a
 * source and an operation date string.
 */
using System.Collections.Generic;

namespace Rentetra.SDK.Model.Sign
{
    public class StampLog
    {
        public List<StampLogInfo> StampLogs { get; set; }
    }
    public class StampLogInfo
    {
        public string LogID { get; set; }

        public string OperatorEmail { get; set; }

        public int SealType { get; set; }

        public string FileName { get; set; }

        public string Hash { get; set; }
        /// <summary>
        /// 1文档签署2印章签署
        /// </summary>
        public int LogType { get; set; }
        /// <summary>
        /// 1无签名3企业签名4个人签名
        /// </summary>
        public int SignMode { get; set; }
        /// <summary>
        /// 操作来源
        /// </summary>
        public int Source { get; set; }

        public string OPDate { get; set; }
    }
}
