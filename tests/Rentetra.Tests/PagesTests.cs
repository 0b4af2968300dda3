using System.Collections.Generic;
using System.IO;
using System.Linq;
using Branenor.Portable.Business;
using Branenor.Portable.Common.Enum.Mail;
using Branenor.Portable.Helper;
using Branenor.Portable.Model;
using Branenor.Portable.Res;
using Branenor.Portable.ViewModel;
using Rentetra.Comm;
using Rentetra.Host;
using Rentetra.PopupPage;
using Rentetra.Views;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xunit;

namespace Rentetra.Tests
{
    public class PagesTests : System.IDisposable
    {
        public void Dispose() => CommonHelpersTests.ForgetApp();

        static string Run(System.Func<Application> app, params string[] commands) => Run(app, () => true, commands);

        /// <summary>The app started on piped commands, taken once ready says so (30 s at most).</summary>
        static string Run(System.Func<Application> app, System.Func<bool> ready, params string[] commands)
        {
            CommonHelpersTests.ForgetApp();
            var output = new StringWriter();
            Program.Start(app, new Commands(ready, commands), output);
            return output.ToString();
        }

        /// <summary>Piped commands, each taken once ready says so (at most milliseconds).</summary>
        internal class Commands : StringReader
        {
            readonly System.Func<bool> ready;
            readonly int milliseconds;

            public Commands(System.Func<bool> ready, string[] commands, int milliseconds = 30000) : base(string.Join("\n", commands) + "\n")
            {
                this.ready = ready;
                this.milliseconds = milliseconds;
            }

            public override string ReadLine()
            {
                System.Threading.SpinWait.SpinUntil(ready, milliseconds);
                return base.ReadLine();
            }
        }

        /// <summary>
        /// A new data folder and database; BusinessFactory's shared BLLs start again on it (Run
        /// forgot the earlier app). Runs on the main thread, after the platform classes are registered.
        /// </summary>
        static void NewDataFolder()
        {
            System.Environment.SetEnvironmentVariable("RENTETRA_DATA", Path.Combine(Path.GetTempPath(), "rentetra-pages-" + System.Guid.NewGuid().ToString("N")));
            Branenor.Portable.Common.Setting.IsEncryption = false;
            Rentetra.Helper.CommonHelper.InitDataBase();
            CommonHelpersTests.ForgetSharedBlls();
        }

        /// <summary>
        /// A new data folder with one stored account whose IMAP and SMTP servers sit on a closed
        /// local port (so no mail is fetched), as the login job stores them.
        /// </summary>
        static MailAccountInfo NewAccount(string address)
        {
            NewDataFolder();
            var account = new MailAccountInfo { MailAccount = address, NickName = address.Split('@')[0], IsDefault = true };
            BusinessFactory.GetInstance<MailAccountBLL>().Add(account);
            foreach (var type in new[] { MailProtocolType.IMAP, MailProtocolType.SMTP })
                BusinessFactory.GetInstance<MailServerBLL>().Add(new MailServerInfo { MailAccount = address, ServerType = type, ServerName = "127.0.0.1", ServerPort = 9 });
            return account;
        }

        [Fact]
        public void LoginPageRefusesAnEmptyOrMalformedAddressAndAMissingPassword()
        {
            var screen = Run(() =>
            {
                NewDataFolder();
                return new Application { MainPage = new NavigationPage(new AccountLogin()) };
            }, "tap #6", "tap #5", "type #2 bob", "type #3 secret", "tap #5", "type #2 bob@example.test", "type #3 ", "tap #5", "quit");

            // An untouched address box (no text yet) is refused by the same check as a typed one.
            Assert.Contains("> tap #5\n* " + AppResource.请输入正确的姓名 + "\n> type #2 bob\n", screen);
            Assert.Contains("> tap #5\n* " + AppResource.邮箱格式不正确 + "\n> type #2 bob@example.test", screen);
            Assert.Contains("> tap #5\n* " + AppResource.密码不能为空 + "\n> quit", screen);
            Assert.Equal(0, BusinessFactory.GetInstance<MailAccountBLL>().GetCount());
        }

        [Fact]
        public void MailIndexHoldsItsFourTabsAndLocksTheSideMenuOffTheMailTab()
        {
            MailIndex index = null;
            var gestures = new List<bool>();
            var screen = Run(() =>
            {
                index = new MailIndex(new MailAccountModel(NewAccount("ann@example.test")), null);
                index.PropertyChanged += (s, e) => { if (e.PropertyName == nameof(FlyoutPage.IsGestureEnabled)) gestures.Add(index.IsGestureEnabled); };
                return new Application { MainPage = index };
            }, "tab #4", "tab #2", "quit");

            var tabs = index._bottomTabbedPage.Children.Select(t => ((NavigationPage)t).RootPage.GetType()).ToList();
            Assert.Equal(new[] { typeof(MailList), typeof(MailAttachPage), typeof(Contacts), typeof(Option) }, tabs);
            Assert.Contains("== ann@example.test (MailList) ==\n#1 [menu]\ntabs: #2 ann@example.test*  #3 ", screen);
            Assert.Equal(new[] { false, true }, gestures);
        }

