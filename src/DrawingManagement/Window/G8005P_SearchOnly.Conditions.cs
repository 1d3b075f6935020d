/*
 * Event handlers and setup routines for the search-only form's condition area and result grid.
 * initDisplay loads base info from the server into shared fields: product category, folder id,
 * search entry rows, condition lists and column list. initControl then uses searchEntryList,
 * jokenList and jokenCustomList to show, fill and restore twenty numbered condition slots keyed by
 * SORT_KEY, and it records each slot's input type in jokenTypeList for resetJoken to use. The
 * combo and icon handlers find their row in searchEntryList by matching the control's Name. The
 * grid handlers share selectedIds, filled by getSelectedRecordIds, and the isRefresh flag stops
 * double-clicks and header sorting while a sorted reload is running.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DrawingManagement.Common;

using DrawingManagementCommon;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.Data;
using DrawingManagementCommon.Error;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Lang;
using DrawingManagementCommon.Message;
using DrawingManagementCommon.Trans;
using DrawingManagementCommon.Utility;
using DrawingManagementParking.Common;
using DrawingManagementParking.Window;

using FarPoint.Win.Spread;
using FarPoint.Win.Spread.Model;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using DrawingManagementCommon.Files;
using DrawingManagementCommon.Zokusei;

namespace DrawingManagement.Window
{
    public partial class G8005P_SearchOnly : DmsBaseForm
    {
        /// <summary>
        /// Enables or disables the keyword box paired with a condition combo. The combo's Name is
        /// the SORT_KEY, and getControl_keyword uses that same key to find the matching box.
        /// </summary>
        private void Cmb_Item_Changed(object sender, EventArgs e)
        {
            try
            {
                DmsComboBox joken = (DmsComboBox)sender;
                string sortKey = joken.Name;
                DmsTextBox keyword = getControl_keyword(sortKey);

                // クリアが選択されたか？
                if (joken.SelectedValue.ToString() == "010")
                {
                    // フラグ、カスタム条件を指定した場合はテキストは入力不可にしてサーバ負荷をなくす。
                    keyword.Text = string.Empty;
                    // The text is cleared before the box is disabled, so a disabled box never
                    // keeps leftover keyword text.
                    keyword.Enabled = false;
                    return;
                }
                // InputTypeを取得
                foreach (DataRow row in searchEntryList.Rows)
                {
                    // Every searchEntryList row with this SORT_KEY is checked. Any one of them
                    // with INPUT_TYPE "4" or "10" is enough to disable the box.
                    if (joken.Name == row["SORT_KEY"].ToString())
                    {
                        if (row["INPUT_TYPE"].ToString() == "4" || row["INPUT_TYPE"].ToString() == "10")
                        {
                            keyword.Text = string.Empty;
                            keyword.Enabled = false;
                            return;
                        }
                    }
                }
                // Reached only when the value is not "010" and no matching entry row has input
                // type "4" or "10". It re-enables a box that an earlier selection disabled.
                keyword.Enabled = true;
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        /// Opens the choice dialog for the condition whose icon was clicked. The icon's Name is
        /// matched against SORT_KEY, and the first matching entry row supplies the item id, display
        /// name and key. If no row matches, all three stay empty and the request is still sent with
        /// an empty item id.
        /// </summary>
        private void Ptb_Item_Click(object sender, EventArgs e)
        {
            try
            {
                string zokuseiKomokuId = string.Empty;
                string zoseiKomokuName = string.Empty;
                string sortKey = string.Empty;
                PictureBox icon = (PictureBox)sender;
                foreach (DataRow row in searchEntryList.Rows)
                {
                    if (row["SORT_KEY"].ToString() == icon.Name)
                    {
                        // ZOKUSEI_KOMOKU_ID becomes the request parameter that picks which item's
                        // choices the server returns.
                        zokuseiKomokuId = row["ZOKUSEI_KOMOKU_ID"].ToString();
                        zoseiKomokuName = row["ZOKUSEI_KOMOKU_NAME"].ToString();
                        sortKey = row["SORT_KEY"].ToString();
                        break;
                    }
                }

                // The using block disposes the request only after the dialog has closed, because
                // the dialog is shown inside it.
                using (DmsWebRequest ptbItemReq = new DmsWebRequest(this))
                {
                    ptbItemReq.WebAPI = WebAPIDefine.Search;
                    ptbItemReq.ProcId = ProcDefine.Search;
                    //考え方フィルタの指定
                    ptbItemReq.SetParams(REQ_PARAMS.FilterCommon.ToString(), DmsLanguage.GetText(LabelId.ConceptCommon));
                    ptbItemReq.SetParams(REQ_PARAMS.FilterUser.ToString(), DmsLanguage.GetText(LabelId.ConceptIndividuals));
                    ptbItemReq.SetParams(TBM_ZOKUSEI_KOMOKU.ZOKUSEI_KOMOKU_ID.ToString(), zokuseiKomokuId);
                    // Reading t.Result waits synchronously for the post to finish before the
                    // response fields are read.
                    Task<bool> t = ptbItemReq.DoPostAsync(true);
                    if (t.Result)
                    {
                        // The dialog opens only when IsCanContinu accepts the returned message id
                        // and that id is also blank. A continuable message that is not blank opens
                        // nothing.
                        if (DmsMessage.IsCanContinu(ptbItemReq.ResMessageId))
                        {
                            // 処理を中止するメッセージでない場合
                            if (string.IsNullOrWhiteSpace(ptbItemReq.ResMessageId))
                            {
                                Dictionary<string, JToken> jsonObject = JsonConvert.DeserializeObject<Dictionary<string, JToken>>(ptbItemReq.ResJson.ToString());
                                // The choice table and message table are stored in form fields,
                                // replacing whatever an earlier icon click loaded.
                                zokuseiSelectList = ptbItemReq.DeserializeObject<DataTable>(RES_PARAMS.ZokuseiSelectList.ToString());
                                messageIdList = ptbItemReq.DeserializeObject<DataTable>(RES_PARAMS.MessageId.ToString());
                                Txt_Value = this.getControl_keyword(sortKey);
                                // The current keyword text, split on ';', becomes the list of
                                // preselected ids. For example, "A;B" gives ["A","B"], and empty
                                // text gives a list with one empty string.
                                var targetSelectItemIds = new List<string>(Txt_Value.Text.Split(';'));
                                DrawingManagementParking.Window.G0003P_Dialog dialog = new DrawingManagementParking.Window.G0003P_Dialog(null, zoseiKomokuName, zokuseiSelectList, targetSelectItemIds, this, true);
                                // A form shown with ShowDialog is not disposed when it closes, so
                                // the explicit Dispose that follows releases it.
                                dialog.ShowDialog(this);
                                dialog.Dispose();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                this.ShowException(ex);
            }
        }

        /// <summary>
        /// Switches the condition rows below Pnl_Joken between collapsed and expanded. Whether the
        /// current image is the ImgPlus reference decides the direction, and the image is then
        /// swapped so the next click reverses it.
        /// </summary>
        private async void ImgJoken_Click(object sender, EventArgs e)
        {
            try
            {
                //開始
                Lay_SearchItem.SuspendLayout();
                // Index of the first row after the panel's row. For example, if Pnl_Joken sits in
                // row 2, rows 3 through RowCount-1 are resized and every cell control in them is
                // enabled or disabled.
                int imgJokenIdx = Lay_SearchItem.GetRow(this.Pnl_Joken) + 1;
                if (this.ImgJoken.Image == ImgPlus)
                {
                    for (int i = imgJokenIdx; i < Lay_SearchItem.RowCount; i++)
                    {
                        // jokenHeight and buttonHeight were measured once in initControl(true), so
                        // expanding restores the heights the layout had at start-up.
                        Lay_SearchItem.RowStyles[i].Height = jokenHeight;
                        for (int j = 0; j < Lay_SearchItem.ColumnCount; j++)
                        {
                            Lay_SearchItem.GetControlFromPosition(j, i).Enabled = true;
                        }
                    }
                    // When the button row lies below the panel, the loop gave it jokenHeight, so
                    // its own height is put back here afterwards.
                    Lay_SearchItem.RowStyles[Lay_SearchItem.GetRow(this.Lay_Btn)].Height = buttonHeight;
                    this.ImgJoken.Image = ImgMinus;
                }
                else
                {
                    for (int i = imgJokenIdx; i < Lay_SearchItem.RowCount; i++)
                    {
                        // Collapsed rows get height 0 and their controls are disabled, so they
                        // take up no space and cannot take input.
                        Lay_SearchItem.RowStyles[i].Height = 0;
                        for (int j = 0; j < Lay_SearchItem.ColumnCount; j++)
                        {
                            Lay_SearchItem.GetControlFromPosition(j, i).Enabled = false;
                        }
                    }
                    // The control in the button row's cell is disabled explicitly, using the row
                    // and column found for Lay_Btn.
                    Lay_SearchItem.GetControlFromPosition(Lay_SearchItem.GetColumn(this.Lay_Btn), Lay_SearchItem.GetRow(this.Lay_Btn)).Enabled = false;
                    this.ImgJoken.Image = ImgPlus;
                }

                //完了
                Lay_SearchItem.ResumeLayout();
            }
            catch (Exception ex)
            {
                // Errors here are sent through DmsSendException rather than shown to the user.
                // Awaiting that call is why this handler is async void.
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, Name);
            }
        }

        /// <summary>
        /// A right click only records the current selection. A left click on a header starts the
        /// custom sort for that column, and a left click on a body cell may start a drag of the
        /// selected ids.
        /// </summary>
        private void Spd_SearchOnly_CellClick(object sender, CellClickEventArgs e)
        {
            try
            {
                // 右クリックの時は選択している行を保持しておく
                if (e.Button == MouseButtons.Right)
                {
                    this.getSelectedRecordIds();
                }

                // 左クリックの時
                if (e.Button == MouseButtons.Left)
                {
                    // ヘッダクリックの場合
                    if (e.ColumnHeader)
                    {
                        this.searchCustomSort(e.Column);
                    }
                    else
                    {
                        // ヘッダ以外
                        if (this.getSelectedRecordIds())
                        {
                            // An empty selection after a successful read means there is nothing to
                            // drag.
                            if (this.selectedIds.Length == 0)
                            {
                                return;
                            }

                            //ドラッグ＆ドロップ
                            DataRow selectRow = ((DataTable)this.Spd_SearchOnly.DataSource).Rows[e.Row];
                            string recordId = selectRow[TBW_RECORD.RECORD_ID.ToString()].ToString();
                            // A drag starts only when the clicked row is one of the selected rows.
                            // A new List<string> copy of selectedIds is the drag payload.
                            if (this.selectedIds.Contains(recordId))
                            {
                                List<string> list = new List<string>();
                                list.AddRange(this.selectedIds);
                                this.Spd_SearchOnly.DoDragDrop(list, DragDropEffects.All);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                this.ShowException(ex);
            }
        }

         /// <summary>
        /// カスタムソートを開く
        /// </summary>
        protected virtual void searchCustomSort(int colIdx)
        {
            // isRefresh is set while a sorted reload runs. A second sort or double-click during
            // that time only shows message E0092.
            if (this.isRefresh)
            {
                DMSMessageBox.ShowMessage("E0092", new string[0]);
                return;
            }

            // SheetView
            SheetView activeSheet = this.Spd_SearchOnly.ActiveSheet;

            // ソート対象の列名
            String dataField = activeSheet.Columns[colIdx].DataField;
            // Columns with no DataField are not bound to a field, so the sort request has no field
            // name to send and the method stops.
            if (String.IsNullOrWhiteSpace(dataField))
            {
                // 列名なし
                return;
            }
            // The dialog gets the column label and a flag that is true unless the column currently
            // shows a descending indicator.
            G0002P_SortDialog sortDialog = new G0002P_SortDialog(activeSheet.Columns[colIdx].Label, activeSheet.Columns[colIdx].SortIndicator != SortIndicator.Descending);
            sortDialog.ShowDialogForm(this);
            // キャンセルされた場合
            if (sortDialog.DialogResult != DialogResult.OK)
            {
                return;
            }

            // isRefresh and the wait cursor are set before refresh runs and reset only after the
            // indicators have been updated.
            this.isRefresh = true;
            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;

            // ソート順
            SortIndicator sort = (sortDialog.StrSort == "DESC") ? SortIndicator.Descending : SortIndicator.Ascending;

            // 起動引数を設定する
            Dictionary<string, string> argsList = new Dictionary<string, string>();
            // refresh receives the column's DataField as "TableName" and the dialog's StrSort text
            // as "OrderBy". Only the exact text "DESC" maps to a descending indicator; any other
            // text maps to ascending.
            argsList.Add("TableName", dataField);
            argsList.Add("OrderBy", sortDialog.StrSort);

            refresh(argsList);

            // Every column bound to the same DataField gets the new indicator. For example, two
            // columns showing one field would both show the sort arrow.
            for (int i = 0; i < activeSheet.Columns.Count; i++)
            {
                if (activeSheet.Columns[i].DataField == dataField)
                {
                    activeSheet.Columns[i].SortIndicator = sort;
                }
            }

            System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;

            this.isRefresh = false;
        }

        /// <summary>
        /// Downloads the reference files of the selected records and opens them in a viewer. Header
        /// double-clicks and double-clicks during a sorted reload are ignored.
        /// </summary>
        private async void Spd_SearchOnly_CellDoubleClick(object sender, CellClickEventArgs e)
        {
            try
            {
                if (this.isRefresh)
                {
                    DMSMessageBox.ShowMessage("E0092", new string[0]);
                    return;
                }
                if (e.ColumnHeader)
                {
                    return;
                }
                //選択IDを取得
                this.getSelectedRecordIds();
                // The status message is cleared before downloading, so an earlier message does not
                // stay next to the new result.
                this.StatusMessage = "";

                if (this.selectedIds == null || this.selectedIds.Length == 0)
                {
                    return;
                }

                List<DmsRecordFile> successList;
                List<DmsRecordFile> errorList;
                // DownloadOnlyRefFile fills separate success and error lists. The method stops
                // only when the download failed and no success list came back; a false result that
                // still has a success list carries on.
                bool result = this.cmd.DownloadOnlyRefFile(this, this.selectedIds, out successList, out errorList);
                if (false == result && successList == null)
                {
                    return;
                }

                // Failures are reported first. The records that did download are still opened
                // afterwards.
                if (errorList.Count > 0)
                {
                    //失敗一覧を表示する
                    DmsCommand.ShowError(errorList, this.selectedIds.Length != 0, LabelId.TargetFile);
                }

                // ビューアを開く。
                if (successList.Count > 0)
                {
                    // 描画更新待ち
                    await Task.Yield();
                    // A custom setting decides the viewer: the single viewer gets the success
                    // list, while G8001P gets an array of the same files.
                    if (CustomSettingsFunc.IsCustomSearchOnlySingleViewer())
                    {
                        ((DmsCommandParking)DmsCommand.GetInstance()).OpenGP0004(this, successList);
                    }
                    else
                    {
                        // 開く
                        CommonAction.OpenG8001P(this, successList.ToArray());
                    }
                }
            }
            catch (Exception ex)
            {
                this.ShowException(ex);
            }
        }


        /// <summary>
        /// シートを変更した時
        /// </summary>
        private void Spd_SearchOnly_ActiveSheetChanged(object sender, EventArgs e)
        {
            // Selection is kept per sheet, so switching sheets discards the previous sheet's
            // selected rows and ids.
            try
            {
                //要素を空化(シート毎に選択行を保持しているもの)
                selectedRows = new List<DataRow>();
                selectedIds = new string[0];

                // 結果一覧にデータがあるか？
                SheetView activeSheet = this.Spd_SearchOnly.ActiveSheet;
                if (null != activeSheet)
                {
                    // データあり
                    activeSheet.ClearSelection();

                    // The conditions tied to the newly active sheet are loaded using its
                    // SheetName.
                    getSearchItem(activeSheet.SheetName); // 検索条件を取得

                    // 検索ボタンイベント経由でない場合に「サブ画面に移動出来ます」を消す、
                    // (それ以外だと結果が0件の場合も消えた状態になる)・・・という使用の様子
                    if (!isSearchBtn)
                    {
                        this.StatusMessage = "";
                    }

                    // isSearchBtn is a one-shot flag. The first sheet change after a search click
                    // keeps the status message and then resets the flag, so later sheet changes
                    // clear the message.
                    isSearchBtn = false;
                }
                else
                {
                    // データなし
                    this.Lbl_SearchMassege.Text = "";
                    // With no active sheet, both the search message label and the status bar are
                    // emptied.
                    this.StatusMessage = "";
                }
            }
            catch (Exception ex)
            {
                this.ShowException(ex);
            }
        }


        /// <summary>
        /// 押された時の処理
        /// </summary>
        /// <param name="e"></param>
        private void Form_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // KeyData must equal the whole combination exactly, so for example Ctrl+Shift+P
                // does not count as Ctrl+P.
                if (e.KeyData == (Keys.Control | Keys.Back | Keys.LButton))
                {
                    this.Btn_Search.Focus();
                }
                else if (e.KeyData == (Keys.Control | Keys.P))
                {
                    // 印刷可能かつデータがある場合
                    if (this.cmd.IsUserCanPrint() && this.Spd_SearchOnly.Sheets.Count >= 1 && this.Spd_SearchOnly.ActiveSheet.RowCount >= 1)
                    {
                        this.getSelectedRecordIds();

                        if (this.selectedIds.Length != 0)
                        {
                            // 印刷
                            DmsCommand.GetInstance().PrintRefFile(this, this.selectedIds);
                        }
                    }
                }
                else if (e.KeyData == (Keys.Control | Keys.C)) {
                    // Ctrl+C runs the same copy action as the context menu.
                    this.ContextMenuZuBanCopy();
                }
                else
                {
                    // Any other key goes to the shared shortcut handler.
                    SetShortcutKeys.ShortcutKeyOpen(e);
                }
            }
            catch (Exception ex)
            {
                this.ShowException(ex);
            }
        }

        /// <summary>
        /// 初期データ表示
        /// </summary>
        public void initDisplay()
        {
            // Fetches the form's base info and waits synchronously for the response. On success
            // with no message id, six fields are filled from the response. On a message id, the
            // message is shown and the fields keep their previous values. Exceptions go back to
            // the caller unchanged.
            try
            {
                using (DmsWebRequest request = new DmsWebRequest(this))
                {
                    request.WebAPI = WebAPIDefine.BaseInfo;
                    request.ProcId = ProcDefine.BaseInfo;
                    request.Language = SystemVariable.ApplicationLanguage;
                    request.ProcName = DmsLanguage.GetText(LabelId.UseSearchOnlyForm);
                    // Lbl_Seihinkbn's control name is sent as the ControlName parameter of the
                    // base-info request.
                    request.SetParams(REQ_PARAMS.ControlName.ToString(), Lbl_Seihinkbn.Name);
                    Task<bool> task = request.DoPostAsync(false);
                    if (task.Result)
                    {
                        if (!string.IsNullOrWhiteSpace(request.ResMessageId))
                        {
                            DMSMessageBox.ShowMessage(request.ResMessageId, request.ResMessageArgs);
                        }
                        else
                        {
                            // message-id無し
                            productKbn = request.DeserializeObject<string>(RES_PARAMS.ProductKbn.ToString());
                            folderId = request.DeserializeObject<string>(RES_PARAMS.FolderId.ToString());
                            searchEntryList = request.DeserializeObject<DataTable>(RES_PARAMS.SearchEntryList.ToString());
                            jokenList = request.DeserializeObject<DataTable>(RES_PARAMS.JokenList.ToString());
                            jokenCustomList = request.DeserializeObject<DataTable>(RES_PARAMS.JokenCustomList.ToString());
                            columnList = request.DeserializeObject<List<ZokuseiKomoku>>(RES_PARAMS.ColumnList.ToString());
                        }
                    }
                    else
                    {
                        // 通信失敗時にメッセージを表示する。
                        if (!string.IsNullOrWhiteSpace(request.ResMessageId))
                        {
                            DMSMessageBox.ShowMessage(request.ResMessageId, request.ResMessageArgs);
                        }
                    }
                }
            }
            catch (Exception)
            {
                // A bare throw rethrows the exception with its original stack trace.
                throw;
            }
        }

        /// <summary>
        /// 検索条件にコンボボックスを作成し、選択値を初期化する。
        /// </summary>
        /// <param name="control">更新対象条件コントロール</param>
        /// <param name="inputType">入力区分</param>
        private void createControl_Combobox(DmsComboBox control, string inputType)
        {
            // DataSourceの作成
            DataTable dt = new DataTable();
            // Builds a Value/Disp table as the combo's data source. FLAG and CUSTOM types first
            // get a row with an empty value and the "Nothing" label. After that comes every
            // jokenList row whose VALUE_SUPPORT2 list contains the given input type.
            dt.Columns.Add("Value", typeof(string));
            dt.Columns.Add("Disp", typeof(string));

            DataRow row;
            if(inputType.Equals(InputType.FLAG) || inputType.Equals(InputType.CUSTOM))
            {
                //null行(フラグと考え方固有の場合は空)
                row = dt.NewRow();
                row["Value"] = "";
                row["Disp"] = DmsLanguage.GetText(LabelId.Nothing);
                dt.Rows.Add(row);
            }

            foreach (DataRow row0 in this.jokenList.Rows)
            {
                // VALUE_SUPPORT2 is split on commas and matched whole and untrimmed. For example,
                // "1,2,10" gives ["1","2","10"], so type "1" does not match "10", and an entry
                // written " 2" does not match "2".
                var classifiedInputType = row0["VALUE_SUPPORT2"].ToString().Split(',').ToList(); // 分類された入力タイプ
                if (classifiedInputType.Contains(inputType))
                {
                    // 入力タイプが一致したら現在の入力タイプに紐づいた条件が入る。
                    row = dt.NewRow();
                    row["Value"] = row0["KOMOKU_ID"];
                    row["Disp"] = row0["KOMOKU_NAME"];
                    dt.Rows.Add(row);
                }
            }

            // コンボボックス
            control.DataSource = dt;
            control.DisplayMember = "Disp";
            control.ValueMember = "Value";
            // Index 1 is the second row. For FLAG or CUSTOM that is the first condition after the
            // blank row; for other types it is the second condition. initControl sets
            // SelectedIndex to -1 straight after this and then restores.
            control.SelectedIndex = 1;
        }

        /// <summary>
        /// 与えた種別にカスタムの既定値有無を判定する。
        /// </summary>
        /// <param name="type">種別</param>
        /// <returns>true:既定値有, false:既定値無</returns>
        private bool HasCustomDefault(string type)
        {
            // customTypeJoken maps an input type to its default combo value. initControl and
            // resetJoken apply that default after their own selection.
            return customTypeJoken.ContainsKey(type);
        }

        /// <summary>
        /// 条件名ラベルの元のフォント
        /// </summary>
        private readonly Dictionary<string, System.Drawing.Font> itemNameBaseFonts = new Dictionary<string, System.Drawing.Font>();

        /// <summary>
        /// 文言を設定する
        /// </summary>
        private void setLabel() {
            // Only the three product-category radio texts are set here, each from its label id.
            this.Rdb_All     . Text = DmsLanguage.GetText(LabelId.Nothing            ); // すべて
            this.Rdb_Kuko    . Text = DmsLanguage.GetText(LabelId.ProductTypeKuko    ); // 空調
            this.Rdb_Ritchu  . Text = DmsLanguage.GetText(LabelId.ProductTypeRitchu  ); // 立駐
        }

        /// <summary>
        /// 検索条件の有効無効を初期化する。
        /// </summary>
        private void initControl(bool init = true)
        {
            // 条件復元用
            DataTable dt = new DataTable();

            // 文言を設定する
            setLabel();

            // With init true this is first-time setup: the layout is measured, controls are built,
            // the product radio is set and the context menu is attached. With init false, the
            // current slot values are first copied into dt, keyed by the label title, because
            // visibleJoken and the rebuild below reset them.
            if (init)
            {
                this.ImgJoken.Image = ImgMinus;
                this.Lay_SearchItem.PerformLayout(); // Mono: セルの位置はレイアウトしてから決まる
                // The row heights of Lay_Item1 and Lay_Btn are captured once here. ImgJoken_Click
                // later uses them to expand rows.
                jokenHeight = (int)this.Lay_SearchItem.RowStyles[Lay_SearchItem.GetPositionFromControl(this.Lay_Item1).Row].Height;
                buttonHeight = (int)this.Lay_SearchItem.RowStyles[Lay_SearchItem.GetPositionFromControl(this.Lay_Btn).Row].Height;
                createControl();

                // 製品区分の初期化
                switch (this.productKbn)
                {
                    // "A", "R" and "K" select one radio each. Any other productKbn, including
                    // null, falls back to the All radio.
                    case "A": // すべて
                        this.Rdb_All.Checked   = true;
                        this.Rdb_Ritchu.Checked = false;
                        this.Rdb_Kuko.Checked  = false;
                        break;
                    case "R": // 立駐
                        this.Rdb_All.Checked   = false;
                        this.Rdb_Ritchu.Checked = true;
                        this.Rdb_Kuko.Checked  = false;
                        break;
                    case "K": // 空調
                        this.Rdb_All.Checked   = false;
                        this.Rdb_Ritchu.Checked = false;
                        this.Rdb_Kuko.Checked  = true;
                        break;
                    default:
                        this.Rdb_All.Checked   = true;
                        this.Rdb_Ritchu.Checked = false;
                        this.Rdb_Kuko.Checked  = false;
                        break;
                }

                // コンテキストメニュー付与
                createContext();
                this.Spd_SearchOnly.AllowUserZoom = true;
            }
            else
            {
                // 復元用カラム定義
                dt.Columns.Add("Title", typeof(string));
                dt.Columns.Add("Value1", typeof(string));
                dt.Columns.Add("Value2", typeof(string));
                dt.Columns.Add("Joken", typeof(string));
                // One snapshot row is kept per entry, holding its title, values and selected
                // condition.
                foreach (DataRow rowX in this.searchEntryList.Rows)
                {
                    string sortKey = rowX["SORT_KEY"].ToString();
                    DmsLabel lbl_ItemName = this.getControl_ItemName(sortKey);
                    DmsTextBox keyword = this.getControl_keyword(sortKey);
                    DmsComboBox joken = this.getControl_Joken(sortKey);
                    DmsDate keyword_DateFrom = this.getControl_keyword_DateFrom(sortKey);
                    DmsDate keyword_DateTo = this.getControl_keyword_DateTo(sortKey);

                    // 呼び出しの後にデータが消えてしまうことを防ぐために値を避難しておく。
                    DataRow row = dt.NewRow();
                    row["Title"] = lbl_ItemName.Text;
                    // Value1 comes from the keyword box if it is visible, otherwise from the date
                    // pair. If neither is visible, Value1 and Value2 stay DBNull, and their
                    // ToString gives an empty string when restored.
                    if (keyword.Visible)
                    {
                        row["Value1"] = keyword.Text;
                    }
                    else if (keyword_DateFrom.Visible)
                    {
                        row["Value1"] = keyword_DateFrom.Text;
                        row["Value2"] = keyword_DateTo.Text;
                    }
                    row["Joken"] = joken.SelectedValue.ToString();
                    dt.Rows.Add(row);
                }
            }

            // 以下共通で必要な初期化
            visibleJoken();

            // 条件セット
            Dictionary<string, string> jokenTypeList = new Dictionary<string, string>();

            // Each entry fills its slot. The restore steps match snapshot rows by Title against
            // ZOKUSEI_KOMOKU_NAME, so when several rows share a title, the last one wins.
            foreach (DataRow row in this.searchEntryList.Rows)
            {
                string inputType = string.Empty;

                // Only the first jokenCustomList row whose VALUE_SUPPORT1–5 names this item is
                // examined (break at the end). Within it, only the first jokenList row whose
                // VALUE_SUPPORT3 equals its KOMOKU_ID is checked, with quotes doubled for the
                // Select filter. inputType is set only if that row's VALUE_SUPPORT2 list contains
                // this entry's INPUT_TYPE.
                foreach (DataRow row2 in jokenCustomList.Rows)
                {
                    if (!(row2["VALUE_SUPPORT1"].ToString() == row["ZOKUSEI_KOMOKU_ID"].ToString()
                        || row2["VALUE_SUPPORT2"].ToString() == row["ZOKUSEI_KOMOKU_ID"].ToString()
                        || row2["VALUE_SUPPORT3"].ToString() == row["ZOKUSEI_KOMOKU_ID"].ToString()
                        || row2["VALUE_SUPPORT4"].ToString() == row["ZOKUSEI_KOMOKU_ID"].ToString()
                        || row2["VALUE_SUPPORT5"].ToString() == row["ZOKUSEI_KOMOKU_ID"].ToString()))
                    { continue; }

                    // 標準に定義済みのカスタム条件か。
                    foreach (DataRow rowJoken in jokenList.Select("VALUE_SUPPORT3='" + row2["KOMOKU_ID"].ToString().Replace("'", "''") + "'"))
                    {
                        // 入力する入力区分か
                        string[] supportArray = rowJoken["VALUE_SUPPORT2"].ToString().Split(',');
                        foreach (string inputtype in supportArray)
                        {
                            if (inputtype == row["INPUT_TYPE"].ToString())
                            {
                                inputType = row["INPUT_TYPE"].ToString();
                                break;
                            }
                        }
                        break;
                    }
                    break;
                }
                string sortKey = row["SORT_KEY"].ToString();
                string value = row["INPUT_TYPE"].ToString();
                // Removing the key before Add means a duplicate SORT_KEY keeps the last entry's
                // type instead of making Add throw.
                if(jokenTypeList.ContainsKey(sortKey)) jokenTypeList.Remove(sortKey);
                jokenTypeList.Add(sortKey, value);

                DmsLabel lbl_ItemName = this.getControl_ItemName(sortKey);
                DmsTextBox keyword = this.getControl_keyword(sortKey);
                PictureBox ptb_Item = this.getControl_Icon(sortKey);
                DmsComboBox joken = this.getControl_Joken(sortKey);
                DmsDate keyword_DateFrom = this.getControl_keyword_DateFrom(sortKey);
                DmsDate keyword_DateTo = this.getControl_keyword_DateTo(sortKey);
                DmsLabel keyword_DateFromTo = this.getControl_keyword_DateFromTo(sortKey);

                // 条件名を表示
                lbl_ItemName.Visible = true;
                lbl_ItemName.Text = row["ZOKUSEI_KOMOKU_NAME"].ToString();
                // The label's length from GetByteCount picks the font size. Values 22–30 use the
                // base size minus 1, values above 30 use the base size minus 2, and anything else
                // uses the base font. For example, 31 gives base size minus 2.
                int labelLength = StringUtility.GetByteCount(lbl_ItemName.Text);
                // The label's original font is stored the first time its key is seen. Repeated
                // calls then shrink from the original size instead of shrinking step by step.
                if (!itemNameBaseFonts.ContainsKey(sortKey))
                {
                    itemNameBaseFonts.Add(sortKey, lbl_ItemName.Font);
                }
                System.Drawing.Font baseFont = itemNameBaseFonts[sortKey];
                System.Drawing.Font oldFont = lbl_ItemName.Font;
                if (labelLength > 21 && labelLength <= 30) // (全角:大(20文字分)、小(22文字分))
                {
                    lbl_ItemName.Font = new System.Drawing.Font("メイリオ", baseFont.Size - 1);
                }
                else if(labelLength > 30)
                {
                    lbl_ItemName.Font = new System.Drawing.Font("メイリオ", baseFont.Size - 2);
                }
                else
                {
                    lbl_ItemName.Font = baseFont;
                }
                // The previous font is disposed only when it is neither the base font nor the one
                // just assigned. For example, a second shrink on a later call disposes the earlier
                // shrunk font.
                if (oldFont != baseFont && oldFont != lbl_ItemName.Font)
                {
                    oldFont.Dispose();
                }

                // 選択肢アリ判定
                string selectZokusei = row["ZOKUSEI_SELECT_CNT"].ToString();
                // A blank or zero ZOKUSEI_SELECT_CNT hides the choice icon. Convert.ToInt32 throws
                // on text that is not numeric.
                if (string.IsNullOrWhiteSpace(selectZokusei) == false && Convert.ToInt32(selectZokusei) > 0)
                {
                    // 選択肢有
                    ptb_Item.Visible = true;
                }
                else
                {
                    // 選択肢無
                    ptb_Item.Visible = false;
                }

                // DATE slots show both date boxes and their separator, with no condition combo.
                // They are cleared first and then refilled from the snapshot.
                if (value == InputType.DATE)
                {
                    // キーワードの表示
                    keyword_DateFrom.Visible = true;
                    keyword_DateTo.Visible = true;
                    keyword_DateFromTo.Visible = true;

                    // 復元処理
                    keyword_DateFrom.Text = string.Empty;
                    keyword_DateTo.Text = string.Empty;
                    foreach (DataRow row2 in dt.Rows)
                    {
                        if (row2["Title"].ToString().Equals(row["ZOKUSEI_KOMOKU_NAME"].ToString()))
                        {
                            keyword_DateFrom.Text = row2["Value1"].ToString();
                            keyword_DateTo.Text = row2["Value2"].ToString();
                        }
                    }
                }
                else if(value == InputType.FLAG || value == InputType.CUSTOM)
                {
                    // An input type found through the custom lookup replaces the entry's own type
                    // when building the combo.
                    if (inputType.Length > 0)
                        this.createControl_Combobox(joken, inputType);
                    else
                    this.createControl_Combobox(joken, value);

                    // 条件の表示
                    joken.Visible = true;

                    // 復元処理
                    joken.SelectedIndex = -1;
                    // The keyword text is restored here even though this branch does not make the
                    // keyword box visible.
                    foreach (DataRow row2 in dt.Rows)
                    {
                        if (row2["Title"].ToString().Equals(row["ZOKUSEI_KOMOKU_NAME"].ToString()))
                        {
                            keyword.Text = row2["Value1"].ToString();
                            this.selectFromValue(joken, row2["Joken"].ToString());
                        }
                    }
                }
                else
                {
                    // コンボボックスの作成
                    this.createControl_Combobox(joken, value);

                    // キーワードの表示
                    keyword.Visible = true;

                    // 条件の表示
                    joken.Visible = true;

                    // 復元処理
                    keyword.Text = string.Empty;
                    // The combo is cleared and restored from the snapshot first. A customTypeJoken
                    // default for the type is applied last, so it replaces any restored selection.
                    joken.SelectedIndex = -1;
                    foreach (DataRow row2 in dt.Rows)
                    {
                        if (row2["Title"].ToString().Equals(row["ZOKUSEI_KOMOKU_NAME"].ToString()))
                        {
                            keyword.Text = row2["Value1"].ToString();
                            this.selectFromValue(joken, row2["Joken"].ToString());
                        }
                    }
                    if (this.HasCustomDefault(value))
                    {
                        joken.SelectedValue = this.customTypeJoken[value];
                    }
                }
            }

            // The form's jokenTypeList is replaced in one step, only after every entry has been
            // processed.
            this.jokenTypeList = jokenTypeList;
        }

        /// <summary>
        /// 検索条件設定値のリセット
        /// </summary>
        private void resetJoken()
        {
            // Slots "1" to "20" are cleared. Each visible combo is set to its first row, which is
            // the blank row for FLAG or CUSTOM; if jokenTypeList holds a custom default for the
            // slot's type, that default is then selected instead.
            for (int i = 1; i <= 20; i++)
            {
                string sortKey = i.ToString();

                // キーワード
                this.getControl_keyword(sortKey).Text = string.Empty;

                // 条件
                DmsComboBox joken = this.getControl_Joken(i.ToString());
                if (joken.Visible)
                {
                    joken.SelectedIndex = 0;

                    if (this.jokenTypeList.ContainsKey(sortKey))
                    {
                        string type = jokenTypeList[sortKey];
                        if (this.HasCustomDefault(type))
                        {
                            joken.SelectedValue = this.customTypeJoken[type];
                        }
                    }
                }
                
                // 期間
                this.getControl_keyword_DateFrom(sortKey).Text = string.Empty;
                this.getControl_keyword_DateTo(sortKey).Text = string.Empty;
            }
        }

        /// <summary>
        /// 検索条件項目を見えなく設定
        /// </summary>
        private void visibleJoken()
        {
            // Hides all seven controls of every slot. initControl calls this before showing the
            // slots that have entries, so slots without a searchEntryList row stay hidden.
            for (int i = 1; i <= 20; i++)
            {
                string sortKey = i.ToString();

                this.getControl_ItemName(sortKey).Visible = false;
                this.getControl_keyword(sortKey).Visible = false;
                this.getControl_Icon(sortKey).Visible = false;
                this.getControl_Joken(sortKey).Visible = false;
                this.getControl_keyword_DateFrom(sortKey).Visible = false;
                this.getControl_keyword_DateTo(sortKey).Visible = false;
                this.getControl_keyword_DateFromTo(sortKey).Visible = false;
            }
        }
    }
}
