/*
 * Request for the User/ModifyGroup service carrying one group modification model, checked only for
 * the random value.
 */
using Rentetra.SDK.Model.Group;

namespace Rentetra.SDK.Request.User
{
    public class GroupModifyRequest : BaseRequest<GroupModifyResponse>
    {
        public GroupModifyRequest() : base("User", "ModifyGroup")
        {
        }

        public GroupModifyModel ModifyModel { get; set; }
    }
}
