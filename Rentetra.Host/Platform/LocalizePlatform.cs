/*
 * Keeps the process culture in step with the app's language. The culture found at startup serves
 * as the system language and as the fallback for empty or unknown codes. ChangeLocale remembers
 * the code last asked for and applies it. CheckLanguageChangeOrNot re-applies that code whenever
 * the calling thread's UI culture has drifted from it. Apply sets both culture and UI culture, for
 * new threads and for the calling thread.
 */
using System.Globalization;
using System.Threading;
using Rentetra.Dependencies;

[assembly: Xamarin.Forms.Dependency(typeof(Rentetra.Host.Platform.LocalizePlatform))]

namespace Rentetra.Host.Platform
{
    /// <summary>
    /// ILocalize of this machine: the system language is the culture the process started with
    /// (LANG); the app's language is set on every thread's culture.
    /// </summary>
    public class LocalizePlatform : ILocalize
    {
        /// <summary>
        /// Captured once when the class is first used, so later calls to Apply don't change what
        /// counts as the system culture.
        /// </summary>
        private static readonly CultureInfo SystemCulture = CultureInfo.CurrentUICulture;
        /// <summary>
        /// Null until ChangeLocale is called, which keeps the check below inert before then.
        /// </summary>
        private static string _changedTo;

        public CultureInfo GetCurrentCultureInfo()
        {
            return SystemCulture;
        }

        public CultureInfo GetCurrentCultureInfo(string sLanguageCode)
        {
            try
            {
                // An empty or null code means the system culture; a code .NET does not know falls
                // back to it as well.
                return string.IsNullOrEmpty(sLanguageCode) ? SystemCulture : new CultureInfo(sLanguageCode);
            }
            catch (CultureNotFoundException)
            {
                return SystemCulture;
            }
        }

        public void SetLocale()
        {
            Apply(SystemCulture);
        }

        public void ChangeLocale(string sLanguageCode)
        {
            // The code is stored as given, even when it resolves to the system culture.
            _changedTo = sLanguageCode;
            Apply(GetCurrentCultureInfo(sLanguageCode));
        }

        public void CheckLanguageChangeOrNot()
        {
            // Compares culture names and re-applies only on a mismatch, for example on a thread
            // whose culture was set before ChangeLocale.
            if (!string.IsNullOrEmpty(_changedTo) && CultureInfo.CurrentUICulture.Name != GetCurrentCultureInfo(_changedTo).Name)
                Apply(GetCurrentCultureInfo(_changedTo));
        }

        private static void Apply(CultureInfo culture)
        {
            // The defaults cover threads started afterwards; the two lines below cover the calling
            // thread, which already has its culture.
            CultureInfo.DefaultThreadCurrentCulture = culture;
            CultureInfo.DefaultThreadCurrentUICulture = culture;
            Thread.CurrentThread.CurrentCulture = culture;
            Thread.CurrentThread.CurrentUICulture = culture;
        }
    }
}
