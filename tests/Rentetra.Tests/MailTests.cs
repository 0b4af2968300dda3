/*
 * Checks the app's mail clients and mail helpers against a local mail server. MailTests drives
 * CustomImapClient, CustomPop3Client and MSMailServer's SMTP connect path directly for login, TLS,
 * certificate checks and deletion by UID, and also covers UserDefinedTimer and the body priority
 * queue. MailHelperTests starts each test on a new database: SendWithAttachment builds and sends a
 * message through SmtpHelper, then Pop3Login or ImapLogin validates the receiving account and
 * stores its folders. After that, a test polls its helper until the message appears in the stored
 * inbox. Delivery is asynchronous, so every receive check retries every 300 ms for up to 20
 * seconds before asserting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Security;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Branenor.Portable.Common.Enum;
using Branenor.Portable.Common.Enum.Mail;
using Branenor.Portable.Dependencies;
using Branenor.Portable.Model;
using Branenor.Portable.Model.Helper;
using Branenor.Portable.MSModel;
using Branenor.Portable.ViewModel;
using MailKit.Net.Smtp;
using MailKit.Security;
using MimeKit;
using Rentetra.Dependencies;
using Xunit;

namespace Rentetra.Tests
{
    /// <summary>
    /// The mail connection through the app's own clients against the local mail server that
    /// .ci/mailserver starts (MAIL_TEST_HOST, default 127.0.0.1; its test mailboxes and passwords).
    /// </summary>
    public class MailTests
    {
        /// <summary>
        /// Read once when the type is initialised; when MAIL_TEST_HOST is unset, the loopback
        /// address is used.
        /// </summary>
        private static readonly string Host = Environment.GetEnvironmentVariable("MAIL_TEST_HOST") ?? "127.0.0.1";
        private const string Alice = "alice@example.test", AlicePassword = "alice-pass-1";
        private const string Bob = "bob@example.test", BobPassword = "bob-pass-2";

        /// <summary>
        /// Runs once, before the first test of this class uses the type, so every test sees the
        /// forms host initialised and the platform registered.
        /// </summary>
        static MailTests()
        {
            FormsHost.Host.Init();
            Rentetra.Host.Program.RegisterPlatform();
        }

        /// <summary>
        /// Only the name, port and security option are set; ServerType and the account fields keep
        /// their defaults.
        /// </summary>
        private static MailServerInfo Server(int port, SSLTypeEnum secOption)
        {
            return new MailServerInfo { ServerName = Host, ServerPort = port, SecOption = secOption };
        }

        [Fact]
        public void ImapLoginOverSslAndStartTlsRecordsAGoodCertificate()
        {
            // The login page offers SSL and TSL; the app logs in with the full address, then the local part.
            foreach (var (server, userName) in new[] { (Server(993, SSLTypeEnum.SSL), Alice), (Server(143, SSLTypeEnum.TSL), "alice") })
            {
                var client = new CustomImapClient();
                // The trailing true is also passed in the untrusted-certificate test, where
                // ValidateResult is read as well; here the local server's certificate must come
                // out as Good on both ports.
                client.ConnectServer(MSMailServer.GetInstance(), server, OAuthServerType.None, default, true);
                client.Authenticate(userName, AlicePassword);
                Assert.True(client.IsAuthenticated);
                // IsSecure must hold both for implicit SSL on 993 and for the connection on 143,
                // which starts plain and must be secured before login.
                Assert.True(client.Client.IsSecure);
                Assert.True(client.ValidaServerCertSuccess);
                Assert.Equal("Good", client.ValidateResult);
                // In MailKit, passing true sends a logout before the socket closes.
                client.Disconnect(true);
            }
        }

        [Fact]
        public void ImapWrongPasswordFailsWithTheMessageMailImapHelperReadsAsWrongPassword()
        {
            var client = new CustomImapClient();
            // Connected without the trailing flag, because only the failing login is under test.
            client.ConnectServer(MSMailServer.GetInstance(), Server(993, SSLTypeEnum.SSL), OAuthServerType.None);
            var error = Assert.Throws<AuthenticationException>(() => client.Authenticate(Alice, "wrong"));
            // The exact text is compared because the test's name ties the wrong-password case to
            // this message string.
            Assert.Equal("Authentication failed.", error.Message);
            client.Disconnect(true);
        }

        [Fact]
        public void AServerCertificateNoTrustedRootSignedIsRefusedAndRecordedAsUntrust()
        {
            using var key = RSA.Create(2048);
            // The loopback IP goes into the subject alternative name, so the host matches and only
            // the missing trusted root can fail validation.
            var request = new CertificateRequest("CN=127.0.0.1", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            var names = new SubjectAlternativeNameBuilder();
            names.AddIpAddress(IPAddress.Loopback);
            request.CertificateExtensions.Add(names.Build());
            // Valid from yesterday until tomorrow, so expiry cannot be the cause. The PKCS#12
            // round trip loads the certificate together with its private key, which the server
            // side needs.
            using var certificate = X509CertificateLoader.LoadPkcs12(request.CreateSelfSigned(DateTimeOffset.Now.AddDays(-1), DateTimeOffset.Now.AddDays(1)).Export(X509ContentType.Pfx), null);
            // Port 0 lets the OS choose a free port, which is read back from LocalEndpoint when
            // the client connects.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            // A one-shot server accepts a single connection, completes TLS and writes an IMAP
            // greeting. Errors are swallowed because the client is expected to abort the
            // handshake.
            var serverTask = Task.Run(async () =>
            {
                using var tcp = await listener.AcceptTcpClientAsync();
                using var ssl = new SslStream(tcp.GetStream());
                try
                {
                    await ssl.AuthenticateAsServerAsync(certificate);
                    await ssl.WriteAsync(Encoding.ASCII.GetBytes("* OK ready\r\n"));
                }
                catch (Exception)
                {
                }
            });

            var client = new CustomImapClient();
            // ThrowsAny, because only the refusal matters, not which exception type reports it.
            Assert.ThrowsAny<Exception>(() => client.ConnectServer(MSMailServer.GetInstance(), Server(((IPEndPoint)listener.LocalEndpoint).Port, SSLTypeEnum.SSL), OAuthServerType.None, default, true));
            // The client records the validation outcome even though the connect failed, and the
            // two asserts read that record.
            Assert.False(client.ValidaServerCertSuccess);
            Assert.Equal("Untrust", client.ValidateResult);
            // Waits up to 5 seconds for the server task before the listener stops; the timeout
            // result is ignored.
            serverTask.Wait(5000);
            listener.Stop();
        }

        [Fact]
        public void Pop3DeletesOnlyTheMessagesNamedByUid()
        {
            // GUID suffixes keep this run's two messages apart from any mail already in the
            // mailbox.
            var subjects = new[] { "delete me " + Guid.NewGuid(), "keep me " + Guid.NewGuid() };
            using (var smtp = new SmtpClient())
            {
                // Submission on 587 with StartTLS, connected through the same MSMailServer path
                // the app uses.
                MSMailServer.GetInstance().ConnectServer(smtp, Server(587, SSLTypeEnum.StartTLS), OAuthServerType.None);
                smtp.Authenticate(Alice, AlicePassword);
                foreach (var subject in subjects)
                {
                    var message = new MimeMessage();
                    message.From.Add(MailboxAddress.Parse(Alice));
                    message.To.Add(MailboxAddress.Parse(Bob));
                    message.Subject = subject;
                    message.Body = new TextPart("plain") { Text = subject };
                    smtp.Send(message);
                }
                smtp.Disconnect(true);
            }

            // Each call opens a new POP3 session and maps UID to subject. GetMessage takes the
            // position i, because POP3 retrieves by index while the UIDs stay stable across
            // sessions.
            Dictionary<string, string> UidsBySubject()
            {
                var client = new CustomPop3Client();
                client.ConnectServer(MSMailServer.GetInstance(), Server(995, SSLTypeEnum.SSL), OAuthServerType.None);
                client.Authenticate(Bob, BobPassword);
                var uids = client.GetMessageUids();
                var result = Enumerable.Range(0, uids.Count).ToDictionary(i => uids[i], i => client.GetMessage(i).Subject);
                client.Disconnect(true);
                return result;
            }

            // Polls until both subjects have arrived or 20 seconds pass. If the first one never
            // arrives, First below throws instead of asserting.
            var deadline = DateTime.Now.AddSeconds(20);
            var before = UidsBySubject();
            while (subjects.Any(s => !before.ContainsValue(s)) && DateTime.Now < deadline)
            {
                Thread.Sleep(300);
                before = UidsBySubject();
            }
            var uid = before.First(pair => pair.Value == subjects[0]).Key;

            var pop3 = new CustomPop3Client();
            pop3.ConnectServer(MSMailServer.GetInstance(), Server(995, SSLTypeEnum.SSL), OAuthServerType.None);
            pop3.Authenticate(Bob, BobPassword);
            // The UID is passed, not the index, so the test shows that deletion follows the UID
            // list.
            pop3.DeleteMessages(new List<string> { uid });
            // A POP3 server applies deletions when the session quits, and true sends QUIT, so
            // without it the message would remain.
            pop3.Disconnect(true);

            // A separate session reads the server state after the commit.
            var after = UidsBySubject();
            Assert.DoesNotContain(subjects[0], after.Values);
            Assert.Contains(subjects[1], after.Values);
            // The count drops by exactly one, so the message kept by subject is the only survivor
            // of the pair.
            Assert.Equal(before.Count - 1, after.Count);
        }

        [Fact]
        public void EveryCallerGetsItsOwnTimerWithItsOwnInterval()
        {
            var fast = UserDefinedTimer.GetTimer();
            var slow = UserDefinedTimer.GetTimer();
            // Two calls return distinct instances, so intervals and handlers are not shared.
            Assert.NotSame(fast, slow);
            int fastTicks = 0, slowTicks = 0;
            fast.TimerElapsed += () => Interlocked.Increment(ref fastTicks);
            slow.TimerElapsed += () => Interlocked.Increment(ref slowTicks);
            fast.Interval = 20;
            // 60 seconds is far beyond the 10-second wait below, so the slow timer must not fire
            // at all.
            slow.Interval = 60000;
            fast.StartTimer();
            slow.StartTimer();
            // Waits for ticks of the fast timer (the thread pool may be busy with other tests' apps).
            Assert.True(SpinWait.SpinUntil(() => Volatile.Read(ref fastTicks) > 1, 10000));
            fast.StopTimer();
            slow.StopTimer();
            // Read after both timers stop. A tick here would mean the fast interval or the fast
            // handler leaked into the slow timer.
            Assert.Equal(0, slowTicks);
        }

        [Fact]
        public void BodyQueueHandsOutTheNewestMailFirst()
        {
            var queue = PriorityQueueHelper.GetPriorityQueue();
            foreach (var uid in new[] { 5, 9, 7 })
            {
                // Added in the order 5, 9, 7; the UID is both the priority key and the stored
                // mail's Uid string.
                queue.AddQueue(uid, new MailInfo { Uid = uid.ToString() });
            }
            Assert.Equal(3, queue.Count);
            // Three pops yield 9, 7, 5, so the highest key comes out first whatever the insertion
            // order. POPQueue returns a pair whose Value is the mail.
            Assert.Equal(new[] { "9", "7", "5" }, Enumerable.Range(0, 3).Select(_ => queue.POPQueue().Value.Uid));
            // Each pop removes its entry, so after three pops the queue is empty.
            Assert.Equal(0, queue.Count);
        }
    }
}

namespace Rentetra.Tests
{
    /// <summary>
    /// The mail helpers as the pages call them, on a new database, against the local mail server
    /// (.ci/mailserver). The BLL factories keep a static default store, so these run in the
    /// "Database" collection.
    /// </summary>
    [Collection("Database")]
    public class MailHelperTests
    {
        /// <summary>
        /// The same host lookup as MailTests, since the two classes are initialised separately.
        /// </summary>
        private static readonly string Host = Environment.GetEnvironmentVariable("MAIL_TEST_HOST") ?? "127.0.0.1";

        /// <summary>
        /// A new database for each test; BusinessFactory's shared BLLs are made again on it.
        /// </summary>
        public MailHelperTests()
        {
            // xUnit makes a new instance for each test, so this constructor gives every test its
            // own new database.
            CommonHelpersTests.InitApp();
        }

        /// <summary>
        /// The receive server comes from the arguments, while SMTP is always port 465 with SSL.
        /// SyncMailDatetime lies one day back, before any mail the tests send.
        /// </summary>
        internal static MailAccountModel Account(string address, string password, int receivePort, MailProtocolType receiveType)
        {
            return new MailAccountModel
            {
                MailAccount = address,
                UserName = address,
                Priority = password,
                SyncMailDatetime = DateTime.Now.AddDays(-1),
                ReceiveMailServer = new MailServerInfo { ServerName = Host, ServerPort = receivePort, SecOption = SSLTypeEnum.SSL, ServerType = receiveType },
                SmtpMailServer = new MailServerInfo { ServerName = Host, ServerPort = 465, SecOption = SSLTypeEnum.SSL, ServerType = MailProtocolType.Smtp },
            };
        }

        /// <summary>
        /// Sends from alice to bob as WriteEmailPage and MailSendHelper do: the message built by
        /// SmtpHelper.CreateMimeMessage, sent by SmtpHelper.SendMail.
        /// </summary>
        private static string SendWithAttachment(string attachmentText)
        {
            // A unique subject is the only key the receiving tests use to find the message.
            var subject = "helper mail " + Guid.NewGuid().ToString("N");
            var alice = Account("alice@example.test", "alice-pass-1", 993, MailProtocolType.Imap);
            // Keyed by file name, the form the attachmentDic argument takes.
            var attachments = new Dictionary<string, AttachmentViewModel>
            {
                ["report.txt"] = new AttachmentViewModel { AttachmentName = "report.txt", Bytes = Encoding.UTF8.GetBytes(attachmentText) }
            };
            var message = Branenor.Portable.Helper.SmtpHelper.CreateMimeMessage(subject, "<p>body</p>", alice,
                new List<ContactInfo> { new ContactInfo { MailAddress = "bob@example.test", NickName = "Bob" } }, attachmentDic: attachments, isHtml: true);
            var status = SmtpSendStatus.None;
            // SendMail reports its outcome through the ref status rather than by throwing; the AES
            // methods are passed as delegates.
            Branenor.Portable.Helper.SmtpHelper.SendMail(alice, MSMailServer.GetInstance(), message, ref status, Crypto.GetInstance().AesDecrypt, Crypto.GetInstance().AesEncrypt);
            var mailSendStatus = MailSendStatus.None;
            // PromptSendError maps the SMTP status to a MailSendStatus. Asserting SendSucced makes
            // a send failure fail here, not later as a polling timeout.
            Branenor.Portable.Helper.SmtpHelper.PromptSendError(status, ref mailSendStatus);
            Assert.Equal(MailSendStatus.SendSucced, mailSendStatus);
            return subject;
        }

        private static void AssertStoredWithSenderAndAttachment(MailInfo mail, string attachmentText)
        {
            Assert.Contains("alice@example.test", mail.MailFrom);
            // The body row keeps the raw MIME bytes, so the whole stored message is parsed back.
            var body = Branenor.Portable.Business.BusinessFactory.GetInstance<Branenor.Portable.Business.MailBodyBLL>().GetByMailId(mail.Id);
            var stored = MimeMessage.Load(new System.IO.MemoryStream(body.BodyContent));
            // Exactly one MimePart attachment must survive storage.
            var attachment = Assert.Single(stored.Attachments.OfType<MimePart>());
            Assert.Equal("report.txt", attachment.FileName);
            using var content = new System.IO.MemoryStream();
            // DecodeTo undoes the transfer encoding before the text is compared.
            attachment.Content.DecodeTo(content);
            Assert.Equal(attachmentText, Encoding.UTF8.GetString(content.ToArray()));
        }

        [Fact]
        public void TheSimulatedLoginFindsAMailToTheAccountDeliveredToday()
        {
            SendWithAttachment("verification");

            var bob = Account("bob@example.test", "bob-pass-2", 993, MailProtocolType.Imap);
            // The verifier reads the address from the server info, so it is copied there from the
            // account.
            bob.ReceiveMailServer.MailAccount = bob.MailAccount;
            var verifier = new Rentetra.Certificate.MailServerInfoVerifier { SimulatedLoginIP = Host };
            var found = false;
            // Retries until the verifier finds the delivered mail or 20 seconds pass, because
            // delivery is asynchronous.
            for (var deadline = DateTime.Now.AddSeconds(20); !found && DateTime.Now < deadline; Thread.Sleep(300))
            {
                found = verifier.VerifyImap(bob.UserName, "bob-pass-2", bob.ReceiveMailServer, OAuthServerType.None);
            }
            Assert.True(found);
        }

        [Fact]
        public void MailSentBySmtpHelperIsPulledByPop3HelperWithSubjectSenderAndAttachment()
        {
            var subject = SendWithAttachment("pop3 attachment");

            // Only the helper and the inbox are needed; the account is discarded.
            var (pop3, _, inbox) = Pop3Login();

            var mails = Branenor.Portable.Business.BusinessFactory.GetInstance<Branenor.Portable.Business.MailBLL>();
            MailInfo mail = null;
            for (var deadline = DateTime.Now.AddSeconds(20); mail == null && DateTime.Now < deadline; Thread.Sleep(300))
            {
                // Each pass pulls new mail into the stored inbox before the lookup by subject.
                pop3.GetMail(inbox);
                mail = mails.GetListByFolderId(inbox.Id).FirstOrDefault(m => m.Subject == subject);
            }
            Assert.NotNull(mail);
            AssertStoredWithSenderAndAttachment(mail, "pop3 attachment");
        }

        /// <summary>
        /// A mail dated west of Greenwich is pulled by POP3, which reads the sender's IP from its
        /// Received header, so the black list's IP rule moves it as the IMAP receiver does.
        /// </summary>
        [Fact]
        public void APop3MailDatedWestOfGreenwichFromABlackListedIpIsPulledIntoTheDeletedFolder()
        {
            var subject = "pop3 received " + Guid.NewGuid().ToString("N");
            var message = new MimeMessage(new[] { MailboxAddress.Parse("carl@example.net") }, new[] { MailboxAddress.Parse("bob@example.test") }, subject, new TextPart("plain") { Text = subject });
            // Dated five hours west of UTC, while the Received header below carries the local time
            // in RFC 1123 form.
            message.Date = DateTimeOffset.Now.ToOffset(TimeSpan.FromHours(-5));
            // The sender IP sits in brackets in the Received header, which is where the POP3 path
            // reads it.
            message.Headers.Add(HeaderId.Received, "from mx.example.net (mx.example.net [10.17.0.7]) by mail.example.test (Postfix); " + DateTime.Now.ToString("R"));
            var (pop3, bob, inbox) = Pop3Login();
            using (var client = new MailKit.Net.Imap.ImapClient())
            {
                // Appended over IMAP rather than sent by SMTP, so the stored message keeps exactly
                // the headers built above.
                MSMailServer.GetInstance().ConnectServer(client, new MailServerInfo { ServerName = Host, ServerPort = 993, SecOption = SSLTypeEnum.SSL }, OAuthServerType.None);
                client.Authenticate(bob.MailAccount, "bob-pass-2");
                client.Inbox.Append(new MailKit.AppendRequest(message));
                client.Disconnect(true);
            }
            // The IP rule is added after login and before pulling, with IsGlobal and Status set to
            // 1, so it applies when the mail is received.
            Branenor.Portable.Business.BusinessFactory.GetInstance<Branenor.Portable.Business.BlackEmaillistBLL>().Add(new BlackEmaillist { MailAccount = bob.MailAccount, Key = "10.17.0.7", KeyType = BlackKeyType.IP, IsGlobal = 1, Status = 1 });

            MailInfo mail = null;
            for (var deadline = DateTime.Now.AddSeconds(20); mail == null && DateTime.Now < deadline; Thread.Sleep(300))
            {
                pop3.GetMail(inbox);
                // Searched across all stored mail, since the mail is expected outside the inbox.
                mail = Branenor.Portable.Business.BusinessFactory.GetInstance<Branenor.Portable.Business.MailBLL>().GetAll().FirstOrDefault(m => m.Subject == subject);
            }
            Assert.NotNull(mail);
            Assert.Equal("10.17.0.7", mail.IP);
            // The mail's folder must be the account's folder with the Delete attribute.
            Assert.Equal(Branenor.Portable.Business.BusinessFactory.GetInstance<Branenor.Portable.Business.MailFolderBLL>().GetByFolderAttribute(bob.MailAccount, FolderAttributeType.Delete).Id, mail.MailFolderId);
        }

        [Fact]
        public void ThePkcs7SmimeTypeNamesTheSecurityAndAMissingDateReadsAsNone()
        {
            Assert.Equal(SecurityType.Signed, Branenor.Portable.Helper.MailHelper.GetSecurityType("application/pkcs7-mime; smime-type=signed-data; name=smime.p7m"));
            Assert.Equal(SecurityType.Encrypted, Branenor.Portable.Helper.MailHelper.GetSecurityType("application/pkcs7-mime; smime-type=enveloped-data; name=smime.p7m"));
            // Without an smime-type parameter, the pkcs7-mime type reads as SignEncrypt; with one,
            // the parameter alone picks Signed or Encrypted.
            Assert.Equal(SecurityType.SignEncrypt, Branenor.Portable.Helper.MailHelper.GetSecurityType("application/pkcs7-mime; name=smime.p7m"));
            // A null date maps to DateTime.MinValue rather than throwing.
            Assert.Equal(DateTime.MinValue, Branenor.Portable.Helper.MailHelper.HandleMailDate(null));
        }

        /// <summary>Bob's account logged in over POP3 as AccountLogin does, its folders pulled and stored.</summary>
        private static (Rentetra.Mail.Pop3Helper pop3, MailAccountModel bob, MailFolderModel inbox) Pop3Login()
        {
            var bob = Account("bob@example.test", "bob-pass-2", 995, MailProtocolType.Pop3);
            var pop3 = new Rentetra.Mail.Pop3Helper(MSMailServer.GetInstance());
            var loginStatus = LoginStatus.Default;
            // Validation must both return true and set LoginStatus.Success.
            Assert.True(pop3.ValidateAccount(bob, new CancellationTokenSource(), ref loginStatus, true));
            Assert.Equal(LoginStatus.Success, loginStatus);
            var folders = Branenor.Portable.Business.BusinessFactory.GetInstance<Branenor.Portable.Business.MailFolderBLL>();
            foreach (var folder in pop3.GetMailFolder())
            {
                // The folders are stored first, because the inbox model is read back from the
                // store, and GetMail later writes into that folder.
                folders.Add(folder, false);
            }
            return (pop3, bob, new MailFolderModel(folders.GetByFolderAttribute(bob.MailAccount, FolderAttributeType.Inbox)));
        }

        /// <summary>
        /// Bob's account (or the one given) logged in as AccountLogin does (MailImapHelper.ValidateAccount
        /// hands on to ImapHelper.ValidateAccount from the login page), its folders pulled and stored.
        /// </summary>
        internal static (Rentetra.Helper.Mail.ImapHelper imap, MailAccountModel bob, MailFolderModel inbox) ImapLogin(string address = "bob@example.test", string password = "bob-pass-2")
        {
            var bob = Account(address, password, 993, MailProtocolType.Imap);
            // The helper's dependencies are the app's singletons, the same ones the pages use.
            var imap = new Rentetra.Helper.Mail.ImapHelper(MSMailServer.GetInstance(), Notifications.GetInstance(), NetworkStatus.GetInstance());
            var loginStatus = LoginStatus.Default;
            Assert.True(imap.ValidateAccount(bob, new CancellationTokenSource(), ref loginStatus, true));
            Assert.Equal(LoginStatus.Success, loginStatus);
            // The server configuration and the mail queue are set before any header fetch, which
            // the callers run right after login.
            imap.InitServerConfiguration(bob);
            // Each login gets a new priority queue rather than sharing one with other helpers.
            imap.MailQueue = PriorityQueueHelper.GetPriorityQueue();
            var folders = Branenor.Portable.Business.BusinessFactory.GetInstance<Branenor.Portable.Business.MailFolderBLL>();
            foreach (var folder in imap.GetMailFolder())
            {
                folders.Add(folder, false);
            }
            return (imap, bob, new MailFolderModel(folders.GetByFolderAttribute(bob.MailAccount, FolderAttributeType.Inbox)));
        }

        [Fact]
        public void ImapLoginWithAWrongPasswordIsWhatTheLoginPageCountsAsAWrongPassword()
        {
            var imap = new Rentetra.Helper.Mail.ImapHelper(MSMailServer.GetInstance(), Notifications.GetInstance(), NetworkStatus.GetInstance());
            var loginStatus = LoginStatus.Default;
            // Fails with a wrong password and reports LoginStatus.ErrorPwd, the value the login
            // page checks.
            Assert.False(imap.ValidateAccount(Account("bob@example.test", "wrong", 993, MailProtocolType.Imap), new CancellationTokenSource(), ref loginStatus, true));
            Assert.Equal(LoginStatus.ErrorPwd, loginStatus);
        }

        [Fact]
        public void ImapFolderListHoldsTheServerFoldersWithTheirRolesAndTheLocalOutbox()
        {
            var (imap, bob, inbox) = ImapLogin();
            var folders = Branenor.Portable.Business.BusinessFactory.GetInstance<Branenor.Portable.Business.MailFolderBLL>().GetAllByMailAccount(bob.MailAccount);
            // The attributes are compared as sorted sequences, so the folder order does not
            // matter, but the count and the roles do.
            Assert.Equal(new[] { FolderAttributeType.Inbox, FolderAttributeType.Drafts, FolderAttributeType.Outbox, FolderAttributeType.Sent, FolderAttributeType.Trash, FolderAttributeType.Junk }.OrderBy(a => a),
                folders.Select(f => f.FolderAttribute).OrderBy(a => a));
            Assert.Equal("INBOX", inbox.FullName);
            // The Outbox is a System folder, the one folder in the expected set that is not listed
            // from the server.
            Assert.Equal(FolderType.System, folders.Single(f => f.FolderAttribute == FolderAttributeType.Outbox).FolderType);
        }

        [Fact]
        public void MailSentBySmtpHelperIsPulledByImapHelperAndReadAndStarSetHereReachTheServer()
        {
            var subject = SendWithAttachment("imap attachment");
            var (imap, bob, inbox) = ImapLogin();
            // Updates the shared network state before the header fetches below.
            Branenor.Portable.Helper.NetWorkHelper.CheckNetWork(NetworkStatus.GetInstance());

            var mails = Branenor.Portable.Business.BusinessFactory.GetInstance<Branenor.Portable.Business.MailBLL>();
            MailInfo mail = null;
            for (var deadline = DateTime.Now.AddSeconds(20); mail == null && DateTime.Now < deadline; Thread.Sleep(300))
            {
                // Each pass fetches the newest headers into the stored inbox, until the sent
                // subject shows up.
                imap.GetLatestMailHeaders(imap.RefreshImapClient, inbox, TimerType.RefreshTimer);
                mail = mails.GetListByFolderId(inbox.Id).FirstOrDefault(m => m.Subject == subject);
            }
            Assert.NotNull(mail);
            // Only headers are stored so far; this fetches the bodies, which the attachment check
            // reads.
            imap.DownloadMimeMessage(inbox.FullName);
            AssertStoredWithSenderAndAttachment(mail, "imap attachment");

            // The list page marks read and star locally; the next refresh pushes both to the server.
            mails.UpdateReadStatusByUids(inbox.Id, new List<string> { mail.Uid }, MailReadStatus.LocalMarkRead);
            mails.UpdateStarStatusByUids(inbox.Id, new List<string> { mail.Uid }, MailStarStatus.LocalMarkStar);
            // The true argument makes this refresh push the local read and star marks to the
            // server.
            imap.GetMailHeaders(imap.RefreshImapClient, inbox, TimerType.RefreshTimer, true);
            using var client = new MailKit.Net.Imap.ImapClient();
            MSMailServer.GetInstance().ConnectServer(client, bob.ReceiveMailServer, OAuthServerType.None);
            client.Authenticate(bob.MailAccount, "bob-pass-2");
            client.Inbox.Open(MailKit.FolderAccess.ReadOnly);
            var flags = client.Inbox.Fetch(new[] { new MailKit.UniqueId(uint.Parse(mail.Uid)) }, new MailKit.FetchRequest(MailKit.MessageSummaryItems.Flags)).Single().Flags;
            // HasFlag with the combined mask requires both Seen and Flagged.
            Assert.True(flags.Value.HasFlag(MailKit.MessageFlags.Seen | MailKit.MessageFlags.Flagged));

            // With every mail read on the server, one still unread here is read after the next refresh.
            client.Inbox.Open(MailKit.FolderAccess.ReadWrite);
            // Every message on the server gets Seen; Silent keeps the server from echoing the new
            // flags back.
            client.Inbox.Store(MailKit.UniqueIdRange.All, new MailKit.StoreFlagsRequest(MailKit.StoreAction.Add, MailKit.MessageFlags.Seen) { Silent = true });
            mails.UpdateReadStatusByUids(inbox.Id, new List<string> { mail.Uid }, MailReadStatus.Unread);
            // The local read state is reset to Unread, and after the refresh the server's Seen
            // flag must win, so the mail reads as Read.
            imap.GetMailHeaders(imap.RefreshImapClient, inbox, TimerType.RefreshTimer, true);
            Assert.Equal(MailReadStatus.Read, mails.GetByUid(inbox.Id, mail.Uid).ReadStatus);
            client.Disconnect(true);
        }
    }
}
