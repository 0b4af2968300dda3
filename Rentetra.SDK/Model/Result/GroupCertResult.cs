/*
 * Integer status, zero unless set, with the list of group certificates.
 */
using System.Collections.Generic;

namespace Rentetra.SDK.Model.Result
{
    public class GroupCertResult
    {
        public int status { get; set; } = 0;

        public List<GroupCertInfo> certs { get; set; }
    }
}
