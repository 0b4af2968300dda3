/*
 * Stores a domain paired with an IP string, a DomainIPType and an update time; SQLite assigns Id
 * on insert.
 */
using Branenor.Portable.Common.Enum;

namespace Branenor.Portable.Model
{
    /// <summary>
    /// 新增设置界面点击"域名解析"时，DomainIPConstraint.cs类传递的参数
    /// </summary>
    public class DomainIPInfo : BaseModel
    {
        [SQLite.PrimaryKey]
        [SQLite.AutoIncrement]
        public int Id { get; set; }
        public string Domain { get; set; } = string.Empty;

        public string IP { get; set; } = string.Empty;

        public DomainIPType DomainIPType { get; set; }

        public System.DateTime UpdateTime { get; set; }
    }
}
