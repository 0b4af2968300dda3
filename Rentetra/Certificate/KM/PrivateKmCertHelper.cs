/*
 * Cleans up an account's private-KM certificates and reads two KM settings. DeleteByEmail removes
 * each such certificate from the cache, then from the certificate store by Id and serial number,
 * then from the database. IsKM and IsEnable turn a mode string and an integer flag into booleans.
 */
using System;
using System.Collections.Generic;
using Branenor.Portable.Business;
using Branenor.Portable.Common.Enum;
using Branenor.Portable.Dependencies;
using Branenor.Portable.Model;
using Rentetra.Comm;
using Rentetra.Dependencies;
using Rentetra.Helper;
using Newtonsoft.Json;
using Org.BouncyCastle.Cms;
using Xamarin.Forms;
using Branenor.Portable.PKI;

namespace Rentetra.Certificate.KM
{
    public class PrivateKmCertHelper
    {
        /// <summary>
        /// One CertificateBLL instance shared by every call in this class.
        /// </summary>
        private static CertificateBLL certificateDAL = BusinessFactory.CreateInstance<CertificateBLL>();

        /// <summary>
        /// 删除对应私钥km签名证书
        /// </summary>
        public static void DeleteByEmail(string email)
        {
            try
            {
                string _error = "";
                // A null list deletes nothing. An exception at any step ends the loop silently, so
                // later certificates in the list stay in place.
                List<CertificateInfo> list = certificateDAL.GetPrivateKmCerts(email);
                if (list != null)
                {
                    foreach (var item in list)
                    {
                        CacheHelper.RemoveCertCache(item);
                        CertificatePCL.DeleteCertificate(item.Id, item.SerialNumber, ref _error);
                        certificateDAL.Delete(item.Id, true);
                    }
                }
            }
            catch (Exception ex)
            {

            }
        }

        public static bool IsKM(string kmMode)
        {
            if (string.IsNullOrEmpty(kmMode))
            {
                return false;
            }
            // The comparison ignores case: "Private" and "PRIVATE" both return true, while null or
            // empty returns false.
            return kmMode.ToLower() == "private";
        }

        public static bool IsEnable(int enable)
        {
            // The flag is inverted: 0 means enabled, and any other value, such as 1, returns
            // false.
            if (enable == 0)
            {
                return true;
            }
            return false;
        }
    }
}
