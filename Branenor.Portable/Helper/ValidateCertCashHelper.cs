/*
 * Converts certificate validation results from the PKI layer into mail login statuses and back,
 * using two static dictionaries filled on first use. The maps are not exact inverses.
 * RevocationStatusInvaild and Other both become OtherCertificateError, which converts back to
 * Other, so a round trip can change the value. A value absent from a dictionary makes its indexer
 * throw KeyNotFoundException.
 */
using System.Collections.Generic;
using Branenor.Portable.Common.Enum.Mail;
using Branenor.Portable.Model;
using Branenor.Portable.PKI;
using Org.BouncyCastle.Cms;
using Branenor.Portable.Business;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Asn1.X9;
using Branenor.Portable.Common.Enum;
using Org.BouncyCastle.Crypto.Agreement;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Generators;
using Branenor.Portable.PKI.Helper;

namespace Branenor.Portable.Helper
{
    public class ValidateCertCashHelper
    {

        /// <summary>
        /// PKI验证状态转为邮件的状态
        /// </summary>
        /// <param name="result"></param>
        /// <returns></returns>
        public static LoginStatus SwitchStatus(ValidationResult result)
        {
            // Filled lazily while empty. Both dictionaries come from static field initializers, so
            // they already exist on the first call even though they are declared below.
            if (loginStatusDict.Count == 0)
            {
                 loginStatusDict.Add(ValidationResult.Valid, LoginStatus.Succeed);
                 loginStatusDict.Add(ValidationResult.Warning, LoginStatus.WarmingCertification);
                 loginStatusDict.Add(ValidationResult.Error, LoginStatus.ErrorCertification);
                 loginStatusDict.Add(ValidationResult.KeyExpired, LoginStatus.UnVailidCertification);
                 loginStatusDict.Add(ValidationResult.ChainFail, LoginStatus.ChainStatusInvaild);
                 loginStatusDict.Add(ValidationResult.NoCrl, LoginStatus.MissingCRL);
                 loginStatusDict.Add(ValidationResult.RevokeStatusExpired, LoginStatus.CRLStatusInvaild);
                 loginStatusDict.Add(ValidationResult.RevocationStatusInvaild, LoginStatus.OtherCertificateError);
                 loginStatusDict.Add(ValidationResult.IssuerCertificateNotFound, LoginStatus.MissingIssuerCertificate);
                 loginStatusDict.Add(ValidationResult.Other, LoginStatus.OtherCertificateError);

            }

            return loginStatusDict[result];
        }
            
       

        /// <summary>
        /// 邮件的状态转为PKI验证状态
        /// </summary>
        /// <param name="result"></param>
        /// <returns></returns>
        public static ValidationResult SwitchValidateResult(LoginStatus result)
        {
            // Filled lazily like loginStatusDict; it has one entry fewer than the forward map
            // because two results share a status.
            if(validateResultDict.Count == 0)
            {
                validateResultDict.Add(LoginStatus.Succeed, ValidationResult.Valid);
                validateResultDict.Add(LoginStatus.WarmingCertification, ValidationResult.Warning);
                validateResultDict.Add(LoginStatus.ErrorCertification, ValidationResult.Error);
                validateResultDict.Add(LoginStatus.UnVailidCertification, ValidationResult.KeyExpired);
                validateResultDict.Add(LoginStatus.ChainStatusInvaild, ValidationResult.ChainFail);
                validateResultDict.Add(LoginStatus.MissingCRL, ValidationResult.NoCrl);
                validateResultDict.Add(LoginStatus.CRLStatusInvaild, ValidationResult.RevokeStatusExpired);
                validateResultDict.Add(LoginStatus.OtherCertificateError, ValidationResult.Other);
                validateResultDict.Add(LoginStatus.MissingIssuerCertificate, ValidationResult.IssuerCertificateNotFound);
            }

            return validateResultDict[result];
        }

        /// <summary>
        /// Shared by all callers for the life of the process and never cleared after the first
        /// fill.
        /// </summary>
        private static Dictionary<ValidationResult, LoginStatus> loginStatusDict = new Dictionary<ValidationResult, LoginStatus>();
        private static Dictionary<LoginStatus, ValidationResult> validateResultDict = new Dictionary<LoginStatus, ValidationResult>();
    }
}
