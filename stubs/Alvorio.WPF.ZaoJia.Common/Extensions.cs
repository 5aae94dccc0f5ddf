// Stand-in for the maker's string extensions (Alvorio.WPF.ZaoJia.Common).
using System.Linq;

namespace Alvorio.WPF.ZaoJia.Common.Extensions
{
    public static class StringExtensions
    {
        /// <summary>
        /// True when the text holds a character that can't stand in a name or a bill file:
        /// control characters, or one of \ / : * ? " &lt; &gt; | ' &amp;.
        /// </summary>
        public static bool HasUnusualChar(this string text)
        {
            return !string.IsNullOrEmpty(text) && text.Any(c => char.IsControl(c) || "\\/:*?\"<>|'&".IndexOf(c) >= 0);
        }

        /// <summary>The first length characters.</summary>
        public static string Left(this string text, int length)
        {
            return text.Substring(0, length);
        }

        /// <summary>The last length characters.</summary>
        public static string Right(this string text, int length)
        {
            return text.Substring(text.Length - length);
        }
    }
}
