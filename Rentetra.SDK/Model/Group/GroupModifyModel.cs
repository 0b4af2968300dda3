using System;

namespace Rentetra.SDK.Model.Group
{
    /// <summary>
    /// 群组操作请求模型
    /// </summary>
    public class GroupModifyModel
    {
         /// <summary>
        /// 群组ID
        /// </summary>
        public string GroupID { get; set; }
        /// <summary>
        /// 修改类型
        /// </summary>
        public Enum.GroupModifyType ModifyType { get; set; }
        /// <summary>
        /// 群组数据模型
        /// </summary>
        public GroupSaveModel GroupModel{get;set;}
    }
}
