/*
 * Opens a new empty database for each test and exercises the account, mail, contact and settings
 * BLLs against it. InitDataBase points RENTETRA_DATA at a new temporary directory. Then, by
 * Setting.IsEncryption, it creates the repository either with SQLNetDataFactory over a Sqlnet
 * connection or with DataFactory over a Sqlite connection. The tests then create the BLLs with new
 * and check what they store and return. The account and mail tests run as theories on both paths;
 * the other tests use only the unencrypted one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Branenor.Portable.Business;
using Branenor.Portable.Common;
using Branenor.Portable.Common.Enum;
using Branenor.Portable.Common.Enum.Mail;
using Branenor.Portable.DataAccess;
using Branenor.Portable.Model;
using Xunit;

namespace Rentetra.Tests
{
    /// <summary>
    /// The database as the app opens it (CommonHelper.InitDataBase through the platform ISQLite /
    /// ISQLNet), used through the BLLs. The factories keep a static default store, so these tests
    /// run one at a time in the "Database" collection.
    /// </summary>
    [Collection("Database")]
    public class DataLayerTests
    {
        /// <summary>
        /// A new "wsmail.db3" in a new directory, opened as CommonHelper.InitDataBase opens it.
        /// </summary>
        private static void InitDataBase(bool isEncryption)
        {
            // The host and platform are registered before any connection is opened.
            FormsHost.Host.Init();
            Rentetra.Host.Program.RegisterPlatform();
            // A new GUID-named directory under the temp path for each call, so no rows carry over
            // from an earlier test.
            Environment.SetEnvironmentVariable("RENTETRA_DATA", Path.Combine(Path.GetTempPath(), "rentetra-data-" + Guid.NewGuid().ToString("N")));
            // The static setting picks the branch below and stays set for the rest of the test.
            Setting.IsEncryption = isEncryption;
            if (Setting.IsEncryption)
            {
                SQLNetDataFactory.CreateRepository(Rentetra.Dependencies.Sqlnet.GetConnection("wsmail.db3"), true);
            }
            else
            {
                DataFactory.CreateRepository(Rentetra.Dependencies.Sqlite.GetConnection("wsmail.db3"), true);
            }
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void AccountIsStoredFoundUpdatedAndDeletedByItsAddress(bool isEncryption)
        {
            InitDataBase(isEncryption);
            var bll = new MailAccountBLL();
            // Only "a" is flagged as default.
            Assert.True(bll.Add(new MailAccountInfo { MailAccount = "a@mail.example", NickName = "A", IsDefault = true }));
            Assert.True(bll.Add(new MailAccountInfo { MailAccount = "b@mail.example", NickName = "B" }));
            // The address is the key: a second row with it is refused.
            Assert.False(bll.Add(new MailAccountInfo { MailAccount = "a@mail.example" }));

            Assert.Equal("B", bll.Get("b@mail.example").NickName);
            Assert.Equal("A", bll.GetByAccount("a@mail.example").NickName);
            // Only rows with IsDefault set come back, so "b" is absent.
            Assert.Equal(new[] { "a@mail.example" }, bll.GetListDefaultAccount().Select(a => a.MailAccount));

            Assert.True(bll.UpdateNickName("b@mail.example", "Bee"));
            Assert.Equal("Bee", bll.Get("b@mail.example").NickName);
            var account = bll.Get("a@mail.example");
            account.Signature = "-- A";
            Assert.True(bll.Update(account));
            Assert.Equal("-- A", bll.Get("a@mail.example").Signature);

            Assert.True(bll.Delete("a@mail.example"));
            Assert.Null(bll.Get("a@mail.example"));
            // After deleting "a", only "b" remains.
            Assert.Equal(1, bll.GetCount());
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void MailGetsItsOwnIdAndIsFoundByUidAndInTheFolderList(bool isEncryption)
        {
            InitDataBase(isEncryption);
            var bll = new MailBLL();
            // The mails are dated after this time and are queried relative to it.
            var sync = new DateTime(2026, 1, 1);
            var first = new MailInfo { MailAccount = "a@mail.example", MailFolderId = 1, Uid = "7", Subject = "first", MailDate = sync.AddDays(1) };
            var second = new MailInfo { MailAccount = "a@mail.example", MailFolderId = 1, Uid = "9", Subject = "second", MailDate = sync.AddDays(2) };
            Assert.True(bll.Add(first));
            Assert.True(bll.Add(second));
            // Add writes the new Id back into the object it is given, and the ids increase in
            // insert order.
            Assert.True(first.Id > 0 && second.Id > first.Id);
            // Uid "8" shares second's date, which tests the tie order below.
            Assert.True(bll.Add(new MailInfo { MailAccount = "a@mail.example", MailFolderId = 1, Uid = "8", Subject = "same date", MailDate = second.MailDate }));

            Assert.Equal("first", bll.Get(first.Id).Subject);
            Assert.Equal(second.Id, bll.GetByUid(1, "9").Id);
            // Newest date first. Of the two mails on one date, "second" (uid 9) is listed before
            // "same date" (uid 8).
            Assert.Equal(new[] { "second", "same date", "first" }, bll.GetNewMails(1, sync, 40).Select(m => m.Subject));
            // The next page starts after the last mail shown, also among mails of one date.
            Assert.Equal(new[] { "same date", "first" }, bll.GetHistoryMails(1, "9", sync, second.MailDate, 40).Select(m => m.Subject));
            // Starting after uid 8 at that date leaves only "first".
            Assert.Equal(new[] { "first" }, bll.GetHistoryMails(1, "8", sync, second.MailDate, 40).Select(m => m.Subject));
            // Of uids 7, 8 and 9, "9" is the highest.
            Assert.Equal("9", bll.GetMaxUidMail(1).Uid);

            // Marks 7 and 8 as read, so only 9 stays unread.
            Assert.True(bll.UpdateReadStatusByUids(1, new List<string> { "7", "8" }, MailReadStatus.Read));
            Assert.Equal(new[] { "9" }, bll.GetAllUnreadUid(1));
            first = bll.Get(first.Id);
            first.Subject = "first, again";
            Assert.True(bll.Update(first));
            Assert.Equal("first, again", bll.GetByUid(1, "7").Subject);

            Assert.True(bll.DeleteById(second.Id));
            Assert.Null(bll.Get(second.Id));
            // Two of the three mails remain after one is deleted.
            Assert.Equal(2, bll.GetMailCount(1));
        }

        [Fact]
        public void MailDeletedOrMovedHereLeavesTheListUntilTheServerKnows()
        {
            InitDataBase(false);
            var bll = new MailBLL();
            var sync = new DateTime(2026, 1, 1);
            foreach (var uid in new[] { "1", "2", "3" })
            {
                // All three share one date, so only the flags below decide what is listed.
                bll.Add(new MailInfo { MailAccount = "a@mail.example", MailFolderId = 1, Uid = uid, Subject = uid, MailDate = sync.AddDays(1) });
            }
            // The soft delete keeps the row, so GetAllUidByDeleteFlag still finds it below.
            Assert.True(bll.DeleteSoftByUid(1, "1"));
            // Uid "2" is flagged as moved from folder 1 to folder 2. Until the server confirms, it
            // shows in folder 2's list and in the move list.
            Assert.True(bll.UpdateListMovedFlag(1, 2, new List<string> { "2" }));

            Assert.Equal(new[] { "3" }, bll.GetNewMails(1, sync, 40).Select(m => m.Uid));
            Assert.Equal(new[] { "2" }, bll.GetNewMails(2, sync, 40).Select(m => m.Uid));
            Assert.Equal(new[] { "1" }, bll.GetAllUidByDeleteFlag(1, true).Select(m => m.Uid));
            Assert.Equal(new[] { "2" }, bll.GetListWithMoveFlag("a@mail.example").Select(m => m.Uid));

            // The server moved it: the row takes the new folder and uid and leaves the move list.
            Assert.True(bll.UpdateMovedFlag(2, 1, "20", "2"));
            Assert.Empty(bll.GetListWithMoveFlag("a@mail.example"));
            Assert.NotNull(bll.GetByUid(2, "20"));
        }

        [Fact]
        public void ContactIsSavedOnceByAddressFoundByQueriesAndDeleted()
        {
            InitDataBase(false);
            var bll = new ContactBLL();
            // Called with the owning account and the contact's address. The false flag is passed
            // unchanged in both calls.
            Assert.True(bll.SaveContactsInfo(new ContactInfo { MailAddress = "c@mail.example", NickName = "C" }, "a@mail.example", "c@mail.example", false));
            // Saving the same address again updates the row instead of adding one.
            Assert.True(bll.SaveContactsInfo(new ContactInfo { MailAddress = "c@mail.example", NickName = "Cee" }, "a@mail.example", "c@mail.example", false));

            var contact = bll.GetByMailAddress("a@mail.example", "c@mail.example");
            Assert.Equal("Cee", contact.NickName);
            Assert.Single(bll.GetList(c => c.MailAccount == "a@mail.example"));
            Assert.Equal(contact.Id, bll.Get(contact.Id).Id);
            // The new contact is listed as needing its public key pulled until UpdateAutoPullFlag
            // clears it.
            Assert.Single(bll.NeedPullPublicKeyEmails("a@mail.example"));

            Assert.True(bll.UpdateAutoPullFlag("a@mail.example", "c@mail.example"));
            Assert.Empty(bll.NeedPullPublicKeyEmails("a@mail.example"));

            Assert.True(bll.Delete(contact.Id));
            Assert.Null(bll.GetByMailAddress("a@mail.example", "c@mail.example"));
        }

        [Fact]
        public void SettingSavedUnderOneNameIsReadUnderItsOther()
        {
            InitDataBase(false);
            var bll = new AppSettingsBLL();
            // The settings page saves "Voice"; the app reads "SoundRemind".
            Assert.True(bll.Add(new AppSettingsInfo { ItemText = AppSettingsType.Voice, ItemValue = "False" }));
            var setting = bll.GetBySettingType(AppSettingsType.SoundRemind);
            Assert.Equal("False", setting.ItemValue);
            Assert.Null(bll.GetBySettingType(AppSettingsType.ShockRemind));

            setting.ItemValue = "True";
            Assert.True(bll.Update(setting));
            // The update made through the SoundRemind row is read back under Sound too.
            Assert.Equal("True", bll.GetBySettingType(AppSettingsType.Sound).ItemValue);
            Assert.True(bll.Delete(setting.Id));
            Assert.Null(bll.GetBySettingType(AppSettingsType.SoundRemind));
        }
    }
}
