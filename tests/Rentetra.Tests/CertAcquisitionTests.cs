/*
 * Drives the app through Program.Start with scripted input and checks the certificates it ends up
 * holding for one account. The first test types the address and password, taps through, and holds
 * back its last command until the mail list shows and CertificateBLL has at least two normal
 * server certificates. It then opens IdentityDetailPage and checks that each certificate chains to
 * ca.pem from the fixture's DataDir. The second test saves the account directly, creates an RSA
 * .p12 signed by StandInCa and installs it with InstallP12Helper. It then reads the result back
 * from CertificateChoose's list and from CertPublicKeyBLL. Both tests share the "Api" collection's
 * ApiServerFixture.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using Branenor.Portable.Business;
using Branenor.Portable.Common.Enum;
using Branenor.Portable.Common.Enum.Mail;
using Branenor.Portable.Model;
using Branenor.Portable.Res;
using Branenor.Portable.ViewModel;
using Rentetra.Comm;
using Rentetra.Helper;
using Rentetra.Host;
using Rentetra.SDK.Enum;
using Rentetra.Views;
using Xamarin.Forms;
using Xunit;

namespace Rentetra.Tests
{
    /// <summary>
    /// The account's certificates as the app gets them: logged in with address and password only
    /// (the app's own server guess), it holds a signing and an encryption certificate of the API
    /// stand-in's CA; a .p12 imported in Certificate management is listed as its signing certificate.
    /// </summary>
    [Collection("Api")]
    public class CertAcquisitionTests : IDisposable
    {
        /// <summary>
        /// The one address both tests use: the typed login, ServerCerts, the saved account and the
        /// generated certificate's subject and SAN must all name it, or the lookups find nothing.
        /// </summary>
        const string Email = "grace@example.test";
        /// <summary>
        /// Gives DataDir, the directory from which ca.pem and, through StandInCa, ca.pfx are read.
        /// </summary>
        readonly ApiServerFixture fixture;

        public CertAcquisitionTests(ApiServerFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>
        /// xUnit builds a new instance for each test and disposes it afterwards, so ForgetApp runs
        /// once after every test.
        /// </summary>
        public void Dispose() => CommonHelpersTests.ForgetApp();

        /// <summary>Piped commands; the last one waits (two minutes at most) until done says so.</summary>
        class WaitingReader : TextReader
        {
            /// <summary>
            /// Filled once in the constructor and drained by ReadLine, one line per call in the
            /// given order.
            /// </summary>
            readonly Queue<string> lines;
            readonly Func<bool> done;

            public WaitingReader(Func<bool> done, params string[] lines)
            {
                this.done = done;
                this.lines = new Queue<string>(lines);
            }

            /// <summary>
            /// Earlier lines come back at once. When only the last line is left, it polls done
            /// every 500 ms and returns that line when done is true or two minutes have passed.
            /// Once the queue is empty it returns null, which a TextReader uses to mean end of
            /// input. Example: with five lines, the first four return at once and the fifth waits.
            /// </summary>
            public override string ReadLine()
            {
                for (var until = DateTime.Now.AddMinutes(2); lines.Count == 1 && !done() && DateTime.Now < until;)
                    Thread.Sleep(500);
                return lines.Count > 0 ? lines.Dequeue() : null;
            }
        }

        /// <summary>
        /// A plain substring test over everything written so far, done under a lock on the writer
        /// object itself.
        /// </summary>
        static bool Shown(StringWriter output, string text)
        {
            lock (output)
                return output.ToString().Contains(text);
        }

        /// <summary>
        /// Counts only rows with Status Normal, so certificates in any other status don't satisfy
        /// the wait for two certificates.
        /// </summary>
        static List<CertificateInfo> ServerCerts() => BusinessFactory.GetInstance<CertificateBLL>().GetAllServerCerts(Email)
            .Where(c => c.Status == CertStatusType.Normal).ToList();

        [Fact]
        public void LoginWithAddressAndPasswordGetsSigningAndEncryptionCertificatesOfTheStandInCa()
        {
            CommonHelpersTests.InitApp();
            var output = new StringWriter();
            // The commands are handed out one per ReadLine. The last one, "quit", waits until the
            // mail list marker is in the output and two normal server certificates exist.
            Program.Start(() => new App(), new WaitingReader(() => Shown(output, "(MailList) ==") && ServerCerts().Count >= 2,
                "type #2 " + Email, "type #3 grace-pass-7", "tap #6", "tap #5", "quit"), output);

            // The whole output is the failure message, so a failed run shows what the app printed.
            Assert.True(Shown(output, "(MailList) =="), output.ToString());
            var certs = ServerCerts();
            // Contains only requires both uses to be present; further certificates don't fail the
            // test.
            Assert.Contains(certs, c => c.CertOptionUseType == CertUsableType.Signion);
            Assert.Contains(certs, c => c.CertOptionUseType == CertUsableType.Encryption);
            // IdentityDetailPage as QRCodeScanPage opens it (a V2Request code): its query is signed by the account's certificate.
            var identity = new Rentetra.Identity.Views.IdentityDetailPage(0, false);
            ((IPageController)identity).SendAppearing();
            // Polls every 300 ms for up to 30 s until a Label anywhere under the page contains
            // AppResource.身份未认证.
            for (var until = DateTime.Now.AddSeconds(30); !Descendants(identity).OfType<Label>().Any(l => l.Text?.Contains(AppResource.身份未认证) == true) && DateTime.Now < until;)
                Thread.Sleep(300);
            var texts = Descendants(identity).OfType<Label>().Select(l => l.Text).ToList();
            Assert.True(texts.Any(t => t?.Contains(AppResource.身份未认证) == true), string.Join("\n", texts));
            // The CA that the certificates are checked against.
            var ca = X509Certificate2.CreateFromPem(File.ReadAllText(Path.Combine(fixture.DataDir, "ca.pem")));
            // Raw holds the stored certificate bytes, which are loaded here as X509Certificate2.
            foreach (var cert in certs.Select(c => X509CertificateLoader.LoadCertificate(c.Raw)))
            {
                using var chain = new X509Chain();
                // CustomRootTrust with only ca in CustomTrustStore anchors the chain to that CA
                // instead of the machine store. NoCheck keeps Build from depending on revocation
                // lookups.
                chain.ChainPolicy.TrustMode = X509ChainTrustMode.CustomRootTrust;
                chain.ChainPolicy.CustomTrustStore.Add(ca);
                chain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
                Assert.True(chain.Build(cert));
            }
        }

        [Fact]
        public void AnImportedP12IsListedAsTheSigningCertificate()
        {
            CommonHelpersTests.InitApp();
            // Priority gets the same string that the other test types into the password field.
            var account = new MailAccountModel { MailAccount = Email, NickName = "grace", Priority = "grace-pass-7", IsDefault = true, AlgType = CertAlgType.RSA };
            Assert.True(AccountHelper.SaveAccountAndMailServerInfo(account,
                new MailServerInfo { MailAccount = Email, ServerType = MailProtocolType.IMAP, ServerName = "127.0.0.1", ServerPort = 9, SecOption = SSLTypeEnum.SSLTls },
                new MailServerInfo { MailAccount = Email, ServerType = MailProtocolType.SMTP, ServerName = "127.0.0.1", ServerPort = 9, SecOption = SSLTypeEnum.SSLTls }, null));
            // Reads a single "quit", so the app starts once and then returns before the
            // certificate is installed.
            Program.Start(() => new App(), new StringReader("quit\n"), new StringWriter());
            // A new GUID in the name (format "N", 32 hex digits) keeps repeated runs from
            // colliding in the shared temp directory.
            var path = Path.Combine(Path.GetTempPath(), "grace-" + Guid.NewGuid().ToString("N") + ".p12");
            using (var key = RSA.Create(2048))
            {
                var subject = new X500DistinguishedNameBuilder();
                subject.AddEmailAddress(Email);
                subject.AddCommonName("grace");
                var request = new CertificateRequest(subject.Build(), key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
                var san = new SubjectAlternativeNameBuilder();
                san.AddEmailAddress(Email);
                request.CertificateExtensions.Add(san.Build());
                // Critical key usage allowing both signing and key encipherment.
                request.CertificateExtensions.Add(new X509KeyUsageExtension(X509KeyUsageFlags.DigitalSignature | X509KeyUsageFlags.KeyEncipherment, true));
                request.CertificateExtensions.Add(new X509EnhancedKeyUsageExtension(new OidCollection { new Oid("1.3.6.1.5.5.7.3.4") }, false));
                request.CertificateExtensions.Add(new X509SubjectKeyIdentifierExtension(request.PublicKey, false));
                // Issued by the stand-in's CA: the check MailIndex runs 3 s after the start disables an untrusted one.
                using var ca = CertLevelTests.StandInCa(fixture);
                // Sixteen random bytes form the serial number. Create with an issuer certificate
                // returns the certificate without a private key, so CopyWithPrivateKey attaches it
                // before export.
                using var cert = request.Create(ca, DateTimeOffset.UtcNow, DateTimeOffset.UtcNow.AddYears(1), RandomNumberGenerator.GetBytes(16)).CopyWithPrivateKey(key);
                // The same password is passed to InstallPfx below.
                File.WriteAllBytes(path, cert.Export(X509ContentType.Pkcs12, "p12-pass"));
            }

            // As CertificateDialog installs the file tapped, then Certificate management shows its list.
            new InstallP12Helper(null, path, null, Email).InstallPfx("p12-pass", "grace.p12");
            // Stops as soon as a default RSA signing certificate exists, or after 30 s; a miss
            // then shows up in the assertions below.
            for (var until = DateTime.Now.AddSeconds(30); BusinessFactory.GetInstance<CertificateBLL>().GetDefaultSignCert(Email, CertAlgType.RSA) == null && DateTime.Now < until;)
                Thread.Sleep(300);
            var page = new CertificateChoose(CurrentApp.DefaultAccountModel);
            // The collection is taken before SendAppearing, and the loop below watches that same
            // collection. The cast fails if ItemsSource is not an
            // ObservableCollection<CertificateModel>.
            var list = (ObservableCollection<CertificateModel>)Descendants(page).OfType<ListView>().Single().ItemsSource;
            ((IPageController)page).SendAppearing();
            for (var until = DateTime.Now.AddSeconds(30); !list.Any() && DateTime.Now < until;)
                Thread.Sleep(300);

            // Single also fails when more than one certificate is listed.
            var imported = Assert.Single(list);
            Assert.Equal(CertSourceType.Imported, imported.CertSoucreType);
            // The generated certificate allows both signing and key encipherment, and the listed
            // use reflects both.
            Assert.Equal(CertUsableType.SignionAndEncryption, imported.CertUse);
            // and its public certificate is the one a mail encrypted to oneself is looked up by
            Assert.Equal(imported.SerialNumber, BusinessFactory.GetInstance<CertPublicKeyBLL>().GetCertByEmail(Email, CertAlgType.RSA)?.SerialNumber);
        }

        /// <summary>
        /// Depth-first: each logical child comes right before its own descendants, down the whole
        /// tree.
        /// </summary>
        static IEnumerable<Element> Descendants(Element element) =>
            ((IElementController)element).LogicalChildren.SelectMany(child => new[] { child }.Concat(Descendants(child)));
    }
}
