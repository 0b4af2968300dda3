/*
 * Reply to the status query, holding the status result model.
 */
using Rentetra.SDK.Model;

namespace Rentetra.SDK.Request
{
    public class StatusQueryResponse : BaseResponse
    {
        /// <summary>
        /// 查询状态
        /// </summary>
        public Rentetra.SDK.Model.QueryStatusResult result { get; set; }
    }
}
