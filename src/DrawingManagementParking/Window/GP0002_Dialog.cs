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
    /// 作番台帳ダイアログ：作番台帳から作番・孫番を選ぶ（指示書画面の「作番台帳」ボタン、ShijishoCommonFunc.DispSakubanDaicho から開く）。
    /// 画面の作番・孫番を初期条件に台帳を検索し、選んだ行の作番・孫番を返す。
    /// </summary>
    public class GP0002_Dialog : DmsBaseForm
    {
        /// <summary>台帳の列（見出し）</summary>
        private static readonly string[][] COLUMNS =
        {
            new[] { "SAKUBAN", "作番" },
            new[] { "MAGOBAN", "孫番" },
            new[] { "KATASHIKI", "型式" },
            new[] { "NONYU_SAKI", "納入先" },
            new[] { "BKNAME", "物件名" },
        };

        private DataTable sakubanList;
        private DataRow selectedRow;

        private DmsLabel Lbl_Sakuban;
        private DmsTextBox Txt_Sakuban;
        private DmsLabel Lbl_Magoban;
        private DmsTextBox Txt_Magoban;
        private DmsButton Btn_Search;
        private FlowLayoutPanel Lay_Joken;
        private DmsSpread Spr_Sakuban;
        private FlowLayoutPanel Lay_Button;
        private DmsButton Btn_OK;
        private DmsButton Btn_Cancel;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="preSakuban">画面に入力済みの作番（検索条件の初期値）</param>
        /// <param name="preMagoban">画面に入力済みの孫番（検索条件の初期値）</param>
        public GP0002_Dialog(string preSakuban, string preMagoban)
        {
            this.InitializeComponent();
            this.Txt_Sakuban.Text = preSakuban ?? string.Empty;
            this.Txt_Magoban.Text = preMagoban ?? string.Empty;
            this.Load += new EventHandler(this.GP0002_Dialog_Load);
        }

        /// <summary>作番を選んで閉じたか</summary>
        public bool IsSelectedSakuban()
        {
            return this.selectedRow != null;
        }

        /// <summary>選んだ作番</summary>
        public string getSakuban()
        {
            return this.getSelectedValue("SAKUBAN");
        }

        /// <summary>選んだ孫番</summary>
        public string getMagoban()
        {
            return this.getSelectedValue("MAGOBAN");
        }

        private string getSelectedValue(string column)
        {
            return this.selectedRow == null ? string.Empty : this.selectedRow[column].ToString();
        }

        private void InitializeComponent()
        {
            this.Lbl_Sakuban = new DmsLabel { Name = "Lbl_Sakuban", Text = "作番", AutoSize = true, Margin = new Padding(3, 8, 3, 3) };
            this.Txt_Sakuban = new DmsTextBox { Name = "Txt_Sakuban", Width = 120 };
            this.Lbl_Magoban = new DmsLabel { Name = "Lbl_Magoban", Text = "孫番", AutoSize = true, Margin = new Padding(3, 8, 3, 3) };
            this.Txt_Magoban = new DmsTextBox { Name = "Txt_Magoban", Width = 60 };
            this.Btn_Search = new DmsButton { Name = "Btn_Search", Text = "検索", Size = new Size(90, 28) };
            this.Lay_Joken = new FlowLayoutPanel { Name = "Lay_Joken", Dock = DockStyle.Top, AutoSize = true };
            this.Lay_Joken.Controls.AddRange(new Control[] { this.Lbl_Sakuban, this.Txt_Sakuban, this.Lbl_Magoban, this.Txt_Magoban, this.Btn_Search });

            this.Spr_Sakuban = new DmsSpread { Name = "Spr_Sakuban", Dock = DockStyle.Fill };
            this.Spr_Sakuban.Sheets.Add(new SheetView { SheetName = "Sheet1" });

            this.Lay_Button = new FlowLayoutPanel { Name = "Lay_Button", Dock = DockStyle.Bottom, AutoSize = true, FlowDirection = FlowDirection.RightToLeft };
            this.Btn_Cancel = new DmsButton { Name = "Btn_Cancel", Text = "キャンセル", Size = new Size(90, 28) };
            this.Btn_OK = new DmsButton { Name = "Btn_OK", Text = "選択", Size = new Size(90, 28) };
            this.Lay_Button.Controls.AddRange(new Control[] { this.Btn_Cancel, this.Btn_OK });

            this.Controls.Add(this.Spr_Sakuban);
            this.Controls.Add(this.Lay_Joken);
            this.Controls.Add(this.Lay_Button);
            this.Spr_Sakuban.BringToFront();

            this.Btn_Search.Click += new EventHandler(this.Btn_Search_Click);
            this.Btn_OK.Click += new EventHandler(this.Btn_OK_Click);
            this.Btn_Cancel.Click += (s, e) => this.Close();
            this.Spr_Sakuban.CellDoubleClick += new CellClickEventHandler(this.Spr_Sakuban_CellDoubleClick);
            this.AcceptButton = this.Btn_Search;
            this.CancelButton = this.Btn_Cancel;
            this.Name = "GP0002_Dialog";
            this.Text = "作番台帳";
            this.StartPosition = FormStartPosition.CenterParent;
            this.ClientSize = new Size(720, 420);
        }

        private void GP0002_Dialog_Load(object sender, EventArgs e)
        {
            try
            {
                SheetView sheet = this.Spr_Sakuban.ActiveSheet;
                sheet.AutoGenerateColumns = false;
                sheet.OperationMode = OperationMode.SingleSelect;
                sheet.ColumnCount = COLUMNS.Length;
                for (int i = 0; i < COLUMNS.Length; i++)
                {
                    sheet.BindDataColumn(i, COLUMNS[i][0]);
                    sheet.ColumnHeader.Cells[0, i].Text = COLUMNS[i][1];
                    sheet.SetColumnWidth(i, i < 2 ? 90 : 170);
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

        /// <summary>作番・孫番（前方一致）で作番台帳を検索して一覧に出す</summary>
        private void search()
        {
            using (DmsWebRequest req = new DmsWebRequest(this))
            {
                req.WebAPI = WebAPIDefine.ShijishoDialogAPI;
                req.ProcName = this.Text;
                req.SetParams("ProcType", "SAKUBAN_DAICHO");
                req.SetParams("Sakuban", this.Txt_Sakuban.Text.Trim());
                req.SetParams("Magoban", this.Txt_Magoban.Text.Trim());
                if (!req.DoPostAsync(true).Result)
                {
                    return;
                }
                this.sakubanList = req.DeserializeObject<DataTable>("SakubanList") ?? new DataTable();
                // 行が無いと列も来ないので、一覧の列は揃えておく
                foreach (string[] column in COLUMNS)
                {
                    if (!this.sakubanList.Columns.Contains(column[0]))
                    {
                        this.sakubanList.Columns.Add(column[0]);
                    }
                }
            }
            this.Spr_Sakuban.ActiveSheet.DataSource = this.sakubanList;
            this.Btn_OK.Enabled = this.sakubanList != null && this.sakubanList.Rows.Count > 0;
            if (this.Btn_OK.Enabled)
            {
                this.Spr_Sakuban.ActiveSheet.SetActiveCell(0, 0);
            }
        }

        private void Btn_OK_Click(object sender, EventArgs e)
        {
            this.selectRow(this.Spr_Sakuban.ActiveSheet.ActiveRowIndex);
        }

        private void Spr_Sakuban_CellDoubleClick(object sender, CellClickEventArgs e)
        {
            if (!e.ColumnHeader)
            {
                this.selectRow(e.Row);
            }
        }

        /// <summary>一覧の行を選んで閉じる</summary>
        private void selectRow(int row)
        {
            if (this.sakubanList == null || row < 0 || row >= this.sakubanList.Rows.Count)
            {
                return;
            }
            this.selectedRow = this.sakubanList.Rows[row];
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
