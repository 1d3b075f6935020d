/*
 * Handles the instruction sheet's detail grid: filling a row's remarks from an assembly-drawing
 * lookup, building the right-click menu, detecting multi-row selection, and colouring or
 * refreshing rows. SetKumizu reads one row's drawing number, work side and A–D quantities, sends
 * them through SelectKumizuJouhou as a blocking web API call, and writes any returned values back
 * into the BIKO column. The right-click handler first adjusts the selection and then enables menu
 * items by selection size, row flags and permissions. Row colouring reads flag columns, and value
 * changes and cell locking are delegated to the shared fnc helper.
 */
#pragma warning disable IDE0130
using DrawingManagementCommon.Const;
using DrawingManagementCommon.Data;
using DrawingManagementCommon.Error;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Lang;
using DrawingManagementCommon.Trans;
using DrawingManagementParking.Common;
using FarPoint.Win.Spread;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using static DrawingManagementCommon.Const.DmsCommonConstValue;
using static DrawingManagementParking.Common.ShijishoCommonFunc;
using static DrawingManagementParking.Const.ConstValueParking;
using static DrawingManagementParking.Const.ConstValueParking.ReqParams;
using static DrawingManagementParking.Const.ConstValueParking.ResParams;

namespace DrawingManagementParking.Window
{
    /// <summary>
    /// 組図台送指示書画面クラスです。
    /// </summary>
    public partial class GP0002R_Shijisho : DmsBaseForm
    {

        /// <summary>
        /// 組図数計算
        /// </summary>
        /// <param name="rowIndex"></param>
        private void SetKumizu(int rowIndex)
        {

            // All inputs are read as cell text from the given row, so an empty cell becomes an
            // empty string rather than null.
            string zuban = Spr_ShijishoMeisai.ActiveSheet.Cells[rowIndex, meisaiColumnIndex.ZUBAN].Text; //図番
            string sagyo = Spr_ShijishoMeisai.ActiveSheet.Cells[rowIndex, meisaiColumnIndex.SAGYO].Text;//左右
            // Each quantity goes through InspectionNumberFormat with the flag set to true before
            // it is sent to the server.
            string suuA = InspectionNumberFormat(Spr_ShijishoMeisai.ActiveSheet.Cells[rowIndex, meisaiColumnIndex.A].Text, true);//数量A
            string suuB = InspectionNumberFormat(Spr_ShijishoMeisai.ActiveSheet.Cells[rowIndex, meisaiColumnIndex.B].Text, true);//数量B
            string suuC = InspectionNumberFormat(Spr_ShijishoMeisai.ActiveSheet.Cells[rowIndex, meisaiColumnIndex.C].Text, true);//数量C
            string suuD = InspectionNumberFormat(Spr_ShijishoMeisai.ActiveSheet.Cells[rowIndex, meisaiColumnIndex.D].Text, true);//数量D
            // The flags test the raw cell text, not the formatted quantity above, and are sent as
            // the strings "1" or "0".
            string uchisuA = IsUchisuu(Spr_ShijishoMeisai.ActiveSheet.Cells[rowIndex, meisaiColumnIndex.A].Text) ? "1" : "0";//内数化列: A
            string uchisuB = IsUchisuu(Spr_ShijishoMeisai.ActiveSheet.Cells[rowIndex, meisaiColumnIndex.B].Text) ? "1" : "0";//内数化列: B
            string uchisuC = IsUchisuu(Spr_ShijishoMeisai.ActiveSheet.Cells[rowIndex, meisaiColumnIndex.C].Text) ? "1" : "0";//内数化列: C
            string uchisuD = IsUchisuu(Spr_ShijishoMeisai.ActiveSheet.Cells[rowIndex, meisaiColumnIndex.D].Text) ? "1" : "0";//内数化列: D

            // This returns null when the request fails or the server reports an error. It returns
            // an empty dictionary when no assembly data exists. In both cases the row is left
            // unchanged.
            Dictionary<string, string> resMap = SelectKumizuJouhou(
                                                zuban,
                                                sagyo,
                                                suuA,
                                                suuB,
                                                suuC,
                                                suuD,
                                                uchisuA,
                                                uchisuB,
                                                uchisuC,
                                                uchisuD);

            // A null result leaves the existing BIKO text untouched.
            if (resMap != null)
            {
                // A missing key counts as an empty string, so a partial response still works.
                string kumizu_kataban = string.Empty;
                if (resMap.ContainsKey(REQ_SHIJI.KUMIZU_ZUBAN.ToString()))
                {
                    kumizu_kataban = resMap[REQ_SHIJI.KUMIZU_ZUBAN.ToString()];
                }
                string kumizu_sagyo = string.Empty;
                if (resMap.ContainsKey(REQ_SHIJI.KUMIZU_SAGYO.ToString()))
                {
                    kumizu_sagyo = resMap[REQ_SHIJI.KUMIZU_SAGYO.ToString()];
                }
                // BIKO is overwritten only if at least one value is present. For example, zuban
                // "X" with an empty sagyo gives "X", while both empty keeps the old text.
                if (!string.IsNullOrEmpty(kumizu_kataban) || !string.IsNullOrEmpty(kumizu_sagyo))
                {
                    // The two values are joined with no separator.
                    Spr_ShijishoMeisai.ActiveSheet.Cells[rowIndex, meisaiColumnIndex.BIKO].Text = kumizu_kataban + kumizu_sagyo;
                }
            }
        }

