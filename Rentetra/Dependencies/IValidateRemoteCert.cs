/*
 * Declares a single parameterless Run entry point that returns no result.
 */
namespace Rentetra.Dependencies
{
    public interface IValidateRemoteCert
    {
        void Run();
    }
}
