/*
 * Handles the events of a copy-request form and keeps two shared objects in step with the screen:
 * `header`, which holds the form-level flags and text fields, and `meisai`, the row list shown in
 * the Spread sheet `Spr_Detail`. Checkbox, text box and combo box handlers write the control's
 * value into `header`, then refresh the dependent display. Context-menu and grid-button handlers
 * insert, delete, expand and sort `meisai` rows, with the active row index as the link between the
 * right-click, the menu enabling and the action taken. Expansion posts the active row to a web API
 * and inserts the returned rows under it. `setData` binds the combo boxes, copies carried-over
 * rows into `meisai`, styles the sheet by mode, loads document info for each row, and calls
 * `setControls` last.
 */
using DrawingManagementCommon;
using DrawingManagementCommon.Common;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.Data;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Lang;
using DrawingManagementCommon.Trans;
using DrawingManagementParking.Common;
using DrawingManagementParking.Data;
using FarPoint.Win.Spread;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using static DrawingManagementParking.Common.CopyRequestCommonFunc;

namespace DrawingManagementParking.Window
{

    public partial class G8002PA_CopyRequest_N : DmsBaseForm
    {
        /// <summary>
        /// チェックボックスの状態に応じて設定を更新する
        /// </summary>
        /// <param name="control"></param>
        private void changeCheckBoxSettingStatus(DmsCheckbox control)
        {
            // Set only by the paper-size branches, so `fnc.resetBuhinCheckInfo` runs after a size
            // change and not after a finishing or stamp change.
            bool isSizeFlag = false;

            // The control name picks the header field. A name not listed here changes nothing in
            // `header`, but `setSettings(false)` still runs below.
            switch (control.Name)
            {
                case "Chk_ShiageFuyo":
                    // 仕上不要は他のチェックと組み合わせ不可そのため0を入れておく。
                    header.SHIAGE_FUYO = "1";
                    header.SHIAGE_HODOME = "0";
                    header.SHIAGE_ANAAKE = "0";
                    break;
                case "Chk_Hodome":
                    header.SHIAGE_HODOME = ((CheckBox)control).Checked ? "1" : "0";
                    // SHIAGE_FUYO is "1" only when both SHIAGE_HODOME and SHIAGE_ANAAKE are "0".
                    // For example, checking Chk_Hodome gives HODOME "1" and FUYO "0"; unchecking
                    // it while ANAAKE is "0" sets FUYO back to "1".
                    header.SHIAGE_FUYO = header.SHIAGE_HODOME == "1"
                                      || header.SHIAGE_ANAAKE == "1"
                                      ? "0" : "1";
                    break;
                case "Chk_AnaAke":
                    header.SHIAGE_ANAAKE = ((CheckBox)control).Checked ? "1" : "0";
                    // Same rule as the Chk_Hodome branch. FUYO is recomputed from both flags on
                    // every change, so the order in which the two boxes are clicked does not
                    // matter.
                    header.SHIAGE_FUYO = header.SHIAGE_HODOME == "1"
                                      || header.SHIAGE_ANAAKE == "1"
                                      ? "0" : "1";
                    break;
                case "Chk_StampDate":
                    // Each stamp checkbox maps one to one onto a header flag stored as "1" or "0".
                    header.IN_HIDUKE = ((CheckBox)control).Checked ? "1" : "0";
                    break;
                case "Chk_StampSonae":
                    header.IN_SONAE = ((CheckBox)control).Checked ? "1" : "0";
                    break;
                case "Chk_StampCorrection":
                    header.IN_TEIKOU = ((CheckBox)control).Checked ? "1" : "0";
                    break;
                case "Chk_StampReference":
                    header.IN_SANKOU = ((CheckBox)control).Checked ? "1" : "0";
                    break;
                case "Chk_StampEibun":
                    header.IN_EIBUN = ((CheckBox)control).Checked ? "1" : "0";
                    break;
                // Each source size (A1 to A4) has one header field, and the value stored is the
                // target-size digit "1" to "4". Unchecking stores "" rather than "0". For example,
                // checking A1toA3 gives SIZE_A1 = "3"; a later check of A1toA2 overwrites it with
                // "2"; unchecking any A1 box clears SIZE_A1, whatever digit it held.
                case "Chk_PrintPaperSizeA1toA1":
                    isSizeFlag = true;
                    header.SIZE_A1 = ((CheckBox)control).Checked ? "1" : "";
                    break;
                case "Chk_PrintPaperSizeA1toA2":
                    isSizeFlag = true;
                    header.SIZE_A1 = ((CheckBox)control).Checked ? "2" : "";
                    break;
                case "Chk_PrintPaperSizeA1toA3":
                    isSizeFlag = true;
                    header.SIZE_A1 = ((CheckBox)control).Checked ? "3" : "";
                    break;
                case "Chk_PrintPaperSizeA1toA4":
                    isSizeFlag = true;
                    header.SIZE_A1 = ((CheckBox)control).Checked ? "4" : "";
                    break;

                // Same scheme for A2 sources: Chk_PrintPaperSizeA2toA3 checked gives SIZE_A2 =
                // "3".
                case "Chk_PrintPaperSizeA2toA1":
                    isSizeFlag = true;
                    header.SIZE_A2 = ((CheckBox)control).Checked ? "1" : "";
                    break;
                case "Chk_PrintPaperSizeA2toA2":
                    isSizeFlag = true;
                    header.SIZE_A2 = ((CheckBox)control).Checked ? "2" : "";
                    break;
                case "Chk_PrintPaperSizeA2toA3":
                    isSizeFlag = true;
                    header.SIZE_A2 = ((CheckBox)control).Checked ? "3" : "";
                    break;
                case "Chk_PrintPaperSizeA2toA4":
                    isSizeFlag = true;
                    header.SIZE_A2 = ((CheckBox)control).Checked ? "4" : "";
                    break;

                // Same scheme for A3 sources, written to SIZE_A3.
                case "Chk_PrintPaperSizeA3toA1":
                    isSizeFlag = true;
                    header.SIZE_A3 = ((CheckBox)control).Checked ? "1" : "";
                    break;
                case "Chk_PrintPaperSizeA3toA2":
                    isSizeFlag = true;
                    header.SIZE_A3 = ((CheckBox)control).Checked ? "2" : "";
                    break;
                case "Chk_PrintPaperSizeA3toA3":
                    isSizeFlag = true;
                    header.SIZE_A3 = ((CheckBox)control).Checked ? "3" : "";
                    break;
                case "Chk_PrintPaperSizeA3toA4":
                    isSizeFlag = true;
                    header.SIZE_A3 = ((CheckBox)control).Checked ? "4" : "";
                    break;

                // Same scheme for A4 sources, written to SIZE_A4.
                case "Chk_PrintPaperSizeA4toA1":
                    isSizeFlag = true;
                    header.SIZE_A4 = ((CheckBox)control).Checked ? "1" : "";
                    break;
                case "Chk_PrintPaperSizeA4toA2":
                    isSizeFlag = true;
                    header.SIZE_A4 = ((CheckBox)control).Checked ? "2" : "";
                    break;
                case "Chk_PrintPaperSizeA4toA3":
                    isSizeFlag = true;
                    header.SIZE_A4 = ((CheckBox)control).Checked ? "3" : "";
                    break;
                case "Chk_PrintPaperSizeA4toA4":
                    isSizeFlag = true;
                    header.SIZE_A4 = ((CheckBox)control).Checked ? "4" : "";
                    break;
            }
            // Runs after the header field is updated, so the refreshed settings reflect the new
            // value.
            setSettings(false);
            if (isSizeFlag)
            {
                // Passes the updated header and the whole row list, so a size change can affect
                // every row.
                fnc.resetBuhinCheckInfo(header, meisai, false);
            }
        }