        /// <summary>
        /// 組図数量を求める指示書情報を取得
        /// </summary>
        /// <param name="kataban">型番</param>
        /// <param name="sagyo"></param>
        /// <returns></returns>
        private Dictionary<string, string> SelectKumizuJouhou(
            string kataban,
            string sagyo,
            string suuA,
            string suuB,
            string suuC,
            string suuD,
            string uchisu_A_Flg,
            string uchisu_B_Flg,
            string uchisu_C_Flg,
            string uchisu_D_Flg)
        {
            DmsWebRequest req;
            // The request is disposed when the block exits, including on the early returns inside
            // it.
            using (req = new DmsWebRequest(this))
            {
                req.WebAPI = WebAPIDefine.ZTEH_JGEN;
                req.ProcId = ProcDefine.P3006;
                req.ProcName = DmsLanguage.GetText(LabelId.ID100000025);
                // ProcType tells the shared ZTEH_JGEN endpoint which operation to run. The
                // remaining parameters carry the row's inputs.
                req.SetParams(ReqParams.ProcType.ToString(), PROC_TYPE.GET_BUHINHYO.ToString());
                req.SetParams(REQ_SHIJI.Zuban.ToString(), kataban);
                req.SetParams(REQ_SHIJI.Sagyo.ToString(), sagyo);
                req.SetParams(REQ_SHIJI.SuuA.ToString(), suuA);
                req.SetParams(REQ_SHIJI.SuuB.ToString(), suuB);
                req.SetParams(REQ_SHIJI.SuuC.ToString(), suuC);
                req.SetParams(REQ_SHIJI.SuuD.ToString(), suuD);
                req.SetParams(REQ_SHIJI.Uchisu_A_Flg.ToString(), uchisu_A_Flg);
                req.SetParams(REQ_SHIJI.Uchisu_B_Flg.ToString(), uchisu_B_Flg);
                req.SetParams(REQ_SHIJI.Uchisu_C_Flg.ToString(), uchisu_C_Flg);
                req.SetParams(REQ_SHIJI.Uchisu_D_Flg.ToString(), uchisu_D_Flg);
                // The form's DataKbn is sent with every lookup.
                req.SetParams(REQ_SHIJI.DATA_KBN, DataKbn);
                // Reading .Result blocks the calling thread until the post completes.
                var result = req.DoPostAsync().Result;
                // When the post returns false, control falls out of the using block and null is
                // returned.
                if (result)
                {
                    //DBエラー
                    if (!string.IsNullOrWhiteSpace(req.ResMessageId))
                    {
                        return null;
                    }
                    // Only the first dictionary of the KumizuList array is used, and any further
                    // entries are ignored.
                    var resultList = req.DeserializeObject<List<Dictionary<string, string>>>(REQ_SHIJI.KumizuList.ToString());
                    if (resultList.Count > 0)
                    {
                        return resultList[0];
                    }
                    else
                    {
                        // An empty dictionary separates "no data" from failure, but SetKumizu
                        // writes nothing in either case.
                        return new Dictionary<string, string>();
                    }
                }
            }
            return null;
        }

