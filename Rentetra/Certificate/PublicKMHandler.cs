/*
 * Requests a mail account's server-issued encryption and signing certificates and installs them.
 * Three flags, copied in the constructor and cleared as each kind installs, track which of RSA
 * encryption, SM2 encryption and SM2 signing are still missing. Start may generate an SM2 key pair
 * and then calls RequestEncryptCert. When the server asks for a protection password, Start stores
 * the account, the V1 RSA signing certificate, the key pair and the algorithm in fields and shows
 * a password dialog, and RequestEncryptCertWithPassword later reuses those fields. Both paths go
 * through HandleReponse and HandleCerts, which runs HandleInstallCertSuccess once all installs
 * succeed and no kind is missing. A separate V5 path either passes a collection code read from
 * stored mails to SectigoCertRequestor or signs a request and installs the returned PFX files.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Branenor.Portable.Business;
using Branenor.Portable.Model;
using Branenor.Server.Service;
using Rentetra.SDK.Enum;
using Rentetra.SDK.Model;
using Rentetra.SDK.Request;
using Rentetra.SDK.Request.NewCert;
using Rentetra.Helper;
using Rentetra.Dependencies;
using Branenor.Portable.Common.Enum;
using MimeKit;
using Branenor.Portable;
using Branenor.Portable.Helper;
using Branenor.Portable.PKI;
using Branenor.Portable.ViewModel;

namespace Rentetra.Certificate
{
    public class PublicKMHandler : LogBuilder, IKMHandler
    {
        /// <summary>
        /// These four fields are set only when the server asks for a protection password. Until
        /// then they hold null or default values, and RequestEncryptCertWithPassword depends on
        /// them.
        /// </summary>
        private MailAccountInfo _mailAccountInfo;
        private CertificateInfo _v1RsaSignCert;

        private KeyPairGeneraterModel _keyPairModel;
        private CertAlgType _certAlgType;

        /// <summary>
        /// HandleCerts clears these flags as each kind is installed and reads them again at its end
        /// to list what is still missing and to decide whether the success follow-up runs.
        /// </summary>
        private bool _needSm2EncryptCert = false;
        private bool _needSm2SignCert = false;
        private bool _needRsaEncryptCert = false;
        /// <summary>
        /// HandleV5Certs clears this flag after each installed V5 certificate and logs a failure if
        /// it is still set at the end.
        /// </summary>
        private bool _needV5Cert = false;

        public PublicKMHandler(DetectCertResult detectCertResult)
        {
            // Only these three flags come from the detection result; _needV5Cert keeps its false
            // default.
            _needRsaEncryptCert = detectCertResult.NeedRsaEncryptCert;
            _needSm2EncryptCert = detectCertResult.NeedSm2EncryptCert;
            _needSm2SignCert = detectCertResult.NeedSm2SignCert;
            
        }

        public void Start(MailAccountInfo mailAccountInfo, CertificateInfo v1RsaSignCert)
        {
            // When nothing is missing, the method returns without logging or contacting the
            // server.
            if (!_needRsaEncryptCert && !_needSm2EncryptCert && !_needSm2SignCert)
            {
                return;
            }
            string mailAccount = mailAccountInfo.MailAccount;
            // Any algorithm other than SM2 is treated as RSA.
            CertAlgType algType = mailAccountInfo.AlgType == CertAlgType.SM2 ? CertAlgType.SM2 : CertAlgType.RSA;
            AddLogTitle("【启动公有KM流程】" + mailAccount + ", 算法为：" + algType.ToString());

            KeyPairGeneraterModel keyPairModel = null;
            // An SM2 key pair is made locally only when an SM2 signing certificate is needed. Its
            // CSR goes into the request, and HandleCerts later uses its private key to complete
            // the signing certificate. If generation fails, nothing is requested.
            if (_needSm2SignCert)
            {
                keyPairModel = ServerCertUtil.GenerateKeyPairModel(CertAlgType.SM2);
                if (keyPairModel == null)
                {
                    AddLog("生成CSR失败");
                    return;
                }
            }

            bool needProtectPassword = false;
            // The returned bool is not used here. Only needProtectPassword decides whether state
            // is stored and the dialog is shown.
            RequestEncryptCert(mailAccountInfo, v1RsaSignCert,keyPairModel,algType, out needProtectPassword);
            if (needProtectPassword)
            {
                _mailAccountInfo = mailAccountInfo;
                _v1RsaSignCert = v1RsaSignCert;

                _keyPairModel = keyPairModel;
                _certAlgType = algType;

                AddLog("等待用户输入证书保护密码");
                // The fields above are filled before the dialog helper receives this handler, so
                // they are ready for any later password-based request.
                CertProtectPwdUtil.ShowCertPasswordDialog(mailAccountInfo.MailAccount, this);
            }
        }
		
		public bool GetV5CertByMail(MailAccountInfo accountInfo)
		{
			// Finds locally stored mails for the account that match either of two subjects and one
			// sender, and parses each body as MIME. A collection code is taken from the text body
			// and passed to SectigoCertRequestor, stopping at the first accepted request. Returns
			// false when no mail matches, no code is found or every request fails.
			string mailAccount = accountInfo.MailAccount;
			
			#region 请求本地库
            MailBLL mailRepo = BusinessFactory.GetInstance<MailBLL>();

            string subject = "Welcome to BraneNor.com";
            string subject2 = "Welcome to TelneLia.com";
            string fromAccount = "noreply_support@trust-provider.com";
            bool isGetSuccess = false;

            List<MailInfo> sectigoCertMails = mailRepo.GetSectigoCertMail(subject,subject2, fromAccount, mailAccount);
            if (sectigoCertMails != null && sectigoCertMails.Count > 0)
            {

				
                // One log buffer is shared across all mails. The whole accumulated text is
                // uploaded after each attempted request, so later uploads repeat earlier lines.
                StringBuilder logs = new StringBuilder();
                logs.AppendLine("【获取Sectigo证书-邮件验证码流程】(" + mailAccount + ")");
                //依次解析
                foreach (var m in sectigoCertMails)
                {
                    var mailBody = BusinessFactory.GetInstance<MailBodyBLL>().GetByMailId(m.Id);
                    if (mailBody != null)
                    {
                        // The stored body bytes hold the raw MIME message. TextBody is the
                        // plain-text part, and a null value makes GetSectigoCollectionCode return
                        // null.
                        MimeMessage message = new MimeParser(new System.IO.MemoryStream(mailBody.BodyContent)).ParseMessage();
                        if (message != null)
                        {
                            string collectionCode = GetSectigoCollectionCode(message.TextBody);

                            if (!string.IsNullOrWhiteSpace(collectionCode))
                            {
                                logs.AppendLine("已解析Sectigo证书验证码");
                                bool getSuccess = SectigoCertRequestor.RequestSectigoCert(accountInfo, collectionCode, logs);
                                UploadLogHelper.Upload(mailAccount, logs.ToString());
                                if (getSuccess)
                                {
                                    isGetSuccess = true;
                                    break;
                                }
                            }
                        }
                    }
                }
            }
			return isGetSuccess;
			#endregion
		}
		
		private string GetSectigoCollectionCode(string content)
		{
			// Takes the text after the last occurrence of the first marker phrase, or of the
			// second phrase when the first is absent, starting a fixed 29 characters past the
			// match. Any exception, such as a start index beyond the end of the text, is logged
			// and returns null.
			try
            {
                if (string.IsNullOrWhiteSpace(content))
                {
                    return null;
                }
                int indx = content.LastIndexOf("BraneNor Customer Service Team");
				if(indx == -1){//兼容MeSign域名
					indx = content.LastIndexOf("TelneLia Customer Service Team");
				}
                string startStr = content.Substring(indx + 29);
                // Only carriage returns, line feeds and tabs are removed; spaces and other
                // characters stay in the code.
                string collectionCode = startStr.Replace("\r", "").Replace("\n", "").Replace("\t", "");
                return collectionCode;
            }
            catch (Exception exp)
            {
                AddLog("【解析Sectigo邮件验证码异常】"+exp.ToString());
				return null;
            }
		}

        public bool RequestV5Cert(MailAccountInfo mailAccountInfo, CertificateInfo v1RsaSignCert)
        {
            // Signs the request with the V1 RSA signing certificate through GenerateSignData and
            // sends a new password from GeneratePfxPassword(16). That same password is then passed
            // to HandleV5Certs for installation. A signing failure or a rejected response returns
            // false before anything is installed.
            string mailAccount = mailAccountInfo.MailAccount;
            string pfxPassword = ServerCertUtil.GeneratePfxPassword(16);

            string signData, mergeSign;
            if (!ServerCertUtil.GenerateSignData(mailAccount, v1RsaSignCert, out signData, out mergeSign))
            {
                AddLog("生成签名数据出错");
                return false;
            }

            V5CertGetModel requestModel = new V5CertGetModel()
            {
                pfxpwd = pfxPassword,
                sign = mergeSign
            };

            AddLog("正在V5请求证书");
            var response = CertNewService.GetV5Cert(mailAccount, requestModel);

            if (HandleV5CertReponse(response) != CertSignStatusEnum.Success)
            {
                return false;
            }

            return HandleV5Certs(mailAccountInfo,response.result.certs, pfxPassword);
        }
		
        private bool RequestEncryptCert(MailAccountInfo mailAccountInfo, CertificateInfo v1RsaSignCert, KeyPairGeneraterModel keyPairModel, CertAlgType certAlgType, out bool needProtectPassword)
        {
            // This first attempt sends an empty protection password. If the server answers
            // NeedProtectPassword, the out flag is set and the method returns false so Start can
            // ask the user.
            needProtectPassword = false;

            string mailAccount = mailAccountInfo.MailAccount;

            string certProtectPassword = string.Empty;
            string pfxPassword = ServerCertUtil.GeneratePfxPassword(16);

            string v1RsaSn = v1RsaSignCert.SerialNumber;

            string signData, mergeSign;
            if (!ServerCertUtil.GenerateSignData(mailAccount, v1RsaSignCert, out signData, out mergeSign))
            {
                AddLog("生成签名数据出错");
                return false;
            }

            // The algorithm is "sm2" when the account is SM2 or an SM2 signing key pair was
            // generated, and "rsa" otherwise. For example, an RSA account that needs an SM2
            // signing certificate still sends "sm2".
            string algorithm = (certAlgType == CertAlgType.SM2 || keyPairModel != null) ? "sm2" : "rsa";
            AddLog("正在请求证书");
            V1CertGetRequest requestModel = new V1CertGetRequest()
            {
                sign = signData,
                mergeSign = mergeSign,
                signsn = v1RsaSn,
                csr = keyPairModel?.CSR,
                password = certProtectPassword,
                pfxPassword = pfxPassword,
                algorithm = algorithm
            };

            var response = CertNewService.GetBraneNorV1Cert(mailAccount, requestModel);
            if (HandleReponse(response) != CertSignStatusEnum.Success)
            {
                // HandleReponse has already logged the reason. Only NeedProtectPassword sets the
                // flag; WrongProtectPassword, TooManyTries and the other statuses leave it false.
                if(response != null && response.Result == CertSignStatusEnum.NeedProtectPassword)
                {
                    needProtectPassword = true;
                }
                return false;
            }

            return HandleCerts(mailAccountInfo,keyPairModel, response.CertModels, certAlgType, pfxPassword);
        }

        /// <summary>
        /// 使用已设置的证书保护密码再次获取证书
        /// </summary>
        /// <param name="protctedPassword"></param>
        /// <returns></returns>
        public CertSignStatusEnum RequestEncryptCertWithPassword(string protctedPassword)
        {
            CertSignStatusEnum result = CertSignStatusEnum.Success;

            // Must run only after Start has stored the account, certificate, key pair and
            // algorithm fields, because every value in the request comes from them.
            string mailAccount = _mailAccountInfo.MailAccount;
            // The typed password is sent as the hash PKIHelper.ComputeHash gives for "sha_256",
            // not as entered.
            string certProtectPassword = PKIHelper.ComputeHash(protctedPassword, "sha_256");
            // Each attempt generates its own PFX password, unrelated to the one used in the first
            // request.
            string pfxPassword = ServerCertUtil.GeneratePfxPassword(16);

            string signData, mergeSign;
            if (!ServerCertUtil.GenerateSignData(mailAccount, _v1RsaSignCert, out signData, out mergeSign))
            {
                AddLog("生成签名数据出错");
                return CertSignStatusEnum.Failed;
            }
            string v1RsaSn = _v1RsaSignCert.SerialNumber;
            string algorithm = (_certAlgType == CertAlgType.SM2 || _keyPairModel != null) ? "sm2" : "rsa";
            V1CertGetRequest requestModel = new V1CertGetRequest()
            {
                sign = signData,
                mergeSign = mergeSign,
                signsn = v1RsaSn,
                csr = _keyPairModel?.CSR,
                password = certProtectPassword,
                pfxPassword = pfxPassword,
                algorithm = algorithm
            };

            var response = CertNewService.GetBraneNorV1Cert(mailAccount, requestModel);
            // The server status is returned unchanged, so the caller can tell a wrong password or
            // a lockout apart from other failures.
            result = HandleReponse(response);
            if (result != CertSignStatusEnum.Success)
            {
                return result;
            }

            // Once the response succeeds, this method reports Success whatever HandleCerts
            // returns. The dialog registration for the account is removed only on this path; on
            // any failure it stays.
            HandleCerts(_mailAccountInfo,_keyPairModel, response.CertModels, _certAlgType, pfxPassword,true);

            CertProtectPwdUtil.RemoveFromDialogEventDict(mailAccount);
            return CertSignStatusEnum.Success;
        }

        private CertSignStatusEnum HandleReponse(GetCertsResponse response)
        {
            // A null response or any error message gives Failed. Otherwise the known statuses are
            // logged and the server status is returned, except that Success with no certificates
            // becomes Failed.
            if (response == null || response.ErrorMsg != null)
            {
                AddLog("请求证书失败; 错误信息:" + response?.ErrorMsg);
                return CertSignStatusEnum.Failed;
            }

            if (response.Result == CertSignStatusEnum.NeedProtectPassword)
            {
                AddLog("请求证书结果: 需要保护密码");
            }
            if (response.Result == CertSignStatusEnum.WrongProtectPassword)
            {
                AddLog("请求证书结果: 证书保护密码错误");
            }
            if (response.Result == CertSignStatusEnum.TooManyTries)
            {
                AddLog("请求证书结果: 错误过多锁定");
            }
            if (response.Result == CertSignStatusEnum.CertException)
            {
                AddLog("请求证书结果: 证书合成错误");
            }
            if (response.Result == CertSignStatusEnum.Success)
            {
                if (response.CertModels == null || response.CertModels.Count == 0)
                {
                    AddLog("请求证书结果; CertModels为空");
                    return CertSignStatusEnum.Failed;
                }
                AddLog("请求证书结果成功");
            }
            return response.Result;
        }

        private CertSignStatusEnum HandleV5CertReponse(V5CertGetResponse response)
        {
            // Only status 1 with a non-null certificate list counts as Success. Every other status
            // returns Failed without writing a log line.
            if (response == null || response.ErrorMessage != null)
            {
                AddLog("请求证书失败; 错误信息：" + response?.ErrorMessage);
                return CertSignStatusEnum.Failed;
            }

            if (response.result.status == 1)//证书获取成功
            {
                if (response.result.certs == null)
                {
                    AddLog("请求V5证书结果: CertModels为空");
                    return CertSignStatusEnum.Failed;
                }
                AddLog("请求V5证书结果成功");
                return CertSignStatusEnum.Success;
            }
            else
            {
                return CertSignStatusEnum.Failed;
            }


        }

        private bool HandleV5Certs(MailAccountInfo mailAccountInfo, List<CertPFXModel> pfxCerts, string password, bool hasSetProtectPassword = false)
        {
            // Requires the account to exist in the local account store and GetDefaultEncryptCert
            // to find at least one current encryption certificate, otherwise nothing is installed.
            // A PFX without data, or an installer exception, ends the loop and returns false at
            // once. An installer that returns false only marks the result as failed and the loop
            // moves on.
            string mailAccount = mailAccountInfo.MailAccount;

            MailAccountInfo mailAccountModel = BusinessFactory.GetInstance<MailAccountBLL>().GetByAccount(mailAccount);

            if (mailAccountModel == null)
            {
                return false;
            }

            List<string> defaultEncryptCertSerialNos = GetDefaultEncryptCert(pfxCerts);
            if (defaultEncryptCertSerialNos.Count == 0)
            {
                //服务端没有下发默认加密证书，证书不允许安装
                AddLog("服务端未下发V5证书");
                return false;
            }

            bool isHandleSuccess = true;

            if (pfxCerts != null)
            {
                // Certificates are installed newest first, ordered by NotBefore.
                pfxCerts = pfxCerts.OrderByDescending(a => a.NotBefore).ToList();
            }

            foreach (var pfx in pfxCerts)
            {
                CertStatusType statusType = ServerCertUtil.GetStatusType(pfx.Status);
                // Every V5 certificate is installed as RSA, whatever its content.
                CertAlgType algType = CertAlgType.RSA;

                if (pfx.PFX == null)
                {
                    AddLog("V5证书数据为空");
                    isHandleSuccess = false;
                    return isHandleSuccess;
                }

                bool installSuccess = false;
                try
                {
                    installSuccess = ServerCertInstaller.InstallSectigoCert(mailAccount, pfx.PFX, password, algType, statusType, hasSetProtectPassword,true);
                }
                catch (Exception exp)
                {
                    AddLog(algType.ToString() + "安装V5证书出错：" + exp.Message + ";" + exp.StackTrace);
                    return false;
                }

                if (!installSuccess)
                {
                    isHandleSuccess = false;
                    continue;
                }

                _needV5Cert = false;
            }

            if (_needV5Cert)
            {
                AddLog("获取V5证书失败");
            }

            AddLog("安装V5证书结果：" + isHandleSuccess.ToString());
            return isHandleSuccess;
        }
		
        /// <summary>
        /// 处理用户密钥下载相应
        /// </summary>
        /// <param name="response"></param>
        private bool HandleCerts(MailAccountInfo mailAccountInfo, KeyPairGeneraterModel keyPairModel, IList<CertPFXModel> pfxCerts, CertAlgType certAlgType, string password, bool hasSetProtectPassword=false)
        {
            // Nothing is installed when GetDefaultEncryptCert finds no current encryption
            // certificate. Otherwise null entries are skipped and a missing PFX marks failure.
            // Signing certificates are completed with the locally generated private key under a
            // separate password from GeneratePfxPassword(0). Encryption certificates use the
            // request's PFX password and become default when their serial number is in the default
            // list.
            bool isHandleSuccess = true;

            string mailAccount = mailAccountInfo.MailAccount;

            List<string> defaultEncryptCertSerialNos = GetDefaultEncryptCert(pfxCerts);

            if (defaultEncryptCertSerialNos.Count == 0)
            {
                //服务端没有下发默认加密证书，证书不允许安装
                AddLog("服务端未下发默认加密证书");
                return false;
            }

            foreach (CertPFXModel pfx in pfxCerts)
            {
                if (pfx == null)
                {
                    continue;
                }

                // "sm2" in AlgorithmRsa, in any letter case, selects SM2; null or any other value
                // means RSA.
                CertAlgType algType = pfx.AlgorithmRsa?.ToLowerInvariant() == "sm2" ? CertAlgType.SM2 : CertAlgType.RSA;

                if (pfx.PFX == null)
                {
                    AddLog(algType.ToString() + (pfx.IsSignCert ? "签名" : "加密") + "证书数据为空");
                    isHandleSuccess = false;
                }
                else
                {
                    bool installSuccess = false;
                    // The installers receive true here only for the 正常 status.
                    bool isCertStatus = (pfx.Status == Rentetra.SDK.Enum.CertStatus.正常);
                    CertStatusType statusType = ServerCertUtil.GetStatusType(pfx.Status);

                    if (pfx.IsSignCert)
                    {
                        // A signing certificate with no local private key is skipped and logged
                        // but not counted as a failure. Its flag stays set, so the check after the
                        // loop still reports it as missing.
                        if (string.IsNullOrEmpty(keyPairModel.PrivateKey))
                        {
                            AddLog(algType.ToString() + "签名证书未生成私钥");
                            continue;
                        }

                        string privateKeyPassword = ServerCertUtil.GeneratePfxPassword(0);
                        installSuccess = ServerCertInstaller.InstallSignCert(mailAccount, pfx.PFX, privateKeyPassword, keyPairModel.PrivateKey, algType, statusType, hasSetProtectPassword, isCertStatus);

                        // A flag is cleared once installation has been attempted, even if the
                        // installer returned false; that failure shows only in isHandleSuccess.
                        // Only SM2 signing has a flag, so an RSA signing certificate clears
                        // nothing.
                        if (algType == CertAlgType.SM2)
                        {
                            _needSm2SignCert = false;
                        }
                    }
                    else
                    {
                        // The newest current encryption certificate for each algorithm, as chosen
                        // by GetDefaultEncryptCert, is installed as the default.
                        installSuccess = ServerCertInstaller.InstallEncryptCert(mailAccount, pfx.PFX, password, algType, statusType,
                            hasSetProtectPassword, isCertStatus, defaultEncryptCertSerialNos.Contains(pfx.SerialNo),true);
                        if (algType == CertAlgType.SM2)
                        {
                            _needSm2EncryptCert = false;
                        }
                        if (algType == CertAlgType.RSA)
                        {
                            _needRsaEncryptCert = false;
                        }
                    }

                    if (!installSuccess)
                    {
                        isHandleSuccess = false;
                    }
                }
            }


            // Builds a comma-terminated list of the kinds still flagged. For example, when neither
            // RSA encryption nor SM2 signing arrived it reads "RSA_Encrypt,SM2_Sign,".
            string notGetCerts = string.Empty;
            if (_needRsaEncryptCert)
            {
                notGetCerts += "RSA_Encrypt,";
            }
            if (_needSm2EncryptCert)
            {
                notGetCerts += "SM2_Encrypt,";
            }
            if (_needSm2SignCert)
            {
                notGetCerts += "SM2_Sign,";
            }
            if (!string.IsNullOrEmpty(notGetCerts))
            {
                AddLog("获取失败的证书："+ notGetCerts);
            }

            AddLog("安装证书结果：" + isHandleSuccess.ToString());
            // The success follow-up runs only when every install succeeded and no kind is still
            // flagged.
            if (isHandleSuccess && !_needRsaEncryptCert && !_needSm2EncryptCert && !_needSm2SignCert)
            {
                HandleInstallCertSuccess(mailAccount, certAlgType);
            }
            return isHandleSuccess;
        }

        /// <summary>
        /// 验证解密证书过期时间是否大于已有合法解密证书
        /// </summary>
        /// <param name="pfx"></param>
        /// <param name="pfxs"></param>
        /// <returns></returns>
        private bool CheckIsAllowDecrypt(CertPFXModel pfx, IList<CertPFXModel> pfxs)
        {
            // Returns true for a null or empty list, or when some certificate in the list with the
            // 正常 status has a later NotBefore than pfx. Otherwise it returns false.
            if (pfxs == null)
            {
                return true;
            }
            if (pfxs.Count == 0)
            {
                return true;
            }
            var biggerNotBefore = pfxs.FirstOrDefault(p => p.NotBefore > pfx.NotBefore && p.Status == CertStatus.正常);
            if (biggerNotBefore != null)
            {
                return true;
            }
            return false;
        }

        //默认加密证书:加密钥证书中第一按时间排序
        private List<string> GetDefaultEncryptCert(IList<CertPFXModel> pfxs)
        {
            // Picks at most one serial number per algorithm: the newest normal-status certificate
            // by NotBefore. Returns an empty list for null or empty input.
            List<string> serialNos = new List<string>();
            if (pfxs == null)
            {
                return serialNos;
            }
            if (pfxs.Count == 0)
            {
                return serialNos;
            }
            List<CertPFXModel> sortedList = pfxs.OrderByDescending(p => p.NotBefore).ToList();

            List<CertPFXModel> rsaEncryptCerts;
            List<CertPFXModel> sm2EncryptCerts;
            // If any certificate has keyMode "private", only "private" ones are considered,
            // otherwise only "public" ones. For example, with two normal private RSA certificates
            // A (older) and B (newer) plus one normal public SM2 certificate, only B is returned
            // and no SM2 serial is added.
            if (sortedList.Exists(p => p.keyMode == "private"))
            {
                rsaEncryptCerts = sortedList.FindAll(p => p.keyMode == "private" && p.AlgorithmRsa?.ToLower() != "sm2" && p.Status == CertStatus.正常);
                sm2EncryptCerts = sortedList.FindAll(p => p.keyMode == "private" && p.AlgorithmRsa?.ToLower() == "sm2" && p.Status == CertStatus.正常);
            }
            else
            {
                rsaEncryptCerts = sortedList.FindAll(p => p.keyMode == "public" && p.AlgorithmRsa?.ToLower() != "sm2" && p.Status == CertStatus.正常);
                sm2EncryptCerts = sortedList.FindAll(p => p.keyMode == "public" && p.AlgorithmRsa?.ToLower() == "sm2" && p.Status == CertStatus.正常);
            }


            if (rsaEncryptCerts != null && rsaEncryptCerts.Count > 0)
            {
                // Callers only test membership with Contains, so the order of the two serial
                // numbers has no effect.
                serialNos.Add(rsaEncryptCerts[0].SerialNo);
            }

            if (sm2EncryptCerts != null && sm2EncryptCerts.Count > 0)
            {
                serialNos.Add(sm2EncryptCerts[0].SerialNo);
            }

            return serialNos;
        }

        private void HandleInstallCertSuccess(string mailAccount, CertAlgType algType)
        {
            // Runs only after all needed certificates installed. For an account that exists, is
            // not being deleted and has IsUseV1 set, it shows a success message and sends the
            // install notice once. If that account then fails the blacklist check, the method
            // stops there. When the account is missing or being deleted, the identity check, the
            // three messages and the settings upload still run.
            var acc = Comm.CurrentApp.MailAccountModelCollection.FirstOrDefault(t => t.MailAccount == mailAccount);

            if (acc != null && !acc.IsDeleting)
            {
                //只有用户真正从网盘设置过来的才显示加密组件初始化成功的提示
                if (acc.IsUseV1)
                {
                    HUD.Instance.Show(mailAccount + "\r\n" + Branenor.Portable.Res.AppResource.加密组件初始化成功, true);

                    var serverCertStatusRepo = BusinessFactory.GetInstance<ServerCertStatusBLL>();
                    ServerCertStatus serverCertStatus = serverCertStatusRepo.GetByAccount(mailAccount);
                    if (serverCertStatus == null)
                    {
                        serverCertStatus = new ServerCertStatus() { MailAccount = mailAccount };
                    }

                    // HasSendNotice is saved before the notice is sent, so the notice goes out at
                    // most once per stored status record, even if sending fails.
                    if (!serverCertStatus.HasSendNotice)//v1证书安装成功，话费hadsendnoice
                    {
                        serverCertStatus.HasSendNotice = true;
                        serverCertStatusRepo.Save(serverCertStatus);

						new CertInstalledNoticeHelper() { GetCertType = serverCertStatus.GetCertType }.SendNotice(mailAccount, algType);
                    }
                }

                SecurityHelper securityHelper = new SecurityHelper();
                // When CheckAccountBlackList returns false, the identity certificate check, the
                // messages and the settings upload are all skipped.
                if (!securityHelper.CheckAccountBlackList(false))
                {
                    return;
                }
            }

            // The identity certificate check runs in the background without being awaited, so any
            // exception inside it is not observed here.
            System.Threading.Tasks.Task.Run(() => 
            {
                IdentityCertRequestor identityCertRequestor=new IdentityCertRequestor(mailAccount, algType, null);
                identityCertRequestor.CheckIdentityCert();
            });          

            Xamarin.Forms.MessagingCenter.Send(new object(), "WriteMailCerInit");
            Xamarin.Forms.MessagingCenter.Send(new object(), "AddCertWithInitCertBeginResolve");
            Xamarin.Forms.MessagingCenter.Send(new object(), "CertInstallSuccess", algType);

            UploadMailSettingHelper.UploadServerSet(mailAccount);
        }

    }
}
