/*
 * Text box that can limit input to half-width characters and shows a grey placeholder label while
 * it is empty. A character is half-width when StringUtility.GetByteCount gives 1 byte. When
 * AllowFullWithCharacter is false, OnKeyPress drops typed full-width keys, and OnTextChanged
 * strips full-width text that arrives any other way, such as pasting. OnTextChanged also refreshes
 * the placeholder.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.Utility;

namespace DrawingManagementCommon.FormControl
{
    /// <summary>
    /// テキストボックス：入力エラーの背景色と、空のときに薄く出す入力例（Placeholder）を持つ
    /// </summary>
    public class DmsTextBox : TextBox
    {
        private readonly Label placeholderLabel;

        public DmsTextBox()
        {
            // The label sits at (1,1) inside the box and starts hidden; updatePlaceholder decides
            // when it is visible.
            this.placeholderLabel = new Label
            {
                ForeColor = SystemColors.GrayText,
                BackColor = Color.Transparent,
                AutoSize = true,
                Location = new Point(1, 1),
                Visible = false,
            };
            // A click on the label would stay with the label, so focus is passed to the text box.
            this.placeholderLabel.Click += (s, e) => this.Focus();
            this.Controls.Add(this.placeholderLabel);
        }

        /// <summary>空のときに表示する入力例</summary>
        public string Placeholder
        {
            get { return this.placeholderLabel.Text; }
            set
            {
                this.placeholderLabel.Text = value;
                // Visibility is refreshed at once, so setting a placeholder on an already empty
                // box shows it.
                this.updatePlaceholder();
            }
        }

        /// <summary>全角文字の入力を許すか（false なら半角の英数字・記号・カナだけ）</summary>
        public bool AllowFullWithCharacter
        {
            get { return this.allowFullWithCharacter; }
            set
            {
                this.allowFullWithCharacter = value;
                // 半角だけの欄は日本語入力を使わない
                this.ImeMode = value ? ImeMode.NoControl : ImeMode.Disable;
            }
        }

        /// <summary>
        /// Defaults to true, so the box accepts any character until the property is set to false.
        /// </summary>
        private bool allowFullWithCharacter = true;

        /// <summary>
        /// 半角文字か（Shift_JIS で 1 バイトの文字：英数字・記号・半角カナ）
        /// </summary>
        public static bool IsHalfWidthChar(char c)
        {
            return StringUtility.GetByteCount(c.ToString()) == 1;
        }

        /// <summary>
        /// 全角文字を除いた文字列
        /// </summary>
        public static string RemoveFullWidthChars(string text)
        {
            var builder = new System.Text.StringBuilder(text.Length);
            foreach (char c in text)
            {
                // Control characters are kept whatever their byte count.
                if (IsHalfWidthChar(c) || char.IsControl(c))
                {
                    builder.Append(c);
                }
            }
            return builder.ToString();
        }

        /// <summary>入力エラーの色にする</summary>
        public void SetErrorColor()
        {
            this.BackColor = DmsConstColor.ERROR_BACK_COLOR;
        }

        /// <summary>入力エラーの色を戻す</summary>
        public void ResetErrorColor()
        {
            this.BackColor = SystemColors.Window;
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // Control keys such as BackSpace pass through, so editing still works in half-width
            // mode.
            if (!this.allowFullWithCharacter && !char.IsControl(e.KeyChar) && !IsHalfWidthChar(e.KeyChar))
            {
                e.Handled = true;
                return;
            }
            base.OnKeyPress(e);
        }

        protected override void OnTextChanged(EventArgs e)
        {
            if (!this.allowFullWithCharacter)
            {
                // 貼り付けなどで入った全角文字は取り除く
                string halfWidth = RemoveFullWidthChars(this.Text);
                if (halfWidth != this.Text)
                {
                    // The caret moves back by the number of removed characters. Example: "ab"
                    // followed by two full-width characters, with the caret at 4, becomes "ab"
                    // with the caret at 2.
                    int caret = Math.Max(0, this.SelectionStart - (this.Text.Length - halfWidth.Length));
                    // Setting Text raises OnTextChanged again. That nested call finds no
                    // full-width characters, runs the base handler and updates the placeholder, so
                    // this call returns without doing it twice.
                    this.Text = halfWidth;
                    this.SelectionStart = Math.Min(caret, halfWidth.Length);
                    return;
                }
            }
            base.OnTextChanged(e);
            this.updatePlaceholder();
        }

        private void updatePlaceholder()
        {
            // The label shows only when the box is empty and placeholder text is set.
            this.placeholderLabel.Visible = this.Text.Length == 0 && !string.IsNullOrEmpty(this.placeholderLabel.Text);
        }
    }
}
