/*
 * Parking-specific commands built on DmsCommand. Server calls go through NewFileRequest with a
 * ProcType constant and block on Result. Record lookups share getRecordInfos, which sends the IDs
 * with PROC_INFO and returns the Records rows as JObjects. The data-kind, custom-type,
 * parking-presence and revision-edit checks all read fields such as DATA_KBN, PROHIBIT and
 * CHECK_OUT_USER_ID from those rows. Other members show or download reference PDFs, ask for print
 * permission and CAD extensions, and send records to a publish folder. MakeExcelToPDF converts
 * Excel to PDF locally, with no request.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DrawingManagement.Common;
using DrawingManagementCommon;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.Files;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Lang;
using DrawingManagementCommon.Trans;
using DrawingManagementParking.Const;
using DrawingManagementParking.Converter;
using DrawingManagementParking.Window;
using DrawingManagementCommon.Message;

namespace DrawingManagementParking.Common
{
    /// <summary>
    /// 画面共通の操作（パーキング版）: レコードのデータ区分・文書種別、参照 PDF の表示とダウンロード、印刷権限、
    /// CAD→PDF 変換の対象拡張子、公開フォルダへの送付、Excel→PDF 変換。
    /// 画面（GP0004_TifPreview, G0002P_DialogSendPublish）を開く操作は DmsCommandParking.Windows.cs。
    /// </summary>
    public partial class DmsCommandParking : DmsCommand
    {
        /// <summary>ファイル API の処理区分（パラメータ ProcType）</summary>
        public const string PROC_PRINT_AUTH = "PRINT_AUTH";
        /// <summary>
        /// ProcType used by GetCadConvertExtensionList.
        /// </summary>
        public const string PROC_CAD_EXT = "CAD_EXT";
        /// <summary>
        /// ProcType used by SendToPublishFolder.
        /// </summary>
        public const string PROC_PUBLISH = "PUBLISH";

        /// <summary>
        /// 開いているメイン画面（G0002P_Main）
        /// </summary>
        public override DmsBaseForm GetMainForm()
        {
            // Gives null when no G0002P_Main is open, and the first one when several are open.
            return Application.OpenForms.OfType<G0002P_Main>().FirstOrDefault();
        }

        /// <summary>
        /// レコードの最新の情報（INFO の Records の 1 行: DATA_KBN, DOC_TYPE, HAS_LINK, CHECK_OUT_USER_ID ...）。無ければ null。
        /// </summary>
        private static Newtonsoft.Json.Linq.JObject getRecordInfo(DmsBaseForm form, string recordId, bool isMessage)
        {
            // Null comes back both when the call failed and when Records is empty, for example
            // because the record does not exist.
            var rows = getRecordInfos(form, new[] { recordId }, isMessage);
            return rows?.FirstOrDefault();
        }

        /// <summary>レコードの情報（通信できなければ null）。無いレコードは isMessage なら E0112 で表示する。</summary>
        private static List<Newtonsoft.Json.Linq.JObject> getRecordInfos(DmsBaseForm form, string[] recordIds, bool isMessage)
        {
            using (DmsWebRequest req = NewFileRequest(form, PROC_INFO))
            {
                // isChangeEditKaiteiNo compares the row count against this same DelDupOrBlank
                // result, so the two must stay in step.
                req.SetParams("RECORD_ID_LIST", DelDupOrBlank(recordIds));
                // A failed post, or a message ID that does not allow continuing, returns null.
                // isMessage also goes to DoPostAsync, so silent callers pass false there too.
                if (!req.DoPostAsync(isMessage).Result || !DmsMessage.IsCanContinuWithoutError(req.ResMessageId))
                {
                    return null;
                }
                var errors = req.DeserializeObject<List<DmsRecordFile>>("ErrorRecords");
                // Only the first error record is shown, even when several IDs were not found.
                if (isMessage && errors.Count > 0)
                {
                    DMSMessageBox.ShowMessage(errors[0].MessageId, DmsLanguage.GetText(LabelId.TargetFile), GetRecordDispName(errors[0]));
                }
                // The rows for the IDs that were found are still returned after an error message.
                return req.DeserializeObject<List<Newtonsoft.Json.Linq.JObject>>("Records");
            }
        }

        /// <summary>
        /// データ区分の判定: レコードのデータ区分（K: 空港 / R: 立注 / OLD: 旧形式）。無いレコードは空文字列。
        /// </summary>
        /// <param name="gamenKbn">開こうとする画面の区分（1: 資材補給依頼書 2: 製図依頼書 3: コピー依頼書）。区分の組み合わせは呼び出し元が判定する</param>
        public string checkDataKbn(DmsBaseForm form, string recordId, string gamenKbn)
        {
            var info = getRecordInfo(form, recordId, true);
            // Example: a row with DATA_KBN "R" gives "R". A failed call, a missing record, or a
            // missing field gives "".
            return info == null ? string.Empty : info["DATA_KBN"]?.ToString() ?? string.Empty;
        }

        /// <summary>
        /// レコードの文書種別データ: dataKbn（データ区分）, docType（文書種別）, hasLink（作業リンクがあれば "1"）,
        /// changeableKaitei（改訂番号を変えられる: 他のユーザーがチェックアウトしていない）, enableHaizu（出図禁止にできる: チェックアウト中でない）,
        /// enableHaizuKaijo（出図禁止を解除できる: 出図禁止中）。値は "1" / "0"。
        /// </summary>
        public bool GetParkingCustomType(DmsBaseForm form, string recordId, out Dictionary<string, string> resultList)
        {
            resultList = null;
            // Returns false, with resultList left null, only when the call fails or the record is
            // absent.
            var info = getRecordInfo(form, recordId, true);
            if (info == null)
            {
                return false;
            }
            resultList = new Dictionary<string, string>
            {
                [ConstValueParking.GET_RECORDTYPE_PARKING.dataKbn.ToString()] = info["DATA_KBN"]?.ToString() ?? string.Empty,
                [ConstValueParking.GET_RECORDTYPE_PARKING.docType.ToString()] = info["DOC_TYPE"]?.ToString() ?? string.Empty,
                [ConstValueParking.GET_RECORDTYPE_PARKING.hasLink.ToString()] = info["HAS_LINK"]?.ToString() ?? "0",
            };
            string checkOutUser = info["CHECK_OUT_USER_ID"]?.ToString() ?? string.Empty;
            bool prohibited = info["PROHIBIT"]?.ToString() == "1";
            // Example: no checkout, or a checkout by the logged-in user, gives "1". A checkout by
            // anyone else gives "0".
            resultList[ConstValueParking.GET_RECORDTYPE_PARKING.changeableKaitei.ToString()] =
                checkOutUser.Length == 0 || checkOutUser == DrawingManagementCommon.Data.UserInfo.GetInstance().UserId ? "1" : "0";
            // Stricter than changeableKaitei: a checkout by the logged-in user also gives "0".
            resultList[ConstValueParking.GET_RECORDTYPE_PARKING.enableHaizu.ToString()] = checkOutUser.Length == 0 ? "1" : "0";
            // Only a PROHIBIT value of exactly "1" counts as prohibited.
            resultList[ConstValueParking.GET_RECORDTYPE_PARKING.enableHaizuKaijo.ToString()] = prohibited ? "1" : "0";
            return true;
        }

        /// <summary>
        /// 選んだレコードにパーキングのデータ（データ区分 K / R）が含まれるか
        /// </summary>
        public bool GetContainsParkingData(DmsBaseForm form, string[] recordIds)
        {
            // The lookup runs silently. A failed call is treated as no rows, so the answer is then
            // false.
            var infos = getRecordInfos(form, recordIds, false) ?? new List<Newtonsoft.Json.Linq.JObject>();
            return infos.Any(i => DataKbnIsParking(i["DATA_KBN"]?.ToString()));
        }

        /// <summary>データ区分がパーキング（K: 空港 / R: 立注）か</summary>
        private static bool DataKbnIsParking(string dataKbn)
        {
            // Exact, case-sensitive match. OLD, an empty value, null, or anything else is not
            // parking data.
            return dataKbn == "K" || dataKbn == "R";
        }

        /// <summary>
        /// 改訂番号を変更できるか: 選んだレコードがすべて在り、他のユーザーがチェックアウトしていない
        /// </summary>
        public static bool isChangeEditKaiteiNo(DmsBaseForm form, string[] recordIds)
        {
            string[] ids = DelDupOrBlank(recordIds);
            var infos = getRecordInfos(form, ids, false);
            // Any missing record shortens Records, so the counts differ. Example: three IDs with
            // two found gives false. An ID list that is empty after filtering also gives false.
            if (infos == null || ids.Length == 0 || infos.Count != ids.Length)
            {
                return false;
            }
            string me = DrawingManagementCommon.Data.UserInfo.GetInstance().UserId;
            // A row counts as free when its checkout user is empty or is the logged-in user, and
            // every row must be free.
            return infos.All(i => string.IsNullOrEmpty(i["CHECK_OUT_USER_ID"]?.ToString()) || i["CHECK_OUT_USER_ID"].ToString() == me);
        }

        /// <summary>
        /// 表示できる参照ファイル（PDF）。無ければ null（isMessage ならメッセージを表示）。
        /// </summary>
        /// <param name="procName">処理名（メッセージの対象）</param>
        public DmsRecordFile GetDisplayableRefFile(DmsBaseForm form, string procName, DmsRecordFile file, bool isMessage)
        {
            // GetRefFile runs without messages, so the only message the user sees is the one
            // below, which carries procName.
            DmsRecordFile refFile = GetRefFile(form, file, false);
            if (refFile == null && isMessage)
            {
                // When the file has no MessageId, E0099 is shown instead.
                DMSMessageBox.ShowMessage(file.MessageId ?? "E0099", procName + " " + GetRecordDispName(file));
            }
            return refFile;
        }

        /// <summary>
        /// 参照ファイル（PDF）をダウンロードして開く
        /// </summary>
        /// <param name="isReadOnly">true: 読み取り専用にして開く</param>
        public bool OpenDisplayableRefFile(DmsBaseForm form, DmsRecordFile file, bool isReadOnly)
        {
            DmsRecordFile refFile = this.GetDisplayableRefFile(form, DmsLanguage.GetText(LabelId.Display), file, true);
            // Stops with false before opening anything when there is no displayable reference or
            // DownloadPdf fails.
            if (refFile == null || !refFile.DownloadPdf(form, true, true, false))
            {
                return false;
            }
            // Opens the path built from the reference's Hidden_PdfPath and Hidden_PdfFileName
            // after the download.
            DmsRecordFile.OpenPath(Path.Combine(refFile.Hidden_PdfPath, refFile.Hidden_PdfFileName), isReadOnly);
            return true;
        }

        /// <summary>
        /// 参照ファイル（PDF）だけをダウンロードする（開かない）。通信できなければ false で files は null。
        /// </summary>
        public bool DownloadOnlyRefFile(DmsBaseForm form, string[] recordIds, out List<DmsRecordFile> files, out List<DmsRecordFile> errorFiles)
        {
            // Same call as the general download, with null as the third argument. files and
            // errorFiles come straight from it.
            return this.DownloadRefFiles(form, recordIds, null, out files, out errorFiles);
        }

        /// <summary>
        /// PDF に変換する CAD ファイルの拡張子（"." 付き）
        /// </summary>
        public bool GetCadConvertExtensionList(DmsBaseForm form, out List<string> extensions)
        {
            // Stays null on failure. On success it holds whatever the reply's Extensions field
            // deserializes to.
            extensions = null;
            using (DmsWebRequest req = NewFileRequest(form, PROC_CAD_EXT))
            {
                if (!req.DoPostAsync(true).Result || !DmsMessage.IsCanContinuWithoutError(req.ResMessageId))
                {
                    return false;
                }
                extensions = req.DeserializeObject<List<string>>("Extensions");
                return true;
            }
        }

        /// <summary>
        /// ログインユーザーの印刷制御が印刷可か（参照 PDF の印刷・保存）
        /// </summary>
        public bool IsUserCanPrint()
        {
            // Same answer as IsUserPrintOk.
            return this.IsUserPrintOk();
        }

        /// <summary>
        /// ログインユーザーの印刷制御が印刷可か（サーバーのユーザー情報の印刷制御コード）
        /// </summary>
        public bool IsUserPrintOk()
        {
            // Runs with no form and no messages. It gives false when the post fails, and for any
            // CanPrint value other than "1".
            using (DmsWebRequest req = NewFileRequest(null, PROC_PRINT_AUTH))
            {
                return req.DoPostAsync(false).Result && req.DeserializeObject<string>("CanPrint") == "1";
            }
        }

        /// <summary>
        /// Excel ファイルを PDF に変換する
        /// </summary>
        /// <param name="message">変換できなかった理由</param>
        /// <param name="isDeleteExists">true: 変換先に在るファイルを先に消す</param>
        public static bool MakeExcelToPDF(string srcFilePath, string dstFilePath, out string message, bool isDeleteExists)
        {
            if (isDeleteExists && File.Exists(dstFilePath))
            {
                // The read-only attribute is cleared first, because File.Delete throws on a
                // read-only file.
                File.SetAttributes(dstFilePath, FileAttributes.Normal);
                File.Delete(dstFilePath);
            }
            // Creates the target folder if it is missing. dstFilePath must include a directory
            // part, because CreateDirectory rejects the empty string GetDirectoryName returns for
            // a bare file name.
            Directory.CreateDirectory(Path.GetDirectoryName(dstFilePath));
            var converter = new ExcelToPdf();
            bool ok = converter.ConvertPdf(srcFilePath, dstFilePath);
            // The converter's message is copied whether the conversion succeeded or not.
            message = converter.Message;
            return ok;
        }

        /// <summary>
        /// レコード（最新の改訂）を公開フォルダに送付する。先に firstMsg の実行を確かめ、終われば完了を表示する。
        /// </summary>
        /// <param name="sendType">送付種別</param>
        /// <param name="firstMsg">処理名（確認・完了のメッセージの対象）</param>
        /// <param name="isSilent">true: 確認と完了のメッセージを出さない</param>
        public Task<bool> SendToPublishFolder(DmsBaseForm form, string[] recordIds, string folderId, string sendType, string firstMsg, bool isSilent)
        {
            // Any answer other than Yes to Q0001 ends with false before a request is built.
            if (!isSilent && DMSMessageBox.ShowMessage("Q0001", firstMsg) != DialogResult.Yes)
            {
                return Task.FromResult(false);
            }
            using (DmsWebRequest req = NewFileRequest(form, PROC_PUBLISH))
            {
                req.ProcName = firstMsg;
                req.SetParams("RECORD_ID_LIST", DelDupOrBlank(recordIds));
                // A null folder ID or send type is sent as an empty string.
                req.SetParams("FOLDER_ID", folderId ?? string.Empty);
                req.SetParams("SEND_TYPE", sendType ?? string.Empty);
                if (!req.DoPostAsync(true).Result || !DmsMessage.IsCanContinuWithoutError(req.ResMessageId))
                {
                    return Task.FromResult(false);
                }
                var errors = req.DeserializeObject<List<DmsRecordFile>>("ErrorRecords");
                if (errors.Count > 0)
                {
                    // Record errors are reported in one bulk message with I0007, and this happens
                    // even in silent mode. The completion message I0001 is shown only when there
                    // are no errors and isSilent is false.
                    ShowBulkMessageWithMultiReason(errors, "I0007", firstMsg, new object[] { firstMsg });
                }
                else if (!isSilent)
                {
                    DMSMessageBox.ShowMessage("I0001", firstMsg);
                }
                // The work is already done synchronously, so the returned task is already
                // complete. It is true only when no record came back in ErrorRecords.
                return Task.FromResult(errors.Count == 0);
            }
        }
    }
}
