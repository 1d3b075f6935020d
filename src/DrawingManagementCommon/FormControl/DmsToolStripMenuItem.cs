/*
 * Menu item whose text follows its LabelTypeId. Setting the id looks up the label through
 * DmsLanguage.GetText at that moment, so later changes to the label table show only after the id
 * is set again.
 */
using System.Windows.Forms;
using DrawingManagementCommon.Lang;

namespace DrawingManagementCommon.FormControl
{
    /// <summary>
    /// メニュー項目：LabelTypeId を設定するとその文言を表示する
    /// </summary>
    public class DmsToolStripMenuItem : ToolStripMenuItem
    {
        private LabelId labelTypeId;

        public LabelId LabelTypeId
        {
            get { return this.labelTypeId; }
            set
            {
                this.labelTypeId = value;
                this.Text = DmsLanguage.GetText(value);
            }
        }
    }
}
