// Microsoft.Office.Interop.Excel（Excel の COM 相互運用アセンブリ）の代替: ブック（PDF への書き出しと閉じる）。
using System;
using System.IO;
using NPOI.SS.UserModel;
using PdfSharp.Pdf;

namespace Microsoft.Office.Interop.Excel
{
    /// <summary>開いたブック</summary>
    public class Workbook
    {
        private readonly Workbooks owner;
        private IWorkbook book;

        internal Workbook(Workbooks owner, IWorkbook book)
        {
            this.owner = owner;
            this.book = book;
        }

        /// <summary>
        /// ブックを PDF に書き出す。表示されているシートごとに 1 ページ（使用行が収まらなければ複数ページ）、
        /// 使用行のセルの文字を単純な格子に描く。引数は Excel の ExportAsFixedFormat と同じ並び。
        /// </summary>
        public void ExportAsFixedFormat(XlFixedFormatType Type, object Filename, object Quality, object IncludeDocProperties,
                                        object IgnorePrintAreas, object From, object To, object OpenAfterPublish,
                                        object FixedFormatExtClassPtr)
        {
            if (book == null)
            {
                throw new InvalidOperationException("ブックは既に閉じられています。");
            }
            if (Type != XlFixedFormatType.xlTypePDF)
            {
                throw new ArgumentException("PDF 以外の形式には書き出せません。", nameof(Type));
            }
            string path = Filename as string;
            if (string.IsNullOrEmpty(path))
            {
                throw new ArgumentException("書き出し先のファイル名が指定されていません。", nameof(Filename));
            }

            // Quality, IncludeDocProperties, IgnorePrintAreas, From, To, OpenAfterPublish and
            // FixedFormatExtClassPtr are ignored, so every visible sheet is written in full and
            // the PDF is never opened, unlike in Excel.
            var document = new PdfDocument();

            var writer = new SheetPdfWriter(book);
            for (int i = 0; i < book.NumberOfSheets; i++)
            {
                if (book.IsSheetHidden(i) || book.IsSheetVeryHidden(i))
                {
                    continue;
                }
                writer.Write(book.GetSheetAt(i), document);
            }
            if (document.PageCount == 0)
            {
                throw new InvalidOperationException("印刷できるシートがありません。");
            }
            document.Save(Path.GetFullPath(path));
        }

        /// <summary>ブックを閉じる（この代替は読み取り専用で開くので保存するものはない）</summary>
        public void Close(object SaveChanges, object Filename, object RouteWorkbook)
        {
            if (book == null)
            {
                return;
            }
            book.Close();
            book = null;
            owner.Remove(this);
        }
    }
}
