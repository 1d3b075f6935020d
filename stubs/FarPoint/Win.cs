// FarPoint Spread の代替（スタンドイン）: FarPoint.Win 名前空間のうち、プログラムが使う型だけ。
// Stands in for FarPoint Spread for Windows Forms (FarPoint.Win namespace).
using System.Drawing;
using System.Windows.Forms;

namespace FarPoint.Win
{
    /// <summary>Windows のビジュアルスタイルを使うかどうか。</summary>
    public enum VisualStyles
    {
        Auto,
        Off,
    }

    /// <summary>画像の横位置。</summary>
    public enum HorizontalAlignment
    {
        Left,
        Center,
        Right,
    }

    /// <summary>フォーカス枠の描き方。</summary>
    public enum FocusRectangle
    {
        Never,
        Always,
    }

    /// <summary>画像セルの描き方。</summary>
    public enum RenderStyle
    {
        Normal,
        Stretch,
    }

    /// <summary>セルに描く画像と、その横位置。</summary>
    public class Picture
    {
        public Picture(Image image)
        {
            Image = image;
        }

        public Image Image { get; set; }

        public HorizontalAlignment AlignHorz { get; set; } = HorizontalAlignment.Left;
    }

    /// <summary>チェックボックスセルの編集コントロール。</summary>
    public class FpCheckBox : CheckBox
    {
    }
}
