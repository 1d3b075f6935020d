/*
 * Saves the parts-list screen to the server. registData runs validation and, when checking in,
 * confirmation dialogs over the detail rows. It then uploads any attached main file, and a PDF
 * made from its selected sheets, before any data is posted. After that it builds three DataTables
 * from the screen: a one-row header from the text boxes, the revision grid, and the detail grid.
 * It posts them in one web request whose type is CHECKIN or SAVETEMP. The detail table is
 * normalized row by row before sending: bracketed quantities become plain numbers plus a flag, a
 * per-row flag lookup is applied, and the ○ mark becomes "1".
 */
using DrawingManagementCommon;
using DrawingManagementCommon.Common;
using DrawingManagementCommon.Lang;
using DrawingManagementCommon.Message;
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Utility;
using DrawingManagementCommon.Trans;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.Files;
using Stec.Common.Utility;
using DrawingManagementParking.Const;
using System.CodeDom;
using static DrawingManagementCommon.Files.PdfConverter1;

namespace DrawingManagementParking.Window
{
    public partial class GP0001R_Buhinhyo : DmsBaseForm
    {

        /// <summary>
        /// ヘッダー情報を設定するDataTableを返す
        /// </summary>
        /// <returns></returns>
        private DataTable ScreenToData_Header()
        {
            // Builds a fresh one-row table whose column names are the header enum names, plus one
            // extra column for the product display text.
            DataTable dt = new DataTable();

            dt.Columns.Add(TBW_E_BOM_HEADER.RECORD_ID.ToString());
            dt.Columns.Add(TBW_E_BOM_HEADER.KAITEI_NO.ToString());
            dt.Columns.Add(TBW_E_BOM_HEADER.ZUBAN.ToString());
            dt.Columns.Add(TBW_E_BOM_HEADER.SEIHIN_TYPE.ToString());
            dt.Columns.Add(TBW_E_BOM_HEADER.HINMEI.ToString());
            dt.Columns.Add(TBW_E_BOM_HEADER.KATASHIKI.ToString());
            dt.Columns.Add(TBW_E_BOM_HEADER.DRAFTING_NAME.ToString());
            dt.Columns.Add(TBW_E_BOM_HEADER.DRAFTING_DATE.ToString());
            dt.Columns.Add(TBW_E_BOM_HEADER.SAGYONAIYO_A.ToString());
            dt.Columns.Add(TBW_E_BOM_HEADER.SAGYONAIYO_B.ToString());
            dt.Columns.Add(TBW_E_BOM_HEADER.SAGYONAIYO_C.ToString());
            dt.Columns.Add(TBW_E_BOM_HEADER.SAGYONAIYO_D.ToString());
            dt.Columns.Add(TBW_E_BOM_HEADER.SAGYONAIYO_E.ToString());
            dt.Columns.Add(TBW_E_BOM_HEADER.SAGYONAIYO_F.ToString());
            dt.Columns.Add(TBW_E_BOM_HEADER.SAGYONAIYO_G.ToString());
            dt.Columns.Add(TBW_E_BOM_HEADER.SAGYONAIYO_H.ToString());
            dt.Columns.Add(TBW_E_BOM_HEADER.SAGYONAIYO_I.ToString());
            dt.Columns.Add(TBW_E_BOM_HEADER.SAGYONAIYO_J.ToString());
            dt.Columns.Add(TBW_E_BOM_HEADER.SAGYONAIYO_K.ToString());
            dt.Columns.Add(TBW_E_BOM_HEADER.SAGYONAIYO_L.ToString());
            dt.Columns.Add(TBW_E_BOM_HEADER.SAGYONAIYO_M.ToString());
            dt.Columns.Add(TBW_E_BOM_HEADER.SAGYONAIYO_N.ToString());
            dt.Columns.Add(TBW_E_BOM_HEADER.SAGYONAIYO_O.ToString());
            dt.Columns.Add(TBW_E_BOM_HEADER.SAGYONAIYO_P.ToString());
            dt.Columns.Add(TBW_E_BOM_HEADER.SAGYONAIYO_Q.ToString());
            dt.Columns.Add(TBW_E_BOM_HEADER.SAGYONAIYO_R.ToString());
            dt.Columns.Add(TBW_E_BOM_HEADER.SAGYONAIYO_S.ToString());
            dt.Columns.Add(TBW_E_BOM_HEADER.SAGYONAIYO_T.ToString());
            dt.Columns.Add(TBW_E_BOM_HEADER.SAGYONAIYO_U.ToString());
            dt.Columns.Add(TBW_E_BOM_HEADER.SAGYONAIYO_V.ToString());
            dt.Columns.Add(TBW_E_BOM_HEADER.SAGYONAIYO_W.ToString());
            dt.Columns.Add(TBW_E_BOM_HEADER.SAGYONAIYO_X.ToString());
            dt.Columns.Add(TBW_E_BOM_HEADER.SAGYONAIYO_Y.ToString());
            dt.Columns.Add(TBW_E_BOM_HEADER.SAGYONAIYO_Z.ToString());
            dt.Columns.Add(TBW_E_BOM_HEADER.KIJI.ToString());
            dt.Columns.Add(CON_HEADER_SEIHIN_TEXT);
            dt.Columns.Add(TBW_E_BOM_HEADER.ATTACH_FILE_NAME.ToString());
            dt.Columns.Add(TBW_E_BOM_HEADER.ATTACH_SAVE_NAME.ToString());

            DataRow dr = dt.NewRow();

            // Record ID and revision number come from form fields, not from controls, so they are
            // sent exactly as the form holds them.
            dr[TBW_E_BOM_HEADER.RECORD_ID.ToString()] = receiveRecordId;
            dr[TBW_E_BOM_HEADER.KAITEI_NO.ToString()] = recordKaiteiNo;
            dr[TBW_E_BOM_HEADER.ZUBAN.ToString()] = Lbl_Zuban.Text;
            // The product type is stored twice: its SelectedValue goes here and its display Text
            // goes to CON_HEADER_SEIHIN_TEXT below; a combo with no selection yields "".
            dr[TBW_E_BOM_HEADER.SEIHIN_TYPE.ToString()] = ConvertUtility.ToString(Cmb_Seihin.SelectedValue, "");
            dr[TBW_E_BOM_HEADER.HINMEI.ToString()] = ConvertUtility.ToString(Txt_Hinmei.Text, "");
            dr[TBW_E_BOM_HEADER.KATASHIKI.ToString()] = ConvertUtility.ToString(Txt_Katashiki.Text, "");
            dr[TBW_E_BOM_HEADER.DRAFTING_NAME.ToString()] = ConvertUtility.ToString(Txt_DraftingName.Text, "");
            dr[TBW_E_BOM_HEADER.DRAFTING_DATE.ToString()] = ConvertUtility.ToString(Txt_DraftingDate.Text, "");
            dr[TBW_E_BOM_HEADER.SAGYONAIYO_A.ToString()] = ConvertUtility.ToString(Txt_WorkA.Text, "");
            dr[TBW_E_BOM_HEADER.SAGYONAIYO_B.ToString()] = ConvertUtility.ToString(Txt_WorkB.Text, "");
            dr[TBW_E_BOM_HEADER.SAGYONAIYO_C.ToString()] = ConvertUtility.ToString(Txt_WorkC.Text, "");
            dr[TBW_E_BOM_HEADER.SAGYONAIYO_D.ToString()] = ConvertUtility.ToString(Txt_WorkD.Text, "");
            dr[TBW_E_BOM_HEADER.SAGYONAIYO_E.ToString()] = ConvertUtility.ToString(Txt_WorkE.Text, "");
            dr[TBW_E_BOM_HEADER.SAGYONAIYO_F.ToString()] = ConvertUtility.ToString(Txt_WorkF.Text, "");
            dr[TBW_E_BOM_HEADER.SAGYONAIYO_G.ToString()] = ConvertUtility.ToString(Txt_WorkG.Text, "");
            dr[TBW_E_BOM_HEADER.SAGYONAIYO_H.ToString()] = ConvertUtility.ToString(Txt_WorkH.Text, "");
            dr[TBW_E_BOM_HEADER.SAGYONAIYO_I.ToString()] = ConvertUtility.ToString(Txt_WorkI.Text, "");
            dr[TBW_E_BOM_HEADER.SAGYONAIYO_J.ToString()] = ConvertUtility.ToString(Txt_WorkJ.Text, "");
            dr[TBW_E_BOM_HEADER.SAGYONAIYO_K.ToString()] = ConvertUtility.ToString(Txt_WorkK.Text, "");
            dr[TBW_E_BOM_HEADER.SAGYONAIYO_L.ToString()] = ConvertUtility.ToString(Txt_WorkL.Text, "");
            dr[TBW_E_BOM_HEADER.SAGYONAIYO_M.ToString()] = ConvertUtility.ToString(Txt_WorkM.Text, "");
            dr[TBW_E_BOM_HEADER.SAGYONAIYO_N.ToString()] = ConvertUtility.ToString(Txt_WorkN.Text, "");
            dr[TBW_E_BOM_HEADER.SAGYONAIYO_O.ToString()] = ConvertUtility.ToString(Txt_WorkO.Text, "");
            dr[TBW_E_BOM_HEADER.SAGYONAIYO_P.ToString()] = ConvertUtility.ToString(Txt_WorkP.Text, "");
            dr[TBW_E_BOM_HEADER.SAGYONAIYO_Q.ToString()] = ConvertUtility.ToString(Txt_WorkQ.Text, "");
            dr[TBW_E_BOM_HEADER.SAGYONAIYO_R.ToString()] = ConvertUtility.ToString(Txt_WorkR.Text, "");
            dr[TBW_E_BOM_HEADER.SAGYONAIYO_S.ToString()] = ConvertUtility.ToString(Txt_WorkS.Text, "");
            dr[TBW_E_BOM_HEADER.SAGYONAIYO_T.ToString()] = ConvertUtility.ToString(Txt_WorkT.Text, "");
            dr[TBW_E_BOM_HEADER.SAGYONAIYO_U.ToString()] = ConvertUtility.ToString(Txt_WorkU.Text, "");
            dr[TBW_E_BOM_HEADER.SAGYONAIYO_V.ToString()] = ConvertUtility.ToString(Txt_WorkV.Text, "");
            dr[TBW_E_BOM_HEADER.SAGYONAIYO_W.ToString()] = ConvertUtility.ToString(Txt_WorkW.Text, "");
            dr[TBW_E_BOM_HEADER.SAGYONAIYO_X.ToString()] = ConvertUtility.ToString(Txt_WorkX.Text, "");
            dr[TBW_E_BOM_HEADER.SAGYONAIYO_Y.ToString()] = ConvertUtility.ToString(Txt_WorkY.Text, "");
            dr[TBW_E_BOM_HEADER.SAGYONAIYO_Z.ToString()] = ConvertUtility.ToString(Txt_WorkZ.Text, "");
            // Unlike the other text fields, the remarks text is written as is, without passing
            // through ConvertUtility.ToString.
            dr[TBW_E_BOM_HEADER.KIJI.ToString()] = Txt_Kiji.Text;
            dr[CON_HEADER_SEIHIN_TEXT] = Cmb_Seihin.Text;

            // 主ファイル読込時、更新
            if (!string.IsNullOrWhiteSpace(Lbl_MainFile.Text))
            {
                // The attachment columns are filled only when a main file name is shown; otherwise
                // they stay DBNull in the sent row.
                dr[TBW_E_BOM_HEADER.ATTACH_FILE_NAME.ToString()] = Lbl_MainFile.Text;
                // The saved name keeps the record name and borrows only the extension of the shown
                // file, e.g. a label "plan.xlsx" gives recordRecordName + ".xlsx".
                dr[TBW_E_BOM_HEADER.ATTACH_SAVE_NAME.ToString()] = recordRecordName + Path.GetExtension(Lbl_MainFile.Text);
            }

            dt.Rows.Add(dr);

            return dt;
        }

