/*
 * Reply to a group change, giving the outcome as a GroupModifyResultType.
 */
using Rentetra.SDK.Enum;

namespace Rentetra.SDK.Request.User
{
    public class GroupModifyResponse : BaseResponse
    {
        public GroupModifyResultType ResultType { get; set; }
    }
}