        /// <summary>
        /// 右クリックメニュー行
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void Spr_ShijishoDetailInfo_CellClick(object sender, CellClickEventArgs e)
        {
            // Exceptions are passed to DmsSendException. Because the handler is async void, that
            // report is the only awaited work.
            try
            {
                if (e.Button == MouseButtons.Right)
                {
                    // Right-clicks on row or column headers show no menu.
                    if (e.RowHeader == true || e.ColumnHeader == true)
                    {
                        return;
                    }
                    // Screen modes listed in dispPreviewDlList get no context menu.
                    if (fnc.dispPreviewDlList.Contains(gamenMode))
                    {
                        return;
                    }

                    // 選択範囲外をクリックした場合、選択範囲をクリック行にする
                    if (!Spr_ShijishoMeisai.ActiveSheet.IsSelected(e.Row, e.Column))
                    {
                        // Holding Ctrl adds the clicked cell to the current selection instead of
                        // replacing it.
                        if ((Control.ModifierKeys & Keys.Control) != Keys.Control)
                        {
                            Spr_ShijishoMeisai.ActiveSheet.ClearSelection();
                        }
                        Spr_ShijishoMeisai.ActiveSheet.AddSelection(e.Row, e.Column, 1, 1);
                    }

                    // This is evaluated after the selection change above, so the clicked cell is
                    // included.
                    bool isMultiRowSelected = isMultiRow(Spr_ShijishoMeisai);

                    // 右クリックメニューを表示
                    context = new ContextMenuStrip();

                    //行挿入
                    context.Items.Add(DmsLanguage.GetText(LabelId.ID300000030.ToString()), null, InsertRow);
                    //行削除
                    context.Items.Add(DmsLanguage.GetText(LabelId.ID100000013.ToString()), null, DeleteRow);
                    //手配取消
                    context.Items.Add(DmsLanguage.GetText(LabelId.ID300000023.ToString()), null, TehaiTorikeshi);
                    //手配取消解除
                    context.Items.Add(DmsLanguage.GetText(LabelId.ID100000256), null, TehaiTorikeshiKaijo);
                    //再取得
                    context.Items.Add(DmsLanguage.GetText(LabelId.ID300000031.ToString()), null, SaiShutoku);
                    //構成部品展開
                    context.Items.Add(DmsLanguage.GetText(LabelId.ID200000025.ToString()), null, TenkaiBuhin);

                    //数量カッコ変換
                    context.Items.Add(DmsLanguage.GetText(LabelId.ID300000161.ToString()), null, fnc.SuryoKakkoChange);

                    context.Items.Add(DmsLanguage.GetText(LabelId.ID300000192.ToString()), null, fnc.DispKaiteiChange);

                    // Both submenu entries use the same GetLatestKaitei handler.
                    ToolStripMenuItem toolStripMenuItem_RevisionUpdate = new ToolStripMenuItem(DmsLanguage.GetText(LabelId.ID400000387));
                    toolStripMenuItem_RevisionUpdate.DropDownItems.Add(DmsLanguage.GetText(LabelId.ID400000388), null, fnc.GetLatestKaitei);
                    toolStripMenuItem_RevisionUpdate.DropDownItems.Add(DmsLanguage.GetText(LabelId.ID300000112), null, fnc.GetLatestKaitei);
                    context.Items.Add(toolStripMenuItem_RevisionUpdate);
                    //改訂No編集
                    context.Items.Add(DmsLanguage.GetText(LabelId.ID100000380.ToString()), null, editKaiteiNo);
                    // The edit item's index is taken right after it is added. Other items are
                    // referenced by fixed position: 0 insert, 2 cancel order, 3 undo cancel, 5
                    // expand components. Reordering the Add calls would break these indices.
                    var kaiteiEditIdx = context.Items.Count - 1;
                    var isEditKaiteiNo = false;

                    // 改訂No編集権限判定処理用
                    var hasPropertyAuth = UserInfo.GetInstance().checkAccessLevelOver(FormId.DRPARKINGLAYOUT, SECURITY.UPDATE);

                    // With several rows selected, insert and expand are disabled, while both
                    // cancel items stay enabled.
                    if (isMultiRowSelected)
                    {
                        context.Items[0].Enabled = false;
                        context.Items[5].Enabled = false;
                        // getSelectedIds fills selectedIds. An empty id, meaning a row with no
                        // record id, disables revision editing for the whole selection.
                        getSelectedIds(false);

                        // 複数行改訂No編集権限判定
                        isEditKaiteiNo = hasPropertyAuth && !selectedIds.Contains("")
                                                         && DmsCommandParking.isChangeEditKaiteiNo(this, selectedIds);
                        context.Items[kaiteiEditIdx].Enabled = isEditKaiteiNo;
                    }
                    else
                    {
                        // 選択行が子部品行とそれ以外の行でそれぞれメニューを制御

                        var isBomExpandable = fnc.IsZubanBOM(e.Row) && !String.IsNullOrWhiteSpace(fnc.GetSagyo(e.Row));
                        var isRowTorikeshi = fnc.IsTehaiTorikeshiRow(e.Row);

                        // For a single row, expansion needs a BOM drawing and a non-blank work
                        // value.
                        context.Items[5].Enabled = isBomExpandable; //構成部品展開
                        // Exactly one of cancel and undo-cancel is enabled, depending on the row's
                        // cancel state.
                        context.Items[2].Enabled = !isRowTorikeshi; //手配取消
                        context.Items[3].Enabled = isRowTorikeshi;  //手配取消解除

                        // 単一行改訂No編集権限判定
                        var hasRecordAuth = fnc.HasMeisaiRecordId(e.Row) && fnc.HasRecordSecurityUpdate(e.Row);
                        // The server is asked only when both record-level update rights and
                        // screen-level update rights hold. Otherwise editing stays disabled.
                        if (hasRecordAuth && hasPropertyAuth)
                        {
                            var meisaiRecordId = fnc.GetMeisaiRecordId(e.Row);
                            isEditKaiteiNo = DmsCommandParking.isChangeEditKaiteiNo(this, new string[] { meisaiRecordId });
                        }
                        context.Items[kaiteiEditIdx].Enabled = isEditKaiteiNo;


                    }
                    // The menu opens at the click point relative to the grid.
                    context.Show(Spr_ShijishoMeisai, e.X, e.Y);
                }
            }
            catch (Exception ex)
            {
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, this.Name);
            }

        }


