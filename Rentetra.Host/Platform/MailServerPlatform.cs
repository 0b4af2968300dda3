/*
 * Connects IMAP, POP3 and SMTP clients through one shared path. Each public ConnectServer overload
 * hands its client to Connect, which resets the client's certificate result fields, installs a
 * validation callback and connects using the socket option mapped from the SSL setting. During the
 * TLS handshake, MailKit calls the callback, which runs Validate. Validate ranks the SSL policy
 * errors and chain status into a single result, stores it on the client and returns whether the
 * handshake may go on. When the callback returns false, the handshake fails, but the stored result
 * stays on the client.
 */
using System.Linq;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using Branenor.Portable.Common.Enum;
using Branenor.Portable.Dependencies;
using Branenor.Portable.Model;
using Branenor.Portable.MSModel;
using MailKit;
using MailKit.Net.Imap;
using MailKit.Net.Pop3;
using MailKit.Net.Smtp;
using MailKit.Security;

[assembly: Xamarin.Forms.Dependency(typeof(Rentetra.Host.Platform.MailServerPlatform))]

namespace Rentetra.Host.Platform
{
    /// <summary>
    /// IMailServer of this machine: connects a MailKit client to the host, port and SSL option of the
    /// MailServerInfo, validates the server certificate against the system trust store, and records the
    /// outcome on the client (ValidaServerCertSuccess, ValidateResult as a VerifyCertCachResult name).
    /// </summary>
    public class MailServerPlatform : IMailServer
    {
        public string SimulatedLoginIP { get; set; }

        public void ConnectServer(ImapClient imapClient, MailServerInfo mailServer, OAuthServerType oaServerType, CancellationToken cancellationToken = default(CancellationToken), bool isFromLogin = false)
        {
            Connect(imapClient, mailServer, cancellationToken);
        }

        public void ConnectServer(Pop3Client pop3Client, MailServerInfo mailServer, OAuthServerType oaServerType, CancellationToken cancellationToken = default(CancellationToken), bool isFromLogin = false)
        {
            Connect(pop3Client, mailServer, cancellationToken);
        }

        public void ConnectServer(SmtpClient smtpClient, MailServerInfo mailServer, OAuthServerType oaServerType, CancellationToken cancellationToken = default(CancellationToken))
        {
            Connect(smtpClient, mailServer, cancellationToken);
        }

        /// <summary>
        /// The two result fields are reset before each connect so that a reused client does not
        /// keep a verdict from an earlier server. With SecureSocketOptions.None there is no
        /// handshake and the callback never runs, so the fields stay at true and null.
        /// </summary>
        private static void Connect(MailService client, MailServerInfo mailServer, CancellationToken cancellationToken)
        {
            client.ValidaServerCertSuccess = true;
            client.ValidateResult = null;
            // The lambda captures client, so Validate writes to the same client being connected.
            // The certificate argument is not passed on, because every check reads only the errors
            // flags and the chain.
            client.ServerCertificateValidationCallback = (sender, certificate, chain, errors) => Validate(client, chain, errors);
            client.Connect(mailServer.ServerName, mailServer.ServerPort, ToSocketOptions(mailServer.SecOption), cancellationToken);
        }

        /// <summary>
        /// Any SSLTypeEnum value other than the three listed maps to Auto, which lets MailKit
        /// choose SSL or STARTTLS from the port.
        /// </summary>
        private static SecureSocketOptions ToSocketOptions(SSLTypeEnum secOption)
        {
            switch (secOption)
            {
                case SSLTypeEnum.None:
                    return SecureSocketOptions.None;
                case SSLTypeEnum.SSLTls:
                    return SecureSocketOptions.SslOnConnect;
                case SSLTypeEnum.StartTls:
                    return SecureSocketOptions.StartTls;
                default:
                    return SecureSocketOptions.Auto;
            }
        }

        /// <summary>
        /// A chain whose only fault is that revocation could not be checked (no CRL reachable) passes.
        /// </summary>
        private static bool Validate(MailService client, X509Chain chain, SslPolicyErrors errors)
        {
            // The checks go from the most basic fault to chain details, and the first match wins.
            // For example, errors holding both NameMismatch and ChainErrors give NoMatchDoMail.
            VerifyCertCachResult result = VerifyCertCachResult.Good;
            if ((errors & SslPolicyErrors.RemoteCertificateNotAvailable) != 0)
            {
                result = VerifyCertCachResult.NotPrivateConnection;
            }
            else if ((errors & SslPolicyErrors.RemoteCertificateNameMismatch) != 0)
            {
                result = VerifyCertCachResult.NoMatchDoMail;
            }
            else if ((errors & SslPolicyErrors.RemoteCertificateChainErrors) != 0)
            {
                // The statuses of all chain elements are ORed into one flag set, with a null chain
                // read as empty, and the two unknown-revocation flags are masked out. If those
                // were the only flags, flags ends as NoError and result stays Good.
                var flags = (chain?.ChainStatus ?? new X509ChainStatus[0]).Aggregate(X509ChainStatusFlags.NoError, (all, status) => all | status.Status)
                    & ~(X509ChainStatusFlags.RevocationStatusUnknown | X509ChainStatusFlags.OfflineRevocation);
                // Among chain faults the order is Revoked, then expired, then untrusted root or
                // partial chain, then anything else. For example, an expired certificate under an
                // untrusted root reports Expired.
                if ((flags & X509ChainStatusFlags.Revoked) != 0)
                {
                    result = VerifyCertCachResult.Revoked;
                }
                else if ((flags & X509ChainStatusFlags.NotTimeValid) != 0)
                {
                    result = VerifyCertCachResult.Expired;
                }
                else if ((flags & (X509ChainStatusFlags.UntrustedRoot | X509ChainStatusFlags.PartialChain)) != 0)
                {
                    result = VerifyCertCachResult.Untrust;
                }
                else if (flags != X509ChainStatusFlags.NoError)
                {
                    result = VerifyCertCachResult.OtherError;
                }
            }
            // The result is stored by its enum name, e.g. "Untrust". Success, and so the
            // callback's answer, is true only for Good, so every other result refuses the
            // handshake.
            client.ValidateResult = result.ToString();
            client.ValidaServerCertSuccess = result == VerifyCertCachResult.Good;
            return client.ValidaServerCertSuccess;
        }
    }
}
