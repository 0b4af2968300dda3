/*
 * Asks the user for a certificate protection password in a popup and sends it to the key handler
 * for checking. It reuses the base dialog layout but replaces the message label with a masked
 * entry and an eye icon that toggles visibility. It keeps the subtitle label so it can show errors
 * there in red. On confirm, an empty password is rejected while the popup stays open. Otherwise
 * the popup closes, the check runs on a background thread, and the result leads to nothing more,
 * an error toast, or a new copy of this dialog with the wrong-password message. Cancel closes the
 * popup and passes the stored email to the cancel callback.
 */
using System;
using System.Threading.Tasks;
using Branenor.Portable.Res;
using Rentetra.Certificate;
using Rentetra.Dependencies;
using Rentetra.Renderers;
using Rentetra.SDK.Enum;
using Rg.Plugins.Popup.Services;
using Xamarin.Forms;

namespace Rentetra.PopupPage
{
    /// <summary>
    ///  验证证书保护密码.
    /// </summary>
    public class PopopCertPwdDialog : BasePopupDialog
    {
        /// <summary>
        /// Guards the read and set of _isClicked, so rapid repeated taps start at most one confirm
        /// or cancel.
        /// </summary>
        readonly object _lockObj = new object();
        /// <summary>
        /// Set by the CreateDialogSubTitle override during the base constructor; it stays null when
        /// the model has no subtitle.
        /// </summary>
        Label _subTitle;
        CustomEntry _passWordEntry;
        /// <summary>
        /// Separate from the model's CancelAction. This class's button factories wire its own
        /// handlers, so the model's two actions are never invoked from here.
        /// </summary>
        Action<string> CancelAction;

        /// <summary>
        /// Decides at construction whether the subtitle starts red or black.
        /// </summary>
        bool _isError;
        /// <summary>
        /// True while a tap is being handled. The confirm path clears it when it finishes; the
        /// cancel path leaves it set.
        /// </summary>
        bool _isClicked;
        /// <summary>
        /// Used here only to pass back to the cancel callback and to a repeated dialog.
        /// </summary>
        string _validateEmail;

        IKMHandler _kmHandler;

        #region 初始化
        /// <summary>
        /// C# runs the base constructor, and with it the overridden factories, before this body, so
        /// _subTitle and _passWordEntry already exist here.
        /// </summary>
        public PopopCertPwdDialog(Action<string> cancel, IKMHandler kmHandler, PopupModel popupModel, string validateEmail, bool isError) : base(popupModel)
        {
            CancelAction = cancel;
            _kmHandler = kmHandler;
            _validateEmail = validateEmail;
            _isError = isError;
            InitPage();
        }

        void InitPage()
        {
            // Depends on _subTitle, which is set only when the model's SubTilte is non-null.
            _subTitle.TextColor = _isError ? Color.Red : Color.Black;
        }
        #endregion

        #region 覆写
        protected override View CreateDialogSubTitle()
        {
            // Keeps the base label and only stores a reference to it, so later code can change its
            // text and color.
            var view = base.CreateDialogSubTitle();
            _subTitle = view as Label;
            return view;
        }

        protected override View CreateDialogMessage()
        {
            // The model's Message becomes the entry placeholder instead of a label.
            _passWordEntry = new CustomEntry
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = 0,
                IsPassword = true,
                Placeholder = _popupModel.Message,
            };

            var eyeImg = new Image
            {
                WidthRequest = 30,
                HeightRequest = 30,
                HorizontalOptions = LayoutOptions.End,
                Source = "closeEye.png",
                Margin = 0,
            };

            // The entry takes all the width left after the fixed 30-unit icon column. The white
            // background sets the input apart from the grey frame.
            var grid = new Grid
            {
                Margin = new Thickness(20, 0),
                Padding = 0,
                ColumnSpacing = 0,
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0,
                ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition
                    {
                        Width = GridLength.Star
                    },
                    new ColumnDefinition
                    {
                        Width =30
                    }
                }
            };


            grid.Children.Add(_passWordEntry, 0, 0);
            grid.Children.Add(eyeImg, 1, 0);

            var tap = new TapGestureRecognizer();
            // Each tap flips masking and swaps the icon to match. The plain keyboard is set only
            // when the text is revealed and is not reset when masking returns.
            tap.Tapped += (s, e) =>
            {
                _passWordEntry.IsPassword = !_passWordEntry.IsPassword;
                eyeImg.Source = _passWordEntry.IsPassword ? "closeEye.png" : "openEye.png";
                if (!_passWordEntry.IsPassword)
                {
                    _passWordEntry.Keyboard = Keyboard.Plain;
                }
            };
            eyeImg.GestureRecognizers.Add(tap);

