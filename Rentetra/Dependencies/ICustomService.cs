/*
 * Declares a single parameterless call that starts a platform service.
 */
namespace Rentetra.Dependencies
{
	public interface ICustomService
	{
		void StartService();
	}
}
