using System.Windows.Forms;

namespace DrawingManagementCommon.FormControl
{
    /// <summary>
    /// チェックボックス
    /// </summary>
    public class DmsCheckbox : CheckBox
    {
    }
}