        /// <summary>
        /// 改訂情報をSpreadから変換して返却
        /// </summary>
        /// <returns></returns>
        private DataTable ScreenToData_Kaitei()
        {
            ((DataTable)Spr_Kaitei.DataSource).AcceptChanges();
            // AcceptChanges on the bound table above commits pending grid edits, so the rows
            // imported here carry the Unchanged state; Clone copies only the schema, so the grid's
            // own table is not altered by the edits below.
            DataTable dt = ((DataTable)Spr_Kaitei.DataSource).Clone();
            
            foreach(DataRow dr in ((DataTable)Spr_Kaitei.DataSource).Rows)
            {
                dt.ImportRow(dr);
            }

            foreach (DataRow dr in dt.Rows)
            {
                foreach (DataColumn dc in dt.Columns)
                {
                    // Only cells holding a string are passed back through ConvertUtility.ToString
                    // with a "" default; DBNull and non-string values are left untouched.
                    object obj = dr[dc];
                    if (obj != null && obj.GetType() == typeof(string))
                    {
                        dr[dc] = ConvertUtility.ToString(obj, "");
                    }
                }
            }

            return dt;
        }

        /// <summary>
        /// 明細情報をスプレッドから変換して返却
        /// </summary>
        /// <returns></returns>
        private DataTable ScreenToData_Meisai()
        {
            // Grid grouping is switched off while rows are read and switched back on after the
            // edits.
            groupOffSpread();
            ((DataTable)Spr_Result.DataSource).AcceptChanges();
            SheetView sheet = Spr_Result.ActiveSheet;
            DataTable dt = ((DataTable)Spr_Result.DataSource).Clone();

            // Rows are imported by index up to the sheet's row count, so the bound table must hold
            // at least as many rows as the sheet shows or the indexer throws.
            for (int indx = 0; indx < sheet.Rows.Count; indx++)
            {
                dt.ImportRow(((DataTable)Spr_Result.DataSource).Rows[indx]);
            }

            object obj;
            foreach (DataRow dr in dt.Rows)
            {
                foreach (DataColumn dc in dt.Columns)
                {
                    obj = dr[dc];
                    if (obj != null && obj.GetType() == typeof(string))
                    {
                        dr[dc] = ConvertUtility.ToString(obj, "");
                    }
                }
            }

            // All 26 quantity-flag columns are added together, and only when the A flag is
            // missing; a table that already has the A flag is expected to carry the rest.
            if (!dt.Columns.Contains(TBW_E_BOM_MEISAI.UCHISU_A_FLG.ToString()))
            {
                dt.Columns.Add(TBW_E_BOM_MEISAI.UCHISU_A_FLG.ToString());
                dt.Columns.Add(TBW_E_BOM_MEISAI.UCHISU_B_FLG.ToString());
                dt.Columns.Add(TBW_E_BOM_MEISAI.UCHISU_C_FLG.ToString());
                dt.Columns.Add(TBW_E_BOM_MEISAI.UCHISU_D_FLG.ToString());
                dt.Columns.Add(TBW_E_BOM_MEISAI.UCHISU_E_FLG.ToString());
                dt.Columns.Add(TBW_E_BOM_MEISAI.UCHISU_F_FLG.ToString());
                dt.Columns.Add(TBW_E_BOM_MEISAI.UCHISU_G_FLG.ToString());
                dt.Columns.Add(TBW_E_BOM_MEISAI.UCHISU_H_FLG.ToString());
                dt.Columns.Add(TBW_E_BOM_MEISAI.UCHISU_I_FLG.ToString());
                dt.Columns.Add(TBW_E_BOM_MEISAI.UCHISU_J_FLG.ToString());
                dt.Columns.Add(TBW_E_BOM_MEISAI.UCHISU_K_FLG.ToString());
                dt.Columns.Add(TBW_E_BOM_MEISAI.UCHISU_L_FLG.ToString());
                dt.Columns.Add(TBW_E_BOM_MEISAI.UCHISU_M_FLG.ToString());
                dt.Columns.Add(TBW_E_BOM_MEISAI.UCHISU_N_FLG.ToString());
                dt.Columns.Add(TBW_E_BOM_MEISAI.UCHISU_O_FLG.ToString());
                dt.Columns.Add(TBW_E_BOM_MEISAI.UCHISU_P_FLG.ToString());
                dt.Columns.Add(TBW_E_BOM_MEISAI.UCHISU_Q_FLG.ToString());
                dt.Columns.Add(TBW_E_BOM_MEISAI.UCHISU_R_FLG.ToString());
                dt.Columns.Add(TBW_E_BOM_MEISAI.UCHISU_S_FLG.ToString());
                dt.Columns.Add(TBW_E_BOM_MEISAI.UCHISU_T_FLG.ToString());
                dt.Columns.Add(TBW_E_BOM_MEISAI.UCHISU_U_FLG.ToString());
                dt.Columns.Add(TBW_E_BOM_MEISAI.UCHISU_V_FLG.ToString());
                dt.Columns.Add(TBW_E_BOM_MEISAI.UCHISU_W_FLG.ToString());
                dt.Columns.Add(TBW_E_BOM_MEISAI.UCHISU_X_FLG.ToString());
                dt.Columns.Add(TBW_E_BOM_MEISAI.UCHISU_Y_FLG.ToString());
                dt.Columns.Add(TBW_E_BOM_MEISAI.UCHISU_Z_FLG.ToString());
            }

            // rowIdx counts rows in import order, before sorting, and is the index into the
            // per-row flag lists used by flagEdit.
            int rowIdx = 0;
            foreach (DataRow dr in dt.Rows)
            {
                meisaiEdit(dr, rowIdx);
                rowIdx++;
            }

            groupOnSpread();

            // CopyToDataTable throws on an empty sequence, so an empty result is replaced by a new
            // table with no columns.
            if (dt.Rows.Count > 0)
            {
                int colIdx = dt.Columns.IndexOf("" + TBW_E_BOM_MEISAI.MEISAI_ID);
                // Rows are sorted by MEISAI_ID parsed as an integer, so "10" comes after "9"; the
                // value must parse as an int.
                dt = dt.AsEnumerable().OrderBy(s => int.Parse(s[colIdx].ToString())).CopyToDataTable();
            }
            else
            {
                dt = new DataTable();
            }

            return dt;
        }

