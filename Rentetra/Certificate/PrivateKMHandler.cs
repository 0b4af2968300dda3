/*
 * Obtains missing encryption and signing certificates for one mail account from a private
 * key-management (KM) service. The constructor records which certificates are needed. Start
 * fetches KM private keys through RequestPrivateKey, whose results HandlePrivateKeyResult turns
 * into entries in _needCertModels. Start may then add an SM2 signing CSR and sends everything in
 * one certificate request. If the server asks for a protection password, a dialog is shown, and
 * RequestEncryptCertWithPassword later repeats the request from the state Start stored.
 * HandleCerts installs each returned PFX and clears the matching need flag; once no flag remains
 * set, it runs the success notifications.
 */
using System;
using Branenor.Portable.Model;
using Rentetra.SDK.Model.Result;
using Rentetra.SDK.Model.NewCert;
using System.Collections.Generic;
using Branenor.Portable.Common.Enum;
using Rentetra.SDK.Model;
using System.Linq;
using Rentetra.SDK.Request.NewCert;
using Branenor.Portable.Business;
using Rentetra.SDK.Enum;
using Branenor.Server.Service;
using Branenor.Server.KM;
using System.Threading.Tasks;
using Branenor.Portable.Helper;
using Rentetra.Helper;
using Rentetra.Dependencies;
using Branenor.Portable.ViewModel;
using Xamarin.Forms;

namespace Rentetra.Certificate
{
    /// <summary>
    /// 无证书情况下，负责私有km的证书请求
    /// </summary>
    public class PrivateKMHandler : LogBuilder, IKMHandler
    {
        /// <summary>
        /// KM data handed to Start; its CurLicense supplies the kvc and license id, and its
        /// per-algorithm status strings decide which KM operations are called.
        /// </summary>
        private KMInfoResult _kmInfo;

        private MailAccountInfo _mailAccountInfo;

        /// <summary>
        /// The v1 RSA signing certificate; its serial number and the signature data built from it
        /// accompany every KM and certificate request, including the password retry.
        /// </summary>
        private CertificateInfo _v1RsaSignCert;

        /// <summary>
        /// Certificate requests collected by HandlePrivateKeyResult and the SM2 sign step, then
        /// sent as needCerts both in the first request and in the password retry, so it must be
        /// filled before RequestEncryptCert runs.
        /// </summary>
        private List<NeedCertModel> _needCertModels;

        private List<string> defaultSerialNumbers;

        /// <summary>
        /// Key verification value of the current license: stamped on KM-backed encrypt requests,
        /// compared with each returned private-mode certificate's Kvc, and used to decrypt the KM
        /// private keys before installation.
        /// </summary>
        private string _kvc = string.Empty;

        /// <summary>
        /// Private keys returned by KM across all calls; HandleCerts finds the key for a returned
        /// certificate by matching kid with the certificate's KeyID.
        /// </summary>
        private List<PrivateKeyInfo> _privateKeyInfos;

        /// <summary>
        /// Need flags copied from the detection result; HandleCerts clears a flag after a
        /// successful install of that kind, and the success handling runs only when all five are
        /// false.
        /// </summary>
        private bool _needSm2EncryptCert;
        private bool _needSm2SignCert;
        private bool _needRsaEncryptCert;
        private bool _needPrivateRsaCert;
        private bool _needPrivateSm2Cert;

        /// <summary>
        /// Set by Start only after every required private-key request returned keys; it stays false
        /// whenever Start returned early.
        /// </summary>
        public bool isGetPrivateKeySucess;

        /// <summary>
        /// License whose URL serves the KM calls; once chosen it is reused for the later
        /// algorithm's request, and its Id is sent as licenseId with the certificate request.
        /// </summary>
        private KMLicense _license;

        /// <summary>
        /// Key pair generated locally for the SM2 signing CSR; its private key is later combined
        /// with the signed certificate the server returns.
        /// </summary>
        private KeyPairGeneraterModel _sm2SignKeyPairModel;

