using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace Rentetra.SDK
{
    /// <summary>
    /// Api客户端工具类
    /// </summary>
    public class Client
    {
        /// <summary>
        /// 随机数工具方法，生成指定位数的随机数，length默认为10
        /// </summary>
        /// <param name="length"></param>
        /// <returns></returns>
        public static long GetRandom(int length = 10)
        {
            // Each draw is an unsigned 32-bit value of at most 10 digits. A second draw is added
            // when the string is too short; the result is then padded with '0' and cut to the
            // length.
            string digits = RandomIt().ToString();

            //길이가 부족하면 난수를 하나 더 붙입니다
            if (digits.Length < length) digits += RandomIt().ToString();

            //원하는 길이에서 자리부족시 0으로 채웁니다
            digits = digits.PadRight(length, '0').Substring(0, length);

            // A length above 19 can overflow long.Parse, and a length of 0 or less fails.
            return long.Parse(digits);
        }

        /// <summary>
        /// guid随机数工具方法
        /// </summary>
        /// <returns></returns>
        public static string GetRandomGuid()
        {
            return Guid.NewGuid().ToString();
        }

        /// <summary>
        /// 随机数 48 번호
        /// </summary>
        /// <param name="length"></param>
        /// <returns></returns>
        public static long GetRandom48(int length = 10)
        {
            // Every 4 is turned into an 8, and the result is made to contain at least one 8.
            string digits = GetRandom(length).ToString();
            digits = digits.Replace("4", "8");

            if (!digits.Contains("8"))
            {
                // For example, with length 10, "1230567901" becomes "8123056790", which is still
                // 10 digits.
                digits = "8" + digits.Substring(0, length - 1);
            }

            return long.Parse(digits);
        }

        /// <summary>
        /// RandomIt ver4.0
        /// </summary>
        /// <returns></returns>
        private static long RandomIt()
        {
            // Four bytes from the cryptographic generator, read as a UInt32 in the range 0 to
            // 4294967295.
            byte[] bytes = new byte[4];
            RNGCryptoServiceProvider rng = new RNGCryptoServiceProvider();
            rng.GetBytes(bytes);
            return BitConverter.ToUInt32(bytes, 0);
        }
    }
}
