/*
 * Moves certificate data between the stored CertificateInfo record and a bindable model. The
 * constructor copies the record, lower-casing the account and upper-casing the serial number, and
 * turns the IsKM flag into the KmImage label string. ToCertificateInfo builds a new record from
 * the model, lower-casing the serial number and recovering IsKM by comparing KmImage with
 * ConstantHelper.KmLabel. MailAccount, SubjectDN and CertLevelDetail are not written back, and
 * neither direction fills SubjectDN or CertLevelDetail. CertUse and KmImage raise change
 * notifications; the other properties do not. CertPublicKeyModel is a plain holder of public
 * certificate details.
 */
using System;
using Branenor.Portable.Common.Enum;
using Branenor.Portable.Model;
using Branenor.Portable.ViewModel.NotifyProperty;
using Rentetra.SDK.Enum;
using CertAlgType = Branenor.Portable.Common.Enum.CertAlgType;

namespace Branenor.Portable.ViewModel
{
    public class CertificateModel : NotifyPropertyChanged
    {
        /// <summary>
        /// KmImage stays null here, so ToCertificateInfo on such a model reports IsKM as false
        /// until KmImage is set to the label.
        /// </summary>
        public CertificateModel()
        {
        }

        /// <summary>
        /// 构造器
        /// </summary>
        /// <param name="certInfo"></param>
        public CertificateModel(CertificateInfo certInfo)
        {
            // certInfo is dereferenced without a null check, so callers must pass a record.
            Id = certInfo.Id;
            // MailAccount and CerEmail both come from CertAccount in lower case, and SerialNumber
            // below is upper-cased. The null-conditionals keep null for missing values instead of
            // throwing.
            MailAccount = certInfo.CertAccount?.ToLowerInvariant();
            // 证书邮箱账户
            CerEmail = certInfo.CertAccount?.ToLowerInvariant();
            // 证书序列号
            SerialNumber = certInfo.SerialNumber?.ToUpperInvariant();
            // 证书二进制Raw
            Raw = certInfo.Raw;
            // 证书Raw中提取的使用者通用名称
            SubjectName = certInfo.SubjectName;
            // 证书Raw中提取的组织或单位名称
            SubjectNumber = certInfo.SubjectNumber;
            // 证书Raw中证书颁发者提取信息
            Issuer = certInfo.Issuer;
            // 证书持有者
            Holder = certInfo.Holder;
            // 证书开始时间
            BeginDate = certInfo.BeginDate;
            // 证书到期时间
            AfterDate = certInfo.AfterDate;
            // 证书本地安装时间
            InstallDate = certInfo.InstallDate;
            // 证书来源类型CertSourceType
            CertSoucreType = certInfo.CertSoucreType;
            // 证书级别 <see cref="CertLevel"/>
            CertLevel = certInfo.CertLevel;

            // Assigned through the notifying setter, which compares with the current backing
            // value, so an incoming value equal to the enum default raises no event.
            CertUse = certInfo.CertUse;

            CertOptionUseType = certInfo.CertOptionUseType;

            // The record's IsDelaultServerCert flag appears here as IsAccountCert and is mapped
            // back under the same pairing in ToCertificateInfo.
            IsAccountCert = certInfo.IsDelaultServerCert;

            IsMatchMail = certInfo.IsMatchMail;

            IsSetPassWord = certInfo.IsSetPassWord;

            AlgType = certInfo.AlgType;

            // Raw and PfxRaw are assigned by reference, so the model and the record share these
            // arrays.
            PfxRaw = certInfo.PfxRaw;
            Status = certInfo.Status;
            // The boolean IsKM is kept only as display text: the label file name when set, and an
            // empty string otherwise. ToCertificateInfo reverses this by comparison.
            if (certInfo.IsKM)
            {
                KmImage = ConstantHelper.KmLabel;
            }
            else
            {
                KmImage = "";
            }
        }

        /// <summary>
        /// 转化为DB model
        /// </summary>
        /// <returns></returns>
        public CertificateInfo ToCertificateInfo()
        {
            // A fresh record is built on each call. CertAccount comes from CerEmail rather than
            // MailAccount, and SerialNumber is lower-cased, so a model built from a record with
            // serial "AB12" writes back "ab12". IsKM is true only if KmImage equals
            // ConstantHelper.KmLabel exactly at the moment of this call; an empty or null KmImage
            // gives false.
            var certInfo = new CertificateInfo
            {
                Id = Id,
                CertAccount = CerEmail?.ToLowerInvariant(),
                SerialNumber = SerialNumber?.ToLowerInvariant(),
                Raw = Raw,
                SubjectName = SubjectName,
                SubjectNumber = SubjectNumber,
                Issuer = Issuer,
                Holder = Holder,
                BeginDate = BeginDate,
                AfterDate = AfterDate,
                InstallDate = InstallDate,
                CertSoucreType = CertSoucreType,
                CertLevel = CertLevel,
                CertUse = CertUse,
                CertOptionUseType = CertOptionUseType,
                IsDelaultServerCert = IsAccountCert,
                IsMatchMail = IsMatchMail,
                IsSetPassWord = IsSetPassWord,
                AlgType = AlgType,
                PfxRaw = PfxRaw,
                Status = Status,
                IsKM = KmImage == ConstantHelper.KmLabel
            };
            return certInfo;
        }

