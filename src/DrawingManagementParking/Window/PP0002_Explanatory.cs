/*
 * Shows what the detail colours mean. Load adds four rows, each a colour sample with its
 * explanation, to a two-column table. It also fills a label with the document types treated as
 * parts lists for the current DataKbn. The label stays empty when DataKbn is null or is not a key
 * of BOM_BUNSHO. DataKbn is read only in Load, so it must be set before the form is shown.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.FormControl;

namespace DrawingManagementParking.Window
{
    /// <summary>
    /// 凡例：指示書の明細の色分けの意味を示す（指示書画面の「凡例」ラベル、ShijishoCommonFunc.ShowExplanatory から開く）。
    /// 色は ShijishoCommonFunc.ChangeBackColorMaisaiSpread（行）と入力チェック（セル）が付けるもの。
    /// データ区分（K / R）ごとに、部品表として扱う文書種類（ShijishoCommonFunc.DicBOMJudge）も示す。
    /// </summary>
    public class PP0002_Explanatory : DmsBaseForm
    {
        /// <summary>データ区分ごとの、部品表として扱う文書種類（ShijishoCommonFunc.BOM_VAL_*）</summary>
        private static readonly Dictionary<string, string[]> BOM_BUNSHO = new Dictionary<string, string[]>
        {
            { "K", new[] { "部品表" } },
            { "R", new[] { "(PF)部品表", "(PG)購入仕様書" } },
        };

        /// <summary>
        /// Two columns: an 80-wide sample in a fixed 90 column, and the explanation in an auto-size
        /// column. Rows are added by addHanrei.
        /// </summary>
        private TableLayoutPanel Lay_Hanrei;
        private DmsLabel Lbl_Bom;
        private FlowLayoutPanel Lay_Button;
        private DmsButton Btn_Close;

        public PP0002_Explanatory()
        {
            this.InitializeComponent();
            this.Load += new EventHandler(this.PP0002_Explanatory_Load);
        }

        /// <summary>データ区分（指示書画面の DataKbn: "K" = GP0002A / "R" = GP0002R）</summary>
        public string DataKbn { get; set; }

        /// <summary>
        /// Docking handles controls from the last added back, so Lay_Button takes the bottom first,
        /// then Lay_Hanrei takes the top, and Lbl_Bom sits just below it.
        /// </summary>
        private void InitializeComponent()
        {
            this.Lay_Hanrei = new TableLayoutPanel { Name = "Lay_Hanrei", Dock = DockStyle.Top, AutoSize = true, ColumnCount = 2, Padding = new Padding(8) };
            this.Lay_Hanrei.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 90));
            this.Lay_Hanrei.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
            this.Lbl_Bom = new DmsLabel { Name = "Lbl_Bom", Dock = DockStyle.Top, AutoSize = false, Height = 44, Padding = new Padding(8, 4, 8, 4) };
            this.Lay_Button = new FlowLayoutPanel { Name = "Lay_Button", Dock = DockStyle.Bottom, AutoSize = true, FlowDirection = FlowDirection.RightToLeft };
            this.Btn_Close = new DmsButton { Name = "Btn_Close", Text = "閉じる", Size = new Size(90, 28) };
            this.Lay_Button.Controls.Add(this.Btn_Close);

            this.Controls.Add(this.Lbl_Bom);
            this.Controls.Add(this.Lay_Hanrei);
            this.Controls.Add(this.Lay_Button);

            this.Btn_Close.Click += (s, e) => this.Close();
            this.CancelButton = this.Btn_Close;
            this.Name = "PP0002_Explanatory";
            this.Text = "凡例";
            this.StartPosition = FormStartPosition.CenterParent;
            this.ClientSize = new Size(420, 260);
        }

        private void PP0002_Explanatory_Load(object sender, EventArgs e)
        {
            try
            {
                // Rows appear in the order they are added here.
                this.addHanrei("追加", Color.LightYellow, SystemColors.ControlText, "追加した行（追加欄に「*」）");
                this.addHanrei("削除", Color.Black, Color.White, "削除した行（削除欄に「削除」）");
                this.addHanrei("取消", Color.Pink, SystemColors.ControlText, "手配を取り消した行（取消欄に「取消」）");
                this.addHanrei("エラー", DmsConstColor.ERROR_BACK_COLOR, SystemColors.ControlText, "入力に誤りのあるセル（作業・図番）");

                string[] bom;
                // The null check matters because Dictionary.TryGetValue throws on a null key.
                if (this.DataKbn != null && BOM_BUNSHO.TryGetValue(this.DataKbn, out bom))
                {
                    // For "R" this gives "(PF)部品表、(PG)購入仕様書".
                    this.Lbl_Bom.Text = "部品表として扱う文書種類：" + string.Join("、", bom);
                }
            }
            catch (Exception ex)
            {
                this.ShowException(ex);
            }
        }

        /// <summary>凡例を 1 行足す（色見本と説明）</summary>
        private void addHanrei(string name, Color backColor, Color foreColor, string explanation)
        {
            DmsLabel sample = new DmsLabel
            {
                Text = name,
                BackColor = backColor,
                ForeColor = foreColor,
                BorderStyle = BorderStyle.FixedSingle,
                TextAlign = ContentAlignment.MiddleCenter,
                Size = new Size(80, 24),
                Margin = new Padding(3),
            };
            DmsLabel text = new DmsLabel { Text = explanation, AutoSize = true, Margin = new Padding(3, 8, 3, 3) };
            // The post-increment returns the old count as the new row's index and then grows the
            // table: the first call uses row 0, the second row 1.
            int row = this.Lay_Hanrei.RowCount++;
            // One auto-size style per row, so each row fits its sample and text.
            this.Lay_Hanrei.RowStyles.Add(new RowStyle(SizeType.AutoSize));
            this.Lay_Hanrei.Controls.Add(sample, 0, row);
            this.Lay_Hanrei.Controls.Add(text, 1, row);
        }
    }
}
