/*
 * Shows one stored mail, or one attached message, and resolves its security state for the view.
 * The constructors pick up the mail record, its folder and a mail helper, then Init splits the
 * sender and the To, Cc and Bcc headers into contact lists. DownAndResolveMail uses the stored
 * body or downloads it, reporting progress through the two Report overloads. ResolveMail or
 * ResolveAttachmentMail then parses the MIME data into ResolveModel, copies the results into
 * MailDetailModel and the list-row model, and raises events on the main thread. Attachment and
 * link scans can move the mail to the "MalMail" folder. The Get* methods read ResolveModel, so
 * they assume resolution has already run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using MailKit;
using Branenor.Portable.Business;
using Branenor.Portable.Common.Enum;
using Branenor.Portable.Common.Enum.Mail;
using Branenor.Portable.Crypto;
using Branenor.Portable.Helper;
using Branenor.Portable.Model;
using Branenor.Portable.MSModel;
using Branenor.Portable.PKI;
using Branenor.Portable.Res;
using Branenor.Portable.ViewModel;
using MimeKit;
using MimeKit.Cryptography;
using Rentetra.Comm;
using Rentetra.Dependencies;
using Rentetra.Helper;
using Rentetra.SDK;
using Org.BouncyCastle.X509;
using Xamarin.Forms;

namespace Rentetra.Views
{
    /// <summary>
    /// Mail detail page
    /// </summary>
    public class MailDetailPage : BackContentPage, ITransferProgress
    {
        /// <summary>
        /// List to store attachment entities
        /// </summary>
        private List<MimeEntity> _attachmentEntityList;

        /// <summary>
        /// Mime entity
        /// </summary>
        private MimeEntity _attachmentMimeEntity;

        /// <summary>
        /// The mail helper instance
        /// </summary>
        IMailHelper _mailHelper;

        /// <summary>
        /// Attribute of the folder that holds the mail. It picks the delete path (permanent delete
        /// from the trash or a move into it), turns off automatic attachment download for five
        /// folder kinds, and sets the TempSave flag passed with OnResolveMailCompleted. The
        /// attachment constructor never assigns it, so there it keeps its default value.
        /// </summary>
        FolderAttributeType _mailFolderType;

        /// <summary>
        /// Folder model used for the delete confirmation text and for
        /// MailFolderHelper.GetRealMailFolder in DeleteMail. It stays null on the attachment page,
        /// which is why ToolbarDelete_Clicked reads it with a null-conditional.
        /// </summary>
        MailFolderModel _currentFolder;

        /// <summary>
        /// Filled by Init from the default account, not from the mail's own account. It scopes
        /// contact resolution, the contact lookup in ShowContactInfo, and the account named in
        /// FolderMailCountChange messages.
        /// </summary>
        string _currentMailAccount;
        /// <summary>
        /// Only the attachment constructor sets this, and it does so before its null check. It is
        /// passed straight to MailDetailHelper.ResolveAttachmentEntities.
        /// </summary>
        public bool isShowedMailAttch = false; //true: don't download mail list attachment info from service.

        /// <summary>
        /// Created by ResolveMail or ResolveAttachmentMail, and null until one of them has run.
        /// OperateMail, ShowContactInfo, ShowCertDetail and the description and image getters all
        /// read it, so callers must wait for resolution. The toolbar does this by checking
        /// _isResolveFinshed.
        /// </summary>
        public ResolveMailModel ResolveModel;

        /// <summary>
        /// Output list of SecurityScanHelper.ScanLinksInHtml. Any entry marks the link scan as
        /// failed, and ShowScanUrl then moves the mail.
        /// </summary>
        private List<string> _unsecuredLinks;

        /// <summary>
        /// Attachment names that SecurityScanHelper.ScanAttachments reports as unsafe.
        /// ScanAttachments compares them against AttachmentModel.AttachmentName, so the match is by
        /// file name.
        /// </summary>
        private List<string> _unsecuredAttaches;

        /// <summary>
        /// List-row model that ResolveMail updates with the resolved identity, certificate level,
        /// summary and attachment flag. It is also the item MoveMailToMaFolder moves. The id
        /// constructor makes a fresh one, the list constructor keeps the caller's instance, and the
        /// attachment constructor leaves it null. ResolveAttachmentMail never touches it.
        /// </summary>
        private readonly MailListModel _mailListModel;

        /// <summary>
        /// Receives the resolved HTML body and a flag that is true only when the folder attribute
        /// is TempSave. ResolveAttachmentMail always passes false. It is raised through
        /// Device.BeginInvokeOnMainThread.
        /// </summary>
        public event Action<string, bool> OnResolveMailCompleted;

        /// <summary>
        /// Raised on the main thread once AttachmentModelList is built and its scan results are
        /// set, or once it is left unscanned.
        /// </summary>
        public event Action OnResolveAttachmentCompleted;

        /// <summary>
        /// Carries a percentage from 0 to 100 and a megabyte text such as "0.50MB", both computed
        /// in Report.
        /// </summary>
        public event Action<double, string> OnDownloadProgressUpdated;

        /// <summary>
        /// Raised only for Exchange accounts. Those downloads get no progress reporter, so this is
        /// the only signal the view gets that the download ended.
        /// </summary>
        public event Action OnDownloaFinished;

        /// <summary>
        /// The handler returns the new collapse state. The toolbar item switches its icon and text
        /// on that value, and does nothing while no handler is attached.
        /// </summary>
        public event Func<bool> SystoleEvent;

        /// <summary>
        /// Filled by MailDetailHelper.ResolveAttachmentEntities from _attachmentEntityList. It
        /// feeds the forward page, ShowAttachment and the attachment scan.
        /// </summary>
        public List<AttachmentModel> AttachmentModelList { get; private set; }

        /// <summary>
        /// Taken from the default account's receiving server, not from _mailHelper. Exchange
        /// downloads therefore skip the ITransferProgress reporter and signal through
        /// OnDownloaFinished instead.
        /// </summary>
        public MailProtocolType MailProtocolType
        {
            get
            {
                return CurrentApp.DefaultAccountModel.ReceiveMailServer.ServerType;
            }
        }

        /// <summary>
        /// Get-only and assigned in the constructors. It stays null when the mail or its folder
        /// record is missing, and when the attachment constructor receives a null entity. In those
        /// cases Init and the toolbar are skipped.
        /// </summary>
        public MailDetailModel MailDetailModel { get; }

        /// <summary>
        /// Sender nickname and address that Init resolves from MailFrom. Its address seeds
        /// ResolveModel.SenderMailAddress and the reply pages.
        /// </summary>
        public ContactInfo FromInfo { get; private set; }

        public List<ContactInfo> ToList { get; private set; }

        public List<ContactInfo> CcList { get; private set; }

        public List<ContactInfo> BccList { get; private set; }

        /// <summary>
        /// Fallback that GetSubject returns when the mail has no subject.
        /// </summary>
        private string subject = AppResource.无主题;

        public string TempOrgPath { get; set; }

        public string TempOrgFileName { get; set; }

        /// <summary>
        /// One-shot guard for MoveMailToMaFolder. Both the attachment scan and the link scan can
        /// ask for the move, and only the first request goes through.
        /// </summary>
        public bool isClickMovedToMaFolder;

        /// <summary>
        /// Placeholder HTML: a viewport meta tag, a centred 20-pixel inline image, and the
        /// localized loading text appended after a line break.
        /// </summary>
        public string LoadingHtml = @"<html><meta name='viewport' content='initial-scale=1,minimum-scale=0.1,maximum-scale=2.0,width=device-width,user-scalable=yes'>
                                        <body style='text-align:center;margin-top:49%;font-size:14px;color:gray;text'>
                                        <image style='width:20px;height:20px;' src='data:image/jpg;base64,R0lGODlhGAAYAMQfANjyy+H11+355vb887HllsPrrobWXHfRR8/vvp7efP///7voo164LlOkKKjiidf1x23OOuH41fb98pTcbuz65MLwqZvmdK/rj87zunTdPIPgUmnaLrnunVvEI6bpgv///yH/C05FVFNDQVBFMi4wAwEAAAAh+QQFBwAfACwAAAAAGAAYAAAFr+AnjuTneWVaShi5baSkkk93jU0zUo88i5vOQ9RgiCSP4U906WiAsE/kQVEhSZlO9SR6RGKjRybDOU6+Iwn6w+uNOGON7zelliKTjGU5jcxLFFVLg4QqFRYaGhYVhBR1ERSHiYuNj4KFmBJ/mCIRFxZldF6bGBYWF5spdZcRpi0iFZcfajtJPrRvqFJoXmAqDxeMHxivU7IzFxeCFcJISj8UF8/Mtal3JMS+nBFrMyEAIfkEBQcAHwAsAAAAABgAGAAABbPgJ47kRxBlWg4AeRxkoZLBsYwMMzoNMo+v1kcnQjSIv8/iMBG9nA2HahAgGQ4CE+rTgJAGI4BhIvsMEtVRwDASAABgUcFgSMR/gXeW5jBsZ3kBdyuDSYaHJAgECQkEPoYCeQABAoqMjoeRb5SInSIDhZ4CBQRlgJOFACcLCoaSex8BJ0IfcF9pH262HwqwHwgFYAJ7k1+ABY8BaXm+MwUFxEIstDOjuG9tuz++ysaeuc0pIQAh+QQFBwAfACwAAAAAFwAXAAAFgeAnjuS3LGWqjoZBIitbjMcxEgwQf5MRiDURgAHZfQoGh6i1ZBCMn4TLhPowbCPYJ5BIaD8EQWkycjAasw+i+zRCGg0liZCorgyNwxfK76cACwQECzp+H4CChIaLjIYIBYWGAQUFe30ClD8imo0BAAqNAgCciwAAA40DAGKNH6h+IQAh+QQFBwAfACwAAAAAGAATAAAFeuAnjuRXFGWaBmSSkIBaJshoGONysLLo2jjR4dAbIRIE3+szOSxUCgGJkBiYUJ9DUBQbEQjdz3PmhTBq3O9CUcwyGEmSoEDAyiYMQ7jN7/MDCCcIPEUOEA0NEA6AgoQ9hoiKfpMKbJMkAwEAjpMCAJuXIwOfUqGipiMhACH5BAUHAB8ALAAAAAAYABMAAAV24CeO5IcgZVoqJUGo8CcQwJgkY2HEoyuIN1HAMOGJAISCyCVyGJTGz+JlQn0MOJWgUAiIFNDRbLQ4HGpCrpVnMC9SiAIaljhMvNG83igIAAABP0YEBwwMBwR9f4FRhIaIe5GSkgYNB2uTEA0NDpMjDgwNYZ5WIQAh+QQFBwAfACwBAAAAFwAXAAAFg+AnjiQAkGj6CeSykIFKFrFIECOSyGNRjLdRYsf7BAoIkcuWSKYGJMTvYxIlcKPawMQSAaCt3sQwEphqxYTBMBUNAgC0imBwyBSKon7P1y8MBwcGL31KgIKEhYqLexMMBieMHwcMDFh8AWQ2EAxOfA0QJYoHDXaSCA0MkiIODZ6MbSMhACH5BAUHAB8ALAUAAAATABgAAAV+4CeOQTCe6HAiCOoOgDAWxQgQMgoA6keLAgLB9REATB+WqEAAED8BgAKKJCyeIuSpJkIkElqsiPBtiUeLxPDMbru3CYMhwT0X4vP6e79PHCZ8BgcHV2eAIguDTi4ODiIMBydhJxAQIgYMa2INDSIADJZnnCMEDItYlStsjWchACH5BAUHAB8ALAUAAAATABgAAAV+4CeOgjCeKBoEp5miADAGxQvLYlHbM/shBR/vU8ohWsPPAPcBEAjJ0+LJTBYIBVd0y90iCIkE4Rj9hsfdtFpEMDiE24TBsBsZ4J/EqDAxnCANJk8iB34vDg0HhIofEwcLLwwNZAwMIgEHjCcIDQ4jlSMLB3gfdR+ZJ1U2g0MhACH5BAUHAB8ALAEAAQAXABcAAAWA4CeOZPkNZqoKAKq+JwDAcAAI9AsE+cuLgUIB1yMhhL+iCFBAKJ/Q6AewIBAWsyfVipWuiFDEoWGALRKEkqPRgLhehETC+Sk0GI7RpCRIixByPAN0IgcMIgsLIgYJOQQMZR8GkQ4GBTQQDFkHByMGezoMfh+cIwWRL4SSqFGJNCEAIfkEBQcAHwAsAAAFABgAEwAABXTgJ45kaQ5mqgoAgKrwF7RCDM/Ba+8870CNBsSxCyAKBUTgFxwWj8lAb0o1AQyMSaxAKNRIBAbjsFsQCIARggEhjBKmxQhwJqVHBvIHKUq4R19xB1ofCXAfBAkIOwcHUh8GBm+HNwdyIpFqlDB3fZuPU3wxIQAh+QQFBwAfACwAAAUAGAATAAAFduA3IF9pnmj6FQ3jqHDqNA00xPiHHI2R5wLBb0gsEQ4MxoHwEwQAgIDgmFw2n1Fhccs1TQ4JHKBAQi0OB18OUSgETAD0wkTQmgqmQNv+NiUMNwhlBHM/BQYvHwRMKwQAPxNqHwlhH1OMOAZ4JZRwdVuLXSeCOSEAIfkECQcAHwAsAAABABcAFwAABYLgJ4pDMZ5oOiKNo74p0yBw/TnNYaPACTWCnQjBgBBIhoBQRGAwdEuegTGJWq/LheFwMCyuWq4XSy7DAg7D8QwIDE4FgyGxCwAAQZFhYhJ9TwM9IgJ3bykEdB93IgU0I4YoCAlrC38IBUo1CYkfBGsfBX0wCY6dnwGiL5l+f4NWizAhADs='>
                                        </br>" + AppResource.正在加载数据 + @"</body></html>";

        /// <summary>
        /// Same placeholder markup as LoadingHtml, with the localized downloading text in place of
        /// the loading text.
        /// </summary>
        public string DownloadHtml = @"<html><meta name='viewport' content='initial-scale=1,minimum-scale=0.1,maximum-scale=2.0,width=device-width,user-scalable=yes'>
                                        <body style='text-align:center;margin-top:49%;font-size:14px;color:gray;text'>
                                        <image style='width:20px;height:20px;' src='data:image/jpg;base64,R0lGODlhGAAYAMQfANjyy+H11+355vb887HllsPrrobWXHfRR8/vvp7efP///7voo164LlOkKKjiidf1x23OOuH41fb98pTcbuz65MLwqZvmdK/rj87zunTdPIPgUmnaLrnunVvEI6bpgv///yH/C05FVFNDQVBFMi4wAwEAAAAh+QQFBwAfACwAAAAAGAAYAAAFr+AnjuTneWVaShi5baSkkk93jU0zUo88i5vOQ9RgiCSP4U906WiAsE/kQVEhSZlO9SR6RGKjRybDOU6+Iwn6w+uNOGON7zelliKTjGU5jcxLFFVLg4QqFRYaGhYVhBR1ERSHiYuNj4KFmBJ/mCIRFxZldF6bGBYWF5spdZcRpi0iFZcfajtJPrRvqFJoXmAqDxeMHxivU7IzFxeCFcJISj8UF8/Mtal3JMS+nBFrMyEAIfkEBQcAHwAsAAAAABgAGAAABbPgJ47kRxBlWg4AeRxkoZLBsYwMMzoNMo+v1kcnQjSIv8/iMBG9nA2HahAgGQ4CE+rTgJAGI4BhIvsMEtVRwDASAABgUcFgSMR/gXeW5jBsZ3kBdyuDSYaHJAgECQkEPoYCeQABAoqMjoeRb5SInSIDhZ4CBQRlgJOFACcLCoaSex8BJ0IfcF9pH262HwqwHwgFYAJ7k1+ABY8BaXm+MwUFxEIstDOjuG9tuz++ysaeuc0pIQAh+QQFBwAfACwAAAAAFwAXAAAFgeAnjuS3LGWqjoZBIitbjMcxEgwQf5MRiDURgAHZfQoGh6i1ZBCMn4TLhPowbCPYJ5BIaD8EQWkycjAasw+i+zRCGg0liZCorgyNwxfK76cACwQECzp+H4CChIaLjIYIBYWGAQUFe30ClD8imo0BAAqNAgCciwAAA40DAGKNH6h+IQAh+QQFBwAfACwAAAAAGAATAAAFeuAnjuRXFGWaBmSSkIBaJshoGONysLLo2jjR4dAbIRIE3+szOSxUCgGJkBiYUJ9DUBQbEQjdz3PmhTBq3O9CUcwyGEmSoEDAyiYMQ7jN7/MDCCcIPEUOEA0NEA6AgoQ9hoiKfpMKbJMkAwEAjpMCAJuXIwOfUqGipiMhACH5BAUHAB8ALAAAAAAYABMAAAV24CeO5IcgZVoqJUGo8CcQwJgkY2HEoyuIN1HAMOGJAISCyCVyGJTGz+JlQn0MOJWgUAiIFNDRbLQ4HGpCrpVnMC9SiAIaljhMvNG83igIAAABP0YEBwwMBwR9f4FRhIaIe5GSkgYNB2uTEA0NDpMjDgwNYZ5WIQAh+QQFBwAfACwBAAAAFwAXAAAFg+AnjiQAkGj6CeSykIFKFrFIECOSyGNRjLdRYsf7BAoIkcuWSKYGJMTvYxIlcKPawMQSAaCt3sQwEphqxYTBMBUNAgC0imBwyBSKon7P1y8MBwcGL31KgIKEhYqLexMMBieMHwcMDFh8AWQ2EAxOfA0QJYoHDXaSCA0MkiIODZ6MbSMhACH5BAUHAB8ALAUAAAATABgAAAV+4CeOQTCe6HAiCOoOgDAWxQgQMgoA6keLAgLB9REATB+WqEAAED8BgAKKJCyeIuSpJkIkElqsiPBtiUeLxPDMbru3CYMhwT0X4vP6e79PHCZ8BgcHV2eAIguDTi4ODiIMBydhJxAQIgYMa2INDSIADJZnnCMEDItYlStsjWchACH5BAUHAB8ALAUAAAATABgAAAV+4CeOgjCeKBoEp5miADAGxQvLYlHbM/shBR/vU8ohWsPPAPcBEAjJ0+LJTBYIBVd0y90iCIkE4Rj9hsfdtFpEMDiE24TBsBsZ4J/EqDAxnCANJk8iB34vDg0HhIofEwcLLwwNZAwMIgEHjCcIDQ4jlSMLB3gfdR+ZJ1U2g0MhACH5BAUHAB8ALAEAAQAXABcAAAWA4CeOZPkNZqoKAKq+JwDAcAAI9AsE+cuLgUIB1yMhhL+iCFBAKJ/Q6AewIBAWsyfVipWuiFDEoWGALRKEkqPRgLhehETC+Sk0GI7RpCRIixByPAN0IgcMIgsLIgYJOQQMZR8GkQ4GBTQQDFkHByMGezoMfh+cIwWRL4SSqFGJNCEAIfkEBQcAHwAsAAAFABgAEwAABXTgJ45kaQ5mqgoAgKrwF7RCDM/Ba+8870CNBsSxCyAKBUTgFxwWj8lAb0o1AQyMSaxAKNRIBAbjsFsQCIARggEhjBKmxQhwJqVHBvIHKUq4R19xB1ofCXAfBAkIOwcHUh8GBm+HNwdyIpFqlDB3fZuPU3wxIQAh+QQFBwAfACwAAAUAGAATAAAFduA3IF9pnmj6FQ3jqHDqNA00xPiHHI2R5wLBb0gsEQ4MxoHwEwQAgIDgmFw2n1Fhccs1TQ4JHKBAQi0OB18OUSgETAD0wkTQmgqmQNv+NiUMNwhlBHM/BQYvHwRMKwQAPxNqHwlhH1OMOAZ4JZRwdVuLXSeCOSEAIfkECQcAHwAsAAABABcAFwAABYLgJ4pDMZ5oOiKNo74p0yBw/TnNYaPACTWCnQjBgBBIhoBQRGAwdEuegTGJWq/LheFwMCyuWq4XSy7DAg7D8QwIDE4FgyGxCwAAQZFhYhJ9TwM9IgJ3bykEdB93IgU0I4YoCAlrC38IBUo1CYkfBGsfBX0wCY6dnwGiL5l+f4NWizAhADs='>
                                        </br>" + AppResource.正在下载 + @"</body></html>";

        private readonly List<string> _secureLinks = new List<string>();

        /// <summary>
        /// Opens a mail by database id. When the mail or its folder record is missing, the page
        /// only shows the no-data label: MailDetailModel, the helper and the toolbar stay unset.
        /// </summary>
        public MailDetailPage(int mailId)
        {

            // A fresh list model is created before the checks, so ResolveMail always has a row
            // object to write the resolved state into.
            _mailListModel = new MailListModel();
            var mailInfo = BusinessFactory.GetInstance<MailBLL>().Get(mailId);
            if (mailInfo == null)
            {
                InitNoMail();
                return;
            }

            var mailFolderInfo = BusinessFactory.GetInstance<MailFolderBLL>().Get(mailInfo.MailFolderId);
            if (mailFolderInfo == null)
            {
                InitNoMail();
                return;
            }

            MailDetailModel = new MailDetailModel(mailInfo);

            // The helper is chosen by the mail's own account from the app-wide helper dictionary.
            // The other two constructors take or skip it instead.
            _mailHelper = CurrentApp.MailHelperDic[mailInfo.MailAccount];

            _mailFolderType = mailFolderInfo.FolderAttribute;

            _currentFolder = new MailFolderModel(mailFolderInfo);

            Title = MailDetailModel.Subject;

            // Init reads MailDetailModel's address fields, so it has to run after the model is
            // assigned.
            Init();

            InitToolbar();
        }

        /// <summary>
        /// Opens a mail from a list row. The caller's list model is kept, so ResolveMail writes its
        /// results back into that same row object. The folder attribute comes from the given folder
        /// model, and the mail record is not checked for null.
        /// </summary>
        public MailDetailPage(MailListModel mailModel, IMailHelper mailHelper, MailFolderModel currentFolder)
        {
            _mailListModel = mailModel;
            var mailInfo = BusinessFactory.GetInstance<MailBLL>().Get(mailModel.Id);
            MailDetailModel = new MailDetailModel(mailInfo);
            _mailHelper = mailHelper;
            _currentFolder = currentFolder;
            _mailFolderType = currentFolder.FolderAttribute;

            Title = mailModel.Subject;

            Init();

            InitToolbar();
        }

        /// <summary>
        /// 附件界面
        /// </summary>
        /// <param name="mailDetailModel"></param>
        /// <param name="attachmentMimeEntity"></param>
        public MailDetailPage(MailDetailModel mailDetailModel, MimeEntity attachmentMimeEntity)
        {

            // Page for an attached message. The flag is set before the null check, so even a
            // failed page tells attachment resolution that the entity came from an already shown
            // mail. A null entity shows an error and leaves the page empty, with no Init and no
            // toolbar.
            isShowedMailAttch = true;
            if (attachmentMimeEntity == null)
            {
                HUD.Instance.ShowError(AppResource.打开附件失败);
                return;
            }
            MailDetailModel = mailDetailModel;
            _attachmentMimeEntity = attachmentMimeEntity;

            Title = AppResource.详情;

            Init();

            // The attachment page gets a single action item with reply, reply-all and forward, but
            // no forward-as-attachment and no delete, because it has no helper or folder to act
            // on.
            var action = new ToolbarItem
            {
                Text = AppResource.操作,
                Icon = (FileImageSource)CommonHelper.GetImageSource("reply_new.png"),
                Order = ToolbarItemOrder.Primary,
            };
            action.Clicked += (s, e) =>
            {
                // Taps are ignored until ResolveAttachmentMail sets _isResolveFinshed, because
                // OperateMail reads ResolveModel.
                if (!_isResolveFinshed) { return; }
                CustomAlertDialog.Instance.ShowSheetDialog(this, OperateMail, null, AppResource.取消, null, AppResource.回复, AppResource.全部回复, AppResource.转发);
            };
            ToolbarItems.Add(action);
        }

        /// <summary>
        /// Resets the attachment lists and builds the contact data from the stored headers.
        /// MailHelper.ResolveContacts fills the nickname and address through ref parameters. The
        /// length output is not read here. Each recipient list is built with the mail's Group value
        /// and a kind tag: "to", "cc" or "bcc".
        /// </summary>
        void Init()
        {
            _currentMailAccount = CurrentApp.DefaultAccountModel.MailAccount;

            _attachmentEntityList = new List<MimeEntity>();
            AttachmentModelList = new List<AttachmentModel>();
            var fromNickName = string.Empty;
            var fromMailAddress = string.Empty;
            var mailLength = 0;
            MailHelper.ResolveContacts(_currentMailAccount, MailDetailModel.MailFrom, ref fromNickName, ref fromMailAddress, ref mailLength);
            FromInfo = new ContactInfo
            {
                NickName = fromNickName,
                MailAddress = fromMailAddress,
            };

            ToList = MailHelper.GetContactList(_currentMailAccount, MailDetailModel.MailTo, MailDetailModel.Group, "to");
            CcList = MailHelper.GetContactList(_currentMailAccount, MailDetailModel.MailCc, MailDetailModel.Group, "cc");
            BccList = MailHelper.GetContactList(_currentMailAccount, MailDetailModel.MailBcc, MailDetailModel.Group, "bcc");
        }

        /// <summary>
        /// If mail is null
        /// </summary>
        void InitNoMail()
        {
            // Replaces the whole page content with a single label. It is used when the id
            // constructor cannot find the mail or its folder.
            var stackLayout = new StackLayout();

            stackLayout.Children.Add(new Label
            {
                Text = AppResource.暂无数据
            });

            Content = stackLayout;
        }

        /// <summary>
        /// With isAttachmentPage true, the method adds only a done item that pops the page and
        /// returns. Otherwise it adds delete, action and a collapse toggle, in that order.
        /// </summary>
        void InitToolbar(bool isAttachmentPage = false)
        {
            if (isAttachmentPage)
            {
                var doneItem = new ToolbarItem
                {
                    Text = AppResource.完成,
                    Order = ToolbarItemOrder.Primary,
                };
                doneItem.Clicked += (s, e) =>
                {
                    Navigation.PopAsync();
                };
                ToolbarItems.Add(doneItem);
                return;
            }


            var delete = new ToolbarItem
            {
                Text = AppResource.删除,
                Icon = (FileImageSource)CommonHelper.GetImageSource("delete_new.png"),
                Order = ToolbarItemOrder.Primary,
            };
            delete.Clicked += ToolbarDelete_Clicked;

            var action = new ToolbarItem
            {
                Text = AppResource.操作,
                Icon = (FileImageSource)CommonHelper.GetImageSource("reply_new.png"),
                Order = ToolbarItemOrder.Primary,
            };
            action.Clicked += ToolbarOperate_Clicked;

            ToolbarItems.Add(delete);
            ToolbarItems.Add(action);

            // The collapse item starts with the "up" icon and the first text resource. Its click
            // handler swaps both of them according to what SystoleEvent returns.
            var systoleBar = new ToolbarItem
            {
                Text = AppResource.收缩,
                Icon = (FileImageSource)CommonHelper.GetImageSource("up_new.png"),
                Order = ToolbarItemOrder.Primary,
            };
            ToolbarItems.Add(systoleBar);

            // If SystoleEvent returns true, the item shows the up icon and the first text. If it
            // returns false, it shows the down icon and the other text, so the item always
            // reflects the state the handler reports.
            systoleBar.Clicked += (ss, ee) =>
            {
                if (SystoleEvent == null) { return; }
                bool isSystole = SystoleEvent();
                systoleBar.Icon = (FileImageSource)CommonHelper.GetImageSource(isSystole ? "up_new.png" : "down_new.png");
                systoleBar.Text = isSystole ? AppResource.收缩 : AppResource.展开;
            };
        }

        /// <summary>
        /// Does nothing until resolution has finished. The text of the chosen sheet button is
        /// passed to OperateMail, which compares it with the same resource strings.
        /// </summary>
        void ToolbarOperate_Clicked(object sender, EventArgs e)
        {
            if (!_isResolveFinshed) { return; }
            CustomAlertDialog.Instance.ShowSheetDialog(this, OperateMail, null, AppResource.取消, null, AppResource.回复, AppResource.全部回复, AppResource.转发, AppResource.作为附件转发);
        }

        /// <summary>
        /// Deletes the mail
        /// </summary>
        void ToolbarDelete_Clicked(object sender, EventArgs e)
        {
            // Mails already in a DeletedItems folder get the permanent-delete warning. All other
            // mails get the plain delete prompt. DeleteMail runs only when the dialog is
            // confirmed.
            var message = _currentFolder?.FolderAttribute == FolderAttributeType.DeletedItems ? AppResource.邮件将永久删除_是否继续 : AppResource.删除此邮件;
            CustomAlertDialog.Instance.ShowCustomDialog(this, DeleteMail, null, AppResource.提示, AppResource.确定, AppResource.取消, message);
        }

        /// <summary>
        /// Deletes the mail
        /// </summary>
        /// <summary>
        /// The body's Content-Type takes the given one's type, subtype and parameters (MimeKit
        /// keeps ContentType read-only, so it is copied in place).
        /// </summary>
        static void SetBodyContentType(MimeMessage mimeMessage, ContentType contentType)
        {
            var bodyType = mimeMessage.Body.ContentType;
            // Whenever the caller passes the body's own ContentType object, as
            // ResolveAttachmentMail does for non-message entities, copying would clear the
            // parameter list it is about to read. Returning early keeps that list intact.
            if (ReferenceEquals(bodyType, contentType))
                return;
            bodyType.MediaType = contentType.MediaType;
            bodyType.MediaSubtype = contentType.MediaSubtype;
            // The parameters are cleared before copying, so the body ends up with exactly the
            // source's parameters and no leftover ones.
            bodyType.Parameters.Clear();
            foreach (var parameter in contentType.Parameters)
                bodyType.Parameters.Add(parameter.Name, parameter.Value);
        }

        /// <summary>
        /// Pops the page at once, then does the store and server work on a background task.
        /// Exceptions from that task are swallowed, so failures surface only through the error HUD
        /// calls below.
        /// </summary>
        void DeleteMail()
        {
            Navigation.PopAsync();

            Task.Run(() =>
            {
                try
                {
                    var mailBll = BusinessFactory.GetInstance<MailBLL>();
                    var mailFolderBll = BusinessFactory.GetInstance<MailFolderBLL>();

                    /*
                     * Local mail protocol
                     * 1. Mail type is the Trash mail. Call after deletion when mails are deleted thoroughly
                     * 2. Mail type is not Trash mail. Move the mail to the Trash
                     */
                    if (_mailFolderType == FolderAttributeType.DeletedItems)
                    {
                        // In the trash the mail is soft-deleted by folder and UID. Attachment
                        // records are removed whether or not that delete succeeded. A failed
                        // delete shows an error naming the subject and stops before the list
                        // refresh and the server flag.
                        var result = mailBll.DeleteSoftByUid(MailDetailModel.MailFolderId, MailDetailModel.Uid);
                        DeleteAttach();

                        if (!result) { HUD.Instance.ShowError(AppResource.邮件 + "【" + MailDetailModel.Subject + "】" + AppResource.删除失败); return; }

                        var uIds = new List<string>() { MailDetailModel.Uid };
                        //Refresh the list
                        MessagingCenter.Send<object, int>(this, "MailDeleteOne", MailDetailModel.Id);

                        //Set service mail flag
                        if (CurrentApp.IsNetworkConnected)
                        {
                            var mailLists = new List<MailListModel>() { new MailListModel() { Uid = MailDetailModel.Uid, ChangeKey = MailDetailModel.ChangeKey } };
                            _mailHelper.FlaggedMailList(MailDetailModel.MailFolderId, MessageFlags.Deleted, MailDetailModel.MailAccount,false,false, uIds, mailLists);
                        }
                    }
                    else
                    {
                        //查询已删除文件夹Id
                        var trashFolder = mailFolderBll.GetByFolderAttribute(MailDetailModel.MailAccount, FolderAttributeType.DeletedItems);
                        // When no local trash folder exists, the helper tries to create one with a
                        // fixed name. If that also yields null, folderId stays 0 and the code
                        // below falls back to a soft delete in place.
                        if (trashFolder == null)
                        {
                            trashFolder = _mailHelper.CreateMailFolder(null, MailDetailModel.MailAccount, "Trash_TelneLia", FolderAttributeType.DeletedItems);
                        }

                        var folderId = trashFolder == null ? 0 : trashFolder.Id;
                        var uids = new List<string>() { MailDetailModel.Uid };
                        // This checks the helper's protocol rather than the MailProtocolType
                        // property. POP3 has no server folders, so the mail is only re-filed into
                        // the trash locally, or soft-deleted when there is no trash folder.
                        if (_mailHelper.MailProtocolType == MailProtocolType.Pop3)
                        {
                            if (folderId != 0)
                            {
                                mailBll.UpdateFolderId(MailDetailModel.MailFolderId, MailDetailModel.Uid, folderId);
                                MessagingCenter.Send<object, int>(this, "MailDeleteOne", MailDetailModel.Id);
                                DeleteAttach();
                            }
                            else
                            {
                                mailBll.DeleteSoftListByUids(MailDetailModel.MailFolderId, uids);
                            }
                            DeleteAttach();
                        }
                        else
                        {
                            // Resolves the folder record whose Id and FullName are used both for
                            // the local update and for the server call below.
                            var folder = MailFolderHelper.GetRealMailFolder(_currentFolder, _currentFolder.FolderAttribute, MailDetailModel.MailFolderId);
                            if (folderId == 0)
                            {
                                mailBll.DeleteSoftListByUids(folder.Id, uids);
                            }
                            else
                            {
                                // Moves the local record into the trash folder by UID. When
                                // folderId is 0, the mail is soft-deleted in its own folder
                                // instead.
                                mailBll.UpdateListMovedFlag(folder.Id, folderId, uids);
                            }

                            DeleteAttach();

                            //Refresh the list
                            MessagingCenter.Send<object, int>(this, "MailDeleteOne", MailDetailModel.Id);
                            MessagingCenter.Send<object, string>(this, "FolderMailCountChange", _currentMailAccount);

                            //Set network mail flag
                            if (CurrentApp.IsNetworkConnected)
                            {
                                // Online, a mail with no trash folder is flagged Deleted on the
                                // server. Otherwise it is moved on the server, using a list model
                                // rebuilt from the stored record after the local move.
                                if (folderId == 0)
                                {
                                    var mailLists = new List<MailListModel>() { new MailListModel() { Uid = MailDetailModel.Uid, ChangeKey = MailDetailModel.ChangeKey } };
                                    _mailHelper.FlaggedMailList(folder.Id, MessageFlags.Deleted, _currentMailAccount,false,false, uids, mailLists);
                                }
                                else
                                {
                                    var mail = new MailListModel(mailBll.Get(MailDetailModel.Id));
                                    var mailList = new List<MailListModel>() { mail };
                                    _mailHelper.MoveMailList(folder.FullName, trashFolder.FullName, folder.Id, trashFolder.Id, mailList);
                                }
                            }
                        }
                    }
                }
                catch (Exception ex)
                {

                }
            });
        }

        /// <summary>
        /// Removes the stored attachment records for this mail id. It is called on every delete
        /// path.
        /// </summary>
        void DeleteAttach()
        {
            BusinessFactory.GetInstance<AttachmentListBLL>().DeleteByMailId(MailDetailModel.Id);
        }

        /// <summary>
        /// Operates the mail
        /// </summary>
        void OperateMail(string action)
        {
            // The action is matched against the same resource texts the sheet shows. Cancel, or
            // any other text, leaves writeEmailPage null, so nothing is opened.
            WriteEmailPage writeEmailPage = null;
            if (AppResource.回复 == action)
            {
                // Reply and reply-all pass the sender's encryption and signing certificates from
                // ResolveModel and the sender address. The bool selects reply-all, and IsHtml
                // keeps the body format.
                writeEmailPage = new WriteEmailPage(MailDetailModel, ResolveModel.SenderEncryptCertificate, ResolveModel.SenderSignCertificate, FromInfo.MailAddress, false, ResolveModel.IsHtml);
            }
            else if (AppResource.全部回复 == action)
            {
                writeEmailPage = new WriteEmailPage(MailDetailModel, ResolveModel.SenderEncryptCertificate, ResolveModel.SenderSignCertificate, FromInfo.MailAddress, true, ResolveModel.IsHtml);
            }
            else if (AppResource.转发 == action)
            {
                // Forward carries the resolved attachment models along with the mail.
                writeEmailPage = new WriteEmailPage(MailDetailModel, AttachmentModelList, ResolveModel.IsHtml);
            }
            else if (AppResource.作为附件转发 == action)
            {
                // Forward-as-attachment writes the stored raw body to the cache temp folder under
                // a new GUID file name with an .eml extension. The same GUID becomes the
                // attachment's ContentId, and the subject becomes its display name. If there is no
                // stored body, the progress HUD is dismissed and nothing opens.
                HUD.Instance.ShowProgress("");
                var mailBody = BusinessFactory.GetInstance<MailBodyBLL>().GetByMailId(MailDetailModel.Id);
                if (mailBody?.BodyContent == null) { HUD.Instance.Dismiss(); return; }

                var path = FileOperate.GetCachePath("BraneNor/Temp");
                var guid = $"{Guid.NewGuid()}";
                var fileNmae = $"{guid}.eml";

                FileOperate.CreateFile(path, fileNmae, mailBody.BodyContent);

                var model = new AttachmentModel
                {
                    ContentId = guid,
                    AttachmentName = $"{MailDetailModel.Subject}.eml",
                    AttachmentExtension = "eml",
                    Size = mailBody.BodyContent.Length,
                    Bytes = mailBody.BodyContent,
                    AbsolutePath = Path.Combine(path, fileNmae)
                };

                HUD.Instance.Dismiss();
                if (!PageNavigationHelper.CheckWhetherNavigation(Navigation, typeof(WriteEmailPage))) { return; }
                writeEmailPage = new WriteEmailPage(new List<AttachmentModel> { model }, false);
            }

            // Navigation is checked right before pushing, so a WriteEmailPage is not stacked when
            // the check refuses.
            if (writeEmailPage != null)
            {
                if (!PageNavigationHelper.CheckWhetherNavigation(Navigation, typeof(WriteEmailPage))) { return; }
                Navigation.PushAsync(writeEmailPage);
            }
        }

        /// <summary>
        /// After a 100 ms delay, a continuation runs on a pool thread. If a body with content is
        /// stored, the mail is resolved directly. A body record without content is deleted first
        /// and the message is then downloaded. The page acts as the progress reporter except for
        /// Exchange accounts.
        /// </summary>
        public void DownAndResolveMail()
        {
            Task.Delay(100).ContinueWith(t =>
            {
                var mailBody = BusinessFactory.GetInstance<MailBodyBLL>().GetByMailId(MailDetailModel.Id);
                if (mailBody?.BodyContent != null)
                {
                    ResolveMail();
                    return;
                }

                if (mailBody != null) { BusinessFactory.GetInstance<MailBodyBLL>().DeleteByMailId(MailDetailModel.Id); }
                _mailHelper.DownloadMessage(MailDetailModel, MailProtocolType == MailProtocolType.Exchange ? null : this, DownloadSuccessed, DownloadFailed);
            });
        }

        /// <summary>
        /// For Exchange, the finished event is raised on the main thread. Resolution then runs on
        /// the callback's own thread in every case.
        /// </summary>
        private void DownloadSuccessed()
        {
            if (MailProtocolType == MailProtocolType.Exchange)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    OnDownloaFinished?.Invoke();
                });
            }

            ResolveMail();
        }

        private void DownloadFailed()
        {
        }

        // 按照给定的参数解析邮件
        private void ResolveMail()
        {
            // Resolution needs both a MIME path on the model and stored body bytes. Without either
            // of them it returns silently, and _isResolveFinshed stays false.
            if (string.IsNullOrEmpty(MailDetailModel.MimeMessagePath)) { return; }
            _attachmentEntityList = new List<MimeEntity>();
            var mailBody = BusinessFactory.GetInstance<MailBodyBLL>().GetByMailId(MailDetailModel.Id);
            if (mailBody?.BodyContent == null) { return; }
            MimeMessage mimeMessage = MimeMessage.Load(new MemoryStream(mailBody.BodyContent));
            if (mimeMessage == null) { return; }

            // The resolver is seeded with the security, timestamp, certificate-match and date
            // fields already stored for this mail. The sender address comes from Init.
            ResolveModel = new ResolveMailModel(MailDetailModel.MailAccount, MailDetailModel.SecurityType,
                    MailDetailModel.TsaStatus, MailDetailModel.LastVerifytime,
                    MailDetailModel.MatchSenderSignCertEmail, MailDetailModel.MatchSenderEncryptCertEmail,
                    MailDetailModel.MatchCurrentReceiverEncryptCertEmail, MailDetailModel.CertAfterDate, MailDetailModel.MailDate)
            {
                SenderMailAddress = FromInfo.MailAddress
            };
            // Fills ResolveModel and appends the attachment MIME entities it finds to
            // _attachmentEntityList. The list was reset just above, so entities do not pile up
            // across calls.
            ResolveMailHelper.ResolveMail(mimeMessage, ResolveModel, _attachmentEntityList);

            MailDetailModel.SecurityType = ResolveModel.SecurityType;
            MailDetailModel.ResolveResult = ResolveModel.ResolveResult;
            // A non-zero certificate level from the resolver wins. Zero means none was found, so
            // the stored level is kept and copied back, which keeps the two models in step.
            if (ResolveModel.CertLevel != 0)
            {
                MailDetailModel.CertLevel = ResolveModel.CertLevel;
            }
            else
            {
                ResolveModel.CertLevel = MailDetailModel.CertLevel;
            }
            MailDetailModel.MailDetail = ResolveModel.MailHtmlDetail;
            // Reply and forward are enabled from this point on, before the timestamp, scan and UI
            // steps below have run.
            _isResolveFinshed = true;

            // Only a valid timestamp keeps its date. Any other status resets both the resolver's
            // Tsa and the model's TimestampDate to DateTime.MinValue.
            if (ResolveModel.TsaStatus == TsaStatus.VALID)
            {
                MailDetailModel.TimestampDate = ResolveModel.Tsa.Value;
            }
            else
            {
                ResolveModel.Tsa = DateTime.MinValue;
                MailDetailModel.TimestampDate = DateTime.MinValue;
            }
            MailDetailModel.TsaStatus = ResolveModel.TsaStatus;
            // The certificate subject fields and the level are copied, and the result is
            // persisted, only when the resolver says it verified online.
            if (ResolveModel.IsVerifyCcsp)
            {
                MailDetailModel.CertCN = ResolveModel.CertCn;
                MailDetailModel.CertOU = ResolveModel.CertOu;
                MailDetailModel.CertO = ResolveModel.CertO;
                MailDetailModel.CertLevel = ResolveModel.CertLevel;
                BusinessFactory.GetInstance<MailBLL>().UpdateResolveResultForDetail(MailDetailModel.Id, ResolveModel);
            }

            //cert level '1' is an exception
            if (MailDetailModel.CertLevel == 1 && MailDetailModel.IsVP)
            {
                // For example, a mail stored with level 1 whose IsVP flag is set is shown and
                // listed with level 5.
                MailDetailModel.CertLevel = 5;
            }

            //更新文件夹中的邮件身份
            _mailListModel.ResolveResult = ResolveModel.ResolveResult;
            _mailListModel.MatchSenderSignCertEmail = ResolveModel.MatchSenderSignCertEmail;
            _mailListModel.MatchSenderEncryptCertEmail = ResolveModel.MatchSenderEncryptCertEmail;
            _mailListModel.MatchCurrentReceiverEncryptCertEmail = ResolveModel.MatchCurrentReceiverEncryptCertEmail;
            _mailListModel.CertLevel = MailDetailModel.CertLevel;
            // Binding string made of the two enum values as ints and the level. For example,
            // results 3 and 1 with level 5 give "3|1|5".
            _mailListModel.BindingResolveResult = ((int)_mailListModel.ResolveResult).ToString() + "|" + ((int)_mailListModel.MatchSenderSignCertEmail).ToString() + "|" + _mailListModel.CertLevel.ToString();


            // DateTime.MinValue.AddYears(2) is 0003-01-01, so any real verification time sets the
            // flag to 1. BingCertLevel then reads like "5|1".
            int isDays = 0;
            if (ResolveModel.LastVerifytime > DateTime.MinValue.AddYears(2))
            {
                isDays = 1;
            }
            _mailListModel.BingCertLevel = _mailListModel.CertLevel.ToString() + "|" + isDays.ToString();
            _mailListModel.SecurityType = MailDetailModel.SecurityType;
            _mailListModel.TsaStatus = MailDetailModel.TsaStatus;
            if (MailDetailModel.TsaStatus == TsaStatus.VALID)
            {
                _mailListModel.TsaStatus = TsaStatus.VALID;
            }

            _mailListModel.MailSummary = ResolveModel.MailSummary;
            _mailListModel.SummaryType = ResolveModel.SummaryType;

            // For encrypted mail with a connection, certificates are fetched for the sender and
            // every recipient list, using the default account's algorithm type.
            if (MailDetailModel.SecurityType == SecurityType.EncAsBase64 || MailDetailModel.SecurityType == SecurityType.EncAsBinary)
            {
                if (CurrentApp.IsNetworkConnected)
                {
                    //邮件加密情况下，检查本地是否有，没有则重签发接收者的加密证书
                    CertHelper.GetCertificatesOnOpenMail(FromInfo, ToList, BccList, CcList, CurrentApp.DefaultAccountModel.AlgType);
                }
            }

            // The HTML is handed to the view on the main thread. The attachment and link work
            // below continues on this thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                var html = MailDetailModel.MailDetail;
                OnResolveMailCompleted?.Invoke(html, _mailFolderType == FolderAttributeType.TempSave);
            });

            // Attachment results are saved to the mail's scan flag here (true). Afterwards an
            // unsafe scan result can move the mail.
            _mailListModel.HasAttachment = ResolveModel.HasAttachment;
            if (_mailListModel.HasAttachment)
            {
                ResolveAttachmentEntities(true);
                ShowScanAttachResult();
            }

            // Links are scanned only for a non-empty body that has not been URL-scanned yet. The
            // scan flag is persisted only when the scanner returned true and found no unsafe link.
            // ShowScanUrl acts only on a non-empty unsafe list.
            _scanLinksResult = true;     // 初始化扫描结果
            if (!string.IsNullOrEmpty(MailDetailModel.MailDetail) && !MailDetailModel.IsScanUrl)
            {
                var isRedefind = SecurityScanHelper.ScanLinksInHtml(MailDetailModel.MailAccount, MailDetailModel.MailDetail, out _unsecuredLinks);
                if (_unsecuredLinks.Count > 0)
                {
                    _scanLinksResult = false;
                }
                else
                {
                    _scanLinksResult = true;
                }
                if (isRedefind && _scanLinksResult)
                {
                    BusinessFactory.GetInstance<MailBLL>().UpdateUrlScanFlag(MailDetailModel.Id, true);
                }
                ShowScanUrl();
            }
        }
        /// <summary>
        /// After a 100 ms delay, a MimeMessage is built from the attached entity. A message part
        /// gives its inner message. A PKCS#7 part, or any other entity, becomes the body of a new
        /// message. The content type is taken from the entity itself.
        /// </summary>
        public void ResolveAttachmentMail()
        {
            Task.Delay(100).ContinueWith(t =>
            {
                MimeMessage mimeMessage = null;
                ContentType contentType = null;
                var messagePart = _attachmentMimeEntity as MessagePart;
                if (messagePart != null)
                {
                    mimeMessage = messagePart.Message;
                    contentType = messagePart.ContentType;
                }
                else
                {
                    var appPKCS7Mime = _attachmentMimeEntity as ApplicationPkcs7Mime;
                    if (appPKCS7Mime != null)
                    {
                        mimeMessage = new MimeMessage()
                        {
                            Body = appPKCS7Mime
                        };
                        contentType = appPKCS7Mime.ContentType;
                    }
                    else
                    {
                        mimeMessage = new MimeMessage()
                        {
                            Body = _attachmentMimeEntity
                        };
                        contentType = _attachmentMimeEntity.ContentType;
                    }
                }

                if (mimeMessage != null && contentType != null)
                {
                    // The security type is detected from the message. The sender address comes
                    // from the From header and is lower-cased, so later comparisons with contact
                    // addresses ignore case.
                    MailDetailModel.SecurityType = MailHelper.GetSecurityType(mimeMessage);
                    ResolveModel = new ResolveMailModel(MailDetailModel.MailAccount)
                    {
                        SenderMailAddress = StringFormatHelper.GetEmailAddress(mimeMessage.Headers[HeaderId.From], true).ToLowerInvariant()
                    };

                    // Opaque content is first retried as enveloped data under the S/MIME content
                    // type. If it cannot be decrypted, it is retried as signed data. The Content-Type parameters are changed in place on the shared
                    // ContentType before each attempt.
                    if (MailDetailModel.SecurityType == SecurityType.Opaque)
                    {
                        contentType.Name = "smime.p7m";
                        contentType.MediaType = "application";
                        contentType.MediaSubtype = "pkcs7-mime";
                        contentType.Parameters.Add("smime-type", "enveloped-data");
                        MailDetailModel.SecurityType = SecurityType.EncAsBase64;
                        ResolveModel.SecurityType = SecurityType.EncAsBase64;

                        SetBodyContentType(mimeMessage, contentType);
                        ResolveModel.ResloveSecurityType = MailDetailModel.SecurityType;
                        // ResloveSecurityType is set to the assumed type before each resolver
                        // call, so each attempt uses the type the content type was rewritten to.
                        ResolveMailHelper.ResolveMail(mimeMessage, ResolveModel, _attachmentEntityList);

                        //如果解析结果失败 退而验证是否是签名
                        if (ResolveModel.ResolveResult == ResolveMailResult.EncryptedCannotDecrypt)
                        {
                            // The old smime-type parameter is removed before the new one is added,
                            // so the list holds a single smime-type value.
                            contentType.Parameters.Remove("smime-type");
                            contentType.Parameters.Add("smime-type", "signed-data");
                            MailDetailModel.SecurityType = SecurityType.Signature;
                            ResolveModel.SecurityType = SecurityType.Signature;

                            SetBodyContentType(mimeMessage, contentType);
                            ResolveModel.ResloveSecurityType = MailDetailModel.SecurityType;
                            ResolveMailHelper.ResolveMail(mimeMessage, ResolveModel, _attachmentEntityList);
                        }
                    }
                    else
                    {
                        // Non-opaque content is resolved once, with its detected security type.
                        ResolveModel.SecurityType = MailDetailModel.SecurityType;
                        ResolveModel.ResloveSecurityType = MailDetailModel.SecurityType;
                        ResolveMailHelper.ResolveMail(mimeMessage, ResolveModel, _attachmentEntityList);
                    }

                    // The results are copied back without persisting anything. Unlike ResolveMail,
                    // an invalid timestamp leaves the model's earlier TSA status and date
                    // untouched.
                    MailDetailModel.MailDetail = ResolveModel.MailHtmlDetail;
                    MailDetailModel.SecurityType = ResolveModel.SecurityType;
                    MailDetailModel.ResolveResult = ResolveModel.ResolveResult;
                    MailDetailModel.CertLevel = ResolveModel.CertLevel;
                    if (ResolveModel.TsaStatus == TsaStatus.VALID)
                    {
                        MailDetailModel.TsaStatus = ResolveModel.TsaStatus;
                        MailDetailModel.TimestampDate = ResolveModel.Tsa.Value;
                    }
                    if (ResolveModel.IsVerifyCcsp)
                    {
                        MailDetailModel.CertCN = ResolveModel.CertCn;
                        MailDetailModel.CertOU = ResolveModel.CertOu;
                        MailDetailModel.CertO = ResolveModel.CertO;
                        MailDetailModel.CertLevel = ResolveModel.CertLevel;
                    }


                    // Offers to install a .pfx attachment if one was found, before the view gets
                    // the body.
                    CheckCertAttachment();


                    Device.BeginInvokeOnMainThread(() =>
                    {
                        OnResolveMailCompleted?.Invoke(MailDetailModel.MailDetail, false);
                    });
                    // Uses the default of false, so scans of an attached message never set the
                    // stored mail's scan flag.
                    ResolveAttachmentEntities();
                }
                // Set even when no message could be built, so the toolbar is never blocked
                // forever.
                _isResolveFinshed = true;
            });
        }

        /// <summary>
        /// 验证是否存在可安装证书 上次打开后已经安装不要重复安装
        /// </summary>
        private void CheckCertAttachment()
        {
            // Looks for the first attachment whose last dot-separated name part is "pfx", in any
            // case. For example, "cert.PFX" matches, while a bare "pfx" splits into one part and
            // does not. After showing the install dialog or its error, it stops, so at most one
            // certificate is offered.
            if (_attachmentEntityList == null) { return; }
            foreach (var mimeEntity in _attachmentEntityList)
            {
                var mimePart = mimeEntity as MimePart;
                if (mimePart != null && mimePart.IsAttachment && !string.IsNullOrEmpty(mimePart.FileName) && mimePart.FileName.Length > 0)
                {
                    var nameArry = mimePart.FileName.Split('.');
                    if (nameArry.Length >= 2 && nameArry[nameArry.Length - 1].ToLowerInvariant() == "pfx")
                    {
                        try
                        {
                            MailDetailHelper.ShowInstallPfxDialog(mimePart.FileName, mimeEntity, this);
                            return;
                        }
                        catch (Exception ex)
                        {
                            HUD.Instance.ShowError(string.Format(AppResource.证书_0_安装失败, mimePart.FileName), true);
                            return;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Maps the requested kind to a certificate and an icon. Both sign kinds read the sender's
        /// signing certificate and differ only in icon. A missing certificate, or an unlisted kind,
        /// opens nothing.
        /// </summary>
        public void ShowCertDetail(MailCertificateType mailCertificateType)
        {
            string icon = string.Empty;
            X509Certificate certificate = null;
            switch (mailCertificateType)
            {
                case MailCertificateType.SenderSignCertificate:
                    certificate = ResolveModel.SenderSignCertificate;
                    icon = "SenderSignature_icon.png";
                    break;
                case MailCertificateType.SignCertificate:
                    certificate = ResolveModel.SenderSignCertificate;
                    icon = "signature_icon.png";
                    break;
                case MailCertificateType.SenderEncryptCertificate:
                    certificate = ResolveModel.SenderEncryptCertificate;
                    icon = "SenderEncrypt_icon.png";
                    break;
                case MailCertificateType.EncryptCertificate:
                    certificate = ResolveModel.CurrentRecipientEncryptCertificate;
                    icon = "encrypt_icon.png";
                    break;
                case MailCertificateType.TsaCertificate:
                    certificate = ResolveModel.TsaCertificate;
                    icon = "T_icon.png";
                    break;
                case MailCertificateType.SenderVpCertificate:
                    certificate = ResolveModel.SenderVpCertificate;
                    icon = "lvp.png";
                    break;
            }
            if (certificate == null) { return; }
            if (!PageNavigationHelper.CheckWhetherNavigation(Navigation, typeof(CertificateDetails))) { return; }
            Navigation.PushAsync(new CertificateDetails(certificate, icon));
        }

        /// <summary>
        /// Type 4 opens the group by relationId, with the To header when formType is 1 and the Cc
        /// header otherwise. Unknown addresses open a new-contact editor. Type 3 opens the exchange
        /// group view. Any other type opens the contact detail.
        /// </summary>
        public void ShowContactInfo(string name, string mailAddress, int type, string relationId, int formType) // type  =3 交换组 =4 普通组 
        {
            if (string.IsNullOrEmpty(mailAddress)) { return; }
            if (type == 4)
            {
                var branenorGroup = BusinessFactory.GetInstance<BranenorGroupBLL>().GetById(relationId);
                if (!PageNavigationHelper.CheckWhetherNavigation(Navigation, typeof(GroupShow))) { return; }
                string str;
                if (formType == 1)
                {
                    str = MailDetailModel.MailTo;
                }
                else
                {
                    str = MailDetailModel.MailCc;
                }
                var groupShow = new GroupShow(branenorGroup, false, str);
                Navigation.PushAsync(groupShow);
                return;
            }
            var contactInfo = BusinessFactory.GetInstance<ContactBLL>().GetByMailAddress(_currentMailAccount, mailAddress);
            //调整通讯录详情
            if (contactInfo == null)
            {
                ShowContactEdit(name, mailAddress);
                return;
            }
            if (type == 3)
            {
                if (!PageNavigationHelper.CheckWhetherNavigation(Navigation, typeof(ExchangeGroupShow))) { return; }
                var exchangeGroupShow = new ExchangeGroupShow(contactInfo);
                Navigation.PushAsync(exchangeGroupShow);
            }
            else
            {
                ContactDetail detail;
                // For the sender (formType 0, with an exact address match), the detail shows the
                // sender's signing and encryption certificates, their match results and the mail's
                // certificate level.
                if (formType == 0 && ResolveModel.SenderMailAddress == contactInfo.MailAddress)
                {
                    var encCert = ResolveModel.SenderEncryptCertificate;
                    var signCert = ResolveModel.SenderSignCertificate;
                    detail = new ContactDetail(contactInfo, MailDetailModel.CertLevel, signCert, encCert, ResolveModel.MatchSenderSignCertEmail, ResolveModel.MatchSenderEncryptCertEmail, false);
                }
                else
                {
                    // For other contacts, the current recipient's encryption certificate is used
                    // only when the contact is the default account. Otherwise a certificate is
                    // searched in the recipient information. The match result stays Email unless
                    // it was computed above.
                    var matchCurrentReceiverEncryptCertEmail = MatchCertEmailEnum.Email;
                    X509Certificate encCert = null;
                    if (ResolveModel.CurrentRecipientEncryptCertificate != null && contactInfo.MailAddress == CurrentApp.DefaultAccountModel.MailAccount)
                    {
                        matchCurrentReceiverEncryptCertEmail = MailCertHelper.MatchCertEmail(ResolveModel.CurrentRecipientEncryptCertificate, contactInfo.MailAddress);
                        encCert = ResolveModel.CurrentRecipientEncryptCertificate;
                    }
                    if (encCert == null)
                    {
                        if (ResolveModel.RecipientInformations?.Count > 0)
                        {
                            encCert = MailCertHelper.GetEncryptCertForEmail(contactInfo.MailAddress, ResolveModel.RecipientInformations);
                        }
                    }
                    detail = new ContactDetail(contactInfo, encCert, matchCurrentReceiverEncryptCertEmail);
                }


                if (!PageNavigationHelper.CheckWhetherNavigation(Navigation, typeof(ContactDetail))) { return; }
                Navigation.PushAsync(detail);
            }
        }

        /// <summary>
        /// The new contact is pre-filled with the clicked name and with the address lower-cased and
        /// trimmed, under the current account.
        /// </summary>
        void ShowContactEdit(string name, string mailAddress)
        {
            if (!PageNavigationHelper.CheckWhetherNavigation(Navigation, typeof(ContactEdit))) { return; }
            var contactInfo = new ContactInfo
            {
                NickName = name,
                MailAddress = mailAddress.ToLowerInvariant().Trim(),
                MailAccount = _currentMailAccount
            };
            var detailEdit = new ContactEdit(_currentMailAccount, contactInfo, true, true, false);
            Navigation.PushAsync(detailEdit);
        }

        /// <summary>
        /// Written on the background resolution threads and read by the toolbar handlers. Until it
        /// is true, OperateMail is unreachable, because ResolveModel may still be null.
        /// </summary>
        private bool _isResolveFinshed;


        /// <summary>
        /// Resolves the attachment entities.
        /// </summary>
        private void ResolveAttachmentEntities(bool isSaveScannedResult = false)
        {
            // Automatic download is off for TempSave, DeletedItems, UnSafe, Sended and Outbox
            // folders. It is on for every other folder kind.
            bool isDownload = _mailFolderType != FolderAttributeType.TempSave && _mailFolderType != FolderAttributeType.DeletedItems &&
                              _mailFolderType != FolderAttributeType.UnSafe && _mailFolderType != FolderAttributeType.Sended &&
                              _mailFolderType != FolderAttributeType.Outbox;
            MailDetailHelper.ResolveAttachmentEntities(_attachmentEntityList, MailDetailModel, AttachmentModelList, isDownload, isShowedMailAttch);
            // Starts as true. ScanAttachments sets it to false when the scanner does not return a
            // result, and ShowScanAttachResult acts only while it is true.
            _scanAttchResult = true;     // 初始化扫描结果
            // Scans run only for 1 to 10 attachments. For example, a mail with 11 attachments
            // keeps the ScanResult values the helper produced. Mails already scanned reuse the
            // stored IsSecured flags, matched by file name with the first stored record.
            if (AttachmentModelList != null && AttachmentModelList.Count > 0 && AttachmentModelList.Count <= 10)
            {
                if (!MailDetailModel.HasScanned)
                {
                    ScanAttachments(isSaveScannedResult);
                }
                else
                {
                    var listInfos = BusinessFactory.GetInstance<AttachmentListBLL>().GetModelByMailId(MailDetailModel.Id);
                    foreach (var attchModel in AttachmentModelList)
                    {
                        var attchInfoModel = listInfos.FirstOrDefault(r => r.FileName == attchModel.AttachmentName);
                        if (attchInfoModel != null)
                        {
                            attchModel.ScanResult = attchInfoModel.IsSecured ? SecurityScanStatus.Secure : SecurityScanStatus.Unsecure;
                        }
                    }
                }
            }
            Device.BeginInvokeOnMainThread(() => { OnResolveAttachmentCompleted?.Invoke(); });
        }

        /// <summary>
        /// Scans the attachments
        /// </summary>
        /// <param name="isSaveScannedResult">If set to <c>true</c> is save scanned result.</param>
        private void ScanAttachments(bool isSaveScannedResult)
        {
            // The scanner gets the models as AttachmentViewModel and returns whether it produced a
            // result, along with the unsafe names. Without a result, nothing is marked and
            // _scanAttchResult becomes false.
            var isRedefined = SecurityScanHelper.ScanAttachments(MailDetailModel.MailAccount, AttachmentModelList.Cast<AttachmentViewModel>().ToList(), out _unsecuredAttaches);
            if (isRedefined)
            {
                var attchBll = BusinessFactory.GetInstance<AttachmentListBLL>();
                var mailBll = BusinessFactory.GetInstance<MailBLL>();
                var result = true;
                foreach (AttachmentModel model in AttachmentModelList)
                {
                    // An attachment counts as secure when its name is not in the unsafe list. Each
                    // verdict is stored per mail and attachment name.
                    var secured = !_unsecuredAttaches.Contains(model.AttachmentName);
                    model.ScanResult = secured ? SecurityScanStatus.Secure : SecurityScanStatus.Unsecure;

                    if (!attchBll.UpdateSecuredFlag(MailDetailModel.Id, model.AttachmentName, secured, 1)) { result = false; }
                }

                // The non-short-circuit & still needs both sides true. The mail's scan flag is set
                // only when every attachment update succeeded and the caller asked for saving.
                if (result & isSaveScannedResult) { mailBll.UpdateScanFlag(MailDetailModel.Id); }
            }
            else
            {
                _scanAttchResult = false;
            }
        }

        /// <summary>
        /// The two flags have opposite meanings. _scanLinksResult true means no unsafe link was
        /// found. _scanAttchResult true means the attachment scan produced a result, whatever that
        /// result was.
        /// </summary>
        private bool _scanLinksResult;
        private bool _scanAttchResult;

        /// <summary>
        /// Shows the scan attachment result.
        /// </summary>
        private void ShowScanAttachResult()
        {
            // Moves the mail and warns only when the attachment scan produced a result and named
            // at least one unsafe attachment.
            if (_scanAttchResult && _unsecuredAttaches != null && _unsecuredAttaches.Count > 0)
            {
                MoveMailToMaFolder();
                HUD.Instance.Show(AppResource.附件可能是恶意代码_建议删除此邮件_, true);
            }
        }

        /// <summary>
        /// Warns about one attachment marked Unsecure, without moving the mail.
        /// </summary>
        public void ShowScanAttachResultIOS(AttachmentModel attachModel)
        {
            if (attachModel != null && attachModel.ScanResult == SecurityScanStatus.Unsecure)
            {
                HUD.Instance.Show(AppResource.附件可能是恶意代码_建议删除此邮件_, true);
            }
        }

        /// <summary>
        /// 查看邮件附件
        /// </summary>
        /// <param name="contentId"></param>
        public void ShowAttachment(string contentId)
        {
            // The attachment is looked up by ContentId among both the MIME entities and the
            // models. It is opened when either one is found. Any exception is logged with its
            // message and stack trace, and is not rethrown.
            try
            {
                if (string.IsNullOrEmpty(contentId)) { return; }
                var mimeEntity = _attachmentEntityList.FirstOrDefault(t => t.ContentId == contentId);

                var attachment = AttachmentModelList.FirstOrDefault(t => t.ContentId == contentId);
                if (mimeEntity == null && attachment == null) { return; }
                MailDetailHelper.ShowAttachment(attachment, mimeEntity, this, null, MailDetailModel.MailAccount, true);
            }
            catch (Exception ex)
            {
                BusinessFactory.GetInstance<LogBLL>().AddErrorLog("邮件详情附件查看崩溃：" + ex.Message + ex.StackTrace);
            }
        }

        /// <summary>
        /// Shows the scan URL results.
        /// </summary>
        private void ShowScanUrl()
        {
            // Moves the mail and warns only when the link scan failed with at least one unsafe
            // link listed.
            if (!_scanLinksResult && _unsecuredLinks != null && _unsecuredLinks.Count > 0)
            {
                MoveMailToMaFolder();
                HUD.Instance.Show(AppResource.邮件里的链接地址可能不安全, true);
            }
        }

        /// <summary>
        /// 重新定义邮件信任度
        /// </summary>
        /// <returns></returns>
        public string GetCertLevelDescription()
        {
            // The algorithm tag is "vp" when a sender VP certificate exists, otherwise "sm2" for
            // SM2 certificates, otherwise empty. The description is built first, and only then is
            // level 1 raised to 5 for VP senders, so this call's text still uses the old level.
            string algType = "";
            bool isSenderVPCert = ResolveModel.SenderVpCertificate != null;
            if (isSenderVPCert)
            {
                algType = "vp";
            }
            else if (ResolveModel.CertAlgType == CertAlgType.SM2)
            {
                algType = "sm2";
            }
            string result = MailCertHelper.GetCertLevelDescription(MailDetailModel.CertLevel, MailDetailModel.CertCN, MailDetailModel.CertO,MailDetailModel.CertOU, algType);
            if ((MailDetailModel.CertLevel == 1 || MailDetailModel.CertLevel == 5)
                && isSenderVPCert)
            {

                MailDetailModel.CertLevel = 5;
            }
            return result;
        }
        public string GetSignatureDescription()
        {
            // Only the two verify-OK results count as a valid signature. Among them, an address
            // mismatch gives the "invalid signature but untampered" text, an SM2 certificate gives
            // the SM2 text, and Chinese UI gets an "(RSA)" suffix. Every other result gives the
            // tamper warning.
            switch (ResolveModel.ResolveResult)
            {
                case ResolveMailResult.SigVerifyOk:
                case ResolveMailResult.EncAndSigVerifyOk:
                    {
                        if (ResolveModel.MatchSenderSignCertEmail == MatchCertEmailEnum.NoMatch)
                        {
                            return AppResource.签名无效_但邮件未被篡改;
                        }
                        if (CertificateUtil.IsSM2(ResolveModel.SenderSignCertificate))
                        {
                            return AppResource.邮件签名有效_邮件未被篡改_SM2;
                        }
                        if (CurrentApp.IsChineseLang())
                        {
                            return AppResource.邮件签名有效_邮件未被篡改 + " (RSA)";
                        }
                        return AppResource.邮件签名有效_邮件未被篡改;
                    }

                default:
                    {
                        return AppResource.验签失败_邮件内容可能已被篡改;
                    }
            }
        }

        public string GetTimestampDescription()
        {
            // Returns an empty string unless the timestamp is valid. The date is formatted as
            // yyyy-MM-dd HH:mm:ss, with an "(SM2)" or "(RSA)" tag chosen the same way as for
            // signatures.
            if (MailDetailModel.TsaStatus != TsaStatus.VALID)
            {
                return string.Empty;
            }
            var langStr = "";
            if (CertificateUtil.IsSM2(ResolveModel.SenderSignCertificate)) //SM2
            {
                langStr = "(SM2)";
            }
            else if (CurrentApp.IsChineseLang())  // RSA
            {
                langStr = "(RSA)";
            }
            else
            {
                langStr = "";
            }
            return string.Format(AppResource.邮件发件时间__0__此时间来自密信时间戳, MailDetailModel.TimestampDate.ToString("yyyy-MM-dd HH:mm:ss"), langStr);
        }

        /// <summary>
        /// The four NotEnc results give the not-encrypted text. The next six give the
        /// decryption-failed text. The three EncAndSig results give the encrypted text, tagged by
        /// algorithm. Any other result gives an empty string.
        /// </summary>
        public string GetEncryptDescription(ResolveMailResult resolveResult)
        {
            switch (resolveResult)
            {
                case ResolveMailResult.NotEnc:
                case ResolveMailResult.NotEncSigInvalid:
                case ResolveMailResult.NotEncSigOk:
                case ResolveMailResult.NotEncSigVerifyFail:
                    return AppResource.邮件未加密;

                case ResolveMailResult.EncFail:
                case ResolveMailResult.EncCertInvalid:
                case ResolveMailResult.EncCertFetchFail:
                case ResolveMailResult.SigVerifyFail:
                case ResolveMailResult.EncCertNoExists:
                case ResolveMailResult.SigVerifyOk:
                    return AppResource.邮件解密失败;

                case ResolveMailResult.EncAndSigInvalid:
                case ResolveMailResult.EncAndSigOk:
                case ResolveMailResult.EncAndSigVerifyOk:
                    {
                        if (!CertificateUtil.IsSM2(ResolveModel.SenderSignCertificate))
                        {
                            if (CurrentApp.IsChineseLang())
                            {
                                return AppResource.邮件内容已加密 + " (RSA)";
                            }
                            return AppResource.邮件内容已加密;
                        }
                        else
                        {
                            return AppResource.邮件内容已加密_SM2;
                        }
                    }

                default:
                    return "";
            }
        }

        /// <summary>
        /// Returns the mail's subject, or the resource fallback when the subject is null or empty.
        /// </summary>
        public string GetSubject()
        {
            if (!string.IsNullOrEmpty(MailDetailModel.Subject))
            {
                return MailDetailModel.Subject;
            }
            return subject;
        }

        /// <summary>
        /// Joins the nicknames of To, then Cc, then Bcc into one semicolon-separated string.
        /// </summary>
        public string GetRecipientAndCcDetailsStr()
        {
            var resultList = new List<ContactInfo>();
            if (ToList.Count > 0)
            {
                resultList.AddRange(ToList);
            }
            if (CcList.Count > 0)
            {
                resultList.AddRange(CcList);
            }
            if (BccList.Count > 0)
            {
                resultList.AddRange(BccList);
            }
            return GetNames(resultList);
        }

        /// <summary>
        /// Each nickname is followed by ";" and the final one is trimmed off. For example, "A" and
        /// "B" give "A;B", and an empty list gives an empty string.
        /// </summary>
        private string GetNames(List<ContactInfo> contacts)
        {
            var name = string.Empty;
            foreach (var contact in contacts)
            {
                name = name + contact.NickName + ";";
            }
            if (name != string.Empty)
            {
                name = name.Substring(0, name.Length - 1);
            }
            return name;
        }

        /// <summary>
        /// 显示大邮件名称
        /// </summary>
        /// <returns></returns>
        public string GetBigMailName()
        {
            // Any secured mail is presented as "smime.p7m". Plain mail is presented as "mime.eml".
            if (MailDetailModel.SecurityType != SecurityType.NoSecure)
            {
                return "smime.p7m";
            }
            return "mime.eml";
        }

        /// <summary>
        /// 获取大邮件的大小
        /// </summary>
        /// <returns></returns>
        public string ShowBigMailSize()
        {
            // The value is shown in MB only above 1048576 bytes. For example, 1572864 gives
            // "1.50MB", exactly 1048576 gives "1024.00KB", 2048 gives "2.00KB", and 500 gives
            // "500B". A negative size is clamped to 0 in the model, giving "0B".
            if (MailDetailModel.Size > 1048576)//B
            {
                var size = (float)MailDetailModel.Size / 1048576;
                return $"{size:F}" + "MB";
            }
            else if (MailDetailModel.Size >= 1024)
            {
                var size = (float)MailDetailModel.Size / 1024;
                return $"{size:F}" + "KB";
            }
            if (MailDetailModel.Size < 0) { MailDetailModel.Size = 0; }
            return MailDetailModel.Size.ToString() + "B";
        }

        /// <summary>
        /// Downloads the email body.
        /// </summary>
        public void DownloadEmailBody()
        {
            // Starts a download on a pool thread without checking for a stored body, with the same
            // reporter and callbacks as DownAndResolveMail.
            Task.Run(() =>
            {
                _mailHelper.DownloadMessage(MailDetailModel, MailProtocolType == MailProtocolType.Exchange ? null : this, DownloadSuccessed, DownloadFailed);
            });
        }

        /// <summary>
        /// The fraction is rounded to two decimals before it is scaled. For example, 1 of 3 gives
        /// 0.33, so the value is 33. The megabyte text applies the raw fraction to the mail's size.
        /// For example, half of a 2097152-byte mail gives "1.00MB".
        /// </summary>
        public void Report(long bytesTransferred, long totalSize)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                var value = Math.Round((bytesTransferred * 1.0 / totalSize), 2) * 100;

                //公式: (子邮件大小 * 进度):下载大小.
                var progressText = Math.Round(MailDetailModel.Size * (bytesTransferred * 1.0 / totalSize) / 1048576, 2).ToString("F") + "MB";


                OnDownloadProgressUpdated?.Invoke(value, progressText);
            });
        }

        /// <summary>
        /// The mail's own size is the total here, and a size of 0 returns without reporting. The
        /// text reduces to the bytes transferred in MB. For example, 524288 bytes give "0.50MB".
        /// Both values are computed before the handoff to the main thread.
        /// </summary>
        public void Report(long bytesTransferred)
        {
            var size = MailDetailModel.Size * 1.0;
            if (size == 0) { return; }
            var value = Math.Round((bytesTransferred * 1.0 / size), 2) * 100;
            var progressText = Math.Round(size * (bytesTransferred * 1.0 / size) / 1048576, 2).ToString("F") + "MB";
            Device.BeginInvokeOnMainThread(() =>
            {
                OnDownloadProgressUpdated?.Invoke(value, progressText);
            });
        }

        /// <summary>
        /// Opens the URL.
        /// </summary>
        /// <param name="url">URL.</param>
        public void OpenUrl(string url)
        {
            var type = string.Empty;
            var address = url;
            if (url.Contains(":"))
            {
                var urlArray = url.Split(':');
                type = urlArray[0].ToLowerInvariant();
                address = WebUtility.UrlDecode(urlArray[1]);
            }
            else if (StringFormatHelper.IsEmailAddress(url))
            {
                type = "mailto";
            }
            OpenUrlWays(url, type, address);
        }

        void OpenUrlWays(string url, string type, string address)
        {
            // Blank addresses stop here. If the address contains "//" anywhere, its first two
            // characters are dropped. For example, "//host/path" becomes "host/path".
            if (string.IsNullOrWhiteSpace(address)) { return; }
            if (address != null && address.Contains("//"))
            {
                address = address.Substring(2, address.Length - 2);
            }

            // mailto opens a compose page addressed to the trimmed address. tel and sms go to the
            // phone helpers, and file: URLs are refused. Other URLs are opened with Device.OpenUri
            // only when they start with http: or https:, in any case.
            switch (type)
            {
                case "mailto":
                    if (!PageNavigationHelper.CheckWhetherNavigation(Navigation, typeof(WriteEmailPage))) { return; }

                    Navigation.PushAsync(new WriteEmailPage(new ContactInfo { MailAddress = address.Trim(), NickName = address.Trim() }));
                    return;

                case "tel":
                    MakeTelephoneCalls.OpenPhone(address);
                    return;

                case "sms":
                    MakeTelephoneCalls.SendMessage(address);
                    return;
                default:
                    if (url.ToLowerInvariant().StartsWith("file:")) { return; }
                    break;
            }

            if (!url.ToLowerInvariant().StartsWith("http:") && !url.ToLowerInvariant().StartsWith("https:"))
            {
                return;
            }
            url = url.Trim();
            Device.OpenUri(new Uri(url));
        }

        public string GetSignatureImage()
        {
            // Only the two verify-OK results can show the plain signature image, and then only
            // when the signing address matched and the level is not -7, -3, -2 or -1. Three
            // failure results get the not-match image. Everything else gets the error image.
            if (MailDetailModel.ResolveResult == ResolveMailResult.SigVerifyOk || MailDetailModel.ResolveResult == ResolveMailResult.EncAndSigVerifyOk)
            {
                string image = ResolveModel.MatchSenderSignCertEmail == MatchCertEmailEnum.Email ? "signature.png" : "signature_e.png";
                if (ResolveModel.CertLevel == -7 || ResolveModel.CertLevel == -3
                    || ResolveModel.CertLevel == -2 || ResolveModel.CertLevel == -1)
                {
                    image = "signature_e.png";
                }
                return image;
            }
            else
            {
                if (MailDetailModel.ResolveResult == ResolveMailResult.SigVerifyFail || MailDetailModel.ResolveResult == ResolveMailResult.EncAndSigInvalid || MailDetailModel.ResolveResult == ResolveMailResult.EncCertNoExists)
                {
                    return "sign_notMatch_e.png";
                }
                return "signature_e.png";
            }
        }

        public string GetTimestampImage()
        {
            return "T.png";
        }

        public string GetEncryptImage(ResolveMailResult resolveResult)
        {
            // Encrypted mail shows the plain image only for the three EncAndSig results. Opaque
            // content always shows the error image. Unencrypted mail shows the void image.
            if (MailDetailModel.SecurityType == SecurityType.EncAsBinary || MailDetailModel.SecurityType == SecurityType.EncAsBase64)
            {
                if (resolveResult == ResolveMailResult.EncAndSigVerifyOk || resolveResult == ResolveMailResult.EncAndSigInvalid || resolveResult == ResolveMailResult.EncAndSigOk)
                {
                    return "encrypt.png";
                }
                return "encrypt_e.png";
            }
            else if (MailDetailModel.SecurityType == SecurityType.Opaque)
            {
                return "encrypt_e.png";
            }
            else
            {
                return "encrypt_void.png";
            }
        }

        public string GetSenderSignImage()
        {
            // These names have no file extension, unlike the other image getters. The method
            // returns null when there is no sender signing certificate. The same four negative
            // levels force the not-match image.
            if (ResolveModel.SenderSignCertificate != null)
            {
                string image = ResolveModel.MatchSenderSignCertEmail == MatchCertEmailEnum.Email ? "SenderSignature" : "sign_notMatch";
                if (ResolveModel.CertLevel == -7 || ResolveModel.CertLevel == -3
                    || ResolveModel.CertLevel == -2 || ResolveModel.CertLevel == -1)
                {
                    image = "sign_notMatch";
                }
                return image;
            }
            return null;
        }

        public string GetSenderVpImage()
        {
            if (ResolveModel.SenderVpCertificate != null)
            {
                return "lvp";
            }
            return null;
        }

        public string GetSenderEncryptImage()
        {
            // Returns the image only when the sender's encryption certificate exists and its
            // address matched the sender. Otherwise it returns null.
            if (ResolveModel.SenderEncryptCertificate != null && ResolveModel.MatchSenderEncryptCertEmail == MatchCertEmailEnum.Email)
            {
                return "SenderEncrypt.png";
            }
            return null;
        }

        public string GetCertLevelImage()
        {
            return MailCertHelper.GetCertLevelImageInCache(MailDetailModel.CertLevel);
        }

        public string GetSenderAuthImage()
        {
            // Levels of 1 or below, including every negative level, show the unauthorized image.
            if (MailDetailModel.CertLevel <= 1)
            {
                return "unauthorized";
            }
            return "authenticated";
        }

        /// <summary>
        /// Guards the check-and-set of isClickMovedToMaFolder. The attachment and link scans can
        /// both request the move, and only one request goes through.
        /// </summary>
        private object _lockMaFolder = new object();

        /// <summary>
        /// 把加签邮件移动到Ma文件夹中
        /// </summary>
        public void MoveMailToMaFolder()
        {
            // Moves the mail once: it skips mail already in "MalMail" and creates that folder with
            // the UnSafe attribute if it is missing. The move runs through the helper, and then,
            // on the main thread, the page shows a notice, pops itself and tells listeners the row
            // and folder counts changed. Exceptions are swallowed.
            try
            {
                lock (_lockMaFolder)
                {
                    if (isClickMovedToMaFolder) { return; }
                    isClickMovedToMaFolder = true;
                }
                var mailFolderBLL = BusinessFactory.GetInstance<MailFolderBLL>();
                var folder = mailFolderBLL.Get(MailDetailModel.MailFolderId);
                if (folder.FullName == "MalMail") { return; }
                var targetFolder = mailFolderBLL.GetByFullName(MailDetailModel.MailAccount, "MalMail");
                if (targetFolder == null)
                {
                    targetFolder = _mailHelper.CreateMailFolder(null, MailDetailModel.MailAccount, "MalMail", FolderAttributeType.UnSafe);
                }
                if (targetFolder == null) { return; }
                var mails = new List<MailListModel>() { _mailListModel };
                _mailHelper.MoveMailList(folder.FullName, targetFolder.FullName, folder.Id, targetFolder.Id, mails);
                Device.BeginInvokeOnMainThread(() =>
                {
                    HUD.Instance.Show(AppResource.该邮件已移动到MaMail文件夹, false);
                    Navigation.PopAsync();
                    MessagingCenter.Send<object, int>(this, "MailDeleteOne", _mailListModel.Id);
                    MessagingCenter.Send<object, string>(this, "FolderMailCountChange", _currentMailAccount);

                });
            }
            catch (Exception ex)
            {
            }
        }

        public string GetSenderStr()
        {
            // Formats the sender as the nickname followed by the address in angle brackets, such
            // as "Ann<ann@host>".
            return FromInfo.NickName + "<" + FromInfo.MailAddress + ">";
        }

        /// <summary>
        /// 判断邮件详情中是否需要显示17和16图标
        /// </summary>
        /// <returns>true：显示16和17图标， false：显示15和14图标</returns>
        public bool IsAuthImgShow()
        {
            // Returns true when the default account has a default RSA signing certificate, and
            // false when the lookup finds none.
            var hasDefaultSignCertInfo = BusinessFactory.GetInstance<CertificateBLL>().GetDefaultSignCert(CurrentApp.DefaultAccountModel.MailAccount, CertAlgType.RSA);
            //hasDefaultSignCertInfo为空表示当前账号没有 证书 否则有证书
            if (hasDefaultSignCertInfo == null)
            {
                return false;
            }
            return true;
        }

    }
}
