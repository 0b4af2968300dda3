/*
 * Shows one contact's details: its name, signing and encryption certificates, contact fields, a QR
 * code and action buttons. A constructor records the contact and any certificates the caller
 * passes. InitConstructor then adds the toolbar items. On the first appearance OnAppearing calls
 * InitPage, which picks a signing and an encryption certificate from one of three sources and lays
 * out the rows. The sources are the account's own local certificates, stored public keys for other
 * addresses, or the certificates handed in when the page is opened with isFromMailDetail true.
 * _isInitPage stops InitPage from running on every appearance. ToolbarEdit_Clicked clears it, so
 * the content is rebuilt when the user returns from editing. Delete and save change the contact's
 * status and display flags, write it through ContactBLL and pop the page.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Rentetra.Helper;
using Rentetra.Renderers;
using Rentetra.SDK.Model;
using Branenor.Portable.DataAccess;
using Branenor.Portable.Helper;
using Branenor.Portable.Model;
using Branenor.Portable.ViewModel;
using Branenor.Portable.Res;
using Org.BouncyCastle.Security;
using Org.BouncyCastle.Security.Certificates;
using System.IO;
using Branenor.Portable.PKI;
using Org.BouncyCastle.X509;
using MimeKit;
using MimeKit.Cryptography;
using Branenor.Portable.Common.Enum;
using Branenor.Portable.Business;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Branenor.Server.Common;
using Branenor.Server.Service;
using Branenor.Portable.Common;
using ZXing.QrCode.Internal;
using Rentetra.Dependencies;
using System.IO.Compression;
using System.Net;
using Rentetra.Certificate.KM;
using Xamarin.Forms;
using LogHelper = Rentetra.Helper.LogHelper;

namespace Rentetra.Views
{
    /// <summary>
    ///     联系人详情页。
    /// </summary>
    public class ContactDetail : ClearIOSBackButtonTitlePage
    {
        /// <summary>
        /// True once InitPage has built the content, so later OnAppearing calls skip rebuilding.
        /// ToolbarEdit_Clicked sets it back to false so the page is rebuilt after the edit page
        /// closes.
        /// </summary>
        private bool _isInitPage;
        /// <summary>
        /// Set to true by the two constructors that take certificates. When true, InitPage shows
        /// _signCert and _encryptCert instead of looking certificates up in local storage.
        /// </summary>
        private bool _isFromMailDetail = false;
        /// <summary>
        /// Only the first constructor sets this. InitPage uses it when isFromMailDetail is true and
        /// no signing certificate is available: it then falls back to the stored signing public key
        /// for the address.
        /// </summary>
        private bool _isOrgSenderFromWritePage;

        /// <summary>
        /// Assigned by InitConstructor. InitPage and the handlers write status and display flags
        /// back into this same object before saving it.
        /// </summary>
        private ContactInfo _contactInfo;
        /// <summary>
        /// Certificate passed by the caller. InitPage reads it only when _isFromMailDetail is true.
        /// </summary>
        private X509Certificate _encryptCert;
        /// <summary>
        /// Certificate passed by the caller. InitPage may overwrite this field with _encryptCert
        /// when that certificate is usable for both signing and encryption, and the field keeps
        /// that value for later rebuilds.
        /// </summary>
        private X509Certificate _signCert;
        /// <summary>
        /// Only the first constructor sets this, so it is 0 for the other constructors. It becomes
        /// the CertLevel of the signing entry built from _signCert.
        /// </summary>
        private readonly int _signCertLevel;
        /// <summary>
        /// Chooses the normal or the "not match" icon for the encryption row. The third constructor
        /// sets it to Match.
        /// </summary>
        private readonly MatchCertEmailEnum _matchEncryptCertEmail;
        /// <summary>
        /// Chooses the normal or the "not match" icon for the signing row. The second constructor
        /// never assigns it, so it keeps the enum's default value.
        /// </summary>
        private readonly MatchCertEmailEnum _matchSignCertEmail;

        /// <summary>
        /// Stops a second confirmation dialog from opening while one is already shown. The dialog's
        /// cancel callback resets it.
        /// </summary>
        private bool _isCilckDelete;
        //bll
        private ContactBLL _bllContact;
        /// <summary>
        /// Used to count stored public keys for the toolbar and to look up encryption keys for
        /// addresses other than the account's own.
        /// </summary>
        private CertPublicKeyBLL _bllCertPublicKey;
        /// <summary>
        /// Looks up the highest-level stored signing public key for an address.
        /// </summary>
        private SignCertPublicKeyInfoBLL _bllSignCertPublicKeyInfo;
        /// <summary>
        /// Reads the account's own local certificates and the V5 certificate list.
        /// </summary>
        private CertificateBLL _bllCertificate;
        /// <summary>
        ///     联系人详情页构造器。
        /// </summary>
        /// <param name="contactInfo">联系人</param>
        /// <param name="signCertLevel">签名证书级别</param>
        /// <param name="signCert">签名证书</param>
        /// <param name="encryptCert">加密证书</param>
        /// <param name="matchSignCertEmail">签名证书邮箱匹配状态</param>
        /// <param name="matchEncryptCertEmail">加密证书邮箱匹配状态</param>
        /// <param name="isOrgSenderFromWritePage">true 发件人表头数据来自写邮件页面</param>
        public ContactDetail(ContactInfo contactInfo, int signCertLevel, X509Certificate signCert,
            X509Certificate encryptCert, MatchCertEmailEnum matchSignCertEmail,
            MatchCertEmailEnum matchEncryptCertEmail, bool isOrgSenderFromWritePage = false)
        {
            // Every constructor fetches the same four business objects before calling
            // InitConstructor, which needs _bllCertPublicKey straight away.
            _bllContact = BusinessFactory.GetInstance<ContactBLL>();
            _bllCertPublicKey = BusinessFactory.GetInstance<CertPublicKeyBLL>();
            _bllSignCertPublicKeyInfo = BusinessFactory.GetInstance<SignCertPublicKeyInfoBLL>();
            _bllCertificate = BusinessFactory.GetInstance<CertificateBLL>();

            _signCertLevel = signCertLevel;
            _signCert = signCert;
            _encryptCert = encryptCert;
            _matchSignCertEmail = matchSignCertEmail;
            _matchEncryptCertEmail = matchEncryptCertEmail;
            _isOrgSenderFromWritePage = isOrgSenderFromWritePage;
            // Falls back to the mail address only when NickName is null. An empty nickname gives
            // an empty title.
            Title = contactInfo.NickName ?? contactInfo.MailAddress;

            // Passing true makes InitPage use the certificates supplied here instead of looking
            // them up in storage.
            InitConstructor(contactInfo, true);
        }

        /// <summary>
        ///     联系人详情页构造器。
        /// </summary>
        /// <param name="contactInfo">联系人</param>
        /// <param name="encryptCert">加密证书</param>
        /// <param name="matchEncryptCertEmail">加密证书邮箱匹配状态</param>
        public ContactDetail(ContactInfo contactInfo, X509Certificate encryptCert,
            MatchCertEmailEnum matchEncryptCertEmail)
        {
            // _signCert stays null here. InitPage may still reuse the encryption certificate as
            // the signing one.
            _bllContact = BusinessFactory.GetInstance<ContactBLL>();
            _bllCertPublicKey = BusinessFactory.GetInstance<CertPublicKeyBLL>();
            _bllSignCertPublicKeyInfo = BusinessFactory.GetInstance<SignCertPublicKeyInfoBLL>();
            _bllCertificate = BusinessFactory.GetInstance<CertificateBLL>();

            _encryptCert = encryptCert;
            _matchEncryptCertEmail = matchEncryptCertEmail;
            Title = contactInfo.NickName ?? contactInfo.MailAddress;

            // Also treated as opened from mail detail, so only the encryption certificate given
            // here, or one derived from it, is shown.
            InitConstructor(contactInfo, true);
        }
        /// <summary>
        ///     联系人详情页构造器。
        /// </summary>
        /// <param name="contactInfo">联系人</param>
        public ContactDetail(ContactInfo contactInfo)
        {
            _bllContact = BusinessFactory.GetInstance<ContactBLL>();
            _bllCertPublicKey = BusinessFactory.GetInstance<CertPublicKeyBLL>();
            _bllSignCertPublicKeyInfo = BusinessFactory.GetInstance<SignCertPublicKeyInfoBLL>();
            _bllCertificate = BusinessFactory.GetInstance<CertificateBLL>();
            // No certificates are passed, so both match statuses are set to Match and the normal
            // icons are used.
            _matchSignCertEmail = MatchCertEmailEnum.Match;
            _matchEncryptCertEmail = MatchCertEmailEnum.Match;

            Title = contactInfo.NickName ?? contactInfo.MailAddress;

            // isFromMailDetail is left false, so InitPage looks certificates up in storage for
            // this address.
            InitConstructor(contactInfo);
        }

        /// <summary>
        ///     联系人详情页构造器
        /// </summary>
        /// <param name="contactInfo">联系人</param>
        private void InitConstructor(ContactInfo contactInfo,bool isFromMailDetail = false)
        {
            _isFromMailDetail = isFromMailDetail;
            _contactInfo = contactInfo;
            // The encrypt toolbar item is added only when at least one public key is stored for
            // the address. It opens the list of those certificates.
            if (_bllCertPublicKey.GetCertPublicKeyCount(contactInfo.MailAddress) > 0)
            {
                ToolbarItem tbiEncrypt = new ToolbarItem
                {
                    Text = AppResource.加密,
                    Icon = (FileImageSource)CommonHelper.GetImageSource("encrypt_icon.png")
                };
                // The handler pushes PublicCertListPage for this contact's address.
                tbiEncrypt.Clicked += ToolbarEncrypt_Clicked;
                ToolbarItems.Add(tbiEncrypt);
            }
            ToolbarItem tbiDetail = new ToolbarItem
            {
                Text = AppResource.编辑,
                Icon = "edit_contact.png"
            };
            // The edit item is always present.
            tbiDetail.Clicked += ToolbarEdit_Clicked;
            ToolbarItems.Add(tbiDetail);
            // The save item appears only when IsDisplay is false. ToolbarSave_Clicked sets
            // IsDisplay to true and Status to 0.
            if (contactInfo.IsDisplay==false)
            {
                ToolbarItem tbiSave = new ToolbarItem
                {
                    Text = AppResource.保存,
                };
                tbiSave.Clicked += ToolbarSave_Clicked;
                ToolbarItems.Add(tbiSave);
            }

        }

        /// <summary>
        /// Fetches this contact's public keys from CertService and stores each usable certificate
        /// locally through MailCertHelper.AddEncryptCert. It skips private KM entries and
        /// certificates whose subject and issuer are both pre-issued, and deletes entries marked as
        /// revoked.
        /// </summary>
        private void ToolbarSync_Clicked(object sender, EventArgs e)
        {
            // ContinueWith runs the body on a thread-pool thread after 30 ms, so the click handler
            // returns at once. Errors are only logged, never shown.
            Task.Delay(30).ContinueWith(t =>
            {
                // A shared prefix for every log line of this run, so the start, error and end
                // entries can be matched up.
                var logAndDesc = "手动同步联系人" + _contactInfo.MailAddress + "的公钥";
                try
                {
                    var cpBll = BusinessFactory.GetInstance<CertPublicKeyBLL>();
                    // The request names only this contact's address and asks for at most 100
                    // results, starting from the first.
                    var pkRequest = new CertPublicKeyRequset()
                    {
                        email = Comm.CurrentApp.DefaultAccountModel.MailAccount,
                        RequestEmail = new List<string> { _contactInfo?.MailAddress },
                        LastUpdate = default(DateTime),
                        SkipNum = 0,
                        TakeNum = 100
                    };

                    List<string> noPkEmails;
                    // noPkEmails receives the addresses that have no key. It is not read
                    // afterwards.
                    var resp = CertService.GetPublicKey(pkRequest, out noPkEmails);

                    if (resp != null && resp.Count > 0)
                    {
                        // The raw response is logged in full before filtering.
                        LogHelper.AddDebugLog(_contactInfo.MailAddress + "获取到的公钥：" + JsonConvert.SerializeObject(resp));
                        //先进行撤销，避免撤销保存还在
                        resp = resp.Where(a => a.certSourceType != Rentetra.SDK.Enum.CertSourceType.PrivateKmCert).OrderByDescending(a => a.UpdateTime).ToList();
                        foreach (var item in resp)
                        {
                            try
                            {
                                // For a revoked entry the local copy is deleted by lowercased
                                // thumbprint. If there is no thumbprint, it is deleted by
                                // lowercased serial number.
                                if (item.IsRevoke)
                                {
                                    if (!string.IsNullOrEmpty(item.ThumbPrint))
                                    {
                                        cpBll.DeleteByThumbPrint(item.ThumbPrint.ToLowerInvariant());
                                    }
                                    else if (!string.IsNullOrEmpty(item.SerailNo))
                                    {
                                        cpBll.DeleteBySN(item.SerailNo.ToLowerInvariant());
                                    }
                                }
                                // Removing the PEM header and footer leaves only the Base64 body.
                                // Convert.FromBase64String ignores the whitespace around it.
                                item.PublicKey = item.PublicKey.Replace("-----BEGIN CERTIFICATE-----", "").Replace("-----END CERTIFICATE-----", "");
                                var data = Convert.FromBase64String(item.PublicKey);
                                var cert = (new X509CertificateParser()).ReadCertificate(data);
                                // Certificates are skipped when both the subject and the issuer
                                // count as pre-issued. If only one of them does, the certificate
                                // is still stored.
                                if (MailCertHelper.IsPreIssued(cert.SubjectDN?.ToString()) &&
                               MailCertHelper.IsPreIssued(cert.IssuerDN?.ToString()))
                                {
                                    continue;
                                }
                                //公钥处理
                                var md5 = StringFormatHelper.GetMD5(data);
                                string fingerPrint = cert.GetFingerprint();
                                // Serial, email, fingerprint and key id are lowercased before
                                // storing. The status is set to Uploaded, and the KM mode and
                                // enable values are converted to booleans by PrivateKmCertHelper.
                                MailCertHelper.AddEncryptCert(md5, data, item.SerailNo?.ToLowerInvariant(), item.Email?.ToLowerInvariant(),
                                  item.NotAfter, item.MailDate, fingerPrint?.ToLowerInvariant(), 
                                  item.SubjectKeyId?.ToLowerInvariant(), (int)CertUploadStatus.Uploaded, false, item.certSourceType, PrivateKmCertHelper.IsKM(item.KmMode), PrivateKmCertHelper.IsEnable(item.Enable));
                                
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                    else
                    {
                        // Reached when the response is null or has no entries.
                        LogHelper.AddDebugLog(logAndDesc + "，返回数据为空");
                    }
                }
                catch (Exception ex)
                {
                    // Covers failures in building the request or in the service call. Failures
                    // inside the per-certificate loop are swallowed separately so one bad entry
                    // does not stop the others.
                    LogHelper.AddDebugLog(logAndDesc + ",报错：" + ex.ToString());
                }
                finally
                {
                    // Logs the end of the run whether it succeeded, returned nothing or threw.
                    LogHelper.AddDebugLog(logAndDesc + ",结束");
                }

            });
        }


        private void ToolbarEncrypt_Clicked(object sender, EventArgs e)
        {
            // Pushes only when CheckWhetherNavigation returns true for a page of this type.
            if (PageNavigationHelper.CheckWhetherNavigation(Navigation, typeof(PublicCertListPage)))
            {
                Navigation.PushAsync(new PublicCertListPage(_contactInfo.MailAddress));
            }
        }

        /// <summary>
        ///     初始化页面
        /// </summary>
        private void InitPage()
        {
            // Every row below is added to this stack in order, and the stack becomes the
            // ScrollView content.
            var mainStackLayout = new StackLayout
            {
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                BackgroundColor = Color.White,
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand
            };
            // A case-sensitive comparison. When true, the avatar shows "Me" instead of the first
            // letter.
            var isMe = _contactInfo.MailAccount == _contactInfo.MailAddress;
            // The resolved registration time is written back into the contact before the name
            // header reads it.
            _contactInfo.RegTime = GetRegTime();
            this.CreateNameStack(mainStackLayout, _contactInfo.NickName, _contactInfo.RegTime, isMe);
            // A lowercased, trimmed copy used for the certificate lookups and the own-account
            // comparison. The displayed address is the unmodified one.
            var address = _contactInfo.MailAddress.ToLowerInvariant().Trim();

            CertPublicKeyInfo pkCert = null;
            SignCertPublicKeyInfo signPkCert = null;
            bool isVP = false;
            // Picks one of three certificate sources: the account's own local certificates, stored
            // public keys for another address, or the certificates passed to the constructor.
            if (!_isFromMailDetail)
            {
                // Compares against MailAccount as stored, with no case change on that side.
                if (address == Comm.CurrentApp.DefaultAccountModel?.MailAccount)
                {
                    // The encryption entry is built from the local default encryption certificate
                    // for the account's algorithm. Its thumbprint is computed by parsing the raw
                    // bytes.
                    var pkCertInfo = _bllCertificate.GetLocalDefaultEncryCert(address, Comm.CurrentApp.DefaultAccountModel.AlgType);
                    X509Certificate encryptCert = null;
                    if (pkCertInfo != null)
                    {
                        pkCert = new CertPublicKeyInfo()
                        {
                            CerEmail = pkCertInfo.CertAccount.ToLowerInvariant(),
                            Raw = pkCertInfo.Raw,
                            SerialNumber = pkCertInfo.SerialNumber?.ToUpperInvariant()
                        };
                        var signRawByte = pkCertInfo.Raw;
                        encryptCert = new X509CertificateParser().ReadCertificate(signRawByte);
                        pkCert.ThumbPrint = encryptCert.GetFingerprint()?.ToLowerInvariant();
                    }
                    // Starts from the highest-level local signing certificate. A level-1 result is
                    // replaced by the local default signing certificate when any V5 certificate
                    // exists. Example: level 1 with a non-empty V5 list takes the default.
                    var signCertInfo = _bllCertificate.GetHighLevelSignCert(address, Comm.CurrentApp.DefaultAccountModel.AlgType);
                    var v5Lst = _bllCertificate.GetALLV5Certs(address);
                    if (v5Lst?.Count > 0)
                    {
                        isVP = true;
                    }
                    if (signCertInfo == null || (signCertInfo.CertLevel == 1 && isVP))
                    {
                        signCertInfo = _bllCertificate.GetLocalDefaultSignCert(address, Comm.CurrentApp.DefaultAccountModel.AlgType);
                    }
                    // If there is still no signing certificate, an unexpired encryption
                    // certificate usable for both purposes is used. This entry has no serial
                    // number, so the signing entry's SerialNumber stays null.
                    if (signCertInfo == null && encryptCert != null)
                    {
                        var certType = CertificateUtil.GetCertificateUsableType(encryptCert);
                        if (certType == CertUsableType.Both && encryptCert.NotAfter > DateTime.Now)
                        {
                            signCertInfo = new CertificateInfo()
                            {
                                Raw = encryptCert.GetEncoded(),
                                AfterDate = encryptCert.NotAfter,
                                CertLevel = CertHelper.GetCertLevel(encryptCert)
                            };
                        }
                    }
                    if (signCertInfo != null)
                    {
                        // Converts the chosen local certificate into the public-key form that the
                        // signing row and CertificateDetails expect. The thumbprint is computed by
                        // parsing Raw.
                        signPkCert = new SignCertPublicKeyInfo()
                        {
                            Raw = signCertInfo.Raw,
                            SerialNumber = signCertInfo.SerialNumber?.ToUpperInvariant(),
                            AfterDate = signCertInfo.AfterDate,
                            CertLevel = signCertInfo.CertLevel
                        };
                        var rawByte = signCertInfo.Raw;
                        var cert = (new X509CertificateParser()).ReadCertificate(rawByte);
                        signPkCert.ThumbPrint = cert.GetFingerprint()?.ToLowerInvariant();
                    }
                }
                else
                {
                    // The algorithm comes from the default account's entry in the account
                    // collection. RSA is used when there is no entry.
                    var mailModel = Comm.CurrentApp.MailAccountModelCollection.FirstOrDefault(t => t.MailAccount ==
                                                                                               Comm.CurrentApp.DefaultAccountModel
                                                                                                   ?.MailAccount);
                    var pkAlgType = mailModel?.AlgType ?? CertAlgType.RSA;
                    var spkAlgType = mailModel?.AlgType ?? CertAlgType.RSA;
                    pkCert = _bllCertPublicKey.GetCertByEmail(address, pkAlgType);
                    // If nothing is found for that algorithm, the other one is tried. Example: an
                    // SM2 account with no SM2 key is looked up again as RSA. Any algorithm other
                    // than RSA swaps to RSA.
                    if (pkCert == null)
                    {
                        if (pkAlgType == CertAlgType.RSA)
                        {
                            pkAlgType = CertAlgType.SM2;
                        }
                        else
                        {
                            pkAlgType = CertAlgType.RSA;
                        }
                        pkCert = _bllCertPublicKey.GetCertByEmail(address, pkAlgType);
                    }
                    // Signing keys use the same two-step algorithm fallback as encryption keys,
                    // with their own variable.
                    signPkCert = _bllSignCertPublicKeyInfo.GetHighLevelCertByEmail(address, spkAlgType);
                    if (signPkCert == null)
                    {
                        if (spkAlgType == CertAlgType.RSA)
                        {
                            spkAlgType = CertAlgType.SM2;
                        }
                        else
                        {
                            spkAlgType = CertAlgType.RSA;
                        }
                        signPkCert = _bllSignCertPublicKeyInfo.GetHighLevelCertByEmail(address, spkAlgType);
                    }
                    // For other addresses, V5 status comes from stored public keys. The later
                    // local V5 check can still set it to true.
                    isVP = _bllCertPublicKey.ExistV5Cert(address);
                }
            }
            else
            {
                if (_encryptCert != null)
                {
                    // The serial number is hex of the signed big-endian bytes from BouncyCastle. A
                    // serial whose top bit is set gains a leading zero byte, for example 0x80
                    // becomes "0080".
                    var serialNumber = Org.BouncyCastle.Utilities.Encoders.Hex.ToHexString(_encryptCert.SerialNumber.ToByteArray()).ToUpperInvariant();
                    pkCert = new CertPublicKeyInfo()
                    {
                        Raw = _encryptCert.GetEncoded(),
                        SerialNumber = serialNumber?.ToUpperInvariant(),
                        ThumbPrint = _encryptCert.GetFingerprint()?.ToLowerInvariant()
                    };
                    // With no signing certificate given, an encryption certificate usable for both
                    // purposes doubles as the signing one. This is stored in the field, so later
                    // rebuilds skip this check.
                    if (_signCert == null)
                    {
                        var certType = CertificateUtil.GetCertificateUsableType(_encryptCert);
                        if (certType == CertUsableType.Both)
                        {
                            _signCert = _encryptCert;
                        }
                    }
                }
                // Built from the supplied certificate. CertLevel comes from the constructor
                // argument, not from the certificate.
                if (_signCert != null)
                {
                    var serialNumber = Org.BouncyCastle.Utilities.Encoders.Hex.ToHexString(_signCert.SerialNumber.ToByteArray()).ToUpperInvariant();
                    signPkCert = new SignCertPublicKeyInfo()
                    {
                        Raw = _signCert.GetEncoded(),
                        SerialNumber = serialNumber,
                        AfterDate = _signCert.NotAfter,
                        CertLevel = _signCertLevel,
                        ThumbPrint = _signCert.GetFingerprint()?.ToLowerInvariant()
                    };
                }
                //来源是写一封新邮件，从本地已有证书获取
                else if (_isOrgSenderFromWritePage)
                {
                    // Same account-algorithm choice and RSA/SM2 fallback as the stored-key branch
                    // above.
                    var mailModel = Comm.CurrentApp.MailAccountModelCollection.FirstOrDefault(t => t.MailAccount ==
                                                                                                 Comm.CurrentApp.DefaultAccountModel
                                                                                                     ?.MailAccount);
                    var spkAlgType = mailModel?.AlgType ?? CertAlgType.RSA;
                    signPkCert = _bllSignCertPublicKeyInfo.GetHighLevelCertByEmail(address, spkAlgType);
                    if (signPkCert == null)
                    {
                        if (spkAlgType == CertAlgType.RSA)
                        {
                            spkAlgType = CertAlgType.SM2;
                        }
                        else
                        {
                            spkAlgType = CertAlgType.RSA;
                        }
                        signPkCert = _bllSignCertPublicKeyInfo.GetHighLevelCertByEmail(address, spkAlgType);
                    }
                }
            }
            // Adds the signing rows: a level icon with a description, then a tappable row with the
            // match icon and the thumbprint.
            if (signPkCert != null)
            {
                // A stored record (Id non-zero) that has no thumbprint gets one saved. It is
                // passed by ref, so the row and the tap handler use the updated object.
                if (string.IsNullOrEmpty(signPkCert.ThumbPrint) && signPkCert.Id != 0)
                {
                    CommonHelper.SaveSignCertThumb(ref signPkCert);
                }
                var fileName = MailCertHelper.GetCertLevelImageInCache(signPkCert.CertLevel);

                var iv = new Image
                {
                    WidthRequest = 30,
                    HeightRequest = 30,
                    HorizontalOptions = LayoutOptions.End,
                    Source = CommonHelper.GetImageSource(fileName),
                };
                var certLevelDescriptionLabel = new Label
                {
                    FontSize = 13,
                    LineBreakMode = LineBreakMode.CharacterWrap,
                    VerticalTextAlignment = TextAlignment.End,
                    VerticalOptions = LayoutOptions.Center
                };
                // Local V5 certificates for the address also set isVP. Together with the earlier
                // checks, any one source is enough to mark it true.
                var vp5Certs = _bllCertificate.GetALLV5Certs(address);
                if (vp5Certs?.Count > 0)
                {
                    isVP = true;
                }
                // The label is new and empty here, so SignDetailDescription always fills it.
                SignDetailDescription(signPkCert, certLevelDescriptionLabel, isVP);
                StackLayout slCertLevel = new StackLayout() { Orientation = StackOrientation.Horizontal };
                slCertLevel.Children.Add(iv);
                slCertLevel.Children.Add(certLevelDescriptionLabel);
                mainStackLayout.Children.Add(slCertLevel);
                mainStackLayout.Children.Add(CreateSeparatorLine());
                var tgr = new TapGestureRecognizer();
                // The handler captures signPkCert, so the details page shows exactly the entry
                // displayed here.
                tgr.Tapped += (sender, e) =>
                {
                    if (PageNavigationHelper.CheckWhetherNavigation(Navigation, typeof(CertificateDetails)))
                    {
                        Navigation.PushAsync(new CertificateDetails(signPkCert));
                    }
                };
                var signatureImageName = _matchSignCertEmail == MatchCertEmailEnum.Match ? "SenderSignature.png" : "sign_notMatch.png";
                // The thumbprint is stored lowercase and shown uppercase.
                var signatureStack = CreateCertLayout(signPkCert.ThumbPrint?.ToUpperInvariant(), imageName: signatureImageName, layoutGesture: tgr);
                mainStackLayout.Children.Add(signatureStack);
                mainStackLayout.Children.Add(CreateSeparatorLine());
            }

            if (pkCert != null)
            {
                // Same thumbprint back-fill as for the signing entry.
                if (string.IsNullOrEmpty(pkCert.ThumbPrint) && pkCert.Id != 0)
                {
                    CommonHelper.SaveEncryptCertThumb(ref pkCert);
                }
                var tgr = new TapGestureRecognizer();
                tgr.Tapped += (sender, e) =>
                {
                    if (PageNavigationHelper.CheckWhetherNavigation(Navigation, typeof(CertificateDetails)))
                    {
                        Navigation.PushAsync(new CertificateDetails(pkCert));
                    }
                };
                var encryptImageName = _matchEncryptCertEmail == MatchCertEmailEnum.Match ? "SenderEncrypt.png" : "encrypt_notMatch.png";
                var encryptStack = CreateCertLayout(pkCert.ThumbPrint?.ToUpperInvariant(), imageName: encryptImageName, layoutGesture: tgr);
                mainStackLayout.Children.Add(encryptStack);
                mainStackLayout.Children.Add(CreateSeparatorLine());
            }
            // Tapping the mail icon opens WriteEmailPage for this contact. The address argument is
            // ignored there.
            this.CreateLayoutWithEndIcon(mainStackLayout, AppResource.邮箱, _contactInfo.MailAddress,
                "maildefault_act.png", MailAddress_Click);
            if (!string.IsNullOrEmpty(_contactInfo.PhoneNumber))
            {
                // Numbers are separated by semicolons and each becomes its own row. Empty pieces
                // are dropped by the whitespace check in CreateLayoutWithEndIcon, so "123;;456"
                // gives two rows.
                var phones = _contactInfo.PhoneNumber.Split(';');
                foreach (var item in phones)
                {
                    CreateLayoutWithEndIcon(mainStackLayout, AppResource.电话, item,
                   "btn_contact_detail_phone.png", PhoneNumber_OnClick);
                }
            }
            // Fields that are null or empty add no row, so the list shrinks to the filled-in
            // fields.
            this.CreateLayoutNotWithEndIcon(mainStackLayout, AppResource.单位, _contactInfo.Company);
            this.CreateLayoutNotWithEndIcon(mainStackLayout, AppResource.部门, _contactInfo.Department);
            this.CreateLayoutNotWithEndIcon(mainStackLayout, AppResource.职务, _contactInfo.Job);
            this.CreateLayoutNotWithEndIcon(mainStackLayout, AppResource.通讯地址, _contactInfo.Address);
            this.CreateLayoutNotWithEndIcon(mainStackLayout, AppResource.邮编, _contactInfo.ZipCode);
            this.CreateWebLink(mainStackLayout, AppResource.单位网址, _contactInfo.Website);
            this.CreateWebLink(mainStackLayout, AppResource.个人网址, _contactInfo.PersonWebsite);
            // CreateQrCodeImage is async void and returns at its first await. The remarks row is
            // usually added first, and the QR image is appended to the end of the stack once it is
            // generated.
            CreateQrCodeImage(mainStackLayout);
            this.CreateLayoutNotWithEndIcon(mainStackLayout, AppResource.备注, _contactInfo.Remarks);
            ScrollView scrollView = new ScrollView()
            {
                HorizontalOptions = LayoutOptions.FillAndExpand,
                VerticalOptions = LayoutOptions.FillAndExpand,
                BackgroundColor = Color.White,
                Content = mainStackLayout,
                Padding = new Thickness(20, 10, 20, 20)
            };
            // The account's own contact and deleted contacts get no delete button. Their grid has
            // a flexible content row, a 60-unit send button row and a 20-unit spacer.
            if (_contactInfo.MailAddress == Comm.CurrentApp.DefaultAccountModel.MailAccount || _contactInfo.Status == (int)ContactStatus.Deleted)
            {
                Grid grid = new Grid
                {
                    RowSpacing = 0,
                    ColumnSpacing = 0,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Color.White,
                    RowDefinitions = { new RowDefinition { Height = GridLength.Star }, new RowDefinition { Height = 60 }, new RowDefinition { Height = 20 } }
                };
                grid.Children.Add(scrollView, 0, 0);
                grid.Children.Add(this.CreateSendMailButton(), 0, 1);
                this.Content = grid;
            }
            else
            {
                // All other contacts get an extra 50-unit row for the delete button, between the
                // send button and the spacer.
                var grid = new Grid
                {
                    RowSpacing = 0,
                    ColumnSpacing = 0,
                    HorizontalOptions = LayoutOptions.FillAndExpand,
                    VerticalOptions = LayoutOptions.FillAndExpand,
                    BackgroundColor = Color.White,
                    RowDefinitions = { new RowDefinition { Height = GridLength.Star }, new RowDefinition { Height = 60 }, new RowDefinition { Height = 50 }, new RowDefinition { Height = 20 } }
                };
                grid.Children.Add(scrollView, 0, 0);
                grid.Children.Add(this.CreateSendMailButton(), 0, 1);
                grid.Children.Add(this.CreateDeleteButton(), 0, 2);
                this.Content = grid;
            }
        }

        /// <summary>
        /// 创建姓名
        /// </summary>
        private void CreateNameStack(StackLayout contactInfoLayout, string nickName, DateTime regTime, bool isMe)
        {
            // The avatar letter comes from the field, not the nickName parameter. Substring(0, 1)
            // takes one UTF-16 unit, and an empty nickname leaves the avatar blank unless isMe is
            // true.
            string firstStr = string.Empty;
            if (!string.IsNullOrEmpty(_contactInfo.NickName))
            {
                firstStr = _contactInfo.NickName.Substring(0, 1).ToUpperInvariant();
            }
            Label lbFirstLetter = new Label()
            {
                Margin = new Thickness(0),
                FontSize = 20,
                HeightRequest = 40,
                WidthRequest = 40,
                BackgroundColor = Color.Transparent,
                TextColor = Color.White,
                VerticalTextAlignment = TextAlignment.Center,
                HorizontalTextAlignment = TextAlignment.Center,
                VerticalOptions = LayoutOptions.Center,
                HorizontalOptions = LayoutOptions.Center,
                Text = isMe ? "Me" : firstStr,
            };
            // A 40x40 frame with CornerRadius 20 draws a filled circle behind the letter.
            Frame frame = new Frame() { Margin = new Thickness(0), Padding = new Thickness(0), BackgroundColor = Color.FromHex("#3EB678"), HeightRequest = 40, WidthRequest = 40, CornerRadius = 20, HasShadow = false, VerticalOptions = LayoutOptions.Center, HorizontalOptions = LayoutOptions.Start, Content = lbFirstLetter };

            var lbNickName = new Label()
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FontSize = 14,
                FontAttributes = FontAttributes.Bold,
                Text = nickName
            };

            Grid grid;
            // A time within the first year after DateTime.MinValue counts as unknown. This is the
            // same threshold GetRegTime uses. Such a time gets a single-row header with no "Since"
            // line.
            if (regTime <= DateTime.MinValue.AddYears(1))
            {
                grid = new Grid()
                {
                    Margin = new Thickness(0),
                    Padding = new Thickness(0),
                    ColumnSpacing = 0,
                    RowSpacing = 0,
                    ColumnDefinitions = new ColumnDefinitionCollection()
                    {
                        new ColumnDefinition()
                        {
                            // A fixed 50-unit column holds the 40-unit avatar circle. The name
                            // takes the remaining width.
                            Width = 50,
                        },
                        new ColumnDefinition()
                        {
                            Width = new GridLength(1, GridUnitType.Star),
                        },
                    }
                };
                grid.Children.Add(frame, 0, 0);
                grid.Children.Add(lbNickName, 1, 0);
            }
            else
            {
                var lbSince = new Label()
                {
                    HorizontalOptions = LayoutOptions.StartAndExpand,
                    VerticalOptions = LayoutOptions.CenterAndExpand,
                    FontSize = 12,
                    FontAttributes = FontAttributes.Bold,
                    TextColor = Color.Black,
                    Text = "Since " + regTime.ToString("yyyy.MM.dd")
                };
                grid = new Grid()
                {
                    Margin = new Thickness(0),
                    Padding = new Thickness(0),
                    ColumnSpacing = 0,
                    RowSpacing = 0,
                    RowDefinitions = new RowDefinitionCollection()
                    {
                        new RowDefinition()
                        {
                            Height = new GridLength(1, GridUnitType.Star),
                        },
                        new RowDefinition()
                        {
                            Height = 25,
                        }
                    },
                    ColumnDefinitions = new ColumnDefinitionCollection()
                    {
                        new ColumnDefinition()
                        {
                            Width = 50
                        },
                        new ColumnDefinition()
                        {
                            Width = new GridLength(1, GridUnitType.Star)
                        }
                    }
                };
                // The arguments are left, right, top, bottom, so the avatar covers column 0 across
                // both rows, with the name and the date stacked on the right.
                grid.Children.Add(frame, 0, 1, 0, 2);
                grid.Children.Add(lbNickName, 1, 0);
                grid.Children.Add(lbSince, 1, 1);
            }
            // The header is always the first child of the stack and is followed by a separator.
            contactInfoLayout.Children.Add(grid);
            contactInfoLayout.Children.Add(CreateSeparatorLine());
        }

        /// <summary>
        /// 创建中间部分
        /// </summary>
        private void CreateLayoutWithEndIcon(StackLayout contactInfoLayout, string labelName, string value, string icon, Action<string> clickAction)
        {
            // Values that are null, empty or whitespace-only produce no row and no separator.
            if (string.IsNullOrWhiteSpace(value))
            {
                return;
            }
            var label1 = new Label()
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                FontSize = 14,
                Text = labelName + ": " + value,
            };

            var imageIcon = new Image()
            {
                HorizontalOptions = LayoutOptions.EndAndExpand,
                VerticalOptions = LayoutOptions.CenterAndExpand,
                WidthRequest = 25,
                HeightRequest = 25,
                Source = CommonHelper.GetImageSource(icon)
            };
            var rowStackLayout = new StackLayout()
            {
                Orientation = StackOrientation.Horizontal,
                Margin = new Thickness(0),
                Padding = new Thickness(0),
                Children = { label1, imageIcon }
            };
            contactInfoLayout.Children.Add(rowStackLayout);
            contactInfoLayout.Children.Add(this.CreateSeparatorLine());
            var tapGestureRecognizer = new TapGestureRecognizer();
            // Only taps on the icon run the action, and they pass this row's value, for example
            // one phone number out of several.
            tapGestureRecognizer.Tapped += (sender, e) =>
            {
                clickAction?.Invoke(value);
            };
            imageIcon.GestureRecognizers.Add(tapGestureRecognizer);
        }

        private void CreateLayoutNotWithEndIcon(StackLayout contactInfoLayout, string labelName, string value)
        {
            // Uses IsNullOrEmpty, so a whitespace-only value still produces a row.
            if (string.IsNullOrEmpty(value))
            {
                return;
            }
            var label1 = new Label()
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center,
                FontSize = 14,
                Text = labelName + ": " + value,
            };
            contactInfoLayout.Children.Add(label1);
            contactInfoLayout.Children.Add(this.CreateSeparatorLine());
        }

        private void CreateWebLink(StackLayout contactInfoLayout, string labelName, string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return;
            }
            // The label and the URL are HTML-encoded before they go into the markup, so characters
            // such as < or " in the contact data stay literal text.
            var encodedValue = WebUtility.HtmlEncode(value);
            var label1 = new HtmlLabel(WebUtility.HtmlEncode(labelName) + ": <a href=\"" + encodedValue + "\">" + encodedValue + "</a>", true)
            {
                HorizontalOptions = LayoutOptions.StartAndExpand,
                VerticalOptions = LayoutOptions.Center,
                LineBreakMode = LineBreakMode.WordWrap,
            };
            contactInfoLayout.Children.Add(label1);
            contactInfoLayout.Children.Add(this.CreateSeparatorLine());
            var tapGestureRecognizer = new TapGestureRecognizer();
            tapGestureRecognizer.Tapped += (ser, e) =>
            {
                try
                {
                    if (!value.StartsWith("http://") && !value.StartsWith("https://"))
                    {
                        // value is the captured parameter, so the prefixed form is kept for later
                        // taps and is not prefixed twice.
                        value = "http://" + value;
                    }
                    // Malformed URIs make the Uri constructor throw. The empty catch swallows
                    // this, and the tap does nothing.
                    Device.OpenUri(new Uri(value.Trim()));
                }
                catch
                {
                }
            };
            label1.GestureRecognizers.Add(tapGestureRecognizer);
        }

        /// <summary>
        /// 分隔线
        /// </summary>
        /// <param name="height">线高</param>
        /// <returns>分隔线控件</returns>
        private BoxView CreateSeparatorLine(double height = 0.5)
        {
            // A thin light-gray bar. The default height is 0.5.
            return new BoxView()
            {
                BackgroundColor = Color.FromRgb(219, 219, 219),
                HorizontalOptions = LayoutOptions.FillAndExpand,
                HeightRequest = height
            };
        }
        /// <summary>
        /// 创建二维码
        /// </summary>
        /// <param name="stackLayout">父布局</param>
        private async void CreateQrCodeImage(StackLayout stackLayout)
        {
            // Asks for a square image 60% of the screen width. The generator reports the size it
            // actually produced, and that size is used for the image.
            int width = (int)(App.ScreenDipWidth * 0.6);
            int realWidth = 0;
            int realHeight = 0;
            Stream imageStream = null;
            // Generation runs on a thread-pool thread. A failure leaves imageStream null, and no
            // image is added.
            await Task.Run(() =>
            {
                try
                {
                    imageStream = QRHelper.GenerateQRByPlatform(_contactInfo, width, width, out realWidth, out realHeight, 0);
                }
                catch
                {
                }
            });
            if (imageStream != null)
            {
                var iv = new Image
                {
                    WidthRequest = realWidth,
                    HeightRequest = realHeight,
                    HorizontalOptions = LayoutOptions.Center,
                };
                // The factory returns the same stream object on every call instead of opening a
                // new one.
                iv.Source = ImageSource.FromStream(() => { return imageStream; });
                stackLayout.Children.Add(iv);
            }
        }

         /// <summary>
         /// Each gesture is optional and attaches to the icon, the thumbprint label or the whole
         /// row. InitPage only passes layoutGesture, so the entire row is tappable.
         /// </summary>
         private StackLayout CreateCertLayout(string thumbPrint, string imageName, TapGestureRecognizer imageGesture = null,
             TapGestureRecognizer labelGesture = null, TapGestureRecognizer layoutGesture = null)
         {
             var iv = new Image
             {
                 WidthRequest = 30,
                 HeightRequest = 30,
                 HorizontalOptions = LayoutOptions.Center,
                 Source = CommonHelper.GetImageSource(imageName),
             };
             var slThumb = new Label()
             {
                 Text = thumbPrint,
                 VerticalOptions = LayoutOptions.Center,
                 LineBreakMode = LineBreakMode.WordWrap,
                 VerticalTextAlignment = TextAlignment.Center,
                 FontSize = 12,

             };
             StackLayout signatureStack = new StackLayout() { Margin = new Thickness(0), Padding = new Thickness(0), Orientation = StackOrientation.Horizontal };
             signatureStack.Children.Add(iv);
             signatureStack.Children.Add(slThumb);
             if (imageGesture != null)
             {
                 iv.GestureRecognizers.Add(imageGesture);
             }
             if (labelGesture != null)
             {
                 slThumb.GestureRecognizers.Add(labelGesture);
             }
             if (layoutGesture != null)
             {
                 signatureStack.GestureRecognizers.Add(layoutGesture);
             }
             return signatureStack;
         }

        /// <summary>
        /// The corner radius is 25 on Android and 20 elsewhere, for the 40-unit-high button.
        /// </summary>
        private Button CreateSendMailButton()
        {
            var button = new Button
            {
                Text = AppResource.发送邮件,
                BackgroundColor = Color.FromHex("#3bb777"),
                BorderRadius = Device.RuntimePlatform == Device.Android ? 25 : 20,
                Margin = new Thickness(20, 10),
                BorderColor = Color.FromHex("#3bb777"),
                TextColor = Color.White,
                HeightRequest = 40,
            };
            // Opens WriteEmailPage for this contact, the same page the mail icon opens.
            button.Clicked += (sender, args) =>
            {
                if (PageNavigationHelper.CheckWhetherNavigation(Navigation, typeof(WriteEmailPage)))
                {
                    Navigation.PushAsync(new WriteEmailPage(_contactInfo), true);
                }
            };
            return button;
        }
        private Button CreateDeleteButton()
        {
            var button = new Button
            {
                BorderRadius = Device.RuntimePlatform == Device.Android ? 25 : 20,
                Margin = new Thickness(20, 0, 20, 10),
                Text = AppResource.删除联系人,
                TextColor = Color.White,
                BackgroundColor = Color.FromHex("#DC5C5B"),
                BorderColor = Color.FromHex("#DC5C5B"),
                HeightRequest = 40
            };
            button.Clicked += (sender, e) =>
            {
                // The flag is set before the dialog opens, so repeated taps add no further
                // dialogs. Only the "no" callback resets it. After "yes" the page is popped.
                if (_isCilckDelete == false)
                {
                    _isCilckDelete = true;
                    CustomAlertDialog.Instance.ShowCustomDialog(this, DeleteContact, () => { _isCilckDelete = false; },
                        AppResource.提示, AppResource.是, AppResource.否,
                        AppResource.确定要删除该联系人_, false);
                }
            };
            return button;
        }
        private void DeleteContact()
        {
            // A soft delete: the record stays but is marked Deleted and hidden, with IsModify and
            // UpdateTime set, and is written with Update(…, false). Exceptions are not caught
            // here, unlike in ToolbarSave_Clicked.
            _contactInfo.Status = (int)ContactStatus.Deleted;
            _contactInfo.IsModify = true;
            _contactInfo.IsDisplay = false;
            _contactInfo.UpdateTime = DateTime.Now;
            _bllContact.Update(_contactInfo, false);
            // Returns to the previous page after the write.
            this.Navigation.PopAsync();
        }

        private void MailAddress_Click(string address)
        {
            if (PageNavigationHelper.CheckWhetherNavigation(Navigation, typeof(WriteEmailPage)))
            {
                Navigation.PushAsync(new WriteEmailPage(_contactInfo), true);
            }
        }

        private void PhoneNumber_OnClick(string phomeNumber)
        {
            // Passes the tapped number from one of the split phone rows.
            MakeTelephoneCalls.OpenPhone(phomeNumber);
        }

        /// <summary>
        ///     点击跳转至联系人添加/编辑页面
        /// </summary>
        private void ToolbarEdit_Clicked(object sender, EventArgs e)
        {
            if (!PageNavigationHelper.CheckWhetherNavigation(Navigation, typeof(ContactEdit)))
            {
                return;
            }
            // Opens the editor for this contact under its owning MailAccount.
            var page = new ContactEdit(_contactInfo.MailAccount, _contactInfo, true, true, false);
            // Cleared so OnAppearing rebuilds the content with any edits when this page shows
            // again.
            _isInitPage = false;
            Navigation.PushAsync(page, true);
        }
        private void ToolbarSave_Clicked(object sender, EventArgs e)
        {

            var isSuccess = true;
            try
            {
                // Brings a hidden contact back: Status 0, displayed, marked modified and
                // timestamped. This reverses what DeleteContact sets.
                _contactInfo.Status = 0;
                _contactInfo.IsModify = true;
                _contactInfo.IsDisplay = true;
                _contactInfo.UpdateTime = DateTime.Now;
                _bllContact.Update(_contactInfo, false);
            }
            catch (Exception)
            {
                isSuccess = false;
            }

            // Pops only when Update did not throw. Otherwise a failure message is shown and the
            // page stays open.
            if (isSuccess)
            {
                Navigation.PopAsync(true);
            }
            else
            {
                HUD.Instance.Show(AppResource.保存失败, false);
            }
        }

        private DateTime GetRegTime()
        {
            try
            {
                // A stored time later than MinValue plus one year is returned as is, without any
                // certificate lookup.
                if (_contactInfo.RegTime > DateTime.MinValue.AddYears(1))
                {
                    return _contactInfo.RegTime;
                }
                var lst = BusinessFactory.GetInstance<CertPublicKeyBLL>().GetAllCertsNotExpire(_contactInfo.MailAddress);
                // A null list makes this comparison false. The foreach then throws, the catch
                // swallows it, and DateTime.MinValue is returned.
                if (lst?.Count <= 0)
                {
                    return DateTime.MinValue;
                }
                // Returns the NotBefore time, in local time, of the first non-expired certificate
                // whose SHA-256-hashed authority key id is in
                // BranenorIssueIntermediasAuthorityKeys. The list order decides which one that is.
                foreach (var item in lst)
                {
                    var cert = (new X509CertificateParser()).ReadCertificate(item.Raw);
                    var authorityKeyId = CertificateUtil.GetAuthrityKeyID(cert);
                    if (BranenorClientRoots.BranenorIssueIntermediasAuthorityKeys.Contains(PKIHelper.ComputeHash(authorityKeyId, "sha_256")))
                    {
                        return cert.NotBefore.ToLocalTime();
                    }
                }

                // No matching certificate leaves the registration time unknown. The header then
                // omits the "Since" line.
                return DateTime.MinValue;
            }
            catch (Exception)
            {
            }
            return DateTime.MinValue;
        }

       
         /// <summary>
         /// 签名证书详情
         /// </summary>
         /// <param name="signPkCert">签名证书</param>
         /// <param name="certLevelDescriptionLabel">证书级别描述标签</param>
         /// <param name="isVP">是否存在V5证书</param>
        private void SignDetailDescription(SignCertPublicKeyInfo signPkCert, Label certLevelDescriptionLabel, bool isVP)
        {
             // Returns early if the label already has text, so a filled label is never
             // overwritten.
             if (!string.IsNullOrWhiteSpace(certLevelDescriptionLabel.Text))
             {
                 return;
             }
             string commonName = string.Empty;
             string organizationName = string.Empty;
             string organizationUnitName = string.Empty;
             CertAlgType algType = CertAlgType.Null;
             // Subject fields and the algorithm are read only for levels above 0. Level 0 leaves
             // the names empty and algType as Null.
             if (signPkCert.CertLevel > 0)
             {
                 X509Certificate cert = new X509CertificateParser().ReadCertificate(new System.IO.MemoryStream(signPkCert.Raw));
                 Dictionary<string, string> dicCertSubject = CertificateUtil.AnalysisCertificateSubject(cert);
                 var meCertLevel = CertificateUtil.GetBraneNorLevel(cert, out algType);
                 MailCertHelper.ResolveCertFields(dicCertSubject, meCertLevel, out commonName, out organizationName, out organizationUnitName);
             }
             // SM2 takes priority over V5, so an SM2 certificate with V5 present gives "sm2". A
             // non-SM2 certificate gives "vp" only when isVP is true, and "" otherwise.
             var algorithmImgHint = algType == CertAlgType.SM2 ? "sm2" : isVP? "vp":"";
             certLevelDescriptionLabel.Text =
                 MailCertHelper.GetCertLevelDescription(signPkCert.CertLevel, organizationName, commonName,
                     organizationUnitName, algorithmImgHint);
         }


        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Later appearances keep the existing content unless ToolbarEdit_Clicked has cleared
            // the flag.
            if (_isInitPage)
            {
                return;
            }
            // The flag is set before InitPage runs.
            _isInitPage = true;
            System.Diagnostics.Stopwatch dateTime = new System.Diagnostics.Stopwatch();
            dateTime.Start();
            InitPage();
            dateTime.Stop();
        }
    }
}
