/*
 * Collects a certificate protection password in a popup and turns it into a certificate request.
 * The password entry with its show/hide eye and the two-button row are built through the base
 * dialog's creation hooks. Confirming rejects an empty password, closes the popup, hashes the text
 * and hands the work to CertApplyResponseHepler. The helper waits until a CSR for the email
 * appears in GlobaVariable.ServerCertCache and fetches the certificate. It then either reopens a
 * fresh dialog with an error or passes the result to the caller's Confirm callback, while
 * _isClicked, guarded by _lockObj, keeps overlapping taps from running twice.
 */
using Rentetra.Renderers;
using Xamarin.Forms;
using System;
using Branenor.Portable.ViewModel;
using Branenor.Server.Service;
using System.Threading.Tasks;
using Branenor.Portable.PKI;
using Branenor.Portable.Business;
using Branenor.Portable.Model;
using Branenor.Portable.ComConst;
using Branenor.Portable.Res;
using Rg.Plugins.Popup.Services;
using Rentetra.Dependencies;

namespace Rentetra.PopupPage
{
    /// <summary>
    /// Each instance serves one certificate request: the email, its verification code, the message
    /// id and the pen code are fixed at construction and carried through to the server call and to
    /// Confirm.
    /// </summary>
    public class PopopDialog : BasePopupDialog
    {
        /// <summary>
        /// Assigned in CreateDialogSubTitle and written by InitPage and by the empty-password
        /// check, so both depend on the base subtitle view being a Label.
        /// </summary>
        Label _subTitle;

        CustomEntry _passWordEntry;

        /// <summary>
        /// Kept only to pass on as the cancel text when ShowDialogAgain builds a replacement
        /// dialog.
        /// </summary>
        private readonly string _cancelMsg;

        /// <summary>
        /// Receives the certificate response, the hashed password, the email, the message id and
        /// the pen code, in that order, as HandleCertApplyResponse calls it.
        /// </summary>
        private readonly Action<CertApplyResponse, string, string, string, string> Confirm;
        /// <summary>
        /// Called with the email when the user cancels, and also handed on to the helper and to any
        /// replacement dialog.
        /// </summary>
        private readonly Action<string> CancelAction;
        private readonly string _validateEmail;
        private readonly string _validateEmailCode;
        private readonly string _messageId;
        private readonly string _penCode;
        /// <summary>
        /// Set for a dialog shown again after a wrong password; InitPage colours the subtitle red
        /// for it.
        /// </summary>
        private readonly bool _isError;

        /// <summary>
        /// Set under _lockObj by either button and cleared only on the confirm path, so after a
        /// cancel the dialog ignores further taps.
        /// </summary>
        private bool _isClicked;

        private object _lockObj = new object();

        public PopopDialog(Action<CertApplyResponse, string, string, string, string> confirm, Action<string> cancel, PopupModel popupModel, string cancelMsg, string validateEmail, string validateEmailCode, string messageId, string penCode, bool isError) : base(popupModel)
        {
            Confirm = confirm;
            CancelAction = cancel;
            _cancelMsg = cancelMsg;
            _isError = isError;
            _validateEmail = validateEmail;
            _validateEmailCode = validateEmailCode;
            _messageId = messageId;
            _penCode = penCode;
            // InitPage runs after the base constructor, so it relies on _subTitle having already
            // been captured by CreateDialogSubTitle during base construction.
            InitPage();
        }

        void InitPage()
        {
            _subTitle.TextColor = _isError ? Color.Red : Color.Black;
        }

        protected override View CreateDialogSubTitle()
        {
            var label = base.CreateDialogSubTitle();
            // The as-cast yields null for a subtitle that is not a Label, while the view itself is
            // still returned unchanged.
            _subTitle = label as Label;
            return label;
        }
        protected override View CreateDialogMessage()
        {
            // The placeholder shows the model's Message text, so in this dialog the message slot
            // holds the password field instead of a label.
            _passWordEntry = new CustomEntry
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                Margin = 0,
                IsPassword = true,
                Placeholder = _popupModel.Message
            };

            var eyeImg = new Image
            {
                WidthRequest = 30,
                HeightRequest = 30,
                HorizontalOptions = LayoutOptions.End,
                Source = "closeEye.png",
                Margin = 0
            };

            // The entry takes all the width left over by the fixed 30-unit eye column, which
            // matches the image's 30x30 request.
            var passWordGrid = new Grid
            {
                Margin = new Thickness(20, 0),
                ColumnSpacing = 0,
                Padding = 0,
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0,
                ColumnDefinitions =
                {
                    new ColumnDefinition
                    {
                        Width = GridLength.Star,
                    },
                    new ColumnDefinition
                    {
                        Width = 30,
                    },
                },
            };

            // Added without coordinates, so the entry lands in column 0, row 0.
            passWordGrid.Children.Add(_passWordEntry);

