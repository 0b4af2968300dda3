/*
 * Builds the settings screen for one mail account as a scrolling column of option rows, each
 * showing a current value and pushing a sub-page for that setting when tapped. Every sub-page gets
 * the same MailAccountModel, and five of them (nickname, signature, algorithm, sync days, pull
 * frequency) also get a callback here that rewrites that row's value label after the user changes
 * it. Private formatters turn enums into localized resource strings and strip line breaks from
 * free text before it is shown. A red delete button opens a confirmation dialog, and its confirm
 * action goes through a lock-guarded flag so a repeated confirmation is ignored while a deletion
 * is running.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using Branenor.Portable.Business;
using Branenor.Portable.Common.Enum;
using Branenor.Portable.Common.Enum.Mail;
using Branenor.Portable.Model;
using Branenor.Portable.Res;
using Branenor.Portable.ViewModel;
using Rentetra.Comm;
using Rentetra.Controls;
using Rentetra.Dependencies;
using Rentetra.Helper;
using Rentetra.Renderers;
using Rentetra.SDK;
using Rentetra.SDK.Model;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace Rentetra.Views
{
    /// <summary>
    /// 配置帐户
    /// </summary>
    public class OptionAccount : ClearIOSBackButtonTitlePage
    {
        #region Fileds

        /// <summary>
        /// Account being edited; set once in the constructor and read later by the delete and
        /// nickname lookups, so it stays the same object that the row lambdas capture as the
        /// constructor parameter.
        /// </summary>
        private MailAccountModel _mailAccountModel;
        private ImageCircle AboutImage;
        private Stream photoStream;
        private OptionItem MyBarcodeSetting;
        private OptionItem PhoneNumberSetting;
        private OptionItem NickNameSetting;
        private OptionItem SigntureSetting;
        private OptionItem SyncMailDaysSetting;
        private OptionItem SyncMailPullsSetting;
        private OptionItem AlgTypeSetting;
        /// <summary>
        /// Hold the text last put in the nickname and signature rows; the resource default is
        /// replaced in the constructor before either row is built.
        /// </summary>
        private string nickNameHasHandle = AppResource.编辑;
        private string signatureValueHasHandle = AppResource.编辑;
        /// <summary>
        /// Re-entrancy flag for deletion, read and set under _lockObj in DeleteMailAccount.
        /// </summary>
        private bool _isClicked;
        private readonly object _lockObj = new object();

        #endregion

        /// <summary>
        /// Builds every row in display order, wiring each click to a guarded push, then lays them
        /// out with the delete section at the bottom inside a ScrollView.
        /// </summary>
        public OptionAccount(MailAccountModel mailAccountModel)
        {
            _mailAccountModel = mailAccountModel;
            Title = mailAccountModel.MailAccount;

            #region 昵称

            // The initial nickname text goes straight from GetNickName without ReplaceLineBreak,
            // unlike later updates through UpdateNickName.
            nickNameHasHandle = GetNickName();
            NickNameSetting = new OptionItem(CommonHelper.GetImageSource(""), AppResource.个人名片, "", nickNameHasHandle, OptionItemType.Content, true);
            // CheckWhetherNavigation is asked with the target page type before each push, so a tap
            // is dropped when that helper declines, for example to avoid stacking the same page
            // twice.
            NickNameSetting.ItemClickEvent += (seend, e) =>
            {
                if (PageNavigationHelper.CheckWhetherNavigation(Navigation, typeof(PersonalCardPage)))
                {
                    // UpdateNickName is handed over so the personal card page can push a changed
                    // ContactInfo back into this row.
                    Navigation.PushAsync(new PersonalCardPage(mailAccountModel, UpdateNickName));
                }
            };
            #endregion

            #region 签名
            // A null signature becomes an empty label; a multi-line one is shown on a single line
            // with its breaks removed.
            signatureValueHasHandle = ReplaceLineBreak(mailAccountModel.Signature);
            SigntureSetting = new OptionItem(CommonHelper.GetImageSource(""), AppResource.页脚设置, "", signatureValueHasHandle, OptionItemType.Content, true);
            SigntureSetting.ItemClickEvent += (seend, e) =>
            {
                if (PageNavigationHelper.CheckWhetherNavigation(Navigation, typeof(OptionSignture)))
                {
                    Navigation.PushAsync(new OptionSignture(mailAccountModel, UpdateSignature));
                }
            };
            #endregion

            #region 服务器设置
            var ServerSetting = new OptionItem(CommonHelper.GetImageSource(""), AppResource.服务器设置, "", "", OptionItemType.Content, true);
            ServerSetting.ItemClickEvent += (seend, e) =>
            {
                if (PageNavigationHelper.CheckWhetherNavigation(Navigation, typeof(OptionServer)))
                {
                    Navigation.PushAsync(new OptionServer(mailAccountModel, false, "", null, null));
                }
            };
            #endregion

            #region 证书管理
            var CertificateSetting = new OptionItem(CommonHelper.GetImageSource(""), AppResource.证书管理, "", "", OptionItemType.Content, true);
            CertificateSetting.ItemClickEvent += (seend, e) =>
            {
                if (PageNavigationHelper.CheckWhetherNavigation(Navigation, typeof(CertificateChoose)))
                {
                    Navigation.PushAsync(new CertificateChoose(mailAccountModel));
                }
            };
            #endregion

            #region 加密算法
            // The same label pair is rebuilt in UpdateAlgType; under a Chinese UI the names get a
            // prefix, so SM2 shows as "国密SM2" and RSA as "国际RSA".
            string sm2 = "SM2";
            string rsa = "RSA";
            if (Comm.CurrentApp.IsChineseLang())
            {
                sm2 = "国密" + sm2;
                rsa = "国际" + rsa;
            }
            // Any AlgType other than SM2 is labelled as RSA.
            string algTypeValue = mailAccountModel.AlgType == CertAlgType.SM2 ? sm2 : rsa;
            AlgTypeSetting = new OptionItem(CommonHelper.GetImageSource(""), AppResource.加密算法, "", algTypeValue, OptionItemType.Content, true);
            AlgTypeSetting.ItemClickEvent += (s, e) =>
            {
                if (PageNavigationHelper.CheckWhetherNavigation(Navigation, typeof(OptionEncryptionType)))
                {
                    Navigation.PushAsync(new OptionEncryptionType(mailAccountModel, UpdateAlgType));
                }
            };
            #endregion

            #region 同步邮件天数
            string syncMailDaysSetValue = GetSyncMailDaysSettingValue(mailAccountModel.SyncMailDays);
            SyncMailDaysSetting = new OptionItem(CommonHelper.GetImageSource(""), AppResource.同步邮件天数, "", syncMailDaysSetValue, OptionItemType.Content, true);
            SyncMailDaysSetting.ItemClickEvent += (seend, e) =>
            {
                if (PageNavigationHelper.CheckWhetherNavigation(Navigation, typeof(OptionSycnMailDays)))
                {
                    Navigation.PushAsync(new OptionSycnMailDays(mailAccountModel, UpdateSyncMailDays));
                }
            };
            #endregion

            #region 同步邮件频率
            // Stored frequencies of TwoMinutes, FiveMinutes or OnePerDay are rewritten on the
            // model itself to OneTenMinutes before the label is built, so the row and the pushed
            // frequency page both see ten minutes.
            if (mailAccountModel.MailPullFrequency == MailRefreshFrequency.TwoMinutes || mailAccountModel.MailPullFrequency == MailRefreshFrequency.FiveMinutes || mailAccountModel.MailPullFrequency == MailRefreshFrequency.OnePerDay)
            {
                mailAccountModel.MailPullFrequency = MailRefreshFrequency.OneTenMinutes;
            }
            string syncMailPullsSettingValue = GetSyncMailPullsSettingValue(mailAccountModel.MailPullFrequency);
            SyncMailPullsSetting = new OptionItem(CommonHelper.GetImageSource(""), AppResource.同步邮件频率, "", syncMailPullsSettingValue, OptionItemType.Content, true);
            SyncMailPullsSetting.ItemClickEvent += (seend, e) =>
            {
                if (PageNavigationHelper.CheckWhetherNavigation(Navigation, typeof(OptionSycnMailPullFrequency)))
                {
                    Navigation.PushAsync(new OptionSycnMailPullFrequency(mailAccountModel, UpdateSyncMailPullFrequency));
                }
            };
            #endregion

            #region 国际选项
            var InternationalOptionsSetting = new OptionItem(CommonHelper.GetImageSource(""), AppResource.国际选项, "", "", OptionItemType.Content, true);
            InternationalOptionsSetting.ItemClickEvent += (seend, e) =>
            {
                if (PageNavigationHelper.CheckWhetherNavigation(Navigation, typeof(InternationalOptionsPage)))
                {
                    Navigation.PushAsync(new InternationalOptionsPage(mailAccountModel));
                }
            };
            #endregion

            #region 已读回执
            var ReadReceiptSetting = new OptionItem(CommonHelper.GetImageSource(""), AppResource.已读回执, "", "", OptionItemType.Content, true);
            ReadReceiptSetting.ItemClickEvent += (seend, e) =>
            {
                if (PageNavigationHelper.CheckWhetherNavigation(Navigation, typeof(ReadReceiptPage)))
                {
                    Navigation.PushAsync(new ReadReceiptPage(mailAccountModel));
                }
            };
            #endregion

            #region 垃圾邮件选项
            var TrashSetting = new OptionItem(CommonHelper.GetImageSource(""), AppResource.垃圾邮件选项, "", "", OptionItemType.Content, true);
            TrashSetting.ItemClickEvent += (seend, e) =>
            {
                if (PageNavigationHelper.CheckWhetherNavigation(Navigation, typeof(TrashSettingPage)))
                {
                    Navigation.PushAsync(new TrashSettingPage(mailAccountModel));
                }
            };
            #endregion

            #region 删除帐户
            // Corner radius differs by platform: 25 on Android, 20 elsewhere.
            var btnDeleteServer = new Button { BorderRadius = Device.RuntimePlatform == Device.Android ? 25 : 20, Margin = new Thickness(0, 0) };
            btnDeleteServer.BackgroundColor = Color.FromHex("#DC5C5B");
            btnDeleteServer.BorderColor = Color.FromHex("#DC5C5B");
            btnDeleteServer.Text = AppResource.删除邮箱;
            btnDeleteServer.TextColor = Color.White;
            btnDeleteServer.HorizontalOptions = LayoutOptions.FillAndExpand;
            btnDeleteServer.VerticalOptions = LayoutOptions.EndAndExpand;
            // Nothing is deleted here; deletion runs only when the dialog's confirm action calls
            // DeleteMailAccount.
            btnDeleteServer.Clicked += (s, e) =>
            {
                //弹框确认删除
                CustomAlertDialog.Instance.ShowCustomDialog(this, DeleteMailAccount, null, AppResource.提示, AppResource.确定, AppResource.取消, AppResource.将删除当前帐号及所有数据_确定继续_, false);
            };
            StackLayout deleteServerContent = new StackLayout();
            deleteServerContent.HorizontalOptions = LayoutOptions.FillAndExpand;
            deleteServerContent.VerticalOptions = LayoutOptions.EndAndExpand;
            deleteServerContent.Children.Add(btnDeleteServer);
            // A transparent 35-unit spacer keeps the button off the bottom edge of the scroll
            // area.
            deleteServerContent.Children.Add(new BoxView() { HeightRequest = 35, Color = Color.Transparent });
            #endregion

            // Child order is the on-screen order of the rows.
            StackLayout content = new StackLayout
            {
                BackgroundColor = Color.White,
                Padding = new Thickness(10),
                Spacing = 5,
                Children = {
                    NickNameSetting,
                    SigntureSetting,
                    ServerSetting,
                    CertificateSetting,
                    AlgTypeSetting,
                    SyncMailDaysSetting,
                    SyncMailPullsSetting,
                    InternationalOptionsSetting,
                    ReadReceiptSetting,
                    TrashSetting,
                    deleteServerContent
                }
            };
            // Wrapping in a ScrollView lets the column scroll when the rows are taller than the
            // screen.
            Content = new ScrollView { Content = content };
        }

        /// <summary>
        /// 删除邮件账号
        /// </summary>
        private void DeleteMailAccount()
        {
            // The check and the set of _isClicked happen together under the lock, so of two
            // confirmations racing in, only the first goes on to delete.
            lock (_lockObj)
            {
                if (_isClicked)
                {
                    return;
                }
                _isClicked = true;
            }
            DeleteMailAccountAsync();
        }

        /// <summary>
        /// Runs synchronously on the caller's thread despite its name.
        /// </summary>
        private void DeleteMailAccountAsync()
        {
            var deleteResult = AccountHelper.DeleteMailAccount(_mailAccountModel);
            // The flag is cleared only when the helper returns a non-null result; otherwise it
            // stays set and any later confirmation on this page returns at once.
            if (deleteResult != null) _isClicked = false;
        }

        /// <summary>
        /// 更新照片
        /// </summary>
        /// <param name="stream"></param>
        private void UpdatePhoto(Stream stream)
        {
            // The stream is kept in a field, and the factory lambda reads that field each time the
            // image source asks for data.
            photoStream = stream;
            AboutImage.Source = ImageSource.FromStream(() => photoStream);
        }

        /// <summary>
        /// 更新手机号码
        /// </summary>
        /// <param name="phoneNumber"></param>
        private void UpdatePhoneNumber(string phoneNumber)
        {
            // Writes the value label of the phone number row.
            PhoneNumberSetting.SetlblSetText(phoneNumber);
        }

        /// <summary>
        /// 更新签名
        /// </summary>
        /// <param name="signatureValue"></param>
        private void UpdateSignature(string signatureValue)
        {
            // Signature callback from OptionSignture: it removes line breaks, keeps the text in
            // signatureValueHasHandle and shows it.
            signatureValueHasHandle = ReplaceLineBreak(signatureValue);
            SigntureSetting.SetlblSetText(signatureValueHasHandle);
        }

        // 更新加密算法
        private void UpdateAlgType(CertAlgType algTypeValue)
        {
            // Produces the same labels as the constructor, so a change made on
            // OptionEncryptionType displays exactly like the initial value.
            string sm2 = "SM2";
            string rsa = "RSA";
            if (Comm.CurrentApp.IsChineseLang())
            {
                sm2 = "国密" + sm2;
                rsa = "国际" + rsa;
            }
            string algTypeValueStr = algTypeValue == CertAlgType.SM2 ? sm2 : rsa;
            AlgTypeSetting.SetlblSetText(algTypeValueStr);
        }

        // 更新同步邮件天数
        private void UpdateSyncMailDays(string syncMailDaysValue)
        {
            // The sub-page passes an already formatted label, which is shown unchanged.
            SyncMailDaysSetting.SetlblSetText(syncMailDaysValue);
        }

        /// <summary>
        /// 更新同步邮件频率
        /// </summary>
        /// <param name="syncMailPullValue"></param>
        private void UpdateSyncMailPullFrequency(string syncMailPullValue)
        {
            // Takes an already formatted label from the frequency page, like UpdateSyncMailDays.
            SyncMailPullsSetting.SetlblSetText(syncMailPullValue);
        }

        /// <summary>
        /// Flattens text for a single-line label: null or empty gives string.Empty, and each \r or
        /// \n is dropped without a space put in its place, so "a\r\nb" becomes "ab".
        /// </summary>
        private string ReplaceLineBreak(string content)
        {
            if (string.IsNullOrEmpty(content))
            {
                return string.Empty;
            }
            string value = content;
            // The regex runs only when a break is present; any other input is returned as is.
            if (content.Contains("\r") || content.Contains("\n"))
            {
                value = Regex.Replace(content, "[\\n\\r]", "");
            }
            return value;
        }

        private void UpdateNickName(ContactInfo contactInfo)
        {
            // Builds the label from the ContactInfo passed back by the personal card page instead
            // of reading the store again.
            var nickName = GetNickName(contactInfo);
            nickNameHasHandle = ReplaceLineBreak(nickName);
            NickNameSetting.SetlblSetText(nickNameHasHandle);
        }

        private string GetNickName(ContactInfo contactInfo = null)
        {
            if (contactInfo == null)
            {
                // With no contact given, looks up the contact stored under the account's own
                // address, passing MailAccount for both arguments.
                contactInfo = BusinessFactory.GetInstance<ContactBLL>().GetByMailAddress(_mailAccountModel.MailAccount, _mailAccountModel.MailAccount);
            }
            return (MergeFields(contactInfo.NickName) + MergeFields(contactInfo.MailAddress) + MergeFields(contactInfo.PhoneNumber) + MergeFields(contactInfo.Company) + MergeFields(contactInfo.Department) + MergeFields(contactInfo.Job) + MergeFields(contactInfo.Address) + MergeFields(contactInfo.ZipCode) + MergeFields(contactInfo.Website) + MergeFields(contactInfo.PersonWebsite) + MergeFields(contactInfo.Remarks)).Trim();
        }

        private string MergeFields(string value)
        {
            // Null, empty and whitespace-only fields add nothing, so a blank field leaves no
            // double space in the joined text.
            if (!string.IsNullOrWhiteSpace(value))
            {
                return value + " ";
            }
            return string.Empty;
        }

        private string GetSyncMailPullsSettingValue(MailRefreshFrequency syncMailPullFrequency)
        {
            // Maps a pull frequency to its localized label; the initial value is always
            // overwritten because the switch has a default.
            string value = AppResource.十分钟;
            switch (syncMailPullFrequency)
            {
                case MailRefreshFrequency.RealTime:
                    // TwoMinutes is labelled "一分钟"; that label does not follow the enum name.
                    value = AppResource.实时;
                    break;
                case MailRefreshFrequency.TwoMinutes:
                    value = AppResource.一分钟;
                    break;
                case MailRefreshFrequency.FiveMinutes:
                    value = AppResource.五分钟;
                    break;
                case MailRefreshFrequency.OneTenMinutes:
                    value = AppResource.十分钟;
                    break;
                case MailRefreshFrequency.OneHour:
                    value = AppResource.一小时;
                    break;
                case MailRefreshFrequency.OnePerDay:
                    value = AppResource.一天;
                    break;
                case MailRefreshFrequency.Artificial:
                    value = AppResource.手动;
                    break;
                // Values not listed above show the ten-minute label, matching the value the
                // constructor rewrites three of the listed frequencies to.
                default:
                    value = AppResource.十分钟;
                    break;
            }
            return value;
        }

        private string GetSyncMailDaysSettingValue(PullMailDays syncMailConfig)
        {
            // Maps the sync-day setting to its label; the seven-day start value is always replaced
            // by the switch.
            string value = AppResource.七天;
            switch (syncMailConfig)
            {
                case PullMailDays.SevenDays:
                    value = AppResource.七天;
                    break;
                case PullMailDays.OneMonth:
                    value = AppResource.一个月;
                    break;
                case PullMailDays.SixMonths:
                    value = AppResource.半年;
                    break;
                case PullMailDays.OneYear:
                    value = AppResource.一年;
                    break;
                case PullMailDays.AllMail:
                    value = AppResource.无限制;
                    break;
                // An unlisted PullMailDays value shows "一个月" (one month), not the seven-day
                // starting value.
                default:
                    value = AppResource.一个月;
                    break;
            }
            return value;
        }
    }
}