            return grid;
        }

        protected override View CreateTwoBtn()
        {
            Button okBtn = new Button
            {
                BackgroundColor = Color.Transparent,
                TextColor = Color.FromHex("037bff"),
                FontSize = 15,
                FontAttributes = FontAttributes.Bold,
                Text = _popupModel.Submit,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            var lineView = new BoxView
            {
                WidthRequest = 1,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.Center,
                BackgroundColor = Color.FromHex("c6c6c6"),
                Margin = 0,
            };

            Button cancelBtn = new Button
            {
                BackgroundColor = Color.Transparent,
                TextColor = Color.FromHex("037bff"),
                FontSize = 15,
                FontAttributes = FontAttributes.None,
                Text = _popupModel.Cancel,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };

            // Unlike the base 0.49/0.02/0.49 split, this one makes cancel wider: on 300 units it
            // gives roughly 207, 6 and 87.
            var btnLayout = new Grid
            {
                Margin = new Thickness(20, 0),
                Padding = 0,
                ColumnSpacing = 0,
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0,
                ColumnDefinitions = new ColumnDefinitionCollection
                {
                    new ColumnDefinition
                    {
                        Width = new GridLength(0.69, GridUnitType.Star)
                    },
                    new ColumnDefinition
                    {
                        Width = new GridLength(0.02, GridUnitType.Star)
                    },
                    new ColumnDefinition
                    {
                        Width = new GridLength(0.29, GridUnitType.Star)
                    }
                }
            };

            btnLayout.Children.Add(cancelBtn, 0, 0);
            btnLayout.Children.Add(lineView, 1, 0);
            btnLayout.Children.Add(okBtn, 2, 0);
            // These subscribe this class's own handlers, which hide the base handlers of the same
            // name.
            okBtn.Clicked += Btn_Clicked;
            cancelBtn.Clicked += BtncCancel_Clicked;
            return btnLayout;
        }

        protected override View CreateOneBtn()
        {
            Button okBtn = new Button
            {
                BackgroundColor = Color.Transparent,
                TextColor = Color.FromHex("037bff"),
                FontSize = 15,
                FontAttributes = FontAttributes.Bold,
                Text = _popupModel.Submit,
                HorizontalOptions = LayoutOptions.FillAndExpand
            };
            okBtn.Clicked += Btn_Clicked;
            return okBtn;
        }
        #endregion

        #region 按钮事件

        /// <summary>
        /// The flag stays set after cancelling, so any later tap on either button of this instance
        /// is ignored.
        /// </summary>
        async void BtncCancel_Clicked(object sender, EventArgs e)
        {
            lock (_lockObj)
            {
                if (_isClicked)
                {
                    return;
                }
                _isClicked = true;
            }

            // The top popup closes before the callback runs, so the callback sees this dialog
            // already gone.
            await PopupNavigation.Instance.PopAsync();
            CancelAction?.Invoke(_validateEmail);
        }

        async void Btn_Clicked(object sender, EventArgs e)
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

                // For an empty entry the popup stays open, and the finally block clears the flag
                // so the user can type and confirm again.
                string password = _passWordEntry.Text;
                if (string.IsNullOrEmpty(password))
                {
                    _subTitle.Text = AppResource.证书保护密码不能为空;
                    _subTitle.TextColor = Color.Red;
                    return;
                }

                // The dialog closes before the check, so a wrong password is reported by opening a
                // new dialog rather than reusing this one.
                await PopupNavigation.Instance.PopAsync();
                var result = await VerifyCertPassword(password);
                HandleVerifyResult(result);
            }
            catch
            {
                // Any exception from closing the popup, checking the password or handling the
                // result ends here with a connection-failure message.
                HUD.Instance.ShowError(AppResource.连接服务器失败, false, 2);
                return;
            }
            finally
            {
                // Runs on every exit path after this tap has taken the flag.
                _isClicked = false;
            }
        }
        #endregion

        #region 调用
        async Task<CertSignStatusEnum> VerifyCertPassword(string password)
        {
            // Runs the handler's blocking request off the calling thread, so the UI stays
            // responsive while waiting.
            return await Task.Run(() =>
            {
                return _kmHandler.RequestEncryptCertWithPassword(password);
            });
        }

        void HandleVerifyResult(CertSignStatusEnum result)
        {
            string message = string.Empty;
            // Success needs no action because the popup is already closed. ServerError and any
            // value without its own case share the connection-failure message.
            switch (result)
            {
                case CertSignStatusEnum.InvalidPassword:
                    message = AppResource.证书保护密码不正确;
                    ShowDialogAgain(message);
                    break;
                case CertSignStatusEnum.LockCert:
                    // The locked case shows its own message and does not reopen the dialog.
                    HUD.Instance.ShowError(AppResource.证书保护密码错误次数超过3次_请30分钟后重试);
                    break;
                case CertSignStatusEnum.Success:
                    break;
                case CertSignStatusEnum.ServerError:
                default:
                    message = AppResource.连接服务器失败;
                    HUD.Instance.ShowError(message);
                    break;
            }
        }

        void ShowDialogAgain(string errorMessage)
        {
            // Passes this dialog's cancel callback, handler and email along with the
            // wrong-password text.
            CustomAlertDialog.Instance.ShowVerifyCertPwdDialog(CancelAction, _kmHandler, _validateEmail,
                                                               errorMessage, true);
        }
        #endregion
    }
}
