// AutoCAD のコンソール（accoreconsole.exe）の代替。CadToPdf と同じコマンドラインを受ける：
//   accoreconsole /i "図面" /s "スクリプト" [/readonly] [/isolate "ユーザー" "プロファイルのフォルダ"]
// スクリプト（Shift_JIS）の印刷（-PLOT）の答えから、用紙サイズ「(幅 x 高さ MM)」と出力ファイル名（.pdf で終わる行）を読む。
// 出力ファイル名が無ければ AutoCAD の既定どおり図面のフォルダに「図面名-Model.pdf」。相対パスは図面のフォルダから。
// 図面そのものは読まず、図面のファイル名を書いた 1 ページの PDF を出す。成功で 0、失敗で 1 を返す。
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using PdfSharp.Drawing;
using PdfSharp.Fonts;
using PdfSharp.Pdf;

using StandIn.Fonts;
namespace CadConsole
{
    public static class Program
    {
        private const double PointsPerMm = 72 / 25.4;

        public static int Main(string[] args)
        {
            string drawing = null;
            string script = null;
            for (int i = 0; i < args.Length; i++)
            {
                switch (args[i].ToLowerInvariant())
                {
                    case "/i": drawing = i + 1 < args.Length ? args[++i] : null; break;
                    case "/s": script = i + 1 < args.Length ? args[++i] : null; break;
                    case "/isolate": i += 2; break;   // ユーザーとプロファイルのフォルダ（この代替では使わない）
                }
            }
            if (string.IsNullOrEmpty(drawing) || !File.Exists(drawing))
            {
                Console.WriteLine("図面ファイルが開けません: " + drawing);
                return 1;
            }
            if (string.IsNullOrEmpty(script) || !File.Exists(script))
            {
                Console.WriteLine("スクリプトファイルが開けません: " + script);
                return 1;
            }

            drawing = Path.GetFullPath(drawing);
            string[] lines = File.ReadAllLines(script, Encoding.GetEncoding("Shift_JIS"))
                                 .Select(l => l.Trim().Trim('"')).ToArray();
            // The first script line ending in .pdf is taken wherever it stands, whereas AutoCAD
            // reads the answers in order, one per -PLOT prompt.
            string output = lines.FirstOrDefault(l => l.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase))
                            ?? Path.GetFileNameWithoutExtension(drawing) + "-Model.pdf";
            output = Path.Combine(Path.GetDirectoryName(drawing), output);

            // 用紙サイズ（例: ISO full bleed A1 (841.00 x 594.00 MM)）。無ければ A4 横
            double width = 297, height = 210;
            foreach (string line in lines)
            {
                Match m = Regex.Match(line, @"\(\s*([\d.]+)\s*x\s*([\d.]+)\s*MM\s*\)", RegexOptions.IgnoreCase);
                if (m.Success)
                {
                    // The size becomes page width and height as written. The script's orientation
                    // answer, which AutoCAD applies on top of the paper size, is not read.
                    width = double.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture);
                    height = double.Parse(m.Groups[2].Value, CultureInfo.InvariantCulture);
                    break;
                }
            }

            try
            {
                WritePdf(output, drawing, width * PointsPerMm, height * PointsPerMm);
            }
            catch (Exception ex)
            {
                Console.WriteLine("印刷に失敗しました: " + ex.Message);
                return 1;
            }
            Console.WriteLine("印刷しました: " + output);
            return 0;
        }

        /// <summary>図面のファイル名を書いた 1 ページの PDF</summary>
        private static void WritePdf(string output, string drawing, double width, double height)
        {
            SystemFontResolver.Install();
            var document = new PdfDocument();
            PdfPage page = document.AddPage();
            page.Width = XUnit.FromPoint(width);
            page.Height = XUnit.FromPoint(height);
            using (XGraphics gfx = XGraphics.FromPdfPage(page))
            {
                double margin = Math.Min(width, height) / 20;
                gfx.DrawRectangle(new XPen(XColors.Black, 1), margin, margin, width - margin * 2, height - margin * 2);
                var font = new XFont(SystemFontResolver.FamilyName, Math.Min(width, height) / 30, XFontStyleEx.Regular,
                                     new XPdfFontOptions(PdfFontEncoding.Unicode));
                gfx.DrawString(Path.GetFileName(drawing), font, XBrushes.Black,
                               new XRect(0, 0, width, height), XStringFormats.Center);
            }
            document.Save(output);
        }
    }
}
