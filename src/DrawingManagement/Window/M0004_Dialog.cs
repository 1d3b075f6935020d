/*
 * Edits one user row in a modal dialog. On Load it clears the inputs, binds the role combo to
 * receiveRollList, treats the row as new when its USERID is blank, copies an existing user's
 * values into the controls, and then locks fields by user state. On Regist it runs the required,
 * duplicate-ID and self-delete checks in that order, and any failure shows a message and leaves
 * the dialog open. On success it builds returnUser as a detached copy of receiveUser carrying the
 * edited values, sets DialogResult to OK and closes. Load reads receiveUser and receiveRollList,
 * and setEnabledControl reads receiveLoginUserEdit and isRead, so these must be set before the
 * dialog is shown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DrawingManagementCommon;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.Data;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Lang;
using DrawingManagementCommon.Utility;
using DrawingManagementCommon.Validation;
using Stec.Common.Exception;

namespace DrawingManagement.Window
{
    /// <summary>
    /// ユーザー情報の登録・変更画面（基底）。ユーザーマスタ画面から渡されたユーザー、
    /// またはログインユーザー自身（LoginUserEdit）の情報を編集する。製品版は派生クラスで項目を足す。
    /// </summary>
    public partial class M0004_Dialog : DmsBaseForm
    {
        /// <summary>{0}は既に登録されています。</summary>
        protected const string MSG_DUPLICATE = "EP0056";
        /// <summary>ログイン中のユーザーは削除できません。</summary>
        protected const string MSG_SELF_DELETE = "EP0057";

        protected enum LOAD_REQ_PARAMS
        {
            ProcDiv,
            UserId
        }

        protected enum LOAD_RES_PARAMS
        {
            User,
            Roll
        }

        protected enum SAVE_REQ_PARAMS
        {
            ProcDiv
        }

        protected TableLayoutPanel Lay_Screen;
        protected FlowLayoutPanel Lay_Chk;
        protected FlowLayoutPanel Lay_Button;
        protected DmsLabel Lbl_UserId;
        protected DmsTextBox Txt_UserId;
        protected DmsLabel Lbl_UserName;
        protected DmsTextBox Txt_UserName;
        protected DmsLabel Lbl_UserNameKana;
        protected DmsTextBox Txt_UserNameKana;
        protected DmsLabel Lbl_Password;
        protected DmsTextBox Txt_Password;
        protected DmsLabel Lbl_PasswordRule;
        /// <summary>
        /// Hidden label that holds the stored password value from the row, so editPassword can
        /// return it unchanged when the password box is left empty.
        /// </summary>
        protected DmsLabel Lbl_OriginalPassword;
        protected DmsLabel Lbl_MailAddress;
        protected DmsTextBox Txt_MailAddress;
        protected DmsLabel Lbl_Roll;
        protected DmsComboBox Cmb_Roll;
        protected DmsCheckbox Chk_Admin;
        protected DmsCheckbox Chk_DelFlg;
        protected DmsButton Btn_Regist;
        protected DmsButton Btn_Cancel;

        /// <summary>編集するユーザー（マスタの行）</summary>
        protected DataRow receiveUser;
        /// <summary>権限の選択肢（ROLL_NAME, ROLLID）</summary>
        protected DataTable receiveRollList;
        /// <summary>ログインユーザー自身の編集か</summary>
        protected bool receiveLoginUserEdit;
        /// <summary>登録した内容（ユーザーマスタ画面へ返す）</summary>
        protected DataRow returnUser;
        /// <summary>新規ユーザーか</summary>
        protected bool isNewUser;
        /// <summary>照会のみか</summary>
        protected bool isRead;
        /// <summary>SSO 連携ユーザーか（パスワードは変更できない）</summary>
        protected bool isSSORelation;

        /// <summary>
        /// Cancel only calls Close, so returnUser stays null and a modal caller gets
        /// DialogResult.Cancel instead of OK.
        /// </summary>
        public M0004_Dialog()
        {
            this.InitializeComponent();
            this.Load += new EventHandler(this.M0004_Dialog_Load);
            this.Btn_Regist.Click += new EventHandler(this.Btn_Regist_Click);
            this.Btn_Cancel.Click += (s, e) => this.Close();
        }

        /// <summary>ログインユーザー自身の情報を編集する</summary>
        public bool LoginUserEdit
        {
            // Write-only; it must be set before Load, because setEnabledControl reads it there to
            // lock the role, admin and delete controls.
            set { this.receiveLoginUserEdit = value; }
        }

        /// <summary>登録済みのユーザーID（新規・変更時の重複チェック用）</summary>
        public List<string> AllUserId { get; set; } = new List<string>();

        /// <summary>
        /// Builds the layout in code as a one-column table with one auto-sized row per control, in
        /// array order. initControl, resetErrorColor and setEnabledControl loop over
        /// Lay_Screen.Controls and see only these direct children, so Chk_Admin (inside Lay_Chk)
        /// and the two buttons (inside Lay_Button) are reached only through their panels.
        /// </summary>
        private void InitializeComponent()
        {
            this.Lay_Screen = new TableLayoutPanel { Name = "Lay_Screen", Dock = DockStyle.Top, AutoSize = true, ColumnCount = 1, Padding = new Padding(10) };
            this.Lay_Screen.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));

            this.Lbl_UserId = newLabel("Lbl_UserId", "ユーザーID");
            this.Txt_UserId = newTextBox("Txt_UserId");
            this.Lbl_UserName = newLabel("Lbl_UserName", "ユーザー名");
            this.Txt_UserName = newTextBox("Txt_UserName");
            this.Lbl_UserNameKana = newLabel("Lbl_UserNameKana", "ユーザー名（カナ）");
            this.Txt_UserNameKana = newTextBox("Txt_UserNameKana");
            this.Lbl_Password = newLabel("Lbl_Password", "パスワード");
            this.Txt_Password = newTextBox("Txt_Password");
            this.Txt_Password.UseSystemPasswordChar = true;
            this.Lbl_PasswordRule = newLabel("Lbl_PasswordRule", string.Empty);
            this.Lbl_OriginalPassword = newLabel("Lbl_OriginalPassword", string.Empty);
            this.Lbl_OriginalPassword.Visible = false;
            this.Lbl_MailAddress = newLabel("Lbl_MailAddress", "メールアドレス");
            this.Txt_MailAddress = newTextBox("Txt_MailAddress");
            this.Lbl_Roll = newLabel("Lbl_Roll", "権限");
            this.Cmb_Roll = new DmsComboBox { Name = "Cmb_Roll", Dock = DockStyle.Fill, DropDownStyle = ComboBoxStyle.DropDownList };
            this.Lay_Chk = new FlowLayoutPanel { Name = "Lay_Chk", Dock = DockStyle.Fill, Height = 24 };
            this.Chk_Admin = new DmsCheckbox { Name = "Chk_Admin", Text = "管理者", Size = new Size(128, 18) };
            this.Lay_Chk.Controls.Add(this.Chk_Admin);
            this.Chk_DelFlg = new DmsCheckbox { Name = "Chk_DelFlg", Text = "削除", Size = new Size(128, 18) };
            this.Lay_Button = new FlowLayoutPanel { Name = "Lay_Button", Dock = DockStyle.Fill, AutoSize = true, FlowDirection = FlowDirection.RightToLeft };
            this.Btn_Cancel = new DmsButton { Name = "Btn_Cancel", Text = "キャンセル", Size = new Size(90, 28) };
            this.Btn_Regist = new DmsButton { Name = "Btn_Regist", Text = "登録", Size = new Size(90, 28) };
            this.Lay_Button.Controls.Add(this.Btn_Cancel);
            this.Lay_Button.Controls.Add(this.Btn_Regist);

            Control[] rows =
            {
                this.Lbl_UserId, this.Txt_UserId, this.Lbl_UserName, this.Txt_UserName,
                this.Lbl_UserNameKana, this.Txt_UserNameKana, this.Lbl_Password, this.Txt_Password,
                this.Lbl_PasswordRule, this.Lbl_OriginalPassword, this.Lbl_MailAddress, this.Txt_MailAddress,
                this.Lbl_Roll, this.Cmb_Roll, this.Lay_Chk, this.Chk_DelFlg, this.Lay_Button
            };
            this.Lay_Screen.RowCount = rows.Length;
            for (int i = 0; i < rows.Length; i++)
            {
                this.Lay_Screen.RowStyles.Add(new RowStyle(SizeType.AutoSize));
                this.Lay_Screen.Controls.Add(rows[i], 0, i);
            }

            this.panel.Controls.Add(this.Lay_Screen);
            this.Name = "M0004_Dialog";
            this.Text = "ユーザー情報";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.AcceptButton = this.Btn_Regist;
        }

        /// <summary>
        /// Shared factory, so every field label gets the same auto-size and margins.
        /// </summary>
        private static DmsLabel newLabel(string name, string text)
        {
            return new DmsLabel { Name = name, Text = text, AutoSize = true, Margin = new Padding(3, 6, 3, 0) };
        }

        private static DmsTextBox newTextBox(string name)
        {
            return new DmsTextBox { Name = name, Dock = DockStyle.Fill };
        }

        /// <summary>
        /// 画面表示時
        /// </summary>
        protected virtual void M0004_Dialog_Load(object sender, EventArgs e)
        {
            // Any failure during load, such as a missing column or a null receiveUser, is shown
            // through ShowException and the dialog still opens.
            try
            {
                // Runs before setUserData; in the other order, the clearing would wipe the loaded
                // values.
                this.initControl();
                // The combo must be bound before setUserData sets SelectedValue, so that a ROLLID
                // can match one of its items.
                this.Cmb_Roll.setDataTable(this.receiveRollList, TBM_ROLL.ROLL_NAME.ToString(), TBM_ROLL.ROLLID.ToString());
                // A USERID of "", whitespace or DBNull (DBNull.ToString() gives "") marks a new
                // user; for example, "  " is treated as new.
                this.isNewUser = string.IsNullOrWhiteSpace(this.receiveUser[TBM_USER.USERID.ToString()].ToString());
                if (!this.isNewUser)
                {
                    // Only a value of exactly "1" marks an SSO-linked user. New users keep false,
                    // so their password box stays enabled.
                    this.isSSORelation = "1".Equals(this.receiveUser[TBM_USER.SSO_LINKAGE_FLG.ToString()].ToString());
                    this.setUserData();
                }
                // Runs last because it depends on isNewUser and isSSORelation, which were set just
                // above.
                this.setEnabledControl();
            }
            catch (Exception ex)
            {
                this.ShowException(ex);
            }
        }

        /// <summary>
        /// 登録ボタン：入力をチェックし、登録内容を returnUser に入れて閉じる
        /// </summary>
        protected virtual void Btn_Regist_Click(object sender, EventArgs e)
        {
            try
            {
                // Clears the marks left by the previous attempt before the checks run again.
                this.resetErrorColor();
                this.resetStatusTxt();
                // Each check shows its own message and returns false, so the first failure stops
                // the save and the dialog stays open for correction.
                if (!this.checkInput()) { return; }
                if (!this.checkUserIdExists(this.Txt_UserId.Text)) { return; }
                // The self-delete check runs only when the delete box is ticked.
                if (this.Chk_DelFlg.Checked && !this.checkDeletableUser(this.Txt_UserId.Text)) { return; }

                // NewRow gives a detached row with the table's schema, and copying ItemArray
                // carries over columns this screen does not edit. The row is not added to the
                // table, and receiveUser is not changed.
                this.returnUser = this.receiveUser.Table.NewRow();
                this.returnUser.ItemArray = this.receiveUser.ItemArray;
                this.returnUser[TBM_USER.USERID.ToString()] = this.Txt_UserId.Text;
                this.returnUser[TBM_USER.USERNAME.ToString()] = this.Txt_UserName.Text;
                this.returnUser[TBM_USER.USERNAME_KANA.ToString()] = this.Txt_UserNameKana.Text;
                // Either the newly encrypted password or the stored value kept in
                // Lbl_OriginalPassword; see editPassword.
                this.returnUser[TBM_USER.PASSWD.ToString()] = this.editPassword();
                this.returnUser[TBM_USER.ADMIN_FLG.ToString()] = this.Chk_Admin.Checked ? "1" : "0";
                this.returnUser[TBM_USER.MAIL_ADD.ToString()] = this.Txt_MailAddress.Text;
                this.returnUser[TBM_USER.ROLLID.ToString()] = this.Cmb_Roll.SelectedValue;
                // Flags are stored as "1"/"0" strings, the same form setUserData reads back.
                this.returnUser[COMMON.DEL_FLG.ToString()] = this.Chk_DelFlg.Checked ? "1" : "0";
                // OK tells the caller that returnUser holds the values to save.
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            catch (Exception ex)
            {
                this.ShowException(ex);
            }
        }

        /// <summary>
        /// 項目の初期化
        /// </summary>
        protected virtual void initControl()
        {
            // Only text boxes that sit directly in Lay_Screen are cleared.
            foreach (Control c in this.Lay_Screen.Controls)
            {
                if (c is DmsTextBox textBox)
                {
                    textBox.Clear();
                }
            }
            this.Txt_UserId.MaxLength = 20;
            this.Txt_Password.MaxLength = 15;
            // Tells the user that an empty password box keeps the current password.
            this.Lbl_PasswordRule.Text = "（変更しない場合は空欄）";
            this.Lbl_PasswordRule.ForeColor = SystemColors.ControlText;
            // A new user has no stored password, so saving with an empty password box stores "".
            this.Lbl_OriginalPassword.Text = string.Empty;
            this.Chk_Admin.Checked = false;
            this.Chk_DelFlg.Checked = false;
        }

        /// <summary>
        /// 編集するユーザーの情報を項目に設定する
        /// </summary>
        protected virtual void setUserData()
        {
            // A DBNull cell becomes "" through ToString().
            this.Txt_UserId.Text = this.receiveUser[TBM_USER.USERID.ToString()].ToString();
            this.Txt_UserName.Text = this.receiveUser[TBM_USER.USERNAME.ToString()].ToString();
            this.Txt_UserNameKana.Text = this.receiveUser[TBM_USER.USERNAME_KANA.ToString()].ToString();
            this.Txt_MailAddress.Text = this.receiveUser[TBM_USER.MAIL_ADD.ToString()].ToString();
            this.Lbl_OriginalPassword.Text = this.receiveUser[TBM_USER.PASSWD.ToString()].ToString();
            // The box is ticked only when the flag is exactly "1".
            this.Chk_Admin.Checked = "1".Equals(this.receiveUser[TBM_USER.ADMIN_FLG.ToString()].ToString());
            this.Chk_DelFlg.Checked = "1".Equals(this.receiveUser[COMMON.DEL_FLG.ToString()].ToString());
            // Selects the combo item whose ROLLID value matches the user's role.
            this.Cmb_Roll.SelectedValue = this.receiveUser[TBM_USER.ROLLID.ToString()].ToString();
        }

        /// <summary>
        /// 項目の使用可否
        /// </summary>
        protected virtual void setEnabledControl()
        {
            // ユーザーIDは新規のときだけ入力できる
            this.Txt_UserId.ReadOnly = !this.isNewUser;

            // ログインユーザー自身は権限・管理者・削除を変更できない
            if (this.receiveLoginUserEdit)
            {
                this.Cmb_Roll.Enabled = false;
                this.Chk_Admin.Enabled = false;
                this.Chk_DelFlg.Enabled = false;
            }

            // SSO 連携ユーザーのパスワードは連携元で管理する
            if (this.isSSORelation)
            {
                this.Txt_Password.Enabled = false;
            }

            // 照会のみ
            if (this.isRead)
            {
                // Disables every row except the button panel. Disabling Lay_Chk also disables the
                // Chk_Admin inside it.
                foreach (Control c in this.Lay_Screen.Controls)
                {
                    if (c != this.Lay_Button)
                    {
                        c.Enabled = false;
                    }
                }
                // Lay_Button stays enabled so Cancel still works, which is why Regist is disabled
                // on its own.
                this.Btn_Regist.Enabled = false;
            }
        }

        /// <summary>
        /// 必須項目のチェック（誤りはメッセージを出して false）
        /// </summary>
        protected bool checkInput()
        {
            try
            {
                // ValidateRequired throws a LogicException for an empty field. User ID is checked
                // first, so only its message appears when both fields are empty.
                Validator.ValidateRequired(this.Lbl_UserId.Text, this.Txt_UserId);
                Validator.ValidateRequired(this.Lbl_UserName.Text, this.Txt_UserName);
                return true;
            }
            catch (LogicException ex)
            {
                // Shows the message id and arguments carried by the exception.
                DMSMessageBox.ShowMessage(ex.MessageId, ex.MessageArgs);
                return false;
            }
        }

        /// <summary>
        /// ユーザーIDの重複チェック（新規、または ID を変えたときに登録済みの ID ならメッセージを出して false）
        /// </summary>
        protected bool checkUserIdExists(string userId)
        {
            // For a new user originalId is null, so any ID already in AllUserId is rejected. For
            // an existing user, keeping the same ID passes even though that ID is in the list:
            // editing "u01" and keeping "u01" passes, while "u02" fails if "u02" is already
            // registered.
            string originalId = this.isNewUser ? null : this.receiveUser[TBM_USER.USERID.ToString()].ToString();
            // Both the comparison and Contains are ordinal and case-sensitive, so "U01" and "u01"
            // count as different IDs.
            if (userId != originalId && this.AllUserId.Contains(userId))
            {
                this.Txt_UserId.SetErrorColor();
                DMSMessageBox.ShowMessage(MSG_DUPLICATE, this.Lbl_UserId.Text);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 削除できるユーザーか（ログイン中のユーザーは削除できない）
        /// </summary>
        protected bool checkDeletableUser(string userId)
        {
            // Compares with the logged-in user's ID, so ticking delete on your own account is
            // refused even when editing from the master screen.
            if (userId == UserInfo.GetInstance().UserId)
            {
                DMSMessageBox.ShowMessage(MSG_SELF_DELETE);
                return false;
            }
            return true;
        }

        /// <summary>
        /// 登録するパスワード：入力があれば暗号化したもの、無ければ元のパスワード
        /// </summary>
        protected virtual string editPassword()
        {
            // Only a truly empty box keeps the old value; a box holding only spaces counts as
            // input and is encrypted.
            if (string.IsNullOrEmpty(this.Txt_Password.Text))
            {
                return this.Lbl_OriginalPassword.Text;
            }
            // Encrypts the new password and returns it in that form.
            return StringUtility.Encryption(this.Txt_Password.Text);
        }

        /// <summary>入力エラーの色を戻す</summary>
        protected void resetErrorColor()
        {
            foreach (Control c in this.Lay_Screen.Controls)
            {
                if (c is DmsTextBox textBox)
                {
                    textBox.ResetErrorColor();
                }
            }
        }

        /// <summary>ステータス表示を消す</summary>
        protected void resetStatusTxt()
        {
            // Clears the status text left from earlier messages.
            this.StatusMessage = string.Empty;
        }
    }
}
