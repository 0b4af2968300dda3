/*
 * Static text helpers for mail handling. They split a display-name-plus-address string, check
 * addresses, URLs, IPs, passwords and domains with regular expressions, and format dates, byte
 * sizes, hashes and encodings. The methods keep no state, and each one builds its Regex on every
 * call. GetNameAndEmailAddress_NotSplitEmail relies on GetEmailAddress, which relies on
 * IsEmailAddress, so changing the address rules changes what all three accept.
 */
using System;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using Org.BouncyCastle.Utilities.Encoders;
using SshNet.Security.Cryptography;

namespace Branenor.Portable.Helper
{
    public class StringFormatHelper
    {
        public static string IntToIp(int ipAddress)
        {
            return (ipAddress & 0xFF).ToString() + "." +
                            ((ipAddress >> 8) & 0xFF).ToString() + "." +
                            ((ipAddress >> 16) & 0xFF).ToString() + "." +
                            ((ipAddress >> 24) & 0xFF).ToString();
        }

        public static void GetNameAndEmailAddress_NotSplitEmail(string text, ref string name, ref string emailAddress)
        {
            // Passing false keeps the original casing, so the "<address>" delimiter built next is
            // found verbatim in text and the split cuts off everything from it onward.
            emailAddress = GetEmailAddress(text, false);
            string[] dest = { "<" + emailAddress + ">" };
            name = text.Split(dest, StringSplitOptions.None)[0];
            if (!string.IsNullOrWhiteSpace(name))
            {
                name = name.Trim();
                // Quotes are stripped only when the name starts with one, and the space is
                // included in the trim set so that quote and space pairs on either end both come
                // off.
                if (name.StartsWith("\'"))
                {
                    name = name.Trim(new char[] { '\'', ' ' });
                }
                if (name.StartsWith("\""))
                {
                    name = name.Trim(new char[] { '\"', ' ' });
                }
                name = name.Trim();
            }
            else
            {
                name = string.IsNullOrEmpty(emailAddress) ? text : emailAddress;
            }
            emailAddress = emailAddress.ToLowerInvariant().Trim();
        }

        public static string GetEmailAddress(string text, bool isConvert = true)
        {
            var result = string.Empty;
            if (string.IsNullOrEmpty(text)) return result;

            // Without both brackets the whole text must itself be an address, and it is lowercased
            // whatever isConvert says.
            if (text.IndexOf('<') < 0 || text.IndexOf('>') < 0)
            {
                if (!IsEmailAddress(text)) return result;
                return text.ToLowerInvariant().Trim();
            }

            var regex = new Regex("(?<=<).*?(?=>)", RegexOptions.RightToLeft);
            var matches = regex.Matches(text);
            if (matches != null && matches.Count > 0)
            {
                if (matches[0].Success)
                {
                    result = matches[0].Value;
                    if (result == null || !IsEmailAddress(result))
                        result = string.Empty;
                }
            }
            else if (IsEmailAddress(text))
            {
                result = text;
            }

            if (!isConvert) return result;
            return result.ToLowerInvariant().Trim();
        }

        public static bool IsEmailAddress(string text)
        {
            if (string.IsNullOrEmpty(text))
                return false;

            var reg = new Regex(@"^[\w-\.\+]{1,}(?:@(?!-))(?:(?:[a-zA-Z0-9-]*)(?:[a-zA-Z0-9](?!-))(?:\.(?!-)))+[a-zA-Z]{1,}$");
            if (!reg.IsMatch(text))
                return false;
            if (text.Contains(".."))
                return false;
            var headChars = new char[] {'-', '_', '+', '.'};
            char head = text[0];
            if (headChars.Contains(head)) return false;
            var arr = text.Split('@');
            if (arr.Length != 2)
                return false;
            var first = arr[0];
            var last = arr[1];
            if (first.Length > 255)
                return false;
            if (first.EndsWith("."))
                return false;
            return true;
        }

        /// <summary>
        /// Same rules as IsEmailAddress, except there is no 255-character limit on the local part.
        /// </summary>
        public static bool IsEmail(string text)
        {
            if (string.IsNullOrEmpty(text))
                return false;

            var reg = new Regex(@"^[\w-\.\+]{1,}(?:@(?!-))(?:(?:[a-zA-Z0-9-]*)(?:[a-zA-Z0-9](?!-))(?:\.(?!-)))+[a-zA-Z]{1,}$");
            if (!reg.IsMatch(text))
                return false;
            if (text.Contains(".."))
                return false;
            var headChars = new char[] { '-', '_', '+', '.' };
            char head = text[0];
            if (headChars.Contains(head)) return false;
            var arr = text.Split('@');
            if (arr.Length != 2)
                return false;
            var first = arr[0];
            var last = arr[1];
            if (first.EndsWith("."))
                return false;
            return true;
        }

