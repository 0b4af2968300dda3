/*
 * Describes a group by name, creator account, creation time, server version and status.
 */
using System;

namespace Branenor.Portable.Model
{
    public class BranenorGroupInfo : BaseModel
    {
        /// <summary>
        /// Id is a string key with no AutoIncrement, so the caller must set it before insert;
        /// BranenorGroupMemberInfo.MailGroupId holds the same string.
        /// </summary>
        [SQLite.PrimaryKey]
        public string Id { get; set; }
        public string GroupName { get; set; } = string.Empty;
        public string GroupCreateMailAccount { get; set; } = string.Empty;
        public DateTime GroupCreateTime { get; set; }

        /// <summary>
        /// 服务器上的该组的版本信息
        /// </summary>
        public int GroupVerSion { get; set; }
        /// <summary>
        /// 1 激活的 2 随时过期 3过期
        /// </summary>
        public int Status { get; set; }
    }
}
