/*
 * Backs a Xamarin.Forms page for composing, replying to, forwarding and re-editing mail, holding
 * the sender account, certificates, recipient lists, attachments and signature text that the view
 * layer reads and fills through public members and events. Constructors set WriteMailType and the
 * original mail, then Init chooses the sender, mail helper, algorithm and certificates. Sending
 * goes ToolSend_Clicked → SendEmail (checks) → HandleSecurityType → GetHtmlPrepareSendMail, which
 * pops the page and raises HandleMailContent with IsSendMail set. SendMailBeginBackgroundTask
 * expands receivers and runs Send in the background: it saves to the outbox, sends, then moves the
 * mail to sent. Back and draft handling use sheet dialogs, and repeated taps are blocked by
 * IsWriteMailBtnClicked under LockWriteMailObj and by _isPopPage under _popPageObject.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using Branenor.Portable.Common.Enum.Mail;
using Branenor.Portable.Res;
using Rentetra.Dependencies;
using Rentetra.Helper;
using Branenor.Portable.Business;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Branenor.Portable.Model;
using Branenor.Portable.Common.Enum;
using Rentetra.Sectigo;
using Branenor.Portable.Helper;
using MimeKit;
using Org.BouncyCastle.X509;
using Branenor.Portable.ViewModel;
using System.Text.RegularExpressions;
using Org.BouncyCastle.Ocsp;
using System.Text;
using System.Threading.Tasks;
using Branenor.Portable.MSModel;

namespace Rentetra.Views
{
    /// <summary>
    /// Write a letter
    /// </summary>
    public class WriteEmailPage : BackContentPage
    {
        /// <summary>
        /// Raised on the main thread by ShowAttachment once an attachment has been added to
        /// AttachmentDict and counted in the size totals, so the view can show it.
        /// </summary>
        public event Action<AttachmentModel> OnSelectAttachmentCompleted;

        /// <summary>
        /// Raised by BeginHanderOutboxOrDrafts, CurrentSenderChanged and GetHtmlPrepareSendMail;
        /// only the last sets IsSendMail first, so handlers can tell a send apart from a draft save
        /// or a sender change.
        /// </summary>
        public event Action HandleMailContent;

        /// <summary>
        /// Raised at the start of back handling and of SendEmail, before any checks run.
        /// </summary>
        public event Action OnToolbarClicked;

        /// <summary>
        /// Raised on the main thread after ResolverDraftMessage has put the stored body into
        /// OriginMailDetailModel.MailDetail and recomputed IsHtml and the signature.
        /// </summary>
        public event Action DraftsOutboxContentEvent;

        /// <summary>
        /// Raised on the main thread after a "WriteMailCerInit" message has reloaded the sender's
        /// certificates, since SignatureCertInfo and EncryptCertInfo may have changed.
        /// </summary>
        public event Action ChangeEncryptIcon;

        /// <summary>
        /// Raised just before every navigation pop in PopPage and PopToRootPage.
        /// </summary>
        public event Action SoftInputModeAndroid;

        /// <summary>
        /// Marks unsaved edits; Back pops straight away when this is false and offers the
        /// delete/save sheet when it is true. Set here when the user adds or removes attachments,
        /// but not for attachments restored from drafts or forwards on Android.
        /// </summary>
        public bool IsEditChange { get; set; }

        /// <summary>
        /// Set by Init and CurrentSenderChanged; Init, CurrentSenderChanged and later methods
        /// dereference it without a null check, so a sender account must resolve.
        /// </summary>
        public MailAccountModel CurrentSender { get; private set; }

        /// <summary>
        /// Looked up in Comm.CurrentApp.MailHelperDic by the sender's account whenever the sender
        /// is set; used to append mail to the draft, outbox and sent folders and to read the
        /// protocol type.
        /// </summary>
        public Rentetra.Helper.IMailHelper IMailHelper
        {
            get;
            private set;
        }

        public string Subject { get; set; }

        /// <summary>
        /// Body produced by the view; passed unchanged to SmtpHelper.CreateMimeMessage when drafts
        /// are saved and mails are sent.
        /// </summary>
        public string EmailContent { get; set; }

        /// <summary>
        /// Output of GetSignatrueTxtWithQr for the current sender and IsHtml; Replace and
        /// AddSignText put it inside the div tagged with SignatrueTextDivId.
        /// </summary>
        public string SignatrueText { get; set; }

        /// <summary>
        /// Copy of SignatrueText taken in Init and ResolverDraftMessage; CurrentSenderChanged does
        /// not refresh it.
        /// </summary>
        public string BeforeSignText { get; set; }

        /// <summary>
        /// Falls back to level 1 when the sender has no usable signing certificate, which includes
        /// the case where Init cleared it.
        /// </summary>
        public int SignatureCertLevel
        {
            get
            {
                if (SignatureCertInfo == null)
                    return 1;
                return SignatureCertInfo.CertLevel;
            }
        }

        public WriteMailType WriteMailType { get; private set; }

        /// <summary>
        /// Init sets SignAndEncrypt; VerifyAudioAttachment, InitRSACert and Send branch on it, and
        /// the value is stored on the outgoing MailInfo.
        /// </summary>
        public SecurityType SecurityType { get; set; }

        /// <summary>
        /// Lower-cased, trimmed address → nickname for every expanded recipient across to, cc and
        /// bcc; rebuilt by each HandleReceivers call, and Send adds the sender to it before
        /// sending.
        /// </summary>
        private Dictionary<string, string> AllReceiverDict { get; set; }

        /// <summary>
        /// Despite the name, RecipientDict, CcDict and BccDict are the per-field recipient lists
        /// after group expansion, as returned by GenerateContacts; they are what goes into the
        /// MimeMessage headers.
        /// </summary>
        private List<ContactInfo> RecipientDict { get; set; }

        private List<ContactInfo> CcDict { get; set; }

        private List<ContactInfo> BccDict { get; set; }

        /// <summary>
        /// Set after Init by the contact constructor; a non-null contact is what makes
        /// WriteMailType Group.
        /// </summary>
        public ContactInfo Contact { get; private set; }

        /// <summary>
        /// Recipients as entered, with groups still as single entries; VerifyReceiversEmail checks
        /// these, and GenerateContacts expands them and also lower-cases and trims the addresses of
        /// the non-group entries in place.
        /// </summary>
        public List<ContactInfo> RecipientList { get; private set; }

        public List<ContactInfo> CcList { get; private set; }

        public List<ContactInfo> BccList { get; private set; }

        /// <summary>
        /// Sender‘s mailAccount signature information
        /// </summary>
        public CertificateInfo SignatureCertInfo { get; private set; }

        /// <summary>
        /// Sender's mailAccount's encryption information
        /// </summary>
        public CertPublicKeyInfo EncryptCertInfo { get; private set; }

        /// <summary>
        /// Filled by InitRSACert just before sending: for SM2 they are the sender's separate RSA
        /// certificates, otherwise copies of SignatureCertInfo and EncryptCertInfo. They change
        /// only when SecurityType is Sign or SignAndEncrypt.
        /// </summary>
        public CertificateInfo SignatureCertInfoRSA { get; private set; }

        public CertPublicKeyInfo EncryptCertInfoRSA { get; private set; }

        /// <summary>
        ///The mailDetailModel model of the old mail content
        /// </summary>
        public MailDetailModel OriginMailDetailModel { get; private set; }

        /// <summary>
        ///Old email encrypted certificate
        /// </summary>
        public Org.BouncyCastle.X509.X509Certificate OriginMailSenderEncryptCert { get; private set; }

        /// <summary>
        ///Old mail signing certificate
        /// </summary>
        public Org.BouncyCastle.X509.X509Certificate OriginMailSenderSignCert { get; private set; }

        /// <summary>
        /// Keyed by the attachment's AbsolutePath; every add and remove also adjusts
        /// _attachmentsTotalSize and the image size counters so the totals stay in step with the
        /// dictionary.
        /// </summary>
        public Dictionary<string, AttachmentModel> AttachmentDict { get; private set; }

        public List<string> MailAccountList { get; private set; }

        /// <summary>
        /// Built up by GetLocalContactInfos from the expanded recipient lists;
        /// NeedToPullExchangeServerContacts treats addresses missing from it as ones to resolve on
        /// the Exchange server.
        /// </summary>
        public List<ContactInfo> LocalContactInfos { get; private set; }

        /// <summary>
        /// Starts as the sender's HasDispositionNotificationTo and is passed to CreateMimeMessage
        /// for drafts and sends.
        /// </summary>
        public bool HasReadReceipt { get; set; }

        public bool IsChangeAccount { get; set; }

        /// <summary>
        /// Chosen in Init: the original mail's algorithm for reply, reply-all, draft and outbox,
        /// otherwise the sender's; CurrentSenderChanged and the "WriteMailCerInit" handler reset it
        /// to the sender's.
        /// </summary>
        public CertAlgType AlgType { get; set; }

        /// <summary>
        /// LockWriteMailObj and IsWriteMailBtnClicked form a one-action guard: SendEmail,
        /// BackAction and OutboxBackAction set the flag inside the lock and quit if it is already
        /// set, and only cancel or failed checks clear it again.
        /// </summary>
        public readonly object LockWriteMailObj = new object();
        /// <summary>
        /// True after the back button and false after the send button; Back shows the
        /// unsaved-changes sheet only while it is true.
        /// </summary>
        public bool backClick = true;
        /// <summary>
        /// Cleared when a send check fails or images still need a compression choice, so Back does
        /// not pop a page the user must stay on.
        /// </summary>
        public bool IsNeedPopPage = true;
        public bool IsWriteMailBtnClicked;

        /// <summary>
        /// A fresh GUID per page, so the signature div regex in Replace matches only signatures
        /// this page inserted and not divs copied from a quoted mail.
        /// </summary>
        public readonly string SignatrueTextDivId = Guid.NewGuid().ToString();

        /// <summary>
        /// Picture quality level
        /// </summary>
        private PhotoQuality _photoQuality = PhotoQuality.Original;

        /// <summary>
        /// Voice attachment storag paths
        /// </summary>
        public List<String> AudioAttachmentPathList { get; private set; } = new List<string>();

        /// <summary>
        /// Switches signature, quote header and body building between HTML markup and plain text;
        /// reply and forward constructors take it from the caller, and ResolverDraftMessage takes
        /// it from the stored mail.
        /// </summary>
        public bool IsHtml = true;
        public bool IsSendMail;
        /// <summary>
        /// Address being replied to; SaveMailToOutbox and ShowContactInfo compare it with the email
        /// in the original sender's encryption certificate.
        /// </summary>
        string _replyAddress;
        /// <summary>
        /// Created by SaveMailToOutbox and then used by Send, MailSendSuccess and the failure
        /// paths; it carries the outbox Id that later deletes refer to.
        /// </summary>
        MailInfo _awaitToSendMailInfo;
        /// <summary>
        /// Byte total of image attachments of at least 100 KiB (Size / 1024 &gt;= 100 with integer
        /// division, so at least 102400 bytes); only these are offered for compression.
        /// </summary>
        long _imgAttchmentNeedCompressSize = 0;
        long _imgAttchmentTotalSize = 0;
        /// <summary>
        /// Attachments passed to the forward and pre-selected constructors; added to the page only
        /// when HandleForwardAttachments is called.
        /// </summary>
        List<AttachmentModel> _forwardAttachmentList = null;
        /// <summary>
        /// Byte total of all attachments; VerifyAttachTotalSize checks it against 20 MiB.
        /// </summary>
        long _attachmentsTotalSize = 0;

        /// <summary>
        /// _popPageObject and _isPopPage let the page pop only once; nothing in this class resets
        /// _isPopPage, so later PopPage or PopToRootPage calls do nothing.
        /// </summary>
        object _popPageObject = new object();
        bool _isPopPage = false;

        public string NotificationLanguage;
        /// <summary>
        /// Set when the page was opened from the multi-select attachment list; after send, the page
        /// then pops to the root rather than popping once.
        /// </summary>
        bool _isMutiSelectedAttListPage = false;
        /// <summary>
        /// Group string from HandleReceivers, stored by SendMailBeginBackgroundTask so the
        /// background Send can use it.
        /// </summary>
        string groupId;

        MailBLL _bllMail = BusinessFactory.GetInstance<MailBLL>();

        /// <summary>
        /// Write a letter without quoting
        /// </summary>
        public WriteEmailPage()
        {
            // New mail with no recipients or quote; Init runs after WriteMailType is set because
            // Init branches on it.
            WriteMailType = WriteMailType.Newly;
            Title = AppResource.写邮件;
            Init();
        }

        public WriteEmailPage(List<AttachmentModel> attachmentModeList, bool isMutiSelectedAttListPage = false)
        {
            WriteMailType = WriteMailType.Newly;
            Title = AppResource.写邮件;
            // The flag is stored before Init and the attachment list after it; neither is read by
            // Init.
            _isMutiSelectedAttListPage = isMutiSelectedAttListPage;
            Init();
            _forwardAttachmentList = attachmentModeList;
        }
        /// <summary>
        /// Write an mail To the contact box
        /// </summary>
        /// <param name="contactInfo">Recipient info</param>
        public WriteEmailPage(ContactInfo contactInfo)
        {
            // A null contact gives an ordinary new mail.
            WriteMailType = (contactInfo == null) ? WriteMailType.Newly : WriteMailType.Group;
            Title = AppResource.写邮件;
            Init();
            Contact = contactInfo;
        }

        /// <summary>
        /// The constructor open the draft/outbox 
        /// </summary>
        /// <param name="mailDetailModel"></param>
        /// <param name="mailFolderType"></param>
        public WriteEmailPage(MailDetailModel mailDetailModel, FolderAttributeType mailFolderType)
        {
            try
            {
                // The throw is caught by the catch below, which only logs, so no exception leaves
                // the constructor.
                if (mailDetailModel == null)
                    throw new ArgumentNullException(nameof(mailDetailModel));
                // The progress HUD opened here is dismissed by ResolverDraftMessage on every path
                // through it.
                HUD.Instance.ShowProgress(AppResource.正在加载数据, 0);
                WriteMailType = mailFolderType == FolderAttributeType.drafts ? WriteMailType.Drafts : WriteMailType.Outbox;
                // The open mail id stays set while the draft or outbox mail is being edited; Back,
                // OutboxBackAction and SendEmail set it back to -1.
                Comm.CurrentApp.CurrentOpenMialInfoId = mailDetailModel.Id;
                Title = AppResource.写邮件;
                OriginMailDetailModel = mailDetailModel;
                Init();
                // ResolverDraftMessage is async void and works on a background task, so the
                // constructor returns before the body and attachments are restored.
                ResolverDraftMessage();
            }
            catch (Exception ex)
            {
                UploadLogHelper.Upload(mailDetailModel?.MailAccount, $"草稿箱/发件箱进写邮件页面报错：{ex}");
            }
        }

        /// <summary>
        /// The constructor reply mail
        /// </summary>
        /// <param name="mailDetailModel">The old message</param>
        /// <param name="originMailSenderEncryptCert">The old message sender encrypt cert</param>
        /// <param name="originMailSenderSignCert">The old message sender sign cert</param>
        /// <param name="replyAddress">The mail address of sender</param>
        /// <param name="isReplyAll">Whether reply attachment</param>
        /// <param name="isHtml"></param>
        public WriteEmailPage(MailDetailModel mailDetailModel, X509Certificate originMailSenderEncryptCert, X509Certificate originMailSenderSignCert, string replyAddress, bool isReplyAll = false, bool isHtml = true)
        {
            // Every field Init reads is set before Init is called; for replies Init takes AlgType
            // from OriginMailDetailModel.
            WriteMailType = isReplyAll ? WriteMailType.ReplyAll : WriteMailType.Reply;
            Title = AppResource.回复;
            OriginMailSenderEncryptCert = originMailSenderEncryptCert;
            OriginMailSenderSignCert = originMailSenderSignCert;
            OriginMailDetailModel = mailDetailModel;
            _replyAddress = replyAddress;
            IsHtml = isHtml;
            Init();
        }

        /// <summary>
        /// The constructor is forwarded
        /// </summary>
        /// <param name="mailDetailModel">The old message</param>
        /// <param name="attachmentList">The attachmentList</param>
        /// <param name="isHtml"></param>
        public WriteEmailPage(MailDetailModel mailDetailModel, List<AttachmentModel> attachmentList, bool isHtml = true)
        {
            // Forwarded attachments are kept and only added when HandleForwardAttachments is
            // called.
            WriteMailType = WriteMailType.Forward;
            Title = AppResource.转发;
            OriginMailDetailModel = mailDetailModel;
            IsHtml = isHtml;
            Init();
            _forwardAttachmentList = attachmentList;

        }

        /// <summary>
        /// The constructor Feedback
        /// </summary>
        /// <param name="mailDetailModel">The old message</param>
        /// <param name="writeMailType">The write mail type</param>
        public WriteEmailPage(MailDetailModel mailDetailModel, WriteMailType writeMailType)
        {
            // The type comes from the caller; unless it is a reply, draft or outbox type, Init
            // uses the sender's algorithm instead of the original mail's.
            WriteMailType = writeMailType;
            Title = AppResource.意见反馈;
            OriginMailDetailModel = mailDetailModel;
            Init();
        }

        /// <summary>
        /// the instructure to init
        /// </summary>
        void Init(X509Certificate originMailSenderCert = null, string mailAccount = null)
        {
            SecurityType = SecurityType.SignAndEncrypt;
            AllReceiverDict = new Dictionary<string, string>();
            RecipientDict = new List<ContactInfo>();
            CcDict = new List<ContactInfo>();
            BccDict = new List<ContactInfo>();
            AttachmentDict = new Dictionary<string, AttachmentModel>();
            RecipientList = new List<ContactInfo>();
            CcList = new List<ContactInfo>();
            BccList = new List<ContactInfo>();
            // The single toolbar action of the page; its Clicked handler starts the send flow.
            var toolbarItemSend = new ToolbarItem
            {
                Text = AppResource.发送,
                Order = ToolbarItemOrder.Default,
                CommandParameter = WriteMailType.Newly
            };
            toolbarItemSend.Clicked += ToolSend_Clicked;
            ToolbarItems.Add(toolbarItemSend);
            // Addresses of all configured accounts, for choosing another sender.
            MailAccountList = Comm.CurrentApp.MailAccountModelCollection.Select(r => r.MailAccount).ToList();
            LocalContactInfos = new List<ContactInfo>();
            //The default sender
            if (mailAccount == null)
            {
                CurrentSender = Comm.CurrentApp.DefaultAccountModel;
            }
            else
            {
                try
                {
                    // FirstOrDefault gives null when no account matches; the catch only handles
                    // exceptions raised while searching.
                    CurrentSender = Comm.CurrentApp.MailAccountModelCollection.FirstOrDefault(t => t.MailAccount == mailAccount);
                }
                catch
                {
                    CurrentSender = Comm.CurrentApp.DefaultAccountModel;
                }
            }

            // The dictionary indexer throws when the sender has no helper registered.
            IMailHelper = Comm.CurrentApp.MailHelperDic[CurrentSender.MailAccount];
            switch (WriteMailType)
            {
                case WriteMailType.Reply:
                case WriteMailType.ReplyAll:
                case WriteMailType.Drafts:
                case WriteMailType.Outbox:
                    AlgType = OriginMailDetailModel.AlgType;
                    break;
                default:
                    AlgType = CurrentSender.AlgType;
                    break;
            }
            GetSignAndEncryptCertInfo();
            // When the signing certificate fails IsSignCertForSendMail, both signing and
            // encryption certificates are dropped, so the mail carries none of the sender's own
            // certificates.
            if (!IsSignCertForSendMail())
            {
                SignatureCertInfo = null;
                EncryptCertInfo = null;
            }
            // Empty string instead of null, because the nickname is later put into AllReceiverDict
            // and mail headers.
            if (CurrentSender.NickName == null)
                CurrentSender.NickName = string.Empty;
            // Drafts and outbox mails get their signature in ResolverDraftMessage, once IsHtml is
            // known from the stored message.
            if (WriteMailType != WriteMailType.Drafts && WriteMailType != WriteMailType.Outbox)
            {
                SignatrueText = GetSignatrueTxtWithQr();
                BeforeSignText = SignatrueText;
            }
            HasReadReceipt = CurrentSender.HasDispositionNotificationTo;
            // Hooks the custom back button handled by BackButtonAction.
            CustomBackClicked += BackButtonAction;
        }

        private void BackButtonAction(object sender, EventArgs e)
        {
            IsNeedPopPage = true;
            backClick = true;
            OnToolbarClicked?.Invoke();
            // Only iOS and plain-text pages call Back here; in other cases Back is not called from
            // this handler.
            if (Device.RuntimePlatform == "iOS" || !IsHtml)
                Back();
        }

        /// <summary>
        ///Backspace button request
        /// </summary>
        public void Back()
        {
            // An unedited page is left at once, with the open mail id cleared.
            if (!IsEditChange && IsNeedPopPage)
            {
                Comm.CurrentApp.CurrentOpenMialInfoId = -1;
                PopPage();
                return;
            }
            // backClick is false after the send button, so an edited page does not prompt here
            // during sending.
            if (!backClick || !IsEditChange)
                return;
            // Outbox mails get a sheet with delete, save as draft and keep in outbox;
            // OutboxBackAction handles the choice.
            if (WriteMailType == WriteMailType.Outbox)
                CustomAlertDialog.Instance.ShowSheetDialog(this, OutboxBackAction, "", AppResource.取消, AppResource.删除, new string[] { AppResource.存储草稿, AppResource.留在发件箱 });
            else
            {
                // The labels differ for drafts only: for an existing draft the options read as
                // discard changes / save changes, for other types as delete draft / save draft.
                string deleteTitle = WriteMailType == WriteMailType.Drafts ? AppResource.放弃修改 : AppResource.删除草稿;
                string saveDraftsTitle = WriteMailType == WriteMailType.Drafts ? AppResource.保存修改 : AppResource.存储草稿;
                switch (WriteMailType)
                {
                    case WriteMailType.Newly:
                    case WriteMailType.Group:
                    case WriteMailType.Reply:
                    case WriteMailType.ReplyAll:
                    case WriteMailType.Forward:
                    case WriteMailType.DocumentSign:
                    case WriteMailType.EmergencyNotify:
                    case WriteMailType.Drafts:
                        // Every listed type uses the same sheet; BackAction compares the chosen
                        // title with the same saveDraftsTitle computed again.
                        CustomAlertDialog.Instance.ShowSheetDialog(this, BackAction, "", AppResource.取消, deleteTitle, new string[] { saveDraftsTitle });
                        break;
                    default:
                        // Any other WriteMailType leaves without a prompt.
                        PopPage();
                        break;
                }
            }
        }

        /// <summary>
        /// Handles the choice from the back sheet: cancel clears the guard and stays, any other
        /// choice pops the page first and then either discards or saves.
        /// </summary>
        void BackAction(string title)
        {
            lock (LockWriteMailObj)
            {
                if (IsWriteMailBtnClicked)
                    return;
                IsWriteMailBtnClicked = true;
            }
            // Cancel clears the guard so a later back or send is accepted.
            if (title == AppResource.取消)
            {
                IsWriteMailBtnClicked = false;
                return;
            }
            PopPage();
            string saveDraftsTitle = WriteMailType == WriteMailType.Drafts ? AppResource.保存修改 : AppResource.存储草稿;
            // Any title other than the save title is treated as discard: only the recorded voice
            // files are deleted, on a background task. The save path raises HandleMailContent so
            // the view can supply the content before HanderOutboxOrDrafts stores it.
            if (title != saveDraftsTitle)
                Task.Run(() => DeleteAudioAttachments(AudioAttachmentPathList));
            else
                BeginHanderOutboxOrDrafts();
        }

        /// <summary>
        /// Handles the outbox sheet; cancel is handled as in BackAction, and other choices pop the
        /// page and clear the open mail id first.
        /// </summary>
        void OutboxBackAction(string title)
        {
            lock (LockWriteMailObj)
            {
                if (IsWriteMailBtnClicked)
                    return;
                IsWriteMailBtnClicked = true;
            }
            if (title == AppResource.取消)
            {
                IsWriteMailBtnClicked = false;
                return;
            }
            PopPage();
            Comm.CurrentApp.CurrentOpenMialInfoId = -1;
            if (title == AppResource.删除)
            {
                // Delete removes the mail row and its stored bodies, tells mail lists to drop the
                // item and refresh counts, then removes voice files, all off the UI thread.
                Task.Run(() =>
                {
                    _bllMail.Delete(OriginMailDetailModel.Id, false);
                    BusinessFactory.GetInstance<MailBodyBLL>().Delete(OriginMailDetailModel.Id, false);
                    MessagingCenter.Send<object, int>(this, "MailDeleteOne", OriginMailDetailModel.Id);
                    MessagingCenter.Send<object, string>(this, "FolderMailCountChange", CurrentSender.MailAccount);
                    BusinessFactory.GetInstance<MailBodyBLL>().DeleteByMailId(OriginMailDetailModel.Id, false);
                    DeleteAudioAttachments(AudioAttachmentPathList);
                });
            }
            else if (title == AppResource.留在发件箱)
            {
                // Keep in outbox leaves the stored mail untouched and only deletes the recorded
                // voice files.
                Task.Run(() => DeleteAudioAttachments(AudioAttachmentPathList));
            }
            else
            {
                // Save as draft removes the item from the outbox list and the folder count before
                // raising HandleMailContent for the draft save.
                MessagingCenter.Send<object, int>(this, "MailDeleteOne", OriginMailDetailModel.Id);
                MessagingCenter.Send<object, string>(this, "FolderMailCountChange", CurrentSender.MailAccount);
                BeginHanderOutboxOrDrafts();
            }
        }

        private void BeginHanderOutboxOrDrafts()
        {
            HandleMailContent?.Invoke();
        }

        /// <summary>
        /// Draft box or outbox handle
        /// </summary>
        public async void HanderOutboxOrDrafts()
        {
            await Task.Run(() =>
            {
                try
                {
                    MailInfo mailInfo = null;
                    bool isDefaultAccountOutOrDraft = CurrentSender.MailAccount == Comm.CurrentApp.DefaultAccountModel?.MailAccount;
                    if (WriteMailType == WriteMailType.Drafts || WriteMailType == WriteMailType.Outbox)
                    {
                        mailInfo = ViewModelHelper.MailDetailModelToMailInfo(OriginMailDetailModel);
                        mailInfo.MailNickName = MailHelper.HandleNickName(mailInfo.MailAccount, mailInfo.MailTo, mailInfo.MailCc, mailInfo.MailFrom, mailInfo.ListSubscribe, mailInfo.Sender, FolderAttributeType.drafts, mailInfo.Group);
                    }
                    else
                    {
                        mailInfo = new MailInfo
                        {
                            Uid = CurrentSender.ReceiveMailServer.ServerType == MailProtocolType.IMAP ? Guid.NewGuid().ToString() : "0"
                        };
                    }
                    //The mail is internal group mail or external group mail
                    mailInfo.Group = HandleReceivers(false, false);
                    mailInfo.AlgType = AlgType;
                    MailHelper.CreateMailDrafModel(mailInfo, CurrentSender, Subject, MailSendStatus.Draft, RecipientList, CcList, BccList, SecurityType, FolderAttributeType.drafts, mailInfo.Group);
                    // HasAttach follows the dictionary, while GetAttachmentViewModelDic below also
                    // loads missing attachment bytes from disk.
                    mailInfo.HasAttach = AttachmentDict.Count > 0;
                    var dic = GetAttachmentViewModelDic();
                    mailInfo.HasDispositionNotificationTo = HasReadReceipt;
                    // The message is built from the expanded per-field lists, not from the raw
                    // RecipientList, CcList and BccList.
                    MimeMessage message = SmtpHelper.CreateMimeMessage(mailInfo.Subject, EmailContent, CurrentSender, RecipientDict, CcDict, BccDict, dic, mailInfo.Group, IsHtml, HasReadReceipt);
                    // Hands the draft MailInfo, the message and all four certificate slots to
                    // MailHelper.MailHanderDraft together with the signer callback.
                    MailHelper.MailHanderDraft(mailInfo, CurrentSender, SignatureCertInfo, EncryptCertInfo, SignatureCertInfoRSA, EncryptCertInfoRSA, message, SectigoAdapter.GetSignerWithV5);
                    //IMAP network save
                    bool result = IMailHelper.AppendMessageToDraftOrOutBoxFolder(CurrentSender, message, mailInfo, FolderAttributeType.drafts);
                     // Voice files are deleted whether or not the append worked.
                     DeleteAudioAttachments(AudioAttachmentPathList);
                    if (result)
                    {
                        // When the sender is not the default account, lists get a delete for this
                        // Id and a count refresh for the default account; otherwise the new draft
                        // is added and the sender's folder count refreshed.
                        if (!isDefaultAccountOutOrDraft)
                        {
                            MessagingCenter.Send<object, int>(this, "MailDeleteOne", mailInfo.Id);
                            MessagingCenter.Send<object, string>(this, "FolderMailCountChange", Comm.CurrentApp.DefaultAccountModel?.MailAccount);
                        }
                        else
                        {
                            MessagingCenter.Send<object, MailInfo>(this, "MailAddOutboxOrDrafts", mailInfo);
                            MessagingCenter.Send<object, string>(this, "FolderMailCountChange", CurrentSender.MailAccount);
                        }
                    }
                }
                catch (Exception)
                {
                    // Any failure shows the save-failed HUD; the exception itself is not logged.
                    HUD.Instance.Show(AppResource.保存失败, false);
                    return;
                }
            });
        }

        /// <summary>
        /// ResolverDraftMessage
        /// </summary>
        private async void ResolverDraftMessage()
        {
            await Task.Run(() =>
            {
                List<MimeEntity> NotSupportEntities = new List<MimeEntity>();
                // The raw message bytes are stored per mail id; with no stored body there is
                // nothing to restore.
                var info = BusinessFactory.GetInstance<MailBodyBLL>().GetByMailId(OriginMailDetailModel.Id);
                if (info == null || info.BodyContent == null)
                {
                    HUD.Instance.Dismiss();
                    return;
                }
                // MimeParser reads the message from an in-memory stream over the stored bytes.
                var parser = new MimeParser(new System.IO.MemoryStream(info.BodyContent), false);
                MimeMessage message = parser.ParseMessage();

                if (message == null)
                {
                    HUD.Instance.Dismiss();
                    return;
                }
                // The three MatchCertEmailEnum.No values are passed for the certificate email
                // matches; the rest comes from the stored mail.
                var resolveMailModel = new ResolveMailModel(OriginMailDetailModel.MailAccount, OriginMailDetailModel.SecurityType, OriginMailDetailModel.ResolveResult, MatchCertEmailEnum.No, MatchCertEmailEnum.No, MatchCertEmailEnum.No, OriginMailDetailModel.CertAfterDate, OriginMailDetailModel.MailDate);
                // Parts ResolveMail cannot show inline are collected in NotSupportEntities and
                // become the attachment list below.
                ResolveMailHelper.ResolveMail(message, resolveMailModel, NotSupportEntities, ResolveMailStatus.Draft, null);
                var attachmentList = new List<AttachmentModel>();
                MailDetailHelper.ResolveAttachmentEntities(NotSupportEntities, OriginMailDetailModel, attachmentList, false, true);
                OriginMailDetailModel.MailDetail = resolveMailModel.MailHtmlDetail != null ? resolveMailModel.MailHtmlDetail : string.Empty;
                IsHtml = resolveMailModel.IsHtml;
                // The signature is recomputed here, after IsHtml is known, because
                // GetSignatrueTxtWithQr builds HTML or plain text depending on it.
                SignatrueText = GetSignatrueTxtWithQr();
                BeforeSignText = SignatrueText;
                Device.BeginInvokeOnMainThread(() =>
                {
                    DraftsOutboxContentEvent?.Invoke();
                });
                // Restored attachments go through the same add path as user picks; on Android the
                // true flag keeps IsEditChange unchanged, while the iOS call passes false, which
                // sets IsEditChange.
                if (NotSupportEntities.Count > 0)
                {
                    if (Device.RuntimePlatform == "iOS")
                        HandleSelectedAttachmentsFromIOS(attachmentList, false);
                    else
                        HandleSelectedAttachments(attachmentList, true);

                }
                HUD.Instance.Dismiss();
            });
        }

        /// <summary>
        /// CurrentSenderChanged
        /// </summary>
        /// <param name="mailAccount"></param>
        public void CurrentSenderChanged(string mailAccount)
        {
            IsChangeAccount = true;
            // FirstOrDefault returns null for an unknown account, and the next line then
            // dereferences CurrentSender.
            CurrentSender = Comm.CurrentApp.MailAccountModelCollection.FirstOrDefault(t => t.MailAccount == mailAccount);
            IMailHelper = Comm.CurrentApp.MailHelperDic[CurrentSender.MailAccount];
            AlgType = CurrentSender.AlgType;
            GetSignAndEncryptCertInfo();
            if (!IsSignCertForSendMail())
            {
                SignatureCertInfo = null;
                EncryptCertInfo = null;
            }
            if (CurrentSender.NickName == null)
                CurrentSender.NickName = string.Empty;
            SignatrueText = GetSignatrueTxtWithQr();
            HandleMailContent?.Invoke();
        }
        /// <summary>
        /// Whether the current signing certificate can be used to send mail
        /// </summary>
        /// <returns></returns>
        private bool IsSignCertForSendMail()
        {
            if (SignatureCertInfo == null)
                return false;
            var defaultCert = BusinessFactory.GetInstance<CertificateBLL>().GetDefaultSignCert(CurrentSender.MailAccount, CertAlgType.RSA);
            if (defaultCert == null)
                return false;
            if (defaultCert.SerialNumber == SignatureCertInfo.SerialNumber && !CurrentSender.IsUseV1)
                return false;
            return true;
        }

        #region Email button action and check

        /// <summary>
        /// backClick is cleared so Back does not show the unsaved-changes sheet while sending.
        /// </summary>
        void ToolSend_Clicked(object sender, EventArgs e)
        {
            IsNeedPopPage = true;
            backClick = false;
            SendEmail();
        }

        private void InitRSACert()
        {
            if (SecurityType == SecurityType.Sign ||
           SecurityType == SecurityType.SignAndEncrypt)
            {
                if (AlgType == CertAlgType.SM2)
                {
                    SignatureCertInfoRSA = Rentetra.Helper.CertHelper.GetSignCert(CurrentSender.MailAccount, CertAlgType.RSA);
                    EncryptCertInfoRSA = MailHelper.GetSelfEncryptCertInfo(CurrentSender.MailAccount, CertAlgType.RSA);
                }
                else
                {
                    SignatureCertInfoRSA = SignatureCertInfo;
                    EncryptCertInfoRSA = EncryptCertInfo;
                }
            }
        }

        /// <summary>
        /// Entry of the send button: guards against double taps, fills the RSA slots, then checks
        /// account, recipients, voice attachments and attachment size before HandleSecurityType.
        /// Failed checks clear the guard and keep the page open; the image-compression path
        /// continues in CompressPhotoOperate.
        /// </summary>
        async void SendEmail()
        {
            lock (LockWriteMailObj)
            {
                //If the send button is clicked, don't click again
                if (IsWriteMailBtnClicked)
                    return;
                IsWriteMailBtnClicked = true;
            }
            // RSA slots are filled before any check, so they are ready for Send whatever path
            // follows.
            InitRSACert();
            OnToolbarClicked?.Invoke();
            // Without an account the user is sent to add one; when that navigation is allowed the
            // guard stays set.
            if (string.IsNullOrEmpty(CurrentSender.MailAccount))
            {
                //There is no mailbox account to jump to add mailbox account
                if (!PageNavigationHelper.CheckWhetherNavigation(Navigation, typeof(AccountLogin)))
                {
                    IsWriteMailBtnClicked = false;
                    return;
                }
                await Navigation.PushAsync(new AccountLogin("add"));
                return;
            }
            //Check the recipient mailbox is legal
            if (!VerifyReceiversEmail())
            {
                IsNeedPopPage = false;
                IsWriteMailBtnClicked = false;
                return;
            }
            //Check whether the voice attachment mailAccount is correct
            if (!VerifyAudioAttachment())
            {
                IsNeedPopPage = false;
                IsWriteMailBtnClicked = false;
                return;
            }
            //Check whether the picture, the attachment needs to be compressed
            if (_imgAttchmentNeedCompressSize > 0)
            {
                IsNeedPopPage = false;
                HandAttchImage();
            }
            //Check the total size of the attachment
            else if (VerifyAttachTotalSize(0))
                HandleSecurityType();
            // Runs on every path that reaches here, including while the compression sheet is still
            // open.
            if (Comm.CurrentApp.CurrentOpenMialInfoId != -1)
                Comm.CurrentApp.CurrentOpenMialInfoId = -1;
        }
        /// <summary>
        /// The attachment information displayed in the editable email
        /// </summary>
        /// <returns></returns>
        private List<AttachmentViewModel> GetAttachmentViewModels()
        {
            List<AttachmentViewModel> attachmentsViewModelList = null;
            if (AttachmentDict != null && AttachmentDict.Count > 0)
            {
                attachmentsViewModelList = new List<AttachmentViewModel>();
                foreach (var key in AttachmentDict.Keys)
                {
                    var value = AttachmentDict[key];
                    attachmentsViewModelList.Add(new AttachmentViewModel() { Bytes = value.Bytes, AttachmentName = value.AttachmentName });
                }
            }
            return attachmentsViewModelList;
        }

        /// <summary>
        /// Attachment scan information
        /// </summary>
        /// <param name="accout">mailAccount</param>
        /// <param name="mailId">Mail id</param>
        /// <returns></returns>
        List<AttachmentsScanInfo> GetAttachmentsScanInfo(string accout, int mailId)
        {
            List<AttachmentsScanInfo> attachmentsScanInfoList = null;
            if (AttachmentDict != null && AttachmentDict.Count > 0)
            {
                attachmentsScanInfoList = new List<AttachmentsScanInfo>();
                foreach (var key in AttachmentDict.Keys)
                {
                    var value = AttachmentDict[key];
                    AttachmentsScanInfo attachmentScanInfo = new AttachmentsScanInfo()
                    {
                        Account = accout,
                        MailId = mailId,
                        AttachmentName = value.AttachmentName,
                        AttachmentHash = StringFormatHelper.GetMD5(value.Bytes),
                        CreteTime = DateTime.Now
                    };
                    attachmentsScanInfoList.Add(attachmentScanInfo);
                }
            }
            return attachmentsScanInfoList;
        }

        /// <summary>
        /// Scan safety of email 
        /// </summary>
        /// <returns></returns>
        async Task<bool> ScanAttachments()
        {
            bool isSafe = true;
            if (AttachmentDict != null && AttachmentDict.Count > 0)
            {
                await Task.Run(() =>
                {
                    HUD.Instance.ShowProgress(AppResource.正在为您扫描附件的安全性, 1, true);
                    List<String> unSafeAttachmentNameList;
                    var attachmentsViewModelList = new List<AttachmentViewModel>();
                    foreach (var key in AttachmentDict.Keys)
                    {
                        var value = AttachmentDict[key];
                        attachmentsViewModelList.Add(new AttachmentViewModel() { Bytes = value.Bytes, AttachmentName = value.AttachmentName });
                    }
                    if (SecurityScanHelper.ScanAttachments(CurrentSender.MailAccount, attachmentsViewModelList, out unSafeAttachmentNameList))
                    {
                        if (unSafeAttachmentNameList != null && unSafeAttachmentNameList.Count > 0)
                            isSafe = false;
                        HUD.Instance.Dismiss(false);
                        if (!isSafe)
                            HUD.Instance.Show(AppResource.附件可能是恶意代码_建议删除此邮件_, true);
                    }
                    else
                        HUD.Instance.Dismiss(false);
                });
            }
            return isSafe;
        }

        /// <summary>
        /// VerifyReceiversEmail
        /// </summary>
        /// <returns></returns>
        private bool VerifyReceiversEmail()
        {
            if (RecipientList.Count == 0 && CcList.Count == 0 && BccList.Count == 0)
            {
                HUD.Instance.ShowError(AppResource.收件人不能为空, false, 2);
                return false;
            }
            //The recipient mailbox format is incorrect
            if (!CheckEmailsFormat(RecipientList, AppResource.收件人))
                return false;
            //The Cc mailAccount is not correct
            if (!CheckEmailsFormat(CcList, AppResource.抄送人))
                return false;
            //The Bcc mailAccount is not correct
            if (!CheckEmailsFormat(BccList, AppResource.密送人))
                return false;
            return true;
        }

        /// <summary>
        /// VerifyAudioAttachment
        /// </summary>
        /// <returns></returns>
        private bool VerifyAudioAttachment()
        {
            if (AudioAttachmentPathList.Count > 0 && SecurityType != SecurityType.Encrypt && SecurityType != SecurityType.SignAndEncrypt)
            {
                HUD.Instance.Show(AppResource.语音留言必须加密发送, false);
                return false;
            }
            return true;
        }

        /// <summary>
        /// VerifyAttachTotalSize
        /// </summary>
        /// <param name="imgCompressSize"></param>
        /// <returns></returns>
        private bool VerifyAttachTotalSize(float imgCompressSize)
        {
            var size = 20; //20 m
            if ((_attachmentsTotalSize - _imgAttchmentNeedCompressSize + imgCompressSize) / 1048576f > size)
            {
                //If the attachment size exceeds the send button changes to clickable
                IsNeedPopPage = false;
                IsWriteMailBtnClicked = false;
                HUD.Instance.ShowError(AppResource.附件大小不能超过 + size.ToString() + "M", false, 2);
                return false;
            }
            return true;
        }

        void HandAttchImage()
        {
            // The two option titles embed the estimated resulting size, so CompressPhotoOperate
            // rebuilds the same strings to recognise which one was chosen.
            CustomAlertDialog.Instance.ShowSheetDialog(this, CompressPhotoOperate, AppResource.可选择压缩本次添加至附件中的图片, AppResource.取消, null,
new string[] {
                GetCompressTitle(AppResource.压缩 + "({0})", ImageCompressionHelper.BigImageRatio),
                GetCompressTitle(AppResource.实际大小__0__, ImageCompressionHelper.OriginalImageRatio) });
        }

        /// <summary>
        /// Maps the chosen sheet title to a photo quality and size estimate, then rechecks the
        /// total and continues the send; cancel only clears the guard.
        /// </summary>
        void CompressPhotoOperate(string title)
        {
            if (title == AppResource.取消)
            {
                IsWriteMailBtnClicked = false;
                return;
            }
            // Reset to Original first, so a leftover Big setting from an earlier choice does not
            // carry over.
            _photoQuality = PhotoQuality.Original;
            float imgCompressSize = 0;
            if (title == GetCompressTitle(AppResource.压缩 + "({0})", ImageCompressionHelper.BigImageRatio))
            {
                _photoQuality = PhotoQuality.Big;
                imgCompressSize = GetImgCompressSize(ImageCompressionHelper.BigImageRatio);
            }
            else if (title == GetCompressTitle(AppResource.实际大小__0__, ImageCompressionHelper.OriginalImageRatio))
            {
                // Original quality also disables compression in GetAttachmentViewModelDic; the
                // estimate uses OriginalImageRatio.
                _photoQuality = PhotoQuality.Original;
                imgCompressSize = GetImgCompressSize(ImageCompressionHelper.OriginalImageRatio);
            }
            if (VerifyAttachTotalSize(imgCompressSize))
                HandleSecurityType();
        }

        string GetCompressTitle(string resource, float compress)
        {
            return string.Format(resource, StringFormatHelper.GetFileSize(GetImgCompressSize(compress)));
        }

        /// <summary>
        /// The ratio is applied twice, as for scaling both width and height; 4194304 compressible
        /// bytes with a ratio of 0.5 give 1048576.
        /// </summary>
        float GetImgCompressSize(float compress)
        {
            return _imgAttchmentNeedCompressSize * compress * compress;
        }

        /// <summary>
        /// Exceptions from the pop and the HandleMailContent handlers are caught here and ignored.
        /// </summary>
        void HandleSecurityType()
        {
            try
            {
                GetHtmlPrepareSendMail();
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// Get HTML text to prepare to send mail
        /// </summary>
        void GetHtmlPrepareSendMail()
        {
            // The page is popped before the content is taken, and IsSendMail is set only after
            // that, just before HandleMailContent is raised.
            IsNeedPopPage = true;
            if (_isMutiSelectedAttListPage)
                PopToRootPage();
            else
                PopPage();
            IsSendMail = true;
            HandleMailContent?.Invoke();
        }

        /// <summary>
        /// Pop page for sending mail  
        /// Avoid triggering many times
        /// </summary>
        private void PopPage()
        {
            lock (_popPageObject)
            {
                if (_isPopPage)
                    return;
                _isPopPage = true;
            }
            SoftInputModeAndroid?.Invoke();
            Navigation.PopAsync();
        }

        /// <summary>
        /// Pop to the home page for sending mail
        /// Avoid triggering many times
        /// </summary>
        public void PopToRootPage()
        {
            lock (_popPageObject)
            {
                if (_isPopPage)
                    return;
                _isPopPage = true;
            }
            SoftInputModeAndroid?.Invoke();
            PageNavigationHelper.PopToRootAsync(Navigation, false, true);
        }

        /// <summary>
        /// Send button, perform sending operations in background
        /// </summary>
        public void SendMailBeginBackgroundTask()
        {
            //get reciptients group info
            groupId = HandleReceivers(true, true);
            if (groupId == null)
                return;
            Task.Run(() => MailSendInBackgroundTask.SendMail(() => Send()));
        }

        /// <summary>
        /// 在发送按钮后台操作开启时调用此方法
        /// Call this method when the send button background operation is turned on
        /// </summary>
        private void Send()
        {
            try
            {
                StringBuilder logMsg = new StringBuilder();
                // An empty subject is replaced by a default resource text before it is used for
                // the outbox copy and notifications.
                if (string.IsNullOrEmpty(Subject))
                    Subject = AppResource.你收到一封密信发出的邮件;
                //The recipients mail is sent to the extenal mailbox from the external mailbox mailAccount
                MimeMessage message = SaveMailToOutbox(groupId);
                if (message == null)
                    return;
                logMsg.Append($"把邮件保存到发件箱{ message.Subject }");
                // For EAS accounts sending encrypted mail, receivers not in the local contacts are
                // resolved as Exchange groups into AllReceiverDict; a failure there ends the send
                // as UnknowError.
                if (IMailHelper.MailProtocolType == MailProtocolType.EAS)
                {
                    //Exchange users need to get contact list
                    if (SecurityType == SecurityType.SignAndEncrypt || SecurityType == SecurityType.Encrypt)
                    {
                        var dic = NeedToPullExchangeServerContacts();
                        if (!MailSendHelper.GetExchangeGroupMember(CurrentSender.MailAccount, AllReceiverDict, dic))
                        {
                            BusinessFactory.GetInstance<LogBLL>().AddErrorLog("获取Exchange联系人失败");
                            MailSendHelper.MailSendFail(_awaitToSendMailInfo, SmtpSendStatus.UnknowError, Subject);
                            return;
                        }
                    }
                }
                // The sender is added to the receiver map handed to MailSendHelper.Send unless
                // already present.
                if (!AllReceiverDict.Keys.Contains(CurrentSender.MailAccount))
                    AllReceiverDict.Add(CurrentSender.MailAccount, CurrentSender.NickName);
                if (SecurityType != SecurityType.NoSecurity)
                {
                    message = GetMimeMessage(groupId);
                    logMsg.Append($",重新构建MimeMessage:{ message.Subject }");
                }
                // Scan records are added only for hashes not already stored for this account and
                // mail id.
                var attachmentsScanInfoList = GetAttachmentsScanInfo(_awaitToSendMailInfo?.MailAccount, _awaitToSendMailInfo.Id);
                if (attachmentsScanInfoList != null && attachmentsScanInfoList.Count > 0)
                {
                    var attachmentsScanInfoBLL = BusinessFactory.GetInstance<AttachmentsScanInfoBLL>();
                    foreach (var attachmentsScaninfo in attachmentsScanInfoList)
                    {
                        if (!attachmentsScanInfoBLL.IsExist(attachmentsScaninfo))
                            attachmentsScanInfoBLL.Add(attachmentsScaninfo, false);
                    }
                }
                SmtpSendStatus sendResult = SmtpSendStatus.Success;
                Rentetra.Helper.MailSendHelper.Send(CurrentSender, _awaitToSendMailInfo, AllReceiverDict, message, SignatureCertInfo, EncryptCertInfo, SignatureCertInfoRSA, EncryptCertInfoRSA, ref sendResult);
                // A Success result moves the mail out of the outbox and updates the used count;
                // other results are logged with the collected steps and reported through
                // MailSendFail.
                if (sendResult == SmtpSendStatus.Success)
                {
                    MailSendSuccess(sendResult, message);
                    Rentetra.Helper.SyncUsedCount.SaveCount(_awaitToSendMailInfo);
                }
                else
                {
                    logMsg.Append($"发送邮件失败:{sendResult.ToString()}");
                    BusinessFactory.GetInstance<LogBLL>().AddErrorLog(logMsg.ToString());
                    MailSendHelper.MailSendFail(_awaitToSendMailInfo, sendResult, Subject);
                }
            }
            catch (Exception ex)
            {
                BusinessFactory.GetInstance<LogBLL>().AddErrorLog($"WriteEmailPage.Send错误信息:{ex.Message}，堆栈信息：{ex.StackTrace}");
                MailSendHelper.MailSendFail(_awaitToSendMailInfo, SmtpSendStatus.UnknowError, Subject);
            }
        }

        /// <summary>
        /// Collects known local contacts from the three expanded lists, then returns the receivers
        /// whose address (compared case-insensitively) is not among them.
        /// </summary>
        private Dictionary<string, string> NeedToPullExchangeServerContacts()
        {
            GetLocalContactInfos(RecipientDict);
            GetLocalContactInfos(CcDict);
            GetLocalContactInfos(BccDict);
            Dictionary<string, string> result = new Dictionary<string, string>();
            foreach (var item in AllReceiverDict)
            {
                if (LocalContactInfos.FirstOrDefault(t => t.MailAddress.ToLowerInvariant() == item.Key.ToLowerInvariant()) == null)
                    result.Add(item.Key, item.Value);
            }
            return result;
        }

        /// <summary>
        /// 获取本地联系人信息
        /// </summary>
        private void GetLocalContactInfos(List<ContactInfo> contactInfos)
        {
            foreach (var contactInfo in contactInfos)
            {
                if (contactInfo.Type != 0)
                {
                    if (contactInfo.Type == 5 || contactInfo.Type == 3 || contactInfo.Status == (int)ContactStatus.Deleted)
                    {
                        if (LocalContactInfos.Exists(a => a.MailAddress.ToLower() == contactInfo.MailAddress.ToLower()))
                            LocalContactInfos.RemoveAll(a => a.MailAddress.ToLower() == contactInfo.MailAddress.ToLower());
                    }
                    else if (LocalContactInfos.FirstOrDefault(t => t.MailAddress.ToLowerInvariant() == contactInfo.MailAddress.ToLowerInvariant()) == null)
                        LocalContactInfos.Add(contactInfo);
                }
                else
                {
                    var contact = BusinessFactory.GetInstance<ContactBLL>().GetByMailAddress(CurrentSender.MailAccount, contactInfo.MailAddress.ToLowerInvariant());
                    if (contact != null && LocalContactInfos.FirstOrDefault(t => t.MailAddress.ToLowerInvariant() == contactInfo.MailAddress.ToLowerInvariant()) == null)
                    {
                        contactInfo.Type = contact.Type;
                        LocalContactInfos.Add(contactInfo);
                    }
                }
            }
        }

        /// <summary>
        /// Press the send button operation save email to the outbox
        /// </summary>
        private MimeMessage SaveMailToOutbox(string groupInfo)
        {
            try
            {
                MailBodyBLL bllMailBody = BusinessFactory.GetInstance<MailBodyBLL>();
                //initialized
                var message = GetMimeMessage(groupInfo);
                _awaitToSendMailInfo = new MailInfo();
                //Edit the original email
                if (WriteMailType == WriteMailType.Outbox || WriteMailType == WriteMailType.Drafts)
                {
                    _awaitToSendMailInfo.Id = OriginMailDetailModel.Id;
                    MessagingCenter.Send<object, int>(this, "MailDeleteOne", OriginMailDetailModel.Id);
                    bllMailBody.DeleteByMailId(OriginMailDetailModel.Id, false);
                }
                string oriMailEncryptFingerPrint = null;
                // A fingerprint is recorded only when the original sender's encryption certificate
                // exists and its email matches the reply address exactly as CertEmail; otherwise
                // OMThumbPrint is empty.
                if (OriginMailSenderEncryptCert != null && MailCertHelper.MatchCertEmail(OriginMailSenderEncryptCert, _replyAddress) == MatchCertEmailEnum.CertEmail)
                    oriMailEncryptFingerPrint = MimeKit.Cryptography.BouncyCastleCertificateExtensions.GetFingerprint(OriginMailSenderEncryptCert)?.ToLowerInvariant();
                _awaitToSendMailInfo.OMThumbPrint = oriMailEncryptFingerPrint != null ? oriMailEncryptFingerPrint : string.Empty;
                //Setting outgoing information
                FolderAttributeType folderAttributeType = FolderAttributeType.outbox;
                _awaitToSendMailInfo.SecurityType = SecurityType;
                _awaitToSendMailInfo.Group = groupInfo;
                // The outbox copy uses the sender's algorithm, not the AlgType field, which may
                // come from the original mail.
                _awaitToSendMailInfo.AlgType = CurrentSender.AlgType;
                MailHelper.CreateMailDrafModel(_awaitToSendMailInfo, CurrentSender, Subject, MailSendStatus.Send, RecipientList, CcList, BccList, SecurityType, folderAttributeType, groupInfo);
                // Same Uid rule as for drafts: a new GUID for IMAP receive servers, "0" otherwise.
                _awaitToSendMailInfo.Uid = CurrentSender.ReceiveMailServer.ServerType == MailProtocolType.IMAP ? Guid.NewGuid().ToString() : "0";
                MailHelper.MailHanderDraft(_awaitToSendMailInfo, CurrentSender, SignatureCertInfo, EncryptCertInfo, SignatureCertInfoRSA, EncryptCertInfoRSA, message, SectigoAdapter.GetSignerWithV5);
                bool result = IMailHelper.AppendMessageToDraftOrOutBoxFolder(CurrentSender, message, _awaitToSendMailInfo, folderAttributeType);
                 // Voice files are deleted once the outbox copy exists, whether or not the append
                 // worked.
                 DeleteAudioAttachments(AudioAttachmentPathList);
                if (result)
                {
                    if (CurrentSender.MailAccount != Comm.CurrentApp.DefaultAccountModel?.MailAccount)
                    {
                        //Delete a message from outbox or drafts
                        MessagingCenter.Send<object, int>(this, "MailDeleteOne", _awaitToSendMailInfo.Id);
                        MessagingCenter.Send<object, string>(this, "FolderMailCountChange", Comm.CurrentApp.DefaultAccountModel?.MailAccount);
                    }
                    else
                    {
                        //Add send a message to outbox
                        MessagingCenter.Send<object, MailInfo>(this, "MailAddOutboxOrDrafts", _awaitToSendMailInfo);
                        MessagingCenter.Send<object, string>(this, "FolderMailCountChange", CurrentSender.MailAccount);
                    }
                }
                return message;
            }
            catch (Exception ex)
            {
                HUD.Instance.Show(AppResource.邮件发送失败, true);
                BusinessFactory.GetInstance<LogBLL>().AddErrorLog($"WriteEmailPage.SaveMailToOutbox错误信息:{ex.Message}，堆栈信息：{ex.StackTrace}");
                MailSendHelper.MailSendFail(_awaitToSendMailInfo, SmtpSendStatus.UnknowError, Subject);
                return null;
            }
        }

        /// <summary>
        /// Reports success, drops the stored body and replaces the outbox copy with a sent copy.
        /// IMAP and POP3 accounts always append to the sent folder after deleting the outbox row;
        /// other protocols append only for edited drafts, reusing the draft's ChangeKey and Uid.
        /// Reply, reply-all and forward marks are set last.
        /// </summary>
        public void MailSendSuccess(SmtpSendStatus smtpSendStatus, MimeMessage message)
        {
            MailSendStatus mailSendStatus = MailSendStatus.Draft;
            // PromptSendError turns the status into the notification text; mailSendStatus is
            // passed by reference.
            var notifyMsg = SmtpHelper.PromptSendError(smtpSendStatus, ref mailSendStatus);
            Notifications.GetInstance().SendNotify(Subject, notifyMsg);
            BusinessFactory.GetInstance<MailBodyBLL>().DeleteByMailId(_awaitToSendMailInfo.Id, false);
            if (CurrentSender.ReceiveMailServer.ServerType == MailProtocolType.IMAP
                || CurrentSender.ReceiveMailServer.ServerType == MailProtocolType.POP3)
            {
                _awaitToSendMailInfo.SendStatus = MailSendStatus.Draft;
                //Delete outbox mail
                if (_bllMail.Delete(_awaitToSendMailInfo.Id, false))
                {
                    MessagingCenter.Send<object, int>(this, "MailDeleteOne", _awaitToSendMailInfo.Id);
                    //Delete stored mail body data
                    BusinessFactory.GetInstance<MailBodyBLL>().Delete(_awaitToSendMailInfo.Id, false);
                    //Save sent mail
                    IMailHelper.AppendMessageToSentFolder(CurrentSender, _awaitToSendMailInfo, message);
                    MessagingCenter.Send<object, string>(this, "FolderMailCountChange", CurrentSender.MailAccount);
                }
            }
            else
            {
                //Delete outbox mail
                if (_bllMail.Delete(_awaitToSendMailInfo.Id, false))
                {
                    MessagingCenter.Send<object, int>(this, "MailDeleteOne", _awaitToSendMailInfo.Id);
                    //Delete stored mail body data
                    BusinessFactory.GetInstance<MailBodyBLL>().Delete(_awaitToSendMailInfo.Id, false);
                    //Save sent mail
                    if (WriteMailType == WriteMailType.Drafts && OriginMailDetailModel != null)
                    {
                        _awaitToSendMailInfo.ChangeKey = OriginMailDetailModel.ChangeKey;
                        _awaitToSendMailInfo.Uid = OriginMailDetailModel.Uid;
                        IMailHelper.AppendMessageToSentFolder(CurrentSender, _awaitToSendMailInfo, message);
                    }
                    MessagingCenter.Send<object, string>(this, "FolderMailCountChange", CurrentSender.MailAccount);
                }
            }
            ChangeAnswerStatus();
        }

        /// <summary>
        /// change mail answer status
        /// </summary>
        private void ChangeAnswerStatus()
        {
            MailAnswerStatus answerStatusType = MailAnswerStatus.None;
            switch (WriteMailType)
            {
                case WriteMailType.Reply:
                    answerStatusType = MailAnswerStatus.Reply;
                    break;
                case WriteMailType.ReplyAll:
                    answerStatusType = MailAnswerStatus.ReplyAll;
                    break;
                case WriteMailType.Forward:
                    answerStatusType = MailAnswerStatus.Forward;
                    break;
                default:
                    break;
            }
            if (answerStatusType != MailAnswerStatus.None && OriginMailDetailModel != null)
            {
                var bllMail = BusinessFactory.CreateInstance<MailBLL>();
                var mailModel = bllMail.Get(OriginMailDetailModel.Id);
                if (mailModel == null)
                    return;
                mailModel.AnswerStatus = answerStatusType;
                bllMail.Update(mailModel, false);
                MessagingCenter.Send<object, MailInfo>(this, "UpdateMailAnswerStatus", mailModel);
            }
        }

        #endregion

        /// <summary>
        /// Mimemessage getter
        /// </summary>
        /// <returns></returns>
        MimeMessage GetMimeMessage(string groupInfo)
        {
            DependencyService.Get<Rentetra.Dependencies.ILocalize>().CheckLanguageChangeOrNot();
            var attachmentDict = GetAttachmentViewModelDic();
            return SmtpHelper.CreateMimeMessage(Subject, EmailContent, CurrentSender, RecipientDict, CcDict, BccDict, attachmentDict, groupInfo, IsHtml, HasReadReceipt);
        }

        /// <summary>
        /// Loads missing bytes from AbsolutePath and compresses qualifying images, changing the
        /// stored AttachmentModel objects themselves. An image is compressed only when quality is
        /// not Original, IsNeedCompress is set and its Size is at least 100 KiB.
        /// </summary>
        private Dictionary<string, AttachmentViewModel> GetAttachmentViewModelDic()
        {
            var attachmentViewModelDic = new Dictionary<string, AttachmentViewModel>();
            foreach (var dic in AttachmentDict)
            {
                if (dic.Value.Bytes == null)
                {
                    dic.Value.Bytes = FileOperate.GetFileBytes(dic.Value.AbsolutePath);
                    // IsNeedCompress is set only when bytes were really read from disk.
                    if (dic.Value.Bytes != null)
                        dic.Value.IsNeedCompress = true;
                }
                //picture attachment
                if (dic.Value.Bytes != null
                    && _photoQuality != PhotoQuality.Original
                    && ImageFormatHelper.IsImage(dic.Value.AttachmentExtension) && dic.Value.IsNeedCompress
                    && dic.Value.Size / 1024 >= 100)
                {
                    //compress the image
                    if (Device.RuntimePlatform == "iOS")
                        //iOS compress picture
                        PhotoIOS.CompressPhoto(dic.Value, ImageCompressionHelper.GetCompress(_photoQuality));
                    else
                        //Android compress picture
                        PhotoAndroid.CompressPhoto(dic.Value, _photoQuality);
                }
                attachmentViewModelDic.Add(dic.Key, dic.Value);
            }
            return attachmentViewModelDic;
        }

        /// <summary>
        /// Check the legality of contact mail
        /// </summary>
        /// <param name="contactList"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        bool CheckEmailsFormat(List<ContactInfo> contactList, string name)
        {
            if (contactList.Where(e => !StringFormatHelper.IsEmailAddress(e.MailAddress) && e.Type != (int)ContactType.group).FirstOrDefault() != null)
            {
                HUD.Instance.ShowError(name + AppResource.邮箱格式不正确, false, 2);
                return false;
            }
            return true;
        }

        /// <summary>
        /// GetGroupMembers
        /// </summary>
        /// <param name="contact"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        List<BranenorGroupMemberInfo> GetGroupMembers(ContactInfo contact, string name)
        {
            //检查用户合法性
            var members = MailHelper.GetGroupMembers(CurrentSender.MailAccount, contact.RelationId, true);
            if (members != null && !members.Any(t => t.MailAddress == CurrentSender.MailAccount))
            {
                HUD.Instance.ShowError(name + AppResource.邮箱格式不正确, false, 2);
                return null;
            }
            return members;
        }


        /// <summary>
        /// Processing contact person building RecptList and Ccs, Bcc lists
        /// </summary>
        /// <param name="isCheckGroupFormate">Whether to check the group members mailbox format</param>
        /// <param name="isSaveContact"></param>
        /// <returns>Group Information</returns>
        string HandleReceivers(bool isCheckGroupFormate, bool isSaveContact)
        {
            AllReceiverDict = new Dictionary<string, string>();
            //Building recipients address book
            RecipientDict = GenerateContacts(RecipientList, AllReceiverDict, "to", isCheckGroupFormate, isSaveContact);
            if (RecipientDict == null)
                return null;
            //Build the cc address book list
            CcDict = GenerateContacts(CcList, AllReceiverDict, "cc", isCheckGroupFormate, isSaveContact);
            if (CcDict == null)
                return null;
            //Build the bcc address book list
            BccDict = GenerateContacts(BccList, AllReceiverDict, "bcc", isCheckGroupFormate, isSaveContact);
            if (BccDict == null)
                return null;
            //Build the recptList and Ccs, the information of the Bcc list, and the group information
            return GetGroupInfo(RecipientList, "to") + GetGroupInfo(CcList, "cc") + GetGroupInfo(BccList, "bcc");
        }

        /// <summary>
        /// Take out group members, to repeat, determine the members of the group able to receive mail
        /// Mail of recipients, carbon copies, and secret copies can only be one
        /// </summary>
        /// <param name="contactInfoList"></param>
        /// <returns></returns>
        List<ContactInfo> GenerateContacts(List<ContactInfo> contactInfoList, Dictionary<string, string> allReceivers, string fromStr, bool isCheckGroupFormate, bool isSaveContact)
        {
            List<ContactInfo> mailList = new List<ContactInfo>();
            if (contactInfoList == null || contactInfoList.Count <= 0)
                return mailList;
            //Take out the correspondent of the group members
            List<ContactInfo> groupContactList = contactInfoList.Where(a => a.Type == (int)ContactType.group).ToList();
            if (groupContactList.Count > 0)
            {
                foreach (var contact in groupContactList)
                {
                    //检查该组数据是否存在,成员是否都合乎规范
                    var memebers = isCheckGroupFormate ? GetGroupMembers(contact, fromStr) : MailHelper.GetGroupMembers(contact.MailAccount, contact.RelationId, false);
                    if (memebers == null)
                        return null;
                    foreach (var memberInfo in memebers)
                    {
                        // Duplicates are detected within this field only, comparing lower-cased
                        // addresses; a member's type comes from the address book of the group's
                        // account, defaulting to personal.
                        if (mailList.Count(a => a.MailAddress.ToLowerInvariant() == memberInfo.MailAddress.ToLowerInvariant()) <= 0)
                        {
                            //build global address book
                            var contactInfo = BusinessFactory.GetInstance<ContactBLL>().GetByMailAddress(contact.MailAccount, memberInfo.MailAddress.ToLowerInvariant());
                            int type = contactInfo == null ? (int)ContactType.personal : contactInfo.Type;
                            ContactInfo info = new ContactInfo { MailAddress = memberInfo.MailAddress, NickName = memberInfo.NickName, Type = type };
                            mailList.Add(info);
                            if (!allReceivers.Keys.Contains(memberInfo.MailAddress.ToLowerInvariant().Trim()))
                                allReceivers.Add(memberInfo.MailAddress.ToLowerInvariant().Trim(), memberInfo.NickName);
                        }
                    }
                }
            }
            //Take the transmitter information
            var contacts = contactInfoList.Where(a => a.Type != (int)ContactType.group).ToList();
            if (contacts.Count == 0)
                return mailList;
            foreach (var item in contacts)
            {
                // The caller's entry is changed in place, so RecipientList, CcList and BccList end
                // up with lower-cased, trimmed addresses.
                item.MailAddress = item.MailAddress.ToLowerInvariant().Trim();
                //查询通讯录表
                if (!isCheckGroupFormate || mailList.Count(a => a.MailAddress.ToLowerInvariant() == item.MailAddress) <= 0)
                {
                    // The nickname falls back to the address, and that value is what goes into
                    // allReceivers.
                    string nickName = item.NickName != null ? item.NickName : item.MailAddress;
                    var contactdb = BusinessFactory.GetInstance<ContactBLL>().GetByMailAddress(CurrentSender.MailAccount, item.MailAddress);
                    int status = 0;
                    if (contactdb == null)
                    {
                        //not in global address book exist
                        int type = (int)ContactType.interFour;
                        // Unknown addresses become an interFour contact with name fields from
                        // HanziToPinyinHelper, upper-cased; the record is written only when
                        // isSaveContact is true.
                        contactdb = new ContactInfo
                        {
                            MailAccount = CurrentSender.MailAccount,
                            NickName = nickName,
                            MailAddress = item.MailAddress,
                            NamePinYin = HanziToPinyinHelper.GetPinyin(nickName).ToUpperInvariant(),
                            NameInitials = HanziToPinyinHelper.GetEachFirstPinyin(nickName).ToUpperInvariant(),
                            NameFirstLetter = HanziToPinyinHelper.GetFirstPinyin(nickName).ToUpperInvariant(),
                            Type = type,
                            IsDisplay = true,
                            IsModify = true
                        };
                        //Save to the address book list
                        if (isSaveContact)
                            BusinessFactory.GetInstance<ContactBLL>().Add(contactdb, false);
                        item.Type = type;
                    }
                    else
                    {
                        status = contactdb.Status;
                        //exist to udpate
                        if (isSaveContact)
                        {
                            // A hidden or deleted contact is made visible again with status 0 when
                            // saving is allowed; the stored status still goes into the returned
                            // entry.
                            if (!contactdb.IsDisplay || contactdb.Status == (int)ContactStatus.Deleted)
                            {
                                contactdb.IsDisplay = true;
                                contactdb.Status = 0;
                                contactdb.IsModify = true;
                                BusinessFactory.GetInstance<ContactBLL>().Update(contactdb, false);
                            }
                        }
                        item.Type = contactdb.Type;
                    }
                    mailList.Add(new ContactInfo { MailAddress = item.MailAddress, NickName = item.NickName, Type = item.Type, Status = status });
                    if (!allReceivers.Keys.Contains(item.MailAddress))
                        allReceivers.Add(item.MailAddress, nickName);
                }
            }
            return mailList;
        }

        /// <summary>
        /// Obtain group subscript information splicing string according to input (to| cc|| bcc);
        /// </summary>
        /// <param name="contactList">Contact collection</param>
        /// <param name="type">The type of mail "to" or "cc" or "bcc"</param>
        /// <returns></returns>
        string GetGroupInfo(List<ContactInfo> contactList, string type)
        {
            string groupInfo = string.Empty;
            if (contactList == null || contactList.Count == 0)
                return groupInfo;
            var groupContactList = contactList.Where(a => a.Type == (int)ContactType.group).ToList();
            if (groupContactList.Count == 0)
                return groupInfo;
            var groupBLL = BusinessFactory.GetInstance<BranenorGroupBLL>();
            foreach (var contact in groupContactList)
            {
                var group = groupBLL.GetById(contact.RelationId);
                if (group != null)
                    groupInfo += group.Id + "|";
            }
            //组类型 to||ID|ID|ID|ID;
            return type + "||" + groupInfo + ";";
        }

        /// <summary>
        /// Generate a ContactInfo from a string of format [nickName] <mailAddress>;[nickName] <mailAddress>
        /// </summary>
        /// <param name="recipientsStr">Format is [nickName]<mailAddress> of mailAddress string</param>
        /// <returns></returns>
        public List<ContactInfo> GenerateRecipientList(string recipientsStr)
        {
            List<ContactInfo> toList = new List<ContactInfo>();
            if (string.IsNullOrEmpty(recipientsStr))
                return toList;
            string[] strList = recipientsStr.Split(';');
            string nickName = "";
            string mailAddress = "";
            bool isDbExist = false;
            foreach (string str in strList)
            {
                nickName = GetDisplayNameAndMailAddress(str, out mailAddress, out isDbExist);
                if (mailAddress.ToLowerInvariant() == CurrentSender.MailAccount.ToLowerInvariant())
                    continue;
                //It is the recipient of the letter instead of To, and Cc sends mail separately
                ContactInfo contactInfo = null;
                if (isDbExist)
                    contactInfo = BusinessFactory.GetInstance<ContactBLL>().GetByMailAddress(CurrentSender.MailAccount, mailAddress);
                else
                    contactInfo = new ContactInfo { NickName = nickName, MailAddress = mailAddress };
                toList.Add(contactInfo);
            }
            return toList;
        }

        public string GetRecipientStr(MailDetailModel mailModel)
        {
            //Use the Reply-To address when present
            if (!string.IsNullOrEmpty(mailModel.ReplyTo))
                return mailModel.ReplyTo;
            //Otherwise the sender address
            return mailModel.MailFrom;
        }

        /// <summary>
        /// Gets the contact nickName and mailbox from the address book
        /// </summary>
        /// <param name="text">Text of the source is null or "mailAddress" type,//NickName<mailAddress></param>
        /// <param name="mailAddress">Contact mailbox</param>
        /// <returns></returns>
        protected string GetDisplayNameAndMailAddress(string text, out string mailAddress, out bool isDbExist)
        {
            isDbExist = false;
            string nickName = "";
            mailAddress = "";
            if (!string.IsNullOrEmpty(text))
            {
                if (StringFormatHelper.IsEmailAddress(text.Replace("\"", "").Trim()))
                {
                    //Pure mailbox address does not contain display name or <>.
                    mailAddress = text.Replace("\"", "");
                }
                else
                {
                    //nickName <mailAddress>
                    StringFormatHelper.GetNameAndEmailAddress_NotSplitEmail(text, ref nickName, ref mailAddress);
                    //Split and obtain nickNames and mailAddresses
                }
                mailAddress = mailAddress.ToLowerInvariant().Trim();
                //Retrieve contacts from the address book
                var contactInfo = BusinessFactory.GetInstance<ContactBLL>().GetByMailAddress(CurrentSender.MailAccount, mailAddress);
                if (contactInfo != null)
                {
                    isDbExist = true;
                    if (contactInfo.NickName != null)
                        nickName = contactInfo.NickName;
                }
                if (nickName == "")
                    nickName = mailAddress;
            }
            return nickName;
        }

        /// <summary>
        /// Builds the quoted header block of the original mail. The default account's
        /// IsMailHeaderReplyOrForwardChecked switches to fixed English labels and the invariant "f"
        /// date format; otherwise localized labels and yyyy-MM-dd HH:mm:ss are used. HTML output
        /// escapes angle brackets; plain output uses the raw values.
        /// </summary>
        public string SetReferenceMailDetail()
        {
            //Set reference mail text quote content
            StringBuilder builder = new StringBuilder();
            if (OriginMailDetailModel != null)
            {
                string originMailInfoLang = AppResource.原邮件信息;
                string originMailInfoFrom = AppResource.发件人;
                string originMailInfoDate = AppResource.发送日期_;
                string originMailInfoTo = AppResource.收件人;
                string originMailInfoCc = AppResource.抄送;
                string originMailInfoSubject = AppResource.主题;
                string mailDate = OriginMailDetailModel.MailDate.ToString("yyyy-MM-dd HH:mm:ss");
                if (Comm.CurrentApp.DefaultAccountModel.IsMailHeaderReplyOrForwardChecked)
                {
                    originMailInfoLang = "Original Message";
                    originMailInfoFrom = "From";
                    originMailInfoDate = "Received";
                    originMailInfoTo = "To";
                    originMailInfoCc = "Cc";
                    originMailInfoSubject = "Subject";
                    mailDate = OriginMailDetailModel.MailDate.ToString("f", System.Globalization.DateTimeFormatInfo.InvariantInfo);
                }

                if (IsHtml)
                {
                    string lineOne = string.Empty;
                    string lineTwo = string.Empty;
                    builder.Append(lineOne).Append($"-------- {originMailInfoLang} --------").Append("<br>");
                    builder.Append($"<b>{originMailInfoFrom}</b>:&nbsp;" + HeaderFormate(OriginMailDetailModel.MailFrom)).Append("<br>");
                    builder.Append($"<b>{originMailInfoDate}</b>:&nbsp;" + mailDate).Append("<br>");
                    builder.Append($"<b>{originMailInfoTo}</b>:&nbsp;" + HeaderFormate(OriginMailDetailModel.MailTo)).Append("<br>");
                    // The Cc line is written only when the original mail had a Cc, in both
                    // formats.
                    if (!string.IsNullOrEmpty(OriginMailDetailModel.MailCc))
                        builder.Append($"<b>{originMailInfoCc}</b>:&nbsp;" + HeaderFormate(OriginMailDetailModel.MailCc)).Append("<br>");
                    builder.Append($"<b>{originMailInfoSubject}</b>:&nbsp;" + HeaderFormate(OriginMailDetailModel.Subject));
                    builder.Append(lineTwo);
                }
                else
                {
                    builder.AppendLine($"-------- {originMailInfoLang} --------");
                    builder.AppendLine($"{originMailInfoFrom}: " + OriginMailDetailModel.MailFrom);
                    builder.AppendLine($"{originMailInfoDate}: " + mailDate);
                    builder.AppendLine($"{originMailInfoTo}: " + OriginMailDetailModel.MailTo);
                    if (!string.IsNullOrEmpty(OriginMailDetailModel.MailCc))
                        builder.AppendLine($"{originMailInfoCc}: " + OriginMailDetailModel.MailCc);
                    builder.AppendLine($"{originMailInfoSubject}: " + OriginMailDetailModel.Subject);
                }
            }
            return builder.ToString();
        }

        /// <summary>
        /// Escapes only angle brackets so addresses show as text: a header value "nick
        /// &lt;address&gt;" becomes "nick &amp;lt;address&amp;gt;". Null or whitespace gives "".
        /// </summary>
        string HeaderFormate(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
                return string.Empty;
            return text.Replace("<", "&lt;").Replace(">", "&gt;");
        }

        /// <summary>
        /// Generate Email Body
        /// </summary>
        /// <param name="signatrueTxt"></param>
        /// <param name="originMailContent"></param>
        /// <returns></returns>
        public string GenerateEmailBody(string signatrueTxt, string originMailContent = null)
        {
            string emailBody = string.Empty;
            signatrueTxt = GetSignatrueTxtWithDiv(signatrueTxt);
            var replyText = signatrueTxt + (IsHtml ? "<br><br>" : "\n\n") + SetReferenceMailDetail() + (IsHtml ? "<br><br>" : "\n");
            if (!string.IsNullOrEmpty(originMailContent))
            {
                try
                {
                    // The search runs on a lower-cased copy so the tag is found in any case, and
                    // the index is applied to the original string.
                    string tempOMContent = originMailContent.ToLowerInvariant();
                    MatchCollection matchCollection = new Regex(@"<body[^>]*>", RegexOptions.IgnoreCase).Matches(tempOMContent);
                    if (matchCollection != null && matchCollection.Count > 0)
                    {
                        int index = matchCollection[0].Length;
                        index += tempOMContent.IndexOf("<body");
                        emailBody = originMailContent.Insert(index, replyText);
                    }
                    else
                        emailBody = replyText + originMailContent;
                }
                catch
                {
                }
            }
            else
                emailBody = replyText;
            return emailBody;
        }

        /// <summary>
        /// Accepted signature text with the users Dive
        /// </summary>
        /// <param name="signatrueTxt"></param>
        /// <returns></returns>
        public string GetSignatrueTxtWithDiv(string signatrueTxt)
        {
            // HTML mode puts four line breaks above the div tagged with this page's id so Replace
            // can find it later; plain mode returns the text unchanged.
            return IsHtml ? "<br><br><br><br>" + "<div id=\"" + SignatrueTextDivId + "\">" + signatrueTxt + "</div>" : signatrueTxt;
        }

        /// <summary>
        /// Add or alternate signature text.
        /// </summary>
        /// <param name="html"></param>
        /// <returns></returns>
        public string Replace(string html)
        {
            try
            {
                // The non-greedy group stops at the first </div> after the tag.
                var pattern = "<div id=\"" + SignatrueTextDivId + "\">([\\s\\S]*?)</div>";
                MatchCollection mc = Regex.Matches(html, pattern, RegexOptions.IgnoreCase);
                if (mc != null && mc.Count > 0)
                {
                    for (int i = 0; i < mc.Count - 1; i++)
                    {
                        string signDiv = mc[i].ToString();
                        html = Replace(html, signDiv);
                    }
                    html = Regex.Replace(html, pattern, "<div id=\"" + SignatrueTextDivId + "\">" + SignatrueText + "</div>");
                }
                else
                    html = AddSignText(html);
            }
            catch
            {
            }
            return html;
        }

        /// <summary>
        /// Inserts the tagged signature once, right after the first &lt;body ...&gt; tag; the loop
        /// ends after the first match, and html without a body tag is returned as it is.
        /// </summary>
        string AddSignText(string html)
        {
            try
            {
                MatchCollection bodyMatchCollection = new Regex(@"<body[^>]*>", RegexOptions.IgnoreCase).Matches(html);
                if (bodyMatchCollection.Count > 0)
                {
                    foreach (var m in bodyMatchCollection)
                    {
                        string wordValue = m.ToString();
                        Regex matchReg = new Regex(@"(" + wordValue + "){1}");
                        string rep = wordValue.Replace(wordValue, wordValue + GetSignatrueTxtWithDiv(SignatrueText));
                        html = matchReg.Replace(html, rep, 1, 0);
                        break;
                    }
                }
            }
            catch
            {
            }
            return html;
        }

        /// <summary>
        /// Strips the id attribute from the first occurrence of signDiv, so the signature pattern
        /// no longer matches that div.
        /// </summary>
        string Replace(string html, string signDiv)
        {
            Regex regNumber = new Regex(@"(" + signDiv + "){1}");
            string newSignDiv = signDiv.Replace("id=\"" + SignatrueTextDivId + "\"", string.Empty);
            html = regNumber.Replace(html, newSignDiv, 1, 0);
            return html;
        }

        /// <summary>
        /// Builds the signature: the sender's own signature if set, otherwise a platform line from
        /// AppResource (with '[' and ']' turned into a link) or a fixed English line when the
        /// default account's IsMailHeaderTagChecked is on. HTML mode turns line breaks into
        /// &lt;br&gt; and may append the sender's QR code as an inline base64 image.
        /// </summary>
        public string GetSignatrueTxtWithQr()
        {
            string appTelneLiaDownload = string.Empty;
            if (Comm.CurrentApp.DefaultAccountModel.IsMailHeaderTagChecked)
            {
                switch (Device.RuntimePlatform)
                {
                    case "Android":
                        appTelneLiaDownload = "Get TelneLia app for Android";
                        break;
                    case "iOS":
                        appTelneLiaDownload = "Get TelneLia app for iOS";
                        break;
                    default:
                        break;
                }
            }
            else
            {
                string downloadTitle = "<a href=\"https://www.download.example/zh-cn/download/index.html\">";
                // The link target is chosen by Comm.CurrentApp.IsChineseLang.
                if (!Comm.CurrentApp.IsChineseLang())
                    downloadTitle = "<a href=\"https://www.download.example/en-us/download/index.html\">";
                switch (Device.RuntimePlatform)
                {
                    case "Android":
                        appTelneLiaDownload = IsHtml ? AppResource.由密信安卓Html发送.Replace("[", downloadTitle).Replace("]", "</a>") : AppResource.由密信_TelneLia_发送_安卓版_;
                        break;
                    case "iOS":
                        appTelneLiaDownload = IsHtml ? AppResource.由密信iOSHtml发送.Replace("[", downloadTitle).Replace("]", "</a>") : AppResource.由密信_TelneLia_发送_iOS版_;
                        break;
                    default:
                        break;
                }
            }
            string renteTraSignrueTxt;
            if (string.IsNullOrWhiteSpace(CurrentSender.Signature))
                renteTraSignrueTxt = appTelneLiaDownload;
            else if (IsHtml)
                renteTraSignrueTxt = CurrentSender.Signature.Replace("\r\n", "<br>").Replace("\n", "<br>").Replace("\r", "<br>");
            else
                renteTraSignrueTxt = CurrentSender.Signature;

            if (IsHtml)
            {
                if (CurrentSender.IsQRCode)
                {
                    int width = 0;
                    int heigth = 0;
                    // Width and height come back by reference and size the image; an empty result
                    // adds no image.
                    var qrCodeBase64 = Rentetra.Helper.QRHelper.GetPersonCardQRBase64(CurrentSender, ref width, ref heigth);
                    if (!string.IsNullOrEmpty(qrCodeBase64))
                    {
                        var htmlImg = string.Format("<br><img style='width:{0}px;height:{1}px;' src='data:image/jpg;base64,{2}' alt=' ' >", width, heigth, qrCodeBase64);
                        renteTraSignrueTxt += htmlImg;
                    }
                }
            }
            return renteTraSignrueTxt;
        }

        /// <summary>
        /// Process forward subject ，handle internation user
        /// </summary>
        /// <param name="subject"></param>
        /// <returns></returns>
        string HandInternationalOptionsForward(string subject)
        {
            if (string.IsNullOrEmpty(subject))
                return string.Empty;
            try
            {
                string lowerSubject = subject.ToLowerInvariant().Trim();
                if (lowerSubject.StartsWith("fw:") || lowerSubject.StartsWith("fwd:")
                    || lowerSubject.StartsWith(AppResource.FW + ":") || lowerSubject.StartsWith("转发:") || lowerSubject.StartsWith("轉發:"))
                {
                    int index = subject.IndexOf(":");
                    if (index > -1)
                    {
                        string tstr = subject.Substring(index + 1).Trim();
                        return HandInternationalOptionsForward(tstr);
                    }
                }
            }
            catch
            {
            }
            return subject;
        }

        /// <summary>
        /// Process reply subject ，handle internation user
        /// </summary>
        /// <param name="subject"></param>
        /// <returns></returns>
        string HandInternationalOptionsReply(string subject)
        {
            if (string.IsNullOrEmpty(subject))
                return string.Empty;
            try
            {
                string lowerSubject = subject.ToLowerInvariant().Trim();
                if (lowerSubject.StartsWith("re:") || lowerSubject.StartsWith(AppResource.RE + ":")
                    || lowerSubject.StartsWith("回复:") || lowerSubject.StartsWith("答复:"))
                {
                    int index = subject.IndexOf(":");
                    if ((index > -1) && (index + 1 < subject.Length))
                    {
                        string tstr = subject.Substring(index + 1).Trim();
                        return HandInternationalOptionsReply(tstr);
                    }
                }
            }
            catch (Exception)
            {
            }
            return subject;
        }

        /// <summary>
        ///  Build reply subject according international language
        /// </summary>
        /// <param name="subject"></param>
        /// <returns></returns>
        public string GetInternationalOptionsReply(string subject)
        {
            string s = HandInternationalOptionsReply(subject);
            return (Comm.CurrentApp.DefaultAccountModel.IsMailHeaderReplyOrForwardChecked ? "RE: " : AppResource.RE + ": ") + s;
        }

        /// <summary>
        /// Build forward subject according international language
        /// </summary>
        /// <param name="subject"></param>
        /// <returns></returns>
        public string GetInternationalOptionsForward(string subject)
        {
            string s = HandInternationalOptionsForward(subject);
            return (Comm.CurrentApp.DefaultAccountModel.IsMailHeaderReplyOrForwardChecked ? "FW: " : AppResource.FW + ": ") + s;
        }

        /// <summary>
        /// Voice attachment
        /// </summary>
        public void AddAudioAttchment()
        {
            if (!PageNavigationHelper.CheckWhetherNavigation(Navigation, typeof(AudioRecordingPage)))
                return;
            AudioRecordingPage audioRecodingPage = new AudioRecordingPage();
            audioRecodingPage.OnRecordingCompleted += (AttachmentModel attachmentModel) =>
            {
                if (attachmentModel != null)
                {
                    if (!AudioAttachmentPathList.Contains(attachmentModel.AbsolutePath))
                        AudioAttachmentPathList.Add(attachmentModel.AbsolutePath);
                    ShowAttachment(attachmentModel);
                }
            };
            Navigation.PushAsync(audioRecodingPage);
        }

        /// <summary>
        /// Delete attachment
        /// </summary>
        /// <param name="path"></param>
        void DeleteAudioAttachment(string path)
        {
            if (String.IsNullOrEmpty(path))
                return;
            FileOperate.DeleteFile(path);
        }

        /// <summary>
        /// Delete attachments
        /// </summary>
        /// <param name="pathList"></param>
        void DeleteAudioAttachments(List<string> pathList)
        {
            // Null or empty lists do nothing; each path is deleted in turn.
            if (pathList == null || pathList.Count == 0)
                return;
            foreach (string path in pathList)
            {
                DeleteAudioAttachment(path);
            }
        }

        /// <summary>
        /// Add a attachment
        /// </summary>
        public void AddAttachment()
        {
            string title_2 = Device.RuntimePlatform == "iOS" ? AppResource.添加视频 : AppResource.添加文件;
            CustomAlertDialog.Instance.ShowSheetDialog(this, OperateAttachment, AppResource.请选择附件, AppResource.取消, null,
                                                      new string[] { AppResource.添加照片, AppResource.添加附件, title_2, AppResource.拍摄 });
        }

        /// <summary>
        /// Delete attachment
        /// </summary>
        /// <param name="key"></param>
        public void RemoveAttachment(string key)
        {
            if (string.IsNullOrEmpty(key))
                return;
            IsEditChange = true;
            if (AttachmentDict.Keys.Contains(key))
            {
                AttachmentModel attachment = AttachmentDict[key];
                //Picture attachment
                if (ImageFormatHelper.IsImage(attachment.AttachmentExtension))
                {
                    _imgAttchmentTotalSize -= attachment.Size;
                    //To meet the conditions for compressing pictures
                    if (attachment.Size / 1024 >= 100)
                        _imgAttchmentNeedCompressSize -= attachment.Size;
                }
                _attachmentsTotalSize -= attachment.Size;
                AttachmentDict.Remove(key);
            }
            if (AudioAttachmentPathList.Contains(key))
            {
                AudioAttachmentPathList.Remove(key);
                DeleteAudioAttachment(key);
            }
        }

        /// <summary>
        /// Dispatches the attachment sheet: photos and files need photo access, the camera needs
        /// camera access, video uses the iOS picker, and the attachment list needs only the
        /// navigation check. A denied permission shows a message and stops.
        /// </summary>
        async void OperateAttachment(string title)
        {
            if (title == AppResource.取消)
                return;
            if (title == AppResource.添加照片)
            {
                if (Device.RuntimePlatform == "iOS")
                {
                    //ios system
                    if (!PermissionManager.CanAccessPhotos())
                    {
                        HUD.Instance.Show(AppResource.访问照片权限被禁止_请在系统设置中开启);
                        return;
                    }
                }
                else
                {
                    //Android system
                    if (!(await PermissionManager.CanAccessPhotosForAndroid()))
                    {
                        HUD.Instance.Show(AppResource.访问照片权限被禁止_请在系统设置中开启);
                        return;
                    }
                }
                ImgPhotoAction();
            }
            else if (title == AppResource.添加文件)
            {
                if (Device.RuntimePlatform == "iOS")
                {
                    //ios system
                    if (!PermissionManager.CanAccessPhotos())
                    {
                        HUD.Instance.Show(AppResource.访问照片权限被禁止_请在系统设置中开启);
                        return;
                    }
                }
                else
                {
                    //Android system
                    if (!(await PermissionManager.CanAccessPhotosForAndroid()))
                    {
                        HUD.Instance.Show(AppResource.访问照片权限被禁止_请在系统设置中开启);
                        return;
                    }
                }
                if (!PageNavigationHelper.CheckWhetherNavigation(Navigation, typeof(DirectoryPage)))
                    return;
                await Navigation.PushAsync(new DirectoryPage(HandleSelectedAttachments));
            }
            else if (title == AppResource.添加视频)
            {
                Rentetra.Dependencies.PhotoIOS.SelectVideo(GetCameraPhoto);
            }
            else if (title == AppResource.拍摄)
            {
                if (!(await PermissionManager.CanAccessCamera()))
                {
                    if (Device.RuntimePlatform == "iOS")
                        HUD.Instance.Show(AppResource.访问相机权限被禁止_请在系统设置中开启);
                    else
                        HUD.Instance.Show(AppResource.请在设置_应用_权限中开启相机权限以正常使用密信的拍照_视频附件_扫码功能);
                    return;
                }
                ImgCameraAction();
            }
            else if (title == AppResource.添加附件)
            {
                if (!PageNavigationHelper.CheckWhetherNavigation(Navigation, typeof(AttachmentsListPage)))
                    return;
                await Navigation.PushAsync(new AttachmentsListPage(HandleSelectedAttachments, CurrentSender.MailAccount));
            }
        }

        /// <summary>
        /// On Android the album page is pushed with HandleSelectedAttachments as callback; on iOS
        /// the native album returns through HandleSelectedAttachmentsFromIOS.
        /// </summary>
        void ImgPhotoAction()
        {
            switch (Device.RuntimePlatform)
            {
                case "Android":
                    if (!PageNavigationHelper.CheckWhetherNavigation(Navigation, typeof(AttachmentsListPage)))
                        return;
                    Navigation.PushAsync(new AndroidAblumPhotoPage(HandleSelectedAttachments));
                    break;
                case "iOS":
                    PhotoIOS.OpenAblum(HandleSelectedAttachmentsFromIOS);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// IsCameraAvailable returns the app directory through out; when the camera is unavailable,
        /// the permission message is shown only if that path is not empty.
        /// </summary>
        void ImgCameraAction()
        {
            string appDirPath;
            if (CustomCamera.IsCameraAvailable(out appDirPath))
            {
                if (FileOperate.SDPathExist() == false)
                {
                    HUD.Instance.Show(AppResource.操作失败, false);
                    return;
                }
                CustomCamera.OpenCamera(out appDirPath, GetCameraPhoto);
            }
            else
            {
                if (!string.IsNullOrEmpty(appDirPath))
                    HUD.Instance.Show(AppResource.请在设置_应用_权限中开启相机权限以正常使用密信的拍照_视频附件_扫码功能);
            }
        }

        void GetCameraPhoto(object data)
        {
            var attachment = data as AttachmentModel;
            if (attachment != null)
                ShowAttachment(attachment);
        }

        /// <summary>
        /// Processing the forwarding and receiving of the sent to the attachment part to add
        /// </summary>
        public void HandleForwardAttachments()
        {
            if (_forwardAttachmentList == null)
                return;
            if (Device.RuntimePlatform == "iOS")
                HandleSelectedAttachmentsFromIOS(_forwardAttachmentList, true);
            else
                HandleSelectedAttachments(_forwardAttachmentList, true);
        }

        /// <summary>
        /// HandleSelectedAttachments
        /// </summary>
        /// <param name="selectedAttachments"></param>
        void HandleSelectedAttachments(List<AttachmentModel> selectedAttachments, bool isForwardOrDrafs = false)
        {
            try
            {
                foreach (var item in selectedAttachments)
                {
                    if (!isForwardOrDrafs)
                        IsEditChange = true;
                    if (item.MailId != 0 && AttachmentDict.Values.Count > 0
                        && AttachmentDict.Values.FirstOrDefault(a => a.MailId == item.MailId && a.Id == item.Id) != null)
                    {
                        HUD.Instance.Show(AppResource.已经添加该附件, true);
                        return;
                    }
                    if (!string.IsNullOrEmpty(item.AbsolutePath)
                        && !AttachmentDict.Keys.Contains(item.AbsolutePath) && !AttachmentDict.Keys.Contains(item.AttachmentName))
                    {
                        item.IsNeedCompress = true;
                        ShowAttachment(item);
                    }
                    else if (!string.IsNullOrEmpty(item.AbsolutePath) && AttachmentDict.Keys.Contains(item.AbsolutePath))
                    {
                        HUD.Instance.Show(AppResource.已经添加该附件, false);
                        continue;
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Processing picture adding attachment
        /// </summary>
        /// <param name="selectedAttachments"></param>
        public void HandleSelectedAttachmentsFromIOS(List<AttachmentModel> selectedAttachments, bool isForwardOrDrafs = false)
        {
            Task.Run(() =>
            {
                try
                {
                    bool isAlert = false;
                    foreach (var item in selectedAttachments)
                    {
                        if (!isForwardOrDrafs)
                            IsEditChange = true;
                        if (!string.IsNullOrEmpty(item.AbsolutePath) && !AttachmentDict.Keys.Contains(item.AbsolutePath))
                        {
                            //IOS Because the forwarded email attachment is referred to by the file contents
                            //Seek attachment the file content and build file by the path
                            if (item.Bytes == null)
                            {
                                PhotoIOS.GetBytes(item, ShowAttachment, PhotoQuality.Original);
                                //ios forward need check
                                if (item.Bytes != null)
                                    item.IsNeedCompress = true;
                            }
                            //Photo in the app you can compress
                            else
                            {
                                item.IsNeedCompress = true;
                                ShowAttachment(item);
                            }
                        }
                        else if (!string.IsNullOrEmpty(item.AbsolutePath) && AttachmentDict.Keys.Contains(item.AbsolutePath))
                            isAlert = true;
                        if (isAlert)
                        {
                            isAlert = false;
                            HUD hud = new HUD();
                            hud.Show(AppResource.已经添加该附件, true);
                        }
                    }
                }
                catch (Exception)
                {
                }
            });
        }

        /// <summary>
        /// display attachment
        /// </summary>
        /// <param name="attachmentModel"></param>
        private void ShowAttachment(AttachmentModel attachmentModel)
        {
            if (!string.IsNullOrEmpty(attachmentModel.AbsolutePath) && !AttachmentDict.Keys.Contains(attachmentModel.AbsolutePath))
            {
                //Image attachment
                if (ImageFormatHelper.IsImage(attachmentModel.AttachmentExtension))
                {
                    //Ios picture issues with heic format conversion
                    if (Device.RuntimePlatform == "iOS" && attachmentModel.AttachmentExtension == "heic")
                        attachmentModel = FileOperate.ConvertHeicToJpg(attachmentModel);

                    _imgAttchmentTotalSize += attachmentModel.Size;
                    //To meet the conditions for compressing pictures
                    if (attachmentModel.Size / 1024 >= 100)
                        _imgAttchmentNeedCompressSize += attachmentModel.Size;
                }
                _attachmentsTotalSize += attachmentModel.Size;
                AttachmentDict.Add(attachmentModel.AbsolutePath, attachmentModel);
                Device.BeginInvokeOnMainThread(() =>
                {
                    OnSelectAttachmentCompleted.Invoke(attachmentModel);
                });
            }
        }

        /// <summary>
        /// View attachment content
        /// </summary>
        /// <param name="absoulutPath"></param>
        public void ShowAttachmentContent(string absoulutPath)
        {
            if (string.IsNullOrEmpty(absoulutPath)) return;
            //search attachment
            var attachment = AttachmentDict.FirstOrDefault(t => t.Key == absoulutPath);
            if (attachment.Value == null) return;
            MailDetailHelper.ShowAttachment(attachment.Value, this, attachment.Value.Bytes);
        }

        /// <summary>
        ///Check the contact is a known contact and go to the corresponding page
        /// </summary>
        /// <param name="mailAccount"></param>
        /// <param name="name"></param>
        /// <param name="mailAddress"></param>
        /// <param name="type">Contact type</param>
        /// <param name="groupId">Build group id</param>
        public void ShowContactInfo(string mailAccount, string name, string mailAddress, int type, string groupId)
        {
            if (string.IsNullOrEmpty(mailAddress))
                return;
            if (type == (int)ContactType.group)
            {
                if (!PageNavigationHelper.CheckWhetherNavigation(Navigation, typeof(GroupShow)))
                    return;
                var groupShow = new GroupShow(new BranenorGroupInfo { GroupName = name, Id = groupId }, false);
                Navigation.PushAsync(groupShow);
            }
            else
            {
                var contact = BusinessFactory.GetInstance<ContactBLL>().GetByMailAddress(mailAccount, mailAddress);
                if (contact != null)
                {
                    if (type == (int)ContactType.exchangeGroup)
                    {
                        if (!PageNavigationHelper.CheckWhetherNavigation(Navigation, typeof(ExchangeGroupShow)))
                            return;
                        var exGroupShow = new ExchangeGroupShow(contact);
                        Navigation.PushAsync(exGroupShow);
                        return;
                    }
                    if (!PageNavigationHelper.CheckWhetherNavigation(Navigation, typeof(ContactDetail)))
                        return;
                    ContactDetail contactDetail = null;
                    // For the address being replied to, the detail page also gets the original
                    // sender's certificates, the mail's certificate level and the email match
                    // results.
                    if (_replyAddress == contact.MailAddress && OriginMailSenderEncryptCert != null)
                    {
                        var senerEncryptCertEmailMatchType = MailCertHelper.MatchCertEmail(OriginMailSenderEncryptCert, _replyAddress);
                        contactDetail = new ContactDetail(contact, OriginMailDetailModel.CertLevel, OriginMailSenderSignCert, OriginMailSenderEncryptCert, OriginMailDetailModel.MatchSenderSignCertEmail, senerEncryptCertEmailMatchType, true);
                    }
                    if (contactDetail == null)
                        contactDetail = new ContactDetail(contact);
                    Navigation.PushAsync(contactDetail);
                }
                else
                {
                    if (!PageNavigationHelper.CheckWhetherNavigation(Navigation, typeof(ContactEdit)))
                        return;
                    contact = new ContactInfo { NickName = name, MailAddress = mailAddress, MailAccount = mailAccount };
                    ContactEdit contactEdit = new ContactEdit(mailAccount, contact, true, true, false);
                    Navigation.PushAsync(contactEdit);
                }
            }
        }

        /// <summary>
        /// The "WriteMailCerInit" subscription lives only while the page is visible; OnDisappearing
        /// removes it. The handler reloads certificates with the sender's algorithm and the same
        /// usability rule as Init, then updates the encryption icon on the main thread.
        /// </summary>
        protected override void OnAppearing()
        {
            MessagingCenter.Subscribe<object>(this, "WriteMailCerInit", sender =>
            {
                AlgType = CurrentSender.AlgType;
                GetSignAndEncryptCertInfo();
                if (!IsSignCertForSendMail())
                {
                    SignatureCertInfo = null;
                    EncryptCertInfo = null;
                }
                Device.BeginInvokeOnMainThread(() =>
                {
                    ChangeEncryptIcon?.Invoke();
                });
            });
            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            MessagingCenter.Unsubscribe<object>(this, "WriteMailCerInit");
            base.OnDisappearing();
        }

        /// <summary>
        /// Both certificates are looked up for the current sender and AlgType; callers then apply
        /// IsSignCertForSendMail to decide whether to keep them.
        /// </summary>
        private void GetSignAndEncryptCertInfo()
        {
            SignatureCertInfo = Helper.CertHelper.GetSignCert(CurrentSender.MailAccount, AlgType);
            EncryptCertInfo = MailHelper.GetSelfEncryptCertInfo(CurrentSender.MailAccount, AlgType);
        }
    }
}