        /// <summary>
        /// Only records which certificates are missing; the lists and account state are set up
        /// later by Start.
        /// </summary>
        public PrivateKMHandler(DetectCertResult detectCertResult)
        {
            this._needRsaEncryptCert = detectCertResult.NeedRsaEncryptCert;
            this._needSm2EncryptCert = detectCertResult.NeedSm2EncryptCert;
            this._needSm2SignCert = detectCertResult.NeedSm2SignCert;
            this._needPrivateRsaCert = detectCertResult.NeedPrivateRsaCert;
            this._needPrivateSm2Cert = detectCertResult.NeedPrivateSm2Cert;
        }

        /// <summary>
        /// Runs the whole sequence; it returns silently when nothing is needed or when a required
        /// private-key request yields null, in which case no certificate request is sent.
        /// </summary>
        public void Start(MailAccountInfo mailAccountInfo, CertificateInfo v1RsaSignCert, KMInfoResult kmInfo)
        {
            //无使用km的情况
            if (!_needRsaEncryptCert && !_needSm2EncryptCert && !_needSm2SignCert 
                && !_needPrivateRsaCert && !_needPrivateSm2Cert) 
            {
                return;
            }

            // The lists are created here, so HandleCerts and RequestEncryptCertWithPassword depend
            // on Start having reached this point.
            this._needCertModels = new List<NeedCertModel>();
            _privateKeyInfos = new List<PrivateKeyInfo>();

            this._mailAccountInfo = mailAccountInfo;
            this._v1RsaSignCert = v1RsaSignCert;
            this._kmInfo = kmInfo;
            this._kvc = kmInfo.CurLicense.Kvc;

            AddLogTitle("【启动私有KM流程】" + _mailAccountInfo.MailAccount + ", 算法为：" + _mailAccountInfo.AlgType.ToString());

            // RSA keys are requested before SM2, so a license selected during the RSA request is
            // carried over to the SM2 request through _license.
            if (_needPrivateRsaCert)
            {
                var rsaPrivatInfos = RequestPrivateKey(kmInfo, mailAccountInfo.MailAccount, CertAlgType.RSA);
                if (rsaPrivatInfos == null)
                {
                    return;
                }

                _privateKeyInfos.AddRange(rsaPrivatInfos);
            }

            if (_needPrivateSm2Cert)
            {
                var sm2PrivatInfos = RequestPrivateKey(kmInfo, mailAccountInfo.MailAccount, CertAlgType.SM2);
                if (sm2PrivatInfos == null)
                {
                    return;
                }

                _privateKeyInfos.AddRange(sm2PrivatInfos);
            }

            isGetPrivateKeySucess = true;

            // The SM2 signing key is generated on the device rather than by KM, so its CSR goes
            // out with an empty kvc.
            if (mailAccountInfo.AlgType == CertAlgType.SM2 && _needSm2SignCert) 
            {
                _sm2SignKeyPairModel = ServerCertUtil.GenerateKeyPairModel(CertAlgType.SM2);
                _needCertModels.Add(new NeedCertModel 
                    {
                        algorithm = "sm2",
                        csr = _sm2SignKeyPairModel.CSR,
                        kvc = "",
                        type = "sign"
                    });
            }

            var needProtectPassword = false;
            var result = RequestEncryptCert(mailAccountInfo, v1RsaSignCert, mailAccountInfo.AlgType, out needProtectPassword);

            // Set only when the server replied NeedProtectPassword; the dialog receives this
            // handler so that the retry can use the state stored above.
            if (needProtectPassword)
            {
                AddLog("等待用户输入证书保护密码");
                CertProtectPwdUtil.ShowCertPasswordDialog(mailAccountInfo.MailAccount, this);
            }
        }

