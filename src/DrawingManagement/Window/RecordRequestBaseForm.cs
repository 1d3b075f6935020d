/*
 * Shared base for dialogs that send selected record IDs to a web API in two steps. PreCheckRequest
 * posts ProcType CHECK with every selected ID, and stores the returned target list, message id,
 * message arguments and error list. PostTargets then posts the caller's procType with only the IDs
 * in targetList, plus any parameters the caller adds. It depends on an earlier successful
 * PreCheckRequest, because otherwise targetList is empty. Derived classes supply RequestWebAPI and
 * RequestProcName.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DrawingManagement.Common;
using DrawingManagementCommon;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.Files;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Trans;
using DrawingManagementCommon.Message;

namespace DrawingManagement.Window
{
    /// <summary>
    /// 選んだ図番をサーバーに送って処理するダイアログ（G0007_Shinsei 申請・G0002_DialogSelfApproval 自分で承認）の共通部分。
    /// 開く前の PreCheck で ProcType: CHECK を送り、処理できる図番（targetList）と
    /// PreMessageId / PreMessageArgs / PreErrorList を受け取る。ボタンで処理の ProcType を送り、処理できた図番を受け取る。
    /// </summary>
    public abstract class RecordRequestBaseForm : DmsBaseForm
    {
        /// <summary>リクエストパラメータ</summary>
        protected enum REQ_PARAMS
        {
            /// <summary>処理種別（CHECK / SHINSEI / APPROVE）</summary>
            ProcType,
            /// <summary>処理する図番</summary>
            RECORD_ID_LIST,
            /// <summary>承認者のユーザーID（申請）</summary>
            SHONIN_USER_ID,
            /// <summary>コメント</summary>
            COMMENT,
        }

        /// <summary>選ばれた図番</summary>
        protected string[] recordIds;
        /// <summary>処理できる図番（PreCheck で決まる）</summary>
        protected List<DmsRecordFile> targetList = new List<DmsRecordFile>();

        /// <summary>処理前チェックのメッセージID（空なら問題なし）</summary>
        public string PreMessageId { get; protected set; } = "";
        /// <summary>処理前チェックのメッセージの引数</summary>
        public object[] PreMessageArgs { get; protected set; } = new object[0];
        /// <summary>処理できない図番とその理由（MessageId）</summary>
        public List<DmsRecordFile> PreErrorList { get; protected set; } = new List<DmsRecordFile>();

        /// <summary>
        /// A null array becomes empty before DmsCommand.DelDupOrBlank, so recordIds is never null.
        /// </summary>
        protected RecordRequestBaseForm(string[] recordIds)
        {
            this.recordIds = DmsCommand.DelDupOrBlank(recordIds ?? new string[0]);
            this.GamenId = DmsCommonConstValue.FormId.Main;
        }

        /// <summary>送り先（CustomWebAPI のうち）</summary>
        protected abstract WebAPIDefine RequestWebAPI { get; }

        /// <summary>処理名（通信エラーや処理できなかった図番の表示に出す）</summary>
        protected abstract string RequestProcName { get; }

        /// <summary>処理前チェックの結果を空に戻す</summary>
        protected void ClearPreCheck()
        {
            // Resets only the result properties; targetList keeps whatever the last successful
            // check returned.
            this.PreMessageId = "";
            this.PreMessageArgs = new object[0];
            this.PreErrorList = new List<DmsRecordFile>();
        }

        /// <summary>
        /// 処理できるかをサーバーに問う（ProcType: CHECK）。処理できる図番を受け取り、問題があれば PreMessageId と PreErrorList に入れる
        /// </summary>
        /// <param name="readTargets">処理できる図番の一覧が来たとき、応答からほかに読むもの（無ければ null）</param>
        protected void PreCheckRequest(Action<DmsWebRequest> readTargets)
        {
            // Clears first, so a failed request leaves no stale message or error list from an
            // earlier check.
            this.ClearPreCheck();
            using (var req = new DmsWebRequest(this))
            {
                req.WebAPI = this.RequestWebAPI;
                req.ProcName = this.RequestProcName;
                req.SetParams(REQ_PARAMS.ProcType, "CHECK");
                req.SetParams(REQ_PARAMS.RECORD_ID_LIST, this.recordIds);
                // Blocks the UI thread until the CHECK request completes.
                req.DoPostAsync(false).Wait();
                // No JSON response is recorded as a connection error; targetList and the error
                // list are left as they are.
                if (req.ResJson == null)
                {
                    this.PreMessageId = DmsWebRequest.CONNECT_ERROR;
                    return;
                }
                // A null message id is stored as "", which means no problem.
                this.PreMessageId = req.ResMessageId ?? "";
                this.PreMessageArgs = req.ResMessageArgs.Cast<object>().ToArray();
                // When TargetList is missing, targetList is kept, PreErrorList stays empty and
                // readTargets is not called.
                if (req.ResJson["TargetList"] != null)
                {
                    this.targetList = req.DeserializeObject<List<DmsRecordFile>>("TargetList");
                    this.PreErrorList = req.DeserializeObject<List<DmsRecordFile>>("ErrorList");
                    // Called only after both lists have been read, so the callback can read extra
                    // fields from the same response.
                    readTargets?.Invoke(req);
                }
            }
        }

        /// <summary>
        /// 処理できる図番を処理する（ProcType: procType）。処理できなかった図番はまとめて表示する
        /// </summary>
        /// <param name="procType">処理種別</param>
        /// <param name="setParams">図番の後に載せるパラメータ</param>
        /// <returns>処理できた図番（要求が通らなかったときは null）</returns>
        protected List<DmsRecordFile> PostTargets(string procType, Action<DmsWebRequest> setParams)
        {
            using (var req = new DmsWebRequest(this))
            {
                req.WebAPI = this.RequestWebAPI;
                req.ProcName = this.RequestProcName;
                req.SetParams(REQ_PARAMS.ProcType, procType);
                // Only the IDs that passed CHECK are sent, not the original selection.
                req.SetParams(REQ_PARAMS.RECORD_ID_LIST, this.targetList.Select(t => t.RECORD_ID).ToArray());
                // setParams is always invoked, so callers must pass a delegate even if it adds
                // nothing.
                setParams(req);
                // .Result blocks until the post ends. A failed post, or a message id that does not
                // allow continuing, returns null.
                if (!req.DoPostAsync(true).Result || !DmsMessage.IsCanContinuWithoutError(req.ResMessageId))
                {
                    return null;
                }
                var records = req.DeserializeObject<List<DmsRecordFile>>("Records");
                var errors = req.DeserializeObject<List<DmsRecordFile>>("ErrorRecords");
                // Failed records are reported together in one bulk message, and the successful
                // records are still returned.
                if (errors.Count > 0)
                {
                    DMSMessageBox.ShowProccessErrorBulk(this.RequestProcName, errors);
                }
                return records;
            }
        }
    }
}