        /// <summary>
        /// スプレッドシート、セルダブルクリック
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Spr_ShijishoMeisai_CellDoubleClick(object sender, CellClickEventArgs e)
        {
            try
            {
                // Only double-clicks on a column header are cancelled; all others proceed
                // normally.
                if (e.ColumnHeader)
                    e.Cancel = true;
            }
            catch (Exception excep)
            {
                ShowException(excep);
            }
        }


        /// <summary>
        /// 選択行判定
        /// </summary>
        /// <param name="spread"></param>
        /// <returns></returns>
        private bool isMultiRow(DmsSpread spread)
        {
            var sheet = spread.ActiveSheet;

            // Holds the first selected row seen; -1 means no selection has been examined yet.
            var selectRow = -1;

            // Example: ranges at row 3 and again at row 3 give false, row 3 then row 5 gives true,
            // and any range spanning two rows gives true.
            for (var i = 0; i < sheet.SelectionCount; i++)
            {
                var range = sheet.GetSelection(i);

                // 2行以上選択した場合trueを返す
                if (range.RowCount > 1) return true;

                if (selectRow == -1)
                {
                    selectRow = range.Row;
                    continue;
                }
                // 異なる行を選択したらtrueを返す
                if (selectRow != range.Row) return true;
            }

            // No selections, or every range on the same single row, counts as single-row.
            return false;
        }


