/*
 * Handles saving and reusing a parts-list form, plus the CSV and import helpers around it.
 * registData renumbers the detail and revision rows, validates the screen, and then sends the work
 * to the web API. On check-in it also checks the rows and uploads a preview PDF first. To send the
 * screen, it copies the header controls, the revision grid and the detail grid into DataTables.
 * Quantities the user wrote in parentheses lose their parentheses and set an UCHISU flag per
 * quantity column (A–D). Btn_Ryuyo_Click reverses that when it reloads saved rows. The fields
 * isRyuyo, previewPath and receiveRecordId are shared between the save path, the reuse path and
 * the close handler. The CSV helpers work in a fixed order: detect the encoding, check the title
 * line and find the delimiter, then split each line while honouring quoted fields.
 */
#region using
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Forms;
using DrawingManagementCommon;
using DrawingManagementCommon.Common;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.Data;
using DrawingManagementCommon.Error;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Files;
using DrawingManagementCommon.Lang;
using DrawingManagementCommon.Message;
using DrawingManagementCommon.Trans;
using DrawingManagementCommon.Validation;
using DrawingManagementParking.Const;
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;
using Newtonsoft.Json;
using Stec.Common.Utility;
using System.Net.Http;
using Newtonsoft.Json.Linq;
using ExcelDataReader;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

#endregion using

