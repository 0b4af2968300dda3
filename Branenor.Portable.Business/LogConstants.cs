namespace Branenor.Portable.Business
{
    /// <summary>
    /// Names of the operations given to LogHelper.
    /// </summary>
    internal static class LogConstants
    {
        internal const string OperateMailCert = "OperateMailCert";
    }
}
