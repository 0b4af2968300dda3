/*
 * Runs the app's sync helpers end to end against the test API server of ApiServerFixture, with
 * each account signed in by a certificate from that server's CA. SignIn builds the key,
 * certificate and PKCS#12. NewDataFolder starts the app over and installs that PKCS#12, so a
 * second call in a test acts as a fresh install that can only get its data back from the server.
 * The tests write files into the fixture's DataDir for the server to serve, and they read sent
 * mail back from it as .eml files. Sharing the "Api" collection keeps these tests from running in
 * parallel and gives them one fixture.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Threading;
using Branenor.Portable.Business;
using Branenor.Portable.Common.Enum;
using Branenor.Portable.Helper;
using Branenor.Portable.Model;
using Branenor.Server.Common;
using Branenor.Server.PKI;
using Branenor.Server.Service;
using MimeKit;
using Rentetra.Certificate;
using Rentetra.Helper;
using Rentetra.SDK.Enum;
using Rentetra.SDK.Request.NewCert;
using Xunit;

namespace Rentetra.Tests
{
    /// <summary>
    /// With a certificate, the sync jobs against the API stand-in through the helpers the app's
    /// timers and pages call: contacts, black list, group invitation, notices, QR login.
    /// </summary>
    [Collection("Api")]
    public class SyncTests : IDisposable
    {
        /// <summary>
        /// The server keeps data across tests, so tests that reuse these accounts add a Guid
        /// fragment to the addresses they create, and rows from other tests can't satisfy their
        /// asserts.
        /// </summary>
        const string Ivan = "ivan@example.test", Judy = "judy@example.test", Leo = "leo@example.test";
        readonly ApiServerFixture fixture;

        /// <summary>
        /// xUnit passes in the collection's single shared ApiServerFixture.
        /// </summary>
        public SyncTests(ApiServerFixture fixture)
        {
            this.fixture = fixture;
        }

        public void Dispose()
        {
            // xUnit builds and disposes an instance for each test, so this runs after every test.
            CommonHelpersTests.ForgetSharedBlls();
        }

        /// <summary>
        /// The account's certificate from the stand-in's CA (as ApiServerFixture asks for it), the
        /// requests signed with it, and its PKCS#12 (the public KM keeps it: every data folder of the
        /// account installs the same one).
        /// </summary>
        static string SignIn(string email)
        {
            using (var key = RSA.Create(2048))
            {
                // The CSR carries the account's email as CN and is signed by the new 2048-bit key
                // with SHA-256 and PKCS#1 padding.
                var csr = new CertificateRequest("CN=" + email, key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1).CreateSigningRequestPem();
                // The v_random of this record goes with the CSR into the certificate request
                // below.
                var record = PKIService.GoToPKIForRecord(email, "signature", "public-key", out string errmsg);
                // The response's PFX field is parsed with CreateFromPem, so the certificate comes
                // back as PEM text.
                var cert = X509Certificate2.CreateFromPem(CertNewService.GetRsaSignCert(email, new V1SignRSAGetRequest { csr = csr, v_random = record.v_random }).CertModel.PFX);
                ActionUser.SetUser(email, cert.SerialNumber, cert.ExportCertificatePem(), key.ExportRSAPrivateKeyPem());
                // The private key is attached before export so the PKCS#12 holds both. Its
                // password "pfx-pass" must match the one NewDataFolder installs with.
                return Convert.ToBase64String(cert.CopyWithPrivateKey(key).Export(X509ContentType.Pkcs12, "pfx-pass"));
            }
        }

        /// <summary>A new data folder holding the account's certificate, installed as the app installs the server's.</summary>
        static void NewDataFolder(string email, string pfx)
        {
            CommonHelpersTests.InitApp();
            // The same "pfx-pass" that SignIn used for the export unlocks the PKCS#12.
            Assert.True(ServerCertInstaller.InstallEncryptCert(email, pfx, "pfx-pass", CertAlgType.RSA, CertStatusType.Normal, false, true, true, false));
        }

        /// <summary>ContactServiceHelper.ContactOperation's sync of one account: download, then upload.</summary>
        static void SyncContacts(string email)
        {
            var helper = new ContactServiceHelper();
            // Download yields the certificate and the flag that upload needs, so upload can't run
            // before it.
            helper.ContactDownload(email, false, out CertificateInfo cert, out bool uploadSN);
            Assert.NotNull(cert);
            helper.ContactUpload(email, cert, uploadSN);
        }

        [Fact]
        public void ContactMadeInOneDataFolderComesBackInANewOne()
        {
            var pfx = SignIn(Ivan);
            NewDataFolder(Ivan, pfx);
            // The 8 random hex characters make the address unique for each run.
            var address = "carol." + Guid.NewGuid().ToString("N").Substring(0, 8) + "@example.test";
            var contact = new ContactInfo { MailAccount = Ivan, MailAddress = address, NickName = "Carol", IsDisplay = true, IsModify = true };
            Assert.True(BusinessFactory.GetInstance<ContactBLL>().SaveContactsInfo(contact, Ivan, address, false));
            SyncContacts(Ivan);

            // The fresh folder holds only the certificate, so Carol can only come back from the
            // server.
            NewDataFolder(Ivan, pfx);
            SyncContacts(Ivan);
            Assert.Equal("Carol", BusinessFactory.GetInstance<ContactBLL>().GetByMailAddress(Ivan, address).NickName);
        }

        /// <summary>
        /// Past one request of 200 the rest goes in the next, and the members waiting in each group
        /// of a request are marked uploaded.
        /// </summary>
        [Fact]
        public void ContactsPastOneRequestComeBackAndEveryGroupsWaitingMembersAreMarkedUploaded()
        {
            var pfx = SignIn(Leo);
            NewDataFolder(Leo, pfx);
            var tag = Guid.NewGuid().ToString("N").Substring(0, 8);
            var contacts = BusinessFactory.GetInstance<ContactBLL>();
            // 250 contacts are more than one request of 200, so the sync must send 200 and then
            // the other 50.
            for (int i = 0; i < 250; i++)
            {
                var address = $"c{i:000}.{tag}@example.test";
                Assert.True(contacts.SaveContactsInfo(new ContactInfo { MailAccount = Leo, MailAddress = address, NickName = "C" + i, IsDisplay = true, IsModify = true }, Leo, address, false));
            }
            var groupIds = new[] { "first-" + tag, "second-" + tag };
            foreach (var id in groupIds)
            {
                Assert.True(BusinessFactory.GetInstance<BranenorGroupBLL>().Add(new BranenorGroupInfo { Id = id, GroupName = id, GroupCreateMailAccount = Leo, GroupCreateTime = DateTime.Now, GroupVerSion = 1 }));
                // The group is also saved as a contact of type Group, linked to its group row
                // through RelationId.
                Assert.True(contacts.SaveContactsInfo(new ContactInfo { MailAccount = Leo, MailAddress = id, NickName = id, RelationId = id, Type = (int)ContactType.Group, IsDisplay = true, IsModify = true }, Leo, id, true));
                // Each group gets Judy as a member with IsUpload 0. After the sync, GetNeedUpload
                // must return nothing for either group.
                Assert.True(BusinessFactory.GetInstance<BranenorGroupMemberBLL>().Add(new BranenorGroupMemberInfo { MailGroupId = id, MailAddress = Judy, Status = 1, IsUpload = 0 }));
            }
            SyncContacts(Leo);
            Assert.Empty(groupIds.SelectMany(id => BusinessFactory.GetInstance<BranenorGroupMemberBLL>().GetNeedUpload(id)));

            NewDataFolder(Leo, pfx);
            SyncContacts(Leo);
            // Only rows with this run's tag are counted, so all 250 must come back to the new
            // folder.
            Assert.Equal(250, contacts.GetAll().Count(c => c.MailAccount == Leo && c.MailAddress.EndsWith("." + tag + "@example.test")));
        }

        [Fact]
        public void BlackListedAddressComesBackInANewDataFolderBlockingItsSenderAndTheGlobalListFillsTheCloudPage()
        {
            var pfx = SignIn(Ivan);
            // The global list file is written before any sync so the server has
            // "@global-spam.test" to hand out.
            File.WriteAllText(Path.Combine(fixture.DataDir, "global-black.txt"), "@global-spam.test\n");
            var address = "spam." + Guid.NewGuid().ToString("N").Substring(0, 8) + "@example.test";
            NewDataFolder(Ivan, pfx);
            Assert.True(AntiSpamHelper.SaveBlackList(Ivan, address, null));
            // This first task run uploads the address saved in the first folder.
            new SyncBlackListTask().CreateBlackListTask(Ivan);

            NewDataFolder(Ivan, pfx);
            new SyncBlackListTask().CreateBlackListTask(Ivan);
            // In the new folder the address must be back with Status 1.
            Assert.Contains(AntiSpamHelper.GetBlackEmailListByAccount(Ivan), b => b.Key == address && b.Status == 1);
            // IsBlackList must also accept the address as a sender, and the type it returns must
            // be 1.
            Assert.True(BusinessFactory.GetInstance<BlackEmaillistBLL>().IsBlackList(Ivan, address, null, null, out int type));
            Assert.Equal(1, type);
            // The ListView is taken from the page's StackLayout content. Single requires exactly
            // one ListView child.
            var cloudList = ((Xamarin.Forms.StackLayout)new Rentetra.Views.CloudBlackListPage(new Branenor.Portable.ViewModel.MailAccountModel { MailAccount = Ivan }).Content).Children.OfType<Xamarin.Forms.ListView>().Single();
            Assert.True(cloudList.IsVisible);
            Assert.Contains(cloudList.ItemsSource.Cast<BlackEmaillist>(), b => b.Key == "@global-spam.test");
        }

        [Fact]
        public void GroupInvitationReachesTheMemberWhoAgreesAndTheOwnerSeesIt()
        {
            var ivanPfx = SignIn(Ivan);
            NewDataFolder(Ivan, ivanPfx);
            var id = Guid.NewGuid().ToString("N");
            var group = new BranenorGroupInfo { Id = id, GroupName = "team-" + id.Substring(0, 6), GroupCreateMailAccount = Ivan, GroupCreateTime = DateTime.Now, GroupVerSion = 1 };
            var contact = new ContactInfo { MailAccount = Ivan, MailAddress = group.GroupName, NickName = group.GroupName, RelationId = id, Type = (int)ContactType.Group, IsDisplay = true };
            var members = new List<BranenorGroupMemberInfo>
            {
                new BranenorGroupMemberInfo { MailGroupId = id, MailAddress = Ivan, Status = 0 },
                new BranenorGroupMemberInfo { MailGroupId = id, MailAddress = Judy, NickName = "Judy", Status = 1 }
            };
            // Ivan is added with Status 0 and Judy with Status 1, and creating the group must send
            // Judy an invitation.
            Assert.True(new ContactServiceHelper().GroupModify(Ivan, GroupModifyType.Create, contact, group, members));

            // the invitation: a mail to judy carrying the group's id in the header the receivers read
            var invitation = Directory.GetFiles(Path.Combine(fixture.DataDir, "mail"), "*.eml").Select(f => MimeMessage.Load(f)).Single(m => m.Headers["groupid"] == id);
            Assert.Equal(Judy, invitation.To.Mailboxes.Single().Address);

            var judyPfx = SignIn(Judy);
            // Without her certificate installed the group can't be opened, so its id stays queued.
            CommonHelpersTests.InitApp();
            Assert.Empty(new ContactServiceHelper().DownloadGroup(Judy, new List<string> { id }));
            NewDataFolder(Judy, judyPfx);
            // The id is taken from the mail header, as the receiving app would take it.
            new ContactServiceHelper().DownloadGroup(Judy, new List<string> { invitation.Headers["groupid"] });
            var row = BusinessFactory.GetInstance<ContactBLL>().GetByGroupId(Judy, id);
            // Before she joins, Judy's row shows INVITE and takes the group's name as NickName.
            Assert.Equal((int)BranenorGroupAllowStatus.INVITE, row.Status);
            Assert.Equal(group.GroupName, row.NickName);
            Assert.True(new ContactServiceHelper().GroupAction(Judy, id, GroupModifyType.JOIN));

            // From the owner's side, the server's group download must show Judy as ALLOW after her
            // JOIN.
            Assert.Equal((int)BranenorGroupAllowStatus.ALLOW, UserService.GroupDownload(Ivan, new List<string> { id }).ListGroupModel.Single().ListGroupMember.Single(m => m.MailAddress == Judy).Status);
        }

        [Fact]
        public void NoticeInTheDataFolderFileIsSyncedForTheBell()
        {
            var pfx = SignIn(Ivan);
            var subject = "Notice " + Guid.NewGuid().ToString("N");
            // The notice has a unique subject and a time one hour ago in the sortable "s" format.
            File.WriteAllText(Path.Combine(fixture.DataDir, "notices.json"),
                "[{\"Subject\":\"" + subject + "\",\"Content\":\"Maintenance tonight\",\"MsgTime\":\"" + DateTime.Now.AddHours(-1).ToString("s") + "\",\"MsgType\":0}]");
            NewDataFolder(Ivan, pfx);
            NoticeMsgHelper.SyncNoticeMsgs(Ivan);
            List<NoticeInfo> notices = null;
            // The rows may appear after SyncNoticeMsgs returns, so the loop polls every 200 ms, up
            // to 50 times (about 10 seconds), until any notice exists.
            for (var i = 0; i < 50 && !(notices?.Count > 0); i++)
            {
                Thread.Sleep(200);
                notices = BusinessFactory.GetInstance<NoticeBLL>().GetNoticeInfos(Ivan, 10, DateTime.MaxValue, 0);
            }
            Assert.Equal("Maintenance tonight", notices.Single(n => n.MsgTitle == subject).MsgContent);
        }

        [Fact]
        public void QrLoginKeyIsValidatedThenConfirmedByTheAccount()
        {
            SignIn(Ivan);
            using (var http = new HttpClient())
            {
                var content = http.GetStringAsync(fixture.BaseAddress + "/qrlogin").Result;
                // The server returns a URL, and the key is the text after its first '='.
                var key = content.Split('=')[1];
                Assert.True(UserService.LoginValidQR(Ivan, key, out string error));
                Assert.True(UserService.LoginConfirmQR(Ivan, key, out error));
                // A key can be confirmed only once, so a second confirm must fail.
                Assert.False(UserService.LoginConfirmQR(Ivan, key, out error));
                // Fetching that same URL must now report who confirmed it.
                Assert.Equal("confirmed " + Ivan, http.GetStringAsync(content).Result);
            }
        }
        [Fact]
        public void CorrespondentsCertificateFromTheStandInEncryptsTheMail()
        {
            const string Grace = "grace@example.test", Heidi = "heidi@example.test";
            // heidi's encryption certificate, issued by the stand-in's public KM as her app asks for it
            NewDataFolder(Heidi, SignIn(Heidi));
            // Heidi's new folder must hold exactly one certificate: the signing one that
            // NewDataFolder installed.
            var heidiSign = BusinessFactory.GetInstance<CertificateBLL>().GetAllByMailAccount(Heidi).Single();
            // Sign data made with that certificate goes into the request for her encryption
            // certificate.
            Assert.True(ServerCertUtil.GenerateSignData(Heidi, heidiSign, out string sign, out string mergeSign));
            // The PFX comes back as base64 PKCS#12 under "pfx-pass", and it is decoded that way
            // below.
            var heidiPfx = CertNewService.GetBraneNorV1Cert(Heidi, new V1CertGetRequest { sign = sign, mergeSign = mergeSign, signsn = heidiSign.SerialNumber, pfxPassword = "pfx-pass", algorithm = "rsa" }).CertModels.Single().PFX;
            NewDataFolder(Grace, SignIn(Grace));
            var account = new Branenor.Portable.ViewModel.MailAccountModel { MailAccount = Grace };
            var saved = Rentetra.Comm.CurrentApp.DefaultAccountModel;
            // The app's default account is switched to Grace for the send. The finally block
            // restores the saved one so later tests see the prior value.
            Rentetra.Comm.CurrentApp.DefaultAccountModel = account;
            try
            {
                var recipients = new Dictionary<string, string> { { Heidi, "Heidi" } };
                // The recipients' certificates are looked up on the server. The missing list is
                // not checked.
                var certs = CertHelper.GetServerRecipientsCers(recipients, out var missing);
                var message = new MimeMessage();
                message.From.Add(MailboxAddress.Parse(Grace));
                message.To.Add(MailboxAddress.Parse(Heidi));
                message.Body = new TextPart("plain") { Text = "for heidi only" };
                // HandleMail encrypts the message in place, so its Body is read below as
                // ApplicationPkcs7Mime.
                Assert.True(SmtpHelper.HandleMail(account, message, recipients, null, Branenor.Portable.Common.Enum.Mail.SecurityType.Encrypt, cerList: certs));
                // A temporary context holding only Heidi's key proves that the mail was encrypted
                // to her certificate.
                using (var heidi = new MimeKit.Cryptography.TemporarySecureMimeContext())
                {
                    heidi.Import(new MemoryStream(Convert.FromBase64String(heidiPfx)), "pfx-pass");
                    Assert.Equal("for heidi only", ((TextPart)((MimeKit.Cryptography.ApplicationPkcs7Mime)message.Body).Decrypt(heidi)).Text);
                }
            }
            finally
            {
                Rentetra.Comm.CurrentApp.DefaultAccountModel = saved;
            }
        }
    }
}
