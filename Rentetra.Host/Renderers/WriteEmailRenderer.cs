// The renderer part of WriteEmailPage: the write form the phone's page renderer drew (To, Cc, Bcc,
// a group as recipient, sender, subject, body with the signature or quote, security, read receipt,
// attachments) as Forms views for the text screen, and its part of the page's protocol: the fields
// handed to the page on OnToolbarClicked, the body set and the mail sent or saved on
// HandleMailContent, the fields filled for a reopened draft/outbox mail, a reply or a forward.
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Branenor.Portable.Common.Enum;
using Branenor.Portable.Common.Enum.Mail;
using Branenor.Portable.Helper;
using Branenor.Portable.Model;
using Branenor.Portable.MSModel;
using Branenor.Portable.Res;
using Rentetra.Views;
using Xamarin.Forms;

namespace Rentetra.Host.Renderers
{
    public class WriteEmailRenderer
    {
        static readonly string[] SecurityNames = { "None", "Sign", "Encrypt", "Sign and encrypt" };
        static readonly SecurityType[] SecurityTypes = { SecurityType.None, SecurityType.Sign, SecurityType.Encrypt, SecurityType.SignAndEncrypt };

        readonly WriteEmailPage page;
        readonly Entry to = new Entry { Placeholder = AppResource.收件人 };
        readonly Entry cc = new Entry { Placeholder = AppResource.抄送 };
        readonly Entry bcc = new Entry { Placeholder = AppResource.密送 };
        readonly Entry subject = new Entry { Placeholder = AppResource.主题 };
        readonly Editor body = new Editor { Placeholder = "Text" };
        readonly Label tailText = new Label();
        readonly WebView tailHtml = new WebView();
        readonly Picker sender = new Picker();
        readonly Picker security = new Picker();
        readonly Label securityNote = new Label();
        readonly Switch receipt = new Switch();
        readonly StackLayout groups = new StackLayout();
        readonly StackLayout attachments = new StackLayout();
        readonly List<ContactInfo> groupRecipients = new List<ContactInfo>();
        // The part of the body below the typed text: the signature, the quote, or a reopened mail's body.
        string tail = string.Empty;
        bool filling = true, changingSender;

        /// <summary>Makes the form of a page; registered with TextScreen.AddRenderer.</summary>
        public static View Render(WriteEmailPage page) => new WriteEmailRenderer(page).Form();

        WriteEmailRenderer(WriteEmailPage page)
        {
            this.page = page;
        }

        View Form()
        {
            foreach (var name in page.MailAccountList)
                sender.Items.Add(name);
            sender.SelectedItem = page.CurrentSender.MailAccount;
            foreach (var name in SecurityNames)
                security.Items.Add(name);
            page.OnToolbarClicked += HandFields;
            page.HandleMailContent += SetContent;
            page.DraftsOutboxContentEvent += FillFromMail;
            page.ChangeEncryptIcon += ShowSecurity;
            page.OnSelectAttachmentCompleted += ShowAttachment;
            // A reopened draft/outbox mail's attachments are read on the same worker: their events may have gone before this part was made.
            foreach (var attachment in page.AttachmentDict.Values.ToList())
                ShowAttachment(attachment);
            Fill();
            // The draft/outbox mail is resolved on a worker from the constructor: its event may have gone before this part was made.
            if ((page.WriteMailType == WriteMailType.Drafts || page.WriteMailType == WriteMailType.Outbox) && page.OriginMailDetailModel.MailDetail != null)
                FillFromMail();
            foreach (var entry in new[] { to, cc, bcc, subject })
                entry.TextChanged += Edited;
            body.TextChanged += Edited;
            sender.SelectedIndexChanged += (s, e) =>
            {
                if (sender.SelectedItem is string account && account != page.CurrentSender.MailAccount)
                {
                    changingSender = true;
                    page.CurrentSenderChanged(account);
                    changingSender = false;
                    ShowSecurity();
                }
            };
            security.SelectedIndexChanged += (s, e) =>
            {
                page.SecurityType = SecurityTypes[security.SelectedIndex];
                Edited(s, e);
            };
            receipt.Toggled += (s, e) =>
            {
                page.HasReadReceipt = receipt.IsToggled;
                Edited(s, e);
            };
            var addAttachment = new Button { Text = AppResource.添加附件 };
            addAttachment.Clicked += (s, e) => page.AddAttachment();
            return new StackLayout
            {
                Children =
                {
                    new StackLayout { IsVisible = page.MailAccountList.Count > 1, Children = { new Label { Text = AppResource.发件人 }, sender } },
                    groups, to, cc, bcc, subject, body, tailText, tailHtml,
                    securityNote, security,
                    new StackLayout { Orientation = StackOrientation.Horizontal, Children = { new Label { Text = AppResource.已读回执 }, receipt } },
                    new Label { Text = AppResource.附件 }, attachments, addAttachment
                }
            };
        }

