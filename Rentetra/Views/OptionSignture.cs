/*
 * Edits an account's footer settings: a signature text box saved by the OK button, plus two
 * toggles, one for adding the QR code and one for auto-sending a notice mail, which are saved when
 * the page disappears. The constructor builds the layout and seeds each control from the
 * MailAccountModel. Each toggle row holds either an Android MySwitch or a Xamarin.Forms Switch,
 * chosen by Device.RuntimePlatform, and the save methods read back the same platform's control. A
 * successful OK writes the signature through MailAccountBLL, updates the model, hands the new text
 * to the caller's callback and pops the page, and that pop also runs the toggle saves in
 * OnDisappearing.
 */
using System;
using Xamarin.Forms;
using Rentetra.Renderers;
using Branenor.Portable.Business;
using Branenor.Portable.ViewModel;
using Branenor.Portable.Res;
namespace Rentetra.Views
{
    public class OptionSignture : ClearIOSBackButtonTitlePage
    {
        readonly Rentetra.Renderers.MyEditor _txtContent;
        MySwitch _swiAndroid;
        Xamarin.Forms.Switch _swiIos;
        MySwitch _autoSendAndroid;
        Xamarin.Forms.Switch _autoSendIos;
        readonly MailAccountBLL _bllMailAccount = BusinessFactory.GetInstance<MailAccountBLL>();

        readonly MailAccountModel _mailAccountModel;
        readonly Action<string> _callBackAction;
        string _autoSendEmailStr = AppResource.自动发送明文邮件通知收件人如何解密已加密邮件;
        /// <summary>
        /// Guards the OK handler against repeated taps. It is set under _lockObj and cleared again
        /// when validation or the save fails, so the user can retry.
        /// </summary>
        bool _isClicked;
        readonly object _lockObj = new object();
        public OptionSignture(MailAccountModel accountModel, Action<string> callBackAction)
        {
            _mailAccountModel = accountModel;
            _callBackAction = callBackAction;

            Title = AppResource.页脚设置;
            BackgroundColor = Color.White;
            Padding = new Thickness(10);

            // The gray background shows through the 1.5 padding around the white editor, which
            // draws a thin border.
            StackLayout borderLayout = new StackLayout
            {
                Padding = new Thickness(1.5),
                BackgroundColor = Color.FromRgb(219, 219, 219)
            };

            _txtContent = new MyEditor
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White,
                Text = string.Empty,
                HeightRequest = 150,
            };
            // Both controls of each pair are created on every platform, but CreateSwitch adds only
            // the one that matches the platform, and the update methods read only that one.
            _swiAndroid = CreateMySwitch();
            _swiIos = CreateSwitch();

            StackLayout horizentalLayout = CreateSwitch(AppResource.加上我的二维码, _mailAccountModel.IsQRCode, _swiAndroid, _swiIos);

            _autoSendAndroid = CreateMySwitch();
            _autoSendIos = CreateSwitch();
            // The model stores this flag as an int, so only the value 1 turns the switch on; any
            // other value shows it off.
            StackLayout autoSendLayout = CreateSwitch(_autoSendEmailStr, _mailAccountModel.IsAutoSendNoticeMail == 1, _autoSendAndroid, _autoSendIos);

            var btnOk = new Button
            {
                Text = AppResource.确定,
                TextColor = Color.White,
                BackgroundColor = Color.FromHex("3bb777"),
                CornerRadius = 5,
                BorderWidth = 0
            };
            btnOk.Clicked += btnOK_Clicked;
            borderLayout.Children.Add(_txtContent);

