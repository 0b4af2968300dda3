/*
 * Confirms a QR-code login for one mail account: the constructor checks its arguments, builds a
 * layout with the message and confirm button hidden, then starts checking the login string without
 * waiting for it. If no local user exists for the account, a notice is shown and the page removes
 * itself the first time it appears. Otherwise ValidateLoginString checks the string in the
 * background; success reveals the message and button, and failure pops the page and reports the
 * error. Pressing the button runs Login to confirm the string with the server, then navigates back
 * and shows the outcome.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using Branenor.Portable.Common.Enum;
using Branenor.Portable.Res;
using Branenor.Server.Common;
using Branenor.Server.Service;
using Rentetra.Comm;
using Rentetra.Dependencies;
using Rentetra.Helper;
using Xamarin.Forms;

namespace Rentetra.Views
{
    public class QRCodeLoginPage : ClearIOSBackButtonTitlePage
    {
        /// <summary>
        /// Stays hidden until validation succeeds and is disabled after the first confirm attempt.
        /// </summary>
        private Button _btnLogin;
        private Label _lbMessage;
        private string _mailAccount;
        private string _loginStr;
        private QRCodeType _qRCodeType;

        /// <summary>
        /// Throws ArgumentNullException when mailAccount or loginStr is null or empty; no
        /// validation or UI setup happens in that case.
        /// </summary>
        public QRCodeLoginPage(string mailAccount, string loginStr, QRCodeType qRCodeType)
        {
            if (string.IsNullOrEmpty(mailAccount))
            {
                throw new ArgumentNullException(nameof(mailAccount));
            }
            if (string.IsNullOrEmpty(loginStr))
            {
                throw new ArgumentNullException(nameof(loginStr));
            }
            _mailAccount = mailAccount;
            _loginStr = loginStr;
            _qRCodeType = qRCodeType;
            // InitPage must run first because HandleLoginString changes the visibility of
            // _lbMessage and _btnLogin. HandleLoginString is async void, so the constructor
            // returns before validation finishes.
            InitPage();
            HandleLoginString();
        }

        void InitPage()
        {
            Title = AppResource.登录密信官网;
            var mailAccountLb = new Label
            {
                Text = _mailAccount,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                FontAttributes = FontAttributes.Bold,
                TextColor = Color.Gray,
                Margin = new Thickness(10, 2, 10, 2),
                IsVisible = true
            };
            _lbMessage = new Label
            {
                Text = AppResource.您将登录密信官网_请确认登录,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Label)),
                TextColor = Color.Gray,
                Margin = new Thickness(10, 2, 10, 2),
                IsVisible = false
            };
            var contentLayout = new StackLayout
            {
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                HorizontalOptions = LayoutOptions.CenterAndExpand,
                Children =
                {
                    mailAccountLb,_lbMessage
                }
            };
            // Hidden at start so the user cannot confirm before the login string has passed
            // validation.
            _btnLogin = new Button
            {
                Text = AppResource.确认登录,
                VerticalOptions = LayoutOptions.EndAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.FromHex("3bb777"),
                TextColor = Color.White,
                FontSize = Device.GetNamedSize(NamedSize.Medium, typeof(Button)),
                Margin = new Thickness(20),
                IsVisible = false
            };
            _btnLogin.Clicked += BtnLogin_Clicked;
            var rootLayout = new StackLayout
            {
                BackgroundColor = Color.White,
                Orientation = StackOrientation.Vertical,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Children =
                {
                    contentLayout,_btnLogin
                }
            };
            Content = rootLayout;
        }

        /// <summary>
        /// Every exception from the account check, Login or navigation is caught below, logged, and
        /// shown as a failed login.
        /// </summary>
        private async void BtnLogin_Clicked(object sender, EventArgs e)
        {
            try
            {
                // The check uses the app's default account, not the account stored in
                // _mailAccount.
                if (!AccountHelper.CheckAccountLogin(CurrentApp.DefaultAccountModel))
                {
                    HUD.Instance.Show(AppResource.登录失败, false);
                    return;
                }
                HUD.Instance.ShowProgress(AppResource.正在登录);
                bool result = await Login();
                HUD.Instance.Dismiss();

                // Disabled so a second tap cannot send another confirmation while the page is
                // leaving.
                _btnLogin.IsEnabled = false;
                // For v1, v2, v00, v3 and v4 the whole navigation stack is popped to its root; any
                // other type pops only this page. The result message is shown after navigation.
                if (_qRCodeType == QRCodeType.v1 ||
                    _qRCodeType == QRCodeType.v2 ||
                    _qRCodeType == QRCodeType.v00 ||
                    _qRCodeType == QRCodeType.v3 ||
                    _qRCodeType == QRCodeType.v4 )
                    PageNavigationHelper.PopToRootAsync(Navigation);
                else
                    await Navigation.PopAsync();

                if (result)
                {
                    HUD.Instance.ShowSuccess(AppResource.登录成功, false, 2);
                }
                else
                {
                    // A failure with no network connection gets the network message instead of the
                    // generic failure text.
                    if (CurrentApp.IsNetworkConnected)
                    {
                        HUD.Instance.ShowSuccess(AppResource.登录失败, false, 2);
                    }
                    else
                    {
                        HUD.Instance.Show(AppResource.网络连接异常_请检查网络是否正常, false);
                    }
                }
            }
            catch (Exception ex)
            {
                LogHelper.AddErrorLog($"BtnLogin_Clicked throw a exception:{ex}");
                HUD.Instance.Dismiss();
                HUD.Instance.Show(AppResource.登录失败, false);
            }
        }

        /// <summary>
        /// Runs from the constructor, before the page is pushed, so when no local user exists for
        /// the account the pop is deferred to the page's first Appearing event.
        /// </summary>
        async void HandleLoginString()
        {
            if (ActionUser.GetUser(_mailAccount) == null)
            {
                HUD.Instance.Show(AppResource.登录失败 + ", " + AppResource.正在自动获取证书中_请稍后, false);
                // Declared as null first so the lambda can refer to itself and unsubscribe, which
                // makes the pop run only once.
                EventHandler popOnAppear = null;
                popOnAppear = async (s, e) =>
                {
                    Appearing -= popOnAppear;
                    await Navigation.PopAsync();
                };
                Appearing += popOnAppear;
                return;
            }

            HUD.Instance.ShowProgress(AppResource.正在校验二维码);
            bool result = await ValidateLoginString();
            HUD.Instance.Dismiss();

            if (result)
            {
                _lbMessage.IsVisible = true;
                _btnLogin.IsVisible = true;
            }
            else
            {
                // On a failed or timed-out check the page is popped before the error is shown.
                await Navigation.PopAsync();
                if (CurrentApp.IsNetworkConnected)
                {
                    HUD.Instance.Show(AppResource.登录失败, false);
                }
                else
                {
                    HUD.Instance.Show(AppResource.网络连接异常_请检查网络是否正常, false);
                }
            }
        }

        /// <summary>
        /// Waits 200 ms, then on a continuation runs UserService.LoginValidQR in an inner task and
        /// blocks up to 30,000 ms for it. If the wait times out the method returns false, whatever
        /// the inner task later sets. The elapsed milliseconds are uploaded with the error log only
        /// when that log is not empty.
        /// </summary>
        Task<bool> ValidateLoginString()
        {
            CancellationTokenSource tokenSource = new CancellationTokenSource();

            return Task.Delay(200).ContinueWith((tt) =>
            {
                bool result = false;
                Task task = new Task(() =>
                {
                    Stopwatch sw = new Stopwatch();
                    sw.Start();

                    string errorLog;
                    result = UserService.LoginValidQR(_mailAccount, _loginStr, out errorLog);

                    sw.Stop();
                    long mm = sw.ElapsedMilliseconds;
                    if (!string.IsNullOrEmpty(errorLog))
                    {
                        UploadLogHelper.Upload(_mailAccount, $"扫码登录失败（ValidString）：耗时{mm}，{errorLog}");
                    }
                }, tokenSource.Token);
                task.Start();
                // Wait returns false on timeout; the result captured at this point is what the
                // caller receives.
                if (!task.Wait(30000, tokenSource.Token))
                {
                    tokenSource.Cancel(true);
                    result = false;
                }
                return result;
            });
        }

        /// <summary>
        /// Works the same way as ValidateLoginString but without the initial delay. It calls
        /// UserService.LoginConfirmQR and gives up after 30,000 ms, returning false.
        /// </summary>
        Task<bool> Login()
        {
            CancellationTokenSource tokenSource = new CancellationTokenSource();

            return Task<bool>.Factory.StartNew(() =>
            {
                bool result = false;
                Task task = new Task(() =>
                {
                    string pUrl = string.Empty;
                    string pData = string.Empty;
                    // Only the exact culture code "zh-CN" maps to "zh-cn"; any other value, for
                    // example "zh-TW", gives "en-us".
                    string language = CurrentApp.CultureCode == "zh-CN" ? "zh-cn" : "en-us";
                    // Only v3 and v4 set pUrl and pData; every other type passes two empty
                    // strings. For example, v4 with culture "zh-CN" gives pUrl "V4Request" and
                    // pData "vtype=v4&vlang=zh-cn".
                    switch (_qRCodeType)
                    {
                        case QRCodeType.v3:
                            pUrl = "V3Request";
                            pData = "vtype=v3" + "&vlang=" + language;
                            break;
                        case QRCodeType.v4:
                            pUrl = "V4Request";
                            pData = "vtype=v4" + "&vlang=" + language;
                            break;
                        default:
                            break;
                    }

                    string errorLog;
                    result = UserService.LoginConfirmQR(_mailAccount, _loginStr, out errorLog, pUrl, pData);
                    // The error log is uploaded only when the call filled it in, whether the call
                    // succeeded or not.
                    if (!string.IsNullOrEmpty(errorLog))
                    {
                        UploadLogHelper.Upload(_mailAccount, "扫码登录失败（Login）：" + errorLog);
                    }
                }, tokenSource.Token);
                task.Start();
                if (!task.Wait(30000, tokenSource.Token))
                {
                    tokenSource.Cancel(true);
                    result = false;
                }
                return result;
            });
        }
    }
}
