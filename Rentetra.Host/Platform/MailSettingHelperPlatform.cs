/*
 * Looks up mail server settings for an address by asking servers at the address's own domain over
 * HTTPS. Every request goes through Send, which adds Basic credentials when a password is given,
 * writes the URL with its status or error to the optional log, and turns any failure into null.
 * Parse then reads an answer into a typed XML model. Autodiscover tries the bare domain and then
 * the autodiscover host, and the logging GetAutodiscover follows a hit with an EWS call that reads
 * the Exchange version. GetAutoconfig tries two autoconfig URLs and flattens the first provider
 * found into one MailAutoConfig.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Xml.Linq;
using System.Xml.Serialization;
using Rentetra.Dependencies;
using Rentetra.Helper;

[assembly: Xamarin.Forms.Dependency(typeof(Rentetra.Host.Platform.MailSettingHelperPlatform))]

namespace Rentetra.Host.Platform
{
    /// <summary>
    /// IMailSettingHelper of this machine: Outlook autodiscover (POX) and Thunderbird autoconfig over HTTPS
    /// at the address's own domain, and the Exchange version an EWS answer names. Each lookup that fails
    /// answers empty and writes why into the log.
    /// </summary>
    public class MailSettingHelperPlatform : IMailSettingHelper
    {
        /// <summary>
        /// One client is shared by every request, and the 15 second timeout applies to each request
        /// separately. GetAutodiscover with two silent hosts and an EWS follow-up can therefore
        /// block for about 45 seconds.
        /// </summary>
        private static readonly HttpClient Http = new HttpClient { Timeout = TimeSpan.FromSeconds(15) };

        private static string Domain(string email)
        {
            return email.Substring(email.IndexOf('@') + 1);
        }

        /// <summary>
        /// Works synchronously by blocking on the async calls. A null password sends no
        /// Authorization header, which is how GetAutoconfig calls it, and a null body sends no
        /// content. A non-success status is logged with its number, e.g. "url : 401", and gives
        /// null. Exceptions such as timeouts, DNS or TLS failures are logged by message and also
        /// give null.
        /// </summary>
        private static string Send(HttpMethod method, string url, string email, string password, string body, string contentType, StringBuilder logs)
        {
            try
            {
                var request = new HttpRequestMessage(method, url);
                if (password != null)
                {
                    // Basic credentials are email:password as UTF-8, Base64 encoded.
                    request.Headers.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(email + ":" + password)));
                }
                if (body != null)
                {
                    request.Content = new StringContent(body, Encoding.UTF8, contentType);
                }
                using (var response = Http.SendAsync(request).GetAwaiter().GetResult())
                {
                    logs?.AppendLine(url + " : " + (int)response.StatusCode);
                    return response.IsSuccessStatusCode ? response.Content.ReadAsStringAsync().GetAwaiter().GetResult() : null;
                }
            }
            catch (Exception ex)
            {
                logs?.AppendLine(url + " : " + ex.Message);
                return null;
            }
        }

        /// <summary>
        /// A leading byte order mark and whitespace are trimmed first, because an XML declaration
        /// that does not start the text makes the reader fail. When XmlHelper gives no reader, the
        /// result is null.
        /// </summary>
        private static T Parse<T>(string text) where T : class
        {
            using (var reader = XmlHelper.GetSecureReader(text?.TrimStart('\uFEFF', ' ', '\r', '\n', '\t')))
            {
                return reader == null ? null : new XmlSerializer(typeof(T)).Deserialize(reader) as T;
            }
        }

        /// <summary>
        /// Posts a minimal EWS GetFolder request that asks only for the inbox's IDs. The reply
        /// matters only for its ServerVersionInfo element, which is found by local name in any
        /// namespace.
        /// </summary>
        public string GetExchageVersion(DNSLocal local, string email, string password, string url, StringBuilder logs)
        {
            const string body = "<?xml version=\"1.0\" encoding=\"utf-8\"?><soap:Envelope xmlns:soap=\"http://schemas.xmlsoap.org/soap/envelope/\" xmlns:t=\"http://schemas.microsoft.com/exchange/services/2006/types\" xmlns:m=\"http://schemas.microsoft.com/exchange/services/2006/messages\"><soap:Body><m:GetFolder><m:FolderShape><t:BaseShape>IdOnly</t:BaseShape></m:FolderShape><m:FolderIds><t:DistinguishedFolderId Id=\"inbox\"/></m:FolderIds></m:GetFolder></soap:Body></soap:Envelope>";
            var answer = Send(HttpMethod.Post, url, email, password, body, "text/xml", logs);
            try
            {
                var version = XDocument.Parse(answer ?? "<none/>").Descendants().FirstOrDefault(e => e.Name.LocalName == "ServerVersionInfo");
                // A Version attribute wins when present. Otherwise MajorVersion and MinorVersion
                // are joined, e.g. 15 and 1 give "15.1". With neither attribute the result is "."
                // and with no element it is empty.
                return (string)version?.Attribute("Version") ?? (version == null ? string.Empty : version.Attribute("MajorVersion")?.Value + "." + version.Attribute("MinorVersion")?.Value);
            }
            catch (Exception ex)
            {
                // Malformed XML in the reply lands here: the parser's message is logged and the
                // version is empty.
                logs?.AppendLine(ex.Message);
                return string.Empty;
            }
        }

        /// <summary>
        /// After a successful autodiscover, the first protocol carrying an EWS URL is asked for the
        /// server version. exchangeVersion is left unchanged when autodiscover found nothing or no
        /// protocol has an EWS URL. The host and address that Autodiscover reports are not passed
        /// back by this overload.
        /// </summary>
        public IList<XmlHelper.Protocol> GetAutodiscover(DNSLocal local, string email, string password, ref string exchangeVersion, StringBuilder logs)
        {
            string queryUrl = null, queryType = null;
            var protocols = Autodiscover(email, password, ref queryUrl, ref queryType, logs);
            var ews = protocols?.FirstOrDefault(p => !string.IsNullOrEmpty(p.EwsUrl));
            if (ews != null)
            {
                exchangeVersion = GetExchageVersion(local, email, password, ews.EwsUrl, logs);
            }
            return protocols;
        }

        public IList<XmlHelper.Protocol> GetAutodiscover(DNSLocal local, string email, string password, ref string queryUrl, ref string queryType)
        {
            // Passing no log means Send writes nothing for this overload.
            return Autodiscover(email, password, ref queryUrl, ref queryType, null);
        }

        /// <summary>
        /// queryUrl and queryType are filled with the host that answered and the address it resolved to.
        /// </summary>
        private static IList<XmlHelper.Protocol> Autodiscover(string email, string password, ref string queryUrl, ref string queryType, StringBuilder logs)
        {
            // The address is XML-escaped before it goes into the request, so characters such as &
            // or < cannot break the document.
            var body = "<?xml version=\"1.0\" encoding=\"utf-8\"?><Autodiscover xmlns=\"http://schemas.microsoft.com/exchange/autodiscover/outlook/requestschema/2006\"><Request><EMailAddress>"
                + System.Security.SecurityElement.Escape(email) + "</EMailAddress><AcceptableResponseSchema>http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a</AcceptableResponseSchema></Request></Autodiscover>";
            var domain = Domain(email);
            // Hosts are tried in order, bare domain first. The first reply that parses to at least
            // one protocol ends the search, and an empty protocol list counts as no answer.
            foreach (var host in new[] { domain, "autodiscover." + domain })
            {
                var answer = Send(HttpMethod.Post, "https://" + host + "/autodiscover/autodiscover.xml", email, password, body, "text/xml", logs);
                var protocols = Parse<XmlHelper.Autodiscover>(answer)?.Response?.Account?.Protocol;
                if (protocols != null && protocols.Count > 0)
                {
                    queryUrl = host;
                    try
                    {
                        // queryType gets the first address DNS returns for the answering host, as
                        // text, or empty when there is none or the lookup throws. A failed lookup
                        // does not discard the protocols already found.
                        queryType = Dns.GetHostAddresses(host).FirstOrDefault()?.ToString() ?? string.Empty;
                    }
                    catch (Exception)
                    {
                        queryType = string.Empty;
                    }
                    return protocols;
                }
            }
            // Null rather than an empty list means neither host gave protocols, and the logging
            // overload then skips the version lookup.
            return null;
        }

        public XmlHelper.MailAutoConfig GetAutoconfig(DNSLocal local, string email, string password, StringBuilder logs)
        {
            var domain = Domain(email);
            // The first URL is the autoconfig subdomain with the escaped address as a query
            // parameter, the second is the domain's well-known path. Neither request carries
            // credentials.
            foreach (var url in new[] { "https://autoconfig." + domain + "/mail/config-v1.1.xml?emailaddress=" + Uri.EscapeDataString(email), "https://" + domain + "/.well-known/autoconfig/mail/config-v1.1.xml" })
            {
                var provider = Parse<XmlHelper.AutoConfigClientConfig>(Send(HttpMethod.Get, url, email, null, null, null, logs))?.EmailProvider;
                if (provider == null)
                {
                    continue;
                }
                var config = new XmlHelper.MailAutoConfig { Domain = domain };
                // The incoming and outgoing lists are joined, and either may be absent. Each
                // server sets its protocol's host plus one of three ports chosen by socket type,
                // so repeats overwrite earlier ones. For example, IMAP SSL on 993 followed by IMAP
                // STARTTLS on 143 fills ImapPortSSL with 993 and ImapPortTLS with 143, and
                // ImapHost ends as the second server's host.
                foreach (var server in (provider.IncomingServer ?? new XmlHelper.AutoConfigClientConfig.Provider.ServerInfo[0]).Concat(provider.OutgoingServer ?? new XmlHelper.AutoConfigClientConfig.Provider.ServerInfo[0]))
                {
                    // Type and socket type are compared without regard to case. A socket type
                    // other than SSL or STARTTLS, including a missing one, goes to the plain port,
                    // and unknown server types are skipped.
                    var socketType = (server.SocketType ?? string.Empty).ToUpperInvariant();
                    switch ((server.Type ?? string.Empty).ToLowerInvariant())
                    {
                        case "imap":
                            config.ImapHost = server.Host;
                            if (socketType == "SSL") config.ImapPortSSL = server.Port; else if (socketType == "STARTTLS") config.ImapPortTLS = server.Port; else config.ImapPort = server.Port;
                            break;
                        case "pop3":
                            config.PopHost = server.Host;
                            if (socketType == "SSL") config.PopPortSSL = server.Port; else if (socketType == "STARTTLS") config.PopPortTLS = server.Port; else config.PopPort = server.Port;
                            break;
                        case "smtp":
                            config.SmtpHost = server.Host;
                            if (socketType == "SSL") config.SmtpPortSSL = server.Port; else if (socketType == "STARTTLS") config.SmtpPortTLS = server.Port; else config.SmtpPort = server.Port;
                            break;
                        case "exchange":
                            config.ExchageHost = server.Host;
                            break;
                    }
                }
                // The first provider found is returned even if it named no known server, so the
                // second URL is not tried after that.
                return config;
            }
            return null;
        }
    }
}
