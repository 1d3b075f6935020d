/*
 * Counts PDF pages with PdfSharp and renders one page to an image by running Ghostscript into a
 * temporary PNG. GetPDFPageImage writes to a uniquely named temp file, reads it into a separate
 * Bitmap, and deletes the file in finally whether rendering succeeded or not.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.IO;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using Stec.Common.Log;

namespace DrawingManagementCommon.FormControl
{
    /// <summary>
    /// PDF のページ数と、ページの画像（プレビュー・サムネイル用）。
    /// ページ数は PDF を読んで数え、ページの画像は Ghostscript（Windows は gswin64c、それ以外は gs）で描く。
    /// </summary>
    public static class PDFiumApi
    {
        /// <summary>倍率 1 のときの解像度（dpi）：PDF の 1pt = 1 ピクセル</summary>
        public const double BASE_DPI = 72d;

        /// <summary>
        /// PDF のページ数（ファイルが無い・PDF として読めなければ 0）
        /// </summary>
        public static int GetMaxPage(string path)
        {
            if (string.IsNullOrEmpty(path) || !File.Exists(path))
            {
                // Missing or unreadable files count as zero pages, so callers can treat 0 as
                // nothing to show.
                return 0;
            }
            try
            {
                // Import mode opens the document for reading its pages, which is enough to get
                // PageCount.
                using (PdfDocument document = PdfReader.Open(path, PdfDocumentOpenMode.Import))
                {
                    return document.PageCount;
                }
            }
            catch (Exception ex) when (ex is PdfReaderException || ex is InvalidOperationException || ex is IOException)
            {
                // Parse failures are logged at info level and reported as 0. Other exception types
                // propagate.
                StecLogger.Info("PDF を読めません: " + path + " " + ex.Message);
                return 0;
            }
        }

        /// <summary>
        /// PDF の 1 ページを画像にする
        /// </summary>
        /// <param name="path">PDF のパス</param>
        /// <param name="pageIndex">ページ（0 から）</param>
        /// <param name="scale">倍率（1 で 72dpi）</param>
        /// <returns>ページの画像（呼び出し側で Dispose する）</returns>
        public static Image GetPDFPageImage(string path, int pageIndex, double scale = 1d)
        {
            // A GUID in the name keeps simultaneous renders from sharing a temp file.
            string png = Path.Combine(Path.GetTempPath(), "dms-page-" + Guid.NewGuid().ToString("N") + ".png");
            try
            {
                // Ghostscript numbers pages from 1, hence the + 1.
                int page = pageIndex + 1;
                // The resolution is 72 dpi times scale, formatted with the invariant culture so it
                // uses a decimal point. Example: scale 1.5 gives -r108, and scale 1.25 gives -r90.
                string dpi = (BASE_DPI * scale).ToString("0.##", CultureInfo.InvariantCulture);
                var start = new ProcessStartInfo(ghostscript(),
                    string.Format("-dSAFER -dBATCH -dNOPAUSE -dQUIET -sDEVICE=png16m -dTextAlphaBits=4 -dGraphicsAlphaBits=4 -r{0} -dFirstPage={1} -dLastPage={1} -sOutputFile=\"{2}\" \"{3}\"",
                        dpi, page, png, path))
                {
                    UseShellExecute = false,
                    CreateNoWindow = true,
                    RedirectStandardError = true,
                };
                using (Process process = Process.Start(start))
                {
                    // Standard error is read to the end before waiting, so a full pipe cannot
                    // stall the child process. Its text goes into the exception message.
                    string error = process.StandardError.ReadToEnd();
                    process.WaitForExit();
                    // A nonzero exit code, or a missing output file, counts as failure.
                    if (process.ExitCode != 0 || !File.Exists(png))
                    {
                        throw new InvalidOperationException(string.Format("PDF のページを画像にできません: {0} ({1}) {2}", path, page, error));
                    }
                }
                // 一時ファイルを消せるよう、読み込んだ画像を写して返す
                using (var loaded = new Bitmap(png))
                {
                    return new Bitmap(loaded);
                }
            }
            finally
            {
                // This runs on success and on failure, so no temp PNG is left behind.
                if (File.Exists(png))
                {
                    File.Delete(png);
                }
            }
        }

        private static string ghostscript()
        {
            // The Windows console build is gswin64c and other platforms use gs. With
            // UseShellExecute false, either name is resolved through the PATH.
            return Environment.OSVersion.Platform == PlatformID.Win32NT ? "gswin64c" : "gs";
        }
    }
}
