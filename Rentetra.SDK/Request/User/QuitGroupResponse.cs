/*
 * Reply listing the IDs of the groups that could not be left.
 */
using System.Collections.Generic;

namespace Rentetra.SDK.Request.User
{
    public class QuitGroupResponse : BaseResponse
    {
        /// <summary>
        /// 退出失败的群组ID集合
        /// </summary>
        public List<string> ListGroupId { get; set; }
    }
}
