using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Trans;
using FarPoint.Win.Spread;

namespace DrawingManagementParking.Window
{
    /// <summary>
    /// 立注一覧（手配依頼一覧）ダイアログ：取り込む手配依頼を選ぶ（指示書画面の「手配依頼取込」ボタンから開く）。
    /// 作番（前方一致）で手配依頼を検索し、選んだ行の作番・依頼担当・依頼日・営業所コード・売上月・物件名・SEQNO・状態を返す。
    /// </summary>
    public class GP0002_RicchuDialog : DmsBaseForm
    {
        /// <summary>一覧の列（見出し）</summary>
        private static readonly string[][] COLUMNS =
        {
            new[] { "SAKUBAN", "作番" },
            new[] { "SEQNO", "SEQNO" },
            new[] { "BKNAME", "物件名" },
            new[] { "IRAI_TANTO", "依頼担当" },
            new[] { "IRAI_TANTO_CODE", "依頼担当コード" },
            new[] { "IRAI_DATE", "依頼日" },
            new[] { "EIGYOSHO_CODE", "営業所コード" },
            new[] { "URIAGE_TUKI", "売上月" },
            new[] { "STATUS", "状態" },
        };

        private DataTable ricchuList;
        private DataRow selectedRow;

        private DmsLabel Lbl_Sakuban;
        private DmsTextBox Txt_Sakuban;
        private DmsButton Btn_Search;
        private FlowLayoutPanel Lay_Joken;
        private DmsSpread Spr_Ricchu;
        private FlowLayoutPanel Lay_Button;
        private DmsButton Btn_OK;
        private DmsButton Btn_Cancel;

        public GP0002_RicchuDialog()
        {
            this.InitializeComponent();
            this.Load += new EventHandler(this.GP0002_RicchuDialog_Load);
        }

        /// <summary>手配依頼を選んで閉じたか</summary>
        public bool IsSelectedSakuban()
        {
            return this.selectedRow != null;
        }

        /// <summary>作番</summary>
        public string getSakuban() { return this.getSelectedValue("SAKUBAN"); }

        /// <summary>手配依頼担当者</summary>
        public string getTehaiiraiTanto() { return this.getSelectedValue("IRAI_TANTO"); }

        /// <summary>手配依頼担当者コード</summary>
        public string getTehaiiraiTantoCode() { return this.getSelectedValue("IRAI_TANTO_CODE"); }

        /// <summary>手配依頼日（yyyy/MM/dd）</summary>
        public string getTehaiiraiday() { return this.getSelectedValue("IRAI_DATE"); }

        /// <summary>営業所コード</summary>
        public string getEigyoshocode() { return this.getSelectedValue("EIGYOSHO_CODE"); }

        /// <summary>売上月</summary>
        public string getUriagetuki() { return this.getSelectedValue("URIAGE_TUKI"); }

        /// <summary>物件名</summary>
        public string getBkname() { return this.getSelectedValue("BKNAME"); }

        /// <summary>手配依頼の SEQNO</summary>
        public string getSQNO() { return this.getSelectedValue("SEQNO"); }

        /// <summary>手配依頼の状態</summary>
        public string getTistatus() { return this.getSelectedValue("STATUS"); }

        private string getSelectedValue(string column)
        {
            return this.selectedRow == null ? string.Empty : this.selectedRow[column].ToString();
        }

