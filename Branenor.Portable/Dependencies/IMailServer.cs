/*
 * Contract for connecting MailKit IMAP, POP3 and SMTP clients to a server described by
 * MailServerInfo, with an OAuth server type. The overload is chosen by client type; the
 * cancellation token defaults to none, and only the IMAP and POP3 overloads take isFromLogin.
 */
using Branenor.Portable.Common.Enum;
using Branenor.Portable.Model;
using MailKit.Net.Imap;
using MailKit.Net.Pop3;
using MailKit.Net.Smtp;
using System.Threading;

namespace Branenor.Portable.Dependencies
{
    public interface IMailServer
    {
        string SimulatedLoginIP { get; set; }
        void ConnectServer(ImapClient imapClient, MailServerInfo mailServer, OAuthServerType oaServerType, CancellationToken cancellationToken = default(CancellationToken), bool isFromLogin = false);
        void ConnectServer(Pop3Client pop3Client, MailServerInfo mailServer, OAuthServerType oaServerType, CancellationToken cancellationToken = default(CancellationToken), bool isFromLogin = false);
        void ConnectServer(SmtpClient smtpClient, MailServerInfo mailServer, OAuthServerType oaServerType, CancellationToken cancellationToken = default(CancellationToken));
    }
}
