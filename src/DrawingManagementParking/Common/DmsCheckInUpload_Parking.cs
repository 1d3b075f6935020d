/*
 * Converts the drawing files named by record identifiers from CAD to PDF, uploads the results and
 * reports progress on the owning form's status line. UploadPdfConvertFiles drives the flow:
 * GetConvertFileData asks the web API for the target files, DownloadTargetFile fetches each one,
 * the supplied CadToPdf converts them, UploadConvertedFiles sends the outputs and deleteFiles
 * removes the local copies. The two DataTable fields are state shared by these steps:
 * GetConvertFileData fills them and the later steps read and prune them, so it must run first.
 * Failures collect in a dictionary keyed by record identifier, which feeds the error dialog and
 * the failure notice sent through UpdateConvertFileData.
 */
using System;
using System.IO;
using System.Text;
using System.Linq;
using System.Data;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Forms;

using DrawingManagementCommon;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.Trans;
using DrawingManagementCommon.Lang;
using DrawingManagementCommon.Data;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Files;

using DrawingManagementCommon.Message;
using DrawingManagementCommon.Common;

namespace DrawingManagementParking.Common
{
    /// <summary>
    /// Check-in upload for the parking module; it uses the inherited form reference for status
    /// messages and for building web requests.
    /// </summary>
    public class DmsCheckInUpload_Parking : DmsCheckInUpload
    {
        /// <summary>
        /// 受入チェックジョブで取得する情報
        /// </summary>
        /// <remarks>
        /// WEBAPI:188 チェックイン処理_共通_図面主キー取得、管理NO取得
        /// </remarks>
        private enum COLUMNS
        {
            ///<summary>識別子</summary>
            RECORD_ID,
            ///<summary>改訂番号</summary>
            KAITEI_NO,
            ///<summary>追番</summary>
            OI_NO,
            ///<summary>管理図ファイルID</summary>
            FILE_ID,
            ///<summary>管理図ファイル名</summary>
            FILE_NAME,
            ///<summary>文書種別区分</summary>
            DOC_KIND_KBN,
            ///<summary>管理NO</summary>
            KANRI_NO
        }

        /// <summary>
        /// 受入チェックジョブのリクエスト時キー値定義
        /// </summary>
        /// <remarks>
        /// WEBAPI:188 チェックイン処理_共通_図面主キー取得、管理NO取得
        /// </remarks>
        private enum JSON_REQ
        {
            /// <summary>
            /// Member names become request keys through ToString, so renaming a member changes the
            /// key sent; UpdateConvertFileData uses RECORD_ID_LIST and SUCCESS_FLG.
            /// </summary>
            RECORD_ID_LIST,
            CHECK_TIMING,
            SUCCESS_FLG
        }

        /// <summary>
        /// 受入チェックジョブのレスポンス時キー値定義
        /// </summary>
        /// <remarks>
        /// WEBAPI:188 チェックイン処理_共通_図面主キー取得、管理NO取得
        /// </remarks>
        private enum JSON_RES
        {
            /// <summary>
            /// Member names are read as response keys through ToString: the first two by
            /// GetConvertFileData and ERROR_FILE_LIST by UploadConvertedFiles.
            /// </summary>
            TARGET_FILE_LIST,
            TARGET_FILE_INFO,
            ERROR_FILE_LIST
        }

        /// <summary>
        /// Filled, together with messageArgs, by UpdateConvertFileData when its response carries no
        /// message ID.
        /// </summary>
        private string messageId { get; set; }

        private string[] messageArgs { get; set; }

        /// <summary>
        /// 取得した図面ファイル情報
        /// </summary>
        private System.Data.DataTable convFileList = new System.Data.DataTable();

        /// <summary>
        /// Holds per-record info from the same response as convFileList. Error paths look up
        /// KANRI_NO here by RECORD_ID and take the first match, so a record with no row here makes
        /// that lookup throw IndexOutOfRangeException.
        /// </summary>
        private System.Data.DataTable convFileInfo = new System.Data.DataTable();

        /// <summary>
        /// Response message IDs after an upload that still come with an error file list; any other
        /// non-blank ID makes UploadConvertedFiles mark every file as failed.
        /// </summary>
        protected readonly List<string> singleErrList = new List<string>
        {
            "C0037"
        };

        public DmsCheckInUpload_Parking(DmsBaseForm form) : base(form)
        {
        }

