using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Stec.Common.Exception;
using Stec.Common.Log;

namespace DrawingManagementCommon.Print
{
    /// <summary>
    /// PDF の印刷：既定のプリンタへ送る（Windows は関連付けたアプリの「印刷」、それ以外は lp）。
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
                if (string.IsNullOrEmpty(item.FilePath) || !File.Exists(item.FilePath))
                {
                    throw new LogicException(MSG_NOT_FOUND, item.FilePath);
                }
            }
            foreach (DmsPrintItem item in items)
            {
                using (Process process = Process.Start(CreateStartInfo(item.FilePath)))
                {
                }
                StecLogger.Info(string.Format("印刷 RECORD_ID={0} KAITEI_NO={1} {2}", item.RECORD_ID, item.KAITEI_NO, item.FilePath));
            }
        }

        /// <summary>
        /// 印刷のために起動するもの
        /// </summary>
        public static ProcessStartInfo CreateStartInfo(string filePath)
        {
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                return new ProcessStartInfo(filePath) { Verb = "print", UseShellExecute = true, CreateNoWindow = true };
            }
            return new ProcessStartInfo("lp", "\"" + filePath.Replace("\"", "\\\"") + "\"") { UseShellExecute = false, CreateNoWindow = true };
        }
    }
}
