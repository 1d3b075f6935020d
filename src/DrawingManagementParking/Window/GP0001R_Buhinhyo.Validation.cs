/*
 * Checks the values on the GP0001R_Buhinhyo form after an import and handles its file uploads.
 * validateImport first clears earlier error colours and the status text. It then walks the header
 * text boxes, every row of Spr_Kaitei, the Txt_WorkA to Txt_WorkZ boxes and every row of
 * Spr_Result, tidying cell text and painting each bad cell or box with
 * DmsConstColor.ERROR_BACK_COLOR. The length, integer, character-class and required helpers share
 * one pattern: they mark the error colour and throw a LogicException carrying a message id only
 * when isMessage is true, and every call in validateImport passes false. uploadFile and
 * uploadPdfFile send a local file to the server through DmsWebRequest and report success as a
 * bool.
 */
using DrawingManagementCommon;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Message;
using DrawingManagementCommon.Trans;
using DrawingManagementCommon.Utility;
using FarPoint.Win.Spread;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Stec.Common;
using Stec.Common.Exception;
using System.Linq.Expressions;
using System.Net.Http;
using DrawingManagementCommon.Lang;
using DrawingManagementCommon.Files;

namespace DrawingManagementParking.Window
{
    public partial class GP0001R_Buhinhyo : DmsBaseForm
    {
        /// <summary>
        /// Runs the whole import check in a fixed order: reset, header boxes, Spr_Kaitei rows, work
        /// boxes, Txt_Kiji, then Spr_Result rows. Because every shown check here is called with
        /// isMessage false, problems are only recorded as background colours and a normal finish
        /// returns true. Callers must read the colours to learn whether anything failed. Cell text
        /// is also rewritten in place (trimmed, line breaks replaced, dates reformatted), so the
        /// sheets change even when every value is valid.
        /// </summary>
        private bool validateImport() 
        {
            // Must come first, or colours left by an earlier run would remain beside the new
            // results and look like current errors.
            resetErrorColor();
            resetStatusTxt();

            // 作成者名称			指示書.作成者名称	文字
            ValidateLength(DmsLanguage.GetText(LabelId.LBL_EP0700), Txt_DraftingName, 80, false);
            // Shared out-parameter for every date parse below; only the last successful parse is
            // ever read, right after it succeeds.
            DateTime textToDate;

            // 作成年月日		指示書.作成年月日	数字（日付型）
            if (!string.IsNullOrWhiteSpace(Txt_DraftingDate.Text))
            {
                // DateTime.TryParse uses the current culture. A text that fails is only coloured
                // and left unchanged, unlike the revision dates below, which are rewritten.
                if (!DateTime.TryParse(Txt_DraftingDate.Text, out textToDate))
                {
                    Txt_DraftingDate.BackColor = DmsConstColor.ERROR_BACK_COLOR;
                }
            }


            // 品名				指示書.品名	文字
            if (string.IsNullOrWhiteSpace(Txt_Hinmei.Text))
            {
                // An empty or whitespace-only Txt_Hinmei is an error on its own; the 80-byte
                // length check runs only when there is text.
                Txt_Hinmei.BackColor = DmsConstColor.ERROR_BACK_COLOR;
            }
            else
            {
                ValidateLength(DmsLanguage.GetText(LabelId.LBL_EP0436), Txt_Hinmei, 80, false);
            }

            // 型式				指示書.型式	文字
            ValidateLength(DmsLanguage.GetText(LabelId.LBL_EP0452), Txt_Katashiki, 80, false);

            #region 改訂
            // 改訂
            var wkSheet = Spr_Kaitei.ActiveSheet;
            // Each Spr_Kaitei row is cleaned before it is checked, so the checks below see text
            // whose line breaks are replaced and whose trailing spaces are trimmed.
            for (int rowIdx = 0; rowIdx < wkSheet.Rows.Count; rowIdx++)
            {
                // 改行コード削除
                removeLineCodes(rowIdx, wkSheet, false);
                // Runs after removeLineCodes, so a row whose cells held only spaces or line breaks
                // has already been emptied and is skipped here.
                if (isBlankKaitei(rowIdx))
                {
                    // 空行はスキップ
                    continue;
                }
                // 改訂記号	指示書.改訂記号	文字
                validateSpreadLength(wkSheet, rowIdx, colIdx_Kaitei_kaitei_Kigou, DmsLanguage.GetText(LabelId.LBL_EP0581), 5, false);

                // 改訂記号が設定された値か
                string kaiteiKigo = wkSheet.Cells[rowIdx, colIdx_Kaitei_kaitei_Kigou].Text;
                // A revision symbol that isKaiteiKigo rejects is coloured in addition to any
                // length error on the same cell; both checks always run.
                if (!isKaiteiKigo(kaiteiKigo, false))
                {
                    wkSheet.Cells[rowIdx, colIdx_Kaitei_kaitei_Kigou].BackColor = DmsConstColor.ERROR_BACK_COLOR;
                }

                // 履歴	指示書.改訂整備履歴	文字
                validateSpreadLength(wkSheet, rowIdx, colIdx_Kaitei_Raireki, DmsLanguage.GetText(LabelId.LBL_EP0580), 540, false);

                // 指示書	指示書.改訂整備指示書No	文字
                validateSpreadLength(wkSheet, rowIdx, colIdx_Kaitei_Shijisho, DmsLanguage.GetText(LabelId.LBL_EP0551), 30, false);

                // 実施部署	指示書.改訂整備実施部署	文字
                validateSpreadLength(wkSheet, rowIdx, colIdx_Kaitei_Jisshi, DmsLanguage.GetText(LabelId.LBL_EP0552), 20, false);

                // 日付	指示書.改訂整備年月日	数字（日付型）
                if (!string.IsNullOrWhiteSpace(wkSheet.Cells[rowIdx, colIdx_Kaitei_Date].Text))
                {
                    // An unparsable date is only coloured and keeps its original text.
                    if (!DateTime.TryParse(wkSheet.Cells[rowIdx, colIdx_Kaitei_Date].Text, out textToDate))
                    {
                        wkSheet.Cells[rowIdx, colIdx_Kaitei_Date].BackColor = DmsConstColor.ERROR_BACK_COLOR;
                    }
                    else
                    {
                        // A parsable date is rewritten in one fixed pattern. In a .NET custom
                        // format "/" is the culture's date separator, so the separator shown
                        // follows the current culture.
                        wkSheet.Cells[rowIdx, colIdx_Kaitei_Date].Text = textToDate.ToString("yyyy/MM/dd");
                    }
                }

                // NAME　	指示書.改訂整備実施者名称	文字
                validateSpreadLength(wkSheet, rowIdx, colIdx_Kaitei_Name, DmsLanguage.GetText(LabelId.LBL_EP0554), 80, false);

                // 措置	指示書.改訂措置	文字
                validateSpreadLength(wkSheet, rowIdx, colIdx_Kaitei_Status, DmsLanguage.GetText(LabelId.LBL_EP0556), 200, false);
            }
            #endregion

            // 作業	工程表.A～Z			文字
            ValidateSagyo(Txt_WorkA, "A", false);
            // Each call labels its box with the LBL_EP0434 text followed by the letter, and checks
            // it against a 90-byte limit.
            ValidateSagyo(Txt_WorkB, "B", false);
            ValidateSagyo(Txt_WorkC, "C", false);
            ValidateSagyo(Txt_WorkD, "D", false);
            ValidateSagyo(Txt_WorkE, "E", false);
            ValidateSagyo(Txt_WorkF, "F", false);
            ValidateSagyo(Txt_WorkG, "G", false);
            ValidateSagyo(Txt_WorkH, "H", false);
            ValidateSagyo(Txt_WorkI, "I", false);
            ValidateSagyo(Txt_WorkJ, "J", false);
            ValidateSagyo(Txt_WorkK, "K", false);
            ValidateSagyo(Txt_WorkL, "L", false);
            ValidateSagyo(Txt_WorkM, "M", false);
            ValidateSagyo(Txt_WorkN, "N", false);
            ValidateSagyo(Txt_WorkO, "O", false);
            ValidateSagyo(Txt_WorkP, "P", false);
            ValidateSagyo(Txt_WorkQ, "Q", false);
            ValidateSagyo(Txt_WorkR, "R", false);
            ValidateSagyo(Txt_WorkS, "S", false);
            ValidateSagyo(Txt_WorkT, "T", false);
            ValidateSagyo(Txt_WorkU, "U", false);
            ValidateSagyo(Txt_WorkV, "V", false);
            ValidateSagyo(Txt_WorkW, "W", false);
            ValidateSagyo(Txt_WorkX, "X", false);
            ValidateSagyo(Txt_WorkY, "Y", false);
            ValidateSagyo(Txt_WorkZ, "Z", false);

            // 記事	工程表.記事	文字
            ValidateLength(DmsLanguage.GetText(LabelId.LBL_EP0557), Txt_Kiji, 540, false);

            #region VALIDATE

            // Holds one "Zuban Sagyo" key for every normal Spr_Result row with a non-blank Zuban,
            // duplicates included, in row order.
            var dupCheck = new List<string>();

            // wkSheet is reused; from here on it refers to Spr_Result, not Spr_Kaitei.
            wkSheet = Spr_Result.ActiveSheet;


            // Receives each key from dupCheck that appears on more than one row, added once
            // however many times it repeats.
            var dupSagyoList = new List<string>();
            // 改行コード削除
            for (int rowIdx = 0; rowIdx < wkSheet.Rows.Count; rowIdx++)
            {
                //確認印は処理しない
                if (isGroupHeader(rowIdx)) continue;

                // 改行コード削除
                removeLineCodes(rowIdx, wkSheet, true);

                // Group-header rows are skipped before this point and never cleaned. Every other
                // row is cleaned by removeLineCodes first, so this blank test sees the tidied
                // text.
                if (isBlankMeisai(rowIdx))
                {
                    // 空行はスキップ
                    continue;
                }

                //行番号
                validateSpreadLength(wkSheet, rowIdx, colIdx_KOBAN, DmsLanguage.GetText(LabelId.LBL_EP0515), 3, false);

                // "行番号が整数か"
                if (!string.IsNullOrWhiteSpace(wkSheet.Cells[rowIdx, colIdx_KOBAN].Text))
                {
                    // Checked only when the cell is non-blank. A three-byte limit plus an integer
                    // parse means values such as "12" pass, while "1.5" or "abc" are coloured.
                    if (!Stec.Common.Utility.NumberUtility.IsIntParse(wkSheet.Cells[rowIdx, colIdx_KOBAN].Text))
                    {
                        wkSheet.Cells[rowIdx, colIdx_KOBAN].BackColor = DmsConstColor.ERROR_BACK_COLOR;
                    }
                }

                // 工程記号
                wkSheet.Cells[rowIdx, colIdx_KAITEI_KIGO].Text = makeKaiteiKigoString(wkSheet.Cells[rowIdx, colIdx_KAITEI_KIGO].Text);

                // 工程記号MAXバイト数: 8 --> 15
                // 改訂記号
                validateSpreadLength(wkSheet, rowIdx, colIdx_KAITEI_KIGO, DmsLanguage.GetText(LabelId.LBL_EP0206), 15, false);

                // A～N の何か一つは入力されている想定
                bool isWorkNumberNothing = false;
                // Walks workList.Count columns leftwards, ending at colIdx_A. For example, with
                // colIdx_A = 20 and four entries it visits columns 20, 19, 18 and 17.
                for (var i = colIdx_A; i > colIdx_A - workList.Count; i--)
                {
                    var kosuuStr = wkSheet.Cells[rowIdx, i].Text;
                    if (!string.IsNullOrWhiteSpace(kosuuStr))
                    {
                        // Despite its name, the flag becomes true once any work column in the row
                        // holds text. Normal rows with the flag still false get the whole
                        // work-column range coloured.
                        isWorkNumberNothing = true;

                        // 工数数値チェック
                        var chkStr = kosuuStr;
                        // 先頭は「(」かつ終わりが「)」であれば
                        if (kosuuStr.StartsWith("(") && kosuuStr.EndsWith(")"))
                        {
                            // 一文字目と最後の文字を除く
                            chkStr = kosuuStr.Substring(1, kosuuStr.Length - 2);
                        }
                        // 先頭が「-」であれば
                        else if (kosuuStr.StartsWith("-"))
                        {
                            // 一文字目を除く
                            chkStr = kosuuStr.Substring(1, kosuuStr.Length - 1);
                        }

                        // 数値かどうか
                        foreach (char t in chkStr)
                        {
                            // Only ASCII 0 to 9 pass; the first other character colours the cell
                            // and stops the scan. A wrapping pair of parentheses or one leading
                            // minus was stripped above, so "(12)" and "-5" pass, while "-(3)", "
                            // 5" or a full-width digit fail. "()" and "-" leave an empty string
                            // and pass.
                            if (t < '0' || t > '9')
                            {
                                wkSheet.Cells[rowIdx, i].BackColor = DmsConstColor.ERROR_BACK_COLOR;
                                break;
                            }
                        }

                        // バイト数は3で十分かなと
                        int length = StringUtility.GetByteCount(chkStr);
                        // Measured on the stripped text, so "(123)" passes but "-1234" fails.
                        if (length > 3)
                        {
                            wkSheet.Cells[rowIdx, i].BackColor = DmsConstColor.ERROR_BACK_COLOR;
                        }
                    }

                }
                // delta_no
                validateSpreadLength(wkSheet, rowIdx, colIdx_DELTA_NO, DmsLanguage.GetText(listConfAry[colIdx_DELTA_NO,0]), 5, false);
                // The label comes from the first entry of listConfAry for the column. An empty
                // cell skips the integer test inside ValidateInteger.
                ValidateInteger(wkSheet, rowIdx, colIdx_DELTA_NO, DmsLanguage.GetText(listConfAry[colIdx_DELTA_NO, 0]), false);

                // 通常行
                if (wkSheet.Cells[rowIdx, colIdx_MEISAI_STATUS].Text.Equals("0"))
                {

                    // A～N が一つも設定されていない
                    if (!isWorkNumberNothing)
                    {
                        // A～N
                        wkSheet.Cells[rowIdx, colIdx_A - workList.Count + 1, rowIdx, colIdx_A].BackColor = DmsConstColor.ERROR_BACK_COLOR;
                    }

                    // 工程記号
                    if (!isKaiteiKigo(wkSheet.Cells[rowIdx, colIdx_KAITEI_KIGO].Text, true))
                    {
                        wkSheet.Cells[rowIdx, colIdx_KAITEI_KIGO].BackColor = DmsConstColor.ERROR_BACK_COLOR;
                    }

                    // 表示記号	工程表.工事区分	文字
                    validateSpreadLength(wkSheet, rowIdx, colIdx_KOJI_KBN, DmsLanguage.GetText(listConfAry[colIdx_KOJI_KBN, 0]), 20, false);

                    // 図番	工程表.図番	文字
                    validateSpreadLength(wkSheet, rowIdx, colIdx_Zuban, DmsLanguage.GetText(listConfAry[colIdx_Zuban, 0]), 20, false);
                    // Only normal rows (MEISAI_STATUS "0") get this half-width check on Zuban; the
                    // other branch checks Zuban's length alone.
                    validateSpreadHalfAlphaNumberKigou(wkSheet, rowIdx, colIdx_Zuban, DmsLanguage.GetText(listConfAry[colIdx_Zuban, 0]), false);

                    // 作業: タスク順
                    validateSpreadLength(wkSheet, rowIdx, colIdx_SAGYO, DmsLanguage.GetText(listConfAry[colIdx_SAGYO, 0]), 1, false);
                    // This pattern is not anchored: it matches when any character is A to Z or a
                    // hyphen. So "a" is coloured here, but "aB" passes this test and is only
                    // caught by validateSpreadAlpha's anchored pattern.
                    if (!string.IsNullOrEmpty(wkSheet.Cells[rowIdx, colIdx_SAGYO].Text))
                    {
                        // 作業がアルファベットであること
                        if (!Regex.IsMatch(wkSheet.Cells[rowIdx, colIdx_SAGYO].Text, @"[A-Z\-]"))
                        {
                            wkSheet.Cells[rowIdx, colIdx_SAGYO].BackColor = DmsConstColor.ERROR_BACK_COLOR;
                        }
                    }
                    // An empty cell returns early inside validateSpreadAlpha, so a normal row may
                    // leave Sagyo blank.
                    validateSpreadAlpha(wkSheet, rowIdx, colIdx_SAGYO, DmsLanguage.GetText(listConfAry[colIdx_SAGYO, 0]), false);

                    // 部品名1	部品名			文字	全角80以内
                    validateSpreadLength(wkSheet, rowIdx, colIdx_BUHIN, DmsLanguage.GetText(listConfAry[colIdx_BUHIN, 0]), 160, false);

                    // 材質1	材質			文字	全角30文字以内
                    validateSpreadLength(wkSheet, rowIdx, colIdx_ZAISHITSU, DmsLanguage.GetText(listConfAry[colIdx_ZAISHITSU, 0]), 60, false);

                    // 寸法大きさ他	素材寸法			文字	全角60文字以内
                    validateSpreadLength(wkSheet, rowIdx, colIdx_SOZAI_SUNPOU, DmsLanguage.GetText(listConfAry[colIdx_SOZAI_SUNPOU, 0]), 120, false);

                    // 備考1	備考１			文字	全角128文字以内
                    validateSpreadLength(wkSheet, rowIdx, colIdx_BIKOU, DmsLanguage.GetText(listConfAry[colIdx_BIKOU, 0]), 256, false);

                    //図番作業が重複していない
                    if (!string.IsNullOrWhiteSpace(wkSheet.Cells[rowIdx, colIdx_Zuban].Text))
                    {
                        // The key joins Zuban and Sagyo with one space. A blank Sagyo still forms
                        // a key such as "X1 ", so two rows with Zuban "X1" and no Sagyo count as a
                        // duplicate.
                        string check = wkSheet.Cells[rowIdx, colIdx_Zuban].Text + " " + wkSheet.Cells[rowIdx, colIdx_SAGYO].Text;
                        // チェック用リストに含まれる場合
                        if (dupCheck.Contains(check))
                        {
                            // Keeps dupSagyoList free of repeats. A key seen three times is added
                            // once, on its second sighting.
                            if (!dupSagyoList.Contains(check))
                            {
                                dupSagyoList.Add(check);
                            }
                        }
                        dupCheck.Add(check);
                    }
                }
                // 罫線行
                else
                {
                    // 表示記号	工程表.工事区分	文字
                    validateSpreadLength(wkSheet, rowIdx, colIdx_KOJI_KBN, DmsLanguage.GetText(listConfAry[colIdx_KOJI_KBN, 0]), 20, false);

                    // 図番	工程表.図番	文字
                    validateSpreadLength(wkSheet, rowIdx, colIdx_Zuban, DmsLanguage.GetText(listConfAry[colIdx_Zuban, 0]), 20, false);

                    // 作業	工程表.作業	文字
                    validateSpreadLength(wkSheet, rowIdx, colIdx_SAGYO, DmsLanguage.GetText(listConfAry[colIdx_SAGYO, 0]), 1, false);

                    // 部品名1	部品名			文字	全角80以内
                    validateSpreadLength(wkSheet, rowIdx, colIdx_BUHIN, DmsLanguage.GetText(listConfAry[colIdx_BUHIN, 0]), 160, false);

                    // 材質1	材質			文字	全角30文字以内
                    validateSpreadLength(wkSheet, rowIdx, colIdx_ZAISHITSU, DmsLanguage.GetText(listConfAry[colIdx_ZAISHITSU, 0]), 60, false);

                    // 寸法大きさ他	素材寸法			文字	全角60文字以内
                    validateSpreadLength(wkSheet, rowIdx, colIdx_SOZAI_SUNPOU, DmsLanguage.GetText(listConfAry[colIdx_SOZAI_SUNPOU, 0]), 120, false);

                    // 備考1	備考１			文字	全角128文字以内
                    validateSpreadLength(wkSheet, rowIdx, colIdx_BIKOU, DmsLanguage.GetText(listConfAry[colIdx_BIKOU, 0]), 256, false);

                    // 工程記号
                    if (!isKaiteiKigo(wkSheet.Cells[rowIdx, colIdx_KAITEI_KIGO].Text, true))
                    {
                        // Rows whose MEISAI_STATUS is not "0" get only the length checks and the
                        // symbol check. There is no required work value, no half-width or A to Z
                        // check, and no duplicate key.
                        wkSheet.Cells[rowIdx, colIdx_KAITEI_KIGO].BackColor = DmsConstColor.ERROR_BACK_COLOR;
                    }
                }

                //図番作業がデータベースに登録されているかどうか
                checkZuban(rowIdx);
            }
            #endregion

            // Reached whenever nothing above threw; validation results live only in the colours
            // and rewritten cell texts.
            return true;
        }


