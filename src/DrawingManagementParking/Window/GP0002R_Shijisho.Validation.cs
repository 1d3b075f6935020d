/*
 * Checks input controls and cells in the detail grid, then saves the form's header, detail rows
 * and attached files through one web request. The cell validators share one pattern. Each reads a
 * cell's text from the grid's active sheet and returns early when an empty value is allowed. On
 * failure it paints the cell with ERROR_BACK_COLOR, makes it the active cell, scrolls it into view
 * and throws a LogicException with a message id, so the first failing check stops the caller.
 * DoSaveProcess runs validation, file upload, row checks with confirmation dialogs, PDF
 * conversion, row renumbering and the server post in that order, returning false at the first step
 * that fails or is declined. Button handlers wrap these calls and pass exceptions to
 * DmsSendException or ShowException.
 */
using FarPoint.Win.Spread;
using DrawingManagementCommon;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Const;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using Stec.Common.Exception;
using Stec.Common.Utility;
using DrawingManagementParking.Const;
using static DrawingManagementCommon.Validation.DmsValidation;
using DrawingManagementParking.Common;
using DrawingManagementCommon.Data;
using DrawingManagement.Common;
using DrawingManagementCommon.Lang;
using DrawingManagementCommon.Files;
using DrawingManagementCommon.Trans;
using DrawingManagementCommon.Validation;
using static DrawingManagementCommon.Const.DmsConstColor;
using Stec.Common;
using DrawingManagement.Form;
using DrawingManagementParking.Window;

namespace DrawingManagementParking.Window
{
    /// <summary>
    /// 指示書画面
    /// </summary>
    public partial class GP0002R_Shijisho : DmsBaseForm
    {
        /// <summary>
        /// 改訂NGの明細があるかどうかのチェック
        /// </summary>
        /// <returns></returns>
        private bool HasInitKaitei()
        {
            // Groups rows by their ZUBAN text and collects the 1-based row numbers whose revision
            // cell equals KAITEI_NG. Rows with an empty ZUBAN or an empty revision cell are
            // skipped before any comparison.
            var meisaiSheet = Spr_ShijishoMeisai.ActiveSheet;
            var dict = new Dictionary<string, List<string>>();
            for (var row = 0; row < meisaiSheet.Rows.Count; row++)
            {
                var zuban = fnc.GetCellText(meisaiSheet, row, meisaiColumnIndex.ZUBAN);
                if (string.IsNullOrEmpty(zuban))
                {
                    continue;
                }

                var kaitei_err = fnc.GetCellText(row, meisaiColumnIndex.ZOKUSEI_KAITEI_NO);
                if (string.IsNullOrEmpty(kaitei_err))
                {
                    continue;
                }

                // Row numbers are kept 1-based, so sheet index 4 is reported as "5".
                var rowNum = (row + 1).ToString();
                if (KAITEI_NG.Equals(kaitei_err))
                {
                    // The error color is set on each NG cell before the message is shown, and
                    // nothing in this method clears it again.
                    meisaiSheet.Cells[row, meisaiColumnIndex.ZOKUSEI_KAITEI_NO].BackColor = DmsConstColor.ERROR_BACK_COLOR;
                    if (dict.ContainsKey(zuban))
                    {
                        dict[zuban].Add(rowNum);
                    }
                    else
                    {
                        dict.Add(zuban, new List<string> { rowNum });
                    }
                }
            }
            // When no row is NG, no message is shown and the result is false, so true means the
            // problem was already reported to the user.
            if (dict.Keys.Count == 0) return false;

            var zubanList = dict.Keys.ToList();
            // The keys are sorted so the message order does not depend on the dictionary's
            // insertion order.
            zubanList.Sort();

            // The message starts with an empty line and holds one line per ZUBAN. For example,
            // "A1" found NG at sheet rows 2 and 6 gives the line "A1 : 3,7".
            var msg = new StringBuilder().AppendLine();
            foreach (var zuban in zubanList)
            {
                var id = string.Join(",", dict[zuban]);
                msg.AppendLine(zuban + " : " + id);
            }
            DMSMessageBox.ShowMessage(this, "EP0041", msg.ToString());

            return true;
        }

