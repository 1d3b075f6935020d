/*
 * Dialog that sends a set of record IDs to one folder chosen from a tree. On Load it checks that
 * there are records, then asks the server for the FolderType folder list with a LIST request and
 * fills the UcCommonTree; the tree's refresh menu repeats that request. OK posts a SEND request
 * with the selected folder and all record IDs, and shows any per-record errors. The dialog closes
 * with DialogResult.OK only when at least one record was sent, and the sent records are left in
 * SentList for the caller.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DrawingManagement.Form;
using DrawingManagementCommon;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.Files;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Lang;
using DrawingManagementCommon.Node;
using DrawingManagementCommon.Trans;
using DrawingManagementCommon.Message;

namespace DrawingManagement.Window
{
    /// <summary>
    /// フォルダへ送るダイアログ。選んだ図番を、FolderType のフォルダ（USER_WORK: ログインユーザーの作業フォルダ、
    /// COMMON: 共有フォルダ）のツリーから選んだフォルダに送る（フォルダに図番を登録する）。
    /// サーバーとは WebAPIDefine.DmsFolder（ProcType: LIST / SEND）でやり取りする。
    /// </summary>
    public class G0002_Dialog : DmsBaseForm
    {
        /// <summary>
        /// The enum member names are the request parameter keys, so they must match what the server
        /// reads.
        /// </summary>
        private enum REQ_PARAMS
        {
            /// <summary>処理種別（LIST / SEND）</summary>
            ProcType,
            /// <summary>フォルダの種類（FOLDER_TYPE の名前）</summary>
            FOLDER_TYPE,
            /// <summary>送り先のフォルダID</summary>
            FOLDER_ID,
            /// <summary>送る図番</summary>
            RECORD_ID_LIST,
        }

        private readonly List<string> recordIds;
        private UcCommonTree Tree_Folder;
        private DmsButton Btn_Ok;
        private DmsButton Btn_Cancel;

        /// <summary>送り先のフォルダの種類（開く前に呼び出し元が設定する）</summary>
        public DmsCommonConstValue.FOLDER_TYPE FolderType { get; set; } = DmsCommonConstValue.FOLDER_TYPE.USER_WORK;

        /// <summary>送った図番（閉じた後に呼び出し元が読む）</summary>
        public List<DmsRecordFile> SentList { get; private set; } = new List<DmsRecordFile>();

        public G0002_Dialog(List<string> recordIds)
        {
            // A null list becomes empty so Load can report it with E0010 instead of failing.
            this.recordIds = recordIds ?? new List<string>();
            this.GamenId = DmsCommonConstValue.FormId.Main;
            this.Tree_Folder = new UcCommonTree { Name = "Tree_Folder", Dock = DockStyle.Fill };
            // With RightToLeft flow, the first button added (Cancel) sits at the right edge, and
            // OK sits to its left.
            var buttons = new FlowLayoutPanel { Name = "Lay_Button", Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            this.Btn_Cancel = new DmsButton { Name = "Btn_Cancel", Width = 100, Text = DmsLanguage.GetText("CANCEL") };
            this.Btn_Ok = new DmsButton { Name = "Btn_Ok", Width = 100, Text = "OK" };
            buttons.Controls.Add(this.Btn_Cancel);
            buttons.Controls.Add(this.Btn_Ok);
            this.panel.Controls.Add(this.Tree_Folder);
            // The tree is added before the button bar. Docking is laid out starting from the last
            // added control, so the bar claims the bottom first and the tree fills the rest.
            this.panel.Controls.Add(buttons);
            this.ClientSize = new System.Drawing.Size(360, 420);
            this.Name = "G0002_Dialog";
            this.StartPosition = FormStartPosition.CenterParent;
            this.Load += new EventHandler(this.G0002_Dialog_Load);
            // A refresh from the tree menu reloads the list; if the request fails, the existing
            // tree stays and the dialog remains open.
            this.Tree_Folder.RefreshControl += (s, e) => this.loadFolders();
            this.Btn_Ok.Click += new EventHandler(this.Btn_Ok_Click);
            // Closing without setting DialogResult makes a modal ShowDialog return Cancel.
            this.Btn_Cancel.Click += (s, e) => this.Close();
        }

        private void G0002_Dialog_Load(object sender, EventArgs e)
        {
            try
            {
                // FolderType must be set before the dialog is shown, because Load uses it both for
                // the title key (e.g. "SEND_TO_USER_WORK") and for the folder request.
                this.SetCustomTitle(DmsLanguage.GetText("SEND_TO_" + this.FolderType), true, false);
                if (this.recordIds.Count == 0)
                {
                    DMSMessageBox.ShowMessage("E0010");
                    this.Close();
                    return;
                }
                // Without folders there is nothing to choose, so a failed load closes the dialog.
                if (!this.loadFolders())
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

        /// <summary>FolderType のフォルダ一覧を取得してツリーにする</summary>
        private bool loadFolders()
        {
            using (var req = new DmsWebRequest(this))
            {
                req.WebAPI = WebAPIDefine.DmsFolder;
                req.SetParams(REQ_PARAMS.ProcType, "LIST");
                req.SetParams(REQ_PARAMS.FOLDER_TYPE, this.FolderType.ToString());
                // .Result blocks until the post finishes. A message that IsCanContinuWithoutError
                // rejects counts as failure and leaves the tree as it was.
                if (!req.DoPostAsync(true).Result || !DmsMessage.IsCanContinuWithoutError(req.ResMessageId))
                {
                    return false;
                }
                this.Tree_Folder.TreeControl.Nodes.Clear();
                // The server's FolderList rebuilds the tree; setTempFolderTree clears the nodes
                // again itself and treats a null list as empty.
                this.Tree_Folder.setTempFolderTree(req.DeserializeObject<List<DmsNode>>("FolderList"));
            }
            return true;
        }

        /// <summary>選んだフォルダに図番を送って閉じる</summary>
        private void Btn_Ok_Click(object sender, EventArgs e)
        {
            try
            {
                // The cast gives null both when nothing is selected and when the selected node is
                // not a folder item; either case shows E0002 naming the folder field.
                var folder = this.Tree_Folder.SelectedNode as DmsNodeItem;
                if (folder == null)
                {
                    DMSMessageBox.ShowMessage("E0002", DmsLanguage.GetText("FOLDER"));
                    return;
                }
                using (var req = new DmsWebRequest(this))
                {
                    req.WebAPI = WebAPIDefine.DmsFolder;
                    req.ProcName = this.Text;
                    req.SetParams(REQ_PARAMS.ProcType, "SEND");
                    req.SetParams(REQ_PARAMS.FOLDER_TYPE, this.FolderType.ToString());
                    req.SetParams(REQ_PARAMS.FOLDER_ID, folder.FOLDER_ID);
                    // All record IDs go as one array in a single request; the reply lists the sent
                    // records and the failed ones separately.
                    req.SetParams(REQ_PARAMS.RECORD_ID_LIST, this.recordIds.ToArray());
                    if (!req.DoPostAsync(true).Result || !DmsMessage.IsCanContinuWithoutError(req.ResMessageId))
                    {
                        return;
                    }
                    // SentList is replaced only after a successful post, so a failed request
                    // leaves the previous value.
                    this.SentList = req.DeserializeObject<List<DmsRecordFile>>("Records");
                    var errors = req.DeserializeObject<List<DmsRecordFile>>("ErrorRecords");
                    if (errors.Count > 0)
                    {
                        DMSMessageBox.ShowProccessErrorBulk(this.Text, errors);
                    }
                }
                // If every record failed, the dialog stays open after the errors are shown so
                // another folder can be chosen.
                if (this.SentList.Count > 0)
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
