using System.Windows.Forms;

namespace DrawingManagementCommon.FormControl
{
    /// <summary>
    /// 画面に埋め込む部品の基底クラス
    /// </summary>
    public class DmsUserControl : UserControl
    {
    }
}
