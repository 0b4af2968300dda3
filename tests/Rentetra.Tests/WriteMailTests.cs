/*
 * Drives the app end to end through scripted screen commands to check writing a mail. The
 * constructor turns encryption off, starts the app, clears the default account and saves one
 * account with IMAP and SMTP servers on a test host. StartApp runs the program with the commands
 * and returns everything it printed. The test checks the rendered form and an error line, then
 * polls the recipient's inbox over IMAP through WaitInInbox, and finally reopens the saved draft
 * through the page and its renderer to read the fields back.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading;
using Branenor.Portable.Business;
using Branenor.Portable.Common.Enum;
using Branenor.Portable.Common.Enum.Mail;
using Branenor.Portable.Model;
using Branenor.Portable.ViewModel;
using Rentetra.Helper;
using Rentetra.Host;
using Rentetra.Host.Renderers;
using Rentetra.Views;
using Xamarin.Forms;
using Xunit;

namespace Rentetra.Tests
{
    /// <summary>
    /// Writing a mail on the text screen: WriteEmailPage with its renderer part (the write form), from
    /// the app's start with heidi's account on the local mail server (.ci/mailserver).
    /// </summary>
    [Collection("Database")]
    public class WriteMailTests
    {
        /// <summary>
        /// Falls back to loopback when MAIL_TEST_HOST is unset, so the same tests can run against a
        /// local or a remote server.
        /// </summary>
        static readonly string MailHost = Environment.GetEnvironmentVariable("MAIL_TEST_HOST") ?? "127.0.0.1";

        /// <summary>
        /// xUnit builds a new instance for each test, so this setup runs again before every test.
        /// </summary>
        public WriteMailTests()
        {
            Environment.SetEnvironmentVariable("RENTETRA_ENCRYPTION", "false");
            CommonHelpersTests.InitApp();
            // As at a phone's launch: no account loaded before the app loads it (the commands wait on it).
            Comm.CurrentApp.DefaultAccountModel = null;
            var account = new MailAccountModel { MailAccount = "heidi@example.test", UserName = "heidi@example.test", NickName = "heidi", Priority = "heidi-pass-8", IsDefault = true, AlgType = CertAlgType.RSA };
            // Fails the setup at once if saving the account or its server info returns false.
            Assert.True(AccountHelper.SaveAccountAndMailServerInfo(account,
                new MailServerInfo { MailAccount = account.MailAccount, ServerType = MailProtocolType.IMAP, ServerName = MailHost, ServerPort = 993, SecOption = SSLTypeEnum.SSL },
                new MailServerInfo { MailAccount = account.MailAccount, ServerType = MailProtocolType.SMTP, ServerName = MailHost, ServerPort = 465, SecOption = SSLTypeEnum.SSL }, null));
        }

        /// <summary>Starts the app as Program does; the commands come once the account's servers are loaded (MailIndex does it after the start).</summary>
        static string StartApp(params string[] commands)
        {
            var output = new StringWriter();
            // The predicate holds the commands back until the default account has a receive
            // server; all output lands in the StringWriter.
            Program.Start(() => new App(), new PagesTests.Commands(() => Comm.CurrentApp.DefaultAccountModel?.ReceiveMailServer != null, commands, 20000), output);
            return output.ToString();
        }

        internal static MimeKit.MimeMessage WaitInInbox(string user, string password, string subject)
        {
            using var client = new MailKit.Net.Imap.ImapClient();
            Rentetra.Dependencies.MSMailServer.GetInstance().ConnectServer(client, new MailServerInfo { ServerName = MailHost, ServerPort = 993, SecOption = SSLTypeEnum.SSL, ServerType = MailProtocolType.IMAP }, OAuthServerType.None);
            client.Authenticate(user, password);
            // Reopens the inbox every 500 ms so that new deliveries are seen, for up to 40
            // seconds; a null result makes Assert.NotNull fail.
            for (var deadline = DateTime.Now.AddSeconds(40); DateTime.Now < deadline; Thread.Sleep(500))
            {
                client.Inbox.Open(MailKit.FolderAccess.ReadOnly);
                // On no match, FirstOrDefault gives the default UniqueId, which IsValid rejects.
                var uid = client.Inbox.Search(MailKit.Search.SearchQuery.SubjectContains(subject)).FirstOrDefault();
                if (uid.IsValid)
                    return client.Inbox.GetMessage(uid);
            }
            return null;
        }

        [Fact]
        public void ABadAddressIsRefusedAMailWithCcArrivesAndBackSavesADraftThatReopensWithItsFields()
        {
            // The GUID keeps the inbox search from matching mail left by earlier runs.
            var subject = "write test " + Guid.NewGuid().ToString("N");
            // Three phases: a send with a malformed address, a full send with Cc, subject and
            // text, then a new mail left with back and saved as a draft.
            var screen = StartApp("tap #6", "type #7 grace@@example", "tap #6",
                "type #7 Grace <grace@example.test>", "type #8 bob@example.test", "type #10 " + subject, "type #11 Hello Grace", "type #12 None", "tap #6",
                "tap #6", "type #7 grace@example.test", "type #10 draft " + subject, "type #12 None", "back", "answer Save draft", "quit");

            Assert.Contains("#7 <To>: \n#8 <Cc>: \n#9 <Bcc>: \n#10 <Subject>: \n#11 <Text>: \n", screen);
            // The error must directly follow the tap, so the bad address was refused at that step.
            Assert.Contains("> tap #6\n* error: ToWrong mailbox format\n", screen);
            var mail = WaitInInbox("grace@example.test", "grace-pass-7", subject);
            Assert.NotNull(mail);
            Assert.Equal("bob@example.test", mail.Cc.Mailboxes.Single().Address);
            // The typed text arrives as HTML, with its line ended by a <br>.
            Assert.StartsWith("Hello Grace<br>", mail.HtmlBody);

            var mails = BusinessFactory.GetInstance<MailBLL>();
            var drafts = BusinessFactory.GetInstance<MailFolderBLL>().GetByFolderAttribute("heidi@example.test", FolderAttributeType.drafts);
            var draft = mails.GetListByFolderId(drafts.Id).Single(m => m.Subject == "draft " + subject);
            // Reopened as the drafts list does; the mail is resolved on a worker before the form is made.
            var page = new WriteEmailPage(new MailDetailModel(mails.Get(draft.Id)), drafts.FolderAttribute);
            // The empty loop waits up to 20 s for the worker to fill MailDetail, since rendering
            // before that would miss the draft's fields.
            for (var deadline = DateTime.Now.AddSeconds(20); page.OriginMailDetailModel.MailDetail == null && DateTime.Now < deadline; Thread.Sleep(100))
            {
            }
            // The entries come in form order, so index 0 is To and index 3 is Subject, as #7 and
            // #10 on screen.
            var entries = ((IElementController)WriteEmailRenderer.Render(page)).LogicalChildren.OfType<Entry>().ToList();
            Assert.EndsWith("<grace@example.test>", entries[0].Text);
            Assert.Equal("draft " + subject, entries[3].Text);
        }
    }
}
