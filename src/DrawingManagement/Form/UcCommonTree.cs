/*
 * Wraps a TreeView that shows a flat folder list as a hierarchy and gives each folder node its own
 * right-click menu. setTempFolderTree rebuilds the whole tree from DmsNode records, linking each
 * record to its parent by FOLDER_ID. The refresh item of each node's menu raises RefreshControl,
 * so the hosting screen can fetch the list again and call setTempFolderTree once more. A click
 * with either mouse button selects the node and records its ID in LastClickedNodeId, so a menu
 * command acts on the node the user clicked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DrawingManagementCommon.Node;

namespace DrawingManagement.Form
{
    /// <summary>
    /// フォルダツリーの部品。サーバーのフォルダ一覧（DmsNode の親子）をツリーに並べる。
    /// 各フォルダの右クリックメニューの最後は「最新の情報に更新」で、選ぶと RefreshControl で画面に知らせる
    /// （画面は一覧を取り直す）。
    /// </summary>
    public class UcCommonTree : UserControl
    {
        /// <summary>
        /// 「最新の情報に更新」の通知の型
        /// </summary>
        public delegate void RefreshHandler(object sender, EventArgs e);

        /// <summary>右クリックメニューの「最新の情報に更新」で通知する</summary>
        public event RefreshHandler RefreshControl;

        public UcCommonTree()
        {
            // HideSelection false keeps the selected folder highlighted after focus moves
            // elsewhere, for example to a dialog's OK button.
            this.TreeControl = new TreeView { Name = "Tree_Folder", Dock = DockStyle.Fill, HideSelection = false };
            this.TreeControl.NodeMouseClick += new TreeNodeMouseClickEventHandler(this.TreeControl_NodeMouseClick);
            this.Controls.Add(this.TreeControl);
        }

        /// <summary>ツリー本体</summary>
        public TreeView TreeControl { get; }

        /// <summary>最上位のノード</summary>
        public TreeNodeCollection TreeNode
        {
            get { return this.TreeControl.Nodes; }
        }

        /// <summary>選んでいるノード</summary>
        public TreeNode SelectedNode
        {
            get { return this.TreeControl.SelectedNode; }
            set { this.TreeControl.SelectedNode = value; }
        }

        /// <summary>フォルダ名をツリー上で書き換えられるか</summary>
        public bool LabelEdit
        {
            get { return this.TreeControl.LabelEdit; }
            set { this.TreeControl.LabelEdit = value; }
        }

        /// <summary>最後にクリックしたフォルダのID</summary>
        public string LastClickedNodeId { get; set; }

        /// <summary>
        /// フォルダ一覧をツリーにする。親フォルダIDが空か、一覧に無いフォルダが最上位になる。
        /// 兄弟は一覧の順。最上位のノードは展開して表示する。
        /// </summary>
        /// <param name="nodeList">フォルダ一覧</param>
        public void setTempFolderTree(List<DmsNode> nodeList)
        {
            this.TreeControl.BeginUpdate();
            try
            {
                this.TreeControl.Nodes.Clear();
                // Two passes let a child that comes before its parent in the list still find that
                // parent: the first pass creates every item and maps it by FOLDER_ID, the second
                // pass links them.
                var items = new Dictionary<string, DmsNodeItem>();
                foreach (DmsNode node in nodeList ?? new List<DmsNode>())
                {
                    var item = new DmsNodeItem(node);
                    item.ContextMenuStrip = this.createNodeMenu(item);
                    items[node.FOLDER_ID] = item;
                }
                foreach (DmsNode node in nodeList ?? new List<DmsNode>())
                {
                    DmsNodeItem item = items[node.FOLDER_ID];
                    DmsNodeItem parent;
                    // A node whose parent ID is empty, equal to its own ID or absent from the list
                    // becomes a root. Example: [B (parent A), A (parent "")] puts A at the top and
                    // B under it, although B came first.
                    if (!string.IsNullOrEmpty(node.PARENT_FOLDER_ID) && node.PARENT_FOLDER_ID != node.FOLDER_ID
                        && items.TryGetValue(node.PARENT_FOLDER_ID, out parent))
                    {
                        parent.Nodes.Add(item);
                    }
                    else
                    {
                        this.TreeControl.Nodes.Add(item);
                    }
                }
                // Only the roots are expanded, so deeper levels stay closed until the user opens
                // them or uses the expand-all menu item.
                foreach (TreeNode root in this.TreeControl.Nodes)
                {
                    root.Expand();
                }
            }
            finally
            {
                // EndUpdate sits in finally so drawing resumes even if building the tree throws.
                this.TreeControl.EndUpdate();
            }
        }

        /// <summary>
        /// フォルダの右クリックメニュー：配下をすべて展開、最新の情報に更新（最後）
        /// </summary>
        private ContextMenuStrip createNodeMenu(DmsNodeItem item)
        {
            // Each node gets its own menu, so the expand lambda captures that node and opens its
            // whole subtree.
            var menu = new ContextMenuStrip();
            var expand = new ToolStripMenuItem("すべて展開");
            expand.Click += (s, e) => item.ExpandAll();
            var refresh = new ToolStripMenuItem("最新の情報に更新");
            // The null-conditional call means the refresh item does nothing when no screen has
            // subscribed.
            refresh.Click += (s, e) => this.RefreshControl?.Invoke(this, EventArgs.Empty);
            menu.Items.Add(expand);
            menu.Items.Add(refresh);
            return menu;
        }

        private void TreeControl_NodeMouseClick(object sender, TreeNodeMouseClickEventArgs e)
        {
            // 右クリックでもそのフォルダを選ぶ
            this.TreeControl.SelectedNode = e.Node;
            // A node that is not a DmsNodeItem sets LastClickedNodeId to null instead of leaving
            // an earlier ID in place.
            var item = e.Node as DmsNodeItem;
            this.LastClickedNodeId = item != null ? item.FOLDER_ID : null;
        }
    }
}
