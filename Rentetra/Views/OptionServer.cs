/*
 * Builds a mail-server settings page for one account and, on save, checks the entered settings by
 * logging in. The constructors fix the mode (login, edit, or password update) and the receive
 * protocol, then InitSections fills table sections with server, port, security-mode and credential
 * cells, using a caller-supplied setting or a default looked up by the address's domain. Tapping
 * save runs a chain: input checks, a network check, a confirmation for any unencrypted server,
 * then either IMAP/POP3 plus SMTP validation with time limits or an Exchange folder check.
 * LoginSuccess merges the result into the shared account model and hands it to LoginHelper. The
 * _isSave flag blocks repeat saves while a save is running, and each failure path clears it so the
 * button works again.
 */
using Branenor.Portable;
using Branenor.Portable.Business;
using Branenor.Portable.Common.Enum;
using Branenor.Portable.Common.Enum.Mail;
using Branenor.Portable.ComConst;
using Branenor.Portable.Helper;
using Branenor.Portable.Model;
using Branenor.Portable.PKI;
using Branenor.Portable.Res;
using Branenor.Portable.ViewModel;
using Rentetra.Controls;
using Rentetra.Dependencies;
using Rentetra.Helper;
using Rentetra.Renderers;
using Org.BouncyCastle.Utilities.Encoders;
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Rentetra.Views
{
    /// <summary>
    /// 邮箱设置
    /// </summary>
    public class OptionServer : ClearIOSBackButtonTitlePage
    {
        /// <summary>
        /// Time limit in milliseconds for the Exchange login task's cancellation token; IMAP, POP3
        /// and SMTP validation use their own 60-second limit, set in LoginMailAccount.
        /// </summary>
        private const int MillisecondsTimeout = 10000;
        /// <summary>
        /// Receive server being edited. It starts as IMAP with SSL and, outside login mode, is
        /// replaced by the stored server. Its ServerType decides which sections are shown, which
        /// port defaults apply and which login path runs.
        /// </summary>
        private MailServerInfo _receiveMailServer;
        /// <summary>
        /// Account model shared with the caller; LoginSuccess writes the validated values back into
        /// this same object.
        /// </summary>
        private MailAccountModel _mailAccountModel;
        /// <summary>
        /// Default account of the app, captured when save is tapped; only its address is passed on
        /// to LoginHelper as the previous account.
        /// </summary>
        private MailAccountModel _oldAccountModel;
        private CustomTableView tableView;
        private TableSection sectionExChange;
        private TableSection sectionIMAPOrPOP3;
        private TableSection sectionSMTP;
        private TableSection sectionAccount;
        private TableSection sectionAccountExchange;
        private TabItems tabItems;
        private Label ImapOrPop3SSLType = new Label() { Text = "SSL/TLS", Margin = new Thickness(20, 0, 0, 0) };
        private Label SmtpSSLType = new Label() { Text = "SSL/TLS", Margin = new Thickness(20, 0, 0, 0) };
        private LabelEntryCell IMPAOrPOP3_Server;
        private LabelEntryCell IMPAOrPOP3_Port;
        /// <summary>
        /// Receive security mode that is actually saved. It is set from defaults, then from the
        /// stored server, then by the user's pick in the sheet, and it is read when the receive
        /// MailServerInfo is built.
        /// </summary>
        private SSLTypeEnum receiveMailSecOption = SSLTypeEnum.SslOrTLS;
        private LabelEntryCell SMTP_Server;
        private LabelEntryCell SMTP_Port;
        /// <summary>
        /// SMTP security mode used when the SMTP MailServerInfo is built; it follows the same order
        /// of overrides as receiveMailSecOption.
        /// </summary>
        private SSLTypeEnum smtpMailSecOption = SSLTypeEnum.SslOrTLS;
        private LabelEntryCell ExChange_Server;
        private ViewCell mailCell;
        private LabelEntryCell lblAccount;
        private LabelEntryCell lblEntryPassword;
        private LabelEntryCell lblDomain;
        private LabelEntryCell lblLoginName;
        /// <summary>
        /// Passed unchanged to LoginHelper.LoginSuccess; this page does not read it otherwise.
        /// </summary>
        private string _loginAction;
        /// <summary>
        /// _lockObj and _isSave together admit only one save at a time. The flag is set under the
        /// lock and must be cleared on every failure or cancel path, or later taps on save return
        /// at once.
        /// </summary>
        private readonly object _lockObj = new object();
        private bool _isSave;
        private bool _isFromLogin;
        private MailAccountBLL _bllMailAccount;
        private MailServerBLL _bllMailServer;
        /// <summary>
        /// These captions serve as tab names and are compared with the tabName argument, which
        /// callers build with MailProtocolType.ToString(), so each must match the text of the
        /// matching enum member.
        /// </summary>
        private const string IMAP = "IMAP";
        private const string POP3 = "POP3";
        private const string EXCHANGE = "Exchange";
        private const string SMTP = "SMTP";
        /// <summary>
        /// These three texts are the choices in the security-mode sheet, and both Switch methods
        /// match the literal strings "None", "SSL/TLS" and "STARTTLS", so the two must stay the
        /// same.
        /// </summary>
        private const string NO_SSL = "None";
        private const string SSL_TLS = "SSL/TLS";
        private const string STARTTLS = "STARTTLS";
        /// <summary>
        /// Protocol helper for the current validation. ImapOrPop3Login or the Exchange path sets
        /// it, SmtpLogin reuses it, and LoginSuccess passes it to LoginHelper.
        /// </summary>
        private IMailHelper _iMailHelper;
        /// <summary>
        /// Preset server setting from the caller; when it is null, defaults come from
        /// MailConfigHelper keyed by the lower-cased mail domain.
        /// </summary>
        private Rentetra.SDK.Model.MailServerSettingModel _mailSetting;
        /// <summary>
        /// Callback run by UpdateAccount with the shared model once LoginHelper calls back after a
        /// successful login.
        /// </summary>
        private Action<MailAccountModel> _updateAccountPasswardSuccess;

        /// <summary>
        /// Login-flow constructor. When isFromLogin is true and loginStatusMsg is not empty, a
        /// failure hint or guide dialog opens shortly after the page is built.
        /// </summary>
        public OptionServer(MailAccountModel accountModel, bool isFromLogin = false, string loginAction = "", Rentetra.SDK.Model.MailServerSettingModel mailSetting = null, string loginStatusMsg = null)
        {
            Init(accountModel, isFromLogin, loginAction, mailSetting, null, loginStatusMsg);
        }

        /// <summary>
        /// Constructor for the password-update flow: no preset setting and no login message, and
        /// the callback is stored so the caller learns of the updated account.
        /// </summary>
        public OptionServer(MailAccountModel accountModel, Action<MailAccountModel> updateAccountPasswardSuccess, bool isFromLogin)
        {
            this.Init(accountModel, isFromLogin, "", null, updateAccountPasswardSuccess);
        }

        /// <summary>
        /// Shared setup. The account model and _receiveMailServer must be set before InitSections,
        /// because every section builder reads them.
        /// </summary>
        private void Init(MailAccountModel accountModel, bool isFromLogin, string loginAction, Rentetra.SDK.Model.MailServerSettingModel mailSetting, Action<MailAccountModel> updateAccountPasswardSuccess, string loginStatusMsg = null)
        {
            Title = AppResource.服务器设置;
            BackgroundColor = Color.White;
            _mailAccountModel = accountModel;
            _mailSetting = mailSetting;
            _isFromLogin = isFromLogin;
            _loginAction = loginAction;
            _updateAccountPasswardSuccess = updateAccountPasswardSuccess;
            _bllMailAccount = BusinessFactory.GetInstance<MailAccountBLL>();
            _bllMailServer = BusinessFactory.GetInstance<MailServerBLL>();
            // Default receive server. In login mode it stays IMAP until a tab changes ServerType;
            // in edit mode it is replaced only if a stored server exists.
            _receiveMailServer = new MailServerInfo()
            {
                MailAccount = accountModel.MailAccount,
                ServerType = MailProtocolType.IMAP,
                IsSSL = true
            };
            // Login mode adds IMAP/POP3/Exchange tabs; edit mode instead loads the servers already
            // stored for this address.
            if (isFromLogin)
            {
                tabItems = new TabItems(new string[] { IMAP, POP3, EXCHANGE }, Color.FromHex("F1F1F1"), true);
                tabItems.TabItemClicked += new TabItems.TabItemClickedHander(TabItem_Clicked);

            }
            else
            {
                // Stored servers are searched in the order IMAP, POP3, Exchange, and the first
                // match becomes the receive server; if none exists, the IMAP default stays.
                var serverList = _bllMailServer.GetListByMailAccount(accountModel.MailAccount);
                var receiveServer = serverList.FirstOrDefault(t => t.ServerType == MailProtocolType.IMAP);
                if (null == receiveServer)
                {
                    receiveServer = serverList.FirstOrDefault(t => t.ServerType == MailProtocolType.POP3);
                }
                if (null == receiveServer)
                {
                    receiveServer = serverList.FirstOrDefault(t => t.ServerType == MailProtocolType.EXCHANGE);
                }
                if (null != receiveServer)
                {
                    _receiveMailServer = receiveServer;
                }
            }

            // Read before InitSections, because InitAccountSection resets OAServerType to Default
            // on the shared model; a later read would always see a non-OAuth account.
            var isOAuthAccount = accountModel.OAServerType != OAuthServerType.Default;
            InitSections();

            // Only OAuth accounts edited outside login get no save button, which matches the
            // account section built for them with no password cell.
            if (!(isOAuthAccount && !_isFromLogin))
            {
                var saveBtn = new ToolbarItem
                {
                    Text = AppResource.保存,
                    Order = ToolbarItemOrder.Primary
                };
                saveBtn.Clicked += ToolbarSave_Clicked;
                ToolbarItems.Add(saveBtn);
            }
            // Runs after the content exists, so a guide dialog opens over a page that is already
            // built.
            if (isFromLogin)
            {
                OpenServerGuid(loginStatusMsg);
            }
        }

        /// <summary>
        /// Does nothing for a null or empty message. Otherwise it waits 500 ms, moves to the main
        /// thread and picks a dialog from the part of the account after '@'.
        /// </summary>
        private void OpenServerGuid(string loginStatusMsg)
        {
            if (string.IsNullOrEmpty(loginStatusMsg)) return;
            Task.Delay(500).ContinueWith((Task t) =>
            {
                Device.BeginInvokeOnMainThread(() =>
                {

                    try
                    {
                        // Without '@' the suffix is empty and the default branch shows
                        // loginStatusMsg as it is.
                        string[] array_account_domain = _mailAccountModel.MailAccount.Split('@');
                        string mailSuffix = array_account_domain.Length > 1 ? array_account_domain[1] : "";

                        string errorTips = string.Empty;
                        // A few listed domains get a guide dialog with a composed hint and a
                        // button to open setup help; any other domain shows the original login
                        // message with a value of 3.
                        switch (mailSuffix)
                        {
                            case "qq.com":
                                errorTips = AppResource.连接邮箱服务器失败 + "," + AppResource.或IMAP_POP3服务未开通;
                                OpenServiceGuideQQ(errorTips);
                                break;
                            case "163.com":
                            case "126.com":
                            case "yeah.net":
                                errorTips = AppResource.邮箱不正确或密码错误 + "," + AppResource.或IMAP服务未开通;
                                OpenServiceGuide163(errorTips);
                                break;
                            case "icloud.com":
                                errorTips = AppResource.邮箱不正确或密码错误 + "," + AppResource.或IMAP服务未开通;
                                OpenServiceGuideIcloud(errorTips);
                                break;
                            default:
                                HUD.Instance.ShowError(loginStatusMsg, false, 3);
                                break;
                        }
                    }
                    catch (Exception ex)
                    {
                    }
                });
            });
        }

        /// <summary>
        /// Builds the whole page body. The account section is built first because both branches add
        /// sectionAccount, and the Exchange branch also adds sectionAccountExchange, which is built
        /// there.
        /// </summary>
        private void InitSections()
        {
            tableView = new CustomTableView
            {
                Intent = TableIntent.Data,
                Root = new TableRoot(),
                HasUnevenRows = true
            };

            InitAccountSection();
            string[] array_account_domain = _mailAccountModel.MailAccount.Split('@');
            string mailSuffix = string.Empty;
            if (array_account_domain.Length > 1)
            {
                mailSuffix = array_account_domain[1];
            }

            // Exchange layout: server section with default "mail." plus the domain, then the
            // account section, then the domain and login-name cells.
            if (_receiveMailServer.ServerType == MailProtocolType.EXCHANGE)
            {
                InitExChangeSection(string.Format("mail.{0}", mailSuffix));
                tableView.Root.Add(sectionExChange);
                tableView.Root.Add(sectionAccount);
                tableView.Root.Add(sectionAccountExchange);
            }
            else
            {
                // IMAP/POP3 layout. A preset setting wins; otherwise the default for the
                // lower-cased domain is used. ServerType.ToString() supplies the tab name the
                // section builder compares with.
                if (null != _mailSetting)
                {
                    InitImapOrPop3Section(_mailSetting, _receiveMailServer.ServerType.ToString());
                    InitSmtpSection(_mailSetting, _mailAccountModel.MailAccount);
                }
                else
                {
                    var mailSetting = new MailConfigHelper().GetDefault(mailSuffix.ToLowerInvariant());
                    InitImapOrPop3Section(mailSetting, _receiveMailServer.ServerType.ToString());
                    InitSmtpSection(mailSetting, _mailAccountModel.MailAccount);
                }
                tableView.Root.Add(sectionIMAPOrPOP3);
                tableView.Root.Add(sectionSMTP);
                tableView.Root.Add(sectionAccount);
            }
            // The local-backup option appears only for a non-POP3 account edited outside login.
            if (_receiveMailServer.ServerType != MailProtocolType.POP3 && !_isFromLogin)
            {
                InitLocalBackUp();
            }
            var stack = new StackLayout();
            // Tabs, with padding, sit above the table only in login mode, where they were created.
            if (null != tabItems)
            {
                stack.Padding = new Thickness(10);
                stack.Children.Add(tabItems);
            }
            stack.Children.Add(tableView);
            Content = stack;
        }

        /// <summary>
        /// Fills SMTP cells. The server comes from the setting or defaults to "smtp." plus the
        /// domain. The port and mode come from the first of PortSSL, PortStart or Port that is not
        /// negative, with 465 and SSL/TLS as the fallback. A stored SMTP server then overrides all
        /// three.
        /// </summary>
        private void InitSmtpSection(Rentetra.SDK.Model.MailServerSettingModel defaultMailServerParam, string mailAccount)
        {
            try
            {
                // SMTP may be null in the setting; the null-conditional then leaves serverStr
                // null, so the built default is used.
                string serverStr = defaultMailServerParam.SMTP?.Server;
                if (string.IsNullOrEmpty(serverStr))
                {
                    string[] array_account_domain = mailAccount.Split('@');
                    string mailSuffix = string.Empty;
                    if (array_account_domain.Length > 1)
                    {
                        mailSuffix = array_account_domain[1];
                    }
                    serverStr = string.Format("smtp.{0}", mailSuffix);
                }
                SMTP_Server = new LabelEntryCell(AppResource.服务器, serverStr, false, true, true);
                int serverPort = 465;
                var secOption = SSL_TLS;
                // A value of -1 marks a port as absent. Example: PortSSL -1 and PortStart 587 give
                // port 587 with STARTTLS, and smtpMailSecOption becomes StartTLS.
                if (null != defaultMailServerParam.SMTP)
                {
                    if (defaultMailServerParam.SMTP.PortSSL > -1)
                    {
                        serverPort = defaultMailServerParam.SMTP.PortSSL;
                        secOption = SSL_TLS;
                        smtpMailSecOption = SSLTypeEnum.SslOrTLS;
                    }
                    else if (defaultMailServerParam.SMTP.PortStart > -1)
                    {
                        serverPort = defaultMailServerParam.SMTP.PortStart;
                        secOption = STARTTLS;
                        smtpMailSecOption = SSLTypeEnum.StartTLS;
                    }
                    else if (defaultMailServerParam.SMTP.Port > -1)
                    {
                        serverPort = defaultMailServerParam.SMTP.Port;
                        secOption = NO_SSL;
                        smtpMailSecOption = SSLTypeEnum.None;
                    }
                }
                SMTP_Port = new LabelEntryCell(AppResource.端口, serverPort.ToString(), false, true, true);
                SmtpSSLType = new Label()
                {
                    Text = secOption,
                    Margin = new Thickness(18, 0),
                    HeightRequest = 32,
                    VerticalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                var secOptionCell = new ViewCell { View = SmtpSSLType, Height = 32 };
                var label = new Label()
                {
                    HeightRequest = 40,
                    Margin = new Thickness(10, 0),
                    Text = SMTP,
                    TextColor = Color.FromHex("3bb777"),
                    VerticalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                var certEncryptView = new StackLayout
                {
                    BackgroundColor = Color.FromHex("EFEFF4"),
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.Center,
                    Children = { label }
                };

                // Stored SMTP server for this address, used for the lock icon and to override the
                // defaults below; in login mode none is usually stored.
                var server = _bllMailServer.GetListByMailAccount(mailAccount).FirstOrDefault(a => a.ServerType == MailProtocolType.SMTP);
                // Certificate icons appear only outside login mode, and they read
                // _mailAccountModel.SmtpMailServer, which must be non-null here.
                if (!_isFromLogin)
                {
                    // With no stored SMTP server the lock icon shows the unencrypted image.
                    SSLTypeEnum sslType = SSLTypeEnum.None;
                    if (server != null)
                    {
                        sslType = server.SecOption;
                        // For a stored unencrypted server the model's CertLevel is forced to 0
                        // before the icon and the description read it.
                        if (sslType == SSLTypeEnum.None)
                        {
                            _mailAccountModel.SmtpMailServer.CertLevel = 0;
                        }
                    }
                    var certLevelImg = new Image { Source = GetCertLevelImage(_mailAccountModel.SmtpMailServer.CertLevel), VerticalOptions = LayoutOptions.Center };
                    var encryptImg = new Image { Source = GetLockImage(sslType), VerticalOptions = LayoutOptions.Center };
                    EncryptImgClickEvent(encryptImg, _mailAccountModel.SmtpMailServer.ServerCertificate);
                    certEncryptView.Children.Add(encryptImg);
                    certEncryptView.Children.Add(certLevelImg);
                    var trustLevelTips = new Label()
                    {
                        Text = GetCertLevelDescription(_mailAccountModel.SmtpMailServer.ServerCertificate, _mailAccountModel.SmtpMailServer.CertLevel),
                        TextColor = Color.FromHex("3bb777"),
                        Margin = new Thickness(18, 0, 0, 0),
                        LineBreakMode = LineBreakMode.WordWrap,
                        VerticalTextAlignment = TextAlignment.Center,
                        HorizontalTextAlignment = TextAlignment.Start,
                        IsVisible = false
                    };
                    var trustLevelCell = new ViewCell { View = trustLevelTips };
                    var tapGestureRecognizer = new TapGestureRecognizer();
                    // Tapping the certificate-level icon toggles a description row. It is inserted
                    // at index 1, just under the header cell; the handler reads the sectionSMTP
                    // field, which is assigned further down before any tap can happen.
                    tapGestureRecognizer.Tapped += (object s, EventArgs e) =>
                    {
                        var isVisible = !trustLevelTips.IsVisible;
                        trustLevelTips.IsVisible = isVisible;
                        if (isVisible)
                        {
                            sectionSMTP.Insert(1, trustLevelCell);
                        }
                        else
                        {
                            sectionSMTP.Remove(trustLevelCell);
                        }
                    };
                    certLevelImg.GestureRecognizers.Add(tapGestureRecognizer);
                }
                var certEncryptViewCell = new ViewCell { View = certEncryptView };

                // Row order is header, server, port, mode; the description toggle relies on the
                // header being at index 0.
                sectionSMTP = new TableSection
                {
                    certEncryptViewCell,
                    SMTP_Server,
                    SMTP_Port,
                    secOptionCell
                };
                // Stored values replace the defaults from the setting, including the security mode
                // used when saving.
                if (null != server)
                {
                    SMTP_Server.Text = server.ServerName;
                    SMTP_Port.Text = server.ServerPort.ToString();
                    if (server.SecOption == SSLTypeEnum.None)
                    {
                        SmtpSSLType.Text = NO_SSL;
                        smtpMailSecOption = SSLTypeEnum.None;
                    }
                    else if (server.SecOption == SSLTypeEnum.SslOrTLS)
                    {
                        SmtpSSLType.Text = SSL_TLS;
                        smtpMailSecOption = SSLTypeEnum.SslOrTLS;
                    }
                    else if (server.SecOption == SSLTypeEnum.StartTLS)
                    {
                        SmtpSSLType.Text = STARTTLS;
                        smtpMailSecOption = SSLTypeEnum.StartTLS;
                    }
                }
                // Tapping the mode label opens a sheet whose choice goes to SwitchSmtpSSLType;
                // cancelling passes a text that matches no case.
                var smtpSSLTaped = new TapGestureRecognizer();
                smtpSSLTaped.Tapped += (object s, EventArgs e) =>
                {
                    CustomAlertDialog.Instance.ShowSheetDialog(this, SwitchSmtpSSLType, "", AppResource.取消, null, new string[] { NO_SSL, SSL_TLS, STARTTLS });
                };
                SmtpSSLType.GestureRecognizers.Add(smtpSSLTaped);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Applies a picked SMTP mode: it updates the label, the saved mode and the port. The port
        /// is reset to the standard SMTP port for that mode (25, 465 or 587), replacing any port
        /// the user typed. Unknown texts change nothing.
        /// </summary>
        private void SwitchSmtpSSLType(string operateName)
        {
            switch (operateName)
            {
                case "None":
                    SmtpSSLType.Text = NO_SSL;
                    smtpMailSecOption = SSLTypeEnum.None;
                    SMTP_Port.Text = "25";
                    break;
                case "SSL/TLS":
                    SmtpSSLType.Text = SSL_TLS;
                    smtpMailSecOption = SSLTypeEnum.SslOrTLS;
                    SMTP_Port.Text = "465";
                    break;
                case "STARTTLS":
                    SmtpSSLType.Text = STARTTLS;
                    smtpMailSecOption = SSLTypeEnum.StartTLS;
                    SMTP_Port.Text = "587";
                    break;
            }
        }

        /// <summary>
        /// Fills the receive section for tabName. "IMAP" uses the IMAP setting; any other value
        /// uses POP3. When the setting lacks that protocol, the server defaults to "imap." or
        /// "pop." plus the domain. Ports and modes follow the same precedence as SMTP.
        /// </summary>
        private void InitImapOrPop3Section(Rentetra.SDK.Model.MailServerSettingModel settings, string tabName)
        {
            try
            {
                string serverStr = string.Empty;
                if (null != settings.IMAP)
                {
                    serverStr = settings.IMAP.Server;
                }
                if (null != settings.POP3)
                {
                    serverStr = settings.POP3.Server;
                }
                // Only this branch decides the final server text; for example, a setting with no
                // IMAP entry on the IMAP tab gives "imap.example.org".
                if (tabName == IMAP)
                {
                    if (null != settings.IMAP)
                    {
                        serverStr = settings.IMAP.Server;
                    }
                    else
                    {
                        string[] array_account_domain = _mailAccountModel.MailAccount.Split('@');
                        string mailSuffix = string.Empty;
                        if (array_account_domain.Length > 1)
                        {
                            mailSuffix = array_account_domain[1];
                        }
                        serverStr = string.Format("imap.{0}", mailSuffix);
                    }
                }
                else
                {
                    if (null != settings.POP3)
                    {
                        serverStr = settings.POP3.Server;
                    }
                    else
                    {
                        string[] array_account_domain = _mailAccountModel.MailAccount.Split('@');
                        string mailSuffix = string.Empty;
                        if (array_account_domain.Length > 1)
                        {
                            mailSuffix = array_account_domain[1];
                        }
                        serverStr = string.Format("pop.{0}", mailSuffix);
                    }
                }

                // Fallback ports are 993 for IMAP and 995 for POP3, each with SSL/TLS. If the
                // setting lacks the protocol, receiveMailSecOption keeps whatever value it already
                // had.
                int serverPort = 993;
                IMPAOrPOP3_Server = new LabelEntryCell(AppResource.服务器, serverStr, false, true, true);
                if (tabName == IMAP)
                {
                    serverPort = 993;
                    var secOption = SSL_TLS;
                    if (null != settings.IMAP)
                    {
                        // PortSSL is checked first, then PortStart, then Port; -1 means absent, so
                        // a setting with only Port 143 gives 143 with no encryption.
                        if (settings.IMAP.PortSSL > -1)
                        {
                            serverPort = settings.IMAP.PortSSL;
                            secOption = SSL_TLS;
                            receiveMailSecOption = SSLTypeEnum.SslOrTLS;
                        }
                        else if (settings.IMAP.PortStart > -1)
                        {
                            serverPort = settings.IMAP.PortStart;
                            secOption = STARTTLS;
                            receiveMailSecOption = SSLTypeEnum.StartTLS;
                        }
                        else if (settings.IMAP.Port > -1)
                        {
                            serverPort = settings.IMAP.Port;
                            secOption = NO_SSL;
                            receiveMailSecOption = SSLTypeEnum.None;
                        }
                    }
                    IMPAOrPOP3_Port = new LabelEntryCell(AppResource.端口, serverPort.ToString(), false, true, true);
                    ImapOrPop3SSLType = new Label()
                    {
                        Text = secOption,
                        Margin = new Thickness(18, 0),
                        VerticalTextAlignment = TextAlignment.Center,
                        VerticalOptions = LayoutOptions.Center
                    };
                }
                else
                {
                    serverPort = 995;
                    var secOption = SSL_TLS;
                    if (null != settings.POP3)
                    {
                        if (settings.POP3.PortSSL > -1)
                        {
                            serverPort = settings.POP3.PortSSL;
                            secOption = SSL_TLS;
                            receiveMailSecOption = SSLTypeEnum.SslOrTLS;
                        }
                        else if (settings.POP3.PortStart > -1)
                        {
                            serverPort = settings.POP3.PortStart;
                            secOption = STARTTLS;
                            receiveMailSecOption = SSLTypeEnum.StartTLS;
                        }
                        else if (settings.POP3.Port > -1)
                        {
                            serverPort = settings.POP3.Port;
                            secOption = NO_SSL;
                            receiveMailSecOption = SSLTypeEnum.None;
                        }
                    }
                    IMPAOrPOP3_Port = new LabelEntryCell(AppResource.端口, serverPort.ToString(), false, true, true);
                    ImapOrPop3SSLType = new Label()
                    {
                        Text = secOption,
                        Margin = new Thickness(18, 0),
                        HeightRequest = 32,
                        VerticalTextAlignment = TextAlignment.Center,
                        VerticalOptions = LayoutOptions.Center
                    };
                }
                var secOptionCell = new ViewCell { View = ImapOrPop3SSLType, Height = 32 };
                var label = new Label()
                {
                    HeightRequest = 40,
                    Margin = new Thickness(10, 0),
                    Text = tabName,
                    TextColor = Color.FromHex("3bb777"),
                    VerticalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.Center
                };
                var certEncryptView = new StackLayout
                {
                    BackgroundColor = Color.FromHex("EFEFF4"),
                    Orientation = StackOrientation.Horizontal,
                    VerticalOptions = LayoutOptions.Center,
                    Children = { label }
                };

                // Icons outside login mode come from the model's ReceiveMailServer, whose
                // CertLevel is forced to 0 when it is unencrypted, as for SMTP.
                if (!this._isFromLogin)
                {
                    if (_mailAccountModel.ReceiveMailServer.SecOption == SSLTypeEnum.None)
                    {
                        _mailAccountModel.ReceiveMailServer.CertLevel = 0;
                    }
                    var certLevelImg = new Image { Source = GetCertLevelImage(_mailAccountModel.ReceiveMailServer.CertLevel), VerticalOptions = LayoutOptions.Center };
                    var encryptImg = new Image { Source = GetLockImage(_mailAccountModel.ReceiveMailServer.SecOption), VerticalOptions = LayoutOptions.Center };
                    EncryptImgClickEvent(encryptImg, _mailAccountModel.ReceiveMailServer.ServerCertificate);
                    certEncryptView.Children.Add(encryptImg);
                    certEncryptView.Children.Add(certLevelImg);
                    var trustLevelTips = new Label()
                    {
                        Text = GetCertLevelDescription(_mailAccountModel.ReceiveMailServer.ServerCertificate, _mailAccountModel.ReceiveMailServer.CertLevel),
                        TextColor = Color.FromHex("3bb777"),
                        LineBreakMode = LineBreakMode.WordWrap,
                        Margin = new Thickness(18, 0),
                        VerticalTextAlignment = TextAlignment.Center,
                        VerticalOptions = LayoutOptions.Center,
                        IsVisible = false
                    };
                    var trustLevelCell = new ViewCell { View = trustLevelTips };
                    var tapGestureRecognizer = new TapGestureRecognizer();
                    // Same show/hide toggle as in the SMTP section, inserting at index 1 of
                    // sectionIMAPOrPOP3.
                    tapGestureRecognizer.Tapped += (object s, EventArgs e) =>
                    {
                        var isVisible = !trustLevelTips.IsVisible;
                        trustLevelTips.IsVisible = isVisible;
                        if (isVisible)
                        {
                            sectionIMAPOrPOP3.Insert(1, trustLevelCell);
                        }
                        else
                        {
                            sectionIMAPOrPOP3.Remove(trustLevelCell);
                        }
                    };
                    certLevelImg.GestureRecognizers.Add(tapGestureRecognizer);
                }
                var certEncryptViewCell = new ViewCell { View = certEncryptView };
                // A new section and new cells are created on every call, so each tab switch
                // replaces the receive fields and drops text typed into the previous ones.
                sectionIMAPOrPOP3 = new TableSection { certEncryptViewCell, IMPAOrPOP3_Server, IMPAOrPOP3_Port, secOptionCell };

                // The stored server name and port win over defaults; a port of 0 counts as unset.
                // In login mode the default _receiveMailServer has neither, so the defaults show.
                IMPAOrPOP3_Server.Text = string.IsNullOrEmpty(_receiveMailServer.ServerName) ? serverStr : _receiveMailServer.ServerName;
                IMPAOrPOP3_Port.Text = _receiveMailServer.ServerPort == 0 ? serverPort.ToString() : _receiveMailServer.ServerPort.ToString();
                // Outside login mode the stored security mode replaces the default and sets the
                // value that is saved.
                if (!_isFromLogin && null != _mailAccountModel.ReceiveMailServer)
                {
                    if (_mailAccountModel.ReceiveMailServer.SecOption == SSLTypeEnum.None)
                    {
                        ImapOrPop3SSLType.Text = NO_SSL;
                        receiveMailSecOption = SSLTypeEnum.None;
                    }
                    else if (_mailAccountModel.ReceiveMailServer.SecOption == SSLTypeEnum.SslOrTLS)
                    {
                        ImapOrPop3SSLType.Text = SSL_TLS;
                        receiveMailSecOption = SSLTypeEnum.SslOrTLS;
                    }
                    else if (_mailAccountModel.ReceiveMailServer.SecOption == SSLTypeEnum.StartTLS)
                    {
                        ImapOrPop3SSLType.Text = STARTTLS;
                        receiveMailSecOption = SSLTypeEnum.StartTLS;
                    }
                }
                // The mode label opens the same three-option sheet, handled by
                // SwitchImapOrPop3SSLType.
                var imapOrPop3SSLTaped = new TapGestureRecognizer();
                imapOrPop3SSLTaped.Tapped += (object s, EventArgs e) =>
                {
                    CustomAlertDialog.Instance.ShowSheetDialog(this, SwitchImapOrPop3SSLType, "", AppResource.取消, null, new string[] { NO_SSL, SSL_TLS, STARTTLS });
                };
                ImapOrPop3SSLType.GestureRecognizers.Add(imapOrPop3SSLTaped);
            }
            catch (Exception ex)
            {
            }
        }

        /// <summary>
        /// Applies a picked receive mode and resets the port by protocol. IMAP uses 143 for None or
        /// STARTTLS and 993 for SSL/TLS; POP3 uses 110 or 995. For other server types only the
        /// label and the mode change.
        /// </summary>
        private void SwitchImapOrPop3SSLType(string operateName)
        {
            switch (operateName)
            {
                case "None":
                    ImapOrPop3SSLType.Text = NO_SSL;
                    receiveMailSecOption = SSLTypeEnum.None;
                    if (_receiveMailServer.ServerType == MailProtocolType.IMAP)
                    {
                        IMPAOrPOP3_Port.Text = "143";
                    }
                    else if (_receiveMailServer.ServerType == MailProtocolType.POP3)
                    {
                        IMPAOrPOP3_Port.Text = "110";
                    }
                    break;
                case "SSL/TLS":
                    ImapOrPop3SSLType.Text = SSL_TLS;
                    receiveMailSecOption = SSLTypeEnum.SslOrTLS;
                    if (_receiveMailServer.ServerType == MailProtocolType.IMAP)
                    {
                        IMPAOrPOP3_Port.Text = "993";
                    }
                    else if (_receiveMailServer.ServerType == MailProtocolType.POP3)
                    {
                        IMPAOrPOP3_Port.Text = "995";
                    }
                    break;
                case "STARTTLS":
                    ImapOrPop3SSLType.Text = STARTTLS;
                    receiveMailSecOption = SSLTypeEnum.StartTLS;
                    if (_receiveMailServer.ServerType == MailProtocolType.IMAP)
                    {
                        IMPAOrPOP3_Port.Text = "143";
                    }
                    else if (_receiveMailServer.ServerType == MailProtocolType.POP3)
                    {
                        IMPAOrPOP3_Port.Text = "110";
                    }
                    break;
            }
        }

        /// <summary>
        /// Adds a section with one checkbox row, shown checked when IsLocalKeep is 0. Taps go to
        /// ChengIsLocalKeepCheckStatus.
        /// </summary>
        private void InitLocalBackUp()
        {
            var localBackupCell = new ImageCheckBoxLayout(AppResource.服务器删除邮件后本地保留, 14, _mailAccountModel.IsLocalKeep == 0, false, ChengIsLocalKeepCheckStatus) { Padding = new Thickness(18, 5) };

            var separatorStack = new StackLayout
            {
                BackgroundColor = Color.FromHex("EFEFF4"),
                VerticalOptions = LayoutOptions.Center,
                Children = {
                    new Label
                    {
                        HeightRequest = 40,
                        Margin = new Thickness(10, 0),
                        Text = AppResource.本地备份,
                        TextColor = Color.FromHex("3bb777"),
                        VerticalTextAlignment = TextAlignment.Center,
                        VerticalOptions = LayoutOptions.Center
                    }
                }
            };
            var separatorViewcell = new ViewCell
            {
                View = separatorStack
            };
            var viewCell = new ViewCell
            {
                View = localBackupCell
            };
            var saveSection = new TableSection
            {
                separatorViewcell,
                viewCell
            };
            tableView.Root.Add(saveSection);
        }

        /// <summary>
        /// Flips IsLocalKeep between 1 and 0, so any value other than 1 becomes 1. It changes only
        /// the in-memory model; the value is saved through LoginMailAccount or
        /// ExcahngeLoginAfterSuccess, which copy it into the validated model.
        /// </summary>
        private void ChengIsLocalKeepCheckStatus(Image image)
        {
            if (_mailAccountModel.IsLocalKeep == 1)
            {
                _mailAccountModel.IsLocalKeep = 0;
            }
            else
            {
                _mailAccountModel.IsLocalKeep = 1;
            }
            // Checked image for 0, unchecked for 1, matching the initial state given in
            // InitLocalBackUp.
            image.Source = CommonHelper.GetImageSource(_mailAccountModel.IsLocalKeep == 0 ? "checked.png" : "unchecked.png");
        }

        /// <summary>
        /// Exchange section: header plus server cell. A stored server name wins over the suggested
        /// server passed in.
        /// </summary>
        private void InitExChangeSection(string server)
        {
            ExChange_Server = new LabelEntryCell(AppResource.服务器, server, false, true, true);
            ExChange_Server.Text = string.IsNullOrEmpty(_receiveMailServer.ServerName) ? server : _receiveMailServer.ServerName;
            var label = new Label()
            {
                HeightRequest = 40,
                Margin = new Thickness(10, 0),
                Text = EXCHANGE,
                TextColor = Color.FromHex("3bb777"),
                VerticalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center
            };
            var separatorStack = new StackLayout
            {
                BackgroundColor = Color.FromHex("EFEFF4"),
                Orientation = StackOrientation.Horizontal,
                VerticalOptions = LayoutOptions.Center,
                Children = { label }
            };

            var certEncryptViewCell = new ViewCell { View = separatorStack };
            // Outside login mode the lock and level icons use the stored receive server, with the
            // same index-1 description toggle as the other sections.
            if (!_isFromLogin)
            {
                var certLevelImg = new Image { Source = GetCertLevelImage(_mailAccountModel.ReceiveMailServer.CertLevel), VerticalOptions = LayoutOptions.Center };
                var encryptImg = new Image { Source = GetLockImage(_mailAccountModel.ReceiveMailServer.SecOption), VerticalOptions = LayoutOptions.Center };
                EncryptImgClickEvent(encryptImg, _mailAccountModel.ReceiveMailServer.ServerCertificate);
                separatorStack.Children.Add(encryptImg);
                separatorStack.Children.Add(certLevelImg);
                var trustLevelTips = new Label()
                {
                    Text = GetCertLevelDescription(_mailAccountModel.ReceiveMailServer.ServerCertificate, _mailAccountModel.ReceiveMailServer.CertLevel),
                    TextColor = Color.FromHex("3bb777"),
                    LineBreakMode = LineBreakMode.WordWrap,
                    Margin = new Thickness(18, 0),
                    VerticalTextAlignment = TextAlignment.Center,
                    VerticalOptions = LayoutOptions.Center,
                    IsVisible = false
                };
                var trustLevelCell = new ViewCell { View = trustLevelTips };
                var tapGestureRecognizer = new TapGestureRecognizer();
                tapGestureRecognizer.Tapped += (object s, EventArgs e) =>
                {
                    var isVisible = !trustLevelTips.IsVisible;
                    trustLevelTips.IsVisible = isVisible;
                    if (isVisible)
                    {
                        sectionExChange.Insert(1, trustLevelCell);
                    }
                    else
                    {
                        sectionExChange.Remove(trustLevelCell);
                    }
                };
                certLevelImg.GestureRecognizers.Add(tapGestureRecognizer);
            }
            sectionExChange = new TableSection
            {
                certEncryptViewCell,
                ExChange_Server
            };
        }

        /// <summary>
        /// With isReset, only the password cell is rebuilt, keeping its typed text, and
        /// sectionAccount always gets the password row; TabItem_Clicked uses this when switching to
        /// Exchange. Otherwise every account cell and the Exchange domain and login-name cells are
        /// built from the model.
        /// </summary>
        private void InitAccountSection(bool isReset = false)
        {
            if (isReset)
            {
                // On reset the existing account and header cells are reused; if no password cell
                // exists yet, nothing changes.
                if (null != lblEntryPassword)
                {
                    lblEntryPassword = new LabelEntryCell(AppResource.密码, lblEntryPassword.Text, true, _isFromLogin, true);
                    sectionAccount = new TableSection
                    {
                        mailCell,
                        lblAccount,
                        lblEntryPassword
                    };
                }
            }
            else
            {
                lblAccount = new LabelEntryCell(AppResource.邮箱, _mailAccountModel.MailAccount, false, true, false);
                // OAuth accounts start with an empty password, and the shared model's OAServerType
                // is set to Default, so later reads treat the account as a password account.
                var isOAuth = _mailAccountModel.OAServerType != OAuthServerType.Default;
                var priority = isOAuth ? string.Empty : _mailAccountModel.Priority;
                if (isOAuth)
                {
                    _mailAccountModel.OAServerType = OAuthServerType.Default;
                }
                lblEntryPassword = new LabelEntryCell(AppResource.密码, priority, true, _isFromLogin, true);
                var separatorStack = new StackLayout
                {
                    BackgroundColor = Color.FromHex("EFEFF4"),
                    VerticalOptions = LayoutOptions.Center,
                    Children = {
                    new Label
                    {
                        HeightRequest = 40,
                        Margin = new Thickness(10, 0),
                        Text = AppResource.邮箱,
                        TextColor = Color.FromHex("3bb777"),
                        VerticalTextAlignment = TextAlignment.Center,
                        VerticalOptions = LayoutOptions.Center
                    },
                }
                };
                mailCell = new ViewCell
                {
                    View = separatorStack,
                };
                // The last constructor argument differs by mode, and ValidateExchange reads
                // LabelText outside login mode and Text in login mode, so these two choices must
                // change together.
                if (!_isFromLogin)
                {
                    lblDomain = new LabelEntryCell(AppResource.域, _mailAccountModel.Domain, false, true, false);
                    lblLoginName = new LabelEntryCell(AppResource.用户名, _mailAccountModel.LoginName, false, true, false);
                }
                else
                {
                    lblDomain = new LabelEntryCell(AppResource.域, _mailAccountModel.Domain, false, true, true);
                    lblLoginName = new LabelEntryCell(AppResource.用户名, _mailAccountModel.LoginName, false, true, true);
                }
                sectionAccountExchange = new TableSection
                {
                    lblDomain,
                    lblLoginName
                };
                // OAuth accounts edited outside login show only the header and address; the save
                // button is left off for them too.
                if (isOAuth && !_isFromLogin)
                {
                    sectionAccount = new TableSection
                    {
                        mailCell,
                        lblAccount
                    };
                }
                else
                {
                    sectionAccount = new TableSection
                    {
                        mailCell,
                        lblAccount,
                        lblEntryPassword
                    };
                }
            }
        }

        /// <summary>
        /// Maps a CertLevelEnum value to an icon file. Failed states share "lv_Error", and
        /// unencrypted or unknown levels give an empty source, so no icon shows. Error uses the
        /// same icon as the lowest domain-validated level.
        /// </summary>
        private string GetCertLevelImage(int certLevel)
        {
            switch (certLevel)
            {
                case (int)CertLevelEnum.UnsafeConnection:
                    return string.Empty;
                case (int)CertLevelEnum.NotTrusted:
                case (int)CertLevelEnum.Revoked:
                case (int)CertLevelEnum.Expired:
                    return "lv_Error";
                case (int)CertLevelEnum.DomainValidation_NotServerValdation:
                    return "lv1.png";
                case (int)CertLevelEnum.DomainValidation_ServerValdation_Individual:
                    return "lv2.png";
                case (int)CertLevelEnum.DomainValidation_ServerValdation_Organization:
                    return "lv3.png";
                case (int)CertLevelEnum.DomainValidation_ServerValdation_Identity:
                    return "lv4.png";
                case (int)CertLevelEnum.SelfSigned:
                    return "lvp.png";
                case (int)CertLevelEnum.CannotVaild:
                case (int)CertLevelEnum.InValid:
                    return "lv_Error";
                case (int)CertLevelEnum.Error:
                    return "lv1.png";
                case (int)CertLevelEnum.DomainNotMatched:
                    return "lv_Error";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Open lock for unencrypted connections; STARTTLS and SSL/TLS share the closed lock.
        /// </summary>
        private string GetLockImage(SSLTypeEnum sslType)
        {
            return sslType == SSLTypeEnum.None ? "encrypt_void.png" : "encrypt.png";
        }

        /// <summary>
        /// Makes the lock icon open certificate details. The certificate bytes are captured when
        /// the handler is attached, so later changes to the model do not reach it. Null bytes make
        /// the tap do nothing.
        /// </summary>
        public void EncryptImgClickEvent(Image img, byte[] certBytes)
        {
            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (ss, ee) =>
            {
                try
                {
                    // BouncyCastle parses the DER bytes; a parse failure or a navigation exception
                    // is ignored, so the tap does nothing.
                    if (null != certBytes)
                    {
                        var certParser = new Org.BouncyCastle.X509.X509CertificateParser();
                        var cert = certParser.ReadCertificate(certBytes);
                        // The details page is pushed only when
                        // PageNavigationHelper.CheckWhetherNavigation allows navigating to
                        // CertificateDetails.
                        if (PageNavigationHelper.CheckWhetherNavigation(Navigation, typeof(CertificateDetails)))
                            Navigation.PushAsync(new CertificateDetails(cert, "encrypt_icon.png"));
                    }
                }
                catch
                {
                }
            };
            img.GestureRecognizers.Add(tapGestureRecognizer);
        }

        /// <summary>
        /// Returns the text shown under the level icon. ServerCertInfo fills the issuer, subject
        /// and identity strings, which only the three server-validated levels insert into their
        /// format strings. Unknown levels return null.
        /// </summary>
        private string GetCertLevelDescription(byte[] cert, int level)
        {
            string issuer = string.Empty;
            string subject = string.Empty;
            string Organization = string.Empty;
            string Individual = string.Empty;
            string identity = string.Empty;
            CertificateHelper.ServerCertInfo(cert, level, ref issuer, ref subject, ref Organization, ref Individual, ref identity);
            switch (level)
            {
                case (int)CertLevelEnum.DomainNotMatched:
                    return AppResource.邮件服务器部署的SSL证书域名不匹配;
                case (int)CertLevelEnum.CannotVaild:
                    return AppResource.无法验证证书状态;
                case (int)CertLevelEnum.NotTrusted:
                    return AppResource.无法验证证书状态;
                case (int)CertLevelEnum.DomainValidation_NotServerValdation:
                    return AppResource.域名已验证_服务器真实身份未验证;
                case (int)CertLevelEnum.InValid:
                    return AppResource.证书不可信;
                case (int)CertLevelEnum.Revoked:
                    return AppResource.证书已吊销;
                case (int)CertLevelEnum.Expired:
                    return AppResource.证书已过期;
                case (int)CertLevelEnum.UnsafeConnection:
                    return AppResource.无加密证书_不是安全的连接方式;
                case (int)CertLevelEnum.DomainValidation_ServerValdation_Individual:
                    // The individual level formats the subject, the organization level formats the
                    // issuer, and the identity level formats issuer, Individual and identity in
                    // that order.
                    return string.Format(AppResource.域名已验证_服务器身份已验证_个人___0_, subject);
                case (int)CertLevelEnum.DomainValidation_ServerValdation_Organization:
                    return string.Format(AppResource.域名已验证_服务器身份已验证_单位___0_, issuer);
                case (int)CertLevelEnum.DomainValidation_ServerValdation_Identity:
                    return string.Format(AppResource.域名已验证_服务器身份已验证__0___1___注册号__2_, issuer, Individual, identity);
                case (int)CertLevelEnum.Error:
                    return AppResource.域名已验证_服务器真实身份未验证;
                default:
                    break;
            }
            return null;
        }

        /// <summary>
        /// Rebuilds the table for a chosen tab. Exchange reuses a section built once; IMAP and POP3
        /// rebuild the receive section each time and reuse the SMTP and account sections. The
        /// backup section is not added again; tabs exist only in login mode, where it is never
        /// shown.
        /// </summary>
        protected void TabItem_Clicked(object sender, string tabItemName)
        {
            if (null == tableView)
            {
                return;
            }
            tableView.Root.Clear();
            string[] array_account_domain = _mailAccountModel.MailAccount.Split('@');
            // Indexing [1] requires the account to contain '@'; otherwise the index is out of
            // range.
            string mailSuffix = array_account_domain[1];
            if (tabItemName == EXCHANGE)
            {
                // The password cell is rebuilt so the account section can be added again after
                // Root.Clear(), keeping the typed password.
                InitAccountSection(true);
                _receiveMailServer.ServerType = MailProtocolType.EXCHANGE;
                // The Exchange section is built only on the first visit, so the Exchange server
                // text typed earlier survives later tab switches.
                if (null == sectionExChange)
                {
                    if (null != _mailSetting && null != _mailSetting.EXCHANGE)
                    {
                        InitExChangeSection(_mailSetting.EXCHANGE.Server);
                    }
                    else InitExChangeSection("mail." + mailSuffix);
                }
                tableView.Root.Add(sectionExChange);
                tableView.Root.Add(sectionAccount);
                tableView.Root.Add(sectionAccountExchange);
            }
            else
            {
                // Any non-Exchange tab other than "IMAP" is treated as POP3; ServerType must be
                // set before the section is rebuilt, since the port defaults and Switch methods
                // read it.
                _receiveMailServer.ServerType = (tabItemName == IMAP ? MailProtocolType.IMAP : MailProtocolType.POP3);
                sectionIMAPOrPOP3.Title = tabItemName;
                if (null != _mailSetting)
                {
                    InitImapOrPop3Section(_mailSetting, _receiveMailServer.ServerType.ToString());
                }
                else
                {
                    var mailSetting = new MailConfigHelper().GetDefault(mailSuffix.ToLowerInvariant());
                    InitImapOrPop3Section(mailSetting, _receiveMailServer.ServerType.ToString());
                }
                tableView.Root.Add(sectionIMAPOrPOP3);
                tableView.Root.Add(sectionSMTP);
                tableView.Root.Add(sectionAccount);
            }
        }

        /// <summary>
        /// Save entry point. The lock lets only one tap through until _isSave is cleared. It then
        /// closes the keyboard on iOS, runs login-mode checks, field checks and a network check,
        /// and hands off to PrepareLogin. Later steps run through dialogs and callbacks, which
        /// clear the flag themselves.
        /// </summary>
        protected async void ToolbarSave_Clicked(object sender, EventArgs args)
        {
            lock (_lockObj)
            {
                if (_isSave)
                {
                    return;
                }
                _isSave = true;
            }
            if (Device.RuntimePlatform == Device.iOS)
            {
                HUD.Instance.CloseKeyBord();
            }
            // Duplicate-account and account-limit checks apply only when a new account is added
            // from login.
            if (_isFromLogin)
            {
                if (this.IsAlreadyLoginCheck()) return;
                if (this.ExceedLimitCount()) return;
            }
            if (!this.ParameterCheck()) return;
            // The address is trimmed and lower-cased; PrepareLogin uses it to label the
            // confirmation dialogs.
            string mailAccount = this.lblAccount.LabelText.Trim().ToLowerInvariant();
            // Captured before login so LoginSuccess can pass the previous default account's
            // address on.
            _oldAccountModel = Rentetra.Comm.CurrentApp.DefaultAccountModel;
            if (!this.NetworkCheck()) return;
            this.PrepareLogin(mailAccount);
        }

        /// <summary>
        /// Blocks adding an address that already has a stored account, clearing the save guard and
        /// showing a message.
        /// </summary>
        private bool IsAlreadyLoginCheck()
        {
            if (null != BusinessFactory.GetInstance<MailAccountBLL>().GetByAccount(_mailAccountModel.MailAccount))
            {
                _isSave = false;
                HUD.Instance.Show(AppResource.邮箱已设置, false);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Refuses when 10 or more accounts are stored; with exactly 9 the new one is allowed. A
        /// null list counts as no accounts.
        /// </summary>
        private bool ExceedLimitCount()
        {
            var allAccount = BusinessFactory.GetInstance<MailAccountBLL>().GetAll();
            if (null != allAccount && allAccount.Count >= 10)
            {
                _isSave = false;
                HUD.Instance.Show(AppResource.帐号数量超出上限, false);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Address and password are always required; then Exchange needs only its server, while
        /// IMAP/POP3 needs both servers and both ports.
        /// </summary>
        private bool ParameterCheck()
        {
            if (string.IsNullOrEmpty(lblAccount.LabelText) || string.IsNullOrEmpty(lblEntryPassword.Text))
            {
                _isSave = false;
                HUD.Instance.Show(AppResource.邮箱名或密码不能为空, false);
                return false;
            }
            if (_receiveMailServer.ServerType == MailProtocolType.EXCHANGE)
            {
                return this.ExchangeParameterCheck();
            }
            return this.ImapOrPop3OrSmtpParameterCheck();
        }

        private bool ExchangeParameterCheck()
        {
            if (string.IsNullOrEmpty(ExChange_Server.Text))
            {
                _isSave = false;
                HUD.Instance.Show(AppResource.邮箱服务器参数不能为空, false);
                return false;
            }
            return true;
        }

        /// <summary>
        /// IsNumber is used both as a check and as the parsed port; a result of 0 is treated as
        /// invalid, and the receive error names POP3 or IMAP by the current type.
        /// </summary>
        private bool ImapOrPop3OrSmtpParameterCheck()
        {
            if (string.IsNullOrEmpty(IMPAOrPOP3_Server.Text)
                || string.IsNullOrEmpty(SMTP_Server.Text)
                || string.IsNullOrEmpty(IMPAOrPOP3_Port.Text)
                || string.IsNullOrEmpty(SMTP_Port.Text))
            {
                _isSave = false;
                HUD.Instance.Show(AppResource.邮箱服务器参数不能为空, false);
                return false;
            }
            if (StringFormatHelper.IsNumber(IMPAOrPOP3_Port.Text) == 0)
            {
                _isSave = false;
                string serverType = _receiveMailServer.ServerType == MailProtocolType.POP3 ? POP3 : IMAP;
                HUD.Instance.Show(serverType + AppResource.服务器端口有误, false);
                return false;
            }
            else if (StringFormatHelper.IsNumber(SMTP_Port.Text) == 0)
            {
                _isSave = false;
                HUD.Instance.Show(SMTP + AppResource.服务器端口有误, false);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Stops with a message when NetworkStatus reports no connection, clearing the guard first.
        /// </summary>
        private bool NetworkCheck()
        {
            var networkStatus = NetworkStatus.GetInstance();
            if (!networkStatus.HasNetwork())
            {
                _isSave = false;
                HUD.Instance.Show(AppResource.网络连接异常_请检查网络是否正常, false);
                return false;
            }
            return true;
        }

        /// <summary>
        /// Shows progress, asks SecurityHelper whether this address may log in, and dismisses the
        /// progress; a refusal clears the save guard.
        /// </summary>
        private async Task<bool> AllowLoginCheck(string mailAccount)
        {
            var title = AppResource.正在验证邮件服务器配置;
            HUD.Instance.ShowProgress(title, 0, false);
            var isAllow = await new SecurityHelper().IsAllowLogin(mailAccount);
            HUD.Instance.Dismiss(false);
            if (!isAllow)
            {
                _isSave = false;
            }
            return isAllow;
        }

        /// <summary>
        /// For IMAP, POP3 or SMTP types, each unencrypted server needs a yes/no confirmation before
        /// login. Example: receive None and SMTP SSL/TLS shows one dialog, and "yes" goes on
        /// through the SMTP check, which returns false, to LoginMailAccount. Exchange goes straight
        /// to login.
        /// </summary>
        private void PrepareLogin(string mailAccount)
        {
            if (_receiveMailServer.ServerType == MailProtocolType.IMAP || _receiveMailServer.ServerType == MailProtocolType.POP3 || _receiveMailServer.ServerType == MailProtocolType.SMTP)
            {
                // A true result means a dialog is open and its buttons continue the chain, so this
                // method must stop.
                if (ConnectReceiveServerContinue(mailAccount)) return;
                if (ConnectSmtpServerContinue(mailAccount)) return;
            }
            LoginMailAccount();
        }

        /// <summary>
        /// Receive-side confirmation; "yes" goes on to the SMTP check and then login, and "no"
        /// clears the save guard.
        /// </summary>
        private bool ConnectReceiveServerContinue(string mailAccount)
        {
            var mailServerInfo = CreateMailServerInfo(mailAccount, IMPAOrPOP3_Server.Text.Trim().ToLowerInvariant(), StringFormatHelper.IsNumber(IMPAOrPOP3_Port.Text), receiveMailSecOption);
            return ShowServerContinueDialog(mailServerInfo, () =>
            {
                if (ConnectSmtpServerContinue(mailAccount)) return;
                LoginMailAccount();
            }, () =>
            {
                _isSave = false;
            });
        }

        /// <summary>
        /// SMTP-side confirmation; "yes" logs in, and "no" clears the save guard.
        /// </summary>
        private bool ConnectSmtpServerContinue(string mailAccount)
        {
            var mailServerInfo = CreateMailServerInfo(mailAccount, SMTP_Server.Text.Trim().ToLowerInvariant(), StringFormatHelper.IsNumber(SMTP_Port.Text), smtpMailSecOption);
            return ShowServerContinueDialog(mailServerInfo, LoginMailAccount, () =>
            {
                _isSave = false;
            });
        }

        /// <summary>
        /// Builds a lookup-only MailServerInfo with no ServerType, used just to word the
        /// confirmation dialog.
        /// </summary>
        private MailServerInfo CreateMailServerInfo(string mailAccount, string serverName, int port, SSLTypeEnum sSLType)
        {
            return new MailServerInfo()
            {
                MailAccount = mailAccount,
                ServerName = serverName,
                ServerPort = port,
                SecOption = sSLType
            };
        }

        /// <summary>
        /// Shows "server:name:port" with a newline and a warning only for unencrypted servers, and
        /// returns true so the caller stops. Encrypted servers return false with no dialog.
        /// </summary>
        private bool ShowServerContinueDialog(MailServerInfo mailServerInfo, Action loginAction, Action cancelAction)
        {
            if (mailServerInfo.SecOption == SSLTypeEnum.None)
            {
                var msg = string.Format("{0}:{1}:{2}{3}{4}", AppResource.服务器,
                    mailServerInfo.ServerName, mailServerInfo.ServerPort, Environment.NewLine, AppResource.无加密证书_不是安全的连接方式);
                CustomAlertDialog.Instance.ShowCustomDialog(this, loginAction, cancelAction, msg, AppResource.是, AppResource.否, AppResource.是否继续连接服务器, false);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Runs the chosen login. Exchange goes to ValidateExchange; otherwise a fresh model is
        /// built from the cells and checked by receive login and then SMTP login, each with 60
        /// seconds, before LoginSuccess. An exception clears the guard and closes the progress
        /// display.
        /// </summary>
        private async void LoginMailAccount()
        {
            try
            {
                if (_receiveMailServer.ServerType == MailProtocolType.EXCHANGE)
                {
                    ValidateExchange();
                }
                else
                {
                    // 60 000 ms per protocol, separate from the 10 000 ms MillisecondsTimeout used
                    // for Exchange.
                    int millisecondsTimeout = 60 * 1000;
                    MailAccountModel accountModel = new MailAccountModel()
                    {
                        MailAccount = this.lblAccount.LabelText.Trim().ToLowerInvariant(),
                        Priority = this.lblEntryPassword.Text.Trim(),
                        IsLocalKeep = _mailAccountModel.IsLocalKeep
                    };
                    // SMTP is tried only after receive login succeeds, because SmtpLogin reuses
                    // the helper that ImapOrPop3Login chose.
                    if (!await ImapOrPop3Login(accountModel, millisecondsTimeout)) return;
                    if (!await SmtpLogin(accountModel, millisecondsTimeout)) return;
                    LoginSuccess(accountModel);
                }
            }
            catch (Exception ex)
            {
                _isSave = false;
                HUD.Instance.Dismiss(false);
            }
        }

        /// <summary>
        /// The save guard is released at the start because the Exchange result is reported through
        /// dialogs, and any exception here is caught and reported as a failed login.
        /// </summary>
        private async void ValidateExchange()
        {
            try
            {
                _isSave = false;
                _iMailHelper = ExchangeServer.GetInstance();
                string serverName = ExChange_Server.Text?.Trim().ToLowerInvariant();
                string account = lblAccount.LabelText?.Trim().ToLowerInvariant();
                string password = lblEntryPassword.Text?.Trim();
                string domain = "";
                string loginName = "";
                // Domain and login name come from LabelText outside login mode and from Text in
                // login mode, matching how InitAccountSection built those cells.
                if (!this._isFromLogin)
                {
                    domain = lblDomain.LabelText?.Trim().ToLowerInvariant();
                    loginName = lblLoginName.LabelText?.Trim().ToLowerInvariant();
                }
                else
                {
                    domain = lblDomain.Text?.Trim().ToLowerInvariant();
                    loginName = lblLoginName.Text?.Trim().ToLowerInvariant();
                }
                MailAccountModel accountModel = new MailAccountModel()
                {
                    UserName = account,
                    MailAccount = account,
                    Priority = password,
                    Domain = domain,
                    LoginName = loginName
                };
                // The certificate starts as null; after the attempt, the cache keyed by server
                // name supplies whatever certificate the Exchange helper recorded.
                byte[] certRaw = null;
                accountModel.ReceiveMailServer = new MailServerInfo()
                {
                    MailAccount = account,
                    ServerName = serverName,
                    ServerType = MailProtocolType.EXCHANGE,
                    ServerCertificate = certRaw
                };
                var result = await this.GetExchangeLoginResult(accountModel);
                // The cache lookup uses the trimmed, lower-cased server name, so the same form
                // must be used wherever entries are added.
                if (GlobaVariable.ExchangeFoldLoginCache.ContainsKey(serverName)) certRaw = GlobaVariable.ExchangeFoldLoginCache[serverName];
                if (result)
                {
                    ExcahngeLoginAfterSuccess(accountModel, accountModel.UserName, certRaw);
                }
                else
                {
                    ExcahngeLoginFailed(serverName, certRaw);
                }
            }
            catch (Exception ex)
            {
                HUD.Instance.Dismiss(false);
                HUD.Instance.Show(AppResource.登录失败, false);
            }
        }

        /// <summary>
        /// Runs the Exchange folder check on the thread pool. The 10-second token only keeps the
        /// task from starting once it has expired, since VerifyLoginByGetFolder gets no token. The
        /// helper may rewrite the account through ref, and that value becomes UserName.
        /// </summary>
        private async Task<bool> GetExchangeLoginResult(MailAccountModel accountModel)
        {
            CancellationTokenSource cancellationTokenSource = new CancellationTokenSource(OptionServer.MillisecondsTimeout);
            byte[] serviceCertRaw = null;
            return await Task.Run(() =>
            {
                var title = AppResource.正在验证邮件服务器配置;
                HUD.Instance.Dismiss(false);
                HUD.Instance.ShowProgress(title, 0, false);
                _iMailHelper = ExchangeServer.GetInstance();
                var account = accountModel.MailAccount;
                // A non-blank login name is used instead of the address; for example, LoginName
                // "jdoe" logs in as "jdoe" while MailAccount keeps the address.
                account = !string.IsNullOrWhiteSpace(accountModel.LoginName) ? accountModel.LoginName : account;
                var result = _iMailHelper.VerifyLoginByGetFolder(ref account, accountModel, ref serviceCertRaw);
                accountModel.UserName = account;
                return result;
            }, cancellationTokenSource.Token);
        }

        /// <summary>
        /// Same verification run inline on the caller's thread; any exception returns false.
        /// </summary>
        private bool GetExchangeLoginResultSync(MailAccountModel accountModel)
        {
            byte[] serviceCertRaw = null;
            try
            {
                _iMailHelper = ExchangeServer.GetInstance();
                var account = accountModel.MailAccount;
                account = !string.IsNullOrWhiteSpace(accountModel.LoginName) ? accountModel.LoginName : account;
                var result = _iMailHelper.VerifyLoginByGetFolder(ref account, accountModel, ref serviceCertRaw);
                accountModel.UserName = account;
                return result;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// For Exchange the SMTP server mirrors the receive server and certificate, so both point
        /// at the same host. UserName is written to both models before LoginSuccess merges
        /// everything else.
        /// </summary>
        private void ExcahngeLoginAfterSuccess(MailAccountModel accountModel, string userName, byte[] certRaw)
        {
            accountModel.ReceiveMailServer.MailAccount = accountModel.MailAccount;
            accountModel.ReceiveMailServer.ServerName = accountModel.ReceiveMailServer.ServerName;
            accountModel.ReceiveMailServer.ServerCertificate = certRaw;

            accountModel.SmtpMailServer = new MailServerInfo()
            {
                MailAccount = accountModel.MailAccount,
                ServerName = accountModel.ReceiveMailServer.ServerName,
                ServerType = MailProtocolType.EXCHANGE,
                ServerCertificate = certRaw
            };
            accountModel.UserName = userName;
            _mailAccountModel.UserName = userName;
            accountModel.IsLocalKeep = _mailAccountModel.IsLocalKeep;
            LoginSuccess(accountModel);
        }

        /// <summary>
        /// Checks whether the failure came from an untrusted certificate. The cache key is the hex
        /// SHA-256 of the certificate plus the lower-cased, trimmed server name. If the cached
        /// result is not trusted, the user may accept it; acceptance is recorded in memory and
        /// through ValidateCertCashBLL, and login is retried.
        /// </summary>
        private void ExcahngeLoginFailed(string serverName, byte[] certRaw)
        {
            if (certRaw != null)
            {
                string key = Hex.ToHexString(PKIHelper.ComputeHash(certRaw, "sha_256")) + serverName.ToLowerInvariant().Trim();
                if (GlobaVariable.CertificateCheckManager.ContainsKey(key))
                {
                    var cerItem = GlobaVariable.CertificateCheckManager[key];
                    if (!cerItem.IsTrust)
                    {
                        ValidationResult validateResult = cerItem.Result;
                        var msg = string.Format("{0}:{1}{2}{3}", AppResource.服务器,
                            serverName, Environment.NewLine, AppResource.邮件服务器部署的SSL证书不可信);
                        HUD.Instance.Dismiss(false);
                        // Choosing "yes" stores a trusted result with SelectType 1 before calling
                        // LoginMailAccount again, so the retry finds the certificate trusted; "no"
                        // shows the failure message.
                        CustomAlertDialog.Instance.ShowCustomDialog(this, () =>
                        {
                            GlobaVariable.AddCertificateCheckManager(key, new CheckResult { IsTrust = true, SelectType = 1, Result = validateResult });
                            BusinessFactory.GetInstance<ValidateCertCashBLL>().AddVaildateCash(key, true, ValidateCertCashHelper.SwitchStatus(validateResult), 1);
                            LoginMailAccount();
                        }, () =>
                        {
                            HUD.Instance.Show(AppResource.登录失败, false);
                        }, msg, AppResource.是, AppResource.否, AppResource.是否继续连接服务器, false);
                        return;
                    }
                }
            }
            // No certificate, no cache entry, or an already trusted certificate all end with the
            // generic failure message.
            HUD.Instance.Dismiss(false);
            HUD.Instance.Show(AppResource.登录失败, false);
        }

        /// <summary>
        /// Picks the POP3 or IMAP helper, clears the save guard, builds the receive server from the
        /// cells and validates it. Success returns true; a timeout and every other status show a
        /// message and return false.
        /// </summary>
        private async Task<bool> ImapOrPop3Login(MailAccountModel accountModel, int millisecondsTimeout)
        {
            switch (_receiveMailServer.ServerType)
            {
                case MailProtocolType.POP3:
                    _iMailHelper = new MailPop3Helper();
                    break;
                case MailProtocolType.IMAP:
                    _iMailHelper = new MailImapHelper();
                    break;
            }
            // The guard is cleared before the long validation, so every exit after this point
            // already leaves save available again.
            _isSave = false;
            accountModel.ReceiveMailServer = new MailServerInfo()
            {
                MailAccount = accountModel.MailAccount,
                ServerName = this.IMPAOrPOP3_Server.Text.Trim().ToLowerInvariant(),
                ServerPort = StringFormatHelper.IsNumber(this.IMPAOrPOP3_Port.Text),
                SecOption = receiveMailSecOption,
                ServerType = this._receiveMailServer.ServerType
            };
            var loginStatus = await this.MailServerValidate(accountModel, this._receiveMailServer.ServerType, millisecondsTimeout);
            HUD.Instance.Dismiss(false);
            switch (loginStatus)
            {
                case LoginStatus.Success:
                    return true;
                case LoginStatus.Timeout:
                    HUD.Instance.Show(AppResource.登录超时, false);
                    return false;
            }
            this.ShowErrorTips(loginStatus, accountModel.ReceiveMailServer);
            return false;
        }

        /// <summary>
        /// Builds the SMTP server from the cells and validates it with the helper chosen for the
        /// receive server, so it must run after ImapOrPop3Login.
        /// </summary>
        private async Task<bool> SmtpLogin(MailAccountModel accountModel, int millisecondsTimeout)
        {
            accountModel.SmtpMailServer = new MailServerInfo()
            {
                MailAccount = accountModel.MailAccount,
                ServerName = this.SMTP_Server.Text.Trim().ToLowerInvariant(),
                ServerPort = StringFormatHelper.IsNumber(this.SMTP_Port.Text),
                SecOption = smtpMailSecOption,
                ServerType = MailProtocolType.SMTP
            };
            var loginStatus = await this.MailServerValidate(accountModel, MailProtocolType.SMTP, millisecondsTimeout);
            if (loginStatus == LoginStatus.Success)
            {
                return true;
            }
            else if (loginStatus == LoginStatus.Timeout)
            {
                HUD.Instance.Dismiss(false);
                HUD.Instance.Show(AppResource.验证SMTP服务器超时, false);
                return false;
            }
            HUD.Instance.Dismiss(false);
            this.ShowErrorTips(loginStatus, accountModel.SmtpMailServer);
            return false;
        }

        /// <summary>
        /// Runs the helper's check in an inner task, which reports its result by writing
        /// loginStatus through ref, and waits up to the time limit. If the task has not finished,
        /// the result is Timeout even though the task keeps running. The status starts as Error,
        /// and the Exchange case leaves it there.
        /// </summary>
        private async Task<LoginStatus> MailServerValidate(MailAccountModel accountModel, MailProtocolType mailProtocolType, int millisecondsTimeout)
        {
            bool isValidateSuccess = false;
            var loginStatus = LoginStatus.Error;
            await Task.Run(() =>
            {
                // The progress display gets the time limit, so it can show a countdown of the same
                // length as the wait.
                HUD.Instance.ShowProgress(AppResource.正在验证邮件服务器配置, millisecondsTimeout, true);
                var source = new CancellationTokenSource();
                var valitateTask = new Task(() =>
                {
                    switch (mailProtocolType)
                    {
                        case MailProtocolType.EXCHANGE:
                            break;
                        case MailProtocolType.IMAP:
                        case MailProtocolType.POP3:
                            _iMailHelper.ValidateAccount(accountModel, source, ref loginStatus, true);
                            break;
                        case MailProtocolType.SMTP:
                            _iMailHelper.ValidateSmtp(accountModel, source, ref loginStatus, true);
                            break;
                    }
                }, source.Token);
                valitateTask.Start();
                // Wait returns false after the limit; for example, with 60000 ms, a check still
                // running at 60 s turns into LoginStatus.Timeout.
                isValidateSuccess = valitateTask.Wait(millisecondsTimeout, source.Token);
            });
            if (!isValidateSuccess)
            {
                loginStatus = LoginStatus.Timeout;
            }
            return loginStatus;
        }

        /// <summary>
        /// Turns a failed status into a message. Some domains get a guide dialog instead of a plain
        /// message, and for wrong credentials the text names the protocol whose service may be off.
        /// </summary>
        private void ShowErrorTips(LoginStatus loginStatus, MailServerInfo mailServer)
        {
            string errorTips = "";
            string[] array_account_domain = _mailAccountModel.MailAccount.Split('@');
            string mailSuffix = array_account_domain.Length > 1 ? array_account_domain[1] : "";
            switch (loginStatus)
            {
                case LoginStatus.Error:
                    errorTips += AppResource.服务器设置验证超时;
                    HUD.Instance.Show(errorTips, false);
                    break;
                case LoginStatus.ServerError:
                    errorTips += AppResource.连接邮箱服务器失败;
                    // For ServerError, a few listed domains open a guide dialog with an extended
                    // hint; other domains get a plain message.
                    if (mailSuffix == "qq.com")
                    {
                        errorTips = errorTips + "," + AppResource.或IMAP_POP3服务未开通;
                        OpenServiceGuideQQ(errorTips);
                    }
                    else if (mailSuffix == "icloud.com")
                    {
                        errorTips = errorTips + "," + AppResource.邮箱不正确或密码错误 + "," + AppResource.或IMAP服务未开通;
                        OpenServiceGuideIcloud(errorTips);
                    }
                    else
                    {
                        HUD.Instance.Show(errorTips, false);
                    }
                    break;
                // The protocol part of the hint comes from the server that failed, so an SMTP
                // failure names SMTP even when receive login succeeded.
                case LoginStatus.AccountOrPwdError:
                    switch (mailServer.ServerType)
                    {
                        case MailProtocolType.POP3:
                            errorTips = errorTips + AppResource.邮箱不正确或密码错误 + "," + AppResource.或POP3服务未开通;
                            break;
                        case MailProtocolType.IMAP:
                            errorTips = errorTips + AppResource.邮箱不正确或密码错误 + "," + AppResource.或IMAP服务未开通;
                            break;
                        case MailProtocolType.SMTP:
                            errorTips = errorTips + AppResource.邮箱不正确或密码错误 + "," + AppResource.或SMTP服务未开通;
                            break;
                        default:
                            errorTips += AppResource.邮箱不正确或密码错误;
                            break;
                    }
                    // These domains get the guide dialog; all others get a plain message asking
                    // them to contact their mail provider.
                    if (mailSuffix == "163.com" || mailSuffix == "126.com" || mailSuffix == "yeah.net")
                    {
                        OpenServiceGuide163(errorTips);
                    }
                    else
                    {
                        errorTips = errorTips + "," + AppResource.请联系您的邮件服务提供商开通;
                        HUD.Instance.Show(errorTips, false);
                    }
                    break;
                // Certificate statuses set only the text of errorTips here; nothing in this method
                // displays it.
                case LoginStatus.SSLExpired:
                    errorTips = AppResource.邮件服务器部署的SSL证书已过期;
                    break;
                case LoginStatus.SSLRevoked:
                    errorTips = AppResource.邮件服务器部署的SSL证书已被吊销;
                    break;
                case LoginStatus.SSLIsNotTrusted:
                    errorTips = AppResource.邮件服务器部署的SSL证书不可信;
                    break;
                case LoginStatus.SSLIsNotTrustedWhenUntrustedRoot:
                    errorTips = AppResource.无法验证邮件服务器部署的SSL证书是否可信;
                    break;
                case LoginStatus.SSLCheckFailWhenUntrustedRoot:
                    errorTips = AppResource.验证邮件服务器部署的SSL证书失败;
                    break;
                case LoginStatus.SSLIsNoneType:
                    errorTips = AppResource.当前连接不是安全连接;
                    break;
                case LoginStatus.SSLIsInconformity:
                    errorTips = AppResource.邮件服务器部署的SSL证书域名不匹配;
                    break;
            }
        }

        /// <summary>
        /// Copies the validated credentials into the shared model. It carries the stored server Ids
        /// and CertLevel onto the new server objects so they refer to the existing records. It then
        /// replaces both server objects and hands everything to LoginHelper with UpdateAccount as
        /// its callback.
        /// </summary>
        private void LoginSuccess(MailAccountModel accountModel)
        {
            _mailAccountModel.MailAccount = accountModel.MailAccount;
            _mailAccountModel.Priority = accountModel.Priority;
            _mailAccountModel.UserName = accountModel.UserName;
            _mailAccountModel.Domain = accountModel.Domain;
            _mailAccountModel.LoginName = accountModel.LoginName;
            _mailAccountModel.IsLocalKeep = accountModel.IsLocalKeep;
            if (null != _mailAccountModel.ReceiveMailServer)
            {
                accountModel.ReceiveMailServer.Id = _mailAccountModel.ReceiveMailServer.Id;
                accountModel.ReceiveMailServer.CertLevel = _mailAccountModel.ReceiveMailServer.CertLevel;
                // A newly captured certificate is copied only when the stored server had none; an
                // existing certificate is not overwritten at this step.
                if (accountModel.ReceiveMailServer.ServerCertificate != null && _mailAccountModel.ReceiveMailServer.ServerCertificate == null)
                {
                    _mailAccountModel.ReceiveMailServer.ServerCertificate = accountModel.ReceiveMailServer.ServerCertificate;
                }
            }
            if (null != _mailAccountModel.SmtpMailServer)
            {
                accountModel.SmtpMailServer.Id = _mailAccountModel.SmtpMailServer.Id;
                accountModel.SmtpMailServer.CertLevel = _mailAccountModel.SmtpMailServer.CertLevel;
                if (accountModel.SmtpMailServer.ServerCertificate != null && _mailAccountModel.SmtpMailServer.ServerCertificate == null)
                {
                    _mailAccountModel.SmtpMailServer.ServerCertificate = accountModel.SmtpMailServer.ServerCertificate;
                }
            }
            _mailAccountModel.ReceiveMailServer = accountModel.ReceiveMailServer;
            _mailAccountModel.SmtpMailServer = accountModel.SmtpMailServer;
            // The previous default account's address, or an empty string when there was none.
            var oldAccount = null == _oldAccountModel ? string.Empty : _oldAccountModel.MailAccount;
            Rentetra.Helper.LoginHelper.LoginSuccess(this, _mailAccountModel, _iMailHelper, oldAccount, _loginAction, _isFromLogin, UpdateAccount);
        }

        /// <summary>
        /// Forwards the shared model to the password-update callback; in the other modes no
        /// callback is set and nothing happens.
        /// </summary>
        private void UpdateAccount()
        {
            if (null != _updateAccountPasswardSuccess)
            {
                _updateAccountPasswardSuccess(this._mailAccountModel);
            }
        }

        /// <summary>
        /// Failure dialog whose confirm button opens the embedded guide "OpenServiceGuideQQ";
        /// cancel has no action.
        /// </summary>
        private void OpenServiceGuideQQ(string errorTips)
        {
            CustomAlertDialog.Instance.ShowCustomDialog(this, () =>
            {
                ViewOpenServiceGuide("OpenServiceGuideQQ");
            }, null, AppResource.登录失败, AppResource.如何开启, AppResource.取消, errorTips, false);
        }

        /// <summary>
        /// Same dialog shape as OpenServiceGuideQQ, opening the embedded guide
        /// "OpenServiceGuide163".
        /// </summary>
        private void OpenServiceGuide163(string errorTips)
        {
            CustomAlertDialog.Instance.ShowCustomDialog(this, () =>
            {
                ViewOpenServiceGuide("OpenServiceGuide163");
            }, null, AppResource.登录失败, AppResource.如何开启, AppResource.取消, errorTips, false);
        }

        /// <summary>
        /// Opens an embedded guide chosen by culture: the "-zh" file only when CultureCode is
        /// exactly "zh-CN", and the "-en" file otherwise.
        /// </summary>
        private void OpenServiceGuideGmail(string errorTips)
        {
            CustomAlertDialog.Instance.ShowCustomDialog(this, () =>
            {
                string fileName = "OpenServiceGuideGmail-en";
                if (Rentetra.Comm.CurrentApp.CultureCode != null && Rentetra.Comm.CurrentApp.CultureCode == "zh-CN")
                {
                    fileName = "OpenServiceGuideGmail-zh";
                }
                ViewOpenServiceGuide(fileName);
            }, null, AppResource.登录失败, AppResource.如何开启, AppResource.取消, errorTips, false);
        }

        /// <summary>
        /// Opens a remote help page in a WebView, picking the Chinese or English page by whether
        /// CultureCode equals "zh-CN".
        /// </summary>
        private void OpenServiceGuideIcloud(string errorTips)
        {
            CustomAlertDialog.Instance.ShowCustomDialog(this, () =>
            {
                bool isChinaCulture = false;
                if (Rentetra.Comm.CurrentApp.CultureCode != null && Rentetra.Comm.CurrentApp.CultureCode == "zh-CN")
                {
                    isChinaCulture = true;
                }
                if (isChinaCulture)
                {
                    ViewOpenServiceGuideHtmlUrl("https://support.apple.com/zh-cn/HT204397");
                }
                else
                {
                    ViewOpenServiceGuideHtmlUrl("https://support.apple.com/en-us/HT204397");
                }
            }, null, AppResource.登录失败, AppResource.如何开启, AppResource.取消, errorTips, false);
        }

        /// <summary>
        /// Loads an embedded HTML guide named "Rentetra.Files.OpenServiceGuide.&lt;fileName&gt;.html".
        /// If the resource is missing, the page is blank.
        /// </summary>
        private void ViewOpenServiceGuide(string fileName)
        {
            // The resource is read from the assembly that defines AccountLogin, so guide files
            // must be embedded there under this naming pattern.
            var stream = typeof(AccountLogin).GetTypeInfo().Assembly.GetManifestResourceStream(string.Format("Rentetra.Files.OpenServiceGuide.{0}.html", fileName));
            string htmlText = "";
            if (null != stream)
            {
                using (var reader = new StreamReader(stream))
                {
                    htmlText = reader.ReadToEnd();
                }
            }

            var source = new HtmlWebViewSource
            {
                Html = htmlText
            };
            var webView = new WebView
            {
                Source = source,
                VerticalOptions = LayoutOptions.FillAndExpand,
            };
            // The guide opens as a plain page pushed through PageNavigationHelper.
            PageNavigationHelper.PushAsync(new ContentPage { Content = webView, Title = Branenor.Portable.Res.AppResource.如何开启IMAP_POP3协议 }, Navigation, true);
        }

        /// <summary>
        /// Loads the given address straight into a WebView on a page pushed the same way as the
        /// embedded guides.
        /// </summary>
        private void ViewOpenServiceGuideHtmlUrl(string Url)
        {
            var webView = new WebView
            {
                Source = Url,
                VerticalOptions = LayoutOptions.FillAndExpand,
            };
            PageNavigationHelper.PushAsync(new ContentPage { Content = webView, Title = Branenor.Portable.Res.AppResource.如何开启IMAP_POP3协议 }, Navigation, true);
        }
    }
}