        /// <summary>
        /// Normalises one row of either sheet. Whitespace-only cells become empty. Other cells go
        /// through replaceLineBreak with a space, except column colIdx_BIKOU, which keeps its line
        /// breaks. Every cell loses trailing whitespace, and Zuban on the Spr_Result sheet loses
        /// leading whitespace too. For example, "AB" followed by a line break and "C " is passed to
        /// replaceLineBreak and then trimmed at the end.
        /// </summary>
        private void removeLineCodes(int rowIdx, SheetView wkSheet, bool isWorkMeisai)
        {
            for (var j = 0; j < wkSheet.Columns.Count; j++)
            {
                // On the Spr_Kaitei sheet the colIdx_Kaitei_Name column is left completely
                // untouched, including its line breaks and trailing spaces.
                if (!isWorkMeisai && j == colIdx_Kaitei_Name)
                {
                    // 改訂の実施者名称はスキップ
                    continue;
                }
                var cellText = wkSheet.Cells[rowIdx, j].Text;
                if (string.IsNullOrWhiteSpace(cellText))
                {
                    // Turns texts made only of spaces or line breaks into an empty string, so
                    // blank-row tests see a truly empty cell.
                    cellText = string.Empty;
                }
                else
                {
                    // 備考１の場合は改行コードを削除しない
                    if (j != colIdx_BIKOU)
                    {
                        // The colIdx_BIKOU comparison uses only the column index, so it applies to
                        // whichever sheet is passed in.
                        cellText = replaceLineBreak(cellText, " ");
                    }
                }

                // 図番の場合は末尾に加えて先頭も削除
                if (isWorkMeisai && j == colIdx_Zuban)
                {
                    // Leading spaces on Zuban are removed so that the half-width check, the
                    // duplicate key and checkZuban all see the bare value.
                    wkSheet.Cells[rowIdx, j].Text = cellText.Trim();
                }
                else
                {
                    wkSheet.Cells[rowIdx, j].Text = cellText.TrimEnd();
                }
            }

        }

