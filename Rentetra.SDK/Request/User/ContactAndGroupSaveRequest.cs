/*
 * Request for the User/SaveContactAndGroup service. It sends an account's contacts, groups, group
 * members and a serial number together. Email is stored as given but read back trimmed and
 * lower-cased.
 */
using System;
using System.Collections.Generic;
using Rentetra.SDK.Model;

namespace Rentetra.SDK.Request.User
{
    public class ContactAndGroupSaveRequest : BaseRequest<ContactAndGroupSaveResponse>
    {
        public ContactAndGroupSaveRequest() : base("User", "SaveContactAndGroup")
        {
        }

        private string _email;

        public string Email
        {
            get
            {
                return !string.IsNullOrEmpty(_email) ? _email.Trim().ToLower() : _email;
            }
            set
            {
                _email = value;
            }
        }

        /// <summary>
        /// 联系人集合
        /// </summary>
        public List<ContactInfoModel> ListContact { get; set; }

        /// <summary>
        /// 群组集合
        /// </summary>
        public List<GroupInfoModel> ListGroup { get; set; }

        /// <summary>
        /// 群组成员集合
        /// </summary>
        public List<GroupMemberInfoModel> ListGroupMember { get; set; }

        /// <summary>
        /// 客户端传送的序列号
        /// </summary>
        public string SerialNumber { get; set; }

        /// <summary>
        /// 模型验证
        /// </summary>
        public override void Validate()
        {
            base.Validate();
            // After the random check, the three lists are checked in this order, and each fails
            // only when null, so empty lists pass. Email and SerialNumber are not checked.
            Validator.Required(nameof(ListContact), ListContact);
            Validator.Required(nameof(ListGroup), ListGroup);
            Validator.Required(nameof(ListGroupMember), ListGroupMember);
        }
    }
}