        /// <summary>
        /// Picks KM operations by license and status. With no license id and status "create" it
        /// uses op 1; with status "update" it uses op 2 followed by op 4; otherwise only op 4 runs.
        /// Results are combined into one list, and null is returned when nothing was obtained.
        /// Example: status "update" with a bound license adds the op 2 keys and then the op 4 keys,
        /// but an op 2 failure returns null before op 4 is tried.
        /// </summary>
        private List<PrivateKeyInfo> RequestPrivateKey(KMInfoResult kmInfo, string mailAccount, CertAlgType algType)
        {
            var curLicense = kmInfo.CurLicense;
            // Status string of the requested algorithm, compared below with "create" and "update".
            var needUpdateStatus = algType == CertAlgType.SM2 ? kmInfo.Sm2Status : kmInfo.RsaStatus;
            // One uuid per call, shared by every KM request this call makes.
            var uuid = Guid.NewGuid().ToString();
            var signData = ServerCertUtil.GenerateKMSignData(mailAccount, _v1RsaSignCert);

            var requestModel = new PrivateKmRequest
            {
                email = mailAccount,
                key_type = algType == CertAlgType.SM2 ? "sm2" : "rsa",
                uuid = uuid,
                op_type = 4,
                kvc = curLicense.Kvc,
                verify_data = signData
            };

            AddLog("正在向KM请求私钥，" + needUpdateStatus + " " + algType.ToString());

            var errorMsg = string.Empty;
            if (string.IsNullOrEmpty(curLicense.LicenseId) && "create" == needUpdateStatus)
            {
                //放在第1个license中，默认取第一个token
                if (kmInfo.CurLicense.LicenseId == null)
                {
                    //新组装km时，需要一个个尝试向improviser请求
                    if (this._license == null)
                    {
                        // Licenses are tried in list order; the first whose KM answers with keys
                        // becomes _license. Failed attempts add nothing to _needCertModels,
                        // because HandlePrivateKeyResult returns before adding.
                        foreach (var license in kmInfo.licenses)
                        {
                            requestModel.op_type = 1;
                            var privateKeyInfoResponse = PrivateKmService.GetPrivateKeyInfoFromKM(license.Url, requestModel, out errorMsg);

                            if (this.HandlePrivateKeyResult(privateKeyInfoResponse, errorMsg, requestModel.op_type, algType))
                            {
                                this._license = license;
                                return privateKeyInfoResponse.Keys;
                            }
                        }

                        // Reached when every license failed or the list is empty.
                        return null;
                    }
                    else
                    {
                        // If this request on the reused license fails, control continues to the op
                        // 4 request below on the same license.
                        requestModel.op_type = 1;
                        var privateKeyInfoResponse = PrivateKmService.GetPrivateKeyInfoFromKM(this._license.Url, requestModel, out errorMsg);

                        if (this.HandlePrivateKeyResult(privateKeyInfoResponse, errorMsg, requestModel.op_type, algType))
                        {
                            return privateKeyInfoResponse.Keys;
                        }
                    }
                }
                else
                {
                    this._license = kmInfo.licenses.FirstOrDefault(l => l.Id == curLicense.LicenseId);
                    requestModel.op_type = 1;
                    var privateKeyInfoResponse = PrivateKmService.GetPrivateKeyInfoFromKM(this._license.Url, requestModel, out errorMsg);

                    if (this.HandlePrivateKeyResult(privateKeyInfoResponse, errorMsg, requestModel.op_type, algType))
                    {
                        return privateKeyInfoResponse.Keys;
                    }

                    return null;
                }
            }

            // Reached for an already bound license or for statuses other than "create"; binds the
            // license whose Id matches the current one when none was chosen earlier.
            if (this._license == null)
            {
                this._license = kmInfo.licenses.FirstOrDefault(l => l.Id == curLicense.LicenseId);
            }
                
            var keyModels = new List<PrivateKeyInfo>();
            if ("update" == needUpdateStatus)
            {
                // For "update", KM first issues replacement keys with op 2; failure aborts the
                // whole call with null.
                requestModel.op_type = 2;
                var privateKeyInfoResponse = PrivateKmService.GetPrivateKeyInfoFromKM(this._license.Url, requestModel, out errorMsg);
                if (!this.HandlePrivateKeyResult(privateKeyInfoResponse, errorMsg, requestModel.op_type, algType))
                {
                    return null;
                }

                keyModels.AddRange(privateKeyInfoResponse.Keys);
            }
            
            // Op 4 always follows; its failure is logged but does not discard keys already
            // gathered from op 2.
            requestModel.op_type = 4;
            var privateKeyInfoResponse2 = PrivateKmService.GetPrivateKeyInfoFromKM(this._license.Url, requestModel, out errorMsg);
            if (this.HandlePrivateKeyResult(privateKeyInfoResponse2, errorMsg, requestModel.op_type, algType))
            {
                keyModels.AddRange(privateKeyInfoResponse2.Keys);
            }

            if (keyModels.Count > 0)
            {
                return keyModels;
            }

            return null;
        }

