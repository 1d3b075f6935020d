// DmsNode: フォルダツリーの 1 フォルダ (サーバーが一覧で送り、ツリー表示に使う)
namespace DrawingManagementCommon.Node
{
    /// <summary>
    /// フォルダツリーのノード
    /// </summary>
    public class DmsNode
    {
        /// <summary>フォルダID ("0" はルート)</summary>
        public string FOLDER_ID { get; set; }

        /// <summary>親フォルダID (ルートは空)</summary>
        public string PARENT_FOLDER_ID { get; set; }

        /// <summary>フォルダ名</summary>
        public string FOLDER_NAME { get; set; }
    }
}