        /// <summary>
        /// 文字列項目が半角英数字記号であることを確認する。
        /// </summary>
        /// <param name="itemName">項目名</param>
        /// <param name="control">対象データ</param>
        public static void ValidateHalfsizeAlphanumericSymbol(string itemName, object control)
        {
            // Only a DmsTextBox is checked; a null control or any other type returns without
            // error.
            string value = String.Empty;
            if (control != null)
            {
                if (control is DmsTextBox)
                {
                    value = ((DmsTextBox)control).Text;
                    // The class !-~ covers every printable ASCII character except space, and
                    // 0-9a-zA-Z lies inside it. Empty text matches because of the *, while a space
                    // or any full-width character fails.
                    if (!StringUtility.IsMatch(value, "^[0-9a-zA-Z!-~]*$"))
                    {
                        ((DmsTextBox)control).SetErrorColor();
                        ((DmsTextBox)control).Focus();
                        // The control is colored and focused before the throw, so the user lands
                        // on the failing field.
                        throw new LogicException("ES0023", itemName);
                    }
                }
            }
        }

        /// <summary>
        /// チェックボックスがチェックされていることを確認する。
        /// </summary>
        /// <param name="itemName">項目名</param>
        /// <param name="control">対象データ</param>
        public static void CheckboxValidateRequired(string itemName, object control)
        {
            Boolean value = false;
            if (control != null)
            {
                // Only a DmsCheckbox is checked; null or other control types pass silently.
                if (control is DmsCheckbox)
                {
                    value = ((CheckBox)control).Checked;
                    if (!value)
                    {
                        ((DmsCheckbox)control).SetErrorColor();
                        ((DmsCheckbox)control).Focus();
                        // This uses the same message id, E0001, as the empty-cell check in
                        // ValidateRequired.
                        throw new LogicException("E0001", itemName);
                    }
                }
            }
        }

        /// <summary>
        /// 対象文字列項目が有効な整数値であることを確認する。
        /// </summary>
        /// <param name="value">対象データ</param>
        /// <param name="itemName">項目名</param>
        /// <param name="isEmptyOK">空文字列を許容するかどうか、デフォルト true</param>
        private void ValidateInteger(DmsSpread spread, int rowIndex, int columnIndex, string itemName, bool isEmptyOK = true, bool isUchisu = false)
        {
            // Validates one grid cell as an integer. When isUchisu is set, the cell text is
            // normalized through InspectionNumberFormat first.
            var sheet = spread.ActiveSheet;
            var value = sheet.Cells[rowIndex, columnIndex].Text;
            if (isUchisu)
            {
                // The formatted text replaces the raw text only when formatting gives a non-empty
                // result; otherwise the raw cell text is tested.
                if (!InspectionNumberFormat(sheet.Cells[rowIndex, columnIndex].Text, true).Equals(string.Empty))
                {
                    value = InspectionNumberFormat(sheet.Cells[rowIndex, columnIndex].Text, true);
                }
            }
            // The empty test runs after formatting, so it sees the value that will actually be
            // parsed.
            if (isEmptyOK && string.IsNullOrEmpty(value))
            {
                return;
            }

            if (!NumberUtility.IsIntParse(value))
            {
                sheet.Cells[rowIndex, columnIndex].BackColor = ERROR_BACK_COLOR;
                sheet.SetActiveCell(rowIndex, columnIndex);
                spread.ShowActiveCell(VerticalPosition.Center, HorizontalPosition.Center);
                // E0006 receives the item name and the tested value, which is the formatted one
                // when isUchisu applied.
                throw new LogicException("E0006", itemName, value);
            }
        }

        /// <summary>
        /// 対象文字列項目が有効な整数値であることを確認する。
        /// </summary>
        /// <param name="itemName">項目名</param>
        /// <param name="value">対象データ</param>
        /// <param name="min">最小値（範囲確認用）</param>
        /// <param name="max">最大値（範囲確認用）</param>
        /// <param name="isEmptyOK">空文字列を許容するかどうか、デフォルト true</param>
        private void ValidateIntegerRange(DmsSpread spread, int rowIndex, int columnIndex, int min, int max, string itemName, bool isEmptyOK = true, bool isUchisu = false)
        {
            var sheet = spread.ActiveSheet;

            // 整数値であるか確認
            ValidateInteger(spread, rowIndex, columnIndex, itemName, isEmptyOK, isUchisu);
            var value = sheet.Cells[rowIndex, columnIndex].Text;

            if (isUchisu)
            {
                // Unlike ValidateInteger, the formatted text is used here even when it is empty.
                value = InspectionNumberFormat(sheet.Cells[rowIndex, columnIndex].Text, true);
            }

            if (isEmptyOK && string.IsNullOrEmpty(value))
            {
                return;
            }

            var num = int.Parse(value);
            // Both bounds are inclusive. With min 1 and max 99, "99" passes, while "100" throws
            // E0007 with "1", "99" and "100".
            if (num < min || num > max)
            {
                sheet.Cells[rowIndex, columnIndex].BackColor = ERROR_BACK_COLOR;
                sheet.SetActiveCell(rowIndex, columnIndex);
                spread.ShowActiveCell(VerticalPosition.Center, HorizontalPosition.Center);
                throw new LogicException("E0007", itemName, min.ToString(), max.ToString(), value);
            }
        }


