/*
 * Holds the shared behaviour of the list dialogs. A derived class's InitializeComponent builds its
 * condition controls and then calls InitializeListDialog, which lays out the condition row, the
 * grid and the buttons, and hooks the Load event. On Load the grid columns are bound by name from
 * the columns table and a first search runs. Each search posts the process type plus the derived
 * class's parameters and shows the returned DataTable. OK (using the active row) or a double-click
 * (using the clicked row) goes through selectRow, which checks the index, keeps that DataRow and
 * closes with DialogResult.OK.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Trans;
using FarPoint.Win.Spread;
using DrawingManagementCommon.Message;

namespace DrawingManagementParking.Window
{
    /// <summary>
    /// 指示書画面から開く一覧ダイアログ（GP0002_Dialog 作番台帳・GP0002_RicchuDialog 立注一覧）の共通部分。
    /// 上に検索条件と「検索」、中に一覧（列は COLUMNS 表の順に結び付ける）、下に OK・キャンセル。
    /// 開いたとき・「検索」で ShijishoDialogAPI に ProcType を付けて問い、受け取った表を一覧に出す。
    /// OK か行のダブルクリックで、その行を選んで閉じる。
    /// </summary>
    public abstract class GP0002_ListDialogBase : DmsBaseForm
    {
        /// <summary>一覧の列（{ 列名, 見出し }）</summary>
        private readonly string[][] columns;
        /// <summary>ShijishoDialogAPI の処理種別</summary>
        private readonly string procType;
        /// <summary>応答の中の一覧の名前</summary>
        private readonly string listName;

        /// <summary>
        /// This is the table bound to the grid. selectRow uses a grid row index directly as an
        /// index into its Rows.
        /// </summary>
        private DataTable list;
        /// <summary>
        /// Stays null until selectRow accepts a row. IsSelectedSakuban and getSelectedValue both
        /// read it.
        /// </summary>
        private DataRow selectedRow;

        private DmsButton Btn_Search;
        private FlowLayoutPanel Lay_Joken;
        private DmsSpread Spr_List;
        private FlowLayoutPanel Lay_Button;
        private DmsButton Btn_OK;
        private DmsButton Btn_Cancel;

        /// <param name="columns">一覧の列（{ 列名, 見出し }）</param>
        /// <param name="procType">ShijishoDialogAPI の処理種別</param>
        /// <param name="listName">応答の中の一覧の名前</param>
        protected GP0002_ListDialogBase(string[][] columns, string procType, string listName)
        {
            this.columns = columns;
            this.procType = procType;
            this.listName = listName;
        }

        /// <summary>一覧の行を選んで閉じたか</summary>
        public bool IsSelectedSakuban()
        {
            return this.selectedRow != null;
        }

        /// <summary>選んだ行の列の値（選んでいなければ空）</summary>
        protected string getSelectedValue(string column)
        {
            // The column name must exist in the table. search adds every name from the columns
            // table, so those names always resolve.
            return this.selectedRow == null ? string.Empty : this.selectedRow[column].ToString();
        }

        /// <summary>列の幅</summary>
        protected abstract int GetColumnWidth(int column);

        /// <summary>検索条件を要求に載せる（ProcType の後）</summary>
        protected abstract void SetSearchParams(DmsWebRequest req);

        /// <summary>
        /// 画面を組み立てる（派生の InitializeComponent が、検索条件の部品を作ってから呼ぶ）
        /// </summary>
        /// <param name="spreadName">一覧の名前</param>
        /// <param name="okText">OK ボタンの文言</param>
        /// <param name="conditions">検索条件の部品（「検索」の前に並ぶ）</param>
        protected void InitializeListDialog(string spreadName, string okText, params Control[] conditions)
        {
            this.Btn_Search = new DmsButton { Name = "Btn_Search", Text = "検索", Size = new Size(90, 28) };
            this.Lay_Joken = new FlowLayoutPanel { Name = "Lay_Joken", Dock = DockStyle.Top, AutoSize = true };
            // The derived class's conditions go first, so 検索 always sits after them.
            this.Lay_Joken.Controls.AddRange(conditions);
            this.Lay_Joken.Controls.Add(this.Btn_Search);

            this.Spr_List = new DmsSpread { Name = spreadName, Dock = DockStyle.Fill };
            // Only this one sheet is added, and every later access goes through ActiveSheet.
            this.Spr_List.Sheets.Add(new SheetView { SheetName = "Sheet1" });

            this.Lay_Button = new FlowLayoutPanel { Name = "Lay_Button", Dock = DockStyle.Bottom, AutoSize = true, FlowDirection = FlowDirection.RightToLeft };
            this.Btn_Cancel = new DmsButton { Name = "Btn_Cancel", Text = "キャンセル", Size = new Size(90, 28) };
            this.Btn_OK = new DmsButton { Name = "Btn_OK", Text = okText, Size = new Size(90, 28) };
            this.Lay_Button.Controls.AddRange(new Control[] { this.Btn_Cancel, this.Btn_OK });

            this.Controls.Add(this.Spr_List);
            this.Controls.Add(this.Lay_Joken);
            this.Controls.Add(this.Lay_Button);
            // Bringing the Fill-docked grid to the front makes it dock last, filling the space
            // between the top condition panel and the bottom button panel.
            this.Spr_List.BringToFront();

            this.Btn_Search.Click += new EventHandler(this.Btn_Search_Click);
            this.Btn_OK.Click += new EventHandler(this.Btn_OK_Click);
            this.Btn_Cancel.Click += (s, e) => this.Close();
            this.Spr_List.CellDoubleClick += new CellClickEventHandler(this.Spr_List_CellDoubleClick);
            // Enter triggers 検索 rather than OK, so pressing Enter in a condition box runs a search
            // instead of picking a row.
            this.AcceptButton = this.Btn_Search;
            this.CancelButton = this.Btn_Cancel;
            this.StartPosition = FormStartPosition.CenterParent;
            // The first search is tied to Load, not the constructor, so a derived constructor can
            // fill the condition boxes after InitializeComponent and have them used.
            this.Load += new EventHandler(this.ListDialog_Load);
        }

        private void ListDialog_Load(object sender, EventArgs e)
        {
            try
            {
                SheetView sheet = this.Spr_List.ActiveSheet;
                // With auto-generation off, only the listed columns appear; any extra columns the
                // server returns stay hidden.
                sheet.AutoGenerateColumns = false;
                sheet.OperationMode = OperationMode.SingleSelect;
                sheet.ColumnCount = this.columns.Length;
                for (int i = 0; i < this.columns.Length; i++)
                {
                    sheet.BindDataColumn(i, this.columns[i][0]);
                    sheet.ColumnHeader.Cells[0, i].Text = this.columns[i][1];
                    // Each width comes from the derived class's GetColumnWidth, called with the
                    // column's position.
                    sheet.SetColumnWidth(i, this.GetColumnWidth(i));
                    // Locking every column makes the grid read-only, so a click only selects.
                    sheet.Columns[i].Locked = true;
                }
                this.search();
            }
            catch (Exception ex)
            {
                // Errors in setup or the first search are reported, and the dialog stays open with
                // whatever the grid holds.
                this.ShowException(ex);
            }
        }

        private void Btn_Search_Click(object sender, EventArgs e)
        {
            try
            {
                this.search();
            }
            catch (Exception ex)
            {
                this.ShowException(ex);
            }
        }

        /// <summary>検索条件で検索して一覧に出す</summary>
        private void search()
        {
            using (DmsWebRequest req = new DmsWebRequest(this))
            {
                req.WebAPI = WebAPIDefine.ShijishoDialogAPI;
                req.ProcName = this.Text;
                // ProcType is set first and the derived class's parameters are added after it.
                req.SetParams("ProcType", this.procType);
                this.SetSearchParams(req);
                if (!req.DoPostAsync(true).Result || !DmsMessage.IsCanContinuWithoutError(req.ResMessageId))
                {
                    // On failure the method returns before touching list or the grid, so the
                    // previous results and the OK button's state stay as they were.
                    return;
                }
                // A missing list becomes an empty table so the column step below always has a
                // table to work on.
                this.list = req.DeserializeObject<DataTable>(this.listName) ?? new DataTable();
                // 行が無いと列も来ないので、一覧の列は揃えておく
                foreach (string[] column in this.columns)
                {
                    if (!this.list.Columns.Contains(column[0]))
                    {
                        // Added columns get the default string type. An empty result therefore
                        // still binds every named grid column.
                        this.list.Columns.Add(column[0]);
                    }
                }
            }
            this.Spr_List.ActiveSheet.DataSource = this.list;
            // OK is disabled when the search found zero rows.
            this.Btn_OK.Enabled = this.list != null && this.list.Rows.Count > 0;
            if (this.Btn_OK.Enabled)
            {
                // Making cell (0, 0) active means pressing OK straight away picks the first row.
                this.Spr_List.ActiveSheet.SetActiveCell(0, 0);
            }
        }

        private void Btn_OK_Click(object sender, EventArgs e)
        {
            // Uses the grid's active row. When there is none the index is out of range, and
            // selectRow ignores it.
            this.selectRow(this.Spr_List.ActiveSheet.ActiveRowIndex);
        }

        private void Spr_List_CellDoubleClick(object sender, CellClickEventArgs e)
        {
            // A double-click on the column header is ignored, so only data rows are chosen.
            if (!e.ColumnHeader)
            {
                this.selectRow(e.Row);
            }
        }

        /// <summary>一覧の行を選んで閉じる</summary>
        private void selectRow(int row)
        {
            // This guards against an out-of-range index, such as -1 when no row is active, and
            // against no table having loaded yet. In those cases the dialog stays open.
            if (this.list == null || row < 0 || row >= this.list.Rows.Count)
            {
                return;
            }
            this.selectedRow = this.list.Rows[row];
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
