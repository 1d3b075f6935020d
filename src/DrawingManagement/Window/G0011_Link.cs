/*
 * Shows and edits the child links of one parent record, and every load, add and delete goes
 * through postLink. postLink posts a ProcType with pRecordId (plus the child IDs for add and
 * delete), then rebuilds the grid and the parent-name label from the response. The grid is never
 * changed locally: after any successful call it holds exactly the list the server returned.
 * pRecordId must be set before the form loads, because the first LIST call sends it; if that call
 * fails, the form closes itself.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using FarPoint.Win.Spread;
using Newtonsoft.Json;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Lang;
using DrawingManagementCommon.Trans;

namespace DrawingManagement.Window
{
    /// <summary>
    /// G0011 リンク設定：記録（pRecordId）の下にリンクする記録（子）を一覧し、記録IDで追加・選択して削除する。
    /// リンクは正展開（G0009）・逆展開（G0010）がたどる親子の関係。WebAPI G0011_Link（ProcType LIST / ADD / DELETE）。
    /// </summary>
    public class G0011_Link : DmsBaseForm
    {
        /// <summary>
        /// ProcType values passed to postLink: LIST only reads, while ADD and DELETE also send
        /// ChildIds.
        /// </summary>
        private const string PROC_LIST = "LIST";
        private const string PROC_ADD = "ADD";
        private const string PROC_DELETE = "DELETE";

        /// <summary>
        /// Grid column indexes. Btn_Delete_Click reads IDs back from COL_RECORD_ID, so this must
        /// stay the column postLink fills with RECORD_ID.
        /// </summary>
        private const int COL_RECORD_ID = 0;
        private const int COL_RECORD_NAME = 1;

        private DmsLabel Lbl_RecordName;
        private DmsSpread Spr_Link;
        private DmsLabel Lbl_ChildId;
        private DmsTextBox Txt_ChildId;
        private DmsButton Btn_Add;
        private DmsButton Btn_Delete;

        /// <summary>リンク元（親）の記録ID</summary>
        public string pRecordId { get; set; }

        public G0011_Link()
        {
            this.GamenId = DmsCommonConstValue.FormId.Dialog_Link;
            this.Name = "G0011_Link";
            this.SuspendLayout();

            this.Lbl_RecordName = new DmsLabel { Name = "Lbl_RecordName", AutoSize = true, Dock = DockStyle.Top, Padding = new Padding(3) };
            this.Spr_Link = new DmsSpread { Name = "Spr_Link", Dock = DockStyle.Fill };
            this.Spr_Link.Sheets.Add(new SheetView());
            var sheet = this.Spr_Link.ActiveSheet;
            // ExtendedSelect lets the user pick several rows with Ctrl or Shift, so one Delete can
            // remove several links.
            sheet.OperationMode = OperationMode.ExtendedSelect;
            sheet.ColumnCount = 2;
            sheet.RowCount = 0;
            sheet.ColumnHeader.Cells[0, COL_RECORD_ID].Text = DmsLanguage.GetText("RECORD_ID");
            sheet.ColumnHeader.Cells[0, COL_RECORD_NAME].Text = DmsLanguage.GetText("RECORD_NAME");
            sheet.Columns[COL_RECORD_ID].Width = 120;
            sheet.Columns[COL_RECORD_NAME].Width = 300;
            // Both columns are locked, so the grid is display-only and changes go only through Add
            // and Delete.
            sheet.Columns[COL_RECORD_ID].Locked = true;
            sheet.Columns[COL_RECORD_NAME].Locked = true;

            this.Lbl_ChildId = new DmsLabel { Name = "Lbl_ChildId", AutoSize = true, Margin = new Padding(3, 8, 3, 3), LabelTypeId = LabelId.TENKAI_LINK_CHILD_ID };
            this.Txt_ChildId = new DmsTextBox { Name = "Txt_ChildId", Width = 160 };
            this.Btn_Add = new DmsButton { Name = "Btn_Add", AutoSize = true, Text = DmsLanguage.GetText(LabelId.TENKAI_LINK_ADD) };
            this.Btn_Delete = new DmsButton { Name = "Btn_Delete", AutoSize = true, Text = DmsLanguage.GetText(LabelId.TENKAI_LINK_DELETE) };
            this.Btn_Add.Click += new EventHandler(this.Btn_Add_Click);
            this.Btn_Delete.Click += new EventHandler(this.Btn_Delete_Click);
            var buttons = new FlowLayoutPanel { Name = "Pnl_Buttons", Dock = DockStyle.Bottom, AutoSize = true, WrapContents = false };
            buttons.Controls.AddRange(new Control[] { this.Lbl_ChildId, this.Txt_ChildId, this.Btn_Add, this.Btn_Delete });

            this.panel.Controls.Add(this.Spr_Link);
            this.panel.Controls.Add(buttons);
            this.panel.Controls.Add(this.Lbl_RecordName);
            // Docking is laid out from the back of the z-order, so bringing the Fill grid to the
            // front docks it last and it takes only the space left by the top label and the bottom
            // button strip.
            this.Spr_Link.BringToFront();

            this.ClientSize = new System.Drawing.Size(480, 320);
            this.Load += new EventHandler(this.G0011_Link_Load);
            this.ResumeLayout(false);
        }

        private void G0011_Link_Load(object sender, EventArgs e)
        {
            try
            {
                this.SetFormTitle(this.GamenId);
                // The first LIST fills the grid. On failure, Close is queued with BeginInvoke so
                // it runs after Load has finished rather than inside it.
                if (!this.postLink(PROC_LIST, null))
                {
                    this.BeginInvoke(new Action(this.Close));
                }
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        /// 「追加」：入力した記録IDの記録を子としてリンクする
        /// </summary>
        private void Btn_Add_Click(object sender, EventArgs e)
        {
            try
            {
                // The ID is trimmed, and blank input returns without a request.
                var childId = this.Txt_ChildId.Text.Trim();
                if (string.IsNullOrEmpty(childId)) return;
                if (this.postLink(PROC_ADD, new[] { childId }))
                {
                    // The box is cleared only when the add succeeded, so a rejected ID stays in
                    // place for correction.
                    this.Txt_ChildId.Text = string.Empty;
                }
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        /// 「削除」：選択した行のリンクを外す
        /// </summary>
        private void Btn_Delete_Click(object sender, EventArgs e)
        {
            try
            {
                var sheet = this.Spr_Link.ActiveSheet;
                var ids = new List<string>();
                // Each row of each selected range is collected. Example: rows 1–2 and row 4
                // selected give ranges (Row 1, RowCount 2) and (Row 4, RowCount 1), so the IDs
                // from rows 1, 2 and 4 are sent. The bounds check skips any row index a range
                // reports outside 0 to RowCount-1.
                foreach (var range in sheet.GetSelections())
                {
                    for (int i = 0; i < range.RowCount; i++)
                    {
                        int row = range.Row + i;
                        if (row >= 0 && row < sheet.RowCount)
                        {
                            ids.Add(sheet.Cells[row, COL_RECORD_ID].Text);
                        }
                    }
                }
                // With no rows selected, no request is sent.
                if (ids.Count == 0) return;
                this.postLink(PROC_DELETE, ids.ToArray());
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        /// リンクの処理をサーバーに送り、応答のリンク元の名前と子の一覧（LinkList）を画面に出す
        /// </summary>
        /// <param name="procType">LIST / ADD / DELETE</param>
        /// <param name="childIds">追加・削除する子の記録ID</param>
        /// <returns>処理できたか</returns>
        private bool postLink(string procType, string[] childIds)
        {
            using (var req = new DmsWebRequest(this))
            {
                req.WebAPI = WebAPIDefine.G0011_Link;
                req.ProcName = DmsLanguage.GetText(LabelId.TENKAI_LINK);
                req.SetParams("ProcType", procType);
                req.SetParams("RecordId", this.pRecordId);
                if (childIds != null)
                {
                    req.SetParams("ChildIds", childIds);
                }
                // Failure means a failed post or any non-blank ResMessageId. Either way the grid
                // and label keep their old contents and false is returned.
                if (!req.DoPostAsync().Result || !string.IsNullOrWhiteSpace(req.ResMessageId)) return false;

                // If RecordName is absent, the null-conditional sets the label text to null, which
                // shows as empty.
                this.Lbl_RecordName.Text = req.ResJson["RecordName"]?.ToString();
                // LinkList is a JSON array of rows, read into a DataTable whose rows must carry
                // RECORD_ID and RECORD_NAME.
                var list = JsonConvert.DeserializeObject<DataTable>(req.ResJson["LinkList"].ToString());
                var sheet = this.Spr_Link.ActiveSheet;
                // Setting RowCount to 0 first drops every old row, so no value from the previous
                // list survives when the sheet is resized to the new count.
                sheet.RowCount = 0;
                sheet.RowCount = list.Rows.Count;
                for (int i = 0; i < list.Rows.Count; i++)
                {
                    sheet.Cells[i, COL_RECORD_ID].Value = list.Rows[i]["RECORD_ID"].ToString();
                    sheet.Cells[i, COL_RECORD_NAME].Value = list.Rows[i]["RECORD_NAME"].ToString();
                }
                return true;
            }
        }
    }
}