        /// <summary>
        /// Maxlengthチェック
        /// </summary>
        /// <param name="spread"></param>
        /// <param name="rowIndex"></param>
        /// <param name="columnIndex"></param>
        /// <param name="length"></param>
        /// <param name="itemName"></param>
        /// <param name="isEmptyOK"></param>
        private void ValidateLength(DmsSpread spread, int rowIndex, int columnIndex, int length, string itemName, bool isEmptyOK = true)
        {
            // Checks a cell against a maximum byte count rather than a character count.
            var sheet = spread.ActiveSheet;
            var value = sheet.Cells[rowIndex, columnIndex].Text;

            if (isEmptyOK && string.IsNullOrEmpty(value))
            {
                return;
            }

            // GetByteCount counts a 2-byte character as 2. With length 10, text of four such
            // characters plus three single-byte ones counts 11, so E0004 is thrown with "10" and
            // "11".
            if (DrawingManagementCommon.Utility.StringUtility.GetByteCount(value) > length)
            {
                sheet.Cells[rowIndex, columnIndex].BackColor = ERROR_BACK_COLOR;
                sheet.SetActiveCell(rowIndex, columnIndex);
                spread.ShowActiveCell(VerticalPosition.Center, HorizontalPosition.Center);
                throw new LogicException("E0004", itemName, length.ToString(), DrawingManagementCommon.Utility.StringUtility.GetByteCount(value).ToString());
            }
        }
        /// <summary>
        /// 対象文字列項目が半角英数記号カタカナであることを確認する。
        /// </summary>
        /// <param name="spread"></param>
        /// <param name="rowIdx"></param>
        /// <param name="colIdx"></param>
        /// <param name="itemName"></param>
        private void validateSpreadHalfAlphaNumberKigou(DmsSpread spread, int rowIdx, int colIdx, string itemName)
        {
            // Checks a cell for half-width characters. No empty-value option is needed, since
            // empty text gives byte count 0 and length 0 and passes.
            var sheet = spread.ActiveSheet;
            var value = sheet.Cells[rowIdx, colIdx].Text;
            int bytesize = DrawingManagementCommon.Utility.StringUtility.GetByteCount(value);

            // When the byte count equals the character count, the text is taken as all single-byte
            // and passes without the pattern check. Only text with a character counted as 2 bytes
            // reaches checkHalfKatakanaOnly.
            if (bytesize != value.Length)// value.Length:文字数 bytesize:半角文字数(2バイト文字は2), 
            {
                if (!checkHalfKatakanaOnly(value))
                {
                    sheet.Cells[rowIdx, colIdx].BackColor = ERROR_BACK_COLOR;
                    sheet.SetActiveCell(rowIdx, colIdx);
                    sheet.FpSpread.ShowActiveCell(VerticalPosition.Center, HorizontalPosition.Center);
                    // E0065 carries only the item name; the offending text is not part of the
                    // message.
                    throw new LogicException("E0065", itemName);
                }
            }
        }

        /// <summary>
        /// 半角英数記号カタカナのみ入力されているか
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        private bool checkHalfKatakanaOnly(string text)
        {
            Boolean isOk = false;
            //半角カナ、記号、英数のみ
            isOk = StringUtility.IsMatch(text, "^[!-~ｦ-ﾟ ]*$");

            return isOk;
        }

        /// <summary>
        /// 対象文字列項目が半角英数字であることを確認する。
        /// </summary>
        /// <param name="itemName">項目名</param>
        /// <param name="value">対象データ</param>
        /// <param name="isEmptyBlank">空文字列を許容するかどうか、デフォルト true</param>
        private void ValidateHalfsizeAlphanumeric(DmsSpread spread, int rowIndex, int columnIndex, string itemName, bool isEmptyOK = true)
        {
            // This uses the same early-return and error-marking flow as the other cell validators.
            var sheet = spread.ActiveSheet;
            var value = sheet.Cells[rowIndex, columnIndex].Text;
            if (isEmptyOK && string.IsNullOrEmpty(value))
            {
                return;
            }

            // The decision is left to StringUtility.IsHalfAlphaNumber, and failures report E0023,
            // not the ES0023 of the symbol variant.
            if (!StringUtility.IsHalfAlphaNumber(value))
            {
                sheet.Cells[rowIndex, columnIndex].BackColor = ERROR_BACK_COLOR;
                sheet.SetActiveCell(rowIndex, columnIndex);
                spread.ShowActiveCell(VerticalPosition.Center, HorizontalPosition.Center);
                throw new LogicException("E0023", itemName);
            }
        }