namespace DrawingManagementParking.Window
{
    /// <summary>
    /// 部品票
    /// </summary>
    public partial class GP0001A_Buhinhyo : DmsBaseForm
    {
        #region EXCELよりコピペ
        /// <summary>
        /// データ貼り付け用DataTable作成
        /// </summary>
        /// <returns></returns>
        private DataTable initMeisaiImportColumns()
        {
            // Builds an empty table of 15 string-typed columns named after the detail fields. The
            // four quantities come in reverse letter order, D first and A last, followed by the
            // remaining detail fields up to BIKOU.
            DataTable dataTable = new DataTable();
            dataTable.Columns.Add(TBW_E_BOM_MEISAI.SURYO_D.ToString());
            dataTable.Columns.Add(TBW_E_BOM_MEISAI.SURYO_C.ToString());
            dataTable.Columns.Add(TBW_E_BOM_MEISAI.SURYO_B.ToString());
            dataTable.Columns.Add(TBW_E_BOM_MEISAI.SURYO_A.ToString());
            dataTable.Columns.Add(TBW_E_BOM_MEISAI.KUMIZU.ToString());
            dataTable.Columns.Add(TBW_E_BOM_MEISAI.KOBAN.ToString());
            dataTable.Columns.Add(TBW_E_BOM_MEISAI.KAITEI_KIGO.ToString());
            dataTable.Columns.Add(TBW_E_BOM_MEISAI.KOJI_KBN.ToString());
            dataTable.Columns.Add(TBW_E_BOM_MEISAI.ZUBAN.ToString());
            dataTable.Columns.Add(TBW_E_BOM_MEISAI.SAGYOU.ToString());
            dataTable.Columns.Add(TBW_E_BOM_MEISAI.HINMEI.ToString());
            dataTable.Columns.Add(TBW_E_BOM_MEISAI.ZAISHITSU.ToString());
            dataTable.Columns.Add(TBW_E_BOM_MEISAI.SUNPOU.ToString());
            dataTable.Columns.Add(TBW_E_BOM_MEISAI.MEISAI_STATUS.ToString());
            dataTable.Columns.Add(TBW_E_BOM_MEISAI.BIKOU.ToString());

            return dataTable;
        }
        #endregion
        #region 登録/更新
        /// <summary>
        /// CSV見出し編集
        /// </summary>
        /// <param name="labelid"></param>
        /// <returns></returns>
        private string getCSVHeader(LabelId labelid)
        {
            // Wraps the localized label in 【】 and then in double quotes, producing a quoted CSV
            // heading cell.
            return "\"【" + DmsLanguage.GetText(labelid) + "】\"";
        }
        /// <summary>
        /// csv ダブルクオート、改行
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private string csvEdit(string value) {
            // Replaces each "\n" with a space, doubles embedded quotes and wraps the result in
            // quotes, so a"b plus a newline plus c becomes "a""b c". A null value throws because
            // Replace is called on it.
            return "\"" + value.Replace("\n", " ").Replace("\"", "\"\"") + "\"";
        }
        /// <summary>
        /// Returns a one-row table holding the header controls, keyed by header field names plus
        /// the CON_TECH_KBN and CON_HEADER_SEIHIN_TEXT extras; the latter carries the combo's
        /// display text rather than its value.
        /// </summary>
        private DataTable ScreenToData_Header(Boolean checkIn)
        {
            DataTable dt = new DataTable();
            dt.Columns.Add(TBW_E_BOM_HEADER.RECORD_ID.ToString());
            dt.Columns.Add(TBW_E_BOM_HEADER.KAITEI_NO.ToString());
            dt.Columns.Add(TBW_E_BOM_HEADER.ZUBAN.ToString());
            dt.Columns.Add(TBW_E_BOM_HEADER.SEIHIN_TYPE.ToString());
            dt.Columns.Add(TBW_E_BOM_HEADER.HINMEI.ToString());
            dt.Columns.Add(TBW_E_BOM_HEADER.KATASHIKI.ToString());
            dt.Columns.Add(CON_TECH_KBN);
            dt.Columns.Add(TBW_E_BOM_HEADER.DRAFTING_NAME.ToString());
            dt.Columns.Add(TBW_E_BOM_HEADER.DRAFTING_DATE.ToString());
            dt.Columns.Add(TBW_E_BOM_HEADER.SAGYONAIYO_A.ToString());
            dt.Columns.Add(TBW_E_BOM_HEADER.SAGYONAIYO_B.ToString());
            dt.Columns.Add(TBW_E_BOM_HEADER.SAGYONAIYO_C.ToString());
            dt.Columns.Add(TBW_E_BOM_HEADER.SAGYONAIYO_D.ToString());
            dt.Columns.Add(TBW_E_BOM_HEADER.KIJI.ToString());
            dt.Columns.Add(CON_HEADER_SEIHIN_TEXT); // 表示用
            dt.Columns.Add(TBW_E_BOM_HEADER.ATTACH_FILE_NAME.ToString());
            dt.Columns.Add(TBW_E_BOM_HEADER.ATTACH_SAVE_NAME.ToString());

            // RECORD_ID and KAITEI_NO come from form fields rather than controls. When
            // receiveRecordId is null, as after a reuse, the row goes out without a record id.
            DataRow dr = dt.NewRow();
            dr[TBW_E_BOM_HEADER.RECORD_ID.ToString()] = receiveRecordId;
            dr[TBW_E_BOM_HEADER.KAITEI_NO.ToString()] = recordKaiteiNo;
            dr[TBW_E_BOM_HEADER.ZUBAN.ToString()] = Lbl_Zuban.Text;
            dr[TBW_E_BOM_HEADER.SEIHIN_TYPE.ToString()] = ConvertUtility.ToString(Cmb_Seihin.SelectedValue);
            dr[TBW_E_BOM_HEADER.HINMEI.ToString()] = ConvertUtility.ToString(Txt_Hinmei.Text);
            dr[TBW_E_BOM_HEADER.KATASHIKI.ToString()] = ConvertUtility.ToString(Txt_Katashiki.Text);
            dr[CON_TECH_KBN] = ConvertUtility.ToString(Cmb_TechKbn.SelectedValue);
            dr[TBW_E_BOM_HEADER.DRAFTING_NAME.ToString()] = ConvertUtility.ToString(Txt_DraftingName.Text);
            dr[TBW_E_BOM_HEADER.DRAFTING_DATE.ToString()] = ConvertUtility.ToString(Txt_DraftingDate.Text);
            dr[TBW_E_BOM_HEADER.SAGYONAIYO_A.ToString()] = ConvertUtility.ToString(Txt_WorkA.Text);
            dr[TBW_E_BOM_HEADER.SAGYONAIYO_B.ToString()] = ConvertUtility.ToString(Txt_WorkB.Text);
            dr[TBW_E_BOM_HEADER.SAGYONAIYO_C.ToString()] = ConvertUtility.ToString(Txt_WorkC.Text);
            dr[TBW_E_BOM_HEADER.SAGYONAIYO_D.ToString()] = ConvertUtility.ToString(Txt_WorkD.Text);
            dr[TBW_E_BOM_HEADER.KIJI.ToString()] = Txt_Kiji.Text;
            dr[CON_HEADER_SEIHIN_TEXT] = Cmb_Seihin.Text;
            // The attachment columns stay empty unless a file name is shown in the label, so a
            // blank label sends no attachment at all.
            if (!String.IsNullOrWhiteSpace(Lbl_TempFile.Text)) {
                dr[TBW_E_BOM_HEADER.ATTACH_FILE_NAME.ToString()] = Lbl_TempFile.Text;
                if (checkIn) {
                    // Only a check-in assigns a saved file name, built from the record name plus
                    // the PDF extension; a temp save sends the display name alone.
                    dr[TBW_E_BOM_HEADER.ATTACH_SAVE_NAME.ToString()] = recordRecordName + CON_PDF_EXTENTION;
                }
            }
            dt.Rows.Add(dr);
            return dt;
        }
        /// <summary>
        /// AcceptChanges runs on the grid's bound table first, so every imported row arrives as
        /// Unchanged. Clone plus ImportRow then gives a copy that later edits cannot touch.
        /// </summary>
        private DataTable ScreenToData_Kaitei()
        {
            ((DataTable)Spr_Kaitei.DataSource).AcceptChanges();
            DataTable dt = ((DataTable)Spr_Kaitei.DataSource).Clone();
            foreach (DataRow dr in ((DataTable)Spr_Kaitei.DataSource).Rows)
            {
                dt.ImportRow(dr);
            }
            // num→string
            foreach (DataRow dr in dt.Rows) {
                foreach (DataColumn dc in dt.Columns) {
                    object objVal = dr[dc];
                    if (objVal != null && objVal.GetType() == typeof(string)) {
                        dr[dc] = ConvertUtility.ToString(objVal);
                    }
                }
            }
            return dt;
        }
        /// <summary>
        /// Turns grid grouping off, then copies as many data-source rows as the sheet has rows. It
        /// moves the parenthesis marks into UCHISU flag columns and turns grouping back on. The
        /// result is sorted by MEISAI_ID.
        /// </summary>
        private DataTable ScreenToData_Meisai()
        {
            // Grouping stays off while the rows are read; groupOnSpread restores it before the
            // method returns, on both the non-empty and the empty path.
            groupOffSpread();
            ((DataTable)Spr_Result.DataSource).AcceptChanges();
            SheetView sheetView = Spr_Result.ActiveSheet;
            DataTable dt = ((DataTable)Spr_Result.DataSource).Clone();
            // Rows are taken by index from the data source, bounded by the sheet's row count, so
            // this loop assumes the two counts agree while grouping is off.
            for (int i = 0; i < sheetView.Rows.Count; i++)
            {
                dt.ImportRow(((DataTable)Spr_Result.DataSource).Rows[i]);
            }
            // num→string
            foreach (DataRow dr in dt.Rows) {
                foreach (DataColumn dc in dt.Columns) {
                    object objVal = dr[dc];
                    if (objVal != null && objVal.GetType() == typeof(string)) {
                        dr[dc] = ConvertUtility.ToString(objVal);
                    }
                }
            }
            // Only the A flag column is tested; when it is missing, all four flag columns are
            // added together before uchisuEdit writes to them.
            if (!dt.Columns.Contains(TBW_E_BOM_MEISAI.UCHISU_A_FLG.ToString()))
            {
                dt.Columns.Add(TBW_E_BOM_MEISAI.UCHISU_A_FLG.ToString());
                dt.Columns.Add(TBW_E_BOM_MEISAI.UCHISU_B_FLG.ToString());
                dt.Columns.Add(TBW_E_BOM_MEISAI.UCHISU_C_FLG.ToString());
                dt.Columns.Add(TBW_E_BOM_MEISAI.UCHISU_D_FLG.ToString());
            }
            foreach (DataRow dr in dt.Rows)
            {
                uchisuEdit(dr);
            }

            groupOnSpread();
            // MEISAI_ID is parsed with int.Parse, so an empty or non-numeric id throws here. Ids
            // of 10, 2, 1 come out in the order 1, 2, 10, not in string order.
            if (dt.Rows.Count > 0)
            {
                int colIdx = dt.Columns.IndexOf(string.Format("{0}", TBW_E_BOM_MEISAI.MEISAI_ID));
                return dt.AsEnumerable()
                        .OrderBy(s => int.Parse(s[colIdx].ToString()))
                        .CopyToDataTable();
            }
            // An empty grid yields a table with no columns at all, not a clone of the schema.
            return new DataTable();
        }

