using System;
using System.Text.RegularExpressions;

namespace Server.Tools
{
    public static class StringUtil
    {
        private static readonly Regex s_Slot = new Regex(@"\{(\d+)\}");

        /// <summary>
        /// Puts args[n] in place of each {n}; a slot with no argument and any other brace stay as
        /// they are.
        /// </summary>
        public static string substitute(this string text, params object[] args)
        {
            if (text == null || args == null || args.Length == 0)
            {
                return text;
            }
            return s_Slot.Replace(text, match =>
            {
                int index = int.Parse(match.Groups[1].Value);
                return index < args.Length ? Convert.ToString(args[index]) : match.Value;
            });
        }

        public static bool isEqualIgnoreCase(string a, string b)
        {
            return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
        }

        public static string trim(string text)
        {
            return text == null ? string.Empty : text.Trim();
        }

        public static bool isWhitespace(char c)
        {
            return char.IsWhiteSpace(c);
        }
    }
}
