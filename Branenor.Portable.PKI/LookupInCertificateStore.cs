/*
 * Forwards every ILookupInCertificateStore call to the implementation registered with the
 * Xamarin.Forms DependencyService, fetched as the global shared instance on each call. The class
 * keeps no state; arguments and results pass through unchanged.
 */
using Branenor.Portable.Model;
using Org.BouncyCastle.X509;
using Xamarin.Forms;
namespace Branenor.Portable.PKI
{
	public class LookupInCertificateStore : ILookupInCertificateStore
	{
		/// <summary>
		/// isApple is passed on by reference, so whatever value the platform implementation assigns
		/// to it is what the caller reads after this returns.
		/// </summary>
		public bool CheckCertIsTrustBySystem(X509Certificate intermediaCert, ref bool isApple)
		{
			return DependencyService.Get<ILookupInCertificateStore>(DependencyFetchTarget.GlobalInstance).CheckCertIsTrustBySystem(intermediaCert, ref isApple);
		}

		public bool CheckRootCertIsTrusted(X509Certificate intermediaCert, X509Certificate root)
		{
			return DependencyService.Get<ILookupInCertificateStore>(DependencyFetchTarget.GlobalInstance).CheckRootCertIsTrusted(intermediaCert, root);
		}

		/// <summary>
		/// The boolean comes straight from the platform implementation; nothing here retries, logs
		/// or changes it when it is false.
		/// </summary>
		public bool UpdateCertCacheToDB(ValidationResult result, string hash)
		{
			return DependencyService.Get<ILookupInCertificateStore>(DependencyFetchTarget.GlobalInstance).UpdateCertCacheToDB(result, hash);
		}

		public bool UpdateIntermediaCacheToDB(string aiaPath, TrustEnum trusType, byte[] certRaw)
		{
			return DependencyService.Get<ILookupInCertificateStore>(DependencyFetchTarget.GlobalInstance).UpdateIntermediaCacheToDB(aiaPath, trusType, certRaw);
		}

		public bool UpdateCRLCacheToDB(string crlPath, byte[] Raw)
		{
			return DependencyService.Get<ILookupInCertificateStore>(DependencyFetchTarget.GlobalInstance).UpdateCRLCacheToDB(crlPath, Raw);
		}

		public bool AddValidationLog(string content)
		{
			return DependencyService.Get<ILookupInCertificateStore>(DependencyFetchTarget.GlobalInstance).AddValidationLog(content);
		}

		public CertificateInfo GetDefaultCertificate(string mailAccount, EncryptionAg algType, bool isSign)
		{
			return DependencyService.Get<ILookupInCertificateStore>(DependencyFetchTarget.GlobalInstance).GetDefaultCertificate(mailAccount, algType, isSign);
		}
	}
}
