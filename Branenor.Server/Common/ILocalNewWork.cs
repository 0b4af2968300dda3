/*
 * Declares a single GetIp method that returns a string.
 */
using Branenor.Portable.Common;
using Xamarin.Forms;
namespace Branenor.Server.Common
{
    public interface ILocalNewWork
    {
        string GetIp();
    }
}
