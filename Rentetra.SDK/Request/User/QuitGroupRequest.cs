/*
 * Request for the User/QuitGroup service naming a member's email and the group IDs to leave. Email
 * is read back trimmed and lower-cased.
 */
using System;
using System.Collections.Generic;

namespace Rentetra.SDK.Request.User
{
    public class QuitGroupRequest : BaseRequest<QuitGroupResponse>
    {
        public QuitGroupRequest() : base("User", "QuitGroup")
        {
        }

        private string _email;

        /// <summary>
        /// 群成员邮箱账号
        /// </summary>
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
        /// 退出的群组ID集合
        /// </summary>
        public List<string> ListGroupId { get; set; }

        /// <summary>
        /// 模型验证
        /// </summary>
        public override void Validate()
        {
            base.Validate();
            // Only ListGroupId is required, and only as non-null; Email is not checked here.
            Validator.Required(nameof(ListGroupId), ListGroupId);
        }
    }
}
