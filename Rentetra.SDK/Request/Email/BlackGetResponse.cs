/*
 * Returns the blacklist entries together with local and global update times, which match the
 * fields of the same names in BlackGetRequest.
 */
using Rentetra.SDK.Model;
using System;
using System.Collections.Generic;

namespace Rentetra.SDK.Request.Email
{
    public class BlackGetResponse : BaseResponse
    {
        public List<BlackModel> blocklist { get; set; }
        /// <summary>
        /// 本地最后更新时间
        /// </summary>
        public Int64 LocalTime { get; set; }
        /// <summary>
        /// 全局最后更新时间
        /// </summary>
        public Int64 GlobalTime { get; set; }
    }
}
