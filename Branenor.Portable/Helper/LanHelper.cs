using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace Branenor.Portable.Helper
{
    /// <summary>
    /// The app's language tables behind AppResource. Each language is an embedded file
    /// Res/Languages/{code}.txt of "key TAB text" lines; the keys are the Chinese texts. A code
    /// without a table takes the table of its language (zh-TW takes zh-CN), else en-US, the
    /// language the callers fall back to; a key missing from a table is shown as it is.
    /// </summary>
    public class LanHelper
    {
        private const string DefaultCode = "en-US";
        private static readonly object _lock = new object();
        private static Dictionary<string, string> _texts;

        /// <summary>
        /// The code of the table in use.
        /// </summary>
        public static string CurrentCode { get; private set; }

        public static void ChangeLanguage(string code)
        {
            var names = typeof(LanHelper).GetTypeInfo().Assembly.GetManifestResourceNames();
            string found = null;
            foreach (var name in names)
            {
                var file = TableCode(name);
                if (file == null)
                    continue;
                if (string.Equals(file, code, StringComparison.OrdinalIgnoreCase))
                {
                    found = name;
                    break;
                }
                if (found == null && !string.IsNullOrEmpty(code) && file.Split('-')[0].Equals(code.Split('-', '_')[0], StringComparison.OrdinalIgnoreCase))
                    found = name;
            }
            found = found ?? Array.Find(names, n => TableCode(n) == DefaultCode);

            var texts = new Dictionary<string, string>();
            using (var reader = new StreamReader(typeof(LanHelper).GetTypeInfo().Assembly.GetManifestResourceStream(found)))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    int tab = line.IndexOf('\t');
                    if (tab > 0 && !line.StartsWith("#"))
                        texts[line.Substring(0, tab)] = line.Substring(tab + 1);
                }
            }
            lock (_lock)
            {
                _texts = texts;
                CurrentCode = TableCode(found);
            }
        }

        public static string GetLanguage(string key)
        {
            if (_texts == null)
                ChangeLanguage(DefaultCode);
            string text;
            return _texts.TryGetValue(key, out text) ? text : key;
        }

        private static string TableCode(string resourceName)
        {
            const string prefix = "Branenor.Portable.Res.Languages.";
            if (!resourceName.StartsWith(prefix) || !resourceName.EndsWith(".txt"))
                return null;
            return resourceName.Substring(prefix.Length, resourceName.Length - prefix.Length - 4);
        }
    }
}
