// Microsoft.Office.Interop.Excel（Excel の COM 相互運用アセンブリ）の代替: 開いているブックの一覧と Open。
using System;
using System.Collections.Generic;
using System.IO;
using NPOI.SS.UserModel;

namespace Microsoft.Office.Interop.Excel
{
    /// <summary>開いているブックの一覧</summary>
    public class Workbooks
    {
        private readonly List<Workbook> opened = new List<Workbook>();

        internal Workbooks()
        {
        }

        /// <summary>
        /// ブックを開く（xls / xlsx / xlsm を NPOI で読む）。引数は Excel の Workbooks.Open と同じ並び。
        /// ファイルが無い・読めない場合は Excel と同じく例外（メッセージ付き）を投げる。
        /// </summary>
        public Workbook Open(string Filename, object UpdateLinks, object ReadOnly, object Format, object Password,
                             object WriteResPassword, object IgnoreReadOnlyRecommended, object Origin, object Delimiter,
                             object Editable, object Notify, object Converter, object AddToMru, object Local, object CorruptLoad)
        {
            if (string.IsNullOrEmpty(Filename))
            {
                throw new ArgumentException("ファイル名が指定されていません。", nameof(Filename));
            }
            string fullPath = Path.GetFullPath(Filename);
            if (!File.Exists(fullPath))
            {
                throw new FileNotFoundException(string.Format("'{0}' が見つかりません。", fullPath), fullPath);
            }

            IWorkbook book;
            try
            {
                // All arguments but Filename are ignored, so ReadOnly, Password and UpdateLinks
                // change nothing. Errors come as .NET exceptions here, not as the COMException
                // that Excel interop raises.
                using (var stream = new FileStream(fullPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    book = WorkbookFactory.Create(stream);
                }
            }
            catch (Exception ex)
            {
                throw new IOException(string.Format("'{0}' を Excel ブックとして開けません。{1}", fullPath, ex.Message), ex);
            }

            var workbook = new Workbook(this, book);
            opened.Add(workbook);
            return workbook;
        }

        internal void Remove(Workbook workbook)
        {
            opened.Remove(workbook);
        }

        internal void CloseAll()
        {
            foreach (var workbook in opened.ToArray())
            {
                workbook.Close(false, Type.Missing, Type.Missing);
            }
        }
    }
}
