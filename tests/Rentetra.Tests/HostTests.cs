/*
 * Runs the app's console host on piped commands and checks the screen text it prints: a first
 * start lands on the login page, a stored account leads to the mail index whose settings switch
 * the language, and a stored culture decides the texts at start. Other tests read the resource
 * tables directly for language switching and fallback, a text for every key, the embedded HTML
 * pages and a business-card QR code decoded with ZXing. Tests that change the culture put it back
 * through RestoreLanguage in a finally block, so later tests see English again.
 */
using System.IO;
using System.Linq;
using Branenor.Portable.Business;
using Branenor.Portable.Common;
using Branenor.Portable.Common.Enum;
using Branenor.Portable.Common.Enum.Mail;
using Branenor.Portable.Helper;
using Branenor.Portable.Model;
using Branenor.Portable.Res;
using Branenor.Portable.ViewModel;
using Rentetra;
using Rentetra.Helper;
using Rentetra.Host;
using Xunit;

// The app keeps its state in statics (Application.Current, Setting, LanHelper, the caches), as on a
// phone: test classes that start it or switch its settings must not run at the same time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Rentetra.Tests
{
    public class HostTests
    {
        // The business objects keep the store (plain or encrypted) of their first use for the whole
        // process, so the app started here takes the plain store, as the other tests do.
        static HostTests() => System.Environment.SetEnvironmentVariable("RENTETRA_ENCRYPTION", "false");

        /// <summary>Starts the app as Program does, on piped commands and the data folder CommonHelpersTests.InitApp made.</summary>
        static string StartApp(params string[] commands)
        {
            var output = new StringWriter();
            // The app echoes each command it reads as a "> " line before its result. The trailing
            // newline lets the last command, usually quit, be read as a full line.
            Program.Start(() => new App(), new StringReader(string.Join("\n", commands) + "\n"), output);
            return output.ToString();
        }

        /// <summary>
        /// A mail server that takes connections and never answers: the app waits on it as on a hung
        /// server (one that refuses would be retried at once, without end, as the app does).
        /// </summary>
        static readonly System.Net.Sockets.TcpListener SilentServer = new System.Func<System.Net.Sockets.TcpListener>(() =>
        {
            // Port 0 lets the system choose a free port, which StoreAccount reads back from
            // LocalEndpoint. Nothing ever accepts on this listener, so a connection waits in its
            // backlog without any reply.
            var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            listener.Start();
            return listener;
        })();

        /// <summary>An account stored as the login job stores it; its servers are the silent one.</summary>
        static void StoreAccount(string address)
        {
            var port = ((System.Net.IPEndPoint)SilentServer.LocalEndpoint).Port;
            // A default account is stored, so a later start opens this account's mail list instead
            // of the login page.
            var account = new MailAccountModel { MailAccount = address, NickName = address.Split('@')[0], Priority = "secret-1", IsDefault = true, AlgType = CertAlgType.CalcFromPwdToCipherSeed };
            Assert.True(AccountHelper.SaveAccountAndMailServerInfo(account,
                new MailServerInfo { MailAccount = address, ServerType = MailProtocolType.IMAP, ServerName = "127.0.0.1", ServerPort = port, SecOption = SSLTypeEnum.SSLTls },
                new MailServerInfo { MailAccount = address, ServerType = MailProtocolType.SMTP, ServerName = "127.0.0.1", ServerPort = port, SecOption = SSLTypeEnum.SSLTls }, null));
        }

        [Fact]
        public void AFirstStartShowsTheLoginPageAndAnswersIt()
        {
            CommonHelpersTests.InitApp();
            // Before tap #6, the page shows Log in disabled next to an unchecked image at #6. Once
            // that is tapped and an address without @ is typed, tap #5 reaches the address check.
            var screen = StartApp("show", "tap #6", "type #2 ann", "tap #5", "quit");

            Assert.StartsWith("== New account settings (AccountLogin) ==\ntoolbar: #1 [Settings] (disabled)\nEmail\n#2 <user@example.com>: \nMailbox password\n#3 <Required>: \n", screen);
            Assert.Contains("#5 [Log in] (disabled)\n#6 [image unchecked.png]\n", screen);
            Assert.Contains("> type #2 ann\n", screen);
            // EndsWith pins the order: the starred error comes right after the tap and nothing
            // else follows it but quit.
            Assert.EndsWith("> tap #5\n* Wrong mailbox format\n> quit\n", screen);
        }

        [Fact]
        public void WithAStoredAccountTheStartShowsMailIndexWhoseSettingsSwitchTheLanguage()
        {
            CommonHelpersTests.InitApp();
            StoreAccount("ann@example.test");
            // The language page changes the process culture, so it is saved here and restored in
            // finally even when an assertion fails.
            var culture = System.Globalization.CultureInfo.CurrentUICulture;
            try
            {
                // Trace: Contacts, then Me, then its Settings entry, then Languages; back returns
                // to Settings. Another tap #6 opens Languages again, and the two taps after it act
                // on that page, so the last tab #5 shows Me in the new language.
                var screen = StartApp("tab #4", "tab #5", "tap #9", "tap #6", "back", "tap #6", "tap #6", "tap #6", "tab #5", "quit");

                // Any starred notice lines may come before the first page, and #3's title is
                // matched as any single word. A trailing * marks the selected tab.
                Assert.Matches("^(\\* .*\n)*== ann@example.test \\(MailList\\) ==\n#1 \\[menu\\]\ntabs: #2 ann@example.test\\*  #3 \\S+  #4 Contacts  #5 Me\n", screen);
                Assert.Contains("> tab #4\n== Contacts (ann@example.test) (Contacts) ==\n", screen);
                Assert.Contains("> tab #5\n== Me (Option) ==\n#1 [menu]\ntabs: #2 ann@example.test  #3 MailAttachPage  #4 Contacts (ann@example.test)  #5 Me*\ntoolbar: #6 [Scan]\n#7 ann@example.test Personalization [image nexti.png]\n#8 [image adduser.png] Add mailbox\n#9 Settings [image nexti.png]\n", screen);
                Assert.Contains("> tap #9\n== Settings (Setting) ==\n", screen);
                Assert.Contains("> back\n== Settings (Setting) ==\n", screen);
                Assert.Contains("> tap #6\n== Languages (LanguageSetting) ==\n", screen);
                // Only the fixed texts of the Me page are checked, and they are the Chinese ones.
                // The other lines are matched loosely.
                Assert.Matches("> tab #5\n== Me \\(Option\\) ==\n.*\ntabs: .*  #4 通讯录 .*\n.*\n#7 ann@example.test 个性化 \\[image nexti.png\\]\n#8 \\[image adduser.png\\] 添加电子邮箱\n#9 设置 \\[image nexti.png\\]\n", screen);
            }
            finally
            {
                RestoreLanguage(culture);
            }
        }

        [Fact]
        public void ChangingTheLanguageChangesTheTextsAndKeepsTheirValues()
        {
            LanHelper.ChangeLanguage("en-US");
            Assert.Equal("Log in", AppResource.登录);
            // The English text has one placeholder, so the second argument "k" does not appear in
            // the result.
            Assert.Equal("Please enter the certificate protection password of mailbox a@b.c", string.Format(AppResource.请输入邮箱_的_证书保护密码, "a@b.c", "k"));
            // zh-TW gives the same texts as the Chinese table.
            LanHelper.ChangeLanguage("zh-TW");
            Assert.Equal("登录", AppResource.登录);
            Assert.Equal("请输入邮箱a@b.c的证书保护密码", string.Format(AppResource.请输入邮箱_的_证书保护密码, "a@b.c", "k"));
            // An unknown code falls back to en-US, both in CurrentCode and in the texts.
            LanHelper.ChangeLanguage("fr-FR");
            Assert.Equal("en-US", LanHelper.CurrentCode);
            Assert.Equal("Log in", AppResource.登录);
        }

        [Fact]
        public void EveryKeyHasATextInEachTable()
        {
            LanHelper.ChangeLanguage("zh-CN");
            // Each AppResource property is static and reads the current table, so reading all of
            // them right after a switch captures that whole table.
            var chinese = typeof(AppResource).GetProperties().Select(p => (string)p.GetValue(null)).ToList();
            LanHelper.ChangeLanguage("en-US");
            var english = typeof(AppResource).GetProperties().Select(p => (string)p.GetValue(null)).ToList();
            // This is the number of keys, so adding or removing a key means changing it.
            Assert.Equal(748, english.Count);
            Assert.All(english, text => Assert.DoesNotMatch("[\u4e00-\u9fff]", text));
            // Every Chinese text must hold a CJK ideograph, unless it is exactly two capital
            // letters.
            Assert.All(chinese, text => Assert.Matches("[\u4e00-\u9fff]|^[A-Z]{2}$", text));
        }

        [Fact]
        public void ThePagesFindTheirHtmlFiles()
        {
            var names = typeof(AppResource).Assembly.GetManifestResourceNames();
            // Embedded resources are named by the root namespace, the folder path joined with dots
            // and the file name, so each entry here is a path under Files.
            foreach (var name in new[] { "UserAgreement_zh-cn", "UserAgreement_en-us", "OpenServiceGuide.OpenServiceGuideQQ", "OpenServiceGuide.OpenServiceGuide163",
                "OpenServiceGuide.OpenServiceGuideGmail-zh", "OpenServiceGuide.OpenServiceGuideGmail-en", "RunInBackgroundGuide.BackgroundGuide_huawei_zh",
                "RunInBackgroundGuide.BackgroundGuide_huawei_en", "RunInBackgroundGuide.BackgroundGuide_xiaomi_zh", "RunInBackgroundGuide.BackgroundGuide_xiaomi_en" })
                Assert.Contains("Rentetra.Files." + name + ".html", names);
        }

        [Fact]
        public void BusinessCardQrCodeReadsBackTheAddress()
        {
            // The QR image is made through the platform, so the host and the platform registration
            // come first.
            FormsHost.Host.Init();
            Program.RegisterPlatform();
            var image = Rentetra.Helper.QRHelper.GenerateQRByPlatform(new Branenor.Portable.Model.ContactInfo { MailAddress = "ann@example.org", NickName = "Ann" }, 200, 200, out int width, out int height);

            // The buffer holds four bytes per pixel, as BGRA32 needs. For the 200 by 200 size
            // asked for, that is 160000 bytes, read from offset 54 of the stream.
            var bytes = new byte[width * height * 4];
            image.Position = 54;
            image.Read(bytes, 0, bytes.Length);
            var result = new ZXing.BarcodeReaderGeneric().Decode(new ZXing.RGBLuminanceSource(bytes, width, height, ZXing.RGBLuminanceSource.BitmapFormat.BGRA32));
            // Only the card path with the address is checked, since the decoded text may hold
            // more.
            Assert.Contains("/BusinessCard/?E=ann@example.org", result.Text);
        }

        [Fact]
        public void TheStoredLanguageIsTheOneTheStartShows()
        {
            CommonHelpersTests.InitApp();
            var culture = System.Globalization.CultureInfo.CurrentUICulture;
            try
            {
                // The zh-CN culture setting is stored before Setlanguage reads it. The two asserts
                // that follow show that both the process culture and the text table follow the
                // stored value.
                new Branenor.Portable.Business.AppSettingsBLL().Add(new Branenor.Portable.Model.AppSettingsInfo { ItemText = Branenor.Portable.Common.Enum.AppSettingsType.CultureCode, ItemValue = "zh-CN" }, false);
                Rentetra.Helper.CommonHelper.Setlanguage();
                Assert.Equal("zh-CN", System.Globalization.CultureInfo.CurrentUICulture.Name);
                Assert.Equal("登录", AppResource.登录);
            }
            finally
            {
                RestoreLanguage(culture);
            }
        }

        /// <summary>The culture and language a test found, back for the tests after it.</summary>
        private static void RestoreLanguage(System.Globalization.CultureInfo culture)
        {
            // Both the current cultures and the defaults inherited by new threads are reset. Null
            // clears any default that a language switch left behind.
            System.Globalization.CultureInfo.CurrentUICulture = culture;
            System.Globalization.CultureInfo.CurrentCulture = culture;
            System.Globalization.CultureInfo.DefaultThreadCurrentCulture = null;
            System.Globalization.CultureInfo.DefaultThreadCurrentUICulture = null;
            // The text tables go back to English, which the other tests expect.
            LanHelper.ChangeLanguage("en-US");
        }
    }
}
