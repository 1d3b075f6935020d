/*
 * Extends the base property screen for parking use. It adds a multi-drawing preview to the context
 * menus and disables open items for users without print permission. It locks attribute cells that
 * hold a value and carry an update-disabled flag, with one item left editable for admins, and it
 * loads the thumbnail by fetching a displayable reference file. A check-in save runs validation, a
 * conflict check, a hidden main file upload and then a file-upload or plain update request. The
 * server response decides which errors are shown, whether register mode ends and which records are
 * refreshed, and those refreshed records, minus the failed ones, go on to CAD-to-PDF conversion.
 */
#region

using DrawingManagement;
using DrawingManagement.Common;
using DrawingManagement.Window;
using DrawingManagement.Window.Mikanryo;
using DrawingManagementCommon;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.Data;
using DrawingManagementCommon.Error;
using DrawingManagementCommon.Files;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Lang;
using DrawingManagementCommon.Message;
using DrawingManagementCommon.Option;
using DrawingManagementCommon.Trans;
using DrawingManagementParking.Common;
using FarPoint.Win;
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;
using Stec.Common.Log;
using Stec.Common.Utility;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;

#endregion

namespace DrawingManagementParking.Window
{
    /// <summary>
    ///     G0004_プロパティ画面（パーキング用）を示します。
    /// </summary>
    public partial class G0004P_Property : G0004_Property
    {
        #region フィールド

        /// <summary>
        ///     CAD→PDF変換対象の拡張子リスト
        /// </summary>
        private List<string> convExtensions;

        /// <summary>
        ///     属性設定リスト
        /// </summary>
        protected DataTable ZokuseiSetList;

        /// <summary>
        ///     訂正理由リスト
        /// </summary>
        protected DataTable TeiseiRiyuList;

        /// <summary>
        ///     DmsCommand
        /// </summary>
        private DmsCommandParking cmd = (DmsCommandParking)DmsCommand.GetInstance();

        #endregion

        #region コンストラクタ

        /// <summary>
        ///     コンストラクタ
        /// </summary>
        /// <param name="argRecordIdList"></param>
        public G0004P_Property(string[] argRecordIdList) : base(argRecordIdList)
        {
            // The base constructor runs first; then this class's designer setup adds the minus
            // image, sizes the tab pages, styles the three sheets and hooks Form_KeyDown with
            // KeyPreview on.
            InitializeComponent();
        }

        /// <summary>
        ///     コンストラクタ
        /// </summary>
        /// <param name="argParams"></param>
        /// <param name="zokuseiGroupId"></param>
        /// <param name="folderId"></param>
        /// <param name="isTempRegister"></param>
        public G0004P_Property(string[] argParams, string zokuseiGroupId, string folderId, bool isTempRegister)
            : base(argParams, zokuseiGroupId, folderId, isTempRegister)
        {
            // Same order as the other constructor: the base does its setup with the parameters,
            // then the parking designer setup runs.
            InitializeComponent();
        }

        #endregion

        #region 定数

        /// <summary>
        ///     プロパティ画面ステータスで使用するカラム項目indexを定義します
        /// </summary>
        protected enum COLUMNS
        {
            /// <summary>
            /// Members are also used by name: COLUMNS.UPD_STATUS, KANREN_FILE_LIST and SORT_KEY are
            /// turned into DataTable column names with ToString(), so renaming a member changes the
            /// column being read.
            /// </summary>
            RIREKI_DATE = 0,
            KAITEI_NO_DISP = 1,
            TANTO_USER = 2,
            PROC_NAIYO = 3,
            USER_COMMENT = 4,
            TEISEI_RIYU = 5,
            KOMOKU_LIST = 6,
            ZOKUSEI_KOMOKU_LIST = 7,
            KANREN_FILE_LIST = 8,
            SELECT_LIST = 9,
            SAIBAN_LIST = 10,
            UPD_STATUS = 11,
            SORT_KEY = 12,
            SORT_NO = 13,
            DEL_FLG = 14,
            UPD_FLG = 15,
            MOD_FLG = 16,
            ZOKUSEI_GROUP_NAME = 17,
            ZOKUSEI_KOMOKU_NAME = 18,
            FILE_MAKE_USER_NAME = 19,
            FILE_UPD_USER_NAME = 20,
            LOCAL_PATH = 21,
            IS_READ_ONLY_MODE = 22,
            SAIBAN_DATE = 23,
            SAIBAN_USER_NAME = 25,
            CHECKIN_DATE = 26,
            CHECKIN_USER_NAME = 27,
            ZOKUSEI_VALUE = 28,
            /// <summary>
            /// Declared out of order: FILE_NAME_DISP takes 24, the value between SAIBAN_DATE and
            /// SAIBAN_USER_NAME, so go by the numbers rather than by position.
            /// </summary>
            FILE_NAME_DISP = 24,
            LUMP = 29
        }