        /// <summary>
        /// 図面ファイルアップロードファイルコンバート処理
        /// </summary>
        /// <param name="recordIds">対象識別子</param>
        public void UploadPdfConvertFiles(string[] recordIds, CadToPdf cadToPdf)
        {
            // try/finally restores the cursor on every exit, including the early returns; those
            // returns also skip the final SP0006 status set after the finally block.
            try
            {
                //カーソルを待機状態とする
                Cursor.Current = Cursors.WaitCursor;

                // convertErrDic maps RECORD_ID to a display message and is filled in turn by
                // download, conversion and upload; convertFilePathDic maps FILE_ID to the
                // downloaded local path.
                Dictionary<string, string> convertErrDic = new Dictionary<string, string>();
                Dictionary<string, string> convertFilePathDic = new Dictionary<string, string>();

                // CadToPdf.ConvertCadToPdf fills both lists: the items to upload and the converted
                // outputs to delete afterwards.
                List<DmsFileUploadItem> convertFileList = new List<DmsFileUploadItem>();
                List<DmsFileUploadItem> convertDeleteFileList = new List<DmsFileUploadItem>();
                List<string> recordIdList = new List<string>();

                //ステータスメッセージ切り替え：アップデート通知受領
                form.StatusMessage = DmsMessage.GetMessageWithId("SP0001");

                //最新図面・編集中図面の情報を取得
                convFileList = GetConvertFileData(recordIds, false);
                // Null means the request failed or the server answered with a message ID; the
                // status stays at SP0001.
                if (convFileList == null)
                {
                    return;
                }

                //図面ファイルが存在しない場合はステータス表示し終了
                if (convFileList.Rows.Count == 0)
                {
                    form.StatusMessage = DmsMessage.GetMessageWithId("SP0007");

                    //管理NOが存在しないのはエラーではないため、リターン
                    return;
                }

                //ステータスメッセージ切り替え：認証
                form.StatusMessage = DmsMessage.GetMessageWithId("SP0002");

                //図面ファイルを一時フォルダにダウンロードする
                DownloadTargetFile(ref convertErrDic, ref convertFilePathDic);

                // DownloadTargetFile removes the rows of failed records, so zero rows here means
                // every download failed and there is nothing to convert.
                if (convFileList.Rows.Count > 0)
                {
                    //ステータスメッセージ切り替え：ファイル変換開始
                    form.StatusMessage = DmsMessage.GetMessageWithId("SP0003");

                    //CADファイルをPDFファイルに変換する
                    cadToPdf.ConvertCadToPdf(convertFilePathDic, convFileList, convFileInfo, ref convertErrDic, ref convertFileList, ref convertDeleteFileList);
                }
                else
                {
                    //変換済みファイルの削除
                    deleteFiles(convertFilePathDic, convertDeleteFileList);

                    // convertErrDic cannot be empty here, because rows are removed only for keys
                    // already in it.
                    showErrorMessage(convertErrDic);

                    //エラー情報更新
                    foreach (var key in convertErrDic.Keys)
                    {
                        recordIdList.Add(key);
                    }

                    //ステータスメッセージ切り替え：変換処理失敗通知中
                    form.StatusMessage = DmsMessage.GetMessageWithId("SP0005");

                    // Sends SUCCESS_FLG "0" for each failed record identifier; no success notice
                    // is sent from this method.
                    UpdateConvertFileData(recordIdList, false);

                    //ステータスメッセージ切り替え：変換処理失敗通知完了
                    form.StatusMessage = DmsMessage.GetMessageWithId("SP0006");
                    // This return is inside the try and skips the trailing SP0006 line, which is
                    // why the status is set just above.
                    return;
                }

                // Upload runs only if conversion produced items; upload failures are merged into
                // convertErrDic without replacing earlier entries.
                if (convertFileList.Count > 0)
                {
                    //ステータスメッセージ切り替え：アップロード通知中
                    form.StatusMessage = DmsMessage.GetMessageWithId("SP0004");

                    //図面一式アップロード処理
                    UploadConvertedFiles(convertFileList, ref convertErrDic);
                }

                //変換済みファイルの削除
                deleteFiles(convertFilePathDic, convertDeleteFileList);

                //メッセージにエラーがあるかどうかでステータスメッセージ切り替え：ファイル変換失敗通知
                if (convertErrDic.Count > 0)
                {
                    // Only records that have errors are reported to the server; records that
                    // uploaded cleanly get no call from here.
                    showErrorMessage(convertErrDic);

                    //エラー情報更新
                    foreach (var key in convertErrDic.Keys)
                    {
                        recordIdList.Add(key);
                    }

                    //ステータスメッセージ切り替え：変換処理失敗通知中
                    form.StatusMessage = DmsMessage.GetMessageWithId("SP0005");

                    UpdateConvertFileData(recordIdList, false);
                }
            }
            finally
            {
                //カーソルを戻す  
                Cursor.Current = Cursors.Default;
            }

            /*ステータスメッセージ切り替え：完了*/
            form.StatusMessage = DmsMessage.GetMessageWithId("SP0006");
        }

