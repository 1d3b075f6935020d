/*
 * Modal login dialog. The user ID field is prefilled with the last user who logged in
 * successfully. OK authenticates through UserInfo; on success it stores the user ID, writes the
 * login ticket and closes with DialogResult.OK. On failure it shows the server's message when
 * appropriate, clears the password and stays open. Cancel closes with DialogResult.Cancel and
 * needs no handler, because the button carries that result.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DrawingManagement.Properties;
using DrawingManagementCommon;
using DrawingManagementCommon.Common;
using DrawingManagementCommon.Data;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Message;
using DrawingManagementCommon.Trans;

namespace DrawingManagement.Window
{
    /// <summary>
    /// ログイン画面：ユーザーIDとパスワードでログインする。失敗したらサーバーのメッセージを出して開いたままにする。
    /// </summary>
    public class G0001_Login : DmsBaseForm
    {
        private readonly DmsLabel Lbl_UserId;
        private readonly DmsTextBox Txt_UserId;
        private readonly DmsLabel Lbl_Password;
        private readonly DmsTextBox Txt_Password;
        private readonly DmsButton Btn_OK;
        private readonly DmsButton Btn_Cancel;

        public G0001_Login()
        {
            this.Name = "G0001_Login";
            this.Text = "ログイン";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterScreen;
            this.ClientSize = new Size(360, 190);

            this.Lbl_UserId = new DmsLabel { Name = "Lbl_UserId", Text = "ユーザーID", Location = new Point(20, 20), Size = new Size(100, 20) };
            this.Txt_UserId = new DmsTextBox { Name = "Txt_UserId", Location = new Point(130, 18), Size = new Size(200, 20), TabIndex = 0 };
            this.Lbl_Password = new DmsLabel { Name = "Lbl_Password", Text = "パスワード", Location = new Point(20, 56), Size = new Size(100, 20) };
            this.Txt_Password = new DmsTextBox { Name = "Txt_Password", Location = new Point(130, 54), Size = new Size(200, 20), TabIndex = 1, UseSystemPasswordChar = true };
            this.Btn_OK = new DmsButton { Name = "Btn_OK", Text = "ログイン", Location = new Point(150, 100), Size = new Size(85, 28), TabIndex = 2 };
            // Because the cancel button carries DialogResult.Cancel, a click closes the modal
            // dialog with Cancel without any Click handler.
            this.Btn_Cancel = new DmsButton { Name = "Btn_Cancel", Text = "キャンセル", Location = new Point(245, 100), Size = new Size(85, 28), TabIndex = 3, DialogResult = DialogResult.Cancel };
            this.Btn_OK.Click += new EventHandler(this.Btn_OK_Click);

            this.panel.Controls.Add(this.Lbl_UserId);
            this.panel.Controls.Add(this.Txt_UserId);
            this.panel.Controls.Add(this.Lbl_Password);
            this.panel.Controls.Add(this.Txt_Password);
            this.panel.Controls.Add(this.Btn_OK);
            this.panel.Controls.Add(this.Btn_Cancel);
            // AcceptButton makes Enter in either text box run the same login as clicking OK;
            // CancelButton maps Escape to cancel.
            this.AcceptButton = this.Btn_OK;
            this.CancelButton = this.Btn_Cancel;

            // 前回ログインしたユーザー
            this.Txt_UserId.Text = Settings.Default.LastUserId;
            // Focus is set in Shown because controls cannot take focus before the window is
            // visible. With a remembered user, the cursor goes straight to the password box.
            this.Shown += (s, e) => (this.Txt_UserId.Text.Length == 0 ? this.Txt_UserId : this.Txt_Password).Focus();
        }

        private void Btn_OK_Click(object sender, EventArgs e)
        {
            try
            {
                // Only the user ID is trimmed; the password is sent exactly as typed, spaces
                // included.
                string userId = this.Txt_UserId.Text.Trim();
                UserInfo user = UserInfo.GetInstance();
                // The current language and this form's name go with the credentials. When this
                // returns false, user.LoginMessageId and LoginMessageArgs hold the outcome.
                if (user.Authenticate(userId, this.Txt_Password.Text, SystemVariable.ApplicationLanguage, this.Name))
                {
                    // The user ID is saved only after a successful login, so a failed attempt does
                    // not change the prefilled value next time.
                    Settings.Default.LastUserId = userId;
                    Settings.Default.Save();
                    new DmsLoginTicket().writeTicketInfo();
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                    return;
                }

                // 接続エラーは送信時に表示済み。確認・情報（二段階認証の取消など）は出さない。
                if (!DmsMessage.IsCanContinuWithoutError(user.LoginMessageId) && user.LoginMessageId != DmsWebRequest.CONNECT_ERROR)
                {
                    DMSMessageBox.ShowMessage(user.LoginMessageId, user.LoginMessageArgs);
                }
                // Clearing the password and focusing it again lets the user retype at once while
                // the user ID stays.
                this.Txt_Password.Clear();
                this.Txt_Password.Focus();
            }
            catch (Exception ex)
            {
                // Any exception is shown and the dialog stays open so the user can try again.
                this.ShowException(ex);
            }
        }
    }
}
