/*
 * Small view-model and result types shared across screens: a label constant used for KM
 * certificates, a bindable dropdown item for certificate algorithms, and plain carriers for group
 * downloads, key pair generation, languages, local certificate checks and login status.
 */
using System.Collections.Generic;
using Branenor.Portable.Common.Enum.Mail;
using Branenor.Portable.Model;
using Branenor.Portable.ViewModel.NotifyProperty;
using Rentetra.SDK.Model;

namespace Branenor.Portable.ViewModel
{
    public class ConstantHelper
    {
        /// <summary>
        /// CertificateModel writes this value into KmImage and later tests for IsKM by exact,
        /// case-sensitive equality with it. The field is assignable, so changing it between those
        /// steps makes KM certificates read back as non-KM.
        /// </summary>
        public static string KmLabel = "ekms.png";
    }

    public class AlgTypeViewModel : NotifyPropertyChanged
    {
        /// <summary>
        /// 下拉框值
        /// </summary>
        public Branenor.Portable.Common.Enum.CertAlgType ItemText { get; set; }

        private string itemName;

        /// <summary>
        /// 展现的值
        /// </summary>
        public string ItemName
        {
            get { return itemName; }
            // The setter notifies only when the display text changes.
            set { if (!value.Equals(itemName)) { itemName = value; OnPropertyChanged("ItemName"); } }
        }

        /// <summary>
        /// Backing field for IsShow, which, like ItemName, raises a change event only on a real
        /// change.
        /// </summary>
        private bool isShow;

        /// <summary>
        /// 是否需要禁用
        /// </summary>
        public bool IsShow { get { return isShow; } set { if (!value.Equals(isShow)) { isShow = value; OnPropertyChanged("IsShow"); } } }
    }

    /// <summary>
    /// 群组下载
    /// </summary>
    public class DownloadGroupModel
    {
        /// <summary>
        /// 邮箱
        /// </summary>
        public string Email { get; set; }
        /// <summary>
        /// 群组id
        /// </summary>
        public string GroupID { get; set; }
    }

    
    public class KeyPairGeneraterModel
    {
        public string PrivateKey { get; set; }
        public string PublickKey { get; set; }
        public string CSR { get; set; }

        public int LoadStatus { get; set; }
    }

    /// <summary>
    /// 语言
    /// </summary>
    public class LanguageViewModel
    {
        /// <summary>
        /// 语言名称
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// 短名称
        /// </summary>
        public string NameShort { get; set; }

        /// <inheritdoc />
        public override string ToString()
        {
            // Joins the two names with a comma, so Name "English" and NameShort "en" give
            // "English,en".
            return $"{Name},{NameShort}";
        }
    }

    /// <summary>
    /// 本地证书验证结果
    /// </summary>
    public class LocalCertCheckModelResult
    {
        /// <summary>
        /// 有需要验签的附件
        /// </summary>
        public bool HasNeedSignCash { get; set; }

        /// <summary>
        /// 有需要加解密的附件
        /// </summary>
        public bool HasNeedEncrypt { get; set; }

        /// <summary>
        /// Not initialised here, so it is null until a caller assigns a list.
        /// </summary>
        public List<CertCheckModel> LocalCertCash { get; set; }
    }

    /// <summary>
    /// 登录状态
    /// </summary>
    public class LoginStatusModel
    {
        /// <summary>
        /// 登录结果状态
        /// </summary>
        public LoginStatus LoginStatusRsult { get; set; }

        /// <summary>
        /// 账户可用数据
        /// </summary>
        public MailServerInfo CmailServerInfo { get; set; }
    }
}
