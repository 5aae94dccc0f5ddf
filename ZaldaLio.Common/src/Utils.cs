/*
 * Reads and writes INI files by loading every line with Encoding.Default and scanning the lines in
 * order; a write saves the whole list back. Two small string helpers come with them. Section and
 * key names compare ignoring case and surrounding spaces. A trimmed line is a header when it
 * starts with '[' and ends with ']', and it is a key line when its first '=' comes after at least
 * one character.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace ZaldaLio.Common
{
    /// <summary>
    /// 通用函数：INI 文件读写、字符串拆分与转换
    /// </summary>
    public class Utils
    {
        /// <summary>
        /// 读取 INI 文件中 [section] 下 key 的值，文件、节或键不存在时返回 ""
        /// </summary>
        public static string IniRead(string section, string key, string iniFile)
        {
            if (!File.Exists(iniFile))
            {
                return "";
            }
            string current = null;
            foreach (string raw in File.ReadAllLines(iniFile, Encoding.Default))
            {
                string line = raw.Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    // The name is trimmed inside the brackets, so "[ Main ]" opens section "Main".
                    current = line.Substring(1, line.Length - 2).Trim();
                }
                else if (current != null && current.Equals(section, StringComparison.OrdinalIgnoreCase))
                {
                    int eq = line.IndexOf('=');
                    // Splitting at the first '=' keeps any later '=' in the value, so "Path = a=b"
                    // gives "a=b". A line that starts with '=' never matches.
                    if (eq > 0 && line.Substring(0, eq).Trim().Equals(key, StringComparison.OrdinalIgnoreCase))
                    {
                        return line.Substring(eq + 1).Trim();
                    }
                }
            }
            return "";
        }

        /// <summary>
        /// 写入 INI 文件：替换 [section] 下已有的 key，否则追加到该节（节不存在时新建）
        /// </summary>
        public static void IniWrite(string section, string key, string value, string iniFile)
        {
            List<string> lines = File.Exists(iniFile) ? new List<string>(File.ReadAllLines(iniFile, Encoding.Default)) : new List<string>();
            int sectionLine = -1;
            int insertAt = -1;
            for (int i = 0; i < lines.Count; i++)
            {
                string line = lines[i].Trim();
                if (line.StartsWith("[") && line.EndsWith("]"))
                {
                    // Reaching the next header ends the search, so only the first copy of the
                    // section is updated or extended.
                    if (sectionLine >= 0)
                    {
                        break;
                    }
                    if (line.Substring(1, line.Length - 2).Trim().Equals(section, StringComparison.OrdinalIgnoreCase))
                    {
                        sectionLine = i;
                        insertAt = i + 1;
                    }
                }
                else if (sectionLine >= 0)
                {
                    int eq = line.IndexOf('=');
                    if (eq > 0 && line.Substring(0, eq).Trim().Equals(key, StringComparison.OrdinalIgnoreCase))
                    {
                        // The matching line is rewritten as key=value with no spaces around '=',
                        // and the file is saved at once.
                        lines[i] = key + "=" + value;
                        File.WriteAllLines(iniFile, lines.ToArray(), Encoding.Default);
                        return;
                    }
                    // insertAt follows the last non-blank line of the section. For the lines
                    // "[A]", "x=1", "", "[B]", a new key goes in at index 2, ahead of the blank
                    // line.
                    if (line != "")
                    {
                        insertAt = i + 1;
                    }
                }
            }
            // With no such section, or no file (which starts as an empty list), a header is
            // appended at the end and the key is placed right after it.
            if (sectionLine < 0)
            {
                lines.Add("[" + section + "]");
                insertAt = lines.Count;
            }
            lines.Insert(insertAt, key + "=" + value);
            File.WriteAllLines(iniFile, lines.ToArray(), Encoding.Default);
        }

        /// <summary>
        /// 按分隔串拆分，保留空项
        /// </summary>
        public static string[] SplitString(string text, string separator)
        {
            // Null text counts as empty and gives one empty item. Splitting "a,,b" on "," gives
            // "a", "" and "b".
            return (text ?? "").Split(new string[] { separator }, StringSplitOptions.None);
        }

        /// <summary>
        /// 字符串转长整数，不能转换时返回 0
        /// </summary>
        public static long StrToLong(string text)
        {
            long result;
            // Parses with the current culture and integer style, so "12.5", text above
            // long.MaxValue and null all give 0, the same as "0".
            return long.TryParse(text, out result) ? result : 0;
        }
    }
}
