/*
 * Forwards Exchange-version, autodiscover and autoconfig lookups to the platform
 * IMailSettingHelper, passing a DNSLocal choice, the credentials, and either a log StringBuilder
 * or ref outputs.
 */
using System;
using System.Collections.Generic;
using System.Text;
using static Rentetra.Helper.XmlHelper;
using Xamarin.Forms;

namespace Rentetra.Dependencies
{
	public class MailSettingHelper
	{
		public String GetExchageVersion(DNSLocal local, String email, String password, String url, StringBuilder logs)
		{
			url = String.Format("https://{0}/ews/exchange.asmx", url);
			return DependencyService.Get<IMailSettingHelper>().GetExchageVersion(local, email, password, url, logs);
		}

		public IList<Protocol> GetAutodiscover(DNSLocal local, String email, String password, ref String exchangeVersion, StringBuilder logs)
		{
			return DependencyService.Get<IMailSettingHelper>().GetAutodiscover(local, email, password, ref exchangeVersion, logs);
		}

		/// <summary>
		/// This overload drops the log and takes ref queryUrl and queryType instead, which the
		/// platform call can set.
		/// </summary>
		public IList<Protocol> GetAutodiscover(DNSLocal local, String email, String password, ref String queryUrl, ref String queryType)
		{
			return DependencyService.Get<IMailSettingHelper>().GetAutodiscover(local, email, password, ref queryUrl, ref queryType);
		}
		public MailAutoConfig GetAutoconfig(DNSLocal local, String email, String password, StringBuilder logs)
		{
			return DependencyService.Get<IMailSettingHelper>().GetAutoconfig(local, email, password, logs);
		}

	}
}