        /// <summary>
        /// Validates a KM reply and records what to request. Ops 1 and 2 add one encrypt entry
        /// carrying the first key's csr and kid. Op 4 adds one entry per returned key, with kid but
        /// no csr. Example: an op 4 reply with three keys adds three encrypt entries.
        /// </summary>
        private bool HandlePrivateKeyResult(PrivateKmResponse response, string errorMsg, int op_Type, CertAlgType algType)
        {
            if (response == null) 
            {
                AddLog("请求KM失败, 错误信息：" + errorMsg);
                return false;
            }

            // A status of "0" is the only value treated as success.
            if (response.status != "0")
            {
                AddLog("获取KM私钥失败，错误码：" + response.status + "; 错误信息：" + response.msg);
                return false;
            }

            if (response.Keys == null || response.Keys.Count == 0)
            {
                AddLog("获取KM私钥失败，证书数据为空");
                return false;
            }

            if (op_Type == 1 || op_Type == 2)
            {
                this._needCertModels.Add(new NeedCertModel
                {
                    algorithm = algType == CertAlgType.SM2 ? "sm2" : "rsa",
                    type = "encrypt",
                    csr = response.Keys[0].csr,
                    keyId = response.Keys[0].kid,
                    kvc = _kvc
                });
            }
            else
            {
                foreach (var keyInfo in response.Keys)
                {
                    this._needCertModels.Add(new NeedCertModel
                        {
                            algorithm = algType == CertAlgType.SM2 ? "sm2" : "rsa",
                            type = "encrypt",
                            keyId = keyInfo.kid,
                            kvc = _kvc
                        });
                }
            }

            return true;
        }

        /// <summary>
        /// 申请证书
        /// </summary>
        private bool RequestEncryptCert(MailAccountInfo mailAccountInfo, CertificateInfo v1RsaSignCert, CertAlgType certAlgType, out bool needProtectPassword)
        {
            // The out flag stays false unless the server explicitly asks for a protection
            // password; any other failure just returns false.
            needProtectPassword = false;
            //请求邮箱账号
            var mailAccount = mailAccountInfo.MailAccount;

            //请求证书的公钥密码
            var pfxPassword = string.Empty;
            // Random PFX password requested from the server with argument 16; the same value is
            // handed to HandleCerts so the returned public-mode PFX files can be opened.
            var securityPassword = ServerCertUtil.GeneratePfxPassword(16);
            //v1的序列号
            var signSerialNum = v1RsaSignCert.SerialNumber;
            //生成数据签名
            string dataSourceSign, mergeSourceSign;
            // If the signature data cannot be built, nothing is sent.
            if (!ServerCertUtil.GenerateSignData(mailAccount, v1RsaSignCert, out dataSourceSign, out mergeSourceSign))
            {
                AddLog("生成签名数据出错");
                return false;
            }

            //构造请求体
            var model = new V1CertPrivateGetRequest
            {
                password = pfxPassword,
                sign = dataSourceSign,
                mergeSign = mergeSourceSign,
                signsn = signSerialNum,
                needCerts = _needCertModels,
                licenseId = _license?.Id,
                pfxPassword = securityPassword
            };

            AddLog("正在请求证书");

            //发送请求
            var response = CertNewService.GetPrivateKMCert(mailAccount, model);

            //解析响应结果
            var result = HandleResponse(response);

            if (result != CertSignStatusEnum.Success)
            {
                // The response may be null here, because HandleResponse also fails on a null
                // response.
                if (response != null && response.Result == CertSignStatusEnum.NeedProtectPassword)
                {
                    needProtectPassword = true;
                }

                return false;
            }

            // Installation only starts once HandleResponse has confirmed a non-empty certificate
            // list.
            return HandleCerts(mailAccountInfo, response.CertModels, securityPassword, certAlgType);
        }

