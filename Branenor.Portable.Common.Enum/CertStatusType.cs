namespace Branenor.Portable.Common.Enum
{
    /// <summary>
    /// Status of a certificate row.
    /// </summary>
    public enum CertStatusType
    {
        None = 0,
        Normal = 1,
        Valid = Normal,
        正常 = Normal,
        V2RSA = 2,
        V2ECC = 3
    }
}
