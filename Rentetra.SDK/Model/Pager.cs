using System;

namespace Rentetra.SDK.Model
{
    /// <summary>
    /// Paging parameters; Index is 1-based, as SkipNum shows.
    /// </summary>
    public class Pager
    {
        /// <summary>
        /// 每页数量
        /// </summary>
        public int Size;

        /// <summary>
        /// 总记录数
        /// </summary>
        public long Count;

        /// <summary>
        /// 当前页数
        /// </summary>
        public int Index;

        /// <summary>
        /// 设置 分页信息
        /// </summary>
        /// <param name="pageIndex"></param>
        /// <param name="pageSize"></param>
        /// <returns></returns>
        public static Pager Setting(int pageIndex, int pageSize)
        {
            return new Pager { Index = pageIndex, Size = pageSize };
        }

        /// <param name="pageIndex">当前页数</param>
        /// <param name="pageSize">每页数量</param>
        /// <param name="pageCount">总记录数量</param>
        /// <returns></returns>
        public static Pager Setting(int pageIndex, int pageSize, long pageCount)
        {
            return new Pager { Index = pageIndex, Size = pageSize, Count = pageCount };
        }

        /// <summary>
        /// 返回 跳过记录条数
        /// </summary>
        /// <returns></returns>
        public int SkipNum()
        {
            // With Index 3 and Size 20 this skips 40 records; Index 0 gives a negative skip.
            return (Index - 1) * Size;
        }

        public long GetPages()
        {
            // With Count 45 and Size 20 this returns 3 pages; Size 0 turns the division into
            // infinity or NaN and the parse throws.
            return long.Parse(Math.Ceiling((double)this.Count / (double)this.Size).ToString());
        }
    }
}
