/*
 * Sets up one account's certificates directly in the store and checks how the app treats them. P12
 * builds an RSA certificate, either issued by the CA in ca.pfx or self-signed. InstallServerCert
 * stores it through CertificatePCL as a normal default server certificate. The first test starts
 * the app, waits for the certificate status text, then expects the CA-issued encryption
 * certificate to keep its use and the self-signed signing one to become disabled with level
 * NotTrust. The second installs two CA-issued encryption certificates and expects the later one as
 * the local default. The third imports a self-signed .p12 and expects it to sign a message.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using Branenor.Portable.Business;
using Branenor.Portable.Common.Enum;
using Branenor.Portable.Common.Enum.Mail;
using Branenor.Portable.Dependencies;
using Branenor.Portable.Helper;
using Branenor.Portable.Model;
using Branenor.Portable.Res;
using Branenor.Portable.ViewModel;
using MimeKit;
using MimeKit.Cryptography;
using X509KeyUsageFlags = System.Security.Cryptography.X509Certificates.X509KeyUsageFlags;
using Rentetra.Certificate;
using Rentetra.Comm;
using Rentetra.Helper;
using Rentetra.Host;
using Rentetra.SDK.Enum;
using Xunit;

namespace Rentetra.Tests
{
    /// <summary>
    /// The account's own certificates: the check of the defaults at the start (CheckDefaultCertStatus)
    /// against the API stand-in's CA, which this machine trusts (.ci/apica), and an imported .p12 as
    /// the signing certificate of the write page.
    /// </summary>
    [Collection("Api")]
    public class CertLevelTests : IDisposable
    {
        /// <summary>
        /// Used as subject e-mail, common name, SAN and account address, so every certificate here
        /// matches the account.
        /// </summary>
        const string Email = "kim@example.test";
        /// <summary>
        /// The export password of every P12 and the password passed back to each import.
        /// </summary>
        const string Password = "p12-pass";
        readonly ApiServerFixture fixture;

        public CertLevelTests(ApiServerFixture fixture)
        {
            this.fixture = fixture;
        }

        /// <summary>
        /// Runs after each test, since xUnit disposes every test's instance.
        /// </summary>
        public void Dispose() => CommonHelpersTests.ForgetApp();

        /// <summary>A .p12 of a mail protection certificate for Email, issued by issuer, or self-signed when it is null.</summary>
        static byte[] P12(X509Certificate2 issuer, DateTimeOffset notAfter)
        {
            // Disposed when the method returns; the exported bytes already carry the key.
            using var key = RSA.Create(2048);
            var subject = new X500DistinguishedNameBuilder();
            subject.AddEmailAddress(Email);
            subject.AddCommonName(Email);
            var request = new CertificateRequest(subject.Build(), key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            var san = new SubjectAlternativeNameBuilder();
            san.AddEmailAddress(Email);
            request.CertificateExtensions.Add(san.Build());
            request.CertificateExtensions.Add(new X509KeyUsageExtension(X509KeyUsageFlags.DigitalSignature | X509KeyUsageFlags.KeyEncipherment, true));
            request.CertificateExtensions.Add(new X509EnhancedKeyUsageExtension(new OidCollection { new Oid("1.3.6.1.5.5.7.3.4") }, false));
            // CreateSelfSigned already holds the private key. The issued branch needs
            // CopyWithPrivateKey because Create with an issuer returns the public certificate
            // only. Validity starts now and ends at notAfter.
            using var cert = issuer == null ? request.CreateSelfSigned(DateTimeOffset.UtcNow, notAfter)
                : request.Create(issuer, DateTimeOffset.UtcNow, notAfter, RandomNumberGenerator.GetBytes(16)).CopyWithPrivateKey(key);
            return cert.Export(X509ContentType.Pkcs12, Password);
        }

        /// <summary>Stored as ServerCertInstaller stores the stand-in's certificates, the default for use.</summary>
        static CertificateInfo InstallServerCert(byte[] p12, CertUsableType use)
        {
            // CertOptionUseType and CertUse both get use. The info is passed by ref and then
            // returned, and callers read its SerialNumber.
            var info = new CertificateInfo { CertAccount = Email, CertSoucreType = CertSourceType.ServerIssued, CertOptionUseType = use, CertUse = use, IsMatchMail = true, IsDelaultServerCert = true, Status = CertStatusType.Normal, AlgType = CertAlgType.RSA };
            Assert.True(CertificatePCL.ImportCertificateForServer(p12, "key-store-pass", Password, ref info));
            return info;
        }

        /// <summary>
        /// Used as an issuer in request.Create, so ca.pfx must hold the CA's private key. It is
        /// loaded with a null password.
        /// </summary>
        internal static X509Certificate2 StandInCa(ApiServerFixture fixture) => X509CertificateLoader.LoadPkcs12FromFile(Path.Combine(fixture.DataDir, "ca.pfx"), null);

        static void SaveAccount()
        {
            // Priority gets "kim-pass-11". Both servers point at 127.0.0.1.
            var account = new MailAccountModel { MailAccount = Email, NickName = "kim", Priority = "kim-pass-11", IsDefault = true, AlgType = CertAlgType.RSA };
            Assert.True(AccountHelper.SaveAccountAndMailServerInfo(account,
                new MailServerInfo { MailAccount = Email, ServerType = MailProtocolType.IMAP, ServerName = "127.0.0.1", ServerPort = 9, SecOption = SSLTypeEnum.SSLTls },
                new MailServerInfo { MailAccount = Email, ServerType = MailProtocolType.SMTP, ServerName = "127.0.0.1", ServerPort = 9, SecOption = SSLTypeEnum.SSLTls }, null));
        }

        [Fact]
        public void AtTheStartAGoodEncryptionCertificateStaysInUseAndAnUntrustedSigningOneIsDisabledWithItsAlert()
        {
            CommonHelpersTests.InitApp();
            SaveAccount();
            // Only the encryption certificate chains to the CA. The signing one is self-signed,
            // which the check should reject.
            var encrypt = InstallServerCert(P12(StandInCa(fixture), DateTimeOffset.UtcNow.AddYears(1)), CertUsableType.Encryption);
            var sign = InstallServerCert(P12(null, DateTimeOffset.UtcNow.AddYears(1)), CertUsableType.Signion);

            // The mailbox opens and MailIndex runs the check 3 s later; the encryption certificate first.
            var output = new StringWriter();
            // "quit" is held back until the certificate status text appears in the output, which
            // the callback reads under the writer's lock.
            Program.Start(() => new App(), new PagesTests.Commands(() => { lock (output) return output.ToString().Contains(AppResource.检测证书状态); }, new[] { "quit" }, 60000), output);

            // The alert text is the two resource strings joined by ", ".
            Assert.Contains(AppResource.签名证书不可信 + ", " + AppResource.是否重新设置, output.ToString());
            Assert.DoesNotContain(AppResource.加密证书不可信, output.ToString());
            var bll = BusinessFactory.GetInstance<CertificateBLL>();
            // The encryption certificate keeps its use: the CA-issued one is not touched.
            Assert.Equal(CertUsableType.Encryption, bll.GetBySerialNum(Email, encrypt.SerialNumber).CertUse);
            var disabled = bll.GetBySerialNum(Email, sign.SerialNumber);
            Assert.Equal(CertUsableType.disable, disabled.CertUse);
            // CertLevel is stored as an int, so the enum value is cast for the comparison.
            Assert.Equal((int)RecLevelType.NotTrust, disabled.CertLevel);
        }

        [Fact]
        public void ANewerServerEncryptionCertificateBecomesTheDefault()
        {
            CommonHelpersTests.InitApp();
            SaveAccount();
            var older = P12(StandInCa(fixture), DateTimeOffset.UtcNow.AddYears(1));
            // Both certificates start at DateTimeOffset.UtcNow. X.509 validity times hold whole
            // seconds, so this pause keeps the two start times apart.
            Thread.Sleep(1100);
            var newer = P12(StandInCa(fixture), DateTimeOffset.UtcNow.AddYears(1));
            // Installed oldest first with the same flags, so only their ages tell them apart.
            foreach (var p12 in new[] { older, newer })
                Assert.True(ServerCertInstaller.InstallEncryptCert(Email, Convert.ToBase64String(p12), Password, CertAlgType.RSA, CertStatusType.Normal, false, true, true, false));

            // Raw DER bytes are compared, so only the exact newer certificate passes.
            var expected = X509CertificateLoader.LoadPkcs12(newer, Password).RawData;
            Assert.Equal(expected, BusinessFactory.GetInstance<CertificateBLL>().GetLocalDefaultEncryCert(Email, CertAlgType.RSA).Raw);
        }

        [Fact]
        public void AnImportedP12SignsTheNextSignedMailInsteadOfTheStandInsCertificate()
        {
            CommonHelpersTests.InitApp();
            // Only the address is set; no account or server rows are saved here.
            CurrentApp.DefaultAccountModel = new MailAccountModel { MailAccount = Email };
            var standIn = InstallServerCert(P12(StandInCa(fixture), DateTimeOffset.UtcNow.AddYears(1)), CertUsableType.Signion);
            // A .p12 that ends before the stand-in's certificate, imported as Certificate management does.
            var path = Path.Combine(Path.GetTempPath(), "kim-" + Guid.NewGuid().ToString("N") + ".p12");
            // Self-signed and valid for 30 days.
            File.WriteAllBytes(path, P12(null, DateTimeOffset.UtcNow.AddDays(30)));
            new InstallP12Helper(null, path, null, Email).InstallPfx(Password, "kim.p12");
            var bll = BusinessFactory.GetInstance<CertificateBLL>();
            // Polls every 300 ms, up to 30 s, until the imported row appears next to the earlier
            // one.
            for (var until = DateTime.Now.AddSeconds(30); bll.GetAllByMailAccount(Email).Count < 2 && DateTime.Now < until;)
                Thread.Sleep(300);
            // The imported row is the one whose serial differs from the CA-issued certificate's.
            var imported = bll.GetAllByMailAccount(Email).Single(c => c.SerialNumber != standIn.SerialNumber);

            // The write page's signing certificate signs the mail as the send does.
            var signCert = CertHelper.GetSignCert(Email, CertAlgType.RSA);
            var message = new MimeMessage { Body = new TextPart("plain") { Text = "signed by the import" } };
            SmtpHelper.MailSign(signCert, null, signCert, null, message, DigestAlgorithmType.Sha256, false, Rentetra.Sectigo.SectigoAdapter.GetSignerWithV5);

            // Verify needs the body to be an ApplicationPkcs7Mime, so MailSign must have replaced
            // Body. Single fails unless there is exactly one signature.
            var signature = ((ApplicationPkcs7Mime)message.Body).Verify(new TemporarySecureMimeContext(), out _).Single();
            // The signer's DER encoding must equal the imported row's Raw bytes.
            Assert.Equal(imported.Raw, ((SecureMimeDigitalCertificate)signature.SignerCertificate).Certificate.GetEncoded());
        }
    }
}
