// NumberUtility: 数値の入力チェック
using System.Globalization;

namespace Stec.Common.Utility
{
    /// <summary>
    /// 数値ユーティリティ
    /// </summary>
    public static class NumberUtility
    {
        /// <summary>
        /// 文字列が整数 (int の範囲、符号可、前後の空白可) として解釈できるかを返します。
        /// </summary>
        public static bool IsIntParse(string value)
        {
            int result;
            return int.TryParse(value, NumberStyles.Integer, CultureInfo.InvariantCulture, out result);
        }
    }
}