        /// <summary>
        /// Adds the letter to the shared work label, so an error message can name the box, and
        /// checks it against a 90-byte limit. Unlike the calls in validateImport, the default
        /// isMessage is true.
        /// </summary>
        private void ValidateSagyo(DmsTextBox txtSagyo, string sagyo, bool isMessage = true)
        {
            ValidateLength(DmsLanguage.GetText(LabelId.LBL_EP0434) + sagyo, txtSagyo, 90, isMessage);
        }

        /// <summary>
        /// Returns true when Zuban or Sagyo is empty, or when some work column parses as a positive
        /// integer. For example, "(2)" is stripped to "2" and counts, while "0" and "-3" do not. A
        /// row with both fields filled and no positive count returns false.
        /// </summary>
        private bool ValidateSuryo(SheetView wkSheet, int rowIdx)
        {
            var zuban = wkSheet.Cells[rowIdx, colIdx_Zuban].Text;
            if (string.IsNullOrEmpty(zuban)) return true;

            var sagyou = wkSheet.Cells[rowIdx, colIdx_SAGYO].Text;
            if (string.IsNullOrEmpty(sagyou)) return true;

            //工数に設定値はあるか

            for (var i = colIdx_A; i > colIdx_A - workList.Count; i--)
            {
                var kosuuStr = wkSheet.Cells[rowIdx, i].Text;
                if (string.IsNullOrEmpty(kosuuStr))
                {
                    continue;
                }

                // Only a wrapping pair of parentheses is removed here; a leading minus stays, so
                // Int32.TryParse yields a negative number that the next test rejects.
                if (kosuuStr.StartsWith("(") && kosuuStr.EndsWith(")"))
                {
                    // 一文字目と最後の文字を除く
                    kosuuStr = kosuuStr.Substring(1, kosuuStr.Length - 2);
                }
                int suryo;
                if (Int32.TryParse(kosuuStr, out suryo))
                {
                    if (suryo > 0)
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Clears the error look on every input that validateImport can colour, so each validation
        /// run starts from a clean form.
        /// </summary>
        private void resetErrorColor()
        {
            Cmb_Seihin.ResetErrorColor();
            Cmb_Bunsho.ResetErrorColor();
            Txt_Hinmei.ResetErrorColor();
            Txt_Katashiki.ResetErrorColor();
            Txt_DraftingName.ResetErrorColor();
            Txt_DraftingDate.ResetErrorColor();
            Txt_Kiji.ResetErrorColor();

            foreach (Control control in Lay_Work.Controls)
            {
                foreach (var sagyoText in control.Controls)
                {
                    // Looks exactly two levels below Lay_Work. The exact type is compared, so a
                    // control that derives from DmsTextBox is not reset.
                    if (sagyoText.GetType().Equals(typeof(DmsTextBox)))
                        ((DmsTextBox)sagyoText).ResetErrorColor();
                }
            }

            // Resets every cell of Spr_Kaitei and Spr_Result, including empty and header rows,
            // because the validation loops colour individual cells and whole ranges.
            var wkSheet = Spr_Kaitei.ActiveSheet;
            for (int rowIdx = 0; rowIdx < wkSheet.Rows.Count; rowIdx++)
            {
                for (int colIdx = 0; colIdx < wkSheet.Columns.Count; colIdx++)
                {
                    wkSheet.Cells[rowIdx, colIdx].ResetBackColor();
                }
            }

            wkSheet = Spr_Result.ActiveSheet;
            for (int rowIdx = 0; rowIdx < wkSheet.Rows.Count; rowIdx++)
            {
                for (int colIdx = 0; colIdx < wkSheet.Columns.Count; colIdx++)
                {
                    wkSheet.Cells[rowIdx, colIdx].ResetBackColor();
                }
            }
        }
        /// <summary>
        /// Empties the status text so messages from an earlier run do not remain visible beside the
        /// new colours.
        /// </summary>
        private void resetStatusTxt()
        {
            StatusMessage = string.Empty;
        }
        /// <summary>
        /// 入力文字数チェック
        /// </summary>
        /// <param name="itemName">項目名</param>
        /// <param name="control">入力文字数チェック対象の入力項目</param>
        /// <param name="length">入力文字数上限値</param>
        /// <param name="isMessage">タスクバーへのエラーメッセージ出力の要否</param>
        private static void ValidateLength(string itemName, object control, int length, bool isMessage = true)
        {
            // Any control that is null or not a DmsTextBox is ignored silently; nothing is checked
            // or coloured.
            var controlText = string.Empty;
            if (control != null)
            {
                if (control is DmsTextBox)

                {
                    controlText = ((DmsTextBox)control).Text;
                    // The limit is in bytes as counted by StringUtility.GetByteCount, not in
                    // characters. A text exactly at the limit passes.
                    if (StringUtility.GetByteCount(controlText) > length)
                    {
                        ((DmsTextBox)control).SetErrorColor();
                        if (isMessage)
                        {
                            ((DmsTextBox)control).Focus();
                            var wk_msgId = "E0004";
                            // The message arguments are the label, the limit and the measured byte
                            // count. For example, 81 bytes against 80 gives { label, "80", "81" }.
                            var wk_msgArgs = new[] { itemName, length.ToString(), StringUtility.GetByteCount(controlText).ToString() };
                            throw new LogicException(wk_msgId, wk_msgArgs);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 必須・選択チェック
        /// </summary>
        /// <param name="itemName">項目名</param>
        /// <param name="control">必須チェック対象の入力項目</param>
        /// <param name="isMessage">タスクバーへのエラーメッセージ出力の要否</param>
        private static void ValidateRequiredSelected(string itemName, object control, bool isMessage = true)
        {
            var controlText = string.Empty;
            if (control != null)
            {
                // Only DmsComboBox controls are checked; the selected value is turned into a
                // string and blank or whitespace counts as not chosen.
                if (control is DmsComboBox)
                {
                    controlText = ((DmsComboBox)control).SelectedValue.ToString();
                    if (string.IsNullOrWhiteSpace(controlText))
                    {
                        ((DmsComboBox)control).SetErrorColor();
                        if (isMessage)
                        {
                            ((DmsComboBox)control).Focus();
                            // Thrown only when isMessage is true, after focusing the combo box so
                            // the user lands on it.
                            var wk_msgId = "E0002";
                            var wk_msgArgs = new[] { itemName };
                            throw new LogicException(wk_msgId, wk_msgArgs);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// 必須チェック
        /// </summary>
        /// <param name="itemName">項目名</param>
        /// <param name="control">必須チェック対象の入力項目</param>
        /// <param name="isMessage">タスクバーへのエラーメッセージ出力の要否</param>
        private static void ValidateRequired(string itemName, object control, bool isMessage = true)
        {
            var controlText = string.Empty;
            if (control != null)
            {
                // Only DmsTextBox controls are checked; whitespace-only text counts as empty.
                if (control is DmsTextBox)
                {
                    controlText = ((DmsTextBox)control).Text;
                    if (string.IsNullOrWhiteSpace(controlText))
                    {
                        ((DmsTextBox)control).SetErrorColor();
                        if (isMessage)
                        {
                            ((DmsTextBox)control).Focus();
                            var wk_msgId = "E0001";
                            var wk_msgArgs = new[] { itemName };
                            throw new LogicException(wk_msgId, wk_msgArgs);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 入力文字数チェック
        /// </summary>
        /// <param name="wkSheet">対象シート</param>
        /// <param name="rowIdx">行</param>
        /// <param name="colIdx">列</param>
        /// <param name="itemName">項目名</param>
        /// <param name="maxLength">入力文字数上限値</param>
        /// <param name="isMessage">タスクバーへのエラーメッセージ出力の要否</param>
        private void validateSpreadLength(SheetView wkSheet, int rowIdx, int colIdx, string itemName, int maxLength, bool isMessage = true)
        {
            // Reads the cell's displayed Text and compares its byte count, not its character
            // count, with maxLength.
            var chkStr = wkSheet.Cells[rowIdx, colIdx].Text;
            int length = StringUtility.GetByteCount(chkStr);
            if (length > maxLength)
            {
                wkSheet.Cells[rowIdx, colIdx].BackColor = DmsConstColor.ERROR_BACK_COLOR;
                if (isMessage)
                {
                    // Before throwing, the bad cell is made active and scrolled to the centre of
                    // the spread so the user can see it.
                    wkSheet.SetActiveCell(rowIdx, colIdx);
                    wkSheet.FpSpread.ShowActiveCell(VerticalPosition.Center, HorizontalPosition.Center);
                    var wk_msgId = "E0004";
                    var wk_msgArgs = new[] { itemName, maxLength.ToString(), length.ToString() };
                    throw new LogicException(wk_msgId, wk_msgArgs);
                }
            }
        }

        /// <summary>
        /// 半角・英数字・半角記号チェック
        /// </summary>
        /// <param name="wkSheet">対象シート</param>
        /// <param name="rowIdx">行</param>
        /// <param name="colIdx">列</param>
        /// <param name="itemName">項目名</param>
        /// <param name="isMessage">タスクバーへのエラーメッセージ出力の要否</param>
        /// <param name="isAllowHalfKana">半角カナを許容するか</param>
        private void validateSpreadHalfAlphaNumberKigou(SheetView wkSheet, int rowIdx, int colIdx, string itemName, bool isMessage, bool isAllowHalfKana = false)
        {
            // Treats a text as half-width only when its byte count equals its character count; the
            // characters themselves are not inspected further.
            var chkString = wkSheet.Cells[rowIdx, colIdx].Text;

            // 半角チェック
            int length = StringUtility.GetByteCount(chkString);
            if (length != chkString.Length)
            {
                // 全角文字がある場合
                // 半角カナを許容している場合
                // 全角文字がある場合、半角カナのみかどうか
                if (!isAllowHalfKana || !checkHalfKatakanaOnly(chkString))
                {
                    // Coloured when some character counts as more than one byte, unless
                    // isAllowHalfKana is true and checkHalfKatakanaOnly accepts the whole text.
                    wkSheet.Cells[rowIdx, colIdx].BackColor = DmsConstColor.ERROR_BACK_COLOR;
                    if (isMessage)
                    {
                        wkSheet.SetActiveCell(rowIdx, colIdx);
                        wkSheet.FpSpread.ShowActiveCell(VerticalPosition.Center, HorizontalPosition.Center);
                        var wk_msgId = "E0065";
                        var wk_msgArgs = new[] { itemName };
                        throw new LogicException(wk_msgId, wk_msgArgs);
                    }
                }
            }
        }

        /// <summary>
        /// 整数チェック
        /// </summary>
        /// <param name="wkSheet">対象シート</param>
        /// <param name="rowIdx">行</param>
        /// <param name="colIdx">列</param>
        /// <param name="itemName">項目名</param>
        /// <param name="isMessage">タスクバーへのエラーメッセージ出力の要否</param>
        public static void ValidateInteger(SheetView wkSheet, int rowIdx, int colIdx, string itemName, bool isMessage = true)
        {
            // Uses IsNullOrEmpty, so only a truly empty cell is skipped; a cell holding only
            // spaces goes on to the integer parse.
            var controlText = wkSheet.Cells[rowIdx, colIdx].Text;
            if (!string.IsNullOrEmpty(controlText))
            {
                if (!Stec.Common.Utility.NumberUtility.IsIntParse(controlText))
                {
                    wkSheet.Cells[rowIdx, colIdx].BackColor = DmsConstColor.ERROR_BACK_COLOR;
                    if (isMessage)
                    {
                        var wk_msgId = "E0006";
                        var wk_msgArgs = new[] { itemName, controlText };
                        throw new LogicException(wk_msgId, wk_msgArgs);
                    }
                }
            }
        }

        /// <summary>
        /// 半角カナのみかどうかをチェック
        /// </summary>
        private bool checkHalfKatakanaOnly(string text)
        {
            bool isOk = false;

            // Accepts printable ASCII from '!' to '~', the half-width katakana range from ｦ to ﾟ,
            // and the space; an empty text matches.
            isOk = Stec.Common.Utility.StringUtility.IsMatch(text, @"^[!-~ｦ-ﾟ ]*$");

            return isOk;
        }

        /// <summary>
        /// A-Z, -のチェック
        /// </summary>
        /// <param name="itemName">項目名</param>
        private void validateSpreadAlpha(SheetView wkSheet, int rowIdx, int colIdx, string itemName, bool isMessage = true)
        {
            string chkString = wkSheet.Cells[rowIdx, colIdx].Text;
            // An empty cell is not an error; this compares with "" exactly, so a whitespace-only
            // cell is still tested.
            if (chkString.Equals("")) return;
            // Anchored, so every character must be an uppercase ASCII letter or a hyphen. "A" and
            // "-" pass; "a" or "A1" fail.
            if (!Stec.Common.Utility.StringUtility.IsMatch(chkString, @"^[A-Z-]+$"))
            {
                wkSheet.Cells[rowIdx, colIdx].BackColor = DmsConstColor.ERROR_BACK_COLOR;
                if (isMessage)
                {
                    wkSheet.SetActiveCell(rowIdx, colIdx);
                    wkSheet.FpSpread.ShowActiveCell(VerticalPosition.Center, HorizontalPosition.Center);
                    // Unlike the other helpers, this throws a message id with no arguments, so the
                    // message cannot name the item.
                    throw new LogicException("EP0038");
                }
            }
        }

        /// <summary>
        /// ファイルアップロード処理
        /// </summary>
        /// <returns></returns>
        private bool uploadFile(string filePath)
        {
            // 返却値
            var result = false;

            // One request object serves two calls in turn: a lookup for an existing file id, then
            // the upload itself. Both read the Task's Result, so the calling thread waits for each
            // call to finish.
            using (var dmsReq = new DmsWebRequest(this))
            {

                // 処理IDはメニュー参照用
                dmsReq.ProcId = ProcDefine.BUZAI_SANKO_KANRI;

                // WebAPI名
                dmsReq.WebAPI = WebAPIDefine.P0060_SELECT;

                // 取得対象のレコードID
                dmsReq.SetParams(TBW_RECORD.RECORD_ID.ToString(), receiveRecordId);
                // The lookup is tied to the record in receiveRecordId.
                dmsReq.SetParams(TBW_FILE.DOC_KIND_KBN.ToString(), "1");

                // ジャンプ用
                dmsReq.SetParams(SEARCH_REQ_PARAMS.ProcType.ToString(), "FILEID");

                // 結果取得
                var getJsonResult = dmsReq.DoPostAsync(true);

                var fileId = "";
                // When the lookup call fails, or its message id does not allow the process to
                // continue, the form is closed and false is returned before anything is uploaded.
                if (getJsonResult.Result)
                {
                    // 処理状況にあったメッセージを表示し処理終了
                    if (!DmsMessage.IsCanContinu(dmsReq.ResMessageId))
                    {
                        Close();
                        return result;
                    }
                    if (!string.IsNullOrWhiteSpace(dmsReq.ResMessageId))
                    {
                        DMSMessageBox.ShowMessage(dmsReq.ResMessageId, dmsReq.ResMessageArgs);
                    }

                    // プロシージャのOutputのデータセットを格納
                    var msgList = dmsReq.DeserializeObject<DataTable>("FileId");

                    // 1行目から共通ファイルのファイルIDを取得する
                    if (msgList.Rows.Count > 0)
                    {
                        // Only the first returned row is used; when there are no rows fileId stays
                        // empty and the item is sent without an existing id.
                        var rw = msgList.Rows[0];
                        fileId = rw[TBW_FILE_WORK.FILE_ID.ToString()].ToString();
                    }
                }
                else
                {
                    // A failed lookup also closes the whole form, not just the upload.
                    Close();
                    return result;
                }

                List<DmsFileUploadItem> itemList = new List<DmsFileUploadItem>();
                var item = new DmsFileUploadItem();
                item.RECORD_ID = receiveRecordId;
                item.FILE_NAME = Path.GetFileNameWithoutExtension(filePath);
                // Path.GetExtension keeps the leading dot, so for "parts\list.xlsx" FILE_NAME is
                // "list" and DOC_KIND_KBN is ".xlsx".
                item.DOC_KIND_KBN = Path.GetExtension(filePath);
                item.MAIN_FILE_FLG = "1";
                item.LocalPath = filePath;
                // Carries the id found by the lookup, or an empty string when none was returned.
                item.FILE_ID = fileId;
                itemList.Add(item);

                // ファイル更新サービスにてファイルをアップロードする
                dmsReq.ProcName = "UPLOAD";
                // The same request is reconfigured for the second call: ProcName is set for the
                // error report and WebAPI switches to the upload service.
                dmsReq.WebAPI = WebAPIDefine.P0020_FILE_UPLOAD;

                // ファイル更新サービス用設定値
                var getFileResult = dmsReq.FileuploadAsync(itemList, true);

                // True is returned only when the call succeeds, no message id comes back and the
                // "ErrorFiles" list is empty. A returned message id yields false without any
                // dialog here.
                if (getFileResult.Result)
                {
                    if (string.IsNullOrWhiteSpace(dmsReq.ResMessageId))
                    {
                        // ファイル更新エラーリスト取得
                        var errFiles = dmsReq.DeserializeObject<List<DmsRecordFile>>("ErrorFiles");
                        // Failed files are shown together in one dialog under the "UPLOAD" process
                        // name, and the method returns false.
                        if (errFiles.Count > 0)
                        {
                            // アップロードファイルに失敗があった場合
                            DMSMessageBox.ShowProccessErrorBulk(dmsReq.ProcName, errFiles);
                        }
                        else
                        {
                            // The only place result becomes true.
                            result = true;
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// ファイルアップロード処理(PDF)
        /// </summary>
        /// <returns></returns>
        private bool uploadPdfFile(string pdfPath)
        {
            // 返却値
            var result = false;

            using (var dmsReq = new DmsWebRequest(this))
            {
                // Unlike uploadFile, no file id is looked up first and the form is never closed on
                // failure.
                dmsReq.ProcId = ProcDefine.BUZAIZU_SAKUIN_SAKUSEI;
                dmsReq.WebAPI = WebAPIDefine.P0030_UPLOAD;
                List<DmsFileUploadItem> itemList = new List<DmsFileUploadItem>();

                // The single upload item is built by CreateDmsFileUploadItem from the PDF path.
                itemList.Add(CreateDmsFileUploadItem(pdfPath));
                // The same one-item list is sent both as the fileListUpdate parameter and as the
                // upload payload below.
                dmsReq.SetParams(JSON_REQ.fileListUpdate.ToString(), itemList);

                // ファイル更新サービス用設定値
                var getFileResult = dmsReq.FileuploadAsync(itemList, true);

                if (getFileResult.Result)
                {
                    // Success needs only a completed call with no message id; an "ErrorFiles" list
                    // is not read for PDFs.
                    if (string.IsNullOrWhiteSpace(dmsReq.ResMessageId))
                    {
                        result = true;
                    }
                }
            }
            return result;
        }

    }
}
