/*
 * Request for the User/GetGroups service carrying the group IDs to fetch; it adds no checks.
 */
using System.Collections.Generic;

namespace Rentetra.SDK.Request.User
{
    public class GroupGetRequest : BaseRequest<GroupGetResponse>
    {
        public GroupGetRequest() : base("User", "GetGroups")
        {
        }

        public List<string> GroupIds { get; set; }
    }
}
