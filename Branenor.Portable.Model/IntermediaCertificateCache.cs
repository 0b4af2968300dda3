/*
 * Caches intermediate certificates: each row keeps the AIA access path, the raw certificate bytes,
 * a trust level and the last update time.
 */
using System;
using Branenor.Portable.Common.Enum;

namespace Branenor.Portable.Model
{
    public class IntermediaCertificateCache : BaseModel
    {
        /// <summary>
        /// AutoIncrement lets SQLite assign Id on insert, so new rows leave it at 0.
        /// </summary>
        [SQLite.PrimaryKey]
        [SQLite.AutoIncrement]
        public int Id { get; set; }

        /// <summary>
        /// 访问路径
        /// </summary>
        public string AIAPath { get; set; }

        /// <summary>
        /// 最后更新日期
        /// </summary>
        public DateTime LastUpdate { get; set; }

        /// <summary>
        /// 中级证书的信任级别
        /// </summary>
        public TrustEnum TrustType { get; set; }

        /// <summary>
        /// 证书原始全文
        /// </summary>
        public byte[] CertRaw { get; set; }

    }
}
