// Stand-in for Microsoft's PinYinConverter (ChnCharInfo, served by no registry here): the readings
// of a Chinese character, read from the plain table pinyin.txt shipped beside this file. Called
// members only.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Reflection;

namespace Microsoft.International.Converters.PinYinConverter
{
    public class ChineseChar
    {
        private static readonly Lazy<Dictionary<char, string[]>> Table = new Lazy<Dictionary<char, string[]>>(Load);

        public ChineseChar(char ch)
        {
            if (!Table.Value.TryGetValue(ch, out var readings))
                throw new NotSupportedException("Not a Chinese character in the table: " + ch);
            Pinyins = new ReadOnlyCollection<string>(readings);
        }

        /// <summary>The readings, the usual one first, like "SHAN4".</summary>
        public ReadOnlyCollection<string> Pinyins { get; }

        public static bool IsValidChar(char ch)
        {
            return Table.Value.ContainsKey(ch);
        }

        private static Dictionary<char, string[]> Load()
        {
            var table = new Dictionary<char, string[]>();
            var assembly = typeof(ChineseChar).GetTypeInfo().Assembly;
            using (var stream = assembly.GetManifestResourceStream("Stubs.PinYinConverter.pinyin.txt"))
            using (var reader = new StreamReader(stream))
            {
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    if (line.Length < 3 || line[0] == '#')
                        continue;
                    table[line[0]] = line.Substring(2).Split(' ');
                }
            }
            return table;
        }
    }
}

namespace NPinyin
{
    /// <summary>Stand-in for NPinyin (served by no registry here), on the same table.</summary>
    public static class Pinyin
    {
        /// <summary>The usual reading in lower case without its tone; other characters as they are.</summary>
        public static string GetPinyin(char ch)
        {
            if (!Microsoft.International.Converters.PinYinConverter.ChineseChar.IsValidChar(ch))
                return ch.ToString();
            var reading = new Microsoft.International.Converters.PinYinConverter.ChineseChar(ch).Pinyins[0];
            return reading.Substring(0, reading.Length - 1).ToLowerInvariant();
        }
    }
}
