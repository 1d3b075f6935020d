/*
 * Provides static input checks for form controls. Each check returns silently when the input is
 * acceptable. Otherwise it usually marks the control with the error color and focus (through
 * setError), then throws LogicException with a message ID and its insertion arguments, so callers
 * run checks in order and stop at the first error. ResetErrorColor undoes the marking for a whole
 * control tree before a new round of checks.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.Utility;
using DrawingManagementCommon.FormControl;
using Stec.Common.Exception;

namespace DrawingManagementCommon.Validation
{
    /// <summary>
    /// 入力チェック。誤りがあればその項目をエラー色にしてフォーカスを移し、LogicException を投げる。
    /// </summary>
    public static partial class Validator
    {
        /// <summary>{0}を入力してください。</summary>
        public const string REQUIRED = "E0001";
        /// <summary>{0}を選択してください。</summary>
        public const string REQUIRED_SELECTED = "E0002";
        /// <summary>{0}は{1}バイト以内で入力してください。（入力: {2}バイト）</summary>
        public const string LENGTH = "E0004";
        /// <summary>{0}は{1}の形式で入力してください。（入力値: {2}）</summary>
        public const string FORMAT = "E0005";
        /// <summary>{0}は{1}から{2}の範囲で入力してください。（入力値: {3}）</summary>
        public const string RANGE = "E0007";

        /// <summary>整数の形式（メッセージに差し込む）</summary>
        private const string INTEGER_FORMAT = "整数";

        /// <summary>
        /// 必須入力チェック
        /// </summary>
        /// <param name="itemName">項目名（メッセージに差し込む）</param>
        /// <param name="control">入力コントロール</param>
        public static void ValidateRequired(string itemName, Control control)
        {
            // Text made only of whitespace counts as not entered.
            if (!string.IsNullOrWhiteSpace(control.Text))
            {
                return;
            }
            // In this check only a DmsTextBox gets the error color. Any other control just
            // receives focus.
            if (control is DmsTextBox textBox)
            {
                textBox.SetErrorColor();
            }
            control.Focus();
            throw new LogicException(REQUIRED, itemName);
        }

        /// <summary>
        /// 必須選択チェック（コンボボックスで何も選ばれていない、または空の項目が選ばれている）
        /// </summary>
        public static void ValidateRequiredSelected(string itemName, ComboBox control)
        {
            // Both conditions are needed. SelectedIndex -1 means nothing is chosen, and a chosen
            // item whose value (or the text, when SelectedValue is null) is blank counts as an
            // empty choice.
            bool selected = control.SelectedIndex >= 0
                            && !string.IsNullOrWhiteSpace(Convert.ToString(control.SelectedValue ?? control.Text));
            if (selected)
            {
                return;
            }
            setError(control);
            throw new LogicException(REQUIRED_SELECTED, itemName);
        }

        /// <summary>
        /// 桁数（バイト数：全角 2、半角 1）チェック
        /// </summary>
        public static void ValidateLength(string itemName, Control control, int maxLength)
        {
            // Counts bytes, not characters. With maxLength 10, "あいうえおか" is 12 bytes and fails with
            // arguments "10" and "12".
            int count = StringUtility.GetByteCount(control.Text);
            if (count <= maxLength)
            {
                return;
            }
            setError(control);
            throw new LogicException(LENGTH, itemName, maxLength.ToString(), count.ToString());
        }

        /// <summary>
        /// 桁数（バイト数：全角 2、半角 1）チェック（値で渡すとき）
        /// </summary>
        public static void ValidateLength(string itemName, string value, int maxLength)
        {
            // Same rule as the control overload, but with no control there is no error color and
            // no focus change.
            int count = StringUtility.GetByteCount(value);
            if (count <= maxLength)
            {
                return;
            }
            throw new LogicException(LENGTH, itemName, maxLength.ToString(), count.ToString());
        }

        /// <summary>
        /// 整数（半角数字、先頭に - 可）チェック。空は対象外。
        /// </summary>
        public static void ValidateInteger(string itemName, Control control)
        {
            string text = control.Text;
            // Empty text passes here, so a required field needs ValidateRequired as well.
            if (string.IsNullOrEmpty(text) || isInteger(text))
            {
                return;
            }
            setError(control);
            throw new LogicException(FORMAT, itemName, INTEGER_FORMAT, text);
        }

        /// <summary>
        /// 整数の範囲チェック（min 以上 max 以下）。空は対象外。
        /// isSetErrorColor が true なら誤りのときコントロールをエラー色にしてフォーカスを移す。
        /// </summary>
        public static void ValidateIntegerRange(string itemName, Control control, int min, int max, bool isSetErrorColor)
        {
            string text = control.Text;
            if (string.IsNullOrEmpty(text))
            {
                return;
            }
            long value;
            // isInteger rejects signs other than "-", spaces and full-width digits before parsing.
            // Parsing as long keeps values just beyond the int range comparable. A digit string
            // too long for long fails TryParse and is reported as out of range.
            if (isInteger(text) && long.TryParse(text, NumberStyles.AllowLeadingSign, CultureInfo.InvariantCulture, out value)
                && value >= min && value <= max)
            {
                return;
            }
            // With isSetErrorColor false, the exception is thrown without coloring or moving
            // focus.
            if (isSetErrorColor)
            {
                setError(control);
            }
            // Example: with min 1 and max 99, "100" and "abc" both throw RANGE with "1", "99" and
            // the raw text.
            throw new LogicException(RANGE, itemName, min.ToString(), max.ToString(), text);
        }

        /// <summary>
        /// 日付の書式チェック（format どおりの実在する日付か）。空は対象外。
        /// </summary>
        public static void ValidateDateFormat(string itemName, Control control, string format)
        {
            string text = control.Text;
            DateTime date;
            // The text is trimmed and must match format exactly under the invariant culture. A day
            // that does not exist in the month fails as well.
            if (string.IsNullOrWhiteSpace(text)
                || DateTime.TryParseExact(text.Trim(), format, CultureInfo.InvariantCulture, DateTimeStyles.None, out date))
            {
                return;
            }
            setError(control);
            throw new LogicException(FORMAT, itemName, format, text);
        }

        /// <summary>
        /// 入力エラーの色を戻す（control とその中のすべてのコントロール）
        /// </summary>
        public static void ResetErrorColor(Control control)
        {
            // A DmsTextBox resets itself. Any other control is reset only when its back color is
            // exactly the error color, so other custom colors are kept.
            if (control is DmsTextBox textBox)
            {
                textBox.ResetErrorColor();
            }
            else if (!(control is Form) && control.BackColor == DmsConstColor.ERROR_BACK_COLOR)
            {
                control.ResetBackColor();
            }
            // Recurses into every child, so calling this on a form clears the marking on all
            // nested controls.
            foreach (Control child in control.Controls)
            {
                ResetErrorColor(child);
            }
        }

        private static bool isInteger(string text)
        {
            // One leading "-" is allowed. "-" alone and "" are rejected, and "-12" and "007" are
            // accepted.
            int start = text.StartsWith("-") ? 1 : 0;
            if (text.Length == start) return false;
            for (int i = start; i < text.Length; i++)
            {
                // Only ASCII '0' to '9' pass, so full-width digits and "+" fail.
                if (text[i] < '0' || text[i] > '9') return false;
            }
            return true;
        }

        private static void setError(Control control)
        {
            // A DmsTextBox uses its own error coloring, and any other control gets
            // ERROR_BACK_COLOR as its background. Focus always moves to the control.
            if (control is DmsTextBox textBox)
            {
                textBox.SetErrorColor();
            }
            else
            {
                control.BackColor = DmsConstColor.ERROR_BACK_COLOR;
            }
            control.Focus();
        }
    }
}