        public static bool IsUrlFull(string text)
        {
            var reg = new Regex(@"^(((http|ftp|https)://)?)([\w-]+\.)+[\w-]+(/[\w- ./?%&=]*)?$");
            if (!reg.IsMatch(text))
                return false;
            return true;
        }

        public static string FormatMailDate(DateTime dateTime, DateTime dateTimeNow)
        {
            // Only calendar dates are compared. The same day shows just the time, the same year
            // shows month-day plus time, and anything else shows the bare date.
            if ((dateTimeNow.Date - dateTime.Date).TotalDays == 0)
            {
                return dateTime.ToString("HH:mm");
            }
            if (dateTime.Year == dateTimeNow.Year)
            {
                return dateTime.ToString("MM-dd HH:mm");
            }
            return dateTime.ToString("yyyy-MM-dd");
        }

        public static string MailDateForDetail(DateTime dateTime)
        {
            var week = dateTime.DayOfWeek;
            var date = dateTime.ToString("yyyy-MM-dd");
            var time = dateTime.ToString("HH:mm:ss");
            return date + " " + time;
        }

        /// <summary>
        /// Returns the parsed value or 0, so "" (which the pattern allows), "12a" and an
        /// overflowing "9999999999" all give 0, the same as "0". Signs are rejected by the pattern.
        /// </summary>
        public static int IsNumber(string text)
        {
            var reg = new Regex(@"^[0-9]*$");
            int number;
            if (reg.IsMatch(text) && int.TryParse(text, out number))
            {
                return number;
            }
            return 0;

        }

        public static bool IsPhoneNumber(string text)
        {
            // Any run of digits, '+' and '-' in any order passes, including the empty string.
            var reg = new Regex(@"^[0-9+-]*$");
            if (reg.IsMatch(text))
            {
                return true;
            }
            return false;
        }

        public static string QuotedPrintableEncode(string code, Encoding encoding)
        {
            var data = encoding.GetBytes(code);
            var builder = new StringBuilder();
            for (int i = 0; i < data.Length; i++)
            {
                // Bytes below 33 (controls and space), '=' (61), '?' (63), '_' (95) and anything
                // above 126 become "=XX" in upper-case hex. Other bytes pass through as ASCII, so
                // "a b" in UTF-8 gives "a=20b".
                if (data[i] < 33 || data[i] == 61 || data[i] == 63 || data[i] == 95 || data[i] > 126)
                {
                    builder.AppendFormat("={0}", data[i].ToString("X2"));
                }
                else
                {
                    builder.Append((char)data[i]);
                }
            }
            return builder.ToString();
        }

        public static string Base64Encode(string code, Encoding encoding)
        {
            // Null yields "" instead of an exception from GetBytes.
            if (code == null)
            {
                return "";
            }
            var data = Convert.ToBase64String(encoding.GetBytes(code));
            return data;
        }

        /// <summary>
        /// 获取文件大小
        /// </summary>
        /// <param name="size"></param>
        /// <returns></returns>
        public static string GetFileSize(float size)
        {
            // The MB branch needs strictly more than 1048576, so exactly 1048576 falls to the KB
            // branch as "1024.00KB", and 1536 gives "1.50KB". "{0:F}" uses two decimals and the
            // current culture's separator. Below 1024 the float prints as is, e.g. "500B", and
            // negatives print "0B".
            if (size > 1024 * 1024)
            {
                var sizeM = size/1024/1024;
                return string.Format("{0:F}", sizeM) + "MB";
            }
            if (size >= 1024)
            {
                var sizeK = size / 1024;
                return string.Format("{0:F}", sizeK) + "KB";
            }
            if (size < 0)
            {
                size = 0;
            }
            return size +"B";
        }

