/*
 * Shows the certificates stored for one mail account and one algorithm type, and lets the user
 * view each one, make it the default signing or encryption certificate, or delete it. The
 * constructor checks the account and builds the page. OnAppearing then calls CheckAndInitCert,
 * which either shows a status text or calls InitData. InitData loads, filters and validates
 * certificates on a background thread, then fills the observable collection bound to the list on
 * the main thread. Tapping a row stores it in _selectedCertificate and opens an action sheet whose
 * choice goes to Operate. The set-default and delete handlers change CertUse on models in the
 * shared collection and save the change through CertificateBLL.
 */
using Branenor.Portable.Business;
using Branenor.Portable.Common.Enum;
using Branenor.Portable.Dependencies;
using Branenor.Portable.Helper;
using Branenor.Portable.Model;
using Branenor.Portable.MSModel;
using Branenor.Portable.PKI;
using Branenor.Portable.Res;
using Branenor.Portable.ViewModel;
using Rentetra.Comm;
using Rentetra.Controls;
using Rentetra.Dependencies;
using Rentetra.Helper;
using Rentetra.Renderers;
using Rentetra.SDK.Enum;
using Rentetra.SDK.Request;
using Org.BouncyCastle.X509;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms;

namespace Rentetra.Views
{
    public class CertificateChoose : ClearIOSBackButtonTitlePage
    {
        #region Field
        /// <summary>
        /// Static, so it is shared by every instance of the page. It only guards the duplicate
        /// check and the add in AddCertificateModel.
        /// </summary>
        private static readonly object LockObj = new object();
        private readonly string _mailAccount;
        /// <summary>
        /// Algorithm filter used by every certificate query on this page. The constructor never
        /// leaves it as None.
        /// </summary>
        private readonly CertAlgType _certAlgType;
        private CertificateListView _certListView;
        /// <summary>
        /// Bound as the list's ItemsSource, so any add, remove or clear shows up in the list. The
        /// set-default and delete handlers also search it for the current default or a replacement
        /// certificate.
        /// </summary>
        private readonly ObservableCollection<CertificateModel> _certModelCollection;
        /// <summary>
        /// The row tapped last. ListView_ItemTapped sets it before the sheet opens, and every
        /// handler reached from Operate, including the background delete and re-resolve tasks, acts
        /// on it.
        /// </summary>
        private CertificateModel _selectedCertificate;
        private readonly CertificateBLL _bllCertificate;
        //Header
        private Label lblLink;
        private Button btnSetPwd;
        private BoxView _line;
        private Image imageTip;
        private StackLayout _headerLayout;
        #endregion

        #region ctor
        public CertificateChoose(MailAccountModel accountMod)
        {
            if (accountMod == null)
            {
                throw new ArgumentNullException("accountMod");
            }
            if (string.IsNullOrEmpty(accountMod.MailAccount))
            {
                throw new ArgumentNullException("MailAccount");
            }

            _mailAccount = accountMod.MailAccount;
            // An account whose AlgType is None is treated as 国际RSA, so later queries and the title
            // suffix never see None.
            _certAlgType = accountMod.AlgType == CertAlgType.None ? CertAlgType.国际RSA : accountMod.AlgType;
            _certModelCollection = new ObservableCollection<CertificateModel>();
            _bllCertificate = BusinessFactory.GetInstance<CertificateBLL>();
            Title = AppResource.证书管理;
            // Adds the algorithm to the title in Chinese or short form: 国密SM2 gets the SM2 suffix
            // and every other type gets the RSA suffix.
            if (_certAlgType == CertAlgType.国密SM2)
            {
                Title += CurrentApp.IsChineseLang() ? " (国密SM2)" : "(SM2)";
            }
            else
            {
                Title += CurrentApp.IsChineseLang() ? " (国际RSA)" : "(RSA)";
            }

            // Only builds the controls here. Certificate data is loaded each time the page
            // appears, in OnAppearing.
            InitPage();
        }
        #endregion


        #region Method

