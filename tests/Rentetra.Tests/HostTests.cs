using System.IO;
using Rentetra.Host;
using Xamarin.Forms;
using Xunit;

namespace Rentetra.Tests
{
    public class HostTests
    {
        static string Run(System.Func<Application> app, params string[] commands)
        {
            var output = new StringWriter();
            Program.Start(app, new StringReader(string.Join("\n", commands) + "\n"), output);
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
    }
}
