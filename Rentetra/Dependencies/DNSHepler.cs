/*
 * Sends DNS queries for IP lookup, MX, SRV, TXT and host entries to the platform IDNSHepler
 * implementation, and defines plain record classes for the results. Every lookup except
 * GetIPHostEntry takes a DNSLocal that defaults to China. The class keeps no state, so each call
 * resolves the platform service again.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Rentetra.Dependencies
{
	public class DNSHepler
	{
		public String GetIP(String domain, DNSLocal local = DNSLocal.China)
		{
			return DependencyService.Get<IDNSHepler>().GetIP(domain, local);
		}

		public Boolean IsMiddleAttack(String domain, DNSLocal local = DNSLocal.China)
		{
			return DependencyService.Get<IDNSHepler>().IsMiddleAttack(domain, local);
		}

		/// <summary>
		/// 获取MX
		/// </summary>
		/// <param name="domain"></param>
		/// <returns></returns>
		public IList<DNSRecordMX> LookupMX(String domain, DNSLocal local = DNSLocal.China)
		{
			return DependencyService.Get<IDNSHepler>().LookupMX(domain, local);
		}

		/// <summary>
		/// 获取SRV
		/// </summary>
		/// <param name="domain"></param>
		/// <returns></returns>
		public IList<DNSRecordSRV> LookupSRV(String domain, DNSLocal local = DNSLocal.China)
		{
			return DependencyService.Get<IDNSHepler>().LookupSRV(domain, local);
		}

		/// <summary>
		/// 获取TXT
		/// </summary>
		/// <param name="domain"></param>
		/// <returns></returns>
		public IList<DNSRecordTXT> LookupTXT(String domain, DNSLocal local = DNSLocal.China)
		{
			return DependencyService.Get<IDNSHepler>().LookupTXT(domain, local);
		}

		/// <summary>
		/// GetIPHostEntry
		/// </summary>
		/// <param name="domain">指定的域信息。Null。</param>
		/// <param name="ipV4List">IPV4集合。</param>
		/// <param name="ipV6List">IPV6集合。</param>
		/// <returns></returns>
		public Boolean GetIPHostEntry(String domain, out List<String> ipV4List, out List<String> ipV6List)
		{
			// The platform implementation assigns both out lists and supplies the returned bool.
			return DependencyService.Get<IDNSHepler>().GetIPHostEntry(domain, out ipV4List, out ipV6List);
		}
	}

	/// <summary>
	/// An MX record holds the mail exchanger host and its 16-bit preference; in DNS the lower
	/// preference value is tried first.
	/// </summary>
	public class DNSRecordMX
	{
		public String EXCHANGE;
		public UInt16 PREFERENCE;
	}

	/// <summary>
	/// These fields follow DNS SRV rules: the lowest PRIORITY is tried first, and WEIGHT divides
	/// load among targets of equal priority.
	/// </summary>
	public class DNSRecordSRV
	{
		public UInt16 PORT;
		public UInt16 PRIORITY;
		public String TARGET;
		public UInt16 WEIGHT;
	}

	/// <summary>
	/// This is a list because a single DNS TXT record can carry several character strings.
	/// </summary>
	public class DNSRecordTXT
	{
		public List<String> TXT;
	}
}
