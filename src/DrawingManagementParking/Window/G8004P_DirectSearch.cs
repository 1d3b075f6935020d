/*
 * Lets a user type a management number and open either the drawing or the attributes of the first
 * record a server search returns. On load, access-level checks decide which of the two action
 * buttons stay enabled. Both action handlers share one path: a required-field check, a post of the
 * typed number under the key KanriNo, then a read of RECORD_ID and KAITEI_NO from the first row of
 * the returned ZumenList table. Custom settings decide where Enter moves focus, whether it presses
 * a button, and whether the window closes after a successful open.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.Trans;
using DrawingManagementCommon.Data;
using DrawingManagementCommon.Error;
using DrawingManagementCommon;
using DrawingManagementParking.Common;
using DrawingManagementCommon.Files;
using DrawingManagementCommon.Validation;

namespace DrawingManagementParking.Window
{
    /// <summary>
    /// 管理No直接検索ウィンドウクラス
    /// </summary>
    public partial class G8004P_DirectSearch : DrawingManagementCommon.FormControl.DmsBaseForm
    {
        /// <summary>
        /// Member names become request parameter keys via ToString, so renaming KanriNo changes the
        /// key the server receives.
        /// </summary>
        private enum SERCH_REQ_PARAMS
        {
            KanriNo
        }

        /// <summary>
        /// ZumenList.ToString() names the response entry that is deserialized into a DataTable, so
        /// renaming it breaks that lookup.
        /// </summary>
        private enum SERCH_RES_PARAMS
        {
            ZumenList
        }

        #region 初期処理


        /// <summary>
        /// コンストラクタ
        /// </summary>
        public G8004P_DirectSearch()
        {
            // InitializeComponent also wires the Load, Click and KeyDown handlers below, so it
            // must run before the form is shown.
            InitializeComponent();

        }

        /// <summary>
        /// ロードイベントメソッド
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">EventArgs</param>
        private async void G8004P_DirectSearch_Load(object sender, EventArgs e)
        {
            try
            {
                //画面コントロールの初期化
                this.initControl();

            }
            catch (Exception ex)
            {
                // Load is async void, so this catch is the only place its exceptions are observed;
                // they are reported with the user id and form name rather than rethrown.
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, this.Name);
            }
        }

        #endregion 初期処理

        #region コントロールイベント

        /// <summary>
        /// 図面表示
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">EventArgs</param>
        private async void Btn_DrawingDisplay_Click(object sender, EventArgs e)
        {
            try
            {
                // validateRegist returns nothing, so it can stop the search only by throwing,
                // which skips the request and ends in the catch below.
                this.validateRegist();
                string user_id = UserInfo.GetInstance().UserId;

                using (DmsWebRequest req = new DmsWebRequest(this))
                {
                    req.WebAPI = WebAPIDefine.BDMP952;
                    req.UserId = user_id;
                    req.SetParams(SERCH_REQ_PARAMS.KanriNo.ToString(), this.Txt_KanriNo.Text.ToString());
                    // DoPostAsync returns a task; reading Result on the next line blocks until the
                    // post completes.
                    var res = req.DoPostAsync(true);
                    if (res.Result == true)
                    {
                        // An empty message id counts as success; any other outcome opens nothing
                        // in this handler and leaves the window open.
                        if (string.IsNullOrWhiteSpace(req.ResMessageId))
                        {
                            DataTable SearchResult = req.DeserializeObject<DataTable>(SERCH_RES_PARAMS.ZumenList.ToString());
                            // Only the first row is used; a table with no rows makes this indexing
                            // throw into the catch. KAITEI_NO must parse as an int, so a cell of
                            // "3" gives 3, while an empty cell throws.
                            string recordId = SearchResult.Rows[0]["RECORD_ID"].ToString();
                            int kaiteiNo = int.Parse(SearchResult.Rows[0]["KAITEI_NO"].ToString());
                            string kanriNo = SearchResult.Rows[0]["ZOKUSEI_VALUE"].ToString();
                            // With the single-viewer setting, the record is wrapped as a
                            // DmsRecordFile named by the ZOKUSEI_VALUE column and opened through
                            // the command singleton; otherwise the drawing viewer opens by record
                            // id and revision.
                            if (CustomSettingsFunc.IsCustomEtsuranSingleViewer())
                            {
                                DmsRecordFile pdffile = new DmsRecordFile();
                                pdffile.RECORD_ID = recordId;
                                pdffile.KAITEI_NO = kaiteiNo;
                                pdffile.RECORD_NAME = kanriNo;
                                // The singleton is cast to DmsCommandParking, so any other type
                                // throws InvalidCastException into the catch; the window closes
                                // only when the open returns true and the close setting is on.
                                if (((DmsCommandParking)DrawingManagement.Common.DmsCommand.GetInstance()).OpenDisplayableRefFile(this, pdffile, false))
                                {
                                    // カスタム：画面を閉じる
                                    if (CustomSettingsFunc.IsCustomClose())
                                    {
                                        this.Close();
                                    }
                                }
                            }
                            else
                            {
                                // 図面ビューワの起動
                                if (CommonAction.OpenZumenViewer(this, recordId, kaiteiNo))
                                {
                                    // カスタム：画面を閉じる
                                    if (CustomSettingsFunc.IsCustomClose())
                                    {
                                        this.Close();
                                    }
                                }
                            }
                        }
                    }

                }

            }
            catch (Exception ex)
            {
                // Errors from validation, the request, parsing or opening all end here and are
                // reported with the user id and form name.
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, this.Name);
            }
        }


        /// <summary>
        /// 属性表示
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">EventArgs</param>
        private async void Btn_PropertyDisplay_Click(object sender, EventArgs e)
        {
            try
            {
                this.validateRegist();
                string user_id = UserInfo.GetInstance().UserId;

                using (DmsWebRequest req = new DmsWebRequest(this))
                {
                    req.WebAPI = WebAPIDefine.BDMP952;
                    req.UserId = user_id;
                    req.SetParams(SERCH_REQ_PARAMS.KanriNo.ToString(), this.Txt_KanriNo.Text.ToString());
                    var res = req.DoPostAsync(true);
                    if (res.Result == true)
                    {
                        if (string.IsNullOrWhiteSpace(req.ResMessageId))
                        {
                            // Same request and first-row read as the drawing handler, including
                            // the int parse of KAITEI_NO.
                            DataTable SearchResult = req.DeserializeObject<DataTable>(SERCH_RES_PARAMS.ZumenList.ToString());
                            string recordId = SearchResult.Rows[0]["RECORD_ID"].ToString();
                            int kaiteiNo = int.Parse(SearchResult.Rows[0]["KAITEI_NO"].ToString());
                            var idList = new List<string>() { recordId };
                            // OpenProperty takes an array of record ids, here holding one; Wait
                            // blocks until it finishes, so the optional close follows its
                            // completion, and its failures arrive wrapped in an
                            // AggregateException.
                            CommonAction.OpenProperty(idList.ToArray(), false).Wait();

                            // カスタム：画面を閉じる
                            if (CustomSettingsFunc.IsCustomClose())
                            {
                                this.Close();
                            }
                        }
                    }
                    else
                    {
                        // 応答メッセージを表示する
                        string MessageText = req.ResMessageId;
                        // When the post reports failure, the message id and arguments from the
                        // response are shown to the user.
                        object[] MessageValue = req.ResMessageArgs;
                        DMSMessageBox.ShowMessage(MessageText, MessageValue);
                    }
                }
            }
            catch (Exception ex)
            {
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, this.Name);
            }
        }

        /// <summary>
        /// 画面閉じる
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">EventArgs</param>
        private async void Btn_Cancel_Click(object sender, EventArgs e)
        {
            try
            {
                // A failure while closing is reported the same way as in the other handlers.
                this.Close();
            }
            catch (Exception ex)
            {
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, this.Name);
            }
        }

        /// <summary>
        /// 画面上で入力されたKeyを取得します。
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">KeyEventArgs</param>
        private void Form_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Runs for every key on the text box and all three buttons, since each of them
                // wires this handler.
                SetShortcutKeys.ShortcutKeyOpen(e);

                //飛び先が決まっている場合
                if (e.KeyCode == Keys.Return)
                {
                    // Enter acts only while the management-number box has focus.
                    if (this.Txt_KanriNo.Focused)
                    {
                        // The drawing setting is checked first and wins if both are on. Example:
                        // with it and the execute setting on, Enter moves focus to the drawing
                        // button and clicks it; if initControl disabled the button, only the focus
                        // move is attempted.
                        if (CustomSettingsFunc.IsCustomEnterEtsuranForcus())
                        {
                            this.Btn_DrawingDisplay.Focus();

                            // カスタム：図面表示ボタンを起動する
                            if (CustomSettingsFunc.IsCustomEnterExecute() && this.Btn_DrawingDisplay.Enabled)
                            {
                                this.Btn_DrawingDisplay.PerformClick();
                            }
                        }
                        else if (CustomSettingsFunc.IsCustomEnterPropertyForcus())
                        {
                            this.Btn_PropertyDisplay.Focus();

                            // カスタム：図面属性ボタンを起動する
                            if (CustomSettingsFunc.IsCustomEnterExecute() && this.Btn_PropertyDisplay.Enabled)
                            {
                                this.Btn_PropertyDisplay.PerformClick();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // This handler is synchronous, so the error is shown with ShowException instead of
                // the async report used by the other handlers.
                this.ShowException(ex);
            }
        }

        #endregion コントロールイベント

        #region ユーザーメソッド

        /// <summary>
        /// 画面コントロールの初期化
        /// </summary>
        private void initControl()
        {
            // セキュリティチェック
            if (UserInfo.GetInstance().checkAccessLevelOver(DmsCommonConstValue.FormId.F_046, DmsCommonConstValue.SECURITY.REFERENCE))
            {
                // 図面表示
                if (!UserInfo.GetInstance().checkAccessLevelOver(DmsCommonConstValue.FormId.F_044, DmsCommonConstValue.SECURITY.REFERENCE))
                {
                    // Reached only when the user has reference-level access to F_046, this form's
                    // GamenId; each button is then gated by its own form id, F_044 for drawing and
                    // F_004 for attributes.
                    this.Btn_DrawingDisplay.Enabled = false;
                }
                // 属性表示
                if (!UserInfo.GetInstance().checkAccessLevelOver(DmsCommonConstValue.FormId.F_004, DmsCommonConstValue.SECURITY.REFERENCE))
                {
                    this.Btn_PropertyDisplay.Enabled = false;
                }
            }
            else
            {
                // Without access to this form itself, both actions are disabled; Cancel stays
                // enabled in every case.
                this.Btn_DrawingDisplay.Enabled = false;
                this.Btn_PropertyDisplay.Enabled = false;
            }
        }

        /// <summary>
        /// カスタム設定に応じたフォーカス設定
        /// </summary>
        public void setFocusCustom()
        {
            // 管理Noにフォーカスを当てる
            if (CustomSettingsFunc.IsCustomActiveKanriNoForcus())
            {
                // Settings are checked in order and the first enabled one wins: the box, then the
                // drawing button, then the attribute button; if none is set, focus is left
                // unchanged.
                this.Txt_KanriNo.Focus();

                // カスタム：管理Noを再クリックした時にクリアする
                if (CustomSettingsFunc.IsCustomActiveKanriNoClear())
                {
                    // Clearing takes precedence; otherwise the existing number is selected so that
                    // typing replaces it.
                    this.Txt_KanriNo.Text = string.Empty;
                }
                else
                {
                    this.Txt_KanriNo.SelectAll();
                }
            }
            // 図面表示にフォーカスを当てる
            else if (CustomSettingsFunc.IsCustomActiveEtsuranForcus())
            {
                this.Btn_DrawingDisplay.Focus();
            }
            // 属性表示にフォーカスを当てる
            else if (CustomSettingsFunc.IsCustomActivePropertyForcus())
            {
                this.Btn_PropertyDisplay.Focus();
            }
        }

        /// <summary>
        /// 必須のチェック
        /// </summary>
        private void validateRegist()
        {
            // Error colouring from an earlier failed check is reset first, so an entry that is now
            // valid does not stay marked.
            Txt_KanriNo.ResetErrorColor();
            // Lbl_KanriNo is hidden in the layout, but its text is still passed along with the box
            // to the required check.
            Validator.ValidateRequired(Lbl_KanriNo.Text, Txt_KanriNo);
        }
        #endregion ユーザーメソッド
    }
}
