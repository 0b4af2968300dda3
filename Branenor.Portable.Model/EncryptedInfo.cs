/*
 * Holds certificate data for an account: serial number, certificate and key store passwords,
 * subject number and public key as strings, plus IV and Key byte arrays.
 */
namespace Branenor.Portable.Model
{
    public class EncryptedInfo : BaseModel
    {
        [SQLite.PrimaryKey]
        [SQLite.AutoIncrement]
        public int Id { get; set; }

        public string Account { get; set; }

        /// <summary>
        /// 数字证书序列号
        /// </summary>
        public string SerialNumber { get; set;  } = string.Empty;

        /// <summary>
        /// 数字证书密码
        /// </summary>
        public string PassWord { get; set;  } = string.Empty;

        /// <summary>
        /// 主题号
        /// </summary>
        public string SubjectNumber { get; set;  } = string.Empty;

        /// <summary>
        ///  密码存储区的密码
        /// </summary>
        public string keyStorePassWord { get; set;  } = string.Empty;

        /// <summary>
        /// 公钥
        /// </summary>
        public string Publickey { get; set; } = string.Empty;

        /// <summary>
        /// IV and Key have no initializer, so unlike the string fields they stay null until set.
        /// </summary>
        public byte[] IV { get; set; }

        public byte[] Key { get; set; }
    }
}
