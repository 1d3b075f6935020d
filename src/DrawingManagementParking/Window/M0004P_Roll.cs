/*
 * Edits role-by-screen access codes in a grid bound to a copy of the caller's table, so the
 * caller's table changes only if the caller takes the result. Load hides all fixed columns except
 * ROLL_NAME. It gives each screen column a combo box that shows access names but stores their
 * codes. The add and delete buttons change the copy, and each one is followed by hideDeletedRows,
 * which keeps grid row visibility in step with the IS_DEL flags. OK marks changed rows with
 * IS_MOD, accepts changes, publishes the copy through EditedRollPgList and closes; Cancel only
 * closes, so that property stays null. isReadOnly is read only in Load, so it must be set before
 * the form is shown.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DrawingManagementCommon.Error;
using DrawingManagementCommon.Data;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon;
using DrawingManagementCommon.Message;
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;

namespace DrawingManagementParking.Window
{
    /// <summary>
    /// 権限設定ダイアログ：権限ごとの画面別アクセス区分を編集する（ユーザーマスタ画面から開く）。
    /// 表の行が権限、列が画面。追加・削除・変更した権限には IS_ADD / IS_DEL / IS_MOD に "1" を付けて返す。
    /// </summary>
    public class M0004P_Roll : DmsBaseForm
    {
        /// <summary>表の固定列（これより後ろは画面ID）</summary>
        private static readonly string[] FIXED_COLUMNS = { "ROLLID", "ROLL_NAME", "IS_ADD", "IS_MOD", "IS_DEL", "ROLL_ID" };

        /// <summary>
        /// Never edited; used only in OK as the baseline that rows are compared against by ROLLID.
        /// </summary>
        private readonly DataTable originalRollPgList;
        /// <summary>
        /// DataTable.Copy duplicates schema and rows, so every grid edit lands here and not in the
        /// caller's table.
        /// </summary>
        private readonly DataTable editRollPgList;
        private readonly DataTable userList;
        private readonly DataTable accessList;
        /// <summary>
        /// Stays null unless OK completes.
        /// </summary>
        private DataTable editedRollPgList;
        private bool isRead;

        private DmsSpread Spr_Roll;
        private FlowLayoutPanel Lay_Button;
        private DmsButton Btn_AddRoll;
        private DmsButton Btn_DelRoll;
        private DmsButton Btn_OK;
        private DmsButton Btn_Cancel;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="rollPgList">編集中の権限別画面権限（ROLLID, ROLL_NAME, IS_ADD, IS_MOD, IS_DEL, ROLL_ID, 画面IDごとの列）</param>
        /// <param name="userList">ユーザー一覧（ROLLID: 使われている権限は削除できない）</param>
        /// <param name="accessList">アクセス区分の選択肢（ACCESS_KBN, ACCESS_NAME）</param>
        public M0004P_Roll(DataTable rollPgList, DataTable userList, DataTable accessList)
        {
            this.originalRollPgList = rollPgList;
            // The caller's table is kept only for comparison; all edits go to the copy.
            this.editRollPgList = rollPgList.Copy();
            this.userList = userList;
            this.accessList = accessList;
            this.InitializeComponent();
            this.Load += new EventHandler(this.M0004P_Roll_Load);
        }

        /// <summary>照会のみ(true)か編集可(false)か</summary>
        public bool isReadOnly
        {
            // Only the Load handler reads this, so setting it after the form is shown changes
            // neither the column locks nor the buttons.
            set { this.isRead = value; }
        }

        /// <summary>決定した権限別画面権限（取消で閉じたときは null）</summary>
        public DataTable EditedRollPgList
        {
            get { return this.editedRollPgList; }
        }

        private void InitializeComponent()
        {
            this.Spr_Roll = new DmsSpread { Name = "Spr_Roll", Dock = DockStyle.Fill };
            this.Spr_Roll.Sheets.Add(new SheetView { SheetName = "Sheet1" });
            this.Lay_Button = new FlowLayoutPanel { Name = "Lay_Button", Dock = DockStyle.Bottom, AutoSize = true, FlowDirection = FlowDirection.RightToLeft };
            this.Btn_Cancel = new DmsButton { Name = "Btn_Cancel", Text = "キャンセル", Size = new Size(90, 28) };
            this.Btn_OK = new DmsButton { Name = "Btn_OK", Text = "決定", Size = new Size(90, 28) };
            this.Btn_DelRoll = new DmsButton { Name = "Btn_DelRoll", Text = "権限削除", Size = new Size(90, 28) };
            this.Btn_AddRoll = new DmsButton { Name = "Btn_AddRoll", Text = "権限追加", Size = new Size(90, 28) };
            this.Lay_Button.Controls.AddRange(new Control[] { this.Btn_Cancel, this.Btn_OK, this.Btn_DelRoll, this.Btn_AddRoll });
            this.panel.Controls.Add(this.Spr_Roll);
            this.panel.Controls.Add(this.Lay_Button);
            this.Spr_Roll.BringToFront();
            this.Btn_AddRoll.Click += new EventHandler(this.Btn_AddRoll_Click);
            this.Btn_DelRoll.Click += new EventHandler(this.Btn_DelRoll_Click);
            this.Btn_OK.Click += new EventHandler(this.Btn_OK_Click);
            this.Btn_Cancel.Click += (s, e) => this.Close();
            this.Name = "M0004P_Roll";
            this.Text = "権限設定";
            this.StartPosition = FormStartPosition.CenterParent;
            this.ClientSize = new Size(900, 450);
        }

        private void M0004P_Roll_Load(object sender, EventArgs e)
        {
            try
            {
                SheetView sheet = this.Spr_Roll.ActiveSheet;
                sheet.AutoGenerateColumns = false;
                // One grid column per table column, in the same order, so grid column i is table
                // column i.
                sheet.ColumnCount = this.editRollPgList.Columns.Count;
                // Items are the display names and ItemData the matching codes; with
                // EditorValue.ItemData the bound cell stores the code. A single instance is shared
                // by every screen column.
                ComboBoxCellType access = new ComboBoxCellType
                {
                    Items = this.accessList.Rows.Cast<DataRow>().Select(r => r["ACCESS_NAME"].ToString()).ToArray(),
                    ItemData = this.accessList.Rows.Cast<DataRow>().Select(r => r["ACCESS_KBN"].ToString()).ToArray(),
                    EditorValue = EditorValue.ItemData
                };
                for (int i = 0; i < this.editRollPgList.Columns.Count; i++)
                {
                    DataColumn col = this.editRollPgList.Columns[i];
                    sheet.BindDataColumn(i, col.ColumnName);
                    // The fixed columns are recognised by position, so the table must start with
                    // the six FIXED_COLUMNS in that order.
                    if (i < FIXED_COLUMNS.Length)
                    {
                        // All six fixed columns get the same header, but only ROLL_NAME is shown.
                        sheet.Columns[i].Visible = col.ColumnName == "ROLL_NAME";
                        sheet.ColumnHeader.Cells[0, i].Text = "権限名";
                        sheet.SetColumnWidth(i, 140);
                        sheet.Columns[i].Locked = this.isRead;
                        continue;
                    }
                    // A screen column without a caption shows its column name, that is, the screen
                    // ID.
                    sheet.ColumnHeader.Cells[0, i].Text = string.IsNullOrEmpty(col.Caption) ? col.ColumnName : col.Caption;
                    sheet.SetColumnWidth(i, 90);
                    sheet.Columns[i].CellType = access;
                    sheet.Columns[i].Locked = this.isRead;
                }
                sheet.DataSource = this.editRollPgList;
                // Rows that already arrive with IS_DEL "1" are hidden from the start.
                this.hideDeletedRows();
                this.Btn_AddRoll.Enabled = !this.isRead;
                this.Btn_DelRoll.Enabled = !this.isRead;
                this.Btn_OK.Enabled = !this.isRead;
            }
            catch (Exception ex)
            {
                this.ShowException(ex);
            }
        }

        /// <summary>
        /// Relies on grid row i matching table row i. Rows flagged IS_DEL "1" are hidden rather
        /// than removed, so they are still returned to the caller.
        /// </summary>
        private void hideDeletedRows()
        {
            for (int i = 0; i < this.editRollPgList.Rows.Count; i++)
            {
                this.Spr_Roll.ActiveSheet.Rows[i].Visible = !"1".Equals(this.editRollPgList.Rows[i]["IS_DEL"].ToString());
            }
        }

        /// <summary>権限追加：新しい権限ID（R + 3桁の連番）で、どの画面も先頭のアクセス区分の行を足す</summary>
        private void Btn_AddRoll_Click(object sender, EventArgs e)
        {
            try
            {
                // For IDs R001, R007 and X12 the numbers are 1, 7 and 0, so max is 7 and the new
                // ID is R008. An empty table gives 0 through DefaultIfEmpty, so the new ID is
                // R001. Hidden deleted rows still count toward max.
                int max = this.editRollPgList.Rows.Cast<DataRow>()
                    .Select(r => r["ROLLID"].ToString())
                    .Select(id => id.StartsWith("R") && int.TryParse(id.Substring(1), out int n) ? n : 0)
                    .DefaultIfEmpty(0).Max();
                // The "000" format pads to three digits; past 999 the ID just gets longer, for
                // example R1000.
                string rollId = "R" + (max + 1).ToString("000");
                // New roles get the first listed access code for every screen, or "0" when there
                // are no choices.
                string noAccess = this.accessList.Rows.Count > 0 ? this.accessList.Rows[0]["ACCESS_KBN"].ToString() : "0";
                DataRow row = this.editRollPgList.NewRow();
                // Every column, fixed ones included, is filled first; the fixed columns are then
                // overwritten below.
                foreach (DataColumn col in this.editRollPgList.Columns)
                {
                    row[col] = noAccess;
                }
                row["ROLLID"] = rollId;
                row["ROLL_ID"] = rollId;
                // The number is not padded, so ID R008 is named 新しい権限8.
                row["ROLL_NAME"] = "新しい権限" + (max + 1);
                row["IS_ADD"] = "1";
                row["IS_MOD"] = string.Empty;
                row["IS_DEL"] = string.Empty;
                this.editRollPgList.Rows.Add(row);
                this.hideDeletedRows();
            }
            catch (Exception ex)
            {
                this.ShowException(ex);
            }
        }

        /// <summary>権限削除：選んだ権限を削除にする（ユーザーに割り当てている権限は削除できない）</summary>
        private void Btn_DelRoll_Click(object sender, EventArgs e)
        {
            try
            {
                // The first selection range's top row is used; if nothing is selected, the active
                // row is used.
                FarPoint.Win.Spread.Model.CellRange sel = this.Spr_Roll.ActiveSheet.GetSelection(0);
                int index = sel != null ? sel.Row : this.Spr_Roll.ActiveSheet.ActiveRowIndex;
                // Grid row and table row share an index; an out-of-range index does nothing.
                if (index < 0 || index >= this.editRollPgList.Rows.Count)
                {
                    return;
                }
                DataRow row = this.editRollPgList.Rows[index];
                string rollId = row["ROLLID"].ToString();
                // A role held by any user is kept, and EP0058 is shown with the role's name.
                if (this.userList.Rows.Cast<DataRow>().Any(u => u["ROLLID"].ToString() == rollId))
                {
                    DMSMessageBox.ShowMessage("EP0058", row["ROLL_NAME"].ToString());
                    return;
                }
                // A row flagged IS_ADD is removed from the table outright. Any other row only gets
                // IS_DEL "1" and stays, hidden, so the caller can see the deletion.
                if ("1".Equals(row["IS_ADD"].ToString()))
                {
                    this.editRollPgList.Rows.Remove(row);
                }
                else
                {
                    row["IS_DEL"] = "1";
                }
                this.hideDeletedRows();
            }
            catch (Exception ex)
            {
                this.ShowException(ex);
            }
        }

        /// <summary>決定：元と違う権限に IS_MOD を付けて返す</summary>
        private void Btn_OK_Click(object sender, EventArgs e)
        {
            try
            {
                // Added and deleted rows are skipped; they already carry their flag.
                foreach (DataRow row in this.editRollPgList.Rows)
                {
                    if ("1".Equals(row["IS_ADD"].ToString()) || "1".Equals(row["IS_DEL"].ToString()))
                    {
                        continue;
                    }
                    // Rows are matched to the original by ROLLID; a row with no match counts as
                    // changed.
                    DataRow original = this.originalRollPgList.Rows.Cast<DataRow>()
                        .FirstOrDefault(r => r["ROLLID"].ToString() == row["ROLLID"].ToString());
                    // Screen columns and ROLL_NAME are compared as strings, and the other fixed
                    // columns are ignored. For example, if screen column P01 goes from "1" to "2",
                    // the row gets IS_MOD "1". Rows with no difference keep the IS_MOD value they
                    // already had.
                    bool changed = original == null || this.editRollPgList.Columns.Cast<DataColumn>()
                        .Where(c => Array.IndexOf(FIXED_COLUMNS, c.ColumnName) < 0 || c.ColumnName == "ROLL_NAME")
                        .Any(c => row[c.ColumnName].ToString() != original[c.ColumnName].ToString());
                    if (changed)
                    {
                        row["IS_MOD"] = "1";
                    }
                }
                // All row states become Unchanged, so the caller has to read the IS_ADD, IS_MOD
                // and IS_DEL flags rather than RowState.
                this.editRollPgList.AcceptChanges();
                this.editedRollPgList = this.editRollPgList;
                this.Close();
            }
            catch (Exception ex)
            {
                this.ShowException(ex);
            }
        }
    }
}