        /// <summary>The fields a new page starts with: the recipient it was opened for, a reply's or forward's header and quote.</summary>
        void Fill()
        {
            var origin = page.OriginMailDetailModel;
            switch (page.WriteMailType)
            {
                case WriteMailType.Group:
                    if (page.Contact.Type == (int)ContactType.group)
                        AddGroup(page.Contact);
                    else
                        to.Text = page.Contact.NickName + " <" + page.Contact.MailAddress + ">";
                    break;
                case WriteMailType.Reply:
                case WriteMailType.ReplyAll:
                    to.Text = page.GetRecipientStr(origin) + (page.WriteMailType == WriteMailType.ReplyAll ? ";" + Listed(origin.MailTo) : "");
                    if (page.WriteMailType == WriteMailType.ReplyAll)
                        cc.Text = Listed(origin.MailCc);
                    subject.Text = page.GetInternationalOptionsReply(origin.Subject);
                    tail = page.GenerateEmailBody(page.SignatrueText, origin.MailDetail);
                    break;
                case WriteMailType.Forward:
                    subject.Text = page.GetInternationalOptionsForward(origin.Subject);
                    tail = page.GenerateEmailBody(page.SignatrueText, origin.MailDetail);
                    break;
                case WriteMailType.Feedback:
                    to.Text = origin.MailTo;
                    subject.Text = origin.Subject;
                    break;
            }
            var quoted = page.WriteMailType == WriteMailType.Reply || page.WriteMailType == WriteMailType.ReplyAll || page.WriteMailType == WriteMailType.Forward;
            if (!quoted && page.WriteMailType != WriteMailType.Drafts && page.WriteMailType != WriteMailType.Outbox)
                tail = page.GetSignatrueTxtWithDiv(page.SignatrueText);
            filling = false;
            receipt.IsToggled = page.HasReadReceipt;
            ShowSecurity();
            ShowTail();
            page.HandleForwardAttachments();
        }

        /// <summary>DraftsOutboxContentEvent: a reopened draft or outbox mail fills the fields.</summary>
        void FillFromMail()
        {
            var origin = page.OriginMailDetailModel;
            filling = true;
            to.Text = origin.MailTo;
            cc.Text = origin.MailCc;
            bcc.Text = origin.MailBcc;
            subject.Text = origin.Subject;
            page.SecurityType = origin.SecurityType;
            receipt.IsToggled = origin.HasDispositionNotificationTo;
            tail = origin.MailDetail ?? string.Empty;
            ShowSecurity();
            ShowTail();
            filling = false;
        }

        /// <summary>A received mail's address header ("a, b") in the field's form ("a; b").</summary>
        static string Listed(string header) =>
            MimeKit.InternetAddressList.TryParse(header ?? string.Empty, out var list) ? string.Join("; ", list.Mailboxes.Select(m => m.ToString())) : header;

        void Edited(object sender, System.EventArgs e)
        {
            if (!filling)
                page.IsEditChange = true;
        }

        void AddGroup(ContactInfo group)
        {
            groupRecipients.Add(group);
            var remove = new Button { Text = AppResource.删除 };
            var row = new StackLayout { Orientation = StackOrientation.Horizontal, Children = { new Label { Text = AppResource.收件人 + ": " + group.NickName }, remove } };
            remove.Clicked += (s, e) =>
            {
                groupRecipients.Remove(group);
                groups.Children.Remove(row);
                page.IsEditChange = true;
            };
            groups.Children.Add(row);
        }