        #region 明細編集処理

        /// <summary>
        /// Edits the row in place and returns the same row. The steps run in a fixed order: the 26
        /// lettered quantities A to Z, then the three flags, then the ○ mark.
        /// </summary>
        private DataRow meisaiEdit(DataRow dr, int rowIdx)
        {
            dr = uchisuEditAlpha(dr, "A");
            dr = uchisuEditAlpha(dr, "B");
            dr = uchisuEditAlpha(dr, "C");
            dr = uchisuEditAlpha(dr, "D");
            dr = uchisuEditAlpha(dr, "E");
            dr = uchisuEditAlpha(dr, "F");
            dr = uchisuEditAlpha(dr, "G");
            dr = uchisuEditAlpha(dr, "H");
            dr = uchisuEditAlpha(dr, "I");
            dr = uchisuEditAlpha(dr, "J");
            dr = uchisuEditAlpha(dr, "K");
            dr = uchisuEditAlpha(dr, "L");
            dr = uchisuEditAlpha(dr, "M");
            dr = uchisuEditAlpha(dr, "N");
            dr = uchisuEditAlpha(dr, "O");
            dr = uchisuEditAlpha(dr, "P");
            dr = uchisuEditAlpha(dr, "Q");
            dr = uchisuEditAlpha(dr, "R");
            dr = uchisuEditAlpha(dr, "S");
            dr = uchisuEditAlpha(dr, "T");
            dr = uchisuEditAlpha(dr, "U");
            dr = uchisuEditAlpha(dr, "V");
            dr = uchisuEditAlpha(dr, "W");
            dr = uchisuEditAlpha(dr, "X");
            dr = uchisuEditAlpha(dr, "Y");
            dr = uchisuEditAlpha(dr, "Z");
            dr = flagEdit(dr, rowIdx);
            dr = kumizuEdit(dr);
            return dr;
        }

