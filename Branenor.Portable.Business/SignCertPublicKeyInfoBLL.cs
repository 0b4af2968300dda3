using Branenor.Portable.Common.Enum;
using Branenor.Portable.Model;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Branenor.Portable.Business
{
    /// <summary>
    /// 收到的邮件里的签名证书
    /// </summary>
    public class SignCertPublicKeyInfoBLL : BaseBLL<SignCertPublicKeyInfo>
    {
        public SignCertPublicKeyInfo GetCertByMD5(string md5, string certEmail)
        {
            return LogHelper.OperateT(() => _repository.Get<SignCertPublicKeyInfo>(c => c.MD5 == md5 && c.CerEmail == certEmail), "SignCertPublicKeyInfoBLL_GetCertByMD5");
        }

        /// <summary>
        /// The address's unexpired signing certificate of the highest level, the latest ending
        /// first, of the algorithm asked for.
        /// </summary>
        public SignCertPublicKeyInfo GetHighLevelCertByEmail(string mailAddress, CertAlgType algType)
        {
            var now = DateTime.Now;
            return LogHelper.OperateT(() => _repository.GetList<SignCertPublicKeyInfo>(c => c.CerEmail == mailAddress && c.AfterDate > now && c.AlgType == algType)
                .OrderByDescending(c => c.CertLevel).ThenByDescending(c => c.AfterDate).FirstOrDefault(), "SignCertPublicKeyInfoBLL_GetHighLevelCertByEmail");
        }
    }
}
