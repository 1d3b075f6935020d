/*
 * Base form for expand screens that shows a record tree in a spread. loadRootRecord fetches column
 * info and the root row from a web API, initSpread builds the columns (the attribute columns, then
 * five hidden bookkeeping columns), and setListData writes one row. A left click in column 1 runs
 * toggleRow, which awaits the derived class's getNextLevelRecords and inserts the returned rows
 * beneath, or removes the deeper rows when they were already fetched. The tree exists only as the
 * flat row order plus each row's hidden level, so row order must stay parent-then-descendants.
 * Derived screens supply CountColumnName, getNextLevelRecords and OpenNewProperty, and add context
 * menu items with addContextMenu and createMenu.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;
using Newtonsoft.Json;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Lang;
using DrawingManagementCommon.Trans;
using DrawingManagementCommon.Zokusei;
using DrawingManagement.Common;

namespace DrawingManagement.Window
{
    /// <summary>
    /// 展開画面（G0009 正展開・G0010 逆展開）の共通部分。
    /// 起点のレコード（pRecordId）からリンクをたどった記録を、木の形でスプレッド（Spr_Result）に出す。
    /// 列は属性項目（ColumnsInfo）の順で、0 列目が参照PDFのボタン、1 列目が展開（チェック：次の階層を取得済み、
    /// 左の余白で階層の深さを表す）。その後ろに非表示の列：記録ID・階層・次の階層の件数・取得済みフラグ・機密区分。
    /// 行の 1 列目を押すと、次の階層を取得して下に挿入する（取得済みなら畳む）。
    /// </summary>
    public abstract class TenkaiBaseForm : DmsBaseForm
    {
        /// <summary>参照PDFのボタンの列</summary>
        protected const int COL_PDF = 0;
        /// <summary>展開の列（チェックと字下げ）</summary>
        protected const int COL_TENKAI = 1;
        /// <summary>1 階層の字下げ</summary>
        private const int INDENT = 12;
        /// <summary>取得済みフラグの値</summary>
        private const string ACQUIRED = "1";

        private IContainer components;
        private DmsButton Btn_Cancel;
        private FlowLayoutPanel Pnl_Header;

        /// <summary>起点のレコードID</summary>
        public string pRecordId { get; set; }

        /// <summary>起点のレコードを読めて、画面を表示するか（false なら表示時に閉じる）</summary>
        protected bool isShow;

        /// <summary>スプレッドの列情報（サーバーから受け取る）</summary>
        protected List<ZokuseiKomoku> ColumnsInfo;

        /// <summary>スプレッドの右クリックメニュー</summary>
        protected ContextMenuStrip context;

        /// <summary>右クリックメニューの項目（画面ごとの SPR_CONTEXT_MENU）→ context.Items の位置</summary>
        protected Dictionary<Enum, int> mainContextIdxList = new Dictionary<Enum, int>();

        /// <summary>一覧</summary>
        protected DmsSpread Spr_Result;
        protected SheetView Spr_Result_Sheet1;

        /// <summary>見出しのラベル（文言は画面が LabelTypeId で決める）</summary>
        protected DmsLabel dmsLabel1;
        protected DmsLabel Lbl_setUseFilter;
        protected DmsLabel Lbl_Filter;

        /// <summary>時間のかかる展開の間だけ出す「中止」のパネル</summary>
        protected DmsPanel Pnl_Cancel;

        /// <summary>展開の中止</summary>
        protected CancellationTokenSource cancelToken;

        /// <summary>非表示の列の位置</summary>
        protected int intIdColumn;
        /// <summary>
        /// These positions are set by initSpread to ColumnsInfo.Count and the four positions after
        /// it.
        /// </summary>
        protected int intLevelColumn;
        protected int intCountColumn;
        protected int intAcquiredColumn;
        protected int intSecurityColumn;

        /// <summary>ステータス名の列（画面が initSpread で決める）</summary>
        protected int intStatusNameColumn;

        /// <summary>行のデータで次の階層の件数を持つ項目の名前（正展開は子、逆展開は親の件数）</summary>
        protected abstract string CountColumnName { get; }

        protected TenkaiBaseForm()
        {
            this.components = new Container();
            this.SuspendLayout();

            // The header labels are laid out left to right in one row; WrapContents false keeps
            // them from wrapping.
            this.dmsLabel1 = new DmsLabel { Name = "dmsLabel1", AutoSize = true, Margin = new Padding(3, 6, 12, 3) };
            this.Lbl_setUseFilter = new DmsLabel { Name = "Lbl_setUseFilter", AutoSize = true, Margin = new Padding(3, 6, 3, 3) };
            this.Lbl_Filter = new DmsLabel { Name = "Lbl_Filter", AutoSize = true, Margin = new Padding(3, 6, 3, 3) };
            this.Pnl_Header = new FlowLayoutPanel { Name = "Pnl_Header", Dock = DockStyle.Top, AutoSize = true, WrapContents = false };
            this.Pnl_Header.Controls.AddRange(new Control[] { this.dmsLabel1, this.Lbl_setUseFilter, this.Lbl_Filter });

            this.Spr_Result_Sheet1 = new SheetView();
            this.Spr_Result = new DmsSpread { Name = "Spr_Result", Dock = DockStyle.Fill };
            this.Spr_Result.Sheets.Add(this.Spr_Result_Sheet1);
            this.Spr_Result.CellClick += new CellClickEventHandler(this.Spr_Result_CellClick);

            this.context = new ContextMenuStrip(this.components) { Name = "context" };
            this.context.Opening += new CancelEventHandler(this.context_Opening);
            this.Spr_Result.ContextMenuStrip = this.context;

            this.Btn_Cancel = new DmsButton { Name = "Btn_Cancel", Text = DmsLanguage.GetText(LabelId.TENKAI_CANCEL), AutoSize = true, Location = new System.Drawing.Point(3, 3) };
            this.Btn_Cancel.Click += new EventHandler(this.Btn_Cancel_Click);
            // The cancel panel starts hidden; Btn_Cancel_Click only signals cancelToken.
            this.Pnl_Cancel = new DmsPanel { Name = "Pnl_Cancel", Dock = DockStyle.Bottom, Height = 32, Visible = false };
            this.Pnl_Cancel.Controls.Add(this.Btn_Cancel);

            this.panel.Controls.Add(this.Spr_Result);
            this.panel.Controls.Add(this.Pnl_Cancel);
            this.panel.Controls.Add(this.Pnl_Header);
            // WinForms docks controls from the back of the z-order first, so keeping the fill grid
            // in front lets the header and cancel panel take their edges before the grid fills the
            // rest.
            this.Spr_Result.BringToFront();

            this.ClientSize = new System.Drawing.Size(704, 361);
            this.ResumeLayout(false);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 画面が別の画面を開く（製品版ごとの画面で決める）
        /// <summary>属性（プロパティ）画面を開く</summary>
        protected abstract void OpenNewProperty(string[] recordIds);
        #endregion

        #region 次の階層の取得（正展開は子、逆展開は親）
        /// <summary>
        /// レコードの次の階層の記録を取得する（行のデータ。取得できなければ null）
        /// </summary>
        /// <param name="recordId">記録ID</param>
        /// <param name="level">その行の階層</param>
        protected abstract Task<DataTable> getNextLevelRecords(string recordId, int level);
        #endregion

        /// <summary>
        /// ラベルの初期化：画面タイトルを画面IDの文言にし、見出しのラベルを言語の文言にする
        /// </summary>
        protected void initLabel()
        {
            this.SetFormTitle(this.GamenId);
            foreach (var label in new[] { this.dmsLabel1, this.Lbl_setUseFilter, this.Lbl_Filter })
            {
                // Reassigning each label's own LabelTypeId makes its setter run again with the
                // current value.
                label.LabelTypeId = label.LabelTypeId;
            }
            this.Btn_Cancel.Text = DmsLanguage.GetText(LabelId.TENKAI_CANCEL);
        }

        /// <summary>
        /// 起点の記録を読み込む：列情報（ColumnsInfo）と起点の行を取得し、スプレッドを作って起点の行を書く。
        /// 読めたら isShow を true にする。
        /// </summary>
        /// <param name="api">読み込みの WebAPI（ProcId P00_INIT、パラメータ RecordId）</param>
        /// <param name="procName">処理名</param>
        /// <returns>起点の行を書けたか</returns>
        protected bool loadRootRecord(WebAPIDefine api, string procName)
        {
            using (var req = new DmsWebRequest(this))
            {
                req.WebAPI = api;
                req.ProcId = ProcDefine.P00_INIT;
                req.ProcName = procName;
                req.SetParams("RecordId", this.pRecordId);
                // Result blocks the UI thread until the post finishes. A failed post or any
                // message ID returns false and leaves isShow false.
                if (!req.DoPostAsync().Result || !string.IsNullOrWhiteSpace(req.ResMessageId)) return false;

                this.ColumnsInfo = req.DeserializeObject<List<ZokuseiKomoku>>(WebAPIParamKey.PARAM_KEY_COLUMNS_INFO);
                // Without column info no sheet can be built, so the load counts as failed.
                if (this.ColumnsInfo == null || this.ColumnsInfo.Count == 0) return false;
                // The root data arrives as JSON and is read into a DataTable; only its first row
                // is written.
                var rootData = JsonConvert.DeserializeObject<DataTable>(req.ResJson[WebAPIParamKey.PARAM_KEY_ROOT_DATA].ToString());
                if (rootData == null || rootData.Rows.Count == 0) return false;

                // isShow turns true only once columns and a root row are both present, before the
                // sheet is built.
                this.isShow = true;
                this.initSpread(this.ColumnsInfo);
                this.setListData(rootData.Rows[0], this.ColumnsInfo, 0, 0, 0);
                return true;
            }
        }

        /// <summary>
        /// スプレッドを初期化する：属性項目の列（0 列目 参照PDF、1 列目 展開）と非表示の列を作り、起点の記録を書く 1 行だけにする
        /// </summary>
        /// <param name="ColumnsInfo">列情報</param>
        protected virtual void initSpread(List<ZokuseiKomoku> ColumnsInfo)
        {
            var sheet = this.Spr_Result.ActiveSheet;
            // Setting the row count to 0 first clears every row of an earlier load before the
            // single root row is created.
            sheet.RowCount = 0;
            sheet.RowCount = 1;
            // Dropping all columns first rebuilds them from scratch for this column info.
            sheet.ColumnCount = 0;
            sheet.OperationMode = OperationMode.ExtendedSelect;

            // Example: with 8 attribute columns the hidden ones are ID 8, level 9, count 10,
            // fetched flag 11 and security 12, for 13 columns in all.
            int n = ColumnsInfo.Count;
            this.intIdColumn = n;
            this.intLevelColumn = n + 1;
            this.intCountColumn = n + 2;
            this.intAcquiredColumn = n + 3;
            this.intSecurityColumn = n + 4;
            sheet.ColumnCount = n + 5;

            for (int i = 0; i < n; i++)
            {
                sheet.ColumnHeader.Cells[0, i].Text = ColumnsInfo[i].ColumnHeaderName();
                // A positive width is applied and a width of 0 hides the column, except columns 0
                // and 1, which stay visible; a negative width keeps the default.
                if (ColumnsInfo[i].WIDTH > 0)
                {
                    sheet.Columns[i].Width = ColumnsInfo[i].WIDTH;
                }
                else if (ColumnsInfo[i].WIDTH == 0 && i > COL_TENKAI)
                {
                    sheet.Columns[i].Visible = false;
                }
                sheet.Columns[i].Locked = true;
            }
            // The guards keep a very short column list from giving the button or check box to
            // columns that do not exist.
            if (n > COL_PDF)
            {
                sheet.Columns[COL_PDF].CellType = new ButtonCellType { Text = DmsLanguage.GetText(LabelId.LBLPDF) };
            }
            if (n > COL_TENKAI)
            {
                sheet.Columns[COL_TENKAI].CellType = new CheckBoxCellType();
            }
            foreach (var hidden in new[] { this.intIdColumn, this.intLevelColumn, this.intCountColumn, this.intAcquiredColumn, this.intSecurityColumn })
            {
                sheet.Columns[hidden].Visible = false;
                sheet.Columns[hidden].Locked = true;
            }
        }

        /// <summary>
        /// 行のデータをスプレッドの 1 行に書く
        /// </summary>
        /// <param name="RootData">行のデータ（RECORD_ID、SECURITY、次の階層の件数と属性項目の値）</param>
        /// <param name="ColumnsInfo">列情報</param>
        /// <param name="WriteRow">書く行</param>
        /// <param name="pPaddLeft">一つ上の階層の行の字下げ</param>
        /// <param name="level">階層（起点が 0）</param>
        protected virtual void setListData(DataRow RootData, List<ZokuseiKomoku> ColumnsInfo, int WriteRow, int pPaddLeft, int level)
        {
            var sheet = this.Spr_Result.ActiveSheet;
            var columns = RootData.Table.Columns;
            for (int i = 0; i < ColumnsInfo.Count; i++)
            {
                // Columns 0 and 1 hold the PDF button and the expand check box, so no data is
                // written to them.
                if (i == COL_PDF || i == COL_TENKAI) continue;
                var name = ColumnsInfo[i].BindColumnName();
                if (columns.Contains(name))
                {
                    // DBNull becomes null so the cell shows empty.
                    sheet.Cells[WriteRow, i].Value = RootData[name] == DBNull.Value ? null : RootData[name];
                }
            }
            // A missing or null count column counts as 0, which leaves the row without a check box
            // and not expandable.
            int count = columns.Contains(this.CountColumnName) && RootData[this.CountColumnName] != DBNull.Value
                ? Convert.ToInt32(RootData[this.CountColumnName]) : 0;
            // RECORD_ID is read without a Contains check, so every row handed in must carry that
            // column.
            sheet.Cells[WriteRow, this.intIdColumn].Value = RootData["RECORD_ID"].ToString();
            sheet.Cells[WriteRow, this.intLevelColumn].Value = level;
            sheet.Cells[WriteRow, this.intCountColumn].Value = count;
            // "0" means not fetched; toggleRow compares the cell text with "1".
            sheet.Cells[WriteRow, this.intAcquiredColumn].Value = "0";
            sheet.Cells[WriteRow, this.intSecurityColumn].Value = columns.Contains("SECURITY") ? RootData["SECURITY"].ToString() : string.Empty;
            // The root is not indented; each deeper row is indented 12 more than its parent, e.g.
            // 12 at level 1 and 24 at level 2.
            sheet.Cells[WriteRow, COL_TENKAI].CellPadding = new CellPadding { Left = level == 0 ? 0 : pPaddLeft + INDENT };
            // 0 shows an unchecked box for rows that have a next level; null leaves rows without
            // one empty.
            sheet.Cells[WriteRow, COL_TENKAI].Value = count > 0 ? (object)0 : null;
        }

        /// <summary>
        /// 行の記録ID
        /// </summary>
        protected string GetRecordId(int rowIdx)
        {
            // Rows with no ID give an empty string, which callers filter out.
            return this.Spr_Result.ActiveSheet.Cells[rowIdx, this.intIdColumn].Text;
        }

        /// <summary>
        /// 選択されている行の記録ID（選択の順）
        /// </summary>
        /// <param name="isDelDup">true なら同じ記録（木の別の枝に出る同じ記録）を 1 つにする</param>
        protected string[] getSelectedRecordIds(bool isDelDup)
        {
            var sheet = this.Spr_Result.ActiveSheet;
            var ids = new List<string>();
            // Each selected range is expanded to its rows; rows outside the sheet are skipped.
            foreach (var range in sheet.GetSelections())
            {
                for (int i = 0; i < range.RowCount; i++)
                {
                    int row = range.Row + i;
                    if (row < 0 || row >= sheet.RowCount) continue;
                    ids.Add(this.GetRecordId(row));
                }
            }
            // With no selection the active row is used, so a single clicked row still counts.
            if (ids.Count == 0 && sheet.RowCount > 0 && sheet.ActiveRowIndex >= 0 && sheet.ActiveRowIndex < sheet.RowCount)
            {
                ids.Add(this.GetRecordId(sheet.ActiveRowIndex));
            }
            // Blank IDs are dropped; with isDelDup, the same record appearing on several branches
            // is sent once.
            var result = ids.Where(s => !string.IsNullOrEmpty(s)).ToArray();
            return isDelDup ? DmsCommand.DelDupOrBlank(result) : result;
        }

        /// <summary>
        /// メイン画面（form を開いた元の画面をたどった一番上の画面）
        /// </summary>
        protected DmsBaseForm getMainForm(DmsBaseForm form)
        {
            return DmsCommand.GetInstance().GetParentForm(form);
        }

        /// <summary>
        /// 行の参照PDFを開く
        /// </summary>
        protected virtual void showPdf(int rowIdx)
        {
            var recordId = this.GetRecordId(rowIdx);
            // A row without an ID opens nothing.
            if (string.IsNullOrEmpty(recordId)) return;
            DmsCommand.GetInstance().OpenRefFile(this, new[] { recordId });
        }

        /// <summary>
        /// 右クリックメニューを開くとき：一覧に行がなければ開かない。選択があれば行の操作を使えるようにする
        /// </summary>
        protected virtual void Menu_Opening(object sender, CancelEventArgs e)
        {
            // The menu does not open at all on an empty grid or when no items were added.
            if (this.Spr_Result.ActiveSheet.RowCount == 0 || this.context.Items.Count == 0)
            {
                e.Cancel = true;
                return;
            }
            bool hasSelection = this.getSelectedRecordIds(true).Length > 0;
            foreach (ToolStripItem item in this.context.Items)
            {
                // Hidden items and separators are left alone; every other item is enabled only
                // when at least one record ID is selected.
                if (item.Available && !(item is ToolStripSeparator))
                {
                    item.Enabled = hasSelection;
                }
            }
        }

        /// <summary>
        /// 「属性」：選択した記録の属性画面を開く
        /// </summary>
        protected virtual void menuProperties_Click(object sender, EventArgs e)
        {
            try
            {
                var recordIds = this.getSelectedRecordIds(true);
                if (recordIds.Length == 0) return;
                this.OpenNewProperty(recordIds);
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        /// 右クリックメニューの末尾に項目を加え、その位置を mainContextIdxList に記録する
        /// </summary>
        /// <param name="key">画面の SPR_CONTEXT_MENU の値</param>
        /// <param name="item">項目</param>
        protected void addContextMenu(Enum key, ToolStripItem item)
        {
            // The count taken before Add equals the index the appended item receives. Adding under
            // the same key again overwrites the stored position.
            this.mainContextIdxList[key] = this.context.Items.Count;
            this.context.Items.Add(item);
        }

        /// <summary>
        /// 右クリックメニューの項目。押したときの処理が無い項目（画面が位置だけ使う項目）は表示しない。
        /// </summary>
        protected ToolStripMenuItem createMenu(string text, EventHandler handler)
        {
            var menu = new DmsToolStripMenuItem { Text = text };
            if (handler != null)
            {
                menu.Click += handler;
            }
            else
            {
                // Items without a handler are hidden but still take a position, so recorded
                // indexes stay valid.
                menu.Available = false;
            }
            return menu;
        }

        /// <summary>
        /// 「開く」「別名で保存」の項目（参照PDF）を作る
        /// </summary>
        protected ToolStripMenuItem createFileMenu(string text, bool isSaveAs)
        {
            var menu = new DmsToolStripMenuItem { Text = text };
            // The menu gets one sub-item for the reference PDF; the captured isSaveAs picks saving
            // or opening.
            menu.DropDownItems.Add(DmsLanguage.GetText(LabelId.LBLPDF), null, (s, e) =>
            {
                try
                {
                    var recordIds = this.getSelectedRecordIds(true);
                    if (recordIds.Length == 0) return;
                    if (isSaveAs)
                    {
                        DmsCommand.GetInstance().SaveAsRefFile(this, recordIds);
                    }
                    else
                    {
                        DmsCommand.GetInstance().OpenRefFile(this, recordIds);
                    }
                }
                catch (Exception ex)
                {
                    ShowException(ex);
                }
            });
            return menu;
        }

        /// <summary>
        /// 行の 1 列目（展開）を押したとき：取得済みなら畳み、まだなら次の階層を取得して下に挿入する。0 列目は参照PDF。
        /// </summary>
        private async void Spr_Result_CellClick(object sender, CellClickEventArgs e)
        {
            try
            {
                // Only left clicks on data cells are handled; header clicks and other buttons are
                // ignored.
                if (e.ColumnHeader || e.RowHeader || e.Button != MouseButtons.Left) return;
                var sheet = this.Spr_Result.ActiveSheet;
                if (e.Row < 0 || e.Row >= sheet.RowCount) return;
                if (e.Column == COL_PDF)
                {
                    this.showPdf(e.Row);
                }
                else if (e.Column == COL_TENKAI)
                {
                    // Cancelling the click keeps the grid from changing the check box itself;
                    // toggleRow and collapseRow set its value.
                    e.Cancel = true;
                    // The handler is async void, so the surrounding try is what catches failures
                    // from the fetch.
                    await this.toggleRow(e.Row);
                }
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        /// 行を開く（次の階層を取得して下に挿入）・畳む（下の階層の行を消す）
        /// </summary>
        protected async Task toggleRow(int row)
        {
            var sheet = this.Spr_Result.ActiveSheet;
            // A row already fetched is collapsed instead of being fetched again.
            if (ACQUIRED.Equals(sheet.Cells[row, this.intAcquiredColumn].Text))
            {
                this.collapseRow(row);
                return;
            }
            // Rows with no next level do nothing.
            if (Convert.ToInt32(sheet.Cells[row, this.intCountColumn].Value) == 0) return;

            int level = Convert.ToInt32(sheet.Cells[row, this.intLevelColumn].Value);
            // Rows above can be inserted or removed while the fetch is awaited, so the row object
            // is tagged and found again afterwards instead of trusting the index.
            var marker = new object();
            sheet.Rows[row].Tag = marker;
            var records = await this.getNextLevelRecords(this.GetRecordId(row), level);
            // If the row was removed meanwhile, e.g. its parent was collapsed, the fetched result
            // is dropped.
            row = this.findTaggedRow(marker);
            if (row < 0) return;
            sheet.Rows[row].Tag = null;
            // On a null result the row stays unexpanded and can be clicked again.
            if (records == null) return;

            // Any deeper rows already below are cleared first so children are not listed twice.
            this.removeChildRows(row);
            // The parent's indent is the base for its children's indent.
            int pPaddLeft = sheet.Cells[row, COL_TENKAI].CellPadding.Left;
            int writeRow = row + 1;
            foreach (DataRow record in records.Rows)
            {
                // Rows are inserted one by one just below the parent, keeping the fetched order.
                sheet.AddRows(writeRow, 1);
                this.setListData(record, this.ColumnsInfo, writeRow, pPaddLeft, level + 1);
                writeRow++;
            }
            // The row is marked as fetched and its box checked, so the next click collapses it.
            sheet.Cells[row, this.intAcquiredColumn].Value = ACQUIRED;
            sheet.Cells[row, COL_TENKAI].Value = 1;
        }

        /// <summary>
        /// 目印を付けた行の今の位置（無ければ -1）
        /// </summary>
        private int findTaggedRow(object marker)
        {
            var sheet = this.Spr_Result.ActiveSheet;
            for (int i = 0; i < sheet.RowCount; i++)
            {
                // Reference equality matches only the marker this call created.
                if (ReferenceEquals(sheet.Rows[i].Tag, marker)) return i;
            }
            return -1;
        }

        /// <summary>
        /// 行を畳む：下の階層の行を消し、未取得に戻す
        /// </summary>
        protected void collapseRow(int row)
        {
            var sheet = this.Spr_Result.ActiveSheet;
            this.removeChildRows(row);
            sheet.Cells[row, this.intAcquiredColumn].Value = "0";
            // The check box is reset as setListData sets it: unchecked when a next level exists,
            // empty otherwise.
            sheet.Cells[row, COL_TENKAI].Value = Convert.ToInt32(sheet.Cells[row, this.intCountColumn].Value) > 0 ? (object)0 : null;
        }

        /// <summary>
        /// 行の下に続く、より深い階層の行を消す
        /// </summary>
        private void removeChildRows(int row)
        {
            var sheet = this.Spr_Result.ActiveSheet;
            // Deeper rows are the run of rows right below with a higher level. Example: levels 0,
            // 1, 2, 1, 0 and row 1 collapsed: row 2 (level 2) is counted, row 3 (level 1) stops
            // the scan, and one row is removed.
            int level = Convert.ToInt32(sheet.Cells[row, this.intLevelColumn].Value);
            int cnt = 0;
            for (int i = row + 1; i < sheet.RowCount; i++)
            {
                if (Convert.ToInt32(sheet.Cells[i, this.intLevelColumn].Value) <= level) break;
                cnt++;
            }
            if (cnt > 0)
            {
                sheet.RemoveRows(row + 1, cnt);
            }
        }

        /// <summary>
        /// 右クリックメニューを開くとき（画面の Menu_Opening を呼ぶ）
        /// </summary>
        private void context_Opening(object sender, CancelEventArgs e)
        {
            this.Menu_Opening(sender, e);
        }

        /// <summary>
        /// 「中止」：実行中の展開を止める
        /// </summary>
        private void Btn_Cancel_Click(object sender, EventArgs e)
        {
            // With no token set, pressing cancel does nothing.
            this.cancelToken?.Cancel();
        }
    }
}
