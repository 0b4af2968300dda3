using System.Collections.Generic;

namespace Rentetra.SDK.Model.RequestModel.Sign
{
    /// <summary>
    /// Request for a signing order's log, rendered with a title page and document hashes.
    /// </summary>
    public class SignLogsGet
    {
        public string SignOrderId { get; set; }
        /// <summary>
        /// 0 paper  form  1 Chinese  form
        /// </summary>
        public int Language { get; set; } = 0;
        /// <summary>
        /// BASE64
        /// </summary>
        public string TitlePageBase { get; set; }

        /// <summary>
        /// Hashes of the documents the log covers.
        /// </summary>
        public List<string> DocHashs { get; set; }
    }
}
