/*
 * Converts one Excel workbook to a PDF by driving a new Excel instance through COM interop. It
 * creates the destination folder if needed, opens the workbook read-only, exports it as a
 * fixed-format PDF, closes it without saving and quits Excel. Errors at each of three nested
 * levels set Message and make the result false instead of propagating. The finally blocks release
 * the COM references so the Excel process is not kept alive. Extentions lists the file types meant
 * for conversion, but ConvertPdf does not check it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Excel;
using Application = Microsoft.Office.Interop.Excel.Application;

namespace DrawingManagementParking.Converter
{
    /// <summary>
    /// Excel -> PDF 変換処理
    /// </summary>
    public class ExcelToPdf
    {
        /// <summary>
        /// 処理の成否情報を返す
        /// </summary>
        public string Message { get; private set; }

        /// <summary>
        /// 対象拡張子
        /// </summary>
        public List<string> Extentions { get; private set; }

        /// <summary>
        /// ctor
        /// </summary>
        public ExcelToPdf()
        {
            Message = "";
            // The extensions are lowercase and include the dot. List.Contains is case-sensitive,
            // so a caller testing Path.GetExtension output must lowercase it first, or ".XLSX"
            // will not match.
            Extentions = new List<string>() { ".xls", ".xlsm", ".xlsx" };
        }

        /// <summary>
        /// Excel->PDF変換
        /// </summary>
        /// <param name="srcFilePath"></param>
        /// <param name="dstFilePath"></param>
        /// <returns></returns>
        public bool ConvertPdf(string srcFilePath, string dstFilePath)
        {
            bool rtn = true;

            Application excelApp = null;
            Workbook workbook = null;
            Worksheet worksheet = null;

            try
            {
                // If dstFilePath has no directory part, for example out.pdf, GetDirectoryName
                // returns an empty string. CreateDirectory then throws, and the outer catch
                // returns false before Excel is started.
                if (!Directory.Exists(Path.GetDirectoryName(dstFilePath)))
                {
                    // 指定フォルダが存在していない場合
                    Directory.CreateDirectory(Path.GetDirectoryName(dstFilePath));
                }

                excelApp = new Application();
                // Stops Excel from showing dialogs that would block an unattended run. The inner
                // finally turns alerts back on.
                excelApp.DisplayAlerts = false;

                // 1. Excel -> PDF
                try
                {
                    // The arguments set UpdateLinks to false, ReadOnly to true and
                    // IgnoreReadOnlyRecommended to true. As a result, the source file is never
                    // locked for writing and no prompt appears.
                    workbook = excelApp.Workbooks.Open(srcFilePath, false, true, Type.Missing,
                                                             Type.Missing, Type.Missing, true, Type.Missing,
                                                             Type.Missing, Type.Missing, Type.Missing, Type.Missing,
                                                             Type.Missing, Type.Missing, Type.Missing);

                    XlFixedFormatType xlFixedFormat = XlFixedFormatType.xlTypePDF;
                    object quality = XlFixedFormatQuality.xlQualityStandard;
                    bool includeDocProps = true;
                    // Passed as IgnorePrintAreas, so any print areas defined in the workbook limit
                    // what is exported. With From and To left missing, all pages are exported.
                    bool ignorePrint = false;
                    object fromPage = Type.Missing;
                    object toPage = Type.Missing;
                    object optimize = false;
                    object OpenAfterPublish = Type.Missing;

                    try
                    {
                        // Excel's signature puts OpenAfterPublish eighth, so the value named
                        // optimize (false) is what stops the PDF from being opened after export.
                        // The value named OpenAfterPublish fills the last parameter,
                        // FixedFormatExtClassPtr.
                        workbook.ExportAsFixedFormat(xlFixedFormat, dstFilePath, quality, includeDocProps, ignorePrint, fromPage, toPage, optimize, OpenAfterPublish);
                    }
                    catch (Exception ex)
                    {
                        // An export failure is caught here so that the workbook is still closed on
                        // the next line.
                        rtn = false;
                        Message = "Excel=>PDF変換でErrorが発生しました。" + ex.Message;
                    }

                    // Closes without saving (SaveChanges false), so the read-only source is never
                    // written. If Open threw, this line is skipped and workbook stays null.
                    workbook.Close(false, Type.Missing, Type.Missing);
                }
                catch (Exception ex)
                {
                    // If closing also fails after an export error, this message replaces the one
                    // set by the export catch.
                    rtn = false;
                    Message = String.Format("Excel=>PDF変換でErrorが発生しました。{0}", ex.Message);
                }
                finally
                {
                    // excelApp cannot be null here, because this try begins only after the
                    // Application has been created.
                    excelApp.DisplayAlerts = true;

                    worksheet = (Worksheet)ReleaseComObject(worksheet);
                    // The helper returns null, so the local is cleared in the same statement that
                    // releases it.
                    workbook = (Workbook)ReleaseComObject(workbook);
                }

                // Reached even when conversion failed, because the inner catch absorbs every
                // workbook error. Excel is therefore asked to quit in both cases.
                excelApp.Quit();
            }
            catch (Exception ex)
            {
                // Covers folder creation, starting Excel and Quit, and replaces any message set by
                // the inner handlers.
                rtn = false;
                Message = "Errorが発生しました。" + ex.Message;
            }
            finally
            {
                // excelApp is still null if starting Excel threw; the helper ignores null.
                excelApp = (Application)ReleaseComObject(excelApp);
            }

            return rtn;
        }

        /// <summary>
        /// Releases obj only if it is a non-null COM object, and returns null in every case so
        /// callers can clear their variable in one assignment.
        /// </summary>
        private object ReleaseComObject(object obj)
        {
            if (obj != null && Marshal.IsComObject(obj))
            {
                Marshal.ReleaseComObject(obj);
            }
            return null;
        }
    }
}
