/*
 * Answers DNS questions (A, MX, SRV and TXT records, and host entries) through one shared
 * DnsClient resolver, with the system resolver as a second source. Every record lookup goes
 * through Query, which yields null on a DnsResponseException. Each public method turns that null
 * into an empty string or an empty list. Host names in MX and SRV answers lose their trailing root
 * dot.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using DnsClient;
using Rentetra.Dependencies;

[assembly: Xamarin.Forms.Dependency(typeof(Rentetra.Host.Platform.DNSHeplerPlatform))]

namespace Rentetra.Host.Platform
{
    /// <summary>
    /// IDNSHepler of this machine, on DnsClient. Both resolver sets (DNSLocal) ask the name servers this
    /// machine is configured with; a lookup that fails answers empty.
    /// </summary>
    public class DNSHeplerPlatform : IDNSHepler
    {
        /// <summary>
        /// One client serves all calls. With the cache off, every call asks the servers again; each
        /// query waits at most 5 seconds. With ThrowDnsErrors false, an error answer such as a
        /// nonexistent name comes back as a response with no answers.
        /// </summary>
        private static readonly LookupClient Client = new LookupClient(new LookupClientOptions { UseCache = false, Timeout = TimeSpan.FromSeconds(5), ThrowDnsErrors = false });

        /// <summary>
        /// Returns null only for DnsResponseException; callers chain with ?. and fall back to an
        /// empty result.
        /// </summary>
        private static IDnsQueryResponse Query(string domain, QueryType type)
        {
            try
            {
                return Client.Query(domain, type);
            }
            catch (DnsResponseException)
            {
                return null;
            }
        }

        public string GetIP(string domain, DNSLocal local = DNSLocal.China)
        {
            // Only the first A record is used; no answer gives an empty string, not null.
            return Query(domain, QueryType.A)?.Answers.ARecords().Select(a => a.Address.ToString()).FirstOrDefault() ?? string.Empty;
        }

        /// <summary>
        /// True when the name servers and the system resolver both answer and share no address.
        /// </summary>
        public bool IsMiddleAttack(string domain, DNSLocal local = DNSLocal.China)
        {
            // The A records from DnsClient are compared with the IPv4 addresses from the operating
            // system's resolver.
            var dnsAnswer = (Query(domain, QueryType.A)?.Answers.ARecords().Select(a => a.Address) ?? Enumerable.Empty<IPAddress>()).ToList();
            List<IPAddress> systemAnswer;
            try
            {
                // Only IPv4 addresses are kept, so that both sides hold the same kind of address
                // as the A records.
                systemAnswer = Dns.GetHostAddresses(domain).Where(a => a.AddressFamily == AddressFamily.InterNetwork).ToList();
            }
            catch (SocketException)
            {
                // If the system resolver fails, the answer is false rather than an exception.
                return false;
            }
            return dnsAnswer.Count > 0 && systemAnswer.Count > 0 && !dnsAnswer.Intersect(systemAnswer).Any();
        }

        public IList<DNSRecordMX> LookupMX(string domain, DNSLocal local = DNSLocal.China)
        {
            // The trailing dot is trimmed, so "mx.example.com." becomes "mx.example.com".
            return (Query(domain, QueryType.MX)?.Answers.MxRecords() ?? Enumerable.Empty<DnsClient.Protocol.MxRecord>())
                .Select(r => new DNSRecordMX { EXCHANGE = r.Exchange.Value.TrimEnd('.'), PREFERENCE = r.Preference }).ToList();
        }

        public IList<DNSRecordSRV> LookupSRV(string domain, DNSLocal local = DNSLocal.China)
        {
            return (Query(domain, QueryType.SRV)?.Answers.SrvRecords() ?? Enumerable.Empty<DnsClient.Protocol.SrvRecord>())
                .Select(r => new DNSRecordSRV { PORT = r.Port, PRIORITY = r.Priority, TARGET = r.Target.Value.TrimEnd('.'), WEIGHT = r.Weight }).ToList();
        }

        public IList<DNSRecordTXT> LookupTXT(string domain, DNSLocal local = DNSLocal.China)
        {
            // Each TXT record keeps all of its character strings, in order, as one list.
            return (Query(domain, QueryType.TXT)?.Answers.TxtRecords() ?? Enumerable.Empty<DnsClient.Protocol.TxtRecord>())
                .Select(r => new DNSRecordTXT { TXT = r.Text.ToList() }).ToList();
        }

        public bool GetIPHostEntry(string domain, out List<string> ipV4List, out List<string> ipV6List)
        {
            // Both lists are created before the lookup, so a failed lookup still hands back two
            // empty lists.
            ipV4List = new List<string>();
            ipV6List = new List<string>();
            try
            {
                foreach (var address in Dns.GetHostEntry(domain).AddressList)
                {
                    (address.AddressFamily == AddressFamily.InterNetworkV6 ? ipV6List : ipV4List).Add(address.ToString());
                }
                return true;
            }
            catch (SocketException)
            {
                return false;
            }
        }
    }
}
