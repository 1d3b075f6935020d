/*
 * Tree node built from a DmsNode: the folder name is the display text, and the folder id becomes
 * Name so the node can be found by key, for example with TreeNodeCollection.Find.
 */
using System.Windows.Forms;

namespace DrawingManagementCommon.Node
{
    /// <summary>
    /// フォルダツリーに表示する 1 フォルダ（DmsNode をツリーのノードにしたもの）
    /// </summary>
    public class DmsNodeItem : TreeNode
    {
        public DmsNodeItem(DmsNode node)
            : base(node.FOLDER_NAME)
        {
            this.FOLDER_ID = node.FOLDER_ID;
            this.PARENT_FOLDER_ID = node.PARENT_FOLDER_ID;
            this.Name = node.FOLDER_ID;
        }

        /// <summary>フォルダID（"0" はルート）</summary>
        public string FOLDER_ID { get; }

        /// <summary>親フォルダID（ルートは空）</summary>
        public string PARENT_FOLDER_ID { get; }
    }
}
