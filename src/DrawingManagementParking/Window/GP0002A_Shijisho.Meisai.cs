/*
 * Handles the detail grid of the instruction form and the enabled state of the screen's controls.
 * SelectKumizuJouhou fetches one row of assembly data from the web API. The right-click handler
 * builds a context menu whose items are enabled or disabled by position, depending on the
 * selection that isMultiRow inspects. Row colors come from flag columns in the grid, and value
 * refresh and grid locking are handed off to fnc. SetGamenMode derives gamenMode from the status
 * fields, and SetEnabledGamen reads that mode to switch the controls, so the mode has to be set
 * before the controls are switched.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Net.Http;
using System.Windows.Forms;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.Data;
using DrawingManagementCommon.Error;
using DrawingManagementCommon.Lang;
using DrawingManagementCommon.Trans;
using DrawingManagementCommon.FormControl;
using DrawingManagementParking.Common;
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;
using Newtonsoft.Json;
using FarPoint.Win.Spread.Model;
using Stec.Common;
using ExcelDataReader;
using System.Data.OleDb;
using DrawingManagementParking.Const;
using Font = System.Drawing.Font;
using NPOI.SS.UserModel;

namespace DrawingManagementParking.Window
{
    public partial class GP0002A_Shijisho : DmsBaseForm
    {
        /// <summary>
        /// 組図情報取得
        /// </summary>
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
            string uchisu_D_Flg
        )
        {
            // The request wrapper is created with this form and disposed when the block ends;
            // every exit from the block, including the early returns, goes through that dispose.
            using (DmsWebRequest req = new DmsWebRequest(this))
            {
                req.WebAPI = WebAPIDefine.ShijishoToroku;
                req.ProcId = ProcDefine.Proc004;
                req.ProcName = DmsLanguage.GetText(LabelId.Lbl1000004);
                // The process-type parameter selects GET_BUHINHYO on the ShijishoToroku endpoint;
                // the other parameters are the inputs for that lookup.
                req.SetParams(ConstValueParking.ReqParams.ProcType.ToString(), ShijishoCommonFunc.PROC_TYPE.GET_BUHINHYO.ToString());
                // kataban is sent under the Zuban key, not under a key of its own name.
                req.SetParams(ShijishoCommonFunc.REQ_SHIJI.Zuban.ToString(), kataban);
                req.SetParams(ShijishoCommonFunc.REQ_SHIJI.Sagyo.ToString(), sagyo);
                req.SetParams(ShijishoCommonFunc.REQ_SHIJI.SuuA.ToString(), suuA);
                req.SetParams(ShijishoCommonFunc.REQ_SHIJI.SuuB.ToString(), suuB);
                req.SetParams(ShijishoCommonFunc.REQ_SHIJI.SuuC.ToString(), suuC);
                req.SetParams(ShijishoCommonFunc.REQ_SHIJI.SuuD.ToString(), suuD);
                req.SetParams(ShijishoCommonFunc.REQ_SHIJI.Uchisu_A_Flg.ToString(), uchisu_A_Flg);
                req.SetParams(ShijishoCommonFunc.REQ_SHIJI.Uchisu_B_Flg.ToString(), uchisu_B_Flg);
                req.SetParams(ShijishoCommonFunc.REQ_SHIJI.Uchisu_C_Flg.ToString(), uchisu_C_Flg);
                req.SetParams(ShijishoCommonFunc.REQ_SHIJI.Uchisu_D_Flg.ToString(), uchisu_D_Flg);
                // DATA_KBN is passed as the key as it stands, while every key above is converted
                // with ToString first.
                req.SetParams(ShijishoCommonFunc.REQ_SHIJI.DATA_KBN, DataKbn);

                // Reading Result below blocks the calling thread until the post completes, so this
                // method stays synchronous even though the request is asynchronous.
                var doPostTask = req.DoPostAsync(true);

                // A false result skips this block and falls through to the final return null.
                if (doPostTask.Result)
                {
                    // A non-blank message id means the server answered with an error. Null is
                    // returned here, the same as for a failed post, so callers only see three
                    // outcomes: null for failure, an empty dictionary for no data, and a filled
                    // dictionary for a hit.
                    if (!string.IsNullOrWhiteSpace(req.ResMessageId))
                    {// エラーメッセージIDが入っている場合は処理中断
                        return null;
                    }
                    else
                    {
                        // The KumizuList entry of the response is read as a list of key/value
                        // rows, and only its first row is used.
                        var list = req.DeserializeObject<List<Dictionary<string, string>>>(ShijishoCommonFunc.REQ_SHIJI.KumizuList.ToString());
                        if (list.Count > 0)
                        {// 要素が取得できた場合は一つ目の要素をkeyValueで返却
                            // Rows after the first are discarded; with two rows returned, the
                            // caller gets row 0 and never sees row 1.
                            return list[0];
                        }
                        else
                        {// 何も取得できなかった場合は空の辞書情報を返す
                            // An empty dictionary, not null, marks a successful call that found
                            // nothing, so callers can tell it apart from an error.
                            return new Dictionary<string, string>();
                        }
                    }
                }
            }
            // Reached only when the post itself reported false.
            return null;
        }

        /// <summary>
        /// Builds and shows the detail grid's context menu on right-click. It is async void only so
        /// the exception report can be awaited; any failure is sent through DmsSendException and
        /// not shown to the user.
        /// </summary>
        private async void Spr_ShijishoDetailInfo_CellClick(object sender, CellClickEventArgs e)
        {
            try
            {
                if (e.Button == MouseButtons.Right)
                {
                    // Row and column headers get no menu.
                    if (e.RowHeader) { return; }
                    if (e.ColumnHeader) { return; }
                    // Screen modes listed in fnc.dispPreviewDlList get no menu at all.
                    if (this.fnc.dispPreviewDlList.Contains(this.gamenMode)) { return; }

                    // 選択行クリア
                    if (!Spr_ShijishoMeisai.ActiveSheet.IsSelected(e.Row, e.Column))
                    {
                        // When the clicked cell is outside the current selection, the selection is
                        // cleared unless Ctrl is held, and the clicked cell becomes the active
                        // cell and a 1x1 selection. With Ctrl held the existing selection is kept
                        // and the cell is added to it, so menu actions apply to what the user sees
                        // as selected.
                        if ((Control.ModifierKeys & Keys.Control) != Keys.Control)
                            Spr_ShijishoMeisai.ActiveSheet.ClearSelection();
                        Spr_ShijishoMeisai.ActiveSheet.SetActiveCell(e.Row, e.Column);
                        Spr_ShijishoMeisai.ActiveSheet.AddSelection(e.Row, e.Column, 1, 1);
                    }

                    /// 複数行選択状態かどうか
                    bool isMultiRowSelected = this.isMultiRow(this.Spr_ShijishoMeisai);
                    // A new menu replaces the context field on each click. The item order is
                    // load-bearing because the enabling below uses indexes: 0 insert, 1 delete, 2
                    // arrangement cancel, 3 cancel undo, 4 re-fetch, 5 parts expand, 6 quantity
                    // bracket, 7 revision display, 8 latest-revision submenu. Inserting or
                    // reordering an Add shifts those indexes.
                    context = new ContextMenuStrip();
                    context.Items.Add(DmsLanguage.GetText(LabelId.Lbl1011.ToString()), null, new EventHandler(this.InsertRow));
                    context.Items.Add(DmsLanguage.GetText(LabelId.Lbl1005.ToString()), null, new EventHandler(this.DeleteRow));
                    context.Items.Add(DmsLanguage.GetText(LabelId.Lbl000009.ToString()), null, new EventHandler(this.TehaiTorikeshi));
                    context.Items.Add(DmsLanguage.GetText(LabelId.Lbl0639), null, new EventHandler(this.TehaiTorikeshiKaijo));                    
                    context.Items.Add(DmsLanguage.GetText(LabelId.Lbl1011_03.ToString()), null, new EventHandler(this.SaiShutoku));
                    context.Items.Add(DmsLanguage.GetText(LabelId.Lbl1009.ToString()), null, new EventHandler(this.TenkaiBuhin));                    
                    context.Items.Add(DmsLanguage.GetText(LabelId.Lbl1014.ToString()), null, new EventHandler(this.fnc.SuryoKakkoChange));
                    context.Items.Add(DmsLanguage.GetText(LabelId.Lbl1020.ToString()), null, new EventHandler(this.fnc.DispKaiteiChange));

                    // Both submenu entries call the same handler, fnc.GetLatestKaitei.
                    var saishinKaiteiItem = new ToolStripMenuItem(DmsLanguage.GetText(LabelId.Lbl1027));
                    saishinKaiteiItem.DropDownItems.
                        Add(DmsLanguage.GetText(LabelId.Lbl1028), null, new EventHandler(this.fnc.GetLatestKaitei));
                    saishinKaiteiItem.DropDownItems.
                        Add(DmsLanguage.GetText(LabelId.Lbl839), null, new EventHandler(this.fnc.GetLatestKaitei));
                    context.Items.Add(saishinKaiteiItem);

                    // 複数行選択状態の場合メニューに非活性を設定  
                    if (isMultiRowSelected)
                    {
                        // With several rows selected, insert, re-fetch and parts expand are
                        // disabled. Delete, both cancel items and the rest stay enabled, and items
                        // 2 and 3 are not checked against any row's cancel state.
                        context.Items[0].Enabled = false;
                        context.Items[4].Enabled = false;
                        context.Items[5].Enabled = false;
                    } else {
                        // BOM展開数 活性非活性設定
                        bool isBomExpandable = this.fnc.IsZubanBOM(e.Row) &&
                            !string.IsNullOrWhiteSpace(this.fnc.GetSagyo(e.Row));
                        // 手配取消行 活性非活性設定：取消行の場合はtrue
                        bool isRowTorikeshi = this.fnc.IsTehaiTorikeshiRow(e.Row);

                        // Parts expand is enabled only when the clicked row's drawing number is a
                        // BOM and its work value is not blank.
                        context.Items[5].Enabled = isBomExpandable;
                        // Cancel and cancel-undo are mutually exclusive: a row already cancelled
                        // offers only the undo, and any other row offers only the cancel.
                        context.Items[2].Enabled = !isRowTorikeshi;
                        context.Items[3].Enabled = isRowTorikeshi;
                    }
                    // The menu opens at the click position, in coordinates relative to the grid
                    // control.
                    context.Show(Spr_ShijishoMeisai, e.X, e.Y);
                }
            }
            catch (Exception ex)
            {
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, this.Name);
            }
        }

        private void Spr_ShijishoMeisai_CellDoubleClick(object sender, CellClickEventArgs e)
        {
            try
            {
                // Setting Cancel on a column-header double-click stops the grid from continuing
                // its own handling of that double-click.
                if (e.ColumnHeader)
                    e.Cancel = true;
            }
            catch (Exception ex)
            {
                this.ShowException(ex);
            }
        }
        /// <summary>
        /// 複数行選択されているか
        /// </summary>
        /// <param name="spread"></param>
        /// <returns></returns>
        private bool isMultiRow(DmsSpread spread)
        {
            // Returns true when the selection covers more than one row, either through one range
            // taller than a row or through ranges that start on different rows. For example, cells
            // (3,1) and (3,5) selected with Ctrl both start on row 3 and give false, while (3,1)
            // and (4,1) give true. With no selection the loop does not run and the result is
            // false.
            SheetView ActiveSheet = spread.ActiveSheet;
            // -1 marks that no range has been seen yet; the first range only records its start row
            // and is not compared.
            int startRow = -1;
            for (int i = 0; i < ActiveSheet.SelectionCount; i++){
                FarPoint.Win.Spread.Model.CellRange item = ActiveSheet.GetSelection(i);
                // 1行の範囲が複数行選択されている
                if(item.RowCount > 1) return true;
                if (startRow == -1){
                    startRow = item.Row;
                    continue;
                }
                // 1行の範囲が複数行選択されている
                if (startRow != item.Row){
                    // Only each range's start row is compared with the first range's start row.
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Passes isAllLock straight through to fnc. SetEnabledGamen passes true in every mode
        /// branch except SAIBAN_ZUMI, which relies on the default false.
        /// </summary>
        private void EnabledShijishoMaisaiSpread(bool isAllLock = false) 
        { this.fnc.EnabledShijishoMaisaiSpread(isAllLock); }
        private void ChangeBackColorMaisaiSpread()
        {
            // Recolors every row of the active sheet by calling the single-row overload.
            for (int i = 0; i < this.Spr_ShijishoMeisai.ActiveSheet.RowCount; i++)
            {
                this.ChangeBackColorMaisaiSpread(i);
            }
        }
        /// <summary>
        /// 指定した指示書明細のバックグラウンドカラー・フォアグラウンドカラー設定
        /// </summary>
        /// <param name="row">明細行目</param>
        private void ChangeBackColorMaisaiSpread(int row)
        {
            // Three flag columns decide the color, checked in priority order. A delete flag of "1"
            // gives black with white text; otherwise an arrangement-cancel flag of "1" gives pink;
            // otherwise the added-row marker text gives light yellow. A row with both the delete
            // and cancel flags set shows as deleted.
            var rowAddFlg = this.Spr_ShijishoMeisai.ActiveSheet.Cells[row, this.meisaiColumnIndex.ROW_ADD_FLG_VIEW].Text;
            var deleteFlg = this.Spr_ShijishoMeisai.ActiveSheet.Cells[row, this.meisaiColumnIndex.ROW_DELETE_FLG].Text;
            var tehaiTorikeshiFlg = this.Spr_ShijishoMeisai.ActiveSheet.Cells[row, this.meisaiColumnIndex.TEHAI_TORIKESHI_FLG].Text;
            // The flags are compared as text, so only the exact string "1" counts as set.
            if (!string.IsNullOrEmpty(deleteFlg) && ("1").Equals(deleteFlg))
            {
                this.Spr_ShijishoMeisai.ActiveSheet.Rows[row].BackColor = Color.Black;
                this.Spr_ShijishoMeisai.ActiveSheet.Rows[row].ForeColor = Color.White;
            }
            else if (!string.IsNullOrEmpty(tehaiTorikeshiFlg) && ("1").Equals(tehaiTorikeshiFlg))
            {
                this.Spr_ShijishoMeisai.ActiveSheet.Rows[row].BackColor = Color.Pink;
            }
            else if (ShijishoCommonFunc.ROW_ADD_VIEW_STRING.Equals(rowAddFlg))
            {
                //背景を黄色
                this.Spr_ShijishoMeisai.ActiveSheet.Rows[row].BackColor = Color.LightYellow;

            }
            else
            {
                // In the plain case, colors are reset on the row and also on each of its cells, so
                // colors set on individual cells are cleared as well as the row's.
                this.Spr_ShijishoMeisai.ActiveSheet.Rows[row].ResetBackColor();
                this.Spr_ShijishoMeisai.ActiveSheet.Rows[row].ResetForeColor();
                for (int i = 0; i < this.Spr_ShijishoMeisai.ActiveSheet.Columns.Count; i++)
                {
                    this.Spr_ShijishoMeisai.ActiveSheet.Cells[row, i].ResetBackColor();
                    this.Spr_ShijishoMeisai.ActiveSheet.Cells[row, i].ResetForeColor();
                }
            }
        }

        private void ChangeValue()
        {
            // Refreshes values on every row of the active sheet through the single-row overload.
            for (int i = 0; i < this.Spr_ShijishoMeisai.ActiveSheet.RowCount; i++)
            {
                this.ChangeValue(i);
            }
        }
        private void ChangeValue(int row)
        {
            // The row's value conversion is handed to fnc, together with the sheet and the
            // column-index map it needs to find the columns.
            fnc.ChangeValue(Spr_ShijishoMeisai.ActiveSheet, meisaiColumnIndex, row);
        }

        private void SetEnabledGamen()
        {
            // Read-only reference mode disables every input and saving. CSV output stays on, and
            // copy-request is enabled only when tourokuStatusCD is "2". A mode with no branch
            // here, such as MITOUROKU, changes none of the controls and runs only the steps after
            // the branches.
            if (this.gamenMode == ShijishoCommonFunc.GAMEN_MODE.SANSHO)
            {
                // 区分
                Cmb_SeihinKbn.Enabled = false;
                // 文書区分
                Cmb_Bunsho.Enabled = false;
                // 作番
                this.Lay_Sakuban.Enabled = false;
                // 発行
                Txt_HakkoName.Enabled = false;
                // 理由
                Txt_HakkoRiyu.Enabled = false;
                // 関連指示書No
                Txt_KanrenShijishoNo1.Enabled = false;
                Txt_KanrenShijishoNo2.Enabled = false;
                Txt_KanrenShijishoNo3.Enabled = false;
                // 実施
                Txt_Jisshi.Enabled = false;
                // 当日の展開有無
                this.Chk_MaileHaishin.Enabled = false;
                // 埋込み型
                Txt_Katashiki.Enabled = false;
                Txt_View_Katashiki.Enabled = false;
                // 納入先
                Txt_Nonyusaki.Enabled = false;
                // 特記事項
                Txt_Tokki.Enabled = false;

                // センター選択
                this.Lay_Center.Enabled = false;
                // 部品表No
                this.Txt_BuhinhyoNo.Enabled = false;
                // 現図訂正
                this.Lay_GenzuTeisei.Enabled = false;

                // 代数
                Lay_Daisu.Enabled = false;

                // 希望納期
                Date_KiboNoki.Enabled = false;

                // 配布先
                Lay_Haifusaki.Enabled = false;
                //バッドノウハウコード
                this.Cmb_BadCode.Enabled = false;
                // メール展開グループ
                this.Cmb_MailHaishinGroup.Enabled = false;
                // 備考 select
                this.Txt_Biko.Enabled = false;

                EnabledShijishoMaisaiSpread(true);

                // プレビューボタン
                Btn_PreviewPDF.Enabled = false;
                // 一時保存ボタン
                Btn_TempSave.Enabled = false;
                // 登録ボタン
                Btn_Regist.Enabled = false;

                // 指示書申請コピーボタン
                Btn_CopyRequest.Enabled = string.Equals(this.tourokuStatusCD, "2");

                // 手配依頼取込ボタン           
                Btn_TehaiIraiImport.Enabled = false;

                ///CSV出力ボタン(参照モードでは有効)
                this.Btn_OutputCsv.Enabled = true;

                ///CSV取込ボタン(参照モードでは無効)
                this.Btn_ImportCSV.Enabled = false;

                // 指示書Excel取込ボタン
                this.Btn_ImportShijishoExcel.Enabled = false;
            }
            else if (this.gamenMode == ShijishoCommonFunc.GAMEN_MODE.SHOKI_HYOUJI)
            {
                // 区分
                Cmb_SeihinKbn.Enabled = true;
                // 文書区分
                Cmb_Bunsho.Enabled = true;
                // 作番
                this.Lay_Sakuban.Enabled = true;
                // In initial display only the class and document-type pickers, the project-number
                // inputs and their ledger and numbering buttons are usable, and everything else
                // waits until a number is assigned.
                this.Txt_Sakuban.Enabled = true;
                this.Txt_Magoban.Enabled = true;
                // 作番台帳ボタン
                this.Btn_SakubanDaicho.Enabled = true;
                // 採番ボタン
                this.Btn_Saiban.Enabled = true;
                // 発行
                this.Txt_ShijishoNoYobidashi.Enabled = false;
                this.Btn_ShijishoNoYobidashi.Enabled = false;
                Txt_HakkoName.Enabled = false;
                // 理由
                Txt_HakkoRiyu.Enabled = false;
                // 関連指示書No
                Txt_KanrenShijishoNo1.Enabled = false;
                Txt_KanrenShijishoNo2.Enabled = false;
                Txt_KanrenShijishoNo3.Enabled = false;
                // 実施
                Txt_Jisshi.Enabled = false;
                //バッドノウハウコード
                this.Cmb_BadCode.Enabled = false;
                // メール展開グループ
                this.Cmb_MailHaishinGroup.Enabled = false;
                // 当日の展開有無
                this.Chk_MaileHaishin.Enabled = false;
                // 部品表No
                this.Txt_BuhinhyoNo.Enabled = false;
                // 現図訂正
                this.Lay_GenzuTeisei.Enabled = false;
                // 備考
                Txt_Biko.Enabled = false;
                // 特記事項
                Txt_Tokki.Enabled = false;               
                Chk_MaileHaishin.Enabled = false;
                // 代数
                Lay_Daisu.Enabled = false;
                // 希望納期
                Date_KiboNoki.Enabled = false;
                // 配布先
                Lay_Haifusaki.Enabled = false;
                this.Chk_MaileHaishin.Enabled = false;
                // 埋込み型
                Txt_Katashiki.Enabled = false;
                Txt_View_Katashiki.Enabled = false;
                // 納入先
                Txt_Nonyusaki.Enabled = false;
                // センター選択
                this.Lay_Center.Enabled = false;
                EnabledShijishoMaisaiSpread(true);

                // プレビューボタン
                Btn_PreviewPDF.Enabled = false;
                // 一時保存ボタン
                Btn_TempSave.Enabled = false;
                // 登録ボタン
                Btn_Regist.Enabled = false;
                // 指示書申請コピーボタン
                Btn_CopyRequest.Enabled = false;
                ///CSV出力ボタン
                this.Btn_OutputCsv.Enabled = false;

                ///CSV取込ボタン
                this.Btn_ImportCSV.Enabled = false;

                // 指示書Excel取込ボタン
                this.Btn_ImportShijishoExcel.Enabled = false;

                // 手配依頼取込ボタン
                Btn_TehaiIraiImport.Enabled = false;

            }
            else if (this.gamenMode == ShijishoCommonFunc.GAMEN_MODE.SAIBAN_ZUMI)
            {
                // 区分
                Cmb_SeihinKbn.Enabled = true;
                // 文書区分
                Cmb_Bunsho.Enabled = true;
                // 作番
                this.Lay_Sakuban.Enabled = true;
                // Once numbered, the project-number group stays enabled while its inputs and
                // buttons are turned off. This fixes the number and opens the rest of the header
                // for editing.
                this.Txt_Sakuban.Enabled = false;
                this.Txt_Magoban.Enabled = false;
                // 作番台帳ボタン
                this.Btn_SakubanDaicho.Enabled = false;
                // 採番ボタン
                this.Btn_Saiban.Enabled = false;
                // 発行
                Txt_ShijishoNoYobidashi.Enabled = true;
                Btn_ShijishoNoYobidashi.Enabled = true;
                Txt_HakkoName.Enabled = true;
                // 理由
                Txt_HakkoRiyu.Enabled = true;
                // 関連指示書No
                Txt_KanrenShijishoNo1.Enabled = true;
                Txt_KanrenShijishoNo2.Enabled = true;
                Txt_KanrenShijishoNo3.Enabled = true;
                // 実施
                Txt_Jisshi.Enabled = true;
                // 当日の展開有無
                Chk_MaileHaishin.Enabled = true;
                //バッドノウハウコード
                this.Cmb_BadCode.Enabled = true;
                // メール展開グループ
                this.Cmb_MailHaishinGroup.Enabled = true;
                //部品表No
                this.Txt_BuhinhyoNo.Enabled = true;
                // 現図訂正
                this.Lay_GenzuTeisei.Enabled = true;
                // 備考
                Txt_Biko.Enabled = true;
                // 特記事項
                Txt_Tokki.Enabled = true;

                // 代数
                Lay_Daisu.Enabled = true;
                // 希望納期
                Date_KiboNoki.Enabled = true;
                // 配布先
                Lay_Haifusaki.Enabled = true;
                this.Chk_MaileHaishin.Enabled = true;
                // 埋込み型
                Txt_Katashiki.Enabled = true;
                Txt_View_Katashiki.Enabled = true;
                // 納入先
                Txt_Nonyusaki.Enabled = true;
                // センター選択
                this.Lay_Center.Enabled = true;

                // 手配依頼取込ボタン
                Btn_TehaiIraiImport.Enabled = true;

                // Called with the default false, so this is the only branch that does not pass the
                // full-lock argument to the grid.
                EnabledShijishoMaisaiSpread();
                // プレビューボタン
                Btn_PreviewPDF.Enabled = true;
                // 一時保存ボタン
                Btn_TempSave.Enabled = true;
                // 登録ボタン
                Btn_Regist.Enabled = true;
                // 指示書申請コピーボタン
                Btn_CopyRequest.Enabled = false;

                ///CSV出力ボタン
                this.Btn_OutputCsv.Enabled = true;

                ///CSV取込ボタン
                this.Btn_ImportCSV.Enabled = true;

                // 指示書Excel取込ボタン
                this.Btn_ImportShijishoExcel.Enabled = true;

                Btn_TehaiIraiImport.Enabled = true;
            }
            else if (this.gamenMode == ShijishoCommonFunc.GAMEN_MODE.TOUROKU_ZUMI)
            {
                // 区分
                Cmb_SeihinKbn.Enabled = false;
                // 文書区分
                Cmb_Bunsho.Enabled = false;
                // 作番
                this.Lay_Sakuban.Enabled = false;
                // 発行
                Txt_HakkoName.Enabled = false;
                // 理由
                Txt_HakkoRiyu.Enabled = false;
                // 関連指示書No
                Txt_KanrenShijishoNo1.Enabled = false;
                Txt_KanrenShijishoNo2.Enabled = false;
                Txt_KanrenShijishoNo3.Enabled = false;
                // 実施
                Txt_Jisshi.Enabled = false;
                // 当日の展開有無
                this.Chk_MaileHaishin.Enabled = false;
                // 埋込み型
                Txt_Katashiki.Enabled = false;
                Txt_View_Katashiki.Enabled = false;
                // 納入先
                Txt_Nonyusaki.Enabled = false;
                // 特記事項
                Txt_Tokki.Enabled = false;
                //バッドノウハウコード
                this.Cmb_BadCode.Enabled = false;
                // メール展開グループ
                this.Cmb_MailHaishinGroup.Enabled = false;
                // センター選択
                this.Lay_Center.Enabled = false;
                //部品表No
                this.Txt_BuhinhyoNo.Enabled = false;
                // 現図訂正
                this.Lay_GenzuTeisei.Enabled = false;
                // 備考
                Txt_Biko.Enabled = false;
                // 代数
                Lay_Daisu.Enabled = false;
                // 希望納期
                Date_KiboNoki.Enabled = false;
                // 配布先
                Lay_Haifusaki.Enabled = false;
                Chk_MaileHaishin.Enabled = false;

                // In registered mode the grid is locked and editing and saving are off, while
                // preview, copy-request and CSV output stay available.
                EnabledShijishoMaisaiSpread(true);

                // プレビューボタン
                Btn_PreviewPDF.Enabled = true;
                // 一時保存ボタン
                Btn_TempSave.Enabled = false;
                // 登録ボタン
                Btn_Regist.Enabled = false;

                ///指示書申請コピーボタン
                this.Btn_CopyRequest.Enabled = true;

                ///CSV出力ボタン
                this.Btn_OutputCsv.Enabled = true;

                ///CSV取込ボタン
                this.Btn_ImportCSV.Enabled = false;

                // 指示書Excel取込ボタン
                this.Btn_ImportShijishoExcel.Enabled = false;

            }
            else if (this.gamenMode == ShijishoCommonFunc.GAMEN_MODE.SHOUNIN_CHU ||
                       this.gamenMode == ShijishoCommonFunc.GAMEN_MODE.SHOUNIN_ZUMI)
            {
                // 区分
                Cmb_SeihinKbn.Enabled = false;
                // 文書区分
                Cmb_Bunsho.Enabled = false;
                // 作番
                this.Lay_Sakuban.Enabled = false;
                // 発行
                Txt_HakkoName.Enabled = false;
                // 理由
                Txt_HakkoRiyu.Enabled = false;
                // 関連指示書No
                Txt_KanrenShijishoNo1.Enabled = false;
                Txt_KanrenShijishoNo2.Enabled = false;
                Txt_KanrenShijishoNo3.Enabled = false;
                // 実施
                Txt_Jisshi.Enabled = false;
                // 当日の展開有無
                Chk_MaileHaishin.Enabled = false;
                // 埋込み型
                Txt_Katashiki.Enabled = false;
                Txt_View_Katashiki.Enabled = false;
                // 納入先
                Txt_Nonyusaki.Enabled = false;
                // 特記事項
                Txt_Tokki.Enabled = false;
                //バッドノウハウコード
                this.Cmb_BadCode.Enabled = false;
                // メール展開グループ
                this.Cmb_MailHaishinGroup.Enabled = false;
                //部品表No
                this.Txt_BuhinhyoNo.Enabled = false;
                // 現図訂正
                this.Lay_GenzuTeisei.Enabled = false;
                // 備考
                Txt_Biko.Enabled = false;
                // 代数
                Lay_Daisu.Enabled = false;
                // 希望納期
                Date_KiboNoki.Enabled = false;
                // 配布先
                Lay_Haifusaki.Enabled = false;
                Chk_MaileHaishin.Enabled = false;

                // センター
                Lay_Center_Left.Enabled = false;

                // 行追加・削除
                this.Btn_AddRow.Enabled = false;
                // The approval modes also disable the left center layout and the row add/delete
                // controls, which no other branch here changes.
                this.Btn_DelLastRow.Enabled = false;
                this.Lbl_RowAddDel.Enabled = false;

                // 手配依頼取込ボタン
                Btn_TehaiIraiImport.Enabled = false;

                EnabledShijishoMaisaiSpread(true);

                // プレビューボタン
                Btn_PreviewPDF.Enabled = true;
                // 一時保存ボタン
                Btn_TempSave.Enabled = false;
                // 登録ボタン
                Btn_Regist.Enabled = false;

                ///指示書申請コピーボタン
                this.Btn_CopyRequest.Enabled = true;

                ///CSV出力ボタン
                this.Btn_OutputCsv.Enabled = true;

                ///CSV取込ボタン
                this.Btn_ImportCSV.Enabled = false;

                // 指示書Excel取込ボタン
                this.Btn_ImportShijishoExcel.Enabled = false;

            }

            // メール展開予定文言の表示
            LabelId tmpId = this.Chk_MaileHaishin.Checked ? LabelId.Lbl000000 : LabelId.Blank;
            // The message label shows the delivery-notice text only while mail delivery is
            // checked, and shows the blank label otherwise.
            this.Lbl_MaileHaishinMessage.LabelTypeId = tmpId;

            // 特記事項のReadOnly切り替え
            if (this.Txt_Tokki.Enabled)
            {
                // After the mode branches, Txt_Tokki always ends up Enabled, and whether it can be
                // edited is carried only by ReadOnly. For example, in SANSHO it is set to Enabled
                // false above and turned into Enabled true with ReadOnly true here, so any later
                // check of its Enabled value reads true.
                Txt_Tokki.ReadOnly = false;
            }
            else
            {
                // フォーカスが取れないのでReadOnlyにする
                this.Txt_Tokki.Enabled = true;
                Txt_Tokki.ReadOnly = true;
            }
        }

        /// <summary>
        /// 画面の制御状態を設定
        /// </summary>
        private void SetGamenMode()
        {
            // Only the exact strings "2" for registered and "1" for checked out count as set.
            bool blnTourokuzumi = "2".Equals(tourokuStatusCD);
            bool blnCheckout = "1".Equals(isCheckOut);

            // The mode is picked in priority order: read-only access gives SANSHO, and no assigned
            // number gives SHOKI_HYOUJI. A numbered record that is not registered gives
            // SAIBAN_ZUMI when checked out and MITOUROKU otherwise. A registered record goes by
            // approval status first.
            if (isAccessReadOnly())
            {
                this.gamenMode = ShijishoCommonFunc.GAMEN_MODE.SANSHO;
            }
            else if (!isSaiban)
            {
                this.gamenMode = ShijishoCommonFunc.GAMEN_MODE.SHOKI_HYOUJI;
            }
            else
            {
                // A checked-out record is treated as editable SAIBAN_ZUMI whether or not it is
                // registered, unless it is in approval.
                if (!blnTourokuzumi)
                    this.gamenMode = blnCheckout ?
                        ShijishoCommonFunc.GAMEN_MODE.SAIBAN_ZUMI : ShijishoCommonFunc.GAMEN_MODE.MITOUROKU;
                else
                    switch (this.shoninStatusCD)
                    {
                        // Approval status wins over checkout. With tourokuStatusCD "2",
                        // shoninStatusCD "1" and isCheckOut "1", the result is SHOUNIN_CHU and not
                        // SAIBAN_ZUMI.
                        case "2":
                            this.gamenMode = ShijishoCommonFunc.GAMEN_MODE.SHOUNIN_ZUMI;
                            break;
                        case "1":
                            this.gamenMode = ShijishoCommonFunc.GAMEN_MODE.SHOUNIN_CHU;
                            break;
                        default:
                            {
                                // Any other approval status falls back to checkout. With
                                // tourokuStatusCD "2", shoninStatusCD "0" and isCheckOut "1", the
                                // result is SAIBAN_ZUMI; with isCheckOut "0" it is TOUROKU_ZUMI.
                                this.gamenMode = blnCheckout ?
                                    ShijishoCommonFunc.GAMEN_MODE.SAIBAN_ZUMI : ShijishoCommonFunc.GAMEN_MODE.TOUROKU_ZUMI;
                            }
                            break;
                    }
            }
        }
        /// <summary>
        /// 作番台帳起動ボタン押下
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Btn_SakubanDaicho_Click(object sender, EventArgs e)
        {
            try
            {
                // Opening the ledger is handed to fnc, and any exception is shown to the user by
                // ShowException.
                fnc.DispSakubanDaicho();
            }
            catch (Exception ex)
            {
                this.ShowException(ex);
            }
        }

        /// <summary>
        /// 採番処理を実行
        /// </summary>
        public void DoSaiban()
        {
            // Runs the same code as a click on the numbering button, passing that button as
            // sender, so callers outside the form get identical numbering behavior.
            Btn_Saiban_Click(Btn_Saiban, new EventArgs());
        }
    }
}
