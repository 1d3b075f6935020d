/*
 * Extends the inherited user edit dialog with a print-control combo and three checkbox flags
 * (Chk_Nidankai, Chk_AccountLock, Chk_PasswordReset), then sends them along with the usual user
 * fields. On load, initControl splices the new controls into the inherited Lay_Screen grid. When
 * the signed-in user edits their own account, the user, role and print-control lists are fetched
 * from the M0004 web API; otherwise the caller supplies them. The lists are then bound, the user's
 * values are filled in and the controls are enabled or disabled. On register, the input is
 * validated and a typed password may be checked with the server. The form then either posts the
 * save itself or copies the edits into returnUser for the caller. A random initial password is
 * generated during registration and kept in initPassword, so editPassword can encrypt that same
 * value when the reset box is ticked. isForceReset and isWebReqOk together make closing ask for
 * confirmation unless the save succeeded.
 */
using DrawingManagement.Window;
using DrawingManagementCommon;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.Data;
using DrawingManagementCommon.Error;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Lang;
using DrawingManagementCommon.Message;
using DrawingManagementCommon.Trans;
using DrawingManagementCommon.Utility;
using Stec.Common.Exception;
using System;
using System.ComponentModel;
using System.Data;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace DrawingManagementParking.Window
{
    public partial class M0004P_Dialog : M0004_Dialog
    {
        /// <summary>
        /// List bound to Cmb_PrintControl during load; it is set through PrintControlList, or
        /// replaced by the server's list when editing the signed-in user.
        /// </summary>
        private DataTable receivePrintControlList;
        /// <summary>
        /// Last string made by generateRandomString; editPassword encrypts this value when
        /// Chk_PasswordReset is ticked, so it must be generated before editPassword runs.
        /// </summary>
        private string initPassword = string.Empty;
        /// <summary>
        /// Set during load when the fetched user's PASSWD_UPDATEWAIT is "1"; registration then runs
        /// the required check on the password box.
        /// </summary>
        private bool isNewPasswordLogin = false;
        /// <summary>
        /// Set by the caller through ForceResetPassword; it changes enabled state, the password
        /// hints and the closing behaviour.
        /// </summary>
        private bool isForceReset = false;
        /// <summary>
        /// Arms the close confirmation; only ever true while isForceReset is set, and dropped when
        /// the server refuses the password check so the dialog can close.
        /// </summary>
        private bool isWebReqOk = false;

        /// <summary>
        /// Write-only; it must be set before the form loads, because load binds the list to the
        /// combo.
        /// </summary>
        [Browsable(true)]
        [Category("ElsaTro Drawing System")]
        [Description("印刷制御を設定してください")]
        public DataTable PrintControlList
        {
            set
            {
                this.receivePrintControlList = value;
            }
        }

        /// <summary>
        /// Write-only; it must be set before the form loads, since load and setEnabledControl read
        /// isForceReset.
        /// </summary>
        [Browsable(true)]
        [Category("ElsaTro Drawing System")]
        [Description("ログイン処理による強制パスワード変更必要の場合")]
        public bool ForceResetPassword
        {
            set
            {
                this.isForceReset = value;
            }
        }

        /// <summary>
        /// Key names used to read extra parts of the load response; PrintControlList names the
        /// print-control table.
        /// </summary>
        private enum LOAD_RES_PARAMS_P
        {
            PrintControlList
        }

        public M0004P_Dialog()
        {
            InitializeComponent();
            // FormClosing is hooked here so the forced-reset confirmation runs on every close
            // path, including the title-bar close button.
            this.FormClosing += new FormClosingEventHandler(this.M0004P_Dialog_FormClosing);
        }

        /// <summary>
        /// Replaces the inherited load handler. initControl runs first so the added rows exist.
        /// Data is bound before setUserData so the combo values can match. setEnabledControl runs
        /// last because it reads isNewUser and isSSORelation.
        /// </summary>
        protected override async void M0004_Dialog_Load(object sender, EventArgs e)
        {
            try
            {
                this.initControl();

                // ログインユーザーの編集時は、追加の商品のみ取得する
                if (this.receiveLoginUserEdit)
                {
                    // ◆サーバ処理「マスタ情報取得」
                    using (DmsWebRequest req = new DmsWebRequest(this))
                    {
                        //プロシージャID
                        req.ProcId = ProcDefine.PROCESS1;
                        // Load request for the signed-in user: ProcDiv "LOAD_USER" plus the
                        // current UserId.
                        req.WebAPI = WebAPIDefine.M0004_API;
                        req.SetParams(LOAD_REQ_PARAMS.ProcDiv.ToString(), "LOAD_USER");
                        req.SetParams(LOAD_REQ_PARAMS.UserId.ToString(), UserInfo.GetInstance().UserId);
                        
                        //リクエスト送信
                        var res = req.DoPostAsync(true);
                        // Result blocks until the post completes; false closes the dialog without
                        // binding anything.
                        if (res.Result == true)
                        {
                            // A response message that does not allow continuing closes the form
                            // before any data is read.
                            if (!DmsMessage.IsCanContinu(req.ResMessageId))
                            {
                                this.Close();
                                return;
                            }

                            // Only the first row is used; an empty or missing table keeps the
                            // receiveUser set earlier.
                            DataTable receiveUserInfo = req.DeserializeObject<DataTable>(LOAD_RES_PARAMS.User.ToString());
                            if (receiveUserInfo != null && receiveUserInfo.Rows.Count > 0)
                            {
                                this.receiveUser = receiveUserInfo.Rows[0];
                                // "1" in PASSWD_UPDATEWAIT marks a pending password change, which
                                // makes the password field required at registration.
                                if ("1".Equals(this.receiveUser[TBM_USER_P.PASSWD_UPDATEWAIT.ToString()].ToString()))
                                { 
                                    isNewPasswordLogin = true;
                                }
                            }
                            // Roles and print controls come from the same response and replace
                            // anything the caller set.
                            this.receiveRollList = req.DeserializeObject<DataTable>(LOAD_RES_PARAMS.Roll.ToString());
                            this.receivePrintControlList = req.DeserializeObject<DataTable>(LOAD_RES_PARAMS_P.PrintControlList.ToString());
                        }
                        else
                        {
                            this.Close();
                            return;
                        }
                    }
                }


                // コンボボックス設定：権限
                this.Cmb_Roll.Items.Clear();
                // Roles show ROLL_NAME and store ROLLID as the value.
                this.Cmb_Roll.setDataTable(this.receiveRollList, TBM_ROLL.ROLL_NAME.ToString(), TBM_ROLL.ROLLID.ToString());
                this.Cmb_PrintControl.Items.Clear();
                this.Cmb_PrintControl.FirstBlank = false;
                // Print controls show KOMOKU_NAME and store KOMOKU_CD; setUserData later selects
                // by this code, using the user's PRINTCD.
                this.Cmb_PrintControl.setDataTable(this.receivePrintControlList, "KOMOKU_NAME", TBM_KUBUN.KOMOKU_CD.ToString());


                // 新規ユーザーは編集対象のユーザーが空（受信情報から取得したユーザー）
                if (string.IsNullOrWhiteSpace(this.receiveUser[TBM_USER.USERID.ToString()].ToString()))
                {
                    // A blank USERID means a new user, and a new user is never treated as
                    // SSO-linked.
                    this.isNewUser = true;
                    this.isSSORelation = false;
                }
                else
                {
                    this.isNewUser = false;
                    // SSO_LINKAGE_FLG "1" marks the user as SSO-linked; any other value counts as
                    // not linked.
                    this.isSSORelation = this.receiveUser[TBM_USER.SSO_LINKAGE_FLG.ToString()].ToString().Equals("1") ? true : false;
                    this.setUserData();
                }

                // The password rule label is hidden for new users.
                this.Lbl_PasswordRule.Visible = !isNewUser;
                this.setEnabledControl();

                // The close confirmation is armed only at the end of a successful load in
                // forced-reset mode.
                if (this.isForceReset)
                {
                    this.isWebReqOk = true;
                }
            }
            catch (Exception ex)
            {
                // Any exception in loading, including a failed post, is sent on through
                // DmsSendException with the current user id and form name.
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, this.Name);
            }

        }

        /// <summary>
        /// Validation helpers signal failure by throwing LogicException, which drops to the catch
        /// below, so any failed check ends the handler before a request is sent or returnUser is
        /// built.
        /// </summary>
        protected override async void Btn_Regist_Click(object sender, EventArgs e)
        {
            try
            {
                // Clears marks left by an earlier attempt before new checks can set them again.
                this.resetErrorColor();
                this.resetStatusTxt();
             
                // 必須チェック
                if (!this.checkInput()) { return; }

                // Only for a user with a pending password update, so the password box cannot be
                // left empty.
                if (isNewPasswordLogin)
                {
                    DrawingManagementCommon.Validation.Validator.ValidateRequired(DmsLanguage.GetText(LabelId.LabelId185), this.Txt_Password);
                }

                // パスワードリセットチェックボックスがチェックされているか
                if (this.Chk_PasswordReset.Checked)
                {
                    // 「アカウント初期化してもいいですか？」(QP0006)
                    if (DialogResult.No == DMSMessageBox.ShowMessage(MessageId.QP0006))
                    {
                        return;
                    }
                }
                else if (
                    // 上記以外はパスワードテキストボックスに入力があるかどうか
                    !this.Chk_PasswordReset.Checked && !string.IsNullOrWhiteSpace(this.Txt_Password.Text)
                    )
                {
                    // Throws on a bad length or character mix, so the check request below is sent
                    // only for a password that passes the local rules.
                    chechkInputPassword();
                    using (DmsWebRequest req = new DmsWebRequest(this))
                    {
                        // プロシージャID
                        req.ProcId = ProcDefine.PROCESS34;
                        req.WebAPI = WebAPIDefine.M0004_API;
                        // ユーザID
                        req.SetParams("USER_ID", Txt_UserId.Text);
                        // パスワード
                        req.SetParams("PASSWORD", this.editPassword());
                        // リクエスト送信
                        var res = req.DoPostAsync(true);
                        if (res.Result == true)
                        {
                            if (!DmsMessage.IsCanContinu(req.ResMessageId))
                            {
                                // If the server refuses in forced-reset mode, the confirmation is
                                // disarmed so Close below is not cancelled.
                                if (this.isForceReset)
                                {
                                    this.isWebReqOk = false;
                                }
                                this.Close();
                                return;
                            }
                            else
                            {
                                // EP0025 still allows continuing but rejects the password; the box
                                // is marked and focused, and nothing is saved.
                                if (req.ResMessageId == "EP0025")
                                {
                                    Txt_Password.SetErrorColor();
                                    Txt_Password.Focus();
                                    return;
                                }
                            }
                        }
                    }
                }

                // ログインユーザーのみの場合
                if (receiveLoginUserEdit){
                    // Editing one's own account saves straight to the server; the else branch only
                    // hands a row back to the caller.
                    using (DmsWebRequest req = new DmsWebRequest(this))
                    {
                        //プロシージャID
                        req.ProcId = ProcDefine.PROCESS3;
                        req.WebAPI = WebAPIDefine.M0004_API;
                        req.ProcName = DmsLanguage.GetText(LabelId.LabelId199.ToString());

                        req.SetParams(SAVE_REQ_PARAMS.ProcDiv.ToString(), "SAVE_USER");
                        req.SetParams(TBM_USER.USERID.ToString(), this.Txt_UserId.Text);
                        req.SetParams(TBM_USER.USERNAME.ToString(), this.Txt_UserName.Text);
                        // generateRandomString must run before editPassword on the next line, so
                        // that a ticked reset encrypts the very string sent as INIT_PASSWORD.
                        req.SetParams("INIT_PASSWORD", generateRandomString());
                        req.SetParams(TBM_USER.PASSWD.ToString(), this.editPassword());
                        req.SetParams(TBM_USER.ADMIN_FLG.ToString(), this.Chk_Admin.Checked ? "1" : "0");
                        //印刷制御
                        req.SetParams(TBM_USER_PRINT.PRINTCD.ToString(), Cmb_PrintControl.SelectedValue);
                        req.SetParams(TBM_USER.MAIL_ADD.ToString(), this.Txt_MailAddress.Text);
                        req.SetParams(TBM_USER.ROLLID.ToString(), Cmb_Roll.SelectedValue);
                        req.SetParams(TBM_USER.SSO_LINKAGE_FLG.ToString(), this.isSSORelation ? "1" : "0");
                        req.SetParams(TBM_USER.USERNAME_KANA.ToString(), Txt_UserNameKana.Text);
                        req.SetParams(COMMON.DEL_FLG.ToString(), this.Chk_DelFlg.Checked ? "1" : "0");
                        req.SetParams(TBM_USER_P.NIDANKAI.ToString(), Chk_Nidankai.Checked ? "1" : "0");
                        req.SetParams(TBM_USER_P.ACCOUNT_LOCK.ToString(), Chk_AccountLock.Checked ? "1" : "0");
                        req.SetParams(TBM_USER_P.PASSWD_UPDATEWAIT.ToString(), Chk_PasswordReset.Checked ? "1" : "0");

                        // The original-password label is compared with the new encoding; a change
                        // clears the validity term. Both calls use the same initPassword, as
                        // nothing regenerates it.
                        if (!this.Lbl_OriginalPassword.Text.Equals(this.editPassword()))
                        {
                            //パスワード有効期限
                            req.SetParams(TBM_USER_P.PASSWD_VALIDTERM.ToString(), "");
                        }
                        // The login attempt count goes back to "0" when the password changed or a
                        // reset was asked for, even if the encoding is unchanged.
                        if (!this.Lbl_OriginalPassword.Text.Equals(this.editPassword())
                            || this.Chk_PasswordReset.Checked)
                        {
                            //ログイン試行回数
                            req.SetParams(TBM_USER_P.LOGIN_ATTEMPT_NUM.ToString(), "0");
                        }

                        //リクエスト送信
                        var res = req.DoPostAsync(true);
                        if (res.Result == true)
                        {
                            // Only I0001 closes the form; for forced reset it also sets OK, which
                            // the closing handler treats as done. Any other message leaves the
                            // dialog open.
                            switch (req.ResMessageId)
                            {
                                case (MessageId.I0001):
                                    if (this.isForceReset)
                                    {
                                        this.DialogResult = DialogResult.OK;
                                    }
                                    this.Close();
                                    break;
                            }
                        }
                    }
                }
                else
                {
                    // For other users, the id must pass the inherited existence check, and the
                    // deletable-user check when the delete flag is ticked.
                    if (!this.checkUserIdExists(this.Txt_UserId.Text)) { return; }
                    if (Chk_DelFlg.Checked)
                    {
                        if (!this.checkDeletableUser(this.Txt_UserId.Text)) { return; }
                    }
                    // A new row from the same table as receiveUser, so it has every column,
                    // including ones this form does not edit. ItemArray copies the old values
                    // first, then the edited fields overwrite them.
                    this.returnUser = receiveUser.Table.NewRow();
                    this.returnUser.ItemArray = receiveUser.ItemArray;
                    this.returnUser[TBM_USER.USERID.ToString()] = this.Txt_UserId.Text;
                    this.returnUser[TBM_USER.USERNAME.ToString()] = this.Txt_UserName.Text;
                    // Same order as the server branch: generate first, so PASSWD below encrypts
                    // this INIT_PASSWORD when reset is ticked.
                    this.returnUser["INIT_PASSWORD"] = generateRandomString();
                    this.returnUser[TBM_USER.PASSWD.ToString()] = this.editPassword();
                    this.returnUser[TBM_USER.ADMIN_FLG.ToString()] = this.Chk_Admin.Checked ? "1" : "0";
                    //印刷制御
                    this.returnUser[TBM_USER_PRINT.PRINTCD.ToString()] = this.Cmb_PrintControl.SelectedValue;
                    this.returnUser[TBM_USER.MAIL_ADD.ToString()] = this.Txt_MailAddress.Text;
                    this.returnUser[TBM_USER.ROLLID.ToString()] = this.Cmb_Roll.SelectedValue;
                    this.returnUser[TBM_ROLL.ROLL_NAME.ToString()] = this.Cmb_Roll.Text;
                    this.returnUser[TBM_USER.SSO_LINKAGE_FLG.ToString()] = this.isSSORelation ? "1" : "0"; ;
                    this.returnUser[TBM_USER.USERNAME_KANA.ToString()] = this.Txt_UserNameKana.Text;
                    //追加分
                    this.returnUser[M0004_User.COLUMNS_USER.UPDATE_FLG.ToString()] = "1"; //UserId変更時対応
                    // Every flag is written as "1" or "0", matching the encoding the load side
                    // reads.
                    this.returnUser[COMMON.DEL_FLG.ToString()] = this.Chk_DelFlg.Checked ? "1" : "0"; ;
                    returnUser[TBM_USER_P.NIDANKAI.ToString()] = this.Chk_Nidankai.Checked ? "1" : "0";
                    returnUser[TBM_USER_P.ACCOUNT_LOCK.ToString()] = this.Chk_AccountLock.Checked ? "1" : "0";
                    returnUser[TBM_USER_P.PASSWD_UPDATEWAIT.ToString()] = this.Chk_PasswordReset.Checked ? "1" : "0";

                    // The same rules as the server branch: clear the validity term on a password
                    // change, and reset the attempt count on a change or a reset.
                    if (!this.Lbl_OriginalPassword.Text.Equals(this.editPassword()))
                    {
                        //パスワード有効期限
                        returnUser[TBM_USER_P.PASSWD_VALIDTERM.ToString()] = "";
                    }
                    if (!this.Lbl_OriginalPassword.Text.Equals(this.editPassword())
                        || this.Chk_PasswordReset.Checked)
                    {
                        //ログイン試行回数
                        returnUser[TBM_USER_P.LOGIN_ATTEMPT_NUM.ToString()] = "0";
                    }

                    // No request is sent here; the filled row stays in returnUser for the caller
                    // after the form closes.
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, this.Name);
            }
        }

        /// <summary>
        /// ユーザー情報のパスワードチェック
        /// </summary>
        /// <returns>チェック結果</returns>
        protected bool chechkInputPassword()
        {
            // Each check throws LogicException EP0026 on failure, so the true below is returned
            // only when both pass.
            ValidateMinMaxLength(Txt_Password, 10, 15);
            ValidateCharNumberUpperLower(Txt_Password);
            return true;
        }

        /// <summary>
        /// ランダムな文字列生成
        /// </summary>
        private string generateRandomString()
        {
            string str;
            // 62 characters. A byte is accepted only below 62*4 = 248, so each character gets
            // exactly 4 of the 248 accepted values. Bytes 248 to 255 are drawn again. For example,
            // byte 130 gives 130 % 62 = 6, which is 'G'.
            string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
            char[] buffer = new char[10];
            byte[] oneByte = new byte[1];
            using (var rng = new System.Security.Cryptography.RNGCryptoServiceProvider())
            {
                // i advances only when a byte is accepted, so the loop always fills all 10 slots
                // however many bytes are rejected.
                for (int i = 0; i < buffer.Length; )
                {
                    rng.GetBytes(oneByte);
                    if (oneByte[0] < chars.Length * 4)
                    {
                        buffer[i++] = chars[oneByte[0] % chars.Length];
                    }
                }
            }
            str = new string(buffer);
            // A string equal to its upper-case form has no lower-case letter, and one equal to its
            // lower-case form has no upper-case letter. All-digit strings match both, so the
            // result always holds at least one of each case.
            if ((str == str.ToUpper()) || (str == str.ToLower()))
            {
                // 大文字、小文字しかない場合は作り直し
                return this.generateRandomString();

            }
            // Kept for editPassword; each call replaces the previous value.
            this.initPassword = str;
            return str;
        }

        /// <summary>
        /// 登録するパスワードを編成する
        /// </summary>
        /// <returns>暗号化されたパスワード</returns>
        protected override string editPassword()
        {
            string encryptionPassword = "";
            //パスワードリセットチェックありの場合、ランダムなパスワードを設定
            if (Chk_PasswordReset.Checked)
            {
                // Uses the value from the last generateRandomString call; the typed password is
                // ignored while reset is ticked.
                encryptionPassword = DrawingManagementCommon.Utility.StringUtility.Encryption(this.initPassword);
            }
            else
            {
                encryptionPassword = base.editPassword();
            }
            return encryptionPassword;
        }

        /// <summary>
        /// The bounds apply to StringUtility.GetByteCount, not to Length. A null control or one
        /// that is not a DmsTextBox is not checked at all.
        /// </summary>
        private static void ValidateMinMaxLength(object control, int minLength, int maxLength)
        {
            string strValue = string.Empty;

            if (control != null)
            {
                if (control is DmsTextBox)
                {
                    strValue = ((DmsTextBox)control).Text;
                    // Password rules call this with 10 to 15; a value outside that range marks and
                    // focuses the box before throwing EP0026.
                    if (DrawingManagementCommon.Utility.StringUtility.GetByteCount(strValue) < minLength || DrawingManagementCommon.Utility.StringUtility.GetByteCount(strValue) > maxLength)
                    {
                        ((DmsTextBox)control).SetErrorColor();
                        ((DmsTextBox)control).Focus();  // ←フォーカスを当てる
                        throw new LogicException(MessageId.EP0026);
                    }
                }
            }
        }

        /// <summary>
        /// Needs at least one ASCII letter and one digit, plus both cases. For example,
        /// "abc1234567" fails because it equals its lower-case form, while "Abc1234567" passes.
        /// </summary>
        private static void ValidateCharNumberUpperLower(object control) 
        {
            string strValue = string.Empty;
            bool flg=false;
            if (control != null) {
                if (control is DmsTextBox) {
                    strValue = ((DmsTextBox)control).Text;
                    // Regex.IsMatch looks for any occurrence, so a single letter and a single
                    // digit anywhere are enough for this part.
                    if (!Regex.IsMatch(strValue, "[a-zA-Z]") || !Regex.IsMatch(strValue, "[0-9]"))
                    {
                        flg = true;
                    }

                    // 大文字、小文字を含んでいるか
                    if ((strValue == strValue.ToUpper()) || (strValue == strValue.ToLower()))
                    {
                        flg = true;
                    }

                    // Both rules report the same EP0026 message; flg only records whether either
                    // rule failed.
                    if (flg)
                    {
                        // 半角英数大文字小文字を各1つ以上使用してください。
                        ((DmsTextBox)control).SetErrorColor();
                        ((DmsTextBox)control).Focus();  // ←フォーカスを当てる
                        throw new LogicException(MessageId.EP0026);
                    }
                }
            }
        }

        /// <summary>
        /// The base controls are set up first, because addCustomControls finds rows by locating
        /// inherited controls such as Lay_Chk, Chk_DelFlg and Lbl_OriginalPassword.
        /// </summary>
        protected override void initControl()
        {
            base.initControl();
            this.addCustomControls();

            // Nothing is selected at first; setUserData picks the user's code later for existing
            // users.
            this.Cmb_PrintControl.SelectedIndex = -1;

            this.Chk_Nidankai.Text = DmsLanguage.GetText(LabelId.LabelId894);
            this.Chk_Nidankai.Checked = false;

            this.Chk_AccountLock.Text = DmsLanguage.GetText(LabelId.LabelId895);
            this.Chk_AccountLock.Checked = false;

            this.Chk_PasswordReset.Text = DmsLanguage.GetText(LabelId.LabelId896);
            this.Chk_PasswordReset.Checked = false;
        }

        /// <summary>
        /// Runs only for existing users, after the combos are bound in load; otherwise
        /// SelectedValue would have no item to match.
        /// </summary>
        protected override void setUserData()
        {
            base.setUserData();

            // Selects by PRINTCD as a string, matching the KOMOKU_CD values bound as the combo's
            // value member.
            this.Cmb_PrintControl.SelectedValue = this.receiveUser[TBM_USER_PRINT.PRINTCD.ToString()].ToString();
            this.Chk_Nidankai.Checked = this.receiveUser[TBM_USER_P.NIDANKAI.ToString()].ToString().Equals("1") ? true : false;
            // Each flag is checked only when the stored value is exactly "1".
            this.Chk_AccountLock.Checked = this.receiveUser[TBM_USER_P.ACCOUNT_LOCK.ToString()].ToString().Equals("1") ? true : false;

            // ログインユーザー以外の場合はパスワードリセットを可能に
            if (this.receiveLoginUserEdit)
            {
                // When editing one's own account, reset always starts unticked, whatever is
                // stored.
                Chk_PasswordReset.Checked = false;
            }
            else {
                this.Chk_PasswordReset.Checked = this.receiveUser[TBM_USER_P.PASSWD_UPDATEWAIT.ToString()].ToString().Equals("1") ? true : false;
            }
        }

        /// <summary>
        /// Each block below only disables controls and none re-enables them, so if any condition
        /// applies, that control stays disabled.
        /// </summary>
        protected override void setEnabledControl()
        {
            base.setEnabledControl();

            //ログインユーザー編集時の制御
            if (receiveLoginUserEdit)
            {
                //印刷制御
                this.Cmb_PrintControl.Enabled = false;
                //二段階認証
                this.Chk_Nidankai.Enabled = false;
                //アカウントロック
                this.Chk_AccountLock.Enabled = false;
                //パスワードリセットフラグ
                this.Chk_PasswordReset.Enabled = false;
            }
            // 照会の制御
            if (isRead)
            {
                //印刷制御
                this.Cmb_PrintControl.Enabled = false;
                //二段階認証
                this.Chk_Nidankai.Enabled = false;
                //アカウントロック
                this.Chk_AccountLock.Enabled = false;
                //パスワードリセットフラグ
                this.Chk_PasswordReset.Enabled = false;
            }

            // 新規ユーザーの制御
            if (isNewUser)
            {
                // 初期状態では以下操作不可
                Chk_Nidankai.Enabled = false;
                Chk_AccountLock.Enabled = false;
                Chk_PasswordReset.Enabled = false;
            }

            // SSO連携ユーザーの制御
            if (isSSORelation)
            {
                // 初期状態では以下操作不可
                Chk_Nidankai.Enabled = false;
                Chk_AccountLock.Enabled = false;
                Chk_PasswordReset.Enabled = false;
            }

            //強制リセット時の制御（ログイン）
            if (this.isForceReset)
            {
                // 初期状態ではメールアドレス変更不可
                this.Txt_MailAddress.Enabled = false;

                // パスワード変更理由
                this.Txt_Password.Placeholder = DmsLanguage.GetText(LabelId.LabelId1087);
                // In forced-reset mode the password rule label and placeholder show the same
                // LabelId1087 text, in red, as the reason for the change.
                this.Lbl_PasswordRule.Text = "(" + DmsLanguage.GetText(LabelId.LabelId1087) + ")";
                this.Lbl_PasswordRule.ForeColor = System.Drawing.Color.Red;

            }
        }

        /// <summary>
        /// Each block follows the same steps: find a reference row, insert an AutoSize row style,
        /// raise RowCount and shift the affected controls down one row. The reference control must
        /// already be in Lay_Screen, because getInsertRowIndex returns -1 when it is not.
        /// </summary>
        private void addCustomControls()
        {
            //ユーザー情報設定区分
            this.Lay_Chk.Controls.Add(this.Chk_Nidankai);
            // The flow break puts Chk_AccountLock on the next line; a height of 47 fits both
            // 18-pixel-high checkboxes.
            this.Lay_Chk.SetFlowBreak(this.Chk_Nidankai, true);
            this.Lay_Chk.Controls.Add(this.Chk_AccountLock);
            this.Lay_Chk.Height = 47;

            //二段階認証
            int r = this.getInsertRowIndex(this.Lay_Chk);
            // Only controls below the Lay_Chk row move (>), so Lay_Chk keeps row r.
            this.Lay_Screen.RowStyles.Insert(r, new RowStyle(SizeType.AutoSize));
            this.Lay_Screen.RowCount += 1;
            foreach (Control c in this.Lay_Screen.Controls)
            {
                if (this.Lay_Screen.GetRow(c) > r)
                {
                    this.Lay_Screen.SetRow(c, this.Lay_Screen.GetRow(c) + 1);
                }
            }

            //印刷制御
            r = getInsertRowIndex(Chk_DelFlg);
            // Here >= also moves Chk_DelFlg itself, so the label takes its old row. If Chk_DelFlg
            // was in row 8, the label goes to 8 and Chk_DelFlg to 9.
            this.Lay_Screen.RowStyles.Insert(r, new RowStyle(SizeType.AutoSize));
            this.Lay_Screen.RowCount += 1;
            foreach (Control c in this.Lay_Screen.Controls)
            {
                if (this.Lay_Screen.GetRow(c) >= r)
                {
                    this.Lay_Screen.SetRow(c, this.Lay_Screen.GetRow(c) + 1);
                }
            }
            this.Lay_Screen.Controls.Add(this.Lbl_PrintControl, 0, r);

            // Looked up again because Chk_DelFlg moved. In the example, r is now 9: the combo
            // takes row 9 and Chk_DelFlg moves to 10, so the label and then the combo sit just
            // above it.
            r = getInsertRowIndex(Chk_DelFlg);
            this.Lay_Screen.RowStyles.Insert(r, new RowStyle(SizeType.AutoSize));
            this.Lay_Screen.RowCount += 1;
            foreach (Control c in this.Lay_Screen.Controls)
            {
                if (this.Lay_Screen.GetRow(c) >= r)
                {
                    this.Lay_Screen.SetRow(c, this.Lay_Screen.GetRow(c) + 1);
                }
            }
            this.Lay_Screen.Controls.Add(this.Cmb_PrintControl, 0, r);

            //パスワードリセットフラグ
            r = getInsertRowIndex(Lbl_OriginalPassword);
            this.Lay_Screen.RowStyles.Insert(r, new RowStyle(SizeType.AutoSize));
            this.Lay_Screen.RowCount += 1;
            foreach (Control c in this.Lay_Screen.Controls)
            {
                if (this.Lay_Screen.GetRow(c) >= r)
                {
                    this.Lay_Screen.SetRow(c, this.Lay_Screen.GetRow(c) + 1);
                }
            }
            this.Lay_Screen.Controls.Add(this.Chk_PasswordReset, 0, r);
            // Tab order is rebuilt after all insertions, because the row shifts no longer match
            // the designer's TabIndex values.
            this.reorderTabIndex();
        }

        /// <summary>
        /// 入力したコントロールの行位置を返す
        /// </summary>
        /// <param name="ctr">コントロール</param>
        /// <returns>行の位置</returns>
        private int getInsertRowIndex(Control ctr)
        {
            // -1 is returned when ctr is not a direct child of Lay_Screen.
            int rowIndex = -1;
            foreach (Control c in this.Lay_Screen.Controls)
            {
                if (c.Equals(ctr))
                    return this.Lay_Screen.GetRow(c);
            }
            return rowIndex;
        }

        /// <summary>
        /// Numbers cells row by row, then left to right, and skips empty cells. With two filled
        /// cells in row 0 and one in row 1, the order is 0, 1, 2.
        /// </summary>
        private void reorderTabIndex()
        {
            int tabIndex = 0;
            for (int row = 0; row < this.Lay_Screen.RowCount; row++)
            {
                for (int col = 0; col < this.Lay_Screen.ColumnCount; col++)
                {
                    Control c = this.Lay_Screen.GetControlFromPosition(col, row);
                    if (c != null)
                        c.TabIndex = tabIndex++;
                }
            }
        }

        /// <summary>
        /// M0004P_Dialog画面閉じるイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void M0004P_Dialog_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Errors from the prompt are shown through ShowException; the close then goes ahead,
            // because Cancel was not set.
            try
            {
                // 強制リセット時の制御（ログイン）
                if (!this.isForceReset || !this.isWebReqOk) { return; }

                // A successful save sets OK, so it closes without asking. Any other close asks
                // QP0013, and only Yes lets the form close.
                if (this.DialogResult != DialogResult.OK)
                {
                    if (DialogResult.Yes != DMSMessageBox.ShowMessage(MessageId.QP0013))
                    {
                        e.Cancel = true;
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                this.ShowException(ex);
            }
        }
    }
}
