/*
 * Request for the User/SaveClientUsedCount service carrying a list of usage counts.
 */
using System.Collections.Generic;
using Rentetra.SDK.Model;

namespace Rentetra.SDK.Request.User
{
    public class ClientUsedCountRequest : BaseRequest<ClientUsedCountResponse>
    {
        public ClientUsedCountRequest() : base("User", "SaveClientUsedCount")
        {
        }

        public List<ClientUsedCount> UsedLists { get; set; }

        /// <summary>
        /// 模型验证
        /// </summary>
        public override void Validate()
        {
            base.Validate();
            // The error message names "ClientUsedCount", not the UsedLists property. Only a null
            // list fails.
            Validator.Required("ClientUsedCount", UsedLists);
        }
    }
}
