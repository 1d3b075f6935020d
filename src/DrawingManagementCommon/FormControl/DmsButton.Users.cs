/*
 * Gives DmsButton a LabelTypeId property whose setter stores the ID and sets the button's Text to
 * the DmsLanguage text for it.
 */
using DrawingManagementCommon.Lang;

namespace DrawingManagementCommon.FormControl
{
    /// <summary>
    /// ボタン：LabelTypeId を設定するとその文言を表示する
    /// </summary>
    public partial class DmsButton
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
