/*
 * Shows the chosen drawing records with their current revisions in a spread. On OK, it asks the
 * server to check them out and to raise the revision number for each row left ticked. Control runs
 * from the constructor to Load and loadRecords, which posts ProcType INFO with the cleaned record
 * ids and fills both recordList and the sheet. Btn_Ok_Click then posts ProcType COUNTUP with one
 * RECORD_ID/COUNTUP_FLG row per recordList row. Sheet row r and recordList row r stand for the
 * same record, so the two must keep the same rows in the same order. The caller reads
 * CheckedOutList after the dialog closes with DialogResult.OK.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DrawingManagement.Common;
using DrawingManagementCommon;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.Files;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Lang;
using DrawingManagementCommon.Trans;
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;
using DrawingManagementCommon.Message;

namespace DrawingManagementParking.Window
{
    /// <summary>
    /// 改訂作成（チェックアウトと改訂番号のカウントアップ）。選んだ図番の今の改訂を並べ、
    /// 図番ごとに「改訂する」を選んで実行すると、サーバー（CustomWebAPI.G0017_CheckCountUp）が
    /// 図番をチェックアウトし、改訂するものは改訂番号を一つ上げて前の改訂のファイルを引き継ぐ。
    /// </summary>
    public class G0017P_CheckCountUp : DmsBaseForm
    {
        /// <summary>リクエストパラメータ</summary>
        private enum REQ_PARAMS
        {
            /// <summary>処理種別（INFO / COUNTUP）</summary>
            ProcType,
            /// <summary>対象の図番</summary>
            RECORD_ID_LIST,
            /// <summary>改訂する図番（RECORD_ID, COUNTUP_FLG）</summary>
            CountUpList,
        }

        /// <summary>
        /// Spread column positions. loadRecords sets ColumnCount to 4 to match them, and its lock
        /// loop relies on columns 1 through 3 following one another.
        /// </summary>
        private const int COL_COUNTUP = 0;
        private const int COL_RECORD_NAME = 1;
        private const int COL_KAITEI_NO = 2;
        private const int COL_NEW_KAITEI_NO = 3;

        /// <summary>
        /// Record ids after DelDupOrBlank; this is the list sent in the INFO request.
        /// </summary>
        private readonly string[] recordIds;
        private DmsSpread Spd_Record;
        private DmsButton Btn_Ok;
        private DmsButton Btn_Cancel;

        /// <summary>対象の図番（RECORD_ID, RECORD_NAME, KAITEI_NO）</summary>
        private DataTable recordList = new DataTable();

        /// <summary>チェックアウトした図番（閉じた後に呼び出し元が読む）</summary>
        public List<DmsRecordFile> CheckedOutList { get; private set; } = new List<DmsRecordFile>();

        public G0017P_CheckCountUp(string[] recordIds)
        {
            // A null argument becomes an empty array first, so DelDupOrBlank is never handed null.
            this.recordIds = DmsCommand.DelDupOrBlank(recordIds ?? new string[0]);
            // Must run before the handlers below are attached, because it is what creates Btn_Ok,
            // Btn_Cancel and Spd_Record.
            this.InitializeComponent();
            this.GamenId = DmsCommonConstValue.FormId.G0010;
            this.Load += new EventHandler(this.G0017P_CheckCountUp_Load);
            this.Btn_Ok.Click += new EventHandler(this.Btn_Ok_Click);
            // Cancel only closes; it neither sets DialogResult nor fills CheckedOutList, which
            // stays the empty list it started as.
            this.Btn_Cancel.Click += (s, e) => this.Close();
            this.Spd_Record.ButtonClicked += new EditorNotifyEventHandler(this.Spd_Record_ButtonClicked);
        }

        /// <summary>
        /// Builds the layout in code: the spread fills the base panel, and the buttons flow
        /// right-to-left at the bottom, so Cancel (added first) sits at the right edge with OK to
        /// its left.
        /// </summary>
        private void InitializeComponent()
        {
            this.Spd_Record = new DmsSpread { Name = "Spd_Record", Dock = DockStyle.Fill };
            this.Spd_Record.Sheets.Add(new SheetView());
            var buttons = new FlowLayoutPanel { Name = "Lay_Button", Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            this.Btn_Cancel = new DmsButton { Name = "Btn_Cancel", Width = 100, Text = DmsLanguage.GetText("CANCEL") };
            this.Btn_Ok = new DmsButton { Name = "Btn_Ok", Width = 100, Text = DmsLanguage.GetText(LabelId.LABEL0352) };
            buttons.Controls.Add(this.Btn_Cancel);
            buttons.Controls.Add(this.Btn_Ok);
            this.panel.Controls.Add(this.Spd_Record);
            this.panel.Controls.Add(buttons);
            this.ClientSize = new System.Drawing.Size(520, 320);
            this.Name = "G0017P_CheckCountUp";
            this.StartPosition = FormStartPosition.CenterParent;
        }

        /// <summary>
        /// Any exception while loading is shown and the dialog closes, so the caller gets no OK
        /// result.
        /// </summary>
        private void G0017P_CheckCountUp_Load(object sender, EventArgs e)
        {
            try
            {
                this.SetCustomTitle(DmsLanguage.GetText("G0017"), true, false);
                // loadRecords returns false on a failed request, on a response message that blocks
                // continuing, or when no rows come back; in each case the dialog closes during
                // Load.
                if (!this.loadRecords())
                {
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                ShowException(ex);
                this.Close();
            }
        }

        /// <summary>対象の図番の今の改訂を取得して一覧にする（改訂するの既定は「する」）</summary>
        private bool loadRecords()
        {
            // The request is disposed before the sheet is built; only recordList and the error
            // list are kept from it.
            using (var req = new DmsWebRequest(this))
            {
                req.WebAPI = CustomWebAPI.G0017_CheckCountUp;
                req.ProcName = DmsLanguage.GetText("G0017");
                req.SetParams(REQ_PARAMS.ProcType, "INFO");
                req.SetParams(REQ_PARAMS.RECORD_ID_LIST, this.recordIds);
                // Stops when the post fails or IsCanContinuWithoutError rejects the response
                // message id; the Load handler then closes the form.
                if (!req.DoPostAsync(true).Result || !DmsMessage.IsCanContinuWithoutError(req.ResMessageId))
                {
                    return false;
                }
                this.recordList = req.DeserializeObject<DataTable>("RecordList");
                // Records the server could not handle come back in ErrorRecords and are shown
                // together in one message, while the ones in RecordList still load.
                var errors = req.DeserializeObject<List<DmsRecordFile>>("ErrorRecords");
                if (errors.Count > 0)
                {
                    DMSMessageBox.ShowProccessErrorBulk(DmsLanguage.GetText("G0017"), errors);
                }
            }
            // With every record rejected or none sent, there is nothing to show, and false makes
            // Load close the dialog.
            if (this.recordList.Rows.Count == 0)
            {
                return false;
            }

            SheetView sheet = this.Spd_Record.ActiveSheet;
            sheet.RowHeader.Visible = false;
            sheet.RowCount = this.recordList.Rows.Count;
            sheet.ColumnCount = 4;
            sheet.ColumnHeader.Cells[0, COL_COUNTUP].Text = DmsLanguage.GetText("COUNTUP");
            sheet.ColumnHeader.Cells[0, COL_RECORD_NAME].Text = DmsLanguage.GetText("RECORD_NAME");
            sheet.ColumnHeader.Cells[0, COL_KAITEI_NO].Text = DmsLanguage.GetText("KAITEI_NO");
            sheet.ColumnHeader.Cells[0, COL_NEW_KAITEI_NO].Text = DmsLanguage.GetText("NEW_KAITEI_NO");
            // Only the COUNTUP column gets a checkbox and stays editable; the loop below locks the
            // other three columns.
            sheet.Columns[COL_COUNTUP].CellType = new CheckBoxCellType();
            sheet.SetColumnWidth(COL_COUNTUP, 60);
            sheet.SetColumnWidth(COL_RECORD_NAME, 220);
            for (int c = COL_RECORD_NAME; c <= COL_NEW_KAITEI_NO; c++)
            {
                sheet.Columns[c].Locked = true;
            }
            for (int r = 0; r < this.recordList.Rows.Count; r++)
            {
                DataRow row = this.recordList.Rows[r];
                // Every row starts ticked, so the new number column starts at current + 1, e.g.
                // KAITEI_NO "3" shows "4".
                sheet.Cells[r, COL_COUNTUP].Value = true;
                sheet.Cells[r, COL_RECORD_NAME].Text = row["RECORD_NAME"].ToString();
                sheet.Cells[r, COL_KAITEI_NO].Text = row["KAITEI_NO"].ToString();
                sheet.Cells[r, COL_NEW_KAITEI_NO].Text = NextKaiteiNo(row["KAITEI_NO"].ToString(), true);
            }
            return true;
        }

        /// <summary>
        /// チェックアウト後の改訂番号: 改訂するなら今の改訂番号に 1 を足した番号、しないなら今の改訂番号のまま
        /// </summary>
        public static string NextKaiteiNo(string kaiteiNo, bool isCountUp)
        {
            // Returns the revision number after checkout as text. Input that does not parse as an
            // integer counts as 0, so "" with count-up gives "1" and "A" without count-up gives
            // "0".
            int current;
            if (!int.TryParse(kaiteiNo, out current))
            {
                current = 0;
            }
            return (isCountUp ? current + 1 : current).ToString();
        }

        private void Spd_Record_ButtonClicked(object sender, EditorNotifyEventArgs e)
        {
            // 改訂するの切り替えで、改訂後の番号を表示し直す
            if (e.Column != COL_COUNTUP)
            {
                return;
            }
            SheetView sheet = this.Spd_Record.ActiveSheet;
            // Only the clicked row is recomputed, from the current number shown in that row, so
            // the preview follows each tick change.
            sheet.Cells[e.Row, COL_NEW_KAITEI_NO].Text = NextKaiteiNo(sheet.Cells[e.Row, COL_KAITEI_NO].Text, isChecked(sheet, e.Row));
        }

        private static bool isChecked(SheetView sheet, int row)
        {
            object value = sheet.Cells[row, COL_COUNTUP].Value;
            // The checkbox value may arrive as a bool or as text; text counts as ticked only when
            // it equals "True" ignoring case, and null or anything else counts as unticked.
            return value is bool b ? b : bool.TrueString.Equals(value?.ToString(), StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>実行: 図番をチェックアウトし、改訂するものは改訂番号を上げる</summary>
        private void Btn_Ok_Click(object sender, EventArgs e)
        {
            try
            {
                SheetView sheet = this.Spd_Record.ActiveSheet;
                // Pairs row r's RECORD_ID with the tick in sheet row r: "1" raises the revision,
                // "0" checks the record out at its current number.
                var countUpList = new DataTable();
                countUpList.Columns.Add("RECORD_ID");
                countUpList.Columns.Add("COUNTUP_FLG");
                for (int r = 0; r < this.recordList.Rows.Count; r++)
                {
                    countUpList.Rows.Add(this.recordList.Rows[r]["RECORD_ID"].ToString(), isChecked(sheet, r) ? "1" : "0");
                }
                using (var req = new DmsWebRequest(this))
                {
                    req.WebAPI = CustomWebAPI.G0017_CheckCountUp;
                    req.ProcName = DmsLanguage.GetText("G0017");
                    req.SetParams(REQ_PARAMS.ProcType, "COUNTUP");
                    req.SetParams(REQ_PARAMS.CountUpList, countUpList);
                    if (!req.DoPostAsync(true).Result || !DmsMessage.IsCanContinuWithoutError(req.ResMessageId))
                    {
                        // On failure the dialog stays open so the user can retry or cancel.
                        return;
                    }
                    // CheckedOutList is replaced by the server's Records; rejected records are
                    // reported together from ErrorRecords.
                    this.CheckedOutList = req.DeserializeObject<List<DmsRecordFile>>("Records");
                    var errors = req.DeserializeObject<List<DmsRecordFile>>("ErrorRecords");
                    if (errors.Count > 0)
                    {
                        DMSMessageBox.ShowProccessErrorBulk(DmsLanguage.GetText("G0017"), errors);
                    }
                }
                // Closes with OK only when at least one record was checked out; if none were, the
                // dialog stays open after the error message.
                if (this.CheckedOutList.Count > 0)
                {
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                // Exceptions are shown but the dialog stays open.
                ShowException(ex);
            }
        }
    }
}
