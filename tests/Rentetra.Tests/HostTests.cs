using System.IO;
using System.Linq;
using Branenor.Portable.Helper;
using Branenor.Portable.Res;
using Rentetra.Host;
using Xamarin.Forms;
using Xunit;

// The app keeps its state in statics (Application.Current, Setting, LanHelper, the caches), as on a
// phone: test classes that start it or switch its settings must not run at the same time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Rentetra.Tests
{
    public class HostTests
    {
        static string Run(System.Func<Application> app, params string[] commands)
        {
            var output = new StringWriter();
            var encryption = Branenor.Portable.Common.Setting.IsEncryption;
            try
            {
                Program.Start(app, new StringReader(string.Join("\n", commands) + "\n"), output);
            }
            finally
            {
                Branenor.Portable.Common.Setting.IsEncryption = encryption;
            }
            return output.ToString();
        }

        [Fact]
        public void TextScreenShowsTheTopPageAndTakesCommands()
        {
            var screen = Run(() =>
            {
                var answer = new Label { Text = "no answer" };
                var name = new Entry { Placeholder = "name" };
                var go = new Button { Text = "Go" };
                var start = new ContentPage { Title = "Start", Content = new StackLayout { Children = { answer, name, go } } };
                go.Clicked += async (s, e) => await start.Navigation.PushAsync(new ContentPage { Title = "Next", Content = new Label { Text = "Hi " + name.Text } });
                start.ToolbarItems.Add(new ToolbarItem("Ask", null, async () => answer.Text = (await start.DisplayAlert("Q", "Sure?", "Yes", "No")) ? "yes" : "no"));
                return new Application { MainPage = new NavigationPage(start) };
            }, "type #2 Ann", "tap #3", "back", "tap #1", "answer Yes", "quit");

            Assert.Contains("== Start (ContentPage) ==\ntoolbar: #1 [Ask]\nno answer\n#2 <name>: \n#3 [Go]\n", screen);
            Assert.Contains("== Next (ContentPage) ==\nHi Ann\n", screen);
            Assert.Contains("-- alert: Q --\nSure?\nanswer: [Yes]  [No]\n", screen);
            Assert.EndsWith("> answer Yes\n== Start (ContentPage) ==\ntoolbar: #1 [Ask]\nyes\n#2 <name>: Ann\n#3 [Go]\n> quit\n", screen);
        }

        [Fact]
        public void TabAndBackMoveBetweenThePagesOfAFlyout()
        {
            var screen = Run(() =>
            {
                var mail = new ContentPage { Title = "Mail", Content = new Button { Text = "Open" } };
                ((Button)mail.Content).Clicked += (s, e) => mail.Navigation.PushAsync(new ContentPage { Title = "Detail" });
                var tabs = new TabbedPage { Children = { new NavigationPage(mail), new NavigationPage(new ContentPage { Title = "Contacts" }) } };
                return new Application { MainPage = new FlyoutPage { Flyout = new ContentPage { Title = "Menu" }, Detail = tabs } };
            }, "tab #3", "tab #2", "tap #4", "back", "quit");

            Assert.Contains("> tab #3\n== Contacts (ContentPage) ==\n#1 [menu]\ntabs: #2 Mail  #3 Contacts*\n", screen);
            Assert.Contains("> tap #4\n== Detail (ContentPage) ==\n", screen);
            Assert.EndsWith("> back\n== Mail (ContentPage) ==\n#1 [menu]\ntabs: #2 Mail*  #3 Contacts\n#4 [Open]\n> quit\n", screen);
        }

        [Fact]
        public void ChangingTheLanguageChangesTheTextsAndKeepsTheirValues()
        {
            LanHelper.ChangeLanguage("en-US");
            Assert.Equal("Log in", AppResource.登录);
            Assert.Equal("Please enter the certificate protection password of mailbox a@b.c", string.Format(AppResource.请输入邮箱_的_证书保护密码, "a@b.c", "k"));
            LanHelper.ChangeLanguage("zh-TW");
            Assert.Equal("登录", AppResource.登录);
            Assert.Equal("请输入邮箱a@b.c的证书保护密码", string.Format(AppResource.请输入邮箱_的_证书保护密码, "a@b.c", "k"));
            LanHelper.ChangeLanguage("fr-FR");
            Assert.Equal("en-US", LanHelper.CurrentCode);
            Assert.Equal("Log in", AppResource.登录);
        }

        [Fact]
        public void EveryKeyHasATextInEachTable()
        {
            LanHelper.ChangeLanguage("zh-CN");
            var chinese = typeof(AppResource).GetProperties().Select(p => (string)p.GetValue(null)).ToList();
            LanHelper.ChangeLanguage("en-US");
            var english = typeof(AppResource).GetProperties().Select(p => (string)p.GetValue(null)).ToList();
            Assert.Equal(748, english.Count);
            Assert.All(english, text => Assert.DoesNotMatch("[\u4e00-\u9fff]", text));
            Assert.All(chinese, text => Assert.Matches("[\u4e00-\u9fff]|^[A-Z]{2}$", text));
        }

        [Fact]
        public void ThePagesFindTheirHtmlFiles()
        {
            var names = typeof(AppResource).Assembly.GetManifestResourceNames();
            foreach (var name in new[] { "UserAgreement_zh-cn", "UserAgreement_en-us", "OpenServiceGuide.OpenServiceGuideQQ", "OpenServiceGuide.OpenServiceGuide163",
                "OpenServiceGuide.OpenServiceGuideGmail-zh", "OpenServiceGuide.OpenServiceGuideGmail-en", "RunInBackgroundGuide.BackgroundGuide_huawei_zh",
                "RunInBackgroundGuide.BackgroundGuide_huawei_en", "RunInBackgroundGuide.BackgroundGuide_xiaomi_zh", "RunInBackgroundGuide.BackgroundGuide_xiaomi_en" })
                Assert.Contains("Rentetra.Files." + name + ".html", names);
        }

        [Fact]
        public void BusinessCardQrCodeReadsBackTheAddress()
        {
            FormsHost.Host.Init();
            Program.RegisterPlatform();
            var image = Rentetra.Helper.QRHelper.GenerateQRByPlatform(new Branenor.Portable.Model.ContactInfo { MailAddress = "ann@example.org", NickName = "Ann" }, 200, 200, out int width, out int height);

            var bytes = new byte[width * height * 4];
            image.Position = 54;
            image.Read(bytes, 0, bytes.Length);
            var result = new ZXing.BarcodeReaderGeneric().Decode(new ZXing.RGBLuminanceSource(bytes, width, height, ZXing.RGBLuminanceSource.BitmapFormat.BGRA32));
            Assert.Contains("/BusinessCard/?E=ann@example.org", result.Text);
        }

        [Fact]
        public void TheStoredLanguageIsTheOneTheStartShows()
        {
            FormsHost.Host.Init();
            Program.RegisterPlatform();
            System.Environment.SetEnvironmentVariable("RENTETRA_DATA", Path.Combine(Path.GetTempPath(), "rentetra-host-" + System.Guid.NewGuid().ToString("N")));
            Branenor.Portable.Common.Setting.IsEncryption = false;
            Rentetra.Helper.CommonHelper.InitDataBase();
            var culture = System.Globalization.CultureInfo.CurrentUICulture;
            try
            {
                new Branenor.Portable.Business.AppSettingsBLL().Add(new Branenor.Portable.Model.AppSettingsInfo { ItemText = Branenor.Portable.Common.Enum.AppSettingsType.CultureCode, ItemValue = "zh-CN" }, false);
                Rentetra.Helper.CommonHelper.Setlanguage();
                Assert.Equal("zh-CN", System.Globalization.CultureInfo.CurrentUICulture.Name);
                Assert.Equal("登录", AppResource.登录);
            }
            finally
            {
                System.Globalization.CultureInfo.CurrentUICulture = culture;
                System.Globalization.CultureInfo.CurrentCulture = culture;
                System.Globalization.CultureInfo.DefaultThreadCurrentCulture = null;
                System.Globalization.CultureInfo.DefaultThreadCurrentUICulture = null;
                LanHelper.ChangeLanguage("en-US");
            }
        }
    }
}
