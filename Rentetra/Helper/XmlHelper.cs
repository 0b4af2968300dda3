/*
 * Builds XmlReaders that refuse declaration markup and defines XmlSerializer models for
 * mail-server discovery responses. GetSecureReader rejects empty text, and by default text not
 * starting with an XML declaration, before any parsing. The Autodiscover and
 * AutoConfigClientConfig classes map two response formats, and MailAutoConfig is a flat holder for
 * hosts and ports.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using System.Xml.Serialization;
using Xamarin.Forms;

namespace Rentetra.Helper
{
    public class XmlHelper
    {
        /// <summary>
        /// Returns null rather than throwing for rejected input, so callers must check for null.
        /// The caller owns the returned reader and should dispose it.
        /// </summary>
        public static XmlReader GetSecureReader(string text, bool isForceStart = true)
        {
            if (string.IsNullOrEmpty(text)) return null;

            if (isForceStart)
            {
                // The check is case-sensitive and allows nothing before the declaration, so
                // leading whitespace or a byte-order mark causes rejection.
                if (!text.StartsWith("<?xml")) return null;
            }

            // Upper-casing a copy makes the declaration checks case-insensitive, while the
            // original text is what gets parsed. For example "<!doctype" is rejected just like
            // "<!DOCTYPE".
            string str = text.ToUpperInvariant();

            if (str.Contains("<!DOCTYPE") || str.Contains("<!ENTITY") || str.Contains("<!ELEMENT"))
                return null;

            XmlReaderSettings settings = new XmlReaderSettings
            {
                IgnoreProcessingInstructions = true,
                IgnoreComments = true,
                IgnoreWhitespace = true
            };

            return XmlReader.Create(new StringReader(text), settings);
        }


        /// <summary>
        /// The root element and Response are bound to two different namespace URIs, so a document
        /// using other namespaces will not deserialize into these properties.
        /// </summary>
        [XmlRoot(ElementName = "Autodiscover", Namespace = "http://schemas.microsoft.com/exchange/autodiscover/responseschema/2006")]
        public class Autodiscover
        {
            [XmlElement(ElementName = "Response", Namespace = "http://schemas.microsoft.com/exchange/autodiscover/outlook/responseschema/2006a")]
            public Response Response { get; set; }
        }

        public class Response
        {
            [XmlElement(ElementName = "Account")]
            public Account Account { get; set; }
        }

        public class Account
        {
            [XmlElement(ElementName = "AccountType")]
            public string AccountType { get; set; }
            [XmlElement(ElementName = "Action")]
            public string Action { get; set; }
            /// <summary>
            /// XmlElement on a list maps each repeated Protocol element directly under Account,
            /// without any wrapper element.
            /// </summary>
            [XmlElement(ElementName = "Protocol")]
            public List<Protocol> Protocol { get; set; }
        }

        public class Protocol
        {
            [XmlElement(ElementName = "Type")]
            public string Type { get; set; }
            [XmlElement(ElementName = "Server")]
            public string Server { get; set; }
            [XmlElement(ElementName = "Port")]
            public string Port { get; set; }
            [XmlElement(ElementName = "DomainRequired")]
            public string DomainRequired { get; set; }
            [XmlElement(ElementName = "SPA")]
            public string SPA { get; set; }
            [XmlElement(ElementName = "SSL")]
            public string SSL { get; set; }
            [XmlElement(ElementName = "AuthRequired")]
            public string AuthRequired { get; set; }
            [XmlElement(ElementName = "LoginName")]
            public string LoginName { get; set; }
            [XmlElement(ElementName = "UsePOPAuth")]
            public string UsePOPAuth { get; set; }
            [XmlElement(ElementName = "SMTPLast")]
            public string SMTPLast { get; set; }
            [XmlElement(ElementName = "EwsUrl")]
            public string EwsUrl { get; set; }
        }

        [XmlRoot(ElementName = "clientConfig")]
        public class AutoConfigClientConfig
        {
            [XmlElement(ElementName = "emailProvider")]
            public Provider EmailProvider { get; set; }

            public class Provider
            {
                /// <summary>
                /// These arrays likewise collect repeated domain, incomingServer and outgoingServer
                /// elements directly under emailProvider.
                /// </summary>
                [XmlElement(ElementName = "domain")]
                public string[] Domains { get; set; }

                [XmlElement(ElementName = "incomingServer")]
                public ServerInfo[] IncomingServer { get; set; }

                [XmlElement(ElementName = "outgoingServer")]
                public ServerInfo[] OutgoingServer { get; set; }

                public class ServerInfo
                {
                    [XmlAttribute(AttributeName = "type")]
                    public string Type { get; set; }
                    [XmlElement(ElementName = "hostname")]
                    public string Host { get; set; }
                    /// <summary>
                    /// Unlike the string Port used by Autodiscover, this is an int, so a
                    /// non-numeric port value makes XmlSerializer fail the whole deserialization.
                    /// </summary>
                    [XmlElement(ElementName = "port")]
                    public int Port { get; set; }
                    [XmlElement(ElementName = "socketType")]
                    public string SocketType { get; set; }
                }
            }
        }

        /// <summary>
        /// Strings default to empty and every port defaults to -1, which is outside the valid port
        /// range. A port still at -1 was therefore never assigned.
        /// </summary>
        public class MailAutoConfig
        {
            public string Domain { get; set; } = String.Empty;
            public string ExchageHost { get; set; } = String.Empty;
            public string ImapHost { get; set; } = String.Empty;
            public int ImapPort { get; set; } = -1;
            public int ImapPortSSL { get; set; } = -1;
            public int ImapPortTLS { get; set; } = -1;
            public string PopHost { get; set; } = String.Empty;
            public int PopPort { get; set; } = -1;
            public int PopPortSSL { get; set; } = -1;
            public int PopPortTLS { get; set; } = -1;
            public string SmtpHost { get; set; } = String.Empty;
            public int SmtpPort { get; set; } = -1;
            public int SmtpPortSSL { get; set; } = -1;
            public int SmtpPortTLS { get; set; } = -1;
        }
    }

}
