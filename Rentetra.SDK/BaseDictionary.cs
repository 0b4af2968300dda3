/*
 * Builds a string-to-string parameter map that silently drops any entry whose key or value is null
 * or empty, and lets a later value for the same key replace an earlier one. The object overload of
 * Add first turns values of other types into text and then feeds the string overload. AddAll
 * routes every pair through that same string overload, so all three entry points share one
 * filtering rule.
 */
using System;
using System.Collections.Generic;

namespace Rentetra.SDK
{
    /// <summary>
    /// 安全版本字典
    /// </summary>
    public class BaseDictionary : Dictionary<string, string>
    {
        /// <summary>
        /// 构造函数
        /// </summary>
        public BaseDictionary() : base()
        {

        }

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="dictionary"></param>
        public BaseDictionary(IDictionary<string, string> dictionary) : base(dictionary)
        {

        }

        /// <summary>
        /// 添加对象转字符串
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        public void Add(string key, object value)
        {
            string text;
            if (value == null)
            {
                // A null value stays null, so the string overload drops the key instead of storing
                // it.
                text = null;
            }
            else if (value is string)
            {
                text = (string)value;
            }
            else if (value is DateTime?)
            {
                // A boxed DateTime also matches here and is written with a 24-hour clock as
                // year-month-day hours:minutes:seconds.
                text = ((DateTime?)value).Value.ToString(BaseConstants.DATE_TIME_FORMAT);
            }
            else if (value is int?)
            {
                text = ((int?)value).Value.ToString();
            }
            else if (value is long?)
            {
                text = ((long?)value).Value.ToString();
            }
            else if (value is double?)
            {
                text = ((double?)value).Value.ToString();
            }
            else if (value is bool?)
            {
                // Booleans become lower-case "true" or "false", not the "True"/"False" that
                // ToString gives.
                text = ((bool?)value).Value.ToString().ToLower();
            }
            else
            {
                text = value.ToString();
            }

            // text is typed string, so this call resolves to the string overload below, which
            // applies the skip and overwrite rules. That overload hides Dictionary.Add rather than
            // overriding it, so a call made through a Dictionary<string, string> reference reaches
            // the base Add instead.
            this.Add(key, text);
        }

        /// <summary>
        /// 字典的Add方法即不支持后者覆盖前者
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        public new void Add(string key, string value)
        {
            //对值为空的key进行忽略
            if (!string.IsNullOrEmpty(key) && !string.IsNullOrEmpty(value))
            {
                //使用索引器可以支持后者覆盖前者
                this[key] = value;
            }
        }

        /// <summary>
        /// 添加多个键值对
        /// </summary>
        /// <param name="dict"></param>
        public void AddAll(IDictionary<string, string> dict)
        {
            // A null or empty source adds nothing. Each pair is still filtered one by one, so
            // pairs with empty keys or values are skipped and repeated keys keep the last value.
            if (dict != null && dict.Count > 0)
            {
                foreach (KeyValuePair<string, string> each in dict)
                {
                    this.Add(each.Key, each.Value);
                }
            }
        }
    }
}