        protected enum COLUMNS_P
        {
            HAIZU_RIYU = 0,
            HAIZU_BIKO = 1
        }

        /// <summary>
        /// The member names, through ToString(), are the request parameter and response keys; for
        /// example, JSON.RecordId sends the key "RecordId", so renaming a member changes what the
        /// server receives.
        /// </summary>
        protected enum JSON
        {
            RecordIdList,
            DuplicatedList,
            FileList,
            KaiteiNoList,
            RirekiKaiteiNoList,
            ZokuseiSetList,
            ProhibitList,
            RegisterModeFlg,
            SearchType,
            ZokuseiGroupId,
            RecordId,
            KaiteiNo,
            FolderId,
            CheckInFlg,
            ValueKbnMainList,
            ValueKbnKanrenList,
            ZokuseiGroupList,
            PropertiesList,
            Property,
            Komoku,
            RecordRireki,
            TeiseiRiyuList,
            RefreshRecords,
            Shonin,
            CheckIn,
            Sysdate,
            ErrorRecords
        }

        #endregion

        #region メソッド

        /// <summary>
        ///     コンテキストメニューを初期化します
        /// </summary>
        protected override void initContextMenu()
        {
            // The base builds the menus first; the items below are appended to them.
            base.initContextMenu();

            context_mainFile.Items.Add(DmsLanguage.GetText(LabelId.MultiZumenPreview), null, loadMultiZumenPreview);

            // Items are matched by their displayed localized text, so the preview is nested only
            // under history items whose text equals the Open label.
            foreach (ToolStripMenuItem item in context_rireki.Items)
            {
                if (item.Text.Equals(DmsLanguage.GetText(LabelId.Open)))
                {
                    item.DropDownItems.Add(DmsLanguage.GetText(LabelId.MultiZumenPreview), null, loadMultiZumenPreview);
                }
            }

            // Users with print permission keep every open item; for all other users the three
            // menus are restricted below.
            if (cmd.IsUserPrintOk()) return;

            // 印刷権限がない場合、開く操作を制限する
            ForbiddenOpen(context_mainFile);
            ForbiddenOpen(context_subFile);
            ForbiddenOpen(context_rireki);
        }

        /// <summary>
        ///     メニューの開く操作を使用不可にします
        /// </summary>
        /// <param name="menu"></param>
        private void ForbiddenOpen(ContextMenuStrip menu)
        {
            // A null menu is ignored, so callers may pass a menu that was never created.
            if (menu == null) return;

            var targetTexts = new List<string>
            {
                DmsLanguage.GetText(LabelId.Open),
                DmsLanguage.GetText(LabelId.ViewFile)
            };

            foreach (ToolStripMenuItem item in menu.Items)
            {
                // Only top-level items whose text is the localized Open or ViewFile label are
                // touched.
                if (!targetTexts.Contains(item.Text)) continue;

                // An item with a submenu stays enabled and only its OpenPdf sub-item is disabled;
                // an item without a submenu is disabled as a whole.
                if (item.DropDownItems != null && item.DropDownItems.Count > 0)
                {
                    foreach (ToolStripMenuItem subItem in item.DropDownItems)
                    {
                        if (DmsLanguage.GetText(LabelId.OpenPdf) == subItem.Text)
                        {
                            subItem.Enabled = false;
                            // Only the first OpenPdf sub-item found is disabled.
                            break;
                        }
                    }
                }
                else
                {
                    item.Enabled = false;
                }
            }
        }

