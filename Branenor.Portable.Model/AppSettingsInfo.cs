/*
 * Stores one app setting as a row: an enum kind in ItemText and its string value.
 */
using Branenor.Portable.Common.Enum;

namespace Branenor.Portable.Model
{
    public class AppSettingsInfo : BaseModel
    {
        [SQLite.PrimaryKey]
        [SQLite.AutoIncrement]
        public int Id { get; set; }
        public AppSettingsType ItemText { get; set; }
        public string ItemValue { get; set; } = string.Empty;
    }
}
