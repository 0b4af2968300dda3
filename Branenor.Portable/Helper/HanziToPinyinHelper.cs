/*
 * Turns Chinese text into pinyin, either the full spelling or one letter per character, through
 * two libraries: Microsoft's ChineseChar converter for the plain methods and NPinyin for the UWP
 * variants. The ChineseChar methods first look up the opening character in a small table of fixed
 * readings and use the converter's first reading for every other character. Every method walks the
 * string one character at a time. When a lookup is empty or throws, it falls back to the original
 * character, so non-Chinese text passes through unchanged.
 */
using System;
using System.Linq;
using Microsoft.International.Converters.PinYinConverter;

namespace Branenor.Portable.Helper
{
    /// <summary>
    /// 汉字转拼音类
    /// </summary>
    public class HanziToPinyinHelper
    {

        /// <summary>
        /// Each row pairs one character with the lowercase reading to use for it. Rows are scanned
        /// in order and the first match wins.
        /// </summary>
        public static string[,] MultiToneLetter = new string[,]{{"区","ou"},{"单","shan"}, {"解", "xie"},
        {"仇", "qiu"},{"曾", "zeng"}, {"查", "zha"},{"朴", "piao"},{"乐","yue"},{"褚","chu"},
        {"邹","zou"}};

        /// <summary>
        /// Does a linear search over the table's rows. It returns an empty string when the letter
        /// is absent, which callers take as the signal to use the converter's reading instead.
        /// </summary>
        public static string GetMultiTonePinyin(string letter)
        {
            string result = "";
            try
            {
                for (int i = 0; i < MultiToneLetter.GetLength(0); i++)
                {
                    if (MultiToneLetter[i, 0] == letter)
                    {
                        result = MultiToneLetter[i, 1];
                        break;
                    }
                }
            }
            catch (Exception)
            {
            }
            return result;
        }

        /// <summary>
        ///  获取汉字对应拼音
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string GetPinyin(string str)
        {
            string result = string.Empty;
            // Counts characters from 1, so only the first character of the string is ever checked
            // against the table.
            int nBegin = 1;
            foreach (char c in str.ToArray())
            {
                try
                {
                    if (ChineseChar.IsValidChar(c))
                    {
                        string multiToneChar = "";
                        if (nBegin == 1)
                        {
                            multiToneChar = GetMultiTonePinyin(c.ToString());
                        }
                        if (!string.IsNullOrEmpty(multiToneChar))
                        {
                            // Table readings are lowercase, so they are uppercased to match the
                            // uppercase form the converter returns.
                            result += multiToneChar.ToUpperInvariant();
                        }
                        else
                        {
                            // Only the first listed reading is used. The converter's reading ends
                            // with a tone digit, which the Substring drops, e.g. ZHONG1 becomes
                            // ZHONG.
                            string tempStr = new ChineseChar(c).Pinyins[0] + "";
                            result += tempStr.Substring(0, tempStr.Length - 1);
                        }
                    }
                    else
                    {
                        result += c.ToString();
                    }
                }
                catch
                {
                    //不明unicode
                    result += c.ToString();
                }
                // Advances for every character, valid or not, so a string starting with a
                // non-Chinese character never consults the table.
                nBegin++;
            }
            return result;
        }

        /// <summary>
        /// Full spelling through NPinyin, with no surname table. NPinyin readings carry no tone
        /// digit, so each result is kept whole.
        /// </summary>
        public static string GetPinyinUWP(string str)
        {
            string result = string.Empty;
            foreach (char c in str.ToArray())
            {
                try
                {
                    // Appending an empty string turns a null result into an empty one before the
                    // check below.
                    string strPinyin = NPinyin.Pinyin.GetPinyin(c) + "";
                    // An empty result from NPinyin falls back to the original character.
                    result += string.IsNullOrEmpty(strPinyin) ? c.ToString() : strPinyin;
                }
                catch (Exception)
                {
                    result += c.ToString();
                }
            }
            return result;
        }

        /// <summary>
        ///  获全拼首字母
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string GetEachFirstPinyin(string str)
        {
            string result = string.Empty;
            int nBegin = 1;
            foreach (char c in str.ToArray())
            {
                try
                {
                    if (ChineseChar.IsValidChar(c))
                    {
                        string multiToneChar = "";
                        if (nBegin == 1)
                        {
                            // As in GetPinyin, only the first character can take a table reading.
                            multiToneChar = GetMultiTonePinyin(c.ToString());
                        }
                        if (!string.IsNullOrEmpty(multiToneChar))
                        {
                            // Keeps the first letter of the table reading, uppercased, e.g. the
                            // row for 单 gives S.
                            result += multiToneChar.Substring(0, 1).ToUpperInvariant();
                        }
                        else
                        {
                            string tempStr = new ChineseChar(c).Pinyins[0] + "";
                            // Keeps the first letter of the converter's first reading, e.g. ZHONG1
                            // gives Z.
                            result += tempStr.Substring(0, 1);
                        }
                    }
                    else
                    {
                        result += c.ToString();
                    }
                }
                catch
                {
                    //不明unicode
                    result += c.ToString();
                }
                nBegin++;
            }
            return result;
        }

        public static string GetEachFirstPinyinUWP(string str)
        {
            string result = string.Empty;

            foreach (char c in str.ToArray())
            {
                try
                {
                    string strPinyin = NPinyin.Pinyin.GetPinyin(c) + "";
                    // An empty NPinyin result makes Substring throw, and the catch then appends
                    // the original character instead.
                    result += strPinyin.Substring(0, 1);
                }
                catch (Exception)
                {
                    result += c.ToString();
                }
            }
            return result;
        }



        /// <summary>
        ///  获取汉字第一个字母
        /// </summary>
        /// <param name="str"></param>
        /// <returns></returns>
        public static string GetFirstPinyin(string str)
        {
            string result = string.Empty;
            foreach (char c in str.ToArray())
            {
                try
                {
                    if (ChineseChar.IsValidChar(c))
                    {
                        // The table is checked here without a position counter, because the loop
                        // below stops after the first character anyway.
                        result = GetMultiTonePinyin(c.ToString());
                        if (!string.IsNullOrEmpty(result))
                        {
                            result = result.Substring(0, 1).ToUpperInvariant();
                        }
                        else
                        {
                            result = (new ChineseChar(c).Pinyins[0] + "").Substring(0, 1);
                        }
                    }
                    else
                    {
                        result = c.ToString();
                    }
                }
                catch (Exception)
                {
                    //不明unicode
                    result = c.ToString();
                }
                // Leaves after the first character, so only the opening character is converted,
                // and an empty string returns an empty result.
                break;
            }
            return result;
        }

        public static string GetFirstPinyinUWP(string str)
        {
            string result = string.Empty;
            foreach (char c in str.ToArray())
            {
                try
                {
                    // Uses the same empty-result fallback through the catch as
                    // GetEachFirstPinyinUWP.
                    result = (NPinyin.Pinyin.GetPinyin(c) + "").Substring(0, 1);
                }
                catch (Exception)
                {
                    result = c.ToString();
                }
                break;
            }
            return result;
        }
    }
}
