/*
 * Sets up the shared list dialog as the 作番台帳 lookup. It passes the five columns, the process type
 * SAKUBAN_DAICHO and the response list name SakubanList to the base class. It adds 作番 and 孫番 text
 * boxes as search conditions, and their trimmed text goes out as the Sakuban and Magoban
 * parameters. getSakuban and getMagoban read the chosen row, and return an empty string when
 * nothing was chosen.
 */
using System.Drawing;
using System.Windows.Forms;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Trans;

namespace DrawingManagementParking.Window
{
    /// <summary>
    /// 作番台帳ダイアログ：作番台帳から作番・孫番を選ぶ（指示書画面の「作番台帳」ボタン、ShijishoCommonFunc.DispSakubanDaicho から開く）。
    /// 画面の作番・孫番を初期条件に台帳を検索し、選んだ行の作番・孫番を返す。
    /// </summary>
    public class GP0002_Dialog : GP0002_ListDialogBase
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

        private DmsLabel Lbl_Sakuban;
        private DmsTextBox Txt_Sakuban;
        private DmsLabel Lbl_Magoban;
        private DmsTextBox Txt_Magoban;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="preSakuban">画面に入力済みの作番（検索条件の初期値）</param>
        /// <param name="preMagoban">画面に入力済みの孫番（検索条件の初期値）</param>
        public GP0002_Dialog(string preSakuban, string preMagoban) : base(COLUMNS, "SAKUBAN_DAICHO", "SakubanList")
        {
            // The text boxes exist only after InitializeComponent, so they must be filled after
            // this call. The base class searches on Load, when the form is shown, so these
            // prefilled values become the first search's conditions.
            this.InitializeComponent();
            // A null argument becomes an empty box rather than failing.
            this.Txt_Sakuban.Text = preSakuban ?? string.Empty;
            this.Txt_Magoban.Text = preMagoban ?? string.Empty;
        }

        /// <summary>選んだ作番</summary>
        public string getSakuban()
        {
            // Returns an empty string when the dialog closed without choosing a row.
            return this.getSelectedValue("SAKUBAN");
        }

        /// <summary>選んだ孫番</summary>
        public string getMagoban()
        {
            return this.getSelectedValue("MAGOBAN");
        }

        private void InitializeComponent()
        {
            this.Lbl_Sakuban = new DmsLabel { Name = "Lbl_Sakuban", Text = "作番", AutoSize = true, Margin = new Padding(3, 8, 3, 3) };
            this.Txt_Sakuban = new DmsTextBox { Name = "Txt_Sakuban", Width = 120 };
            this.Lbl_Magoban = new DmsLabel { Name = "Lbl_Magoban", Text = "孫番", AutoSize = true, Margin = new Padding(3, 8, 3, 3) };
            this.Txt_Magoban = new DmsTextBox { Name = "Txt_Magoban", Width = 60 };
            this.InitializeListDialog("Spr_Sakuban", "選択", this.Lbl_Sakuban, this.Txt_Sakuban, this.Lbl_Magoban, this.Txt_Magoban);
            this.Name = "GP0002_Dialog";
            this.Text = "作番台帳";
            this.ClientSize = new Size(720, 420);
        }

        /// <summary>作番・孫番は狭く、ほかは広く</summary>
        protected override int GetColumnWidth(int column)
        {
            // Columns 0 and 1 (作番, 孫番) are 90 wide, and every later column is 170. For example,
            // column 2 (型式) gives 170.
            return column < 2 ? 90 : 170;
        }

        /// <summary>作番・孫番（前方一致）で作番台帳を検索する</summary>
        protected override void SetSearchParams(DmsWebRequest req)
        {
            // Surrounding spaces are trimmed, so a box holding " A12 " sends "A12".
            req.SetParams("Sakuban", this.Txt_Sakuban.Text.Trim());
            req.SetParams("Magoban", this.Txt_Magoban.Text.Trim());
        }
    }
}
