/*
 * Sets up the client certificate material held in GlobaVariable: P12, IV, Key and Password. On
 * first use, when no EncryptedInfo row exists, it creates a self-signed ECC client certificate
 * under freshly made passwords and imports it. It then creates a cipher key and IV, saves all of
 * these as an EncryptedInfo row and loads them into GlobaVariable. Later calls read the first
 * stored row and fetch the certificate through GetCertificateByEcc instead.
 */
using System;
using Branenor.Portable.Business;
using Branenor.Portable.ComConst;
using Branenor.Portable.Common;
using Branenor.Portable.Crypto;
using Branenor.Portable.Dependencies;
using Branenor.Portable.Helper;
using Branenor.Portable.Model;
using Branenor.Portable.PKI;
using Rentetra.Dependencies;
using Org.BouncyCastle.Crypto;
using Rentetra.SDK.Enum;

namespace Rentetra.Helper
{
    public class CryptoService
    {
        public CryptoService()
        {


        }

        /// <summary>
        /// 自己生成 证书
        /// </summary>
        /// <param name="account"></param>
        /// <returns></returns>
        public static bool GenerationCertificate(string account)
        {
            // Filled by reference from GenerateClientCertByMyself on first use, or returned by
            // GetCertificateByEcc on later calls, and then becomes GlobaVariable.P12.
            byte[] result = null;
            byte[] bkCipher = null;
            byte[] bkIv = null;
            var certSubject = string.Empty;
            var encrypedInfo = BusinessFactory.GetInstance<EncryptedInfoBLL>();
            // Fetched before the try block, so an exception from this call reaches the caller
            // instead of returning false.
            var encryptedInfoResult = BusinessFactory.GetInstance<EncryptedInfoBLL>().GetEncryptedInfoList();

            try
            {
                // Only an empty list starts generation; with one or more rows, the first is used
                // and the rest are ignored.
                if (encryptedInfoResult.Count <= 0)
                {
                    // Two separate secrets, each an AES-encrypted new GUID string. pwd protects
                    // the generated P12 and becomes GlobaVariable.Password. password is passed to
                    // the import and stored as keyStorePassWord.
                    string pwd = Rentetra.Dependencies.Crypto.GetInstance().AesEncrypt(Guid.NewGuid().ToString());
                    string password = Rentetra.Dependencies.Crypto.GetInstance().AesEncrypt(Guid.NewGuid().ToString());
                    
                    // The account is lower-cased here. The import fills this object by reference,
                    // and its CertAccount and SerialNumber are what the saved row is keyed on.
                    var certitificateInfo = new CertificateInfo
                    {
                        CertAccount = account.ToLowerInvariant(),
                        IsDelaultServerCert = false,
                        CertSoucreType = CertSourceType.自签ECC证书
                    };
                    if (PKIHelper.GenerateClientCertByMyself(account, pwd, ref result, ref certSubject, EncryptionAg.ECCAlgorithm))
                    {

                        if (Branenor.Portable.Dependencies.CertificatePCL.ImportSelfSignedCertificate(result, password, pwd, ref certitificateInfo))
                        {
                            // bkCipher and bkIv are generated here and saved as the row's Key and
                            // IV.
                            CipherStreamProvider.GenerateCipher(true, out bkCipher, out bkIv);
                            AsymmetricKeyParameter bkPrivk = null;
                            AsymmetricKeyParameter privk = null;
                            // Reading the key pair back from the P12 with pwd must succeed. On
                            // failure nothing is saved and GlobaVariable is left as it was,
                            // although the import above has already run.
                            if (!PKIHelper.GetKeyPairFromP12(result, pwd, ref privk, ref bkPrivk))
                            {
                                return false;
                            }
                            // Stored as the load path below reads it back, and put in use now.
                            encrypedInfo.Add(new EncryptedInfo { Account = certitificateInfo.CertAccount, SerialNumber = certitificateInfo.SerialNumber, keyStorePassWord = password, PassWord = pwd, IV = bkIv, Key = bkCipher });
                            GlobaVariable.P12 = result;
                            GlobaVariable.IV = bkIv;
                            GlobaVariable.Key = bkCipher;
                            GlobaVariable.Password = pwd;
                        }
                        else
                        {
                            return false;
                        }
                    }
                    else
                        return false;
                }
                else
                {
                    // certPassword starts as the stored PassWord and is passed by reference, so
                    // GlobaVariable.Password gets whatever value GetCertificateByEcc leaves in it.
                    string certPassword = "";
                    certPassword = encryptedInfoResult[0].PassWord;
                    result = Branenor.Portable.Dependencies.CertificatePCL.GetCertificateByEcc(encryptedInfoResult[0].Account, encryptedInfoResult[0].SerialNumber, encryptedInfoResult[0].keyStorePassWord, ref certPassword);
                    // A null certificate returns false and leaves GlobaVariable untouched.
                    if (result == null)
                        return false;

                    GlobaVariable.P12 = result;
                    GlobaVariable.IV = encryptedInfoResult[0].IV;
                    GlobaVariable.Key = encryptedInfoResult[0].Key;
                    GlobaVariable.Password = certPassword;
                }
            }
            catch (Exception)
            {
                return false;
            }
            return true;


        }


    }
}
