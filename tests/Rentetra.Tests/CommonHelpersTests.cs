/*
 * Tests the shared helpers as the app's pages and mail helpers call them: address parsing and
 * checks, file sizes, hashes, safe XML readers, contacts, settings, certificate levels, file
 * names, attachment lists and the anti-spam white list. Pure string and number rules are called
 * directly. Tests that need a database call InitApp first, so each one starts from fresh statics
 * and an empty, uniquely named data folder. xUnit makes a new instance for each test, and Dispose
 * clears the shared BLL cache after it. Tests in the same named collection ("Database", "Api") do
 * not run in parallel, which keeps these process-wide statics from being shared between running
 * tests.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using Branenor.Portable.Business;
using Branenor.Portable.Common;
using Branenor.Portable.Common.Enum;
using Branenor.Portable.DataAccess;
using Branenor.Portable.Helper;
using Branenor.Portable.Model;
using Branenor.Portable.PKI;
using Rentetra.Comm;
using Rentetra.Dependencies;
using Rentetra.Helper;
using Xunit;

namespace Rentetra.Tests
{
    /// <summary>
    /// Rules of the shared helpers (address parsing and checks, sizes, hashes, safe XML) as the
    /// pages and mail helpers call them.
    /// </summary>
    [Collection("Database")]
    public class CommonHelpersTests : IDisposable
    {
        /// <summary>
        /// BusinessFactory keeps one BLL per type, bound to the database open when it was made (as
        /// on a phone, where the database is opened once): each test's database gets its own.
        /// </summary>
        internal static void ForgetSharedBlls()
        {
            ((System.Collections.IDictionary)typeof(BusinessFactory).GetField("_dictInstance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).GetValue(null)).Clear();
        }

        /// <summary>
        /// xUnit calls this after each test. It drops the BLLs that test made, so a later test's
        /// GetInstance builds new ones on that test's own database.
        /// </summary>
        public void Dispose()
        {
            ForgetSharedBlls();
        }

        /// <summary>
        /// What an app started in this process leaves in statics, dropped as a new process starts
        /// without it: its mail helpers' pulls (stopped as the app stops an account's), its accounts,
        /// the background pull's flag, its pages' MessagingCenter subscriptions (they would take the
        /// next app's messages) and the shared BLLs. Not while a text screen runs (its alerts subscribe).
        /// </summary>
        internal static void ForgetApp()
        {
            // Append and Where are LINQ and leave the collection itself unchanged. A null default
            // account is filtered out before its flag is touched.
            foreach (var account in CurrentApp.MailAccountModelCollection.Append(CurrentApp.DefaultAccountModel).Where(a => a != null))
                account.IsAllowPull = false;
            // Every helper is disconnected before the dictionary is cleared, so no helper is
            // dropped while still connected.
            foreach (var helper in CurrentApp.MailHelperDic.Values)
                helper.Disconnect();
            CurrentApp.MailHelperDic.Clear();
            CurrentApp.MailAccountModelCollection.Clear();
            CurrentApp.DefaultAccountModel = null;
            CurrentApp.IsStartServie = false;
            // ClearSubscribers is non-public and static, so it is reached by reflection and
            // invoked with no target and no arguments. If GetMethod found no such method, it would
            // return null and Invoke would throw.
            typeof(Xamarin.Forms.MessagingCenter).GetMethod("ClearSubscribers", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).Invoke(null, null);
            ForgetSharedBlls();
        }

        /// <summary>
        /// The platform classes registered, what an earlier app left forgotten (ForgetApp) and a new
        /// database opened as CommonHelper.InitDataBase opens it.
        /// </summary>
        internal static void InitApp()
        {
            FormsHost.Host.Init();
            Rentetra.Host.Program.RegisterPlatform();
            ForgetApp();
            // The "N" format gives 32 hex digits with no dashes, so each call names a new, empty
            // folder under the temp path. It is set before InitDataBase runs, like IsEncryption
            // below.
            Environment.SetEnvironmentVariable("RENTETRA_DATA", Path.Combine(Path.GetTempPath(), "rentetra-data-" + Guid.NewGuid().ToString("N")));
            Setting.IsEncryption = false;
            CommonHelper.InitDataBase();
            // The cache is cleared again after the database is opened. Any BLL made while
            // InitDataBase ran is dropped, and the test's first GetInstance makes one on the
            // finished database.
            ForgetSharedBlls();
        }

        [Fact]
        public void SenderTextSplitsIntoDisplayNameAndLowerCaseAddress()
        {
            string name = null, address = null;
            StringFormatHelper.GetNameAndEmailAddress_NotSplitEmail("\"Zhang San\" <Zhang.San@Mail.Example.com>", ref name, ref address);
            Assert.Equal("Zhang San", name);
            Assert.Equal("zhang.san@mail.example.com", address);

            // Without a display name the address stands for the name.
            StringFormatHelper.GetNameAndEmailAddress_NotSplitEmail("<ann@mail.example.com>", ref name, ref address);
            // The name and address variables are reused from the first call, so this asserts the
            // overwritten name.
            Assert.Equal("ann@mail.example.com", name);
        }

        [Fact]
        public void AddressFormatRefusesBadLocalParts()
        {
            // A dot inside the local part and a '+' tag are accepted. The cases below refuse a
            // leading dot, two dots in a row, a trailing dot and a domain starting with '-'.
            Assert.True(StringFormatHelper.IsEmailAddress("a.b+tag@mail.example.com"));
            Assert.False(StringFormatHelper.IsEmailAddress(".ab@mail.example.com"));
            Assert.False(StringFormatHelper.IsEmailAddress("a..b@mail.example.com"));
            Assert.False(StringFormatHelper.IsEmailAddress("ab.@mail.example.com"));
            Assert.False(StringFormatHelper.IsEmailAddress("ab@-mail.example.com"));
            // Angle brackets around anything but an address give no address.
            Assert.Equal(string.Empty, StringFormatHelper.GetEmailAddress("Ann <not an address>"));
        }

        [Fact]
        public void FileSizeIsShownInTheLargestFittingUnit()
        {
            var culture = CultureInfo.CurrentCulture;
            // Pinned to the invariant culture so the decimal separator is '.'. The finally block
            // restores the caller's culture even when an assert fails.
            CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                Assert.Equal("512B", StringFormatHelper.GetFileSize(512));
                // 1536 / 1024 = 1.5, shown with two decimals as "1.50KB". 2.5 * 1024 * 1024 gives
                // "2.50MB" the same way.
                Assert.Equal("1.50KB", StringFormatHelper.GetFileSize(1536));
                Assert.Equal("2.50MB", StringFormatHelper.GetFileSize(2.5f * 1024 * 1024));
                // A negative size is shown as zero bytes.
                Assert.Equal("0B", StringFormatHelper.GetFileSize(-3));
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }

        [Fact]
        public void Md5IsLowerCaseHex()
        {
            // The MD5 digest of the three ASCII bytes "abc", as 32 lower-case hex digits.
            Assert.Equal("900150983cd24fb0d6963f7d28e17f72", StringFormatHelper.GetMD5(Encoding.ASCII.GetBytes("abc")));
        }

        [Fact]
        public void XmlWithDtdMarkupOrWithoutDeclarationIsNotRead()
        {
            // A document with a doctype and entity gives no reader at all, rather than one that
            // expands the entity.
            Assert.Null(XmlHelper.GetSecureReader("<?xml version=\"1.0\"?><!doctype a [<!ENTITY x \"y\">]><a>&x;</a>"));
            // Well-formed XML without an XML declaration is also refused.
            Assert.Null(XmlHelper.GetSecureReader("<a>1</a>"));
            // Only a document that opens with a declaration and has no DTD gives a reader. The
            // using block disposes it.
            using (var reader = XmlHelper.GetSecureReader("<?xml version=\"1.0\"?><a>1</a>"))
            {
                reader.ReadToFollowing("a");
                Assert.Equal("1", reader.ReadElementContentAsString());
            }
        }

        [Fact]
        public void EachContactHelperSearchesTheContactsOfItsOwnAccount()
        {
            InitApp();
            var contacts = BusinessFactory.GetInstance<ContactBLL>();
            // Each of the two accounts saves one contact, with the local part of the address as
            // its nickname.
            foreach (var (account, address) in new[] { ("ann@example.test", "carl@example.test"), ("bob@example.test", "dora@example.test") })
                Assert.True(contacts.SaveContactsInfo(new ContactInfo { MailAddress = address, NickName = address.Split('@')[0], IsDisplay = true }, account, address, false));

            // The search text "example" matches both contacts' domain. The results are grouped, so
            // SelectMany flattens them before matching.
            Assert.Contains(new Rentetra.Helper.ContactHelper("ann@example.test").GetContactsSearchData("example").SelectMany(g => g), c => c.MailAddress == "carl@example.test");
            // Bob's helper returns only Dora, so the search is limited to the helper's own account
            // even though Carl also matches.
            Assert.Equal(new[] { "dora@example.test" }, new Rentetra.Helper.ContactHelper("bob@example.test").GetContactsSearchData("example").SelectMany(g => g).Select(c => c.MailAddress));
        }

        [Fact]
        public void ContactCheckRefusesWhatTheLoginAndContactPagesRefuse()
        {
            InitApp();
            var helper = new ContactCheckHelper();
            Assert.True(helper.CheckNameAndAddress("ann", "ann@mail.example.com", false));
            Assert.False(helper.CheckNameAndAddress("ann", "", false));
            Assert.False(helper.CheckNameAndAddress("", "ann@mail.example.com", false));
            // A 65-character name is refused while "ann" is accepted.
            Assert.False(helper.CheckNameAndAddress(new string('a', 65), "ann@mail.example.com", false));
            // This address is 248 characters long (4 + 240 + 4) and is refused.
            Assert.False(helper.CheckNameAndAddress("ann", "ann@" + new string('m', 240) + ".com", false));

            // Phone entries keep their digits and a leading '+'.
            var contact = new ContactInfo { NickName = "ann", MailAddress = "ann@mail.example.com", PhoneNumber = "+86 (10) 1234-5678;010 8888" };
            Assert.True(helper.CheckFieldValue(contact, false));
            // Spaces, parentheses and dashes are removed. The '+' and the ';' between the two
            // numbers stay: "+86 (10) 1234-5678;010 8888" becomes "+861012345678;0108888".
            Assert.Equal("+861012345678;0108888", contact.PhoneNumber);
        }

        [Fact]
        public void LoadConfigReadsTheSettingsAsTheSettingPageSavedThem()
        {
            InitApp();
            var bll = new AppSettingsBLL();
            bll.Add(new AppSettingsInfo { ItemText = AppSettingsType.Voice, ItemValue = "0" }, false);
            bll.Add(new AppSettingsInfo { ItemText = AppSettingsType.Download, ItemValue = "1" }, false);
            // The device-lock value is saved encrypted with the shared Crypto instance. LoadConfig
            // must decrypt it to read "1".
            bll.Add(new AppSettingsInfo { ItemText = AppSettingsType.OpenDeviceLock, ItemValue = Crypto.GetInstance().AesEncrypt("1") }, false);

            CurrentApp.LoadConfig();
            // Voice saved as "0" turns sound off.
            Assert.False(CurrentApp.HasSound);
            // A setting never saved takes its default.
            Assert.True(CurrentApp.HasVibrate);
            Assert.True(CurrentApp.Download);
            // LoadConfig also copies the download setting into the portable layer's global
            // variable.
            Assert.True(Branenor.Portable.ComConst.GlobaVariable.Download);
            Assert.True(CurrentApp.OpenedDeviceLock);
            Assert.True(CurrentApp.IsDisableRemoteContent);
        }

        [Fact]
        public void CertificateLevelFollowsTheValidationResult()
        {
            // A revoked result overrides a stored Valid level.
            Assert.Equal((int)CertLevelType.Invalid_Revoked, CommonHelper.GetServerCertLevel(ValidationResult.Revoked, (int)CertLevelType.Valid));
            // A good result lifts an expired level back to Valid.
            Assert.Equal((int)CertLevelType.Valid, CommonHelper.GetServerCertLevel(ValidationResult.Good, (int)CertLevelType.Invalid_Expired));
            // A good result keeps a weak certificate weak; an offline check changes nothing.
            Assert.Equal((int)CertLevelType.Weak, CommonHelper.GetServerCertLevel(ValidationResult.Good, (int)CertLevelType.Weak));
            Assert.Equal((int)CertLevelType.Invalid_Expired, CommonHelper.GetServerCertLevel(ValidationResult.NoNetWork, (int)CertLevelType.Invalid_Expired));
        }

        [Fact]
        public void SavedFileTakesTheNextFreeNumberedName()
        {
            InitApp();
            var dir = Path.Combine(Path.GetTempPath(), "rentetra-files-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            var path = Path.Combine(dir, "a.txt");
            // A name that is still free is returned unchanged.
            Assert.Equal(path, CommonHelper.GetNewFullName(path));
            File.WriteAllText(path, "");
            File.WriteAllText(Path.Combine(dir, "a(1).txt"), "");
            // With "a.txt" and "a(1).txt" taken, the next free name gets the number 2, placed
            // before the extension.
            Assert.Equal(Path.Combine(dir, "a(2).txt"), CommonHelper.GetNewFullName(path));
        }

        [Fact]
        public void AttachmentsStillScanningAreListedOnlyOnceSecured()
        {
            var list = ViewModelHelper.ToViewModels(new List<AttachmentListInfo>
            {
                new AttachmentListInfo { Id = 1, IsScanning = 1 },
                new AttachmentListInfo { Id = 2, IsScanning = 1, IsSecured = true },
                new AttachmentListInfo { Id = 3 }
            });
            // Id 1 is still scanning and not secured, so it is left out. Id 2 is scanning but
            // secured, and Id 3 is not scanning, so both stay in their original order.
            Assert.Equal(new[] { 2, 3 }, list.Select(a => a.Id));
        }

        [Fact]
        public void WhiteListEntryDeletedThenSavedAgainIsRevivedAsTheAccountsOwn()
        {
            InitApp();
            Assert.True(AntiSpamHelper.SaveWhiteList("me@mail.example.com", "friend@mail.example.com", null));
            var entry = new WhiteListBLL().GetLocalEmail("me@mail.example.com", "friend@mail.example.com");
            Assert.Equal(1, entry.Status);
            Assert.Equal(WhiteEnum.Email, entry.whiteEnum);
            // Saved changes wait for the upload.
            Assert.Single(new WhiteListBLL().GetAllNoUpload("me@mail.example.com"));

            // The entry is marked global before it is deleted. The later assert shows that saving
            // it again resets IsGlobal to 0.
            entry.IsGlobal = 1;
            new WhiteListBLL().Update(entry);
            Assert.True(AntiSpamHelper.DeltedWhiteList("me@mail.example.com", "friend@mail.example.com"));
            // Deleting keeps the row with Status -1 instead of removing it. This is why saving it
            // again revives the same entry.
            Assert.Equal(-1, new WhiteListBLL().GetLocalEmail("me@mail.example.com", "friend@mail.example.com").Status);

            Assert.True(AntiSpamHelper.SaveWhiteList("me@mail.example.com", "friend@mail.example.com", null));
            var all = AntiSpamHelper.GetWhiteListByAccount("me@mail.example.com");
            // The same entry is revived, not added a second time, so the account has a single
            // entry.
            Assert.Single(all);
            Assert.Equal(1, all[0].Status);
            Assert.Equal(0, all[0].IsGlobal);

            // A bare domain is stored as a domain entry.
            Assert.True(AntiSpamHelper.SaveWhiteList("me@mail.example.com", "partner.example.com", null));
            // A value with no '@' is saved as a domain entry, and is looked up with a leading '@'.
            Assert.Equal(WhiteEnum.Domain, new WhiteListBLL().GetLocalEmail("me@mail.example.com", "@partner.example.com").whiteEnum);
        }
    }

    /// <summary>
    /// The black and white list sync (SyncBlackListTask) against the API stand-in.
    /// </summary>
    [Collection("Api")]
    public class CommonSyncTests : IDisposable
    {
        const string Email = ApiServerFixture.Email;

        /// <summary>
        /// xUnit supplies the fixture shared by the "Api" collection. The body is empty because the
        /// tests only need it in place.
        /// </summary>
        public CommonSyncTests(ApiServerFixture fixture)
        {
        }

        public void Dispose()
        {
            CommonHelpersTests.ForgetSharedBlls();
        }

        [Fact]
        public void WhiteListEntryIsUploadedAndReachesTheAccountOnAnotherDevice()
        {
            // The first InitApp stands for the first device, with its own new database.
            CommonHelpersTests.InitApp();
            Assert.True(AntiSpamHelper.SaveWhiteList(Email, "friend@mail.example.com", null));
            new SyncBlackListTask().CreateBlackListTask(Email);
            // After the sync the entry is marked as uploaded, and none are left waiting.
            Assert.Equal(1, new WhiteListBLL().GetLocalEmail(Email, "friend@mail.example.com").isUpload);
            Assert.Empty(new WhiteListBLL().GetAllNoUpload(Email));

            // Another device: a new database.
            CommonHelpersTests.InitApp();
            new SyncBlackListTask().CreateBlackListTask(Email);
            var entry = new WhiteListBLL().GetLocalEmail(Email, "friend@mail.example.com");
            Assert.Equal(1, entry.Status);
            Assert.Equal(WhiteEnum.Email, entry.whiteEnum);
        }
    }
}
