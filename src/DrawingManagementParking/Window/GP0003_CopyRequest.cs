/*
 * Prints and outputs a copy request, then registers it, working from the form's shared header,
 * detail list (meisai) and request record id. print() posts the header and details, downloads a
 * preview PDF and sends it to the printer. output() fetches destination settings for one machine
 * and downloads each detail marked for output into a per-user working folder. It then copies those
 * files into the destination folder under per-sheet numbered names and writes one .lst job file
 * per sheet that received files. After a successful output the status becomes "4", and on
 * confirmation regist() posts the header and details and closes the form.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using DrawingManagementCommon;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.Data;
using DrawingManagementCommon.Files;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Lang;
using DrawingManagementCommon.Lock;
using DrawingManagementCommon.Print;
using DrawingManagementCommon.Trans;
using DrawingManagementParking.Data;
using SystemVariable = DrawingManagementCommon.Data.SystemVariable;
using Stec.Common.Log;
using static DrawingManagementParking.Common.CopyRequestCommonFunc;

namespace DrawingManagementParking.Window
{
    /// <summary>
    /// EN:
    /// 
    /// Copy Request Registration
    /// Contains logic to support document output jobs to Brain Tech software.
    /// 
    /// JP:
    /// 
    /// 出図依頼登録
    /// ブレインテック ソフトに書類出力ジョブをサポートするロジックを含みます。
    /// 
    /// </summary>
    public partial class GP0003_CopyRequest : DmsBaseForm
    {
        /// <summary>
        /// EN:
        /// 
        /// Prints the Copy Request document.
        /// 
        /// JP:
        /// 
        /// コピーリクエスト文書を印刷します。
        /// 
        /// </summary>
        /// <returns>
        /// EN:
        /// 
        /// A <see langword="void"/> value.
        /// 
        /// JP:
        /// 
        /// A <see langword="void"/> value.
        /// </returns>
        private void print()
        {
            // The combo box must have a selection here, since ToString is called directly on
            // SelectedValue.
            this.header.PRODUCT_KBN_ID = this.Cmb_ProductKbn.SelectedValue.ToString();
            this.header.PRODUCT_KBN_VALUE = this.Cmb_ProductKbn.Text;

            // 発行日 / 希望納期をフォーマット
            CopyRequestHeaderInfo hdr = this.header.getDeepCopy();
            // A deep copy is reformatted so the request carries server-format dates while
            // this.header keeps its own strings. HAKKO_DATE is sent as yyyyMMddHHmmss and
            // KIBO_NOKI as yyyy/MM/dd HH:mm:ss. DateTime.Parse throws FormatException if either
            // header string cannot be parsed.
            hdr.HAKKO_DATE = DateTime.Parse(this.header.HAKKO_DATE).ToString("yyyyMMddHHmmss");
            hdr.KIBO_NOKI = DateTime.Parse(this.header.KIBO_NOKI).ToString("yyyy/MM/dd HH:mm:ss");
            // The request is configured with the print API, process id and PREVIEW download type,
            // plus the copied header and the live detail list, before the download starts.
            using (DmsWebRequest webRequest = new DmsWebRequest(this))
            {
                webRequest.WebAPI = WebAPIDefine.IX_QS0006;
                webRequest.ProcName = DmsLanguage.GetText(LabelId.PG0006_PRINT);
                webRequest.ProcId = ProcDefine.PRO0035;
                webRequest.SetParams(JSON_REQ.CopyRequestHeaderInfo.ToString(), hdr);
                webRequest.SetParams(JSON_REQ.CopyRequestMeisaiList.ToString(), this.meisai);
                webRequest.SetParams(JSON_REQ.DownloadType.ToString(), TYPE_DOWNLOAD.PREVIEW.ToString());

                // ファイルパス編集
                DmsRecordFile recordFile = new DmsRecordFile();
                recordFile.SetHiddenPath(false);
                // The preview name is Hidden_PdfPath, a separator, "Preview_", a second-resolution
                // timestamp and EXT_PDF. Two previews within the same second therefore map to the
                // same path.
                string filePath = recordFile.Hidden_PdfPath + Path.DirectorySeparatorChar.ToString() + "Preview_"
                                + DateTime.Now.ToString("yyyyMMdd_HHmmss")
                                + EXT_PDF;

                // Reading Result blocks the calling UI thread until the download finishes. A false
                // result skips printing silently.
                Task<bool> dlTask = webRequest.DoDownload(Path.GetDirectoryName(filePath), Path.GetFileName(filePath), true, false);
                if (dlTask.Result)
                {
                    int kaiteiNo = 0;
                    // TryParse leaves kaiteiNo at 0 when _kaiteiNo is null or not numeric, so the
                    // print item then gets revision 0.
                    int.TryParse(this._kaiteiNo, out kaiteiNo);

                    List<DmsPrintItem> prints = new List<DmsPrintItem>();
                    // FilePath is rebuilt from the directory and file name of filePath and
                    // resolves to the same downloaded preview.
                    DmsPrintItem printItem = new DmsPrintItem()
                    {
                        RECORD_ID = this._recordId_CopyRequest,
                        KAITEI_NO = kaiteiNo,
                        FilePath = Path.GetDirectoryName(filePath) + Path.DirectorySeparatorChar.ToString() + Path.GetFileName(filePath)
                    };
                    prints.Add(printItem);
                    // A one-item list is handed to PrintPdf, which prints the downloaded preview
                    // for this request record.
                    DmsPrint.PrintPdf(prints);
                }
            }
        }

        /// <summary>
        /// EN:
        /// 
        /// Outputs to Brain Tech application.
        /// 
        /// JP:
        /// 
        /// ブレインテックアプリケーションに出力します。
        /// 
        /// </summary>
        /// <param name="machineNo">
        /// EN:
        /// 
        /// Machine No. from the Brain Tech profile configuration.
        /// 
        /// JP:
        /// 
        /// ブレインテックのプロファイル構成からのマシン番号。
        /// 
        /// </param>
        /// <returns>
        /// EN:
        /// 
        /// A <see langword="void"/> value.
        /// 
        /// JP:
        /// 
        /// A <see langword="void"/> value.
        /// </returns>
        private void output(string machineNo)
        {
            // Writes the target machine to the console only, while elapsed time goes to the debug
            // log at the end.
            System.Console.WriteLine("ブレインテック出力 - 対象：{0}", machineNo);

            // Times the whole output run. An early return after a failed download skips the timing
            // log below.
            Stopwatch sw = new Stopwatch();
            sw.Start();

            // 出力先情報および定義情報取得
            Dictionary<string, string> brainTechInfo = getBrainTechInfo(machineNo);
            // A null result means the lookup failed or the server returned a message. In that case
            // nothing is downloaded or written and only the timing is logged.
            if (brainTechInfo != null)
            {
                // 作業ディレクトリ存在チェック
                // フォルダ構成：ユーザID/BrainTech/Origin/ファイル群
                string folderPath = SystemVariable.PrivateDataFileFolder + Path.DirectorySeparatorChar + UserInfo.GetInstance().UserId + Path.DirectorySeparatorChar + "BrainTech" + Path.DirectorySeparatorChar;
                // The working folder is the user's private data folder plus the user id and a
                // fixed subfolder. Raw downloads land in its "Origin" subfolder and are then
                // renamed one level up by drawing number.
                if (!Directory.Exists(folderPath + "Origin" + Path.DirectorySeparatorChar))
                {
                    Directory.CreateDirectory(folderPath + "Origin" + Path.DirectorySeparatorChar);
                }

                // The finally block deletes the working folder on every exit from this block:
                // success, a failed download, a false check result or an exception.
                try
                {
                    // 対象文書（出力対象）のファイルを取得
                    if (this.getBuhinCheckInfo(false))
                    {
                        // Only details whose SHORI_KBN equals "出力する" are downloaded and output.
                        // All other rows are ignored for this run.
                        List<CopyRequestMeisaiInfo> validMeisai = this.meisai
                                                                      .Where(s => "出力する".Equals(s.SHORI_KBN))
                                                                      .ToList();
                        // Every selected detail must download successfully. The first failure
                        // returns before the destination folder is touched, so no job files are
                        // written for a partial set.
                        foreach (CopyRequestMeisaiInfo meisaiItem in validMeisai)
                        {
                            if (!this.getOutputFile(meisaiItem, folderPath))
                            {
                                return;
                            }
                        }

                        // The "PATH" entry names the destination folder and must be present, or
                        // the dictionary indexer throws KeyNotFoundException.
                        string outputPath = brainTechInfo["PATH"];
                        // The destination folder is created on demand, since doOutput copies files
                        // and job files into it.
                        if (!Directory.Exists(outputPath + Path.DirectorySeparatorChar))
                        {
                            Directory.CreateDirectory(outputPath + Path.DirectorySeparatorChar);
                        }

                        // Status "4" and the button states change only when doOutput finishes.
                        // Registration stays enabled, while both output buttons and book binding
                        // are disabled so the same request is not output twice.
                        if (this.doOutput(validMeisai, brainTechInfo, folderPath))
                        {
                            this.header.IRAI_STATUS = "4";

                            this.Btn_Regist.Enabled = true;
                            this.Btn_Output1.Enabled = false;
                            this.Btn_Output2.Enabled = false;
                            this.Btn_CompBookBinding.Enabled = false;

                            // Asks the QS0006 confirmation. On Yes, regist() posts the header, now
                            // carrying status "4", as an update and closes the form on success.
                            int ret = (int)DMSMessageBox.ShowMessage("QS0006", DmsLanguage.GetText(LabelId.PG0006_PRINT), DmsLanguage.GetText(LabelId.PG0003_COPYREQUEST));
                            if (ret == (int)DialogResult.Yes)
                            {
                                this.regist();
                            }
                        }
                    }
                }
                finally
                {
                    // Recursive delete removes the downloads, the renamed drawing files and the
                    // temporary .lst files together. Files already copied to the destination stay.
                    Directory.Delete(folderPath, true);
                }
            }

            sw.Stop();
            TimeSpan ts = sw.Elapsed;
            // ts.Minutes is only the minutes component, so any whole hours of elapsed time do not
            // appear in this log line.
            StecLogger.Debug(string.Format("出力処理完了まで : {0}分 {1}秒 {2}ミリ秒", ts.Minutes, ts.Seconds, ts.Milliseconds));
        }

        /// <summary>
        /// EN:
        /// 
        /// Gets the Brain Tech Data.
        /// 
        /// JP:
        /// 
        /// ブレインテックデータを取得します。
        /// 
        /// </summary>
        /// <param name="machineNo">
        /// EN:
        /// 
        /// Machine No. from the Brain Tech profile configuration.
        /// 
        /// JP:
        /// 
        /// ブレインテックのプロファイル構成からのマシン番号。
        /// 
        /// </param>
        /// <returns></returns>
        private Dictionary<string, string> getBrainTechInfo(string machineNo)
        {
            // Stays null unless the post succeeds and the server reports no message. output()
            // treats null as "do nothing".
            Dictionary<string, string> ret = null;
            using (DmsWebRequest webRequest = new DmsWebRequest(this))
            {
                webRequest.WebAPI = WebAPIDefine.PostRecord;
                webRequest.ProcName = DmsLanguage.GetText(LabelId.PG0006_PRINT);
                webRequest.ProcId = ProcDefine.PRO0004;
                // Posts a PRINT search for this copy request record with the machine number, so
                // the server returns that machine's settings.
                webRequest.SetParams(JSON_REQ.SearchType.ToString(), TYPE_SEARCH.PRINT.ToString());
                webRequest.SetParams(JSON_REQ.RecordId_CopyRequest.ToString(), _recordId_CopyRequest);
                webRequest.SetParams(JSON_REQ.BrainTechOutputTo.ToString(), machineNo);

                // DoPostAsync is awaited synchronously via Result, blocking the form until the
                // server answers.
                Task<bool> task = webRequest.DoPostAsync(true, "");
                if (task.Result)
                {
                    // A non-empty ResMessageId means the server answered with a message instead of
                    // data, and ret stays null.
                    if (string.IsNullOrWhiteSpace(webRequest.ResMessageId))
                    {
                        // The returned dictionary is read by output() and doOutput() under the
                        // keys "PATH" and "COMMON_SETTING".
                        ret = webRequest.DeserializeObject<Dictionary<string, string>>(JSON_RES.BrainTechInfo.ToString());
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// EN:
        /// 
        /// Gets the Brain Tech Output File.
        /// 
        /// JP:
        /// 
        /// ブレインテック出力ファイルの取得
        /// 
        /// </summary>
        /// <param name="meisaiItem">
        /// EN:
        /// 
        /// Copy Request Detail.
        /// 
        /// JP:
        /// 
        /// コピー依頼詳細。
        /// 
        /// </param>
        /// <param name="tempFolderPath">
        /// EN:
        /// 
        /// The Current Used Temporary Path.
        /// 
        /// JP:
        /// 
        /// 現在使用している一時パス。
        /// 
        /// </param>
        /// <returns>
        /// EN:
        /// 
        /// <see langword="true"/> if any page count, <see langword="false"/> otherwise.
        /// 
        /// JP:
        /// 
        /// ページ数がある場合は <see langword="true"/>、 それ以外の場合は <see langword="false"/>。
        /// </returns>
        private bool getOutputFile(CopyRequestMeisaiInfo meisaiItem, string tempFolderPath)
        {
            bool ret = false;
            // A detail with PAGECOUNT_TOTAL of zero or less returns false. output() then aborts
            // the whole run for that one row.
            if (meisaiItem.PAGECOUNT_TOTAL > 0)
            {
                // 最終版ダウンロード
                string fileType = "PDF";
                string zuban = meisaiItem.ZUBAN;
                string destPath = tempFolderPath + "Origin" + Path.DirectorySeparatorChar;

                // すでにファイルが存在の場合は処理しない
                if (System.IO.File.Exists(tempFolderPath + zuban + EXT_PDF))
                {
                    // A drawing file already renamed into the working folder counts as success
                    // without downloading again. Several details with the same ZUBAN therefore
                    // share one download and one file.
                    return true;
                }
                if (System.IO.File.Exists(tempFolderPath + zuban + EXT_TIFF))
                {
                    return true;
                }

                var recordId = meisaiItem.RECORD_ID;
                var kaiteiNo = meisaiItem.KAITEI_NO;
                using (DmsWebRequest webRequest = new DmsWebRequest(this))
                {
                    webRequest.WebAPI = WebAPIDefine.IX_QS0006;
                    webRequest.ProcName = DmsLanguage.GetText(LabelId.PG0006_PRINT);
                    // Asks for the OUTPUT download of the detail's record and revision, requesting
                    // file type "PDF".
                    webRequest.SetParams(JSON_REQ.DownloadType.ToString(), TYPE_DOWNLOAD.OUTPUT.ToString());
                    webRequest.SetParams("FileType", fileType);
                    webRequest.SetParams(TBW_RECORD.RECORD_ID.ToString(), meisaiItem.RECORD_ID);
                    webRequest.SetParams(TBW_RECORD.KAITEI_NO.ToString(), meisaiItem.KAITEI_NO);

                    // No local name is given, so the file is saved under the name the server
                    // returns, which is read back afterwards from DownloadFileName.
                    string filePath = null; // 任意なファイル名

                    // Blocks until the download ends. A failed task or a server message leaves ret
                    // false, and output() stops.
                    Task<bool> task = webRequest.DoDownload(destPath, filePath, true, false);
                    if (task.Result)
                    {
                        if (string.IsNullOrWhiteSpace(webRequest.ResMessageId))
                        {
                            // 当該フォルダ配下から、サーバから返却されたファイル名のファイルを参照する
                            string fileName = webRequest.DownloadFileName;
                            string ext = Path.GetExtension(fileName);
                            // The server file is moved out of "Origin" and renamed to ZUBAN plus
                            // the server's extension. For example, "Z100" with a returned ".tif"
                            // name becomes Z100.tif. doOutput only looks for ZUBAN + EXT_PDF or
                            // ZUBAN + EXT_TIFF.
                            System.IO.File.Move(destPath + fileName, tempFolderPath + zuban + ext);
                            ret = true;
                        }
                    }
                }
            }
            return ret;
        }

        /// <summary>
        /// EN:
        /// 
        /// Proccess output Brain Tech.
        /// 
        /// JP:
        /// 
        /// プロセス出力ブレインテック。
        /// 
        /// </summary>
        /// <param name="list">
        /// EN:
        /// 
        /// Copy Request Detail List.
        /// 
        /// JP:
        /// 
        /// 依頼明細リストをコピーします。
        /// 
        /// </param>
        /// <param name="info">
        /// EN:
        /// 
        /// The Brain Tech Outputs <see cref="Dictionary{String, String}"/>.
        /// 
        /// JP:
        /// 
        /// The Brain Tech Outputs <see cref="Dictionary{String, String}"/>.
        /// 
        /// </param>
        /// <param name="tempFolderPath">
        /// EN:
        /// 
        /// The Current Used Temporary Path.
        /// 
        /// JP:
        /// 
        /// 現在使用している一時パス。
        /// 
        /// </param>
        /// <returns>
        /// EN:
        /// 
        /// <see langword="true"/> if no exception, otherwise <see langword="false"/>.
        /// 
        /// JP:
        /// 
        /// <see langword="true"/> if no exception, otherwise <see langword="false"/>.
        /// </returns>
        private bool doOutput(List<CopyRequestMeisaiInfo> list, Dictionary<string, string> info, string tempFolderPath)
        {
            bool ret = false;

            // 各PJSheetにより印刷枚数およびファイル出力順一時格納フォルダ
            int cntAll = 0;
            int cntGensun = 0;
            int cntSiji = 0;
            int cntKumizu = 0;
            int cntBuhyo = 0;
            int cntDenki = 0;
            int cntKikai = 0;

            string destPath = info["PATH"];

            // Maps each sheet's int value to two dictionaries. "FILE" holds FileN keys mapped to
            // job file lines, and "DEFINE" holds FileDefineN keys mapped to per-file setting
            // blocks.
            Dictionary<int, Dictionary<string, Dictionary<string, string>>> PJSheetInfo
                = new Dictionary<int, Dictionary<string, Dictionary<string, string>>>();

            // Every PJSHEET value gets an entry up front. This lets setPJSheetInfo and
            // writePJSheet index by sheet without existence checks.
            foreach (PJSHEET pjSheetKbn in Enum.GetValues(typeof(PJSHEET)))
            {
                var infoFile = new Dictionary<string, Dictionary<string, string>>();
                infoFile.Add("FILE", new Dictionary<string, string>());
                infoFile.Add("DEFINE", new Dictionary<string, string>());

                PJSheetInfo.Add((int)pjSheetKbn, infoFile);
            }

            // List order sets the numbering, so the first detail placed in a sheet becomes File1
            // of that sheet and gets prefix 0001.
            foreach (var item in list)
            {
                string zuban = item.ZUBAN;
                string fileName = tempFolderPath + zuban;
                bool isPdf = false;
                string srcFile;
                // When both a PDF and a TIFF exist for a drawing number, the PDF is used.
                if (System.IO.File.Exists(fileName + EXT_PDF))
                {
                    isPdf = true;
                } 
                else if (System.IO.File.Exists(fileName + EXT_TIFF))
                {
                    isPdf = false;
                }
                else
                {
                    // A missing drawing file shows E0099 with the expected path and returns false.
                    // Files already copied for earlier details remain in the destination folder.
                    DMSMessageBox.ShowMessage("E0099", (tempFolderPath + zuban));
                    return ret;
                }
                srcFile = fileName + (isPdf ? EXT_PDF : EXT_TIFF);

                // The ALL copy count depends only on the header, so when it is positive every
                // detail goes into sheet ALL regardless of its attributes.
                if (this.getCopyCount(PJSHEET.ALL) > 0)
                {
                    cntAll++;
                    // The name is the 4-digit counter, ZUBAN, "_", SAGYO, "-", the sheet digit (1
                    // to 7) and the extension. For example, counter 3, ZUBAN "Z100" and SAGYO "A"
                    // as a PDF give 0003Z100_A-1 followed by EXT_PDF. Counters above 9999 widen to
                    // five digits.
                    string copyTo = string.Format(
                                                    "{0}{1}{2}{3}_{4}-{5}{6}",
                                                    destPath, 
                                                    Path.DirectorySeparatorChar,
                                                    string.Format("{0:0000}", cntAll),
                                                    item.ZUBAN, 
                                                    item.SAGYO ?? string.Empty,
                                                    1, 
                                                    (isPdf ? EXT_PDF : EXT_TIFF)
                                                );
                    // Overwrite is on, so files from an earlier run with the same name are
                    // replaced.
                    System.IO.File.Copy(srcFile, copyTo, true);
                    this.setPJSheetInfo(PJSheetInfo, PJSHEET.ALL, item, copyTo, cntAll);
                }
                if (this.getCopyCount(PJSHEET.GENSUN) > 0)
                {
                    // The original-size sheet takes only details whose PAPER_SIZE_DEF is exactly
                    // A1, A2 or A3. A detail can land in several sheets in one pass.
                    if ("A1" == item.PAPER_SIZE_DEF || "A2" == item.PAPER_SIZE_DEF || "A3" == item.PAPER_SIZE_DEF)
                    {
                        cntGensun++;
                        string copyTo = string.Format(
                                                        "{0}{1}{2}{3}_{4}-{5}{6}",
                                                        destPath, Path.DirectorySeparatorChar,
                                                        string.Format("{0:0000}", cntGensun),
                                                        item.ZUBAN,
                                                        item.SAGYO ?? string.Empty,
                                                        2,
                                                        (isPdf ? EXT_PDF : EXT_TIFF)
                                                        );
                        System.IO.File.Copy(srcFile, copyTo, true);
                        this.setPJSheetInfo(PJSheetInfo, PJSHEET.GENSUN, item, copyTo, cntGensun);
                    }
                }
                if (this.getCopyCount(PJSHEET.SIJI) > 0)
                {
                    // Sheets 3 and 5 match on DOCUMENT_TYPE, sheet 4 on DOCUMENT_KBN, and sheets 6
                    // and 7 on TECH_KBN. Each match is an exact string comparison.
                    if ("指示書" == item.DOCUMENT_TYPE)
                    {
                        cntSiji++;
                        string copyTo = string.Format(
                                                        "{0}{1}{2}{3}_{4}-{5}{6}",
                                                        destPath,
                                                        Path.DirectorySeparatorChar,
                                                        string.Format("{0:0000}", cntSiji),
                                                        item.ZUBAN,
                                                        item.SAGYO ?? string.Empty,
                                                        3,
                                                        (isPdf ? EXT_PDF : EXT_TIFF)
                                                        );
                        System.IO.File.Copy(srcFile, copyTo, true);
                        this.setPJSheetInfo(PJSheetInfo, PJSHEET.SIJI, item, copyTo, cntSiji);
                    }
                }
                if (this.getCopyCount(PJSHEET.KUMIZU) > 0)
                {
                    // This test uses DOCUMENT_KBN, not DOCUMENT_TYPE as the SIJI and BUHYO sheets
                    // do.
                    if ("組図" == item.DOCUMENT_KBN)
                    {
                        cntKumizu++;
                        string copyTo = string.Format(
                                                        "{0}{1}{2}{3}_{4}-{5}{6}",
                                                        destPath,
                                                        Path.DirectorySeparatorChar,
                                                        string.Format("{0:0000}", cntKumizu),
                                                        item.ZUBAN,
                                                        item.SAGYO ?? string.Empty,
                                                        4,
                                                        (isPdf ? EXT_PDF : EXT_TIFF)
                                                        );
                        System.IO.File.Copy(srcFile, copyTo, true);
                        this.setPJSheetInfo(PJSheetInfo, PJSHEET.KUMIZU, item, copyTo, cntKumizu);
                    }
                }
                if (this.getCopyCount(PJSHEET.BUHYO) > 0)
                {
                    if ("部品表" == item.DOCUMENT_TYPE)
                    {
                        cntBuhyo++;
                        string copyTo = string.Format(
                                                        "{0}{1}{2}{3}_{4}-{5}{6}",
                                                        destPath,
                                                        Path.DirectorySeparatorChar,
                                                        string.Format("{0:0000}", cntBuhyo), 
                                                        item.ZUBAN,
                                                        item.SAGYO ?? string.Empty,
                                                        5,
                                                        (isPdf ? EXT_PDF : EXT_TIFF)
                                                        );
                        System.IO.File.Copy(srcFile, copyTo, true);
                        this.setPJSheetInfo(PJSheetInfo, PJSHEET.BUHYO, item, copyTo, cntBuhyo);
                    }
                }
                if (this.getCopyCount(PJSHEET.DENKI) > 0)
                {
                    // A detail whose TECH_KBN is neither "電気" nor "機械" is skipped by both
                    // technical sheets.
                    if ("電気" == item.TECH_KBN)
                    {
                        cntDenki++;
                        string copyTo = string.Format(
                                                        "{0}{1}{2}{3}_{4}-{5}{6}",
                                                        destPath,
                                                        Path.DirectorySeparatorChar,
                                                        string.Format("{0:0000}", cntDenki), 
                                                        item.ZUBAN,
                                                        item.SAGYO ?? string.Empty, 
                                                        6, 
                                                        (isPdf ? EXT_PDF : EXT_TIFF)
                                                        );
                        System.IO.File.Copy(srcFile, copyTo, true);
                        this.setPJSheetInfo(PJSheetInfo, PJSHEET.DENKI, item, copyTo, cntDenki);
                    }
                }
                if (this.getCopyCount(PJSHEET.KIKAI) > 0)
                {
                    if ("機械" == item.TECH_KBN)
                    {
                        cntKikai++;
                        string copyTo = string.Format(
                                                        "{0}{1}{2}{3}_{4}-{5}{6}",
                                                        destPath,
                                                        Path.DirectorySeparatorChar,
                                                        string.Format("{0:0000}", cntKikai),
                                                        item.ZUBAN,
                                                        item.SAGYO ?? string.Empty,
                                                        7, 
                                                        (isPdf ? EXT_PDF : EXT_TIFF)
                                                        );
                        System.IO.File.Copy(srcFile, copyTo, true);
                        this.setPJSheetInfo(PJSheetInfo, PJSHEET.KIKAI, item, copyTo, cntKikai);
                    }
                }
            }

            // The "COMMON_SETTING" value is newline-separated text copied line by line into every
            // job file's [JobDefine] section.
            string commonInfo = info["COMMON_SETTING"];
            // Each sheet's counter is matched to its key. Only sheets that received at least one
            // file get a job file, so sheets with zero copies or no matching details produce none.
            foreach (int pjSheet in PJSheetInfo.Keys)
            {
                int cnt = 0;
                switch ((PJSHEET)pjSheet)
                {
                    case PJSHEET.ALL:
                        cnt = cntAll;
                        break;
                    case PJSHEET.GENSUN:
                        cnt = cntGensun;
                        break;
                    case PJSHEET.SIJI:
                        cnt = cntSiji;
                        break;
                    case PJSHEET.KUMIZU:
                        cnt = cntKumizu;
                        break;
                    case PJSHEET.BUHYO:
                        cnt = cntBuhyo;
                        break;
                    case PJSHEET.DENKI:
                        cnt = cntDenki;
                        break;
                    case PJSHEET.KIKAI:
                        cnt = cntKikai;
                        break;
                }

                if (cnt > 0)
                {
                    this.writePJSheet(tempFolderPath, destPath, commonInfo, PJSheetInfo[pjSheet], cnt, (PJSHEET)pjSheet);
                }
            }

            // Reaching here means every copy succeeded. Exceptions from File.Copy or the job
            // writer propagate to output(), whose finally still cleans the working folder.
            ret = true;

            return ret;
        }

        /// <summary>
        /// EN:
        /// 
        /// Gets the copy count corresponding to the <see cref="PJSHEET"/>.
        /// 
        /// JP:
        /// 
        /// <see cref="PJSHEET"/> に対応するコピー数を取得します。
        /// 
        /// </summary>
        /// <param name="type">
        /// EN:
        /// 
        /// The <see cref="PJSHEET"/>.
        /// 
        /// JP:
        /// 
        /// The <see cref="PJSHEET"/>.
        /// 
        /// </param>
        /// <returns>
        /// EN:
        /// 
        /// An int value.
        /// 
        /// JP:
        /// 
        /// An int value.
        /// </returns>
        private int getCopyCount(PJSHEET type)
        {
            // Each sheet's copy count is the sum of seven department distribution counts from the
            // header. For example, HIN 2, SEKKEI 1 and the rest 0 give 3. An unlisted value
            // returns 0.
            int ret = 0;
            if (type == PJSHEET.ALL)
            {
                ret = header.HAIFU_HIN_ALL + header.HAIFU_KOMU_ALL + header.HAIFU_SEISAKU_ALL
                        + header.HAIFU_SEKKEI_ALL + header.HAIFU_SERVICE_ALL + header.HAIFU_SHIZAI_ALL
                        + header.HAIFU_SAP_ALL;
            }
            else if (type == PJSHEET.GENSUN)
            {
                ret = header.HAIFU_HIN_GENSUN + header.HAIFU_KOMU_GENSUN + header.HAIFU_SEISAKU_GENSUN
                        + header.HAIFU_SEKKEI_GENSUN + header.HAIFU_SERVICE_GENSUN + header.HAIFU_SHIZAI_GENSUN
                        + header.HAIFU_SAP_GENSUN;
            }
            else if (type == PJSHEET.SIJI)
            {
                ret = header.HAIFU_HIN_SHIJISHO + header.HAIFU_KOMU_SHIJISHO + header.HAIFU_SEISAKU_SHIJISHO
                        + header.HAIFU_SEKKEI_SHIJISHO + header.HAIFU_SERVICE_SHIJISHO + header.HAIFU_SHIZAI_SHIJISHO
                        + header.HAIFU_SAP_SHIJISHO;
            }
            else if (type == PJSHEET.KUMIZU)
            {
                ret = header.HAIFU_HIN_KUMIZU + header.HAIFU_KOMU_KUMIZU + header.HAIFU_SEISAKU_KUMIZU
                        + header.HAIFU_SEKKEI_KUMIZU + header.HAIFU_SERVICE_KUMIZU + header.HAIFU_SHIZAI_KUMIZU
                        + header.HAIFU_SAP_KUMIZU;
            }
            else if (type == PJSHEET.BUHYO)
            {
                ret = header.HAIFU_HIN_BUHYO + header.HAIFU_KOMU_BUHYO + header.HAIFU_SEISAKU_BUHYO
                        + header.HAIFU_SEKKEI_BUHYO + header.HAIFU_SERVICE_BUHYO + header.HAIFU_SHIZAI_BUHYO
                        + header.HAIFU_SAP_BUHYO;
            }
            else if (type == PJSHEET.DENKI)
            {
                ret = header.HAIFU_HIN_DENKI + header.HAIFU_KOMU_DENKI + header.HAIFU_SEISAKU_DENKI
                        + header.HAIFU_SEKKEI_DENKI + header.HAIFU_SERVICE_DENKI + header.HAIFU_SHIZAI_DENKI
                        + header.HAIFU_SAP_DENKI;
            }
            else if (type == PJSHEET.KIKAI)
            {
                ret = header.HAIFU_HIN_KIKAI + header.HAIFU_KOMU_KIKAI + header.HAIFU_SEISAKU_KIKAI + header.HAIFU_SEKKEI_KIKAI
                        + header.HAIFU_SERVICE_KIKAI + header.HAIFU_SHIZAI_KIKAI + header.HAIFU_SAP_KIKAI;
            }
            return ret;
        }

        /// <summary>
        /// EN:
        /// 
        /// Sets the <see cref="PJSHEET"/> info.
        /// 
        /// JP:
        /// 
        /// <see cref="PJSHEET"/> 情報を設定します。
        /// 
        /// </summary>
        /// <param name="PJSheetInfo">
        /// EN:
        /// 
        /// The PJSheet info <see cref="Dictionary{Int32, Dictionary{String, Dictionary{String, String}}}"/>.
        /// 
        /// JP:
        /// 
        /// The PJSheet info <see cref="Dictionary{Int32, Dictionary{String, Dictionary{String, String}}}"/>.
        /// 
        /// </param>
        /// <param name="kbn">
        /// EN:
        /// 
        /// The <see cref="PJSHEET"/>.
        /// 
        /// JP:
        /// 
        /// The <see cref="PJSHEET"/>.
        /// 
        /// </param>
        /// <param name="meisaiItem">
        /// EN:
        /// 
        /// The Copy Request Detail.
        /// 
        /// JP:
        /// 
        /// Copy Request Detail.
        /// 
        /// </param>
        /// <param name="destFileName">
        /// EN:
        /// 
        /// The destination file.
        /// 
        /// JP:
        /// 
        /// 送付先ファイル。
        /// 
        /// </param>
        /// <param name="count">
        /// EN:
        /// 
        /// As above.
        /// 
        /// JP:
        /// 
        /// As above.
        /// 
        /// </param>
        /// <returns>
        /// EN:
        /// 
        /// A <see langword="void"/> value.
        /// 
        /// JP:
        /// 
        /// A <see langword="void"/> value.
        /// </returns>
        private void setPJSheetInfo(
                                        Dictionary<int, Dictionary<string, Dictionary<string, string>>> PJSheetInfo,
                                        PJSHEET kbn,
                                        CopyRequestMeisaiInfo meisaiItem, string destFileName,
                                        int count
                                    )
        {
            // Only an extension equal to EXT_PDF counts as PDF. Any other extension is labeled
            // TIFF.
            string kbnType = (EXT_PDF == Path.GetExtension(destFileName)) ? "PDF" : "TIFF";
            string fileName = Path.GetFileName(destFileName);
            // For count 2 and file 0002Z100_A-1 with a TIFF extension, the line is "File2="
            // followed by that file name and ",TIFF".
            string fileInfo = string.Format("{0}{1}={2},{3}", "File", count.ToString(), fileName, kbnType);

            Dictionary<string, Dictionary<string, string>> outputInfo = PJSheetInfo[(int)kbn];
            Dictionary<string, string> outputFileInfo = outputInfo["FILE"];
            Dictionary<string, string> outputDefineInfo = outputInfo["DEFINE"];
            // Add would throw on a repeated key, but the per-sheet counter rises once per call, so
            // FileN keys stay unique within a sheet.
            outputFileInfo.Add("File" + count.ToString(), fileInfo);

            String pageSize = meisaiItem.PAPER_SIZE;
            bool isForceOrgSizeFit = false;
            // An item marked "原寸", or any item in the original-size sheet, is forced to original
            // size, and its page size is taken from PAPER_SIZE_DEF.
            if ("原寸" == pageSize || PJSHEET.GENSUN == kbn)
            {
                isForceOrgSizeFit = true;
                pageSize = meisaiItem.PAPER_SIZE_DEF;
            }

            // A page size of "M" gets no FileDefine block, so writePJSheet emits only the file
            // line for it.
            if ("M" != pageSize)
            {
                var strBld = new StringBuilder();

                strBld.Append(string.Format("[{0}{1}]\n", "FileDefine", count));
                // Keeps the second character as the size digit, so "A3" gives OutSize=3 and "B4"
                // gives OutSize=4. The page size needs at least two characters here.
                strBld.Append("OutSize=" + pageSize.Substring(1, 1)); // 先頭のA/Bを除去
                // The A4 rotation line is added only for A4 items that are not forced to original
                // size.
                if (!isForceOrgSizeFit && "A4" == pageSize)
                {
                    strBld.Append("\nDrawingRotateA4=1");
                }

                // The stored block reads, for example, "[FileDefine2]", "OutSize=4" and
                // "DrawingRotateA4=1" joined by newlines, and writePJSheet splits it back into
                // lines.
                outputDefineInfo.Add("FileDefine" + count.ToString(), strBld.ToString());
            }

            return;
        }

        /// <summary>
        /// EN:
        /// 
        /// Writes the PJSheet file.
        /// 
        /// JP:
        /// 
        /// Writes the PJSheet file.
        /// 
        /// </summary>
        /// <param name="tempPath">
        /// EN:
        /// 
        /// The current temporary path.
        /// 
        /// JP:
        /// 
        /// 現在の一時パス。
        /// 
        /// </param>
        /// <param name="destPath">
        /// EN:
        /// 
        /// The destination path.
        /// 
        /// JP:
        /// 
        /// 送付先パス。
        /// 
        /// </param>
        /// <param name="commonInfo">
        /// EN:
        /// 
        /// The common info.
        /// 
        /// JP:
        /// 
        /// 共通情報。
        /// 
        /// </param>
        /// <param name="infos">
        /// EN:
        /// 
        /// The PJSheet info <see cref="Dictionary{String, String}"/>.
        /// 
        /// JP:
        /// 
        /// The PJSheet info <see cref="Dictionary{String, String}"/>.
        /// 
        /// </param>
        /// <param name="count">
        /// EN:
        /// 
        /// As above.
        /// 
        /// JP:
        /// 
        /// As above.
        /// 
        /// </param>
        /// <param name="type">
        /// EN:
        /// 
        /// The <see cref="PJSHEET"/>.
        /// 
        /// JP:
        /// 
        /// The <see cref="PJSHEET"/>.
        /// 
        /// </param>
        /// <returns>
        /// EN:
        /// 
        /// A <see langword="void"/> value.
        /// 
        /// JP:
        /// 
        /// A <see langword="void"/> value.
        /// </returns>
        private void writePJSheet(string tempPath, string destPath, string commonInfo, Dictionary<string, Dictionary<string, string>> infos, int count, PJSHEET type)
        {
            Dictionary<string, string> infoFile = infos["FILE"];
            Dictionary<string, string> infoDefine = infos["DEFINE"];

            // The job file is named by the request number, a hyphen and the sheet's int value,
            // matching the sheet digit used in the copied file names.
            string jobFileName = string.Format("{0}-{1}.lst", header.COPY_REQUEST_NO, (int)type);
            // The job is written in the working folder first and then copied to the destination.
            // The temporary copy is removed with the working folder.
            string fileTemp = tempPath + Path.DirectorySeparatorChar + jobFileName;
            string filePath = destPath + Path.DirectorySeparatorChar + jobFileName;

            // Blank or whitespace-only lines of the common settings are dropped when written.
            string[] commons = commonInfo.Split('\n');

            // StreamWriter created from a path writes UTF-8 by default.
            TextWriter writer = new StreamWriter(fileTemp);
            writer.WriteLine("[JobDefine]");
            writer.WriteLine("Job=" + jobFileName);
            for (int i = 0; i < commons.Length; i++)
            {
                if (!string.IsNullOrWhiteSpace(commons[i]))
                {
                    writer.WriteLine(commons[i]);
                }
            }
            // Paper and fold default to "1" when the header leaves them null.
            writer.WriteLine("Paper=" + (header.YOUSHI_KBN ?? "1"));
            writer.WriteLine("Fold=" + (header.ORI_KBN ?? "1"));

            // Copy uses the same department sum that decided whether this sheet had files at all,
            // so it is always at least 1 here.
            int copies = this.getCopyCount(type);
            writer.WriteLine(string.Format("{0}={1}", "Copy", copies));

            // IN_SONAE takes precedence over IN_HIDUKE. The two differ only in StampNo (9 versus
            // 8), and with neither flag set no stamp lines are written.
            if ("1" == header.IN_SONAE)
            {
                writer.WriteLine("Stamp=1");
                writer.WriteLine("StampNo=9");
                writer.WriteLine("StampColor=2");
                writer.WriteLine("StampDate=1");
                writer.WriteLine("StampPositionMode=0");
            }
            else if ("1" == header.IN_HIDUKE)
            {
                writer.WriteLine("Stamp=1");
                writer.WriteLine("StampNo=8");
                writer.WriteLine("StampColor=2");
                writer.WriteLine("StampDate=1");
                writer.WriteLine("StampPositionMode=0");
            }
            writer.WriteLine(string.Empty);
            writer.WriteLine("[Files]");
            // Files are listed File1 to FileN in the order they were copied. The count equals the
            // number of FILE entries, so every lookup finds a key.
            for (int i = 0; i < count; i++)
            {
                int r = i + 1;
                writer.WriteLine(infoFile["File" + r.ToString()]);
            }
            // Define blocks follow the file list in the same order. Numbers without a block, such
            // as "M" sizes, are skipped, and each block is preceded by a blank line.
            if (infoDefine.Count > 0)
            {
                for (var i = 0; i < count; i++)
                {
                    int r = i + 1;
                    if (infoDefine.ContainsKey("FileDefine" + r.ToString()))
                    {
                        writer.WriteLine(string.Empty);
                        string[] defines = infoDefine["FileDefine" + r.ToString()].Split('\n');
                        for (int j = 0; j < defines.Length; j++)
                        {
                            writer.WriteLine(defines[j]);
                        }
                    }
                }
            }
            // Closing flushes the buffered text before the copy. Without it the destination file
            // could be incomplete.
            writer.Close();

            // Overwrite is on, so a rerun for the same request and sheet replaces the earlier job
            // file.
            System.IO.File.Copy(fileTemp, filePath, true);
        }

        /// <summary>
        /// EN:
        /// 
        /// Registers in Database.
        /// 
        /// JP:
        /// 
        /// データベースに登録します。
        /// 
        /// </summary>
        /// <returns>
        /// EN:
        /// 
        /// A <see langword="void"/> value.
        /// 
        /// JP:
        /// 
        /// A <see langword="void"/> value.
        /// 
        /// </returns>
        private void regist()
        {
            try
            {
                // Blank drawing-number rows are removed before validation. This can leave meisai
                // empty, which the finally block repairs.
                this.deleteBlankZubanRows();

                this.checkInput();

                TYPE_SAVE saveType;
                // Status "0" marks a request not yet registered. It takes issuer, distribution,
                // delivery and order number from the form and is saved as REGIST, while any other
                // status, including "4" set by output(), is saved as UPDATE.
                if (this.header.IRAI_STATUS == "0")
                {
                    this.header.HAKKO_NAME = UserInfo.GetInstance().UserName;
                    this.header.HAIFUSAKI = this.Txt_Tel.Text;
                    // The delivery date is stored back on the header in yyyyMMddHHmmss form.
                    // Unparseable text throws FormatException, and the finally block still runs.
                    this.header.KIBO_NOKI = DateTime.Parse(this.Txt_DeliveryTime.Text).ToString("yyyyMMddHHmmss");
                    this.header.SAKUBAN = this.Txt_Sakuban.Text;
                    saveType = TYPE_SAVE.REGIST;
                }
                else
                {
                    saveType = TYPE_SAVE.UPDATE;
                }

                this.header.PRODUCT_KBN_ID = this.Cmb_ProductKbn.SelectedValue.ToString();
                this.header.PRODUCT_KBN_VALUE = this.Cmb_ProductKbn.Text;

                using (DmsWebRequest webRequest = new DmsWebRequest(this))
                {
                    // The save sends the live header, the cleaned detail list, the save type, the
                    // record id and the group and item id lists together.
                    webRequest.WebAPI = WebAPIDefine.PostRecord;
                    webRequest.ProcName = DmsLanguage.GetText(LabelId.PG0003_COPYREQUEST);
                    webRequest.ProcId = ProcDefine.PRO0003;
                    webRequest.SetParams(JSON_REQ.CopyRequestHeaderInfo.ToString(), this.header);
                    webRequest.SetParams(JSON_REQ.CopyRequestMeisaiList.ToString(), this.meisai);
                    webRequest.SetParams(JSON_REQ.SaveType.ToString(), saveType.ToString());
                    webRequest.SetParams(JSON_REQ.RecordId_CopyRequest.ToString(), this._recordId_CopyRequest);
                    webRequest.SetParams(JSON_REQ.GroupIdList.ToString(), this.groupIdList);
                    webRequest.SetParams(JSON_REQ.KomokuIdList.ToString(), this.komokuIdList);

                    Task<bool> task = webRequest.DoPostAsync(true, "");

                    if (task.Result)
                    {
                        // A server message means the save did not complete normally, so the form
                        // stays open with its data.
                        if (!string.IsNullOrWhiteSpace(webRequest.ResMessageId))
                        {
                            return;
                        }

                        // Per-record errors returned in "ErrorRecords" are shown in one bulk
                        // dialog, and the form stays open.
                        var errorRecords = webRequest.DeserializeObject<List<DmsRecordFile>>("ErrorRecords");
                        if (errorRecords.Count > 0)
                        {
                            DMSMessageBox.ShowProccessErrorBulk(webRequest.ProcName, errorRecords);
                            return;
                        }

                        // After the success message, a newly created request takes its record id
                        // from "CopyIraiRecordId", while an existing request has its TBW_RECORD
                        // exclusion released.
                        DMSMessageBox.ShowMessage("I0001", DmsLanguage.GetText(LabelId.PG0003_COPYREQUEST));

                        // 新規登録した場合
                        if (string.IsNullOrEmpty(this._recordId_CopyRequest))
                        {
                            // Clearing the instruction record id and SAGYO after a new
                            // registration keeps later steps from reusing values tied to the
                            // unsaved state.
                            this._recordId_CopyRequest = webRequest.DeserializeObject<string>("CopyIraiRecordId");
                            this._recordID_Shijisho = string.Empty;
                            this._sagyo = string.Empty;
                        }
                        else
                        {
                            // 排他を解除する
                            this.HaitaRelese(HAITA.TBW_RECORD, new string[] { this._recordId_CopyRequest }, false);
                        }

                        // isUpdated is set before closing so the form's result can report that
                        // data changed.
                        this.isUpdated = true;
                        this.Close();
                    }
                    else
                    {
                        if (!string.IsNullOrWhiteSpace(webRequest.ResMessageId))
                        {
                            return;
                        }
                    }
                }
            }
            finally
            {
                // Runs on every exit, including validation exceptions, and keeps at least one
                // empty detail row so the list is never left empty after blank rows are deleted.
                if (this.meisai.Count == 0)
                {
                    this.meisai.Add(new CopyRequestMeisaiInfo());
                }
            }
        }

    }
}
