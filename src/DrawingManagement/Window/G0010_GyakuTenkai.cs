/*
 * Lists, as a tree, the records that link to a starting record and their ancestors, as an abstract
 * TenkaiBaseForm whose subclasses decide how other expansion screens open. Load fetches the column
 * information and the root row and builds the context menu, but it expands no row until the user
 * asks. One-level expansion through getNextLevelRecords and expand all use the same request, which
 * returns every ancestor of a record in one table. One-level expansion filters the direct parents
 * out of that table. Expand all walks it recursively, inserting rows at the shared cursor
 * intAddRow, and checks cancelToken after each top-level parent; when cancellation has been
 * requested, it collapses the row again.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Newtonsoft.Json;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.Files;
using DrawingManagementCommon.Lang;
using DrawingManagementCommon.Trans;
using DrawingManagement.Common;

namespace DrawingManagement.Window
{
    /// <summary>
    /// G0010 逆展開：起点の記録（pRecordId）がどこで使われているか（リンクの親）を階層で一覧する画面の基底。
    /// 読み込み（CustomWebAPI.G0010_GyakuTenkai）で列情報と起点の行を受け取る。
    /// 行の展開列を押すとその記録の親を 1 階層、「すべて展開」で親を一番上までたどって下に挿入する
    /// （CustomWebAPI.GyakuTenkai、応答 AllParentData）。
    /// AllParentData の行：RECORD_ID の記録の表示データ、その親 PRECORD_ID（無ければ空）、階層 LV（展開した行の階層 + 1 から）。
    /// </summary>
    public abstract class G0010_GyakuTenkai : TenkaiBaseForm
    {
        /// <summary>
        /// 右クリックメニューの項目（並び順が context.Items の位置）。
        /// 製品版の画面が使い方を決めていない項目（DELETE、REGISTCOPY、RIREKI、RIREKIHIKAKU）は位置だけ持ち、表示しない。
        /// </summary>
        protected enum SPR_CONTEXT_MENU
        {
            /// <summary>開く（参照PDF）</summary>
            OPEN = 0,
            /// <summary>別名で保存（参照PDF）</summary>
            SAVE_AS,
            /// <summary>属性</summary>
            PROPERTIES,
            /// <summary>改訂作成（チェックアウト）</summary>
            CHECKOUT,
            /// <summary>正展開</summary>
            SEITENKAI,
            /// <summary>逆展開</summary>
            GYAKUTENKAI,
            /// <summary>すべて展開</summary>
            EXPAND_ALL,
            /// <summary>削除</summary>
            DELETE,
            /// <summary>コピー登録</summary>
            REGISTCOPY,
            /// <summary>履歴</summary>
            RIREKI,
            /// <summary>履歴比較</summary>
            RIREKIHIKAKU,
        }

        /// <summary>親の件数の項目</summary>
        protected override string CountColumnName => "PRECORD_COUNT";

        /// <summary>親の件数の列</summary>
        protected int intPRecColumn => this.intCountColumn;

        /// <summary>すべて展開で次に行を挿入する位置</summary>
        protected int intAddRow;

        /// <summary>
        /// Protected because the class is abstract; the screen ID, the name and the Load and Shown
        /// handlers are fixed here for every subclass.
        /// </summary>
        protected G0010_GyakuTenkai()
        {
            this.GamenId = DmsCommonConstValue.FormId.G0010;
            this.Name = "G0010_GyakuTenkai";
            this.Load += new EventHandler(this.G0010_GyakuTenkai_Load);
            this.Shown += new EventHandler(this.G0010_GyakuTenkai_Shown);
        }

        #region 画面が別の画面を開く（製品版ごとの画面で決める）
        /// <summary>正展開画面を記録ごとに開く</summary>
        /// <param name="isContext">右クリックメニューから（true なら待たずに開く）</param>
        protected abstract Task openG0009(List<string> recordIds, bool isContext = false);

        /// <summary>逆展開画面を記録ごとに開く</summary>
        protected abstract void openG0010(List<string> recordIds);
        #endregion

        /// <summary>
        /// 画面の読み込み：列情報と起点の行を取得し、右クリックメニューを作る
        /// </summary>
        protected virtual void G0010_GyakuTenkai_Load(object sender, EventArgs e)
        {
            try
            {
                if (this.DesignMode) return;
                this.initLabel();
                // Unlike the forward screen, loading does not expand the root row; parents appear
                // only when the user expands a row or picks expand all.
                if (!this.loadRootRecord(CustomWebAPI.G0010_GyakuTenkai, DmsLanguage.GetText(LabelId.LABEL0349))) return;
                this.initContextMenu();
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        /// 画面の表示：起点の記録を読めなかったときは閉じる
        /// </summary>
        protected virtual void G0010_GyakuTenkai_Shown(object sender, EventArgs e)
        {
            if (!this.isShow && !this.DesignMode)
            {
                // 表示の処理（DmsBaseForm.OnShown）を終えてから閉じる
                this.BeginInvoke(new Action(this.Close));
            }
        }

        /// <summary>
        /// 右クリックメニューを作る
        /// </summary>
        protected void initContextMenu()
        {
            this.context.Items.Clear();
            this.mainContextIdxList.Clear();
            // The menu is built like the forward screen's, but it adds checkout and expand all and
            // takes its labels from different text IDs.
            this.addContextMenu(SPR_CONTEXT_MENU.OPEN, this.createFileMenu(DmsLanguage.GetText(LabelId.LABEL0178), false));
            this.addContextMenu(SPR_CONTEXT_MENU.SAVE_AS, this.createFileMenu(DmsLanguage.GetText(LabelId.LABEL0223), true));
            this.addContextMenu(SPR_CONTEXT_MENU.PROPERTIES, this.createMenu(DmsLanguage.GetText(LabelId.TENKAI_PROPERTIES), this.menuProperties_Click));
            this.addContextMenu(SPR_CONTEXT_MENU.CHECKOUT, this.createMenu(DmsLanguage.GetText(LabelId.LABEL0352), this.menuCheckOut_Click));
            this.addContextMenu(SPR_CONTEXT_MENU.SEITENKAI, this.createMenu(DmsLanguage.GetText(LabelId.ID348), this.menuSeiTenkai_Click));
            this.addContextMenu(SPR_CONTEXT_MENU.GYAKUTENKAI, this.createMenu(DmsLanguage.GetText(LabelId.ID349), this.menuGyakuTenkai_Click));
            this.addContextMenu(SPR_CONTEXT_MENU.EXPAND_ALL, this.createMenu(DmsLanguage.GetText(LabelId.TENKAI_EXPAND_ALL), this.menuExpandAll_Click));
            // The four placeholders follow EXPAND_ALL (6) in enum order, so their positions are 7
            // to 10 and every item's index matches its SPR_CONTEXT_MENU value.
            foreach (var slot in new[] { SPR_CONTEXT_MENU.DELETE, SPR_CONTEXT_MENU.REGISTCOPY, SPR_CONTEXT_MENU.RIREKI, SPR_CONTEXT_MENU.RIREKIHIKAKU })
            {
                this.addContextMenu(slot, this.createMenu(slot.ToString(), null));
            }
        }

        /// <summary>
        /// 「属性」：選択した記録のうちサーバーにある記録（getRecordInfo）の属性画面を開く
        /// </summary>
        protected override void menuProperties_Click(object sender, EventArgs e)
        {
            try
            {
                var recordIds = this.getSelectedRecordIds(true);
                if (recordIds.Length == 0) return;
                // File information is fetched first, so only records the server returns are
                // opened; if it returns none, nothing opens.
                var files = this.getRecordInfo(recordIds);
                if (files == null || files.Count == 0) return;
                // The returned RECORD_ID values go through DelDupOrBlank before the property
                // screens open.
                this.OpenNewProperty(DmsCommand.DelDupOrBlank(files.Select(f => f.RECORD_ID).ToArray()));
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        /// 「改訂作成」：選択した記録をチェックアウトする
        /// </summary>
        protected virtual void menuCheckOut_Click(object sender, EventArgs e)
        {
            try
            {
                var recordIds = this.getSelectedRecordIds(true);
                if (recordIds.Length == 0) return;
                DmsCommand.GetInstance().ProcCheckout(this, recordIds, true);
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        /// 記録の登録ファイル情報（CustomWebAPI.G0010_GyakuTenkai、ProcId P34_FILEINFO。取得できなければ null）
        /// </summary>
        protected virtual List<DmsRecordFile> getRecordInfo(string[] recordIds)
        {
            using (var req = new DmsWebRequest(this))
            {
                req.WebAPI = CustomWebAPI.G0010_GyakuTenkai;
                // Same endpoint as the initial load, with ProcId choosing the file-information
                // procedure.
                req.ProcId = ProcDefine.P34_FILEINFO;
                req.ProcName = DmsLanguage.GetText(LabelId.LABEL0356);
                req.SetParams("RecordIds", recordIds);
                // The method is synchronous, so it waits on Result; a failed post or any message
                // ID from the server gives null.
                if (!req.DoPostAsync().Result || !string.IsNullOrWhiteSpace(req.ResMessageId)) return null;
                return req.DeserializeObject<List<DmsRecordFile>>(WebAPIParamKey.PARAM_KEY_RECORDS_INFO);
            }
        }

        /// <summary>
        /// 記録から一番上までの親（AllParentData）を取得する（CustomWebAPI.GyakuTenkai、ProcId P06_GETPARENTRECORD。取得できなければ null）
        /// </summary>
        /// <param name="recordId">記録ID</param>
        /// <param name="level">その行の階層</param>
        private async Task<DataTable> getAllParentData(string recordId, int level)
        {
            using (var req = new DmsWebRequest(this))
            {
                req.WebAPI = CustomWebAPI.GyakuTenkai;
                req.ProcId = ProcDefine.P06_GETPARENTRECORD;
                req.ProcName = DmsLanguage.GetText(LabelId.ID349);
                // The parameter names here are pRecordId and pLevel, unlike RecordId and Level in
                // the forward screen's request.
                req.SetParams("pRecordId", recordId);
                req.SetParams("pLevel", level.ToString());
                if (!await req.DoPostAsync() || !string.IsNullOrWhiteSpace(req.ResMessageId)) return null;
                // The whole ancestor table comes in one response, so both one-level expansion and
                // expand all work from it without further requests.
                return JsonConvert.DeserializeObject<DataTable>(req.ResJson["AllParentData"].ToString());
            }
        }

        /// <summary>
        /// 記録の親（1 階層）：AllParentData のうち、記録の親それぞれの行
        /// </summary>
        protected override async Task<DataTable> getNextLevelRecords(string recordId, int level)
        {
            // One-level expansion reuses the full ancestor query and filters its result, so each
            // expansion still fetches the whole chain above the record.
            var all = await this.getAllParentData(recordId, level);
            if (all == null) return null;
            // Clone copies only the columns, so the result has the same schema and holds just the
            // selected parent rows.
            var parents = all.Clone();
            // Rows for the expanded record at LV level + 1 are its links, one per parent, sorted
            // by full path, name and sort key; each link's PRECORD_ID names a parent.
            foreach (DataRow link in all.Select(string.Format("RECORD_ID = '{0}' AND LV = {1}", recordId, level + 1), "RECORDNAME_FULLPATH, RECORD_NAME, SORT_KEY"))
            {
                // The parent's own display row has the parent as RECORD_ID at LV level + 2.
                // Example: expanding record A at level 0, links (A, B) and (A, C) at LV 1 lead to
                // the rows for B and C at LV 2.
                var parent = all.Select(string.Format("RECORD_ID = '{0}' AND LV = {1}", link["PRECORD_ID"], level + 2));
                if (parent.Length > 0)
                {
                    // Only the first matching row for each parent is copied into the result.
                    parents.ImportRow(parent[0]);
                }
            }
            return parents;
        }

        /// <summary>
        /// 行の記録の親を一番上までたどって下に挿入する（途中で「中止」を押すと挿入した行を消す）
        /// </summary>
        /// <param name="clickRow">展開する行</param>
        protected virtual async Task expandAll(int clickRow)
        {
            // A fresh token source for each run, so a cancel from an earlier run does not stop
            // this one.
            this.cancelToken = new CancellationTokenSource();
            var sheet = this.Spr_Result.ActiveSheet;
            string recordId = this.GetRecordId(clickRow);
            // A row whose parent count is 0 has nothing to expand, so no request is made.
            if (Convert.ToInt32(sheet.Cells[clickRow, this.intPRecColumn].Value) == 0) return;
            int level = Convert.ToInt32(sheet.Cells[clickRow, this.intLevelColumn].Value);

            var allParentData = await this.getAllParentData(recordId, level);
            if (allParentData == null) return;

            // Collapsing first removes rows inserted by an earlier expansion of this row, so the
            // parents are not listed twice.
            this.collapseRow(clickRow);
            // intAddRow is the insertion cursor: it starts just below the clicked row, and
            // addParentRecords advances it by one per inserted row, so each parent chain appears
            // depth-first beneath the row.
            this.intAddRow = clickRow + 1;
            // The clicked row's left padding is handed down as cPaddLeft for the first level of
            // parents.
            int pPaddLeft = sheet.Cells[clickRow, COL_TENKAI].CellPadding.Left;
            foreach (DataRow item in allParentData.Select(
                string.Format("RECORD_ID = '{0}' AND LV = {1}", recordId, level + 1), "RECORDNAME_FULLPATH, RECORD_NAME, SORT_KEY"))
            {
                // Each top-level link starts a recursive walk that inserts the parent at level + 1
                // and then all of its ancestors below it.
                this.addParentRecords(item["PRECORD_ID"].ToString(), allParentData, pPaddLeft, level + 1);
                // 「中止」を押せるように一度画面に返す
                await Task.Yield();
                // Cancellation is checked only between top-level parents, so a chain already being
                // inserted is finished first.
                if (this.cancelToken.IsCancellationRequested)
                {
                    this.cancelAfterProc(clickRow);
                    return;
                }
            }
            // Marks the clicked row the same way addParentRecords marks inserted rows that have
            // parents, since its parents now follow below it.
            sheet.Cells[clickRow, this.intAcquiredColumn].Value = "1";
            sheet.Cells[clickRow, COL_TENKAI].Value = 1;
        }

        /// <summary>
        /// 親の記録の行を intAddRow に挿入し、そのさらに親を続けて挿入する
        /// </summary>
        /// <param name="recordId">親の記録ID（空なら何もしない）</param>
        /// <param name="AllParentData">すべての親</param>
        /// <param name="cPaddLeft">子の行の字下げ</param>
        /// <param name="level">挿入する行の階層</param>
        protected virtual void addParentRecords(string recordId, DataTable AllParentData, int cPaddLeft, int level)
        {
            // An empty PRECORD_ID means the record has no parent, which ends the recursion at the
            // top of a chain.
            if (string.IsNullOrEmpty(recordId)) return;
            var sheet = this.Spr_Result.ActiveSheet;
            // The record's rows at LV level + 1 carry its display data and its links to further
            // parents, sorted by parent name and full path.
            DataRow[] rows = AllParentData.Select(
                string.Format("RECORD_ID = '{0}' AND LV = {1}", recordId, level + 1), "PRECORD_NAME, RECORDNAME_FULLPATH");
            if (rows.Length == 0) return;

            // rows[0] supplies the display data for the one inserted row; every row's PRECORD_ID
            // is followed below.
            sheet.AddRows(this.intAddRow, 1);
            this.setListData(rows[0], this.ColumnsInfo, this.intAddRow, cPaddLeft, level);
            int pPaddLeft = sheet.Cells[this.intAddRow, COL_TENKAI].CellPadding.Left;
            // A record with parents is marked acquired and expanded, because the recursion below
            // inserts those parents right under it.
            if (Convert.ToInt32(sheet.Cells[this.intAddRow, this.intPRecColumn].Value) > 0)
            {
                sheet.Cells[this.intAddRow, this.intAcquiredColumn].Value = "1";
                sheet.Cells[this.intAddRow, COL_TENKAI].Value = 1;
            }
            // Advancing before recursing places each parent directly under the row just inserted.
            this.intAddRow++;

            // Trace: record B at level 1 with rows linking to D and E inserts B at the cursor,
            // then D's chain, then E's chain, with D and E one level deeper than B.
            foreach (DataRow item in rows)
            {
                this.addParentRecords(item["PRECORD_ID"].ToString(), AllParentData, pPaddLeft, level + 1);
            }
        }

        /// <summary>
        /// 「すべて展開」を中止したあと：展開した行を畳む（挿入した行を消す）
        /// </summary>
        /// <param name="clickRow">展開していた行</param>
        protected void cancelAfterProc(int clickRow)
        {
            // collapseRow changes the sheet, so a call from another thread is passed to the
            // sheet's UI thread with Invoke.
            if (this.Spr_Result.InvokeRequired)
            {
                this.Spr_Result.Invoke((MethodInvoker)delegate () { this.collapseRow(clickRow); });
            }
            else
            {
                this.collapseRow(clickRow);
            }
        }

        private async void menuExpandAll_Click(object sender, EventArgs e)
        {
            try
            {
                var sheet = this.Spr_Result.ActiveSheet;
                int row = sheet.ActiveRowIndex;
                // Expand all works on the active row, not on the selection; no active row (-1) or
                // an index past the end does nothing.
                if (row < 0 || row >= sheet.RowCount) return;
                // The cancel panel is visible only while expand all runs; finally hides it again
                // after completion, cancellation or an error.
                this.Pnl_Cancel.Visible = true;
                try
                {
                    await this.expandAll(row);
                }
                finally
                {
                    this.Pnl_Cancel.Visible = false;
                }
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        private async void menuSeiTenkai_Click(object sender, EventArgs e)
        {
            try
            {
                var recordIds = this.getSelectedRecordIds(true);
                if (recordIds.Length == 0) return;
                // Awaited so that failures from the forward-expansion opener reach ShowException.
                await this.openG0009(new List<string>(recordIds), true);
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        private void menuGyakuTenkai_Click(object sender, EventArgs e)
        {
            try
            {
                var recordIds = this.getSelectedRecordIds(true);
                if (recordIds.Length == 0) return;
                // The selected IDs are copied into a new list for the opener.
                this.openG0010(new List<string>(recordIds));
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }
    }
}