        /// <summary>
        /// スプレッドの明細エリアのセルの色を変えます
        /// </summary>
        /// <param name="isAllLock"></param>
        private void EnabledShijishoMaisaiSpread(bool isAllLock = false)
        {
            // Thin pass-through, so the detail grid's locking logic lives only in fnc.
            fnc.EnabledShijishoMaisaiSpread(isAllLock);
        }

        /// <summary>
        /// スプレットの行色を黄色に変更
        /// </summary>
        private void ChangeBackColorMaisaiSpread()
        {
            // Recolours every row from its own flag columns.
            for (int row = 0; row < Spr_ShijishoMeisai.ActiveSheet.RowCount; row++)
            {
                ChangeBackColorMaisaiSpread(row);
            }
        }

        /// <summary>
        /// スプレットの行色を黄色に変更
        /// </summary>
        private void ChangeBackColorMaisaiSpread(int row)
        {
            var rowAddFlg = Spr_ShijishoMeisai.ActiveSheet.Cells[row, meisaiColumnIndex.ROW_ADD_FLG_VIEW].Text;
            var deleteFlg = Spr_ShijishoMeisai.ActiveSheet.Cells[row, meisaiColumnIndex.ROW_DELETE_FLG].Text;
            var tehaiTorikeshiFlg = Spr_ShijishoMeisai.ActiveSheet.Cells[row, meisaiColumnIndex.TEHAI_TORIKESHI_FLG].Text;
            // Delete takes priority over order cancel, which takes priority over added. For
            // example, a row flagged both deleted and cancelled shows black on white.
            if (!string.IsNullOrEmpty(deleteFlg) && "1".Equals(deleteFlg))
            {
                Spr_ShijishoMeisai.ActiveSheet.Rows[row].BackColor = Color.Black;
                Spr_ShijishoMeisai.ActiveSheet.Rows[row].ForeColor = Color.White;
            }
            else if (!string.IsNullOrEmpty(tehaiTorikeshiFlg) && "1".Equals(tehaiTorikeshiFlg))
            {
                Spr_ShijishoMeisai.ActiveSheet.Rows[row].BackColor = Color.Pink;
            }
            else if (ROW_ADD_VIEW_STRING.Equals(rowAddFlg))
            {
                //追加行
                Spr_ShijishoMeisai.ActiveSheet.Rows[row].BackColor = Color.LightYellow;
            }
            else
            {
                // Only this branch resets colours, including each cell's own colours. A row that
                // gets a flag colour keeps any cell-level colours it already had.
                Spr_ShijishoMeisai.ActiveSheet.Rows[row].ResetBackColor();
                Spr_ShijishoMeisai.ActiveSheet.Rows[row].ResetForeColor();
                for (int i = 0; i < Spr_ShijishoMeisai.ActiveSheet.Columns.Count; i++)
                {
                    Spr_ShijishoMeisai.ActiveSheet.Cells[row, i].ResetBackColor();
                    Spr_ShijishoMeisai.ActiveSheet.Cells[row, i].ResetForeColor();
                }
            }
        }

        /// <summary>
        /// スプレッドの変更画面化
        /// </summary>
        private void ChangeValue()
        {
            // Applies the shared per-row change to every row of the active sheet.
            for (int row = 0; row < Spr_ShijishoMeisai.ActiveSheet.RowCount; row++)
            {
                ChangeValue(row);
            }
        }

        /// <summary>
        /// スプレッドの変更画面化
        /// </summary>
        private void ChangeValue(int row)
        {
            // The sheet and column map are passed in, so fnc works on the same grid layout.
            fnc.ChangeValue(Spr_ShijishoMeisai.ActiveSheet, meisaiColumnIndex, row);
        }


    }
}
