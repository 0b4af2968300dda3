/*
 * Builds the business-card QR image for a contact. The address, nickname, registration date and
 * first phone number go into a query string appended to a card URL for the current culture, and
 * the platform barcode service renders it. GetPersonCardQRBase64 returns the cached Base64 text
 * from the account, or else renders the account's own contact at 120×120 and encodes the stream.
 */
using System;
using Xamarin.Forms;
using Rentetra.Dependencies;
using System.IO;
using Branenor.Portable.Model;
using Branenor.Portable.ViewModel;
using Branenor.Portable.Business;

namespace Rentetra.Helper
{
    public class QRHelper
    {
        public static Stream GenerateQRByPlatform(ContactInfo contactInfo, int width, int height,
            out int realWidth, out int realHeight, int margin = 0)
        {
            // Any failure, including a missing barcode service, leaves both sizes 0 and returns
            // null.
            try
            {
                var strDataPre = "E=" + contactInfo.MailAddress;
                GetQrCodeString("N", contactInfo.NickName, ref strDataPre);
                // A RegTime no later than 0002-01-01 counts as unset and is left out.
                if (contactInfo.RegTime > DateTime.MinValue.AddYears(1))
                {
                    GetQrCodeString("Sin", contactInfo.RegTime.ToString("yyyy-MM-dd"), ref strDataPre);
                }

                if (!string.IsNullOrWhiteSpace(contactInfo.PhoneNumber))
                {
                    // Only the first of several ';'-separated numbers is encoded: "123;456" gives
                    // P=123.
                    GetQrCodeString("P", contactInfo.PhoneNumber.Split(new[] { ';' })[0], ref strDataPre);
                }
                var cultureCode = "en-us";
                // Only the exact culture "zh-CN" selects the Chinese page; all others use en-us.
                if (Comm.CurrentApp.CultureCode != null && Comm.CurrentApp.CultureCode == "zh-CN")
                {
                    cultureCode = "zh-cn";
                }
                var diyUrl = $"{"https://www.signhost.example"}/{cultureCode}/BusinessCard/?";

                return DependencyService.Get<IBarcodeService>().ConvertImageStream(diyUrl + strDataPre, width, height,
                    out realWidth, out realHeight, margin);
            }
            catch (Exception ex)
            {
                // ignored
            }

            realWidth = 0;
            realHeight = 0;
            return null;
        }

        public static string GetPersonCardQRBase64(MailAccountModel accountModel, ref int realWidth, ref int realHeight)
        {
            try
            {
                // A stored Base64 string wins, so a change to the contact takes effect only once
                // this cache is cleared.
                if (!string.IsNullOrWhiteSpace(accountModel.PersonCardQRBase64))
                {
                    return accountModel.PersonCardQRBase64;
                }

                var contactInfo =
                    BusinessFactory.GetInstance<ContactBLL>()
                        .GetByMailAddress(accountModel.MailAccount, accountModel.MailAccount);

                if (contactInfo == null)
                {
                    return string.Empty;
                }

                int width = 120, height = 120;
                // A null stream throws here and ends in the empty-string catch.
                using (var stream = GenerateQRByPlatform(contactInfo, width, height, out realWidth, out realHeight))
                {
                    byte[] bytes = new byte[stream.Length];
                    stream.Read(bytes, 0, bytes.Length);
                    stream.Seek(0, SeekOrigin.Begin);
                    return Convert.ToBase64String(bytes);
                }
            }
            catch (Exception ex)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Appends "&amp;name=value" only for a non-empty value. Nickname "Ann" turns "E=x" into
        /// "E=x&amp;N=Ann".
        /// </summary>
        private static void GetQrCodeString(string name, string value, ref string str)
        {
            if (!string.IsNullOrEmpty(value))
            {
                str += "&" + name + "=" + value;
            }
        }
    }
}
