// Stand-in for the Access database engine's SQL dialect: turns the Access SQL that the project writes into
// SQLite SQL. Only the Access-only constructs found in the project's SQL are handled.
using System;
using System.Text;

namespace AccessEngine
{
    /// <summary>
    /// One pass over the statement, leaving quoted text and [bracketed] names as they are (SQLite takes brackets):
    /// <list type="bullet">
    /// <item>"DELETE * FROM t" loses the '*' (ConvertContext.DeleteDw, the MeasureItem deletes, MainForm's
    /// ClearFhxCheck and clearZBInfoMx, 003 ConvertContext).</item>
    /// <item>Len(x) becomes length(x) (ConvertContext.GetData/GetProjectData: "len(BiaoDuanGuid)=").</item>
    /// <item>Every placeholder, '?' or '@name', becomes @p0, @p1, ... in order of occurrence: Access binds
    /// parameters by position and ignores their names, so a name used twice takes two parameters.</item>
    /// </list>
    /// </summary>
    internal static class AccessSql
    {
        public static string Translate(string sql, out int placeholders)
        {
            var sb = new StringBuilder(sql.Length + 16);
            placeholders = 0;
            string word = null; // the last word, kept across white space
            int i = 0;
            while (i < sql.Length)
            {
                char c = sql[i];
                if (c == '\'' || c == '"' || c == '[')
                {
                    int end = c == '[' ? sql.IndexOf(']', i + 1) : EndOfQuoted(sql, i);
                    if (end < 0) end = sql.Length - 1;
                    sb.Append(sql, i, end - i + 1);
                    i = end + 1;
                    word = null;
                }
                else if (c == '?' || (c == '@' && i + 1 < sql.Length && IsNameChar(sql[i + 1])))
                {
                    i++;
                    if (c == '@') while (i < sql.Length && IsNameChar(sql[i])) i++;
                    sb.Append("@p").Append(placeholders++);
                    word = null;
                }
                else if (IsNameChar(c))
                {
                    int start = i;
                    while (i < sql.Length && IsNameChar(sql[i])) i++;
                    word = sql.Substring(start, i - start);
                    if (word.Equals("len", StringComparison.OrdinalIgnoreCase) && NextNonSpace(sql, i) == '(')
                        sb.Append("length");
                    else
                        sb.Append(word);
                }
                else if (c == '*' && word != null && word.Equals("delete", StringComparison.OrdinalIgnoreCase))
                {
                    i++;
                    word = null;
                }
                else
                {
                    if (!char.IsWhiteSpace(c)) word = null;
                    sb.Append(c);
                    i++;
                }
            }
            return sb.ToString();
        }

        static bool IsNameChar(char c) => char.IsLetterOrDigit(c) || c == '_';

        static char NextNonSpace(string s, int i)
        {
            while (i < s.Length && char.IsWhiteSpace(s[i])) i++;
            return i < s.Length ? s[i] : '\0';
        }

        // The closing quote of the literal opening at i; a doubled quote stays inside it.
        static int EndOfQuoted(string s, int i)
        {
            char q = s[i];
            for (int j = i + 1; j < s.Length; j++)
            {
                if (s[j] != q) continue;
                if (j + 1 < s.Length && s[j + 1] == q) { j++; continue; }
                return j;
            }
            return -1;
        }
    }
}
