// Microsoft.Office.Interop.Excel（Excel の COM 相互運用アセンブリ）の代替: シートを PDF のページに描く。
// 使用行（先頭の行から最後の行まで）の各セルの表示文字を、列幅・行高のままの格子に描く。
// 列が用紙の幅に収まらなければ全体を縮小し、行が収まらなければ次のページへ送る。
using System;
using System.Collections.Generic;
using NPOI.SS.UserModel;
using PdfSharp;
using PdfSharp.Drawing;
using PdfSharp.Pdf;

using StandIn.Fonts;
namespace Microsoft.Office.Interop.Excel
{
    internal class SheetPdfWriter
    {
        private const double Margin = 36;      // 余白（pt）
        private const double FontSize = 9;     // 文字の大きさ（pt）
        private const double Padding = 2;      // セル内の左余白（pt）

        private readonly DataFormatter formatter = new DataFormatter();
        private readonly IFormulaEvaluator evaluator;
        private readonly XFont font;
        private readonly XPen gridPen = new XPen(XColors.Gray, 0.5);

        internal SheetPdfWriter(IWorkbook book)
        {
            SystemFontResolver.Install();
            evaluator = book.GetCreationHelper().CreateFormulaEvaluator();
            font = new XFont(SystemFontResolver.FamilyName, FontSize, XFontStyleEx.Regular,
                             new XPdfFontOptions(PdfFontEncoding.Unicode));
        }

        /// <summary>シート 1 枚をページ（1 枚以上）として文書に加える</summary>
        internal void Write(ISheet sheet, PdfDocument document)
        {
            bool landscape = sheet.PrintSetup.Landscape;

            // 使用範囲
            int firstRow = sheet.FirstRowNum;
            int lastRow = sheet.PhysicalNumberOfRows == 0 ? -1 : sheet.LastRowNum;
            int firstCol = int.MaxValue;
            int endCol = 0;
            for (int r = firstRow; r <= lastRow; r++)
            {
                IRow row = sheet.GetRow(r);
                if (row == null || row.FirstCellNum < 0)
                {
                    continue;
                }
                firstCol = Math.Min(firstCol, row.FirstCellNum);
                endCol = Math.Max(endCol, row.LastCellNum);
            }
            if (firstCol == int.MaxValue)
            {
                // 空のシートは白紙 1 ページ
                AddPage(document, landscape);
                return;
            }

            var widths = new List<double>();
            double totalWidth = 0;
            for (int c = firstCol; c < endCol; c++)
            {
                double w = sheet.IsColumnHidden(c) ? 0 : sheet.GetColumnWidthInPixels(c) * 0.75;   // 非表示の列は幅 0
                widths.Add(w);
                totalWidth += w;
            }

            double scale = 1.0;
            double bottom = 0;
            XGraphics gfx = null;
            double y = 0;
            for (int r = firstRow; r <= lastRow; r++)
            {
                IRow row = sheet.GetRow(r);
                if (row != null && row.ZeroHeight)
                {
                    continue;   // 非表示の行は印刷しない
                }
                double height = row != null ? row.HeightInPoints : sheet.DefaultRowHeightInPoints;
                if (gfx == null || (y > 0 && y + height > bottom))
                {
                    gfx?.Dispose();
                    gfx = NewPage(document, landscape, out double pageWidth, out double pageHeight);
                    // Columns are always shrunk to fit the page width, and any print area is
                    // ignored, whereas Excel by default carries columns that do not fit onto
                    // further pages.
                    scale = Math.Min(1.0, (pageWidth - Margin * 2) / totalWidth);
                    bottom = (pageHeight - Margin * 2) / scale;   // 縮小後の座標での下端
                    gfx.TranslateTransform(Margin, Margin);
                    gfx.ScaleTransform(scale);
                    y = 0;
                }

                double x = 0;
                for (int i = 0; i < widths.Count; i++)
                {
                    if (widths[i] <= 0)
                    {
                        continue;
                    }
                    var rect = new XRect(x, y, widths[i], height);
                    // Gridlines are drawn for every visible cell whether or not the sheet is set
                    // to print them; Excel draws them only when that option is on.
                    gfx.DrawRectangle(gridPen, rect);
                    string text = CellText(row?.GetCell(firstCol + i));
                    if (text.Length > 0)
                    {
                        gfx.Save();
                        gfx.IntersectClip(rect);
                        // Every cell uses the one fixed font and left alignment. The cell fonts,
                        // alignment, fills and merged areas that Excel prints are ignored.
                        gfx.DrawString(text, font, XBrushes.Black,
                                       new XRect(x + Padding, y, widths[i] - Padding, height), XStringFormats.CenterLeft);
                        gfx.Restore();
                    }
                    x += widths[i];
                }
                y += height;
            }
            if (gfx == null)
            {
                // 行がすべて非表示
                AddPage(document, landscape);
                return;
            }
            gfx.Dispose();
        }

        /// <summary>セルの表示文字（数式は計算結果、計算できなければ保存されている結果）</summary>
        private string CellText(ICell cell)
        {
            if (cell == null)
            {
                return string.Empty;
            }
            if (cell.CellType == CellType.Formula)
            {
                try
                {
                    return formatter.FormatCellValue(cell, evaluator);
                }
                catch (Exception)
                {
                    switch (cell.CachedFormulaResultType)
                    {
                        case CellType.Numeric: return cell.NumericCellValue.ToString();
                        case CellType.Boolean: return cell.BooleanCellValue ? "TRUE" : "FALSE";
                        case CellType.String: return cell.StringCellValue;
                        default: return string.Empty;
                    }
                }
            }
            return formatter.FormatCellValue(cell);
        }

        private static PdfPage AddPage(PdfDocument document, bool landscape)
        {
            PdfPage page = document.AddPage();
            // Always A4, whatever paper size the sheet's page setup names; Excel prints on that
            // paper size.
            page.Size = PageSize.A4;
            page.Orientation = landscape ? PageOrientation.Landscape : PageOrientation.Portrait;
            return page;
        }

        private static XGraphics NewPage(PdfDocument document, bool landscape, out double width, out double height)
        {
            PdfPage page = AddPage(document, landscape);
            width = page.Width.Point;
            height = page.Height.Point;
            return XGraphics.FromPdfPage(page);
        }
    }
}
