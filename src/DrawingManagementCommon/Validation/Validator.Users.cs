using System.Windows.Forms;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Utility;
using Stec.Common.Exception;

namespace DrawingManagementCommon.Validation
{
    /// <summary>
    /// 入力チェック（ポリシー設定画面 M0004P_Policy が使うもの）
    /// </summary>
    public static partial class Validator
    {
        /// <summary>{0}は{1}バイト以内で入力してください。（入力: {2}バイト）</summary>
        public const string LENGTH = "E0004";
        /// <summary>{0}は{1}の形式で入力してください。（入力値: {2}）</summary>
        public const string FORMAT = "E0005";

        /// <summary>入力コントロールを通常の色に戻す</summary>
        public static void ResetErrorColor(Control control)
        {
            if (control is DmsTextBox textBox)
            {
                textBox.ResetErrorColor();
            }
        }

        /// <summary>桁数チェック（バイト数が maxLength を超えれば誤り）</summary>
        public static void ValidateLength(string itemName, Control control, int maxLength)
        {
            int length = StringUtility.GetByteCount(control.Text);
            if (length <= maxLength)
            {
                return;
            }
            markError(control);
            throw new LogicException(LENGTH, itemName, maxLength, length);
        }

        /// <summary>整数チェック（空は通す）</summary>
        public static void ValidateInteger(string itemName, Control control)
        {
            if (string.IsNullOrEmpty(control.Text) || int.TryParse(control.Text, out _))
            {
                return;
            }
            markError(control);
            throw new LogicException(FORMAT, itemName, "整数", control.Text);
        }

        private static void markError(Control control)
        {
            if (control is DmsTextBox textBox)
            {
                textBox.SetErrorColor();
            }
            control.Focus();
        }
    }
}
