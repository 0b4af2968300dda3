/*
 * Shows a mail account's signature HTML in a WebView, with an OK button and two toggles: add the
 * QR code, and auto-send a plain-text notice mail. Each toggle has an Android MySwitch and a
 * Switch for other platforms; only the one for the running platform is placed in the layout, and
 * the readers apply the same platform test. OK checks the HTML against keyword rules, saves it
 * through MailAccountBLL, updates the model, reports it through the callback and pops the page.
 * The toggles are saved separately in OnDisappearing, and only when they differ from the model.
 */
using System;
using Branenor.Portable.Business;
using Branenor.Portable.ViewModel;
using Rentetra.Dependencies;
using Rentetra.Helper;
using Rentetra.Renderers;
using Xamarin.Forms;
using Branenor.Portable.Res;

namespace Rentetra.Views
{
    public class OptionSigntureWebView : ClearIOSBackButtonTitlePage
    {
        #region Property

        private readonly WebView _txtContent;
        private readonly MailAccountBLL _bllMailAccount = BusinessFactory.GetInstance<MailAccountBLL>();
        /// <summary>
        /// Both controls of each toggle pair are created, but CreateSwitch adds only the one for
        /// the running platform to the page.
        /// </summary>
        private MySwitch _swiAndroid;
        private Switch _swiIos;
        private MySwitch _autoSendAndroid;
        private Switch _autoSendIos;
        private readonly MailAccountModel _mailAccountModel;
        /// <summary>
        /// Receives the saved signature HTML after a successful save.
        /// </summary>
        private readonly Action<string> _callBackAction;
        /// <summary>
        /// Guarded by _lockObj so that only the first OK tap proceeds; failure paths reset it so
        /// the user can try again.
        /// </summary>
        private bool _isClicked;
        private string _autoSendEmailStr = AppResource.自动发送明文邮件通知收件人如何解密已加密邮件;
        private readonly object _lockObj = new object();
        #endregion

        #region Constructor

        public OptionSigntureWebView(MailAccountModel accountModel, Action<string> callBackAction)
        {
            _mailAccountModel = accountModel;
            _callBackAction = callBackAction;
            Title = AppResource.页脚设置;
            BackgroundColor = Color.White;
            Padding = new Thickness(10);
            var txtcontentlyt = new StackLayout { BackgroundColor = Color.FromRgb(219,219,219), Padding = new Thickness(1.5)};
            _txtContent = new WebView
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White,
                Source = null,
                HeightRequest = 150
            };
            _swiAndroid = CreateMySwitch();
            _swiIos = CreateSwitch();
             var qrcodelayout = CreateSwitch(AppResource.加上我的二维码, _mailAccountModel.IsQRCode,
                _swiAndroid, _swiIos);

            _autoSendAndroid = CreateMySwitch();
            _autoSendIos = CreateSwitch();
            // IsAutoSendNoticeMail is stored as an int, with 1 meaning on.
            var iCheckBoxLayout = CreateSwitch(_autoSendEmailStr,
                _mailAccountModel.IsAutoSendNoticeMail == 1, _autoSendAndroid, _autoSendIos);

            var btnok = new Button
            {
                Text = AppResource.确定,
                TextColor = Color.White,
                BackgroundColor = Color.FromHex("3bb777"),
                CornerRadius = 5,
                BorderWidth = 0
            };
            btnok.Clicked += btnOK_Clicked;
            txtcontentlyt.Children.Add(_txtContent);
            var mainlayout = new StackLayout {Orientation = StackOrientation.Vertical, Spacing = 10};
            mainlayout.Children.Add(txtcontentlyt);
            mainlayout.Children.Add(btnok);
            mainlayout.Children.Add(qrcodelayout);
            mainlayout.Children.Add(iCheckBoxLayout);
            Content = mainlayout;

            // Default template shown when the account's Signature is null, empty or whitespace.
            string htmlSource = "<html><head><meta http-equiv=\"Content-Type\" content=\"text/html; charset=utf-8\"><meta content=\"text/html;charset=utf-8\" http-equiv_bak=\"content-type\"><style type=\"text/css\"> .branenorstyle { } p, br, div, span, td, body { margin-top: 0px; margin-bottom: 0px; line-height: 1.4em;font-family:\"Times New Roman\"; } table { border-collapse: collapse; } table, table tr th, table tr td { border-color: #666666; }</style></head><body scroll=\"auto\"><p><br></p><p>Best Wishes</p><p>xxx</p></body></html>";
            _txtContent.Source = new HtmlWebViewSource { Html = string.IsNullOrWhiteSpace(_mailAccountModel.Signature) ? htmlSource : _mailAccountModel.Signature };

         }

