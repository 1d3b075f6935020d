/*
 * Describes one file to send with an upload request. Instances are filled either by hand from a
 * picked path or from a file-list row. The row constructor and the parameterless one differ only
 * in how the properties get set.
 */
using System.Data;
using Newtonsoft.Json;

namespace DrawingManagementCommon.Files
{
    /// <summary>
    /// アップロードするファイル 1 件（DmsWebRequest.FileuploadAsync で送る）。
    /// ファイル名は拡張子を含まない名前（FILE_NAME）と拡張子（DOC_KIND_KBN、"." 付き）に分けて持つ。
    /// </summary>
    public class DmsFileUploadItem
    {
        /// <summary>
        /// Leaves every property null; callers such as DmsCheckInUpload fill them with an object
        /// initializer.
        /// </summary>
        public DmsFileUploadItem()
        {
        }

        /// <summary>
        /// ファイル一覧の行から作る（列 RECORD_ID, FILE_ID, FILE_NAME, DOC_KIND_KBN, MAIN_FILE_FLG, LOCAL_PATH のうち在るもの）
        /// </summary>
        public DmsFileUploadItem(DataRow row)
        {
            // Each value is read through DmsRecordFile.ColumnText, so the row need not hold every
            // column; FileName copies FILE_NAME, and Drag_Drop_Flag stays null on this path.
            this.RECORD_ID = DmsRecordFile.ColumnText(row, "RECORD_ID");
            this.FILE_ID = DmsRecordFile.ColumnText(row, "FILE_ID");
            this.FILE_NAME = DmsRecordFile.ColumnText(row, "FILE_NAME");
            this.DOC_KIND_KBN = DmsRecordFile.ColumnText(row, "DOC_KIND_KBN");
            this.MAIN_FILE_FLG = DmsRecordFile.ColumnText(row, "MAIN_FILE_FLG");
            this.LocalPath = DmsRecordFile.ColumnText(row, "LOCAL_PATH");
            this.FileName = this.FILE_NAME;
        }

        /// <summary>識別子</summary>
        public string RECORD_ID { get; set; }

        /// <summary>ファイルID（新しいファイルは空）</summary>
        public string FILE_ID { get; set; }

        /// <summary>ファイル名（拡張子を含まない）</summary>
        public string FILE_NAME { get; set; }

        /// <summary>ローカルファイルの名前（拡張子を含まない）</summary>
        public string FileName { get; set; }

        /// <summary>文書種別区分（拡張子、"." 付き）</summary>
        public string DOC_KIND_KBN { get; set; }

        /// <summary>メインファイルフラグ（"1":メインファイル）</summary>
        public string MAIN_FILE_FLG { get; set; }

        /// <summary>ドラッグ＆ドロップで追加したファイル（"1"）</summary>
        public string Drag_Drop_Flag { get; set; }

        /// <summary>アップロードするローカルファイルのパス（サーバーには送らない）</summary>
        [JsonIgnore]
        public string LocalPath { get; set; }
    }
}
