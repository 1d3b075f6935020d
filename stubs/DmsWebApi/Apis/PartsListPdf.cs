// 図面管理サーバー（WebAPI）の代替: the parts-list sheet the server renders as a PDF (SaveHintsho, ProcType PDF) — A3 landscape,
// the header (drawing number, revision, product, name, model, drafter), the revision history and the parts lines, as many pages as needed.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using StandIn.Fonts;

namespace DmsWebApi.Apis {
  /// <summary>部品表の PDF（ヘッダー・改訂・明細の表）</summary>
  public static class PartsListPdf {
    private const double Mm = 72 / 25.4;

    /// <summary>明細の列（見出し, 列名, 幅 mm）</summary>
    private static readonly (string Title, string Column, double Width)[] MeisaiColumns = {
      ("項番", "KOBAN", 16), ("記号", "KAITEI_KIGO", 14), ("工事", "KOJI_KBN", 14), ("図番", "ZUBAN", 50), ("作業", "SAGYOU", 20),
      ("品名", "HINMEI", 70), ("材質", "ZAISHITSU", 40), ("寸法", "SUNPOU", 50), ("A", "SURYO_A", 14), ("B", "SURYO_B", 14),
      ("C", "SURYO_C", 14), ("D", "SURYO_D", 14), ("備考", "BIKOU", 60),
    };

    private static readonly (string Title, string Column, double Width)[] KaiteiColumns = {
      ("記号", "KAITEI_KIGO", 16), ("来歴", "RAIREKI", 150), ("指示書", "SHIJISHO_NO", 40), ("実施", "JISSHI", 30),
      ("実施日", "KAITEI_DATE", 30), ("記入者", "KAITEI_NAME", 40), ("監査", "KAITEI_STATUS", 40),
    };

    public static byte[] Render(JObject header, string displayKaiteiNo, List<JObject> kaitei, List<JObject> meisai) {
      SystemFontResolver.Install();
      var document = new PdfDocument();
      var title = new XFont(SystemFontResolver.FamilyName, 16, XFontStyleEx.Regular, new XPdfFontOptions(PdfFontEncoding.Unicode));
      var font = new XFont(SystemFontResolver.FamilyName, 8, XFontStyleEx.Regular, new XPdfFontOptions(PdfFontEncoding.Unicode));
      const double rowHeight = 5 * Mm, margin = 12 * Mm;

      XGraphics gfx = null;
      double y = 0;
      int pageNo = 0;
      void NewPage() {
        gfx?.Dispose();
        var page = document.AddPage();
        page.Width = XUnit.FromMillimeter(420);
        page.Height = XUnit.FromMillimeter(297);
        gfx = XGraphics.FromPdfPage(page);
        pageNo++;
        y = margin;
        gfx.DrawString("部品表", title, XBrushes.Black, new XRect(margin, y, 200 * Mm, 8 * Mm), XStringFormats.TopLeft);
        gfx.DrawString(Get(header, "ZUBAN") + "  △" + displayKaiteiNo + "   (" + pageNo + ")", title, XBrushes.Black,
          new XRect(0, y, page.Width.Point - margin, 8 * Mm), XStringFormats.TopRight);
        y += 12 * Mm;
      }
      double Table((string Title, string Column, double Width)[] columns, IEnumerable<JObject> rows) {
        void Row(IEnumerable<string> cells, bool head) {
          if (y + rowHeight > document.Pages[document.PageCount - 1].Height.Point - margin) NewPage();
          double x = margin;
          var texts = cells.ToList();
          for (int i = 0; i < columns.Length; i++) {
            var rect = new XRect(x, y, columns[i].Width * Mm, rowHeight);
            if (head) gfx.DrawRectangle(XBrushes.LightGray, rect);
            gfx.DrawRectangle(new XPen(XColors.Black, 0.5), rect);
            gfx.DrawString(texts[i], font, XBrushes.Black, new XRect(x + 1, y, columns[i].Width * Mm - 2, rowHeight), XStringFormats.CenterLeft);
            x += columns[i].Width * Mm;
          }
          y += rowHeight;
        }
        Row(columns.Select(c => c.Title), true);
        foreach (var r in rows) Row(columns.Select(c => Get(r, c.Column)), false);
        return y += rowHeight;
      }

      NewPage();
      var info = new (string Title, string Column, double Width)[] {
        ("製品", "SEIHIN_TEXT", 50), ("品名", "HINMEI", 90), ("型式", "KATASHIKI", 60), ("作成者", "DRAFTING_NAME", 50), ("作成日", "DRAFTING_DATE", 40),
      };
      Table(info, new[] { header });
      if (Get(header, "KIJI") != "") {
        gfx.DrawString("特記事項: " + Get(header, "KIJI").Replace("\r", "").Replace("\n", " "), font, XBrushes.Black, margin, y);
        y += rowHeight;
      }
      Table(KaiteiColumns, kaitei);
      Table(MeisaiColumns, meisai.Where(m => MeisaiColumns.Any(c => c.Column != "KOBAN" && Get(m, c.Column) != "")));
      gfx.Dispose();
      using (var stream = new MemoryStream()) {
        document.Save(stream, false);
        return stream.ToArray();
      }
    }

    private static string Get(JObject row, string column) => DataStore.Get(row, column);
  }
}
