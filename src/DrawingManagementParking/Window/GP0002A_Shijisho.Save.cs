/*
 * Saves the slip for temporary save, preview or check-in through one path: validate, verify CAD
 * conversion prerequisites for check-in, upload changed attachments, run the check-in rules on new
 * detail rows, convert Excel to PDF for check-in and preview, renumber the detail rows in screen
 * order, then post or upload them. Converted CAD PDFs are registered only after a successful
 * check-in. The same class also opens or activates a copy-request window, hands CSV export and
 * import to fnc, and imports a slip from an Excel sheet of fixed layout into the header controls
 * and a new detail table.
 */
using DrawingManagement.Common;
using DrawingManagement.Form;
using DrawingManagementParking.Common;
using DrawingManagementParking.Const;
using DrawingManagementCommon;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.Files;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Error;
using DrawingManagementCommon.Data;
using DrawingManagementCommon.Trans;
using DrawingManagementCommon.Validation;
using ExcelDataReader;
using FarPoint.Win.Spread;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DrawingManagementCommon.Lang;

namespace DrawingManagementParking.Window
{
    /// <summary>
    /// GP0002A：指示書Ａ画面
    /// </summary>
    public partial class GP0002A_Shijisho : DmsBaseForm
    {
        #region 保存処理

        /// <summary>
        /// 保存処理
        /// </summary>
        /// <param name="type">保存種別</param>
        /// <param name="isShowMessage">メッセージ表示フラグ</param>
        private bool DoSaveProcess(ShijishoCommonFunc.SAVE_TYPE type, bool isShowMessage = true)
        {
            // hasCadFile is set only during a check-in, when the header record has conversion rows
            // and the converter is present.
            var hasCadFile = false;                  // CADファイルのPDF変換が必要な場合はtrue
            var success = false;                     // 申請時のレスポンスOKの場合はtrue（変換ファイルの登録はこのフラグがtrueの場合に行う）

            // dbControl and cadToPdf are created up front because the same instances are used both
            // before the post and in the final PDF upload.
            var dbControl = new DmsCheckInUpload_Parking(this);
            var cadToPdf = new CadToPdf();
            // Holds only the header record ID; it is passed both to the conversion-data query and
            // to the final upload.
            var targetIds = new HashSet<string>();   // レコードIDのユニークリスト

            // 入力チェック
            Validator.ResetErrorColor(this);
            // Detail-grid colours are recomputed before ValidateSave so colouring from earlier
            // runs does not mix with new errors.
            ChangeBackColorMaisaiSpread();
            if (!ValidateSave(type))
            {
                return false;
            }

            // --共通処理----------------------------------------

            // 申請時はCADファイルの変換判定を行う
            if (type == ShijishoCommonFunc.SAVE_TYPE.CHECKIN) {

                // CADファイルの変換対象拡張子リストを取得する
                if (convExtensions == null) {
                    // convExtensions is fetched once and kept in a field; a failed fetch returns
                    // false and leaves it null, so the next check-in tries again.
                    if (!((DmsCommandParking)DmsCommand.GetInstance()).GetCadConvertExtensionList(this, out convExtensions)) {
                        return false;
                    }
                }

                targetIds.Add(this.recordIdShijishoHeader);

                // 変換ファイルが存在するか
                var convFile = dbControl.GetConvertFileData(targetIds.ToArray(), true);
                // A null table means the lookup failed and the save stops; an empty table means
                // there is nothing to convert and the console check is skipped.
                if (convFile == null) {
                    return false;
                }
                if (convFile.Rows.Count > 0) {

                    // CADTOPDF Processが実行可能かチェック
                    if (!cadToPdf.CheckConsoleExists()) {
                        // The converter console must be available before any data is sent,
                        // otherwise the check-in stops with nothing saved.
                        return false;
                    }

                    hasCadFile = true;
                }
            }

            // ファイルリスト
            var fileList = new List<DmsFileUploadItem>();
            // A preview flag is cleared as soon as any attachment row has a non-blank LOCAL_PATH.
            // This scan runs before Upload, so attachments added locally after the preview
            // invalidate it.
            if (isPreview) {
                var tmpTable = Con_AddedFiles.AllRows;
                foreach (DataRow r in tmpTable.Rows) {
                    if (!string.IsNullOrWhiteSpace(r["LOCAL_PATH"].ToString())) {
                        isPreview = false;
                    }
                }
            }


            //添付ファイルの保存
            if (Con_AddedFiles.HasUpdateData()) {
                // Changed attachments are uploaded before the check-in checks below, so a check-in
                // refused by EP0032, ES0026 or QS0003 has still uploaded them.
                if (!Con_AddedFiles.Upload()) {
                    return false;
                }
                Con_AddedFiles.SetRecordId();
            }
            // A check-in goes on only if the preview flag survived or there are no attachment
            // rows; otherwise EP0032 is shown and nothing is posted.
            if (type == ShijishoCommonFunc.SAVE_TYPE.CHECKIN && !isPreview) {
                if (Con_AddedFiles.AllRows.Rows.Count > 0) {
                    DMSMessageBox.ShowMessage("EP0032");
                    return false;
                }
            }

            if (type == ShijishoCommonFunc.SAVE_TYPE.CHECKIN) {
                var kobanNullCadNumbers = new List<string>();
                var kobanNullCadNumbersWithKatashiki = new List<string>();

                // Collects drawing numbers from rows that are new (no detail record ID), non-blank
                // and not "*". Rows without SAGYO go into one list and rows with SAGYO into the
                // other as "ZUBAN SAGYO"; duplicates are kept once, so two rows of "ABC123" give
                // one entry.
                for (int row = 0; row < Spr_ShijishoMeisai.ActiveSheet.RowCount; row++) {
                    //空白行の場合は、対象外
                    if (fnc.IsEmptyMeisaiRecord(row)) {
                        continue;
                    }

                    // 明細レコードIDがある場合は対象外
                    if (!string.IsNullOrEmpty(Spr_ShijishoMeisai.ActiveSheet.Cells[row, meisaiColumnIndex.RECORD_ID_MEISAI].Text)) {
                        continue;
                    }

                    // 図番が空白の場合は対象外
                    var zuban = Spr_ShijishoMeisai.ActiveSheet.Cells[row, meisaiColumnIndex.ZUBAN].Text;
                    var sagyou = Spr_ShijishoMeisai.ActiveSheet.Cells[row, meisaiColumnIndex.SAGYO].Text;
                    if (string.IsNullOrEmpty(zuban)) {
                        continue;
                    }
                    // 下請け持ち出しの場合は対象外
                    if ("*".Equals(zuban)) {
                        continue;
                    }

                    // 作業が空白と空白以外に分ける
                    if (string.IsNullOrEmpty(sagyou)) {
                        var zubanOnly = zuban;
                        if (!kobanNullCadNumbers.Contains(zubanOnly)) {
                            kobanNullCadNumbers.Add(zubanOnly);
                        }
                    } else {
                        var zubanWithKatashiki = zuban + " " + sagyou;
                        if (!kobanNullCadNumbersWithKatashiki.Contains(zubanWithKatashiki)) {
                            kobanNullCadNumbersWithKatashiki.Add(zubanWithKatashiki);
                        }
                    }
                }

                if (kobanNullCadNumbersWithKatashiki.Count > 0) {
                    // Each number is indented by three spaces and ended with "\r", so ["X1", "X2
                    // D"] becomes "   X1\r   X2 D\r". Any row with SAGYO blocks the check-in
                    // outright.
                    var errNumbers = "   " + string.Join("\r   ", kobanNullCadNumbersWithKatashiki) + "\r";
                    var messageId = "ES0026";
                    var args = new string[] { errNumbers };
                    DMSMessageBox.ShowMessage(messageId, args);
                    return false;
                }

                if (kobanNullCadNumbers.Count > 0) {
                    var messageId = "QS0003";
                    var errNumbers = "   " + string.Join("\r   ", kobanNullCadNumbers) + "\r";
                    var args = new string[] { errNumbers };
                    // Rows without SAGYO only need confirmation; any answer other than No
                    // continues the save.
                    if (DMSMessageBox.ShowMessage(messageId, args) == DialogResult.No) {
                        return false;
                    }
                }
            }

            //Excelからファイルを変換する。
            if (type == ShijishoCommonFunc.SAVE_TYPE.CHECKIN || type == ShijishoCommonFunc.SAVE_TYPE.PREVIEW) {
                // Check-in and preview convert the Excel files into fileList; a temporary save
                // leaves it empty, so it is always posted without files.
                if (!fnc.ConvertExcelToPdf(out fileList)) {
                    return false;
                }
            }

            // The status line is cleared only after every check above has passed.
            this.StatusMessage = "";

            // 指示書ヘッダを取得
            var header = GetHeaderData();

            var targetFiles = fileList;

            // 指示書明細を取得
            var meisai = (DataTable)Spr_ShijishoMeisai.DataSource;
            // Committing and sorting by SORT_NO_GAMEN gives the display order, and MEISAI_NO is
            // rewritten 1..n on the bound rows themselves, as in the preview path.
            meisai.AcceptChanges();
            var rows = meisai.Select("1=1", ShijishoCommonFunc.SHIJISHO_MEISAI.SORT_NO_GAMEN.ToString());

            // 画面の並び順で明細Noを振り直す
            int nextMeisaiNo = 1;
            foreach (var row in rows) {
                row[TBW_SHIJISHO_MEISAI.MEISAI_NO.ToString()] = nextMeisaiNo.ToString();
                nextMeisaiNo++;
            }

            // The copied table is what gets sent, so resetNonUsingColumnData and editUchisu change
            // only the payload and not the grid.
            var shijishoMeisai = rows.CopyToDataTable();

            resetNonUsingColumnData(shijishoMeisai);

            editUchisu(shijishoMeisai);

            //保存処理
            using (var web = new DmsWebRequest(this)) {
                // When there are files, the request goes to ShijishoCheckIn through
                // FileuploadAsync; otherwise to Shijisho through DoPostAsync. Check-in sends
                // PROC_TYPE SAVE, while preview and temporary save both send SAVETEMP.
                web.WebAPI = targetFiles.Count > 0 ? WebAPIDefine.ShijishoCheckIn : WebAPIDefine.Shijisho;
                web.ProcId = ProcDefine.GP0003;

                //保存種別によって処理名と処理種別を切替
                if (type == ShijishoCommonFunc.SAVE_TYPE.CHECKIN) {
                    web.ProcName = DmsLanguage.GetText(LabelId.LabelId_Common222);
                    web.SetParams(ConstValueParking.ReqParams.ProcType.ToString(), ShijishoCommonFunc.PROC_TYPE.SAVE.ToString());
                } else {
                    web.ProcName = DmsLanguage.GetText(LabelId.LabelId_Common302);
                    web.SetParams(ConstValueParking.ReqParams.ProcType.ToString(), ShijishoCommonFunc.PROC_TYPE.SAVETEMP.ToString());
                }

                //指示書ヘッダ
                web.SetParams(ShijishoCommonFunc.REQ_SHIJI.ShijishoHeader.ToString(), header);
                //指示書明細
                web.SetParams(ShijishoCommonFunc.REQ_SHIJI.ShijishoMeisai.ToString(), shijishoMeisai);
                //添付ファイル
                web.SetParams(ShijishoCommonFunc.REQ_SHIJI.ShijishoAddedFiles.ToString(), Con_AddedFiles.AllRows);
                // データ区分
                web.SetParams(ShijishoCommonFunc.REQ_SHIJI.DATA_KBN, DataKbn);

                // アップロード処理
                var task = targetFiles.Count > 0
                    ? web.FileuploadAsync(targetFiles, false)
                    : web.DoPostAsync(false);

                // The wait on task.Result blocks until the server answers; a false result skips
                // every check below and isUpdated is left unchanged.
                if (task.Result) {

                    // 申請の場合はアップロード処理の戻り値(failedFiles)のチェック
                    if (type == ShijishoCommonFunc.SAVE_TYPE.CHECKIN) {
                        // For check-in, any records listed under ErrorRecords are shown together
                        // and the save counts as failed.
                        List<DrawingManagementCommon.Files.DmsRecordFile> failedFiles = web.DeserializeObject<List<DrawingManagementCommon.Files.DmsRecordFile>>(ConstValueParking.ReqParams.ErrorRecords.ToString());
                        if (failedFiles != null && failedFiles.Count > 0) {
                            DMSMessageBox.ShowProccessErrorBulk(web.ProcName, failedFiles);
                            return false;
                        }
                    }

                    // A non-blank message ID is shown and treated as a failure, even though the
                    // transfer itself succeeded.
                    if (!string.IsNullOrWhiteSpace(web.ResMessageId)) {
                        DMSMessageBox.ShowMessage(web.ResMessageId, web.ResMessageArgs);
                        return false;
                    }

                    if (isShowMessage) {
                        var messageId = "I0001";
                        var args = new string[] { web.ProcName };
                        DMSMessageBox.ShowMessage(messageId, args);
                    }

                    // isUpdated is set only after the error list and message checks have passed.
                    isUpdated = true;
                }

                // 申請の場合のみ変換ファイルの登録を行う
                if (type != ShijishoCommonFunc.SAVE_TYPE.CHECKIN) {
                    // Preview and temporary save end here with the transfer result.
                    return task.Result;
                }

                success = task.Result;

            }

            if (hasCadFile && success) {
                // Converted CAD files are registered only when the check-in succeeded and
                // conversion was needed.
                dbControl.UploadPdfConvertFiles(targetIds.ToArray(), cadToPdf);
            }
            return success;

        }