        /// <summary>
        /// Column names are built from constants plus the letter; each built name must exist in the
        /// row, or the DataRow indexer throws.
        /// </summary>
        private DataRow uchisuEditAlpha(DataRow dr, string alpha)
        {
            // A quantity written in parentheses is stored without them and its flag is set to "1".
            // For example, "(3)" becomes "3" with flag "1", while "3" is kept as is with flag "0".
            // Every parenthesis in the value is removed, not only the outer pair.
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

        private DataRow flagEdit(DataRow dr, int rowIdx)
        {
            // The three flag values come from lists indexed by row position, so each list needs an
            // entry for every imported row, in the same order.
            dr[TBW_E_BOM_MEISAI.HONTAI_FLG.ToString()] = hontaiValueList[rowIdx];
            dr[TBW_E_BOM_MEISAI.KOJI_FLG.ToString()] = kojiValueList[rowIdx];
            dr[TBW_E_BOM_MEISAI.HOSYU_FLG.ToString()] = hosyuValueList[rowIdx];
            return dr;
        }

        private DataRow kumizuEdit(DataRow dr)
        {
            // Only an exact ○ becomes "1"; an empty or DBNull cell (whose ToString is "") or any
            // other text becomes "0".
            if ("○".Equals(dr[TBW_E_BOM_MEISAI.KUMIZU.ToString()].ToString()))
            {
                dr[TBW_E_BOM_MEISAI.KUMIZU.ToString()] = "1";
            }
            else
            {
                dr[TBW_E_BOM_MEISAI.KUMIZU.ToString()] = "0";
            }
            return dr;
        }
        #endregion

        /// <summary>
        /// データを登録
        /// </summary>
        /// <param name="checkIn"></param>
        /// <returns></returns>
        private bool registData(bool checkIn)
        {
            // 明細IDは常に000.001.
            resetMeisaiId(false);

            // 改訂が明細IDの順に並んでなかったら並び替える（手でExcelにてデータ変更を行った場合に発生）
            reorderKaiteiMeisaiId();

            if (checkIn)
            {
                // The numbering check and the required model-name check run only for check-in;
                // their results are not used here, and the abort decision is left to
                // validateRegist.
                validateSaiban();

                // 必須項目チェック
                ValidateRequired(DmsLanguage.GetText(LabelId.KATASHIKI), Txt_Katashiki, true);

            }

            // エラーチェック
            if (!validateRegist(checkIn))
            {
                return false;
            }

            if (checkIn)
            {
                List<string> zubanList = new List<string>();
                List<string> zubanSagyoList = new List<string>();
                List<string> suryoErrMeisaiList = new List<string>();

                // Scans every detail row except group headers. Only rows whose status cell text is
                // exactly "0" are checked.
                SheetView sheet = Spr_Result.ActiveSheet;
                for (int row = 0; row < sheet.Rows.Count; row++)
                {
                    if (!isGroupHeader(row))
                    {
                        if (sheet.Cells[row, colIdx_MEISAI_STATUS].Text != "0")
                        {
                            continue;
                        }

                        // 数量3桁チェックを行う
                        if (!ValidateSuryo(sheet, row))
                        {
                            // A row that fails the quantity-digit check is queued for a later
                            // yes/no prompt, labelled by its drawing number and work text.
                            suryoErrMeisaiList.Add(sheet.Cells[row, colIdx_Zuban].Text + " " + sheet.Cells[row, colIdx_SAGYO].Text);
                        }

                        // A row with no record ID and a drawing number is one added on screen. It
                        // goes into one of two de-duplicated lists, split by whether its work cell
                        // is filled.
                        if (string.IsNullOrEmpty(sheet.Cells[row, colIdx_RECORD_ID].Text))
                        {
                            // 対象データが新規で追加された図番の場合
                            if (!string.IsNullOrEmpty(sheet.Cells[row, colIdx_Zuban].Text))
                            {
                                if (string.IsNullOrEmpty(sheet.Cells[row, colIdx_SAGYO].Text))
                                {
                                    string zubun = sheet.Cells[row, colIdx_Zuban].Text;
                                    if (!zubanList.Contains(zubun))
                                    {
                                        zubanList.Add(zubun);
                                    }
                                }
                                else
                                {
                                    string zubun = sheet.Cells[row, colIdx_Zuban].Text + " " + sheet.Cells[row, colIdx_SAGYO].Text;
                                    if (!zubanSagyoList.Contains(zubun))
                                    {
                                        zubanSagyoList.Add(zubun);
                                    }
                                }
                            }
                        }
                    }
                }

                // New rows that have work text block the save outright. Rows without work text
                // only raise a question, where No aborts. When blocked, the quantity prompt below
                // is never reached.
                if (zubanSagyoList.Count > 0)
                {
                    // Each entry is indented by three spaces and separated by carriage returns,
                    // e.g. ["A","B"] gives "   A\r   B\r".
                    string zubunZubanSagyo = "   " + string.Join("\r   ", zubanSagyoList) + "\r";
                    DMSMessageBox.ShowMessage("ES0026", zubunZubanSagyo);
                    return false;

                }
                else if (zubanList.Count > 0)
                {
                    string zubun = "   " + string.Join("\r   ", zubanList) + "\r";
                    if (DMSMessageBox.ShowMessage("QS0003", zubun) == DialogResult.No)
                    {
                        return false;
                    }
                }

                if (suryoErrMeisaiList.Count > 0)
                {
                    string errZubun = "";
                    // At most 20 entries are listed, followed by "...", while the full count is
                    // passed separately. For example, 25 errors list the first 20 and report "25".
                    if (suryoErrMeisaiList.Count > 20)
                    {
                        errZubun = "   " + string.Join("\r   ", suryoErrMeisaiList.Take(20)) + "\r   ...";
                    }
                    else
                    {
                        errZubun = "   " + string.Join("\r   ", suryoErrMeisaiList) + "\r";
                    }
                    if (DMSMessageBox.ShowMessage("QP0016", suryoErrMeisaiList.Count.ToString(), errZubun) == DialogResult.No)
                    {
                        return false;
                    }
                }
            }


            bool blnFileAllSuccess = true;
            bool isDialogFlg = false;
            string outputPdfFilePath = "";

            // 主ファイル存在判定：ファイル添付有りの場合は先行アップロード
            if (!string.IsNullOrWhiteSpace(mainFileName))
            {
                // With a main file, the save counts as failed until the upload succeeds, which
                // blocks the database step below.
                blnFileAllSuccess = false;

                string sourceFilePath = mainFileName;

                // 登録時、選択シートの存在判定（ES0074対応）
                isDialogFlg = dialogSelectSheets != null && dialogSelectSheets.Count > 0;

                if (checkIn && isDialogFlg)
                {
                    // Excel編集 存在しないシートチェック（ES0074対応）→Excelに選択したシートのみ残す
                    outputPdfFilePath = editExcel(mainFileName, dialogSelectSheets);
                    // A blank PDF path from editExcel, or a PDF with fewer than one page, aborts
                    // the save before anything is uploaded.
                    if (string.IsNullOrWhiteSpace(outputPdfFilePath))
                    {
                        return false;
                    }

                    //EBOMの図面の場合、図面PDF変換後のページ数が1ページ以上であること
                    if (getNumberOfPdfPages(outputPdfFilePath, Path.GetFileName(mainFileName)) < 1)
                    {
                        return false;
                    }
                }

                // The file uploaded is the originally selected main file; the generated PDF is
                // uploaded separately afterwards.
                blnFileAllSuccess = uploadFile(sourceFilePath);
            }

            // 主ファイルアップロード成功時のみ処理を行う（ES0074対応）
            if ((blnFileAllSuccess) && (checkIn)&& isDialogFlg)
            {
                // PDF投入
                blnFileAllSuccess = uploadPdfFile(outputPdfFilePath);
            }

            // 主ファイルの先行アップロード又はファイル無しの場合のみDB処理実施（ファイルは先行投入する必要がある為、DB処理の処理中止なし）
            if (blnFileAllSuccess || string.IsNullOrWhiteSpace(mainFileName))
            {
                using (DmsWebRequest dmsWebRequest = new DmsWebRequest(this))
                {
                    dmsWebRequest.ProcId = ProcDefine.PLM_PARKING3;
                    // The process label and ProcType both depend on checkIn: check-in sends
                    // "CHECKIN", otherwise "SAVETEMP".
                    dmsWebRequest.ProcName = DmsLanguage.GetText(checkIn ? LabelId.COMMON132 : LabelId.COMMON208);
                    dmsWebRequest.WebAPI = WebAPIDefine.C_03_E040;
                    dmsWebRequest.SetParams(SAVE_REQ_PARAMS.ProcType.ToString(), checkIn ? "CHECKIN" : "SAVETEMP");
                    // ヘッダー、明細、改訂
                    dmsWebRequest.SetParams(SAVE_REQ_PARAMS.DisplayKaiteiNo.ToString(), displayKaiteiNo);
                    dmsWebRequest.SetParams(DATA_KBN_PARAMS.DataKbn.ToString(), "R");

                    DataTable dtHeader = ScreenToData_Header();
                    dmsWebRequest.SetParams(SAVE_REQ_PARAMS.Header.ToString(), dtHeader);

                    DataTable dtKaitei = ScreenToData_Kaitei();
                    dmsWebRequest.SetParams(SAVE_REQ_PARAMS.Kaitei.ToString(), dtKaitei);

                    // Built last because it toggles the grid grouping and rewrites copied rows;
                    // the header and revision tables do not depend on it.
                    DataTable dtMeisai = ScreenToData_Meisai();
                    dmsWebRequest.SetParams(SAVE_REQ_PARAMS.Meisai.ToString(), dtMeisai);

                    // Blocks on .Result until the post completes; the argument differs only by the
                    // isRyuyo field.
                    var task = isRyuyo ? dmsWebRequest.DoPostAsync(false) : dmsWebRequest.DoPostAsync(true);

                    if (task.Result)
                    {
                        // When the response message does not allow continuing, the form is closed
                        // and the save reports failure.
                        if (!DmsMessage.IsCanContinu(dmsWebRequest.ResMessageId))
                        {
                            Close();
                            return false;
                        }

                        // Any per-record errors returned by the server are shown together and the
                        // save fails.
                        var errRecord = dmsWebRequest.DeserializeObject<List<DmsRecordFile>>(SAVE_RES_PARAMS.ErrorRecords.ToString());
                        if(errRecord != null && errRecord.Count > 0)
                        {
                            DMSMessageBox.ShowProccessErrorBulk(dmsWebRequest.ProcName, errRecord);
                            return false;
                        }
                        // 全て流用につきメッセージ表示
                        if (isRyuyo && !string.IsNullOrWhiteSpace(dmsWebRequest.ResMessageId) && !dmsWebRequest.ResMessageId.Equals("I0001"))
                        {
                            DMSMessageBox.ShowMessage(dmsWebRequest.ResMessageId, dmsWebRequest.ResMessageArgs);
                            return false;
                        }
                        if (!string.IsNullOrWhiteSpace(dmsWebRequest.ResMessageId) && !dmsWebRequest.ResMessageId.Equals("I0001")) return false;
                    }

                    #region ※正常終了の処理は各画面にて作成

                    // Returns the post result; success handling after saving is left to the
                    // caller.
                    return task.Result;
                    #endregion ※正常終了の処理は各画面にて作成
                }
            }
            else
            {
                return false;
            }
        }
    }
}
