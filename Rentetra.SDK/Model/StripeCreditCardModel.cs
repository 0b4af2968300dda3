/*
 * Holds credit card details and checks them locally with IsVerify. The constructor fills every
 * field with an empty string or zero, which IsVerify treats as missing. IsVerify first checks that
 * each field is set, then that Cvc parses as an integer, the month lies in 1 to 12, the year is
 * not before the current one and Cvc has 3 or 4 characters.
 */
using System;

namespace Rentetra.SDK.Model
{
    /// <summary>
    /// 信用卡扣款
    /// </summary>
    public class StripeCreditCardModel
    {
        /// <summary>
        /// Starting values are empty strings and zeros, so IsVerify returns false until every field
        /// is filled.
        /// </summary>
        public StripeCreditCardModel()
        {
            this.Numbers = string.Empty;
            this.Month = 0;
            this.Year = 0;
            this.Cvc = string.Empty;
            this.HolderName = string.Empty;
        }

        /// <summary>
        /// 信用卡卡号
        /// </summary>
        public string Numbers { get; set; }
        /// <summary>
        /// 信用卡持卡人姓名
        /// </summary>
        public string HolderName { get; set; }
        /// <summary>
        /// 信用卡有限月份，如3月，填写3
        /// </summary>
        public int Month { get; set; }
        /// <summary>
        /// 信用卡有限年份，如2020年，填写2020
        /// </summary>
        public int Year { get; set; }
        /// <summary>
        /// 信用卡安全码，cvv安全码为信用卡后3位数字（Visa、MasterCard、China Union Pay）；cid安全码为信用卡后4位数字（American Express）
        /// </summary>
        public string Cvc { get; set; }

        /// <summary>
        /// 验证
        /// </summary>
        /// <returns></returns>
        public bool IsVerify()
        {
            if (this.Numbers == string.Empty || this.Month <= 0 || this.Year <= 0
                || this.Cvc == string.Empty)
                return false;
            else
            {
                try
                {
                    int _nowMonth = 0;
                    int _nowYear = 0;
                    int _intTemp = 0;
                    // The Cvc parse rejects codes that are not whole numbers, such as "12a".
                    if (!int.TryParse(Month.ToString(), out _nowMonth) || !int.TryParse(Year.ToString(), out _nowYear)
                        || !int.TryParse(Cvc, out _intTemp))
                        return false;
                    if (_nowMonth < 1 || _nowMonth > 12)
                        return false;
                    // Only the year is compared with the current local year; Year 2020 fails in
                    // any later year.
                    if (_nowYear < DateTime.Now.Year)
                        return false;
                    // Reached only after Cvc parsed, so "123" or "1234" passes while "12" or
                    // "12345" fails.
                    if (Cvc.Length != 3 && Cvc.Length != 4) // 3 位数CVV2码   4 位数CID
                        return false;
                }
                catch (Exception)
                {
                    // Any exception makes the card invalid instead of reaching the caller.
                    return false;
                }
            }
            // Reached only when every check above has passed.
            return true;
        }
    }
}
