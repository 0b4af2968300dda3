namespace Branenor.Portable.Common.Enum
{
    /// <summary>
    /// How a signing certificate was asked for.
    /// </summary>
    public enum GetCertType
    {
        v2 = 0,
        ServerCheckCertRealLogin = 1,
        ServerCheckCertForge = 2,
        CheckValidEmailCode = 3,
        HistoryEmailCheck = 4
    }
}
