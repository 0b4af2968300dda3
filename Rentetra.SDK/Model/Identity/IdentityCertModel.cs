namespace Rentetra.SDK.Model.Identity
{
    /// <summary>
    /// 机构实名证书/绑定个人信息
    /// </summary>
    public class IdentityCertModel
    {
        #region 公共字段
        /// <summary>
        /// CSR submitted for the identity certificate.
        /// </summary>
        public string CSR { get; set; }
        /// <summary>
        /// 证书公钥的SM2hash
        /// </summary>
        public string ValidationID { get; set; }
        /// <summary>
        /// CardType and Level go with the identity being certified.
        /// </summary>
        public string CardType { get; set; }
        /// <summary>
        /// Level is an int here, not the CertLevel enum used elsewhere.
        /// </summary>
        public int Level { get; set; }
        /// <summary>
        /// 角色
        /// </summary>
        public string Role { get; set; }
        /// <summary>
        /// 名字
        /// </summary>
        public string FirstName { get; set; }
        /// <summary>
        /// 姓氏
        /// </summary>
        public string LastName { get; set; }
        /// <summary>
        /// 地区
        /// </summary>
        public Location Location { get; set; }
        /// <summary>
        /// 组织机构名称
        /// </summary>
        public string OrgName { get; set; }
        /// <summary>
        /// 组织机构电话
        /// </summary>
        public string OrgPhone { get; set; }
        /// <summary>
        /// 组织机构注册ID
        /// </summary>
        public string OrgRegistID { get; set; }
        /// <summary>
        /// 职位（CEO President CTO CFO COO Vice President EVP SVP VP Director Manager Staff等）
        /// </summary>
        public string Title { get; set; }
        /// <summary>
        /// 部门
        /// </summary>
        public string Department { get; set; }
        /// <summary>
        /// 组织机构地址
        /// </summary>
        public Location OrgLocation { get; set; }
        #endregion
    }

    /// <summary>
    /// 证书地域规范
    /// </summary>
    public class Location
    {
        /// <summary>
        /// 国家编码（如中国：CN 美国：US）
        /// </summary>
        public string CountryCode { get; set; }
        /// <summary>
        /// 省份（如中文：北京）
        /// </summary>
        public string State { get; set; }
        /// <summary>
        /// 城市
        /// </summary>
        public string City { get; set; }
        /// <summary>
        /// 街道（门牌号）
        /// </summary>
        public string Street { get; set; }
        /// <summary>
        /// 邮政编码
        /// </summary>
        public string Zip { get; set; }
        /// <summary>
        /// 省份（如英文：Beijing）
        /// </summary>
        public string State_EN { get; set; }
        /// <summary>
        /// 城市（英文）
        /// </summary>
        public string City_EN { get; set; }
        /// <summary>
        /// 街道（门牌号）（英文）
        /// </summary>
        public string Street_EN { get; set; }
    }
}