        /// <summary>
        ///     タブのスプレッドを設定します
        /// </summary>
        protected override void setTabSpread(DataTable table, SheetView sheet, string name, TabPage page)
        {
            // The base fills the sheet first, so the locking below works on rows that already
            // exist.
            base.setTabSpread(table, sheet, name, page);

            // Fetches the attribute settings for the displayed record and revision with search
            // type ZOKUSEISETP. ZokuseiSetList is replaced only when the post succeeds and its
            // message ID allows continuing; otherwise the earlier list, which may be null, stays.
            using (var req = new DmsWebRequest(this))
            {
                req.WebAPI = WebAPIDefine.G0004P_Property;
                req.ProcId = ProcDefine.Search;
                req.Language = SystemVariable.ApplicationLanguage;
                req.SetParams(JSON.RecordId.ToString(), recordIdDisp);
                req.SetParams(JSON.KaiteiNo.ToString(), rirekiKaiteiNoList.Rows[revisionDisp]["KAITEI_NO"].ToString());
                req.SetParams(JSON.SearchType.ToString(), "ZOKUSEISETP");

                // task.Result blocks the calling thread until the post completes.
                Task<bool> task = req.DoPostAsync(true, "");
                if (task.Result && DmsMessage.IsCanContinu(req.ResMessageId))
                {
                    ZokuseiSetList = req.DeserializeObject<DataTable>(JSON.ZokuseiSetList.ToString());
                }
            }

            // In a read-only view no cell lock is changed.
            if (!isEditable) return;

            // rowIndex assumes that sheet rows follow the table rows one to one and in the same
            // order; column 1 of that row is the cell whose lock is set.
            int rowIndex = 0;
            foreach (DataRow row in table.Rows)
            {
                string groupId = row["ZOKUSEI_GROUP_ID"].ToString();
                string komokuId = row["ZOKUSEI_KOMOKU_ID"].ToString();

                // 更新不可の属性に値が設定済みの場合はロックする
                if (ZokuseiSetList != null && ZokuseiSetList.Rows.Count > 0)
                {
                    DataRow[] setRows = ZokuseiSetList.Select("ZOKUSEI_KOMOKU_ID = '" + komokuId + "'");
                    // Only the first matching setting row is checked. For example, flag "1" with a
                    // blank value leaves the cell editable, while flag "1" with any non-blank
                    // value locks it.
                    if (setRows.Length != 0
                        && "1".Equals(setRows[0]["UPDATE_DISABLED_FLG"].ToString())
                        && !string.IsNullOrWhiteSpace(setRows[0]["ZOKUSEI_VALUE"].ToString()))
                    {
                        sheet.Cells[rowIndex, 1].Locked = true;
                    }
                }

                // 管理者は対象項目を編集可能とする
                if (groupId == "ZG0000000000" && komokuId == "ZK0000000002" && UserInfo.GetInstance().AdminFlg)
                {
                    sheet.Cells[rowIndex, 1].Locked = false;
                }

                rowIndex++;
            }
        }

        /// <summary>
        ///     コントロールを設定します
        /// </summary>
        protected override void setControl()
        {
            base.setControl();

            // The check runs only while the check-in button is visible and enabled. A temporary
            // G0002P_Main is created to call isContainsParking on the record ID list, and the
            // using block disposes it.
            if (Btn_CheckIn.Visible && Btn_CheckIn.Enabled)
            {
                using (var main = new G0002P_Main())
                {
                    if (main.isContainsParking(_recordIdList))
                    {
                        Btn_CheckIn.Enabled = false;
                    }
                }
            }

            // The print button follows IsUserCanPrint, overriding whatever the base setup set.
            Btn_Print.Enabled = cmd.IsUserCanPrint();
        }

        /// <summary>
        ///     PDFファイルを開きます
        /// </summary>
        protected override void loadPdfFile(string recordId, int kaiteiNo)
        {
            var recordFile = new DmsRecordFile();
            recordFile.RECORD_ID = recordId;
            recordFile.KAITEI_NO = kaiteiNo;
            // The name comes from the first row of propertiesDisp, with an empty string when the
            // value is missing.
            recordFile.RECORD_NAME = ConvertUtility.ToString(propertiesDisp.Rows[0][TBW_RECORD.RECORD_NAME.ToString()], "");

            cmd.OpenDisplayableRefFile(this, recordFile, false);
        }

