/*
 * Runs two end-to-end tests against external services. In the first, a white list and a keyword
 * are stored for judy, and two mails are sent through the local SMTP server whose envelope senders
 * hold that keyword. The test then polls until ImapHelper has stored the white-listed mail in the
 * local Inbox and the other mail has landed in the server's Junk folder. In the second, a log
 * dated yesterday is stored, UploadLogHelper.CheckAndUpload is called, and the test waits for the
 * local log to be gone and for exactly one matching report in the API server fixture's data
 * folder.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Branenor.Portable.Business;
using Branenor.Portable.Common.Enum;
using Branenor.Portable.Model;
using MailKit.Net.Smtp;
using MailKit.Search;
using MailKit.Security;
using MimeKit;
using Rentetra.Dependencies;
using Rentetra.Helper;
using Xunit;

namespace Rentetra.Tests
{
    /// <summary>
    /// The black and white lists where ImapHelper files a new mail, against the local mail server.
    /// </summary>
    [Collection("Database")]
    public class ListsTests
    {
        /// <summary>
        /// MAIL_TEST_HOST points the tests at another mail server; without it, loopback is used.
        /// </summary>
        private static readonly string Host = Environment.GetEnvironmentVariable("MAIL_TEST_HOST") ?? "127.0.0.1";
        private const string Judy = "judy@example.test", JudyPassword = "judy-pass-10";

        public ListsTests()
        {
            CommonHelpersTests.InitApp();
        }

        /// <summary>
        /// A mail to judy whose envelope sender holds the keyword: the delivery names it in the
        /// Received header (envelope-from), where ImapHelper reads the keyword.
        /// </summary>
        private static void Send(string from, string subject)
        {
            var message = new MimeMessage();
            message.From.Add(MailboxAddress.Parse(from));
            message.To.Add(MailboxAddress.Parse(Judy));
            message.Subject = subject;
            message.Body = new TextPart("plain") { Text = "hello" };
            using var client = new SmtpClient();
            client.Connect(Host, 25, SecureSocketOptions.None);
            client.Send(message, MailboxAddress.Parse("h11trap-bounce@" + from.Split('@')[1]), new[] { MailboxAddress.Parse(Judy) });
            client.Disconnect(true);
        }

        [Fact]
        public void AWhiteListedSendersMailStaysInTheInboxWhileTheKeywordSendsAnotherSendersToJunk()
        {
            // Both mails carry the keyword in their envelope, so the white list has to win for
            // friend while stranger goes to Junk.
            Assert.True(AntiSpamHelper.SaveWhiteList(Judy, "friend@white.test", null));
            Assert.True(AntiSpamHelper.SaveKeywords(Judy, "h11trap", null));
            // The GUID tag keeps this run's mails apart from others in the same mailbox.
            var tag = Guid.NewGuid().ToString("N");
            Send("friend@white.test", "friend " + tag);
            Send("stranger@other.test", "stranger " + tag);

            var (imap, judy, inbox) = MailHelperTests.ImapLogin(Judy, JudyPassword);
            var mails = BusinessFactory.GetInstance<MailBLL>();
            using var client = new MailKit.Net.Imap.ImapClient();
            // This second IMAP connection, separate from the helper's, reads the server's Junk and
            // Inbox directly.
            MSMailServer.GetInstance().ConnectServer(client, judy.ReceiveMailServer, OAuthServerType.None);
            client.Authenticate(Judy, JudyPassword);
            var junk = client.GetFolder("Junk");
            bool stored = false, junked = false;
            // The loop polls every 300 ms for up to 30 s. Each pass fetches the latest headers as
            // the refresh timer would, then looks for friend's mail in the local store and
            // stranger's in the server's Junk, and it stops once both are seen.
            for (var deadline = DateTime.Now.AddSeconds(30); !(stored && junked) && DateTime.Now < deadline; Thread.Sleep(300))
            {
                imap.GetLatestMailHeaders(imap.RefreshImapClient, inbox, TimerType.RefreshTimer);
                stored = mails.GetListByFolderId(inbox.Id).Any(m => m.Subject == "friend " + tag);
                junk.Open(MailKit.FolderAccess.ReadOnly);
                junked = junk.Search(SearchQuery.SubjectContains("stranger " + tag)).Count == 1;
            }
            Assert.True(stored);
            Assert.True(junked);
            // The stranger's mail must not be stored locally, and the friend's mail must appear
            // exactly once in the server Inbox.
            Assert.DoesNotContain(mails.GetListByFolderId(inbox.Id), m => m.Subject == "stranger " + tag);
            client.Inbox.Open(MailKit.FolderAccess.ReadOnly);
            Assert.Single(client.Inbox.Search(SearchQuery.SubjectContains("friend " + tag)));
            client.Disconnect(true);
        }
    }

    /// <summary>
    /// The log upload at each start (UploadLogHelper) against the API stand-in.
    /// </summary>
    [Collection("Api")]
    public class LogsTests : IDisposable
    {
        readonly ApiServerFixture fixture;

        public LogsTests(ApiServerFixture fixture)
        {
            this.fixture = fixture;
        }

        public void Dispose()
        {
            CommonHelpersTests.ForgetSharedBlls();
        }

        [Fact]
        public void ALogOfYesterdayGoesUpAtTheStartAndIsDeletedAsTheServerAnswers()
        {
            CommonHelpersTests.InitApp();
            BusinessFactory.GetInstance<MailAccountBLL>().Add(new MailAccountInfo { MailAccount = ApiServerFixture.Email, NickName = "user", IsDefault = true });
            var logs = BusinessFactory.GetInstance<LogBLL>();
            var content = "log of yesterday " + Guid.NewGuid().ToString("N");
            // Dated yesterday at 10:00, the log falls before today, so
            // GetListBefore(DateTime.Today) finds it.
            Assert.True(logs.AddLog(LogType.错误日志, content, DateTime.Today.AddDays(-1).AddHours(10)));

            UploadLogHelper.CheckAndUpload();
            // The loop waits up to 20 s, checking every 300 ms, until no log before today is left.
            for (var deadline = DateTime.Now.AddSeconds(20); logs.GetListBefore(DateTime.Today).Count > 0 && DateTime.Now < deadline; Thread.Sleep(300))
            {
            }
            Assert.Empty(logs.GetListBefore(DateTime.Today));
            // Exactly one line of bug-reports.jsonl in the fixture's data folder must hold this
            // log's content.
            Assert.Single(File.ReadAllLines(Path.Combine(fixture.DataDir, "bug-reports.jsonl")), r => r.Contains(content));
        }
    }
}
