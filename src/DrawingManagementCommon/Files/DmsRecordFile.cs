/*
 * Describes one file of a drawing record and downloads it from the server into per-user local
 * folders. A record can come from a DataRow through the constructor, or its properties can be set
 * directly. SetHiddenPath works out every local folder and file name from RECORD_ID, KAITEI_NO,
 * FILE_ID, FILE_NAME and DOC_KIND_KBN, and stores them in the Hidden_* properties. The download
 * methods call SetHiddenPath first when their folder is still null. Each download method then goes
 * through the private download method. That method builds a DmsFile request and writes the name
 * the server actually saved back through a callback. HiddenFileExists and Open only read the
 * Hidden_* state, so they are meaningful only after SetHiddenPath or a download has filled it.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.Data;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Trans;
using Newtonsoft.Json;

namespace DrawingManagementCommon.Files
{
    /// <summary>
    /// レコード（図面）の 1 ファイル。識別子・改訂番号・ファイルID で特定し、サーバーからダウンロードする。
    /// ファイル名は拡張子を含まない名前（FILE_NAME）と拡張子（DOC_KIND_KBN、"." 付き）に分けて持つ。
    /// ダウンロード先は SetHiddenPath で決める隠しフォルダ（個人データ用フォルダ/ユーザーID/...）。
    /// FILE_NAME・FILE_ID はインスタンスのプロパティ（列名の定数は TBW_FILE にある）。
    /// </summary>
    public class DmsRecordFile
    {
        /// <summary>ファイル操作の要求の処理区分（パラメータ ProcType）</summary>
        public const string PROC_DOWNLOAD = "DOWNLOAD";
        /// <summary>ダウンロードするファイルの種類（パラメータ FileType）: 元ファイル / 参照 PDF</summary>
        public const string FILE_TYPE_ORIGIN = "ORIGIN";
        public const string FILE_TYPE_PDF = "PDF";

        public DmsRecordFile()
        {
        }

        /// <summary>
        /// ファイル一覧の行から作る（列 RECORD_ID, KAITEI_NO, OI_NO, RECORD_NAME, FILE_ID, FILE_NAME, DOC_KIND_KBN のうち在るもの）
        /// </summary>
        public DmsRecordFile(DataRow row)
        {
            // ColumnText returns null for a missing column or DBNull, so rows from lists that
            // carry only some of these columns still work. ColumnInt turns absent or non-numeric
            // revision and sub-numbers into null.
            this.RECORD_ID = ColumnText(row, "RECORD_ID");
            this.KAITEI_NO = ColumnInt(row, "KAITEI_NO");
            this.OI_NO = ColumnInt(row, "OI_NO");
            this.RECORD_NAME = ColumnText(row, "RECORD_NAME");
            this.FILE_ID = ColumnText(row, "FILE_ID");
            this.FILE_NAME = ColumnText(row, "FILE_NAME");
            this.DOC_KIND_KBN = ColumnText(row, "DOC_KIND_KBN");
        }

        /// <summary>識別子</summary>
        public string RECORD_ID { get; set; }
        /// <summary>改訂番号（null: 最新）</summary>
        public int? KAITEI_NO { get; set; }
        /// <summary>追番</summary>
        public int? OI_NO { get; set; }
        /// <summary>レコード名（図番）</summary>
        public string RECORD_NAME { get; set; }
        /// <summary>ファイルID（空: メインファイル）</summary>
        public string FILE_ID { get; set; }
        /// <summary>ファイル名（拡張子を含まない）</summary>
        public string FILE_NAME { get; set; }
        /// <summary>文書種別区分（拡張子、"." 付き）</summary>
        public string DOC_KIND_KBN { get; set; }
        /// <summary>メインファイルフラグ（"1":メインファイル。サーバーのファイル一覧で）</summary>
        public string MAIN_FILE_FLG { get; set; }
        /// <summary>このファイル（レコード）を処理できなかった理由のメッセージID（サーバーが返す一覧で）</summary>
        public string MessageId { get; set; }

        /// <summary>ダウンロード先フォルダ</summary>
        [JsonIgnore]
        public string Hidden_FilePath { get; set; }
        /// <summary>ダウンロードしたファイルの名前</summary>
        [JsonIgnore]
        public string Hidden_FileName { get; set; }
        /// <summary>編集用フォルダ</summary>
        [JsonIgnore]
        public string Hidden_EditFilePath { get; set; }
        /// <summary>参照 PDF のダウンロード先フォルダ</summary>
        [JsonIgnore]
        public string Hidden_PdfPath { get; set; }
        /// <summary>参照 PDF の名前</summary>
        [JsonIgnore]
        public string Hidden_PdfFileName { get; set; }

        /// <summary>
        /// ダウンロード先（隠しフォルダ）を決める: 個人データ用フォルダ/ユーザーID/ の下の
        /// Files/識別子/改訂（元ファイル）、Edit/識別子（編集用）、Pdf/識別子/改訂/ファイルID（参照 PDF: チェックインで置き換えたファイルは新しい ID）。
        /// </summary>
        /// <param name="isEdit">true: 元ファイルも編集用フォルダに置く</param>
        public void SetHiddenPath(bool isEdit)
        {
            // When PrivateDataFileFolder is null, the temp folder is the root. A null user ID
            // becomes an empty string, and Path.Combine then returns the root itself.
            string userFolder = Path.Combine(SystemVariable.PrivateDataFileFolder ?? Path.GetTempPath(), UserInfo.GetInstance().UserId ?? string.Empty);
            // With no revision the segment is empty, and combine drops it: the path becomes
            // Files/R1 instead of Files/R1/3.
            string kaitei = this.KAITEI_NO.HasValue ? this.KAITEI_NO.Value.ToString() : string.Empty;

            this.Hidden_EditFilePath = combine(userFolder, "Edit", this.RECORD_ID);
            // With isEdit, Hidden_FilePath is the same folder as Hidden_EditFilePath, so
            // HiddenFileExists(true) and HiddenFileExists(false) check the same place.
            this.Hidden_FilePath = isEdit ? this.Hidden_EditFilePath : combine(userFolder, "Files", this.RECORD_ID, kaitei);
            this.Hidden_PdfPath = combine(userFolder, "Pdf", this.RECORD_ID, kaitei, this.FILE_ID);
            // Only the PDF folder is created here. An empty FILE_ID leaves it at
            // Pdf/record/revision.
            Directory.CreateDirectory(this.Hidden_PdfPath);   // 画面はここへ PDF を移す・置く（部品表 R のプレビューなど）
            this.Hidden_FileName = this.fullFileName();

            // Example: FILE_NAME "A-100" with DOC_KIND_KBN ".dwg" gives Hidden_FileName
            // "A-100.dwg" and baseName "A-100". If FILE_NAME is empty, baseName falls back to
            // RECORD_NAME, then to RECORD_ID.
            string baseName = !string.IsNullOrEmpty(this.FILE_NAME) ? Path.GetFileNameWithoutExtension(this.Hidden_FileName)
                : !string.IsNullOrEmpty(this.RECORD_NAME) ? this.RECORD_NAME : this.RECORD_ID;
            // 参照ファイルは PDF（TIFF の参照ファイルは TIFF のまま。プレビュー GP0004_TifPreview が拡張子で見分ける）
            string refExt = ".tif".Equals(this.DOC_KIND_KBN, StringComparison.OrdinalIgnoreCase) || ".tiff".Equals(this.DOC_KIND_KBN, StringComparison.OrdinalIgnoreCase) ? this.DOC_KIND_KBN : ".pdf";
            // Null only when FILE_NAME, RECORD_NAME and RECORD_ID are all empty. For the example
            // above the name is "A-100.pdf", and a ".tif" document gives "A-100.tif".
            this.Hidden_PdfFileName = string.IsNullOrEmpty(baseName) ? null : baseName + refExt;
        }

        /// <summary>
        /// 元ファイルを隠しフォルダ（Hidden_FilePath）にダウンロードする
        /// </summary>
        /// <param name="form">要求する画面</param>
        /// <param name="isMessage">true: サーバーのメッセージを表示する</param>
        /// <param name="isOverwrite">false: 既にダウンロードしたファイルがあればそれを使う</param>
        public bool DowonloadSaveTo(DmsBaseForm form, bool isMessage = true, bool isOverwrite = true)
        {
            // The paths are computed only when still null. After an earlier SetHiddenPath(true),
            // the download therefore goes to the edit folder.
            if (this.Hidden_FilePath == null)
            {
                this.SetHiddenPath(false);
            }
            // The name the server saved replaces Hidden_FileName, so later Open and
            // HiddenFileExists calls use it.
            return this.download(form, FILE_TYPE_ORIGIN, this.Hidden_FilePath, isMessage, isOverwrite, name => this.Hidden_FileName = name);
        }

        /// <summary>
        /// 元ファイルを編集用フォルダ（Hidden_EditFilePath）にダウンロードする
        /// </summary>
        public bool DowonloadEditFile(DmsBaseForm form, bool isMessage, bool isOverwrite)
        {
            // Always recomputes the paths, so Hidden_FilePath also becomes the edit folder from
            // here on.
            this.SetHiddenPath(true);
            return this.download(form, FILE_TYPE_ORIGIN, this.Hidden_EditFilePath, isMessage, isOverwrite, name => this.Hidden_FileName = name);
        }

        /// <summary>
        /// 元ファイルを指定したフォルダにダウンロードする（名前を付けて保存）
        /// </summary>
        public bool DownloadSaveAt(DmsBaseForm form, string folder, bool isMessage = true, bool isOverwrite = true)
        {
            // SetHiddenPath here only fills in the names. Hidden_FilePath keeps pointing at the
            // hidden folder, not at folder, so Open and HiddenFileExists will not look in folder.
            if (this.Hidden_FilePath == null)
            {
                this.SetHiddenPath(false);
            }
            return this.download(form, FILE_TYPE_ORIGIN, folder, isMessage, isOverwrite, name => this.Hidden_FileName = name);
        }

        /// <summary>
        /// 参照 PDF を Hidden_PdfPath にダウンロードする
        /// </summary>
        /// <param name="isOpen">true: ダウンロードした PDF を関連付けられたプログラムで開く</param>
        public bool DownloadPdf(DmsBaseForm form, bool isMessage, bool isOverwrite, bool isOpen)
        {
            if (this.Hidden_PdfPath == null)
            {
                this.SetHiddenPath(false);
            }
            // The saved name goes to Hidden_PdfFileName, which the open step below combines with
            // Hidden_PdfPath.
            bool ok = this.download(form, FILE_TYPE_PDF, this.Hidden_PdfPath, isMessage, isOverwrite, name => this.Hidden_PdfFileName = name);
            if (ok && isOpen)
            {
                // The PDF is opened without the read-only attribute.
                OpenPath(Path.Combine(this.Hidden_PdfPath, this.Hidden_PdfFileName), false);
            }
            return ok;
        }

        /// <summary>
        /// ダウンロードしたファイルがあるか
        /// </summary>
        /// <param name="isHidden">true: 隠しフォルダ（Hidden_FilePath）、false: 編集用フォルダ</param>
        public bool HiddenFileExists(bool isHidden)
        {
            string folder = isHidden ? this.Hidden_FilePath : this.Hidden_EditFilePath;
            // Returns false instead of throwing when the folder or the name has not been set yet.
            return folder != null && !string.IsNullOrEmpty(this.Hidden_FileName) && File.Exists(Path.Combine(folder, this.Hidden_FileName));
        }

        /// <summary>
        /// ダウンロードしたファイルを関連付けられたプログラムで開く
        /// </summary>
        /// <param name="isHidden">true: 隠しフォルダ（Hidden_FilePath）、false: 編集用フォルダ</param>
        /// <param name="isReadOnly">true: 読み取り専用にして開く</param>
        public void Open(bool isHidden, bool isReadOnly)
        {
            // Call this after SetHiddenPath or a download. Path.Combine throws when the chosen
            // folder or Hidden_FileName is null.
            OpenPath(Path.Combine(isHidden ? this.Hidden_FilePath : this.Hidden_EditFilePath, this.Hidden_FileName), isReadOnly);
        }

        /// <summary>
        /// ファイルを関連付けられたプログラムで開く
        /// </summary>
        public static void OpenPath(string path, bool isReadOnly)
        {
            if (isReadOnly)
            {
                // The read-only attribute stays on the file afterwards. The download method clears
                // it again before it overwrites the file.
                File.SetAttributes(path, File.GetAttributes(path) | FileAttributes.ReadOnly);
            }
            // UseShellExecute must be true for a document path to open in its associated program
            // rather than be run as an executable.
            Process.Start(new ProcessStartInfo(path) { UseShellExecute = true });
        }

        /// <summary>
        /// ファイル（元ファイル / 参照 PDF）をサーバーからフォルダにダウンロードする。保存した名前を setName に渡す。
        /// </summary>
        private bool download(DmsBaseForm form, string fileType, string folder, bool isMessage, bool isOverwrite, Action<string> setName)
        {
            // This is the local name the file is expected to have. PDFs use the name from
            // SetHiddenPath, and original files use FILE_NAME plus its extension.
            string name = fileType == FILE_TYPE_PDF ? this.Hidden_PdfFileName : this.fullFileName();
            // When overwriting is off and the file is already there, no request is sent. The
            // existing name is reported as if it had just been downloaded.
            if (!isOverwrite && !string.IsNullOrEmpty(name) && File.Exists(Path.Combine(folder, name)))
            {
                setName(name);
                return true;
            }

            using (DmsWebRequest req = NewRequest(form))
            {
                req.WebAPI = WebAPIDefine.DmsFile;
                req.SetParams("ProcType", PROC_DOWNLOAD);
                req.SetParams("FileType", fileType);
                // Null values are sent as empty strings. An empty KAITEI_NO stands for the latest
                // revision.
                req.SetParams(TBW_FILE.RECORD_ID.ToString(), this.RECORD_ID ?? string.Empty);
                req.SetParams("KAITEI_NO", this.KAITEI_NO.HasValue ? this.KAITEI_NO.Value.ToString() : string.Empty);
                req.SetParams(TBW_FILE.FILE_ID.ToString(), this.FILE_ID ?? string.Empty);

                // Attributes are reset to Normal so that a copy made read-only by OpenPath can be
                // overwritten.
                if (!string.IsNullOrEmpty(name) && isOverwrite && File.Exists(Path.Combine(folder, name)))
                {
                    File.SetAttributes(Path.Combine(folder, name), FileAttributes.Normal);
                }
                // Blocks on the download task. On failure the server's message ID is kept in
                // MessageId for the caller to show or collect.
                if (!req.DoDownload(folder, name, isMessage, false).Result)
                {
                    this.MessageId = req.ResMessageId;
                    return false;
                }
                // The server may save under a different name than the one requested, so the
                // returned name is the one recorded.
                setName(req.DownloadFileName);
                return true;
            }
        }

        /// <summary>
        /// 画面の要求（画面が無ければログインユーザーの要求）
        /// </summary>
        public static DmsWebRequest NewRequest(DmsBaseForm form)
        {
            // Without a form, the request is made for the logged-in user and labelled with this
            // class's name.
            return form != null ? new DmsWebRequest(form) : new DmsWebRequest(UserInfo.GetInstance(), typeof(DmsRecordFile).Name);
        }

        /// <summary>拡張子付きのファイル名（FILE_NAME が既にその拡張子で終わっていればそのまま。名前が無ければ null）</summary>
        private string fullFileName()
        {
            if (string.IsNullOrEmpty(this.FILE_NAME))
            {
                return null;
            }
            string ext = this.DOC_KIND_KBN ?? string.Empty;
            // A kind written without a dot, such as "dwg", becomes ".dwg". FILE_NAME "A-100.DWG"
            // is then kept as is, because the check ignores case, while "A-100" becomes
            // "A-100.dwg". An empty kind leaves FILE_NAME unchanged.
            if (ext.Length > 0 && !ext.StartsWith("."))
            {
                ext = "." + ext;
            }
            return this.FILE_NAME.EndsWith(ext, StringComparison.OrdinalIgnoreCase) ? this.FILE_NAME : this.FILE_NAME + ext;
        }

        private static string combine(string root, params string[] parts)
        {
            string path = root;
            foreach (string part in parts)
            {
                // Null or empty parts are skipped, so a missing revision or file ID removes one
                // folder level instead of reaching Path.Combine as null.
                if (!string.IsNullOrEmpty(part))
                {
                    path = Path.Combine(path, part);
                }
            }
            return path;
        }

        /// <summary>行の列の文字列（列が無い・DBNull は null）</summary>
        internal static string ColumnText(DataRow row, string column)
        {
            if (!row.Table.Columns.Contains(column) || row[column] == DBNull.Value)
            {
                return null;
            }
            return row[column].ToString();
        }

        private static int? ColumnInt(DataRow row, string column)
        {
            int value;
            // Null or text that is not an integer, such as "A", gives null.
            return int.TryParse(ColumnText(row, column), out value) ? value : (int?)null;
        }
    }
}
