/*
 * Reproduces reported failures through the app's pages or mail helpers: POP3 listing at first
 * start, mail search, the account page's sync frequency, groups, spam-list deletions and filtering
 * on a Received header. Most tests call Start, which stores an account on a fresh database, adds
 * its local folders and runs an optional prepare step before Program.Start runs with a Script. The
 * Script waits for screen text, acts on row numbers it finds, runs actions on the main thread and
 * pauses. IMAP accounts in Start point at SilentServer, a listener that never accepts or sends
 * anything, so the screen shows the rows the tests seed locally. The last test leaves the screen
 * aside and drives ImapHelper against the local mail server.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Branenor.Portable.Business;
using Branenor.Portable.Common.Enum;
using Branenor.Portable.Common.Enum.Mail;
using Branenor.Portable.Helper;
using Branenor.Portable.Model;
using Branenor.Portable.Model.Helper;
using Branenor.Portable.Res;
using Branenor.Portable.ViewModel;
using MailKit;
using MailKit.Net.Imap;
using MailKit.Search;
using MimeKit;
using Rentetra.Comm;
using Rentetra.Dependencies;
using Rentetra.Helper;
using Rentetra.Host;
using Rentetra.Views;
using Xamarin.Forms;
using Xunit;

namespace Rentetra.Tests
{
    /// <summary>
    /// Slips seen in use (issues 17 and 26), each through the pages or mail helpers as the app joins them.
    /// </summary>
    [Collection("Database")]
    public class SlipsTests : IDisposable
    {
        private static readonly string Host = Environment.GetEnvironmentVariable("MAIL_TEST_HOST") ?? "127.0.0.1";

        public void Dispose() => CommonHelpersTests.ForgetApp();

        /// <summary>
        /// Screen commands read one by one: "?TEXT" waits (up to 30 s) until TEXT is on the screen;
        /// "VERB @TEXT" waits for a part "#n TEXT" (a text no earlier screen shows) and acts on #n;
        /// an Action runs on the main thread; a number pauses (milliseconds).
        /// </summary>
        private class Script : TextReader
        {
            private readonly Queue<object> _items;
            /// <summary>
            /// Public so Start can hand it to Program.Start as the screen writer and read it
            /// afterwards; reads take its lock because the app writes to it meanwhile.
            /// </summary>
            public readonly StringWriter Output = new StringWriter();

            public Script(params object[] items) => _items = new Queue<object>(items);

            public override string ReadLine()
            {
                while (_items.Count > 0)
                {
                    var item = _items.Dequeue();
                    // An int pauses the reader itself, delaying the next command by that many
                    // milliseconds.
                    if (item is int milliseconds)
                    {
                        Thread.Sleep(milliseconds);
                        continue;
                    }
                    if (item is Action action)
                    {
                        // The action is queued on the main thread and the reader goes on without
                        // waiting for it to run.
                        Device.BeginInvokeOnMainThread(action);
                        continue;
                    }
                    var line = (string)item;
                    // Group 1 keeps the verb with its trailing space and group 2 the text after @,
                    // so "tap @[Add]" gives "tap " and "[Add]".
                    var act = Regex.Match(line, "^(\\w+ )@(.*)$");
                    // A line with neither a leading ? nor the verb-@ form is a plain command and
                    // is returned at once.
                    if (!line.StartsWith("?") && !act.Success)
                        return line;
                    // For an @ line the pattern captures the row number in front of the text; for
                    // a ? line it is just the escaped text after the ?.
                    var pattern = act.Success ? "#(\\d+) " + Regex.Escape(act.Groups[2].Value) : Regex.Escape(line.Substring(1));
                    Match match = Match.Empty;
                    // Polls every 200 ms for up to 30 s. RightToLeft makes the first match found
                    // the last one on screen, the newest row. On timeout the match stays failed: a
                    // ? line then simply moves on, while an @ line still returns its verb followed
                    // by "#" and an empty number.
                    for (var deadline = DateTime.Now.AddSeconds(30); !match.Success && DateTime.Now < deadline; Thread.Sleep(200))
                    {
                        lock (Output)
                            match = Regex.Match(Output.ToString(), pattern, RegexOptions.RightToLeft);
                    }
                    if (act.Success)
                        return act.Groups[1].Value + "#" + match.Groups[1].Value;
                }
                // Out of items: null is TextReader's end-of-input value.
                return null;
            }
        }

        static SlipsTests() => Environment.SetEnvironmentVariable("RENTETRA_ENCRYPTION", "false");

        /// <summary>An IMAP server that takes connections and never answers (as HostTests.SilentServer).</summary>
        private static readonly System.Net.Sockets.TcpListener SilentServer = new Func<System.Net.Sockets.TcpListener>(() =>
        {
            var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            listener.Start();
            return listener;
        })();

        /// <summary>
        /// A new database with an account and its local folders stored as the login page stores a
        /// POP3 account, then the app started as Program starts it.
        /// </summary>
        private static string Start(string address, string password, MailProtocolType receiveType, Action prepare, Script script)
        {
            CommonHelpersTests.InitApp();
            // A POP3 account uses the mail server's port 995. Any other receive type uses the
            // silent listener's port. SMTP is given the same port as receiving.
            var port = receiveType == MailProtocolType.POP3 ? 995 : ((System.Net.IPEndPoint)SilentServer.LocalEndpoint).Port;
            var account = new MailAccountModel { MailAccount = address, NickName = address, UserName = address, Priority = password, IsDefault = true, AlgType = CertAlgType.CalcFromPwdToCipherSeed };
            Assert.True(AccountHelper.SaveAccountAndMailServerInfo(account,
                new MailServerInfo { MailAccount = address, ServerType = receiveType, ServerName = Host, ServerPort = port, SecOption = SSLTypeEnum.SSLTls },
                new MailServerInfo { MailAccount = address, ServerType = MailProtocolType.SMTP, ServerName = Host, ServerPort = port, SecOption = SSLTypeEnum.SSLTls }, null));
            // Whatever the receive type, the folder list comes from Pop3Helper and is added to the
            // database before the app starts.
            var pop3 = new Rentetra.Mail.Pop3Helper(MSMailServer.GetInstance()) { AccountModel = account };
            foreach (var folder in pop3.GetMailFolder())
                BusinessFactory.GetInstance<MailFolderBLL>().Add(folder, false);
            // Runs after the account and its folders exist and before the app starts, so the
            // seeded rows are there when the first screen is drawn.
            prepare?.Invoke();
            Program.Start(() => new App(), script, script.Output);
            // Program.Start has returned, but the lock still guards against the app writing late
            // output.
            lock (script.Output)
                return script.Output.ToString();
        }

        /// <summary>
        /// Recurses through a master-detail page's detail, a tabbed page's current tab and a
        /// navigation page's current page until it reaches some other kind of page, which it
        /// returns.
        /// </summary>
        private static Page Top(Page page) =>
            page is MasterDetailPage index ? Top(index.Detail) : page is TabbedPage tabs ? Top(tabs.CurrentPage) : page is NavigationPage navigation ? Top(navigation.CurrentPage) : page;

        [Fact]
        public void APop3AccountListsItsMailAtTheFirstStart()
        {
            var subject = "pop3 first start " + Guid.NewGuid().ToString("N");
            using (var smtp = new MailKit.Net.Smtp.SmtpClient())
            {
                // Connects through the app's own server connector on port 465 with SSL and no
                // OAuth.
                MSMailServer.GetInstance().ConnectServer(smtp, new MailServerInfo { ServerName = Host, ServerPort = 465, SecOption = SSLTypeEnum.SSL }, OAuthServerType.None);
                smtp.Authenticate("bob@example.test", "bob-pass-2");
                smtp.Send(new MimeMessage(new[] { MailboxAddress.Parse("bob@example.test") }, new[] { MailboxAddress.Parse("frank@example.test") }, subject, new TextPart("plain") { Text = subject }));
                smtp.Disconnect(true);
            }

            var screen = Start("frank@example.test", "frank-pass-6", MailProtocolType.POP3, null, new Script("?" + subject, "quit"));

            // The list row puts " | " in front of the subject, so a match shows the mail was
            // listed.
            Assert.Contains(" | " + subject, screen);
        }

        [Fact]
        public void ASearchWithNoMatchShowsTheNoResultsLine()
        {
            // After the inbox appears, a 2 s pause lets the page finish before the numbered
            // commands open the search and type into its box.
            var screen = Start("ann@example.test", "x", MailProtocolType.IMAP, null, new Script("?Inbox (ann@example.test) (MailList)", 2000, "tap #10", "type #7 nothing like this", "?" + AppResource.没有搜索结果, "show", "quit"));

            // The no-results resource line must be the last line printed before the show command.
            Assert.Matches("> type #7 nothing like this\n(.*\n)*" + AppResource.没有搜索结果 + "\n> show", screen);
        }

        [Fact]
        public void ASearchListsEachOfManyMailsOfOneSecondOnceAndStops()
        {
            var date = DateTime.Now.AddMinutes(-5);
            // All five seeded mails share one date, so the date alone cannot order them; 8 s after
            // typing, the last screen must show each exactly once.
            var screen = Start("ann@example.test", "x", MailProtocolType.IMAP, () => SeedNotes(5, i => date),
                new Script("?Inbox (ann@example.test) (MailList)", 2000, "tap #10", "type #7 Xena", 8000, "show", "quit"));

            var rows = ShownNotes(screen);
            Assert.Equal(5, rows.Count);
            // Five rows and five distinct subjects: no mail was listed twice.
            Assert.Equal(5, rows.Distinct().Count());
        }

        /// <summary>The search page clears its rows for a new search; the list counts the new rows from their start (it stopped at 40).</summary>
        [Fact]
        public void ASecondSearchOnThePageListsAllOfItsMatches()
        {
            var date = DateTime.Now.AddMinutes(-5);
            // The 45 mails are dated a second apart. After the first search, the script waits
            // until "Seed 00 note" is shown or 30 s pass, then types a second search that matches
            // every mail, and all 45 subjects must appear.
            var screen = Start("ann@example.test", "x", MailProtocolType.IMAP, () => SeedNotes(45, i => date.AddSeconds(i)),
                new Script("?Inbox (ann@example.test) (MailList)", 2000, "tap #10", "type #7 Xena", "?Seed 00 note", "type #7 note", 8000, "show", "quit"));

            Assert.Equal(45, ShownNotes(screen).Distinct().Count());
        }

        /// <summary>Mails "Seed NN note" from Xena stored in ann's Inbox, as a sync stores them.</summary>
        private static void SeedNotes(int count, Func<int, DateTime> date)
        {
            var inbox = BusinessFactory.GetInstance<MailFolderBLL>().GetByFolderAttribute("ann@example.test", FolderAttributeType.Inbox);
            // Uids run from 100 up and subjects from "Seed 00 note" up; date(i) gives each mail
            // its date, for example a constant for mails that share one.
            for (int i = 0; i < count; i++)
                BusinessFactory.GetInstance<MailBLL>().Add(new MailInfo { MailAccount = "ann@example.test", MailFolderId = inbox.Id, Uid = (100 + i).ToString(), Subject = $"Seed {i:00} note", MailNickName = "Xena", MailFrom = "xena@example.org", MailDate = date(i) });
        }

        /// <summary>The seeded mails' rows on the last screen shown.</summary>
        private static List<string> ShownNotes(string screen) =>
            Regex.Matches(screen.Substring(screen.LastIndexOf("> show")), @"\| (Seed \d\d note)").Select(m => m.Groups[1].Value).ToList();

        [Fact]
        public void RealTimeSyncReadsRealTimeOnTheAccountPage()
        {
            // The frequency is stored before the app starts; the script then opens the account's
            // Personalization row and waits for the frequency label.
            var screen = Start("ann@example.test", "x", MailProtocolType.IMAP,
                () => BusinessFactory.GetInstance<MailAccountBLL>().UpdateMailPullFrequency("ann@example.test", MailRefreshFrequency.Realtime),
                new Script("tab #5", "tap @ann@example.test Personalization", "?" + AppResource.同步邮件频率, "quit"));

            // Label, the real-time value and the arrow image must all be on one row.
            Assert.Matches(@"#\d+ " + Regex.Escape(AppResource.同步邮件频率 + " " + AppResource.实时 + " [image nexti.png]") + "\n", screen);
        }

        [Fact]
        public void TheOwnerOfANewGroupMayWriteToItAndDissolvingItKeepsTheMembersContacts()
        {
            var contacts = new[] { "bob@example.test", "carl@example.test" };
            // What the member picker hands back (ContactMultiSelect.OnSelectCompleted in GroupEdit).
            Action pickMembers = () =>
            {
                // Adds to the page's own member collection on the main thread, reusing the group
                // id of its first entry, so the collection must already hold one.
                var members = ((GroupEdit)Top(Application.Current.MainPage))._branenorGroupMemberObCollection;
                foreach (var address in contacts)
                    members.Add(new BranenorGroupMemberModel { ShowName = address, NickName = address, MailAddress = address, MailGroupId = members[0].MailGroupId });
            };

            // The name is typed once GroupEdit's delayed fill (200 ms) has set its box.
            var screen = Start("ann@example.test", "x", MailProtocolType.IMAP, () =>
            {
                // The two contacts exist before the app starts, so the members picked later are
                // contacts the account already has.
                foreach (var address in contacts)
                    BusinessFactory.GetInstance<ContactBLL>().Add(new ContactInfo { MailAccount = "ann@example.test", MailAddress = address, NickName = address, Type = 1, IsDisplay = true });
            }, new Script("tab #4", "tap #7", "?Add group members", 1000, "type #8 Team", pickMembers, "tap #6", "item @Team |", "?Group owner:", "show", "tap @[Delete group]", "answer Yes", "quit"));

            // The group page reached through the "Team |" row must end with the send-mail and
            // delete-group actions, so the owner is offered writing to the group.
            Assert.Matches("> show\n== Team \\(GroupShow\\) ==\n(.*\n)*#\\d+ \\[" + AppResource.发送邮件 + "\\]\n#\\d+ \\[" + AppResource.删除群 + "\\]\n> tap", screen);
            // After dissolving, the two members and the account's own row must still be displayed
            // with Normal status, while the group's own row, keyed by its name, is marked Deleted.
            var rows = BusinessFactory.GetInstance<ContactBLL>().GetList(c => c.MailAccount == "ann@example.test");
            Assert.All(rows.Where(c => contacts.Contains(c.MailAddress) || c.MailAddress == "ann@example.test"), c => Assert.True(c.IsDisplay && c.Status == (int)ContactStatus.Normal));
            Assert.Equal((int)ContactStatus.Deleted, rows.Single(c => c.MailAddress == "Team").Status);
        }

        [Fact]
        public void DeletedBlackListWhiteListAndKeywordEntriesLeaveTheirLists()
        {
            const string ann = "ann@example.test";
            var screen = Start(ann, "x", MailProtocolType.IMAP, null, new Script("tab #5", "tap @ann@example.test Personalization", "tap @Spam options", "tap @Blacklist",
                "tap @[Add]", "answer spam@example.org", "item @spam@example.org", "tap @[Delete]", "answer OK", "quit"));

            // Nothing printed after the confirmation may mention the address, so the redrawn list
            // no longer shows it.
            Assert.DoesNotContain("spam@example.org", screen.Substring(screen.LastIndexOf("> answer OK")));
            // White-list and keyword deletions are checked through AntiSpamHelper without the
            // screen: each entry saved and then deleted must leave the account's list empty.
            Assert.True(AntiSpamHelper.SaveWhiteList(ann, "friend@example.org", null) && AntiSpamHelper.DeltedWhiteList(ann, "friend@example.org"));
            Assert.Empty(AntiSpamHelper.GetWhiteListByAccount(ann));
            Assert.True(AntiSpamHelper.SaveKeywords(ann, "offer", null) && AntiSpamHelper.DeltedKeywords(ann, "offer"));
            Assert.Empty(AntiSpamHelper.GetKeywordsListByAccount(ann));
            // Adding a deleted entry again brings its row back.
            Assert.True(AntiSpamHelper.SaveBlackList(ann, "spam@example.org", null));
            // Saving the deleted address again must leave exactly one blacklist row with Status 1,
            // the old row brought back rather than a second one added.
            Assert.Equal(1, Assert.Single(AntiSpamHelper.GetBlackEmailListByAccount(ann)).Status);
        }

        [Fact]
        public void AMailWhoseReceivedHeaderHoldsABlackListedIpOrKeywordIsMovedAsABlackListedSenders()
        {
            CommonHelpersTests.InitApp();
            var bob = new MailAccountModel { MailAccount = "bob@example.test", UserName = "bob@example.test", Priority = "bob-pass-2", SyncMailDatetime = DateTime.Now.AddDays(-1),
                ReceiveMailServer = new MailServerInfo { ServerName = Host, ServerPort = 993, SecOption = SSLTypeEnum.SSL, ServerType = MailProtocolType.Imap } };
            var imap = new Rentetra.Helper.Mail.ImapHelper(MSMailServer.GetInstance(), Notifications.GetInstance(), NetworkStatus.GetInstance());
            var loginStatus = LoginStatus.Default;
            // The account must validate before the server configuration and folder list are read.
            // The folders are stored so that the inbox model can be built from the database.
            Assert.True(imap.ValidateAccount(bob, new CancellationTokenSource(), ref loginStatus, true));
            imap.InitServerConfiguration(bob);
            imap.MailQueue = PriorityQueueHelper.GetPriorityQueue();
            var folders = BusinessFactory.GetInstance<MailFolderBLL>();
            foreach (var folder in imap.GetMailFolder())
                folders.Add(folder, false);
            var inbox = new MailFolderModel(folders.GetByFolderAttribute(bob.MailAccount, FolderAttributeType.Inbox));
            // An IP row as the black list sync stores it, a keyword row as the keywords page stores it (lower-cased;
            // the header may write it in capitals).
            var keyword = "relay" + Guid.NewGuid().ToString("N");
            // Both rows are stored with Status 1; only the IP row is marked global.
            BusinessFactory.GetInstance<BlackEmaillistBLL>().Add(new BlackEmaillist { MailAccount = bob.MailAccount, Key = "10.17.0.7", KeyType = BlackKeyType.IP, IsGlobal = 1, Status = 1 });
            BusinessFactory.GetInstance<BlackEmaillistBLL>().Add(new BlackEmaillist { MailAccount = bob.MailAccount, Key = keyword, KeyType = BlackKeyType.Keyword, Status = 1 });

            // GUIDs make each subject unique on the shared server, so In finds only this run's
            // mails.
            var subjects = new[] { "from a black-listed ip " + Guid.NewGuid(), "through a black-listed relay " + Guid.NewGuid() };
            using var client = new ImapClient();
            MSMailServer.GetInstance().ConnectServer(client, bob.ReceiveMailServer, OAuthServerType.None);
            client.Authenticate(bob.MailAccount, "bob-pass-2");
            // The first Received header carries the listed IP in brackets. The second carries a
            // different IP but the keyword in upper case, so keyword matching must ignore case.
            foreach (var (subject, received) in new[] { (subjects[0], "from mx.example.net (mx.example.net [10.17.0.7]) by mail.example.test (Postfix)"), (subjects[1], "from mx.example.net (mx.example.net [10.17.0.9]) by mail.example.test (" + keyword.ToUpperInvariant() + ")") })
            {
                var message = new MimeMessage(new[] { MailboxAddress.Parse("carl@example.net") }, new[] { MailboxAddress.Parse(bob.MailAccount) }, subject, new TextPart("plain") { Text = subject });
                // The date goes after a semicolon in RFC 1123 form, the layout a Received header
                // ends with.
                message.Headers.Add(HeaderId.Received, received + "; " + DateTime.Now.ToString("R"));
                // Appended straight into the inbox over IMAP instead of sent, so the crafted
                // Received header stays exactly as written.
                client.Inbox.Append(message);
            }

            // The network state is checked before headers are fetched through the helper.
            NetWorkHelper.CheckNetWork(NetworkStatus.GetInstance());
            // Opens the named folder read-only on the test's own connection and reports whether
            // any mail's subject contains the text.
            bool In(string name, string subject) { var folder = client.GetFolder(name); folder.Open(FolderAccess.ReadOnly); return folder.Search(SearchQuery.SubjectContains(subject)).Count > 0; }
            // Fetches the latest headers every 300 ms until neither subject is left in INBOX or 20
            // s pass; the moves are checked afterwards.
            for (var deadline = DateTime.Now.AddSeconds(20); subjects.Any(t => In("INBOX", t)) && DateTime.Now < deadline; Thread.Sleep(300))
                imap.GetLatestMailHeaders(imap.RefreshImapClient, inbox, TimerType.RefreshTimer);
            // The mail matching the listed IP must be in Trash, and the mail matching the keyword
            // in Junk.
            Assert.True(In("Trash", subjects[0]));
            Assert.True(In("Junk", subjects[1]));
            client.Disconnect(true);
        }
    }
}
