using System;
using System.IO;
using System.Linq;
using System.Threading;
using Branenor.Portable.Business;
using Branenor.Portable.Common.Enum.Mail;
using MailKit;
using MailKit.Search;
using MimeKit;
using Rentetra.Host;
using Xunit;
using static Rentetra.Tests.ScreenGestureTests;

namespace Rentetra.Tests
{
    /// <summary>
    /// The mail list's filtered tabs, a reopened draft's attachments, a plain-text reply and the side
    /// menu's accounts, from the app's start with mia's (and nina's) account on the local mail server;
    /// each test's mails carry its own tag and are deleted after it. The app talks to the API
    /// stand-in, as at its start.
    /// </summary>
    [Collection("Api")]
    public class ListWriteMenuTests : IDisposable
    {
        const string Mia = "mia@example.test", MiaPassword = "mia-pass-13", Nina = "nina@example.test", NinaPassword = "nina-pass-14";
        readonly string tag = "i22 " + Guid.NewGuid().ToString("N").Substring(0, 8) + " ";

        static ListWriteMenuTests() => Environment.SetEnvironmentVariable("RENTETRA_ENCRYPTION", "false");

        public ListWriteMenuTests(ApiServerFixture fixture)
        {
            CommonHelpersTests.InitApp();
            App.ScreenDipWidth = 360;
            App.ScreenDipHeight = 640;
        }

        public void Dispose()
        {
            CommonHelpersTests.ForgetApp();
            foreach (var (address, password) in new[] { (Mia, MiaPassword), (Nina, NinaPassword), ("oscar@example.test", "oscar-pass-15") })
            {
                using var imap = Imap(address, password);
                imap.Inbox.Open(FolderAccess.ReadWrite);
                imap.Inbox.AddFlags(imap.Inbox.Search(SearchQuery.SubjectContains(tag.Trim())), MessageFlags.Deleted, true);
                imap.Inbox.Expunge();
            }
        }

        /// <summary>Plain mails from nina to mia, the first the oldest, each with the text "preview" and its subject's end.</summary>
        void Send(params string[] subjects)
        {
            using var smtp = new MailKit.Net.Smtp.SmtpClient();
            smtp.Connect("127.0.0.1", 25, MailKit.Security.SecureSocketOptions.None);
            for (int i = 0; i < subjects.Length; i++)
            {
                var message = new MimeMessage { Subject = tag + subjects[i], Date = DateTimeOffset.Now.AddMinutes(i - subjects.Length), Body = new TextPart("plain") { Text = "preview " + subjects[i] + "\nsecond line" } };
                message.From.Add(MailboxAddress.Parse(Nina));
                message.To.Add(MailboxAddress.Parse(Mia));
                smtp.Send(message);
            }
            smtp.Disconnect(true);
        }

        [Fact]
        public void UnreadListsEveryUnreadMailWithItsPreviewAfterAllWasScrolledToItsEnd()
        {
            Send(Enumerable.Range(0, 45).Select(i => i.ToString("00")).ToArray());
            StoreAccount(default, Mia, MiaPassword);
            // All reaches the oldest (its rows shown load its next page) and resolves it; Unread is the same list with its rows swapped.
            var screen = Run("expect " + tag + "00", "expect " + tag + "00 | preview 00", "tap #9", "expect " + tag + "00 | preview 00", "quit");

            Assert.Contains(tag + "00 | preview 00", screen.Substring(screen.LastIndexOf("> tap #9")));
        }

        [Fact]
        public void ADraftWithAnAttachmentReopensFromTheDraftsListWithItAndSendsIt()
        {
            // The write form's Add file browses the home folder.
            var home = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "rentetra-home-" + Guid.NewGuid().ToString("N"))).FullName;
            File.WriteAllText(Path.Combine(home, "note.txt"), "attached");
            var oldHome = Environment.GetEnvironmentVariable("HOME");
            Environment.SetEnvironmentVariable("HOME", home);
            string screen;
            try
            {
                StoreAccount(default, Mia, MiaPassword);
                screen = Run("expect (MailList)", "tap #6", "expect (WriteEmailPage)", "type #7 oscar@example.test", "type #10 " + tag + "draft", "type #12 None", "tap #14", "answer Add file", "item #6",
                    "back", "answer Save draft", (Func<string, string>)(s => SpinWait.SpinUntil(() => IsDraft(tag + "draft"), 30000) ? "tap #1" : "show"), "item #6", "expect " + tag + "draft", (Func<string, string>)(s => "item " + Row(s, tag + "draft")),
                    "expect note.txt (", "tap #6", "expect Mail sent", "quit");
            }
            finally
            {
                Environment.SetEnvironmentVariable("HOME", oldHome);
            }

            Assert.Matches(@"== Write mail \(WriteEmailPage\) ==\n(.*\n)*note.txt \(", screen.Substring(screen.LastIndexOf("> item ")));
            var mail = WriteMailTests.WaitInInbox("oscar@example.test", "oscar-pass-15", tag + "draft");
            Assert.Equal("note.txt", mail.Attachments.Single().ContentDisposition.FileName);
        }

        /// <summary>Whether the draft of that subject is stored (opening Drafts before that may miss it).</summary>
        static bool IsDraft(string subject)
        {
            var drafts = BusinessFactory.GetInstance<MailFolderBLL>().GetByFolderAttribute(Mia, FolderAttributeType.drafts);
            return drafts != null && BusinessFactory.GetInstance<MailBLL>().GetListByFolderId(drafts.Id).Any(m => m.Subject == subject);
        }

        [Fact]
        public void APlainReplyIsSentWithLineBreaksAndNoBr()
        {
            Send("plain");
            StoreAccount(default, Mia, MiaPassword);
            var screen = Run("expect " + tag + "plain", (Func<string, string>)(s => "item " + Row(s, tag + "plain")), "expect (MailDetailPage)", "expect second line", "tap #7", "answer Reply", "expect (WriteEmailPage)",
                "type #11 Thanks Nina", "type #12 None", "tap #6", "expect Mail sent", "quit");

            var reply = WriteMailTests.WaitInInbox(Nina, NinaPassword, "RE: " + tag + "plain");
            Assert.True(reply != null, screen);
            var body = reply.TextBody;
            Assert.DoesNotContain("<br>", body);
            // The typed text, the signature, a blank line, the quote header, a blank line, the quoted text.
            Assert.Matches(@"^Thanks Nina\r?\n.+\r?\n\r?\n-------- .*(\r?\n.*)*\r?\n\r?\npreview plain\r?\nsecond line", body);
        }

        [Fact]
        public void TheFirstHeaderTapAfterAnAccountSwitchShowsTheAccounts()
        {
            StoreAccount(default, Nina, NinaPassword);
            StoreAccount(default, Mia, MiaPassword, Nina);
            var screen = Run("expect (MailList)", "tap #1", "tap #2", "expect " + Nina + " | [image unchecked.png]\n", (Func<string, string>)(s => "item " + Row(s, Nina)), "expect (" + Nina + ") (MailList)",
                "tap #1", "tap #2", "quit");

            Assert.Matches(@"#\d+ " + Mia + @" \| \[image unchecked\.png\]\n", screen.Substring(screen.LastIndexOf("> tap #2")));
        }
    }
}