        private void InitPage()
        {
            // Each row uses CertificateChooseCell. The list reads from _certModelCollection, so it
            // starts empty until InitData fills the collection.
            _certListView = new CertificateListView(ListViewCachingStrategy.RecycleElement)
            {
                BackgroundColor = Color.White,
                SeparatorColor =Color.FromHex("dbdbdb"),
                HasUnevenRows = true,
                ItemTemplate = new DataTemplate(typeof(CertificateChooseCell)),
                ItemsSource = _certModelCollection
            };
            _certListView.ItemTapped += ListView_ItemTapped;

            // The same label shows status messages and the set-password link. BtnSetPwd_Clicked
            // acts only when the label shows the link text.
            lblLink = new Label()
            {
                TextColor = Color.FromHex("3bb777"),
                Margin = new Thickness(5, 10, 5, 0),
                VerticalTextAlignment = TextAlignment.End
            };
            TapGestureRecognizer tapLink = new TapGestureRecognizer();
            // Label taps are sent to BtnSetPwd_Clicked with the label as sender, which that
            // method's cast needs.
            tapLink.Tapped += (ser, e) => { BtnSetPwd_Clicked(ser, e); };
            lblLink.GestureRecognizers.Add(tapLink);

            // Hidden until InitData finds that the server reports no protection password, and then
            // shown next to the link.
            imageTip = new Image()
            {
                IsVisible = false,
                Source = "pwd_set_tip.png",
                WidthRequest = 22,
                HeightRequest = 22,
                Margin = new Thickness(5, 10, 5, 0)
            };
            // Thin underline under the link label. It is shown together with imageTip.
            _line = new BoxView()
            {
                HeightRequest = 0.5,
                Margin = 0,
                BackgroundColor = Color.FromHex("3bbb77"),
                IsVisible = false
            };
            TapGestureRecognizer tapImage = new TapGestureRecognizer();
            tapImage.Tapped += (s, e) => { imageTip_Clicked(s, e); };
            imageTip.GestureRecognizers.Add(tapImage);

            // Puts the label and its underline in a vertical stack beside the tip image. InitData
            // hides this whole row when the server reports a protection password.
            _headerLayout = new StackLayout() { Orientation = StackOrientation.Horizontal };
            _headerLayout.Children.Add(new StackLayout() { Orientation = StackOrientation.Vertical, Children = { lblLink, _line } });
            _headerLayout.Children.Add(imageTip);

            Content = new StackLayout()
            {
                Orientation = StackOrientation.Vertical,
                Margin = 0,
                Children = { _headerLayout, _certListView }
            };

            // Adds toolbar items after Content is set. InitToolbar returns early on every platform
            // except Android.
            InitToolbar();
        }

        private void imageTip_Clicked(object s, EventArgs e)
        {
            // Only explains why a protection password is recommended. Nothing is changed.
            CustomAlertDialog.Instance.ShowConfirmDialog(null, AppResource.提示, AppResource.为了加强证书私钥安全_强烈建议您设置保护密码_确保即使您的邮箱被黑您的加密邮件还是安全的, AppResource.确定);
        }

        private async void BtnSetPwd_Clicked(object sender, EventArgs e)
        {
            // Compares the label text with the link text because the label may be showing a status
            // message, and those taps must do nothing.
            if (((Label)sender).Text == AppResource.设置证书保护密码)
            {
                // Awaits the helper and shows a failure HUD only when it returns false. Nothing is
                // shown on success.
                if (!await new LoginWebsiteHelper().SetCertPassword(_mailAccount))
                {
                    HUD.Instance.Show(AppResource.设置失败);
                }
            }
        }

        /// <summary>
        /// Inits the toolbar.
        /// </summary>
        private void InitToolbar()
        {
            // The add-certificate toolbar item exists only on Android. On other platforms the page
            // has no toolbar items.
            if (Device.OS != TargetPlatform.Android)
            {
                return;
            }

            var AddCertItem = new ToolbarItem
            {
                Text = AppResource.操作,
                Icon = (FileImageSource)CommonHelper.GetImageSource("add.png"),
                Order = ToolbarItemOrder.Primary,
            };
            AddCertItem.Clicked += async (s, e) =>
            {
                // Returns without loading anything when the navigation helper rejects a push of
                // CertificateDialog on this stack.
                if (!PageNavigationHelper.CheckWhetherNavigation(Navigation, typeof(CertificateDialog)))
                {
                    return ;
                }
                HUD.Instance.ShowProgress(AppResource.正在加载数据);
                List<AttachmentModel> aMlist = null;
                // Scans for local certificate files off the UI thread. aMlist is assigned inside
                // the lambda and read only after the await.
                await Task.Run(() =>
                {
                    aMlist = CertificatePCL.GetLocalCertificates();
                });
                HUD.Instance.Dismiss();
                // A null or empty result shows a message and does not open the dialog.
                if (aMlist == null || aMlist.Count == 0)
                {
                    HUD.Instance.Show(AppResource.本地机器无法找到有效证书文件,true);
                    return;
                }
                // Opens the import dialog with the files found and this page's account. The push
                // is not awaited.
                Navigation.PushAsync(new CertificateDialog(aMlist, _mailAccount));

            };
            ToolbarItems.Add(AddCertItem);

        }


        private void ListView_ItemTapped(object sender, ItemTappedEventArgs e)
        {
            // Reads the tapped item, then clears the selection so the row does not stay
            // highlighted.
            _selectedCertificate = _certListView.SelectedItem as CertificateModel;
            _certListView.SelectedItem = null;
            // Returns without a sheet when the item is not a CertificateModel or has no email.
            if (string.IsNullOrEmpty(_selectedCertificate?.CerEmail))
            {
                return;
            }

            // 查看证书 is always the first action. The branches below only add to the list.
            List<string> operateActions = new List<string>() { AppResource.查看证书 };
            // For a mail-matching certificate with CertLevel 0 or below, except -4, only a delete
            // is offered, and only for non-服务端 sources. For CertLevel 1 or above, or -4, actions
            // depend on its option type, but only if a default encryption certificate exists;
            // otherwise only 查看证书 is offered. Certificates that do not match the mail go to
            // OtherSheet.
            if (_selectedCertificate.IsMatchMail)
            {
                if (_selectedCertificate.CertLevel <= 0 && _selectedCertificate.CertLevel != -4)
                {
                    if (_selectedCertificate.CertSoucreType != CertSourceType.服务端)
                    {
                        operateActions.Add(AppResource.删除证书);
                    }
                }
                else if (BusinessFactory.GetInstance<CertificateBLL>().GetDefaultEncryCert(_mailAccount, _certAlgType) != null)
                {
                    switch (_selectedCertificate.CertOptionUseType)
                    {
                        case CertUsableType.SignionAndEncryption:
                            // CertLevel exactly 1 sets the flag. For example, CertLevel 2 passes
                            // false.
                            bool isSignAndEnHandleServer = _selectedCertificate.CertLevel == 1;
                            SignatureAndEncryptionSheet(operateActions, isSignAndEnHandleServer);
                            break;
                        case CertUsableType.Signion:
                            bool isSignHandleServer = _selectedCertificate.CertLevel == 1;
                            SignatureSheet(operateActions, isSignHandleServer);
                            break;
                        case CertUsableType.Encryption:
                            EncryptionSheet(operateActions);
                            break;
                        default:
                            OtherSheet(operateActions);
                            break;
                    }
                }
            }
            else
            {
                OtherSheet(operateActions);
            }

            // Operate receives the chosen action text. An empty title and 取消 are passed as the
            // cancel text.
            CustomAlertDialog.Instance.ShowSheetDialog(this, Operate, "", AppResource.取消, null, operateActions.ToArray());
        }