        private DataRow uchisuEdit(DataRow dr)
        {
            dr = uchisuEditAlpha(dr, "A");
            dr = uchisuEditAlpha(dr, "B");
            dr = uchisuEditAlpha(dr, "C");
            dr = uchisuEditAlpha(dr, "D");
            return dr;
        }

        /// <summary>
        /// Example for alpha "B": SURYO_B "(3)" becomes "3" and UCHISU_B_FLG becomes "1"; a plain
        /// "3" is kept and the flag becomes "0". Every parenthesis in the value is removed, not
        /// just the outer pair.
        /// </summary>
        private DataRow uchisuEditAlpha(DataRow dr, string alpha)
        {
            if (dr[CON_CONTROL_SURYO + alpha].ToString().StartsWith("("))
            {
                dr[CON_CONTROL_SURYO + alpha] = dr[CON_CONTROL_SURYO + alpha].ToString().Replace("(", "").Replace(")", "");
                dr[CON_CONTROL_UCHISU + alpha + CON_CONTROL_FLG] = "1";
            }
            else
            {
                dr[CON_CONTROL_UCHISU + alpha + CON_CONTROL_FLG] = "0";
            }
            return dr;
        }
        /// <param name="checkIn">true:チェックイン/ false:流用</param>
        /// <returns></returns>
        private Boolean registData(Boolean checkIn)
        {
            // Detail and revision ids are renumbered before any validation, so the tables built
            // later carry the new numbering even if the save is cancelled.
            resetMeisaiId(false);
            reorderKaiteiMeisaiId();

            // The numbering and model-code checks run on check-in only; a temp save or reuse skips
            // them.
            if (checkIn) {
                validateSaiban();
                Validator.ValidateRequired(DmsLanguage.GetText(LabelId.ModelCode), Txt_Katashiki);
            }

            // A false result stops the save before any file check or upload.
            if (!validateRegist(checkIn)) return false;

            if (checkIn)
            {
                // Every added file that has a local path must be the file now shown in preview.
                // Any other local path means the preview is stale, so the save stops with EP0018.
                DataTable dtFiles = ucUploadAddedFiles.AllRows;
                foreach (DataRow dr in dtFiles.Rows)
                {
                    if (!String.IsNullOrWhiteSpace(dr["LOCAL_PATH"].ToString()))
                    {
                        if (previewPath != dr["LOCAL_PATH"].ToString())
                        {
                            DMSMessageBox.ShowMessage("EP0018");
                            return false;
                        }
                    }
                }

                List<String> listZassi = new List<string>();
                List<String> listSagyo = new List<string>();
                SheetView sheetView = Spr_Result.ActiveSheet;
                // Collects new, unreflected detail rows (status "0", no RECORD_ID, drawing number
                // filled). Rows with an empty work column go into listZassi by drawing number; the
                // others go into listSagyo as "drawing work", each value once.
                for (int i = 0; i < sheetView.Rows.Count; i ++)
                {
                    if (isGroupHeader(i)) continue;
                    if (sheetView.Cells[i, colIdx_MEISAI_STATUS].Text != "0") continue;

                    if (!String.IsNullOrEmpty(sheetView.Cells[i, colIdx_RECORD_ID].Text)) {
                        continue;                // 反映済/新規
                    }
                    // 図番空欄（行自体空欄）
                    if (String.IsNullOrEmpty(sheetView.Cells[i, colIdx_Zuban].Text))
                    {
                        continue;
                    }
                    // 作業欄空欄
                    if (String.IsNullOrEmpty(sheetView.Cells[i, colIdx_SAGYO].Text))
                    {
                        String zassi = sheetView.Cells[i, colIdx_Zuban].Text;
                        if (!listZassi.Contains(zassi))
                        {
                            listZassi.Add(zassi);
                        }
                    }
                    else
                    {
                        String zasshiSagyo = sheetView.Cells[i, colIdx_Zuban].Text + " " + sheetView.Cells[i, colIdx_SAGYO].Text;
                        if (!listSagyo.Contains(zasshiSagyo))
                        {
                            listSagyo.Add(zasshiSagyo);
                        }
                    }
                }
                // A row with a work entry blocks the save outright, while rows with no work entry
                // only prompt. For listSagyo ["A1 W1", "A2 W2"] the message argument is "   A1
                // W1\r   A2 W2\r".
                if (listSagyo.Count > 0)
                {
                    String targetList = "   " + String.Join("\r   ", listSagyo) + "\r";
                    DMSMessageBox.ShowMessage("ES0026", targetList);    // 新規追加行に作番・工番が紐づいていませんでした。
                    return false;
                }
                else if (listZassi.Count > 0)
                {
                    String targetList = "   " + String.Join("\r   ", listZassi) + "\r";
                    DialogResult dlgRes = DMSMessageBox.ShowMessage("QS0003", targetList);    // 図番が空白の行がありますがよろしいですか？
                    if (dlgRes == DialogResult.No)
                    {
                        return false;
                    }
                }


                // 更新前PDF生成
                String filePath = makePDF(false);
                // makePDF(false) renders the pre-update PDF; an empty path means it failed, and
                // the save stops.
                if (String.IsNullOrEmpty(filePath)) {
                    return false;
                }
                using (DmsWebRequest req = new DmsWebRequest(this)) {
                    List<DmsFileUploadItem> items = new List<DmsFileUploadItem>() { CreateDmsFileUploadItem(filePath) };
                    req.WebAPI = WebAPIDefine.BORDERPATTERN;
                    // Reading result.Result blocks until the upload finishes. Error files are read
                    // only when the call succeeded but returned no message id.
                    Task<Boolean> result = req.FileuploadAsync(items);

                    // 戻り値がtrueでもメッセージIDが返されていなければエラーオブジェクトを取得する
                    if (result.Result)
                    {
                        if (String.IsNullOrWhiteSpace(req.ResMessageId))
                        {
                            List<DmsRecordFile> errorRecords = req.DeserializeObject<List<DmsRecordFile>>("ErrorFiles");
                            if (errorRecords.Count > 0)
                            {
                                DMSMessageBox.ShowProccessErrorBulk(req.ProcName, errorRecords);
                                return false;
                            }
                        }
                    }
                }
            }

            using (DmsWebRequest req = new DmsWebRequest(this))
            {
                //パラメータをセットする
                req.ProcId = ProcDefine.GP0001A;
                req.ProcName = DmsLanguage.GetText(checkIn ? LabelId.Checkin : LabelId.MssageTF0026);
                req.WebAPI = WebAPIDefine.PA000B;
                // The same endpoint serves both modes: "CHECKIN" for check-in and "SAVETEMP"
                // otherwise, with data kind "K".
                req.SetParams(SAVE_REQ_PARAMS.ProcType.ToString(), checkIn ? "CHECKIN" : "SAVETEMP");
                req.SetParams(SAVE_REQ_PARAMS.DisplayKaiteiNo.ToString(), displayKaiteiNo);
                req.SetParams(DATA_KBN_PARAMS.DataKbn.ToString(), "K");

                DataTable dtHeader = ScreenToData_Header(checkIn);
                req.SetParams(SAVE_REQ_PARAMS.Header.ToString(), dtHeader);
                DataTable dtKaitei = ScreenToData_Kaitei();
                req.SetParams(SAVE_REQ_PARAMS.Kaitei.ToString(), dtKaitei);
                DataTable dtMeisai = ScreenToData_Meisai();
                req.SetParams(SAVE_REQ_PARAMS.Meisai.ToString(), dtMeisai);

                // During reuse the post is made with false and an empty canContinuErrorExists
                // argument; every other save uses DoPostAsync(true).
                Task<Boolean> result = isRyuyo ? req.DoPostAsync(false, canContinuErrorExists: "") : req.DoPostAsync(true);
                // PA000B API内で検索していたエラーオブジェクトを返却するように変更
                if (result.Result)
                {
                    // A message that does not allow continuing closes the whole form, and the
                    // method returns false.
                    if (!DmsMessage.IsCanContinu(req.ResMessageId))
                    {
                        Close();
                        return false;
                    }

                    // Error records returned by PA000B are shown together, and the save counts as
                    // failed.
                    List<DmsRecordFile> errorRecords = req.DeserializeObject<List<DmsRecordFile>>(SAVE_RES_PARAMS.ErrorRecords.ToString());

                    if (errorRecords != null && errorRecords.Count > 0)
                    {
                        DMSMessageBox.ShowProccessErrorBulk(req.ProcName, errorRecords);
                        return false;
                    }

                    // During reuse, any message other than I0001 is shown and fails the save.
                    // Outside reuse, such a message fails the save silently on the next line.
                    if (isRyuyo && !String.IsNullOrWhiteSpace(req.ResMessageId) && !req.ResMessageId.Equals("I0001"))
                    {
                        DMSMessageBox.ShowMessage(req.ResMessageId, req.ResMessageArgs);
                        return false;
                    }

                    if (!String.IsNullOrWhiteSpace(req.ResMessageId) && !req.ResMessageId.Equals("I0001")) return false;

                }
                // When the post itself failed, its false result is returned with no message shown
                // here.
                return result.Result;
            }
        }

