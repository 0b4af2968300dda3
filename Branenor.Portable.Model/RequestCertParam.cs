using System;
using Branenor.Portable.Common.Enum;

namespace Branenor.Portable.Model
{
    /// <summary>
    /// A parameter kept between the steps of a certificate request; contents are stored encrypted.
    /// </summary>
    public class RequestCertParam : BaseModel
    {
        [SQLite.PrimaryKey]
        [SQLite.AutoIncrement]
        public int Id { get; set; }
        public string MailAccount { get; set; } = string.Empty;
        public ReqeustCertParamType ParamType { get; set; }
        public string Content { get; set; } = string.Empty;
        public string Content1 { get; set; } = string.Empty;
        public DateTime CreateTime { get; set; }
    }
}
