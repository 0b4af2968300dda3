namespace Branenor.Portable.Common.Enum
{
    /// <summary>
    /// How a blacklist row was made: by the software or by the user's hand (a mail or keyword the user adds).
    /// </summary>
    public enum ConstraintType
    {
        SoftRecord = 0,
        HandleRecord = 1,
        邮件 = HandleRecord,
        关键字 = HandleRecord
    }
}