        /// <summary>
        /// 変換ファイル取得
        /// </summary>
        /// <param name="recordIds">変換対象ファイルの識別子配列</param>
        /// <returns>変換ファイル情報（通信失敗時・メッセージが返った時は null）</returns>
        public DataTable GetConvertFileData(string[] recordIds, bool isCheckWork)
        {
            // The using block disposes the request client after the blocking wait below.
            using (DmsWebRequest webClient = new DmsWebRequest(form))
            {
                //188:チェックイン処理_共通_図面主キー取得、管理NO取得
                webClient.WebAPI = WebAPIDefine.get_DataFiles_Record_Checkin_Common;

                //処理区分「4：共通」
                webClient.ProcId = ProcDefine.Common;

                //対象識別子
                webClient.SetParams(JSON_REQ.RECORD_ID_LIST.ToString(), recordIds);

                //実行タイミング
                webClient.SetParams(JSON_REQ.CHECK_TIMING.ToString(), isCheckWork ? "1" : "0");

                //通信開始
                Task<bool> task = webClient.DoPostAsync();

                //APIレスポンス値を取得
                bool result = task.Result;

                //取得できた場合
                if (result)
                {
                    // task.Result above blocks the calling thread until the POST completes. A
                    // response that carries a message ID is handled like a failed request and ends
                    // in null.
                    if (string.IsNullOrWhiteSpace(webClient.ResMessageId))
                    {
                        //レスポンスヘッダのキー値「RES MESSAGE ID」にメッセージIDの指定がない場合

                        //対象ファイルの一覧を取得
                        convFileList = webClient.DeserializeObject<System.Data.DataTable>(JSON_RES.TARGET_FILE_LIST.ToString());
                        // Overwrites both shared fields, so the later steps work on this
                        // response's data.
                        convFileInfo = webClient.DeserializeObject<System.Data.DataTable>(JSON_RES.TARGET_FILE_INFO.ToString());

                        // Returns the field itself, so DownloadTargetFile's row removals show up
                        // in the caller's table.
                        return convFileList;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// 変換対象ファイルダウンロード
        /// </summary>
        /// <param name="errDic"></param>
        /// <param name="convertFilePathDic"></param>
        private void DownloadTargetFile(ref Dictionary<string, string> errDic, ref Dictionary<string, string> convertFilePathDic)
        {
            // Each row is one file; a record identifier may appear on several rows.
            foreach (DataRow convFile in convFileList.Rows)
            {
                DmsRecordFile file = new DmsRecordFile();

                file.RECORD_ID = convFile[COLUMNS.RECORD_ID.ToString()].ToString();
                // int.Parse throws FormatException when KAITEI_NO or OI_NO is not an integer
                // string; a DBNull value renders as an empty string and fails the same way.
                file.KAITEI_NO = int.Parse(convFile[COLUMNS.KAITEI_NO.ToString()].ToString());
                file.FILE_ID = convFile[COLUMNS.FILE_ID.ToString()].ToString();
                file.FILE_NAME = convFile[COLUMNS.FILE_NAME.ToString()].ToString();
                file.DOC_KIND_KBN = convFile[COLUMNS.DOC_KIND_KBN.ToString()].ToString();
                file.OI_NO = int.Parse(convFile[COLUMNS.OI_NO.ToString()].ToString());

                //隠しファイルパス情報を設定する（取得後は、EDMSビューワが図面を開くためのファイル配置フォルダ固定となる）
                file.SetHiddenPath(false);

                //既にエラーとなっている識別子はスキップ
                if (errDic.ContainsKey(file.RECORD_ID)) continue;

                //ダウンロード成功
                if (file.DowonloadSaveTo(form, false))
                {
                    // Keyed by FILE_ID, so a second row with the same FILE_ID makes Add throw
                    // ArgumentException. The path joins the hidden folder and the hidden file name
                    // with the platform separator.
                    convertFilePathDic.Add(file.FILE_ID, file.Hidden_FilePath + Path.DirectorySeparatorChar + file.Hidden_FileName);
                }
                //ダウンロード失敗
                else
                {
                    // For KANRI_NO "A-100" the entry reads "管理NO：A-100," followed by the l3281
                    // label text. Because of the skip check above, a record gets one entry at
                    // most, and its later rows are not downloaded.
                    DataRow[] errRow = convFileInfo.Select(COLUMNS.RECORD_ID.ToString() + " = '" + file.RECORD_ID + "'");
                    errDic.Add(file.RECORD_ID, "管理NO：" + errRow[0][COLUMNS.KANRI_NO.ToString()].ToString() + "," + DmsLanguage.GetText(LabelId.l3281));
                }
            }

            //エラー結果からコンバート対象から除外する
            if (errDic.Count > 0)
            {
                // Rows are removed after the loop because removing rows from a collection while
                // enumerating it throws. Rows of a failed record that downloaded earlier also
                // leave conversion, but their paths stay in convertFilePathDic, so deleteFiles
                // still removes them.
                foreach (var key in errDic.Keys)
                {
                    DataRow[] delRow = convFileList.Select(COLUMNS.RECORD_ID.ToString() + " = '" + key + "'");
                    foreach (var dr in delRow)
                    {
                        convFileList.Rows.Remove(dr);
                    }
                }
            }
        }

        /// <summary>
        /// 変換ファイルアップロード
        /// </summary>
        /// <param name="convertFileList"></param>
        /// <param name="errDic"></param>
        private void UploadConvertedFiles(List<DmsFileUploadItem> convertFileList, ref Dictionary<string, string> errDic)
        {
            // Becomes true only when the server answers with an error list to read, even an empty
            // one; while it stays false, every file counts as failed.
            bool errFlg = false;

            List<DmsFileUploadItem> errFileList = new List<DmsFileUploadItem>();

            using (DmsWebRequest webClient = new DmsWebRequest(form))
            {
                /*変換後一式登録ファイルアップロード*/
                webClient.WebAPI = WebAPIDefine.get_DataFiles_Record_Upload;

                webClient.ProcId = ProcDefine.DataFileInsert;  //3:データファイル挿入

                //使用言語設定
                webClient.Language = SystemVariable.ApplicationLanguage;

                //アップロード実行
                Task<bool> task = webClient.FileuploadAsync(convertFileList);

                //リクエスト完了
                bool result = task.Result;

                if (result)
                {
                    //エラーファイル一覧を返却する応答の場合
                    errFlg = string.IsNullOrWhiteSpace(webClient.ResMessageId) || singleErrList.Contains(webClient.ResMessageId);

                    // Blank message ID or "C0037" means the list is read; any other ID, or a
                    // failed request, falls through to the loop that fails all files.
                    if (errFlg)
                    {
                        //失敗したファイルが識別子単位で返却されるためエラーリストに設定する
                        errFileList = webClient.DeserializeObject<List<DmsFileUploadItem>>(JSON_RES.ERROR_FILE_LIST.ToString());

                        if (errFileList.Count > 0)
                        {
                            foreach (DmsFileUploadItem errFile in errFileList)
                            {
                                // Keeps the earliest message for a record, so errors from download
                                // or conversion are not replaced and Add never sees a duplicate
                                // key.
                                if (!errDic.ContainsKey(errFile.RECORD_ID))
                                {
                                    DataRow[] errRow = convFileInfo.Select(COLUMNS.RECORD_ID.ToString() + " = '" + errFile.RECORD_ID + "'");
                                    errDic.Add(errFile.RECORD_ID, "管理NO：" + errRow[0][COLUMNS.KANRI_NO.ToString()].ToString() + "," + DmsLanguage.GetText(LabelId.l3283));
                                }
                            }
                        }
                    }
                }
            }

            //通信失敗・その他エラーの場合は全ファイルをエラーとする
            if (!errFlg)
            {
                // Marks every uploaded record that has no entry yet, using the same l3283 label as
                // the error-list path.
                foreach (DmsFileUploadItem errFile in convertFileList)
                {
                    if (!errDic.ContainsKey(errFile.RECORD_ID))
                    {
                        DataRow[] errRow = convFileInfo.Select(COLUMNS.RECORD_ID.ToString() + " = '" + errFile.RECORD_ID + "'");
                        errDic.Add(errFile.RECORD_ID, "管理NO：" + errRow[0][COLUMNS.KANRI_NO.ToString()].ToString() + "," + DmsLanguage.GetText(LabelId.l3283));
                    }
                }
            }
        }

        private void deleteFiles(Dictionary<string, string> convertFilePathDic, List<DmsFileUploadItem> convertDeleteFileList)
        {
            //変換元ファイルの削除
            foreach (var _deleteFilePath in convertFilePathDic.Values)
            {
                // The existence check skips downloads already removed or never written.
                if (File.Exists(_deleteFilePath))
                {
                    File.Delete(_deleteFilePath);
                }
            }
            //変換済みファイルの削除
            foreach (DmsFileUploadItem deleteFile in convertDeleteFileList)
            {
                // LocalPath of each converted output is removed the same way.
                if (File.Exists(deleteFile.LocalPath))
                {
                    File.Delete(deleteFile.LocalPath);
                }
            }
        }

        private void showErrorMessage(Dictionary<string, string> errDic)
        {
            // For two errors A and B the text becomes "\n (A)\n (B)\n"; the leading newline puts
            // the first entry on its own line.
            StringBuilder errMsg = new StringBuilder();
            errMsg.Append("\n");
            if (errDic.Count > 0)
            {
                foreach (var err in errDic.Values)
                {
                    errMsg.Append(string.Format(" ({0})\n", err));
                }

                // The dialog appears only when there is at least one error, so an empty dictionary
                // shows nothing.
                DMSMessageBox.ShowMessage("EP0048", errMsg.ToString());
            }
        }

        /// <summary>
        /// 変換処理で使用する図面情報更新処理
        /// </summary>
        /// <param name="recordIdList"></param>
        /// <param name="isSuccess"></param>
        public void UpdateConvertFileData(List<string> recordIdList, bool isSuccess)
        {
            // Unlike the other requests, this client is built from the UserInfo instance and this
            // object's ToString rather than from the form.
            using (DmsWebRequest webClient = new DmsWebRequest(UserInfo.GetInstance(), this.ToString()))
            {
                //188:チェックイン処理_共通_図面主キー取得、管理NO取得
                webClient.WebAPI = WebAPIDefine.get_DataFiles_Record_Checkin_Common;

                // Same API 188 as GetConvertFileData, but with process ID DataFileInsert and a
                // success flag sent in place of the timing flag.
                webClient.ProcId = ProcDefine.DataFileInsert;    //3:データファイル挿入

                //識別子
                webClient.SetParams(JSON_REQ.RECORD_ID_LIST.ToString(), recordIdList);

                //成功フラグ
                webClient.SetParams(JSON_REQ.SUCCESS_FLG.ToString(), isSuccess ? "1" : "0");
                Task<bool> task = webClient.DoPostAsync();
                // Blocks until the POST completes; nothing is returned, so callers cannot tell
                // whether the update succeeded.
                bool result = task.Result;

                //取得できた場合
                if (result)
                {
                    //成功の場合
                    if (string.IsNullOrWhiteSpace(webClient.ResMessageId))
                    {
                        //レスポンスヘッダのキー値「RES MESSAGE ID」にメッセージIDの指定がない場合
                        messageId = webClient.ResMessageId;
                        // Stored only for a message-free response; otherwise the properties keep
                        // their earlier values.
                        messageArgs = webClient.ResMessageArgs;
                    }
                    //エラー
                    else
                    {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// ステータス更新
        /// </summary>
        /// <param name="recordIds">処理対象データのレコード識別子配列</param>
        public void updateStatus(String[] recordIds)
        {
            CadToPdf cadToPdf = new CadToPdf();

            //最新図面・編集中図面の情報を取得
            var convFileList = this.GetConvertFileData(recordIds, false);

            //図面ファイルが存在する場合はステータス更新
            if (convFileList != null && convFileList.Rows.Count > 0)
            {
                // Reports success for every identifier in recordIds, not only those whose files
                // came back. The local convFileList hides the field of the same name, but the call
                // above has already overwritten both shared fields.
                UpdateConvertFileData(recordIds.ToList(), true);
            }
        }

    }
}
