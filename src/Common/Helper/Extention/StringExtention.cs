using System.Globalization;

namespace Common.Helper.Extention
{
    public static class StringExtention
    {
        /// <summary>True when the string is null, empty or white space only.</summary>
        public static bool IsNullOrEmpties(this string s)
        {
            return string.IsNullOrWhiteSpace(s);
        }

        /// <summary>The first n characters; the whole string when it is shorter.</summary>
        public static string Left(this string s, int n)
        {
            return s == null || s.Length <= n ? s : s.Substring(0, n);
        }

        /// <summary>The last n characters; the whole string when it is shorter.</summary>
        public static string Right(this string s, int n)
        {
            return s == null || s.Length <= n ? s : s.Substring(s.Length - n);
        }

        /// <summary>The integer the string holds; 0 when it holds none.</summary>
        public static int ToInt(this string s)
        {
            return s.ToIntOrNull() ?? 0;
        }

        /// <summary>The integer the string holds; null when it holds none.</summary>
        public static int? ToIntOrNull(this string s)
        {
            return int.TryParse((s ?? "").Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture, out int v) ? v : (int?)null;
        }
    }
}