        /// <summary>
        /// 格式化公钥
        /// </summary>
        /// <param name="publickey"></param>
        /// <returns></returns>
        public static string GetPublicKey(string publickey)
        {
            if (string.IsNullOrEmpty(publickey))
            {
                return "";
            }
            // Stray spaces, line breaks and commas are trimmed from both ends before the markers
            // are checked. A body missing a marker gets the matching PEM header or footer joined
            // with CRLF.
            publickey = publickey.Trim(new char[] {' ', '\r', '\n', ','});
            if (publickey.IndexOf("BEGIN CERTIFICATE") < 0)
            {
                publickey = "-----BEGIN CERTIFICATE-----\r\n" + publickey;
            }
            if (publickey.IndexOf("END CERTIFICATE") < 0)
            {
                publickey = publickey + "\r\n-----END CERTIFICATE-----";
            }
            return publickey;
        }

        public static string RecodingText(string text, byte[] bytes, Encoding encoding)
        {
            // The text only decides whether to decode. Blank text or null bytes return text
            // unchanged; otherwise the result comes solely from bytes decoded with encoding.
            if (string.IsNullOrWhiteSpace(text))
            {
                return text;
            }
            if (bytes == null)
            {
                return text;
            }
            return encoding.GetString(bytes, 0, bytes.Length);
        }

        public static bool IsUrl(string text)
        {
            // The pattern is anchored only at the start and the scheme is optional. Anything
            // starting with "://", or one of the listed schemes plus "://", followed by a
            // non-space character passes, in any letter case.
            var reg = new Regex(@"^((https|http|ftp|rtsp|mms)?:\/\/)[^\s]+", RegexOptions.IgnoreCase);
            return reg.IsMatch(text);
        }

        public static bool IsMatchPassword(string text)
        {
            //不能全是数字，必须含有数字和字母，长度为6~12位
            var reg = new Regex(@"^(?![0-9]+$)(?![a-zA-Z]+$)[0-9A-Za-z]{6,12}$");
            return reg.IsMatch(text);
        }

        /// <summary>
        /// Returns 32 lower-case hex characters. An empty buffer throws ArgumentException, and a
        /// null buffer already fails in the MemoryStream constructor.
        /// </summary>
        public static string GetMD5(byte[] buffer)
        {
            using (var fs = new System.IO.MemoryStream(buffer))
            {
                if (fs == null || fs.Length == 0)
                {
                    throw new ArgumentException("You must provide a valid stream.", "ms");
                }
                using (var md5 = new MD5()) {
                    byte[] hash = md5.ComputeHash(fs);
                    StringBuilder hashStr = new StringBuilder(hash.Length * 2);
                    foreach (var i in hash)
                    {
                        hashStr.AppendFormat("{0:x2}", i);
                    }
                    return hashStr.ToString();
                }
            }
        }

        public static bool IsIP(string ip)
        {
            // Each octet must be 0–255, and short forms with a leading zero such as "01" are
            // accepted, while "256" is not.
            return !string.IsNullOrEmpty(ip) && Regex.IsMatch(ip, @"^((2[0-4]\d|25[0-5]|[01]?\d\d?)\.){3}(2[0-4]\d|25[0-5]|[01]?\d\d?)$");
        }

        public static bool IsInternetIP(string ip)
        {
            return IsIP(ip) && Regex.IsMatch(ip, @"^(10\.|172\.(1[6-9]|2[0-9]|3[0-1])\.|192\.168\.|2(2[4-9]|3[0-9]|40)\.|0\.|255\.255\.255\.255|127\.)");
        }

        public static string MatchsIP(string input)
        {
            // Only the first candidate of four digit groups is examined; it is returned only if
            // IsInternetIP accepts it, and an empty string otherwise.
            var ip = Regex.Match(input, @"\d{1,3}.\d{1,3}.\d{1,3}.\d{1,3}");
            if (ip.Success && IsInternetIP(ip.Value))
            {
                return ip.Value;
            }
            return string.Empty;
        }

        public static bool CheckDomain(string domain)
        {
            // Labels may hold letters, digits, underscore and CJK ideographs. Hyphens may appear
            // inside the first label and '*' only at its end, and at least one dot-separated
            // suffix is required.
            return new Regex(@"^[a-zA-Z0-9_\u4e00-\u9fa5]{0,1}[-a-zA-Z0-9_\u4e00-\u9fa5]{0,62}[a-zA-Z0-9*_\u4e00-\u9fa5]{1,62}(\.[a-zA-Z0-9_\u4e00-\u9fa5]{1}[-a-zA-Z0-9_\u4e00-\u9fa5]{0,62})+$").Match(domain).Success;
        }
    }
}
