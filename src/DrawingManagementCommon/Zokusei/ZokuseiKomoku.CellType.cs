/*
 * Chooses the spreadsheet cell type for one attribute column from the item's input type.
 */
using FarPoint.Win.Spread.CellType;

namespace DrawingManagementCommon.Zokusei
{
    /// <summary>
    /// 属性項目: 入力欄（スプレッドの列）のセル型
    /// </summary>
    public partial class ZokuseiKomoku
    {
        /// <summary>
        /// 入力タイプに応じたセル型: 日付は日付セル（INPUT_FORM があればその書式）、チェックボックスはチェックボックスセル、
        /// ハイパーリンクはハイパーリンクセル、それ以外は文字列セル（LENGTH があればその桁数まで）。
        /// </summary>
        public ICellType inputZokuseiCellType()
        {
            // getType falls back to STRING when INPUT_TYPE is empty or not a number, so such items
            // get a text cell.
            switch (getType())
            {
                case DmsZokuseiType.DATEPICKER:
                    var date = new DateTimeCellType();
                    // With no INPUT_FORM, the cell keeps the date cell's own default format.
                    if (!string.IsNullOrEmpty(INPUT_FORM))
                    {
                        date.DateTimeFormat = DateTimeFormat.UserDefined;
                        date.UserDefinedFormat = INPUT_FORM;
                    }
                    return date;
                case DmsZokuseiType.CHECKBOX:
                    return new CheckBoxCellType();
                case DmsZokuseiType.HyperLink:
                    return new HyperLinkCellType();
                default:
                    var text = new TextCellType();
                    // A LENGTH of 0 or below leaves the text cell without a length limit.
                    if (LENGTH > 0)
                    {
                        text.MaxLength = LENGTH;
                    }
                    return text;
            }
        }
    }
}
