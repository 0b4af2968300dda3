/*
 * Returns the found public keys and the emails that need no prompt, without the database string
 * that CertPublicKeyGetResponse carries.
 */
using System.Collections.Generic;
using Model = Rentetra.SDK.Model;

namespace Rentetra.SDK.Request.Cert
{
    public class CertPublicKeysGetResponse : BaseResponse
    {
        public IList<Model.PublicKeyModel> PublicKeys { get; set; }

        /// <summary>
        /// 不需要被提示的邮箱
        /// </summary>
        public List<string> CloseMails { get; set; }
    }
}
