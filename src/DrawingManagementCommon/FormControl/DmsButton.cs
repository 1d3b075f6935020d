using System.Windows.Forms;

namespace DrawingManagementCommon.FormControl
{
    /// <summary>
    /// ボタン
    /// </summary>
    public partial class DmsButton : Button
    {
    }
}
