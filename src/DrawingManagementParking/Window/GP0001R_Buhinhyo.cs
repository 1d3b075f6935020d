/*
 * Checks the parts-list form before it is registered: the header text boxes, every row of the
 * revision grid Spr_Kaitei, the work text boxes A to Z, and every row of the detail grid
 * Spr_Result. It stops at the first failure: it paints the offending control with the error color,
 * moves and scrolls to the cell if it is in a grid, and throws a LogicException with a message id.
 * Dates and revision marks are rewritten in place while checking, so cells can already be
 * reformatted even when a later row fails. When checkin is true, extra format, presence and
 * duplicate checks apply. Detail labels come from listConfAry, whose first column holds a label id
 * for each grid column.
 */
#region ***using句***
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.Lang;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Utility;
using DrawingManagementCommon;
using FarPoint.Win.Spread;
using Stec.Common;
using Stec.Common.Exception;
//*ここにアセンブリの参照(using)を記述*//
#endregion ***using句***

namespace DrawingManagementParking.Window
{
    /// <summary>
    /// 部品表
    /// </summary>
    public partial class GP0001R_Buhinhyo : DmsBaseForm
    {
        #region ***メンバ変数***
        /// <summary>項番の列のインデックス</summary>
        /// <summary>改訂記号の列のインデックス</summary>

        /// <summary>工事区分の列のインデックス</summary>
        /// <summary>改訂項の列のインデックス</summary>
        /// <summary>図番の列のインデックス</summary>
        /// <summary>作業の列のインデックス</summary>
        /// <summary>部品名称の列のインデックス</summary>
        /// <summary>材質の列のインデックス</summary>
        /// <summary>素材寸法の列のインデックス</summary>
        /// <summary>備考の列のインデックス</summary>
        /// <summary>明細ステータスの列のインデックス</summary>
        /// <summary>差の列のインデックス</summary>

        /// <summary>改訂の改訂記号の列のインデックス</summary>
        /// <summary>改訂の履歴の列のインデックス</summary>
        private int colIdx_Kaitei_Raireki;
        /// <summary>改訂の指示書の列のインデックス</summary>
        private int colIdx_Kaitei_Shijisho;
        /// <summary>改訂の実施の列のインデックス</summary>
        private int colIdx_Kaitei_Jisshi;
        /// <summary>改訂の年月日の列のインデックス</summary>
        /// <summary>改訂の記入者の列のインデックス</summary>
        /// <summary>改訂の監査の列のインデックス</summary>
        private int colIdx_Kaitei_Status;

        /// <summary>作業一覧</summary>

        /// <summary>データ保持用</summary>
        private string[,] listConfAry;
        #endregion ***メンバ変数***

        #region ***フォーム固有のメソッド***
        #region private bool validateRegist(bool checkin)

