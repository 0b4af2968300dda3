/*
 * Basic client account data: mail account, nickname and certificate decryption password; only
 * MailAccount has logic, normalising its value on read.
 */
using System;

namespace Rentetra.SDK.Model
{
    /// <summary>
    /// 客户端账户基本信息
    /// </summary>
    [Serializable]
    public class UserModel
    {
        /// <summary>
        /// 登陆账户邮箱
        /// </summary>
        private string _mailAccount;
        public string MailAccount
        {
            get {
                return !string.IsNullOrEmpty(_mailAccount) ? _mailAccount.Trim().ToLower() : _mailAccount;
            }
            set
            {
                _mailAccount = value;
            }
        }
        /// <summary>
        /// 当前账户昵称
        /// </summary>
        public string NickName { get; set; }
        /// <summary>
        /// 当前账户证书解密密码
        /// </summary>
        public string CertPassWord { get; set; }
    }
}
