/*
 * Reply to the group query, holding the group result model.
 */
using Rentetra.SDK.Model.Group;

namespace Rentetra.SDK.Request.User
{
    public class GroupGetResponse : BaseResponse
    {
        public GroupGetModel Result { get; set; }
    }
}
