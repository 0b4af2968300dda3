/*
 * Holds process-wide static state shared across the app: network status, polling and notification
 * flags, certificate-check results, byte caches keyed by string, group lists, and local key
 * material. Every member is static, so all callers read and change the same values. Only two
 * dictionaries have add methods, and each takes its own lock and replaces any existing entry for
 * the key; the other members are plain fields or properties.
 */
using Branenor.Portable.Common.Enum;
using Branenor.Portable.Model;
using Branenor.Portable.PKI;
using Branenor.Portable.ViewModel;
using System.Collections.Generic;
using Xamarin.Forms;

namespace Branenor.Portable.ComConst
{
    /// <summary>
    /// 全局变量
    /// </summary>
    public class GlobaVariable
    {
        

        public static Plugin.Connectivity.Abstractions.ConnectionType NetworkType { get; set; }
        /// <summary>
        /// 是否断开网络
        /// </summary>
        public static bool IsNetworkConnected { get; set; }


        /// <summary>
        /// 一次只能解析一条Job Pool 
        /// 只有除了 FingerPrintDialog false,一次只可以有一条轮询在跑。
        /// </summary>
        public static bool Download { get; set; }
        /// <summary>
        /// 是否提示未读邮件
        /// </summary>
        public static bool NewMialRemind { get; set; }

        /// <summary>
        /// 证书预防二次查询
        /// </summary>
        public static Dictionary<string, CheckResult> CertificateCheckManager { get; set; } = new Dictionary<string, CheckResult>();

        private static readonly object LockObj = new object();

        /// <summary>
        /// Dictionary.Add throws ArgumentException on a duplicate key, so an existing entry is
        /// removed first; a repeat key therefore overwrites the old result. The lock keeps the
        /// check, remove and add together against other calls to this method and to
        /// RemoveCertificateCheckManager. A null key throws ArgumentNullException from ContainsKey.
        /// </summary>
        public static void AddCertificateCheckManager(string key, CheckResult checkResult)
        {
            lock (LockObj)
            {
                if (CertificateCheckManager.ContainsKey(key))
                {
                    CertificateCheckManager.Remove(key);
                }
                CertificateCheckManager.Add(key, checkResult);
            }
        }

        /// <summary>
        /// Drops every cached result by swapping in a new empty dictionary rather than calling
        /// Clear. Any caller still holding the old instance keeps seeing its entries.
        /// </summary>
        public static void RemoveCertificateCheckManager()
        {
            lock (LockObj)
            {
                CertificateCheckManager = new Dictionary<string, CheckResult>();
            }
        }

        /// <summary>
        /// Eas发送密码至服务器的变量 由于缓存aes模型文件名称
        /// </summary>
        public static Dictionary<string, byte[]> AutodiscoverCache = new Dictionary<string, byte[]>();
        /// <summary>
        /// Exchange文件夹请求登录证书缓存
        /// </summary>
        public static Dictionary<string, byte[]> ExchangeFoldLoginCache = new Dictionary<string, byte[]>();

        /// <summary>
        /// Same replace-on-duplicate pattern as AddCertificateCheckManager, but it uses a separate
        /// lock, so the two caches never block each other.
        /// </summary>
        public static void AddExchangeFoldLoginCache(string key, byte[] raw)
        {
            lock (LockFolderLoginObj)
            {
                if (ExchangeFoldLoginCache.ContainsKey(key))
                {
                    ExchangeFoldLoginCache.Remove(key);
                }
                ExchangeFoldLoginCache.Add(key, raw);
            }
        }
        /// <summary>
        /// Declaring this after its first use is fine, because static initializers run before any
        /// static method of the class.
        /// </summary>
        private static readonly object LockFolderLoginObj = new object();

        /// <summary>
        /// 服务器端公钥中间变量 用完就释放
        /// </summary>
        public static Dictionary<string, KeyPairGeneraterModel> ServerCertCache = new Dictionary<string, KeyPairGeneraterModel>();

        /// <summary>
        /// 群发组
        /// </summary>
        public static List<DownloadGroupModel> ListDownloadGroup { get; set; } = new List<DownloadGroupModel>();

        /// <summary>
        /// 本地自签ECC证书(PKCS#12)及其密码，和本地数据加密的密钥与IV
        /// </summary>
        public static byte[] P12 { get; set; }
        /// <summary>
        /// Password, Key and IV are null until assigned.
        /// </summary>
        public static string Password { get; set; }
        public static byte[] Key { get; set; }
        public static byte[] IV { get; set; }
    }

    public class CheckResult
    {
        public bool IsTrust { get; set; }
        /// <summary>
        /// Defaults to Untrusted, so a new CheckResult counts as untrusted until Result is set.
        /// </summary>
        public ValidationResult Result { get; set; } = ValidationResult.Untrusted;
        /// <summary>
        /// 1：内置证书，2：选择证书
        /// </summary>
        public int SelectType { get; set; }
    }
}