        /// <summary>
        /// 带密码的申请证书
        /// </summary>
        public CertSignStatusEnum RequestEncryptCertWithPassword(string protctedPassword)
        {
            // Repeats the certificate request from the account, v1 certificate, need list and
            // license stored by Start, with a fresh PFX password. A failing server status is
            // returned unchanged, so the caller can tell ProtectPasswordError or Locked apart from
            // a plain failure.
            var result = CertSignStatusEnum.Faild;
            var mailAccount = this._mailAccountInfo.MailAccount;

            var pwd = string.Empty;
            var securityPassword = ServerCertUtil.GeneratePfxPassword(16);
            var signSerialNum = this._v1RsaSignCert.SerialNumber;

            string dataSourceSign, mergeSourceSign;
            if (!ServerCertUtil.GenerateSignData(mailAccount, this._v1RsaSignCert, out dataSourceSign, out mergeSourceSign))
            {
                this.AddLog("生成签名数据出错");
                return CertSignStatusEnum.Faild;
            }

            //构造请求体
            var model = new V1CertPrivateGetRequest
            {
                password = pwd,
                sign = dataSourceSign,
                mergeSign = mergeSourceSign,
                signsn = signSerialNum,

                needCerts = _needCertModels,
                licenseId = this._license?.Id,
                pfxPassword = securityPassword
            };

            var response = CertNewService.GetPrivateKMCert(mailAccount, model);
            result = HandleResponse(response);
            if (result != CertSignStatusEnum.Success)
            {
                return result;
            }

            // Installs with hasSetProtectPassword false, using the account's own algorithm as the
            // logged algorithm.
            this.HandleCerts(_mailAccountInfo, response.CertModels, securityPassword, _mailAccountInfo.AlgType, false);

            //请求成功后，移除字典
            CertProtectPwdUtil.RemoveFromDialogEventDict(mailAccount);
            return CertSignStatusEnum.Success;
        }

        /// <summary>
        /// Maps a reply to a status: a null reply or any ErrorMsg gives Faild. Otherwise the server
        /// Result is returned, with known failure states logged. Success carrying an empty
        /// certificate list is downgraded to Faild.
        /// </summary>
        private CertSignStatusEnum HandleResponse(GetCertsResponse response)
        {
            if (response == null || response.ErrorMsg != null)
            {
                AddLog("请求证书结果: response为空; 错误信息:" + response?.ErrorMsg);
                return CertSignStatusEnum.Faild;
            }

            if (response.Result == CertSignStatusEnum.NeedProtectPassword)
            {
                AddLog("请求证书结果: 需要保护密码");
            }

            if (response.Result == CertSignStatusEnum.ProtectPasswordError)
            {
                AddLog("请求证书结果: 证书保护密码错误");
            }

            if (response.Result == CertSignStatusEnum.Locked)
            {
                AddLog("请求证书结果: 错误过多锁定");
            }

            if (response.Result == CertSignStatusEnum.PackError)
            {
                AddLog("请求证书结果: 证书合成错误");
            }

            if (response.Result == CertSignStatusEnum.Success)
            {
                if (response.CertModels == null || response.CertModels.Count == 0)
                {
                    AddLog("请求证书结果: CertModels为空");
                    return CertSignStatusEnum.Faild;
                }

                //删除邮箱账号本地缓存的证书请求参数
                BusinessFactory.GetInstance<RequestCertParamBLL>().DeletePrivateKMParam(this._mailAccountInfo.MailAccount);

                AddLog("请求证书结果成功");
            }

            return response.Result;
        }