        #endregion

        #region 各種イベント

        /// <summary>
        /// コピー依頼ボタンClick
        /// </summary>
        private void Btn_CopyRequest_Click(object sender, EventArgs e)
        {
            try
            {
                var isOpen = false;
                // Child windows are looked up on Owner, or OwnerForm when Owner is null. An
                // undisposed copy-request window of any of the three types is brought forward
                // instead of opening another.
                foreach (DmsBaseForm window in ((DmsBaseForm)this.Owner ?? OwnerForm).ChildWindows)
                {
                    if (window is GP0003_CopyRequest || window is G8002PA_CopyRequest_N || window is G8002PR_CopyRequest_N)
                    {
                        if (!window.IsDisposed)
                        {
                            isOpen = true;
                            DmsCommand.ActivateForm(window);
                        }
                    }
                }
                if (!isOpen)
                {
                    // Distribution counts 2 to 7 are summed, leaving out Txt_HaifuHikae; for "3",
                    // "" and "2" the total is 5, since blank or non-numeric boxes count as 0.
                    var haifu1 = 0;

                    haifu1 += getHaifuCnt(Txt_Haifu2);
                    haifu1 += getHaifuCnt(Txt_Haifu3);
                    haifu1 += getHaifuCnt(Txt_Haifu4);
                    haifu1 += getHaifuCnt(Txt_Haifu5);
                    haifu1 += getHaifuCnt(Txt_Haifu6);
                    haifu1 += getHaifuCnt(Txt_Haifu7);

                    G8002PA_CopyRequest_N frm = new G8002PA_CopyRequest_N(recordIdShijishoHeader, "A", Txt_Sakuban.Text, Cmb_SeihinKbn.Text, haifu1);
                    frm.ShowForm((DmsBaseForm)this.Owner ?? OwnerForm, false);

                }
                // This form closes after the copy-request window is shown or activated; an
                // exception keeps it open.
                this.Close();
            }

            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        /// TryParse sets ret to 0 when parsing fails, so a failure simply contributes nothing to
        /// the sum.
        /// </summary>
        private int getHaifuCnt(DmsTextBox con) {
            int ret;
            int.TryParse(con.Text, out ret);
            return ret;
        }


        /// <summary>
        /// CSV出力
        /// </summary>
        private async void Btn_OutputCsv_Click(object sender, EventArgs e)
        {
            try {
                fnc.OutputCSV();
            } catch (Exception ex) {
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, this.Name);
            }
        }

