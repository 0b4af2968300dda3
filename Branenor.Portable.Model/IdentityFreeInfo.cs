namespace Branenor.Portable.Model
{
    /// <summary>
    /// Current USC for an account, with its type.
    /// </summary>
    public class IdentityFreeInfo : BaseModel
    {
        /// <summary>
        /// Local id only. MailAccount is neither indexed nor unique.
        /// </summary>
        [SQLite.PrimaryKey]
        [SQLite.AutoIncrement]
        public int Id { get; set; }
        /// <summary>
        /// 申请者账户
        /// </summary>
        public string MailAccount { get; set; }
        /// <summary>
        /// 用户当前的USC
        /// </summary>
        public string FreeID { get; set; }
        /// <summary>
        /// 0 代表个人的USC
        /// 用户申请时间
        /// </summary>
        public int FreeType { get; set; }
    }
}
