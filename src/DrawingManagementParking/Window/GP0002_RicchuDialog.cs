/*
 * Shows order requests found by the text in the Sakuban box and hands the chosen row's fields to
 * the caller through getters. The column table goes to the base class together with two fixed
 * names. The label and text box are passed to InitializeListDialog as the search controls. The two
 * overrides supply each column's width and the search parameter. Each getter passes one key from
 * COLUMNS to getSelectedValue, so a key renamed in COLUMNS must be renamed in its getter too.
 */
using System.Drawing;
using System.Windows.Forms;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Trans;

namespace DrawingManagementParking.Window
{
    /// <summary>
    /// 立注一覧（手配依頼一覧）ダイアログ：取り込む手配依頼を選ぶ（指示書画面の「手配依頼取込」ボタンから開く）。
    /// 作番（前方一致）で手配依頼を検索し、選んだ行の作番・依頼担当・依頼日・営業所コード・売上月・物件名・SEQNO・状態を返す。
    /// </summary>
    public class GP0002_RicchuDialog : GP0002_ListDialogBase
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

        /// <summary>
        /// Created in InitializeComponent and handed to the base as the dialog's search row.
        /// </summary>
        private DmsLabel Lbl_Sakuban;
        private DmsTextBox Txt_Sakuban;

        /// <summary>
        /// The base constructor receives COLUMNS first; the search controls are built only
        /// afterwards, in InitializeComponent.
        /// </summary>
        public GP0002_RicchuDialog() : base(COLUMNS, "RICCHU_LIST", "RicchuList")
        {
            this.InitializeComponent();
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

        /// <summary>
        /// The label and text box must exist before InitializeListDialog is called, because they
        /// are passed into it.
        /// </summary>
        private void InitializeComponent()
        {
            this.Lbl_Sakuban = new DmsLabel { Name = "Lbl_Sakuban", Text = "作番", AutoSize = true, Margin = new Padding(3, 8, 3, 3) };
            this.Txt_Sakuban = new DmsTextBox { Name = "Txt_Sakuban", Width = 120 };
            this.InitializeListDialog("Spr_Ricchu", "取込", this.Lbl_Sakuban, this.Txt_Sakuban);
            this.Name = "GP0002_RicchuDialog";
            this.Text = "立注一覧";
            this.ClientSize = new Size(900, 420);
        }

        /// <summary>物件名は広く、ほかは狭く</summary>
        protected override int GetColumnWidth(int column)
        {
            // column is a position in COLUMNS, so the width is chosen by that entry's key:
            // position 2 is BKNAME and gets 180, every other column gets 90.
            return COLUMNS[column][0] == "BKNAME" ? 180 : 90;
        }

        /// <summary>作番（前方一致）で手配依頼を検索する</summary>
        protected override void SetSearchParams(DmsWebRequest req)
        {
            // Trim drops surrounding spaces, so an input of " 123 " is sent as "123", and an empty
            // box sends an empty string.
            req.SetParams("Sakuban", this.Txt_Sakuban.Text.Trim());
        }
    }
}
