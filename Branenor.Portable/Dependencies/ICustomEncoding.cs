/*
 * Single-method contract that returns a default value as a string.
 */
namespace Branenor.Portable.Dependencies
{
    public interface ICustomEncoding
    {
        string GetDefault();
    }
}