        /// <summary>
        /// 有身份证书
        /// </summary>
        private void SignatureAndEncryptionSheet(List<string> operateActions, bool isV1Cert)
        {
            // For a certificate whose option type is SignionAndEncryption, this offers the role it
            // does not hold. A current signing certificate is offered encryption, and a current
            // encryption certificate is offered signing. A certificate with neither role is
            // offered both, plus delete when it is not 服务端. If it already holds both roles,
            // nothing is added.
            if (_selectedCertificate.CertUse == CertUsableType.Signion)
            {
                operateActions.Add(AppResource.设为默认加密证书);
            }
            else if (_selectedCertificate.CertUse == CertUsableType.Encryption)
            {
                operateActions.Add(AppResource.设为默认签名证书);
            }
            else if (_selectedCertificate.CertUse != CertUsableType.SignionAndEncryption)
            {
                operateActions.Add(AppResource.设为默认签名证书);
                operateActions.Add(AppResource.设为默认加密证书);
                if (_selectedCertificate.CertSoucreType != CertSourceType.服务端)
                {
                    operateActions.Add(AppResource.删除证书);
                }
            }
        }

        /// <summary>
        /// 无身份证书
        /// </summary>
        private void SignatureSheet(List<string> operateActions, bool isV1Cert)
        {
            // Adds actions only when the certificate's current use is not exactly Signion: set as
            // default signing, and delete when it is not 服务端.
            if (_selectedCertificate.CertUse != CertUsableType.Signion)
            {
                operateActions.Add(AppResource.设为默认签名证书);
                if (_selectedCertificate.CertSoucreType != CertSourceType.服务端)
                {
                    operateActions.Add(AppResource.删除证书);
                }
            }
        }

        /// <summary>
        /// 无身份证书
        /// </summary>
        private void EncryptionSheet(List<string> operateActions)
        {

            // Adds actions only when the current use is not exactly Encryption: set as default
            // encryption, and delete when it is not 服务端.
            if (_selectedCertificate.CertUse != CertUsableType.Encryption)
            {
                operateActions.Add(AppResource.设为默认加密证书);
                if (_selectedCertificate.CertSoucreType != CertSourceType.服务端)
                {
                    operateActions.Add(AppResource.删除证书);
                }
            }
        }


        /// <summary>
        /// 无身份证书
        /// </summary>
        private void OtherSheet(List<string> operateActions)
        {
            // Certificates with any other option type, or ones that do not match the mail, can
            // only be deleted, and only when they are not 服务端.
            if (_selectedCertificate.CertSoucreType != CertSourceType.服务端)
            {
                operateActions.Add(AppResource.删除证书);
            }
        }
        #endregion

        #region Operate

