/*
 * Exercises the renderers' gestures (long press, tap, tabs, refresh, the bar's back arrow, QR
 * scans) by running the app through Program.Start against the local IMAP and SMTP server. Each
 * test instance tags its mails with a random prefix. Send delivers them, StoreAccount stores the
 * account the app reads, Run feeds a Script of commands, waits and screen-dependent functions, and
 * Row picks the row number a command should target. Dispose reconnects over IMAP, flags every
 * inbox mail whose subject carries the tag as Deleted and expunges them. Other mails in the
 * mailbox are left alone.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Branenor.Portable.Common.Enum;
using Branenor.Portable.Common.Enum.Mail;
using Branenor.Portable.Helper;
using Branenor.Portable.Model;
using Branenor.Portable.ViewModel;
using MailKit;
using MailKit.Net.Imap;
using MailKit.Search;
using MimeKit;
using Rentetra.Comm;
using Rentetra.Helper;
using Rentetra.Host;
using Xunit;

namespace Rentetra.Tests
{
    /// <summary>
    /// The renderers' gestures on the text screen, through the app's own pages, with frank's mailbox on
    /// the local mail server (other mails may be there; each test sends its own, under its own subjects,
    /// and deletes them).
    /// </summary>
    public class ScreenGestureTests : IDisposable
    {
        const string Address = "frank@example.test", Password = "frank-pass-6";
        static readonly string Host = Environment.GetEnvironmentVariable("MAIL_TEST_HOST") ?? "127.0.0.1";
        /// <summary>
        /// xUnit builds a new instance for each test, so every test's subjects carry a prefix of
        /// their own; the trailing space keeps it apart from the subject text that follows.
        /// </summary>
        readonly string tag = "gesture " + Guid.NewGuid().ToString("N").Substring(0, 8) + " ";

        /// <summary>
        /// Runs once, before the first instance and so before any InitApp call, so the variable is
        /// already set whenever the app starts in these tests.
        /// </summary>
        static ScreenGestureTests() => Environment.SetEnvironmentVariable("RENTETRA_ENCRYPTION", "false");

        /// <summary>A new database; the app's mail helpers, messages and background pull start again on it.</summary>
        public ScreenGestureTests()
        {
            CommonHelpersTests.InitApp();
            // A fixed 360 by 640 screen size, so the screen is laid out at the same size on every
            // run.
            App.ScreenDipWidth = 360;
            App.ScreenDipHeight = 640;
        }

        public void Dispose()
        {
            // Cleanup goes straight to the server after the app is forgotten. The search uses the
            // trimmed tag, which matches every subject this test sent, and Expunge removes the
            // flagged mails.
            CommonHelpersTests.ForgetApp();
            using var imap = Imap();
            var inbox = imap.Inbox;
            inbox.Open(FolderAccess.ReadWrite);
            inbox.AddFlags(inbox.Search(SearchQuery.SubjectContains(tag.Trim())), MessageFlags.Deleted, true);
            inbox.Expunge();
        }

        internal static ImapClient Imap(string address = Address, string password = Password)
        {
            // Implicit TLS on port 993; the caller owns the connected client and disposes it.
            var imap = new ImapClient { CheckCertificateRevocation = false };
            imap.Connect(Host, 993, true);
            imap.Authenticate(address, password);
            return imap;
        }

        /// <summary>Mails from judy to frank, the first the oldest (a minute apart).</summary>
        void Send(params string[] subjects)
        {
            using var smtp = new MailKit.Net.Smtp.SmtpClient { CheckCertificateRevocation = false };
            smtp.Connect(Host, 465, true);
            smtp.Authenticate("judy@example.test", "judy-pass-10");
            for (int i = 0; i < subjects.Length; i++)
            {
                // Dates run i minus the count in minutes. With two subjects, the first is dated
                // two minutes back and the second one minute back, so the first given is always
                // the oldest.
                var message = new MimeMessage { Subject = tag + subjects[i], Date = DateTimeOffset.Now.AddMinutes(i - subjects.Length), Body = new TextPart("plain") { Text = "body" } };
                message.From.Add(MailboxAddress.Parse("judy@example.test"));
                message.To.Add(MailboxAddress.Parse(Address));
                smtp.Send(message);
            }
            smtp.Disconnect(true);
        }

        /// <summary>Frank (or the account given, the default in place of oldAccount) stored as the login job stores him; his servers are the local ones.</summary>
        internal static void StoreAccount(MailRefreshFrequency frequency = default, string address = Address, string password = Password, string oldAccount = null)
        {
            var account = new MailAccountModel { MailAccount = address, UserName = address, NickName = address.Split('@')[0], Priority = password, IsDefault = true, MailPullFrequency = frequency };
            // oldAccount is passed on to SaveAccountAndMailServerInfo, so a caller can replace a
            // stored account instead of adding one.
            Assert.True(AccountHelper.SaveAccountAndMailServerInfo(account,
                new MailServerInfo { MailAccount = address, ServerType = MailProtocolType.IMAP, ServerName = Host, ServerPort = 993, SecOption = SSLTypeEnum.SSLTls },
                new MailServerInfo { MailAccount = address, ServerType = MailProtocolType.SMTP, ServerName = Host, ServerPort = 465, SecOption = SSLTypeEnum.SSLTls }, oldAccount));
        }

        /// <summary>
        /// Starts the app as Program does on a script: a command, "expect TEXT" (waits until the screen
        /// printed TEXT since the last command), or a function of the output so far giving the command.
        /// </summary>
        internal static string Run(params object[] script)
        {
            var output = new StringWriter();
            // Start returns once the script is exhausted, so the whole screen text is there when
            // it is read.
            Program.Start(() => new App(), new Script(script, output), output);
            return output.ToString();
        }

        /// <summary>The number the screen last gave the row showing text.</summary>
        internal static string Row(string screen, string text) =>
            Regex.Matches(screen, @"(#\d+) [^#\n]*" + Regex.Escape(text)).Last().Groups[1].Value;

        class Script : TextReader
        {
            readonly Queue<object> lines;
            readonly StringWriter output;
            /// <summary>
            /// Length of the screen when the last command was handed out. An expect only searches
            /// text printed after it, so a match left over from an earlier screen cannot satisfy a
            /// new wait.
            /// </summary>
            int mark;

            public Script(object[] lines, StringWriter output)
            {
                this.lines = new Queue<object>(lines);
                this.output = output;
            }

            string Screen()
            {
                lock (output)
                    return output.ToString();
            }

            public override string ReadLine()
            {
                while (lines.Count > 0)
                {
                    var line = lines.Dequeue();
                    // Expect lines are consumed here and never returned. After the text appears,
                    // or after 60 s without failing, the loop moves on to the next script line,
                    // and the test's assertions catch a timeout.
                    if (line is string text && text.StartsWith("expect "))
                    {
                        var end = DateTime.Now.AddSeconds(60);
                        while (!Screen().Substring(mark).Contains(text.Substring(7)) && DateTime.Now < end)
                            Thread.Sleep(200);
                        continue;
                    }
                    // The mark is set before the command is returned, so its effects count for the
                    // next expect. A function line still receives the whole screen, not just the
                    // text since the mark.
                    mark = Screen().Length;
                    return line as string ?? ((Func<string, string>)line)(Screen());
                }
                // Out of lines: null is TextReader's end-of-input value.
                return null;
            }
        }

        [Fact]
        public void LongPressOnAMailOpensMultiSelectWhoseMarkAsReadReachesTheServer()
        {
            Send("one", "two");
            StoreAccount();
            // A long press on the older mail enters multi-select, a tap adds the second mail until
            // the header counts two, then the [Mark as read] row returns to the list.
            var screen = Run("expect " + tag + "one", (Func<string, string>)(s => "press " + Row(s, tag + "one")), "expect (MailListMulti)",
                (Func<string, string>)(s => "tap " + Row(s, tag + "two")), "expect Selected(2)", (Func<string, string>)(s => "tap " + Row(s, "[Mark as read]")), "expect (MailList)", "quit");

            // The press must lead straight to a multi-select header counting one, so the pressed
            // mail is selected by the press itself.
            Assert.Matches(@"> press #\d+\n== Selected\(1\) \(MailListMulti\) ==", screen);
            using var imap = Imap();
            imap.Inbox.Open(FolderAccess.ReadOnly);
            // Checked on the server rather than the screen: both tagged mails must carry the \Seen
            // flag.
            Assert.Equal(2, imap.Inbox.Search(SearchQuery.SubjectContains(tag.Trim()).And(SearchQuery.Seen)).Count);
        }

        [Fact]
        public void RefreshBringsInAMailSentMeanwhile()
        {
            Send("before");
            StoreAccount();
            // The second mail is sent from inside a script function, after the first is listed;
            // the function answers "show" so the refresh command follows it.
            var screen = Run("expect " + tag + "before", (Func<string, string>)(s => { Send("meanwhile"); return "show"; }), "refresh", "expect " + tag + "meanwhile", "quit");

            // The refresh command must be printed before the first mention of the new mail, so the
            // mail came in through the refresh.
            Assert.Contains("> refresh\n", screen.Substring(0, screen.IndexOf(tag + "meanwhile")));
        }

        [Fact]
        public void RowsShownLoadTheNextPageSoTheOldestOfSixtyIsReached()
        {
            // Subjects 00 to 59: 00 is the oldest, dated 60 minutes back, and 59 the newest, one
            // minute back.
            Send(Enumerable.Range(0, 60).Select(i => i.ToString("00")).ToArray());
            StoreAccount();
            // No scrolling command is given: the rows being shown must load further pages on their
            // own until 00 is printed.
            var screen = Run("expect " + tag + "59", "expect " + tag + "00", "quit");

            Assert.Contains(tag + "00", screen);
        }

        [Fact]
        public void MailSentWhileTheAppRunsAppearsWithoutACommand()
        {
            Send("first");
            // Real-time pull is the setting under test; no refresh command follows.
            StoreAccount(MailRefreshFrequency.RealTime);
            var screen = Run("expect " + tag + "first", (Func<string, string>)(s => { Send("later"); return "show"; }), "expect " + tag + "later", "quit");

            // (?s) lets .* cross lines: the later mail must be printed after the show command and
            // before the quit command.
            Assert.Matches("(?s)> show\n.*" + tag + "later.*> quit\n", screen);
        }

        [Fact]
        public void TheBarsBackArrowLeavesAddMailboxWhereBackIsRefused()
        {
            StoreAccount();
            // After reaching the add-mailbox login page, "back" is given first and must not leave
            // it; "arrow", the bar's back arrow, must then reach the Me page.
            var screen = Run("expect (MailList)", "tab #5", "tap #8", "expect (AccountLogin)", "back", "arrow", "expect (Option)", "quit");

            // Between the two commands only "*" lines may be printed, with no page change, and the
            // Option page's header must follow the arrow directly.
            Assert.Matches(@"> back\n(\* .*\n)*> arrow\n== Me \(Option\) ==", screen);
        }

        [Fact]
        public void ScanningABusinessCardShowsItsPageAndPlainTextItsContent()
        {
            StoreAccount();
            // One QR code holds a business-card link carrying an address and a name; the other
            // holds plain text with the tag.
            string card = QrFile("https://www.cardhost.example/BusinessCard?E=heidi@example.test&N=Heidi Card"), text = QrFile("plain " + tag);
            // The card scan must open the contact edit page with the name filled in; the
            // plain-text scan must open the content page.
            var screen = Run("expect (MailList)", "tab #4", "tap #6", "tap #6", "expect (QRCodeScanPage)", "scan " + card, "expect (ContactEdit)", "expect <>: Heidi Card",
                "tab #5", "tap #6", "expect (QRCodeScanPage)", "scan " + text, "expect (QRCodeContentPage)", "quit");

            // The Name label sits three lines below the ContactEdit header, and the next row holds
            // the card's name.
            Assert.Matches(@"> scan .*\n(.*\n)*== Edit \(ContactEdit\) ==\n(.*\n){3}Name:\n#\d+ <>: Heidi Card\n", screen);
            Assert.Contains("(QRCodeContentPage) ==\n" + "#1 [menu]\n", screen);
            Assert.Contains("<>: plain " + tag + "\n", screen);
        }

        /// <summary>A PNG file of a QR code of the text.</summary>
        static string QrFile(string text)
        {
            // Pixel data at 300 by 300 is loaded into an ImageSharp image as BGRA32 and written as
            // a PNG under a GUID name in the temp folder, for a scan command to read.
            var pixels = new ZXing.BarcodeWriterPixelData { Format = ZXing.BarcodeFormat.QR_CODE, Options = new ZXing.Common.EncodingOptions { Width = 300, Height = 300 } }.Write(text);
            var file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".png");
            using var image = SixLabors.ImageSharp.Image.LoadPixelData<SixLabors.ImageSharp.PixelFormats.Bgra32>(pixels.Pixels, pixels.Width, pixels.Height);
            SixLabors.ImageSharp.ImageExtensions.SaveAsPng(image, file);
            return file;
        }
    }
}
