/*
 * Runs a key check for a login in progress. The constructor keeps the user ID, the server's key
 * identifier and the issue time, shows the user ID and issue time in the guide text, and lays out
 * the input and buttons on the base form's panel. Pressing 認証 or Enter sends all three kept values
 * plus the trimmed input to UserInfo.AuthenticateKey, and that result decides whether the dialog
 * closes or stays open for another try. Esc or キャンセル ends the dialog as Cancel without calling the
 * check.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DrawingManagementCommon;
using DrawingManagementCommon.Data;
using DrawingManagementCommon.FormControl;

namespace DrawingManagementParking.Window
{
    /// <summary>
    /// 二段階認証画面：メールで届いた認証キーを入力してログインを完了する。
    /// 正しいキーなら DialogResult.OK で閉じ、ユーザーはログイン済みになる。誤りならメッセージを出して開いたまま。
    /// </summary>
    public class G8003P_Authenticate : DmsBaseForm
    {
        /// <summary>
        /// These stay unchanged for the dialog's lifetime, so every retry in Btn_OK_Click sends the
        /// same user, key identifier and issue time.
        /// </summary>
        private readonly string userId;
        private readonly string randomKey;
        private readonly string hakkoDate;

        private readonly DmsLabel Lbl_Guide;
        private readonly DmsLabel Lbl_AuthKey;
        private readonly DmsTextBox Txt_AuthKey;
        private readonly DmsButton Btn_OK;
        private readonly DmsButton Btn_Cancel;

        /// <param name="userId">ログインするユーザーID</param>
        /// <param name="key">サーバーが発行した認証の識別子（RandomKey2FA）</param>
        /// <param name="hakkoDate">認証キーの発行日時（HakkoDate2FA）</param>
        public G8003P_Authenticate(string userId, string key, string hakkoDate)
        {
            this.userId = userId;
            this.randomKey = key;
            this.hakkoDate = hakkoDate;

            this.Name = "G8003P_Authenticate";
            this.Text = "二段階認証";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ClientSize = new Size(380, 190);

            this.Lbl_Guide = new DmsLabel
            {
                Name = "Lbl_Guide",
                Text = string.Format("{0} 宛てにメールで認証キーを送信しました（{1} 発行）。\n認証キーを入力してください。", userId, hakkoDate),
                Location = new Point(20, 14),
                Size = new Size(340, 40),
            };
            this.Lbl_AuthKey = new DmsLabel { Name = "Lbl_AuthKey", Text = "認証キー", Location = new Point(20, 68), Size = new Size(80, 20) };
            // MaxLength stops input after six characters; the key is not checked for digits or
            // length here, only trimmed before it is sent.
            this.Txt_AuthKey = new DmsTextBox { Name = "Txt_AuthKey", Location = new Point(110, 66), Size = new Size(150, 20), MaxLength = 6, TabIndex = 0 };
            this.Btn_OK = new DmsButton { Name = "Btn_OK", Text = "認証", Location = new Point(180, 110), Size = new Size(85, 28), TabIndex = 1 };
            // Setting DialogResult on the button lets a modal ShowDialog close as Cancel on click
            // without a handler of its own.
            this.Btn_Cancel = new DmsButton { Name = "Btn_Cancel", Text = "キャンセル", Location = new Point(275, 110), Size = new Size(85, 28), TabIndex = 2, DialogResult = DialogResult.Cancel };
            this.Btn_OK.Click += new EventHandler(this.Btn_OK_Click);

            this.panel.Controls.Add(this.Lbl_Guide);
            this.panel.Controls.Add(this.Lbl_AuthKey);
            this.panel.Controls.Add(this.Txt_AuthKey);
            this.panel.Controls.Add(this.Btn_OK);
            this.panel.Controls.Add(this.Btn_Cancel);
            // Enter in the dialog runs Btn_OK_Click, and Esc through CancelButton acts like the
            // キャンセル button.
            this.AcceptButton = this.Btn_OK;
            this.CancelButton = this.Btn_Cancel;
        }

        private void Btn_OK_Click(object sender, EventArgs e)
        {
            try
            {
                UserInfo user = UserInfo.GetInstance();
                // The form's Name is passed as the last argument; a false result leaves the reason
                // in user.LoginMessageId and LoginMessageArgs, which are read just below.
                if (user.AuthenticateKey(this.userId, this.randomKey, this.hakkoDate, this.Txt_AuthKey.Text.Trim(), this.Name))
                {
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                    return;
                }
                DMSMessageBox.ShowMessage(user.LoginMessageId, user.LoginMessageArgs);
                // Colouring, selecting all and refocusing let the user type over the rejected key
                // at once without clearing it first.
                this.Txt_AuthKey.SetErrorColor();
                this.Txt_AuthKey.SelectAll();
                this.Txt_AuthKey.Focus();
            }
            catch (Exception ex)
            {
                // An exception from the check is shown through the base form and the dialog stays
                // open, so the user can try again or cancel.
                this.ShowException(ex);
            }
        }
    }
}