        /// <summary>
        /// Matches the sheet's returned text against resource strings. 设为默认身份证书 and 设为默认签名证书 both
        /// lead to SetDefaultSignCert. Any text that matches nothing, such as cancel, does nothing.
        /// </summary>
        private void Operate(string operateName)
        {
            if (operateName == AppResource.查看证书)
            {
                CertificateInfo certInfo = _selectedCertificate.ToCertificateInfo();
                Navigation.PushAsync(new CertificateDetails(certInfo));
            }
            else if (operateName == AppResource.设为默认身份证书 || operateName == AppResource.设为默认签名证书)
            {
                SetDefaultSignCert();
            }
            else if (operateName == AppResource.设为默认加密证书)
            {
                SetDefaultEncryptCert();
            }
            else if (operateName == AppResource.删除证书)
            {
                DeleteCert();
            }
        }
        //设置签名证书
        private void SetDefaultSignCert()
        {
            try
            {
                // A certificate whose AfterDate is now or earlier is rejected with an error before
                // any role changes.
                if (_selectedCertificate.AfterDate <= DateTime.Now)
                {
                    HUD.Instance.ShowError(AppResource.证书已过期_不能再用来签名邮件_);
                    return;
                }
                // A certificate that already signs needs no change, so the method returns quietly.
                if (_selectedCertificate.CertUse == CertUsableType.Signion || _selectedCertificate.CertUse == CertUsableType.SignionAndEncryption)
                {
                    return;
                }

                // The current signer is the first model in the collection whose use includes
                // signing.
                CertificateModel oldCertificate = _certModelCollection.FirstOrDefault(t => t.CertUse == CertUsableType.Signion || t.CertUse == CertUsableType.SignionAndEncryption);
                if (oldCertificate != null)
                {
                    // The old certificate loses only the signing role. SignionAndEncryption
                    // becomes Encryption, and Signion becomes None. On the next line the selected
                    // certificate gains signing: Encryption becomes SignionAndEncryption, and
                    // anything else becomes Signion.
                    oldCertificate.CertUse = oldCertificate.CertUse == CertUsableType.SignionAndEncryption ? CertUsableType.Encryption : CertUsableType.None;
                    _selectedCertificate.CertUse = _selectedCertificate.CertUse == CertUsableType.Encryption ? CertUsableType.SignionAndEncryption : CertUsableType.Signion;
                    CertificateInfo oldCertInfo = oldCertificate.ToCertificateInfo();
                    CertificateInfo certInfo = _selectedCertificate.ToCertificateInfo();
                    // Both changed certificates are saved in one call. Without an old signer, only
                    // the selected certificate is updated, in the else branch.
                    _bllCertificate.ChangeDefaultCertificate(oldCertInfo, certInfo);
                }
                else
                {
                    _selectedCertificate.CertUse = _selectedCertificate.CertUse == CertUsableType.Encryption ? CertUsableType.SignionAndEncryption : CertUsableType.Signion;
                    CertificateInfo newCertInfo = _selectedCertificate.ToCertificateInfo();
                    _bllCertificate.Update(newCertInfo);
                }
            }
            catch (Exception)
            {
            }
        }

        //设置加密证书
        private void SetDefaultEncryptCert()
        {
            try
            {
                // Expired certificates, with AfterDate at or before now, cannot become the
                // encryption default.
                if (_selectedCertificate.AfterDate <= DateTime.Now)
                {
                    HUD.Instance.ShowError(AppResource.证书已过期_不能再用来加密邮件_);
                    return;
                }
                // A certificate that already encrypts needs no change.
                if (_selectedCertificate.CertUse == CertUsableType.Encryption || _selectedCertificate.CertUse == CertUsableType.SignionAndEncryption)
                {
                    return;
                }

                CertificateModel oldCertificate = _certModelCollection.FirstOrDefault(t => t.CertUse == CertUsableType.Encryption || t.CertUse == CertUsableType.SignionAndEncryption);
                if (oldCertificate != null)
                {
                    // Mirror of the signing case. The old certificate goes from
                    // SignionAndEncryption to Signion, or from Encryption to None. The selected
                    // one goes from Signion to SignionAndEncryption, or from anything else to
                    // Encryption.
                    oldCertificate.CertUse = oldCertificate.CertUse == CertUsableType.SignionAndEncryption ? CertUsableType.Signion : CertUsableType.None;
                    _selectedCertificate.CertUse = _selectedCertificate.CertUse == CertUsableType.Signion ? CertUsableType.SignionAndEncryption : CertUsableType.Encryption;
                    CertificateInfo oldCertInfo = oldCertificate.ToCertificateInfo();
                    CertificateInfo certInfo = _selectedCertificate.ToCertificateInfo();
                    // Saves the old and new default together. The else branch below saves only the
                    // selected certificate, because no current encryption certificate was found.
                    _bllCertificate.ChangeDefaultCertificate(oldCertInfo, certInfo);
                }
                else
                {
                    _selectedCertificate.CertUse = _selectedCertificate.CertUse == CertUsableType.Signion ? CertUsableType.SignionAndEncryption : CertUsableType.Encryption;
                    CertificateInfo certInfo = _selectedCertificate.ToCertificateInfo();
                    _bllCertificate.Update(certInfo);
                }
            }
            catch (Exception)
            {
            }
        }

        private void DeleteCert()
        {
            // Asks for confirmation, with PerformDeleteCert passed as the dialog's callback.
            CustomAlertDialog.Instance.ShowCustomDialog(
                this,
                PerformDeleteCert,
                null,
                AppResource.删除证书,
                AppResource.确定,
                AppResource.取消,
                AppResource.删除证书后无法解密相关邮件_确定删除吗_
            );

        }

