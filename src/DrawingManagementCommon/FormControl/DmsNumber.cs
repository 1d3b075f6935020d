/*
 * Text box that discards typed characters other than the digits 0 to 9 and control keys such as
 * BackSpace. Marking the key handled stops it before the DmsTextBox checks run.
 */
using System.Windows.Forms;

namespace DrawingManagementCommon.FormControl
{
    /// <summary>
    /// 数字入力欄：数字（0～9）と制御文字（BackSpace、Enter など）だけを受け付けるテキストボックス
    /// </summary>
    public class DmsNumber : DmsTextBox
    {
        /// <summary>
        /// 入力を受け付ける文字か
        /// </summary>
        public static bool IsAcceptChar(char c)
        {
            return char.IsControl(c) || (c >= '0' && c <= '9');
        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            if (!IsAcceptChar(e.KeyChar))
            {
                e.Handled = true;
                return;
            }
            base.OnKeyPress(e);
        }
    }
}
