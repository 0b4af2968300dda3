/*
 * Declares locale handling: reading the current culture, applying the locale, switching it to a
 * given language code and checking whether the language changed.
 */
using System.Globalization;

namespace Rentetra.Dependencies
{
	public interface ILocalize
	{
        CultureInfo GetCurrentCultureInfo();

        /// <summary>
        /// 获取当前系统默认语言
        /// </summary> 
        CultureInfo GetCurrentCultureInfo(string sLanguageCode);

        void SetLocale();

        /// <summary>
        /// 手动改变locale,参数为en或其他值
        /// </summary>
        void ChangeLocale(string sLanguageCode);

        void CheckLanguageChangeOrNot();
	}    
}
