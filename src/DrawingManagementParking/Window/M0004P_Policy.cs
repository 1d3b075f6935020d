/*
 * Loads the password and account-lock policy from the server into a dialog, lets the user edit it,
 * and posts the edited values back. On Load, one request with the LOAD_POLICY process type returns
 * the stored policy row and three option tables. The tables fill the three drop-downs. The row, if
 * present, fills every input through setUserData; otherwise each drop-down gets the option flagged
 * as default. The update button runs checkInput, whose own checks fail by throwing LogicException,
 * then sends all eight values with SAVE_POLICY and closes the dialog when the server answers
 * I0001. isRead, set through isReadOnly, decides in setEnabledControl whether the inputs and the
 * update button stay usable, and each of the three event handlers passes exceptions to
 * DmsSendException with the user id and form name.
 */
using DrawingManagementCommon.Const;
using DrawingManagementCommon.Error;
using DrawingManagementCommon.Lang;
using DrawingManagementCommon.Trans;
using DrawingManagementCommon.Data;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Message;
using DrawingManagementCommon.Validation;
using System;
using System.Windows.Forms;
using Stec.Common.Exception;
using System.ComponentModel;
using Stec.Common.Log;
using System.Data;
using System.Threading.Tasks;

namespace DrawingManagementParking.Window
{
    /// <summary>
    /// ポリシー設定画面のクラスです。
    /// </summary>
    public partial class M0004P_Policy : DmsBaseForm
    {
        /// <summary>処理タイプ名：取得</summary>
        protected const string PROC_TYPE_LOAD = "LOAD_POLICY";
        /// <summary>処理タイプ名：保存</summary>
        protected const string PROC_TYPE_SAVE = "SAVE_POLICY";

        #region 各種定義

        /// <summary>
        /// [POLICY_LOAD]WEBリクエスト用の列挙構造体
        /// </summary>
        protected enum LOAD_REQ_PARAMS
        {
            /// <summary>処理タイプ</summary>
            ProcType
        }

        /// <summary>
        /// [POLICY_LOAD]WEBレスポンス用の列挙構造体
        /// </summary>
        protected enum LOAD_RES_PARAMS
        {
            /// <summary>設定情報</summary>
            PolicyInfo,
            /// <summary>初期ID有効期限設定リスト</summary>
            PassYukoKigenList,
            /// <summary>ユーザーによるID変更後の有効期限設定リスト</summary>
            NewPassYukoKigenList,
            /// <summary>ログイン失敗回数設定リスト</summary>
            LoginMissKaisuList,
        }

        /// <summary>
        /// [POLICY_UPDATE]WEBリクエスト用の列挙構造体
        /// </summary>
        protected enum SAVE_REQ_PARAMS
        {
            /// <summary>処理タイプ</summary>
            ProcType,
            /// <summary>処理名</summary>
            ProcName
        }
        #endregion

        #region プロパティ

        /// <summary>
        /// 参照のみ(true)もしくは編集可(false)のプロパティを設定
        /// </summary>
        [Browsable(true)]
        [Category("ElsaTro Drawing System")]
        [Description("参照のみ(true)か編集可(false)を設定してください")]
        public bool isReadOnly
        {
            // Write-only; the value is read only by setEnabledControl at the end of a successful
            // load, so it must be set before the form loads to have any effect.
            set
            {
                isRead = value;
            }
        }
        #endregion

        #region 内部変数

        /// <summary>読み取り専用フラグ   </summary>
        protected bool isRead = false;
        /// <summary>編集用設定取得データ</summary>
        protected DataRow receivePolicy;
        #endregion

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public M0004P_Policy()
        {
            InitializeComponent();
        }