        /// <summary>
        /// 数据库Id
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// 证书归属邮箱账户
        /// </summary>
        public string MailAccount { get; set; }

        /// <summary>
        /// 证书邮箱账户
        /// </summary>
        public string CerEmail { get; set; }

        /// <summary>
        /// 证书序列号
        /// </summary>
        public string SerialNumber { get; set; }

        /// <summary>
        /// 证书二进制Raw
        /// </summary>
        public byte[] Raw { get; set; }

        /// <summary>
        /// 证书Raw中提取的使用者通用名称
        /// </summary>
        public string SubjectName { get; set; }

        /// <summary>
        /// 证书Raw中提取的组织或单位名称
        /// </summary>
        public string SubjectNumber { get; set; }

        /// <summary>
        /// 证书Raw中证书颁发者提取信息
        /// </summary>
        public string Issuer { get; set; }

        /// <summary>
        /// 证书持有者
        /// </summary>
        public string Holder { get; set; }

        /// <summary>
        /// 证书开始时间
        /// </summary>
        public DateTime BeginDate { get; set; }

        /// <summary>
        /// 证书到期时间
        /// </summary>
        public DateTime AfterDate { get; set; }

        /// <summary>
        /// 证书本地安装时间
        /// </summary>
        public DateTime InstallDate { get; set; }

        /// <summary>
        /// 证书来源类型CertSourceType
        /// </summary>
        public CertSourceType CertSoucreType { get; set; }

        /// <summary>
        /// 证书级别 <see cref="CertLevel"/>
        /// </summary>
        public int CertLevel { get; set; }

        /// <summary>
        /// Backing field for CertUse, which starts at the enum default.
        /// </summary>
        private CertUsableType _certUse;

        /// <summary>
        /// 证书用途 <see cref="CertUsableType"/>
        /// </summary>
        public CertUsableType CertUse
        {
            get => _certUse;
            set
            {
                // Equals on the enum compares values, so the event fires only when the use type
                // actually changes.
                if (!value.Equals(_certUse))
                {
                    _certUse = value;
                    OnPropertyChanged(nameof(CertUse));
                }
            }
        }

        /// <summary>
        /// 证书用户首选项 <see cref="CertUsableType"/>
        /// </summary>
        public CertUsableType CertOptionUseType { get; set; }

        /// <summary>
        /// 是否为账户归属证书
        /// </summary>
        public bool IsAccountCert { get; set; }

        /// <summary>
        /// 证书邮箱账户是否和操作账户匹配
        /// </summary>
        public bool IsMatchMail { get; set; }

        /// <summary>
        /// 证书Subject
        /// </summary>
        public string SubjectDN { get; set; }
        /// <summary>
        /// 证书级别具体描述信息
        /// </summary>
        public string CertLevelDetail { get; set; }

        /// <summary>
        /// 证书是否有密码
        /// </summary>
        public bool IsSetPassWord { get; set; }

        /// <summary>
        /// 证书算法
        /// </summary>
        public CertAlgType AlgType { get; set; }

        /// <summary>
        /// 私钥经过密码加密保护后的账户信息
        /// </summary>
        public byte[] PfxRaw { get; set; }

        /// <summary>
        /// 证书当前状态
        /// </summary>
        public CertStatusType Status { get; set; }

        /// <summary>
        /// The constructor sets this to either ConstantHelper.KmLabel or an empty string; any other
        /// text reads as non-KM in ToCertificateInfo.
        /// </summary>
        private string kmImage;

        /// <summary>
        /// 证书的是否为KM签发展示
        /// </summary>
        public string KmImage
        {
            get => kmImage;
            set
            {
                // Unlike CertUse, this setter raises the notification on every assignment, even
                // when the value is unchanged.
                kmImage = value;
                OnPropertyChanged("KmImage");
            }

        }
    }


    /// <summary>
    /// 证书公钥
    /// </summary>
    public class CertPublicKeyModel
    {
        /// <summary>
        /// 邮箱账户
        /// </summary>
        public string CerEmail { get; set; }

        /// <summary>
        /// 证书二进制
        /// </summary>
        public byte[] Raw { get; set; }

        /// <summary>
        /// 证书主题
        /// </summary>
        public string Subject { get; set; }

        /// <summary>
        /// 证书指纹
        /// </summary>
        public string ThumbPrint { get; set; }

        /// <summary>
        /// 颁发者
        /// </summary>
        public string Issuer { get; set; }
        /// <summary>
        /// 有效期
        /// </summary>
        public string AfterDate { get; set; }

        /// <summary>
        /// San扩展
        /// </summary>
        public string SAN { get; set; }
        /// <summary>
        /// 如果为km证书，返回km。否则返回“”
        /// </summary>
        public string KmImage { get; set; }
    }
}
