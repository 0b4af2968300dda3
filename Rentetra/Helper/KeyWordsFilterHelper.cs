/*
 * Checks text against a fixed list of banned phrases, returning false when any of them appears and
 * true otherwise.
 */
using System;

namespace Rentetra.Helper
{
    /// <summary>
    /// 文本过滤 检查是否包含敏感关键字
    /// </summary>
    public class KeyWordsFilterHelper
    {

        //判断是否存在关键字
        private static readonly string[] ArrKeyWords = new string[] { "台湾青年独立联盟", "台盟", "独立台湾会", "一中一台", "台湾自由联盟", "台独", "台*湾", "台湾建国运动组织", "台湾独", "台湾政论区", "台湾狗", "台湾联盟", "港独" };

        /// <summary>
        /// 判断内容是否包含有非法关键字
        /// </summary>
        /// <param name="content">需要判断的内容</param>
        /// <returns>true合法 false非法</returns>
        public static bool CheckKeyWords(string content)
        {
            try
            {
                // Null, empty or whitespace-only content counts as acceptable.
                if (string.IsNullOrWhiteSpace(content))
                {
                    return true;
                }
                for (var i = 0; i < ArrKeyWords.Length; i++)
                {
                    // string.Contains is an ordinal, case-sensitive substring test, so an entry
                    // matches only if it appears verbatim.
                    if (content.Contains(ArrKeyWords[i]))
                    {
                        //非法
                        return false;
                    }
                }
                return true;
            }
            catch (Exception)
            {
                // Any exception is treated as a pass and returns true.
                return true;
            }
        }
    }
}
