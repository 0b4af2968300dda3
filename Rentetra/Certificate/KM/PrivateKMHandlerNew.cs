/*
 * Requests and installs a mail account's encryption and signing certificates through a private
 * key-management (KM) server and a certificate service. Start reads the need flags from the
 * detection result and asks the KM server for a CSR for each private algorithm. When the account
 * uses SM2 and needs a signing certificate, it also generates an SM2 key pair locally, then sends
 * all CSRs in one certificate request. HandleResponse checks the reply and HandleCerts installs
 * each returned PFX, clearing the matching need flag. If the service asks for a protection
 * password, a dialog is shown and RequestEncryptCertWithPassword later repeats the request from
 * the state Start stored.
 */
using Branenor.Portable.Business;
using Branenor.Portable.Common.Enum;
using Branenor.Portable.ViewModel;
using Branenor.Portable.Dependencies;
using Branenor.Portable.Model;
using Branenor.Portable.PKI;
using Branenor.Server;
using Branenor.Server.KM;
using Branenor.Server.Service;
using Rentetra.SDK.Enum;
using Rentetra.SDK.Model;
using Rentetra.SDK.Model.NewCert;
using Rentetra.SDK.Model.Result;
using Rentetra.SDK.Request.NewCert;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Rentetra.Certificate.KM
{
    /// <summary>
    /// Instance state is filled by Start and read again by RequestEncryptCertWithPassword and
    /// HandleCerts, so Start must run first on the same instance.
    /// </summary>
    public class PrivateKMHandlerNew : LogBuilder, IKMHandler
    {
        private MailAccountInfo _mailAccountInfo;
        private CertificateInfo _v1RsaSignCert;
        /// <summary>
        /// Copied from the current license in Start and placed into every KM CSR model built by
        /// HandlePrivateKmCsrResult.
        /// </summary>
        private string _kvc = string.Empty;
        /// <summary>
        /// Certificate requests gathered in Start; kept so the password retry sends exactly the
        /// same set.
        /// </summary>
        private List<NeedCertModel> _needCertModels;
        private List<string> defaultSerialNumbers;

        /// <summary>
        /// The five need flags start from the detection result and are cleared in HandleCerts as
        /// each kind installs; success handling runs only once all five are false.
        /// </summary>
        private bool _needSm2EncryptCert;
        private bool _needSm2SignCert;
        private bool _needRsaEncryptCert;
        private bool _needPrivateRsaCert;
        private bool _needPrivateSm2Cert;
        /// <summary>
        /// License used for KM calls. RequestCsr sets it on the first successful lookup and reuses
        /// it for later algorithms, and HandleCerts takes its URL and caller credentials from it.
        /// </summary>
        private KMLicense _curlicense;
        /// <summary>
        /// Locally generated SM2 signing key pair; its CSR goes to the service and its private key
        /// is joined with the returned SM2 signing certificate in HandleCerts.
        /// </summary>
        private KeyPairGeneraterModel _sm2SignKeyPairModel;

        public PrivateKMHandlerNew(DetectCertResult detectCertResult)
        {
            _needRsaEncryptCert = detectCertResult.NeedRsaEncryptCert;
            _needSm2EncryptCert = detectCertResult.NeedSm2EncryptCert;
            _needSm2SignCert = detectCertResult.NeedSm2SignCert;
            _needPrivateRsaCert = detectCertResult.NeedPrivateRsaCert;
            _needPrivateSm2Cert = detectCertResult.NeedPrivateSm2Cert;
        }

        public void Start(MailAccountInfo mailAccountInfo, CertificateInfo v1RsaSignCert, KMInfoResult kmInfo)
        {
            // Returns before any field is set, so the stored account, certificate and request list
            // stay unassigned on this path.
            if (!_needRsaEncryptCert && !_needSm2EncryptCert && !_needSm2SignCert && !_needPrivateRsaCert && !_needPrivateSm2Cert)
            {
                AddLogTitle("CheckServerCert检查，发现没有证书需要请求，直接返回");
                return;
            }
            _needCertModels = new List<NeedCertModel>();
            _mailAccountInfo = mailAccountInfo;
            _v1RsaSignCert = v1RsaSignCert;
            _kvc = kmInfo.CurLicense.Kvc;
            AddLogTitle($"【启动私有KM流程】{_mailAccountInfo.MailAccount}, 算法为：{_mailAccountInfo.AlgType}");
            // RSA is requested before SM2, so a license found during the RSA request is reused for
            // the SM2 one.
            if (_needPrivateRsaCert)
            {
                var m = RequestCsr(kmInfo, mailAccountInfo.MailAccount, CertAlgType.Rsa, "encrypt");
                if (m != null)
                {
                    _needCertModels.Add(m);
                }
            }
            if (_needPrivateSm2Cert)
            {
                var m = RequestCsr(kmInfo, mailAccountInfo.MailAccount, CertAlgType.Sm2, "encrypt");
                if (m != null)
                {
                    _needCertModels.Add(m);
                }
            }
            // The SM2 signing CSR comes from a local key pair, so its model has an empty kvc and
            // no key id, unlike the CSRs obtained from the KM server.
            if(mailAccountInfo.AlgType == CertAlgType.Sm2)
            {
                if (_needSm2SignCert)
                {
                    _sm2SignKeyPairModel = ServerCertUtil.GenerateKeyPairModel(CertAlgType.Sm2);
                    _needCertModels.Add(new NeedCertModel { algorithm = "sm2", csr = _sm2SignKeyPairModel.CSR, kvc = "", type = "sign" });
                }
            }
            // Random password the service is asked to protect public-mode PFXs with; HandleCerts
            // needs it to install them.
            string pfxPassword = "";
            // Returns null when signing data cannot be generated, in which case nothing is handled
            // or installed.
            var response = RequestEncryptCert(mailAccountInfo, v1RsaSignCert, _needCertModels, out pfxPassword);
            if (response != null)
            {
                PreHandleCerts(response, mailAccountInfo, pfxPassword);
            }
        }
        /// <summary>
        /// Shows the password dialog with this handler when the service needs a protection
        /// password, so the dialog can later call RequestEncryptCertWithPassword on the same state.
        /// </summary>
        private void PreHandleCerts(GetCertsResponse response, MailAccountInfo mailAccountInfo, string pfxPassword )
        {
            var status = HandleResponse(response);
            if (status != CertSignStatusEnum.Succeed)
            {
                if (response != null && response.Result == CertSignStatusEnum.NeedProtectedPassword)
                {
                    AddLog("等待用户输入证书保护密码");
                    CertProtectPwdUtil.ShowCertPasswordDialog(mailAccountInfo.MailAccount, this);
                }
            }
            // Runs whatever the status is; when CertModels is null, HandleCerts skips all
            // installation and returns true.
            HandleCerts(mailAccountInfo, response.CertModels, pfxPassword, mailAccountInfo.AlgType);
        }

        /// <summary>
        /// Builds one KM CSR request and picks the calls from the algorithm's status. "create" or a
        /// missing license id issue op_type 1, "update" issues op_type 2, and "get" skips the CSR.
        /// Returns a NeedCertModel, or null when the CSR result is unusable.
        /// </summary>
        private NeedCertModel RequestCsr(KMInfoResult kmInfo, string mailAccount, CertAlgType algType, string certType)
        {
            var curLicenseUsed = kmInfo.CurLicense;
            var reqStat = algType == CertAlgType.Sm2 ? kmInfo.Sm2Status : kmInfo.RsaStatus;
            string uuid = Guid.NewGuid().ToString();
            string verifyData= ServerCertUtil.GenerateKMSignData(mailAccount, _v1RsaSignCert);
            var algorithm = algType == CertAlgType.Sm2 ? "sm2" : "rsa";
            PrivateKmCsrRequest req = new PrivateKmCsrRequest
            {
                email = mailAccount,
                key_type = algorithm,
                uuid = uuid,
                op_type = 4,
                kvc = curLicenseUsed.Kvc,
                verify_data = verifyData
            };
            AddLog($"正在向KM请求私钥，{reqStat} {algType}");
            var errorMsg = string.Empty;
            PrivateKmCsrResponse response = new PrivateKmCsrResponse();
           
            // A new key is needed when no license id is recorded or the status is "create".
            if (string.IsNullOrEmpty(curLicenseUsed.LicenseId) || reqStat == "create")
            {
                // With no recorded license id, licenses are tried in list order until one answers
                // code 0, and that one is remembered. Example: with licenses A and B, if A fails
                // and B succeeds, _curlicense becomes B and the SM2 request goes straight to B.
                if (curLicenseUsed.LicenseId == null)
                {
                    if (_curlicense == null)
                    {
                        foreach (var license in kmInfo.licenses)
                        {
                            req.op_type = 1;
                            req.km_url = license.Url;
                            req.callerSerialNumber = license.KmSerialNo;
                            req.callerSignPrivateKey = license.KmPrivateKey;
                            var res = PrivateKmService.GetCsr(req, ref errorMsg);
                            if (res != null && res.code == 0)
                            {
                                _curlicense = license;
                                response = res;
                                break;
                            }
                        }
                    }
                    else
                    {
                        req.op_type = 1;
                        req.km_url = _curlicense.Url;
                        req.callerSerialNumber = _curlicense.KmSerialNo;
                        req.callerSignPrivateKey = _curlicense.KmPrivateKey;
                        response = PrivateKmService.GetCsr(req, ref errorMsg);
                    }
                }
                else
                {
                    // A recorded license id selects the license by matching Id.
                    _curlicense = kmInfo.licenses.FirstOrDefault(l => l.Id == curLicenseUsed.LicenseId);
                    req.op_type = 1;
                    req.km_url = _curlicense.Url;
                    req.callerSerialNumber = _curlicense.KmSerialNo;
                    req.callerSignPrivateKey = _curlicense.KmPrivateKey;
                    response = PrivateKmService.GetCsr(req, ref errorMsg);
                }
                
            }
            
            // Covers the "update" and "get" paths, where the create branch did not choose a
            // license.
            if (_curlicense == null)
            {
                _curlicense = kmInfo.licenses.FirstOrDefault(l => l.Id == curLicenseUsed.LicenseId);
            }

            if (_curlicense == null)
            {
                AddLog("私有Km当前使用的LicenseId有误");
            }

            // The update call replaces any earlier response, using the same email, uuid, kvc and
            // verify data with op_type 2.
            if (reqStat == "update")
            {
                req.op_type = 2;
                req.km_url = _curlicense.Url;
                req.callerSerialNumber = _curlicense.KmSerialNo;
                req.callerSignPrivateKey = _curlicense.KmPrivateKey;
                response = PrivateKmService.GetCsr(req, ref errorMsg);
            }
            // For "get", no CSR is needed. The model carries only algorithm and type, with no csr,
            // key id or kvc, and any response is ignored.
            if (reqStat == "get")
            {
                return new NeedCertModel { algorithm = algorithm, type = certType };
            }            
            return HandlePrivateKmCsrResult(response, errorMsg, algType);
        }

        /// <summary>
        /// Turns a KM CSR response into an encrypt request model. A null response, a nonzero code
        /// and missing data each log a reason and return null, which Start then leaves out of the
        /// request list.
        /// </summary>
        private NeedCertModel HandlePrivateKmCsrResult(PrivateKmCsrResponse response, string errorMsg, CertAlgType algType)
        {
            string prefixMsg = "从KM获取CSR失败";
            if (response == null)
            {
                AddLog(prefixMsg + ", 错误信息：" + errorMsg);
                return null;
            }
            if (response.code != 0)
            {
                AddLog(prefixMsg + "，错误码：" + response.code + "; 错误信息：" + response.msg);
                return null;
            }

            if (response.data == null)
            {
                AddLog(prefixMsg + "，数据为空");
                return null;
            }
            // Type is always "encrypt" here, whatever certType RequestCsr received.
            return new NeedCertModel { algorithm = algType == CertAlgType.Sm2 ? "sm2":"rsa", type = "encrypt", csr = response.data.csr, keyId = response.data.kid, kvc = _kvc };
        }

        /// <summary>
        /// Sends one request for all collected certificates with an empty protection password. The
        /// out pfxPassword is generated before signing, so it is set even when the method returns
        /// null.
        /// </summary>
        private GetCertsResponse RequestEncryptCert(MailAccountInfo mailAccountInfo, CertificateInfo v1RsaSignCert, List<NeedCertModel> needCertModels, out string pfxPassword)
        {
            var mailAccount = mailAccountInfo.MailAccount;
            var password = string.Empty;
            pfxPassword = ServerCertUtil.GeneratePfxPassword();
            var serialNumber = v1RsaSignCert.SerialNumber;
            var sign = string.Empty;
            var mergeSign = string.Empty;
            if (!ServerCertUtil.GenerateSignData(mailAccount, v1RsaSignCert, out sign, out mergeSign))
            {
                AddLog("生成签名数据出错");
                return null;
            }
            var req = new V1CertPrivateGetRequest
            {
                password = password,
                sign = sign,
                mergeSign = mergeSign,
                signsn = serialNumber,
                needCerts = needCertModels,
                licenseId = _curlicense?.Id,
                pfxPassword = pfxPassword
            };
            // Lists each requested algorithm and type on its own line; the last entry is appended
            // without a line break, so two entries give exactly two lines.
            if (needCertModels != null)
            {
                var sb = new System.Text.StringBuilder();
                var i = 0;
                foreach (var item in needCertModels)
                {
                    i++;
                    string log = "算法=" + item.algorithm + "，类型=" + item.type;
                    if (i != needCertModels.Count)
                    {
                        sb.AppendLine(log);
                    }
                    else
                    {
                        sb.Append(log);
                    }
                }
                AddLog($"正在请求证书,需要请求的证书如下：{Environment.NewLine}{sb}");
            }
            return CertNewService.GetPrivateKMCert(mailAccount, req);
        }        

        /// <summary>
        /// Retry after the user enters the protection password, reusing the account, signing
        /// certificate, request list and license stored by Start with a fresh PFX password. On
        /// success it installs the certificates and removes the account's dialog registration. On
        /// failure it returns the status and leaves the dialog registration in place.
        /// </summary>
        public CertSignStatusEnum RequestEncryptCertWithPassword(string protctedPassword)
        {
            var status = CertSignStatusEnum.Succeed;
            var mailAccount = _mailAccountInfo.MailAccount;
            // Only the SHA-256 hash of the entered password is sent.
            var hasedProtectedPassword = PKIHelper.ComputeHash(protctedPassword, "sha_256");
            var pfxPassword = ServerCertUtil.GeneratePfxPassword();
            var serialNumber = _v1RsaSignCert.SerialNumber;
            var signData = string.Empty;

            var signMergeResult = string.Empty;
            if (!ServerCertUtil.GenerateSignData(mailAccount, _v1RsaSignCert, out signData, out signMergeResult))
            {
                AddLog("生成签名数据出错");
                return CertSignStatusEnum.Error;
            }

            var req = new V1CertPrivateGetRequest
            {
                password = hasedProtectedPassword,
                sign = signData,
                mergeSign = signMergeResult,
                signsn = serialNumber,
                needCerts = _needCertModels,
                licenseId = _curlicense?.Id,
                pfxPassword = pfxPassword
            };
            var response = CertNewService.GetPrivateKMCert(mailAccount, req);
            status = HandleResponse(response);
            if (status != CertSignStatusEnum.Succeed)
            {
                return status;
            }
            HandleCerts(_mailAccountInfo, response.CertModels, pfxPassword, _mailAccountInfo.AlgType);
            CertProtectPwdUtil.RemoveFromDialogEventDict(mailAccount);
            return status;
        }

        /// <summary>
        /// Maps a certificate response to a status. A null response or any ErrorMsg gives Error,
        /// and so does Succeed with an empty certificate list. Password and lock statuses are only
        /// logged and returned unchanged for callers to act on.
        /// </summary>
        private CertSignStatusEnum HandleResponse(GetCertsResponse response)
        {
            if (response == null || response.ErrorMsg != null)
            {
                AddLog("请求证书结果: response为空; 错误信息:" + response?.ErrorMsg);
                return CertSignStatusEnum.Error;
            }

            if (response.Result == CertSignStatusEnum.NeedProtectedPassword)
            {
                AddLog("请求证书结果: 需要保护密码");
            }

            if (response.Result == CertSignStatusEnum.ErrorProtectedPassword)
            {
                AddLog("请求证书结果: 证书保护密码错误");
            }

            if (response.Result == CertSignStatusEnum.LockForErrorTooMuch)
            {
                AddLog("请求证书结果: 错误过多锁定");
            }

            if (response.Result == CertSignStatusEnum.ComposeFail)
            {
                AddLog("请求证书结果: 证书合成错误");
            }

            if (response.Result == CertSignStatusEnum.Succeed)
            {
                if (response.CertModels == null || response.CertModels.Count == 0)
                {
                    AddLog("请求证书结果: CertModels为空");
                    return CertSignStatusEnum.Error;
                }
                // Stored private KM request parameters for the account are deleted only on a
                // success that carries certificates, so failed attempts keep them.
                BusinessFactory.GetInstance<RequestCertParamBLL>().DeletePrivateKMParam(_mailAccountInfo.MailAccount);
                AddLog("请求证书结果成功");
            }
            return response.Result;
        }

        /// <summary>
        /// Installs each returned certificate on its own, logging failures and moving to the next.
        /// Returns false only when the account is missing from the store; otherwise returns true
        /// even if some installs failed.
        /// </summary>
        private bool HandleCerts(MailAccountInfo mailAccountInfo,IList<CertPFXModel> pfxCerts, string publicCertPfxPassword, CertAlgType algType, bool hasSetProtectPassword = false)
        {
            var mailAccount = mailAccountInfo.MailAccount;
            if (pfxCerts != null)
            {
                // Logs serial, sign flag, algorithm, key mode and status per certificate, one line
                // each with no trailing break.
                var sb = new System.Text.StringBuilder();
                int i = 0;
                foreach (var item in pfxCerts)
                {
                    i++;
                    string log =
                        $"序列号={item.SerialNo}，IsSignCert={item.IsSignCert},AlgorithmRsa={item.AlgorithmRsa},keyMode={item.keyMode},Status={item.Status}";
                    if (i != pfxCerts.Count)
                    {
                        sb.AppendLine(log);
                    }
                    else
                    {
                        sb.Append(log);
                    }
                }
               
                AddLog($"下发的证书如下：{Environment.NewLine}{sb}");
                AddLog("开始处理证书");
                var targetMailAccount = BusinessFactory.GetInstance<MailAccountBLL>().GetByAccount(mailAccount);
                if (targetMailAccount == null)
                {
                    return false;
                }
                // Default serial numbers are computed once per batch and passed to the installers
                // as whether each certificate is a default.
                var defaultNums = GetDefaultEncryptCert(pfxCerts);
                if (defaultNums.Count == 0)
                {
                    AddLog("服务端未下发默认加密证书");
                }
                // True when any entry is private-mode; public encrypt certificates get the negated
                // value when installed.
                var isKM = IsKM(pfxCerts!=null? pfxCerts.ToList():null);
                foreach (var p in pfxCerts)
                {
                    var status = ServerCertUtil.GetStatusType(p.Status);
                    // Any algorithm other than "sm2", compared case-insensitively, counts as RSA,
                    // including a null algorithm.
                    var resultAlgType = p.AlgorithmRsa?.ToLower() == "sm2"
                        ? CertAlgType.Sm2
                        : CertAlgType.Rsa;
                    // Private-mode entries hold only the public part, so the KM server composes a
                    // full PFX with a new random password. Every path ends in continue, so private
                    // entries never reach the encrypt or sign branches below.
                    if ("private" == p.keyMode)
                    {
                        try
                        {
                            var privateKmSignMsg = "";
                            string uuid =Guid.NewGuid().ToString();
                            // The signed content is the uuid joined with the key id, and
                            // CompositePfx receives the same uuid.
                            string content = uuid + p.KeyID;
                            var signData = ServerCertUtil.GeneratePrivateKMSignData(mailAccount, _v1RsaSignCert, content, out privateKmSignMsg);
                            if (string.IsNullOrEmpty(signData))
                            {
                                AddLog("生成签名数据出错:" + privateKmSignMsg);
                                continue;
                            }
                            var pfxPassword = ServerCertUtil.GeneratePfxPassword();
                            var req = new PrivateKmPfxRequest
                            {
                                email = mailAccount,
                                km_url = _curlicense?.Url,
                                publickey = p.PFX,
                                pfxPassword = pfxPassword,
                                kid = p.KeyID,
                                kvc = p.Kvc,
                                signedData = signData,
                                callerSerialNumber = _curlicense.KmSerialNo,
                                callerSignPrivateKey = _curlicense.KmPrivateKey
                            };
                            var mergeErrorInfo = "";
                            var mergeResult = PrivateKmService.CompositePfx(req, uuid, ref mergeErrorInfo);
                            if (mergeResult == null || string.IsNullOrEmpty(mergeResult.data))
                            {
                                AddLog("调用私有Km合成证书失败，证书序列号：" + p.SerialNo);
                                continue;
                            }
                            // The composed PFX arrives as Base64 text and is decoded to bytes for
                            // installation.
                            var pfxBytes = Convert.FromBase64String(mergeResult.data);
                            if (ServerCertInstaller.InstallPrivateKMCertNew(mailAccount, pfxBytes, pfxPassword,
                                resultAlgType, defaultNums.Contains(p.SerialNo), status))
                            {
                                // The private need flag for this algorithm is cleared only when
                                // installation succeeds.
                                if (resultAlgType == CertAlgType.Rsa) _needPrivateRsaCert=false;
                                if (resultAlgType == CertAlgType.Sm2) _needPrivateSm2Cert=false;
                            }
                            else
                            {
                                AddLog("安装私有Km证书失败");
                            }
                            continue;
                        }
                        catch (Exception ex)
                        {
                            AddLog(resultAlgType + "安装KM加密证书出错：" + ex.Message + ";" + ex.StackTrace);
                            continue;
                        }
                    }
      
                    // Public encrypt certificates are installed with the password from the
                    // certificate request, not with a per-certificate password.
                    if (!p.IsSignCert)
                    {
                        try
                        {
                            if (ServerCertInstaller.InstallEncryptCert(mailAccount, p.PFX, publicCertPfxPassword, resultAlgType, status, hasSetProtectPassword, true,
                                defaultNums.Contains(p.SerialNo),!isKM))
                            {
                                if (resultAlgType == CertAlgType.Rsa) _needRsaEncryptCert=false;
                                if (resultAlgType == CertAlgType.Sm2) _needSm2EncryptCert=false;
                            }
                        }
                        catch (Exception ex)
                        {
                            AddLog(algType + "安装加密证书出错：" + ex.Message + ";" + ex.StackTrace);
                            continue;
                        }
                    }
                    // This check matches "sm2" exactly, while resultAlgType above ignores case.
                    if (p.IsSignCert && "sm2"==p.AlgorithmRsa)
                    {
                        if(_sm2SignKeyPairModel == null || string.IsNullOrEmpty(_sm2SignKeyPairModel.PrivateKey))
                        {
                            AddLog(algType + "SM2签名证书未生成私钥");
                            continue;
                        }
                        try
                        {
                            // The certificate is joined with the locally generated SM2 private
                            // key.
                            if (ServerCertInstaller.InstallSignCert(mailAccount, p.PFX, ServerCertUtil.GeneratePfxPassword(0), _sm2SignKeyPairModel.PrivateKey, resultAlgType, status, hasSetProtectPassword, true))
                            {
                                _needSm2SignCert=false;
                            }
                        }
                        catch (Exception ex)
                        {
                            AddLog(algType + "安装签名证书出错：" + ex.Message + ";" + ex.StackTrace);
                            continue;
                        }
                        // The flag is also cleared when installation returns false; only an
                        // exception skips this line, through its continue.
                        _needSm2SignCert = false;
                    }
                }
                // Flags for kinds missing from this response stay set, so a partial result skips
                // success handling.
                if (!_needSm2EncryptCert && !_needSm2SignCert && !_needRsaEncryptCert && !_needPrivateRsaCert && !_needPrivateSm2Cert)
                {             
                    HandleInstallCertSuccess(mailAccount, algType);
                    AddLog("证书安装成功");
                }             
            }
            return true;
        }

        /// <summary>
        /// Picks at most one default RSA and one default SM2 serial number, taking the newest
        /// NotBefore among Normal-status entries. Private-mode entries are used when the batch has
        /// any, public ones otherwise. Example: two Normal private RSA entries give the serial of
        /// the later one; null or empty input gives an empty list.
        /// </summary>
        private List<string> GetDefaultEncryptCert(IList<CertPFXModel> pfxs)
        {
            var result = new List<string>();
            if (pfxs == null)
            {
                return result;
            }
            if (pfxs.Count == 0)
            {
                return result;
            }

            var itmes = pfxs.OrderByDescending(p => p.NotBefore).ToList();
            List<CertPFXModel> rsaCertItems=null;
            List<CertPFXModel> sm2CertItems=null;
            if (IsKM(itmes))
            {
                rsaCertItems = itmes.FindAll(p => p.keyMode== "private" && p.AlgorithmRsa?.ToLower()!="sm2" && p.Status == CertStatus.Normal);
                sm2CertItems = itmes.FindAll(p => p.keyMode == "private" && p.AlgorithmRsa?.ToLower() == "sm2" && p.Status == CertStatus.Normal);
                
            }
            else
            {
                rsaCertItems = itmes.FindAll(p => p.keyMode == "public" && p.AlgorithmRsa?.ToLower() != "sm2" && p.Status == CertStatus.Normal);
                sm2CertItems = itmes.FindAll(p => p.keyMode == "public" && p.AlgorithmRsa?.ToLower() == "sm2" && p.Status == CertStatus.Normal);
            }
            if (rsaCertItems != null && rsaCertItems.Count > 0)
            {
                result.Add(rsaCertItems[0].SerialNo);
            }
            if (sm2CertItems != null && sm2CertItems.Count > 0)
            {
                result.Add(sm2CertItems[0].SerialNo);
            }

            return result;
        }

        /// <summary>
        /// True when at least one entry is private-mode; false for null.
        /// </summary>
        private bool IsKM(List<CertPFXModel> pfxs)
        {
            if (pfxs == null)
            {
                return false;
            }
            return pfxs.Exists(p => p.keyMode == "private");
        }

        /// <summary>
        /// If the account is loaded and not being deleted, V1 accounts show a success message, and
        /// RSA also sends an installed-certificate notice. A failed blacklist check then returns
        /// early. Otherwise, and also for a missing or deleting account, an identity-certificate
        /// check starts on a background task that is not awaited, and the server settings upload
        /// runs at once.
        /// </summary>
        private void HandleInstallCertSuccess(string mailAccount, CertAlgType algType)
        {
            var account = Comm.CurrentApp.MailAccountModelCollection.FirstOrDefault(t => t.MailAccount == mailAccount);
            if (account != null && !account.IsDeleting)
            {
                if (account.IsUseV1)
                {
                    Dependencies.HUD.Instance.Show($"{mailAccount}\r\n{Branenor.Portable.Res.AppResource.加密组件初始化成功}",
                        true);
                    if (algType == CertAlgType.Rsa)
                    {
                        new CertInstalledNoticeHelper().SendNotice(mailAccount, algType);
                    }
                }
                if (!new Helper.SecurityHelper().CheckAccountBlackList(false))
                {
                    return;
                }
            }
            
            Task.Run(() =>
            {
                new IdentityCertRequestor(mailAccount, algType, null).CheckIdentityCert();
            });
            Helper.UploadMailSettingHelper.UploadServerSet(mailAccount);
        }

        /// <summary>
        /// Removes server key-pair certificates: non-SM2 ones always and SM2 ones only when algType
        /// is SM2. Each is cleared from cache, then from certificate storage, then from the
        /// database. Any exception is logged and stops the remaining deletions.
        /// </summary>
        private void DeleteCerts(string mailAccount, CertAlgType algType)
        {
            try
            {
                var certBll = BusinessFactory.GetInstance<CertificateBLL>();
                var certs = certBll.GetAllServerCerts(mailAccount).ToList();
                var rsa = certs.Where(c => c.CertOptionUseType == CertUsableType.KeyPair && c.AlgType != CertAlgType.Sm2);
                var path = "";
                foreach (var cert in rsa)
                {
                    Helper.CacheHelper.RemoveCertCache(cert);
                    CertificatePCL.DeleteCertificate(cert.Id, cert.SerialNumber, ref path);
                    certBll.Delete(cert.Id, false);
                }
                if (algType == CertAlgType.Sm2)
                {
                    var sm2 = certs.Where(c => c.CertOptionUseType == CertUsableType.KeyPair && c.AlgType == CertAlgType.Sm2);
                    foreach (var cert in sm2)
                    {
                        Helper.CacheHelper.RemoveCertCache(cert);
                        CertificatePCL.DeleteCertificate(cert.Id, cert.SerialNumber, ref path);
                        certBll.Delete(cert.Id, false);
                    }
                }
            }
            catch (Exception ex)
            {
                AddLog("DeleteCerts throw :" + ex);
            }
        }

    }
}
