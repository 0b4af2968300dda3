using System.Collections.Generic;

namespace Rentetra.SDK.Model.Group
{
    /// <summary>
    /// 保存群信息
    /// </summary>
    public class GroupSaveModel
    {
        /// <summary>
        /// 群关联信息
        /// </summary>
        public ContactInfoModel ContactMod { get; set; }
        /// <summary>
        /// 群信息
        /// </summary>
        public GroupInfoModel GroupMod { get; set; }
        /// <summary>
        /// 群成员信息
        /// </summary>
        public List<GroupMemberInfoModel> ListGroupMember { get; set; }
    }
}
