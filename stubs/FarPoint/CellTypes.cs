// FarPoint Spread の代替（スタンドイン）: FarPoint.Win.Spread.CellType（セル型）。
// セル型は値の表示文字列への変換（Format）と、入力文字列から値への変換（Parse）を受け持つ。
// Stands in for FarPoint Spread for Windows Forms (FarPoint.Win.Spread.CellType namespace).
using System;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace FarPoint.Win.Spread.CellType
{
    /// <summary>セル型。</summary>
    public interface ICellType
    {
    }

    /// <summary>セル型の共通の働き。</summary>
    public abstract class BaseCellType : ICellType
    {
        /// <summary>値を表示文字列にする。</summary>
        internal virtual string Format(object value)
        {
            // Format, TryParse and ReadValue are internal in this stub, and TryParse reports
            // failure through a bool and an EditError. Spread's cell types expose public Format
            // and Parse methods instead.
            return value == null || value is DBNull ? string.Empty : Convert.ToString(value, CultureInfo.CurrentCulture);
        }

        /// <summary>入力文字列を値にする。変換できなければ false と誤りの種類。</summary>
        internal virtual bool TryParse(string text, out object value, out EditError error)
        {
            value = string.IsNullOrEmpty(text) ? null : text;
            error = EditError.ParseError;
            return true;
        }

        /// <summary>コードが読む値（保持している値から）。</summary>
        internal virtual object ReadValue(object raw)
        {
            return raw;
        }
    }

    /// <summary>汎用セル（文字列のまま）。</summary>
    public class GeneralCellType : BaseCellType
    {
    }

    /// <summary>入力できる文字の種類。</summary>
    public enum CharacterSet
    {
        /// <summary>
        /// This stub's CharacterSet has only these two members. Spread's CharacterSet also has
        /// others, such as Alpha, Numeric and Unicode.
        /// </summary>
        Ascii,
        AlphaNumeric,
    }

    /// <summary>文字列セル。</summary>
    public class TextCellType : BaseCellType
    {
        public int MaxLength { get; set; } = 255;

        public CharacterCasing CharacterCasing { get; set; } = CharacterCasing.Normal;

        public CharacterSet CharacterSet { get; set; } = CharacterSet.Ascii;

        internal override bool TryParse(string text, out object value, out EditError error)
        {
            error = EditError.ParseError;
            value = null;
            if (string.IsNullOrEmpty(text))
            {
                return true;
            }
            if (CharacterCasing == CharacterCasing.Upper)
            {
                text = text.ToUpperInvariant();
            }
            else if (CharacterCasing == CharacterCasing.Lower)
            {
                text = text.ToLowerInvariant();
            }
            if (CharacterSet == CharacterSet.AlphaNumeric && !text.All(ch => ch < 128 && char.IsLetterOrDigit(ch)))
            {
                return false;
            }
            if (MaxLength >= 0 && text.Length > MaxLength)
            {
                text = text.Substring(0, MaxLength);
            }
            value = text;
            return true;
        }
    }

    /// <summary>リッチテキストセル：値は RTF のまま持ち、その文字だけを表示する（RTF でない値はそのまま）。</summary>
    public class RichTextCellType : BaseCellType
    {
        private static readonly RichTextBox Rtf = new RichTextBox();

        internal override string Format(object value)
        {
            string text = base.Format(value);
            if (!text.StartsWith(@"{\rtf", StringComparison.Ordinal))
            {
                return text;
            }
            // Mono の RichTextBox は U+0100 以上の文字を \'5099 のように 16 進 3～4 桁で書くが、読むのは 2 桁だけ。
            // その桁を \u の文字にして読ませる（4 桁: 2000～33FF・4E00～9FFF・F900～FAFF・FF00～FFFF、3 桁: 100～9FF。
            // 2 桁の \'XX（Latin-1）やギリシャ・キリル文字に 16 進の文字が続く形とは重ならない）。
            Rtf.Rtf = Regex.Replace(text, @"\\'((?!3[4-9A-F]|4[0-9A-D])[2-9][0-9A-F]{3}|F[9AF][0-9A-F]{2}|[1-9][0-9A-F]{2})",
                m => @"\u" + (short)Convert.ToInt32(m.Groups[1].Value, 16) + "?");
            return Rtf.Text.TrimEnd('\n');
        }
    }

    /// <summary>数値セル（値は double）。</summary>
    public class NumberCellType : BaseCellType
    {
        public int DecimalPlaces { get; set; } = 2;

        public double MaximumValue { get; set; } = 99999999999999;

        public double MinimumValue { get; set; } = -99999999999999;

        /// <summary>電卓（サブエディタ）を F4 で開けるか。</summary>
        public bool EnableSubEditor { get; set; } = true;

        internal override string Format(object value)
        {
            if (!TryNumber(value, out double d))
            {
                return base.Format(value);
            }
            return DecimalPlaces >= 0 ? d.ToString("F" + DecimalPlaces, CultureInfo.CurrentCulture) : d.ToString(CultureInfo.CurrentCulture);
        }

        internal override bool TryParse(string text, out object value, out EditError error)
        {
            value = null;
            error = EditError.ParseError;
            if (string.IsNullOrWhiteSpace(text))
            {
                return true;
            }
            if (!double.TryParse(text, NumberStyles.Number, CultureInfo.CurrentCulture, out double d))
            {
                return false;
            }
            if (d < MinimumValue || d > MaximumValue)
            {
                error = EditError.NotAllowValue;
                return false;
            }
            value = DecimalPlaces >= 0 ? Math.Round(d, DecimalPlaces) : d;
            return true;
        }

        internal static bool TryNumber(object value, out double d)
        {
            d = 0;
            if (value == null || value is DBNull)
            {
                return false;
            }
            if (value is string s)
            {
                return double.TryParse(s, NumberStyles.Number, CultureInfo.CurrentCulture, out d);
            }
            try
            {
                d = Convert.ToDouble(value, CultureInfo.CurrentCulture);
                return true;
            }
            catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException)
            {
                return false;
            }
        }
    }

    /// <summary>負の通貨の書式。</summary>
    public enum CurrencyNegativeFormat
    {
        /// <summary>
        /// Only two negative and two positive currency layouts exist in this stub. Spread's
        /// currency format enumerations have more members.
        /// </summary>
        ParenthesesSymbolNumber,
        SignSymbolSpaceNumber,
    }

    /// <summary>正の通貨の書式。</summary>
    public enum CurrencyPositiveFormat
    {
        CurrencySymbolBefore,
        CurrencySymbolBeforeWithSpace,
    }

    /// <summary>通貨セル（値は decimal）。</summary>
    public class CurrencyCellType : BaseCellType
    {
        public string CurrencySymbol { get; set; } = CultureInfo.CurrentCulture.NumberFormat.CurrencySymbol;

        public bool ShowCurrencySymbol { get; set; } = true;

        /// <summary>true なら小数点以下 2 桁で表示、false なら入力どおりの桁。</summary>
        public bool FixedPoint { get; set; } = true;

        public decimal MaximumValue { get; set; } = 99999999999999m;

        public CurrencyNegativeFormat NegativeFormat { get; set; } = CurrencyNegativeFormat.ParenthesesSymbolNumber;

        public CurrencyPositiveFormat PositiveFormat { get; set; } = CurrencyPositiveFormat.CurrencySymbolBefore;

        internal override string Format(object value)
        {
            if (!NumberCellType.TryNumber(value, out double d))
            {
                return base.Format(value);
            }
            decimal m = (decimal)d;
            string number = FixedPoint ? Math.Abs(m).ToString("N2", CultureInfo.CurrentCulture) : Math.Abs(m).ToString("#,##0.############", CultureInfo.CurrentCulture);
            string symbol = ShowCurrencySymbol ? CurrencySymbol : string.Empty;
            if (m < 0)
            {
                return NegativeFormat == CurrencyNegativeFormat.SignSymbolSpaceNumber
                    ? "-" + symbol + (symbol.Length > 0 ? " " : string.Empty) + number
                    : "(" + symbol + number + ")";
            }
            return PositiveFormat == CurrencyPositiveFormat.CurrencySymbolBeforeWithSpace && symbol.Length > 0
                ? symbol + " " + number
                : symbol + number;
        }

        internal override bool TryParse(string text, out object value, out EditError error)
        {
            value = null;
            error = EditError.ParseError;
            if (string.IsNullOrWhiteSpace(text))
            {
                return true;
            }
            string s = text.Trim();
            bool negative = s.StartsWith("(") && s.EndsWith(")");
            s = s.Trim('(', ')');
            if (!string.IsNullOrEmpty(CurrencySymbol))
            {
                s = s.Replace(CurrencySymbol, string.Empty);
            }
            if (!decimal.TryParse(s.Replace(" ", string.Empty), NumberStyles.Number, CultureInfo.CurrentCulture, out decimal m))
            {
                return false;
            }
            if (negative)
            {
                m = -m;
            }
            if (m > MaximumValue)
            {
                error = EditError.NotAllowValue;
                return false;
            }
            value = m;
            return true;
        }
    }

    /// <summary>日付の書式。</summary>
    public enum DateTimeFormat
    {
        /// <summary>
        /// Only ShortDate and UserDefined exist here. Spread's DateTimeFormat also has members such
        /// as LongDate and TimeOnly.
        /// </summary>
        ShortDate,
        UserDefined,
    }

    /// <summary>日付セル（値は DateTime）。</summary>
    public class DateTimeCellType : BaseCellType
    {
        public DateTimeFormat DateTimeFormat { get; set; } = DateTimeFormat.ShortDate;

        public string UserDefinedFormat { get; set; }

        private string Pattern => DateTimeFormat == DateTimeFormat.UserDefined && !string.IsNullOrEmpty(UserDefinedFormat)
            ? UserDefinedFormat
            : CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern;

        internal override string Format(object value)
        {
            if (value is DateTime dt)
            {
                return dt.ToString(Pattern, CultureInfo.CurrentCulture);
            }
            if (value is string s && DateTime.TryParse(s, CultureInfo.CurrentCulture, DateTimeStyles.None, out DateTime parsed))
            {
                return parsed.ToString(Pattern, CultureInfo.CurrentCulture);
            }
            return base.Format(value);
        }

        internal override bool TryParse(string text, out object value, out EditError error)
        {
            value = null;
            error = EditError.ParseError;
            if (string.IsNullOrWhiteSpace(text))
            {
                return true;
            }
            if (DateTime.TryParseExact(text.Trim(), Pattern, CultureInfo.CurrentCulture, DateTimeStyles.None, out DateTime exact)
                || DateTime.TryParse(text.Trim(), CultureInfo.CurrentCulture, DateTimeStyles.None, out exact))
            {
                value = exact;
                return true;
            }
            return false;
        }
    }

    /// <summary>チェックボックスの状態ごとの画像。</summary>
    public class CheckBoxPicture
    {
        public Image True { get; set; }

        public Image TruePressed { get; set; }

        public Image False { get; set; }

        public Image FalsePressed { get; set; }
    }

    /// <summary>チェックボックスセル（値は true / false）。</summary>
    public class CheckBoxCellType : BaseCellType
    {
        public string Caption { get; set; }

        public FarPoint.Win.FocusRectangle FocusRectangle { get; set; } = FarPoint.Win.FocusRectangle.Never;

        public CheckBoxPicture Picture { get; } = new CheckBoxPicture();

        internal override string Format(object value)
        {
            return ToBool(value).ToString();
        }

        internal override bool TryParse(string text, out object value, out EditError error)
        {
            error = EditError.ParseError;
            value = ToBool(text);
            return true;
        }

        internal override object ReadValue(object raw)
        {
            return ToBool(raw);
        }

        /// <summary>true / "True" / "1" / 0 以外の数 は true、それ以外は false。</summary>
        internal static bool ToBool(object value)
        {
            switch (value)
            {
                case null:
                case DBNull _:
                    return false;
                case bool b:
                    return b;
                case string s:
                    s = s.Trim();
                    if (bool.TryParse(s, out bool parsed))
                    {
                        return parsed;
                    }
                    return double.TryParse(s, NumberStyles.Number, CultureInfo.InvariantCulture, out double n) && n != 0;
                default:
                    return NumberCellType.TryNumber(value, out double d) && d != 0;
            }
        }
    }

    /// <summary>コンボボックスセルの値にするもの。</summary>
    public enum EditorValue
    {
        /// <summary>表示文字列（Items）。</summary>
        String,
        /// <summary>位置（0 から）。</summary>
        Index,
        /// <summary>ItemData の値。</summary>
        ItemData,
    }

    /// <summary>コンボボックスセル。Items を表示し、EditorValue に従って値を持つ。</summary>
    public class ComboBoxCellType : BaseCellType
    {
        public string[] Items { get; set; } = new string[0];

        public string[] ItemData { get; set; } = new string[0];

        public EditorValue EditorValue { get; set; } = EditorValue.String;

        /// <summary>値に当たる Items の位置（なければ -1）。</summary>
        internal int IndexOfValue(object value)
        {
            if (value == null || value is DBNull)
            {
                return -1;
            }
            string s = Convert.ToString(value, CultureInfo.CurrentCulture);
            switch (EditorValue)
            {
                case EditorValue.Index:
                    return int.TryParse(s, out int i) && i >= 0 && i < (Items?.Length ?? 0) ? i : -1;
                case EditorValue.ItemData:
                    return ItemData == null ? -1 : Array.IndexOf(ItemData, s);
                default:
                    return Items == null ? -1 : Array.IndexOf(Items, s);
            }
        }

        /// <summary>Items の位置 index に当たる値。</summary>
        internal object ValueAt(int index)
        {
            if (index < 0 || Items == null || index >= Items.Length)
            {
                return null;
            }
            switch (EditorValue)
            {
                case EditorValue.Index:
                    return index;
                case EditorValue.ItemData:
                    return ItemData != null && index < ItemData.Length ? ItemData[index] : null;
                default:
                    return Items[index];
            }
        }

        internal override string Format(object value)
        {
            int index = IndexOfValue(value);
            if (index >= 0)
            {
                return Items[index];
            }
            return EditorValue == EditorValue.String ? base.Format(value) : string.Empty;
        }

        internal override bool TryParse(string text, out object value, out EditError error)
        {
            error = EditError.NotAllowValue;
            value = null;
            if (string.IsNullOrEmpty(text))
            {
                return true;
            }
            int index = Items == null ? -1 : Array.IndexOf(Items, text);
            if (index >= 0)
            {
                value = ValueAt(index);
                return true;
            }
            if (EditorValue == EditorValue.String)
            {
                value = text;
                return true;
            }
            return false;
        }
    }

    /// <summary>ボタンセル。</summary>
    public class ButtonCellType : BaseCellType
    {
        /// <summary>ボタンの文字。</summary>
        public string Text { get; set; }
    }

    /// <summary>ハイパーリンクセル。</summary>
    public class HyperLinkCellType : BaseCellType
    {
        /// <summary>リンクの文字（空ならセルの値）。</summary>
        public string Text { get; set; }

        /// <summary>リンク先。</summary>
        public string Link { get; set; }

        /// <summary>リンクの代わりに描く画像。</summary>
        public FarPoint.Win.Picture BackgroundImage { get; set; }
    }

    /// <summary>画像セル（値は Image）。</summary>
    public class ImageCellType : BaseCellType
    {
        public FarPoint.Win.RenderStyle Style { get; set; } = FarPoint.Win.RenderStyle.Normal;

        internal override string Format(object value)
        {
            return value is Image ? string.Empty : base.Format(value);
        }
    }
}