        /// <summary>
        /// 対象文字列項目が半角英数記号であることを確認する。
        /// </summary>
        /// <param name="itemName">項目名</param>
        /// <param name="value">対象データ</param>
        /// <param name="isEmptyOK">空文字列を許容するかどうか、デフォルト true</param>
        public static void ValidateHalfsizeAlphanumericSymbol(DmsSpread spread, int rowIndex, int columnIndex, string itemName, bool isEmptyOK = true)
        {
            // This is the grid-cell form of the static text-box check and uses the same character
            // pattern. Being static, it relies only on its arguments.
            var sheet = spread.ActiveSheet;
            var value = sheet.Cells[rowIndex, columnIndex].Text;
            if (isEmptyOK && string.IsNullOrEmpty(value))
            {
                return;
            }

            if (!StringUtility.IsMatch(value, "^[0-9a-zA-Z!-~]*$"))
            {
                sheet.Cells[rowIndex, columnIndex].BackColor = ERROR_BACK_COLOR;
                sheet.SetActiveCell(rowIndex, columnIndex);
                spread.ShowActiveCell(VerticalPosition.Center, HorizontalPosition.Center);
                throw new LogicException("ES0023", itemName);
            }
        }

        /// <summary>
        /// 文字列項目が空でないことを確認する。
        /// </summary>
        /// <param name="value">対象データ</param>
        /// <param name="itemName">項目名</param>
        private void ValidateRequired(DmsSpread spread, int rowIndex, int columnIndex, string itemName)
        {
            var sheet = spread.ActiveSheet;
            var value = sheet.Cells[rowIndex, columnIndex].Text;
            // There is no empty-allowed option. Whitespace-only text counts as filled because only
            // null or empty fails.
            if (string.IsNullOrEmpty(value))
            {
                sheet.Cells[rowIndex, columnIndex].BackColor = ERROR_BACK_COLOR;
                sheet.SetActiveCell(rowIndex, columnIndex);
                spread.ShowActiveCell(VerticalPosition.Center, HorizontalPosition.Center);
                throw new LogicException("E0001", itemName);
            }
        }

        /// <summary>
        /// 作業項目が入力されているか確認
        /// </summary>
        /// <param name="spread"></param>
        /// <param name="rowIndex"></param>
        /// <param name="columnIndex"></param>
        /// <param name="itemName"></param>
        private void ValidateSagyo(DmsSpread spread, int rowIndex, int columnIndex, string itemName)
        {
            var sheet = spread.ActiveSheet;
            var value = sheet.Cells[rowIndex, columnIndex].Text;
            // An empty work value is accepted here; only a filled cell is checked for form.
            if (string.IsNullOrEmpty(value))
            {
                return;
            }
            // 作業に1文字設定されているか
            if (!(value.Length == 1 && (StringUtility.IsMatch(value, "[A-Z]") || StringUtility.IsMatch(value, "[-]"))))
            {
                sheet.Cells[rowIndex, columnIndex].BackColor = ERROR_BACK_COLOR;
                sheet.SetActiveCell(rowIndex, columnIndex);
                spread.ShowActiveCell(VerticalPosition.Center, HorizontalPosition.Center);
                // E0025 receives "A" and "Z" as the bounds of the allowed letters.
                throw new LogicException("E0025", itemName, "A", "Z");
            }
        }

