// ConvertUtility: 画面やJSONから来た値 (object) を文字列・整数・真偽値に変換する
using System;
using System.Globalization;

namespace Stec.Common.Utility
{
    /// <summary>
    /// 値の型変換ユーティリティ
    /// </summary>
    public static class ConvertUtility
    {
        /// <summary>
        /// 値を文字列に変換します。null・DBNull は空文字列になります。
        /// </summary>
        public static string ToString(object value)
        {
            return ToString(value, string.Empty);
        }

        /// <summary>
        /// 値を文字列に変換します。null・DBNull のときは defaultValue を返します。
        /// </summary>
        public static string ToString(object value, string defaultValue)
        {
            if (IsNull(value))
            {
                return defaultValue;
            }
            // Some ToString overrides return null; the ?? keeps the result non-null by falling
            // back to defaultValue in that case as well.
            return value.ToString() ?? defaultValue;
        }

        /// <summary>
        /// 値を整数に変換します。bool は 1/0、数字の文字列はその値、変換できないときは defaultValue を返します。
        /// </summary>
        public static int ToInt(object value, int defaultValue)
        {
            if (IsNull(value))
            {
                return defaultValue;
            }
            if (value is bool b)
            {
                return b ? 1 : 0;
            }
            if (value is int i)
            {
                return i;
            }
            // Strings and chars skip Convert.ToInt32, which for a char gives the character code,
            // so '5' would become 53; here '5' goes to the text parse below and gives 5.
            if (value is IConvertible && !(value is string) && !(value is char))
            {
                try
                {
                    // Fractional values round to even, so 2.5 gives 2 and 3.5 gives 4. A value
                    // past the int range, such as 3e9, or a type with no integer conversion, such
                    // as DateTime, ends in defaultValue.
                    return Convert.ToInt32(value, CultureInfo.InvariantCulture);
                }
                catch (FormatException)
                {
                    return defaultValue;
                }
                catch (InvalidCastException)
                {
                    return defaultValue;
                }
                catch (OverflowException)
                {
                    return defaultValue;
                }
            }
            int result;
            // Strings, chars and objects that are not IConvertible reach here through their text.
            // A sign and thousands commas are accepted, so " -1,234 " gives -1234, while "1.5" or
            // "abc" gives defaultValue.
            if (int.TryParse(value.ToString().Trim(), NumberStyles.Integer | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out result))
            {
                return result;
            }
            return defaultValue;
        }

        /// <summary>
        /// 値を真偽値に変換します。"1"・"true" (大小文字を問わない)・0 以外の数値は true、
        /// null・DBNull・空文字列・"0"・"false" その他は false です。
        /// </summary>
        public static bool ToBoolean(object value)
        {
            if (IsNull(value))
            {
                return false;
            }
            if (value is bool b)
            {
                return b;
            }
            string text = value.ToString().Trim();
            bool flag;
            // bool.TryParse takes "true" or "false" in any case. Other text falls to the number
            // test, where "1", "-2" or "0.5" gives true, "0" or "0.00" gives false, and text such
            // as "yes" gives false.
            if (bool.TryParse(text, out flag))
            {
                return flag;
            }
            decimal number;
            if (decimal.TryParse(text, NumberStyles.Number, CultureInfo.InvariantCulture, out number))
            {
                return number != 0;
            }
            return false;
        }

        private static bool IsNull(object value)
        {
            return value == null || value is DBNull;
        }
    }
}
