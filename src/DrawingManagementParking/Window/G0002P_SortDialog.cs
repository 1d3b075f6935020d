/*
 * Builds a fixed-size dialog that lets the user choose ascending or descending order for one
 * column and hands the choice back through StrSort. The constructor seeds StrSort from
 * isAscending, and only the OK handler overwrites it from the radio buttons. So after Cancel or
 * the close box it still holds the initial order, and callers tell the two cases apart by the
 * dialog result.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DrawingManagementCommon.FormControl;

namespace DrawingManagementParking.Window
{
    /// <summary>
    /// 並び替えダイアログ：検索結果の 1 列を昇順・降順のどちらで並べるかを選ぶ。
    /// OK で閉じたとき、選んだ並び順を StrSort（"ASC" / "DESC"：サーバーの OrderBy にそのまま渡す）に持つ。
    /// </summary>
    public class G0002P_SortDialog : DmsBaseForm
    {
        /// <summary>昇順（OrderBy の値）</summary>
        public const string SORT_ASC = "ASC";
        /// <summary>降順（OrderBy の値）</summary>
        public const string SORT_DESC = "DESC";

        private readonly DmsLabel Lbl_Column;
        private readonly DmsRadioButton Rdb_Asc;
        private readonly DmsRadioButton Rdb_Desc;
        private readonly DmsButton Btn_OK;
        private readonly DmsButton Btn_Cancel;

        /// <summary>選んだ並び順（"ASC" / "DESC"）</summary>
        public string StrSort { get; private set; }

        /// <param name="columnLabel">並び替える列の見出し</param>
        /// <param name="isAscending">初めに昇順を選んでおくか（false なら降順）</param>
        public G0002P_SortDialog(string columnLabel, bool isAscending)
        {
            this.Name = "G0002P_SortDialog";
            this.Text = "並び替え";
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.ClientSize = new Size(300, 170);

            // Seeded here so StrSort is never null, even if the dialog is closed without pressing
            // OK.
            this.StrSort = isAscending ? SORT_ASC : SORT_DESC;

            this.Lbl_Column = new DmsLabel { Name = "Lbl_Column", Text = columnLabel, Location = new Point(20, 14), Size = new Size(260, 20) };
            // The two radio buttons start in opposite states, so exactly one is checked when the
            // dialog opens.
            this.Rdb_Asc = new DmsRadioButton { Name = "Rdb_Asc", Text = "昇順", Location = new Point(30, 44), Size = new Size(120, 22), Checked = isAscending, TabIndex = 0 };
            this.Rdb_Desc = new DmsRadioButton { Name = "Rdb_Desc", Text = "降順", Location = new Point(30, 72), Size = new Size(120, 22), Checked = !isAscending, TabIndex = 1 };
            this.Btn_OK = new DmsButton { Name = "Btn_OK", Text = "OK", Location = new Point(100, 108), Size = new Size(85, 28), TabIndex = 2 };
            // Carrying DialogResult.Cancel lets this button close the dialog with no click
            // handler, leaving StrSort at its seeded value.
            this.Btn_Cancel = new DmsButton { Name = "Btn_Cancel", Text = "キャンセル", Location = new Point(195, 108), Size = new Size(85, 28), TabIndex = 3, DialogResult = DialogResult.Cancel };
            this.Btn_OK.Click += new EventHandler(this.Btn_OK_Click);

            // Controls go into the panel inherited from DmsBaseForm rather than directly onto the
            // form.
            this.panel.Controls.Add(this.Lbl_Column);
            this.panel.Controls.Add(this.Rdb_Asc);
            this.panel.Controls.Add(this.Rdb_Desc);
            this.panel.Controls.Add(this.Btn_OK);
            this.panel.Controls.Add(this.Btn_Cancel);
            // Enter runs Btn_OK_Click and Escape acts as Btn_Cancel.
            this.AcceptButton = this.Btn_OK;
            this.CancelButton = this.Btn_Cancel;
        }

        private void Btn_OK_Click(object sender, EventArgs e)
        {
            // Only Rdb_Desc is tested, so anything other than a checked 降順 gives "ASC"; e.g.
            // opened with isAscending false, the user picks 昇順 and OK gives "ASC".
            this.StrSort = this.Rdb_Desc.Checked ? SORT_DESC : SORT_ASC;
            this.DialogResult = DialogResult.OK;
            this.Close();
        }
    }
}
