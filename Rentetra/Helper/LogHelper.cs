/*
 * Thin static front for logging: error entries go to a LogBLL obtained once, when the class is
 * first used.
 */
using Branenor.Portable.Business;
using Branenor.Portable.Common;

namespace Rentetra.Helper
{
    public class LogHelper
    {
        private static LogBLL logBLL = BusinessFactory.GetInstance<LogBLL>();

        /// <summary>
        /// 记录错误日志
        /// </summary>
        /// <param name="content"></param>
        /// <returns></returns>
        public static bool AddErrorLog(string content)
        {
            return logBLL.AddErrorLog(content);
        }

        public static bool AddDebugLog(string content)
        {
            // Returns true without recording content anywhere.
            return true;
        }


    }
}