        private void InitializeComponent()
        {
            this.Lbl_Sakuban = new DmsLabel { Name = "Lbl_Sakuban", Text = "作番", AutoSize = true, Margin = new Padding(3, 8, 3, 3) };
            this.Txt_Sakuban = new DmsTextBox { Name = "Txt_Sakuban", Width = 120 };
            this.Btn_Search = new DmsButton { Name = "Btn_Search", Text = "検索", Size = new Size(90, 28) };
            this.Lay_Joken = new FlowLayoutPanel { Name = "Lay_Joken", Dock = DockStyle.Top, AutoSize = true };
            this.Lay_Joken.Controls.AddRange(new Control[] { this.Lbl_Sakuban, this.Txt_Sakuban, this.Btn_Search });

            this.Spr_Ricchu = new DmsSpread { Name = "Spr_Ricchu", Dock = DockStyle.Fill };
            this.Spr_Ricchu.Sheets.Add(new SheetView { SheetName = "Sheet1" });

            this.Lay_Button = new FlowLayoutPanel { Name = "Lay_Button", Dock = DockStyle.Bottom, AutoSize = true, FlowDirection = FlowDirection.RightToLeft };
            this.Btn_Cancel = new DmsButton { Name = "Btn_Cancel", Text = "キャンセル", Size = new Size(90, 28) };
            this.Btn_OK = new DmsButton { Name = "Btn_OK", Text = "取込", Size = new Size(90, 28) };
            this.Lay_Button.Controls.AddRange(new Control[] { this.Btn_Cancel, this.Btn_OK });

            this.Controls.Add(this.Spr_Ricchu);
            this.Controls.Add(this.Lay_Joken);
            this.Controls.Add(this.Lay_Button);
            this.Spr_Ricchu.BringToFront();

            this.Btn_Search.Click += new EventHandler(this.Btn_Search_Click);
            this.Btn_OK.Click += new EventHandler(this.Btn_OK_Click);
            this.Btn_Cancel.Click += (s, e) => this.Close();
            this.Spr_Ricchu.CellDoubleClick += new CellClickEventHandler(this.Spr_Ricchu_CellDoubleClick);
            this.AcceptButton = this.Btn_Search;
            this.CancelButton = this.Btn_Cancel;
            this.Name = "GP0002_RicchuDialog";
            this.Text = "立注一覧";
            this.StartPosition = FormStartPosition.CenterParent;
            this.ClientSize = new Size(900, 420);
        }

        private void GP0002_RicchuDialog_Load(object sender, EventArgs e)
        {
            try
            {
                SheetView sheet = this.Spr_Ricchu.ActiveSheet;
                sheet.AutoGenerateColumns = false;
                sheet.OperationMode = OperationMode.SingleSelect;
                sheet.ColumnCount = COLUMNS.Length;
                for (int i = 0; i < COLUMNS.Length; i++)
                {
                    sheet.BindDataColumn(i, COLUMNS[i][0]);
                    sheet.ColumnHeader.Cells[0, i].Text = COLUMNS[i][1];
                    sheet.SetColumnWidth(i, COLUMNS[i][0] == "BKNAME" ? 180 : 90);
                    sheet.Columns[i].Locked = true;
                }
                this.search();
            }
            catch (Exception ex)
            {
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

        /// <summary>作番（前方一致）で手配依頼を検索して一覧に出す</summary>
        private void search()
        {
            using (DmsWebRequest req = new DmsWebRequest(this))
            {
                req.WebAPI = WebAPIDefine.ShijishoDialogAPI;
                req.ProcName = this.Text;
                req.SetParams("ProcType", "RICCHU_LIST");
                req.SetParams("Sakuban", this.Txt_Sakuban.Text.Trim());
                if (!req.DoPostAsync(true).Result)
                {
                    return;
                }
                this.ricchuList = req.DeserializeObject<DataTable>("RicchuList") ?? new DataTable();
                // 行が無いと列も来ないので、一覧の列は揃えておく
                foreach (string[] column in COLUMNS)
                {
                    if (!this.ricchuList.Columns.Contains(column[0]))
                    {
                        this.ricchuList.Columns.Add(column[0]);
                    }
                }
            }
            this.Spr_Ricchu.ActiveSheet.DataSource = this.ricchuList;
            this.Btn_OK.Enabled = this.ricchuList != null && this.ricchuList.Rows.Count > 0;
            if (this.Btn_OK.Enabled)
            {
                this.Spr_Ricchu.ActiveSheet.SetActiveCell(0, 0);
            }
        }

        private void Btn_OK_Click(object sender, EventArgs e)
        {
            this.selectRow(this.Spr_Ricchu.ActiveSheet.ActiveRowIndex);
        }

        private void Spr_Ricchu_CellDoubleClick(object sender, CellClickEventArgs e)
        {
            if (!e.ColumnHeader)
            {
                this.selectRow(e.Row);
            }
        }

        /// <summary>一覧の行を選んで閉じる</summary>
        private void selectRow(int row)
        {
            if (this.ricchuList == null || row < 0 || row >= this.ricchuList.Rows.Count)
            {
                return;
            }
            this.selectedRow = this.ricchuList.Rows[row];
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