            passWordGrid.Children.Add(eyeImg, 1, 0);

            var tapGestureRecognizer = new TapGestureRecognizer();
            // Each tap flips masking and swaps the icon to match: masked text shows closeEye.png,
            // revealed text shows openEye.png.
            tapGestureRecognizer.Tapped += (s, e) =>
            {
                _passWordEntry.IsPassword = !_passWordEntry.IsPassword;
                eyeImg.Source = _passWordEntry.IsPassword ? "closeEye.png" : "openEye.png";
                // The keyboard is switched to Plain when the text is revealed and left that way
                // when it is masked again.
                if (!_passWordEntry.IsPassword)
                {
                    _passWordEntry.Keyboard = Keyboard.Plain;
                }
            };
            eyeImg.GestureRecognizers.Add(tapGestureRecognizer);
            return passWordGrid;
        }

        protected override View CreateTwoBtn()
        {
            var confirmBtn = new Button
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Transparent,
                TextColor = Color.FromHex("037bff"),
                FontSize = 15,
                FontAttributes = FontAttributes.Bold,
                Text = _popupModel.Submit
            };

            var sepBoxView = new BoxView
            {
                WidthRequest = 1,
                VerticalOptions = LayoutOptions.FillAndExpand,
                HorizontalOptions = LayoutOptions.Center,
                BackgroundColor = Color.FromHex("c6c6c6"),
                Margin = 0,
            };

