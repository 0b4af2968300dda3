/*
 * Builds the page where a user adds a mail account, then runs the automatic server discovery and
 * login that follows. A tap on the login button or the Google image passes a single-entry guard.
 * Gmail and Outlook addresses go to an OAuth token flow; every other address goes through limit,
 * input, duplicate and network checks, then a server setting is fetched and AllLoign runs.
 * AllLoign tries Exchange first, then IMAP candidates, then POP3 if IMAP fails, and after a
 * receiving success it tries SMTP; each attempt is recorded in loginStatusModelList, and the run
 * ends either in LoginHelper.LoginSuccess or on the OptionServer manual-setting page.
 * _entryMailAccount, _mailSetting, _mailHelper and the candidate lists are shared state filled
 * step by step, so GetMailSetting must finish before AllLoign. Acceptance of the legal terms is
 * stored in app settings and decides whether the login button, the Google image and the settings
 * toolbar item are enabled.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Branenor.Portable.ComConst;
using Branenor.Portable.Common.Enum;
using Branenor.Portable.Common.Enum.Mail;
using Branenor.Portable.Helper;
using Branenor.Portable.Model;
using Branenor.Portable.PKI;
using Branenor.Portable.Res;
using Branenor.Portable.ViewModel;
using Rentetra.Comm;
using Rentetra.Dependencies;
using Rentetra.Helper;
using Rentetra.Renderers;
using Rentetra.SDK.Model;
using Org.BouncyCastle.Utilities.Encoders;
using Xamarin.Forms;
using Branenor.Server;
using Rentetra.SDK;
using Branenor.Portable.Business;
using Branenor.Portable.OAuth;
using Branenor.Portable.OAuth.Google;
using Branenor.Portable.OAuth.Outlook;
using MimeKit;

namespace Rentetra.Views
{
	public class AccountLogin : ClearIOSBackButtonTitlePage
	{
		/// <summary>
		/// Wait limit for one server validation, also passed to the progress indicator and to the
		/// cancellation source of the Exchange check.
		/// </summary>
		private const int MillisecondsTimeout = 10000;

		/// <summary>
		/// Default account captured when the page is built; only its MailAccount is passed on to
		/// LoginHelper.LoginSuccess, with an empty string when there is no default account.
		/// </summary>
		private readonly MailAccountModel _oldAccountModel;
		/// <summary>
		/// Candidate servers built by InitMailServerList and tried in list order; a list shrinks
		/// when unencrypted entries are filtered out before a stage starts.
		/// </summary>
		private List<MailServerInfo> _imapMailServerList;
		private List<MailServerInfo> _smtpMailServerList;
		private List<MailServerInfo> _pop3MailServerList;

		/// <summary>
		/// Server setting discovered for the address being added. When it has an Exchange or IMAP
		/// part, its POP3 part is moved into _pop3MailSetting and put back before the setting is
		/// handed to OptionServer.
		/// </summary>
		private MailServerSettingModel _mailSetting;
		/// <summary>
		/// POP3 part held aside by GetMailSetting; null when discovery gave no Exchange or IMAP
		/// part, or gave no POP3 part.
		/// </summary>
		private MailSettingModel _pop3MailSetting = null;

		//Xamarin Control
		private MyEntry txtUserName;
		private MyEntry txtUserPwd;
		private BoxView txtUserNameLine;
		private BoxView txtUserPwdLine;
		private StackLayout userNameLayout;
		private StackLayout userPwdLayout;
		private Button loginBtn;
		private Image imageChk;

		/// <summary>
		/// Whether the legal terms are accepted. It is loaded from app settings in the constructor
		/// and flipped by ImageTapGest_Tapped, and it drives the enabled state and colours of the
		/// login controls.
		/// </summary>
		private bool isCheckAgreeLegalterm = false;
		/// <summary>
		/// "deleteAllFirstLogin" hides the back button and blocks back presses; the value is also
		/// passed to OptionServer and LoginHelper.LoginSuccess.
		/// </summary>
		public string LoginAction { get; set; } = "";

		/// <summary>
		/// True when no setting could be fetched and MailConfigHelper.GetDefault supplied one;
		/// InitMailServerList then appends guessed "mail." and "pop3." hosts for the domain.
		/// </summary>
		public bool _IsDefaultMailset { get; set; }

		/// <summary>
		/// Account being assembled across the login steps; Priority holds either the typed password
		/// or the OAuth access token.
		/// </summary>
		private MailAccountModel _entryMailAccount = new MailAccountModel();
		/// <summary>
		/// Replaced per stage with an IMAP, POP3 or Exchange helper. Whichever helper is current
		/// when a stage succeeds is the one passed to LoginSuccess.
		/// </summary>
		private IMailHelper _mailHelper = new MailImapHelper();

		/// <summary>
		/// Re-entry flag for the login handler. It is set under _lockLoginObj and cleared by every
		/// early-exit check, by the error paths and by GetMailSetting before server probing starts.
		/// </summary>
		private bool _isCilckLoginBtn = false;
		private readonly object _lockLoginObj = new object();
		/// <summary>
		/// Filled by reference during setting discovery and copied into the Exchange candidate
		/// built by InitMailServerList.
		/// </summary>
		private string exchangeVersion = string.Empty;

		/// <summary>
		/// One entry per server attempt. It is cleared in GetMailSetting and read by
		/// ShowAutoStatusResult to choose the message shown on the manual-setting page.
		/// </summary>
		private List<LoginStatusModel> loginStatusModelList { get; set; } = new List<LoginStatusModel>();
		private Grid googleLogin;

		private Image googleLoginIcon;

		private BoxView googleBoxView;
		private AppSettingsBLL appSettingsBLL = BusinessFactory.GetInstance<AppSettingsBLL>();
		private ToolbarItem toolbarOption;

		/// <summary>
		/// Set in the constructor when any stored account exists; OnBackButtonPressed uses it to
		/// keep the user on this page.
		/// </summary>
		public bool HasAccount { get; set; }

		// 邮箱账户的数量
		public int AccountCount { get; set; }
		/// <summary>
		/// Builds the agreement row: a checkbox image that always starts unchecked, and a label
		/// that opens UserAgreement when PageNavigationHelper.CheckWhetherNavigation allows it. The
		/// constructor adds this row only when the terms are not yet accepted.
		/// </summary>
		private StackLayout CreateLegalTerms(string text)
		{
			var buttonCheked = false;
			var imageChk = new Image
			{
				Source = CommonHelper.GetImageSource(buttonCheked ? "checked.png" : "unchecked.png"),
				WidthRequest = 25,
				HeightRequest = 25,
				HorizontalOptions = LayoutOptions.CenterAndExpand,
				VerticalOptions = LayoutOptions.Start,
			};
			var tapGestRecognizer = new TapGestureRecognizer();
			// The handler reads the tapped image back from sender, so the same handler serves any
			// checkbox built here.
			tapGestRecognizer.Tapped += ImageTapGest_Tapped;
			imageChk.GestureRecognizers.Add(tapGestRecognizer);
			var label = new Label
			{
				Text = text,
				TextColor = Color.FromHex("3bb777"),
				HorizontalTextAlignment = TextAlignment.Start,
				VerticalTextAlignment = TextAlignment.Center,
				HorizontalOptions = LayoutOptions.Center,
				FontSize = 12,
			};
			var tapGes = new TapGestureRecognizer();
			tapGes.Tapped += (sender, e) =>
			{
				if (PageNavigationHelper.CheckWhetherNavigation(Navigation, typeof(UserAgreement)))
				{
					Navigation.PushAsync(new UserAgreement());
				}
			};
			label.GestureRecognizers.Add(tapGes);
			var newstackLayout = new StackLayout
			{
				Orientation = StackOrientation.Horizontal,
				HorizontalOptions = LayoutOptions.Start,
				Margin = new Thickness(0, 20, 0, 0)
			};
			newstackLayout.Children.Add(imageChk);
			newstackLayout.Children.Add(label);
			return newstackLayout;
		}

		/// <summary>
		/// Toggles acceptance and brings the login button, Google image, toolbar item and checkbox
		/// into line with it, then stores the choice. For example, a first tick with no stored
		/// record adds one with "true"; a later untick updates it to "false"; unticking when no
		/// record exists stores nothing.
		/// </summary>
		private void ImageTapGest_Tapped(object sender, EventArgs e)
		{
			// Keeps the tapped image in the field, replacing whatever it held before.
			imageChk = (Image)sender;
			isCheckAgreeLegalterm = !isCheckAgreeLegalterm;
			if (imageChk != null)
			{
				loginBtn.IsEnabled = isCheckAgreeLegalterm;
				imageChk.Source = CommonHelper.GetImageSource(isCheckAgreeLegalterm ? "checked.png" : "unchecked.png");
				// When the terms are not accepted, the Google image is both disabled and swapped
				// to the gray asset.
				googleLoginIcon.IsEnabled = isCheckAgreeLegalterm;
				var newBtngoogleLoginIconNormal = "btn_google_signin_dark_normal_web.png";
				var newBtngoogleLoginIconDisable = "btn_google_signin_gray_web.png";
				newBtngoogleLoginIconNormal = isCheckAgreeLegalterm ? newBtngoogleLoginIconNormal : newBtngoogleLoginIconDisable;
				googleLoginIcon.Source = CommonHelper.GetImageSource(newBtngoogleLoginIconNormal);
			}
			toolbarOption.IsEnabled = isCheckAgreeLegalterm;
			SetBtnColor(loginBtn);
			if (isCheckAgreeLegalterm)
			{
				// The stored record is written only when its value actually changes.
				var appSetting = appSettingsBLL.GetBySettingType(AppSettingsType.AgreenLegalterms);
				if (appSetting == null)
				{
					var appSettingsInfo = new AppSettingsInfo
					{
						ItemText = AppSettingsType.AgreenLegalterms,
						ItemValue = "true"
					};
					appSettingsBLL.Add(appSettingsInfo);
				}
				else if (appSetting.ItemValue != "true")
				{
					appSetting.ItemValue = "true";
					appSettingsBLL.Update(appSetting);
				}
			}
			else
			{
				var appSetting = appSettingsBLL.GetBySettingType(AppSettingsType.AgreenLegalterms);
				if (appSetting != null)
				{
					if (appSetting.ItemValue != "false")
					{
						appSetting.ItemValue = "false";
						appSettingsBLL.Update(appSetting);
					}
				}
			}
		}

		/// <summary>
		/// Green with white text when the terms are accepted, light gray with black text otherwise;
		/// callers must set isCheckAgreeLegalterm first.
		/// </summary>
		private void SetBtnColor(Button button)
		{
			if (!isCheckAgreeLegalterm)
			{
				button.TextColor = Color.Black;
				button.BackgroundColor = Color.FromHex("EAEAEA");
				button.BorderColor = Color.FromHex("EAEAEA");
			}
			else
			{
				button.TextColor = Color.White;
				button.BackgroundColor = Color.FromHex("3bb777");
				button.BorderColor = Color.FromHex("3bb777");
			}
		}

		/// <summary>
		/// Shows the pressed asset for 100 ms as tap feedback, then runs the normal login handler
		/// with null arguments; the handler reads the address itself, so a Gmail address goes on to
		/// the OAuth path.
		/// </summary>
		private async void GoogleLogin_Tapped(object sender, EventArgs e)
		{
			CreateGoogleButton(isNormal: false);
			await Task.Delay(100);
			CreateGoogleButton(isNormal: true);
			LoginBtn_Clicked(null, null);
		}

		public AccountLogin(string loginAction = "")
		{
			_oldAccountModel = CurrentApp.DefaultAccountModel;
			// Acceptance must be read before any control is built, because enabled states and the
			// choice of layout depend on it.
			var appSetting = appSettingsBLL.GetBySettingType(AppSettingsType.AgreenLegalterms);
			if (appSetting != null && appSetting.ItemValue == "true")
			{
				isCheckAgreeLegalterm = true;
			}
			Title = AppResource.新建账户设置;
			BackgroundColor = Color.White;
			LoginAction = loginAction;
			// In this mode the page is the only way forward, so the back button is hidden and
			// "DeleteAllAccountForLogin" is sent with false.
			if (LoginAction == "deleteAllFirstLogin")
			{
				NavigationPage.SetHasBackButton(this, false);
				MessagingCenter.Send<object, bool>(new object(), "DeleteAllAccountForLogin", false);
			}

			//Button
			loginBtn = new Button { Text = AppResource.登录, Margin = new Thickness(0, 15, 0, 0), CornerRadius = 23, BorderWidth = 0.5, FontSize = 18, HorizontalOptions = LayoutOptions.FillAndExpand, IsEnabled = isCheckAgreeLegalterm };
			SetBtnColor(loginBtn);
			// Creates the Google image hidden; only TxtUserName_TextChanged shows it, for Gmail
			// addresses.
			CreateGoogleButton();
			if (Device.RuntimePlatform == (Device.iOS))
			{
				loginBtn.CornerRadius = 20;
			}
			loginBtn.Clicked += LoginBtn_Clicked;

			//Label
			var username = CreateLabel(AppResource.电子邮箱);
			var userpwd = CreateLabel(AppResource.邮箱密码);

			//Entry
			txtUserName = CreateEntry("user@example.com", 2);
			txtUserPwd = CreateEntry(AppResource.必填, 3);

			//BoxView
			txtUserNameLine = new BoxView { HeightRequest = 0.5, Color = Color.Gray };
			txtUserPwdLine = new BoxView { HeightRequest = 0.5, Color = Color.Gray };

			// show/hide password
			var eyeImg = new Image
			{
				WidthRequest = 30,
				HeightRequest = 30,
				HorizontalOptions = LayoutOptions.End,
				Source = CommonHelper.GetImageSource("closeEye.png")
			};
			var eyeImgTap = new TapGestureRecognizer();
			// Toggles password masking and the eye icon. Showing the password also switches to a
			// plain keyboard, and that keyboard stays when the password is masked again.
			eyeImgTap.Tapped += (s, e) =>
			{
				txtUserPwd.IsPassword = !txtUserPwd.IsPassword;
				eyeImg.Source = CommonHelper.GetImageSource(txtUserPwd.IsPassword ? "closeEye.png" : "openEye.png");
				if (!txtUserPwd.IsPassword)
				{
					txtUserPwd.Keyboard = Keyboard.Plain;
				}
			};
			eyeImg.GestureRecognizers.Add(eyeImgTap);

			//ToolBar Option
			toolbarOption = new ToolbarItem { Icon = (FileImageSource)CommonHelper.GetImageSource("optionset.png"), Order = ToolbarItemOrder.Primary, Text = AppResource.设置 };
			toolbarOption.Clicked += ToolbarOption_Clicked;
			ToolbarItems.Add(toolbarOption);
			// Manual server settings stay unavailable until the terms are accepted.
			if (!isCheckAgreeLegalterm)
			{
				toolbarOption.IsEnabled = false;
			}

			//lyaout
			userNameLayout = CreateStackLayout(username, txtUserName);
			userPwdLayout = CreateStackLayout(userpwd, txtUserPwd, eyeImg);

			StackLayout mainLayout = null;
			// Users who have not accepted yet also get the agreement row and the description
			// frame. The layout is not rebuilt when they tick the box, so the row stays on screen.
			if (!isCheckAgreeLegalterm)
			{
				mainLayout = new StackLayout
				{
					Margin = new Thickness(20, 10, 20, 0),
					Padding = 0,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.FillAndExpand,
					Orientation = StackOrientation.Vertical,
					Spacing = 1,
					Children = {
						userNameLayout,
						txtUserNameLine,
						userPwdLayout,
						txtUserPwdLine,
						loginBtn,
						googleLoginIcon,
						CreateLegalTerms(AppResource.我已阅读和同意密信法律条款),
						CreateDesc()
					}
				};
			}
			if (isCheckAgreeLegalterm)
			{
				mainLayout = new StackLayout
				{
					Margin = new Thickness(20, 10, 20, 0),
					Padding = 0,
					HorizontalOptions = LayoutOptions.FillAndExpand,
					VerticalOptions = LayoutOptions.FillAndExpand,
					Orientation = StackOrientation.Vertical,
					Spacing = 1,
					Children = {
						userNameLayout,
						txtUserNameLine,
						userPwdLayout,
						txtUserPwdLine,
						loginBtn,
						googleLoginIcon
					}
				};
			}


			Content = mainLayout;

			// The count feeds ExceedLimitCount; HasAccount feeds OnBackButtonPressed.
			var accountInfos = BusinessFactory.GetInstance<MailAccountBLL>().GetAll();
			if (accountInfos != null && accountInfos.Count > 0)
			{
				AccountCount = accountInfos.Count;
				HasAccount = true;
			}
			else
			{
				HasAccount = false;
			}

			// Handlers are attached after the content is built, so setting up the entries fires no
			// handler.
			txtUserName.TextChanged += TxtUserName_TextChanged;
			txtUserName.Focused += TxtUserName_Focused;
		}

		/// <summary>
		/// Gray rounded frame with two starred description lines, pushed to the bottom of the page
		/// by EndAndExpand.
		/// </summary>
		private Frame CreateDesc()
		{
			Frame myFrame = new Frame();
			myFrame.VerticalOptions = LayoutOptions.EndAndExpand;
			myFrame.Margin = new Thickness(0, 0, 0, 20);
			myFrame.HasShadow = false;
			myFrame.CornerRadius = 8;
			myFrame.BackgroundColor = Color.FromHex("EAEAEA");
			StackLayout borderLayout = new StackLayout
			{
				Orientation = StackOrientation.Vertical,
				VerticalOptions = LayoutOptions.EndAndExpand,
				Margin = new Thickness(0, 0, 0, 10)
			};
			StackLayout stackHosting = new StackLayout { Orientation = StackOrientation.Horizontal };
			var start1 = new Label { Text = "*", HorizontalTextAlignment = TextAlignment.Start, FontSize = 12, TextColor = Color.FromHex("3bb777") };
			var label1 = new Label { Text = AppResource.密信App是一个加密邮件客户端可用于您正在使用的所有邮箱, HorizontalTextAlignment = TextAlignment.Start, VerticalTextAlignment = TextAlignment.Center, FontSize = 12, LineBreakMode = LineBreakMode.WordWrap };

			stackHosting.Children.Add(start1);
			stackHosting.Children.Add(label1);

			StackLayout stackLocal = new StackLayout { Orientation = StackOrientation.Horizontal };
			var start2 = new Label { Text = "*", HorizontalTextAlignment = TextAlignment.Start, FontSize = 12, TextColor = Color.FromHex("3bb777") };
			var label2 = new Label { Text = AppResource.密信不在云端服务器保存您的邮件和邮箱口令, HorizontalTextAlignment = TextAlignment.Start, VerticalTextAlignment = TextAlignment.Center, FontSize = 12, LineBreakMode = LineBreakMode.WordWrap };

			stackLocal.Children.Add(start2);
			stackLocal.Children.Add(label2);

			borderLayout.Children.Add(stackHosting);
			borderLayout.Children.Add(stackLocal);
			myFrame.Content = borderLayout;
			return myFrame;
		}

		/// <summary>
		/// Focusing the address field restores buttons that the OAuth flow hid through
		/// ControlButton(false).
		/// </summary>
		private void TxtUserName_Focused(object sender, FocusEventArgs e)
		{
			ControlButton(true);
		}

		private Label CreateLabel(string text)
		{
			return new Label { Text = text, HorizontalOptions = LayoutOptions.Start, HeightRequest = 45, FontSize = 15, VerticalOptions = LayoutOptions.Center, HorizontalTextAlignment = TextAlignment.Start, VerticalTextAlignment = TextAlignment.Center };
		}

		/// <summary>
		/// Type 1 limits input to 64 characters with a plain keyboard, type 2 sets a plain
		/// keyboard, type 3 masks input; any other value leaves the entry defaults.
		/// </summary>
		private MyEntry CreateEntry(string placeholder, int type)
		{
			var entry = new MyEntry { Placeholder = placeholder, HeightRequest = 45, FontSize = 15, HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.Center, HorizontalTextAlignment = TextAlignment.Start };

			switch (type)
			{
				case 1:
					entry.MaxLength = 64;
					entry.Keyboard = Keyboard.Plain;
					break;

				case 2:
					entry.Keyboard = Keyboard.Plain;
					break;

				case 3:
					entry.IsPassword = true;
					break;
			}
			return entry;
		}

		/// <summary>
		/// Horizontal row of label, entry and, when given, a trailing image such as the password
		/// eye.
		/// </summary>
		private StackLayout CreateStackLayout(Label label, Entry entry, Image image = null)
		{
			var stackLayout = new StackLayout
			{
				Margin = 0,
				Orientation = StackOrientation.Horizontal,
				Children = { label, entry }
			};
			if (image != null)
			{
				stackLayout.Children.Add(image);
			}
			return stackLayout;
		}

		/// <summary>
		/// Opens manual server settings for the typed address. A password is required only when the
		/// address is not an OAuth address. The setting comes from the local store, or from the
		/// default setting when the local store has none.
		/// </summary>
		private void ToolbarOption_Clicked(object sender, EventArgs e)
		{
			// The name checked is the text before the first '@'.
			var str = txtUserName.Text?.Trim().Split('@')[0];
			var helper = new ContactCheckHelper();
			if (helper.CheckNameAndAddress(str, txtUserName.Text?.Trim(), true))
			{
				var oAuthServerType = GetOAuthServerType(txtUserName.Text?.Trim());
				if (string.IsNullOrEmpty(txtUserPwd.Text) && oAuthServerType == OAuthServerType.None)
				{
					HUD.Instance.Show(AppResource.密码不能为空, false);
					return;
				}

				_entryMailAccount.NickName = str;
				_entryMailAccount.MailAccount = txtUserName.Text.Trim().ToLowerInvariant();
				_entryMailAccount.Priority = txtUserPwd.Text?.Trim();

				var mailConfig = new MailConfigHelper();
				_mailSetting = mailConfig.GetLocalSetting(_entryMailAccount.MailAccount);
				if (_mailSetting == null)
				{
					_mailSetting = mailConfig.GetDefaultSetting(_entryMailAccount.MailAccount);
				}

				PageNavigationHelper.PushAsync(new OptionServer(_entryMailAccount, true, LoginAction, _mailSetting), Navigation);
			}
		}

		private OAuthServerType GetOAuthServerType(string entryText)
		{
			if (entryText.EndsWith("@gmail.com"))
			{
				return OAuthServerType.Google;
			}
			if (entryText.EndsWith("@outlook.com") || entryText.EndsWith("@hotmail.com") || entryText.EndsWith("@msn.com") || entryText.EndsWith("@live.com") || entryText.EndsWith("@live.cn"))
			{
				return OAuthServerType.Outlook;
			}
			return OAuthServerType.None;
		}

		private void TxtUserName_TextChanged(object sender, TextChangedEventArgs e)
		{
			var entry = sender as MyEntry;
			if (entry == null || entry.Text == null)
			{
				return;
			}
			_entryMailAccount.OAServerType = GetOAuthServerType(entry.Text);
			var isGmailOrOutlook = _entryMailAccount.OAServerType != OAuthServerType.None;
			var isShowPassword = true;
			if (isGmailOrOutlook)
			{
				isShowPassword = false;
				loginBtn.Text = AppResource.下一步;
			}
			else
			{
				loginBtn.Text = AppResource.登录;
			}

			if (entry.Text.EndsWith("@gmail.com"))
			{
				loginBtn.IsVisible = false;
				googleLoginIcon.IsVisible = true;
				// The Google image is enabled only if the terms are accepted, matching
				// ImageTapGest_Tapped.
				googleLoginIcon.IsEnabled = isCheckAgreeLegalterm;
			}
			else
			{
				loginBtn.IsVisible = true;
				googleLoginIcon.IsVisible = false;
			}
			userPwdLayout.IsVisible = isShowPassword;
			txtUserPwdLine.IsVisible = isShowPassword;
		}

		/// <summary>
		/// The first call builds the hidden image and attaches its tap handler; later calls only
		/// swap its source. Without accepted terms, the "normal" asset is the gray one.
		/// </summary>
		private void CreateGoogleButton(bool isNormal = true)
		{
			var btngoogleLoginIconNormal = "btn_google_signin_dark_normal_web.png";
			var btngoogleLoginIconPressed = "btn_google_signin_dark_pressed_web.png";
			var btngoogleLoginIconDisable = "btn_google_signin_gray_web.png";
			btngoogleLoginIconNormal = isCheckAgreeLegalterm ? btngoogleLoginIconNormal : btngoogleLoginIconDisable;
			if (googleLoginIcon == null)
			{
				//Google 登录按钮 ----------------------------- start
				googleLoginIcon = new Image
				{
					Source = CommonHelper.GetImageSource(btngoogleLoginIconNormal),
					HeightRequest = 50,
					WidthRequest = 210,
					Margin = new Thickness(0, 15, 0, 0),
					HorizontalOptions = LayoutOptions.CenterAndExpand,
					Aspect = Aspect.AspectFit
				};
				var tymer = new TapGestureRecognizer();
				tymer.Tapped += GoogleLogin_Tapped;
				googleLoginIcon.GestureRecognizers.Add(tymer);
				googleLoginIcon.IsVisible = false;
				//Google 登录按钮 ----------------------------- end
			}
			else
			{
				googleLoginIcon.Source = CommonHelper.GetImageSource(isNormal ? btngoogleLoginIconNormal : btngoogleLoginIconPressed);
			}
		}

		/// <summary>
		/// Entry point for both login buttons. The lock makes checking and setting the flag atomic,
		/// so a second tap while a login is running returns at once. OAuth routing comes before
		/// ParameterCheck because OAuth needs no password.
		/// </summary>
		private async void LoginBtn_Clicked(object sender, EventArgs e)
		{
			lock (_lockLoginObj)
			{
				if (_isCilckLoginBtn)
				{
					return;
				}
				_isCilckLoginBtn = true;
			}
			try
			{
				if (Device.RuntimePlatform == Device.iOS)
				{
					HUD.Instance.CloseKeyBord();
				}
				// A null address becomes an empty string, which maps to None and takes the
				// password path.
				_entryMailAccount.OAServerType = GetOAuthServerType(txtUserName.Text?.Trim().ToLowerInvariant() ?? string.Empty);

				switch (_entryMailAccount.OAServerType)
				{
					case OAuthServerType.Google:
					case OAuthServerType.Outlook:
						LoginByOAuth(_entryMailAccount.OAServerType);
						return;
					default:
						break;
				}
				if (ExceedLimitCount())
				{
					return;
				}

				if (!ParameterCheck())
				{
					return;
				}
				var nickName = txtUserName.Text.Trim().ToLowerInvariant().Split('@')[0];
				_entryMailAccount.NickName = nickName;
				_entryMailAccount.MailAccount = txtUserName.Text.Trim().ToLowerInvariant();
				_entryMailAccount.Priority = txtUserPwd.Text.Trim();
				_entryMailAccount.AlgType = CertAlgType.CalcFromPwdToCipherSeed;
				if (IsAlreadyLoginCheck())
				{
					return;
				}

				if (!NetworkCheck())
				{
					return;
				}

				// AllLoign reads _mailSetting, _IsDefaultMailset and exchangeVersion, so discovery
				// must complete first.
				await GetMailSetting();
				await AllLoign();
			}
			catch (Exception)
			{
				// Any exception clears the re-entry flag so the user can try again, and replaces
				// the progress display with a failure message.
				_isCilckLoginBtn = false;
				HUD.Instance.Dismiss(false);
				HUD.Instance.Show(AppResource.登录失败, false);
			}
		}

		/// <summary>
		/// Same limit, duplicate and network checks as the password path, then creates the provider
		/// token object with OAuthCompleted and OAuthError as callbacks and the Crypto AES
		/// functions as delegates. The flag is cleared right after creation, before either callback
		/// runs.
		/// </summary>
		private void LoginByOAuth(OAuthServerType oAuthServerType)
		{
			if (ExceedLimitCount())
			{
				return;
			}
			_entryMailAccount.MailAccount = txtUserName.Text.Trim().ToLowerInvariant();
			if (IsAlreadyLoginCheck())
			{
				return;
			}
			if (!NetworkCheck())
			{
				return;
			}
			switch (oAuthServerType)
			{
				case OAuthServerType.Google:
					new GoogleOAuthToken(OAuthCompleted, OAuthError,
										Crypto.GetInstance().AesDecrypt,
										Crypto.GetInstance().AesEncrypt);
					break;

				case OAuthServerType.Outlook:
					new OutlookOAuthToken(OAuthCompleted, OAuthError,
					Crypto.GetInstance().AesDecrypt,
					Crypto.GetInstance().AesEncrypt,
					_entryMailAccount.MailAccount);
					break;

				default:
					break;
			}
			_isCilckLoginBtn = false;
		}

		/// <summary>
		/// Acts only for Google and Outlook addresses and runs on the main thread, since OAuth
		/// callbacks may arrive elsewhere. For Google the login button is kept hidden and the
		/// Google image takes the requested visibility.
		/// </summary>
		private void ControlButton(bool isVisable)
		{
			if (_entryMailAccount.OAServerType != OAuthServerType.Google && _entryMailAccount.OAServerType != OAuthServerType.Outlook)
			{
				return;
			}
			Device.BeginInvokeOnMainThread(() =>
			{
				if (loginBtn.IsVisible != isVisable)
				{
					loginBtn.IsVisible = isVisable;
					if (_entryMailAccount.OAServerType == OAuthServerType.Google)
					{
						loginBtn.IsVisible = false;
						googleLoginIcon.IsVisible = isVisable;
					}
				}
			});
		}

		/// <summary>
		/// Handles a token from the provider. The user's email and the access token replace the
		/// entries. For an already stored address, only the Priority of the matching in-memory
		/// account is updated. Otherwise discovery runs, then AllLoign(false), which skips
		/// Exchange.
		/// </summary>
		private async void OAuthCompleted(BaseOAuth baseOAuth)
		{
			try
			{
				if (_entryMailAccount.OAServerType == OAuthServerType.Outlook)
				{
					HUD.Instance.Dismiss();
					var text = AppResource.正在验证邮件服务器配置;
					HUD.Instance.ShowProgress(text);
				}
				ControlButton(false);
				string account = string.Empty;
				string name = string.Empty;
				switch (baseOAuth.OAuthServer)
				{
					case OAuthServerType.Google:
						var googleOAuthUser = baseOAuth.OAuthUser as GoogleOAuthUser;
						if (!(googleOAuthUser is null))
						{
							name = googleOAuthUser.Name;
							account = googleOAuthUser.Email;
						}
						break;
					case OAuthServerType.Outlook:
						var outlookOAuthUser = baseOAuth.OAuthUser as OutlookOAuthUser;
						if (!(outlookOAuthUser is null))
						{
							name = outlookOAuthUser.Name;
							account = outlookOAuthUser.Email;
						}
						break;
					default:
						break;
				}
				// When the provider returned no email, the typed address and entries are kept as
				// they are.
				if (!string.IsNullOrEmpty(account))
				{
					txtUserName.Text = account;
					txtUserPwd.Text = baseOAuth.AccessToken;
				}

				var nickName = txtUserName.Text.Trim().ToLowerInvariant().Split('@')[0];
				_entryMailAccount.NickName = nickName;
				_entryMailAccount.MailAccount = txtUserName.Text.Trim().ToLowerInvariant();
				_entryMailAccount.Priority = txtUserPwd.Text.Trim();

				if (IsAlreadyLoginCheck())
				{
					ControlButton(true);
					// Matches the in-memory account collection by the lower-cased address; if none
					// matches, the new token is not applied anywhere.
					var oldAccountModel = CurrentApp.MailAccountModelCollection.FirstOrDefault(t => t.MailAccount == _entryMailAccount.MailAccount);
					if (oldAccountModel == null)
					{
						HUD.Instance.Dismiss();
						return;
					}
					oldAccountModel.Priority = _entryMailAccount.Priority;
					HUD.Instance.Dismiss();
					return;
				}

				await GetMailSetting();
				await AllLoign(false);
			}
			catch
			{
				_isCilckLoginBtn = false;
				HUD.Instance.Dismiss();
				HUD.Instance.Show(AppResource.登录失败);
				ControlButton(true);
			}
		}

		/// <summary>
		/// Resets the re-entry flag, restores the buttons and replaces the progress display with a
		/// failure message.
		/// </summary>
		private void OAuthError()
		{
			_isCilckLoginBtn = false;
			ControlButton(true);
			HUD.Instance.Dismiss();
			HUD.Instance.Show(AppResource.登录失败);
		}

		/// <summary>
		/// At most 10 accounts. AccountCount is read once in the constructor, so with 10 stored
		/// accounts every login attempt stops here.
		/// </summary>
		private bool ExceedLimitCount()
		{
			if (AccountCount >= 10)
			{
				_isCilckLoginBtn = false;
				HUD.Instance.Show(AppResource.帐号数量超出上限, false);
				return true;
			}
			return false;
		}

		/// <summary>
		/// Requires a valid name and address pair from ContactCheckHelper and a non-empty password;
		/// each failure clears the re-entry flag.
		/// </summary>
		private bool ParameterCheck()
		{
			var str = txtUserName.Text?.Trim().Split('@')[0];
			var helper = new ContactCheckHelper();
			if (!helper.CheckNameAndAddress(str, txtUserName.Text?.Trim(), true))
			{
				_isCilckLoginBtn = false;
				return false;
			}
			if (string.IsNullOrEmpty(txtUserPwd.Text))
			{
				_isCilckLoginBtn = false;
				HUD.Instance.Show(AppResource.密码不能为空, false);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Looks the address up in the stored accounts; a match shows the already-set-up message
		/// and stops the flow.
		/// </summary>
		private bool IsAlreadyLoginCheck()
		{
			var mailAccountInfo = BusinessFactory.GetInstance<MailAccountBLL>().GetByAccount(_entryMailAccount.MailAccount);
			if (mailAccountInfo != null)
			{
				_isCilckLoginBtn = false;
				HUD.Instance.Show(AppResource.邮箱已设置);
				return true;
			}
			return false;
		}

		private bool NetworkCheck()
		{
			if (!NetworkStatus.GetInstance().HasNetwork())
			{
				_isCilckLoginBtn = false;
				HUD.Instance.Show(AppResource.网络连接异常_请检查网络是否正常, false);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Prepares discovery state for AllLoign. The domain is the text after the first '@'. When
		/// nothing is found, GetDefault(domain) is used and _IsDefaultMailset is set. When Exchange
		/// or IMAP is found, POP3 is moved aside. Example: a setting with IMAP and POP3 moves POP3
		/// out, so if IMAP fails the POP3 list is empty and the flow lands on the manual page.
		/// </summary>
		private async Task GetMailSetting()
		{
			//避免界面上击登录按钮盖住手动设置按钮
			_isCilckLoginBtn = false;
			var server = _entryMailAccount.MailAccount.Split('@')[1];
			_IsDefaultMailset = false;
			exchangeVersion = String.Empty;
			_mailSetting = await GetGetMailSetting();
			if (_mailSetting == null)
			{
				_mailSetting = new MailConfigHelper().GetDefault(server);
				_IsDefaultMailset = true;
			}
			else if (_mailSetting.EXCHANGE != null || _mailSetting.IMAP != null)
			{
				_pop3MailSetting = _mailSetting.POP3;
				_mailSetting.POP3 = null;
			}

			// Each run starts with a fresh attempt history.
			loginStatusModelList.Clear();
		}

		/// <summary>
		/// Runs discovery on a pool thread with a progress display. Any exception is swallowed and
		/// gives null. The progress is dismissed only on that null path; on success it stays up for
		/// the next stage.
		/// </summary>
		private async Task<MailServerSettingModel> GetGetMailSetting()
		{
			return await Task.Run(() =>
			{
				var waitLoginResult = AppResource.正在验证邮件服务器配置;
				HUD.Instance.ShowProgress(waitLoginResult);
				try
				{
					var jsonData = new StringBuilder();
					return new MailConfigHelper().GetMailSetting(_entryMailAccount.MailAccount.ToLowerInvariant().Trim(), _entryMailAccount.Priority.Trim(), ref exchangeVersion, jsonData);
				}
				catch (Exception)
				{
				}
				HUD.Instance.Dismiss();
				return null;
			});
		}

		/// <summary>
		/// Runs the login stages. With hasExchangeLogin, a handled Exchange attempt (success or
		/// certificate dialog) ends the run. With several IMAP candidates the unencrypted ones are
		/// dropped; a single unencrypted one needs confirmation first. Example: PortSSL 993,
		/// PortStart -1, Port 143 gives [993 SSL, 143 EMPTY], filtered to [993 SSL].
		/// </summary>
		private async Task AllLoign(bool hasExchangeLogin = true)
		{
			if (hasExchangeLogin && await ExchangeLoginNew())
			{
				return;
			}

			//IMAP不存在是跳转到服务器手动设置页
			if (_mailSetting.IMAP == null && _mailSetting.POP3 == null)
			{
				GoToOptionServerPage();
				return;
			}
			//进行IMAP登录
			_imapMailServerList = InitMailServerList(_entryMailAccount.MailAccount, _mailSetting, "IMAP");
			_smtpMailServerList = InitMailServerList(_entryMailAccount.MailAccount, _mailSetting, "SMTP");
			// If IMAP is null but POP3 exists, this list is empty, the IMAP stage returns 0 and
			// the flow moves on to POP3.
			if (_imapMailServerList.Count > 1)
			{
				_imapMailServerList = _imapMailServerList.FindAll(o => o.SecOption != SSLTypeEnum.EMPTY);
			}
			else if (_imapMailServerList.Count == 1)
			{
				var serverInfo = _imapMailServerList[0];
				if (ShowServerContinueDialog(serverInfo, ImapLoginNew))
				{
					return;
				}
			}
			ImapLoginNew();
		}

		private List<MailServerInfo> InitMailServerList(string mailAccount, MailServerSettingModel mailSetting, string ServerType = "IMAP")
		{
			var mailServerList = new List<MailServerInfo>();
			if (ServerType == "IMAP" && mailSetting.IMAP != null)
			{
				if (mailSetting.IMAP.PortSSL > -1)
				{
					var mailServerinfo = new MailServerInfo
					{
						MailAccount = mailAccount,
						ServerName = mailSetting.IMAP.Server.Trim(),
						ServerPort = mailSetting.IMAP.PortSSL,
						SecOption = SSLTypeEnum.SSL,
						ServerType = MailProtocolType.Imap
					};
					mailServerList.Add(mailServerinfo);
				}
				if (mailSetting.IMAP.PortStart > -1)
				{
					var mailServerinfo = new MailServerInfo
					{
						MailAccount = mailAccount,
						ServerName = mailSetting.IMAP.Server.Trim(),
						ServerPort = mailSetting.IMAP.PortStart,
						SecOption = SSLTypeEnum.TSL,
						ServerType = MailProtocolType.Imap
					};
					mailServerList.Add(mailServerinfo);
				}
				if (mailSetting.IMAP.Port > -1)
				{
					var mailServerinfo = new MailServerInfo
					{
						MailAccount = mailAccount,
						ServerName = mailSetting.IMAP.Server.Trim(),
						ServerPort = mailSetting.IMAP.Port,
						SecOption = SSLTypeEnum.EMPTY,
						ServerType = MailProtocolType.Imap
					};
					mailServerList.Add(mailServerinfo);
				}
				if (_IsDefaultMailset)
				{
					var mailServer = mailAccount.Trim().Split('@')[1];
					var imapServer1 = new MailServerInfo
					{
						MailAccount = mailAccount,
						ServerName = "mail." + mailServer,
						ServerPort = 993,
						SecOption = SSLTypeEnum.SSL,
						ServerType = MailProtocolType.Imap
					};
					var imapServer2 = new MailServerInfo
					{
						MailAccount = mailAccount,
						ServerName = "mail." + mailServer,
						ServerPort = 143,
						SecOption = SSLTypeEnum.TSL,
						ServerType = MailProtocolType.Imap
					};
					var imapServer3 = new MailServerInfo
					{
						MailAccount = mailAccount,
						ServerName = "mail." + mailServer,
						ServerPort = 143,
						SecOption = SSLTypeEnum.EMPTY,
						ServerType = MailProtocolType.Imap
					};
					mailServerList.Add(imapServer1);
					mailServerList.Add(imapServer2);
					mailServerList.Add(imapServer3);
				}
			}

			// Unlike IMAP and SMTP, the guessed POP3 hosts are appended even when the setting has
			// no POP3 part; both "pop3." and "mail." hosts on 995 and 110 are added.
			if (ServerType == "POP")
			{
				if (mailSetting.POP3 != null)
				{
					if (mailSetting.POP3.PortSSL > -1)
					{
						var mailServerinfo = new MailServerInfo
						{
							MailAccount = mailAccount,
							ServerName = mailSetting.POP3.Server.Trim(),
							ServerPort = mailSetting.POP3.PortSSL,
							SecOption = SSLTypeEnum.SSL,//非STTL，
							ServerType = MailProtocolType.Pop3
						};
						mailServerList.Add(mailServerinfo);
					}
					if (mailSetting.POP3.PortStart > -1)
					{
						var mailServerinfo = new MailServerInfo
						{
							MailAccount = mailAccount,
							ServerName = mailSetting.POP3.Server.Trim(),
							ServerPort = mailSetting.POP3.PortStart,
							SecOption = SSLTypeEnum.TSL,
							ServerType = MailProtocolType.Pop3
						};
						mailServerList.Add(mailServerinfo);
					}
					if (mailSetting.POP3.Port > -1)
					{
						var mailServerinfo = new MailServerInfo
						{
							MailAccount = mailAccount,
							ServerName = mailSetting.POP3.Server.Trim(),
							ServerPort = mailSetting.POP3.Port,
							SecOption = SSLTypeEnum.EMPTY,
							ServerType = MailProtocolType.Pop3
						};
						mailServerList.Add(mailServerinfo);
					}
				}

				if (_IsDefaultMailset)
				{
					var mailServer = mailAccount.Trim().Split('@')[1];
					var popServer1 = new MailServerInfo
					{
						MailAccount = mailAccount,
						ServerName = "pop3." + mailServer,
						ServerPort = 995,
						SecOption = SSLTypeEnum.SSL,
						ServerType = MailProtocolType.Pop3
					};
					var popServer2 = new MailServerInfo
					{
						MailAccount = mailAccount,
						ServerName = "pop3." + mailServer,
						ServerPort = 110,
						SecOption = SSLTypeEnum.TSL,
						ServerType = MailProtocolType.Pop3
					};
					var popServer3 = new MailServerInfo
					{
						MailAccount = mailAccount,
						ServerName = "pop3." + mailServer,
						ServerPort = 110,
						SecOption = SSLTypeEnum.EMPTY,
						ServerType = MailProtocolType.Pop3
					};
					mailServerList.Add(popServer1);
					mailServerList.Add(popServer2);
					mailServerList.Add(popServer3);

					var mailServer1 = new MailServerInfo
					{
						MailAccount = mailAccount,
						ServerName = "mail." + mailServer,
						ServerPort = 995,
						SecOption = SSLTypeEnum.SSL,
						ServerType = MailProtocolType.Pop3
					};
					var mailServer2 = new MailServerInfo
					{
						MailAccount = mailAccount,
						ServerName = "mail." + mailServer,
						ServerPort = 110,
						SecOption = SSLTypeEnum.TSL,
						ServerType = MailProtocolType.Pop3
					};
					var mailServer3 = new MailServerInfo
					{
						MailAccount = mailAccount,
						ServerName = "mail." + mailServer,
						ServerPort = 110,
						SecOption = SSLTypeEnum.EMPTY,
						ServerType = MailProtocolType.Pop3
					};
					mailServerList.Add(mailServer1);
					mailServerList.Add(mailServer2);
					mailServerList.Add(mailServer3);
				}
			}

			if (ServerType == "SMTP" && mailSetting.SMTP != null)
			{
				if (mailSetting.SMTP.PortSSL > -1)
				{
					var mailServerinfo = new MailServerInfo
					{
						MailAccount = mailAccount,
						ServerName = mailSetting.SMTP.Server.Trim(),
						ServerPort = mailSetting.SMTP.PortSSL,
						SecOption = SSLTypeEnum.SSL,//非STTL，
						ServerType = MailProtocolType.Smtp
					};
					mailServerList.Add(mailServerinfo);
				}
				if (mailSetting.SMTP.PortStart > -1)
				{
					var mailServerinfo = new MailServerInfo
					{
						MailAccount = mailAccount,
						ServerName = mailSetting.SMTP.Server.Trim(),
						ServerPort = mailSetting.SMTP.PortStart,
						SecOption = SSLTypeEnum.TSL,
						ServerType = MailProtocolType.Smtp
					};
					mailServerList.Add(mailServerinfo);
				}
				if (mailSetting.SMTP.Port > -1)
				{
					var mailServerinfo = new MailServerInfo
					{
						MailAccount = mailAccount,
						ServerName = mailSetting.SMTP.Server.Trim(),
						ServerPort = mailSetting.SMTP.Port,
						SecOption = SSLTypeEnum.EMPTY,
						ServerType = MailProtocolType.Smtp
					};
					mailServerList.Add(mailServerinfo);
				}
				// Guessed SMTP candidates are mail.<domain> on 465 SSL, 587 TSL and 25 plain.
				if (_IsDefaultMailset)
				{
					var mailServer = mailAccount.Trim().Split('@')[1];
					var ssl = new MailServerInfo
					{
						MailAccount = mailAccount,
						ServerName = "mail." + mailServer,
						ServerPort = 465,
						SecOption = SSLTypeEnum.SSL,
						ServerType = MailProtocolType.Smtp
					};
					var tls = new MailServerInfo
					{
						MailAccount = mailAccount,
						ServerName = "mail." + mailServer,
						ServerPort = 587,
						SecOption = SSLTypeEnum.TSL,
						ServerType = MailProtocolType.Smtp
					};
					var smtp = new MailServerInfo
					{
						MailAccount = mailAccount,
						ServerName = "mail." + mailServer,
						ServerPort = 25,
						SecOption = SSLTypeEnum.EMPTY,
						ServerType = MailProtocolType.Smtp
					};
					mailServerList.Add(ssl);
					mailServerList.Add(tls);
					mailServerList.Add(smtp);
				}
			}

			// Exchange gives at most one candidate, with SSL taken from the setting rather than
			// from the port and the version found during discovery.
			if (ServerType == "EXCHANGE" && mailSetting.EXCHANGE != null)
			{
				var mailServerinfo = new MailServerInfo
				{
					MailAccount = mailAccount,
					ServerName = mailSetting.EXCHANGE.Server.Trim(),
					ServerPort = mailSetting.EXCHANGE.PortSSL,
					IsSSL = mailSetting.EXCHANGE.IsUseSSL,
					ServerType = MailProtocolType.Exchange,
					ServerExchangeVersion = exchangeVersion
				};
				mailServerList.Add(mailServerinfo);
			}

			return mailServerList;
		}

		/// <summary>
		/// Returns false when there is no Exchange candidate or an exception occurs, letting
		/// AllLoign go on to IMAP. Returns true on success or when a certificate dialog was shown.
		/// ReceiveMailServer is set before verification because the verifier receives the account
		/// model.
		/// </summary>
		private async Task<bool> ExchangeLoginNew()
		{
			try
			{
				var exchangeList = InitMailServerList(_entryMailAccount.MailAccount, _mailSetting, "EXCHANGE");
				if (exchangeList.Count <= 0)
				{
					return false;
				}
				byte[] certRaw = null;
				var mailServerInfo = exchangeList[0];
				_entryMailAccount.ReceiveMailServer = new MailServerInfo
				{
					MailAccount = _entryMailAccount.MailAccount,
					ServerName = mailServerInfo.ServerName,
					ServerType = MailProtocolType.Exchange,
					ServerCertificate = certRaw,
					ServerExchangeVersion = mailServerInfo.ServerExchangeVersion
				};

				var result = await GetExchangeLoginResult();
				// The server certificate is read from the cache after the attempt, keyed by server
				// name, so it reflects what verification stored.
				if (GlobaVariable.ExchangeFoldLoginCache.ContainsKey(mailServerInfo.ServerName))
				{
					certRaw = GlobaVariable.ExchangeFoldLoginCache[mailServerInfo.ServerName];
				}
				if (result)
				{
					ExcahngeLoginAfterSuccess(_entryMailAccount.UserName, mailServerInfo, certRaw);
					return true;
				}

				return ExcahngeLoginFailed(mailServerInfo, certRaw);
			}
			catch
			{
				return false;
			}
		}

		/// <summary>
		/// Switches _mailHelper to the Exchange instance and verifies by listing folders on a pool
		/// thread. The verifier may rewrite the account by reference, and the result is kept as the
		/// login user name.
		/// </summary>
		private async Task<bool> GetExchangeLoginResult()
		{
			var cts = new CancellationTokenSource(MillisecondsTimeout);
			byte[] serviceCertRaw = null;
			return await Task.Run(() =>
			{
				var loading = AppResource.正在验证邮件服务器配置;
				HUD.Instance.Dismiss();
				HUD.Instance.ShowProgress(loading);
				_mailHelper = ExchangeServer.GetInstance();
				var account = _entryMailAccount.MailAccount;
				var result = _mailHelper.VerifyLoginByGetFolder(ref account, _entryMailAccount, ref serviceCertRaw);
				_entryMailAccount.UserName = account;
				return result;
			}, cts.Token);
		}

		/// <summary>
		/// Sending uses the same host as receiving, typed as Exchange; the completed account is
		/// then handed to LoginHelper.LoginSuccess.
		/// </summary>
		private void ExcahngeLoginAfterSuccess(string userName, MailServerInfo mailServerInfo, byte[] certRaw)
		{
			_entryMailAccount.ReceiveMailServer.ServerName = mailServerInfo.ServerName;
			_entryMailAccount.ReceiveMailServer.ServerCertificate = certRaw;
			_entryMailAccount.SmtpMailServer = new MailServerInfo
			{
				MailAccount = _entryMailAccount.MailAccount,
				ServerName = _entryMailAccount.ReceiveMailServer.ServerName,
				ServerType = MailProtocolType.Exchange
			};
			_entryMailAccount.UserName = userName;
			var oldAccountMail = _oldAccountModel == null ? string.Empty : _oldAccountModel.MailAccount;
			LoginHelper.LoginSuccess(this, _entryMailAccount, _mailHelper, oldAccountMail, LoginAction, true);
		}

		/// <summary>
		/// Records the failure, then decides whether to ask about the certificate. Returns true
		/// only if a certificate is known, its key is cached, it is not already trusted, its result
		/// is not Trusted, Valid or Unchecked, and a message exists for it. The key is the SHA-256
		/// hex of the certificate followed by the lower-cased server name.
		/// </summary>
		private bool ExcahngeLoginFailed(MailServerInfo mailServerInfo, byte[] certRaw)
		{
			bool isShowDialogTip = false;
			loginStatusModelList.Add(new LoginStatusModel { CmailServerInfo = mailServerInfo, LoginStatusRsult = LoginStatus.Other });
			if (certRaw == null)
			{
				return isShowDialogTip;
			}
			var serverName = mailServerInfo.ServerName.ToLowerInvariant().Trim();
			var hash = Hex.ToHexString(PKIHelper.ComputeHash(certRaw, "sha_256")) + serverName;
			if (!GlobaVariable.CertificateCheckManager.ContainsKey(hash))
			{
				return isShowDialogTip;
			}
			var result = GlobaVariable.CertificateCheckManager[hash];
			if (result.IsTrust)
			{
				return isShowDialogTip;
			}
			var validationResult = result.Result;
			if (validationResult == ValidationResult.Trusted ||
				validationResult == ValidationResult.Valid ||
				validationResult == ValidationResult.Unchecked)
			{
				return isShowDialogTip;
			}

			var errorMsg = GetExchangeServerCertErrorMsg(result.Result);
			HUD.Instance.Dismiss(false);
			if (string.IsNullOrEmpty(errorMsg))
			{
				return isShowDialogTip;
			}
			isShowDialogTip = true;
			errorMsg = AppResource.服务器 + ":" + serverName + Environment.NewLine + errorMsg;
			ShowExchangeError(hash, errorMsg, validationResult);

			return isShowDialogTip;
		}

		/// <summary>
		/// Maps certificate validation results to messages; any other result gives an empty string,
		/// which suppresses the dialog.
		/// </summary>
		private string GetExchangeServerCertErrorMsg(ValidationResult validationResult)
		{
			var errorMsg = string.Empty;
			switch (validationResult)
			{
				case ValidationResult.Expired:
					errorMsg = AppResource.邮件服务器部署的SSL证书已过期;
					break;

				case ValidationResult.Revoked:
					errorMsg = AppResource.邮件服务器部署的SSL证书已被吊销;
					break;

				case ValidationResult.Untrusted:
					errorMsg = AppResource.邮件服务器部署的SSL证书不可信;
					break;

				case ValidationResult.Undetermined:
					errorMsg = AppResource.无法验证邮件服务器部署的SSL证书是否可信;
					break;

				case ValidationResult.NotSecure:
					errorMsg = AppResource.当前连接不是安全连接;
					break;

				case ValidationResult.NotNameMatch:
					errorMsg = AppResource.邮件服务器部署的SSL证书域名不匹配;
					break;

				default:
					break;
			}
			return errorMsg;
		}

		/// <summary>
		/// Yes records trust in memory and in the persisted cache, then reruns AllLoign; on the
		/// retry the failure path sees IsTrust and returns false, so the flow continues to IMAP. No
		/// records distrust and the flow stops.
		/// </summary>
		private void ShowExchangeError(string hash, string errorMsg, ValidationResult validationResult)
		{
			CustomAlertDialog.Instance.ShowCustomDialog(
				null,
				async () =>
			{
				GlobaVariable.AddCertificateCheckManager(hash, new CheckResult { IsTrust = true, SelectType = 1, Result = validationResult });
				BusinessFactory.GetInstance<ValidateCertCashBLL>().AddVaildateCash(hash, true, ValidateCertCashHelper.SwitchStatus(validationResult), 1);
				await AllLoign();
			}, () =>
			{
				GlobaVariable.AddCertificateCheckManager(hash, new CheckResult { IsTrust = false, SelectType = 1, Result = validationResult });
			}, errorMsg, AppResource.是, AppResource.否, AppResource.是否继续连接服务器);
		}

		/// <summary>
		/// A result of 0 moves on to POP3, 1 moves on to SMTP, and -1 means a certificate dialog is
		/// already showing, so nothing more happens. It is passed as an Action to the confirmation
		/// dialogs.
		/// </summary>
		private async void ImapLoginNew()
		{
			var logiResult = await ImapOrPop3OrSmtpLoginResult(_imapMailServerList, MailProtocolType.Imap);
			switch (logiResult)
			{
				case 0:
					ImapLoginAfterFailed();
					break;

				case 1:
					ImapOrPop3LoginAfterSuccess();
					break;

				default:
					break;
			}
		}

		/// <summary>
		/// Applies the same candidate filtering and single-plain confirmation to POP3 as AllLoign
		/// does for IMAP.
		/// </summary>
		private void ImapLoginAfterFailed()
		{
			_pop3MailServerList = InitMailServerList(_entryMailAccount.MailAccount, _mailSetting, "POP");
			//进行POP3账户登录
			if (_pop3MailServerList.Count > 1)
			{
				_pop3MailServerList = _pop3MailServerList.FindAll(o => o.SecOption != SSLTypeEnum.EMPTY);
			}
			else if (_pop3MailServerList.Count == 1)
			{
				var serverInfo = _pop3MailServerList[0];
				if (ShowServerContinueDialog(serverInfo, Pop3LoginNew))
				{
					return;
				}
			}
			Pop3LoginNew();
		}

		/// <summary>
		/// Success on POP3 continues to SMTP just as IMAP success does; failure opens manual
		/// settings.
		/// </summary>
		private async void Pop3LoginNew()
		{
			var logiResult = await ImapOrPop3OrSmtpLoginResult(_pop3MailServerList, MailProtocolType.Pop3);
			switch (logiResult)
			{
				case 0:
					Pop3LoginAfterFailed();
					break;

				case 1:
					ImapOrPop3LoginAfterSuccess();
					break;

				default:
					break;
			}
		}

		private void Pop3LoginAfterFailed()
		{
			//pop3登录失败之后，跳转到服务器手动设置采用SMTP登录
			GoToOptionServerPage();
		}

		/// <summary>
		/// SMTP validation uses the IMAP or POP3 helper left in _mailHelper by the receiving stage,
		/// because ImapOrPop3OrSmtpLoginResult does not replace it for SMTP.
		/// </summary>
		private async void SmtpLoginNew()
		{
			var logiResult = await ImapOrPop3OrSmtpLoginResult(_smtpMailServerList, MailProtocolType.Smtp);
			switch (logiResult)
			{
				case 0:
					SmtpLoginAfterFailed();
					break;

				case 1:
					SmtpLoginAfterSuccess();
					break;

				default:
					break;
			}
		}

		/// <summary>
		/// Completes the login with the receiving and sending servers now set on _entryMailAccount.
		/// </summary>
		private void SmtpLoginAfterSuccess()
		{
			var oldAccountMail = _oldAccountModel == null ? string.Empty : _oldAccountModel.MailAccount;
			LoginHelper.LoginSuccess(this, _entryMailAccount, _mailHelper, oldAccountMail, LoginAction, true);
		}

		private void SmtpLoginAfterFailed()
		{
			//检测失败之后，跳转到服务器手动设置采用SMTP登录
			GoToOptionServerPage();
		}

		/// <summary>
		/// Tries candidates in order and stops at the first success (1) or certificate problem
		/// (-1); otherwise returns 0, which it also returns for an empty list. Example: [993 SSL
		/// fails, 143 TSL succeeds] gives 1, and the account keeps the 143 entry.
		/// </summary>
		private async Task<int> ImapOrPop3OrSmtpLoginResult(List<MailServerInfo> mailServerInfos, MailProtocolType mailProtocolType)
		{
			var loginReslut = 0;
			if (mailServerInfos.Count <= 0)
			{
				return loginReslut;
			}
			switch (mailProtocolType)
			{
				case MailProtocolType.Pop3:
					_mailHelper = new MailPop3Helper();
					break;

				case MailProtocolType.Imap:
					_mailHelper = new MailImapHelper();
					break;

				default:
					break;
			}
			foreach (var mailServerInfo in mailServerInfos)
			{
				loginReslut = await GetLoginStatus(mailServerInfo, mailProtocolType);
				if (loginReslut == -1 || loginReslut == 1)
				{
					break;
				}
			}
			return loginReslut;
		}

		/// <summary>
		/// Puts the candidate into the account model before validating, so the account that
		/// succeeds carries the server that worked. Certificate statuses show a dialog and give -1;
		/// other failures give 0 so the next candidate is tried.
		/// </summary>
		private async Task<int> GetLoginStatus(MailServerInfo mailServerInfo, MailProtocolType mailProtocolType)
		{
			var loginReslut = 0;
			switch (mailProtocolType)
			{
				case MailProtocolType.Imap:
				case MailProtocolType.Pop3:
					_entryMailAccount.ReceiveMailServer = mailServerInfo;
					break;

				case MailProtocolType.Smtp:
					_entryMailAccount.SmtpMailServer = mailServerInfo;
					break;

				default:
					break;
			}

			var statusLogin = await MailServerValidate(_entryMailAccount, mailProtocolType);
			loginStatusModelList.Add(new LoginStatusModel { CmailServerInfo = mailServerInfo, LoginStatusRsult = statusLogin });
			switch (statusLogin)
			{
				case LoginStatus.Success:
					loginReslut = 1;
					break;

				case LoginStatus.IllegalCert:
				case LoginStatus.CertExpire:
				case LoginStatus.CertRevoked:
				case LoginStatus.CertVerifyUndetermined:
				case LoginStatus.CertValidationFailed:
				case LoginStatus.CertNoSecure:
				case LoginStatus.CertDomainMismatch:
					switch (mailProtocolType)
					{
						case MailProtocolType.Imap:
						case MailProtocolType.Pop3:
							ShowErrorTips(statusLogin, _entryMailAccount.ReceiveMailServer);
							break;
						case MailProtocolType.Smtp:
							ShowErrorTips(statusLogin, _entryMailAccount.SmtpMailServer);
							break;
						default:
							break;
					}

					loginReslut = -1;
					break;

				case LoginStatus.NoSecureCert:
				case LoginStatus.Fail:
				case LoginStatus.Timeout:
				default:
					break;
			}
			return loginReslut;
		}

		/// <summary>
		/// Validates on a pool thread with a progress display. The inner task fills loginStatus by
		/// reference, and Wait returns false if 10 s pass first, which turns the status into
		/// Timeout. The progress is dismissed on timeout only for SMTP.
		/// </summary>
		private async Task<LoginStatus> MailServerValidate(MailAccountModel accountModel, MailProtocolType mailProtocolType)
		{
			HUD.Instance.Dismiss(false);
			var isValidateSuccess = false;
			var loginStatus = LoginStatus.Other;
			await Task.Run(() =>
				{
					// 设置服务器验证超时时间
					HUD.Instance.ShowProgress(AppResource.正在验证邮件服务器配置, MillisecondsTimeout, true);

					var cancellationTokenSource = new CancellationTokenSource();
					var task = new Task(() =>
					{
						switch (mailProtocolType)
						{
							case MailProtocolType.Imap:
							case MailProtocolType.Pop3:
								_mailHelper.ValidateAccount(accountModel, cancellationTokenSource, ref loginStatus, true);
								break;
							case MailProtocolType.Smtp:
								_mailHelper.ValidateSmtp(accountModel, cancellationTokenSource, ref loginStatus, true);
								break;
						}
					}, cancellationTokenSource.Token);
					task.Start();
					isValidateSuccess = task.Wait(MillisecondsTimeout, cancellationTokenSource.Token);
				});

			if (!isValidateSuccess)
			{
				if (mailProtocolType == MailProtocolType.Smtp)
				{
					HUD.Instance.Dismiss();
				}
				loginStatus = LoginStatus.Timeout;
			}
			return loginStatus;
		}

		/// <summary>
		/// With a certificate message, asks whether to continue; Yes marks a cached certificate
		/// entry as trusted, persists that, and reruns the stage matching the server type, while No
		/// does nothing. Without a message, Other, Fail and ErrorPwd open manual settings and other
		/// statuses return silently.
		/// </summary>
		private void ShowErrorTips(LoginStatus statusLogin, MailServerInfo mailServer)
		{
			HUD.Instance.Dismiss();
			var errorMsg = GetLoginStatusError(statusLogin);
			if (string.IsNullOrEmpty(errorMsg))
			{
				var str = string.Empty;
				switch (statusLogin)
				{
					case LoginStatus.Other:
						str += AppResource.服务器设置验证超时;
						break;

					case LoginStatus.Fail:
						str += AppResource.连接邮箱服务器失败;
						break;

					case LoginStatus.ErrorPwd:
						str += AppResource.邮箱不正确或密码错误 + "," + AppResource.或IMAP_POP3服务未开通;
						break;

					default:
						return;
				}

				if (_pop3MailSetting != null)
				{
					_mailSetting.POP3 = _pop3MailSetting;
				}

				PageNavigationHelper.PushAsync(new OptionServer(_entryMailAccount, true, LoginAction, _mailSetting), Navigation);
				return;
			}
			// Example message: "<server label>:mail.example.org:993", a newline, then the
			// certificate message.
			errorMsg = $"{AppResource.服务器}:{mailServer.ServerName}:{mailServer.ServerPort}{Environment.NewLine}{errorMsg}";
			// The dialog is shown on the main thread because validation results arrive from pool
			// threads.
			Device.BeginInvokeOnMainThread(() =>
			{
				CustomAlertDialog.Instance.ShowCustomDialog(
					this,
					() =>
					{
						if (mailServer.ServerCertificate != null)
						{
							var key = Hex.ToHexString(PKIHelper.ComputeHash(mailServer.ServerCertificate, "sha_256")) + mailServer.ServerName;
							if (GlobaVariable.CertificateCheckManager.ContainsKey(key))
							{
								var result = GlobaVariable.CertificateCheckManager[key];
								result.IsTrust = true;
								result.SelectType = 1;
								BusinessFactory.GetInstance<ValidateCertCashBLL>().AddVaildateCash(key, true, statusLogin, 1);
							}
						}
						switch (mailServer.ServerType)
						{
							case MailProtocolType.Imap:
								ImapLoginNew();
								break;

							case MailProtocolType.Pop3:
								Pop3LoginNew();
								break;

							case MailProtocolType.Smtp:
								SmtpLoginNew();
								break;

							default:
								break;
						}
					}, () =>
					{
					}, errorMsg, AppResource.是, AppResource.否, AppResource.是否继续连接服务器);
			});
		}

		/// <summary>
		/// Maps certificate-related login statuses to messages; every other status gives an empty
		/// string.
		/// </summary>
		private string GetLoginStatusError(LoginStatus statusLogin)
		{
			var errorMsg = string.Empty;
			switch (statusLogin)
			{
				case LoginStatus.CertExpire:
					errorMsg = AppResource.邮件服务器部署的SSL证书已过期;
					break;
				case LoginStatus.CertRevoked:
					errorMsg = AppResource.邮件服务器部署的SSL证书已被吊销;
					break;
				case LoginStatus.IllegalCert:
					errorMsg = AppResource.邮件服务器部署的SSL证书不可信;
					break;
				case LoginStatus.CertVerifyUndetermined:
					errorMsg = AppResource.无法验证邮件服务器部署的SSL证书是否可信;
					break;
				case LoginStatus.CertValidationFailed:
					errorMsg = AppResource.验证邮件服务器部署的SSL证书失败;
					break;
				case LoginStatus.CertNoSecure:
					errorMsg = AppResource.当前连接不是安全连接;
					break;
				case LoginStatus.CertDomainMismatch:
					errorMsg = AppResource.邮件服务器部署的SSL证书域名不匹配;
					break;
				default:
					break;
			}
			return errorMsg;
		}

		/// <summary>
		/// Before SMTP, drops unencrypted candidates when there are several and asks for
		/// confirmation when the only one is unencrypted.
		/// </summary>
		private void ImapOrPop3LoginAfterSuccess()
		{
			if (_smtpMailServerList.Count > 1)
			{
				_smtpMailServerList = _smtpMailServerList.FindAll(o => o.SecOption != SSLTypeEnum.EMPTY);
			}
			else if (_smtpMailServerList.Count == 1)
			{
				var serverInfo = _smtpMailServerList[0];
				if (ShowServerContinueDialog(serverInfo, SmtpLoginNew))
				{
					return;
				}
			}
			SmtpLoginNew();
		}

		/// <summary>
		/// Returns false for encrypted candidates so the caller goes on. For an unencrypted one it
		/// shows a dialog and returns true, so the caller stops: Yes runs loginAction, No opens
		/// manual settings.
		/// </summary>
		private bool ShowServerContinueDialog(MailServerInfo mailServerInfo, Action loginAction)
		{
			if (mailServerInfo.SecOption != SSLTypeEnum.EMPTY)
			{
				return false;
			}

			var errorMsg = $"{AppResource.服务器}:{mailServerInfo.ServerName}:{mailServerInfo.ServerPort}{Environment.NewLine}{AppResource.无加密证书_不是安全的连接方式}";
			CustomAlertDialog.Instance.ShowCustomDialog(
				 this, loginAction, () =>
				 {
					 GoToOptionServerPage();
				 }, errorMsg, AppResource.是, AppResource.否, AppResource.是否继续连接服务器);
			return true;
		}

		/// <summary>
		/// Restores the buttons, puts the POP3 part back into the setting, removes any stored OAuth
		/// server type for the address on a background thread, and opens OptionServer with a
		/// summary of the attempts.
		/// </summary>
		private void GoToOptionServerPage()
		{
			ControlButton(true);
			HUD.Instance.Dismiss();
			var errorMsg = ShowAutoStatusResult();
			if (_pop3MailSetting != null)
			{
				_mailSetting.POP3 = _pop3MailSetting;
			}
			Task.Run(() =>
			{
				var oAuthHelper = new BaseOAuthHelper();
				oAuthHelper.DeleteOAuthServerType(_entryMailAccount.MailAccount);
			});
			PageNavigationHelper.PushAsync(new OptionServer(_entryMailAccount, true, LoginAction, _mailSetting, errorMsg), Navigation);
		}

		/// <summary>
		/// With one attempt, the message follows its status. With several, a wrong-password result
		/// anywhere wins. Example: [Timeout] gives the timeout message, [Timeout, ErrorPwd] gives
		/// the wrong-password message, and [Timeout, Fail] gives the connection-failure message.
		/// </summary>
		private string ShowAutoStatusResult()
		{
			if (loginStatusModelList == null)
			{
				return AppResource.连接邮箱服务器失败 + "," + AppResource.请手动设置;
			}
			if (loginStatusModelList.Count == 1)
			{
				var errorMsg = string.Empty;
				switch (loginStatusModelList[0].LoginStatusRsult)
				{
					case LoginStatus.Other:
						errorMsg = AppResource.邮箱不正确或密码错误 + "," + AppResource.请手动设置;
						break;

					case LoginStatus.Fail:
						errorMsg = AppResource.连接邮箱服务器失败 + "," + AppResource.请手动设置;
						break;

					case LoginStatus.Timeout:
						errorMsg = AppResource.服务器设置验证超时 + "," + AppResource.请手动设置;
						break;

					case LoginStatus.ErrorPwd:
						errorMsg = AppResource.邮箱不正确或密码错误 + "," + AppResource.请手动设置;
						break;

					default:
						errorMsg = AppResource.登录失败 + "," + AppResource.请手动设置;
						break;
				}
				return errorMsg;
			}
			foreach (var loginStatusModel in loginStatusModelList)
			{
				// 如果有一个连接邮箱服务器成功，但是密码错误。则显示 邮箱不正确或密码错误
				if (loginStatusModel.LoginStatusRsult == LoginStatus.ErrorPwd)
				{
					return AppResource.邮箱不正确或密码错误 + "," + AppResource.请手动设置;
				}
			}

			// 如果是其他原因，一直连接邮箱服务器失败
			return AppResource.连接邮箱服务器失败 + "," + AppResource.请手动设置;
		}

		/// <summary>
		/// 点击返回
		/// </summary>
		protected override bool OnBackButtonPressed()
		{
			// Returning true consumes the back press. The page can be left by back only when it is
			// not in "deleteAllFirstLogin" mode and no account was stored when it was built.
			if (LoginAction == "deleteAllFirstLogin")
				return true;

			if (HasAccount)
				return true;

			return false;
		}
	}
}
