/*
 * Reply to the contact query, returning contacts, groups and group members as lists, plus the
 * server's serial number for this data.
 */
using System.Collections.Generic;
using Rentetra.SDK.Model;

namespace Rentetra.SDK.Request.User
{
    public class ContactInfosGetResponse : BaseResponse
    {
        public IList<ContactInfoModel> ContactInfos { get; set; }

        public IList<GroupInfoModel> GroupInfos { get; set; }

        public IList<GroupMemberInfoModel> GroupMemberInfos { get; set; }

        /// <summary>
        /// 服务器联系人及群组序列号
        /// </summary>
        public string SerialNumber { get; set; }
    }
}
