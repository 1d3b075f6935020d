/*
 * A CheckBox that marks an input error by setting its background to
 * DmsConstColor.ERROR_BACK_COLOR. Unlike DmsComboBox, it has no method to restore the color.
 */
using System.Drawing;
using System.Windows.Forms;
using DrawingManagementCommon.Const;

namespace DrawingManagementCommon.FormControl
{
    /// <summary>
    /// チェックボックス
    /// </summary>
    public class DmsCheckbox : CheckBox
    {
        /// <summary>入力エラーの色にする</summary>
        public void SetErrorColor()
        {
            this.BackColor = DmsConstColor.ERROR_BACK_COLOR;
        }
    }
}
