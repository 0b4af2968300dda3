namespace Branenor.Portable.Common.Enum
{
    /// <summary>
    /// Kind of a RequestCertParam row.
    /// </summary>
    public enum ReqeustCertParamType
    {
        VSPublicKey = 0,
        PKIRecord = 1
    }
}
