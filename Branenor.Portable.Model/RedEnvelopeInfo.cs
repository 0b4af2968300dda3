/*
 * Maps a gift-money envelope to a SQLite row with an auto-incremented Id. The address and batch
 * texts default to empty, and the envelope type and decimal amount are plain columns.
 */
using Branenor.Portable.Common.Enum;

namespace Branenor.Portable.Model
{
    /// <summary>
    /// A gift-money envelope of an address.
    /// </summary>
    public class RedEnvelopeInfo : BaseModel
    {
        [SQLite.PrimaryKey]
        [SQLite.AutoIncrement]
        public int Id { get; set; }
        public string MailAddress { get; set; } = string.Empty;
        public string Batch { get; set; } = string.Empty;
        public RedEnvelopeType RedType { get; set; }
        public decimal Money { get; set; }
    }
}
