/*
 * Collects timestamped log lines in a private buffer for subclasses, and offers a static overload
 * that writes the same format into a StringBuilder the caller owns. GetLog hands the text out and
 * drops the buffer, so the next protected AddLog or AddLogTitle starts a fresh one. ClearLog
 * empties the buffer in place instead.
 */
using System;
using System.Text;

namespace Rentetra.Certificate
{
    public class LogBuilder
    {
        /// <summary>
        /// GetLog sets this to null, and both protected appenders recreate it when they next need
        /// it.
        /// </summary>
        private StringBuilder _logs = new StringBuilder();

        protected void AddLog(string message)
        {
            if (string.IsNullOrEmpty(message))
            {
                return;
            }

            if (_logs == null)
            {
                _logs = new StringBuilder();
            }

            // Each line is the local time as "yyyy-MM-dd HH:mm:ss", one space, then the message. A
            // null or empty message adds nothing.
            _logs.AppendLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + message);
        }

        /// <summary>
        /// 日志的标题,防止和AddLog方法中的DateTime.Now格式搞错
        /// </summary>
        /// <param name="message"></param>
        protected void AddLogTitle(string message)
        {
            if (string.IsNullOrEmpty(message))
            {
                return;
            }

            if (_logs == null)
            {
                _logs = new StringBuilder();
            }

            _logs.AppendLine(message);
        }

        public string GetLog()
        {
            if (_logs == null)
            {
                return string.Empty;
            }

            string result = _logs.ToString();
            // Dropping the buffer means each GetLog returns only the lines added since the
            // previous call. A second call with nothing added in between returns an empty string.
            _logs = null;
            return result;
        }

        public void ClearLog()
        {
            if (_logs != null)
            {
                _logs.Clear();
            }
        }

        /// <summary>
        /// A null or empty message, or a null buffer, is ignored. This overload never creates a
        /// buffer, so the caller keeps ownership of it.
        /// </summary>
        public static void AddLog(string message, StringBuilder logs)
        {
            if (string.IsNullOrEmpty(message))
            {
                return;
            }

            if(logs == null)
            {
                return;
            }

            logs.AppendLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + " " + message);
        }
    }
}
