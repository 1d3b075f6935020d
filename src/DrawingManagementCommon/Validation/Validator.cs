using System.Windows.Forms;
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

        /// <summary>
        /// 必須入力チェック
        /// </summary>
        /// <param name="itemName">項目名（メッセージに差し込む）</param>
        /// <param name="control">入力コントロール</param>
        public static void ValidateRequired(string itemName, Control control)
        {
            if (!string.IsNullOrWhiteSpace(control.Text))
            {
                return;
            }
            if (control is DmsTextBox textBox)
            {
                textBox.SetErrorColor();
            }
            control.Focus();
            throw new LogicException(REQUIRED, itemName);
        }
    }
}