        /// <summary>
        /// ロード処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual async void M0004P_Policy_Load(object sender, EventArgs e)
        {
            try
            {
                // Focus starts on the password-period drop-down, the first input in the screen's
                // layout.
                ActiveControl = Cmb_PassKigen;

                //WEBリクエスト情報作成
                using (DmsWebRequest req = new DmsWebRequest(this))
                {
                    req.ProcId = ProcDefine.PROC_SEL;
                    req.WebAPI = WebAPIDefine.HDL_CMN_TAICOLIST;

                    //パラメータセット
                    req.SetParams(LOAD_REQ_PARAMS.ProcType.ToString(), PROC_TYPE_LOAD);

                    // リクエスト送信
                    Task<bool> res = req.DoPostAsync();
                    // Reading Result waits synchronously for the post to finish. False closes the
                    // dialog below and returns before setEnabledControl runs.
                    if (res.Result)
                    {
                        // ダイアログ表示が必要なメッセージ,業務エラー,ｼｽﾃﾑｴﾗｰ時採番
                        if (DmsMessage.IsCanContinu(req.ResMessageId) == false)
                        {
                            // A reply message that does not allow continuing closes the dialog
                            // before any control is filled.
                            Close();
                            return;
                        }
                        // Web受信成功時
                        DataTable receivePolicyInfo = req.DeserializeObject<DataTable>(LOAD_RES_PARAMS.PolicyInfo.ToString());
                        DataTable receivePassYukoKigenList = req.DeserializeObject<DataTable>(LOAD_RES_PARAMS.PassYukoKigenList.ToString());
                        // Each list's existing items are cleared before binding, so only the
                        // received options remain.
                        Cmb_PassKigen.Items.Clear();
                        // DATA_ID is both the display and the value column, so the numbers the
                        // user sees are the values sent on save and matched by setUserData.
                        Cmb_PassKigen.setDataTable(receivePassYukoKigenList, TBM_KUBUN.DATA_ID.ToString(), TBM_KUBUN.DATA_ID.ToString());
                        DataTable receiveNewPassYukoKigenList = req.DeserializeObject<DataTable>(LOAD_RES_PARAMS.NewPassYukoKigenList.ToString());
                        Cmb_NewPassKigen.Items.Clear(); 
                        Cmb_NewPassKigen.setDataTable(receiveNewPassYukoKigenList, TBM_KUBUN.DATA_ID.ToString(), TBM_KUBUN.DATA_ID.ToString());
                        DataTable receiveLoginMissKaisuList = req.DeserializeObject<DataTable>(LOAD_RES_PARAMS.LoginMissKaisuList.ToString());
                        Cmb_LoginMissKaisu.Items.Clear();
                        Cmb_LoginMissKaisu.setDataTable(receiveLoginMissKaisuList, TBM_KUBUN.DATA_ID.ToString(), TBM_KUBUN.DATA_ID.ToString());
                        // A null table or zero rows means no stored policy. When there are several
                        // rows, only the first is used.
                        if (receivePolicyInfo != null && receivePolicyInfo.Rows.Count > 0)
                        {
                            //情報を表示
                            receivePolicy = receivePolicyInfo.Rows[0];
                            setUserData();
                        }
                        else
                        {
                            //デフォルト値を表示
                            setCmbDefaultValue(receivePassYukoKigenList, Cmb_PassKigen);
                            // Each drop-down falls back to its own default-flagged row
                            // independently; the text boxes stay empty in this branch.
                            setCmbDefaultValue(receiveNewPassYukoKigenList, Cmb_NewPassKigen);
                            setCmbDefaultValue(receiveLoginMissKaisuList, Cmb_LoginMissKaisu);
                        }
                    }
                    else
                    {
                        // Web受信失敗⇒エラーの可能性
                        Close();
                        return;
                    }
                    // コントロールの活性状態を制御する
                    setEnabledControl();
                }
            }
            catch (Exception ex)
            {
                // Any exception in the load, including a failed int.Parse in setCmbDefaultValue,
                // ends up here.
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, Name);
            }
        }