            StackLayout mailCommLayout = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                Spacing = 10
            };
            mailCommLayout.Children.Add(borderLayout);
            mailCommLayout.Children.Add(btnOk);
            mailCommLayout.Children.Add(horizentalLayout);
            mailCommLayout.Children.Add(autoSendLayout);
            this.Content = mailCommLayout;
            // Filled last from the model, with null turned into an empty string, so Trim in
            // btnOK_Clicked does not start from null.
            _txtContent.Text = accountModel.Signature ?? string.Empty;
        }

        /// <summary>
        /// Builds one row with the label on the left and the platform's switch set to isOn. On
        /// Android the Stagechange callback copies each change into on, which is the property
        /// UpdateQRCode and UpdateAutoSendEmail read when the page closes.
        /// </summary>
        StackLayout CreateSwitch(string text, bool isOn, MySwitch swiAndroid, Xamarin.Forms.Switch swiIos)
        {
            Label label = new Label
            {
                Text = text,
                FontSize = 14,
                HorizontalOptions = LayoutOptions.Start,
                VerticalTextAlignment = TextAlignment.Center
            };

            StackLayout defaultLayout = new StackLayout()
            {
                Padding = new Thickness(1.5),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.Center,
                Orientation = StackOrientation.Horizontal
            };
            defaultLayout.Children.Add(label);
            if (Device.RuntimePlatform == Device.Android)
            {
                swiAndroid.on = isOn;
                swiAndroid.Stagechange = (flag) =>
                {
                    swiAndroid.on = flag;
                };
                defaultLayout.Children.Add(swiAndroid);
            }
            else
            {
                swiIos.IsToggled = isOn;
                defaultLayout.Children.Add(swiIos);
            }
            return defaultLayout;
        }
        MySwitch CreateMySwitch()
        {
            return new MySwitch
            {
                WidthRequest = 53,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
        }
        Xamarin.Forms.Switch CreateSwitch()
        {
            return new Xamarin.Forms.Switch
            {
                WidthRequest = 53,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.EndAndExpand
            };
        }
        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Keeps the editor at least 100 units tall when the page shows; the constructor asks
            // for 150, so this only changes a smaller height set later.
            if (_txtContent.HeightRequest < 100)
            {
                _txtContent.HeightRequest = 100;
            }
        }
        void btnOK_Clicked(object sender, EventArgs e)
        {
            // The check and the set happen inside the lock, so two quick taps cannot both pass;
            // the lock is released before the slow save.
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
                // Text rejected by the keyword filter is neither saved nor closes the page, and
                // the flag is cleared so the user can edit and tap again.
                if (!Helper.KeyWordsFilterHelper.CheckKeyWords(_txtContent.Text.Trim()))
                {
                    _isClicked = false;
                    Dependencies.HUD.Instance.Show(AppResource.签名包含违规内容);
                    return;
                }
                // The trimmed text is what gets stored, put in the model and passed to the
                // callback, so "  Hi " is saved as "Hi".
                if (_bllMailAccount.UpdateSignture(_mailAccountModel.MailAccount, _txtContent.Text.Trim()))
                {
                    _mailAccountModel.Signature = _txtContent.Text.Trim();
                    _callBackAction?.Invoke(_mailAccountModel.Signature);
                    Dependencies.HUD.Instance.Show(AppResource.操作成功);
                    // Popping the page fires OnDisappearing, which then saves the two toggles.
                    this.Navigation.PopAsync(true);
                }
                else
                {
                    _isClicked = false;
                    Dependencies.HUD.Instance.Show(AppResource.操作失败);
                }
            }
            catch
            {
                // On any exception the page shows a failure message and still closes, which also
                // triggers the toggle saves.
                Dependencies.HUD.Instance.Show(AppResource.保存失败);
                this.Navigation.PopAsync(true);
            }
        }
        protected override void OnDisappearing()
        {
            // The toggles are saved here on every exit, whether or not OK was tapped or the
            // signature save succeeded.
            base.OnDisappearing();
            UpdateQRCode();
            UpdateAutoSendEmail();
        }

        void UpdateQRCode()
        {
            bool isOn = false;
            if (Device.RuntimePlatform == Device.Android)
            {
                isOn = _swiAndroid.on;
            }
            else
            {
                isOn = _swiIos.IsToggled;
            }
            // An unchanged value skips the database write; for example, opening and closing the
            // page without touching the switch writes nothing.
            if (isOn == _mailAccountModel.IsQRCode)
            {
                return;
            }
            _mailAccountModel.IsQRCode = isOn;
            _bllMailAccount.UpdateAccountWithQr(_mailAccountModel.MailAccount, _mailAccountModel.IsQRCode);
        }
        void UpdateAutoSendEmail()
        {
            // Converts the switch to the model's 1/0 form. For example, a model value of 1 with
            // the switch turned off gives 0, which differs, so the model is set to 0 and saved.
            int isAutoSend = 0;
            if (Device.RuntimePlatform == Device.Android)
            {
                isAutoSend = _autoSendAndroid.on ? 1 : 0;
            }
            else
            {
                isAutoSend = _autoSendIos.IsToggled ? 1 : 0;
            }
            if (isAutoSend == _mailAccountModel.IsAutoSendNoticeMail)
            {
                return;
            }
            _mailAccountModel.IsAutoSendNoticeMail = isAutoSend;
            _bllMailAccount.UpdateAccountWithAutoSendMail(_mailAccountModel.MailAccount, _mailAccountModel.IsAutoSendNoticeMail);
        }
    }
}
