/*
 * Lets the user replace the revision number of several records at once. On Load, loadKaiteiList
 * posts the record IDs as a Search, binds the returned table to the single sheet and leaves only
 * the new-revision column editable; if that post fails the form closes itself. On 登録, Btn_OK_Click
 * reads the values back from kaiteiList, the table bound to the sheet, checks each one with
 * IsValidRevisionNo, keeps only rows whose entry is non-empty and differs from REVISION_NO, and
 * posts them as an Update. KaiteiTable is set only after a successful Update, just before the
 * dialog closes with OK.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DrawingManagementCommon;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.Data;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Trans;
using FarPoint.Win.Spread;
using DrawingManagementCommon.Message;

namespace DrawingManagementParking.Window
{
    /// <summary>
    /// G8012P 改訂情報変更（計画変更番号の変更）ダイアログ。
    /// 選んだレコードの今の改訂番号（REVISION_NO）を一覧にし、新しい改訂番号を入力して登録する。
    /// 登録した行は KaiteiTable（RECORD_ID, CHANGE_REVISION_NO）で呼び出し元の画面に返す（取消・未変更なら null）。
    /// </summary>
    public class G8012P_EditKaiteiNo : DmsBaseForm
    {
        /// <summary>改訂番号の桁数の上限（部品表の変更No と同じ 5 桁）</summary>
        public const int REVISION_NO_MAX_LENGTH = 5;

        /// <summary>一覧の列（X.ToString() が列名）</summary>
        protected enum COLUMNS
        {
            /// <summary>
            /// The position of each member must match the headers array in loadKaiteiList, which is
            /// looked up by the index of the name in Enum.GetNames; moving a member changes which
            /// header each column gets.
            /// </summary>
            RECORD_ID,
            RECORD_NAME,
            KAITEI_NO,
            REVISION_NO,
            CHANGE_REVISION_NO
        }

        /// <summary>[G8012P_EditKaiteiNo] のパラメータ・結果キー</summary>
        protected enum JSON
        {
            /// <summary>
            /// Member names become JSON keys through ToString: RecordIdList and KaiteiList are
            /// sent, while Records and ChangedList are read from the response.
            /// </summary>
            RecordIdList,
            Records,
            KaiteiList,
            ChangedList
        }

        private readonly string[] recordIds;
        private readonly DmsSpread Spd_Kaitei;
        private readonly FlowLayoutPanel Lay_Btn;
        private readonly DmsButton Btn_OK;
        private readonly DmsButton Btn_Cancel;

        /// <summary>表示中の一覧（RECORD_ID, RECORD_NAME, KAITEI_NO, REVISION_NO, CHANGE_REVISION_NO）</summary>
        private DataTable kaiteiList;

        /// <summary>登録した改訂番号（RECORD_ID, CHANGE_REVISION_NO）。登録していなければ null</summary>
        public DataTable KaiteiTable { get; private set; }

        /// <param name="recordIds">対象のレコードID</param>
        public G8012P_EditKaiteiNo(string[] recordIds)
        {
            // A null argument becomes an empty array, so the Search request always carries an
            // array for RecordIdList.
            this.recordIds = recordIds ?? new string[0];
            this.Name = "G8012P_EditKaiteiNo";
            this.SetCustomTitle("改訂情報変更", true, false);
            this.StartPosition = FormStartPosition.CenterParent;
            this.ClientSize = new Size(560, 320);
            this.MinimizeBox = false;

            this.Spd_Kaitei = new DmsSpread { Name = "Spd_Kaitei", Dock = DockStyle.Fill };
            // Gives the spread a sheet, so loadKaiteiList can bind the table through ActiveSheet.
            this.Spd_Kaitei.Sheets.Add(new SheetView());
            this.Btn_OK = new DmsButton { Name = "Btn_OK", Text = "登録", Width = 90 };
            this.Btn_Cancel = new DmsButton { Name = "Btn_Cancel", Text = "キャンセル", Width = 90, DialogResult = DialogResult.Cancel };
            // RightToLeft flow puts Cancel, which is added first, at the right edge and 登録 to its
            // left.
            this.Lay_Btn = new FlowLayoutPanel { Name = "Lay_Btn", Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            this.Lay_Btn.Controls.Add(this.Btn_Cancel);
            this.Lay_Btn.Controls.Add(this.Btn_OK);
            this.panel.Controls.Add(this.Spd_Kaitei);
            this.panel.Controls.Add(this.Lay_Btn);
            this.CancelButton = this.Btn_Cancel;

            this.Btn_OK.Click += new EventHandler(this.Btn_OK_Click);
            this.Load += new EventHandler(this.G8012P_EditKaiteiNo_Load);
        }

        private void G8012P_EditKaiteiNo_Load(object sender, EventArgs e)
        {
            try
            {
                // A false result means the Search post or its message stopped the load; closing
                // here leaves KaiteiTable null for the caller.
                if (!this.loadKaiteiList())
                {
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                this.ShowException(ex);
            }
        }

        /// <summary>
        /// 対象レコードの今の改訂番号を読み込んで一覧に出す
        /// </summary>
        private bool loadKaiteiList()
        {
            using (var req = new DmsWebRequest(this))
            {
                req.WebAPI = WebAPIDefine.G8012P_EditKaiteiNo;
                req.ProcId = ProcDefine.Search;
                req.Language = SystemVariable.ApplicationLanguage;
                req.SetParams(JSON.RecordIdList.ToString(), this.recordIds);
                // Result blocks the UI thread until the post finishes; a failed transport and a
                // message that IsCanContinuWithoutError rejects are both treated as failure.
                if (!req.DoPostAsync(true, "").Result || !DmsMessage.IsCanContinuWithoutError(req.ResMessageId))
                {
                    return false;
                }
                // A missing Records value gives an empty table, which still gets all five columns
                // below, so the sheet always has the editable column.
                this.kaiteiList = req.DeserializeObject<DataTable>(JSON.Records.ToString()) ?? new DataTable();
            }
            // Adds any COLUMNS name the server did not return as an empty string column; for
            // example, a response without CHANGE_REVISION_NO still gets that column for the user
            // to fill.
            foreach (COLUMNS col in Enum.GetValues(typeof(COLUMNS)))
            {
                if (!this.kaiteiList.Columns.Contains(col.ToString()))
                {
                    this.kaiteiList.Columns.Add(col.ToString(), typeof(string));
                }
            }
            this.kaiteiList.AcceptChanges();

            SheetView sheet = this.Spd_Kaitei.ActiveSheet;
            sheet.DataSource = this.kaiteiList;
            string[] headers = { "レコードID", "図面名称", "改訂No", "改訂番号", "新しい改訂番号" };
            // Walks the bound sheet's columns and reads the kaiteiList column at the same index,
            // so this relies on the sheet's column order following the table's.
            for (int i = 0; i < sheet.ColumnCount; i++)
            {
                string field = this.kaiteiList.Columns[i].ColumnName;
                // idx is the name's position in COLUMNS. For example, KAITEI_NO gives 2 and the
                // header 改訂No, while a server column that is not in the enum gives -1, keeps its
                // own name as header and is hidden by the lines below.
                int idx = Array.IndexOf(Enum.GetNames(typeof(COLUMNS)), field);
                sheet.ColumnHeader.Cells[0, i].Text = idx >= 0 ? headers[idx] : field;
                sheet.Columns[i].Locked = field != COLUMNS.CHANGE_REVISION_NO.ToString();
                // RECORD_ID is hidden but stays in the table, because Btn_OK_Click sends it with
                // each changed row.
                sheet.Columns[i].Visible = field != COLUMNS.RECORD_ID.ToString() && idx >= 0;
            }
            return true;
        }

        /// <summary>
        /// 改訂番号の入力規則：空（変更しない）か、半角数字 1～5 桁（0～99999）。
        /// </summary>
        /// <param name="value">入力値</param>
        /// <returns>正しければ true</returns>
        public static bool IsValidRevisionNo(string value)
        {
            // An empty value is valid and means the row is left as it is; Btn_OK_Click skips such
            // rows.
            if (string.IsNullOrEmpty(value))
            {
                return true;
            }
            // Length is checked first, so "123456" fails before its characters are looked at.
            if (value.Length > REVISION_NO_MAX_LENGTH)
            {
                return false;
            }
            foreach (char c in value)
            {
                // Only ASCII 0 to 9 pass: a sign, a decimal point or a full-width digit fails,
                // while leading zeros such as "00012" pass because the length is five.
                if (c < '0' || c > '9')
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 登録：入力を確かめ、今と違う改訂番号を入力した行をサーバーに送る
        /// </summary>
        private void Btn_OK_Click(object sender, EventArgs e)
        {
            try
            {
                this.StatusMessage = "";
                string colName = "新しい改訂番号";
                var changes = new DataTable();
                changes.Columns.Add(TBW_RECORD.RECORD_ID.ToString(), typeof(string));
                changes.Columns.Add(COLUMNS.CHANGE_REVISION_NO.ToString(), typeof(string));

                for (int i = 0; i < this.kaiteiList.Rows.Count; i++)
                {
                    DataRow row = this.kaiteiList.Rows[i];
                    // A cell that was never typed in holds DBNull, whose ToString is empty, so it
                    // counts as no change; surrounding spaces are trimmed before the check.
                    string value = row[COLUMNS.CHANGE_REVISION_NO.ToString()].ToString().Trim();
                    if (!IsValidRevisionNo(value))
                    {
                        // The first bad row stops the whole registration; the active cell moves to
                        // that row's new-revision cell, using the table's column index as the
                        // sheet's.
                        this.Spd_Kaitei.ActiveSheet.SetActiveCell(i, this.kaiteiList.Columns.IndexOf(COLUMNS.CHANGE_REVISION_NO.ToString()));
                        DMSMessageBox.ShowMessage("E0007", colName, "0", "99999", value);
                        return;
                    }
                    // The comparison is on text, so "0012" against a current "12" is sent as a
                    // change.
                    if (value.Length == 0 || value == row[COLUMNS.REVISION_NO.ToString()].ToString())
                    {
                        continue;
                    }
                    changes.Rows.Add(row[COLUMNS.RECORD_ID.ToString()].ToString(), value);
                }

                // When every row is empty or unchanged, nothing is posted and the dialog stays
                // open with a required-input message.
                if (changes.Rows.Count == 0)
                {
                    DMSMessageBox.ShowMessage("E0001", colName);
                    return;
                }

                using (var req = new DmsWebRequest(this))
                {
                    req.WebAPI = WebAPIDefine.G8012P_EditKaiteiNo;
                    req.ProcId = ProcDefine.Update;
                    req.ProcName = "改訂情報変更";
                    req.Language = SystemVariable.ApplicationLanguage;
                    req.SetParams(JSON.KaiteiList.ToString(), changes);
                    // On failure the dialog stays open and KaiteiTable keeps its earlier value.
                    if (!req.DoPostAsync(true, "").Result || !DmsMessage.IsCanContinuWithoutError(req.ResMessageId))
                    {
                        return;
                    }
                    // If the response has no ChangedList, the rows that were sent are returned
                    // instead.
                    this.KaiteiTable = req.DeserializeObject<DataTable>(JSON.ChangedList.ToString()) ?? changes;
                    DMSMessageBox.ShowMessage("I0001", req.ProcName);
                }
                this.DialogResult = DialogResult.OK;
                this.Close();
            }
            catch (Exception ex)
            {
                this.ShowException(ex);
            }
        }
    }
}
