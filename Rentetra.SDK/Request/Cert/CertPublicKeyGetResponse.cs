/*
 * Returns the matched public keys, the emails that need no prompt, and the local database
 * certificate collection as one string.
 */
using Rentetra.SDK.Model;
using System.Collections.Generic;

namespace Rentetra.SDK.Request.Cert
{
    public class CertPublicKeyGetResponse : BaseResponse
    {
        public IList<PublicKeyModel> PublicKeys { get; set; }

        /// <summary>
        /// 不需要被提示的邮箱
        /// </summary>
        public List<string> CloseMails { get; set; }

        /// <summary>
        /// 本地数据库证书集合
        /// </summary>
        public string DbCertPublicKeysBySerivce { get; set; }

    }
}
