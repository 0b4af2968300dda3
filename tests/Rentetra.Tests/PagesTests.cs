using System.IO;
using Branenor.Portable.Helper;
using Rentetra.Host;
using Rentetra.PopupPage;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;
using Xunit;

namespace Rentetra.Tests
{
    public class PagesTests
    {
        static string Run(System.Func<Application> app, params string[] commands)
        {
            var output = new StringWriter();
            Program.Start(app, new StringReader(string.Join("\n", commands) + "\n"), output);
            return output.ToString();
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
