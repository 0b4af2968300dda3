/*
 * Declares the certificate retrieval method choices and a package name query.
 */
namespace Rentetra.Certificate
{
	public enum GetCertMethod
	{
		ValidEmailCode,
		ValidMailServerInfo
	}
}
namespace Rentetra.Dependencies
{
	public interface IAppPackageInfo
	{
		string GetPackageName();
	}
}
