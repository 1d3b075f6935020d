/*
 * Dialog that approves selected records directly through the SelfApproval Web API. The caller runs
 * PreCheck first, which has the base class ask the server which records can be approved. Load then
 * lists those targets by display name. The approve button posts them with an APPROVE request
 * together with the comment text and keeps the approved records in ApprovedList. The dialog closes
 * with DialogResult.OK only when at least one record was approved.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DrawingManagement.Common;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.Files;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Lang;

namespace DrawingManagement.Window
{
    /// <summary>
    /// 自分で承認（自動承認）ダイアログ。選んだ図番を、申請を経ずに自分で承認する。
    /// 開く前に呼び出し元が PreCheck を呼び、PreMessageId / PreMessageArgs / PreErrorList を見て開くかを決める。
    /// サーバーとは CustomWebAPI.SelfApproval（ProcType: CHECK / APPROVE）でやり取りする。
    /// </summary>
    public class G0002_DialogSelfApproval : RecordRequestBaseForm
    {
        private ListBox Lst_Target;
        private DmsTextBox Txt_Comment;
        private DmsButton Btn_Approve;
        private DmsButton Btn_Cancel;

        /// <summary>承認した図番（閉じた後に呼び出し元が読む）</summary>
        public List<DmsRecordFile> ApprovedList { get; private set; } = new List<DmsRecordFile>();

        public G0002_DialogSelfApproval(string[] recordIds) : base(recordIds)
        {
            // The comment box and the button bar are added after the list, so they dock to the
            // bottom first, with the bar lowest, and the list fills the space that remains.
            this.Lst_Target = new ListBox { Name = "Lst_Target", Dock = DockStyle.Fill };
            this.Txt_Comment = new DmsTextBox { Name = "Txt_Comment", Dock = DockStyle.Bottom, Multiline = true, Height = 80 };
            var buttons = new FlowLayoutPanel { Name = "Lay_Button", Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            this.Btn_Cancel = new DmsButton { Name = "Btn_Cancel", Width = 100, Text = DmsLanguage.GetText("CANCEL") };
            this.Btn_Approve = new DmsButton { Name = "Btn_Approve", Width = 100, Text = DmsLanguage.GetText(LabelId.L0725) };
            buttons.Controls.Add(this.Btn_Cancel);
            buttons.Controls.Add(this.Btn_Approve);
            this.panel.Controls.Add(this.Lst_Target);
            this.panel.Controls.Add(this.Txt_Comment);
            this.panel.Controls.Add(buttons);
            this.ClientSize = new System.Drawing.Size(420, 320);
            this.Name = "G0002_DialogSelfApproval";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Load += (s, e) =>
            {
                this.SetCustomTitle(DmsLanguage.GetText(LabelId.L0725), true, false);
                // Items come from targetList as the base class left it after PreCheck, shown
                // through DmsCommand.GetRecordDispName; the cast to object matches AddRange's
                // object array.
                this.Lst_Target.Items.AddRange(this.targetList.Select(t => (object)DmsCommand.GetRecordDispName(t)).ToArray());
            };
            this.Btn_Approve.Click += new EventHandler(this.Btn_Approve_Click);
            this.Btn_Cancel.Click += (s, e) => this.Close();
        }

        /// <summary>
        /// 承認できるかをサーバーに問う。承認できる図番を受け取り、問題があれば PreMessageId と PreErrorList に入れる
        /// </summary>
        public void PreCheck()
        {
            // With no records the server is not asked: earlier results are cleared and
            // PreMessageId becomes E0010 for the caller to show.
            if (this.recordIds.Length == 0)
            {
                this.ClearPreCheck();
                this.PreMessageId = "E0010";
                return;
            }
            this.PreCheckRequest(null);
        }

        /// <summary>
        /// These two overrides give the base class's requests their endpoint and the process name
        /// used in their messages.
        /// </summary>
        protected override WebAPIDefine RequestWebAPI
        {
            get { return CustomWebAPI.SelfApproval; }
        }

        protected override string RequestProcName
        {
            get { return DmsLanguage.GetText(LabelId.L0725); }
        }

        /// <summary>承認する: 承認できた図番を ApprovedList に入れて閉じる</summary>
        private void Btn_Approve_Click(object sender, EventArgs e)
        {
            try
            {
                // The comment is added to the request through the callback. Null from PostTargets
                // means the request did not go through; the dialog then stays open and
                // ApprovedList is unchanged.
                var approved = this.PostTargets("APPROVE", req => req.SetParams(REQ_PARAMS.COMMENT, this.Txt_Comment.Text));
                if (approved == null)
                {
                    return;
                }
                this.ApprovedList = approved;
                // An empty result also keeps the dialog open.
                if (this.ApprovedList.Count > 0)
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
