using System;

namespace Rentetra.SDK.Enum
{
    /// <summary>
    /// 组修改类型
    /// </summary>
    public enum GroupModifyType
    {
        /// <summary>
        /// GroupAdd is 0 and doubles as the default value.
        /// </summary>
        GroupAdd = 0,//新增
        GroupEdit = 1,//修改
        GroupLeft = 2,//离开组（自己）
        GroupJoin = 3,//从离开的组加入
        GroupRemove=4,//删除该组（自己）
        Create = GroupAdd,
        ModifyAll = GroupEdit,
        QUIT = GroupLeft,
        JOIN = GroupJoin,
        DISSOLVE = GroupRemove

    }
}
