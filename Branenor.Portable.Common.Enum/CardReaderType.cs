namespace Branenor.Portable.Common.Enum
{
    /// <summary>
    /// Card reader of a validation.
    /// </summary>
    public enum CardReaderType
    {
        None = 0
    }
}
