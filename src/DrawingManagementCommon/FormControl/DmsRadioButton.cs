using System.Windows.Forms;

namespace DrawingManagementCommon.FormControl
{
    /// <summary>
    /// ラジオボタン
    /// </summary>
    public class DmsRadioButton : RadioButton
    {
    }
}
