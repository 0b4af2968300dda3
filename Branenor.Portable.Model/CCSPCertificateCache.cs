using System;
using Branenor.Portable.Common.Enum;

namespace Branenor.Portable.Model
{
    /// <summary>
    /// CCSP证书验证缓存表
    /// </summary>
    public class CCSPCertificateCache : BaseModel
    {
        /// <summary>
        /// 自增ID
        /// </summary>
        [SQLite.PrimaryKey]
        [SQLite.AutoIncrement]
        public int Id { get; set; }
        /// <summary>
        /// 公钥实体SHA256的HASH值
        /// </summary>
        public string Hash { get; set; }
        /// <summary>
        /// 最后更新时间
        /// </summary>
        public DateTime LastUpdate { get; set; }
        /// <summary>
        /// 验证结果
        /// </summary>
        public VerifyCertCachResult verifyCertCachResult { get; set; }
    }
}