        /// <summary>
        /// Installs every returned certificate and clears the need flag for each successful
        /// install. One certificate's failure is logged and skipped without stopping the others.
        /// The method returns false only when the account is unknown or no default encryption
        /// certificate was sent; otherwise it returns true even if some installs failed.
        /// </summary>
        private bool HandleCerts(MailAccountInfo mailAccountInfo, IList<CertPFXModel> pfxCerts, string publicCertPfxPassword, CertAlgType algType, bool hasSetProtectPassword = false)
        {
            var mailAccount = mailAccountInfo.MailAccount;
            var accountInfo = BusinessFactory.GetInstance<MailAccountBLL>().GetByAccount(mailAccount);
            if (accountInfo == null) 
            {
                return false;
            }

            // Serial numbers of the newest valid RSA and SM2 encryption certificates, at most one
            // of each.
            var defaultEncryptCert = GetDefaultEncryptCert(pfxCerts);
            // The batch counts as KM as soon as any certificate is in private mode; in that case
            // the locally stored public keys of the account are deleted before installing.
            var isKM = this.IsKM(pfxCerts.ToList());
            //返回的证书列表无默认的加密证书,则不处理该证书
            if (defaultEncryptCert.Count == 0)
            {
                AddLog("服务端未下发默认加密证书");
                return false;
            }

            //加入使用km后，判断邮箱是否为km，如果是，则重置address_book表
            if (isKM)
            {
                MailCertHelper.DeletePublicKeyByAccount(mailAccount);
            }

            foreach (var cert in pfxCerts)
            {
                var certStatus = ServerCertUtil.GetStatusType(cert.Status);
                // A missing or non-"sm2" algorithm is treated as RSA.
                var certAlgType = cert.AlgorithmRsa?.ToLower() == "sm2" ? CertAlgType.SM2 : CertAlgType.RSA;
                if ("private" == cert.keyMode)
                {
                    //km安装私钥证书
                    if (_kvc != cert.Kvc) 
                    {
                        continue;
                    }

                    var privateKey = this._privateKeyInfos.FirstOrDefault(k => k.kid == cert.KeyID);

                    if (privateKey == null)
                    {
                        AddLog("未找到对应的私钥");
                        continue;
                    }

                    try
                    {
                        // The KM key is decrypted with the kvc, and the certificate is then
                        // protected with a new random password rather than the one sent to the
                        // server.
                        var decryptSk = privateKey.DecryptPrivateKey(_kvc);
                        var newProtectedPassword = ServerCertUtil.GeneratePfxPassword(16);
                        // Marks whether this certificate is the newest valid one of its algorithm.
                        var isIncomingPrivateCert = defaultEncryptCert.Contains(cert.SerialNo);
                        var installFlag = ServerCertInstaller.InstallPrivateKMCert(mailAccount, cert.PFX, newProtectedPassword, decryptSk, certAlgType, isIncomingPrivateCert, certStatus);

                        if (installFlag)
                        {
                            if (certAlgType == CertAlgType.RSA) {
                                this._needPrivateRsaCert = false;
                            }

                            if (certAlgType == CertAlgType.SM2)
                            {
                                this._needPrivateSm2Cert = false;
                            }
                        }
                    }
                    catch (Exception exp)
                    {
                        AddLog(certAlgType.ToString() + "安装KM加密证书出错：" + exp.Message + ";" + exp.StackTrace);
                        continue;
                    }
                }
                else
                {
                    // Public-mode encryption certificates are opened with the PFX password sent in
                    // the request.
                    if (!cert.IsSignCert)
                    {
                        try
                        {
                            var isDefaultCert = defaultEncryptCert.Contains(cert.SerialNo);
                            var installFlag = ServerCertInstaller.InstallEncryptCert(mailAccount,
                                                  cert.PFX,
                                                  publicCertPfxPassword,
                                                  certAlgType,
                                                  certStatus,
                                                  hasSetProtectPassword,
                                                  true, isDefaultCert, !isKM);

                            if (installFlag)
                            {
                                if (certAlgType == CertAlgType.RSA) {
                                    this._needRsaEncryptCert = false;
                                }
                                if (certAlgType == CertAlgType.SM2) {
                                    this._needSm2EncryptCert = false;
                                }
                            }
                        }
                        catch (Exception exp)
                        {
                            this.AddLog(algType.ToString() + "安装加密证书出错：" + exp.Message + ";" + exp.StackTrace);
                            continue;
                        }
                    }

                    // The SM2 signing certificate is matched by an exact lowercase "sm2", unlike
                    // the case-insensitive algorithm check above.
                    if (cert.IsSignCert && "sm2" == cert.AlgorithmRsa) 
                    {
                        // Installation needs the private key generated in Start; without it the
                        // certificate is skipped.
                        if (this._sm2SignKeyPairModel == null || string.IsNullOrEmpty(this._sm2SignKeyPairModel.PrivateKey))
                        {
                            AddLog(algType.ToString() + "SM2签名证书未生成私钥");
                            continue;
                        }

                        try
                        {
                            var pfxPassword = ServerCertUtil.GeneratePfxPassword(0);
                            var privateKey = this._sm2SignKeyPairModel.PrivateKey;
                            var installFalg = ServerCertInstaller.InstallSignCert(mailAccount, cert.PFX, pfxPassword, privateKey, certAlgType, certStatus, hasSetProtectPassword, true);
                            if (installFalg) {
                                this._needSm2SignCert = false;
                            }
                        }
                        catch (Exception exp)
                        {
                            this.AddLog(algType.ToString() + "安装签名证书出错：" + exp.Message + ";" + exp.StackTrace);
                            continue;
                        }

                        _needSm2SignCert = false;
                    }
                }
            }

            // The success handling runs only when all five flags are false, including flags
            // cleared by an earlier call on this same handler.
            if (!_needSm2EncryptCert && !_needSm2SignCert && !_needRsaEncryptCert && !_needPrivateRsaCert && !_needPrivateSm2Cert) 
            {
                HandleInstallCertSuccess(mailAccount, algType);
            }

            return true;
        }

