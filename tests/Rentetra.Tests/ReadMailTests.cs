/*
 * Drives mail reading end to end. The first test sends an HTML mail with an attachment over SMTP
 * and stores the reading account with local IMAP and SMTP servers. It then runs Program.Start with
 * a ScreenReader, which answers each awaited screen text with a command built from that screen.
 * The other tests call ResolveMailHelper.ResolveMail directly on S/MIME messages built in memory
 * and check the result, the description the app derives from it, or the certificate it keeps.
 * ScreenReader and Number rely on rows printing as "#n text", so a command can target the number
 * the screen last gave. Each test calls CommonHelpersTests.InitApp first, and Dispose pairs it
 * with ForgetApp.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using System.Text.RegularExpressions;
using System.Threading;
using Branenor.Portable.Common.Enum;
using Branenor.Portable.Common.Enum.Mail;
using Branenor.Portable.Helper;
using Branenor.Portable.Model;
using Branenor.Portable.PKI;
using Branenor.Portable.Res;
using Branenor.Portable.ViewModel;
using MimeKit;
using MimeKit.Cryptography;
using Rentetra.Comm;
using Rentetra.Helper;
using Rentetra.Host;
using Rentetra.Views;
using Xamarin.Forms;
using Xunit;

namespace Rentetra.Tests
{
    /// <summary>Reading a mail: MailDetailPage with its renderer part on the text screen, and the resolve steps it shows.</summary>
    [Collection("Database")]
    public class ReadMailTests : IDisposable
    {
        /// <summary>
        /// xUnit calls this after each test in the class, pairing it with the InitApp call that
        /// each test makes before touching the app.
        /// </summary>
        public void Dispose() => CommonHelpersTests.ForgetApp();

        /// <summary>
        /// Commands made from the screen as it stands: each step waits for its text on the screen
        /// and answers with a command made from the screen (the numbers of a shared mailbox vary).
        /// </summary>
        class ScreenReader : TextReader
        {
            /// <summary>
            /// The same writer Program.Start prints the screen into; reads take its lock because
            /// the app writes to it while ReadLine polls.
            /// </summary>
            readonly StringWriter output;
            /// <summary>
            /// Consumed front to back, one pair per ReadLine call, so the steps must be listed in
            /// the order the screens appear.
            /// </summary>
            readonly Queue<(string wait, Func<string, string> command)> steps;

            public ScreenReader(StringWriter output, params (string, Func<string, string>)[] steps)
            {
                this.output = output;
                this.steps = new Queue<(string, Func<string, string>)>(steps);
            }

            /// <summary>The screen once it has not changed for a second (a list may still be filling).</summary>
            string Settled()
            {
                // Takes the snapshot only after a one-second pause, so ReadLine can compare it
                // with the snapshot taken just before and learn whether anything was printed in
                // between.
                Thread.Sleep(1000);
                lock (output)
                    return output.ToString();
            }

            public override string ReadLine()
            {
                // Each call uses up one step; with none left it returns null, TextReader's
                // end-of-input value.
                if (steps.Count == 0)
                    return null;
                var (wait, command) = steps.Dequeue();
                // Polls every 200 ms for up to 60 s. The deadline is fixed when the step is
                // dequeued, so the one-second settle checks count against it as well.
                for (var deadline = DateTime.Now.AddSeconds(60); DateTime.Now < deadline; Thread.Sleep(200))
                {
                    string screen;
                    lock (output)
                        screen = output.ToString();
                    // Both checks are needed: the awaited text alone can appear while a page is
                    // still printing. If a list adds a row during the pause, the equality fails
                    // and the loop polls again, so the command is only built from a screen that
                    // stayed the same.
                    if (screen.Contains(wait) && screen == Settled())
                        return command(screen);
                }
                // If the screen never settles with the text within the deadline, the reader gives
                // up and returns the command the scripts end with, so the test reaches its
                // assertions instead of hanging.
                return "quit";
            }
        }

        /// <summary>
        /// Takes the last match, so when a text appears on several screens the number comes from
        /// the newest one. Other text may precede the searched text on the same row, but no newline
        /// or further #. For example, "#12 Bob | read mail abc" searched for "read mail abc" yields
        /// "12". Last() throws when nothing matches, failing the test.
        /// </summary>
        static string Number(string screen, string text) => Regex.Matches(screen, @"#(\d+) [^\n#]*" + Regex.Escape(text)).Last().Groups[1].Value;

        /// <summary>
        /// Returns the PFX bytes of a client certificate PKIHelper generates for the account,
        /// protected by "pfx-pass", which the callers pass back when importing it; the assertion
        /// fails the test if generation returns false.
        /// </summary>
        static byte[] SelfSignedPfx(string account)
        {
            byte[] pfx = null;
            string subject = null;
            Assert.True(PKIHelper.GenerateClientCertByMyself(account, "pfx-pass", ref pfx, ref subject, EncryptionAg.RSA2048));
            return pfx;
        }

        [Fact]
        public void AMailSentInOpensWithItsHeaderBodyAndAttachmentAndRepliesToItsSender()
        {
            // A fresh GUID in the subject tells this mail apart from any others left in the shared
            // mailbox, and Number finds its row by it.
            var subject = "read mail " + Guid.NewGuid().ToString("N");
            var mail = new MimeMessage();
            mail.From.Add(new MailboxAddress("Bob", "bob@example.test"));
            mail.To.Add(new MailboxAddress("Grace", "grace@example.test"));
            mail.Subject = subject;
            var body = new BodyBuilder { HtmlBody = "<p>First line</p><p>Second &amp; last</p>" };
            body.Attachments.Add("notes.txt", System.Text.Encoding.UTF8.GetBytes("attachment text"));
            mail.Body = body.ToMessageBody();
            // The mail is delivered before the app is started, so it is already on the server when
            // the inbox is first listed.
            using (var smtp = new MailKit.Net.Smtp.SmtpClient { CheckCertificateRevocation = false })
            {
                // Implicit TLS on port 465; MAIL_TEST_HOST overrides the loopback default.
                smtp.Connect(Environment.GetEnvironmentVariable("MAIL_TEST_HOST") ?? "127.0.0.1", 465, true);
                smtp.Authenticate("bob@example.test", "bob-pass-2");
                smtp.Send(mail);
                smtp.Disconnect(true);
            }
            CommonHelpersTests.InitApp();
            // Priority carries the account's password, the same value the SMTP login of the test
            // accounts uses.
            var account = new MailAccountModel { MailAccount = "grace@example.test", UserName = "grace@example.test", NickName = "Grace", Priority = "grace-pass-7", IsDefault = true, AlgType = CertAlgType.RSA };
            // The final null is the old account to replace, which here is none; the assertion
            // stops the test if storing the account and its two servers fails.
            Assert.True(AccountHelper.SaveAccountAndMailServerInfo(account,
                new MailServerInfo { MailAccount = account.MailAccount, ServerType = MailProtocolType.IMAP, ServerName = "127.0.0.1", ServerPort = 993, SecOption = SSLTypeEnum.SSL },
                new MailServerInfo { MailAccount = account.MailAccount, ServerType = MailProtocolType.SMTP, ServerName = "127.0.0.1", ServerPort = 465, SecOption = SSLTypeEnum.SSL }, null));

            var output = new StringWriter();
            // In order, the steps open the mail by its subject row and tap the attachment row,
            // whose label starts with "notes.txt (". Once the open line is printed, they tap the
            // [Actions] row and answer Reply. They end when the reply page's header is on screen.
            Program.Start(() => new App(), new ScreenReader(output,
                (subject, s => "item #" + Number(s, subject)),
                ("notes.txt (", s => "tap #" + Number(s, "notes.txt (")),
                ("* open notes.txt", s => "tap #" + Number(s, "[Actions]")),
                ("[Reply]", s => "answer Reply"),
                ("(WriteEmailPage) ==", s => "quit")), output);
            var screen = output.ToString();

            Assert.Contains("== " + subject + " (MailDetailPage) ==\n", screen);
            Assert.Contains("From: Bob<bob@example.test>\nTo: Grace\nSubject: " + subject + "\n", screen);
            // The HTML paragraphs come out as separate lines with the &amp; entity decoded, and
            // the encryption status line comes before the body.
            Assert.Contains("The mail is not encrypted\nFirst line\nSecond & last\nAttachments:\n", screen);
            Assert.Matches(@"\* open notes.txt: (.*)\n", screen);
            // The open line prints a file path; reading that file back checks the saved
            // attachment's content, not just its name.
            Assert.Equal("attachment text", File.ReadAllText(Regex.Match(screen, @"\* open notes.txt: (.*)\n").Groups[1].Value));
            // Walks the page tree as it stands after the script ends: the flyout's detail, that
            // tabbed page's current tab, then the top of its navigation stack, which must be the
            // reply page.
            var write = (WriteEmailPage)((NavigationPage)((TabbedPage)((FlyoutPage)Application.Current.MainPage).Detail).CurrentPage).CurrentPage;
            Assert.Equal(WriteMailType.Reply, write.WriteMailType);
            Assert.Contains("bob@example.test", write.OriginMailDetailModel.MailFrom);
            // The reply subject is built from the original mail's subject with the reply prefix in
            // front.
            Assert.Equal("RE: " + subject, write.GetInternationalOptionsReply(write.OriginMailDetailModel.Subject));
        }

        [Fact]
        public void AnEncryptedMailNotSignedReadsAsEncrypted()
        {
            CommonHelpersTests.InitApp();
            // The default account is set directly on CurrentApp instead of being stored; this
            // resolve needs no server.
            CurrentApp.DefaultAccountModel = new MailAccountModel { MailAccount = "grace@example.test" };
            var context = new CustomTemporarySecureMimeContext();
            // The context now holds the recipient's private key, so the encryption made to its
            // certificate can be reversed while resolving.
            context.Import(new MemoryStream(SelfSignedPfx("grace@example.test")), "pfx-pass");
            var recipient = new CmsRecipient(context.GetEncryptCertificates().First());
            var message = new MimeMessage { Body = ApplicationPkcs7Mime.Encrypt(context, new CmsRecipientCollection { recipient }, new TextPart("plain") { Text = "secret" }) };
            // The reading account goes to the constructor and the sender address is set
            // separately, since the message carries no From header.
            var resolved = new ResolveMailModel("grace@example.test") { SenderMailAddress = "heidi@example.test" };

            // ResolveInComing selects resolving a received mail. The context holding the key is
            // passed, so decryption can succeed, while there is no signature to verify.
            ResolveMailHelper.ResolveMail(message, resolved, new List<MimeEntity>(), ResolveMailStatus.ResolveInComing, context);
            var page = new MailDetailPage(new MailDetailModel { MailAccount = "grace@example.test", MailFrom = "heidi@example.test" }, message.Body) { ResolveModel = resolved };

            // Encrypted but unsigned gives EncryptedNotVerify, and the page maps that result to
            // the encrypted-content resource string.
            Assert.Equal(ResolveMailResult.EncryptedNotVerify, resolved.ResolveResult);
            Assert.Equal(AppResource.邮件内容已加密, page.GetEncryptDescription(resolved.ResolveResult));
        }

        [Fact]
        public void AMailSignedByAnUnknownCertificateIsIntactFromASignerNotTrusted()
        {
            CommonHelpersTests.InitApp();
            // The signer's certificate is self-signed and issued for the sender address, so no
            // chain leads to a known issuer.
            var signer = new CmsSigner(new MemoryStream(SelfSignedPfx("heidi@example.test")), "pfx-pass");
            var context = new CustomTemporarySecureMimeContext();
            var message = new MimeMessage { Body = MultipartSigned.Create(context, signer, new TextPart("plain") { Text = "signed text" }) };
            var resolved = new ResolveMailModel("grace@example.test") { SenderMailAddress = "heidi@example.test" };

            // A new, empty context is given to the resolve, so the signer's certificate is unknown
            // there. The signature still verifies, giving NormalSigned, while the certificate
            // level maps to the untrusted description.
            ResolveMailHelper.ResolveMail(message, resolved, new List<MimeEntity>(), ResolveMailStatus.ResolveInComing, new CustomTemporarySecureMimeContext());

            Assert.Equal(ResolveMailResult.NormalSigned, resolved.ResolveResult);
            Assert.Equal(AppResource.证书不可信, MailCertHelper.GetCertLevelDescription(resolved.CertLevel, "", "", "", ""));
        }

        [Fact]
        public void ASignedMailResolvedKeepsItsSignersCertificateToEncryptTo()
        {
            CommonHelpersTests.InitApp();
            // as the stand-in's CA issues it: the address in the subject and a subject key
            // identifier; and as other CAs may: with no subject key identifier
            foreach (var withKeyId in new[] { true, false })
            {
                // A new random address each round, so the certificate looked up below can only be
                // the one this round's resolve stored.
                var heidi = "signer" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@example.test";
                using var key = System.Security.Cryptography.RSA.Create(2048);
                // The address is in both CN and E, signed with SHA-256 and PKCS#1 v1.5 padding.
                var request = new CertificateRequest("CN=" + heidi + ", E=" + heidi, key, System.Security.Cryptography.HashAlgorithmName.SHA256, System.Security.Cryptography.RSASignaturePadding.Pkcs1);
                // Only the first round adds a subject key identifier, so the lookup is checked
                // both with and without one.
                if (withKeyId)
                    request.CertificateExtensions.Add(new X509SubjectKeyIdentifierExtension(request.PublicKey, false));
                // Valid from a day back to a year ahead, so the mail dated now falls well inside
                // the validity period.
                var pfx = request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(1)).Export(X509ContentType.Pfx, "pfx-pass");
                var signer = new CmsSigner(new MemoryStream(pfx), "pfx-pass");
                // ApplicationPkcs7Mime.Sign makes an opaque signed part, with the content and the
                // signer's certificate inside one PKCS#7 structure.
                var message = new MimeMessage { Body = ApplicationPkcs7Mime.Sign(new CustomTemporarySecureMimeContext(), signer, new TextPart("plain") { Text = "signed text" }) };
                var resolved = new ResolveMailModel("grace@example.test") { SenderMailAddress = heidi, MailDate = DateTime.UtcNow };

                ResolveMailHelper.ResolveMail(message, resolved, new List<MimeEntity>(), ResolveMailStatus.ResolveInComing, new CustomTemporarySecureMimeContext());
                // Looks up stored certificates for the given address; the out value lists
                // addresses for which none was found.
                var certs = CertHelper.GetLocalRecipientsCers(new Dictionary<string, string> { { heidi, "Heidi" } }, null, CertAlgType.RSA, out var missing);

                // Exactly one certificate must be found, byte for byte the signer's, which shows
                // the resolve stored it under the sender address.
                Assert.Equal(signer.Certificate.GetEncoded(), Assert.Single(certs).Raw);
                Assert.Empty(missing);
            }
        }

    }
}
