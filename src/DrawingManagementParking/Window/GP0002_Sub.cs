/*
 * Shows, read-only, the rows whose attribute revision changed, bound directly to the DataTable
 * given to the constructor. The constructor stores the table, builds the controls and sets the
 * number label, then leaves grid setup to Load. Show registers the window as a child of a
 * DmsBaseForm owner through ShowForm. OnFormClosed takes it off that owner's ChildWindows again.
 * The removal is queued with BeginInvoke when possible, so an owner that is looping over
 * ChildWindows and closing each one is not changed during that loop.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DrawingManagementCommon.FormControl;
using FarPoint.Win.Spread;

namespace DrawingManagementParking.Window
{
    /// <summary>
    /// 改訂差異一覧：指示書の明細のうち、図番の属性改訂が指示書の記録から変わったものを示す（モードレス）。
    /// 指示書画面（ShijishoCommonFunc.ShowKaiteiChangeList）が、読み込み時・チェックイン前に開く。
    /// 開くたびに前の一覧は閉じられる（呼び出し元が owner の子画面から探して閉じる）。
    /// </summary>
    public class GP0002_Sub : DmsBaseForm
    {
        /// <summary>一覧の列（ShijishoCommonFunc.COLUMNS_KAITEI_CHANGE）と見出し</summary>
        private static readonly string[][] COLUMNS =
        {
            new[] { "KOUBAN", "項番" },
            new[] { "ZUBAN", "図番" },
            new[] { "ZOKUSEI_KAITEI", "属性改訂" },
            new[] { "SHONIN_DATE", "承認日" },
        };

        /// <summary>
        /// Holds the caller's table itself; the grid's DataSource is set to this same object.
        /// </summary>
        private readonly DataTable kaiteiMeisai;

        private DmsLabel Lbl_ShijishoNo;
        private DmsSpread Spr_KaiteiChange;
        private FlowLayoutPanel Lay_Button;
        private DmsButton Btn_Close;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="shijishoNo">指示書番号</param>
        /// <param name="kaiteiMeisai">改訂の変わった明細（KOUBAN, ZUBAN, ZOKUSEI_KAITEI, SHONIN_DATE）</param>
        public GP0002_Sub(string shijishoNo, DataTable kaiteiMeisai)
        {
            // Stored before InitializeComponent and Load, because the Load handler binds this
            // table to the grid.
            this.kaiteiMeisai = kaiteiMeisai;
            this.InitializeComponent();
            this.Lbl_ShijishoNo.Text = "指示書番号：" + shijishoNo;
            // Columns and data are set up in Load, not here, so they are applied when the form is
            // first shown.
            this.Load += new EventHandler(this.GP0002_Sub_Load);
        }

        /// <summary>
        /// 一覧を開いた画面の子画面としてモードレスで表示する（次に開くとき、呼び出し元が子画面から探して閉じる）
        /// </summary>
        public new void Show(IWin32Window owner)
        {
            // Only a DmsBaseForm owner has a ChildWindows list; any other owner falls back to a
            // plain modeless Show, with no child tracking.
            if (owner is DmsBaseForm ownerForm)
            {
                this.ShowForm(ownerForm);
            }
            else
            {
                base.Show(owner);
            }
        }

        /// <summary>
        /// 閉じたら開いた画面の子画面から外す。呼び出し元は子画面の一覧を回しながら閉じるので、外すのは今の処理の後にする。
        /// </summary>
        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // The owner is kept in a local and the property cleared before base processing, so the
            // removal below still knows which owner to use.
            DmsBaseForm ownerForm = this.OwnerForm;
            this.OwnerForm = null;
            base.OnFormClosed(e);
            if (ownerForm == null)
            {
                return;
            }
            // BeginInvoke needs a live window handle, so an owner without one, or a disposed
            // owner, is updated at once instead of being queued.
            if (ownerForm.IsHandleCreated && !ownerForm.IsDisposed)
            {
                ownerForm.BeginInvoke(new Action(() => ownerForm.ChildWindows.Remove(this)));
            }
            else
            {
                ownerForm.ChildWindows.Remove(this);
            }
        }

        /// <summary>
        /// The grid is added first, then brought to the front, so its Fill docking takes only the
        /// space left by the top label and the bottom button row.
        /// </summary>
        private void InitializeComponent()
        {
            this.Lbl_ShijishoNo = new DmsLabel { Name = "Lbl_ShijishoNo", Dock = DockStyle.Top, Height = 24, TextAlign = ContentAlignment.MiddleLeft };
            this.Spr_KaiteiChange = new DmsSpread { Name = "Spr_KaiteiChange", Dock = DockStyle.Fill };
            this.Spr_KaiteiChange.Sheets.Add(new SheetView { SheetName = "Sheet1" });
            this.Lay_Button = new FlowLayoutPanel { Name = "Lay_Button", Dock = DockStyle.Bottom, AutoSize = true, FlowDirection = FlowDirection.RightToLeft };
            this.Btn_Close = new DmsButton { Name = "Btn_Close", Text = "閉じる", Size = new Size(90, 28) };
            this.Lay_Button.Controls.Add(this.Btn_Close);

            this.Controls.Add(this.Spr_KaiteiChange);
            this.Controls.Add(this.Lbl_ShijishoNo);
            this.Controls.Add(this.Lay_Button);
            this.Spr_KaiteiChange.BringToFront();

            this.Btn_Close.Click += (s, e) => this.Close();
            this.CancelButton = this.Btn_Close;
            this.Name = "GP0002_Sub";
            this.Text = "改訂差異一覧";
            this.StartPosition = FormStartPosition.CenterParent;
            this.ClientSize = new Size(520, 320);
        }

        /// <summary>
        /// Builds exactly the four COLUMNS columns, each bound by name, and only then attaches the
        /// table.
        /// </summary>
        private void GP0002_Sub_Load(object sender, EventArgs e)
        {
            try
            {
                SheetView sheet = this.Spr_KaiteiChange.ActiveSheet;
                // With generation off, any extra columns in the table stay hidden and only the
                // four named ones are shown.
                sheet.AutoGenerateColumns = false;
                sheet.OperationMode = OperationMode.ReadOnly;
                sheet.ColumnCount = COLUMNS.Length;
                for (int i = 0; i < COLUMNS.Length; i++)
                {
                    sheet.BindDataColumn(i, COLUMNS[i][0]);
                    sheet.ColumnHeader.Cells[0, i].Text = COLUMNS[i][1];
                    // ZUBAN gets 180 and the other three get 90.
                    sheet.SetColumnWidth(i, COLUMNS[i][0] == "ZUBAN" ? 180 : 90);
                    sheet.Columns[i].Locked = true;
                }
                sheet.DataSource = this.kaiteiMeisai;
            }
            catch (Exception ex)
            {
                // A failure is shown to the user and the window stays open, possibly with an
                // incomplete grid.
                this.ShowException(ex);
            }
        }
    }
}
