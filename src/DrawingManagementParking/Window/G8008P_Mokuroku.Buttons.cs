/*
 * Event handlers and setup routines for a catalogue-editing form, built around several shared
 * DataTables: MokurokuInfo, MokurokuHeader, MokurokuMeisai, MokurokuKaitei and RecordInfo. Setup
 * runs through initControl, initSpread, initContextMenu and setData. Each of them reads
 * WritableFlg, and when it equals "1" the inputs, spreads and menus become read-only. Searching by
 * job number posts to a web API and rebinds the instruction-list spread to the returned detail
 * table. Saving calls checkInput and then saveData, and then refreshes the screen from the tables.
 * Check-in does the same, then builds a PDF at pathOut, uploads it as the main file and checks the
 * record in only when the upload reports no error files.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DrawingManagementCommon.Common;
using System.Diagnostics;
using System.IO;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Lang;
using DrawingManagementCommon.Trans;
using DrawingManagementParking.Const;
using DrawingManagementCommon.Error;
using DrawingManagementCommon.Data;
using DrawingManagementCommon.Files;
using DrawingManagementCommon.Const;
using Stec.Common.Exception;
using Stec.Common.Utility;
using DrawingManagementParking.Common;
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;
using DrawingManagementCommon;
using static DrawingManagementParking.Window.G8008P_Mokuroku;

namespace DrawingManagementParking.Window
{
    /// <summary>
    /// 成果物目録作成画面
    /// </summary>
    public partial class G8008P_Mokuroku : DmsBaseForm
    {
        /// <summary>
        /// 検索ボタンクリック処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void Btn_SearchSijisho_Click(object sender, EventArgs e)
        {
            try
            {
                // Clears any earlier error highlight first, so a valid entry shows no leftover red
                // after a failed attempt.
                Txt_Sakuban.ResetErrorColor();
                // A blank or whitespace-only job number stops the search before any request is
                // sent.
                if (string.IsNullOrWhiteSpace(Txt_Sakuban.Text))
                {
                    Txt_Sakuban.SetErrorColor();
                    Txt_Sakuban.Focus();
                    // Before raising the error, the instruction list is reset to one empty detail
                    // row whose MEISAI_NO is 1, so the spread still has a row to edit.
                    SheetView wkSheet = Spr_ShijisyoList.ActiveSheet;
                    wkSheet.Rows.Clear();
                    MokurokuMeisai.Rows.Clear();
                    DataRow meisaiRow = MokurokuMeisai.NewRow();
                    meisaiRow[TBW_MOKUROKU_MEISAI.MEISAI_NO.ToString()] = 1;
                    MokurokuMeisai.Rows.Add(meisaiRow);
                    Spr_ShijisyoList.DataSource = MokurokuMeisai;
                    // The thrown LogicException (message E0001 with the job-number label) is
                    // caught below and passed to DmsSendException, which is how the validation
                    // error reaches the user.
                    throw new LogicException("E0001",
                        new string[] { DmsLanguage.GetText(LabelId.JOB_NO) });
                }

                // The using block disposes the request object on every path out, including when an
                // exception is thrown.
                using (DmsWebRequest req = new DmsWebRequest(this))
                {
                    req.ProcId = ProcDefine.PRCD0508;
                    req.WebAPI = WebAPIDefine.WADP0016;
                    // The job number is sent upper-cased, so "ab12" is posted as "AB12"; the
                    // instruction number is sent as an empty value.
                    req.SetParams(JSON_REQ.Sakuban.ToString(), Txt_Sakuban.Text.ToUpper());
                    req.SetParams(JSON_REQ.ShijishoNo.ToString(), "");

                    // DoPostAsync returns a task, and reading Result below blocks this handler
                    // until the post completes.
                    Task<bool> res = req.DoPostAsync(true, "");

                    // When the call reports false, nothing on the screen or in MokurokuMeisai is
                    // changed.
                    if (res.Result)
                    {
                        // An empty ResMessageId is taken as success; any message id sends control
                        // to the reset branch below.
                        if (string.IsNullOrWhiteSpace(req.ResMessageId))
                        {
                            // MokurokuMeisai is replaced by the returned table even when it has no
                            // rows. The spread is rebound only when at least one row came back, so
                            // an empty result leaves the grid showing its previous binding.
                            MokurokuMeisai = req.DeserializeObject<DataTable>(JSON_RES.MokurokuMeisai.ToString());
                            if (MokurokuMeisai.Rows.Count > 0)
                            {
                                Spr_ShijisyoList.DataSource = MokurokuMeisai;
                                SheetView wkSheet = Spr_ShijisyoList.ActiveSheet;
                            }
                        }
                        else
                        {
                            // On a server-side message the list is reset the same way as for a
                            // blank job number: one row with MEISAI_NO 1.
                            SheetView wkSheet = Spr_ShijisyoList.ActiveSheet;
                            wkSheet.Rows.Clear();
                            MokurokuMeisai.Rows.Clear();
                            DataRow meisaiRow = MokurokuMeisai.NewRow();
                            meisaiRow[TBW_MOKUROKU_MEISAI.MEISAI_NO.ToString()] = 1;
                            MokurokuMeisai.Rows.Add(meisaiRow);
                            Spr_ShijisyoList.DataSource = MokurokuMeisai;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception, including the LogicException above, is reported with the current
                // user id and this form's Name.
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, Name);
            }
        }

        /// <summary>
        /// 登録ボタンクリック処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void Btn_Save_Click(object sender, EventArgs e)
        {
            try
            {
                // checkInput runs first, and saveData is reached only if it returns without
                // throwing, so an exception from it skips the save and goes to the catch.
                checkInput();
                // The false argument marks a plain save, while the check-in handler passes true.
                // The screen is refreshed and the message shown only when saveData returns true.
                if (saveData(false))
                {
                    // setData re-reads every shared table into the controls, so values the save
                    // wrote back into them appear on screen.
                    setCustomControls();
                    setData();
                    ucUploadAddedFiles.SetRecordId();
                    // I0001 is shown with the catalogue label as its parameter.
                    DMSMessageBox.ShowMessage("I0001",
                        new string[] { DmsLanguage.GetText(LabelId.TEIHON_MOKUROKU) });
                }
            }
            catch (Exception ex)
            {
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, Name);
            }
        }

        /// <summary>
        /// 登録してチェックインボタンクリック処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void Btn_CheckIn_Click(object sender, EventArgs e)
        {
            try
            {
                // Validation comes first, the same as in Btn_Save_Click, so invalid input never
                // reaches the PDF and upload steps below.
                checkInput();
                // With true, the record is saved before anything is uploaded. receiveRecordId and
                // receiveKaiteiNo are then pushed into the file-list control, and they are also
                // used for the upload item and the check-in.
                if (saveData(true))
                {
                    ucUploadAddedFiles.DispRecordId(receiveRecordId);
                    ucUploadAddedFiles.DispKaiteiNo(receiveKaiteiNo);

                    ucUploadAddedFiles.SetRecordId();
                    // The PDF is built with false (preview uses true), and only a successful build
                    // goes on to the upload.
                    if (makePDFFile(false))
                    {
                        using (DmsWebRequest req = new DmsWebRequest(this))
                        {
                            List<DmsFileUploadItem> uploadList = new List<DmsFileUploadItem>();
                            // The upload list holds exactly one item: the PDF at pathOut, marked
                            // as the main file under mainFileId.
                            uploadList.Add(CreateDmsFileUploadItem(pathOut, mainFileId));

                            req.WebAPI = WebAPIDefine.WABU0001;
                            Task<bool> res = req.FileuploadAsync(uploadList, true);
                            // A false result or a non-empty ResMessageId ends the flow quietly,
                            // with no check-in.
                            if (res.Result)
                            {
                                if (string.IsNullOrWhiteSpace(req.ResMessageId))
                                {
                                    // The server returns the files it rejected under "ErrorFiles".
                                    // Any entry means the files are listed in one bulk error
                                    // dialog and the check-in is skipped.
                                    List<DmsRecordFile> errlist = req.DeserializeObject<List<DmsRecordFile>>("ErrorFiles");
                                    if (errlist.Count > 0)
                                    {
                                        DMSMessageBox.ShowProccessErrorBulk(req.ProcName, errlist);
                                    }

                                    else
                                    {
                                        // Only the single record just saved is checked in, passed
                                        // as a one-element array.
                                        List<String> recordIds = new List<String>();
                                        recordIds.Add(receiveRecordId);

                                        doCheckInOnly(recordIds.ToArray());
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, Name);
            }
        }

        /// <summary>
        /// CreateDmsFileUploadItem
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="fileId"></param>
        /// <returns></returns>
        private DmsFileUploadItem CreateDmsFileUploadItem(string filePath, string fileId)
        {
            // Builds the upload descriptor for one local file and tags it with the current
            // receiveRecordId. It must therefore be called after that id is set, as the check-in
            // flow does after saveData.
            DmsFileUploadItem result = new DmsFileUploadItem();

            result.LocalPath = filePath;
            // Both name fields get the file name without directory or extension. For example,
            // "C:\\out\\A01.pdf" gives "A01".
            result.FileName = System.IO.Path.GetFileNameWithoutExtension(filePath);
            result.FILE_NAME = System.IO.Path.GetFileNameWithoutExtension(filePath);
            result.RECORD_ID = receiveRecordId;
            result.FILE_ID = fileId;
            // The document kind is the extension including its dot, for example ".pdf".
            result.DOC_KIND_KBN = System.IO.Path.GetExtension(filePath);
            // Both flags are fixed at "1" for every item created here.
            result.MAIN_FILE_FLG = "1";
            result.Drag_Drop_Flag = "1";

            return result;
        }

        /// <summary>
        /// プレビューボタンクリック処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void Btn_Preview_Click(object sender, EventArgs e)
        { 
            try
            {
                // The preview reuses pathOut, so the PDF is written to the same path the check-in
                // upload reads from.
                if (makePDFFile(true))
                {
                    // Process.Start with a file path opens it through the shell in whatever
                    // application is associated with that file type.
                    Process p = Process.Start(pathOut);
                }
            }
            catch (Exception ex)
            {
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, Name);
            }
        }

        /// <summary>
        /// 施工管理番号Validatedイベント処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Txt_SekoKanriNo_Validated(object sender, EventArgs e)
        {
            try
            {
                // The other four Validated handlers follow the same pattern, each for its own text
                // box, label and record-id column.
                string hinmei = "";
                string record_id = "";
                // A non-blank number is looked up with true as the second argument (setData passes
                // false). The found name goes to the label and the record id into header row 0.
                if (!string.IsNullOrWhiteSpace(Txt_SekoKanriNo.Text))
                {
                    SearchHinmai(Txt_SekoKanriNo.Text, true, out hinmei, out record_id);
                    Lbl_SekoKanriName.Text = hinmei;
                    // MokurokuHeader must already hold a row at index 0, or this assignment throws
                    // and the error is shown through ShowException.
                    MokurokuHeader.Rows[0][TBW_MOKUROKU_HEADER.SEKO_RECORD_ID.ToString()] = record_id;
                }
                else
                {
                    // Clearing the number also clears the name and stores DBNull, so no stale
                    // record id stays linked in the header.
                    Lbl_SekoKanriName.Text = "";
                    MokurokuHeader.Rows[0][TBW_MOKUROKU_HEADER.SEKO_RECORD_ID.ToString()] = DBNull.Value;
                }
            }
            catch (Exception ex)
            {
                // Field validation errors go to ShowException, not to DmsSendException as the
                // button handlers do.
                ShowException(ex);
            }
        }

        /// <summary>
        /// 機械管理番号Validatedイベント処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Txt_KikaiKanriNo_Validated(object sender, EventArgs e)
        {
            try
            {
                string hinmei = "";
                string record_id = "";
                if (!string.IsNullOrWhiteSpace(Txt_KikaiKanriNo.Text))
                {
                    // Same lookup as the construction number, writing to KIKAI_RECORD_ID.
                    SearchHinmai(Txt_KikaiKanriNo.Text, true, out hinmei, out record_id);
                    Lbl_KikaiKanriName.Text = hinmei;
                    MokurokuHeader.Rows[0][TBW_MOKUROKU_HEADER.KIKAI_RECORD_ID.ToString()] = record_id;
                }
                else
                {
                    Lbl_KikaiKanriName.Text = "";
                    MokurokuHeader.Rows[0][TBW_MOKUROKU_HEADER.KIKAI_RECORD_ID.ToString()] = DBNull.Value;
                }
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        /// 電気管理番号Validatedイベント処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Txt_DenkiKanriNo_Validated(object sender, EventArgs e)
        {
            try
            {
                string hinmei = "";
                string record_id = "";
                if (!string.IsNullOrWhiteSpace(Txt_DenkiKanriNo.Text))
                {
                    // Same lookup, writing to DENKI_RECORD_ID.
                    SearchHinmai(Txt_DenkiKanriNo.Text, true, out hinmei, out record_id);
                    Lbl_DenkiKanriName.Text = hinmei;
                    MokurokuHeader.Rows[0][TBW_MOKUROKU_HEADER.DENKI_RECORD_ID.ToString()] = record_id;
                }
                else
                {
                    Lbl_DenkiKanriName.Text = "";
                    MokurokuHeader.Rows[0][TBW_MOKUROKU_HEADER.DENKI_RECORD_ID.ToString()] = DBNull.Value;
                }
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        /// 建築管理番号Validatedイベント処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Txt_KenchikuKanriNo_Validated(object sender, EventArgs e)
        {
            try
            {
                string hinmei = "";
                string record_id = "";
                if (!string.IsNullOrWhiteSpace(Txt_KenchikuKanriNo.Text))
                {
                    // Same lookup, writing to KENCHIKU_RECORD_ID.
                    SearchHinmai(Txt_KenchikuKanriNo.Text, true, out hinmei, out record_id);
                    Lbl_KenchikuKanriName.Text = hinmei;
                    MokurokuHeader.Rows[0][TBW_MOKUROKU_HEADER.KENCHIKU_RECORD_ID.ToString()] = record_id;
                }
                else
                {
                    Lbl_KenchikuKanriName.Text = "";
                    MokurokuHeader.Rows[0][TBW_MOKUROKU_HEADER.KENCHIKU_RECORD_ID.ToString()] = DBNull.Value;
                }
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        /// マニュアル管理番号Validatedイベント処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Txt_ManualKanriNo_Validated(object sender, EventArgs e)
        {
            try
            {
                string hinmei = "";
                string record_id = "";
                if (!string.IsNullOrWhiteSpace(Txt_ManualKanriNo.Text))
                {
                    // Same lookup, writing to MANUAL_RECORD_ID.
                    SearchHinmai(Txt_ManualKanriNo.Text, true, out hinmei, out record_id);
                    Lbl_ManualKanriName.Text = hinmei;
                    MokurokuHeader.Rows[0][TBW_MOKUROKU_HEADER.MANUAL_RECORD_ID.ToString()] = record_id;
                }
                else
                {
                    Lbl_ManualKanriName.Text = "";
                    MokurokuHeader.Rows[0][TBW_MOKUROKU_HEADER.MANUAL_RECORD_ID.ToString()] = DBNull.Value;
                }
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        /// 画面キー押下イベント（ショートカットキーイベント）処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Form_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Key handling is handed to SetShortcutKeys.ShortcutKeyOpen, and any error from it
                // is shown, not rethrown.
                SetShortcutKeys.ShortcutKeyOpen(e);
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        #region 独自メソッド

        /// <summary>
        /// 画面コントロールを初期化する
        /// </summary>
        private void initControl()
        {
            // The creator, drawing, review and approval user and date fields are always
            // display-only, whatever WritableFlg holds. setData fills them from MokurokuHeader and
            // RecordInfo.
            Txt_SakuseiUser.Enabled = false;
            Txt_SakuseiYmd.Enabled = false;
            Txt_KenzuUser.Enabled = false;
            Txt_KenzuYmd.Enabled = false;
            Txt_SinsaUser.Enabled = false;
            Txt_SinsaYmd.Enabled = false;
            Txt_ShoninUser.Enabled = false;
            Txt_ShoninYmd.Enabled = false;
            // Preview stays available in both modes, so a read-only screen can still produce the
            // PDF.
            Btn_Preview.Enabled = true;

            // WritableFlg "1" is the read-only mode: every editable input and both save buttons
            // are disabled, and the numbering button is hidden.
            if (WritableFlg == "1")
            {
                Btn_Saiban.Visible = false;
                Txt_KanriBangou.Enabled = false;
                Txt_Sakuban.Enabled = false;
                Btn_SearchSijisho.Enabled = false;
                Txt_BukkenNm.Enabled = false;
                Txt_Katashiki.Enabled = false;
                Txt_KojiNm.Enabled = false;
                Date_KojiYmd.Enabled = false;
                Txt_KaishuNm.Enabled = false;
                Date_KaishuYmd.Enabled = false;
                Txt_SekoKanriNo.Enabled = false;
                Txt_KikaiKanriNo.Enabled = false;
                Txt_DenkiKanriNo.Enabled = false;
                Txt_KenchikuKanriNo.Enabled = false;
                Txt_ManualKanriNo.Enabled = false;
                Txt_JuketuBiko.Enabled = false;
                Txt_SekoBiko.Enabled = false;
                Txt_KikaiBiko.Enabled = false;
                Txt_DenkiBiko.Enabled = false;
                Txt_KenchikuBiko.Enabled = false;
                Txt_Tokki.Enabled = false;
                Btn_Save.Enabled = false;
                Btn_CheckIn.Enabled = false;
            }
            else
            {
                // In edit mode the numbering button is shown only when no record id was received.
                // A screen opened on an existing record hides it.
                if (receiveRecordId == null)
                {
                    Btn_Saiban.Visible = true;
                }
                else
                {
                    Btn_Saiban.Visible = false;
                }
                Txt_KanriBangou.Enabled = true;
                Txt_Sakuban.Enabled = true;
                Btn_SearchSijisho.Enabled = true;
                Txt_BukkenNm.Enabled = true;
                Txt_Katashiki.Enabled = true;
                Txt_KojiNm.Enabled = true;
                Date_KojiYmd.Enabled = true;
                Txt_KaishuNm.Enabled = true;
                Date_KaishuYmd.Enabled = true;
                Txt_SekoKanriNo.Enabled = true;
                Txt_KikaiKanriNo.Enabled = true;
                Txt_DenkiKanriNo.Enabled = true;
                Txt_KenchikuKanriNo.Enabled = true;
                Txt_ManualKanriNo.Enabled = true;
                Txt_JuketuBiko.Enabled = true;
                Txt_SekoBiko.Enabled = true;
                Txt_KikaiBiko.Enabled = true;
                Txt_DenkiBiko.Enabled = true;
                Txt_KenchikuBiko.Enabled = true;
                Txt_Tokki.Enabled = true;
                Btn_Save.Enabled = true;
                Btn_CheckIn.Enabled = true;
            }
        }

        /// <summary>
        /// スプレット初期化処理
        /// </summary>
        /// <param name="listType">一覧種類 1:改訂リスト 2:指示書リスト</param>
        protected virtual void initSpread(LIST_TYPE listType)
        {
            // listType must be KAITEI or SHIJISYO, since any other value leaves spr_Data null and
            // the next statement throws.
            FarPoint.Win.Spread.SheetView spr_Data = null;
            if (listType == LIST_TYPE.KAITEI)
            {
                spr_Data = Spr_Kaitei.ActiveSheet;
                // Only the revision list hides its row header; the instruction list keeps its own.
                spr_Data.RowHeader.Visible = false;
            }
            else if (listType == LIST_TYPE.SHIJISYO)
            {
                spr_Data = Spr_ShijisyoList.ActiveSheet;
            }
            // Columns are built only from listConfAry, not generated from the bound table.
            spr_Data.AutoGenerateColumns = false;

            // 現在のDataSource・セルを欠損
            spr_Data.DataSource = null;

            // 色々セッティング	
            spr_Data.ClearRange(0, 0, spr_Data.Rows.Count, spr_Data.Columns.Count, false);
            // All existing cells and rows are cleared so that a repeated call starts from an empty
            // sheet.
            spr_Data.RowCount = 0;

            // Read-only mode sets the whole sheet to ReadOnly, and the per-column locks below
            // repeat the same rule for text and date cells.
            if (WritableFlg == "1")
            {
                spr_Data.OperationMode = FarPoint.Win.Spread.OperationMode.ReadOnly;
            }
            else
            {
                spr_Data.OperationMode = FarPoint.Win.Spread.OperationMode.Normal;
            }

            // idx counts only the configuration rows whose column 3 equals the numeric list type.
            // For example, if rows 0, 2 and 5 match, they become spread columns 0, 1 and 2, and
            // ColumnCount ends at 3.
            int idx = 0;
            for (var i = 0; i < listConfAry.GetLength(0); i++)
            {
                if (listConfAry[i, 3].Equals(((int)listType).ToString()))
                {
                    // The configuration columns used are 0 for the label id, 1 for the bound data
                    // column, 2 for the width, 4 for the cell type, 5 for the button caption id
                    // and 6 for the edit lock.
                    string name = listConfAry[i, 0];
                    string bindColumnName = listConfAry[i, 1];
                    string cellType = listConfAry[i, 4];
                    string editLock = listConfAry[i, 6];

                    // A row with an empty bind name still gets a column, but it is not bound to
                    // any data field.
                    if (!"".Equals(bindColumnName))
                    {
                        spr_Data.BindDataColumn(idx, listConfAry[i, 1]);
                    }

                    // An empty label id becomes a single space in the header, not a language
                    // lookup.
                    spr_Data.ColumnHeader.Cells[0, idx].Text = "".Equals(name) ? " " : DmsLanguage.GetText(name);
                    spr_Data.ColumnHeader.Cells[0, idx].HorizontalAlignment =
                        FarPoint.Win.Spread.CellHorizontalAlignment.Left;
                    // The width text must parse as an integer, or int.Parse throws.
                    spr_Data.SetColumnWidth(idx, int.Parse(listConfAry[i, 2]));

                    FarPoint.Win.Spread.CellType.ICellType cell;
                    // "2" gives a date cell, "3" a revision-difference number cell, "8" a button,
                    // and any other code a text cell.
                    switch (cellType)
                    {
                        case "2":
                            // 日付
                            cell = new FarPoint.Win.Spread.CellType.DateTimeCellType();
                            break;
                        case "3":// 改訂No違い
                            // The revision cell shows its value after a Δ symbol and is capped at
                            // the current revision number. For example, KAITEINO "3" gives a
                            // maximum of 3, and an empty KAITEINO gives 0. MokurokuInfo must have
                            // row 0 here, and a non-numeric KAITEINO makes decimal.Parse throw.
                            var csct = new FarPoint.Win.Spread.CellType.CurrencyCellType();
                            csct.FixedPoint = false;
                            csct.CurrencySymbol = "Δ";
                            if (MokurokuInfo.Rows[0][MOKUROKU_INFO.KAITEINO.ToString()].ToString() != "")
                            {
                                csct.MaximumValue = decimal.Parse(MokurokuInfo.Rows[0][MOKUROKU_INFO.KAITEINO.ToString()].ToString());
                            }
                            else
                            {
                                csct.MaximumValue = 0;
                            }
                            cell = csct;
                            break;
                        case "8":// ボタン
                            var cs = new FarPoint.Win.Spread.CellType.ButtonCellType();
                            // Column 5 supplies the language id for the button caption.
                            cs.Text = DmsLanguage.GetText(listConfAry[i, 5].ToString());
                            cell = cs;
                            break;
                        default:
                            // デフォルトは文字列
                            cell = new FarPoint.Win.Spread.CellType.TextCellType();
                            break;
                    }

                    //プロパティ設定
                    spr_Data.Columns[idx].CellType = cell;

                    //ボタンの場合
                    if (cell is FarPoint.Win.Spread.CellType.ButtonCellType)
                    {
                        // Button columns are always locked, so their cells cannot be edited.
                        spr_Data.Columns[idx].Locked = true;
                    }
                    //文字、日付の場合
                    if (cell is FarPoint.Win.Spread.CellType.TextCellType || cell is FarPoint.Win.Spread.CellType.DateTimeCellType)
                    {
                        // Text and date columns are locked when their configuration marks them
                        // locked, or when the screen is read-only. Revision-number columns are not
                        // covered by this block.
                        if (editLock == "1")
                        {
                            spr_Data.Columns[idx].Locked = true;
                        }
                        else if (WritableFlg == "1")
                        {
                            spr_Data.Columns[idx].Locked = true;
                        }
                        else
                        {
                            spr_Data.Columns[idx].Locked = false;
                        }
                    }

                    idx++;
                }
            }

            // The column count is trimmed to the number of matched configuration rows.
            spr_Data.ColumnCount = idx;
        }

        /// <summary>
        /// コンテキストメニュー初期化処理
        /// </summary>
        protected virtual void initContextMenu()
        {
            // 指示書リストスプレット右クリックメニュー
            context_sijisyo = new ContextMenuStrip();
            //行挿入
            context_sijisyo.Items.Add(DmsLanguage.GetText(LabelId.ROW_INSERT), null, insertRowSijisyo);
            //行削除
            context_sijisyo.Items.Add(DmsLanguage.GetText(LabelId.ROW_DELETE), null, deleteRowSijisyo);

            //スプレッドにコンテキストメニュー付与
            Spr_ShijisyoList.ContextMenuStrip = context_sijisyo;

            // 改訂リストスプレット右クリックメニュー
            context_kaitei = new ContextMenuStrip();
            //行挿入
            context_kaitei.Items.Add(DmsLanguage.GetText(LabelId.ROW_INSERT), null, insertRowKaitei);
            //行削除
            context_kaitei.Items.Add(DmsLanguage.GetText(LabelId.ROW_DELETE), null, deleteRowKaitei);

            //スプレッドにコンテキストメニュー付与
            Spr_Kaitei.ContextMenuStrip = context_kaitei;

            // In read-only mode both menus stay attached but are disabled, so right-click row
            // insertion and deletion are unavailable.
            if (WritableFlg == "1")
            {
                Spr_ShijisyoList.ContextMenuStrip.Enabled = false;
                Spr_Kaitei.ContextMenuStrip.Enabled = false;
            }
        }

        /// <summary>
        /// データセット
        /// </summary>
        protected virtual void setData()
        {
            // Both spreads are rebound to the current tables, which picks up any table that was
            // replaced since the last binding.
            Spr_Kaitei.DataSource = MokurokuKaitei;
            Spr_ShijisyoList.DataSource = MokurokuMeisai;
            // Job and property fields are filled only when MokurokuInfo has a row. With no row,
            // the previous control values stay in place.
            if (MokurokuInfo.Rows.Count > 0)
            {
                Lbl_MokurokuNo.Text = MokurokuInfo.Rows[0][MOKUROKU_INFO.KANRINO.ToString()].ToString();
                // The revision label is prefixed with Δ, so KAITEINO "2" shows as "Δ2". An empty
                // value leaves the label unchanged.
                if (MokurokuInfo.Rows[0][MOKUROKU_INFO.KAITEINO.ToString()].ToString() != "")
                {
                    Lbl_KaiteiNo.Text = "Δ" + MokurokuInfo.Rows[0][MOKUROKU_INFO.KAITEINO.ToString()].ToString();
                }
                Txt_KanriBangou.Text = MokurokuInfo.Rows[0][MOKUROKU_INFO.KANRIBANGOU.ToString()].ToString();
                Txt_Sakuban.Text = MokurokuInfo.Rows[0][MOKUROKU_INFO.JOB_NO.ToString()].ToString();
                Txt_BukkenNm.Text = MokurokuInfo.Rows[0][MOKUROKU_INFO.BUKKEN_NAME.ToString()].ToString();
                Txt_Katashiki.Text = MokurokuInfo.Rows[0][MOKUROKU_INFO.MODEL.ToString()].ToString();
                Txt_KojiNm.Text = MokurokuInfo.Rows[0][MOKUROKU_INFO.KOJINAME.ToString()].ToString();
                Date_KojiYmd.Text = MokurokuInfo.Rows[0][MOKUROKU_INFO.KOJIYMD.ToString()].ToString();
                Txt_KaishuNm.Text = MokurokuInfo.Rows[0][MOKUROKU_INFO.KAISHUNAME.ToString()].ToString();
                Date_KaishuYmd.Text = MokurokuInfo.Rows[0][MOKUROKU_INFO.KAISHUYMD.ToString()].ToString();
            }

            /* ヘッダ情報設定 */
            if (MokurokuHeader.Rows.Count > 0)
            {
                // The creator name and date come from display columns through
                // ConvertUtility.ToString, while the other header fields use the
                // TBW_MOKUROKU_HEADER column names.
                Txt_SakuseiUser.Text = ConvertUtility.ToString(MokurokuHeader.Rows[0][COLUMNS_HEADER.SAKUSEI_USER_NAME.ToString()]);
                Txt_SakuseiYmd.Text = ConvertUtility.ToString(MokurokuHeader.Rows[0][COLUMNS_HEADER.SAKUSEI_DATE_DISP.ToString()]);
                Txt_JuketuBiko.Text = MokurokuHeader.Rows[0][TBW_MOKUROKU_HEADER.JUKETSU_BIKO.ToString()].ToString();
                Txt_SekoKanriNo.Text = MokurokuHeader.Rows[0][TBW_MOKUROKU_HEADER.SEKO_KANRI_NO.ToString()].ToString();
                Txt_SekoBiko.Text = MokurokuHeader.Rows[0][TBW_MOKUROKU_HEADER.SEKO_BIKO.ToString()].ToString();
                Txt_KikaiKanriNo.Text = MokurokuHeader.Rows[0][TBW_MOKUROKU_HEADER.KIKAI_KANRI_NO.ToString()].ToString();
                Txt_KikaiBiko.Text = MokurokuHeader.Rows[0][TBW_MOKUROKU_HEADER.KIKAI_BIKO.ToString()].ToString();
                Txt_DenkiKanriNo.Text = MokurokuHeader.Rows[0][TBW_MOKUROKU_HEADER.DENKI_KANRI_NO.ToString()].ToString();
                Txt_DenkiBiko.Text = MokurokuHeader.Rows[0][TBW_MOKUROKU_HEADER.DENKI_BIKO.ToString()].ToString();
                Txt_KenchikuKanriNo.Text = MokurokuHeader.Rows[0][TBW_MOKUROKU_HEADER.KENCHIKU_KANRI_NO.ToString()].ToString();
                Txt_KenchikuBiko.Text = MokurokuHeader.Rows[0][TBW_MOKUROKU_HEADER.KENCHIKU_BIKO.ToString()].ToString();
                Txt_ManualKanriNo.Text = MokurokuHeader.Rows[0][TBW_MOKUROKU_HEADER.MANUAL_KANRI_NO.ToString()].ToString();
                Txt_Tokki.Text = MokurokuHeader.Rows[0][TBW_MOKUROKU_HEADER.TOKKI_JIKO.ToString()].ToString();
                
                // Each of the five management numbers is looked up again with false as the second
                // argument, only to refresh its name label. The returned record id is discarded
                // here, unlike in the Validated handlers.
                string hinmei = "";
                string record_id = "";
                SearchHinmai(Txt_SekoKanriNo.Text, false, out hinmei, out record_id);
                Lbl_SekoKanriName.Text = hinmei;
                SearchHinmai(Txt_KikaiKanriNo.Text, false, out hinmei, out record_id);
                Lbl_KikaiKanriName.Text = hinmei;
                SearchHinmai(Txt_DenkiKanriNo.Text, false, out hinmei, out record_id);
                Lbl_DenkiKanriName.Text = hinmei;
                SearchHinmai(Txt_KenchikuKanriNo.Text, false, out hinmei, out record_id);
                Lbl_KenchikuKanriName.Text = hinmei;
                SearchHinmai(Txt_ManualKanriNo.Text, false, out hinmei, out record_id);
                Lbl_ManualKanriName.Text = hinmei;
            }

            /* 図面管理情報設定 */
            if (RecordInfo != null && RecordInfo.Rows.Count > 0)
            {
                // RecordInfo is optional: it may be null or empty, and then the drawing, review
                // and approval fields keep their current text.
                Txt_KenzuUser.Text = RecordInfo.Rows[0]["KENZU_USER_NAME"].ToString();
                Txt_KenzuYmd.Text = RecordInfo.Rows[0]["KENZU_DATE"].ToString();
                Txt_SinsaUser.Text = RecordInfo.Rows[0]["SHINSA_USER_NAME"].ToString();
                Txt_SinsaYmd.Text = RecordInfo.Rows[0]["SHINSA_DATE"].ToString();
                Txt_ShoninUser.Text = RecordInfo.Rows[0]["SHONIN_USER_NAME"].ToString();
                Txt_ShoninYmd.Text = RecordInfo.Rows[0]["SHONIN_DATE"].ToString();
            }
            //ファイルリストのrecordidをセット
            ucUploadAddedFiles.DispRecordId(receiveRecordId);
            ucUploadAddedFiles.DispKaiteiNo(receiveKaiteiNo);
            ucUploadAddedFiles.SetRecordId();
        }
        #endregion
    }
}
