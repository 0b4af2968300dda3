namespace Rentetra.SDK.Model.Identity
{
    /// <summary>
    /// 组织信息; Status holds a ValidStatus name.
    /// </summary>
    public class IdentityOrg
    {
        public string Status { get; set; }
        public string ValidationID { get; set; }
        public string OrgName { get; set; }
        public string OrgRegistID { get; set; }
        public string CountryCode { get; set; }
        public string State { get; set; }
        public string City { get; set; }
        public string Street { get; set; }
    }

    /// <summary>
    /// 申请人信息; Status holds a ValidStatus name.
    /// </summary>
    public class IdentityApplicant
    {
        public string Status { get; set; }
        public string ValidationID { get; set; }
        public string Email { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string CountryCode { get; set; }
        public string State { get; set; }
        public string City { get; set; }
        public string IdCard { get; set; }
        public bool CanLiveCheck { get; set; }
    }

    /// <summary>
    /// 员工信息; CardType "VStaffU" marks a VIP staff card.
    /// </summary>
    public class IdentityStaff
    {
        public string Status { get; set; }
        public string ValidationID { get; set; }
        public string Email { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string CountryCode { get; set; }
        public string IdCard { get; set; }
        public string CardType { get; set; }
        public string Title { get; set; }
        public bool CanLiveCheck { get; set; }
    }

    /// <summary>
    /// 印章用户 (IdentityInfoGetResult.sealusers); the client reads none of its fields.
    /// </summary>
    public class SealUser
    {
    }
}
