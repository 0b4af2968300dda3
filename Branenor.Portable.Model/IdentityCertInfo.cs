using Branenor.Portable.Common.Enum;

namespace Branenor.Portable.Model
{
    /// <summary>
    /// One identity certificate application per row. Personal and organisation fields sit side by
    /// side, and a row normally fills only the group matching its kind.
    /// </summary>
    public class IdentityCertInfo : BaseModel
    {
        /// <summary>
        /// Local id only. MailAccount is not unique.
        /// </summary>
        [SQLite.PrimaryKey]
        [SQLite.AutoIncrement]
        public int Id { get; set; }
        /// <summary>
        /// 申请者账户
        /// </summary>
        public string MailAccount { get; set; }
        /// <summary>
        /// 证书级别
        /// </summary>
        public int Level { get; set; }
        /// <summary>
        /// 申请者ID
        /// </summary>
        public string ValidationID { get; set; }
        /// <summary>
        /// 证书请求
        /// </summary>
        public string CSR { get; set; }

        #region 个人
        /// <summary>
        /// 身份类型 （例如身份证）
        /// </summary>
        public string CardType { get; set; }
        /// <summary>
        /// 姓 
        /// </summary>
        public string FirstName { get; set; }
        /// <summary>
        /// 名
        /// </summary>
        public string LastName { get; set; }
        /// <summary>
        /// 国家代码
        /// </summary>
        public string CountryCode { get; set; }
        /// <summary>
        /// 州代码
        /// </summary>
        public string State { get; set; }
        /// <summary>
        /// 城市
        /// </summary>
        public string City { get; set; }
        /// <summary>
        /// 联系地址
        /// </summary>
        public string Street { get; set; }
        /// <summary>
        /// 邮政编码
        /// </summary>
        public string Zip { get; set; }
        #endregion
        #region 企业
        /// <summary>
        /// 法定名称
        /// </summary>
        public string OrgLegalName { get; set; }
        /// <summary>
        /// 电话号码
        /// </summary>
        public string OrgPhone { get; set; }
        /// <summary>
        /// 组织的统一代码
        /// </summary>
        public string OrgRegistID { get; set; }
        /// <summary>
        /// 注册国家代码
        /// </summary>
        public string OrgCountryCode { get; set; }
        /// <summary>
        /// 注册州代码
        /// </summary>
        public string OrgState { get; set; }
        /// <summary>
        /// 注册城市
        /// </summary>
        public string OrgCity { get; set; }
        /// <summary>
        /// 注册地址
        /// </summary>
        public string OrgStreet { get; set; }
        /// <summary>
        /// 邮政编码
        /// </summary>
        public string OrgZip { get; set; }
        #endregion
        /// <summary>
        /// False until set.
        /// </summary>
        public bool Installed { get; set; }


        /// <summary>
        /// 证书的序列号
        /// </summary>
        public string SerialNumber { get; set; }


        /// <summary>
        /// 证书算法
        /// </summary>
        public CertAlgType AlgType { get; set; }
    }
}
