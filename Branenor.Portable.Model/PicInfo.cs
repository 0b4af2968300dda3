/*
 * Stores a picture by path, type, suffix and bytes, linked through AssociationId to the item it
 * belongs to.
 */
using Rentetra.SDK.Enum;

namespace Branenor.Portable.Model
{
    public class PicInfo : BaseModel
    {
        [SQLite.PrimaryKey]
        [SQLite.AutoIncrement]
        public int Id { get; set; }
        //1 mailmessage  2 attachment 3 tag
        public int AssociationId { get; set; }
        public string Path { get; set; }
        public PicType PicType { get;set; }
        public string Suffix { get; set; }
        public byte[] Bytes { get; set; }
    }
}
