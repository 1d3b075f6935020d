/*
 * Shared record operations on the client side: one instance is registered through SetInstance at
 * startup and read back through GetInstance. It fetches record info, downloads reference PDFs and
 * main files to open, save or print them, and drives checkout, check-in and checkout cancel. Each
 * server call is a DmsFile request built by NewFileRequest with a ProcType value. Most operations
 * start from GetCurrentInfo, which returns usable records together with records that carry a
 * MessageId. Records that could not be handled keep or receive a MessageId and are collected into
 * error lists. ShowError turns those lists into one bulk message that names each record with its
 * reason.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DrawingManagementCommon;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.Data;
using DrawingManagementCommon.Files;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Lang;
using DrawingManagementCommon.Trans;
using DrawingManagementCommon.Message;

namespace DrawingManagement.Common
{
    /// <summary>
    /// 画面共通の操作。製品版ごとの派生クラスを起動時に SetInstance で登録する。
    /// レコード（識別子）の情報取得、参照 PDF・元ファイルを開く／保存する／印刷する、チェックアウト・チェックイン、
    /// 処理できなかったレコードの一覧表示を受け持つ。サーバーとは WebAPI DmsFile（パラメータ ProcType）でやり取りする。
    /// </summary>
    public abstract class DmsCommand
    {
        /// <summary>ファイル API の処理区分（パラメータ ProcType）</summary>
        public const string PROC_INFO = "INFO";
        /// <summary>
        /// GetCurrentInfo sends INFO, uploadEditFiles sends LIST and UPLOAD, GetRefFile sends
        /// REF_FILE, and postCheckout sends the three checkout values; each string is sent
        /// unchanged as ProcType.
        /// </summary>
        public const string PROC_LIST = "LIST";
        public const string PROC_REF_FILE = "REF_FILE";
        public const string PROC_UPLOAD = "UPLOAD";
        public const string PROC_CHECKOUT = "CHECKOUT";
        public const string PROC_CHECKIN = "CHECKIN";
        public const string PROC_CHECKOUT_CANCEL = "CHECKOUT_CANCEL";

        /// <summary>一覧表示に使うメッセージ（本文 "{0}\n{1}": メッセージとレコードの一覧）</summary>
        public const string BULK_ERROR_MESSAGE = "E0150";
        /// <summary>
        /// showBulk uses BULK_ERROR_MESSAGE for message IDs that start with E or C, and this one
        /// for every other ID.
        /// </summary>
        public const string BULK_INFO_MESSAGE = "I0150";

        /// <summary>
        /// One shared instance: GetInstance returns null until SetInstance has run, and a later
        /// SetInstance replaces the earlier instance.
        /// </summary>
        private static DmsCommand instance;

        public static void SetInstance(DmsCommand command)
        {
            instance = command;
        }

        public static DmsCommand GetInstance()
        {
            return instance;
        }

        /// <summary>
        /// 開いているメイン画面（無ければ null）
        /// </summary>
        public abstract DmsBaseForm GetMainForm();

        /// <summary>
        /// 画面の親画面: 開いた元の画面（OwnerForm）をたどった一番上の画面。元の画面が無ければメイン画面。
        /// </summary>
        public DmsBaseForm GetParentForm(DmsBaseForm form)
        {
            // Walks OwnerForm up to the top. If C was opened from B and B from A, GetParentForm(C)
            // returns A. A form with no owner gets the main form rather than itself, and that may
            // be null when no main form is open.
            DmsBaseForm parent = form.OwnerForm;
            if (parent == null)
            {
                return this.GetMainForm();
            }
            while (parent.OwnerForm != null)
            {
                parent = parent.OwnerForm;
            }
            return parent;
        }

        /// <summary>
        /// 画面を前面に出す（最小化されていれば元に戻す）
        /// </summary>
        public static void ActivateForm(DmsBaseForm form)
        {
            // Null or disposed forms are ignored, so callers can pass a reference that may already
            // be closed.
            if (form == null || form.IsDisposed)
            {
                return;
            }
            // A minimized form is restored to Normal before Show and Activate bring it to the
            // front.
            if (form.WindowState == FormWindowState.Minimized)
            {
                form.WindowState = FormWindowState.Normal;
            }
            form.Show();
            form.Activate();
        }

        /// <summary>
        /// 重複と空白を除く（順序は最初に現れた順）
        /// </summary>
        public static string[] DelDupOrBlank(string[] values)
        {
            // The same as RemoveDuplication with blanks removed and a case-sensitive comparison.
            return RemoveDuplication(values, true, false);
        }

        /// <summary>
        /// 重複を除く（順序は最初に現れた順）
        /// </summary>
        /// <param name="isRemoveBlank">true: 空白（null・空・空白だけ）も除く</param>
        /// <param name="isIgnoreCase">true: 大文字と小文字を区別しない</param>
        public static string[] RemoveDuplication(string[] values, bool isRemoveBlank, bool isIgnoreCase)
        {
            // A null array is treated as empty. Distinct keeps the first occurrence in input
            // order. For example, {"A", " ", "a", "A"} with blanks removed gives {"A", "a"} with
            // ordinal comparison and {"A"} when case is ignored.
            IEnumerable<string> result = values ?? new string[0];
            if (isRemoveBlank)
            {
                result = result.Where(v => !string.IsNullOrWhiteSpace(v));
            }
            return result.Distinct(isIgnoreCase ? StringComparer.OrdinalIgnoreCase : StringComparer.Ordinal).ToArray();
        }

        /// <summary>
        /// 開けるレコード（理由のメッセージ ID が無い）と開けないレコード（ある）に分ける
        /// </summary>
        public static void GetOpenErrorList(List<DmsRecordFile> list, out List<DmsRecordFile> canOpenList, out List<DmsRecordFile> errorList)
        {
            // Both lists keep the input order. An empty MessageId counts the same as a null one,
            // so such records are treated as openable.
            canOpenList = list.Where(f => string.IsNullOrEmpty(f.MessageId)).ToList();
            errorList = list.Where(f => !string.IsNullOrEmpty(f.MessageId)).ToList();
        }

        /// <summary>
        /// レコードの表示名: レコード名（無ければファイル名、識別子）と改訂番号
        /// </summary>
        public static string GetRecordDispName(DmsRecordFile file)
        {
            // Example: an empty RECORD_NAME, FILE_NAME "plan" and KAITEI_NO 3 give "plan (3)".
            // Without a revision number the name is returned alone, and RECORD_ID is the last
            // fallback.
            string name = !string.IsNullOrEmpty(file.RECORD_NAME) ? file.RECORD_NAME
                : !string.IsNullOrEmpty(file.FILE_NAME) ? file.FILE_NAME : file.RECORD_ID;
            return file.KAITEI_NO.HasValue ? string.Format("{0} ({1})", name, file.KAITEI_NO.Value) : name;
        }

        /// <summary>
        /// 処理できなかったレコードを表示する。対象を選んでいなければ「対象を選択してください」。
        /// </summary>
        /// <param name="isSelected">対象を選んでいたか</param>
        /// <param name="target">対象の名前のラベル（既定: 対象ファイル）</param>
        public static void ShowError(List<DmsRecordFile> errorList, bool isSelected, LabelId target = LabelId.TargetFile)
        {
            // With nothing selected, errorList is ignored and only E0002 is shown, with the target
            // label as its argument.
            if (!isSelected)
            {
                DMSMessageBox.ShowMessage("E0002", DmsLanguage.GetText(target));
                return;
            }
            // Nothing is shown when every record succeeded.
            if (errorList == null || errorList.Count == 0)
            {
                return;
            }
            // C0037 starts with C, so showBulk shows it through the error bulk message; the target
            // label serves as both the list heading and the message argument.
            ShowBulkMessageWithMultiReason(errorList, "C0037", DmsLanguage.GetText(target), null);
        }

        /// <summary>
        /// メッセージと、レコードごとの理由（各レコードのメッセージ ID の本文）の一覧を表示する
        /// </summary>
        /// <param name="title">一覧の見出し（null なら無し）</param>
        /// <param name="args">メッセージの差し込み引数（null なら見出し）</param>
        public static void ShowBulkMessageWithMultiReason(List<DmsRecordFile> list, string messageId, string title, object[] args)
        {
            // Builds one line per record: the display name, then, when the record has a MessageId,
            // " : " and that message's text with the display name as its first argument.
            var lines = new List<string>();
            if (!string.IsNullOrEmpty(title))
            {
                lines.Add("[" + title + "]");
            }
            foreach (DmsRecordFile file in list)
            {
                string reason = string.IsNullOrEmpty(file.MessageId) ? string.Empty
                    : " : " + DMSMessageBox.GetMessageText(file.MessageId, GetRecordDispName(file), string.Empty);
                lines.Add(GetRecordDispName(file) + reason);
            }
            // When args is null, the title becomes the only message argument, which is what
            // ShowError relies on.
            showBulk(messageId, args ?? new object[] { title }, lines);
        }

        /// <summary>
        /// 1 つのメッセージと、レコード名の一覧（1 行に columns 件）を表示する
        /// </summary>
        public static void ShowSingleMessageWithBulkList(List<DmsRecordFile> list, string messageId, object[] args, int columns)
        {
            // A column count of zero or less is treated as 1. Example: 5 records with columns 2
            // give three lines, "a, b", "c, d" and "e".
            int perLine = Math.Max(1, columns);
            var names = list.Select(GetRecordDispName).ToList();
            var lines = new List<string>();
            for (int i = 0; i < names.Count; i += perLine)
            {
                lines.Add(string.Join(", ", names.Skip(i).Take(perLine)));
            }
            showBulk(messageId, args ?? new object[0], lines);
        }

        /// <summary>メッセージの本文の後に一覧を付けて表示する（種類はメッセージ ID の頭文字: E・C はエラー、他は情報）</summary>
        private static void showBulk(string messageId, object[] args, List<string> lines)
        {
            // The message ID is appended in parentheses to the resolved text. That text becomes
            // the first argument of the E0150 or I0150 wrapper, and the list joined by
            // Environment.NewLine becomes the second.
            string text = DMSMessageBox.GetMessageText(messageId, args) + " (" + messageId + ")";
            bool isError = messageId.StartsWith("E") || messageId.StartsWith("C");
            DMSMessageBox.ShowMessage(isError ? BULK_ERROR_MESSAGE : BULK_INFO_MESSAGE, text, string.Join(Environment.NewLine, lines));
        }

        /// <summary>
        /// ファイル API の要求
        /// </summary>
        protected static DmsWebRequest NewFileRequest(DmsBaseForm form, string procType)
        {
            // Starts from DmsRecordFile.NewRequest, then points the request at DmsFile and sets
            // ProcType; callers add the other parameters before posting.
            DmsWebRequest req = DmsRecordFile.NewRequest(form);
            req.WebAPI = WebAPIDefine.DmsFile;
            req.SetParams("ProcType", procType);
            return req;
        }

        /// <summary>
        /// レコードの最新の情報（識別子・最新の改訂番号・レコード名）。無いレコードは理由のメッセージ ID 付きで返す。通信できなければ null。
        /// </summary>
        /// <param name="isMessage">true: サーバーのメッセージを表示する</param>
        public List<DmsRecordFile> GetCurrentInfo(DmsBaseForm form, string[] recordIds, bool isMessage)
        {
            // Blank and duplicate IDs are removed before posting. Null is returned when the post
            // fails or when the server message does not allow continuing.
            using (DmsWebRequest req = NewFileRequest(form, PROC_INFO))
            {
                req.SetParams("RECORD_ID_LIST", DelDupOrBlank(recordIds));
                if (!req.DoPostAsync(isMessage).Result || !DmsMessage.IsCanContinuWithoutError(req.ResMessageId))
                {
                    return null;
                }
                var list = req.DeserializeObject<List<DmsRecordFile>>("Records");
                // Records found come first, followed by the error records, which already carry
                // their MessageId from the server.
                list.AddRange(req.DeserializeObject<List<DmsRecordFile>>("ErrorRecords"));
                return list;
            }
        }

        /// <summary>
        /// レコード（最新の改訂）の表示用 PDF（参照ファイル）。無ければ null（isMessage ならサーバーのメッセージを表示）。
        /// </summary>
        protected static DmsRecordFile GetRefFile(DmsBaseForm form, DmsRecordFile file, bool isMessage)
        {
            using (DmsWebRequest req = NewFileRequest(form, PROC_REF_FILE))
            {
                // A missing record ID, revision number or file ID is sent as an empty string.
                req.SetParams("RECORD_ID", file.RECORD_ID ?? string.Empty);
                req.SetParams("KAITEI_NO", file.KAITEI_NO.HasValue ? file.KAITEI_NO.Value.ToString() : string.Empty);
                req.SetParams("FILE_ID", file.FILE_ID ?? string.Empty);
                if (!req.DoPostAsync(isMessage).Result || !DmsMessage.IsCanContinuWithoutError(req.ResMessageId))
                {
                    // On failure, the server's message ID is written onto the caller's record,
                    // which DownloadRefFiles reads to report the reason.
                    file.MessageId = req.ResMessageId;
                    return null;
                }
                DmsRecordFile refFile = req.DeserializeObject<DmsRecordFile>("RefFile");
                refFile.SetHiddenPath(false);
                return refFile;
            }
        }

        /// <summary>
        /// 選んだレコードの参照 PDF をダウンロードする（okList）。できなかったレコードは errorList。
        /// </summary>
        protected bool DownloadRefFiles(DmsBaseForm form, string[] recordIds, string folder, out List<DmsRecordFile> okList, out List<DmsRecordFile> errorList)
        {
            // okList stays null when GetCurrentInfo fails, which is why callers fall back to an
            // empty list; errorList is never null.
            okList = null;
            errorList = new List<DmsRecordFile>();
            List<DmsRecordFile> records = this.GetCurrentInfo(form, recordIds, true);
            if (records == null)
            {
                return false;
            }
            okList = new List<DmsRecordFile>();
            foreach (DmsRecordFile record in records)
            {
                // Records that already carry a MessageId from GetCurrentInfo skip the reference
                // file request.
                DmsRecordFile refFile = string.IsNullOrEmpty(record.MessageId) ? GetRefFile(form, record, false) : null;
                if (refFile != null && folder != null)
                {
                    // A non-null folder replaces the download directory; this is how SaveAsRefFile
                    // saves into the folder the user chose.
                    refFile.Hidden_PdfPath = folder;
                }
                if (refFile != null && refFile.DownloadPdf(form, false, true, false))
                {
                    okList.Add(refFile);
                }
                else
                {
                    // The reason comes from the reference file when it exists but failed to
                    // download. Otherwise it comes from the record, possibly set by GetRefFile,
                    // and E0099 is used when neither has one.
                    record.MessageId = (refFile ?? record).MessageId ?? "E0099";
                    errorList.Add(record);
                }
            }
            // False when any record failed, and also when the info request itself failed.
            return errorList.Count == 0;
        }

        /// <summary>
        /// 参照 PDF を開く（関連付けられたプログラム）
        /// </summary>
        public void OpenRefFile(DmsBaseForm form, string[] recordIds)
        {
            List<DmsRecordFile> okList, errorList;
            // The boolean result is not used here, because failures are reported through
            // errorList.
            this.DownloadRefFiles(form, recordIds, null, out okList, out errorList);
            // An empty ID array counts as nothing selected, so the select-a-target message is
            // shown instead of the error list.
            ShowError(errorList, recordIds.Length != 0, LabelId.OpenPdf);
            foreach (DmsRecordFile file in okList ?? new List<DmsRecordFile>())
            {
                DmsRecordFile.OpenPath(Path.Combine(file.Hidden_PdfPath, file.Hidden_PdfFileName), true);
            }
        }

        /// <summary>
        /// 参照 PDF を選んだフォルダに保存する
        /// </summary>
        public void SaveAsRefFile(DmsBaseForm form, string[] recordIds)
        {
            // Cancelling the folder dialog ends the operation before any request is sent.
            string folder = selectFolder();
            if (folder == null)
            {
                return;
            }
            List<DmsRecordFile> okList, errorList;
            this.DownloadRefFiles(form, recordIds, folder, out okList, out errorList);
            ShowError(errorList, recordIds.Length != 0, LabelId.DOWNLOAD);
            // The completion message appears only when at least one PDF was saved and none failed.
            if (okList != null && okList.Count > 0 && errorList.Count == 0)
            {
                DMSMessageBox.ShowMessage("I0001", DmsLanguage.GetText(LabelId.DOWNLOAD));
            }
        }

        /// <summary>
        /// 参照 PDF を印刷する（関連付けられたプログラムの印刷）
        /// </summary>
        public void PrintRefFile(DmsBaseForm form, string[] recordIds)
        {
            List<DmsRecordFile> okList, errorList;
            this.DownloadRefFiles(form, recordIds, null, out okList, out errorList);
            ShowError(errorList, recordIds.Length != 0, LabelId.Print);
            foreach (DmsRecordFile file in okList ?? new List<DmsRecordFile>())
            {
                // Printing goes through the shell's print verb, so it uses whatever program is
                // associated with the PDF file.
                Process.Start(new ProcessStartInfo(Path.Combine(file.Hidden_PdfPath, file.Hidden_PdfFileName)) { UseShellExecute = true, Verb = "print" });
            }
        }

        /// <summary>
        /// 元ファイル（メインファイル）をダウンロードして読み取り専用で開く
        /// </summary>
        public void OpenMainFile(DmsBaseForm form, string[] recordIds)
        {
            // downloadMainFiles has already reported failures, so only the files that downloaded
            // are opened here.
            foreach (DmsRecordFile file in this.downloadMainFiles(form, recordIds, null, LabelId.Open))
            {
                file.Open(true, true);
            }
        }

        /// <summary>
        /// 元ファイル（メインファイル）を選んだフォルダに保存する
        /// </summary>
        public void SaveAsRealFile(DmsBaseForm form, string[] recordIds)
        {
            string folder = selectFolder();
            if (folder == null)
            {
                return;
            }
            // Unlike SaveAsRefFile, completion is reported when any file was saved, even if others
            // failed.
            if (this.downloadMainFiles(form, recordIds, folder, LabelId.DOWNLOAD).Count > 0)
            {
                DMSMessageBox.ShowMessage("I0001", DmsLanguage.GetText(LabelId.DOWNLOAD));
            }
        }

        /// <summary>レコードのメインファイルをダウンロードする（folder が null なら隠しフォルダ）。できなかったレコードは表示する。</summary>
        private List<DmsRecordFile> downloadMainFiles(DmsBaseForm form, string[] recordIds, string folder, LabelId target)
        {
            var okList = new List<DmsRecordFile>();
            var errorList = new List<DmsRecordFile>();
            // A failed info request gives an empty loop, so afterwards only the no-selection
            // message can appear.
            foreach (DmsRecordFile record in this.GetCurrentInfo(form, recordIds, true) ?? new List<DmsRecordFile>())
            {
                record.SetHiddenPath(false);
                // Records with a MessageId are not downloaded. A null folder uses DowonloadSaveTo,
                // and a chosen folder uses DownloadSaveAt.
                bool ok = string.IsNullOrEmpty(record.MessageId)
                    && (folder == null ? record.DowonloadSaveTo(form, false, true) : record.DownloadSaveAt(form, folder, false, true));
                (ok ? okList : errorList).Add(record);
            }
            // Failures are shown here, so callers receive only the successful list.
            ShowError(errorList, recordIds.Length != 0, target);
            return okList;
        }

        /// <summary>保存先フォルダを選ぶ（取り消しは null）</summary>
        private static string selectFolder()
        {
            using (var dialog = new FolderBrowserDialog())
            {
                // 一番上のフォルダを選んだまま（選び直さず）OK: 空の SelectedPath は一番上のフォルダ
                return dialog.ShowDialog() != DialogResult.OK ? null
                    : string.IsNullOrEmpty(dialog.SelectedPath) ? Environment.GetFolderPath(dialog.RootFolder) : dialog.SelectedPath;
            }
        }

        /// <summary>
        /// 採番（新規登録）の権限があるか（採番登録画面に追加の権限）
        /// </summary>
        public bool HasSaibanAuth(DmsBaseForm form)
        {
            // The result depends only on the current user's access level for G0005P: ADD here, and
            // WRITE for check-in below.
            return UserInfo.GetInstance().checkAccessLevelOver(DmsCommonConstValue.FormId.G0005P, DmsCommonConstValue.SECURITY.ADD);
        }

        /// <summary>
        /// チェックイン（登録）の権限があるか（採番登録画面に更新の権限）
        /// </summary>
        public bool HasCheckInAuth(DmsBaseForm form)
        {
            return UserInfo.GetInstance().checkAccessLevelOver(DmsCommonConstValue.FormId.G0005P, DmsCommonConstValue.SECURITY.WRITE);
        }

        /// <summary>
        /// チェックアウト: レコードを自分の編集中にし、メインファイルを編集用フォルダにダウンロードする。
        /// 他のユーザーが編集中のレコードはチェックアウトできない（一覧を表示）。
        /// </summary>
        public bool ProcCheckout(DmsBaseForm form, string[] recordIds, bool isMessage)
        {
            List<DmsRecordFile> done, errors;
            // If the checkout post fails, nothing is shown beyond the server's own message, and
            // false is returned.
            if (!this.postCheckout(form, PROC_CHECKOUT, recordIds, out done, out errors))
            {
                return false;
            }
            foreach (DmsRecordFile record in done)
            {
                // A record that was checked out on the server but whose edit file failed to
                // download is reported as an error; the server checkout is not undone.
                if (!record.DowonloadEditFile(form, false, false))
                {
                    errors.Add(record);
                }
            }
            if (isMessage)
            {
                // The L0352 label names the target in the error list.
                ShowError(errors, recordIds.Length != 0, LabelId.L0352);
            }
            return errors.Count == 0;
        }

        /// <summary>
        /// チェックイン: 編集用フォルダのファイルをアップロードし（メインファイルと同じ名前のファイルはメインファイルを置き換える）、編集中を解除する
        /// </summary>
        public bool ProcCheckIn(DmsBaseForm form, string[] recordIds, bool isMessage)
        {
            var errors = new List<DmsRecordFile>();
            var uploaded = new List<string>();
            // SetHiddenPath(true) sets Hidden_EditFilePath to the record's edit folder, and the
            // files in that folder are what gets uploaded.
            foreach (DmsRecordFile record in this.GetCurrentInfo(form, recordIds, isMessage) ?? new List<DmsRecordFile>())
            {
                record.SetHiddenPath(true);
                string[] localFiles = Directory.Exists(record.Hidden_EditFilePath) ? Directory.GetFiles(record.Hidden_EditFilePath) : new string[0];
                // A record that already has an error, or has no files in its edit folder, is
                // skipped; E0010 is its reason when it had none.
                if (!string.IsNullOrEmpty(record.MessageId) || localFiles.Length == 0)
                {
                    record.MessageId = record.MessageId ?? "E0010";
                    errors.Add(record);
                    continue;
                }
                if (this.uploadEditFiles(form, record, localFiles))
                {
                    // Uploaded IDs are collected so that all of them are released by one CHECKIN
                    // post after the loop.
                    uploaded.Add(record.RECORD_ID);
                }
                else
                {
                    errors.Add(record);
                }
            }

            List<DmsRecordFile> done, releaseErrors = new List<DmsRecordFile>();
            // && binds tighter than ||, so ok is true when nothing was uploaded, and otherwise
            // needs a successful CHECKIN post with no release errors. Only uploaded records are
            // released, so a record whose upload failed stays checked out.
            bool ok = uploaded.Count == 0 || this.postCheckout(form, PROC_CHECKIN, uploaded.ToArray(), out done, out releaseErrors) && releaseErrors.Count == 0;
            errors.AddRange(releaseErrors);
            if (isMessage)
            {
                ShowError(errors, recordIds.Length != 0, LabelId.Checkin);
            }
            // Example: with two records, one uploaded and released and one with an empty edit
            // folder, errors holds one entry and the result is false. When nothing was uploaded at
            // all, the result is also false.
            return ok && errors.Count == 0 && uploaded.Count > 0;
        }

        /// <summary>編集用フォルダのファイルをレコードにアップロードする</summary>
        private bool uploadEditFiles(DmsBaseForm form, DmsRecordFile record, string[] localFiles)
        {
            List<DmsRecordFile> current;
            using (DmsWebRequest req = NewFileRequest(form, PROC_LIST))
            {
                // The current file list of this one record is fetched so that local files can be
                // matched to existing ones.
                req.SetParams("RECORD_ID_LIST", new[] { record.RECORD_ID });
                if (!req.DoPostAsync(false).Result || !DmsMessage.IsCanContinuWithoutError(req.ResMessageId))
                {
                    record.MessageId = req.ResMessageId;
                    return false;
                }
                current = req.DeserializeObject<List<DmsRecordFile>>("Files");
            }
            var items = localFiles.Select(path =>
            {
                string name = Path.GetFileNameWithoutExtension(path), ext = Path.GetExtension(path);
                // A local file matches when its name without extension equals FILE_NAME and its
                // extension, dot included, equals DOC_KIND_KBN ignoring case. For "plan.DWG" that
                // means FILE_NAME "plan" and DOC_KIND_KBN ".dwg".
                DmsRecordFile same = current.FirstOrDefault(f => f.FILE_NAME == name && string.Equals(f.DOC_KIND_KBN, ext, StringComparison.OrdinalIgnoreCase));
                // A matched file keeps its FILE_ID and main-file flag, so it replaces the existing
                // file. An unmatched file is sent with an empty FILE_ID and as a non-main file.
                return new DmsFileUploadItem
                {
                    RECORD_ID = record.RECORD_ID,
                    FILE_ID = same?.FILE_ID ?? string.Empty,
                    FILE_NAME = name,
                    FileName = name,
                    DOC_KIND_KBN = ext,
                    MAIN_FILE_FLG = same != null && same.MAIN_FILE_FLG == "1" ? "1" : "0",
                    LocalPath = path,
                };
            }).ToList();
            using (DmsWebRequest req = NewFileRequest(form, PROC_UPLOAD))
            {
                if (!req.FileuploadAsync(items, false).Result || !DmsMessage.IsCanContinuWithoutError(req.ResMessageId))
                {
                    record.MessageId = req.ResMessageId;
                    return false;
                }
                // Only the first file error is kept as the record's reason.
                var errors = req.DeserializeObject<List<DmsRecordFile>>("ErrorFiles");
                if (errors.Count > 0)
                {
                    record.MessageId = errors[0].MessageId;
                    return false;
                }
            }
            // The edit folder is removed only after every file uploaded, so local edits stay on
            // disk after any failure.
            Directory.Delete(record.Hidden_EditFilePath, true);
            return true;
        }

        /// <summary>
        /// チェックアウトの取消: 編集中を解除し、編集用フォルダを消す
        /// </summary>
        public bool ProcCheckoutCancel(DmsBaseForm form, string[] recordIds, bool isMessage)
        {
            List<DmsRecordFile> done, errors;
            if (!this.postCheckout(form, PROC_CHECKOUT_CANCEL, recordIds, out done, out errors))
            {
                return false;
            }
            // Edit folders are removed only for records the server cancelled; failed records keep
            // their files.
            foreach (DmsRecordFile record in done)
            {
                record.SetHiddenPath(true);
                if (Directory.Exists(record.Hidden_EditFilePath))
                {
                    Directory.Delete(record.Hidden_EditFilePath, true);
                }
            }
            if (isMessage)
            {
                ShowError(errors, recordIds.Length != 0);
            }
            // False when nothing was cancelled, even if there were no errors.
            return done.Count > 0 && errors.Count == 0;
        }

        /// <summary>チェックアウト・チェックイン・取消を送る（処理したレコード done、できなかったレコード errors）</summary>
        private bool postCheckout(DmsBaseForm form, string procType, string[] recordIds, out List<DmsRecordFile> done, out List<DmsRecordFile> errors)
        {
            // Both lists are created up front so callers can read them even when the post fails.
            done = new List<DmsRecordFile>();
            errors = new List<DmsRecordFile>();
            using (DmsWebRequest req = NewFileRequest(form, procType))
            {
                req.SetParams("RECORD_ID_LIST", DelDupOrBlank(recordIds));
                // Server messages are shown here whatever the caller's isMessage flag is, because
                // true is passed.
                if (!req.DoPostAsync(true).Result || !DmsMessage.IsCanContinuWithoutError(req.ResMessageId))
                {
                    return false;
                }
                done = req.DeserializeObject<List<DmsRecordFile>>("Records");
                errors = req.DeserializeObject<List<DmsRecordFile>>("ErrorRecords");
                return true;
            }
        }
    }
}
