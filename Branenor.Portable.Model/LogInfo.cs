using System;
using Branenor.Portable.Common.Enum;

namespace Branenor.Portable.Model
{
    /// <summary>
    /// log日志存储信息
    /// </summary>
    public class LogInfo : BaseModel
    {
        /// <summary>
        /// One log entry. The empty default keeps Content non-null for new objects.
        /// </summary>
        [SQLite.PrimaryKey]
        [SQLite.AutoIncrement]
        public int Id { get; set; }

        /// <summary>
        /// log类型
        /// </summary>
        public LogType LogType { get; set; }

        /// <summary>
        /// time日志
        /// </summary>
        public DateTime Time { get; set; }

        /// <summary>
        /// log日志内容
        /// </summary>
        public string Content { get; set; } = string.Empty;
    }
}
