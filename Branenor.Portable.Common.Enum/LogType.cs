namespace Branenor.Portable.Common.Enum
{
    /// <summary>
    /// Kind of a LogInfo row.
    /// </summary>
    public enum LogType
    {
        错误日志 = 0,
        调试日志 = 1
    }
}
