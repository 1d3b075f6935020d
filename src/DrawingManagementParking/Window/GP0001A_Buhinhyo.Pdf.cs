/*
 * Builds one combined PDF for the record on this form, and builds upload items for local files.
 * The server's SaveHintsho API renders the header, revision and detail grids into a PDF, which is
 * downloaded into a Preview folder under the record's hidden edit path. Each row in the upload
 * control is then added, either downloaded or read from its local path; Excel files are converted
 * to PDF and other files are copied into a timestamped temporary folder. All collected paths are
 * merged in list order into one file under the user's private data folder.
 */
using DrawingManagement.Form;
using DrawingManagementCommon;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.Data;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Trans;
using DrawingManagementCommon.Utility;
using DrawingManagementParking.Common;
using DrawingManagementParking.Converter;
using FarPoint.Win.Spread;
using Stec.Common.Utility;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
using DrawingManagementCommon.Files;
using FarPoint.Win.Spread.CellType;

namespace DrawingManagementParking.Window
{
    public partial class GP0001A_Buhinhyo : DmsBaseForm
    {
        /// <summary>
        /// PDF作成
        /// </summary>
        private string makePDF(bool preview = false)
        {
            // Stays empty unless the merge succeeds, so an empty string tells the caller that no
            // PDF was produced.
            var result = "";
            // Paths in the order they are handed to Combine: the server-rendered PDF first, then
            // the attachments in grid row order.
            List<string> pdfFileOriginal = new List<string>();

            // Identifies the record by ID, revision number and name, so that SetHiddenPath can
            // work out Hidden_EditFilePath; int.Parse throws if recordKaiteiNo is not numeric.
            DmsRecordFile recordFile = new DmsRecordFile();
            recordFile.RECORD_ID = this.receiveRecordId;
            recordFile.KAITEI_NO = int.Parse(this.recordKaiteiNo);
            recordFile.RECORD_NAME = this.recordRecordName;
            recordFile.SetHiddenPath(false);
            // 編集中フォルダをすべて削除する
            string headerFilePath = recordFile.Hidden_EditFilePath + Path.DirectorySeparatorChar + "Preview" + Path.DirectorySeparatorChar
                                + "Preview.pdf";
            // The Preview folder is emptied on every call, so a stale Preview.pdf from an earlier
            // run cannot be merged by mistake.
            if (Directory.Exists(Path.GetDirectoryName(headerFilePath)))
            {
                DirectoryInfo directoryInfo = new DirectoryInfo(Path.GetDirectoryName(headerFilePath));
                // Read-only attributes are cleared first, because Directory.Delete throws on
                // read-only files.
                removeReadonlyAttribute(directoryInfo);
                Directory.Delete(Path.GetDirectoryName(headerFilePath), true);
            }
            Directory.CreateDirectory(Path.GetDirectoryName(headerFilePath));

            using (DmsWebRequest req = new DmsWebRequest(this))
            {
                // ヘッダー取得
                DataTable headerDt = ScreenToData_Header(false);
                DataTable kaiteiDt = ScreenToData_Kaitei();
                DataTable meisaiDt = ScreenToData_Meisai();

                // With ProcType "PDF", the same save API returns a rendered file rather than
                // saving the grids.
                req.ProcId = ProcDefine.他;
                req.WebAPI = WebAPIDefine.SaveHintsho;
                req.SetParams(SAVE_REQ_PARAMS.ProcType.ToString(), "PDF");
                req.SetParams(SAVE_REQ_PARAMS.DisplayKaiteiNo.ToString(), this.displayKaiteiNo);
                req.SetParams(SAVE_REQ_PARAMS.Header.ToString(), headerDt);
                req.SetParams(SAVE_REQ_PARAMS.Kaitei.ToString(), kaiteiDt);
                req.SetParams(SAVE_REQ_PARAMS.Meisai.ToString(), meisaiDt);

                // Result waits synchronously for the download; on failure the method returns the
                // empty result before any attachment is touched.
                Task<bool> ret = req.DoDownload(Path.GetDirectoryName(headerFilePath));
                if (!ret.Result)
                {
                    return result;
                }
            }
            // This assumes the download wrote its file as Preview.pdf in that folder.
            pdfFileOriginal.Add(headerFilePath);

            // 添付ファイルもPDFで結合する
            var dic = SystemVariable.PrivateDataFileFolder + Path.DirectorySeparatorChar + UserInfo.GetInstance().UserId + Path.DirectorySeparatorChar;
            // The 14-digit timestamp gives each run its own scratch folder for converted and
            // copied attachments, which is deleted at the end.
            var targetDirName = "RP0001_ADDED_" + System.DateTime.Now.ToString("yyyyMMddHHmmss");
            string tempFilePath = "";
            string excelFilePath = "";
            string pdfFile_convert = "";
            DataTable dt = this.ucUploadAddedFiles.AllRows;
            var srcFile_convert = "";
            // 追加ファイルリストで
            foreach (DataRow addRow in dt.Rows)
            {
                var recordFileItem = new DmsRecordFile(addRow);
                // An empty LOCAL_PATH marks a file that is already stored on the server; a
                // non-empty one marks a file picked on this PC.
                srcFile_convert = Stec.Common.Utility.ConvertUtility.ToString(addRow["LOCAL_PATH"], "");
                if (srcFile_convert == "")
                {
                    // Files that fail to download, or that come back with a blank Hidden_FileName,
                    // are skipped silently rather than ending the run.
                    if (recordFileItem.DowonloadSaveTo(this))
                    {
                        if (!string.IsNullOrWhiteSpace(recordFileItem.Hidden_FileName))
                        {
                            // 対象PCにファイルがあるものはファイルパスを登録
                            string exp = Path.GetExtension(recordFileItem.Hidden_FileName);

                            // ファイルがエクセルファイルだったら、PDFに変換してPDFファイルパスを登録
                            if (CON_EXCEL_EXTENTION_XLS.Equals(exp.ToLower())
                                || CON_EXCEL_EXTENTION_XLSX.Equals(exp.ToLower()))
                            {
                                bool convert = false;
                                // Replace swaps every occurrence of the extension text in the
                                // name; for example, "plan.xlsx" becomes "plan" followed by the
                                // PDF extension constant.
                                pdfFile_convert = recordFileItem.Hidden_FileName.Replace(exp, CON_PDF_EXTENTION);
                                tempFilePath = recordFileItem.Hidden_FilePath + Path.DirectorySeparatorChar + recordFileItem.Hidden_FileName;
                                // The converted PDF goes into the scratch folder, not next to the
                                // downloaded original.
                                excelFilePath = dic + targetDirName + Path.DirectorySeparatorChar + pdfFile_convert;

                                string mes;
                                convert = Common.DmsCommandParking.MakeExcelToPDF(tempFilePath, excelFilePath, out mes, true);
                                if (convert)
                                {
                                    pdfFileOriginal.Add(excelFilePath);
                                }
                                else
                                {
                                    // A single failed conversion abandons the whole PDF, and the
                                    // scratch folder is left in place.
                                    return String.Empty;
                                }
                            }
                            else
                            {
                                // Non-Excel downloads are passed to the merge as they are.
                                pdfFileOriginal.Add(recordFileItem.Hidden_FilePath + Path.DirectorySeparatorChar + recordFileItem.Hidden_FileName);
                            }
                        }
                    }
                } 
                else
                {
                    string exp = Path.GetExtension(srcFile_convert);
                    // ファイルがエクセルファイルだったら、PDFに変換してPDFファイルパスを登録
                    if (CON_EXCEL_EXTENTION_XLS.Equals(exp.ToLower()) 
                        || CON_EXCEL_EXTENTION_XLSX.Equals(exp.ToLower()))
                    {
                        bool convert = false;
                        // Local rows build the output name from FILE_NAME, which has no extension,
                        // so the PDF extension is appended instead of replaced.
                        pdfFile_convert = recordFileItem.FILE_NAME + CON_PDF_EXTENTION;
                        tempFilePath = srcFile_convert;
                        excelFilePath = dic + targetDirName + Path.DirectorySeparatorChar + pdfFile_convert;

                        string mes;
                        convert = Common.DmsCommandParking.MakeExcelToPDF(tempFilePath, excelFilePath, out mes, true);
                        if (convert)
                        {
                            pdfFileOriginal.Add(excelFilePath);
                        }
                        else
                        {
                            return String.Empty;
                        }
                    }
                    else
                    {
                        // 対象ファイル
                        excelFilePath = dic + targetDirName;
                        // The Excel branch relies on the converter to create this folder; this
                        // branch creates it explicitly before copying.
                        if (!Directory.Exists(excelFilePath))
                        {
                            Directory.CreateDirectory(excelFilePath);
                        }
                        // FILE_NAME plus DOC_KIND_KBN rebuilds the original name, as
                        // CreateDmsFileUploadItem sets them from one path; for example,
                        // "C:\x\spec.pdf" gives "spec" and ".pdf". An existing copy is
                        // overwritten.
                        File.Copy(srcFile_convert, excelFilePath + Path.DirectorySeparatorChar + recordFileItem.FILE_NAME + recordFileItem.DOC_KIND_KBN, true);
                        pdfFileOriginal.Add(excelFilePath + Path.DirectorySeparatorChar + recordFileItem.FILE_NAME + recordFileItem.DOC_KIND_KBN);
                    }
                }
            }

            // This is true whenever the method gets this far, because the header PDF is always
            // added first.
            if (pdfFileOriginal.Count > 0)
            {
                // PDFファイルを結合する
                CombinePdf combinePdf = new CombinePdf();

                // リストファイル保存先
                string listFilePath = dic + recordRecordName;
                // The output folder is named after the record, so every merge for a record lands
                // in the same place.
                if (!Directory.Exists(listFilePath))
                {
                    Directory.CreateDirectory(listFilePath);
                }
                string fileName = "";
                // The "_preview" tag keeps preview output apart from final output; for example,
                // "ABC" becomes "ABC_preview" plus 14 digits plus ".pdf".
                if (preview)
                {
                    fileName = recordRecordName + "_preview" + System.DateTime.Now.ToString("yyyyMMddHHmmss") + ".pdf";
                } else
                {
                    fileName = recordRecordName + System.DateTime.Now.ToString("yyyyMMddHHmmss") + ".pdf";
                }
                listFilePath = listFilePath + Path.DirectorySeparatorChar + fileName;

                if (combinePdf.Combine(pdfFileOriginal, listFilePath))
                {
                    result = listFilePath;
                    if (preview)
                    {
                        // srcFile_convert still holds LOCAL_PATH from the last row in the loop, or
                        // "" if there were no rows.
                        this.previewPath = srcFile_convert;
                    }
                }

            }

            // CopyしたPDFは削除
            if (Directory.Exists(dic + targetDirName))
            {
                // The scratch copies are only inputs to the merge; the merged file is in the
                // record folder, so deleting this folder leaves it intact.
                Directory.Delete(dic + targetDirName, true);
            }

            return result;
        }

