/*
 * Sends a request to approve the selected records to a chosen approver, built on
 * RecordRequestBaseForm, which supplies recordIds, targetList, PreCheckRequest and PostTargets.
 * The caller builds the dialog with record IDs, then calls PreArgsCheck and PreCheck before
 * showing it. PreCheck fills approverList, and the Load handler binds that table to the approver
 * combo, so skipping PreCheck leaves the combo bound to the empty table created with the field. On
 * the request button, the approver and the comment go out as a SHINSEI post, and the records it
 * returns are kept in RequestedList for the caller.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using DrawingManagement.Common;
using DrawingManagementCommon;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.Files;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Lang;

namespace DrawingManagement.Window
{
    /// <summary>
    /// 申請ダイアログ（基底）。選んだ図番の承認を、選んだ承認者に申請する。
    /// 開く前に呼び出し元が PreArgsCheck（図番が選ばれているか）と PreCheck（申請できるかをサーバーに問う）を呼び、
    /// PreMessageId / PreMessageArgs / PreErrorList を見て開くかを決める。
    /// サーバーとは CustomWebAPI.Shinsei（ProcType: CHECK / SHINSEI）でやり取りする。
    /// </summary>
    public class G0007_Shinsei : RecordRequestBaseForm
    {
        /// <summary>承認者の候補（USERID, USERNAME）</summary>
        protected DataTable approverList = new DataTable();

        protected ListBox Lst_Target;
        protected DmsComboBox Cmb_Approver;
        protected DmsTextBox Txt_Comment;
        protected DmsButton Btn_Shinsei;
        protected DmsButton Btn_Cancel;

        /// <summary>申請した図番（閉じた後に呼び出し元が読む）</summary>
        public List<DmsRecordFile> RequestedList { get; protected set; } = new List<DmsRecordFile>();

        /// <summary>
        /// InitializeComponent must run before the handlers are attached, because the buttons are
        /// only created there and attaching to a null field would throw.
        /// </summary>
        public G0007_Shinsei(string[] recordIds) : base(recordIds)
        {
            this.InitializeComponent();
            this.Load += new EventHandler(this.G0007_Shinsei_Load);
            this.Btn_Shinsei.Click += new EventHandler(this.Btn_Shinsei_Click);
            this.Btn_Cancel.Click += (s, e) => this.Close();
        }

        /// <summary>
        /// Builds the layout in code: label and control pairs in a two-column table that fills the
        /// form, and a button bar docked below, both added to the base panel; with RightToLeft
        /// flow, Btn_Cancel, added first, ends up rightmost.
        /// </summary>
        private void InitializeComponent()
        {
            var layout = new TableLayoutPanel { Name = "Lay_Screen", Dock = DockStyle.Fill, ColumnCount = 2, RowCount = 3, Padding = new Padding(8) };
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 90F));
            layout.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            layout.RowStyles.Add(new RowStyle(SizeType.Percent, 60F));
            layout.RowStyles.Add(new RowStyle(SizeType.Absolute, 30F));
            layout.RowStyles.Add(new RowStyle(SizeType.Percent, 40F));
            this.Lst_Target = new ListBox { Name = "Lst_Target", Dock = DockStyle.Fill };
            this.Cmb_Approver = new DmsComboBox { Name = "Cmb_Approver", Dock = DockStyle.Fill, DropDownStyle = ComboBoxStyle.DropDownList };
            this.Txt_Comment = new DmsTextBox { Name = "Txt_Comment", Dock = DockStyle.Fill, Multiline = true };
            layout.Controls.Add(new DmsLabel { Text = DmsLanguage.GetText(LabelId.REQUEST), AutoSize = true }, 0, 0);
            layout.Controls.Add(this.Lst_Target, 1, 0);
            layout.Controls.Add(new DmsLabel { Text = DmsLanguage.GetText("SHONIN_USER"), AutoSize = true }, 0, 1);
            layout.Controls.Add(this.Cmb_Approver, 1, 1);
            layout.Controls.Add(new DmsLabel { Text = DmsLanguage.GetText("COMMENT"), AutoSize = true }, 0, 2);
            layout.Controls.Add(this.Txt_Comment, 1, 2);

            var buttons = new FlowLayoutPanel { Name = "Lay_Button", Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            this.Btn_Cancel = new DmsButton { Name = "Btn_Cancel", Width = 100, Text = DmsLanguage.GetText("CANCEL") };
            this.Btn_Shinsei = new DmsButton { Name = "Btn_Shinsei", Width = 100, Text = DmsLanguage.GetText(LabelId.REQUEST) };
            buttons.Controls.Add(this.Btn_Cancel);
            buttons.Controls.Add(this.Btn_Shinsei);

            this.panel.Controls.Add(layout);
            this.panel.Controls.Add(buttons);
            this.ClientSize = new System.Drawing.Size(480, 360);
            this.Name = "G0007_Shinsei";
            this.StartPosition = FormStartPosition.CenterParent;
        }

        /// <summary>
        /// 図番が選ばれているか
        /// </summary>
        public bool PreArgsCheck()
        {
            // An empty recordIds array means nothing was selected.
            return this.recordIds.Length > 0;
        }

        /// <summary>
        /// 申請できるかをサーバーに問う。申請できる図番・承認者の候補を受け取り、
        /// 問題があれば PreMessageId（E0101: 申請の権限が無い、E0060: ロック中の図番を除いた）と PreErrorList に入れる
        /// </summary>
        public void PreCheck()
        {
            // The callback runs on the pre-check response and keeps only the ApproverList table
            // from it.
            this.PreCheckRequest(req => this.approverList = req.DeserializeObject<DataTable>("ApproverList"));
        }

        protected override WebAPIDefine RequestWebAPI
        {
            get { return CustomWebAPI.Shinsei; }
        }

        protected override string RequestProcName
        {
            get { return DmsLanguage.GetText(LabelId.REQUEST); }
        }

        private void G0007_Shinsei_Load(object sender, EventArgs e)
        {
            try
            {
                this.SetCustomTitle(DmsLanguage.GetText(LabelId.REQUEST), true, false);
                this.Lst_Target.Items.Clear();
                foreach (DmsRecordFile record in this.targetList)
                {
                    this.Lst_Target.Items.Add(DmsCommand.GetRecordDispName(record));
                }
                this.Cmb_Approver.FirstBlank = true;
                this.Cmb_Approver.setDataTable(this.approverList, "USERNAME", "USERID");
                // Requesting is disabled when targetList holds no records, while the cancel button
                // stays usable.
                this.Btn_Shinsei.Enabled = this.targetList.Count > 0;
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>申請する: 承認者を選んでいなければエラー。申請できた図番を RequestedList に入れて閉じる</summary>
        protected virtual void Btn_Shinsei_Click(object sender, EventArgs e)
        {
            try
            {
                // Clears the highlight from an earlier failed attempt, so it shows only while the
                // approver is still missing.
                this.Cmb_Approver.ResetErrorColor();
                // A null SelectedValue becomes an empty string, so one whitespace test covers both
                // no selection and a blank entry.
                string approver = this.Cmb_Approver.SelectedValue?.ToString() ?? "";
                if (string.IsNullOrWhiteSpace(approver))
                {
                    this.Cmb_Approver.SetErrorColor();
                    DMSMessageBox.ShowMessage("E0002", DmsLanguage.GetText("SHONIN_USER"));
                    return;
                }
                var requested = this.PostTargets("SHINSEI", req =>
                {
                    req.SetParams(REQ_PARAMS.SHONIN_USER_ID, approver);
                    req.SetParams(REQ_PARAMS.COMMENT, this.Txt_Comment.Text);
                });
                // A null result means the post did not succeed; the dialog stays open and
                // RequestedList keeps its earlier value.
                if (requested == null)
                {
                    return;
                }
                this.RequestedList = requested;
                // If the server accepted none of the records, RequestedList is now empty and the
                // dialog stays open without a DialogResult.
                if (this.RequestedList.Count > 0)
                {
                    this.DialogResult = DialogResult.OK;
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }
    }
}