        /// <summary>
        ///     サムネイルを取得して表示します
        /// </summary>
        protected override void getPDFThumbnail()
        {
            // Preview state is reset first: pdfPath is cleared, the picture is hidden and its old
            // image is disposed before being dropped, so when no file is loaded below the previous
            // record's image is not left behind.
            pdfPath = null;
            Pic_Thumbnail.Hide();
            if (Pic_Thumbnail.Image != null)
            {
                Pic_Thumbnail.Image.Dispose();
            }
            Pic_Thumbnail.Image = null;
            Pic_Thumbnail.Dock = DockStyle.Fill;

            if (OptionSettings.IsUserAdobeControl())
            {
                Pdf_Thumbnail.Hide();
                Pdf_Thumbnail.Size = Pnl_Thumbnail.Size;
                // The Adobe control is cleared with the "Empty" value and a null src before any
                // new file is shown.
                Pdf_Thumbnail.LoadFile("Empty");
                Pdf_Thumbnail.src = null;
            }

            // The click handler is removed before it may be added again below, so repeated calls
            // do not stack several handlers.
            Pic_Thumbnail.Click -= Pic_Thumbnail_ImageClick;

            // A file is fetched unless updStatus is 1 and the current revision is shown. In that
            // case pdfPath stays null from the reset, and the code further down only shows the
            // Adobe control when that option is on.
            if (updStatus != 1 || !isCurrent)
            {
                var stopwatch = new Stopwatch();
                stopwatch.Start();

                var recordFile = new DmsRecordFile();
                recordFile.RECORD_ID = recordIdDisp;
                // The revision is taken by position revisionDisp among this record's rows; ToInt
                // falls back to 0 when the value cannot be converted.
                DataRow[] kaiteiRows = rirekiKaiteiNoList.Select("RECORD_ID='" + recordIdDisp + "'");
                recordFile.KAITEI_NO = ConvertUtility.ToInt(kaiteiRows[revisionDisp]["KAITEI_NO"].ToString(), 0);
                recordFile.FILE_NAME = ConvertUtility.ToString(propertiesDisp.Rows[0][TBW_RECORD.RECORD_NAME.ToString()], "");

                DataTable mainFileList = fileListDisp.Clone();
                // At most the first non-deleted main file row is copied, so the loop below runs
                // once or not at all. When it runs, that file's name and document kind replace the
                // record-name default.
                DataRow[] mainRows = fileListDisp.Select("MAIN_FILE_FLG = '1' and DEL_FLG = '0'");
                if (mainRows.Length != 0)
                {
                    mainFileList.ImportRow(mainRows[0]);
                }

                foreach (DataRow dr in mainFileList.Rows)
                {
                    recordFile.FILE_NAME = dr[TBW_FILE.FILE_NAME.ToString()].ToString();
                    recordFile.DOC_KIND_KBN = dr[TBW_FILE.DOC_KIND_KBN.ToString()].ToString();
                }

                DmsRecordFile refFile = cmd.GetDisplayableRefFile(this, DmsLanguage.GetText(LabelId.Display), recordFile, false);
                // pdfPath is set only when a displayable file comes back and its PDF downloads
                // successfully.
                if (refFile != null && refFile.DownloadPdf(this, false, false, false))
                {
                    pdfPath = Path.Combine(refFile.Hidden_PdfPath, refFile.Hidden_PdfFileName);
                }

                stopwatch.Stop();
                TimeSpan elapsed = stopwatch.Elapsed;
                // Seconds and Milliseconds are TimeSpan components, not totals: 1.25 s logs 1 and
                // 250, while 61.25 s also logs 1 and 250 because the minute is dropped.
                StecLogger.Info(string.Format("新規PDFファイルの取得 : {0}秒 {1}ミリ秒", elapsed.Seconds, elapsed.Milliseconds));
            }

            int maxPage = 0;
            if (!string.IsNullOrWhiteSpace(pdfPath))
            {
                string extension = Path.GetExtension(pdfPath);
                // The extension is lower-cased before the comparison, so ".PDF" also counts as a
                // PDF.
                if (".pdf".Equals(extension.ToLower()))
                {
                    if (OptionSettings.IsUserAdobeControl())
                    {
                        // The open parameters hide the navigation panes and show the toolbar in
                        // the Adobe control.
                        Pdf_Thumbnail.src = pdfPath + "#navpanes=0&toolbar=1";
                        Pdf_Thumbnail.setLayoutMode("onecolumn");
                        Pdf_Thumbnail.Show();
                    }
                    else
                    {
                        maxPage = PDFiumApi.GetMaxPage(pdfPath);
                        // The requested page is rendered at scale 1 only when it is within 0 to
                        // maxPage - 1; for example, with maxPage 3, pages 0 to 2 render, and any
                        // other value falls back to loading the whole file by path.
                        if (maxPage > 0 && tiffCurPage >= 0 && tiffCurPage <= maxPage - 1)
                        {
                            Pic_Thumbnail.Image = PDFiumApi.GetPDFPageImage(pdfPath, tiffCurPage, 1d);
                        }
                        else
                        {
                            Pic_Thumbnail.LoadAsync(pdfPath);
                        }
                        Pic_Thumbnail.Click += Pic_Thumbnail_ImageClick;
                        Pic_Thumbnail.Show();
                    }
                }
                else
                {
                    // Files that are not PDFs reset the page to 0 and are loaded by path.
                    tiffCurPage = 0;
                    Pic_Thumbnail.LoadAsync(pdfPath);
                    Pic_Thumbnail.Click += Pic_Thumbnail_ImageClick;
                    Pic_Thumbnail.Show();
                }
            }
            else if (OptionSettings.IsUserAdobeControl())
            {
                Pdf_Thumbnail.Show();
            }

            int pageCount = 0;
            // A page count is worked out only when the picture is visible and has an image; in
            // every other case 0 is passed on.
            if (Pic_Thumbnail.Visible && Pic_Thumbnail.Image != null)
            {
                if (".tif".Equals(Path.GetExtension(pdfPath).ToLower()))
                {
                    // For TIFF files the count is the number of page frames in the image.
                    pageCount = System.Drawing.Image.FromFile(pdfPath).GetFrameCount(System.Drawing.Imaging.FrameDimension.Page);
                }
                else if (".pdf".Equals(Path.GetExtension(pdfPath).ToLower()) && !OptionSettings.IsUserAdobeControl())
                {
                    // For PDFs rendered through PDFium, the maxPage found above is reused.
                    pageCount = maxPage;
                }
            }

            setPreviewButtonControl(pageCount);
        }

