/*
 * Replaces the main file of chosen records with files the user picks, then optionally checks the
 * records back in. FileUpload fetches each record's current state, asks for one file per usable
 * record and sends every pick in one UPLOAD request. It remembers the uploaded record IDs and
 * hands them to FileUploadCheckIn. The counters and remembered IDs are instance state reset at the
 * start of each FileUpload, so read them after a call and before the next one.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.Data;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Lang;
using DrawingManagementCommon.Trans;
using DrawingManagementCommon.Message;

namespace DrawingManagementCommon.Files
{
    /// <summary>
    /// 選んだレコードへのファイルのアップロード（メインファイルの差し替え）とチェックイン。
    /// 他のユーザーが編集中（排他・チェックアウト）のレコードは対象から除く（ExcludedCount）。
    /// サーバーとは WebAPI DmsFile（ProcType INFO / UPLOAD / CHECKIN）でやり取りする。
    /// </summary>
    public class DmsCheckInUpload
    {
        /// <summary>アップロードする画面</summary>
        protected DmsBaseForm form;

        /// <summary>アップロードしたレコードの識別子</summary>
        private readonly List<string> uploadedIds = new List<string>();

        public DmsCheckInUpload(DmsBaseForm form)
        {
            this.form = form;
        }

        /// <summary>アップロードしたファイルの数</summary>
        public int Count { get; private set; }

        /// <summary>対象から除いたレコード（他のユーザーが編集中・無いレコード・ファイルを選ばなかった）の数</summary>
        public int ExcludedCount { get; private set; }

        /// <summary>
        /// レコードごとにファイルを選ばせ、そのレコードのメインファイルとしてアップロードする
        /// </summary>
        /// <param name="recordIds">対象の識別子</param>
        /// <param name="isMessage">true: 処理できなかったレコードを表示する</param>
        /// <param name="isCheckIn">true: アップロードの後チェックインする（自分のチェックアウトを解除する）</param>
        /// <returns>選んだすべてのファイルをアップロードできたとき true</returns>
        public bool FileUpload(string[] recordIds, bool isMessage, bool isCheckIn)
        {
            // Resetting here means a call that returns early still leaves the counters describing
            // only this call.
            this.Count = 0;
            this.ExcludedCount = 0;
            this.uploadedIds.Clear();

            var errors = new List<DmsRecordFile>();
            var items = new List<DmsFileUploadItem>();
            // A null result ends the call before anything is counted or uploaded.
            var records = DrawingManagement.Common.DmsCommand.GetInstance().GetCurrentInfo(this.form, recordIds, isMessage);
            if (records == null)
            {
                return false;
            }
            foreach (DmsRecordFile record in records)
            {
                // A record that already carries a MessageId gets no dialog and is excluded and
                // reported; a cancelled dialog also excludes the record but does not count as an
                // error.
                string path = string.IsNullOrEmpty(record.MessageId) ? this.selectFile(record) : null;
                if (path == null)
                {
                    this.ExcludedCount++;
                    if (!string.IsNullOrEmpty(record.MessageId))
                    {
                        errors.Add(record);
                    }
                    continue;
                }
                // For the path C:\w\plan.dwg, FILE_NAME and FileName become "plan" and
                // DOC_KIND_KBN becomes ".dwg".
                items.Add(new DmsFileUploadItem
                {
                    RECORD_ID = record.RECORD_ID,
                    FILE_NAME = Path.GetFileNameWithoutExtension(path),
                    FileName = Path.GetFileNameWithoutExtension(path),
                    DOC_KIND_KBN = Path.GetExtension(path),
                    MAIN_FILE_FLG = "1",
                    Drag_Drop_Flag = "0",
                    LocalPath = path,
                });
            }

            bool ok = true;
            if (items.Count > 0)
            {
                using (DmsWebRequest req = new DmsWebRequest(this.form))
                {
                    req.WebAPI = WebAPIDefine.DmsFile;
                    req.ProcName = DmsLanguage.GetText(LabelId.L0111);
                    req.SetParams("ProcType", "UPLOAD");
                    // A failed request, or a message that does not allow continuing, returns at
                    // once: collected errors are not shown, no check-in runs, and Count stays 0.
                    if (!req.FileuploadAsync(items, isMessage).Result || !DmsMessage.IsCanContinuWithoutError(req.ResMessageId))
                    {
                        return false;
                    }
                    var failed = req.DeserializeObject<List<DmsRecordFile>>("ErrorFiles");
                    var uploaded = req.DeserializeObject<List<DmsRecordFile>>("UploadedFiles");
                    // Count counts uploaded files, while uploadedIds keeps each record once, so
                    // two uploaded files for one record give a Count of 2 but a single ID.
                    this.Count = uploaded.Count;
                    this.ExcludedCount += failed.Count;
                    this.uploadedIds.AddRange(uploaded.Select(f => f.RECORD_ID).Distinct());
                    errors.AddRange(failed);
                    ok = failed.Count == 0;
                }
            }
            if (isMessage)
            {
                DrawingManagement.Common.DmsCommand.ShowError(errors, recordIds.Length != 0, LabelId.L0111);
            }
            // Check-in sends the IDs just uploaded and clears them; its result is combined with
            // the upload result, so a failure in either makes the call fail.
            if (isCheckIn && this.uploadedIds.Count > 0)
            {
                ok = this.FileUploadCheckIn(isMessage, true) && ok;
            }
            // Records excluded with a MessageId, or rejected by the server, make the result false;
            // a cancelled file dialog does not.
            return ok && errors.Count == 0;
        }

        /// <summary>
        /// アップロードしたレコードをチェックインする（自分のチェックアウトを解除する）
        /// </summary>
        /// <param name="isMessage">true: サーバーのメッセージを表示する</param>
        /// <param name="isClear">true: チェックインしたレコードを覚えておかない</param>
        public bool FileUploadCheckIn(bool isMessage, bool isClear)
        {
            // With no remembered IDs there is nothing to check in, and this is reported as false.
            if (this.uploadedIds.Count == 0)
            {
                return false;
            }
            using (DmsWebRequest req = new DmsWebRequest(this.form))
            {
                req.WebAPI = WebAPIDefine.DmsFile;
                req.ProcName = DmsLanguage.GetText(LabelId.Checkin);
                req.SetParams("ProcType", "CHECKIN");
                req.SetParams("RECORD_ID_LIST", this.uploadedIds.ToArray());
                // On failure the IDs are kept even when isClear is true, so the check-in can be
                // repeated.
                if (!req.DoPostAsync(isMessage).Result || !DmsMessage.IsCanContinuWithoutError(req.ResMessageId))
                {
                    return false;
                }
                // Success needs every error record to carry E0010, so an empty list counts as
                // success.
                var errors = req.DeserializeObject<List<DmsRecordFile>>("ErrorRecords");
                if (isClear)
                {
                    this.uploadedIds.Clear();
                }
                // チェックアウトしていないレコード（E0010）はアップロードだけで済んでいる
                return errors.All(e => e.MessageId == "E0010");
            }
        }

        /// <summary>レコードにアップロードするファイルを選ぶ（取り消しは null）</summary>
        private string selectFile(DmsRecordFile record)
        {
            // The dialog has no owner window; its title shows the record's display name so the
            // user can tell which record the file is for.
            using (var dialog = new OpenFileDialog())
            {
                dialog.Title = DrawingManagement.Common.DmsCommand.GetRecordDispName(record);
                return dialog.ShowDialog() == DialogResult.OK ? dialog.FileName : null;
            }
        }
    }
}
