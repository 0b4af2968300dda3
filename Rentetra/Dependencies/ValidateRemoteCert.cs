/*
 * Forwards a Run request to the platform IValidateRemoteCert implementation.
 */
namespace Rentetra.Dependencies
{
	public class ValidateRemoteCert
	{
		public void Run()
		{
			Xamarin.Forms.DependencyService.Get<IValidateRemoteCert>().Run();
		}
	}
}