            var cancelBtn = new Button
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Transparent,
                TextColor = Color.FromHex("037bff"),
                FontSize = 15,
                FontAttributes = FontAttributes.None,
                Text = _popupModel.Cancel
            };

            // Star weights 0.69, 0.02 and 0.29 split the width: on 300 units that is about 207 for
            // cancel, 6 for the separator and 87 for confirm.
            var contentGrid = new Grid
            {
                Margin = new Thickness(20,0),
                ColumnSpacing = 0,
                Padding = 0,
                BackgroundColor = Color.Transparent,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                RowSpacing = 0,
                ColumnDefinitions =
                {
                    new ColumnDefinition
                    {
                        Width = new GridLength(0.69, GridUnitType.Star),
                    },
                    new ColumnDefinition
                    {
                        Width = new GridLength(0.02, GridUnitType.Star),
                    },
                    new ColumnDefinition
                    {
                        Width = new GridLength(0.29, GridUnitType.Star),
                    }
                }
            };
            // Add the contentview to the Gridview
            contentGrid.Children.Add(cancelBtn, 0, 0);
            contentGrid.Children.Add(sepBoxView, 1, 0);
            contentGrid.Children.Add(confirmBtn, 2, 0);

            // Both handlers share _isClicked, so whichever button is tapped first blocks the
            // other.
            confirmBtn.Clicked += Btn_Clicked;
            cancelBtn.Clicked += BtncCancel_Clicked;

            return contentGrid;
        }

        /// <summary>
        /// The single-button layout has only the confirm button, wired to the same handler and
        /// guard as the two-button row.
        /// </summary>
        protected override View CreateOneBtn()
        {
            var confirmBtn = new Button
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.Transparent,
                TextColor = Color.FromHex("037bff"),
                FontSize = 15,
                FontAttributes = FontAttributes.Bold,
                Text = _popupModel.Submit
            };
            confirmBtn.Clicked += Btn_Clicked;
            return confirmBtn;
        }
        /// <summary>
        /// Pops the popup first and then calls CancelAction with the email; the flag is never reset
        /// on this path, so a second tap on either button does nothing.
        /// </summary>
        async void BtncCancel_Clicked(object sender, System.EventArgs e)
        {
            lock (_lockObj)
            {
                if (_isClicked)
                {
                    return;
                }
                _isClicked = true;
            }
            await PopupNavigation.Instance.PopAsync(true);
            CancelAction?.Invoke(_validateEmail);
        }
        async void Btn_Clicked(object sender, System.EventArgs e)
        {
            // Guards against a double tap starting two certificate requests; the finally block
            // clears the flag on every exit after this tap has taken it.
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
                var passWord = _passWordEntry.Text;
                // An empty or null password keeps the dialog open with a red prompt, and the
                // finally block then clears the flag so the user can try again.
                if (string.IsNullOrEmpty(passWord))
                {
                    _subTitle.Text = AppResource.证书保护密码不能为空;
                    _subTitle.TextColor = Color.Red;
                    return;
                }
                // The popup is closed before the request starts, so a wrong password is answered
                // by a new dialog from ShowDialogAgain rather than by reusing this one.
                await PopupNavigation.Instance.PopAsync(true);
                CertApplyResponseHepler certApplyResponseHepler = new CertApplyResponseHepler
                {
                    Confirm = Confirm,
                    Action = CancelAction,
                    ShowDialogAgain = ShowDialogAgain
                };
                // Only the hash of the password, made with the "sha_256" algorithm name, goes on
                // to the server call and to Confirm.
                var cerPassWord = PKIHelper.ComputeHash(passWord ?? "", "sha_256");
                // This await can last indefinitely while the helper polls for a CSR, and
                // _isClicked stays true the whole time.
                var certApplyResponse = await certApplyResponseHepler.GetCertApplyResponse(_validateEmail, _validateEmailCode, _messageId, cerPassWord);
                // A null response ends the flow with no message and no callback.
                if (certApplyResponse == null)
                {
                    return;
                }
                certApplyResponseHepler.HandleCertApplyResponse(certApplyResponse, _validateEmail, _messageId, _penCode, cerPassWord);
            }
            catch
            {
                // Any exception from popping, hashing or fetching is shown to the user as a
                // connection error.
                HUD.Instance.ShowError(AppResource.连接服务器失败, false, 2);
                return;
            }
            finally
            {
                _isClicked = false;
            }
        }

        /// <summary>
        /// Opens a replacement dialog with the same request data, the error text as its subtitle
        /// and isError true so that subtitle is red; the helper calls this through its
        /// ShowDialogAgain field.
        /// </summary>
        private void ShowDialogAgain(string errorMessage)
        {
            CustomAlertDialog.Instance.ShowCertPassWordEntryDialog(Confirm, CancelAction, _popupModel.Title, errorMessage, _popupModel.Message, _popupModel.Submit, _cancelMsg, _validateEmail, _validateEmailCode, _messageId, _penCode, true);
        }
    }

    /// <summary>
    /// Holds the callbacks from PopopDialog and runs the request and response handling:
    /// GetCertApplyResponse is awaited first, and a non-null result then goes to
    /// HandleCertApplyResponse.
    /// </summary>
    public class CertApplyResponseHepler
    {
        public Action<CertApplyResponse, string, string, string, string> Confirm;
        public Action<string> Action;
        public Action<string> ShowDialogAgain;

        /// <summary>
        /// Only errorCode 400 stops the flow, by reopening the password dialog with the
        /// wrong-password text and returning. Codes 401, 402 and any other value leave result true,
        /// so Confirm still runs; 402 first shows the too-many-attempts error HUD.
        /// </summary>
        public async void HandleCertApplyResponse(CertApplyResponse certApplyResponse, string validateEmail, string messageId, string penCode, string cerPassWord)
        {
            var errstr = string.Empty;
            bool result = true;
            switch (certApplyResponse.errorCode)
            {
                case 400:
                    result = false;
                    errstr = AppResource.证书保护密码不正确;
                    ShowDialogAgain?.Invoke(errstr);
                    break;
                case 401:
                    errstr = AppResource.连接服务器失败;
                    break;
                case 402:
                    HUD.Instance.ShowError(AppResource.证书保护密码错误次数超过3次_请30分钟后重试, false, 2);
                    break;
            }
            if (!result)
            {
                return;
            }
            // Task.Run invokes Confirm on a thread-pool thread, not on the UI thread.
            await Task.Run(() =>
            {
                Confirm?.Invoke(certApplyResponse, cerPassWord, validateEmail, messageId, penCode);
            });
        }

        /// <summary>
        /// Runs on the thread pool: waits for the CSR, reads the account's nickname (empty if the
        /// account or its nickname is missing), and requests the PFX with the hashed password
        /// passed as both password arguments.
        /// </summary>
        public async Task<CertApplyResponse> GetCertApplyResponse(string validateEmail, string validateEmailCode, string messageId, string cerPassWord)
        {
            return await Task.Run(async () =>
            {
                if (await DelayGetCSR(validateEmail))
                {
                    var accountBll = BusinessFactory.GetInstance<MailAccountBLL>();
                    MailAccountInfo mailAccountInfo = accountBll.GetByAccount(validateEmail);
                    string nickName = "";
                    if (mailAccountInfo != null)
                    {
                        nickName = mailAccountInfo.NickName ?? "";
                    }
                    // The cache entry is read again after the wait, so the CSR used is the one
                    // DelayGetCSR found filled.
                    KeyPairGeneraterModel cert = GlobaVariable.ServerCertCache[validateEmail];
                    return App.GetCertPFX(validateEmail, validateEmailCode, cerPassWord, cerPassWord, messageId, cert.CSR, nickName);
                }
                return null;
            });
        }

        /// <summary>
        /// Polls the cache entry for the email once a second until its CSR is non-empty, re-reading
        /// the entry each time so a replaced object is seen. There is no timeout, and the result is
        /// always true.
        /// </summary>
        public async Task<bool> DelayGetCSR(string validateEmail)
        {
            KeyPairGeneraterModel cert = GlobaVariable.ServerCertCache[validateEmail];
            while (string.IsNullOrEmpty(cert.CSR))
            {
                await Task.Delay(1000);
                cert = GlobaVariable.ServerCertCache[validateEmail];
            }
            return true;
        }
    }
}
