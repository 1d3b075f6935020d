/*
 * Lists, as a tree, the records linked below a starting record, as an abstract TenkaiBaseForm
 * whose subclasses decide how other expansion screens open. Load sets the labels and uses
 * loadRootRecord to fetch the column information and the root row. It then builds the context menu
 * and expands row 0, so the root's children show at once. When the root cannot be loaded, Load
 * stops early, and the Shown handler closes the form when isShow is false. getNextLevelRecords
 * fetches one level of children for a row, and the context menu handlers pass the selected record
 * IDs to openG0009, openG0010 or openG0011.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Threading.Tasks;
using System.Windows.Forms;
using Newtonsoft.Json;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Lang;
using DrawingManagementCommon.Trans;
using DrawingManagementCommon.Zokusei;

namespace DrawingManagement.Window
{
    /// <summary>
    /// G0009 正展開：起点の記録（pRecordId）の下にリンクされた記録（子）を階層で一覧する画面の基底。
    /// 読み込み（CustomWebAPI.G0009_SeiTenkai）で列情報と起点の行を受け取り、起点の子を 1 階層開いて表示する。
    /// 行の展開列を押すと、その記録の子（CustomWebAPI.SeiTenkai）を下に挿入する。
    /// </summary>
    public abstract class G0009_SeiTenkai : TenkaiBaseForm
    {
        /// <summary>
        /// 右クリックメニューの項目（並び順が context.Items の位置）。
        /// 製品版の画面が使い方を決めていない項目（AIKUCHI、KIROKU_NINZU、SAIKOSHIN、CHANGE_FILE、CHECK_LINK_OR_CHANGE）は
        /// 位置だけ持ち、表示しない。
        /// </summary>
        protected enum SPR_CONTEXT_MENU
        {
            /// <summary>開く（参照PDF）</summary>
            OPEN = 0,
            /// <summary>別名で保存（参照PDF）</summary>
            SAVE_AS,
            /// <summary>詳細表示（属性）</summary>
            SHOW_DETAIL,
            /// <summary>正展開</summary>
            SEITENKAI,
            /// <summary>逆展開</summary>
            GYAKUTENKAI,
            /// <summary>関連のリンク操作（リンク設定画面）</summary>
            RELATED_LINK_OPERATION,
            /// <summary>ファイル差し替え</summary>
            CHANGE_FILE,
            /// <summary>挿げ替え</summary>
            AIKUCHI,
            /// <summary>記録人数</summary>
            KIROKU_NINZU,
            /// <summary>最新更新</summary>
            SAIKOSHIN,
            /// <summary>申請中の計画・作業リンクとリンクを挿げ替える</summary>
            CHECK_LINK_OR_CHANGE,
        }

        /// <summary>子の件数の項目</summary>
        protected override string CountColumnName => "CRECORD_COUNT";

        /// <summary>
        /// Protected because the class is abstract; the screen ID, the name and the Load and Shown
        /// handlers are set here, so subclasses only supply the openers.
        /// </summary>
        protected G0009_SeiTenkai()
        {
            this.GamenId = DmsCommonConstValue.FormId.G0009;
            this.Name = "G0009_SeiTenkai";
            this.Load += new EventHandler(this.G0009_SeiTenkai_Load);
            this.Shown += new EventHandler(this.G0009_SeiTenkai_Shown);
        }

        #region 画面が別の画面を開く（製品版ごとの画面で決める）
        /// <summary>正展開画面を記録ごとに開く</summary>
        protected abstract void openG0009(List<string> recordIds);

        /// <summary>逆展開画面を記録ごとに開く</summary>
        /// <param name="isContext">右クリックメニューから（true なら待たずに開く）</param>
        protected abstract Task openG0010(List<string> recordIds, bool isContext = false);

        /// <summary>リンク設定画面を開く</summary>
        private void openG0011(string recordId)
        {
            // Brings an already open link window for the same record to the front instead of
            // opening a second one; disposed windows still listed in ChildWindows are skipped.
            foreach (var child in this.ChildWindows)
            {
                if (child is G0011_Link link && !link.IsDisposed && link.pRecordId == recordId)
                {
                    DrawingManagement.Common.DmsCommand.ActivateForm(link);
                    return;
                }
            }
            var frm = new G0011_Link();
            // pRecordId is set before ShowForm so the new window opens on this record.
            frm.pRecordId = recordId;
            frm.ShowForm(this, true);
        }
        #endregion

        /// <summary>
        /// 画面の読み込み：列情報と起点の行を取得し、起点の子を開く
        /// </summary>
        private async void G0009_SeiTenkai_Load(object sender, EventArgs e)
        {
            try
            {
                // In the designer no server calls are made.
                if (this.DesignMode) return;
                this.initLabel();
                // When the root record cannot be loaded, the menu is not built and no row is
                // expanded; the Shown handler then closes the form.
                if (!this.loadRootRecord(CustomWebAPI.G0009_SeiTenkai, DmsLanguage.GetText(LabelId.ID348))) return;
                this.initContextMenu();
                // Expands row 0, the root record, so its children are listed as soon as the form
                // opens; awaiting inside try routes errors from the fetch to ShowException instead
                // of leaving them unhandled in an async void handler.
                await this.toggleRow(0);
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        /// 画面の表示：起点の記録を読めなかったときは閉じる
        /// </summary>
        protected virtual void G0009_SeiTenkai_Shown(object sender, EventArgs e)
        {
            if (!this.isShow && !this.DesignMode)
            {
                // 表示の処理（DmsBaseForm.OnShown）を終えてから閉じる
                this.BeginInvoke(new Action(this.Close));
            }
        }

        /// <summary>
        /// 記録の子を取得する（CustomWebAPI.SeiTenkai、応答 ChildData）
        /// </summary>
        protected override async Task<DataTable> getNextLevelRecords(string recordId, int level)
        {
            // The request is disposed once the response has been read.
            using (var req = new DmsWebRequest(this))
            {
                req.WebAPI = CustomWebAPI.SeiTenkai;
                req.ProcName = DmsLanguage.GetText(LabelId.ID348);
                req.SetParams("RecordId", recordId);
                req.SetParams("Level", level.ToString());
                // Returns null both when the post fails and when the server answers with a message
                // ID.
                if (!await req.DoPostAsync() || !string.IsNullOrWhiteSpace(req.ResMessageId)) return null;
                // ChildData is a JSON array, and Newtonsoft builds the DataTable columns from its
                // fields.
                return JsonConvert.DeserializeObject<DataTable>(req.ResJson["ChildData"].ToString());
            }
        }

        /// <summary>
        /// 右クリックメニューを作る
        /// </summary>
        private void initContextMenu()
        {
            // Clearing both lists first keeps a repeated call from adding duplicate items and
            // keeps mainContextIdxList in step with context.Items.
            this.context.Items.Clear();
            this.mainContextIdxList.Clear();
            // The second argument of createFileMenu is false for open and true for save as.
            this.addContextMenu(SPR_CONTEXT_MENU.OPEN, this.createFileMenu(DmsLanguage.GetText(LabelId.OPEN), false));
            this.addContextMenu(SPR_CONTEXT_MENU.SAVE_AS, this.createFileMenu(DmsLanguage.GetText(LabelId.SAVE_AS), true));
            this.addContextMenu(SPR_CONTEXT_MENU.SHOW_DETAIL, this.createMenu(DmsLanguage.GetText(LabelId.TENKAI_PROPERTIES), this.menuProperties_Click));
            this.addContextMenu(SPR_CONTEXT_MENU.SEITENKAI, this.createMenu(DmsLanguage.GetText(LabelId.ID348), this.menuSeiTenkai_Click));
            this.addContextMenu(SPR_CONTEXT_MENU.GYAKUTENKAI, this.createMenu(DmsLanguage.GetText(LabelId.ID349), this.menuGyakuTenkai_Click));
            this.addContextMenu(SPR_CONTEXT_MENU.RELATED_LINK_OPERATION, this.createMenu(DmsLanguage.GetText(LabelId.TENKAI_LINK), this.menuLink_Click));
            // The placeholders are added in the same order as their enum values 6 to 10, right
            // after RELATED_LINK_OPERATION (5), so each item's position matches its
            // SPR_CONTEXT_MENU value; each gets its enum name as text and no click handler.
            foreach (var slot in new[] { SPR_CONTEXT_MENU.CHANGE_FILE, SPR_CONTEXT_MENU.AIKUCHI, SPR_CONTEXT_MENU.KIROKU_NINZU,
                SPR_CONTEXT_MENU.SAIKOSHIN, SPR_CONTEXT_MENU.CHECK_LINK_OR_CHANGE })
            {
                this.addContextMenu(slot, this.createMenu(slot.ToString(), null));
            }
        }

        private void menuSeiTenkai_Click(object sender, EventArgs e)
        {
            try
            {
                var recordIds = this.getSelectedRecordIds(true);
                // With nothing selected, nothing is opened.
                if (recordIds.Length == 0) return;
                this.openG0009(new List<string>(recordIds));
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        private async void menuGyakuTenkai_Click(object sender, EventArgs e)
        {
            try
            {
                var recordIds = this.getSelectedRecordIds(true);
                if (recordIds.Length == 0) return;
                // Awaited so that failures from the reverse-expansion opener reach ShowException.
                await this.openG0010(new List<string>(recordIds), true);
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        private void menuLink_Click(object sender, EventArgs e)
        {
            try
            {
                var recordIds = this.getSelectedRecordIds(true);
                if (recordIds.Length == 0) return;
                // Only the first selected record is used, because the link screen takes a single
                // record ID.
                this.openG0011(recordIds[0]);
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }
    }
}
