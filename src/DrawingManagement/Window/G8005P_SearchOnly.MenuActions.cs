/*
 * Handles the context-menu commands of the search-only records screen, each acting on the record
 * ids held in selectedIds. Most handlers clear StatusMessage, hand the selection to the DmsCommand
 * singleton, CommonAction, a dialog form or a DmsWebRequest, and route any exception to
 * ShowException. Several handlers reload the grid with refresh(null), and only after the
 * server-side step reports success. Before opening a window, several handlers scan a ChildWindows
 * list for an undisposed window with the same screen id and bring it forward instead of opening a
 * duplicate. Pre-check helpers show their own message and return false when a dialog or update
 * must not go ahead, and the caller then disposes the unused form.
 */
using DrawingManagementCommon.Trans;
using DrawingManagementCommon.Zokusei;
using DrawingManagementParking.Common;
using FarPoint.Win.Spread.CellType;
using FarPoint.Win.Spread;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DrawingManagementCommon.Const;
using static System.Windows.Forms.AxHost;
using DrawingManagementCommon.Lang;
using DrawingManagementCommon.FormControl;
using DrawingManagement.Common;
using DrawingManagementCommon.Data;
using DrawingManagementCommon;
using DrawingManagementCommon.Files;

namespace DrawingManagement.Window
{
    public partial class G8005P_SearchOnly : DmsBaseForm
    {
        #region 画面遷移など