        /// <summary>
        /// CSV取込み
        /// </summary>
        private async void Btn_ImportCSV_Click(object sender, EventArgs e)
        {
            try {
                fnc.ImportCSV(listConfAry);
            } catch (Exception ex) {
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, this.Name);
            } finally {
                // The cursor is reset even if ImportCSV throws, in case it set a wait cursor.
                Cursor.Current = Cursors.Default;
            }
        }

        //内数の判定
        private Boolean IsUchisuu(string number) {
            // Thin wrapper so the Excel import can call fnc's check by a local name.
            return fnc.IsUchisuu(number);
        }
        //入力値のフォーマット
        private string InspectionNumberFormat(string number, bool isCheckUchisuu = false) {
            return fnc.InspectionNumberFormat(number, isCheckUchisuu);
        }

        /// <summary>
        /// 指示書Excel取込みボタンClick
        /// </summary>
        private async void Btn_ImportShijishoExcel_Click(object sender, EventArgs e)
        {
            try
            {
                var fileDialog = new OpenFileDialog();
                fileDialog.InitialDirectory = "";
                fileDialog.Filter = "Excelブック(*.xls;*.xlsx)|*.xls;*.xlsx";
                fileDialog.Title = "指示書ファイルを選択してください";

                // Cancelling the dialog returns before anything on the form changes.
                if (fileDialog.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                this.StatusMessage = "";
                Cursor.Current = Cursors.WaitCursor;

                //Excelからシート取得
                DataSet ds;

                // FileShare.ReadWrite lets the workbook be read even while another process holds
                // it open for writing.
                using (var stream = File.Open(fileDialog.FileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    using (var reader = ExcelDataReader.ExcelReaderFactory.CreateReader(stream))
                    {
                        // AsDataSet without configuration uses no header row, so Rows[0] is the
                        // first row of the sheet; only the first worksheet is used below.
                        ds = reader.AsDataSet();
                    }
                }
                var sheet = ds.Tables[0];

                //対象の指示書かチェック
                if (sheet.Columns.Count < 4)
                {
                    var messageId = "ES0020";
                    var args = new string[] { DmsLanguage.GetText(LabelId.LabelId_Common118) };
                    DMSMessageBox.ShowMessage(messageId, args);
                    return;
                }
                if (sheet.Rows.Count < 9)
                {
                    var messageId = "ES0020";
                    var args = new string[] { DmsLanguage.GetText(LabelId.LabelId_Common118) };
                    DMSMessageBox.ShowMessage(messageId, args);
                    return;
                }
                var title = sheet.Rows[8].ItemArray[3].ToString();
                if (title.Equals("No."))
                {
                    ImportShijishoSenIgai(sheet);
                }
                else
                {
                    var messageId = "ES0020";
                    var args = new string[] { DmsLanguage.GetText(LabelId.LabelId_Common118) };
                    DMSMessageBox.ShowMessage(messageId, args);
                    return;
                }

                // Drawing attribute info is refreshed for every grid row after import, including
                // any blank rows present.
                for (int i = 0; i < Spr_ShijishoMeisai.ActiveSheet.RowCount; i++)
                {
                    SetZubanZokuseiInfo(i, true);
                }

                ChangeValue();
                // After import, the mail group reverts to the first entry and the grid's colours,
                // editable state, validation colours and row-button states are reset.
                Cmb_MailHaishinGroup.SelectedIndex = 0;
                ChangeBackColorMaisaiSpread();
                EnabledShijishoMaisaiSpread(false);
                Validator.ResetErrorColor(this);
                EnableJudgeBtn_DelLastRow();
                {
                    var messageId = "I0001";
                    var args = new string[] { DmsLanguage.GetText(LabelId.LabelId_Common549) };
                    DMSMessageBox.ShowMessage(messageId, args);
                }
                // 手配シークエンスNoのリセット
                Txt_Tehaiseqno.Text = string.Empty;

            }
            catch (Exception ex)
            {
                await DrawingManagementCommon.Error.DmsSendException.doAsync(ex, DrawingManagementCommon.Data.UserInfo.GetInstance().UserId, this.Name);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }
        /// <summary>
        /// Reads fixed zero-based cells of the sheet into the header controls, then builds detail
        /// rows from row index 10 onward. Related slip numbers 2 and 3 are cleared, and
        /// distribution counts come from column 2 of rows 27 to 31 and 33.
        /// </summary>
        private void ImportShijishoSenIgai(DataTable sheet) {

            Txt_KanrenShijishoNo1.Text = sheet.Rows[0].ItemArray[29].ToString();
            Txt_KanrenShijishoNo2.Text = "";
            Txt_KanrenShijishoNo3.Text = "";
            Txt_HakkoRiyu.Text = sheet.Rows[2].ItemArray[13].ToString();
            Txt_Jisshi.Text = sheet.Rows[4].ItemArray[5].ToString();
            Cmb_BadCode.Text = sheet.Rows[3].ItemArray[25].ToString();
            Txt_BuhinhyoNo.Text = sheet.Rows[4].ItemArray[13].ToString();
            Txt_DaisuD.Text = InspectionNumberFormat(sheet.Rows[6].ItemArray[5].ToString());
            Txt_DaisuC.Text = InspectionNumberFormat(sheet.Rows[6].ItemArray[6].ToString());
            Txt_DaisuB.Text = InspectionNumberFormat(sheet.Rows[6].ItemArray[7].ToString());
            Txt_DaisuA.Text = InspectionNumberFormat(sheet.Rows[6].ItemArray[8].ToString());
            // Bare "\n" line breaks from the cell are turned into "\r\n" so the text box shows
            // them as line breaks.
            Txt_Biko.Text = sheet.Rows[5].ItemArray[13].ToString().Replace("\n", "\r\n");
            Txt_HaifuHikae.Text = InspectionNumberFormat(sheet.Rows[27].ItemArray[2].ToString());
            Txt_Haifu2.Text = InspectionNumberFormat(sheet.Rows[28].ItemArray[2].ToString());
            Txt_Haifu3.Text = InspectionNumberFormat(sheet.Rows[29].ItemArray[2].ToString());
            Txt_Haifu4.Text = InspectionNumberFormat(sheet.Rows[30].ItemArray[2].ToString());
            Txt_Haifu5.Text = InspectionNumberFormat(sheet.Rows[31].ItemArray[2].ToString());
            Txt_Haifu6.Text = InspectionNumberFormat(sheet.Rows[33].ItemArray[2].ToString());

            //明細テーブルの作成
            var dt = new DataTable();
            // A new table gets its columns from ComplementMeisaiTable before any NewRow is made.
            ComplementMeisaiTable(dt);

            //明細
            for (var i = 10; i < sheet.Rows.Count; i++)
            {
                var r = dt.NewRow();

                // FormKD normalization turns full-width characters into their ASCII forms, so "１２"
                // becomes "12" before the quantity checks.
                String Dt = sheet.Rows[i].ItemArray[5].ToString().Normalize(NormalizationForm.FormKD); 
                String Ct = sheet.Rows[i].ItemArray[6].ToString().Normalize(NormalizationForm.FormKD);
                String Bt = sheet.Rows[i].ItemArray[7].ToString().Normalize(NormalizationForm.FormKD);
                String At = sheet.Rows[i].ItemArray[8].ToString().Normalize(NormalizationForm.FormKD);

                // Quantity flags are derived from the normalized text, one per quantity column A
                // to D.
                r[TBW_SHIJISHO_MEISAI.UCHISU_A_FLG.ToString()] = IsUchisuu(At) ? "1" : "0";
                r[TBW_SHIJISHO_MEISAI.UCHISU_B_FLG.ToString()] = IsUchisuu(Bt) ? "1" : "0";
                r[TBW_SHIJISHO_MEISAI.UCHISU_C_FLG.ToString()] = IsUchisuu(Ct) ? "1" : "0";
                r[TBW_SHIJISHO_MEISAI.UCHISU_D_FLG.ToString()] = IsUchisuu(Dt) ? "1" : "0";
                r[TBW_SHIJISHO_MEISAI.D.ToString()] = Dt;
                r[TBW_SHIJISHO_MEISAI.C.ToString()] = Ct;
                r[TBW_SHIJISHO_MEISAI.B.ToString()] = Bt;
                r[TBW_SHIJISHO_MEISAI.A.ToString()] = At;
                r[TBW_SHIJISHO_MEISAI.CODE.ToString()] = sheet.Rows[i].ItemArray[9].ToString();
                r[TBW_SHIJISHO_MEISAI.ZUBAN.ToString()] = sheet.Rows[i].ItemArray[10].ToString();
                r[TBW_SHIJISHO_MEISAI.SAGYO.ToString()] = sheet.Rows[i].ItemArray[15].ToString();
                // Line breaks inside name, material and model cells become spaces so each fits on
                // one grid line.
                r[TBW_SHIJISHO_MEISAI.HINMEI.ToString()] = sheet.Rows[i].ItemArray[16].ToString().Replace("\r", " ").Replace("\n", " ");
                r[TBW_SHIJISHO_MEISAI.ZAISHITSU.ToString()] = sheet.Rows[i].ItemArray[22].ToString().Replace("\r", " ").Replace("\n", " ");
                r[TBW_SHIJISHO_MEISAI.KATASHIKI.ToString()] = sheet.Rows[i].ItemArray[25].ToString().Replace("\r", " ").Replace("\n", " ");
                r[TBW_SHIJISHO_MEISAI.SOZAI.ToString()] = sheet.Rows[i].ItemArray[31].ToString();
                r[TBW_SHIJISHO_MEISAI.SIAGE.ToString()] = sheet.Rows[i].ItemArray[32].ToString();
                //レコードの中身が完全に空だったらここで取り込みは終わり。
                if (IsEmpty(r)) {
                    break;
                }
                r[TBW_SHIJISHO_MEISAI.RECORD_ID.ToString()] = recordIdShijishoHeader;
                // MEISAI_NO is one more than GetMaxValue returns for the rows already added to dt.
                r[TBW_SHIJISHO_MEISAI.MEISAI_NO.ToString()] = GetMaxValue(dt, null, TBW_SHIJISHO_MEISAI.MEISAI_NO.ToString()) + 1;
                r[TBW_SHIJISHO_MEISAI.ROW_DEL_FLG.ToString()] = "0";
                r[TBW_SHIJISHO_MEISAI.ROW_ADD_FLG.ToString()] = "1";
                r[ShijishoCommonFunc.SHIJISHO_MEISAI.ROW_ADD_FLG_VIEW.ToString()] = ShijishoCommonFunc.ROW_ADD_VIEW_STRING;
                //手配取消フラグ
                r[TBW_SHIJISHO_MEISAI.TEHAI_TORIKESHI_FLG.ToString()] = "0";
                // SORT_NO_GAMEN uses the sheet row index, so the row at index 10 sorts as 100010.
                r[ShijishoCommonFunc.SHIJISHO_MEISAI.SORT_NO_GAMEN.ToString()] = i + 100000;
                r[ShijishoCommonFunc.SHIJISHO_MEISAI.ZUBAN_INFO_GET_FLG.ToString()] = "0";

                dt.Rows.Add(r);
            }

            // ChangeValue is also called again by the click handler after drawing info is
            // refreshed.
            Spr_ShijishoMeisai.DataSource = fnc.SetKouban(dt);

            ChangeValue();
        }

        /// <summary>
        /// Returns false at the first column holding a non-empty string; DBNull and non-string
        /// values are ignored, so a row with only such values counts as empty.
        /// </summary>
        private Boolean IsEmpty(DataRow row) {
            for (var i = 0; i < row.Table.Columns.Count; i++) {
                if (row[i] is String && !String.IsNullOrEmpty((String)row[i])) {
                    return false;
                }
            }
            return true;
        }
        #endregion
    }
}
