// AutoCAD のコンソール（accoreconsole.exe）の代替: PDFsharp に文字を描かせるためのフォント解決。
// PDFsharp 6 は Windows 以外ではフォントを自分で探さないので、システムにある TrueType フォントを 1 つ渡す。
using System.IO;
using System.Linq;
using PdfSharp.Fonts;

namespace CadConsole
{
    internal class SystemFontResolver : IFontResolver
    {
        /// <summary>描画に使うフォントファミリー名（どの名前を求められてもこのフォントを返す）</summary>
        internal const string FamilyName = "CadStandInFont";

        private const string FaceName = "CadStandInFont#Regular";

        /// <summary>探す順（日本語と英数字の字形を両方持つ IPA ゴシックが先、無ければ英数字だけの DejaVu Sans）</summary>
        private static readonly string[] Candidates =
        {
            "/usr/share/fonts/opentype/ipafont-gothic/ipag.ttf",
            "/usr/share/fonts/truetype/dejavu/DejaVuSans.ttf",
        };

        private byte[] fontData;

        public FontResolverInfo ResolveTypeface(string familyName, bool bold, bool italic)
        {
            return new FontResolverInfo(FaceName);
        }

        public byte[] GetFont(string faceName)
        {
            if (fontData == null)
            {
                string path = Candidates.FirstOrDefault(File.Exists);
                if (path == null)
                {
                    throw new FileNotFoundException("PDF に文字を描くフォントが見つかりません: " + string.Join(", ", Candidates));
                }
                fontData = File.ReadAllBytes(path);
            }
            return fontData;
        }
    }
}
