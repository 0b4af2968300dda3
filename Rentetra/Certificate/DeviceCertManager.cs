/*
 * Keeps an SM2 device certificate for the device, stored in the certificate table and cached in
 * the static DeviceCert fields. InitCert loads the stored certificate for the device number and
 * decrypts its password. When none is stored, InitCert starts GenerateDeviceCertAndSave on a
 * background task. Generation creates a random GUID password, asks PKIHelper for the certificate,
 * saves it under the device ID with use Logon, and caches the raw bytes and password.
 */
using System;
using System.Threading.Tasks;
using Branenor.Portable;
using Branenor.Portable.Model;
using Branenor.Portable.Common;
using Branenor.Portable.PKI;
using Branenor.Portable.Common.Enum;
using Branenor.Portable.Business;
using Rentetra.Dependencies;
using Branenor.Server;
using Branenor.Server.Common;

namespace Rentetra.Certificate
{
    public class DeviceCertManager
    {
        public static bool GenerateDeviceCertAndSave(string deviceID)
        {
            try
            {
                //生成设备证书，入库并存储访问密码到缓存
                Byte[] deviceCert = null;
                string SerialNum = string.Empty;
                string deviceCertPwd = Guid.NewGuid().ToString();
                var error = GenerateCertificateError.None;
                // On failure, the error value filled in by PKIHelper is logged and nothing is
                // stored or cached.
                if (!PKIHelper.GenerateDeviceCertificate(deviceID, deviceCertPwd, ref deviceCert, ref SerialNum, ref error, EncryptionAg.Sm2))
                {
                    BusinessFactory.GetInstance<LogBLL>().AddErrorLog($"生成设备证书失败，设备ID为:{deviceID}，错误类型为:{error.ToString()}");
                    return false;
                }
                CertificateInfo cert = new CertificateInfo();

                cert.CertAccount = deviceID;
                cert.CertUse = CertUsableType.Logon;
                cert.Raw = deviceCert;
                // SubjectName carries the AES-encrypted access password rather than a subject;
                // InitCert decrypts it back from this field.
                cert.SubjectName = Crypto.GetInstance().AesEncrypt(deviceCertPwd);

                BusinessFactory.GetInstance<CertificateBLL>().Add(cert);

                // The cache is filled only after the database add succeeds, so a failed save
                // leaves DeviceCert untouched.
                DeviceCert.DeviceCertRaw = deviceCert;
                DeviceCert.DeviceCertPassword = deviceCertPwd;
            }
            catch (Exception ex)
            {
                // Reached when a step after generation throws, such as the database add; the
                // exception's own message is not logged.
                BusinessFactory.GetInstance<LogBLL>().AddErrorLog($"生成设备证书失败，设备ID为:{deviceID},错误类型为:证书生成成功，读取或者入库失败");
                return false;
            }
                        
            return true;
        }

        public static bool InitCert()
        {
            string deviceId = Runtime.Device.DeviceNo;
            var deviceCert = BusinessFactory.GetInstance<CertificateBLL>().GetDeviceCert(deviceId);
            if (deviceCert != null)
            {
                var certPwd = Crypto.GetInstance().AesDecrypt(deviceCert.SubjectName);
                // Only this load path sets DeviceCert.SerialNum.
                DeviceCert.SerialNum = deviceCert.SerialNumber;
                DeviceCert.DeviceCertPassword = certPwd;
                DeviceCert.DeviceCertRaw = deviceCert.Raw;
            }
            else
            {
                Task.Run(() =>
                {
                    GenerateDeviceCertAndSave(deviceId);                    
                });
            }
            // Returns true in both branches, even while generation is still running, so the
            // DeviceCert values may not be set yet when callers continue.
            return true;
        }
    }
}