        private bool CheckIsAllowDecrypt(CertPFXModel pfx, IList<CertPFXModel> pfxs)
        {
            if (pfxs == null)
            {
                return true;
            }

            if (pfxs.Count == 0)
            {
                return true;
            }

            return pfxs.First(p => p.NotBefore > pfx.NotBefore && p.Status == CertStatus.Valid) != null;

        }

        /// <summary>
        /// 获取默认加密证书
        /// </summary>
        /// <returns>The default encrypt cert.</returns>
        /// <param name="pfxs">Pfxs.</param>
        private List<string> GetDefaultEncryptCert(IList<CertPFXModel> pfxs)
        {
            // Sorts the certificates newest NotBefore first, then takes the first valid
            // certificate per algorithm. It looks at private-mode certificates when any exist and
            // at public-mode ones otherwise. Example: with two valid private RSA certificates, the
            // one with the later NotBefore is chosen, and public ones are ignored. Null or empty
            // input yields an empty list.
            var result = new List<string>();
            if (pfxs == null)
            {
                return result;
            }

            if (pfxs.Count == 0)
            {
                return result;
            }

            //取最大的生效时间
            var filter = pfxs.OrderByDescending(p => p.NotBefore).ToList();

            List<CertPFXModel> defaultRsaEncrptCert = null;
            List<CertPFXModel> defaultSm2EncrptCert = null;

            if (this.IsKM(filter))
            {
                // Any algorithm other than "sm2", including a null one, counts as RSA here.
                defaultRsaEncrptCert = filter.FindAll(p => p.keyMode == "private" && p.AlgorithmRsa?.ToLower() != "sm2" && p.Status == CertStatus.Valid);
                defaultSm2EncrptCert = filter.FindAll(p => p.keyMode == "private" && p.AlgorithmRsa?.ToLower() == "sm2" && p.Status == CertStatus.Valid);
            }
            else
            {
                defaultRsaEncrptCert = filter.FindAll(p => p.keyMode == "public" && p.AlgorithmRsa?.ToLower() != "sm2" && p.Status == CertStatus.Valid);
                defaultSm2EncrptCert = filter.FindAll(p => p.keyMode == "public" && p.AlgorithmRsa?.ToLower() == "sm2" && p.Status == CertStatus.Valid);
            }

            if (defaultRsaEncrptCert != null && defaultRsaEncrptCert.Count > 0)
            {
                result.Add(defaultRsaEncrptCert[0].SerialNo);
            }

            if (defaultSm2EncrptCert != null && defaultSm2EncrptCert.Count > 0)
            {
                result.Add(defaultSm2EncrptCert[0].SerialNo);
            }

            return result;
        }

