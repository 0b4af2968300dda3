/*
 * Records one search made by an account in a folder, with the search text, which is indexed for
 * lookup, and the time it ran.
 */
using System;

namespace Branenor.Portable.Model
{
    public class MailSearchHistoryInfo : BaseModel
    {

        [SQLite.PrimaryKey]
        [SQLite.AutoIncrement]
        public int Id { get; set; }

        public string MailAccount { get; set; }

        public int FolderId { get; set; }

        /// <summary>
        /// 搜索内容
        /// </summary>
        [SQLite.Net.Attributes.Indexed]
        public string SearchText { get; set; }

        /// <summary>
        /// 搜索时间
        /// </summary>
        public DateTime SearchTime { get; set; }
    }
}