        private void PerformDeleteCert()
        {
            bool result = false;
            try
            {
                // The delete path depends on the role the certificate currently holds, so a
                // certificate holding a default role can hand it to a server certificate.
                switch (_selectedCertificate.CertUse)
                {
                    case CertUsableType.Encryption:
                        result = DeleteEncryptionCert();
                        break;
                    case CertUsableType.Signion:
                        result = DeleteSignionCert();
                        break;
                    case CertUsableType.SignionAndEncryption:
                        result = DeleteSignatureAndEncryptionionCert();
                        break;
                    default:
                        result = DeleteOtherCert();
                        break;
                }

                // The same ShowSuccess call is used for both outcomes. Only the appended text
                // shows whether the delete worked.
                HUD.Instance.ShowSuccess(result ? AppResource.删除证书 + AppResource.成功 : AppResource.删除证书 + AppResource.删除失败);
            }
            catch (Exception)
            {
            }
        }
        /// <summary>
        /// 删除加密证书
        /// </summary>
        private bool DeleteEncryptionCert()
        {
            // Looks for a 服务端 account certificate whose option type is Encryption to take over the
            // encryption role. When one is found, it is marked Encryption and saved in the same
            // call that deletes the selected certificate. Without one, the code falls back to a
            // plain delete.
            CertificateModel signAndEncryptCert = _certModelCollection.FirstOrDefault(c => c.CertSoucreType == CertSourceType.服务端 && c.IsAccountCert && c.CertOptionUseType == CertUsableType.Encryption);
            bool result;
            if (signAndEncryptCert != null)
            {
                signAndEncryptCert.CertUse = CertUsableType.Encryption;
                CertificateInfo newCert = signAndEncryptCert.ToCertificateInfo();
                result = _bllCertificate.DeleteEncryptOrSignCertificate(_selectedCertificate.Id, newCert);
                if (result)
                {
                    // Only after the store delete succeeds are the file removed, the row dropped
                    // and the certificates re-resolved in the background.
                    DeleteCertFile();
                    _certModelCollection.Remove(_selectedCertificate);
                    InitResolveCertificate();
                }
            }
            else
            {
                result = DeleteOtherCert();
            }
            return result;
        }
        private bool DeleteSignionCert()
        {
            // Same as the encryption case, but looks for a 服务端 account certificate whose option
            // type is Signion to take over signing.
            CertificateModel signAndEncryptCert = _certModelCollection.FirstOrDefault(c => c.CertSoucreType == CertSourceType.服务端 && c.IsAccountCert && c.CertOptionUseType == CertUsableType.Signion);
            bool result;
            if (signAndEncryptCert != null)
            {
                signAndEncryptCert.CertUse = CertUsableType.Signion;
                CertificateInfo newCert = signAndEncryptCert.ToCertificateInfo();
                result = _bllCertificate.DeleteEncryptOrSignCertificate(_selectedCertificate.Id, newCert);
                if (result)
                {
                    DeleteCertFile();
                    _certModelCollection.Remove(_selectedCertificate);
                    InitResolveCertificate();
                }
            }
            else
            {
                result = DeleteOtherCert();
            }
            return result;
        }
        private bool DeleteSignatureAndEncryptionionCert()
        {
            // A certificate holding both roles needs one replacement for each role. If only one
            // replacement exists, it falls back to the single-role delete, which reassigns just
            // that role. If neither exists, it does a plain delete.
            CertificateModel signCert = _certModelCollection.FirstOrDefault(c => c.CertSoucreType == CertSourceType.服务端 && c.IsAccountCert && c.CertOptionUseType == CertUsableType.Signion);
            CertificateModel encryCert = _certModelCollection.FirstOrDefault(c => c.CertSoucreType == CertSourceType.服务端 && c.IsAccountCert && c.CertOptionUseType == CertUsableType.Encryption);
            bool result;
            if (signCert != null && encryCert != null)
            {
                signCert.CertUse = CertUsableType.Signion;
                CertificateInfo newCert = signCert.ToCertificateInfo();

                encryCert.CertUse = CertUsableType.Encryption;
                CertificateInfo preCert = encryCert.ToCertificateInfo();
                // Deletes the selected certificate and saves both replacements, the signing one
                // and the encryption one, in a single call.
                result = _bllCertificate.DeleteSignAndEncryptCertificate(_selectedCertificate.Id, newCert, preCert);
                if (result)
                {
                    DeleteCertFile();
                    _certModelCollection.Remove(_selectedCertificate);
                    InitResolveCertificate();
                }
            }
            else if (signCert != null)
            {
                result = DeleteSignionCert();
            }
            else if (encryCert != null)
            {
                result = DeleteEncryptionCert();

            }
            else
            {
                result = DeleteOtherCert();
            }
            return result;
        }

        /// <summary>
        /// Deletes from the store by Id. Every caller shown uses the default, so the re-resolve
        /// always runs after a successful delete.
        /// </summary>
        private bool DeleteOtherCert(bool isNeedInitResolveCert = true)
        {
            bool result = _bllCertificate.Delete(_selectedCertificate.Id, false);
            if (result)
            {
                DeleteCertFile();
                _certModelCollection.Remove(_selectedCertificate);
                if (isNeedInitResolveCert)
                {
                    InitResolveCertificate();
                }

            }
            return result;
        }

        private void DeleteCertFile()
        {
            // Runs in the background without being awaited. Any message DeleteCertificate returns
            // through msg is ignored, as are exceptions.
            Task.Run(() =>
            {
                try
                {
                    var msg = "";
                    CertificatePCL.DeleteCertificate(_selectedCertificate.Id, _selectedCertificate.SerialNumber, ref msg);
                }
                catch (Exception)
                {
                }
            });
        }

        /// <summary>
        /// 重新解析证书
        /// </summary>
        private void InitResolveCertificate()
        {
            // Runs in the background and re-resolves only when the deleted certificate's email is
            // this page's account.
            Task.Run(() =>
            {
                try
                {
                    if (_selectedCertificate.CerEmail == _mailAccount)
                    {
                        MSMailHelper.InitResolveCertificate(_mailAccount, false);
                    }
                }
                catch (Exception)
                {
                }
            });
        }

