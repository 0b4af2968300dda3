/*
 * Checks whether a mail account's stored credentials work against its incoming server, choosing
 * the path by the server's protocol type. Exchange goes through an Exchange mail helper. IMAP and
 * POP3 connect through a shared server connector and then authenticate a MailKit client. When
 * SimulatedLoginIP is set, the IMAP and POP3 paths also require a recent inbox message addressed
 * to the account in To or Cc, and Exchange uses the helper's simulated login instead of the folder
 * check. Progress and the headers of the matching message go to the inherited log, and the IMAP
 * and POP3 paths report every exception as false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Branenor.Portable.Dependencies;
using Branenor.Portable.Helper;
using Branenor.Portable.Model;
using Branenor.Portable.ViewModel;
using Branenor.Portable.Common.Enum;
using Branenor.Portable.Common.Enum.Mail;
using Branenor.Portable.OAuth;

using Rentetra.Helper;
using Rentetra.Dependencies;

using MailKit;
using MailKit.Net.Pop3;
using MailKit.Search;
using MailKit.Net.Imap;
using MimeKit;

namespace Rentetra.Certificate
{
    public class MailServerInfoVerifier : LogBuilder
    {
        /// <summary>
        /// An empty value means a plain credential check. Any non-empty value switches IMAP and
        /// POP3 to the inbox-message check and Exchange to the simulated login. The value is also
        /// copied onto the connector before each connect.
        /// </summary>
        public string SimulatedLoginIP { get; set; } = string.Empty;

        /// <summary>
        /// Any protocol type not handled by the switch returns false, because result starts false.
        /// </summary>
        public bool Verify(MailAccountInfo mailAccountInfo, MailServerInfo receivedMailServer)
        {
            AddLog($"开始验证邮箱用户名和密码; ({mailAccountInfo.MailAccount}/{receivedMailServer.ServerName})");
            bool result = false;
            // Priority holds the AES-encrypted password. It is decrypted once here, and the
            // plaintext is handed to whichever protocol check runs.
            string decryptAuthorPwd = Crypto.GetInstance().AesDecrypt(mailAccountInfo.Priority);
            // The OAuth server type is derived from the account address and is used only by the
            // IMAP and POP3 connects.
            OAuthServerType oAuthServerType = new BaseOAuthHelper().GetOAuthServerType(mailAccountInfo.MailAccount);
            switch (receivedMailServer.ServerType)
            {
                case MailProtocolType.Exchange:
                    // Exchange receives the whole account info because VerifyExchange builds a
                    // model from it, with the decrypted password in place of the encrypted one.
                    result = VerifyExchange(mailAccountInfo, decryptAuthorPwd, receivedMailServer);
                    break;
                case MailProtocolType.Imap:
                    // IMAP and POP3 authenticate with UserName. The address that later messages
                    // must be sent to comes from the server info's MailAccount instead.
                    result = VerifyImap(mailAccountInfo.UserName, decryptAuthorPwd, receivedMailServer, oAuthServerType);
                    break;
                case MailProtocolType.Pop3:
                    result = VerifyPop3(mailAccountInfo.UserName, decryptAuthorPwd, receivedMailServer, oAuthServerType);
                    break;
            }
            AddLog($"验证结果: [{result.ToString()}];");
            return result;
        }

        public bool VerifyImap(string userName, string password, MailServerInfo receivedMailServer, OAuthServerType oAuthServerType)
        {
            // The client is created before the try so that finally can disconnect and dispose it
            // on every exit, including the early returns inside the try.
            ImapClient client = new ImapClient();
            try
            {
                IMailServer imailServer = MSMailServer.GetInstance();
                // The connector's SimulatedLoginIP is set before ConnectServer so the connect uses
                // this verifier's value.
                imailServer.SimulatedLoginIP = SimulatedLoginIP;
                // A default CancellationToken means this connect cannot be cancelled from here.
                imailServer.ConnectServer(client, receivedMailServer, oAuthServerType, new System.Threading.CancellationToken(), false);
                // ConnectServer can return without a connection instead of throwing, and that case
                // counts as a failed verification.
                if (!client.IsConnected)
                {
                    return false;
                }
                // Bad credentials make Authenticate throw, and the catch below turns that into
                // false.
                client.Authenticate(userName, password);
                if (!string.IsNullOrEmpty(SimulatedLoginIP))
                {
                    // With a simulated IP, success also needs a matching inbox message. This
                    // return skips the final true, but finally still closes the client.
                    return VerifyImapMail(client, receivedMailServer.MailAccount);
                }
            }
            catch (Exception ex)
            {
                return false;
            }
            finally
            {
                // Errors during disconnect are swallowed so that Dispose is still reached.
                try
                {
                    if (client.IsConnected)
                    {
                        // Passing true asks the server for a clean logout before the connection
                        // closes.
                        client.Disconnect(true);
                    }
                }
                catch (Exception)
                {
                }
                client.Dispose();
            }
            // Reached only when the client connected and authenticated and no simulated IP was
            // set.
            return true;
        }

        /// <summary>
        /// Scans up to ten inbox messages delivered within the last month. It returns true at the
        /// first message whose To or Cc contains the account in angle brackets and logs that
        /// message's headers. An empty inbox, no match or any exception gives false.
        /// </summary>
        private bool VerifyImapMail(ImapClient client, string mailAccount)
        {
            try
            {
                MailKit.IMailFolder inbox = client.Inbox;
                if (!inbox.IsOpen)
                {
                    // Search and Fetch need an open folder, so the inbox is opened here if the
                    // connect left it closed.
                    inbox.Open(FolderAccess.ReadWrite);
                }

                // An empty inbox fails without running a search.
                if (inbox.Count == 0) return false;

                var limitSearch = SearchQuery.DeliveredAfter(DateTime.UtcNow.AddMonths(-1));
                // Combined with the lower bound, this limits the search to messages delivered
                // between one month ago and the end of today, in UTC.
                var uidOnly = SearchQuery.DeliveredBefore(DateTime.UtcNow.AddDays(1));
                // Both date bounds must hold for a message to be returned.
                BinarySearchQuery filters = SearchQuery.And(limitSearch, uidOnly);
                var uids = inbox.Search(filters).ToList();
                // Only the last ten UIDs in the order Search returns them are kept. This bounds
                // the size of the fetch.
                if (uids.Count > 10)
                {
                    // For example, 25 UIDs give GetRange(15, 10), which keeps positions 15 through
                    // 24.
                    uids = uids.GetRange(uids.Count - 10, 10);
                }

                // Only these header fields are requested. They cover what the To/Cc match and
                // AddVerifyLog read.
                var headers = new HashSet<string> { HeaderIdExtensions.ToHeaderName(HeaderId.Subject), HeaderIdExtensions.ToHeaderName(HeaderId.MessageId), HeaderIdExtensions.ToHeaderName(HeaderId.From), HeaderIdExtensions.ToHeaderName(HeaderId.To), HeaderIdExtensions.ToHeaderName(HeaderId.Cc), HeaderIdExtensions.ToHeaderName(HeaderId.Date) };

                // If the search matched nothing, the method ends with false.
                var fetchList = inbox.Fetch(uids, new FetchRequest(MessageSummaryItems.Envelope | MessageSummaryItems.InternalDate | MessageSummaryItems.Size | MessageSummaryItems.ModSeq | MessageSummaryItems.GMailMessageId, headers));

                bool result = false;

                foreach (var fetch in fetchList)
                {
                    // To and Cc are decoded with MailHelper.GetEncodingText before matching.
                    // Commas become semicolons, which does not affect the bracketed search below.
                    var to = MailHelper.GetEncodingText(fetch.Headers.GetHeader(HeaderId.To)).Replace(",", ";");
                    var cc = MailHelper.GetEncodingText(fetch.Headers.GetHeader(HeaderId.Cc)).Replace(",", ";");
                    // This is a substring test on the lowercased header. A header entry like "Name
                    // <acct>" matches when mailAccount is "acct", while a bare "acct" without
                    // angle brackets does not.
                    if ((!string.IsNullOrEmpty(to) && to.ToLower().Contains("<" + mailAccount + ">")) || (!string.IsNullOrEmpty(cc) && cc.ToLower().Contains("<" + mailAccount + ">")))
                    {
                        result = true;
                        AddVerifyLog(fetch.Headers);
                        // The first match ends the scan, so only that message's headers are
                        // logged.
                        break;
                    }
                }
                return result;
            }
            catch (Exception ex)
            {
                // The caller's finally still disconnects the client after this false.
                return false;
            }
        }

        /// <summary>
        /// Follows the same connect, authenticate and close sequence as VerifyImap, but uses a POP3
        /// client and hands off to VerifyPop3Mail when a simulated IP is set.
        /// </summary>
        public bool VerifyPop3(string userName, string password, MailServerInfo receivedMailServer, OAuthServerType oAuthServerType)
        {
            Pop3Client client = new Pop3Client();
            try
            {
                IMailServer imailServer = MSMailServer.GetInstance();
                imailServer.SimulatedLoginIP = SimulatedLoginIP;
                imailServer.ConnectServer(client, receivedMailServer, oAuthServerType, new System.Threading.CancellationToken(), false);
                if (!client.IsConnected)
                {
                    return false;
                }
                // A failed Authenticate throws, and the catch below returns false.
                client.Authenticate(userName, password);
                if (!string.IsNullOrEmpty(SimulatedLoginIP))
                {
                    // Returns the mailbox check's result directly. The finally still disconnects
                    // and disposes the client.
                    return VerifyPop3Mail(client, receivedMailServer.MailAccount);
                }
            }
            catch (Exception ex)
            {
                return false;
            }
            finally
            {
                try
                {
                    if (client.IsConnected)
                    {
                        client.Disconnect(true);
                    }
                }
                catch (Exception)
                {
                }
                client.Dispose();
            }
            // Reached only after a successful connect and authentication with no simulated IP.
            return true;
        }

        /// <summary>
        /// Checks the last ten messages by index. An empty mailbox returns false before any header
        /// is fetched.
        /// </summary>
        private bool VerifyPop3Mail(Pop3Client client, string mailAccount)
        {
            // Count is read outside the try, so an exception here propagates to VerifyPop3, whose
            // catch returns false.
            if (client.Count == 0) return false;
            try
            {
                bool result = false;

                // Caps the scan at the last ten messages. For example, Count 25 reads indexes 15 to
                // 24, and Count 3 reads 0 to 2.
                var len = client.Count > 10 ? 10 : client.Count;
                for (int i = client.Count - len; i < client.Count; i++)
                {
                    // POP3 message indexes are zero-based, so the last message is Count - 1.
                    var headers = client.GetMessageHeaders(i);
                    var to = MailHelper.GetEncodingText(headers.GetHeader(HeaderId.To)).Replace(",", ";");
                    var cc = MailHelper.GetEncodingText(headers.GetHeader(HeaderId.Cc)).Replace(",", ";");
                    // Uses the same bracketed, lowercased substring match as the IMAP path.
                    if ((!string.IsNullOrEmpty(to) && to.ToLower().Contains("<" + mailAccount + ">")) || (!string.IsNullOrEmpty(cc) && cc.ToLower().Contains("<" + mailAccount + ">")))
                    {
                        result = true;
                        AddVerifyLog(headers);
                        break;
                    }
                }
                return result;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Builds an account model that carries the decrypted password, then checks either by
        /// simulated login or by reading folders through the Exchange helper. No exception is
        /// caught here, so a throwing helper call propagates to the caller.
        /// </summary>
        public bool VerifyExchange(MailAccountInfo mailAccountInfo, string password, MailServerInfo receivedMailServer)
        {
            IMailHelper helper = ExchangeServer.GetInstance();
            MailAccountModel mailAccountModel = new MailAccountModel(mailAccountInfo)
            {
                Priority = password,
                ReceiveMailServer = receivedMailServer
            };

            if (!string.IsNullOrEmpty(SimulatedLoginIP))
            {
                string exLog = string.Empty;
                // The helper fills exLog with its own details. A non-empty value is copied into
                // this log as a title entry.
                bool result = helper.SimulatedLogin(SimulatedLoginIP, mailAccountModel, ref exLog);
                if (!string.IsNullOrEmpty(exLog))
                {
                    AddLogTitle(exLog);
                }
                return result;
            }

            // certificateBuffer and errorAccount are ref arguments the helper may change. Their
            // values afterwards are not used.
            byte[] certificateBuffer = null;
            string errorAccount = mailAccountInfo.MailAccount;
            return helper.VerifyLoginByGetFolder(ref errorAccount, mailAccountModel, ref certificateBuffer);
        }

        /// <summary>
        /// Logs one block of the non-empty Subject, From, To, Cc and Date values between separator
        /// lines. If reading a header throws, the lines gathered so far are kept and the block is
        /// still closed and written.
        /// </summary>
        private void AddVerifyLog(HeaderList headers)
        {
            StringBuilder logContent = new StringBuilder();
            logContent.AppendLine("------验证通过邮件信息------");
            try
            {
                var subject = MailHelper.GetEncodingText(headers.GetHeader(HeaderId.Subject));
                var from = MailHelper.GetEncodingText(headers.GetHeader(HeaderId.From));
                var to = MailHelper.GetEncodingText(headers.GetHeader(HeaderId.To));
                var cc = MailHelper.GetEncodingText(headers.GetHeader(HeaderId.Cc));
                var date = MailHelper.GetEncodingText(headers.GetHeader(HeaderId.Date));
                if (!string.IsNullOrEmpty(subject))
                {
                    logContent.AppendLine("  Subject: " + subject);
                }
                if (!string.IsNullOrEmpty(from))
                {
                    logContent.AppendLine("  From: " + from);
                }
                if (!string.IsNullOrEmpty(to))
                {
                    logContent.AppendLine("  To: " + to);
                }
                if (!string.IsNullOrEmpty(cc))
                {
                    logContent.AppendLine("  Cc: " + cc);
                }
                if (!string.IsNullOrEmpty(date))
                {
                    logContent.AppendLine("  Date: " + date);
                }
            }
            catch (Exception ex)
            {
            }
            logContent.AppendLine("------------------------------");
            AddLogTitle(logContent.ToString());
        }
    }
}