        /// <summary>
        /// Fills an upload item for a local file, taking its file ID from the server's latest file
        /// sequence for this record.
        /// </summary>
        private DmsFileUploadItem CreateDmsFileUploadItem(string filePath)
        {
            DmsFileUploadItem result = new DmsFileUploadItem();
            // Stays empty if the request fails or no row comes back, and is stored on the item as
            // empty.
            string fileId = "";

            using (DmsWebRequest webreq = new DmsWebRequest(this))
            {
                // 前回ファイル連番の最大値を取得
                webreq.ProcId = ProcDefine.データベース更新;
                webreq.WebAPI = WebAPIDefine.MaxFileSequence;
                webreq.SetParams(TBW_RECORD.RECORD_ID.ToString(), this.receiveRecordId);
                // FILE_SYU_KB "1" and ProcType "FILEID" narrow the lookup to the ID wanted here.
                webreq.SetParams(TBW_FILE.FILE_SYU_KB.ToString(), "1");
                webreq.SetParams(SEARCH_REQ_PARAMS.ProcType.ToString(), "FILEID");

                var webTask = webreq.DoPostAsync(true);
                if (webTask.Result)
                {
                    // A message ID means the server reported a problem; the message is shown and
                    // the item is returned with none of its fields set.
                    if (!String.IsNullOrWhiteSpace(webreq.ResMessageId))
                    {
                        DMSMessageBox.ShowMessage(webreq.ResMessageId, webreq.ResMessageArgs);
                        return result;
                    }
                    DataTable retTable = webreq.DeserializeObject<DataTable>("FileId");
                    if (retTable.Rows.Count > 0)
                    {
                        DataRow row = retTable.Rows[0];
                        // Only the first row is read, so the ID is whatever the server returns
                        // there.
                        fileId = row[TBW_FILE_WORK.FILE_ID.ToString()].ToString();
                    }
                }
            }

            result.LocalPath = filePath;

            // FileName and FILE_NAME both drop the extension, which is stored separately in
            // DOC_KIND_KBN with its leading dot.
            result.FileName = System.IO.Path.GetFileNameWithoutExtension(filePath);
            result.FILE_NAME = System.IO.Path.GetFileNameWithoutExtension(filePath);
            result.RECORD_ID = this.receiveRecordId;
            result.FILE_ID = fileId;
            result.DOC_KIND_KBN = System.IO.Path.GetExtension(filePath);
            // The item is flagged as a main file added by drag and drop.
            result.MAIN_FILE_FLG = "1";
            result.Drag_Drop_Flag = "1";

            return result;
        }

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージド リソースを破棄する場合は true。場合は false を破棄しません。</param>
        protected override void Dispose(bool disposing)
        {
            // Only the designer's component container is disposed here before the base form cleans
            // up.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