        /// <summary>
        /// 判断客户端是否使用过km
        ///   是：判断条件为返回的结果中，包含私钥的证书
        /// </summary>
        /// <param name="pfxs">Pfxs.</param>
        private bool IsKM(List<CertPFXModel> pfxs)
        {
            // True when at least one certificate is in private mode.
            return pfxs.Exists(p => p.keyMode == "private");
        }

        /// <summary>
        /// 处理证书成功安装
        /// </summary>
        /// <param name="mailAccount"></param>
        void HandleInstallCertSuccess(string mailAccount, CertAlgType algType)
        {

            // For a V1 account that is present and not being deleted, a HUD is shown, and for RSA
            // a notice is sent as well. The method returns early when the blacklist check fails.
            // Otherwise, including when the account is not in the collection, the follow-up work
            // below runs.
            var model = Comm.CurrentApp.MailAccountModelCollection.FirstOrDefault(t => t.MailAccount == mailAccount);
            if (model != null && !model.IsDeleting)
            {
                if (model.IsUseV1)
                {
                    HUD.Instance.Show(mailAccount + "\r\n" + Branenor.Portable.Res.AppResource.加密组件初始化成功, true);
                    if (algType == CertAlgType.RSA) 
                    {
                        var noticeHelper = new CertInstalledNoticeHelper();
                        noticeHelper.SendNotice(mailAccount, algType);
                    }
                }

                if (!new SecurityHelper().CheckAccountBlackList(false))
                {
                    return;
                }
            }

            // The identity-certificate check runs on a thread-pool task, so this method does not
            // wait for it.
            Task.Run(() =>
            {
                var requestor = new IdentityCertRequestor(mailAccount, algType, null);
                requestor.CheckIdentityCert();
            });

            // Messages notify subscribers that certificates were installed; the last one carries
            // the algorithm.
            MessagingCenter.Send<object>(new object(), "WriteMailCerInit");

            MessagingCenter.Send<object>(new object(), "AddCertWithInitCertBeginResolve");
            MessagingCenter.Send<object, CertAlgType>(new object(), "CertInstallSuccess", algType);

            // Server-side mail settings are uploaded after the notifications are sent.
            UploadMailSettingHelper.UploadServerSet(mailAccount);
        }
    }
}