        /// <summary>
        /// Returns true when every check passes, or when the user accepts the duplicate warning at
        /// the end. It returns false only when the user answers No to that warning; every other
        /// failure leaves by exception. The checkin flag adds these checks: revision-mark format,
        /// required work quantities, drawing-number characters, work letters, duplicate collection
        /// and checkZuban.
        /// </summary>
        private bool validateRegist(bool checkin)
        {
            //エラー表示のリセット
            resetErrorColor();
            // Clears colors and status from an earlier run first, so that only the error found in
            // this run stays highlighted.
            resetStatusTxt();

            //作成者
            ValidateLength(DmsLanguage.GetText(LabelId.C_URAKE_SAKUSEISHI), Txt_DraftingName, 80);

            //作成年月日
            DateTime dt;
            // A blank drafting date is allowed; only a non-blank value is parsed.
            if (!string.IsNullOrWhiteSpace(Txt_DraftingDate.Text))
            {
                // TryParse accepts any form the current culture can read, so a failure means the
                // text is not a date at all.
                if (!DateTime.TryParse(Txt_DraftingDate.Text, out dt))
                {
                    Txt_DraftingDate.BackColor = DmsConstColor.ERROR_BACK_COLOR;
                    throw new LogicException("E0005", DmsLanguage.GetText(LabelId.C_URAKE_SAKUSEISHI), "yyyy/MM/dd", Txt_DraftingDate.Text);
                }

                // Writes the parsed date back in one fixed form, so the saved text does not depend
                // on how the user typed it.
                Txt_DraftingDate.Text = dt.ToString("yyyy/MM/dd");
            }

            //型番件名
            if (string.IsNullOrWhiteSpace(Txt_Hinmei.Text))
            {
                // Only a non-blank value is length-checked; a blank one is just colored here and
                // validation goes on.
                Txt_Hinmei.BackColor = DmsConstColor.ERROR_BACK_COLOR;
            }
            else
            {
                ValidateLength(DmsLanguage.GetText(LabelId.C_YOSORA_KENMEI), Txt_Hinmei, 80);
            }

            //型式
            ValidateLength(DmsLanguage.GetText(LabelId.C_TATE_KATASHIKI), Txt_Katashiki, 80);

            #region 改訂

            // Spr is the active sheet of the revision grid; all revision checks below read and
            // write its cells.
            var Spr = Spr_Kaitei.ActiveSheet;
            for (int i = 0; i < Spr.Rows.Count; i++)
            {
                //改行・全角Enterスペースの削除
                removeLineCodes(i, Spr, false);

                // A row judged blank skips every remaining revision check, including the
                // checkin-only ones.
                if (isBlankKaitei(i))
                {
                    continue;
                }

                //改訂記号
                validateSpreadLength(Spr, i, colIdx_Kaitei_kaitei_Kigou, DmsLanguage.GetText(LabelId.C_JAKU_KAITEIKIGO), 5);

                // The revision-mark format is enforced only at checkin; otherwise only the 5-limit
                // length check applies.
                if (checkin == true)
                {
                    string str = Spr.Cells[i, colIdx_Kaitei_kaitei_Kigou].Text;
                    // The second argument is false for revision rows but true for detail rows
                    // further down.
                    if (!isKaiteiKigo(str, false))
                    {
                        Spr.Cells[i, colIdx_Kaitei_kaitei_Kigou].BackColor = DmsConstColor.ERROR_BACK_COLOR;
                        // Selects and centres the failing cell before throwing, so the user lands
                        // on it when the error message appears.
                        Spr.SetActiveCell(i, colIdx_Kaitei_kaitei_Kigou);
                        Spr_Kaitei.ShowActiveCell(VerticalPosition.Center, HorizontalPosition.Center);
                        throw new LogicException("ES0013");
                    }
                }

                //履歴
                validateSpreadLength(Spr, i, colIdx_Kaitei_Raireki, DmsLanguage.GetText(LabelId.C_SPK_RAIREKI), 540);

                //指示書
                validateSpreadLength(Spr, i, colIdx_Kaitei_Shijisho, DmsLanguage.GetText(LabelId.C_HIN_SHIJISHO), 30);

                //実施
                validateSpreadLength(Spr, i, colIdx_Kaitei_Jisshi, DmsLanguage.GetText(LabelId.C_HIN_JISSHI), 20);

                //年月日
                if (checkin == true)
                {
                    // The date cell is parsed and rewritten as yyyy/MM/dd whether checkin is true
                    // or false; a blank date is left alone.
                    if (!string.IsNullOrWhiteSpace(Spr.Cells[i, colIdx_Kaitei_Date].Text))
                    {
                        if (!DateTime.TryParse(Spr.Cells[i, colIdx_Kaitei_Date].Text, out dt))
                        {
                            Spr.Cells[i, colIdx_Kaitei_Date].BackColor = DmsConstColor.ERROR_BACK_COLOR;
                            Spr.SetActiveCell(i, colIdx_Kaitei_Date);
                            Spr_Kaitei.ShowActiveCell(VerticalPosition.Center, HorizontalPosition.Center);
                            throw new LogicException("E0005", DmsLanguage.GetText(LabelId.C_HIN_JISSHIBI), "yyyy/MM/dd", Spr.Cells[i, colIdx_Kaitei_Date].Text);
                        }
                        Spr.Cells[i, colIdx_Kaitei_Date].Text = dt.ToString("yyyy/MM/dd");
                    }
                }
                else
                {
                    if (!string.IsNullOrWhiteSpace(Spr.Cells[i, colIdx_Kaitei_Date].Text))
                    {
                        if (!DateTime.TryParse(Spr.Cells[i, colIdx_Kaitei_Date].Text, out dt))
                        {
                            Spr.Cells[i, colIdx_Kaitei_Date].BackColor = DmsConstColor.ERROR_BACK_COLOR;
                            Spr.SetActiveCell(i, colIdx_Kaitei_Date);
                            Spr_Kaitei.ShowActiveCell(VerticalPosition.Center, HorizontalPosition.Center);
                            throw new LogicException("E0005", DmsLanguage.GetText(LabelId.C_HIN_JISSHIBI), "yyyy/MM/dd", Spr.Cells[i, colIdx_Kaitei_Date].Text);
                        }
                        Spr.Cells[i, colIdx_Kaitei_Date].Text = dt.ToString("yyyy/MM/dd");
                    }
                }

                //記入者
                validateSpreadLength(Spr, i, colIdx_Kaitei_Name, DmsLanguage.GetText(LabelId.C_HANARE_KINYUSHA), 80);

                //監査
                validateSpreadLength(Spr, i, colIdx_Kaitei_Status, DmsLanguage.GetText(LabelId.C_HIN_KANSA), 200);
            }

            #endregion 改訂

            #region 作業

            // Each of the 26 work text boxes is checked with its own letter passed alongside.
            ValidateSagyo(Txt_WorkA, "A");
            ValidateSagyo(Txt_WorkB, "B");
            ValidateSagyo(Txt_WorkC, "C");
            ValidateSagyo(Txt_WorkD, "D");
            ValidateSagyo(Txt_WorkE, "E");
            ValidateSagyo(Txt_WorkF, "F");
            ValidateSagyo(Txt_WorkG, "G");
            ValidateSagyo(Txt_WorkH, "H");
            ValidateSagyo(Txt_WorkI, "I");
            ValidateSagyo(Txt_WorkJ, "J");
            ValidateSagyo(Txt_WorkK, "K");
            ValidateSagyo(Txt_WorkL, "L");
            ValidateSagyo(Txt_WorkM, "M");
            ValidateSagyo(Txt_WorkN, "N");
            ValidateSagyo(Txt_WorkO, "O");
            ValidateSagyo(Txt_WorkP, "P");
            ValidateSagyo(Txt_WorkQ, "Q");
            ValidateSagyo(Txt_WorkR, "R");
            ValidateSagyo(Txt_WorkS, "S");
            ValidateSagyo(Txt_WorkT, "T");
            ValidateSagyo(Txt_WorkU, "U");
            ValidateSagyo(Txt_WorkV, "V");
            ValidateSagyo(Txt_WorkW, "W");
            ValidateSagyo(Txt_WorkX, "X");
            ValidateSagyo(Txt_WorkY, "Y");
            ValidateSagyo(Txt_WorkZ, "Z");
            // The free-text article field under the work section allows up to 540.
            ValidateLength(DmsLanguage.GetText(LabelId.C_HIN_KIJI), Txt_Kiji, 540);

            #endregion 作業

            #region 明細

            // list records the drawing-number/work key of every keyed row seen so far;
            // duplicateList holds each repeated key only once, for the final warning.
            List<string> duplicateList = new List<string>();
            var sprBill = Spr_Result.ActiveSheet;
            List<string> list = new List<string>();
            for (int i = 0; i < sprBill.Rows.Count; i++)
            {
                // Group header rows are skipped before line-code removal, so they are neither
                // cleaned nor validated.
                if (isGroupHeader(i))
                {
                    continue;
                }

                //改行・全角Enterスペースの削除
                removeLineCodes(i, sprBill, true);

                if (isBlankMeisai(i))
                {
                    continue;
                }

                //項番
                validateSpreadLength(sprBill, i, colIdx_KOBAN, DmsLanguage.GetText(LabelId.C_HIN_KOUBAN), 3);

                //追加時の項番の数値判定
                if (!String.IsNullOrWhiteSpace(sprBill.Cells[i, colIdx_KOBAN].Text))
                {
                    // A non-blank item number must parse as an integer, else E0006 is raised with
                    // the label and the bad text.
                    if (!Stec.Common.Utility.NumberUtility.IsIntParse(sprBill.Cells[i, colIdx_KOBAN].Text))
                    {
                        sprBill.Cells[i, colIdx_KOBAN].BackColor = DmsConstColor.ERROR_BACK_COLOR;
                        sprBill.SetActiveCell(i, colIdx_KOBAN);
                        Spr_Result.ShowActiveCell(VerticalPosition.Center, HorizontalPosition.Center);
                        throw new LogicException("E0006", DmsLanguage.GetText(LabelId.C_HIN_KOUBAN), sprBill.Cells[i, colIdx_KOBAN].Text);
                    }
                }

                //改訂記号
                //前後空白除去
                sprBill.Cells[i, colIdx_KAITEI_KIGO].Text = makeKaiteiKigoString(sprBill.Cells[i, colIdx_KAITEI_KIGO].Text);
                // The trimmed revision mark is stored back before its length check, so surrounding
                // spaces do not count toward the 15 limit.
                validateSpreadLength(sprBill, i, colIdx_KAITEI_KIGO, DmsLanguage.GetText(LabelId.C_HIN_KAITEI), 15);

                // existFlg records whether any work-quantity column in this row holds a value;
                // status "0" rows need one at checkin.
                bool existFlg = false;
                // Walks leftwards from colIdx_A over workList.Count columns. For example, with
                // colIdx_A = 20 and three work entries, it visits columns 20, 19 and 18.
                for (int colIdx = colIdx_A; colIdx > colIdx_A - workList.Count; colIdx--)
                {
                    var str = sprBill.Cells[i, colIdx].Text as string;

                    if (string.IsNullOrWhiteSpace(str))
                    {
                        continue;
                    }

                    existFlg = true;
                    var trimStr = str;

                    // A value wrapped in parentheses, or one with a leading minus, is stripped of
                    // those marks before the digit test. For example, "(12)" becomes "12" and "-5"
                    // becomes "5".
                    if (str.StartsWith("(") && str.EndsWith(")"))
                    {
                        trimStr = str.Substring(1, str.Length - 2);
                    }
                    else if (str.StartsWith("-"))
                    {
                        trimStr = str.Substring(1, str.Length - 1);
                    }

                    foreach (char chk in trimStr)
                    {
                        // Each remaining character must be an ASCII digit from 0x30 to 0x39; a
                        // letter or a full-width digit fails. For example, "(1a)" trims to "1a"
                        // and fails on 'a'.
                        if (chk < 0x30 || 0x39 < chk)
                        {
                            sprBill.Cells[i, colIdx].BackColor = DmsConstColor.ERROR_BACK_COLOR;
                            sprBill.SetActiveCell(i, colIdx);
                            Spr_Result.ShowActiveCell(VerticalPosition.Center, HorizontalPosition.Center);
                            throw new LogicException("E0006", DmsLanguage.GetText(listConfAry[colIdx, 0]), str);
                        }
                    }

                    // The byte limit applies to the stripped text, so "(123)" is counted as "123"
                    // and passes, while "1234" gives 4 and raises E0004 with the count and the
                    // limit 3.
                    var byteCount = StringUtility.GetByteCount(trimStr);
                    if (byteCount > 3)
                    {
                        sprBill.Cells[i, colIdx].BackColor = DmsConstColor.ERROR_BACK_COLOR;
                        sprBill.SetActiveCell(i, colIdx);
                        Spr_Result.ShowActiveCell(VerticalPosition.Center, HorizontalPosition.Center);
                        throw new LogicException("E0004", DmsLanguage.GetText(listConfAry[colIdx, 0]), byteCount.ToString(), "3");
                    }
                }

                //差
                validateSpreadLength(sprBill, i, colIdx_DELTA_NO, DmsLanguage.GetText(listConfAry[colIdx_DELTA_NO, 0]), 5);
                // The difference column must fit the 5 limit and also be an integer.
                ValidateInteger(sprBill, i, colIdx_DELTA_NO, DmsLanguage.GetText(listConfAry[colIdx_DELTA_NO, 0]));

                // Rows whose status cell is exactly "0" get the fuller checks below; any other
                // status gets length checks and, at checkin, only the revision-mark check.
                if (sprBill.Cells[i, colIdx_MEISAI_STATUS].Text.Equals("0"))
                {
                    if (checkin == true)
                    {
                        if (!existFlg)
                        {
                            // Colors the whole span of work columns in the row, the same span the
                            // loop above walked, because the error is about all of them being
                            // empty.
                            sprBill.Cells[i, colIdx_A - workList.Count + 1, i, colIdx_A].BackColor = DmsConstColor.ERROR_BACK_COLOR;
                            sprBill.SetActiveCell(i, colIdx_A);
                            Spr_Result.ShowActiveCell(VerticalPosition.Center, HorizontalPosition.Center);
                            throw new LogicException("E0093");
                        }
                        // Detail revision marks are checked with true as the second argument,
                        // unlike revision-grid rows.
                        if (!isKaiteiKigo(sprBill.Cells[i, colIdx_KAITEI_KIGO].Text, true))
                        {
                            sprBill.Cells[i, colIdx_KAITEI_KIGO].BackColor = DmsConstColor.ERROR_BACK_COLOR;
                            sprBill.SetActiveCell(i, colIdx_KAITEI_KIGO);
                            Spr_Result.ShowActiveCell(VerticalPosition.Center, HorizontalPosition.Center);
                            throw new LogicException("ES0013");
                        }
                    }

                    //工事区分
                    validateSpreadLength(sprBill, i, colIdx_KOJI_KBN, DmsLanguage.GetText(listConfAry[colIdx_KOJI_KBN, 0]), 20);

                    //図番
                    validateSpreadLength(sprBill, i, colIdx_Zuban, DmsLanguage.GetText(listConfAry[colIdx_Zuban, 0]), 20);
                    if (checkin == true)
                    {
                        // At checkin, the drawing number must also pass the half-width
                        // alphanumeric/symbol check with the flags true and false.
                        validateSpreadHalfAlphaNumberKigou(sprBill, i, colIdx_Zuban, DmsLanguage.GetText(listConfAry[colIdx_Zuban, 0]), true, false);
                    }

                    //作業
                    validateSpreadLength(sprBill, i, colIdx_SAGYO, DmsLanguage.GetText(listConfAry[colIdx_SAGYO, 0]), 1);
                    // The pattern is unanchored, so it passes when any character is an uppercase
                    // ASCII letter or a hyphen. With the length limit of 1 above, that means a
                    // single such character.
                    if (!String.IsNullOrEmpty(sprBill.Cells[i, colIdx_SAGYO].Text) && !Regex.IsMatch(sprBill.Cells[i, colIdx_SAGYO].Text, @"[A-Z\-]"))
                    {
                        sprBill.Cells[i, colIdx_SAGYO].BackColor = DmsConstColor.ERROR_BACK_COLOR;
                        sprBill.SetActiveCell(i, colIdx_SAGYO);
                        Spr_Result.ShowActiveCell(VerticalPosition.Center, HorizontalPosition.Center);
                        throw new LogicException("EP0038");
                    }
                    if (checkin == true)
                    {
                        // At checkin, the work cell must also pass validateSpreadAlpha.
                        validateSpreadAlpha(sprBill, i, colIdx_SAGYO, DmsLanguage.GetText(listConfAry[colIdx_SAGYO, 0]));
                    }

                    //部品名称
                    validateSpreadLength(sprBill, i, colIdx_BUHIN, DmsLanguage.GetText(listConfAry[colIdx_BUHIN, 0]), 160);

                    //材質
                    validateSpreadLength(sprBill, i, colIdx_ZAISHITSU, DmsLanguage.GetText(listConfAry[colIdx_ZAISHITSU, 0]), 60);

                    //素材寸法
                    validateSpreadLength(sprBill, i, colIdx_SOZAI_SUNPOU, DmsLanguage.GetText(listConfAry[colIdx_SOZAI_SUNPOU, 0]), 120);

                    //備考
                    validateSpreadLength(sprBill, i, colIdx_BIKOU, DmsLanguage.GetText(listConfAry[colIdx_BIKOU, 0]), 256);

                    if (checkin == true)
                    {
                        // Only rows with a drawing number are keyed. The key joins the drawing
                        // number and work with a space, for example "AB12 C", so the same drawing
                        // with a different work letter is not a duplicate.
                        if (!string.IsNullOrWhiteSpace(sprBill.Cells[i, colIdx_Zuban].Text))
                        {
                            string str = sprBill.Cells[i, colIdx_Zuban].Text + " " + sprBill.Cells[i, colIdx_SAGYO].Text;
                            if (list.Contains(str))
                            {
                                if (!duplicateList.Contains(str))
                                {
                                    duplicateList.Add(str);
                                }
                            }
                            // Every key goes into list, even repeated ones, so a third or later
                            // occurrence still matches but is not added to duplicateList again.
                            list.Add(str);
                        }
                    }
                }
                else
                {
                    //工事区分
                    validateSpreadLength(sprBill, i, colIdx_KOJI_KBN, DmsLanguage.GetText(listConfAry[colIdx_KOJI_KBN, 0]), 20);

                    //図番
                    validateSpreadLength(sprBill, i, colIdx_Zuban, DmsLanguage.GetText(listConfAry[colIdx_Zuban, 0]), 20);

                    //作業
                    validateSpreadLength(sprBill, i, colIdx_SAGYO, DmsLanguage.GetText(listConfAry[colIdx_SAGYO, 0]), 1);

                    //部品名称
                    validateSpreadLength(sprBill, i, colIdx_BUHIN, DmsLanguage.GetText(listConfAry[colIdx_BUHIN, 0]), 160);

                    //材質
                    validateSpreadLength(sprBill, i, colIdx_ZAISHITSU, DmsLanguage.GetText(listConfAry[colIdx_ZAISHITSU, 0]), 60);

                    //素材寸法
                    validateSpreadLength(sprBill, i, colIdx_SOZAI_SUNPOU, DmsLanguage.GetText(listConfAry[colIdx_SOZAI_SUNPOU, 0]), 120);

                    //備考
                    validateSpreadLength(sprBill, i, colIdx_BIKOU, DmsLanguage.GetText(listConfAry[colIdx_BIKOU, 0]), 256);

                    // Non-"0" rows still need a valid revision mark at checkin.
                    if (checkin == true)
                    {
                        if (!isKaiteiKigo(sprBill.Cells[i, colIdx_KAITEI_KIGO].Text, true))
                        {
                            sprBill.Cells[i, colIdx_KAITEI_KIGO].BackColor = DmsConstColor.ERROR_BACK_COLOR;
                            sprBill.SetActiveCell(i, colIdx_KAITEI_KIGO);
                            Spr_Result.ShowActiveCell(VerticalPosition.Center, HorizontalPosition.Center);
                            throw new LogicException("ES0013");
                        }
                    }
                }

                if (checkin == true)
                {
                    // checkZuban runs at checkin for every row that is neither a header nor blank,
                    // whatever its status, and only after that row's other checks have passed.
                    checkZuban(i);
                }
            }

            #endregion 明細

            // Duplicates are reported only after the whole grid has passed, in one message with
            // each key on its own indented line.
            if (duplicateList.Count > 0)
            {
                if (DMSMessageBox.ShowMessage("QS0007", ("\r   " + string.Join("\r   ", duplicateList) + "\r")) == DialogResult.No)
                {
                    // Answering No cancels registration without an exception; any other answer
                    // falls through to true.
                    return false;
                }
            }
            return true;
        }
        #endregion
        #endregion ***フォーム固有のメソッド***
    }
}