        /// <summary>
        ///     履歴のプロパティ画面を表示します
        /// </summary>
        protected override async void loadPropertyRireki(object sender, EventArgs e)
        {
            try
            {
                // The row is read by the active row index from the sheet's DataSource table, which
                // assumes that sheet rows and table rows line up.
                SheetView wkSheet = Spd_Rireki.ActiveSheet;
                DataRow row = ((DataTable)wkSheet.DataSource).Rows[wkSheet.ActiveRowIndex];

                string recordId = recordIdDisp;
                string rirekiNo = row[TBW_RECORD_RIREKI.RIREKI_NO.ToString()].ToString();
                string kaiteiNo = row[TBW_RECORD.KAITEI_NO.ToString()].ToString();

                // Both branches create a new dialog; an existing one is disposed first, so propSub
                // holds at most one live history dialog.
                if (propSub == null || propSub.IsDisposed)
                {
                    propSub = new G0004P_Dialog(recordId, rirekiNo, kaiteiNo);
                    propSub.ShowForm(this, false);
                }
                else
                {
                    propSub.Dispose();
                    propSub = new G0004P_Dialog(recordId, rirekiNo, kaiteiNo);
                    propSub.ShowForm(this, false);
                }
            }
            catch (Exception ex)
            {
                // Errors are sent through DmsSendException rather than shown; because the handler
                // is async void, that sending continues after the event returns.
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, Name);
            }
        }

