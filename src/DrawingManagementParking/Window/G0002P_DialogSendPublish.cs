/*
 * Shows a dialog that sends the selected records to a folder picked from a server-supplied publish
 * folder tree. The constructor stores the record IDs and runs LoadInitData, which checks access,
 * fetches the folder list through web API D0164 and fills the tree; its result goes into IsShow.
 * Clicking OK validates the selected node and calls SendToPublishFolder with every record ID, and
 * only a successful send marks the dialog updated and closes it. When the tree control raises
 * RefreshControl, the same load runs again, and the dialog closes if it fails.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DrawingManagement.Common;
using DrawingManagement.Form;
using DrawingManagementCommon;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.Data;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Node;
using DrawingManagementCommon.Trans;
using DrawingManagementCommon.Lang;
using DrawingManagementParking.Common;
using static DrawingManagementCommon.Const.DmsCommonConstValue;

namespace DrawingManagementParking.Window
{
    /// <summary>
    /// 公開フォルダへの送付
    /// </summary>
    public partial class G0002P_DialogSendPublish : DmsBaseForm
    {
        /// <summary>
        /// Record IDs to send; a null or empty list makes LoadInitData refuse to open the dialog.
        /// </summary>
        List<string> recordIds;
        string folderIdMoveSrc;
        /// <summary>
        /// Set only after SendToPublishFolder reports success, so the close handler can tell a
        /// completed send from a cancel.
        /// </summary>
        bool isUpdated = false;

        /// <summary>
        /// Initializes a new instance of the <see cref="G0002P_DialogSendPublish"/> class.
        /// </summary>
        public G0002P_DialogSendPublish()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Gets or sets the is show.
        /// </summary>
        /// <value>The is show.</value>
        public bool IsShow { get; set; }

        /// <summary>
        /// 送付種別
        /// </summary>
        [DefaultValue("0")]
        public string SendType { get; set; }

        /// <summary>
        /// Initializes a new instance of the <see cref="G0002P_DialogSendPublish"/> class.
        /// </summary>
        /// <param name="frm">Frm.</param>
        /// <param name="prmRecordIds">Prm record identifiers.</param>
        /// <param name="folderId">Folder identifier.</param>
        public G0002P_DialogSendPublish(DmsBaseForm frm, List<string> prmRecordIds, string folderId = null) : this()
        {
            // The screen ID is copied from the calling form before loading, so the web request and
            // messages run under the caller's screen ID.
            GamenId = frm.GamenId;
            recordIds = prmRecordIds;
            folderIdMoveSrc = folderId;

            // The server call is skipped in the designer, where no user or connection exists.
            if (!base.DesignMode)
            {
                IsShow = LoadInitData();
            }
        }

        /// <summary>
        /// 初期化
        /// </summary>
        private bool LoadInitData()
        {
            // Returns true only when the access check passes, at least one record is given, and
            // the request succeeds with no message ID; every other path shows a message or falls
            // through to false.
            DmsWebRequest dmsWebReq;
            bool ret;

            //セキュリティチェック [送付権限]
            if (!UserInfo.GetInstance().checkAccessLevelOver(FormId.G0002P, SECURITY.READWRITE))
            {
                DMSMessageBox.ShowMessage("E0101", DmsLanguage.GetText(LabelId.EJ10002));
                return false;

            }
            else if (recordIds == null || recordIds.Count == 0)
            {
                DMSMessageBox.ShowMessage("E0010");//選択したファイルがなし
                return false;
            }
            else
            {
                using (dmsWebReq = new DmsWebRequest(this))
                {
                    //送付先フォルダのリストを取得
                    dmsWebReq.WebAPI = WebAPIDefine.D0164;
                    dmsWebReq.ProcId = ProcDefine.P0001;
                    dmsWebReq.ProcName = DmsLanguage.GetText(LabelId.EJ10002);
                    // Waits synchronously for the post, so the whole load, including tree
                    // building, finishes before the constructor returns.
                    ret = dmsWebReq.DoPostAsync(true).Result;

                    // A non-empty ResMessageId counts as failure even when the request itself
                    // reports success.
                    if (ret && string.IsNullOrWhiteSpace(dmsWebReq.ResMessageId))
                    {
                        Params ps;
                        List<DmsNode> publishList;

                        ps = Params.PublishList;

                        // The folder list is read from the response parameter keyed by
                        // Params.PublishList.
                        publishList = dmsWebReq.DeserializeObject<List<DmsNode>>(ps);

                        //TreeNodeを設定
                        SetPublishTree(publishList);
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// ツリー表示設定
        /// </summary>
        private void SetPublishTree(List<DmsNode> nodeList)
        {
            // Existing nodes are cleared first because a refresh calls this again on a tree that
            // is already filled.
            Tree_Publish.TreeControl.Nodes.Clear();
            Tree_Publish.setTempFolderTree(nodeList);

            // ルートノードの名称を変更する
            TreeNode rootNode = Tree_Publish.TreeNode[0];
            rootNode.Text = DmsLanguage.GetText(LabelId.ZumenelveTankyuKuiki);
            // 不要なContextMenu削除
            DelPublishContext(Tree_Publish.TreeNode);
            Tree_Publish.AllowDrop = false;
        }

        /// <summary>
        /// ツリー表示設定
        /// </summary>
        /// <param name="nodeList">Node list.</param>
        /// <param name="isFirst">If set to <c>true</c> is first.</param>
        private void DelPublishContext(TreeNodeCollection nodeList = null, bool isFirst = true)
        {
            // A null list is replaced by the tree's top-level nodes only on the outer call;
            // recursive calls always pass a child collection.
            if (nodeList == null)
            {
                if (!isFirst) return;

                nodeList = Tree_Publish.TreeNode;
            }

            foreach (DmsNodeItem item in nodeList)
            {
                // Removes items from the front until one remains, so each node keeps only the last
                // item of its context menu; a menu with zero or one item is left unchanged.
                while (item.ContextMenuStrip.Items.Count > 1)
                {
                    item.ContextMenuStrip.Items.RemoveAt(0);
                }

                if (item.Nodes.Count > 0)
                {
                    DelPublishContext(item.Nodes, false);
                }
            }
        }

        /// <summary>
        /// ボタンクリックイベント
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        void OnButtonClick(object sender, EventArgs e)
        {
            try
            {
                DmsButton btn;
                string btnIdName;

                btn = sender as DmsButton;
                // Drops the first four characters of the control name and lowercases the rest,
                // e.g. "Btn_OK" becomes "ok" and "Btn_Cancel" becomes "cancel", so renaming a
                // button sends it to the default branch.
                btnIdName = btn.Name.Substring(4).ToLower();

                switch (btnIdName)
                {
                    case "ok":
                        RegisterPublishRecords();
                        break;
                    case "cancel":
                        Close();
                        break;
                    default:
                        // This exception is caught below and shown through ShowException like any
                        // other error.
                        throw new System.NotImplementedException("実装していないボタンのイベント、またはボタン名を変えている。");
                }
            }
            catch (Exception ex)
            {
                // Errors from the send are shown here instead of escaping the click handler.
                ShowException(ex);
            }
        }

        /// <summary>
        /// 公開データの登録
        /// </summary>
        private void RegisterPublishRecords()
        {
            DmsCommandParking dmsCmd;
            string folderId;
            string firstMsg;

            // CheckInput guarantees a selected node whose FOLDER_ID is not "0", so the cast and
            // lookup below have a target.
            if (!CheckInput())
            {
                return;
            }

            DmsNodeItem selectedNode = (DmsNodeItem)Tree_Publish.SelectedNode;
            folderId = selectedNode.FOLDER_ID;
            firstMsg = DmsLanguage.GetText(LabelId.JK10014);

            dmsCmd = (DmsCommandParking)DmsCommand.GetInstance();
            // The last argument is passed as false. On failure the dialog stays open, so the user
            // can pick another folder or cancel.
            if (dmsCmd.SendToPublishFolder(this, recordIds.ToArray(), folderId, SendType, firstMsg, false).Result)
            {
                // 登録成功した場合
                // フォームを閉じて正常終了する
                isUpdated = true;
                Close();
            }
        }

        /// <summary>
        /// 入力チェック
        /// </summary>
        /// <returns><c>true</c>, if input was checked, <c>false</c> otherwise.</returns>
        private bool CheckInput()
        {
            bool allow = false;

            if (Tree_Publish.SelectedNode == null)
            {
                // No selection shows E0002 with the folder-selection label.
                DMSMessageBox.ShowMessage("E0002", DmsLanguage.GetText(LabelId.HF10031));
            }
            else
            {
                DmsNodeItem nodeItem = (DmsNodeItem)Tree_Publish.SelectedNode;
                // A node whose FOLDER_ID is "0" is refused with E0041 and cannot be a send target.
                if (nodeItem.FOLDER_ID == "0")
                {
                    DMSMessageBox.ShowMessage("E0041", DmsLanguage.GetText(LabelId.SNO8), DmsLanguage.GetText(LabelId.JK10014));
                }
                else
                {
                    allow = true;
                }
            }

            return allow;
        }


        /// <summary>
        /// フォームクローズイベント
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        void G0002_DialogSendPublish_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (isUpdated)
            {
                var owner = (DmsBaseForm)Owner ?? OwnerForm;
            }
        }

        void Tree_Publish_RefreshControl(object sender, EventArgs e)
        {
            try
            {
                // The status text is cleared before reloading so that a stale message is not left
                // on screen.
                StatusMessage = "";

                // フォーム初期化
                if (!LoadInitData())
                {
                    // エラーの場合はフォームを閉じる
                    Close();
                }
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        /// Handles the load event.
        /// </summary>
        /// <param name="sender">Sender.</param>
        /// <param name="e">E.</param>
        private void G0002P_DialogSendPublish_Load(object sender, EventArgs e)
        {
            try
            {
                //フォームタイトル設定
                SetFormTitle(FormId.G0005P);

            }
            catch (System.Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        /// Web API 応答のパラメータ
        /// </summary>
        private enum Params
        {
            /// <summary>
            /// Key used to read the publish folder list from the D0164 response.
            /// </summary>
            PublishList = 0,
        }
    }
}