        /// <summary>
        /// 更新ボタン押下時の処理を行います。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void Btn_Update_Click(object sender, EventArgs e)
        {
            try
            {
                //入力チェック
                if (!checkInput())
                {
                    // In the shown code, checkInput only ever returns true. Its failures arrive as
                    // exceptions handled by the catch below, so no request is sent.
                    return;
                }
                //WEBリクエスト情報作成
                using (DmsWebRequest req = new DmsWebRequest(this))
                {
                    req.ProcId = ProcDefine.PROC_EDIT;
                    req.WebAPI = WebAPIDefine.HDL_CMN_TAICOLIST;
                    // ProcName carries the localized text of Label199 along with the save request.
                    req.ProcName = DmsLanguage.GetText(LabelId.Label199.ToString());

                    // パラメータセット
                    req.SetParams(SAVE_REQ_PARAMS.ProcType.ToString(), PROC_TYPE_SAVE);
                    // The drop-downs send their SelectedValue, which is the DATA_ID bound at load.
                    // The text boxes send raw text that checkInput has already validated.
                    req.SetParams(TBM_PASSWORD_POLICY.PASS_YUKO_KIGEN.ToString(), Cmb_PassKigen.SelectedValue);
                    req.SetParams(TBM_PASSWORD_POLICY.NEW_PASS_YUKO_KIGEN.ToString(), Cmb_NewPassKigen.SelectedValue);
                    req.SetParams(TBM_PASSWORD_POLICY.LOGIN_MISS_KAISU.ToString(), Cmb_LoginMissKaisu.SelectedValue);
                    req.SetParams(TBM_PASSWORD_POLICY.NOTIFY_MESSAGE_DISP.ToString(), Txt_Message.Text);
                    req.SetParams(TBM_PASSWORD_POLICY.NOTIFY_MAIL_SEND.ToString(), Txt_Mail.Text);
                    req.SetParams(TBM_PASSWORD_POLICY.NOTIFY_MAIL_INTERVAL.ToString(), Txt_MailInterval.Text);
                    req.SetParams(TBM_PASSWORD_POLICY.NOTIFY_MAIL_SUBJECT.ToString(), Txt_MailSubject.Text);
                    req.SetParams(TBM_PASSWORD_POLICY.NOTIFY_MAIL_TEXT.ToString(), Txt_MailText.Text);

                    // リクエスト送信
                    Task<bool> res = req.DoPostAsync();
                    if (res.Result)
                    {
                        // Web受信成功時
                        switch (req.ResMessageId)
                        {
                            // Only I0001 closes the dialog; any other reply message leaves the
                            // user's edits on screen for another attempt.
                            case "I0001": //保存成功
                                Close();
                                break;
                            default:
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Validation failures thrown by checkInput and validateNaturalNumber are reported
                // here.
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, Name);
            }
        }

        /// <summary>
        /// 取消ボタンの押下処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void Btn_Cancel_Click(object sender, EventArgs e)
        {
            try
            {
                // Closes without sending anything, so unsaved edits are discarded.
                Close();
            }
            catch (Exception ex)
            {
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, Name);
            }
        }

        /// <summary>
        /// 画面のコントロールの活性状態を制御する
        /// </summary>
        private void setEnabledControl()
        {
            SetEnabled(true, false);
            // In read-only mode every input and the update button are disabled. Cancel stays
            // enabled so the dialog can still be closed.
            if (isRead)
            {
                //入力コントロールを非活性にする
                Cmb_PassKigen.Enabled = false;
                Cmb_NewPassKigen.Enabled = false;
                Cmb_LoginMissKaisu.Enabled = false;
                Txt_Message.Enabled = false;
                Txt_Mail.Enabled = false;
                Txt_MailInterval.Enabled = false;
                Txt_MailSubject.Enabled = false;
                Txt_MailText.Enabled = false;
                Btn_Update.Enabled = false;
            }
        }

        /// <summary>
        /// 取得したデータをコントロールに反映
        /// </summary>
        private void setUserData()
        {
            // Each column is converted with ToString, so a DBNull column becomes an empty string.
            // The drop-downs are matched by that string against the bound DATA_ID values.
            Cmb_PassKigen.SelectedValue = receivePolicy[TBM_PASSWORD_POLICY.PASS_YUKO_KIGEN.ToString()].ToString();
            Cmb_NewPassKigen.SelectedValue = receivePolicy[TBM_PASSWORD_POLICY.NEW_PASS_YUKO_KIGEN.ToString()].ToString();
            Cmb_LoginMissKaisu.SelectedValue = receivePolicy[TBM_PASSWORD_POLICY.LOGIN_MISS_KAISU.ToString()].ToString();
            Txt_Message.Text = receivePolicy[TBM_PASSWORD_POLICY.NOTIFY_MESSAGE_DISP.ToString()].ToString();
            Txt_Mail.Text = receivePolicy[TBM_PASSWORD_POLICY.NOTIFY_MAIL_SEND.ToString()].ToString();
            Txt_MailInterval.Text = receivePolicy[TBM_PASSWORD_POLICY.NOTIFY_MAIL_INTERVAL.ToString()].ToString();
            Txt_MailSubject.Text = receivePolicy[TBM_PASSWORD_POLICY.NOTIFY_MAIL_SUBJECT.ToString()].ToString();
            Txt_MailText.Text = receivePolicy[TBM_PASSWORD_POLICY.NOTIFY_MAIL_TEXT.ToString()].ToString();
        }

        /// <summary>
        /// 各ドロップダウンリストの初期値を取得・設定する
        /// </summary>
        /// <param name="cmbDataList"></param>
        /// <param name="cmbBox"></param>
        private void setCmbDefaultValue(DataTable cmbDataList, DmsComboBox cmbBox)
        {
            // Every row is scanned: if several rows are flagged "default", the last one wins. If
            // none is flagged, the selection stays as setDataTable left it.
            foreach (DataRow row in cmbDataList.Rows)
            {
                if (row[TBM_KUBUN.EXPAND_FIELD1.ToString()].ToString().Equals("default"))
                {
                    // DATA_ID must be integer text, otherwise int.Parse throws and the load
                    // handler reports the exception.
                    int value = int.Parse(row[TBM_KUBUN.DATA_ID.ToString()].ToString());
                    cmbBox.SelectedValue = value;
                }
            }
        }

        /// <summary>
        /// 入力チェック
        /// </summary>
        /// <returns>チェック結果</returns>
        private bool checkInput()
        {
            // 入力コントロールを通常時の色にする
            Validator.ResetErrorColor(Txt_Message);
            // Colours are reset before validating, so a field flagged by a previous attempt is not
            // left highlighted once corrected.
            Validator.ResetErrorColor(Txt_Mail);
            Validator.ResetErrorColor(Txt_MailInterval);
            Validator.ResetErrorColor(Txt_MailSubject);
            Validator.ResetErrorColor(Txt_MailText);

            // メッセージ掲示
            Validator.ValidateRequired(DmsLanguage.GetText(LabelId.Label900), Txt_Message);
            // Each day field is limited to 5 characters, must be an integer, and then must be at
            // least 1; so "0" or "-3" fail in validateNaturalNumber.
            Validator.ValidateLength(DmsLanguage.GetText(LabelId.Label900), Txt_Message, 5);
            Validator.ValidateInteger(DmsLanguage.GetText(LabelId.Label900), Txt_Message);
            //日数は自然数のみ
            validateNaturalNumber(DmsLanguage.GetText(LabelId.Label900), Txt_Message);

            // メール送信
            Validator.ValidateRequired(DmsLanguage.GetText(LabelId.Label901), Txt_Mail);
            // Txt_Mail gets the same checks here, before the relation check below parses it.
            Validator.ValidateLength(DmsLanguage.GetText(LabelId.Label901), Txt_Mail, 5);
            Validator.ValidateInteger(DmsLanguage.GetText(LabelId.Label901), Txt_Mail);
            //日数は自然数のみ
            validateNaturalNumber(DmsLanguage.GetText(LabelId.Label901), Txt_Mail);

            //メール送信 間隔
            Validator.ValidateRequired(DmsLanguage.GetText(LabelId.Label902), Txt_MailInterval);
            Validator.ValidateLength(DmsLanguage.GetText(LabelId.Label902), Txt_MailInterval, 5);
            Validator.ValidateInteger(DmsLanguage.GetText(LabelId.Label902), Txt_MailInterval);
            //日数は自然数のみ
            validateNaturalNumber(DmsLanguage.GetText(LabelId.Label902), Txt_MailInterval);
            //「メール送信 間隔」≧「メール送信」の関連チェック
            int interval = int.Parse(Txt_MailInterval.Text);
            int mail = int.Parse(Txt_Mail.Text);
            // Throws E0052 unless the interval is strictly smaller than the send-days value. For
            // example, send 30 with interval 7 passes, while send 7 with interval 7 fails.
            if (interval >= mail)
            {
                throw new LogicException("E0052", DmsLanguage.GetText(LabelId.Label902), DmsLanguage.GetText(LabelId.Label901));
            }

            //メール送信件名
            Validator.ValidateRequired(DmsLanguage.GetText(LabelId.Label903), Txt_MailSubject);
            // The 1024 limit matches the MaxLength the designer sets on the subject and body
            // boxes.
            Validator.ValidateLength(DmsLanguage.GetText(LabelId.Label903), Txt_MailSubject, 1024);

            //メール送信内容
            Validator.ValidateRequired(DmsLanguage.GetText(LabelId.Label904), Txt_MailText);
            Validator.ValidateLength(DmsLanguage.GetText(LabelId.Label904), Txt_MailText, 1024);

            // Reached only when no check above threw.
            return true;
        }
        /// <summary>
        /// 自然数チェック
        /// </summary>
        /// <param name="itemName">項目名</param>
        /// <param name="control">チェック対象コントロール</param>
        private void validateNaturalNumber(string itemName, object control)
        {
            string value = string.Empty;

            // A null control, or one that is not a DmsTextBox, passes without being checked.
            if (control != null)
            {
                // コントロールのタイプ判別
                if (control is DmsTextBox)
                {
                    value = ((DmsTextBox)control).Text;

                    // Relies on the integer check having run first; text that int.Parse cannot
                    // read throws FormatException here instead of E0053.
                    int chkValue = int.Parse(value);

                    if (chkValue < 1)
                    {
                        ((DmsTextBox)control).SetErrorColor();
                        ((DmsTextBox)control).Focus();
                        // The field is coloured and focused first so the user sees which one
                        // failed. E0053 receives the item name and "1" as the lower bound; for
                        // example, "0" fails and "1" passes.
                        throw new LogicException("E0053", itemName, "1");
                    }
                }
            }
        }
    }
}
