/*
 * Runs the client's service classes against a local API server process that one fixture starts for
 * the whole Api collection. The fixture starts the server on a free loopback port and waits for
 * its first output line. It then fills the client's static state: server lists, device, device
 * certificate, and an account whose certificate the server signs. Every test talks to that one
 * server and shares its data and this static state, so tests that change the user's key or the
 * server list put them back in finally blocks. xUnit runs the tests of one collection one at a
 * time, and this sharing relies on that.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Branenor.Portable.Common;
using Branenor.Portable.Helper;
using Branenor.Portable.ViewModel;
using Branenor.Server.PKI;
using Branenor.Server.Common;
using Branenor.Server.Service;
using Branenor.Server.Service.Identity;
using Rentetra.SDK.Model;
using Rentetra.SDK.Request.NewCert;
using Xunit;

namespace Rentetra.Tests
{
    /// <summary>
    /// Starts the API stand-in (stubs/ApiServer) on a free loopback port, points the client's
    /// server list at it through RENTETRA_API_SERVERS, and gives the client a device
    /// certificate and an account key signed by the stand-in's CA, as the app's start does.
    /// </summary>
    public class ApiServerFixture : IDisposable
    {
        /// <summary>
        /// The account every test acts as; it is also the CN of the CSR and the address of the PKI
        /// record request.
        /// </summary>
        public const string Email = "user@example.test";
        public string BaseAddress { get; }
        /// <summary>
        /// Unique per fixture run. It is handed to the server as APISERVER_DATA, tests read ca.pem
        /// from it and write unsafe.txt into it, and Dispose deletes it recursively.
        /// </summary>
        public string DataDir { get; } = Path.Combine(Path.GetTempPath(), "apiserver-" + Guid.NewGuid().ToString("N"));
        public X509Certificate2 UserCert { get; }
        readonly Process server;

        public ApiServerFixture()
        {
            var port = FreePort();
            BaseAddress = "http://127.0.0.1:" + port;
            // The server's build output is found by swapping the test project's folder for the
            // server's in this output path, so ".../tests/Rentetra.Tests/bin/Debug/..." becomes
            // ".../stubs/ApiServer/bin/Debug/...".
            var dll = Path.Combine(AppContext.BaseDirectory.Replace("tests/Rentetra.Tests", "stubs/ApiServer"), "ApiServer.dll");
            // Standard output is redirected so the ready line can be read below; redirection and
            // the Environment setting need UseShellExecute off.
            var start = new ProcessStartInfo("dotnet", $"\"{dll}\" {port}") { RedirectStandardOutput = true, UseShellExecute = false };
            start.Environment["APISERVER_DATA"] = DataDir;
            server = Process.Start(start);
            // ReadLine blocks until the server writes its first line, so no request is sent before
            // it listens. If the process dies first, ReadLine gives null and the fixture fails
            // here.
            Assert.Contains("listening", server.StandardOutput.ReadLine());

            // The variable is set before GetServers runs, so both lists below are built from this
            // address.
            Environment.SetEnvironmentVariable(ApiServerPath.ApiServersVariable, BaseAddress);
            // As Client's static constructor and App.OnStart do, in case another test ran them first.
            Client.ApiServers = ApiServerPath.GetServers();
            Client.ApiServersCDN = ApiServerPath.GetServers();
            Client.ApiBaseAddress = null;
            Client.ChangeServer();
            // This DeviceNo is also the CN of the device certificate below, and the random test
            // filters records on it.
            Runtime.Device = new DeviceModel { DeviceNo = "device-0001", Platform = Rentetra.SDK.Enum.Platform.Android, Brand = "test", Model = "test", Name = "test" };
            using (var deviceKey = RSA.Create(2048))
            {
                // Valid from a day back, so a small clock difference does not make the certificate
                // not yet valid.
                var deviceCert = new CertificateRequest("CN=device-0001", deviceKey, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1)
                    .CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(1));
                DeviceCert.DeviceCertPassword = "device-pass";
                // The password is set first because the PKCS#12 export is protected with it, and a
                // later reader needs the same value.
                DeviceCert.DeviceCertRaw = deviceCert.Export(X509ContentType.Pkcs12, DeviceCert.DeviceCertPassword);
            }
            using (var userKey = RSA.Create(2048))
            {
                UserCert = RequestSignCert(userKey);
                // UserCert comes from certificate PEM alone and holds no private key, so the key
                // is handed over as PEM text and outlives the disposed RSA object.
                ActionUser.SetUser(Email, UserCert.SerialNumber, UserCert.ExportCertificatePem(), userKey.ExportRSAPrivateKeyPem());
            }
        }

        /// <summary>
        /// The V1 sign certificate as VerifyServerProcess and RsaSignCertRequestor ask for it: the
        /// VS record's v_random, then a CSR of the account's key.
        /// </summary>
        public static X509Certificate2 RequestSignCert(RSA key)
        {
            var csr = new CertificateRequest("CN=" + Email, key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1).CreateSigningRequestPem();
            // Status "0" is the only answer the test accepts. The record's v_random then ties the
            // CSR to this request.
            var record = PKIService.GoToPKIForRecord(Email, "signature", "public-key", out string errmsg);
            Assert.Equal("0", record.status);
            var response = CertNewService.GetRsaSignCert(Email, new V1SignRSAGetRequest { csr = csr, v_random = record.v_random });
            Assert.Null(response.ErrorMsg);
            // PFX is parsed as PEM here, so it carries PEM text despite its name.
            return X509Certificate2.CreateFromPem(response.CertModel.PFX);
        }

        static int FreePort()
        {
            // Binding port 0 lets the OS pick a free port. Stop releases it so the server process
            // can bind the same number.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public void Dispose()
        {
            // WaitForExit after Kill makes sure the process no longer holds files in DataDir
            // before the recursive delete.
            server.Kill();
            server.WaitForExit();
            Directory.Delete(DataDir, true);
        }
    }

    /// <summary>
    /// Through ICollectionFixture, one ApiServerFixture is built before the first test of "Api" and
    /// disposed after the last.
    /// </summary>
    [CollectionDefinition("Api")]
    public class ApiCollection : ICollectionFixture<ApiServerFixture> { }

    [Collection("Api")]
    public class ApiTests
    {
        readonly ApiServerFixture fixture;
        const string Email = ApiServerFixture.Email;

        public ApiTests(ApiServerFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void CsrComesBackSignedByTheStandInCa()
        {
            var ca = X509Certificate2.CreateFromPem(File.ReadAllText(Path.Combine(fixture.DataDir, "ca.pem")));
            using (var chain = new X509Chain())
            {
                // Only the CA read above is trusted as root. Revocation is not checked because no
                // revocation list is served.
                chain.ChainPolicy.TrustMode = X509ChainTrustMode.CustomRootTrust;
                chain.ChainPolicy.CustomTrustStore.Add(ca);
                chain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;
                Assert.True(chain.Build(fixture.UserCert));
            }
            Assert.Equal(ca.Subject, fixture.UserCert.Issuer);
        }

        [Fact]
        public void RandomIsFetchedAndUsedInTheNextSignedCall()
        {
            // Cleared so that Single finds the one record the first upload fetches.
            Runtime.randoms.Clear();
            Assert.True(BlackListService.UpLoadBalckListByService(Email, new List<BlackModel> { new BlackModel { Key = "first@spam.test" } }));
            var random = Runtime.randoms.Single(r => r.email == Email && r.deviceNo == Runtime.Device.DeviceNo && r.Type == "UpLoadBlackMail");
            var used = random.Sum;
            Assert.True(BlackListService.UpLoadBalckListByService(Email, new List<BlackModel> { new BlackModel { Key = "second@spam.test" } }));
            // random is the same object the first call stored, so its Sum rises only if the second
            // call reuses that record. For example, 3 after the first upload must become 4; a
            // fresh fetch would leave this object at 3.
            Assert.Equal(used + 1, random.Sum);
        }

        [Fact]
        public void SignedCallWithAnotherKeyIsRefused()
        {
            var user = ActionUser.GetUser(Email);
            using (var otherKey = RSA.Create(2048))
            {
                try
                {
                    // The certificate is kept but the key no longer matches it, so the server
                    // rejects the signature and GetIdentity gives null.
                    ActionUser.SetUser(Email, user.SerialNumber, fixture.UserCert.ExportCertificatePem(), otherKey.ExportRSAPrivateKeyPem());
                    Assert.Null(IdentityService.GetIdentity(Email));
                }
                finally
                {
                    // The original key is restored even if the assertion fails, because later
                    // tests sign as the same shared user.
                    ActionUser.SetUser(Email, user.SerialNumber, fixture.UserCert.ExportCertificatePem(), user.PrivateKey);
                }
            }
        }

        [Fact]
        public void UploadedPublicKeyIsFoundByEmail()
        {
            var key = new PublicKeyModel { Email = "friend@example.test", SerailNo = "0A0B0C", PublicKey = fixture.UserCert.ExportCertificatePem(), Algorithm = "RSA" };
            Assert.True(CertService.AddPublicKey(Email, new List<PublicKeyModel> { key }));
            var found = CertService.GetPublicKey(new CertPublicKeyRequset { email = Email, RequestEmail = new List<string> { "friend@example.test" } }, out string errMsg);
            Assert.Equal("0A0B0C", Assert.Single(found).SerailNo);
        }

        [Fact]
        public void SavedContactIsDownloadedAgain()
        {
            var downloadTime = DateTime.MinValue;
            var contact = new ContactInfoModel { MailAccount = Email, MailAddress = "bob@example.test", NickName = "Bob" };
            // downloadTime is passed by ref, so the call may write a new time into it.
            Assert.True(UserService.SaveContactAndGroup(Email, new List<ContactInfoModel> { contact }, new List<GroupInfoModel>(), new List<GroupMemberInfoModel>(), "", ref downloadTime));
            List<GroupInfoModel> groups = null;
            List<GroupMemberInfoModel> members = null;
            string sn = null;
            bool isSuccess = false;
            var contacts = UserService.GetContactInfo(Email, DateTime.MinValue, 0, 100, false, ref groups, ref members, ref sn, ref isSuccess);
            // isSuccess reports the call's outcome apart from the list it returns.
            Assert.True(isSuccess);
            Assert.Equal("Bob", contacts.Single(c => c.MailAddress == "bob@example.test").NickName);
        }

        [Fact]
        public void BlackListEntryIsAddedAndDownloaded()
        {
            Assert.True(BlackListService.UpLoadBalckListByService(Email, new List<BlackModel> { new BlackModel { Key = "spammer@spam.test" } }));
            long local = 0, global = 0;
            var list = BlackListService.GetBlackType(Email, ref local, ref global);
            Assert.Contains(list, b => b.Key == "spammer@spam.test");
            // Only the local count is checked; the entry just added makes it at least one.
            Assert.True(local > 0);
        }

        [Fact]
        public void AnAttachmentListedUnsafeIsAnsweredUnsafeAndTheOthersSafe()
        {
            // The server's data folder gets a list naming bad.exe, so only that attachment should
            // come back unsafe.
            File.WriteAllText(Path.Combine(fixture.DataDir, "unsafe.txt"), "bad.exe\n");
            var attachments = new List<AttachmentViewModel> { new AttachmentViewModel { AttachmentName = "bad.exe", Bytes = new byte[] { 1 } }, new AttachmentViewModel { AttachmentName = "notes.txt", Bytes = new byte[] { 2 } } };
            // True means the scan was answered; unsecured holds the names judged unsafe, here only
            // bad.exe.
            Assert.True(SecurityScanHelper.ScanAttachments(Email, attachments, out var unsecured));
            Assert.Equal(new[] { "bad.exe" }, unsecured);
        }

        [Fact]
        public void AMailWithMoreLinksThanOneScanTakesIsNotReportedScanned()
        {
            // Eleven links, each on its own host, site0 to site10.
            var html = string.Concat(Enumerable.Range(0, 11).Select(i => "<a href=\"https://site" + i + ".example.test/\">link</a>"));
            Assert.False(SecurityScanHelper.ScanLinksInHtml(Email, html, out _));
        }

        [Fact]
        public void IdentityIsAnsweredUnpaid()
        {
            var identity = IdentityService.GetIdentity(Email);
            Assert.Null(identity.IdentityInfo);
        }

        [Fact]
        public void DeadServerIsRetriedThenTheNextServerIsUsed()
        {
            // The list starts at the dead address. The call must still succeed, and ApiBaseAddress
            // must end on the working server.
            WithDeadServerFirst(dead => dead + "," + fixture.BaseAddress, () =>
            {
                Assert.NotNull(SecurityService.AllowType(Email));
                Assert.Equal(fixture.BaseAddress, Client.ApiBaseAddress);
            });
        }

        [Fact]
        public void AValidationMailRequestThatNeverReachedTheServerIsNotReportedSent()
        {
            // The only address is dead, so no request is answered and the send must report false.
            WithDeadServerFirst(dead => dead, () =>
                Assert.False(EmailService.SendPKINew(Guid.NewGuid().ToString(), Email, Rentetra.SDK.Enum.Language.EN, Rentetra.SDK.Enum.Language.EN, 1, "imap.example.test")));
        }

        /// <summary>Runs check with the API server list that servers makes of a dead address, starting at the dead one; the stand-in's list is put back after.</summary>
        void WithDeadServerFirst(Func<string, string> servers, Action check)
        {
            var dead = "http://127.0.0.1:" + DeadPort();
            // The list is saved before it is replaced. The finally block puts back both the list
            // and the variable, so later GetServers calls see the fixture's address again.
            var saved = Client.ApiServers;
            try
            {
                Environment.SetEnvironmentVariable(ApiServerPath.ApiServersVariable, servers(dead));
                Client.ApiServers = ApiServerPath.GetServers();
                // Setting the base address to the dead one makes the first request go there,
                // whatever the list order.
                Client.ApiBaseAddress = dead;
                check();
            }
            finally
            {
                Environment.SetEnvironmentVariable(ApiServerPath.ApiServersVariable, fixture.BaseAddress);
                Client.ApiServers = saved;
                Client.ApiBaseAddress = fixture.BaseAddress;
            }
        }

        /// <summary>
        /// The port is released before it is returned and nothing binds it again, so connections to
        /// it are refused.
        /// </summary>
        static int DeadPort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
