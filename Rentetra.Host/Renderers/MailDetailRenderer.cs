// The renderer part of MailDetailPage, as the phone's page renderer did it: on first appearing it
// resolves the mail (or the attached mail), then shows the header lines (collapsed by the page's
// [Collapse]), the download progress, the security lines, the body text of the resolved html and
// the attachments; an attachment or a certificate line opens through the page's own members.
using System.Linq;
using System.Text.RegularExpressions;
using Branenor.Portable.Common.Enum;
using Branenor.Portable.Common.Enum.Mail;
using Branenor.Portable.Dependencies;
using Branenor.Portable.Res;
using Rentetra.Views;
using Xamarin.Forms;

namespace Rentetra.Host.Renderers
{
    public static class MailDetailRenderer
    {
        public static View Render(MailDetailPage page)
        {
            var layout = new StackLayout();
            // A page without a mail (deleted, or an attachment that could not be read) shows only its own views.
            if (page.MailDetailModel == null)
                return layout;
            var details = new StackLayout();
            var progress = new Label { IsVisible = false };
            var security = new StackLayout();
            var body = new StackLayout { Children = { new Label { Text = AppResource.正在加载数据 } } };
            var attachments = new StackLayout();
            layout.Children.Add(new Label { Text = AppResource.发件人 + ": " + page.GetSenderStr() });
            layout.Children.Add(details);
            details.Children.Add(new Label { Text = AppResource.收件人 + ": " + page.GetRecipientAndCcDetailsStr() });
            details.Children.Add(new Label { Text = AppResource.主题 + ": " + page.GetSubject() });
            details.Children.Add(new Label { Text = AppResource.发送时间 + ": " + page.MailDetailModel.MailDate.ToString("yyyy-MM-dd HH:mm") });
            details.Children.Add(security);
            layout.Children.Add(progress);
            layout.Children.Add(body);
            layout.Children.Add(attachments);

            // The page's [Collapse] asks for the header lines to fold; the answer is whether they now show.
            page.SystoleEvent += () => details.IsVisible = !details.IsVisible;
            page.OnDownloadProgressUpdated += (value, text) => Device.BeginInvokeOnMainThread(() =>
            {
                progress.Text = AppResource.正在下载 + " " + value + "% (" + text + ")";
                progress.IsVisible = true;
            });
            page.OnDownloaFinished += () => Device.BeginInvokeOnMainThread(() => progress.IsVisible = false);
            page.OnResolveMailCompleted += (html, isDraft) => Device.BeginInvokeOnMainThread(() =>
            {
                progress.IsVisible = false;
                body.Children.Clear();
                foreach (var line in BodyLines(html))
                    body.Children.Add(new Label { Text = line });
                ShowSecurity(page, security);
            });
            page.OnResolveAttachmentCompleted += () => Device.BeginInvokeOnMainThread(() =>
            {
                attachments.Children.Clear();
                if (page.AttachmentModelList.Count > 0)
                    attachments.Children.Add(new Label { Text = AppResource.附件 + ":" });
                foreach (var attachment in page.AttachmentModelList.ToList())
                    attachments.Children.Add(Tappable(attachment.AttachmentName + " (" + attachment.AttachmentSize + ")", () => page.ShowAttachment(attachment.ContentId)));
            });

            var started = false;
            page.Appearing += (s, e) =>
            {
                if (started)
                    return;
                started = true;
                if (page.isShowedMailAttch)
                    page.ResolveAttachmentMail();
                else
                    page.DownAndResolveMail();
            };
            return layout;
        }

        /// <summary>The security lines of a resolved S/MIME mail, from the page's descriptions.</summary>
        static void ShowSecurity(MailDetailPage page, StackLayout security)
        {
            security.Children.Clear();
            var model = page.ResolveModel;
            if (model == null)
                return;
            var signed = model.SecurityType == SecurityType.Sign || model.SecurityType == SecurityType.SignAndEncrypt;
            var encrypted = model.SecurityType == SecurityType.Encrypt || model.SecurityType == SecurityType.SignAndEncrypt || model.SecurityType == SecurityType.Unknown;
            if (signed)
            {
                security.Children.Add(new Label { Text = page.GetSignatureDescription() });
                security.Children.Add(new Label { Text = page.GetCertLevelDescription() });
                var timestamp = page.GetTimestampDescription();
                if (!string.IsNullOrEmpty(timestamp))
                    security.Children.Add(new Label { Text = timestamp });
            }
            // The encryption text is the page's for an encrypted mail; any other mail is "not encrypted".
            security.Children.Add(new Label { Text = page.GetEncryptDescription(encrypted ? model.ResolveResult : ResolveMailResult.NotEnc) });
            if (model.SenderSignCertificate != null)
                security.Children.Add(Tappable(AppResource.查看证书 + ": " + AppResource.签名, () => page.ShowCertDetail(MailCertificateType.SenderSignCertificate)));
            if (model.CurrentRecipientEncryptCertificate != null)
                security.Children.Add(Tappable(AppResource.查看证书 + ": " + AppResource.加密证书, () => page.ShowCertDetail(MailCertificateType.EncryptCertificate)));
        }

        static Label Tappable(string text, System.Action act)
        {
            var label = new Label { Text = text };
            label.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(act) });
            return label;
        }

        /// <summary>The text of the resolved html, a line for each block or line break.</summary>
        static string[] BodyLines(string html)
        {
            var broken = Regex.Replace(html ?? "", @"<br\s*/?>|</(p|div|h\d|li|tr|pre)>", "$0\n", RegexOptions.IgnoreCase);
            return HtmlAgilityDependency.GetBodyInnerText(broken).Split('\n').Select(l => l.Trim()).Where(l => l.Length > 0).ToArray();
        }
    }
}
