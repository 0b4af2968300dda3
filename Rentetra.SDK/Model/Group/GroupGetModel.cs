/*
 * Pairs a user certificate serial number with that user's list of saved groups, each a
 * GroupSaveModel.
 */
using System.Collections.Generic;

namespace Rentetra.SDK.Model.Group
{
    public class GroupGetModel
    {
        /// <summary>
        /// 用户证书序列号
        /// </summary>
        public string CertSN { get; set; }
        /// <summary>
        /// 群列表
        /// </summary>
        public List<GroupSaveModel> ListGroupModel { get; set; }
    }
}