        /// <summary>
        /// Builds a row of a label and the running platform's switch, set to isOn at the start.
        /// </summary>
        private StackLayout CreateSwitch(string text, bool isOn, MySwitch swiAndroid, Switch swiIos)
        {
            var lablefrom = new Label
            {
                Text = text,
                FontSize = 14,
                HorizontalOptions = LayoutOptions.Start,
                VerticalTextAlignment = TextAlignment.Center,
            };
            var mainsreach = new StackLayout { Padding = new Thickness(1.5), HorizontalOptions = LayoutOptions.FillAndExpand, VerticalOptions = LayoutOptions.Center, Orientation = StackOrientation.Horizontal, Children = { lablefrom } };
            if (Device.RuntimePlatform == Device.Android)
            {
                swiAndroid.on = isOn;
                // MySwitch reports changes through Stagechange; writing the flag back to on keeps
                // the value that UpdateQRCode and UpdateAutoSendEmail read current.
                swiAndroid.Stagechange = (flag) =>
                {
                    swiAndroid.on = flag;

                };
                mainsreach.Children.Add(swiAndroid);
            }
            else
            {
                swiIos.IsToggled = isOn;
                mainsreach.Children.Add(swiIos);
            }

            return mainsreach;
        }

        private MySwitch CreateMySwitch()
        {
            return new MySwitch
            {
                WidthRequest = 53,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
        }

        private Switch CreateSwitch()
        {
            return new Switch
            {
                WidthRequest = 53,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
        }

        #endregion

        #region Override Methods

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Keeps the WebView at least 100 high; it starts at 150, so this matters only if the
            // height was lowered.
            if (_txtContent.HeightRequest < 100)
            {
                _txtContent.HeightRequest = 100;
            }
        }

        private void btnOK_Clicked(object sender, EventArgs e)
        {
            lock (_lockObj)
            {
                if (_isClicked)
                {
                    return;
                }
                _isClicked = true;
            }
            try
            {
                // Saves the HTML held in the WebView's source.
                var source = _txtContent.Source as HtmlWebViewSource;
                if (source == null)
                {
                    return;
                }
                // The HTML is trimmed before the check and the save. If Html is null, Trim throws
                // and the catch shows a save failure and pops.
                var text = source.Html.Trim();
                // A failed keyword check clears the click flag and shows a warning, leaving the
                // page open.
                if (!KeyWordsFilterHelper.CheckKeyWords(text))
                {
                    _isClicked = false;
                    HUD.Instance.Show(AppResource.签名包含违规内容, false);
                    return;
                }
                // The model and callback are updated only when the store reports success.
                if (_bllMailAccount.UpdateSignture(_mailAccountModel.MailAccount, text))
                {
                    _mailAccountModel.Signature = text;
                    _callBackAction?.Invoke(_mailAccountModel.Signature);
                    HUD.Instance.Show(AppResource.操作成功, false);
                    Navigation.PopAsync(true);
                }
                else
                {
                    _isClicked = false;
                    HUD.Instance.Show(AppResource.操作失败, false);
                }
            }
            catch
            {
                // Any exception shows a save failure and still leaves the page.
                HUD.Instance.Show(AppResource.保存失败, false);
                Navigation.PopAsync(true);
            }

        }

        /// <summary>
        /// Both toggles are saved whenever the page goes away, whether through OK or the back
        /// button.
        /// </summary>
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            UpdateQRCode();
            UpdateAutoSendEmail();
        }

        private void UpdateQRCode()
        {
            var isQRCode = false;
            if (Device.RuntimePlatform == "Android")
            {
                isQRCode = _swiAndroid.on;
            }
            else
            {
                isQRCode = _swiIos.IsToggled;
            }
            // An unchanged value skips the database write.
            if (isQRCode == _mailAccountModel.IsQRCode)
            {
                return;
            }
            _mailAccountModel.IsQRCode = isQRCode;
            _bllMailAccount.UpdateAccountWithQr(_mailAccountModel.MailAccount, _mailAccountModel.IsQRCode, false);
        }

        private void UpdateAutoSendEmail()
        {
            int autoSendEmail = 0;
            if (Device.RuntimePlatform == Device.Android)
            {
                autoSendEmail = _autoSendAndroid.on ? 1 : 0;
            }
            else
            {
                autoSendEmail = _autoSendIos.IsToggled ? 1 : 0;
            }
            // Compares as 0 or 1 against the stored int, so an unchanged toggle writes nothing.
            if (autoSendEmail == _mailAccountModel.IsAutoSendNoticeMail)
            {
                return;
            }
            _mailAccountModel.IsAutoSendNoticeMail = autoSendEmail;
            _bllMailAccount.UpdateAccountWithAutoSendMail(_mailAccountModel.MailAccount, _mailAccountModel.IsAutoSendNoticeMail, false);
        }
        #endregion

    }
}
