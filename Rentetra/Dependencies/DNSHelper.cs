/*
 * Declares DNS lookups for addresses, man-in-the-middle checks and MX, SRV and TXT records, each
 * with a resolver choice that defaults to China.
 */
using System.Collections.Generic;

namespace Rentetra.Dependencies
{
	/// <summary>
	/// Only two distinct values exist: DNSPod equals China, while Cloudflare and PuBu both equal
	/// Other, so code cannot tell an alias from its base value.
	/// </summary>
	public enum DNSLocal { China, Other, DNSPod = China, Cloudflare = Other, PuBu = Other }

	public interface IDNSHepler
	{
		string GetIP(string domain, DNSLocal local = DNSLocal.China);

		bool IsMiddleAttack(string domain, DNSLocal local = DNSLocal.China);

		IList<DNSRecordMX> LookupMX(string domain, DNSLocal local = DNSLocal.China);

		IList<DNSRecordSRV> LookupSRV(string domain, DNSLocal local = DNSLocal.China);

		IList<DNSRecordTXT> LookupTXT(string domain, DNSLocal local = DNSLocal.China);

		/// <summary>
		/// Unlike the other members, this one takes no resolver choice and fills separate IPv4 and
		/// IPv6 lists.
		/// </summary>
		bool GetIPHostEntry(string domain, out List<string> ipV4List, out List<string> ipV6List);
	}
}
