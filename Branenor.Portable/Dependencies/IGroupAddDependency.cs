/*
 * Contract with one method that takes a group and an email string.
 */
namespace Branenor.Portable.Dependencies
{
    /// <summary>
    /// IGroupAddDependency
    /// </summary>
    public interface IGroupAddDependency
    {
        void AddGroup(string group, string email);
    }
}
