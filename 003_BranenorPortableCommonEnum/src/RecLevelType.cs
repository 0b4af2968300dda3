namespace Branenor.Portable.Common.Enum
{
    /// <summary>
    /// Why a received certificate is not trusted.
    /// </summary>
    public enum RecLevelType
    {
        NotTrust = 0,
        Rovoke = 1,
        ValidityEnd = 2
    }
}
