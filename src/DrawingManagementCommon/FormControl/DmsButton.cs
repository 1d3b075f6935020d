using System.Windows.Forms;

namespace DrawingManagementCommon.FormControl
{
    /// <summary>
    /// ボタン
    /// </summary>
    public class DmsButton : Button
    {
    }
}