        /// <summary>OnToolbarClicked (send or back): the fields go to the page; back goes on as the page leaves it to this part.</summary>
        void HandFields()
        {
            SetList(page.RecipientList, groupRecipients.Concat(Recipients(to)));
            SetList(page.CcList, Recipients(cc));
            SetList(page.BccList, Recipients(bcc));
            page.Subject = subject.Text;
            page.EmailContent = Content();
            if (page.backClick && page.IsHtml)
                page.Back();
        }

        /// <summary>A field's "nick &lt;a&gt;; b" as the page parses it; an empty part (a trailing ';') is no recipient.</summary>
        List<ContactInfo> Recipients(Entry field) =>
            page.GenerateRecipientList(string.Join(";", (field.Text ?? string.Empty).Split(';').Where(s => !string.IsNullOrWhiteSpace(s))));

        static void SetList(List<ContactInfo> list, IEnumerable<ContactInfo> contacts)
        {
            var items = contacts.ToList();
            list.Clear();
            list.AddRange(items);
        }

        /// <summary>HandleMailContent: the body is set; then the mail is sent, saved as it leaves, or (sender changed) its signature replaced.</summary>
        void SetContent()
        {
            if (changingSender)
            {
                tail = page.IsHtml ? page.Replace(tail) : tail.Replace(page.BeforeSignText, page.SignatrueText);
                page.BeforeSignText = page.SignatrueText;
                ShowTail();
                return;
            }
            page.EmailContent = Content();
            if (page.IsSendMail)
                page.SendMailBeginBackgroundTask();
            else
                page.HanderOutboxOrDrafts();
        }

        /// <summary>The typed text above the signature or quote; in html, at the top of the quoted body.</summary>
        string Content()
        {
            var typed = body.Text ?? string.Empty;
            if (!page.IsHtml)
                return typed + (typed.Length > 0 && !tail.StartsWith("\n") ? "\n" : "") + tail;
            typed = WebUtility.HtmlEncode(typed).Replace("\n", "<br>") + (typed.Length > 0 && !tail.StartsWith("<br>") ? "<br>" : "");
            var bodyTag = Regex.Match(tail, "<body[^>]*>", RegexOptions.IgnoreCase);
            return bodyTag.Success ? tail.Insert(bodyTag.Index + bodyTag.Length, typed) : typed + tail;
        }

        void ShowTail()
        {
            tailText.Text = page.IsHtml ? null : tail;
            tailText.IsVisible = !page.IsHtml;
            tailHtml.Source = new HtmlWebViewSource { Html = tail };
            tailHtml.IsVisible = page.IsHtml && !string.IsNullOrEmpty(tail);
        }

        /// <summary>ChangeEncryptIcon and after a sender change: the security chosen, and whether the sender has certificates for it.</summary>
        void ShowSecurity()
        {
            security.SelectedIndex = System.Array.IndexOf(SecurityTypes, page.SecurityType);
            securityNote.Text = AppResource.加密 + " / " + AppResource.签名 + (page.SignatureCertInfo == null ? " (no certificate)" : "");
        }

        /// <summary>OnSelectAttachmentCompleted: the attachment is listed with its remove button.</summary>
        void ShowAttachment(AttachmentModel attachment)
        {
            // Listed once: the catch-up in Form and an event still queued then may both bring it.
            if (attachments.Children.Any(r => r.BindingContext == attachment))
                return;
            var remove = new Button { Text = AppResource.删除 };
            var row = new StackLayout
            {
                BindingContext = attachment,
                Orientation = StackOrientation.Horizontal,
                Children = { new Label { Text = attachment.AttachmentName + " (" + StringFormatHelper.GetFileSize(attachment.Size) + ")" }, remove }
            };
            remove.Clicked += (s, e) =>
            {
                page.RemoveAttachment(attachment.AbsolutePath);
                attachments.Children.Remove(row);
            };
            attachments.Children.Add(row);
        }
    }
}
