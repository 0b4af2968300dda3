/*
 * Stores a gesture password string, a counter and the time of the last error.
 */
using System;

namespace Branenor.Portable.Model
{
    public class GestureLockInfo : BaseModel
    {
        [SQLite.PrimaryKey]
        [SQLite.AutoIncrement]
        public int Id { get; set; }
        public string GesturePassword { get; set; } = string.Empty;

        public int GestureCount { get; set; }

        public DateTime LastErrorTime { get; set; }
    }
}
