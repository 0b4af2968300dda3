namespace Branenor.Portable.Common
{
    /// <summary>
    /// Data layer switches, read by CommonHelper.InitDataBase and BaseBLL.
    /// </summary>
    public static class Setting
    {
        /// <summary>
        /// True: the database is opened through SQLite.Net (SQLNetDataFactory); false: through
        /// sqlite-net (DataFactory).
        /// </summary>
        public static bool IsEncryption { get; set; }
    }
}
