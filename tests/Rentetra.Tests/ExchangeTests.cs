/*
 * Runs the console host on a scripted session that fills the login page with an address and
 * password, reaches the server settings page, fills in an Exchange server and taps Save twice. The
 * captured screen must show one login failure for each Save and the filled form at the end, and no
 * account may be stored.
 */
using System.IO;
using Branenor.Portable.Business;
using Branenor.Portable.Res;
using Rentetra.Host;
using Xunit;

namespace Rentetra.Tests
{
    public class ExchangeTests : System.IDisposable
    {
        static ExchangeTests() => System.Environment.SetEnvironmentVariable("RENTETRA_ENCRYPTION", "false");

        public void Dispose() => CommonHelpersTests.ForgetApp();

        [Fact]
        public void ExchangeSaveOnTheServerPageEndsInLoginFailedAndCanBeTriedAgain()
        {
            CommonHelpersTests.InitApp();
            var output = new StringWriter();
            // Each Save is followed by show, so the form printed after the second failure is the
            // last screen before quit.
            Program.Start(() => new App(), new StringReader(string.Join("\n",
                "type #2 bob@example.test", "type #3 secret-1", "tap #6", "tap #1", "tap #4", "type #5 mail.example.test", "tap #1", "show", "tap #1", "show", "quit") + "\n"), output);
            var screen = output.ToString();

            Assert.Contains("> tap #4\n== Server settings (OptionServer) ==\ntoolbar: #1 [Save]\n", screen);
            // The save guard is free again after the failure: the second Save logs in again and fails the same way.
            Assert.Equal(2, screen.Split("* " + AppResource.登录失败 + "\n").Length - 1);
            Assert.EndsWith("(OptionServer) ==\ntoolbar: #1 [Save]\n#2 IMAP\n#3 POP3\n#4 Exchange\n  Exchange\n  Server\n  #5 <>: mail.example.test\n  Mailbox\n  Mailbox\n  bob@example.test\n  Password\n  #6 <>: ********\n  #7 [image closeEye.png]\n  Domain\n  #8 <>: \n  User name\n  #9 <>: \n> quit\n", screen);
            Assert.Equal(0, BusinessFactory.GetInstance<MailAccountBLL>().GetCount());
        }
    }
}
