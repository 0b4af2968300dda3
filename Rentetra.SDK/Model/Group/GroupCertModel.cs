namespace Rentetra.SDK.Model.Group
{
    /// <summary>
    /// Request for a group certificate issued to the group administrator.
    /// </summary>
    public class GroupCertModel
    {
        /// <summary>
        /// 邮箱账户
        /// </summary>
        public string email { get; set; }
        /// <summary>
        ///群ID(群证书发给群管理员)
        /// </summary>
        public string groupId { get; set; }


    }
}