        /// <summary>
        /// 导出证书
        /// </summary>
        private void ExportCert()
        {
            // The prompt text depends on whether a protection password already exists. Either way,
            // PerformExportCert receives the entered text.
            if (!_selectedCertificate.IsSetPassWord)
            {
                CustomAlertDialog.Instance.ShowTextEntryDialog(PerformExportCert, CancelExportCert, AppResource.导出证书, AppResource.请设置证书保护密码, AppResource.证书保护密码, AppResource.确定, AppResource.取消);
            }
            else
            {
                CustomAlertDialog.Instance.ShowTextEntryDialog(PerformExportCert, CancelExportCert, AppResource.导出证书, AppResource.请输入证书保护密码, AppResource.证书保护密码, AppResource.确定, AppResource.取消);
            }
        }

        private async void PerformExportCert(string cerPassWord, string fileName)
        {
            string errorMessage = string.Empty;
            // A password made only of whitespace counts as empty and is rejected.
            if (string.IsNullOrEmpty(cerPassWord.Trim()))
            {
                HUD.Instance.ShowError(AppResource.密码不能为空);
                return;
            }
            // When a protection password is set, the SHA-256 hash of the entered text is checked
            // by the server under the app's default account email. A null response or Verify false
            // stops the export.
            if (_selectedCertificate.IsSetPassWord)
            {
                var hash = PKIHelper.ComputeHash(cerPassWord ?? "", "sha_256");
                VerifyCertPasswordRequest msSignRequest = new VerifyCertPasswordRequest();
                msSignRequest.Connect.Email = CurrentApp.DefaultAccountModel.MailAccount;
                msSignRequest.PasswordHash = hash;
                SDK.Request.VerifyCertPasswordResponse verifyResponse = Branenor.Server.Service.UserService.VerifyCertPassword(msSignRequest);
                if (verifyResponse == null || !verifyResponse.Verify)
                {
                    HUD.Instance.ShowError(AppResource.密码错误);
                    return;
                }
            }

            // The export runs off the UI thread. errorMessage is written inside the task and read
            // after the await to choose the HUD.
            HUD.Instance.ShowProgress("");
            await Task.Run(() =>
            {
                try
                {
                    fileName = _selectedCertificate.CerEmail + ".pfx";
                    string contact = _selectedCertificate.SubjectName;
                    var certBytes = CertificatePCL.GetPfxCertBytesForExport(_selectedCertificate.CerEmail,_selectedCertificate.SerialNumber,_selectedCertificate.SubjectNumber, contact,  cerPassWord);
                    // A null PFX result stops the task, and the error message is set.
                    if (certBytes == null)
                    {
                        errorMessage = AppResource.导出证书失败;
                        return;
                    }

                    // Sends the PFX by mail from the account model matching this page's account.
                    // Any nonzero return code counts as failure.
                    var code = MailSendHelper.SendExportPfxMail(CurrentApp.MailAccountModelCollection.FirstOrDefault(t => t.MailAccount == _mailAccount),
                        MSMailServer.GetInstance(),fileName,certBytes, _selectedCertificate.CertOptionUseType, _selectedCertificate.CertSoucreType);
                    if (code != 0)
                    {
                        errorMessage = AppResource.导出证书失败;
                    }
                }
                catch (Exception)
                {
                    errorMessage = AppResource.导出证书失败;
                }
            });
            HUD.Instance.Dismiss();
            if (string.IsNullOrEmpty(errorMessage))
            {
                // An empty errorMessage means both building and sending the PFX succeeded.
                HUD.Instance.ShowSuccess(AppResource.证书以邮件附件形式发送到本邮箱_注意查收_, true, 5);
            }
            else
            {
                HUD.Instance.ShowError(errorMessage);
            }
        }
        private void CancelExportCert()
        {
            CustomAlertDialog.Instance.Dismiss();
        }

        #endregion

        #region 生命周期方法

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Subscribes on every appearance and is paired with Unsubscribe in OnDisappearing.
            // Installs for another algorithm type are ignored, and the reload runs on the main
            // thread because it updates controls.
            MessagingCenter.Subscribe<object, CertAlgType>(this, "CertInstallSuccess", (sender, arg) =>
            {
                if (_certAlgType != arg)
                {
                    return;
                }

                Device.BeginInvokeOnMainThread(() =>
                {
                    CheckAndInitCert();
                });
            });
            // Loads once right away, since no install message may arrive.
            CheckAndInitCert();
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            MessagingCenter.Unsubscribe<object, CertAlgType>(this, "CertInstallSuccess");
        }

        /// <summary>
        /// A list load needs both a default encryption and a default signing certificate. Without
        /// them, the label explains why no list is loaded: auto-request happens only for the app's
        /// default account. The collection is left unchanged in that case.
        /// </summary>
        private void CheckAndInitCert()
        {
            CertificateInfo defaultEncryptCert = _bllCertificate.GetDefaultEncryCert(_mailAccount, _certAlgType);
            CertificateInfo defaultSignCert = _bllCertificate.GetDefaultSignCert(_mailAccount, _certAlgType);
            if (defaultEncryptCert == null || defaultSignCert == null)
            {
                if (_mailAccount != CurrentApp.DefaultAccountModel.MailAccount)
                {
                    lblLink.Text = AppResource.还没有证书_请手动切换到本账号自动申请_;
                }
                else
                {
                    lblLink.Text = AppResource.正在自动获取证书中_请稍后;
                }
                
            }
            else
            {
                lblLink.Text = AppResource.正在加载证书列表;
                // Only the encryption default is passed on. InitData uses it to decide whether to
                // show the password prompt.
                InitData(defaultEncryptCert);
            }
        }

