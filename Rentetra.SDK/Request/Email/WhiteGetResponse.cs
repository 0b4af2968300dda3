/*
 * Returns the whitelist entries and the server's update time, which matches the field that
 * WhiteGetRequest sends.
 */
using Rentetra.SDK.Model;
using System.Collections.Generic;

namespace Rentetra.SDK.Request.Email
{
    public class WhiteGetResponse : BaseResponse
    {
        public List<WhiteModel> allowlist { get; set; }
        /// <summary>
        /// 服务器最后更新时间
        /// </summary>
        public long LastUpdateTime { get; set; }
    }
}
