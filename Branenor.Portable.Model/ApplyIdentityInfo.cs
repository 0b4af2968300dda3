using Branenor.Portable.Common.Enum.Mail;

namespace Branenor.Portable.Model
{
    /// <summary>
    /// 标准库机构状态
    /// </summary>
    public class ApplyIdentityInfo : BaseModel
    {
        /// <summary>
        /// Local row id. MailAccount is not a key, so one account may hold several application
        /// rows. No string has a default, so unset fields are stored as null. IsChinese and IsPay
        /// are ints rather than bools, and isAdmin is false by default.
        /// </summary>
        [SQLite.PrimaryKey]
        [SQLite.AutoIncrement]
        public int Id { get; set; }

        /// <summary>
        /// 申请者账户
        /// </summary>
        public string MailAccount { get; set; }


        /// <summary>
        /// 身份证姓名
        /// </summary>
        public string FirstName { get; set; }

        /// <summary>
        /// 身份证姓氏
        /// </summary>
        public string LastName { get; set; }
        /// <summary>
        /// 身份证号码
        /// </summary>
        public string IDCard { get; set; }

        /// <summary>
        /// 英文名称
        /// </summary>
        public string NameEn { get; set; }
        /// <summary>
        /// 机构名称
        /// </summary>
        public string OrgName { get; set; }
        /// <summary>
        /// 证书级别
        /// </summary>
        public int Level { get; set; }
        /// <summary>
        /// 是否中文版
        /// </summary>
        public int IsChinese { get; set; }
        /// <summary>
        /// 身份证编号
        /// </summary>
        public string ApplyId { get; set; }
        /// <summary>
        /// 支付状态 
        /// </summary>
        public int IsPay { get; set; }
        /// <summary>
        /// 机构 身份编号
        /// </summary>
        public string orgApplyId { get; set; }
        /// <summary>
        /// 操作人编号
        /// </summary>
        public string statffApplyId { get; set; }
        /// <summary>
        /// 机构 状态
        /// </summary>
        public string orgStatus { get; set; }
        /// <summary>
        /// 是否管理员（false表示普通用户）
        /// </summary>
        public bool isAdmin { get; set; }
        /// <summary>
        /// 身份的角色 例如个人 政府？
        /// </summary>
        public string Role { get; set; }
    }
}
