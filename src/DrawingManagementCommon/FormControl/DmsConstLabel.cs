using DrawingManagementCommon.Lang;

namespace DrawingManagementCommon.FormControl
{
    /// <summary>
    /// 画面で使う決まった文言
    /// </summary>
    public static class DmsConstLabel
    {
        /// <summary>空の文言（ラベルを消すとき）</summary>
        public const LabelId LABEL_EMPTY = LabelId.Blank;
    }
}
