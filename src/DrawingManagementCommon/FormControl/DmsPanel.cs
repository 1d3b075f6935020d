using System.Windows.Forms;

namespace DrawingManagementCommon.FormControl
{
    /// <summary>
    /// パネル（画面の入力項目を載せる）
    /// </summary>
    public class DmsPanel : Panel
    {
    }
}
