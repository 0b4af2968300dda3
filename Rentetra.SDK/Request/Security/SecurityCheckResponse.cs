/*
 * Reply to the resource check, returning each resource with its IsSecure flag.
 */
using Rentetra.SDK.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Rentetra.SDK.Request.Security
{
    /// <summary>
    /// 安全验证Response
    /// </summary>
    public class SecurityCheckResponse : BaseResponse
    {
        /// <summary>
        /// 验证资源
        /// </summary>
        public IList<CheckResourceModel> Resources { get; set; }

        /// <summary>
        /// 是否全部为安全资源
        /// </summary>
        public bool IsAllSecure
        {
            get
            {
                // A null or empty list counts as not secure. For example, three resources with two
                // secure give 2 ≠ 3, so the result is false.
                if (Resources == null || !(Resources.Count > 0)) return false;

                var successNum = Resources.Where(t => t.IsSecure).Count();

                return successNum == Resources.Count;
            }
        }
    }
}
