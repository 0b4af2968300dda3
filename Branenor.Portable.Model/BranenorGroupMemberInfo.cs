namespace Branenor.Portable.Model
{
    public class BranenorGroupMemberInfo : BaseModel
    {
        [SQLite.PrimaryKey]
        [SQLite.AutoIncrement]
        public int Id { get; set; }
        /// <summary>
        /// String, because it matches BranenorGroupInfo.Id, unlike the int id used by
        /// MailGroupMemberInfo.
        /// </summary>
        public string MailGroupId { get; set; } = string.Empty;
        public string NickName { get; set; } = string.Empty;
        public string MailAddress { get; set; } = string.Empty;

        /// <summary>
        ///  1 正常 2 被删除 
        /// </summary>
        public int Status { get; set; }
        /// <summary>
        /// 用户是否上传
        /// </summary>
        public int IsUpload { get; set; }
        /// <summary>
        /// 服务器返回给用户的数据
        /// </summary>
        public string ServerData { get; set; }
    }
}
