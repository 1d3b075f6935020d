/*
 * Tests the PDF-combining and Excel-to-PDF converters on real files written into a fresh temporary
 * directory for each test. SetUp creates that directory and TearDown deletes it with everything in
 * it, so inputs made by WritePdf or NPOI and the outputs read back with PdfSharp never outlive a
 * test. Combine and ConvertPdf report success as a bool and the failure detail through Message,
 * which the success assertions show as their failure text.
 */
using System.Collections.Generic;
using System.IO;
using DrawingManagementParking.Converter;
using NPOI.XSSF.UserModel;
using NUnit.Framework;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;

namespace DrawingManagementParking.Tests
{
    /// <summary>J28: the conversions the screens use.</summary>
    [TestFixture]
    public class ConverterTests
    {
        private string dir;

        [SetUp]
        public void SetUp()
        {
            // A random name gives each test its own directory, so files from one test can't
            // satisfy or spoil another's checks.
            dir = Path.Combine(Path.GetTempPath(), "dmp-tests-" + Path.GetRandomFileName());
            Directory.CreateDirectory(dir);
        }

        [TearDown]
        public void TearDown() => Directory.Delete(dir, true);

        /// <summary>Writes a PDF whose pages are 100, 200, ... points wide, so each page can be told apart.</summary>
        private string WritePdf(string name, params int[] widths)
        {
            var doc = new PdfDocument();
            foreach (int w in widths)
            {
                PdfPage page = doc.AddPage();
                // The width is each page's identity: a.pdf (100, 200) plus b.pdf (300) must come
                // out as 100, 200, 300 for the order to count as kept.
                page.Width = XUnit.FromPoint(w);
            }
            string path = Path.Combine(dir, name);
            doc.Save(path);
            return path;
        }

        [Test]
        public void CombinePdf_JoinsAllPagesInOrder()
        {
            string a = WritePdf("a.pdf", 100, 200);
            string b = WritePdf("b.pdf", 300);
            string outPath = Path.Combine(dir, "out.pdf");

            var combine = new CombinePdf();
            Assert.That(combine.Combine(new List<string> { a, b }, outPath), Is.True, combine.Message);

            PdfDocument result = PdfReader.Open(outPath, PdfDocumentOpenMode.Import);
            var widths = new List<int>();
            // The cast truncates, which is exact here because every width was set in whole points.
            foreach (PdfPage page in result.Pages) widths.Add((int)page.Width.Point);
            Assert.That(widths, Is.EqualTo(new[] { 100, 200, 300 }));
        }

        [Test]
        public void CombinePdf_MissingInputGivesFalseWithMessage()
        {
            string a = WritePdf("a.pdf", 100);
            var combine = new CombinePdf();
            // The second input doesn't exist, so the converter must return false and set Message.
            bool ok = combine.Combine(new List<string> { a, Path.Combine(dir, "missing.pdf") }, Path.Combine(dir, "out.pdf"));
            Assert.That(ok, Is.False);
            Assert.That(combine.Message, Does.StartWith("PDF結合："));
        }

        [Test]
        public void ExcelToPdf_GivesAtLeastOnePagePerSheet()
        {
            var book = new XSSFWorkbook();
            foreach (string name in new[] { "表紙", "明細" })
            {
                var sheet = book.CreateSheet(name);
                for (int r = 0; r < 3; r++)
                {
                    var row = sheet.CreateRow(r);
                    row.CreateCell(0).SetCellValue(name + r);
                    row.CreateCell(1).SetCellValue(r * 10);
                }
            }
            string src = Path.Combine(dir, "book.xlsx");
            using (var stream = File.Create(src)) book.Write(stream);
            // The test never creates the pdf subfolder, so a pass shows the conversion can write
            // into a folder that doesn't exist yet.
            string dst = Path.Combine(dir, "pdf", "book.pdf");

            var excelToPdf = new ExcelToPdf();
            Assert.That(excelToPdf.ConvertPdf(src, dst), Is.True, excelToPdf.Message);

            PdfDocument result = PdfReader.Open(dst, PdfDocumentOpenMode.Import);
            // Two sheets need at least one page each; more pages still pass, since a sheet may
            // span several pages.
            Assert.That(result.PageCount, Is.GreaterThanOrEqualTo(2));
        }

        [Test]
        public void ExcelToPdf_MissingSourceGivesFalseWithMessage()
        {
            var excelToPdf = new ExcelToPdf();
            bool ok = excelToPdf.ConvertPdf(Path.Combine(dir, "missing.xlsx"), Path.Combine(dir, "out.pdf"));
            Assert.That(ok, Is.False);
            Assert.That(excelToPdf.Message, Does.StartWith("Excel=>PDF変換でErrorが発生しました。"));
        }
    }
}
