/*
 * Looks up the installed app's package name through the platform dependency service and reports
 * whether it matches one fixed package identifier.
 */
using System;
using Xamarin.Forms;

namespace Rentetra.Dependencies
{
	public class AppPackageInfo
	{
		private const string GOOGLE_PALY_PACKAGE = "com.branenor.gp";

		public static string GetPackageName()
		{
			return DependencyService.Get<IAppPackageInfo>().GetPackageName();
		}

		public static bool IsGooglePlayPackage()
		{
			// A missing platform implementation, a null or empty name, or any exception during the
			// lookup all give false instead of an error.
			try
			{
				string packageName = GetPackageName();
				if ( !string.IsNullOrEmpty( packageName ) && packageName == GOOGLE_PALY_PACKAGE )
				{
					return true;
				}
			}
			catch ( Exception )
			{
			}
			return false;
		}
	}
}
