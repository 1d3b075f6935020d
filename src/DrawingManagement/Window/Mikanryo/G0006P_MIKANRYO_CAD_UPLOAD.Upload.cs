/*
 * Lists CAD files left in the per-record edit folders and checks the chosen records back in. On
 * load, when no property table was handed in, loadMikanryoList scans the edit root, keeps files
 * whose extension is in the server's CAD-convert list, asks the server for the current info of the
 * records named by their folders, and builds a table whose bool select column starts checked. The
 * table goes through propertyDataTable and initControl from the other part of the class.
 * Btn_Upload_Click gathers the checked record IDs, calls ProcCheckIn and then rescans, so the list
 * shows what is still left.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using DrawingManagement.Common;
using DrawingManagementCommon;
using DrawingManagementCommon.Data;
using DrawingManagementCommon.Files;
using DrawingManagementCommon.Lang;
using DrawingManagementParking.Common;

namespace DrawingManagement.Window.Mikanryo
{
    /// <summary>
    /// 未完了 CAD アップロード：チェックアウトして編集用フォルダ（個人データ用フォルダ/ユーザーID/Edit/識別子/）に置いたまま
    /// アップロードしていない CAD ファイル（拡張子はサーバーの PDF 変換対象 CAD 拡張子）を一覧にし、
    /// 選んだレコードの編集用ファイルをアップロードしてチェックインする（DmsCommand.ProcCheckIn）。
    /// </summary>
    public partial class G0006P_MIKANRYO_CAD_UPLOAD
    {
        /// <summary>一覧の列：選択・識別子・図面名（レコード名）・改訂・ファイル名・更新日時</summary>
        private const string COL_SELECT = "選択";
        /// <summary>
        /// These strings are both the table's column names and its headers; Btn_Upload_Click reads
        /// RECORD_ID back by name.
        /// </summary>
        private const string COL_RECORD_ID = "RECORD_ID";
        private const string COL_RECORD_NAME = "図面名";
        private const string COL_KAITEI_NO = "改訂";
        private const string COL_FILE_NAME = "ファイル名";
        private const string COL_UPDATE_DATE = "更新日時";

        private void G0006P_MIKANRYO_CAD_UPLOAD_Load(object sender, EventArgs e)
        {
            try
            {
                // プロパティを受け取らずに開いた（メニュー）ときは、未完了の CAD ファイルを探して出す
                if (propertyDataTable == null || propertyDataTable.Rows.Count == 0)
                {
                    loadMikanryoList();
                }
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>編集用フォルダの親（個人データ用フォルダ/ユーザーID/Edit）</summary>
        private static string editRoot()
        {
            var folder = new DmsRecordFile { RECORD_ID = string.Empty };
            folder.SetHiddenPath(true);
            return folder.Hidden_EditFilePath;
        }

        /// <summary>
        /// 未完了の CAD ファイルを探して一覧に出す（レコードの最新の情報をサーバーに問い合わせる。無いレコードは除く）
        /// </summary>
        private void loadMikanryoList()
        {
            var table = new DataTable();
            // Typed bool because Btn_Upload_Click only counts cells whose value is a bool true.
            table.Columns.Add(COL_SELECT, typeof(bool));
            foreach (string column in new[] { COL_RECORD_ID, COL_RECORD_NAME, COL_KAITEI_NO, COL_FILE_NAME, COL_UPDATE_DATE })
            {
                table.Columns.Add(column, typeof(string));
            }

            var cmd = (DmsCommandParking)DmsCommand.GetInstance();
            List<string> extensions;
            string root = editRoot();
            // When the root folder is missing or the extension list cannot be fetched, the table
            // keeps zero rows and the status shows 0.
            if (Directory.Exists(root) && cmd.GetCadConvertExtensionList(this, out extensions))
            {
                // Only files directly inside each immediate subfolder are taken. Extensions are
                // compared ignoring case against Path.GetExtension, which includes the leading
                // dot. Ordinal sorting groups files by folder, then by name.
                var files = Directory.GetDirectories(root)
                    .SelectMany(folder => Directory.GetFiles(folder))
                    .Where(path => extensions.Any(ext => ext.Equals(Path.GetExtension(path), StringComparison.OrdinalIgnoreCase)))
                    .OrderBy(path => path, StringComparer.Ordinal)
                    .ToList();
                // The folder name is used as the record ID; Distinct makes a folder holding two
                // CAD files ask the server only once.
                string[] ids = files.Select(path => Path.GetFileName(Path.GetDirectoryName(path))).Distinct().ToArray();
                // No server call is made when nothing was found, and a null reply counts as no
                // records.
                List<DmsRecordFile> records = ids.Length == 0 ? new List<DmsRecordFile>() : cmd.GetCurrentInfo(this, ids, true) ?? new List<DmsRecordFile>();
                foreach (string path in files)
                {
                    // Files whose record the server did not return, or returned with a message ID,
                    // are skipped. Each file gets its own row, so a record with two CAD files
                    // appears twice.
                    DmsRecordFile record = records.FirstOrDefault(r => r.RECORD_ID == Path.GetFileName(Path.GetDirectoryName(path)) && string.IsNullOrEmpty(r.MessageId));
                    if (record == null)
                    {
                        continue;
                    }
                    // Every row starts selected, so pressing upload right away checks in all
                    // listed records.
                    table.Rows.Add(true, record.RECORD_ID, record.RECORD_NAME, record.KAITEI_NO.HasValue ? record.KAITEI_NO.Value.ToString() : string.Empty,
                        Path.GetFileName(path), File.GetLastWriteTime(path).ToString("yyyy/MM/dd HH:mm:ss"));
                }
            }
            propertyDataTable = table;
            initControl();
            StatusMessage = string.Format("{0} : {1}", DmsLanguage.GetText(LabelId.TargetFile), table.Rows.Count);
        }

        /// <summary>
        /// アップロード：選んだファイルのレコードの編集用ファイルをアップロードしてチェックインし、一覧を探し直す。
        /// 選んでいなければ「対象ファイルを選択してください」。
        /// </summary>
        private void Btn_Upload_Click(object sender, EventArgs e)
        {
            try
            {
                // A null table or a missing select column gives no IDs. Distinct keeps a record
                // listed on several rows from being sent twice.
                string[] ids = propertyDataTable == null || !propertyDataTable.Columns.Contains(COL_SELECT) ? new string[0]
                    : propertyDataTable.Rows.Cast<DataRow>()
                        .Where(r => r[COL_SELECT] is bool && (bool)r[COL_SELECT])
                        .Select(r => r[COL_RECORD_ID].ToString()).Distinct().ToArray();
                if (ids.Length == 0)
                {
                    // With nothing selected the error is shown and no check-in runs.
                    DmsCommand.ShowError(null, false, LabelId.TargetFile);
                    return;
                }
                if (DmsCommand.GetInstance().ProcCheckIn(this, ids, true))
                {
                    DMSMessageBox.ShowMessage(this, "I0001", DmsLanguage.GetText(LabelId.L0111));
                }
                // The list is rebuilt whether or not check-in succeeded, which also drops any
                // changes made to the select column.
                loadMikanryoList();
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }
    }
}
