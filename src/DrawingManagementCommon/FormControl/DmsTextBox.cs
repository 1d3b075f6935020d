using System;
using System.Drawing;
using System.Windows.Forms;
using DrawingManagementCommon.Const;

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
            this.placeholderLabel = new Label
            {
                ForeColor = SystemColors.GrayText,
                BackColor = Color.Transparent,
                AutoSize = true,
                Location = new Point(1, 1),
                Visible = false,
            };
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
                this.updatePlaceholder();
            }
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

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            this.updatePlaceholder();
        }

        private void updatePlaceholder()
        {
            this.placeholderLabel.Visible = this.Text.Length == 0 && !string.IsNullOrEmpty(this.placeholderLabel.Text);
        }
    }
}
