// Excel と AutoCAD のコンソールの代替（stubs/ExcelInterop, stubs/CadConsole）が共に使う: PDFsharp に文字を描かせるためのフォント解決。
// PDFsharp 6 は Windows 以外ではフォントを自分で探さないので、システムにある TrueType フォントを 1 つ渡す
// （日本語の字形を持つものを優先する）。
using System.IO;
using System.Linq;
using PdfSharp.Fonts;

namespace StandIn.Fonts
{
    internal class SystemFontResolver : IFontResolver
    {
        /// <summary>描画に使うフォントファミリー名（どの名前を求められてもこのフォントを返す）</summary>
        internal const string FamilyName = "StandInFont";

        private const string FaceName = "StandInFont#Regular";

        /// <summary>探す順（日本語と英数字の字形を両方持つ IPA ゴシックが先、無ければ英数字だけの DejaVu Sans）</summary>
        private static readonly string[] Candidates =
        {
            "/usr/share/fonts/opentype/ipafont-gothic/ipag.ttf",
            "/usr/share/fonts/truetype/dejavu/DejaVuSans.ttf",
        };

        private static readonly object Sync = new object();
        private byte[] fontData;

        /// <summary>フォント解決がまだ設定されていなければ、これを設定する</summary>
        internal static void Install()
        {
            lock (Sync)
            {
                if (GlobalFontSettings.FontResolver == null)
                {
                    GlobalFontSettings.FontResolver = new SystemFontResolver();
                }
            }
        }

        public FontResolverInfo ResolveTypeface(string familyName, bool bold, bool italic)
        {
            // The family name, bold and italic are ignored: every request gets the same single
            // regular face, and no bold or italic simulation is asked for.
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
