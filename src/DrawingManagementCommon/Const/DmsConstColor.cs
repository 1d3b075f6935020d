// DmsConstColor: 画面で使う共通の色 (System.Drawing.Color)
using System.Drawing;

namespace DrawingManagementCommon.Const
{
    /// <summary>
    /// 共通色定数
    /// </summary>
    public static class DmsConstColor
    {
        /// <summary>入力エラー項目の背景色 (薄い赤)</summary>
        public static readonly Color ERROR_BACK_COLOR = Color.FromArgb(255, 192, 192);

        /// <summary>スプレッドの入力不可セルの背景色 (薄い灰色)</summary>
        public static readonly Color SPREAD_NOT_INPUT_BACK_COLOR = Color.Gainsboro;

        /// <summary>スプレッドの取消行 (出力しない行) の背景色 (灰色)</summary>
        public static readonly Color SPREAD_TORIKESHI_LINE_COLOR = Color.LightGray;
    }
}
