// Adobe Reader の ActiveX ビューアー（AxAcroPDFLib.AxAcroPDF）の代替: Adobe Reader が無いので、
// 渡された PDF を描かず、そのファイル名を表示するだけの部品（画面が呼ぶ src・LoadFile・setLayoutMode だけを持つ）。
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace AxAcroPDFLib
{
    /// <summary>PDF ビューアー（代替）</summary>
    public class AxAcroPDF : Control
    {

        /// <summary>表示するファイル（"パス#オプション" の形。null で空にする）</summary>
        public string src
        {
            get { return this.src_; }
            set
            {
                this.src_ = value;
                this.Invalidate();
            }
        }
        private string src_;

        /// <summary>ページの並べ方（"onecolumn" など）</summary>
        public string LayoutMode { get; private set; } = "";

        /// <summary>ファイルを読み込む（在れば true）</summary>
        public bool LoadFile(string fileName)
        {
            this.src = fileName;
            // Unlike the Adobe control, nothing is loaded or checked as a PDF: the path is only
            // kept, and the result says whether the file exists.
            return File.Exists(fileName);
        }

        /// <summary>ページの並べ方を設定する</summary>
        public void setLayoutMode(string layoutMode)
        {
            this.LayoutMode = layoutMode ?? "";
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            string path = this.src_ == null ? "" : this.src_.Split('#')[0];
            if (path.Length > 0 && File.Exists(path))
            {
                TextRenderer.DrawText(e.Graphics, Path.GetFileName(path), this.Font, this.ClientRectangle, this.ForeColor,
                    TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak);
            }
        }
    }
}
