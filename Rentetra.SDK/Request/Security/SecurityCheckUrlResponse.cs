/*
 * Reply to the link check, returning each resource model with its IsSecure flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Rentetra.SDK.Model;

namespace Rentetra.SDK.Request.Security
{
    /// <summary>
    /// 验证链接是否安全Response
    /// </summary>
    public class SecurityCheckUrlResponse : BaseResponse
    {
        /// <summary>
        /// 验证资源
        /// </summary>
        public IList<CheckResourceModel> Resources { get; set; }

        /// <summary>
        /// 是否全部为安全链接
        /// </summary>
        public bool IsAllSecure
        {
            get
            {
                // No resources means false. Otherwise the result is true only when the number of
                // secure items equals the total, e.g. four out of four.
                if (Resources == null || !(Resources.Count > 0)) return false;

                var successNum = Resources.Where(t => t.IsSecure).Count();

                return successNum == Resources.Count;
            }
        }
    }
}