        /// <summary>
        ///     複数図面プレビューを表示します
        /// </summary>
        protected void loadMultiZumenPreview(object sender, EventArgs e)
        {
            try
            {
                var recordFile = new DmsRecordFile();
                // The preview opener takes an array, here holding a single file.
                var files = new DmsRecordFile[1];
                recordFile.RECORD_ID = recordIdDisp;
                // The revision starts as the displayed one; int.Parse throws on a non-numeric
                // value, and the catch below handles that.
                recordFile.KAITEI_NO = int.Parse(rirekiKaiteiNoList.Rows[revisionDisp]["KAITEI_NO"].ToString());
                recordFile.RECORD_NAME = ConvertUtility.ToString(propertiesDisp.Rows[0][TBW_RECORD.RECORD_NAME.ToString()], "");

                // While the history tab is visible, the revision of the active history row
                // replaces the displayed revision.
                if (Page_Rireki.Visible)
                {
                    SheetView sheet = Spd_Rireki.ActiveSheet;
                    DataRow row = ((DataTable)sheet.DataSource).Rows[sheet.ActiveRowIndex];
                    recordFile.KAITEI_NO = int.Parse(row[TBW_RECORD.KAITEI_NO.ToString()].ToString());
                }

                DmsRecordFile refFile = cmd.GetDisplayableRefFile(this, DmsLanguage.GetText(LabelId.Display), recordFile, true);
                if (refFile != null && refFile.DownloadPdf(this, true, false, false))
                {
                    // The preview window opens only after the PDF has downloaded.
                    files[0] = refFile;
                    CommonAction.OpenG8001P(this, files);
                }
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        ///     ショートカットキーを処理します
        /// </summary>
        private void Form_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // KeyPreview is set in the designer, so keys reach this handler before the focused
                // control sees them.
                SetShortcutKeys.ShortcutKeyOpen(e);
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        ///     画面表示時の処理
        /// </summary>
        protected override void G0004_Property_Shown(object sender, EventArgs e)
        {
            try
            {
                // In design mode, or while isShow is false, only the base handler runs; otherwise
                // the base handler is skipped entirely.
                if (DesignMode || !isShow)
                {
                    base.G0004_Property_Shown(sender, e);
                    return;
                }

                if (isShow)
                {
                    CommonAction.SetParentToMain(this, false);
                    // Setting TopMost to true and then back to false brings the window to the
                    // front after activation without keeping it above other windows.
                    TopMost = true;
                    DmsCommand.ActivateForm(this);
                    TopMost = false;
                }
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        ///     プロパティを保存します
        /// </summary>
        /// <param name="isCheckin"></param>
        protected override void saveProperties(bool isCheckin)
        {
            // Plain saves go to the base; past this point isCheckin is always true, so procName is
            // the check-in label and a register-mode success moves to REFERENCE.
            if (!isCheckin)
            {
                base.saveProperties(isCheckin);
                return;
            }

            StatusMessage = "";
            // Both helpers are created up front: cadToPdf is needed for the console check and both
            // are used for the final PDF conversion.
            var checkInUpload = new DmsCheckInUpload_Parking(this);
            var cadToPdf = new CadToPdf();

            // When editable, the input check runs and the property and file data are written into
            // the update data before anything is validated.
            if (isEditable)
            {
                checkInput(true);
                savePropertyData();
                saveFileData();
            }

            string procName = DmsLanguage.GetText(isCheckin ? LabelId.CheckIn : LabelId.Save);

            int errRecordIndex, errRowIndex;
            string errItem;
            // On the first failing record, the display moves to that record and item and the save
            // stops.
            if (!checkAllData(out errRecordIndex, out errRowIndex, out errItem, procName))
            {
                setPropertyDisp(errRecordIndex, errRowIndex, errItem);
                checkInput(false);
                return;
            }

            List<string> changedRecords;
            // A failed change lookup stops the save; a non-empty list means records were changed
            // by others, so only those are refreshed and nothing is uploaded.
            if (!getRecordChanges(out changedRecords)) return;

            if (changedRecords.Count > 0)
            {
                // 他ユーザーにより更新済み
                DMSMessageBox.ShowMessage("E0114");
                refreshCommitedRecordList(changedRecords);
                return;
            }

            // The convertible extension list is fetched once and kept in convExtensions for the
            // life of the form; a failed fetch stops the save.
            if (convExtensions == null)
            {
                if (!((DmsCommandParking)DmsCommand.GetInstance()).GetCadConvertExtensionList(this, out convExtensions)) return;
            }

            // The converter console is checked only when some updated record has a convertible
            // file.
            if (HasCadPdfConvertTarget())
            {
                if (!cadToPdf.CheckConsoleExists()) return;
            }

            // The hidden main file upload must succeed before the update request is sent.
            if (!uploadHiddenMainFile()) return;

            List<DmsFileUploadItem> uploadFiles = getUploadFileList();

            using (var req = new DmsWebRequest(this))
            {
                // The file-upload API and call are used only when there are files to upload;
                // otherwise a plain update is posted, and task.Result blocks until the call
                // completes.
                req.WebAPI = uploadFiles.Count > 0 ? CustomWebAPI.G0004_PropertyFileUpload : CustomWebAPI.G0004_Property;
                req.ProcId = ProcDefine.Update;
                req.ProcName = procName;
                req.Language = SystemVariable.ApplicationLanguage;
                req.SetParams(JSON.PropertiesList.ToString(), propertiesListUpdate);
                req.SetParams(JSON.CheckInFlg.ToString(), isCheckin ? "1" : "0");
                req.SetParams(JSON.Sysdate.ToString(), _sysdate);

                Task<bool> task = uploadFiles.Count > 0 ? req.FileuploadAsync(uploadFiles, false) : req.DoPostAsync(false, "");

                bool isSuccess = false;
                List<string> refreshRecords = null;
                List<DmsRecordFile> uploadedFiles = null;
                Dictionary<string, string> tempRecords = null;
                var errorFiles = new List<DmsRecordFile>();
                var errorRecords = new List<DmsRecordFile>();

                // On success, a message ID is shown as is; otherwise file errors are checked
                // before record errors. isSuccess is set only when there is no message ID, no
                // error files and no error records.
                if (task.Result)
                {
                    bool isFileOk = uploadFiles.Count == 0;
                    isUpdated = true;
                    refreshRecords = req.DeserializeObject<List<string>>(JSON.RefreshRecords.ToString());
                    uploadedFiles = req.DeserializeObject<List<DmsRecordFile>>("UploadedFiles");
                    tempRecords = req.DeserializeObject<Dictionary<string, string>>("RegisteredTempRecords");

                    if (!string.IsNullOrWhiteSpace(req.ResMessageId))
                    {
                        DMSMessageBox.ShowMessage(req.ResMessageId, req.ResMessageArgs);
                    }
                    else
                    {
                        if (!isFileOk)
                        {
                            errorFiles = req.DeserializeObject<List<DmsRecordFile>>("ErrorFiles");
                            if (errorFiles != null && errorFiles.Count > 0)
                            {
                                DMSMessageBox.ShowProccessErrorBulk(req.ProcName, errorFiles);
                            }
                            else
                            {
                                isFileOk = true;
                            }
                        }

                        if (isFileOk)
                        {
                            errorRecords = req.DeserializeObject<List<DmsRecordFile>>("ErrorRecords");
                            if (errorRecords != null && errorRecords.Count > 0)
                            {
                                DMSMessageBox.ShowProccessErrorBulk(req.ProcName, errorRecords);
                            }
                            else
                            {
                                isSuccess = true;
                            }
                        }
                    }
                }
                else if (req.ResJson != null)
                {
                    isUpdated = true;
                    refreshRecords = req.DeserializeObject<List<string>>(JSON.RefreshRecords.ToString());
                    uploadedFiles = req.DeserializeObject<List<DmsRecordFile>>("UploadedFiles");
                    tempRecords = req.DeserializeObject<Dictionary<string, string>>("RegisteredTempRecords");
                    DMSMessageBox.ShowMessage(req.ResMessageId, req.ResMessageArgs);
                }

                // Uploaded main files listed by the server are deleted whether or not the save
                // succeeded.
                if (uploadedFiles != null && uploadedFiles.Count > 0)
                {
                    deleteUploadedMainFiles(uploadedFiles);
                }

                if (isSuccess)
                {
                    DMSMessageBox.ShowMessage("I0001", new object[] { req.ProcName });

                    // Temporary record IDs are swapped for the registered ones before the screen
                    // reloads.
                    if (tempRecords.Keys.Count > 0)
                    {
                        changeTempRecordIds(tempRecords);
                    }

                    if (isRegisterMode)
                    {
                        // Leaving register mode rebuilds _recordIdList from the saved rows, so the
                        // reload shows the registered records.
                        var recordIds = new List<string>();
                        foreach (DataRow row in propertiesListUpdate.Rows)
                        {
                            recordIds.Add(row[TBW_RECORD.RECORD_ID.ToString()].ToString());
                        }
                        _recordIdList = recordIds.ToArray();
                        isRegisterMode = false;

                        if (isCheckin)
                        {
                            setGamenMode(GAMEN.REFERENCE);
                        }
                        else
                        {
                            setGamenMode(GAMEN.EDIT);
                        }
                    }

                    initControl(true);
                }
                else if (refreshRecords != null && refreshRecords.Count > 0)
                {
                    if (tempRecords.Keys.Count > 0)
                    {
                        changeTempRecordIds(tempRecords);
                    }
                    refreshCommitedRecordList(refreshRecords);
                }

                // Conversion runs on the refresh list minus failed records; for example, a refresh
                // list of A, B and C with a file error on B converts A and C.
                if (refreshRecords != null && refreshRecords.Count > 0)
                {
                    // エラーになったレコードはPDF変換対象から除外する
                    if (errorFiles != null && errorFiles.Count > 0)
                    {
                        foreach (DmsRecordFile err in errorFiles)
                        {
                            refreshRecords.RemoveAll(x => x.Equals(err.RECORD_ID));
                        }
                    }

                    if (errorRecords != null && errorRecords.Count > 0)
                    {
                        foreach (DmsRecordFile err in errorRecords)
                        {
                            refreshRecords.RemoveAll(x => x.Equals(err.RECORD_ID));
                        }
                    }

                    // Nothing is converted when every refreshed record failed.
                    if (refreshRecords.Count == 0) return;

                    checkInUpload.UploadPdfConvertFiles(refreshRecords.ToArray(), cadToPdf);
                }
            }
        }

        /// <summary>
        ///     CAD→PDF変換対象のファイルが存在するか判定します
        /// </summary>
        /// <returns></returns>
        private bool HasCadPdfConvertTarget()
        {
            foreach (DataRow row in propertiesListUpdate.Rows)
            {
                // Only rows whose UPD_STATUS is "1" are examined.
                if (!"1".Equals(row[COLUMNS.UPD_STATUS.ToString()])) continue;

                DataTable fileList = getDataTable(row, COLUMNS.KANREN_FILE_LIST.ToString());
                DataView view = fileList.DefaultView;
                // The related file list is re-sorted with the main file first, then by SORT_KEY,
                // and written back to the row. Because the method returns on the first match, only
                // the rows examined up to that point are re-sorted.
                view.Sort = TBW_FILE.MAIN_FILE_FLG.ToString() + " DESC , " + COLUMNS.SORT_KEY.ToString();
                fileList = view.ToTable();
                row[COLUMNS.KANREN_FILE_LIST.ToString()] = fileList;

                // Candidate files are those not deleted whose PDF_CHANGE_KBN is 0 or 1.
                DataRow[] targetRows = fileList.Select("DEL_FLG = '0' and PDF_CHANGE_KBN in ('0','1')",
                    TBW_FILE.MAIN_FILE_FLG.ToString() + " DESC , " + COLUMNS.SORT_KEY.ToString());
                foreach (DataRow fileRow in targetRows)
                {
                    // Only the document kind is lower-cased, so it matches list entries stored in
                    // lower case.
                    string docKind = fileRow["DOC_KIND_KBN"]?.ToString().ToLower();
                    if (convExtensions.Contains(docKind))
                    {
                        return true;
                    }
                }
            }

            // The result is also false when no row has update status "1".
            return false;
        }

        #endregion
    }
}
