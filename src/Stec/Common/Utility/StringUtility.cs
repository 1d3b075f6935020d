// StringUtility: 文字列の書式チェック (正規表現一致、半角英数字)
using System.Text.RegularExpressions;

namespace Stec.Common.Utility
{
    /// <summary>
    /// 文字列ユーティリティ
    /// </summary>
    public static class StringUtility
    {
        /// <summary>
        /// 文字列が正規表現 pattern に一致するかを返します。null は空文字列として扱います。
        /// </summary>
        public static bool IsMatch(string value, string pattern)
        {
            return Regex.IsMatch(value ?? string.Empty, pattern);
        }

        /// <summary>
        /// 文字列が 1 文字以上の半角英数字 (0-9, A-Z, a-z) だけでできているかを返します。
        /// </summary>
        public static bool IsHalfAlphaNumber(string value)
        {
            return !string.IsNullOrEmpty(value) && Regex.IsMatch(value, "^[0-9A-Za-z]+$");
        }
    }
}
