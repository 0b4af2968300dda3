namespace Branenor.Portable.Model
{
    /// <summary>
    /// Trust result of an intermediate certificate, stored as an int.
    /// </summary>
    public enum TrustEnum
    {
    }
}
