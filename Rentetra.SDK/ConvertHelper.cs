/*
 * Small static conversions: the domain part of an email address, a port string turned into an int,
 * and a null-or-empty test for lists.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Rentetra.SDK
{
    public class ConvertHelper
    {
        /// <summary>
        /// 获取域名
        /// </summary>
        /// <param name="email"></param>
        /// <returns></returns>
        public static string ToDomain(string email)
        {
            string domain = email.Trim().ToLower();
            if (!string.IsNullOrEmpty(domain) && domain.Contains("@")) domain = domain.Substring(domain.IndexOf('@') + 1);
            return domain;
        }

        /// <summary>
        /// 转换端口显示
        /// </summary>
        /// <param name="port"></param>
        /// <returns></returns>
        public static int ToPort(string port)
        {
            // Null or empty gives 0; other text goes to int.Parse, which throws on non-numeric
            // input.
            return !string.IsNullOrEmpty(port) ? int.Parse(port) : 0;
        }

        /// <summary>
        /// 判断调用参数是否为空
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="list"></param>
        /// <returns></returns>
        public static bool IsNullOrEmpty<T>(IList<T> list)
        {
            return list == null || list.Count == 0;
        }
    }
}