        /// <summary>
        /// 数量項目が1以上あることを確認する。
        /// </summary>
        /// <param name="rowIndex"></param>
        /// <param name="meisaiSuryoIdxSet">数量列のインデックス</param>
        /// <returns></returns>
        private bool ValidateSuryo(int rowIndex, HashSet<int> meisaiSuryoIdxSet)
        {
            // Returns true as soon as any of the given quantity columns in the row holds a
            // positive integer.
            FarPoint.Win.Spread.SheetView sheet = fnc.GetMeisaiSheet();

            foreach (var colidx in meisaiSuryoIdxSet)
            {
                // Each quantity is normalized with InspectionNumberFormat(..., true) before
                // parsing. Empty results and text that is not numeric are skipped rather than
                // treated as errors.
                var value = this.InspectionNumberFormat(sheet.Cells[rowIndex, colidx].Text, true);
                if (string.IsNullOrEmpty(value)) continue;
                if (int.TryParse(value, out int intValue))
                {
                    // For example, with A empty, B "0" and C "3", the method returns true at C. A
                    // row whose values are all empty, zero or negative returns false.
                    if (intValue > 0) return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 確定ボタン押下時処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void Btn_Regist_Click(object sender, EventArgs e)
        {
            try
            {
                // The form closes only when the check-in save returns true. A false result keeps
                // it open, and the reason has already been shown.
                if (this.DoSaveProcess(ShijishoCommonFunc.SAVE_TYPE.CHECKIN))
                {
                    this.Close();
                }
            }
            catch (Exception ex)
            {
                // Exceptions are not rethrown. They go to DmsSendException with the user id and
                // the form name.
                await DrawingManagementCommon.Error.DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, this.Name);
            }
        }

        /// <summary>
        /// 保存押下
        /// </summary>
        /// <param name="type"></param>
        /// <param name="isShowMessage"></param>
        /// <returns></returns>
        private bool DoSaveProcess(ShijishoCommonFunc.SAVE_TYPE type, bool isShowMessage = true)
        {
            // Colors are reset and the detail grid recolored before ValidateSave runs. A false
            // result from ValidateSave ends the save with no upload or request.
            Validator.ResetErrorColor(this);
            this.ChangeBackColorMaisaiSpread();
            if (!this.ValidateSave(type))
            {
                return false;
            }

            // 更新フラグ
            var isUpdate = (type == ShijishoCommonFunc.SAVE_TYPE.CHECKIN);

            // エビデンスファイルのPDFファイルのパス
            List<DmsFileUploadItem> fileList = new List<DmsFileUploadItem>();

            //指示書エビデンスファイルプレビューの設定を追加
            if (this.isPreview)
            {
                // isPreview is cleared when any attached row has a non-blank LOCAL_PATH. It is
                // never set to true in this method.
                var table = Con_AddedFiles.AllRows;
                foreach (DataRow row in table.Rows)
                {
                    if (!string.IsNullOrWhiteSpace(row["LOCAL_PATH"].ToString()))
                    {
                        this.isPreview = false;
                    }
                }
            }
            // 指示書エビデンスファイルの登録
            if (Con_AddedFiles.HasUpdateData())
            {
                // 「Uploadファイルの登録」
                if (!Con_AddedFiles.Upload())
                {
                    return false;
                }
                Con_AddedFiles.SetRecordId();
            }

            // 指示書エビデンスファイルが登録できているかチェック
            if (isUpdate && !this.isPreview)
            {
                // On check-in with isPreview false, any attached-file row stops the save with
                // EP0032.
                if (Con_AddedFiles.AllRows.Rows.Count > 0)
                {
                    DMSMessageBox.ShowMessage("EP0032");
                    return false;
                }
            }
            //保存時にチェックで存在しない図番（数量#を取り除く）を抽出、更新の場合はメッセージを出す
            if (isUpdate)
            {
                var zubanErr = new List<string>();
                var zubanSagyoErr = new List<string>();
                var meisaiErrors = new List<string>();

                // Rows that fnc.IsEmptyMeisaiRecord reports as empty are skipped in both checks
                // below.
                for (var row = 0; row < Spr_ShijishoMeisai.ActiveSheet.RowCount; row++)
                {
                    if (fnc.IsEmptyMeisaiRecord(row))
                    {
                        continue;
                    }
                    var zuban = Spr_ShijishoMeisai.ActiveSheet.Cells[row, meisaiColumnIndex.ZUBAN].Text;
                    var sagyo = Spr_ShijishoMeisai.ActiveSheet.Cells[row, meisaiColumnIndex.SAGYO].Text;
                    if (!string.IsNullOrEmpty(zuban) && !string.IsNullOrEmpty(sagyo))
                    {
                        var meisaiSuryoIdxSet = new HashSet<int>() { meisaiColumnIndex.A, meisaiColumnIndex.B, meisaiColumnIndex.C, meisaiColumnIndex.D };
                        // A row whose TEHAI_TORIKESHI_FLG is "1" is left out of the quantity
                        // check.
                        var isTorikeshi = "1".Equals(fnc.GetCellText(row, meisaiColumnIndex.TEHAI_TORIKESHI_FLG));
                        if (!string.IsNullOrEmpty(zuban) && !string.IsNullOrEmpty(sagyo) & !isTorikeshi)
                        {
                            if (!this.ValidateSuryo(row, meisaiSuryoIdxSet))
                            {
                                // Rows without a positive quantity in A–D are collected as "ZUBAN
                                // SAGYO" without de-duplication, so repeated pairs raise the count
                                // shown later.
                                meisaiErrors.Add(zuban + " " + sagyo);
                            }
                        }
                    }

                    // Only rows without a RECORD_ID_MEISAI are reported here. Because the "*" skip
                    // comes after the quantity check, a "*" row can still be in meisaiErrors.
                    if (string.IsNullOrEmpty(Spr_ShijishoMeisai.ActiveSheet.Cells[row, meisaiColumnIndex.RECORD_ID_MEISAI].Text))
                    {
                        if (!string.IsNullOrEmpty(zuban))
                        {
                            if ("*".Equals(zuban))
                            {
                                continue;
                            }

                            // 作業区分が空の場合、図番を表示
                            if (string.IsNullOrEmpty(sagyo))
                            {
                                // A ZUBAN with an empty work value goes to zubanErr, kept once
                                // through the Contains check.
                                var sagyoErrorValue = zuban;
                                if (!(zubanErr.Contains(sagyoErrorValue)))
                                {
                                    zubanErr.Add(sagyoErrorValue);
                                }
                            }
                            else
                            {
                                // A ZUBAN with a work value goes to zubanSagyoErr as "ZUBAN
                                // SAGYO", also kept once.
                                var sagyoErrorValue = zuban + " " + sagyo;
                                if (!(zubanSagyoErr.Contains(sagyoErrorValue)))
                                {
                                    zubanSagyoErr.Add(sagyoErrorValue);
                                }
                            }
                        }
                    }
                }

                // The message order matters. ES0026 stops the save with no choice, while QS0003
                // and QP0016 ask the user, and answering No ends the save. Each entry is indented
                // three spaces and entries are separated by \r.
                if (zubanSagyoErr.Count > 0)
                {
                    var message = "   " + string.Join("\r   ", zubanSagyoErr) + "\r";

                    DMSMessageBox.ShowMessage("ES0026", message);

                    return (false);
                }

                if (zubanErr.Count > 0)
                 {
                     var message = "   " + string.Join("\r   ", zubanErr) + "\r";

                     if (DMSMessageBox.ShowMessage("QS0003", message) == DialogResult.No)
                     {
                         return (false);
                     }
                 }
                if (meisaiErrors.Count > 0)
                {
                    var message = "";
                    // With more than 20 entries, only the first 20 are listed, followed by "...".
                    // The full count is still passed, so 25 errors show "25" with 20 lines.
                    if (meisaiErrors.Count > 20)
                    {
                        message = "   " + string.Join("\r   ", meisaiErrors.Take(20).ToList()) + "\r   ...";
                    }
                    else
                    {
                        message = "   " + string.Join("\r   ", meisaiErrors) + "\r";
                    }

                    if (DMSMessageBox.ShowMessage("QP0016", meisaiErrors.Count.ToString(), message) == DialogResult.No)
                    {
                        return (false);
                    }
                }
            }
            // PDF conversion runs for CHECKIN and PREVIEW, and a false result ends the save. Other
            // types keep fileList empty.
            if (type == ShijishoCommonFunc.SAVE_TYPE.CHECKIN || type == ShijishoCommonFunc.SAVE_TYPE.PREVIEW)
            {
                if (!fnc.ConvertExcelToPdf(out fileList))
                {
                    return false;
                }
            }
            this.StatusMessage = "";

            // The header data is gathered only after every check and confirmation has passed.
            Dictionary<string, string> headerData = this.GetHeaderData();
            List<DmsFileUploadItem> tmpFileList = fileList;

            ((DataTable)Spr_ShijishoMeisai.DataSource).AcceptChanges();

            //表示順で並べた明細情報を登録用に生成
            DataRow[] records = ((DataTable)Spr_ShijishoMeisai.DataSource).Select(
                "1=1",
                ShijishoCommonFunc.SHIJISHO_MEISAI.SORT_NO_GAMEN.ToString());
            // MEISAI_NO is renumbered from 1 in screen order, writing into the bound table's own
            // rows. Sort numbers 5, 2 and 9 give the rows sorted 2, 5, 9 the values "1", "2", "3".
            var i = 1;
            foreach (DataRow record in records)
            {

                // 表示順に明細番号を付与
                record[TBW_SHIJISHO_MEISAI.MEISAI_NO.ToString()] = i.ToString();

                //画面部品上のチェックボックスからコピーフラグをチェック
                if (bool.Parse(record[ShijishoCommonFunc.SHIJISHO_MEISAI.COPY_FLG_VIEW.ToString()].ToString()) == true)
                {
                    record[TBW_SHIJISHO_MEISAI.COPY_FLG.ToString()] = "1";
                }
                else
                {
                    record[TBW_SHIJISHO_MEISAI.COPY_FLG.ToString()] = "0";
                }

                //指示区分情報の取得
                foreach (DataRow row in kbnShijiKbnList.Rows)
                {
                    // SHIJI_KBN is replaced by KUBUN_VAL1 of the first kbnShijiKbnList row with a
                    // matching KUBUN. When no row matches, the value is left unchanged.
                    if (row[DrawingManagementCommon.Const.TBM_KUBUN.KUBUN.ToString()].ToString() == record[TBW_SHIJISHO_MEISAI.SHIJI_KBN.ToString()].ToString())
                    {
                        record[TBW_SHIJISHO_MEISAI.SHIJI_KBN.ToString()] = row[DrawingManagementCommon.Const.TBM_KUBUN.KUBUN_VAL1.ToString()].ToString();
                        break;
                    }
                }
                i = i + 1;
            }
           
            // CopyToDataTable builds a separate table in the sorted order. The reset and quantity
            // edits below change only this copy, not the grid's source.
            DataTable ShijishoMeisai = records.CopyToDataTable();

            // 明細行の入力をリセット
            resetNonUsingColumnData(ShijishoMeisai);

            //数量の編集
            editUchisu(ShijishoMeisai);

            using (var request = new DmsWebRequest(this))
            {

                // The bulk-insert API is used only when converted PDFs are to be uploaded with the
                // request.
                request.WebAPI = (tmpFileList.Count > 0) ? WebAPIDefine.SHIJISHO_BULK_INSERT : WebAPIDefine.PARKING_COMMON_PROC;
                request.ProcId = ProcDefine.PARKING_SHIJISHO;

                //ProcTypeを分けている
                if (type == ShijishoCommonFunc.SAVE_TYPE.CHECKIN)
                {
                    // ProcType SAVE is sent only for CHECKIN. Every other type, PREVIEW included,
                    // sends SAVETEMP. ProcName is the label shown in the result messages.
                    request.ProcName = DmsLanguage.GetText(LabelId.Print); // 印刷
                    request.SetParams(
                         DrawingManagementParking.Const.ConstValueParking.ReqParams.ProcType.ToString(),
                         ShijishoCommonFunc.PROC_TYPE.SAVE.ToString());
                }
                else
                {
                    request.ProcName = DmsLanguage.GetText(LabelId.buttonTempsave); // 一時保存
                    request.SetParams(
                         DrawingManagementParking.Const.ConstValueParking.ReqParams.ProcType.ToString(),
                         ShijishoCommonFunc.PROC_TYPE.SAVETEMP.ToString());
                }
                request.SetParams(
                    ShijishoCommonFunc.REQ_SHIJI.ShijishoHeader.ToString(),
                    headerData);
                request.SetParams(
                    ShijishoCommonFunc.REQ_SHIJI.ShijishoMeisai.ToString(),
                    ShijishoMeisai);
                request.SetParams(
                    ShijishoCommonFunc.REQ_SHIJI.ShijishoAddedFiles.ToString(),
                    Con_AddedFiles.AllRows);
                request.SetParams(
                    ShijishoCommonFunc.REQ_SHIJI.DATA_KBN,
                    this.DataKbn);
                Task<bool> retResult = tmpFileList.Count > 0 ?
                            request.FileuploadAsync(tmpFileList, false) :
                            request.DoPostAsync(false);
                
                // Reading Result blocks the calling thread until the upload or post finishes.
                if (retResult.Result)
                {
                    if (type == ShijishoCommonFunc.SAVE_TYPE.CHECKIN)
                    {
                        // Error records are read only on check-in. Any returned record is shown in
                        // the bulk error dialog and makes the save return false.
                        List<DmsRecordFile> records2 = request.DeserializeObject<List<DmsRecordFile>>(ConstValueParking.ReqParams.ErrorRecords);
                        if (records2 != null && records2.Count > 0)
                        {
                            DMSMessageBox.ShowProccessErrorBulk(request.ProcName, records2);
                            return false;
                        }
                    }

                    // A message id in the response is shown and treated as failure, even though
                    // the request itself succeeded.
                    if (!string.IsNullOrWhiteSpace(request.ResMessageId))
                    {
                        DMSMessageBox.ShowMessage(request.ResMessageId, request.ResMessageArgs);
                        return false;
                    }

                    if (isShowMessage)
                    {
                        DMSMessageBox.ShowMessage("I0001", request.ProcName);
                    }
                    // isUpdated is set only after every response check has passed.
                    this.isUpdated = true;
                }

                // The transport result is returned as-is, so a failed request returns false with
                // no message from this method.
                return retResult.Result;
            }
        }

        /// <summary>
        /// コピー依頼ボタン押下時処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Btn_CopyRequest_Click(object sender, EventArgs e)
        {
            try
            {
                bool isExistCopyRequestForm = false;
                // The parent is Owner when set and OwnerForm otherwise. Every copy-request child
                // window of the three listed types that is not disposed is brought to the front.
                foreach (DmsBaseForm childForm in ((DmsBaseForm)this.Owner ?? this.OwnerForm).ChildWindows)
                {
                    if ((childForm is GP0003_CopyRequest
                        || childForm is G8002PA_CopyRequest_N
                        || childForm is G8002PR_CopyRequest_N) && !childForm.IsDisposed)
                    {
                        isExistCopyRequestForm = true;
                        DrawingManagement.Common.DmsCommand.ActivateForm(childForm);
                    }
                }

                // A new copy-request form opens only when none is already open.
                if (!isExistCopyRequestForm)
                {
                    int haifuCount = 0;
                    // The count adds boxes Txt_Haifu2 to Txt_Haifu9. For example, "3", "", "x" and
                    // "2" with the rest empty give 5.
                    haifuCount = haifuCount + getHaifuCnt(Txt_Haifu2);
                    haifuCount = haifuCount + getHaifuCnt(Txt_Haifu3);
                    haifuCount = haifuCount + getHaifuCnt(Txt_Haifu4);
                    haifuCount = haifuCount + getHaifuCnt(Txt_Haifu5);
                    haifuCount = haifuCount + getHaifuCnt(Txt_Haifu6);
                    haifuCount = haifuCount + getHaifuCnt(Txt_Haifu7);
                    haifuCount = haifuCount + getHaifuCnt(Txt_Haifu8);
                    haifuCount = haifuCount + getHaifuCnt(Txt_Haifu9);
                    G8002PR_CopyRequest_N frm = new G8002PR_CopyRequest_N(this.recordIdShijishoHeader,
                                                                      "A",
                                                                      this.Txt_Sakuban.Text,
                                                                      this.Cmb_SeihinKbn.Text,
                                                                      haifuCount
                                                                      );
                    // The new form is shown under the same parent that was searched above.
                    frm.ShowForm((DmsBaseForm)this.Owner ?? this.OwnerForm, false);
                }


                // This form closes in both cases, whether an existing window was activated or a
                // new one opened.
                this.Close();
            }
            catch (Exception ex)
            {
                // Errors here are shown through ShowException rather than sent with
                // DmsSendException.
                base.ShowException(ex);
            }
        }

        /// <summary>
        /// 配布枚数TextBoxから配布の枚数を返す
        /// </summary>
        /// <param name="con"></param>
        /// <returns></returns>
        private int getHaifuCnt(DmsTextBox con)
        {
            int haifuCnt;
            // When TryParse fails (empty, not numeric or out of range), haifuCnt is 0, so such a
            // box adds nothing to the total.
            int.TryParse(con.Text, out haifuCnt);
            return haifuCnt;
        }

        /// <summary>
        /// Starts CSV output through fnc.OutputCSV and sends any exception to DmsSendException with
        /// the user id and form name.
        /// </summary>
        private async void Btn_OutputCsv_Click(object sender, EventArgs e)
        {
            try
            {
                fnc.OutputCSV();
            }
            catch (Exception ex)
            {
                await DrawingManagementCommon.Error.DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, this.Name);
            }
        }
        /// <summary>
        /// Imports CSV through fnc.ImportCSV with listConfAry. The finally block sets the cursor
        /// back to default whether or not the import throws.
        /// </summary>
        private async void Btn_ImportCSV_Click(object sender, EventArgs e)
        {
            try
            {
                fnc.ImportCSV(listConfAry);
            }
            catch (Exception ex)
            {
                await DrawingManagementCommon.Error.DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, this.Name);
            }
            finally
            {
                //アイコンを戻す
                Cursor.Current = Cursors.Default;
            }
        }
        /// <summary>
        /// Delegates the check to fnc.IsUchisuu unchanged.
        /// </summary>
        private bool IsUchisuu(string number)
        {
            return fnc.IsUchisuu(number);
        }
        /// <summary>
        /// Delegates to fnc. The validators and ValidateSuryo pass isCheckUchisuu as true, while
        /// the default is false.
        /// </summary>
        private String InspectionNumberFormat(string number, bool isCheckUchisuu = false)
        {
            return fnc.InspectionNumberFormat(number, isCheckUchisuu);
        }
        /// <summary>
        /// 行が空かどうか
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        private bool IsEmpty(DataRow row)
        {
            // Only string values are checked, so DBNull, numbers and other types never make a row
            // non-empty. A row holding only an int 5 and DBNull elsewhere counts as empty.
            for (int i = 0; i < row.Table.Columns.Count; i++)
            {
                if (row[i] is string && !string.IsNullOrEmpty((string)row[i]))
                {
                    return false;
                }
            }

            return true;
        }
    }
}