        /// <summary>
        /// 作業リンクメニュー
        /// </summary>
        protected void menuSagyoLink_Record_Click(object sender, EventArgs e)
        {
            // Any failure, including a cast failure or an empty selection, ends up in
            // ShowException.
            try
            {
                // 既に作業リンク画面が開かれているかチェック
                var isOpen = false;

                // The search is done over the main form's child windows, not this form's, so a
                // work-link window opened from any screen under the main form is reused; the cast
                // throws InvalidCastException if the main form is of another type.
                var mainForm = (DrawingManagementParking.Window.G0002P_Main)cmd.GetMainForm();

                foreach (var childWindow in mainForm.ChildWindows)
                {
                    // Windows that were closed but are still in the list are skipped by the
                    // IsDisposed test.
                    if (childWindow.GamenId == DmsCommonConstValue.FormId.GP0008P_SagyoLink &&
                        !childWindow.IsDisposed)
                    {
                        // A window with the work-link screen id but of another type is ignored, so
                        // it neither counts as open nor blocks a new window.
                        if (childWindow is DrawingManagementParking.Window.GP0008_SagyoLink)
                        {
                            // The loop does not break, so if several matching windows exist each
                            // one is activated in turn and the last one ends up in front.
                            isOpen = true;

                            DrawingManagement.Common.DmsCommand.ActivateForm(childWindow);
                        }
                    }
                }

                // 開かれていない場合新規に作業リンク画面を開く
                if (!isOpen)
                {
                    // Only the first selected record is used; with an empty selection the index
                    // throws IndexOutOfRangeException and the catch below shows it.
                    string targetId = this.selectedIds[0];

                    // 作業リンク画面表示
                    var f = new DrawingManagementParking.Window.GP0008_SagyoLink(targetId);
                    f.ShowForm(this, false);
                }
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        /// PDF印刷メニュー
        /// </summary>
        private void menuPrint_Click(object sender, EventArgs e)
        {
            try
            {
                // The whole selection is passed, so one menu click can print the reference files
                // of several records.
                DmsCommand.GetInstance().PrintRefFile(this, this.selectedIds);
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        /// プロパティメニュー
        /// </summary>
        private async void menuProperties_Click(object sender, EventArgs e)
        {
            try
            {
                // Cleared before the await so an earlier status text does not stay visible while
                // the property window opens.
                StatusMessage = "";

                // In this async void handler the await rethrows any exception from the task, so it
                // is still caught by the surrounding try.
                await CommonAction.OpenProperty(this.selectedIds, true);
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        /// ファイルダウンロード（生ファイル）メニュー
        /// </summary>
        protected virtual void menuSaveAs_Click(object sender, EventArgs e)
        {
            try
            {
                // Same pattern as the PDF download below; only the DmsCommand method differs,
                // SaveAsRealFile here and SaveAsRefFile there.
                StatusMessage = "";

                DmsCommand.GetInstance().SaveAsRealFile(this, this.selectedIds);

            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        /// ファイルダウンロード（参照PDF）メニュー
        /// </summary>
        private void menuSaveAsPDF_Click(object sender, EventArgs e)
        {
            try
            {
                StatusMessage = "";

                DmsCommand.GetInstance().SaveAsRefFile(this, this.selectedIds);

            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        /// ファイルアップロードメニュー
        /// </summary>
        virtual protected void menuFileUpload_Click(object sender, EventArgs e)
        {
            try
            {
                // The uploader is bound to this form and keeps the counts read below, so Count and
                // ExcludedCount are only meaningful after FileUpload has run.
                var checkinupload = new DmsCheckInUpload(this);

                var result = checkinupload.FileUpload(this.selectedIds, true, false);

                // Decides when the completion message appears: with Count 0 and ExcludedCount 0 it
                // is shown whatever result is; with, say, Count 2 and ExcludedCount 1 it is shown
                // only when FileUpload returned true.
                if (checkinupload.Count == 0 && checkinupload.ExcludedCount == 0)
                {
                    DrawingManagementCommon.DMSMessageBox.ShowMessage("I0001", DmsLanguage.GetText(LabelId.L0111));
                }
                else
                {
                    if (result)
                    {
                        DrawingManagementCommon.DMSMessageBox.ShowMessage("I0001", DmsLanguage.GetText(LabelId.L0111));
                    }
                }
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        /// 関連ファイルアップロード
        /// </summary>
        virtual protected void menuRelFileUpload_Click(object sender, EventArgs e)
        {
            // Related files attach to exactly one record, so zero or several selected rows end the
            // handler silently before the try block.
            if (this.selectedIds.Length != 1)
            {
                return;
            }
            var id = this.selectedIds[0];
            try
            {
                string filePath = null;
                // The using block disposes the dialog; the chosen path is copied out first so it
                // survives the disposal.
                using (OpenFileDialog dialog = new OpenFileDialog())
                {

                    // Cancelling the dialog leaves the method with nothing uploaded.
                    if (dialog.ShowDialog() != DialogResult.OK)
                    {
                        return;
                    }

                    filePath = dialog.FileName;

                }

                List<DmsFileUploadItem> targetFiles = new List<DmsFileUploadItem>();

                DmsFileUploadItem item = new DmsFileUploadItem();
                item.RECORD_ID = id;
                // The local path is split in two: for a path ending in plan.pdf, FILE_NAME gets
                // plan and DOC_KIND_KBN gets .pdf, with the leading dot that Path.GetExtension
                // keeps.
                item.FILE_NAME = Path.GetFileNameWithoutExtension(filePath);
                item.DOC_KIND_KBN = Path.GetExtension(filePath);
                // The two flags are fixed values for every file sent through this menu.
                item.MAIN_FILE_FLG = "0";
                item.Drag_Drop_Flag = "1";
                // LocalPath keeps the full path so the upload can read the file from disk.
                item.LocalPath = filePath;

                targetFiles.Add(item);

                bool result = false;

                // The request object is disposed when the block ends, after its response has been
                // read.
                using (DmsWebRequest webReq = new DmsWebRequest(this))
                {
                    // ProcName is reused below as the title of the bulk error list.
                    webReq.ProcName = "Relation";
                    webReq.WebAPI = CustomWebAPI.Related;

                    // Reading Result waits synchronously on the calling thread until the upload
                    // task has finished.
                    var request = webReq.FileuploadAsync(targetFiles, true);

                    // The upload counts as successful only when the task returned true and the
                    // server sent no message id.
                    if (request.Result)
                    {
                        if (string.IsNullOrWhiteSpace(webReq.ResMessageId))
                        {
                            // The server reports per-file failures under the ErrorFiles key; any
                            // entry there is shown as one bulk error list.
                            var errfiles = webReq.DeserializeObject<List<DmsRecordFile>>("ErrorFiles");

                            if (errfiles.Count > 0)
                            {
                                DrawingManagementCommon.DMSMessageBox.ShowProccessErrorBulk(webReq.ProcName, errfiles);
                            }
                            else
                            {
                                result = true;
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                ShowException(ex);
            }

        }

        /// <summary>
        /// 作業指示に送る
        /// </summary>
        private void menuSendToWork_Click(object sender, EventArgs e)
        {
            try
            {
                this.openSendToWork();
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        /// 作業指示に送るダイアログ画面起動
        /// </summary>
        private void openSendToWork()
        {
            // Shares its flow with openSendToCommon; the two differ only in the FolderType given
            // to the dialog.
            this.StatusMessage = "";
            // 選択行がある場合生成
            if (this.selectedIds != null && this.selectedIds.Length != 0)
            {
                // ToList hands the dialog its own list, so the dialog does not work directly on
                // the selectedIds array.
                var frm = new G0002_Dialog(selectedIds.ToList());
                frm.FolderType = DmsCommonConstValue.FOLDER_TYPE.USER_WORK;
                frm.ShowDialogForm(this);
            }
            else
            {
                // A null or empty selection shows error E0002 with the L0352 label text as its
                // argument instead of opening the dialog.
                var args = new string[] { DmsLanguage.GetText(LabelId.L0352) };
                DMSMessageBox.ShowMessage("E0002", args);
            }
        }

        /// <summary>
        /// 共有フォルダに送る
        /// </summary>
        private void menuSendToCommon_Click(object sender, EventArgs e)
        {
            try
            {
                this.openSendToCommon();
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        /// 共有フォルダに送るダイアログ画面起動
        /// </summary>
        private void openSendToCommon()
        {
            this.StatusMessage = "";
            // 選択行がある場合生成
            if (this.selectedIds != null && this.selectedIds.Length != 0)
            {
                // Same dialog class as openSendToWork, told by FolderType to target the common
                // folder.
                var frm = new G0002_Dialog(selectedIds.ToList());
                frm.FolderType = DmsCommonConstValue.FOLDER_TYPE.COMMON;
                frm.ShowDialogForm(this);
            }
            else
            {
                var args = new string[] { DmsLanguage.GetText(LabelId.L0352) };
                DMSMessageBox.ShowMessage("E0002", args);
            }
        }

        /// <summary>
        /// 展開図書へリンク メニュー
        /// </summary>
        private async void menuLinkToDown_Click(object sender, EventArgs e)
        {
            try
            {
                this.StatusMessage = "";

                // With no selection the handler does nothing and shows no message; with several
                // rows only the first is used.
                if (this.selectedIds.Length != 0)
                {
                    await CommonAction.OpenG0009(this.selectedIds[0], true);
                }
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        /// このファイルに関連
        /// </summary>
        private async void menuLinkToUp_Click(object sender, EventArgs e)
        {
            try
            {
                this.StatusMessage = "";

                // Same single-record rule as the link-down menu above, but opening G0010 instead
                // of G0009.
                if (this.selectedIds.Length != 0)
                {
                    await CommonAction.OpenG0010(this.selectedIds[0], true);
                }
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        /// 購買登録メニュー
        /// </summary>
        private void menuSetLink_Click(object sender, EventArgs e)
        {
            try
            {
                this.StatusMessage = "";

                // Only the first selected record is passed on; an empty selection is ignored
                // silently.
                if (this.selectedIds.Length != 0)
                {
                    this.openG0011(this.selectedIds[0]);
                }
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        /// 購買登録画面を開く
        /// </summary>
        private void openG0011(string recordId)
        {
            var alreadyOpen = false;

            // Unlike the work-link menu, this scans the current form's own child windows.
            foreach (var childWindow in this.ChildWindows)
            {
                // Every undisposed child with the link screen id is assumed to be a G0011_Link;
                // the cast below would throw InvalidCastException otherwise, and the caller's
                // catch shows it.
                if (childWindow.GamenId == DmsCommonConstValue.FormId.Dialog_Link &&
                    !childWindow.IsDisposed)
                {
                    // Windows are matched per record, so record A and record B can each have their
                    // own link window, while a second request for A reuses the first.
                    if (((G0011_Link)childWindow).pRecordId == recordId)
                    {
                        alreadyOpen = true;

                        DrawingManagement.Common.DmsCommand.ActivateForm(childWindow);
                    }
                }
            }

            if (!alreadyOpen)
            {
                // The record id is set before ShowForm so the form has it when it is shown.
                var frm = new G0011_Link();
                frm.pRecordId = recordId;
                frm.ShowForm(this, true);
            }
        }

        #endregion

        #region ダブルクリック時

        /// <summary>
        /// チェックアウトメニュー
        /// </summary>
        private void menuCheckOut_Click(object sender, EventArgs e)
        {
            try
            {
                this.StatusMessage = "";

                // Check-out takes the whole selection; an empty one gets the same E0002 message as
                // the send-to-folder menus.
                if (this.selectedIds.Length != 0)
                {
                    DmsCommand.GetInstance().ProcCheckout(this, this.selectedIds, true);

                }
                else
                {
                    var args = new string[] { DmsLanguage.GetText(LabelId.L0352) };
                    DMSMessageBox.ShowMessage("E0002", args);
                }
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        /// 更新メニュー
        /// </summary>
        public void menuCheckIn_Click(object sender, EventArgs e)
        {
            try
            {
                this.StatusMessage = "";

                // The grid is reloaded only when ProcCheckIn reports success, so a cancelled or
                // failed check-in keeps the current rows.
                if (DmsCommand.GetInstance().ProcCheckIn(this,this.selectedIds, true))
                {
                    refresh(null);
                }
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        /// Overridable check-in step for an uploader that the caller has already set up; the grid
        /// is reloaded only when FileUploadCheckIn returns true.
        /// </summary>
        virtual protected void checkinProc(DmsCheckInUpload checkin)
        {
            var result = checkin.FileUploadCheckIn(true,true);

            if (result)
            {
                refresh(null);

            }
        }

        /// <summary>
        /// チェックアウトキャンセルメニュー
        /// </summary>
        private void menuCheckOutCancel_Click(object sender, EventArgs e)
        {
            try
            {
                this.StatusMessage = "";

                if (DmsCommand.GetInstance().ProcCheckoutCancel(this, this.selectedIds, true))
                {
                    refresh(null);

                }
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        /// 申請ダイアログ起動メニュー
        /// </summary>
        private void menuShinsei_Click(object sender, EventArgs e)
        {
            try
            {
                this.StatusMessage = "";

                if (this.selectedIds.Length != 0)
                {
                    // The form is built before the checks because openG0007 reads its pre-check
                    // results; it is passed there as a G0007_Shinsei.
                    var frm = new DrawingManagementParking.Window.G0007P_Shinsei(this.selectedIds);

                    if (openG0007(frm))
                    {
                        // The dialog is shown only after every pre-check passed.
                        frm.ShowDialogForm(this);
                    }
                    else
                    {
                        // A form that was created but never shown is disposed here, since nothing
                        // else will close it.
                        frm.Dispose();
                    }
                }

            }
            catch (Exception ex)
            {
                ShowException(ex);
            }

        }

        /// <summary>
        /// 申請ダイアログ起動メニュー
        /// </summary>
        public bool openG0007(G0007_Shinsei frm)
        {
            // When the argument check fails, E0010 is shown and PreCheck is never run.
            if (!frm.PreArgsCheck())
            {
                DMSMessageBox.ShowMessage("E0010");
                return false;
            }

            // PreCheck fills PreMessageId, PreMessageArgs and PreErrorList, which the rest of this
            // method reads.
            frm.PreCheck();

            var ret = true;

            if (!string.IsNullOrWhiteSpace(frm.PreMessageId))
            {
                // E0060 is the one message that does not block: it is shown with the L0103 label
                // and ret stays true, so the dialog still opens afterwards.
                if ("E0060" == frm.PreMessageId)
                {
                    DMSMessageBox.ShowMessage(frm.PreMessageId, DmsLanguage.GetText(LabelId.L0103));
                }
                else if(frm.PreMessageId == "E0101")
                {
                    // E0101 gets the L0247 label as its argument instead of the form's own message
                    // arguments.
                    DMSMessageBox.ShowMessage(frm.PreMessageId, DmsLanguage.GetText(LabelId.L0247));
                    ret = false;
                }
                else
                {
                    DMSMessageBox.ShowMessage(frm.PreMessageId, frm.PreMessageArgs);
                    ret = false;
                }
            }
            else
            {
                // The error list is only checked when there is no message id; one or more entries
                // are shown together and block the dialog.
                if (frm.PreErrorList.Count > 0)
                {
                    DrawingManagementCommon.DMSMessageBox.ShowProccessErrorBulk(DmsLanguage.GetText(LabelId.L0247), frm.PreErrorList);
                    ret = false;
                }
            }

            return ret;
        }

        /// <summary>
        /// 自分で承認エディットモードメニュー
        /// </summary>
        virtual protected void menuSelfApproval_Click(object sender, EventArgs e)
        {
            try
            {
                this.StatusMessage = "";

                if (this.selectedIds.Length != 0)
                {
                    // The write-level check is made against the main screen id, not against this
                    // screen, before any pre-check runs.
                    if (!UserInfo.GetInstance().checkAccessLevelOver(DmsCommonConstValue.FormId.Main, DmsCommonConstValue.SECURITY.WRITE))
                    {
                        DMSMessageBox.ShowMessage("E0101", DmsLanguage.GetText(LabelId.L0725));
                        return;
                    }

                    G0002_DialogSelfApproval frm = new G0002_DialogSelfApproval(this.selectedIds);

                    // Same pre-check fields as in openG0007, but here any message id blocks, with
                    // no exception for E0060.
                    frm.PreCheck();

                    if (!string.IsNullOrWhiteSpace(frm.PreMessageId))
                    {
                        DMSMessageBox.ShowMessage(frm.PreMessageId, frm.PreMessageArgs);
                        // The blocked dialog is disposed because it will never be shown.
                        frm.Dispose();
                    }
                    else if (frm.PreErrorList.Count > 0)
                    {
                        DrawingManagementCommon.DMSMessageBox.ShowProccessErrorBulk(DmsLanguage.GetText(LabelId.L0725), frm.PreErrorList);
                        frm.Dispose();
                    }
                    else
                    {
                        frm.ShowDialogForm(this);
                    }
                }

            }
            catch (Exception ex)
            {
                ShowException(ex);
            }

        }

        /// <summary>
        /// 削除メニュー
        /// </summary>
        private void menuDelete_Click(object sender, EventArgs e)
        {
            try
            {
                StatusMessage = "";

                if (this.selectedIds.Length != 0)
                {
                    // Nothing is deleted unless the user answers Yes to Q0009; the int casts
                    // compare the returned result with DialogResult.Yes.
                    if ((int)DMSMessageBox.ShowMessage("Q0009", DmsLanguage.GetText(LabelId.L0194)) != (int)DialogResult.Yes)
                    {
                        return;
                    }

                    var result = false;

                    using (DmsWebRequest webReq = new DmsWebRequest(this))
                    {
                        webReq.WebAPI = WebAPIDefine.RecordDel;
                        webReq.ProcName = DmsLanguage.GetText(LabelId.L0094);
                        // DelLinkFlg starts at "0"; the server may answer Q0012, which leads to
                        // the second request below with "1".
                        webReq.SetParams("RecordIds", this.selectedIds);
                        webReq.SetParams("DelLinkFlg", "0");
                        var request = webReq.DoPostAsync(true);

                        if (request.Result)
                        {
                            // When the response message id is one IsCanContinu rejects, the method
                            // returns; the using block still disposes the request and the grid is
                            // not reloaded.
                            if (!DrawingManagementCommon.Message.DmsMessage.IsCanContinu(webReq.ResMessageId))
                            {
                                return;
                            }

                                // Records the server could not delete come back under ErrorRecords
                                // and are shown as one bulk list, leaving result false.
                                var errorRecords = webReq.DeserializeObject<List<DmsRecordFile>>("ErrorRecords");

                                if (errorRecords.Count > 0)
                                {
                                    DMSMessageBox.ShowProccessErrorBulk(webReq.ProcName, errorRecords);
                                }
                                else if (webReq.ResMessageId == "Q0012")
                                {
                                    // On Q0012 the user is asked again; on Yes the same request
                                    // object is sent again with DelLinkFlg set to "1", and on No
                                    // nothing else happens and result stays false.
                                    if ((int)DMSMessageBox.ShowMessage(webReq.ResMessageId, webReq.ResMessageArgs) == (int)DialogResult.Yes)
                                    {
                                        webReq.SetParams("DelLinkFlg", "1");
                                        request = webReq.DoPostAsync(true);

                                        errorRecords = webReq.DeserializeObject<List<DmsRecordFile>>("ErrorRecords");
                                        if (errorRecords.Count > 0)
                                        {
                                            DMSMessageBox.ShowProccessErrorBulk(webReq.ProcName, errorRecords);
                                        }
                                        else
                                        {
                                            result = true;
                                        }
                                    }
                                }
                                else
                                {
                                    result = true;
                                }

                        }

                        // The grid is reloaded only after a delete that reported no error records.
                        if (result)
                        {
                            refresh(null);
                        }
                    }
                }
                else
                {
                    var args = new string[] { DmsLanguage.GetText(LabelId.L0352) };
                    DMSMessageBox.ShowMessage("E0002", args);
                }
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        #endregion

        #region その他

        /// <summary>
        /// CSV出力メニュー
        /// </summary>
        private void menuCsv_Click(object sender, EventArgs e)
        {
            try
            {
                // While isRefresh is set, CSV output is refused with E0092, which takes no
                // arguments.
                if(isRefresh)
                {
                    // メッセージ表示
                    string strMessageId = "E0092";
                    object[] args = new object[0];
                    DMSMessageBox.ShowMessage(strMessageId, args);
                    return;
                }
                var outputDialog = new SaveFileDialog();
                outputDialog.FileName = "";
                outputDialog.AddExtension = true;
                outputDialog.Filter = "csv file (*.csv)|*.csv";
                // Only an OK in the save dialog starts the download.
                if (outputDialog.ShowDialog() == DialogResult.OK)
                {
                    using (var req = new DmsWebRequest(this))
                    {
                        req.WebAPI = CustomWebAPI.CsvOutput;
                        // The export is described by the current folderId, the folder type value 3
                        // and the screen type "Main"; the server builds the file from these.
                        req.SetParams(CSV_OUT_PARAMS.Folder_Id.ToString(), folderId);
                        req.SetParams(CSV_OUT_PARAMS.Folder_Type.ToString(), 3);
                        req.SetParams(CSV_OUT_PARAMS.GamenType.ToString(), "Main");

                        // The chosen path is split into directory and file name because DoDownload
                        // takes them separately.
                        var task = req.DoDownload(Path.GetDirectoryName(outputDialog.FileName),
                            Path.GetFileName(outputDialog.FileName), true, false);

                        if (task.Result)
                        {
                            // The saved file's path is handed to Process.Start only after the
                            // download reported success.
                            var prc = System.Diagnostics.Process.Start(outputDialog.FileName);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

		/// <summary>
		/// メニューの 表示カスタマイズインスタンス化から呼ばれる
		/// 表示カスタマイズ画面を開く
		/// </summary>
		virtual protected void menuSetDisp_Click(object sender, EventArgs e)
        {
            try
            {
                this.StatusMessage = "";

                //表示カスタマイズ画面表示、選択された帳票フォルダに対してのみ有効
                bool activateWindow = false;
                // A customization window is identified by three values: configId "SEARCH_INIT",
                // AdminFlg "0" and keyId, the current folderId.
                string configId = "";
                string keyId = folderId;  //フォルダID
                configId = "SEARCH_INIT";

                //表示カスタマイズ画面オープン済みか確認する
                foreach (DmsBaseForm window in this.ChildWindows)
                {
                    // Only windows with the customization screen id are cast to G0013P_DispCustom,
                    // so other child types are not touched.
                    if (window.GamenId == DmsCommonConstValue.FormId.DISP_CUSTOM && !window.IsDisposed)
                    {
                        //表示項目カスタマイズを ConfigId、AdminFlg別、keyIdで特定
                        if (((DrawingManagementParking.Window.G0013P_DispCustom)window).ConfigId == configId &&
                            ((DrawingManagementParking.Window.G0013P_DispCustom)window).AdminFlg == "0" &&
                            ((DrawingManagementParking.Window.G0013P_DispCustom)window).KeyId == keyId)
                        {
                            activateWindow = true;

                            //既にある場合該当ChildWindowを最前面にしてbreak
                            DrawingManagement.Common.DmsCommand.ActivateForm(window);

                            // The first matching window wins; the loop stops so no further window
                            // is activated.
                            break;
                        }
                    }
                }

                //表示カスタマイズ画面生成
                if (!activateWindow)
                {
                    Dictionary<string, int> widthMap = null;

                    // Widths are collected only when a new window is needed, so reusing an open
                    // window never reads the grid.
                    widthMap = getColWidthList();


                    var frm = new DrawingManagementParking.Window.G0013P_DispCustom();
                    frm.ConfigId = configId;
                    frm.AdminFlg = "0";
                    frm.KeyId = keyId;
                    frm.ColWidthList = widthMap;
                    // The form is opened in search-only mode with the same three identifying
                    // values, so the next menu click finds it by the loop above.
                    frm.IsSearchOnly = true;

                    frm.ShowForm(this, true);
                }
            }

            catch (Exception ex)
            {
                ShowException(ex);
            }

        }

        /// <summary>
        /// Builds a map from bound column name to width for the customization screen, preferring
        /// the live grid and falling back to columnList.
        /// </summary>
        protected Dictionary<string, int> getColWidthList()
        {
            Dictionary<string, int> widthMap = new Dictionary<string, int>();

            // The is test is false when ActiveSheet is null, in which case the stored widths from
            // columnList are used instead.
            if (Spd_SearchOnly.ActiveSheet is SheetView)
            {
                var sheet = Spd_SearchOnly.ActiveSheet;

                for (int i = 0; i < sheet.Columns.Count; i++)
                {
                    var col = sheet.Columns[i];
                    string dataField = sheet.Columns[i].DataField;

                    // Hidden columns and columns without a DataField are left out, so only what
                    // the user can see is measured.
                    if (!string.IsNullOrWhiteSpace(dataField) && col.Visible == true)
                    {
                        // Widths are rounded up to whole pixels: a column of width 80.2 is stored
                        // as 81.
                        int width = (int)Math.Ceiling(col.Width);

                        // Dictionary.Add throws ArgumentException if two visible columns share a
                        // DataField, and the caller's catch shows it.
                        widthMap.Add(dataField, width);
                    }
                }
            }
            else
            {
                foreach (ZokuseiKomoku zokusei in columnList)
                {
                    var columnName = zokusei.BindColumnName();

                    if (!string.IsNullOrWhiteSpace(columnName))
                    {
                        // The fallback uses the configured WIDTH of each attribute that has a bind
                        // column name, visible or not.
                        widthMap.Add(columnName, zokusei.WIDTH);
                    }
                }
            }

            return widthMap;

        }

        //検索
        private void menuRefresh_Click(object sender, EventArgs e)
        {
            try
            {
                refresh(null);
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }


        /// <summary>
        /// 出図禁止メニュー
        /// </summary>
        private void menuProhibit_Click(object sender, EventArgs e)
        {
            try
            {
                this.StatusMessage = "";

                // Only the first selected record is handled; with an empty selection the index
                // throws and the catch shows it.
                var frm = new G8007P_Prohibit(this.selectedIds[0]);

                if (openG8007P(frm))
                {
                    frm.ShowDialogForm(this);
                }
                else
                {
                    // When the pre-check refuses, the lock taken by openG8007P is released with
                    // the same mode and record id before the unused form is disposed.
                    this.HaitaRelese(DmsCommonConstValue.MenuMode.BikouProhibit,new string[] { this.selectedIds[0]}, false);
                    frm.Dispose();
                }
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }


        /// <summary>
        /// 出図禁止ダイアログ事前ジャッジ
        /// </summary>
        public bool openG8007P(G8007P_Prohibit frm)
        {
            // The edit lock is taken before any check, so each path that returns false leaves a
            // lock the caller must release.
            this.HaitaLock(DmsCommonConstValue.MenuMode.BikouProhibit, new string[] { selectedIds[0] }, true);

            // When the record cannot be edited under the lock, the method stops here without
            // running PreCheck.
            if (!this.isHaitaEditable())
            {
                return false;
            }

            frm.PreCheck();

            var ret = true;

            if (ret)
            {
                // A message id from PreCheck is shown with its own arguments and blocks the
                // dialog.
                if (!string.IsNullOrWhiteSpace(frm.PreMessageId))
                {
                    DMSMessageBox.ShowMessage(frm.PreMessageId, frm.PreMessageArgs);
                    ret = false;
                }
                else
                {

                    // Allowed statuses are "001", "003", "005", JOKEN_START and "002", "004",
                    // "006", "008"; "009" to "012" and "013" to "016" show E0041 with different
                    // first labels and block; any other value blocks without a message.
                    switch (frm.RcordStatus)
                    {
                        case "001":
                        case "003":
                        case "005":
                        case JOKEN_START:
                            break;
                        case "002":
                        case "004":
                        case "006":
                        case "008":
                            break;
                        case "009":
                        case "010":
                        case "011":
                        case "012":
                            DMSMessageBox.ShowMessage("E0041", DmsLanguage.GetText(LabelId.L0306), DmsLanguage.GetText(LabelId.L0875));
                            ret = false;
                            break;
                        case "013":
                        case "014":
                        case "015":
                        case "016":
                            DMSMessageBox.ShowMessage("E0041", DmsLanguage.GetText(LabelId.L0575), DmsLanguage.GetText(LabelId.L0875));
                            ret = false;
                            break;
                        default:
                            ret = false;
                            break;
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// 出図禁止解除メニュー
        /// </summary>
        private void menuProhibitCancel_Click(object sender, EventArgs e)
        {
            try
            {
                this.StatusMessage = "";

                // Two server calls run in order: the status check first, and only when it passes
                // is the status update sent.
                if (searchRecordStatus())
                {
                    //チェック OK
                    if (CancelProhibit())
                    {
                        //更新処理
                        var checkinupload = new DmsCheckInUpload_Parking(this);
                        // The follow-up status update is sent for the whole selection, while the
                        // two checks above used only the first record.
                        checkinupload.updateStatus(this.selectedIds);
                        // The grid is reloaded after the release so the new status is visible.
                        refresh(null);

                    }
                }
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }

        }

        /// <summary>
        /// 出図禁止解除前のステータス確認
        /// </summary>
        private bool searchRecordStatus()
        {
            var ret = true;

            using (DmsWebRequest webReq = new DmsWebRequest(this))
            {
                webReq.WebAPI = WebAPIDefine.GetRecordStatus;
                webReq.Language = SystemVariable.ApplicationLanguage;
                webReq.ProcName = DmsLanguage.GetText(LabelId.L0875);
                // The status is queried for the first selected record only.
                webReq.SetParams(TBW_RECORD.RECORD_ID.ToString(), this.selectedIds[0]);
                // Reading Result below waits synchronously for the request to finish.
                var request = webReq.DoPostAsync(false);

                if (request.Result)
                {
                    if (!string.IsNullOrWhiteSpace(webReq.ResMessageId))
                    {
                        DMSMessageBox.ShowMessage(webReq.ResMessageId, webReq.ResMessageArgs);
                        ret = false;
                    }
                    else
                    {
                        // Compared with openG8007P, the group "002", "004", "006", "008" is
                        // refused here with the L0576 label; "001", "003", "005" and JOKEN_START
                        // pass; an unknown status fails without a message.
                        switch (webReq.DeserializeObject<string>(RES_PARAMS.RECORD_STATUS.ToString()))
                        {
                            case "001":
                            case "003":
                            case "005":
                            case JOKEN_START:
                                break;
                            case "009":
                            case "010":
                            case "011":
                            case "012":
                                DMSMessageBox.ShowMessage("E0041", DmsLanguage.GetText(LabelId.L0306), DmsLanguage.GetText(LabelId.L0875));
                                ret = false;
                                break;
                            case "002":
                            case "004":
                            case "006":
                            case "008":
                                DMSMessageBox.ShowMessage("E0041", DmsLanguage.GetText(LabelId.L0576), DmsLanguage.GetText(LabelId.L0875));
                                ret = false;
                                break;
                            case "013":
                            case "014":
                            case "015":
                            case "016":
                                DMSMessageBox.ShowMessage("E0041", DmsLanguage.GetText(LabelId.L0575), DmsLanguage.GetText(LabelId.L0875));
                                ret = false;
                                break;
                            default:
                                ret = false;
                                break;
                        }
                    }
                }
                else
                {
                    // When the request fails, any message id the server returned is shown and the
                    // check fails.
                    if (!string.IsNullOrWhiteSpace(webReq.ResMessageId))
                    {
                        DMSMessageBox.ShowMessage(webReq.ResMessageId, webReq.ResMessageArgs);
                        ret = false;
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// 出図禁止解除処理
        /// </summary>
        private bool CancelProhibit()
        {
            var ret = true;

            using (DmsWebRequest webReq = new DmsWebRequest(this))
            {
                webReq.WebAPI = WebAPIDefine.UpdateRecordStatus;
                webReq.ProcId = ProcDefine.Update;
                webReq.Language = SystemVariable.ApplicationLanguage;
                webReq.ProcName = DmsLanguage.GetText(LabelId.L0875);
                // ProcType "PROHIBIT_UNLOCK" tells the update service which status change to make
                // for this record.
                webReq.SetParams(REQ_PARAMS.ProcType.ToString(), "PROHIBIT_UNLOCK");
                webReq.SetParams(TBW_RECORD.RECORD_ID.ToString(), this.selectedIds[0]);
                var request = webReq.DoPostAsync(false);

                if (request.Result)
                {
                    if (!string.IsNullOrWhiteSpace(webReq.ResMessageId))
                    {
                        DMSMessageBox.ShowMessage(webReq.ResMessageId, webReq.ResMessageArgs);
                        ret = false;
                    }
                    else
                    {
                        // On success a completion message with the L0876 label is shown and true
                        // is returned so the caller goes on to update and reload.
                        DMSMessageBox.ShowMessage("I0001", DmsLanguage.GetText(LabelId.L0876));
                    }
                }
                else
                {
                    // A failed request shows the returned message id, if any, and reports failure.
                    if (!string.IsNullOrWhiteSpace(webReq.ResMessageId))
                    {
                        DMSMessageBox.ShowMessage(webReq.ResMessageId, webReq.ResMessageArgs);
                        ret = false;
                    }
                }
            }

            return ret;
        }


        /// <summary>
        /// 録図番号変更メニュー
        /// </summary>
        private void menuEditKaiteiNo_Click(object sender, EventArgs e)
        {
            try
            {
                this.StatusMessage = "";


                // The whole selection is passed to the dialog, which does its own checking.
                var frm = new DrawingManagementParking.Window.G8012P_EditKaiteiNo(this.selectedIds);

                frm.ShowDialogForm(this);

            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        /// 電子発行責社へ送る
        /// </summary>
        private void menuSendToPublish_Click(object sender, EventArgs e)
        {
            try
            {
                // Plain publishing uses type "0" and allows any number of selected records.
                openSendToPublish(false, "0");
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        /// 電子発行責社へ送る
        /// </summary>
        private void menuSendToPublishBOM_Click(object sender, EventArgs e)
        {
            try
            {
                // The BOM variant uses type "1" and, through isTenkaiType, accepts only a single
                // selected record.
                openSendToPublish(true, "1");
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        private void openSendToPublish(bool isTenkaiType = false, string type = "0")
        {
            // Nothing happens for a null or empty selection, and no message is shown.
            if (selectedIds == null || selectedIds.Length == 0) return;
            // With isTenkaiType set, selecting two or more records ends the call silently.
            if (isTenkaiType && selectedIds.Length > 1) return;

            // 図書IDは不要のため渡さない
            string docId = string.Empty;

            // The selection, the type and docId are handed to cmd, which opens the send dialog
            // with this form as owner.
            cmd.OpenSendToPublish(this, selectedIds, docId, type);
        }

        #endregion        

        /// <summary>
        /// Returns the sheetTotalCount value held by this form as it stands, without querying the
        /// server.
        /// </summary>
        public int GetSheetTotalCount()
        {
            return sheetTotalCount;
        }

        /// <summary>
        /// Releases the designer components only when called with disposing true, then lets the
        /// base form release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

    }
}