        //全選択チェックボックスのチェック状態が変更された際の処理。
        private async void Chk_AllSelect_CheckedChanged(object sender, EventArgs e)
        {
            // Exceptions are reported through DmsSendException.doAsync and not shown in a dialog.
            // The handler is async void so that it can await inside the catch.
            try
            {
                // Loops over the sheet's row count and passes `meisai` to checkTarget, which
                // relies on the sheet rows and `meisai` having the same count and order.
                SheetView wkSheet = Spr_Detail.ActiveSheet;
                for (int row = 0; row < wkSheet.RowCount; row++)
                {
                    // bool.ToString writes "True" or "False" as the cell text. If a row throws,
                    // the loop stops there and earlier rows keep the new value.
                    wkSheet.Cells[row, colIdxList[COLUMNS_MEISAI_INFO.TARGET.ToString()]].Text = ((CheckBox)sender).Checked.ToString();
                    fnc.checkTarget(wkSheet, colIdxList, meisai, row);          
                }
            }
            catch (Exception ex)
            {
                await DrawingManagementCommon.Error.DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, this.Name);
            }
        }

        /// <summary>
        /// テキストボックスがフォーカスイン時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void onFocusEnter(object sender, EventArgs e)
        {
            try
            {
                // A sender that is not a DmsTextBox raises InvalidCastException, which is caught
                // and shown.
                DmsTextBox control = (DmsTextBox)sender;
                // Runs on entry, before any of the leave handlers write the edited value into
                // `header`.
                fnc.getOriginValue(control, header);
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        /// テキストボックスがフォーカスアウト時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void onFocusLeaveText(object sender, EventArgs e)
        {
            try
            {
                //ステータスバー初期化
                resetStatusTxt();

                // 入力値取得
                DmsTextBox control = (DmsTextBox)sender;
                // Whitespace-only input becomes an empty string. Other text is kept untrimmed, so
                // " A1 " stays " A1 ".
                string textVal = string.IsNullOrWhiteSpace(control.Text) ? string.Empty : control.Text;

                // Only the listed names write to `header`. Other text boxes with this handler only
                // reset the status bar.
                switch (control.Name)
                {
                    case "Txt_Bikou":
                        header.BIKOU = textVal;
                        break;
                    case "Txt_DeliveryTime":
                        header.KIBO_NOKI = textVal;
                        break;
                    case "Txt_DaishiColor":
                        header.DAISHI_COLOR = textVal;
                        // 代紙色の変更を設定情報にも反映
                        setSettingsDisp();
                        break;
                    // SAKUBAN and FUTAN_CODE exclude each other. A non-blank SAKUBAN clears both
                    // the Txt_HutanCode box and header.FUTAN_CODE; a blank SAKUBAN leaves
                    // FUTAN_CODE as it was.
                    case "Txt_Sakuban":
                        header.SAKUBAN = textVal;
                        if (!string.IsNullOrWhiteSpace(textVal))
                        {
                            Txt_HutanCode.Text = "";
                            header.FUTAN_CODE = string.Empty;
                        }
                        break;
                    // The mirror of the Txt_Sakuban case. Entering "123" here empties Txt_Sakuban
                    // and header.SAKUBAN.
                    case "Txt_HutanCode":
                        header.FUTAN_CODE = textVal;
                        if (!string.IsNullOrWhiteSpace(textVal))
                        {
                            Txt_Sakuban.Text = "";
                            header.SAKUBAN = string.Empty;
                        }
                        break;
                    case "Txt_Tel":
                        header.HAIFUSAKI = textVal;
                        break;
                }
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        /// コンボボックスがフォーカスアウト時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void onFocusLeaveCmb(object sender, EventArgs e)
        {
            try
            {
                //ステータスバー初期化
                resetStatusTxt();

                // 入力値取得
                DmsComboBox control = (DmsComboBox)sender;
                string textVal = string.IsNullOrWhiteSpace(control.Text) ? string.Empty : control.Text;

                switch (control.Name)
                {
                    case "Cmb_ProductKbn":
                        // If nothing is selected, SelectedValue is null and ToString throws; the
                        // exception is caught and shown, and the header is left unchanged.
                        header.PRODUCT_KBN_ID = control.SelectedValue.ToString();
                        header.PRODUCT_KBN_VALUE = control.Text;
                        break;
                    case "Cmb_CallSetting":

                        //  依頼内容区分リストボックスの設定内容が自動計測の場合は、自動計測チェックボックスを必ずチェック入れる
                        int index = Cmb_CallSetting.FindStringExact(Cmb_CallSetting.Text);

                        if (index > 0)
                        {
                            // Reselects by index so that SelectedValue matches the typed text
                            // before it is compared with mainId.
                            Cmb_CallSetting.SelectedIndex = index;

                            bool kotei = false;
                            // An empty mainId leaves `kotei` false, so the box is unchecked
                            // whatever item is chosen.
                            if (this.mainId != "")
                            {
                                kotei = this.mainId == this.Cmb_CallSetting.SelectedValue.ToString();
                            }
                            // Chk_AutomaticallyCall is checked only when the selected Id equals
                            // mainId, and is explicitly unchecked in every other case.
                            if (kotei)
                            {
                                Chk_AutomaticallyCall.Checked = true;
                            }
                            else
                            {
                                Chk_AutomaticallyCall.Checked = false;
                            }

                        }
                        else
                        {
                            Chk_AutomaticallyCall.Checked = false;
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }

        }

        /// <summary>
        /// テキストボックスがフォーカスアウト時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void onFocusLeave(object sender, EventArgs e)
        {
            try
            {
                //ステータスバー初期化
                resetStatusTxt();

                //数値チェック
                DmsTextBox control = (DmsTextBox)sender;
                // Receives both `header` and `meisai`, so a numeric check on a header field can
                // also affect the rows.
                fnc.checkNumber(control, header, meisai);
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        /// クリック
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Spd_Detail_CellClick(object sender, FarPoint.Win.Spread.CellClickEventArgs e)
        {
            try
            {
                // The context menu opens only in the three editable modes; in any other mode
                // right-clicks do nothing.
                if (gamenMode == MODE.NEW_REGIST || gamenMode == MODE.UPDATE || gamenMode == MODE.NYUKO_REGIST)
                {
                    //右クリックの場合
                    if (e.Button == MouseButtons.Right)
                    {
                        // Right-clicks on the column header are ignored.
                        if (!e.ColumnHeader)
                        {
                            SheetView wkSheet = Spr_Detail.ActiveSheet;
                            // Sets the active row first, because contextOpening and every menu
                            // handler read ActiveRowIndex to decide which row they act on.
                            wkSheet.ActiveRowIndex = e.Row;
                            // e.X and e.Y are taken relative to Spr_Detail, so the menu appears at
                            // the clicked point.
                            context.Show(Spr_Detail, new Point(e.X, e.Y));
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        /// Enables menu items by position for the active row: item 0 only when its LV is 1, and
        /// item 2 only for a "部品表" or "指示書" row with a non-blank SAGYO. Reordering the menu items
        /// changes which entries these lines control.
        /// </summary>
        private void contextOpening(object sender, CancelEventArgs e)
        {
            SheetView wkSheet = Spr_Detail.ActiveSheet;
            int activeRow = wkSheet.ActiveRowIndex;
            string docType = meisai[activeRow].DOCUMENT_TYPE;
            string sagyo = meisai[activeRow].SAGYO;

            //部品表または指示書 かつ 作業が空以外の場合有効
            context.Items[2].Enabled = ("部品表".Equals(docType) || "指示書".Equals(docType)) && !string.IsNullOrWhiteSpace(sagyo);
            context.Items[0].Enabled = meisai[activeRow].LV == 1;    //左端のみ有効
        }

        /// <summary>
        /// Sets the submenu under item 2: entry 0 is enabled only for "指示書" rows, and entries 1 and
        /// 2 only for "部品表" rows.
        /// </summary>
        private void contextTenkaiOpening(object sender, EventArgs e)
        {
            SheetView wkSheet = Spr_Detail.ActiveSheet;
            int activeRow = wkSheet.ActiveRowIndex;
            string docType = meisai[activeRow].DOCUMENT_TYPE;

            ((DmsToolStripMenuItem)context.Items[2]).DropDownItems[0].Enabled = "指示書".Equals(docType);   //指示書の場合のみ有効
            ((DmsToolStripMenuItem)context.Items[2]).DropDownItems[1].Enabled = "部品表".Equals(docType);   //部品表の場合のみ有効
            ((DmsToolStripMenuItem)context.Items[2]).DropDownItems[2].Enabled = "部品表".Equals(docType);   //部品表の場合のみ有効
        }

        /// <summary>
        /// 行追加
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void menuAdd_Click(object sender, EventArgs e)
        {
            try
            {
                SheetView wkSheet = Spr_Detail.ActiveSheet;
                int activeRow = wkSheet.ActiveRowIndex;
                // Inserting at the active index pushes the current row down one. The new blank row
                // takes its place, so the active cell set below lands on the new row's ZUBAN
                // column.
                meisai.Insert(wkSheet.ActiveRowIndex, new CopyRequestMeisaiInfo());
                wkSheet.SetActiveCell(activeRow, colIdxList[COLUMNS_MEISAI_INFO.ZUBAN.ToString()]);
                // Opens the ZUBAN cell for editing right away.
                Spr_Detail.StartCellEditing(null, false);          
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        /// 行削除
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void menuDelete_Click(object sender, EventArgs e)
        {
            try
            {
                SheetView wkSheet = Spr_Detail.ActiveSheet;
                fnc.deleteTargetRow(wkSheet, colIdxList, meisai, header);
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
            finally
            {
                // Runs even when the deletion threw, so the list never ends up with zero rows.
                if (meisai.Count == 0)
                {
                    meisai.Add(new CopyRequestMeisaiInfo());
                }
            }
        }


        /// <summary>
        /// 指示書展開
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void menuTenkaiShiji_Click(object sender, EventArgs e)
        {
            // Any exception from checkSagyo is shown by the catch below, and the expansion is then
            // skipped.
            try
            {
                SheetView wkSheet = Spr_Detail.ActiveSheet;
                int activeRow = wkSheet.ActiveRowIndex;

                // 作業が未入力かを確認
                CopyRequestCommonFunc.checkSagyo(wkSheet, colIdxList, activeRow);

                // Passes TBW_SAGYO_LINK. getTenkaiInfo sends TableFlg "1" only for TABLE.TBW_LINK.
                getTenkaiInfo(CopyRequestCommonFunc.TENKAI.SHIJI, TABLE.TBW_SAGYO_LINK);
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }


        /// <summary>
        /// 部品表展開
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void menuTenkaiBuhin_Click(object sender, EventArgs e)
        {
            try
            {
                SheetView wkSheet = Spr_Detail.ActiveSheet;
                int activeRow = wkSheet.ActiveRowIndex;

                // 作業が未入力かを確認
                CopyRequestCommonFunc.checkSagyo(wkSheet, colIdxList, activeRow);

                // Same flow as the 指示書 expansion, with type BUHIN.
                getTenkaiInfo(CopyRequestCommonFunc.TENKAI.BUHIN, TABLE.TBW_SAGYO_LINK);
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }


        /// <summary>
        /// 部品表全展開
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void menuTenkaiBuhinAll_Click(object sender, EventArgs e)
        {
            try
            {
                SheetView wkSheet = Spr_Detail.ActiveSheet;
                int activeRow = wkSheet.ActiveRowIndex;

                // 作業が未入力かを確認
                CopyRequestCommonFunc.checkSagyo(wkSheet, colIdxList, activeRow);

                // BUHIN_ALL is the only type for which getTenkaiInfo sends ZentenkaiFlg "1".
                getTenkaiInfo(CopyRequestCommonFunc.TENKAI.BUHIN_ALL, TABLE.TBW_SAGYO_LINK);
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }


        /// <summary>
        /// 展開を行う
        /// </summary>
        /// <param name="type">展開内容</param>
        /// <param name="table">展開テーブル</param>
        private void getTenkaiInfo(CopyRequestCommonFunc.TENKAI type, TABLE table)
        {
            // There is no catch here, so exceptions reach the calling menu handler, which shows
            // them. The finally block restores the cursor either way.
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                SheetView wkSheet = Spr_Detail.ActiveSheet;
                int wkRow = wkSheet.ActiveRowIndex;
                // Keeps the starting row, because wkRow advances as returned rows are inserted.
                int activeRow = wkRow;
                // Without an active cell, or with a negative row, nothing is posted and no
                // trailing row is added.
                if (wkSheet.ActiveCell != null && wkRow >= 0)
                {
                    CopyRequestMeisaiInfo wkData = meisai[wkRow];
                    string recordId = wkData.RECORD_ID;
                    // Only ZUBAN is trimmed before sending; SORT_KEY and LV are sent as their
                    // string forms.
                    string zuban = wkData.ZUBAN.Trim();
                    string sagyo = wkData.SAGYO;
                    string sortKey = wkData.SORT_KEY.ToString();
                    string level = wkData.LV.ToString();

                    // The using block disposes the request once the response has been read.
                    using (DmsWebRequest webReq = new DmsWebRequest(this))
                    {
                        //コマンドID単位で設定
                        webReq.WebAPI = WebAPIDefine.PARKING_KUMIKAEJUN_DO_TENKAI;                        // parkingKumikaejun/doTenkai.jsp
                        webReq.ProcName = DmsLanguage.GetText(LabelId.LB_CopyRequest_Another);     // 他申請複写
                        webReq.ProcId = ProcDefine.PG_EIHAN;
                        webReq.SetParams(CopyRequestCommonFunc.JSON_REQ.RecordId.ToString(), recordId);                    // トランザクションレコードID
                        webReq.SetParams(CopyRequestCommonFunc.JSON_REQ.Zuban.ToString(), zuban);                          // トランザクション図番
                        webReq.SetParams(CopyRequestCommonFunc.JSON_REQ.Sagyo.ToString(), sagyo);                          // トランザクション作業
                        webReq.SetParams(CopyRequestCommonFunc.JSON_REQ.SortKey.ToString(), sortKey);                      // ソートキー
                        webReq.SetParams(CopyRequestCommonFunc.JSON_REQ.Level.ToString(), level);                          // レベル
                        webReq.SetParams(CopyRequestCommonFunc.JSON_REQ.ProcType.ToString(), CopyRequestCommonFunc.REQUEST_PROC_TYPE.TENKAI.ToString());  // 展開処理
                        webReq.SetParams(CopyRequestCommonFunc.JSON_REQ.ZentenkaiFlg.ToString(), type == CopyRequestCommonFunc.TENKAI.BUHIN_ALL ? "1" : "0");    // 省略展開対象（0:対象外、1:対象）
                        webReq.SetParams(CopyRequestCommonFunc.JSON_REQ.TableFlg.ToString(), table == TABLE.TBW_LINK ? "1" : "0");                           // テーブル（0:リンク、1:完成リンク）
                        webReq.SetParams(CopyRequestCommonFunc.JSON_REQ.GroupIdList.ToString(), fnc.groupIdList);                                      // Pg基本情報_変更部品グループ一覧
                        webReq.SetParams(CopyRequestCommonFunc.JSON_REQ.KomokuIdList.ToString(), fnc.komokuIdList);                                    // Pg基本情報_変更部品名項目ID一覧
                        // チェックリストの展開時は、最新リンクと完成リンクの両方を参照する
                        webReq.SetParams(CopyRequestCommonFunc.JSON_REQ.DataKbn.ToString(), "K");                                       // データ区分

                        // Reading task.Result blocks the UI thread until the post completes.
                        Task<bool> task = webReq.DoPostAsync();
                        if (task.Result)
                        {
                            // A non-blank ResMessageId skips the insertion; nothing is added and
                            // no message is shown here.
                            if (string.IsNullOrWhiteSpace(webReq.ResMessageId))
                            {
                                //帳票情報(lstDocumentInfo)
                                List<CopyRequestMeisaiInfo> infoData = webReq.DeserializeObject<List<CopyRequestMeisaiInfo>>(CopyRequestCommonFunc.JSON_RES.DocumentInfo.ToString());

                                if (infoData.Count == 0)
                                {
                                    //E0010：登録対象データがありません
                                    DMSMessageBox.ShowMessage("E0010");
                                }
                                else
                                {
                                    //複写元の種類
                                    string copyMotoDocType = wkSheet.Cells[wkRow, colIdxList[COLUMNS_MEISAI_INFO.DOCUMENT_TYPE.ToString()]].Text;
                                    // Marks the source row blue only for BUHIN or BUHIN_ALL
                                    // expansion of a "部品表" row. SHIJI expansion never recolours
                                    // it. The sort handlers clear this colour.
                                    if ((CopyRequestCommonFunc.TENKAI.BUHIN.Equals(type) || CopyRequestCommonFunc.TENKAI.BUHIN_ALL.Equals(type)) && "部品表".Equals(copyMotoDocType))
                                    {
                                        wkSheet.Rows[wkRow].ForeColor = Color.DodgerBlue;
                                    }

                                    // Each returned row goes directly under the previous one, so
                                    // server order is kept. For example, with active row 3 and two
                                    // results, they land at 4 and 5, and the old row 4 moves to 6.
                                    foreach (CopyRequestMeisaiInfo eachData in infoData)
                                    {
                                        // Sets the key that menuSortDocumentType sorts on, for
                                        // each inserted row.
                                        CopyRequestCommonFunc.setSortKeyDoctype(eachData);

                                        ++wkRow;
                                        // Indents ZUBAN according to the row's own LV.
                                        eachData.ZUBAN = fnc.addIndent(eachData.ZUBAN, eachData.LV);
                                        meisai.Insert(wkRow, eachData);
                                    }
                                    // Receives the original row and the number inserted, so only
                                    // that block of keys is adjusted.
                                    fnc.setSortKeyBuhyo(meisai, activeRow, infoData.Count);
                                }
                            }
                        }
                    }

                    // Keeps a blank trailing row: when the active row is the last element of
                    // `meisai`, an empty row is appended. This also happens when nothing was
                    // inserted.
                    if (meisai.Count == (wkSheet.ActiveRowIndex + 1))
                    {
                        meisai.Add(new CopyRequestMeisaiInfo());
                    }
                }
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }
        /// <summary>
        /// 部品表行ソート
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void menuSortBuhyo_Click(object sender, EventArgs e)
        {
            SheetView wkSheet = Spr_Detail.ActiveSheet;
            try
            {
                //ソート前にチェック
                fnc.checkZubanAllRows(wkSheet, colIdxList, meisai);
                fnc.deleteBlankZubanRows(meisai);
                // LINQ OrderBy is stable, so rows with equal SORT_KEY keep their order. The field
                // is replaced by a new BindingList, so anything still holding the old list does
                // not see the sort.
                meisai = new BindingList<CopyRequestMeisaiInfo>(meisai.OrderBy(x => x.SORT_KEY).ToList());
                // Must follow the reassignment; otherwise the sheet stays bound to the old,
                // unsorted list.
                this.Spr_Detail.ActiveSheet.DataSource = meisai;
                //文字色をリセット
                fnc.AllRowResetForeColor();

            }//End Of Try
            catch (Exception ex)
            {
                ShowException(ex);
            }
            finally
            {
                // Adds to the new list when the reassignment succeeded, so the sheet always has at
                // least one row.
                if (meisai.Count == 0)
                {
                    meisai.Add(new CopyRequestMeisaiInfo());
                }
            }
        }

        /// <summary>
        /// 種類処理順行ソート
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void menuSortDocumentType_Click(object sender, EventArgs e)
        {
            SheetView wkSheet = Spr_Detail.ActiveSheet;
            try
            {
                //ソート前にチェック
                fnc.checkZubanAllRows(wkSheet, colIdxList, meisai);
                fnc.deleteBlankZubanRows(meisai);
                // Same flow as menuSortBuhyo, but keyed on SORT_KEY_DOCTYPE, which
                // setSortKeyDoctype assigns to expanded rows.
                meisai = new BindingList<CopyRequestMeisaiInfo>(meisai.OrderBy(x => x.SORT_KEY_DOCTYPE).ToList());
                this.Spr_Detail.ActiveSheet.DataSource = meisai;
                //文字色をリセット
                fnc.AllRowResetForeColor();
            }//End Of Try
            catch (Exception ex)
            {
                ShowException(ex);
            }
            finally
            {
                if (meisai.Count == 0)
                {
                    meisai.Add(new CopyRequestMeisaiInfo());
                }
            }
        }

        /// <summary>
        /// ボタンクリック
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void Spr_Detail_ButtonClicked(object sender, FarPoint.Win.Spread.EditorNotifyEventArgs e)
        {
            // Like the select-all handler, this reports failures through DmsSendException instead
            // of showing them.
            try
            {
                SheetView wkSheet = Spr_Detail.ActiveSheet;
                string text = e.EditingControl.Text;
                int rowIdx = e.Row;

                // The three column tests are independent ifs; a click matches at most one of them
                // unless two column indexes in colIdxList coincide.
                if (e.Column == colIdxList[COLUMNS_MEISAI_INFO.TARGET.ToString()])
                {
                    fnc.checkTarget(wkSheet, colIdxList, meisai, rowIdx);
                }

                if (e.Column == colIdxList[COLUMNS_MEISAI_INFO.CHANGESORTUP.ToString()])
                {
                    fnc.changeSortUp(wkSheet, header, meisai, rowIdx);
                }

                if (e.Column == colIdxList[COLUMNS_MEISAI_INFO.CHANGESORTDOWN.ToString()])
                {
                    fnc.changeSortDown(wkSheet, header, meisai, rowIdx);
                }

            }
            catch (Exception ex)
            {
                await DrawingManagementCommon.Error.DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, this.Name);
            }
        }

        /// <summary>
        /// キー押下
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Form_KeyDown(object sender, KeyEventArgs e)
        {
            // Every key press reaches the shortcut handler; exceptions are shown, not rethrown.
            try
            {
                //ショートカットキー実行
                SetShortcutKeys.ShortcutKeyOpen(e);
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        /// コンボボックスのセットデータ
        /// </summary>
        private void setData()
        {
            // 製品区分
            if (productKbnList != null && productKbnList.Rows.Count > 0)
            {
                // With a null or empty list the product combo is left unbound.
                Cmb_ProductKbn.setDataTable(productKbnList, TBM_ZOKUSEI_SELECT.LIST_VALUE.ToString(), TBM_ZOKUSEI_SELECT.CD.ToString());
            }

            // 依頼内容区分
            if (settingList != null && settingList.Rows.Count > 0)
            {
                // When no settings exist, an empty table with the same Name and Id columns is
                // bound, so the combo is still set up and settingList is non-null afterwards.
                Cmb_CallSetting.setDataTable(settingList, "Name", "Id");
            }
            else
            {
                settingList = new DataTable();
                settingList.Columns.Add("Name", typeof(string));
                settingList.Columns.Add("Id", typeof(string));
                Cmb_CallSetting.setDataTable(settingList, "Name", "Id");
            }

            // 画面利用モード取得
            setGamenMod();

            //gamenModeとnewRegistVersionを再判定の後にヘッダ情報をセット
            setHeaderInfo(false);

            //lstOldKumiKaeForGentyoが存在する場合は明細情報にセット
            if (oldRyuyoFlg)
            {
                // The leading blank row is removed only when there are rows to copy; with none,
                // the blank row stays.
                if (_oldMeisai.Count > 0)
                {
                    //先頭行は空行のため削除
                    meisai.RemoveAt(0);
                }
                // Copies only MEISAI_NO, LV (from LEVEL), ZUBAN and SAGYO into new objects. The
                // other fields stay at their defaults until the document-info loop below fills
                // them.
                foreach (GP0003_CopyRequest.CopyRequestMeisaiInfo source in _oldMeisai)
                {
                    CopyRequestMeisaiInfo meisaiInfo = new CopyRequestMeisaiInfo();
                    meisaiInfo.MEISAI_NO = source.MEISAI_NO;
                    meisaiInfo.LV = source.LEVEL;
                    meisaiInfo.ZUBAN = source.ZUBAN;
                    meisaiInfo.SAGYO = source.SAGYO;
                    meisai.Add(meisaiInfo);
                }
            }

            if (ryuyoFlg)
            {
                if (_ryuyoMeisai.Count > 0)
                {
                    //先頭行は空行のため削除
                    meisai.RemoveAt(0);
                }
                // Same copy as above from a source of this form's own row type. New objects are
                // created, so editing `meisai` does not touch _ryuyoMeisai.
                foreach (CopyRequestMeisaiInfo source in _ryuyoMeisai)
                {
                    CopyRequestMeisaiInfo meisaiInfo = new CopyRequestMeisaiInfo();
                    meisaiInfo.MEISAI_NO = source.MEISAI_NO;
                    meisaiInfo.LV = source.LV;
                    meisaiInfo.ZUBAN = source.ZUBAN;
                    meisaiInfo.SAGYO = source.SAGYO;
                    meisai.Add(meisaiInfo);
                }
            }

            // Called after `meisai` is fully built, so the sheet starts with the copied rows.
            setSpread();

            // 処理区分が「出力する」以外の行を取消行の背景色に変更
            SheetView wkSheet = Spr_Detail.ActiveSheet;
            // Indexes meisai[i] by the sheet's row count, so the sheet and the list must have the
            // same length here.
            for (int i = 0; i < wkSheet.RowCount; i++)
            {
                // A blank SHORI_KBN is not coloured; only a non-blank value other than "出力する" gets
                // the cancelled-row colour.
                if (!string.IsNullOrEmpty(meisai[i].SHORI_KBN) && meisai[i].SHORI_KBN != "出力する")
                {
                    wkSheet.Rows[i].BackColor = DmsConstColor.SPREAD_TORIKESHI_LINE_COLOR;
                }
            }

            //出力予定者選定依頼、出力確認依頼の場合は未出力者をチェック
            if (MODE.OUTPUT_REGIST == gamenMode || MODE.COMPLETED == gamenMode)
            {
                // In these two modes only the PRINT column is shown and editable, and every other
                // column is locked.
                for (int colIdx = 0; colIdx < wkSheet.ColumnCount; colIdx++)
                {
                    if (wkSheet.Columns[colIdx].Index == colIdxList[COLUMNS_MEISAI_INFO.PRINT.ToString()])
                    {
                        wkSheet.Columns[colIdx].Visible = true;
                        wkSheet.Columns[colIdx].Locked = false;

                        for (int rowIdx = 0; rowIdx < wkSheet.RowCount; rowIdx++)
                        {
                            //初期値設定
                            if (meisai[rowIdx].SHORI_KBN == "出力する")
                            {
                                // PRINT starts checked only for rows whose SHORI_KBN is "出力する".
                                // Blank or any other value starts unchecked.
                                wkSheet.Cells[rowIdx, colIdx].Value = true;
                            }
                            else
                            {
                                wkSheet.Cells[rowIdx, colIdx].Value = false;
                            }
                        }
                    }
                    else
                    {
                        wkSheet.Columns[colIdx].Locked = true;
                    }
                }
            }

            //lstOldKumiKaeが存在する場合、明細の帳票情報を取得
            if (oldRyuyoFlg)
            {
                // meisai.Count is re-read on each pass, so rows added to `meisai` during the loop
                // are also visited.
                for (int rowIdx = 0; rowIdx < meisai.Count; rowIdx++)
                {
                    //getDocumentInfo()内で参照しているのでここでzubanのアクティブセルを設定
                    Spr_Detail.ActiveSheet.SetActiveCell(rowIdx, colIdxList[COLUMNS_MEISAI_INFO.ZUBAN.ToString()]);
                    // セレクトした図番、作業が最新、完成か、変更前、変更後の情報をチェックし、当該行元データを取得
                    fnc.getOriginData(Spr_Detail.ActiveSheet, colIdxList, meisai);
                    fnc.getDocumentInfo(this, Spr_Detail.ActiveSheet, colIdxList, header, meisai, isGenzukoUser, true);
                }
            }

            //lstRyuyoが存在する場合、明細の帳票情報を取得
            if (ryuyoFlg)
            {
                // Same per-row lookup for rows copied from _ryuyoMeisai. If both flags are set,
                // every row is looked up twice.
                for (int rowIdx = 0; rowIdx < meisai.Count; rowIdx++)
                {
                    //getDocumentInfo()内で参照しているのでここでzubanのアクティブセルを設定
                    Spr_Detail.ActiveSheet.SetActiveCell(rowIdx, colIdxList[COLUMNS_MEISAI_INFO.ZUBAN.ToString()]);
                    // セレクトした図番、作業が最新、完成か、変更前、変更後の情報をチェックし、当該行元データを取得
                    fnc.getOriginData(Spr_Detail.ActiveSheet, colIdxList, meisai);
                    fnc.getDocumentInfo(this, Spr_Detail.ActiveSheet, colIdxList, header, meisai, isGenzukoUser, true);
                }
            }

            //表示に関する設定　　※必ず最後に設定
            setControls();
        }

    }
}
