/*
 * Prints a list of PDF files on a printer the user picks. Every path is checked first, so nothing
 * prints when one file is missing; then a single print dialog chooses the printer and each file is
 * handed to an external program. CreateStartInfo builds the process start info for each platform,
 * and each file sent is logged with its record id and revision number.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing.Printing;
using System.IO;
using System.Windows.Forms;
using Stec.Common.Exception;
using Stec.Common.Log;

namespace DrawingManagementCommon.Print
{
    /// <summary>
    /// PDF の印刷：印刷ダイアログでプリンタを選ばせ（キャンセルなら印刷しない）、そのプリンタへ送る
    /// （Windows は関連付けたアプリの「指定のプリンタへ印刷」、それ以外は lp -d）。
    /// 印刷したレコード・改訂はログに残す。
    /// </summary>
    public static class DmsPrint
    {
        /// <summary>ファイルが見つかりません: {0}</summary>
        public const string MSG_NOT_FOUND = "E0099";

        /// <summary>
        /// PDF を順に印刷する。ファイルが無ければ印刷せずに LogicException（E0099）。
        /// </summary>
        public static void PrintPdf(List<DmsPrintItem> items)
        {
            foreach (DmsPrintItem item in items)
            {
                // Every file is checked before the dialog, so one missing file aborts the whole
                // job before anything is printed.
                if (string.IsNullOrEmpty(item.FilePath) || !File.Exists(item.FilePath))
                {
                    throw new LogicException(MSG_NOT_FOUND, item.FilePath);
                }
            }
            string printer;
            using (var dialog = new PrintDialog { PrinterSettings = new PrinterSettings(), UseEXDialog = true, AllowSomePages = false })
            {
                // Cancel ends the method without printing or logging.
                if (dialog.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
                printer = dialog.PrinterSettings.PrinterName;
            }
            foreach (DmsPrintItem item in items)
            {
                // The process is only started and not waited for, so the log line records that the
                // file was sent, not that it finished printing.
                using (Process process = Process.Start(CreateStartInfo(item.FilePath, printer)))
                {
                }
                StecLogger.Info(string.Format("印刷 RECORD_ID={0} KAITEI_NO={1} {2}", item.RECORD_ID, item.KAITEI_NO, item.FilePath));
            }
        }

        /// <summary>
        /// 印刷のために起動するもの
        /// </summary>
        /// <param name="printer">プリンタ名（空: 既定のプリンタ）</param>
        public static ProcessStartInfo CreateStartInfo(string filePath, string printer = null)
        {
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                // With UseShellExecute, the print or printto verb asks the application registered
                // for the file type to print the file; printto receives the printer name as its
                // argument.
                return string.IsNullOrEmpty(printer)
                    ? new ProcessStartInfo(filePath) { Verb = "print", UseShellExecute = true, CreateNoWindow = true }
                    : new ProcessStartInfo(filePath) { Verb = "printto", Arguments = quote(printer), UseShellExecute = true, CreateNoWindow = true };
            }
            // Without a printer name, lp sends the file to its default destination.
            string destination = string.IsNullOrEmpty(printer) ? string.Empty : "-d " + quote(printer) + " ";
            return new ProcessStartInfo("lp", destination + quote(filePath)) { UseShellExecute = false, CreateNoWindow = true };
        }

        private static string quote(string text)
        {
            // The text is quoted for the command line, with inner quotes escaped as
            // backslash-quote. For example, My "A" becomes "My \"A\"".
            return "\"" + text.Replace("\"", "\\\"") + "\"";
        }
    }
}
