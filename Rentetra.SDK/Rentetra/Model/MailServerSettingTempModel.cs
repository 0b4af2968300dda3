/*
 * Groups an email address with its IMAP, POP3, Exchange and SMTP settings, each a
 * MailSettingModel.
 */
using Rentetra.SDK.Model;

namespace Rentetra.Model
{
    public class MailServerSettingTempModel
    {
        public MailServerSettingTempModel()
        {

        }

        public string Email { get; set; }

        public MailSettingModel IMAP { get; set; }

        public MailSettingModel POP3 { get; set; }

        public MailSettingModel EXCHANGE { get; set; }

        public MailSettingModel SMTP { get; set; }
    }
}