        [Fact]
        public void WriteEmailPageRefusesToSendWithoutRecipients()
        {
            // New mail once MailIndex made the account's mail helper (its Loading done), as WriteEmailPage needs it.
            var screen = Run(() => new Application { MainPage = new MailIndex(new MailAccountModel(NewAccount("ann@example.test")), null) },
                () => CurrentApp.MailHelperDic.ContainsKey("ann@example.test"), "tap #6", "tap #6", "show", "quit");

            Assert.Contains("> tap #6\n* error: " + AppResource.收件人不能为空 + "\n> show\n== " + AppResource.写邮件 + " (WriteEmailPage) ==\n", screen);
        }

        [Fact]
        public void ContactEditSavesANewContactUnderItsLowerCasedAddress()
        {
            // Each command a second apart, so ContactEdit's delayed fill (200 ms) comes before the typing.
            var screen = Run(() => new Application { MainPage = new MailIndex(new MailAccountModel(NewAccount("ann@example.test")), null) },
                () => { System.Threading.Thread.Sleep(1000); return true; }, "tab #4", "tap #6", "type #9 Bob", "type #11 Bob@Example.Test", "tap #7", "quit");

            Assert.Contains("> tap #6\n== " + AppResource.新建联系人 + " (ContactEdit) ==\n", screen);
            Assert.Matches("> tap #7\n(\\* .*\n)*== " + AppResource.通讯录 + " \\(ann@example.test\\) \\(Contacts\\) ==\n(.*\n)*.*#\\d+ Bob \\| bob@example.test\n> quit", screen);
            var contact = Assert.Single(BusinessFactory.GetInstance<ContactBLL>().GetList(c => c.MailAccount == "ann@example.test"));
            Assert.Equal("bob@example.test", contact.MailAddress);
            Assert.Equal("Bob", contact.NickName);
        }

        /// <summary>A company and job the caller made read-only keep their stored values when the contact is saved.</summary>
        [Fact]
        public void ContactEditKeepsTheCompanyAndJobItMayNotEdit()
        {
            Run(() =>
            {
                CurrentApp.DefaultAccountModel = new MailAccountModel(NewAccount("ann@example.test"));
                var stored = new ContactInfo { MailAddress = "bob@example.test", NickName = "Bob", Company = "Acme", Job = "Clerk", IsDisplay = true };
                BusinessFactory.GetInstance<ContactBLL>().SaveContactsInfo(stored, "ann@example.test", stored.MailAddress, false);
                return new Application { MainPage = new NavigationPage(new ContactEdit("ann@example.test", stored, false, false)) };
            }, () => { System.Threading.Thread.Sleep(1000); return true; }, "type #3 Bobby", "tap #1", "quit");

            var contact = Assert.Single(BusinessFactory.GetInstance<ContactBLL>().GetList(c => c.MailAccount == "ann@example.test"));
            Assert.Equal(("Bobby", "Acme", "Clerk"), (contact.NickName, contact.Company, contact.Job));
        }

        [Fact]
        public void ContactNamesSpellFromThePinyinTableWithTheSurnameReadingFirstOnly()
        {
            // 单 read as a surname (SHAN) only in first place; elsewhere its usual reading (DAN).
            Assert.Equal("SHANTIAN", HanziToPinyinHelper.GetPinyin("单田"));
            Assert.Equal("TIANDAN", HanziToPinyinHelper.GetPinyin("田单"));
            Assert.Equal("S", HanziToPinyinHelper.GetFirstPinyin("单田"));
            Assert.Equal("Z", HanziToPinyinHelper.GetFirstPinyin("张三"));
            Assert.Equal("Bob", HanziToPinyinHelper.GetPinyin("Bob"));
        }

        [Fact]
        public void PopupDialogIgnoresBackAndRunsItsConfirmButton()
        {
            var confirmed = 0;
            var screen = Run(() =>
            {
                var start = new ContentPage { Title = "Start" };
                start.Appearing += async (s, e) =>
                {
                    if (confirmed == 0)
                        await PopupNavigation.Instance.PushAsync(new PopupMessageLeft(new PopupModel
                        {
                            Title = "Delete",
                            Message = "Delete this mail?",
                            Submit = "OK",
                            Cancel = "No",
                            ConfirmAction = () =>
                            {
                                confirmed++;
                                PopupNavigation.Instance.PopAsync();
                            }
                        }));
                };
                return new Application { MainPage = start };
            }, "back", "tap #2", "quit");

            // Back is swallowed (the screen stays as it was); the dialog's own OK button acts.
            Assert.Contains("#1 [No]\n#2 [OK]\n> back\n> tap #2\n== Start (ContentPage) ==\n", screen);
            Assert.Equal(1, confirmed);
        }
    }
}