        private void InitData(CertificateInfo defaultEncryptCert)
        {
            // The continuation runs on a thread-pool thread, so all store reads and validation
            // here stay off the UI thread. Exceptions end the load without any message.
            Task.Delay(30).ContinueWith(t =>
            {
                try
                {
                    // Sorting by option type, then level, sets the display order. It also decides
                    // which copy AddCertificateModel keeps when serial numbers repeat, because the
                    // first one added wins.
                    List<CertificateInfo> certList = _bllCertificate.GetByAccountAndType(_mailAccount, _certAlgType).OrderBy(o => o.CertOptionUseType).ThenBy(o => o.CertLevel).ToList();
                    bool hasServerIdentity = CheckServerSignCertWitdIdentity(certList);
                    RemoveServerDefaultCert(certList, hasServerIdentity);
                    // If any KM certificate is present, encryption-option certificates that are
                    // not KM are skipped later in the loop.
                    bool isDefaultKmCert = certList.Exists(p => p.IsKM);


                    List<CertificateModel> certModelList = new List<CertificateModel>();

                    // Removes level-1 signing entries when a higher-level certificate exists.
                    // Filtering is done before the loop, so the count checked later is after
                    // filtering.
                    certList = FilterSignedCertificateInfos(certList);
                    foreach (var certificateInfo in certList)
                    {
                        // Only entries with Valid status become rows. Models that fail to parse,
                        // which come back as null, are also skipped.
                        if (certificateInfo.Status == CertStatusType.Valid)
                        {
                            if (isDefaultKmCert && certificateInfo.CertOptionUseType == CertUsableType.Encryption && !certificateInfo.IsKM)
                            {
                                continue;
                            }
                            CertificateModel model = CreateCertificateModel(certificateInfo);
                            if (model != null)
                            {
                                // RSA and None certificates are validated online before being
                                // added. SM2 ones are added as they are. Other algorithm values
                                // are dropped.
                                switch (model.AlgType)
                                {
                                    case CertAlgType.None:
                                    case CertAlgType.国际RSA:
                                        ValidateCert(model);
                                        certModelList.Add(model);
                                        break;
                                    case CertAlgType.国密SM2:
                                        certModelList.Add(model);
                                        break;
                                }

                            }
                        }
                    }

                    // Read on the background thread, so the main-thread block below only touches
                    // controls.
                    ServerCertStatus serverStatus = BusinessFactory.GetInstance<ServerCertStatusBLL>().GetByAccount(_mailAccount);
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        // certList.Count here is the filtered list before the status and KM skips,
                        // so it can be nonzero even if no models were added.
                        if (defaultEncryptCert != null && certList.Count > 0)
                        {
                            // A server-side protection password hides the whole header row.
                            // Otherwise the label becomes the link, with its underline and tip
                            // shown.
                            if (serverStatus != null && serverStatus.HasProtectPassword)
                            {
                                _headerLayout.IsVisible = false;
                            }
                            else
                            {
                                lblLink.Text = AppResource.设置证书保护密码;
                                _line.IsVisible = true;
                                imageTip.IsVisible = true;
                            }
                        }
                        else
                        {
                            lblLink.Text = AppResource.正在自动获取证书中_请稍后;
                        }

                        // Clearing first stops repeat loads, such as from an install message, from
                        // stacking up rows. AddCertificateModel still drops duplicate serial
                        // numbers.
                        _certModelCollection.Clear();
                        foreach (CertificateModel cm in certModelList)
                        {
                            AddCertificateModel(cm);
                        }
                    });
                }
                catch
                {
                }
            });
        }

        /// <summary>
        /// Changes the given list in place and returns it. Lists with one entry or none are
        /// untouched. For example, a level-1 certificate with Signion use next to a level-2
        /// certificate is removed, and a level-1 encryption-only entry stays.
        /// </summary>
        private List<CertificateInfo> FilterSignedCertificateInfos(List<CertificateInfo> certlist)
        {
            if (certlist.Count > 1)
            {
                bool isExistsCertLv1 = certlist.Exists(c => c.CertLevel > 1);
                if (isExistsCertLv1)
                {
                    certlist.RemoveAll(c => c.CertLevel == 1 && (c.CertUse == CertUsableType.Signion || c.CertOptionUseType == CertUsableType.Signion));
                }
                return certlist;
            }
            return certlist;
        }
        /// <summary>
        /// 检验是不是同时存在服务端发的签名证书和身份证书
        /// </summary>
        private bool CheckServerSignCertWitdIdentity(List<CertificateInfo> certList)
        {
            // True when a mail-matching 服务端 certificate with Signion option type and level above 1
            // exists.
            return certList.FirstOrDefault(t => t.IsMatchMail && t.CertSoucreType == CertSourceType.服务端
                                                && t.CertOptionUseType == CertUsableType.Signion && t.CertLevel > 1) != null;
        }

        /// <summary>
        /// 不再使用的服务端默认证书剔除掉
        /// </summary>
        private void RemoveServerDefaultCert(List<CertificateInfo> certList, bool hasIdentity)
        {
            // Skipped entirely for V1 accounts. Otherwise it removes, by serial number, the app
            // default account's 国际RSA default signing certificate. The encryption default is
            // removed too only when hasIdentity is false.
            if (CurrentApp.DefaultAccountModel.IsUseV1)
            {
                return;
            }
            CertificateInfo defaultSignInfo = BusinessFactory.GetInstance<CertificateBLL>().GetDefaultSignCert(CurrentApp.DefaultAccountModel.MailAccount, CertAlgType.国际RSA);
            RemoveCert(certList, defaultSignInfo);
            if (hasIdentity)
            {
                return;
            }
            CertificateInfo defaultEncryptInfo = BusinessFactory.GetInstance<CertificateBLL>().GetDefaultEncryCert(CurrentApp.DefaultAccountModel.MailAccount, CertAlgType.国际RSA);
            RemoveCert(certList, defaultEncryptInfo);
        }
        private void RemoveCert(List<CertificateInfo> certList, CertificateInfo certificateInfo)
        {
            // A missing default is a no-op. Otherwise only the first entry with the same serial
            // number is removed.
            if (certificateInfo == null)
            {
                return;
            }
            CertificateInfo serverCert = certList.FirstOrDefault(t => t.SerialNumber == certificateInfo.SerialNumber);
            if (serverCert != null)
            {
                certList.Remove(serverCert);
            }
        }

        /// <summary>
        /// 创建证书ViewModel
        /// </summary>
        private CertificateModel CreateCertificateModel(CertificateInfo certInfo)
        {
            // Parses certInfo.Raw with BouncyCastle to fill the subject DN, level text and holder
            // CN. Any failure returns null, which InitData skips.
            try
            {
                CertificateModel certificateModel = new CertificateModel(certInfo);
                X509CertificateParser certParser = new X509CertificateParser();
                X509Certificate certificate = certParser.ReadCertificate(certInfo.Raw);
                certificateModel.SubjectDN = certificate.SubjectDN.ToString();
                string certCN;
                certificateModel.CertLevelDetail = GetCertLevelDescription(certificate, out certCN);
                certificateModel.Holder = certCN;
                return certificateModel;
            }
            catch (Exception)
            {
            }
            return null;
        }
        /// <summary>
        /// 获取证书验证结果
        /// </summary>
        private string GetCertLevelDescription(X509Certificate x509Cert, out string certCn)
        {
            // certCn is set first so the out value is always assigned, even when parsing throws
            // and the fallback text is returned.
            certCn = "";
            try
            {
                Dictionary<string, string> subjectDic = CertificateUtil.AnalysisCertificateSubject(x509Cert);
                int level = 0;
                string contact = "";
                string company = "";
                CertAlgType algType;
                // The level and algorithm come from the certificate itself. For 国密SM2 the
                // description gets "sm2", and for anything else an empty string.
                level = CertificateUtil.GetBraneNorLevel(x509Cert, out algType);
                MailCertHelper.ResolveCertFields(subjectDic, level, out contact, out certCn, out company);
                string algDesc = algType == CertAlgType.国密SM2 ? "sm2" : "";
                return MailCertHelper.GetCertLevelDescription(level, certCn, contact, company, algDesc);
            }
            catch (Exception)
            {
                return AppResource.无法验证证书状态;
            }
        }

        private void ValidateCert(CertificateModel certModel)
        {
            // With no network, the model keeps the level and detail it got from the store and from
            // parsing.
            if (CurrentApp.IsNetworkConnected)
            {
                ValidationHelper certValidation = new ValidationHelper(certModel.Raw, "http://ccsp.example", false);
                bool caStatus = true;

                // caStatus is always true here. The result is cached through ResolveMailHelper
                // together with the raw certificate.
                ValidationResult result = certValidation.ValidateClientCertificate(caStatus);
                ResolveMailHelper.AddCCSPResult((VerifyCertCachResult)result, certModel.Raw, caStatus);

                // 离线导入 certificates are set to level 5 whatever the validation result. Others get
                // a level derived from the result and their stored level.
                if (certModel.CertSoucreType == CertSourceType.离线导入)
                {
                    certModel.CertLevel = 5;
                }
                else
                {
                    certModel.CertLevel = CommonHelper.GetServerCertLevel(result, certModel.CertLevel);
                }
                // A negative level replaces the parsed detail with that level's description, using
                // empty name fields.
                if (certModel.CertLevel < 0)
                {
                    string algDesc = certModel.AlgType == CertAlgType.国密SM2 ? "sm2" : "";
                    certModel.CertLevelDetail = MailCertHelper.GetCertLevelDescription(certModel.CertLevel, "", "", "", algDesc);
                }

            }
        }

        #endregion

        #region NotifyUI
        public void AddCertificateModel(CertificateModel certModel)
        {
            // The lock makes the duplicate check and the add one step. A certificate whose serial
            // number is already listed is ignored.
            lock (LockObj)
            {
                if (_certModelCollection.FirstOrDefault(c => c.SerialNumber == certModel.SerialNumber) != null)
                {
                    return ;
                }
                _certModelCollection.Add(certModel);
            }
        }
        #endregion
    }
}