        #endregion 登録/更新
        #region その他関数

        /// <summary>
        /// Returns true when any selection spans more than one row, or when two selections start on
        /// different rows. A single-row selection, or several cells on one row, returns false.
        /// </summary>
        private Boolean isMultiRow(DmsSpread spread)
        {
            SheetView sheetview = spread.ActiveSheet;
            int oldRow = -1;
            for (int i = 0; i < sheetview.SelectionCount; i++)
            {
                FarPoint.Win.Spread.Model.CellRange cr = sheetview.GetSelection(i);
                if (cr.RowCount > 1) return true;
                if (oldRow == -1)
                {
                    oldRow = cr.Row;
                }
                else
                {
                    if (oldRow != cr.Row ) return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Normalizes a typed quantity. Blank becomes empty, a leading "-" becomes parentheses,
        /// full-width parentheses become ASCII, and full-width digits become ASCII digits. For
        /// example, "-１２" becomes "(12)".
        /// </summary>
        private String editSuryo(String suryo)
        {
            if (String.IsNullOrWhiteSpace(suryo)) return String.Empty;
            String retval = suryo;
            if (retval.StartsWith("-"))
            {
                retval = "(" + retval.Substring(1) + ")";
            }
            retval = retval.Replace("（", "(").Replace("）", ")");
            // Each full-width digit is mapped by its offset from '０', so '５' minus '０' plus '0'
            // gives '5'.
            retval = Regex.Replace(retval, "[０-９]", p => ((char)(p.Value[0] - '０' + '0')).ToString());
            return retval;
        }
        /// <summary>
        /// 日付（yyyy/MM/dd）編集
        /// </summary>
        /// <param name="value">日付文字列</param>
        /// <param name="isErrClear">true:日付以外は空文字/false:日付以外はそのまま</param>
        /// <returns>編集後の文字列</returns>
        private String reEditDate(String value, Boolean isErrClear)
        {
            // The format uses the current culture's date separator for the slashes. Unparseable
            // input returns an empty string or the input unchanged, according to isErrClear.
            DateTime outDate;
            if (DateTime.TryParse(value, out outDate))
            {
                return outDate.ToString("yyyy/MM/dd");
            }
            return isErrClear ? String.Empty : value;
        }

        #endregion

        private void GP0001A_Buhinhyo_Shown(object sender, EventArgs e)
        {
            try {
                if (DesignMode) return;
                // When isShow is false the form closes as soon as it appears. Otherwise its parent
                // is reassigned to the main window.
                if (!isShow) {
                    this.Close();
                    return;
                }
                // 親画面をメイン画面に処理
                Common.CommonAction.SetParentToMain(this, false);
            } catch (Exception ex) {
                ShowException(ex);
            }

        }

        /// <summary>
        /// 流用ボタンクリック
        /// </summary>
        private async void Btn_Ryuyo_Click(object sender, EventArgs e)
        {
            try
            {
                // Anything other than Yes cancels before any state changes.
                if (DMSMessageBox.ShowMessage("QS0008") != DialogResult.Yes)
                {
                    return;
                }

                // isRyuyo makes registData use the reuse posting and message rules. The finally
                // block clears it and restores the layout and cursor, even on the early returns
                // below.
                validateSaiban();
                isRyuyo = true;
                this.Cursor = Cursors.WaitCursor;
                SuspendLayout();

                // Read-only forms skip saving and go straight to the reload, so the new copy is
                // built from unsaved screen data.
                if (isAccessReadOnly() || isReadOnly)
                {
                    // ReadOnly時は保存しない
                }
                else
                {
                    // The current record is saved as a temp save first; a failure abandons the
                    // reuse. Added drawings are uploaded afterwards, and their record id is set
                    // only if the upload succeeded.
                    if (!registData(false))
                    {
                        return;
                    }
                    //図面アップロード
                    if (ucUploadAddedFiles.Upload())
                    {
                        ucUploadAddedFiles.SetRecordId();
                    }
                }

                // Clearing the record id makes the next save create a new record, not update the
                // source record.
                migrationHeaderFlg = "0";   // Not登録フラグ
                receiveRecordId = null;     // 新規登録扱い

                // Header and detail are captured before the grid and combos are cleared, because
                // the reload below resets them.
                DataTable dtHeader = ScreenToData_Header(false);
                DataTable dtMeisai = ScreenToData_Meisai();

                // Clears the grid, detaches the combo sources and re-enables the header inputs
                // that the source record may have locked.
                groupOffSpread();
                Spr_Result.ActiveSheet.Rows.Clear();
                Cmb_Seihin.DataSource = null;
                Cmb_TechKbn.DataSource = null;
                Cmb_Seihin.Enabled = true;
                Txt_Hinmei.Enabled = true;
                Txt_Katashiki.Enabled = true;
                Cmb_TechKbn.Enabled = true;
                Txt_DraftingName.Enabled = true;
                Txt_DraftingDate.Enabled = true;

                // Each section is toggled back to a known state before the reload: import, work
                // and notes collapsed, revision history expanded.
                if (imgImport.Image == ImgPlus) {
                    imgImport_Click(sender, new EventArgs());
                }
                if (imgKaitei.Image == ImgMinus) {
                    imgKaitei_Click(sender, new EventArgs());
                }
                if (imgWork.Image == ImgPlus) {
                    imgWork_Click(sender, new EventArgs());
                }
                if (imgKiji.Image == ImgPlus) {
                    imgKiji_Click(sender, new EventArgs());
                }

                // 画面初期化
                GP0001A_Buhinhyo_Load(sender, new EventArgs());

                // HEADER
                Cmb_Seihin.SelectedValue = dtHeader.Rows[0][TBW_E_BOM_HEADER.SEIHIN_TYPE.ToString()].ToString();
                // Both selections are restored from the captured header after the reload and
                // before Btn_Saiban_Click.
                Cmb_TechKbn.SelectedValue = dtHeader.Rows[0][CON_TECH_KBN].ToString();

                Btn_Saiban_Click(sender, new EventArgs());

                // 明細
                foreach (DataRow dr in dtMeisai.Rows.Cast<DataRow>().ToList())
                {
                    // Only unreflected rows (status "0") carry over to the new record. Their
                    // revision mark is cleared and their UCHISU flags are turned back into
                    // parentheses.
                    if (!dr[TBW_E_BOM_MEISAI.MEISAI_STATUS.ToString()].Equals("0")) {
                        dr.Delete();
                        continue;                // 反映済
                    }
                    dr[TBW_E_BOM_MEISAI.KAITEI_KIGO.ToString()] = "";
                    uchisuReEditAlpha(dr, "A");
                    uchisuReEditAlpha(dr, "B");
                    uchisuReEditAlpha(dr, "C");
                    uchisuReEditAlpha(dr, "D");
                }
                // AcceptChanges removes the rows marked Deleted above, so only the kept rows are
                // bound.
                dtMeisai.AcceptChanges();
                groupOffSpread();
                if (dtMeisai.Rows.Count > 0)
                {
                    // A copy is bound, so the captured table is not shared with the grid. When no
                    // rows are left, the grid stays as the reload left it.
                    Spr_Result.ActiveSheet.DataSource = dtMeisai.Copy(); // 手作りの場合、Clone（スキーマのみコピー)
                }
                groupOnSpread();

                // Ids are renumbered for the new grid, and the preview file is removed. Clearing
                // previewPath means the next check-in cannot match an old preview path.
                resetMeisaiId(true);
                enableDelLastRow();

                // PDF生成
                deletePreviewFile();
                previewPath = "";

                DMSMessageBox.ShowMessage("I0001", DmsLanguage.GetText(LabelId.Ryuyo));  // 流用処理が完了しました

            }
            catch (Exception ex)
            {
                // Exceptions are reported through DmsSendException, not rethrown.
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, Name);
            }
            finally
            {
                isRyuyo = false;
                ResumeLayout();
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Reverses uchisuEditAlpha: when the column's flag is "1", for example, "3" becomes "(3)".
        /// A flag of "0" or DBNull leaves the quantity as it is.
        /// </summary>
        private void uchisuReEditAlpha(DataRow dr, string alpha)
        {
            if (dr[CON_CONTROL_UCHISU + alpha + CON_CONTROL_FLG].Equals("1"))
            {
                dr[CON_CONTROL_SURYO + alpha] = "(" + dr[CON_CONTROL_SURYO + alpha].ToString() + ")";
            }
        }

        private void GP0001A_Buhinhyo_FormClosing(object sender, FormClosingEventArgs e)
        {
            // After an update, the main window is refreshed with an empty folder-type list. It is
            // either the owner itself or found by walking up the owner chain.
            if (isUpdated) {
                Form parentForm = Owner ?? OwnerForm;
                if (parentForm is G0002P_Main)
                {
                    ((G0002P_Main)parentForm).Refresh(new List<DmsCommonConstValue.FOLDER_TYPE>());
                }
                else
                {
                    // When there is no owner at all, getMainForm receives null and returns null,
                    // so no refresh happens.
                    DmsBaseForm mainForm = getMainForm((DmsBaseForm)parentForm);
                    if (mainForm != null)
                    {
                        ((G0002P_Main)mainForm).Refresh(new List<DmsCommonConstValue.FOLDER_TYPE>());
                    }
                }
            }

            // The preview file is deleted on every close, whether or not anything was updated.
            deletePreviewFile();
        }

        private DmsBaseForm getMainForm(DmsBaseForm currentOwner)
        {
            if (currentOwner == null)
            {
                return null;
            }

            // Climbs through Owner, or OwnerForm when Owner is null, until it reaches the main
            // window. Each step recurses, and a null next owner ends the climb with null.
            Form nextOwner =  ((Form)currentOwner).Owner ?? currentOwner.OwnerForm;
            if (nextOwner != null) {
                if (nextOwner is G0002P_Main) {
                    return (G0002P_Main)nextOwner;
                }
            }
            return getMainForm((DmsBaseForm)nextOwner);
        }

        /// <summary>
        /// CSVエンコード判定
        /// </summary>
        /// <param name="filePath"></param>
        /// <param name="enc"></param>
        /// <returns></returns>
        private bool JudgeEndode(string filePath, out Encoding enc) {
            enc = null;
            // The whole file is read just to inspect its first three bytes.
            byte[] buffer = File.ReadAllBytes(filePath);

            // Files under three bytes return false with enc left null.
            if (buffer.Length < 3) {
                return false;
            }
            // UTF-8 here throws on invalid bytes; any file without this prefix is read as
            // Shift_JIS, so this method never rejects a file of three or more bytes.
            if (buffer[0] == 0xef && buffer[1] == 0xbb && buffer[2] == 0xbf) {
                enc = new UTF8Encoding(true, true); // BOM付きUTF-8
                return true;
            }
            else {
                enc = Encoding.GetEncoding("Shift_JIS");
                return true;
            }
        }
        /// <summary>
        /// CSV2行目で区切り文字判定
        /// </summary>
        /// <param name="sr"></param>
        /// <param name="line"></param>
        /// <param name="splitChar"></param>
        private bool JudgeSplitChar(StreamReader sr, string line, out string splitChar) {
            // line is the first line, already read by the caller. On success one more line has
            // been consumed from sr, so the caller's next read starts on the third line.
            splitChar = string.Empty;
            if (line == null) {
                DMSMessageBox.ShowMessage("ES0015", DmsLanguage.GetText(LabelId.CsvitemCsvfile));
                return false;
            }
            // When the first line starts with a quote, idx is 1, and the second line is assumed to
            // be quoted the same way.
            int idx = 0;
            if (line.StartsWith("\"")) {
                idx = 1;
            }
            //  　管理No.行存在チェック
            if (!line.Substring(idx).IndexOf(CON_CSV_TITLE).Equals(0)) {
                DMSMessageBox.ShowMessage("ES0015", DmsLanguage.GetText(LabelId.CsvitemCsvfile));
                return false;
            }
            // 　項目行取得
            string nextLine = sr.ReadLine();
            // The length check keeps the Substring below in range: with idx 1 the line must hold
            // the quote, the label, the closing quote and one more character.
            if (nextLine == null || nextLine.Length < idx + CON_CSV_KANRI_NO.Length + idx + 1) {
                DMSMessageBox.ShowMessage("ES0015", DmsLanguage.GetText(LabelId.Delimete));
                return false;
            }
            // 　区切り文字取得
            splitChar = nextLine.Substring(idx + CON_CSV_KANRI_NO.Length + idx, 1);
            if (!splitChar.Equals(",") && !splitChar.Equals("\t")) {
                DMSMessageBox.ShowMessage("ES0015", DmsLanguage.GetText(LabelId.Delimete));
                return false;
            }
            return true;
        }
        /// <summary>
        /// CSV分解
        /// </summary>
        /// <param name="line"></param>
        /// <param name="splitChar"></param>
        /// <returns></returns>
        private string[] splitLine(string line, string splitChar) {
            // Splits one line character by character, keeping delimiters found inside quotes and
            // removing the quotes that enclose fields.
            string oneChar = string.Empty;
            string tmp = string.Empty;
            bool isInnerDQ = false;
            List<string> tmpList = new List<string>();

            for (int i = 0; i < line.Length; i++) {
                oneChar = line.Substring(i, 1);
                // A doubled quote inside a quoted field appends one quote and toggles state twice.
                // So "a""b" (quotes included) yields a"b.
                if (oneChar.Equals(CON_DQ)) {
                    if (isInnerDQ && i + 1 < line.Length && line.Substring(i + 1, 1).Equals(CON_DQ)) {
                        // ダブルクオート囲み中ダブルクオート発見
                        tmp += oneChar;
                    }
                    isInnerDQ = !isInnerDQ;
                }
                else if (oneChar.Equals(splitChar) & isInnerDQ) {
                    // ダブルクオート中カンマ
                    tmp += oneChar;
                }
                else if (oneChar.Equals(splitChar) && !isInnerDQ) {
                    // ダブルクオート中でない＆分割文字
                    tmpList.Add(tmp);
                    tmp = string.Empty;
                }
                else {
                    tmp += oneChar;
                }
            }
            // The last field is added after the loop, so an empty line gives one empty field and a
            // trailing delimiter gives a final empty field.
            tmpList.Add(tmp);
            return tmpList.ToArray();
        }
    }
}
