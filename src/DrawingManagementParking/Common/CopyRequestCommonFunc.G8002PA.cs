/*
 * Carries the screen logic shared by the copy-request screens. It covers row editing in the detail
 * spreadsheet (indent, target checks, sorting, paste, fetching drawing data), the copy-count text
 * boxes, checks before registering, warehouse-entry registration, and printing and output to the
 * BrainTech machines. setScreen must run first, because the count and print methods read the text
 * boxes stored there, and registNyuko also needs setRegistSource. Many edits end in
 * resetBuhinCheckInfo, because changing rows or counts invalidates an earlier parts-check result.
 * The detail rows are held in meisai, and the spreadsheet shows them by row position. Most methods
 * therefore use the sheet's active row index as an index into meisai and ignore indexes outside
 * it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;

using FarPoint.Win.Spread;

using DrawingManagementCommon;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.Files;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Lang;
using DrawingManagementCommon.Print;
using DrawingManagementCommon.Trans;
using DrawingManagementParking.Data;
using Stec.Common.Exception;

namespace DrawingManagementParking.Common
{
    /// <summary>
    /// コピー依頼（計画 G8002PA）の画面が使う処理：明細スプレッドの編集（インデント、対象行、並替、貼り付け、図面情報）、
    /// 部数の入力チェック、登録前チェック、印刷・ブレインテック出力、入庫登録。
    /// 画面の明細スプレッドと部数のテキストボックスは setScreen で受け取る。
    /// </summary>
    public partial class CopyRequestCommonFunc
    {
        /// <summary>Pg基本情報_変更部品グループ一覧（初期表示でサーバーから受け取り、登録・展開で送り返す）</summary>
        public List<string> groupIdList = new List<string>();

        /// <summary>Pg基本情報_変更部品名項目ID一覧</summary>
        public List<string> komokuIdList = new List<string>();

        /// <summary>明細スプレッド</summary>
        private DmsSpread spread;
        /// <summary>印刷部数・印刷済部数・未印刷部数</summary>
        private DmsTextBox txtPrintBusu;
        private DmsTextBox txtCompletePrintBusu;
        private DmsTextBox txtRemainBusu;

        /// <summary>フォーカスを得たときのテキストボックスの値（数値エラーのとき戻す）</summary>
        private string originValue = string.Empty;
        /// <summary>編集を始めたときの行の図番・作業（変わったときだけ図面情報を取り直す）</summary>
        private string originZuban;
        private string originSagyo;

        /// <summary>追加情報の列（設定アイコンで表示・非表示を切り替える）</summary>
        private static readonly COLUMNS_MEISAI_INFO[] ExColumns =
        {
            COLUMNS_MEISAI_INFO.DOCUMENT_KBN, COLUMNS_MEISAI_INFO.TECH_KBN, COLUMNS_MEISAI_INFO.SONAE,
            COLUMNS_MEISAI_INFO.PAGECOUNT_A1, COLUMNS_MEISAI_INFO.PAGECOUNT_A2, COLUMNS_MEISAI_INFO.PAGECOUNT_A3,
            COLUMNS_MEISAI_INFO.PAGECOUNT_A4, COLUMNS_MEISAI_INFO.PAPER_SIZE_DEF
        };

        /// <summary>
        /// 画面の明細スプレッドと部数のテキストボックスを受け取る
        /// </summary>
        public void setScreen(DmsSpread spread, DmsTextBox txtPrintBusu, DmsTextBox txtCompletePrintBusu, DmsTextBox txtRemainBusu)
        {
            // Stores references to the screen's controls. Img_Config_Clic, printBusu,
            // checkPrintBusu, updateBusuZumi and registNyuko dereference these without null
            // checks. checkNumber tolerates a missing remaining-count box.
            this.spread = spread;
            this.txtPrintBusu = txtPrintBusu;
            this.txtCompletePrintBusu = txtCompletePrintBusu;
            this.txtRemainBusu = txtRemainBusu;
        }

        #region 明細スプレッド

        /// <summary>
        /// 指定の列のエラー色を戻す
        /// </summary>
        public void resetErrorColor(SheetView sheet, Dictionary<string, int> colIdxList)
        {
            // Only cells whose color is exactly the error color are reset, and Color.Empty lets
            // them take the row or column color again. The dictionary's keys are ignored, and only
            // its column indexes are used.
            for (int row = 0; row < sheet.RowCount; row++)
            {
                foreach (int col in colIdxList.Values)
                {
                    if (sheet.Cells[row, col].BackColor == DmsConstColor.ERROR_BACK_COLOR)
                    {
                        sheet.Cells[row, col].BackColor = Color.Empty;
                    }
                }
            }
        }

        /// <summary>
        /// 全行の文字色を戻す（展開元の部品表行の色など）
        /// </summary>
        public void AllRowResetForeColor()
        {
            // Clears the text color of every row in the active sheet.
            SheetView sheet = spread.ActiveSheet;
            for (int row = 0; row < sheet.RowCount; row++)
            {
                sheet.Rows[row].ForeColor = Color.Empty;
            }
        }

        /// <summary>
        /// 設定アイコン：追加情報の列（文書区分・技術区分・備付・ページ数・作図サイズ）の表示を切り替える
        /// </summary>
        public void Img_Config_Clic()
        {
            SheetView sheet = spread.ActiveSheet;
            // The first extra column decides the toggle. If it is missing from the sheet, nothing
            // changes even when the other columns exist.
            int first = columnOf(sheet, ExColumns[0]);
            if (first < 0) return;
            // Every extra column is set to the inverse of the first one's visibility, so a mixed
            // state becomes uniform after one click.
            bool visible = !sheet.Columns[first].Visible;
            foreach (COLUMNS_MEISAI_INFO c in ExColumns)
            {
                int col = columnOf(sheet, c);
                if (col >= 0) sheet.Columns[col].Visible = visible;
            }
        }

        private static int columnOf(SheetView sheet, COLUMNS_MEISAI_INFO c)
        {
            for (int i = 0; i < sheet.ColumnCount; i++)
            {
                // Columns are matched by DataField against the enum member name. The result is -1
                // when no column is bound to it.
                if (c.ToString() == sheet.Columns[i].DataField) return i;
            }
            return -1;
        }

        /// <summary>
        /// 編集開始前：アクティブ行の図番（インデントを除く）と作業を覚える
        /// </summary>
        public void getOriginData(SheetView sheet, Dictionary<string, int> colIdxList, IList<CopyRequestMeisaiInfo> meisai)
        {
            int row = sheet.ActiveRowIndex;
            // An active row outside meisai (for example -1 when no cell is active) is ignored. The
            // same guard appears in the row methods below.
            if (row < 0 || row >= meisai.Count) return;
            // The indent is stripped before storing, so the comparison in getDocumentInfo is not
            // affected by level indent.
            originZuban = delIndent(meisai[row].ZUBAN);
            originSagyo = meisai[row].SAGYO ?? string.Empty;
        }

        /// <summary>
        /// 編集中はアクティブ行の図番のインデントを外す
        /// </summary>
        public void delIndentZuban(SheetView sheet, Dictionary<string, int> colIdxList, IList<CopyRequestMeisaiInfo> meisai)
        {
            int row = sheet.ActiveRowIndex;
            if (row < 0 || row >= meisai.Count) return;
            // Called when editing starts, so the user edits the bare drawing number.
            // addIndentZuban puts the indent back afterwards.
            meisai[row].ZUBAN = delIndent(meisai[row].ZUBAN);
        }

        /// <summary>
        /// 編集後にアクティブ行の図番へレベルに応じたインデントを付ける
        /// </summary>
        public void addIndentZuban(SheetView sheet, Dictionary<string, int> colIdxList, IList<CopyRequestMeisaiInfo> meisai)
        {
            int row = sheet.ActiveRowIndex;
            if (row < 0 || row >= meisai.Count) return;
            // The indent is rebuilt from the row's LV, so a level change shows up the next time
            // this runs.
            meisai[row].ZUBAN = addIndent(meisai[row].ZUBAN, meisai[row].LV);
        }

        /// <summary>
        /// 編集後のチェック：図番は前後の空白を除き半角英数字・記号だけ、作業は前後の空白を除く。
        /// 誤りはセルをエラー色にして LogicException。
        /// </summary>
        public void checkSpreadInput(SheetView sheet, Dictionary<string, int> colIdxList, IList<CopyRequestMeisaiInfo> meisai)
        {
            int row = sheet.ActiveRowIndex;
            if (row < 0 || row >= meisai.Count) return;
            CopyRequestMeisaiInfo item = meisai[row];
            // The row is normalized before the check: the indent is removed and SAGYO becomes
            // trimmed text, with null becoming "".
            item.ZUBAN = delIndent(item.ZUBAN);
            item.SAGYO = (item.SAGYO ?? string.Empty).Trim();
            // An empty drawing number is allowed here. The checks before registering deal with
            // blank rows.
            if (item.ZUBAN.Length > 0 && !ZubanPattern.IsMatch(item.ZUBAN))
            {
                markError(sheet, row, colIdxList[COLUMNS_MEISAI_INFO.ZUBAN.ToString()]);
                throw new LogicException("E0065", DmsLanguage.GetText(LabelId.LBL_ZUBAN));
            }
            // Reached only when the check passes. A new row with a level below 1 becomes level 1.
            if (item.LV < 1) item.LV = 1;
        }

        /// <summary>
        /// アクティブ行の図番・作業が変わったとき（isInit なら必ず）図面情報をサーバーから取って行に入れる。
        /// 行が変わったので処理区分と部数は消す。図番が空なら図面情報も消す。
        /// </summary>
        public void getDocumentInfo(DmsBaseForm form, SheetView sheet, Dictionary<string, int> colIdxList, CopyRequestHeaderInfo header,
                                    IList<CopyRequestMeisaiInfo> meisai, bool isGenzukoUser, bool isInit)
        {
            int row = sheet.ActiveRowIndex;
            if (row < 0 || row >= meisai.Count) return;
            CopyRequestMeisaiInfo item = meisai[row];
            string zuban = delIndent(item.ZUBAN);
            string sagyo = item.SAGYO ?? string.Empty;
            // Without isInit, nothing happens unless the drawing number or work differs from what
            // getOriginData recorded. So moving through a cell without changing it does not call
            // the server.
            if (!isInit && zuban == originZuban && sagyo == originSagyo) return;

            // Done before the lookup. Any change to the row therefore drops the parts-check result
            // and clears the old drawing data, even when the new number is empty or not found.
            resetBuhinCheckInfo(header, meisai, false);
            clearDocument(item);
            if (zuban.Length == 0) return;

            DataTable table;
            // The server call receives only this row. On failure the row keeps the cleared data.
            if (!getZubanData(form, header, new List<CopyRequestMeisaiInfo> { item }, new List<string> { zuban }, out table)) return;
            // The first returned row whose drawing number matches is used. If the result has a
            // SAGYO_TO column, that value must be "ALL" or equal this row's work. Without the
            // column, any work matches.
            DataRow found = table.Rows.Cast<DataRow>().FirstOrDefault(r =>
                delIndent(r["ZUBAN"].ToString()) == zuban
                && (!table.Columns.Contains("SAGYO_TO") || "ALL" == r["SAGYO_TO"].ToString() || sagyo == r["SAGYO_TO"].ToString()));
            // When no row matches, originZuban and originSagyo are not updated. The next call with
            // the same values queries the server again.
            if (found == null) return;

            item.RECORD_ID = text(found, COLUMNS_MEISAI_INFO.RECORD_ID.ToString());
            item.KAITEI_NO = text(found, COLUMNS_MEISAI_INFO.KAITEI_NO.ToString());
            item.STATUS = text(found, COLUMNS_MEISAI_INFO.STATUS.ToString());
            item.HINMEI = text(found, COLUMNS_MEISAI_INFO.HINMEI.ToString());
            item.DOCUMENT_TYPE = text(found, COLUMNS_MEISAI_INFO.DOCUMENT_TYPE.ToString());
            item.DOCUMENT_KBN = text(found, COLUMNS_MEISAI_INFO.DOCUMENT_KBN.ToString());
            item.TECH_KBN = text(found, COLUMNS_MEISAI_INFO.TECH_KBN.ToString());
            item.SONAE = text(found, COLUMNS_MEISAI_INFO.SONAE.ToString());
            item.PAPER_SIZE_DEF = text(found, COLUMNS_MEISAI_INFO.PAPER_SIZE_DEF.ToString());
            int n;
            // Page counts that are missing or not numbers become 0. getOutputFile later refuses
            // rows whose total is 0.
            item.PAGECOUNT_A1 = int.TryParse(text(found, COLUMNS_MEISAI_INFO.PAGECOUNT_A1.ToString()), out n) ? n : 0;
            item.PAGECOUNT_A2 = int.TryParse(text(found, COLUMNS_MEISAI_INFO.PAGECOUNT_A2.ToString()), out n) ? n : 0;
            item.PAGECOUNT_A3 = int.TryParse(text(found, COLUMNS_MEISAI_INFO.PAGECOUNT_A3.ToString()), out n) ? n : 0;
            item.PAGECOUNT_A4 = int.TryParse(text(found, COLUMNS_MEISAI_INFO.PAGECOUNT_A4.ToString()), out n) ? n : 0;
            item.PAGECOUNT_TOTAL = int.TryParse(text(found, COLUMNS_MEISAI_INFO.PAGECOUNT_TOTAL.ToString()), out n) ? n : 0;
            // 原図庫ユーザーが入れた行は原図庫展開の行
            item.GENZUKO_TENKAI_FLG = isGenzukoUser ? 1 : 0;
            setSortKeyDoctype(item);
            // Only a successful fetch updates the remembered values, so the next edit of the same
            // cell compares against what was actually loaded.
            originZuban = zuban;
            originSagyo = sagyo;
        }

        private static string text(DataRow row, string column)
        {
            // A column that the server result does not contain reads as "" instead of throwing.
            return row.Table.Columns.Contains(column) ? row[column].ToString() : string.Empty;
        }

        private static void clearDocument(CopyRequestMeisaiInfo item)
        {
            item.RECORD_ID = string.Empty;
            item.KAITEI_NO = string.Empty;
            item.STATUS = string.Empty;
            item.HINMEI = string.Empty;
            item.DOCUMENT_TYPE = string.Empty;
            item.DOCUMENT_KBN = string.Empty;
            item.TECH_KBN = string.Empty;
            item.SONAE = string.Empty;
            item.PAGECOUNT_A1 = item.PAGECOUNT_A2 = item.PAGECOUNT_A3 = item.PAGECOUNT_A4 = item.PAGECOUNT_TOTAL = 0;
            item.PAPER_SIZE_DEF = string.Empty;
            // SIZE_PER_PAGE is cleared here, although getDocumentInfo never refills it.
            item.SIZE_PER_PAGE = string.Empty;
            // The document-type sort key is reset to "99" together with the drawing data.
            item.SORT_KEY_DOCTYPE = "99";
        }

        /// <summary>
        /// 対象チェックを付け外しした行に続く下位レベルの行（展開した部品）にも同じチェックを付ける
        /// </summary>
        public void checkTarget(SheetView sheet, Dictionary<string, int> colIdxList, IList<CopyRequestMeisaiInfo> meisai, int row)
        {
            if (row < 0 || row >= meisai.Count) return;
            int col = colIdxList[COLUMNS_MEISAI_INFO.TARGET.ToString()];
            // The cell value is normalized to a real bool and written back, so a "True" string
            // becomes true.
            bool check = isChecked(sheet.Cells[row, col].Value);
            sheet.Cells[row, col].Value = check;
            int level = meisai[row].LV;
            // The cascade stops at the first following row whose level is the same or shallower.
            // With levels 1,2,3,2,1 and row 0 checked, rows 1 to 3 follow and row 4 does not.
            for (int i = row + 1; i < meisai.Count && meisai[i].LV > level; i++)
            {
                sheet.Cells[i, col].Value = check;
            }
        }

        private static bool isChecked(object value)
        {
            // Accepts a bool, or text that bool.TryParse reads as true. Null and anything else
            // count as unchecked.
            if (value is bool) return (bool)value;
            bool b;
            return value != null && bool.TryParse(value.ToString(), out b) && b;
        }

        /// <summary>
        /// 対象チェックの付いた行（無ければアクティブ行）を削除する。出力する行を消したときは部品照合結果を消す。
        /// </summary>
        public void deleteTargetRow(SheetView sheet, Dictionary<string, int> colIdxList, IList<CopyRequestMeisaiInfo> meisai, CopyRequestHeaderInfo header)
        {
            int col = colIdxList[COLUMNS_MEISAI_INFO.TARGET.ToString()];
            List<CopyRequestMeisaiInfo> targets = new List<CopyRequestMeisaiInfo>();
            // Items are collected first and removed afterwards, so removing does not shift the
            // indexes still being scanned. Only rows that exist in both meisai and the sheet are
            // checked.
            for (int i = 0; i < meisai.Count && i < sheet.RowCount; i++)
            {
                if (isChecked(sheet.Cells[i, col].Value)) targets.Add(meisai[i]);
            }
            // With nothing checked, the active row is deleted instead, if it is within meisai.
            if (targets.Count == 0 && sheet.ActiveRowIndex >= 0 && sheet.ActiveRowIndex < meisai.Count)
            {
                targets.Add(meisai[sheet.ActiveRowIndex]);
            }
            // Checked before removal. Deleting a row marked "出力する" changes the output, so the
            // parts-check result is cleared only in that case.
            bool printed = targets.Any(t => "出力する".Equals(t.SHORI_KBN));
            foreach (CopyRequestMeisaiInfo t in targets)
            {
                meisai.Remove(t);
            }
            // All target checks are cleared afterwards, so no check mark stays on a row that moved
            // up into a deleted row's position.
            for (int i = 0; i < sheet.RowCount; i++)
            {
                sheet.Cells[i, col].Value = false;
            }
            if (printed)
            {
                resetBuhinCheckInfo(header, meisai, false);
            }
        }

        /// <summary>
        /// 展開で行を入れた後の部品表順のソートキー：全行を今の並びで 1 から振り直し、
        /// 入れた行（activeRow の次から count 行）には展開元の図番・ソートキーを親として持たせる。
        /// </summary>
        public void setSortKeyBuhyo(IList<CopyRequestMeisaiInfo> meisai, int activeRow, int count)
        {
            for (int i = 0; i < meisai.Count; i++)
            {
                // Every row is numbered 1 to n in its current order, so the inserted rows fit
                // between their neighbours.
                meisai[i].SORT_KEY = i + 1;
            }
            if (activeRow < 0 || activeRow >= meisai.Count) return;
            // The loop is capped at the end of the list, so a count larger than the rows actually
            // inserted does no harm.
            for (int i = activeRow + 1; i <= activeRow + count && i < meisai.Count; i++)
            {
                // 親は上の行のうちレベルが浅い最も近い行（全展開の下の階層は、展開で入った部品表の行）
                CopyRequestMeisaiInfo parent = meisai.Take(i).Last(m => m.LV < meisai[i].LV || m == meisai[activeRow]);
                meisai[i].P_ZUBAN = delIndent(parent.ZUBAN);
                meisai[i].P_SORT_KEY = parent.SORT_KEY;
            }
        }

        /// <summary>
        /// 行を 1 つ上へ
        /// </summary>
        public void changeSortUp(SheetView sheet, CopyRequestHeaderInfo header, IList<CopyRequestMeisaiInfo> meisai, int row)
        {
            // At row 0 the target is -1, and swapRows ignores it.
            swapRows(sheet, header, meisai, row, row - 1);
        }

        /// <summary>
        /// 行を 1 つ下へ
        /// </summary>
        public void changeSortDown(SheetView sheet, CopyRequestHeaderInfo header, IList<CopyRequestMeisaiInfo> meisai, int row)
        {
            // At the last row the target is past the end, and swapRows ignores it.
            swapRows(sheet, header, meisai, row, row + 1);
        }

        /// <summary>
        /// 2 行を入れ替え、ソートキーも入れ替える。並びで末付の枚数が変わるので部品照合結果を消す。
        /// </summary>
        private void swapRows(SheetView sheet, CopyRequestHeaderInfo header, IList<CopyRequestMeisaiInfo> meisai, int from, int to)
        {
            if (from < 0 || to < 0 || from >= meisai.Count || to >= meisai.Count) return;
            CopyRequestMeisaiInfo a = meisai[from];
            CopyRequestMeisaiInfo b = meisai[to];
            // The sort keys are swapped as well as the positions, so SORT_KEY keeps rising from
            // top to bottom.
            int key = a.SORT_KEY;
            a.SORT_KEY = b.SORT_KEY;
            b.SORT_KEY = key;
            meisai[from] = b;
            meisai[to] = a;
            // The active cell follows the moved row, so repeated up or down clicks keep moving the
            // same row.
            sheet.SetActiveCell(to, sheet.ActiveColumnIndex);
            resetBuhinCheckInfo(header, meisai, false);
        }

        /// <summary>
        /// 貼り付け：クリップボードの表（タブ区切り・改行区切り）をアクティブセルから図番・作業の列へ入れる。
        /// 足りない行は足し、入れた行の図面情報を取り直す。
        /// </summary>
        public void spreadPaste(DmsBaseForm form, CopyRequestHeaderInfo header, IList<CopyRequestMeisaiInfo> meisai, SheetView sheet,
                                Dictionary<string, int> colIdxList, bool isGenzukoUser)
        {
            if (!Clipboard.ContainsText()) return;
            int zubanCol = colIdxList[COLUMNS_MEISAI_INFO.ZUBAN.ToString()];
            int sagyoCol = colIdxList[COLUMNS_MEISAI_INFO.SAGYO.ToString()];
            int startRow = Math.Max(0, sheet.ActiveRowIndex);
            int startCol = sheet.ActiveColumnIndex;
            // Pasting works only when the active cell is in the drawing-number or work column. Any
            // other column ignores the clipboard.
            if (startCol != zubanCol && startCol != sagyoCol) return;

            // CRLF becomes LF and trailing line breaks are dropped, so text copied from a
            // spreadsheet does not add an empty last row.
            string[] lines = Clipboard.GetText().Replace("\r\n", "\n").TrimEnd('\n').Split('\n');
            for (int i = 0; i < lines.Length; i++)
            {
                int row = startRow + i;
                while (meisai.Count <= row) meisai.Add(new CopyRequestMeisaiInfo());
                string[] values = lines[i].Split('\t');
                CopyRequestMeisaiInfo item = meisai[row];
                if (startCol == zubanCol)
                {
                    // From the drawing-number column, the first field goes to ZUBAN and the second
                    // to SAGYO, and further fields are ignored. From the work column, only the
                    // first field is used. Example: "A1\tX\nB2" pasted at row 5 sets row 5 to A1/X
                    // and row 6 to B2, leaving row 6's work unchanged.
                    item.ZUBAN = values[0].Trim();
                    if (values.Length > 1) item.SAGYO = values[1].Trim();
                }
                else
                {
                    item.SAGYO = values[0].Trim();
                }
                if (item.LV < 1) item.LV = 1;
                // The row methods below work on the active row, so the active cell is moved to
                // each pasted row before they run.
                sheet.SetActiveCell(row, zubanCol);
                // An invalid drawing number throws here and stops the paste. Lines already
                // processed stay applied.
                checkSpreadInput(sheet, colIdxList, meisai);
                originZuban = null;
                // isInit forces a server lookup for every pasted line, even if the value equals
                // the remembered one.
                getDocumentInfo(form, sheet, colIdxList, header, meisai, isGenzukoUser, true);
                addIndentZuban(sheet, colIdxList, meisai);
            }
        }

        #endregion

        #region 部数

        /// <summary>
        /// フォーカスを得たときの値を覚える
        /// </summary>
        public void getOriginValue(DmsTextBox control, CopyRequestHeaderInfo header)
        {
            // Stored as is, so checkNumber can restore exactly what the box showed before the
            // edit.
            originValue = control.Text ?? string.Empty;
        }

        /// <summary>
        /// 数値のテキストボックス（部数・手数料等・印刷部数）：0 以上の整数でなければ元の値に戻して LogicException。
        /// 部数が変わったときはコピー枚数が変わるので部品照合結果を消す。
        /// </summary>
        public void checkNumber(DmsTextBox control, CopyRequestHeaderInfo header, IList<CopyRequestMeisaiInfo> meisai)
        {
            string value = (control.Text ?? string.Empty).Trim();
            int number = 0;
            // A blank box is accepted as 0. Anything that is not an int, or is negative, is
            // rejected.
            if (value.Length > 0 && (!int.TryParse(value, out number) || number < 0))
            {
                control.Text = originValue;
                control.SetErrorColor();
                control.Focus();
                // 項目名は画面でテキストボックスに並ぶラベル（Txt_X → Lbl_X）
                string label = control.FindForm().Controls.Find("Lbl" + control.Name.Substring(3), true)[0].Text;
                throw new LogicException("E0003", label, DMSMessageBox.GetMessageText("E0053", label, 0));
            }
            control.ResetErrorColor();
            bool changed = value != originValue;
            // The three copy counts are stored and then go on to the change handling below. The
            // fee is stored and returns early, because it does not affect copies. Any other box
            // returns without storing its value.
            switch (control.Name)
            {
                case "Txt_BusuAll":
                    header.BUSU_ALL = number;
                    break;
                case "Txt_BusuShijisho":
                    header.BUSU_SHIJISHO = number;
                    break;
                case "Txt_BusuBuhinhyoAndShijisho":
                    header.BUSU_BUHINHYO_SHIJISHO = number;
                    break;
                case "Txt_FeeEtc":
                    header.FEE_ETC = number;
                    return;
                default:
                    return;
            }
            // Compared with the remembered value, so leaving the box without a change keeps the
            // parts-check result.
            if (changed)
            {
                resetBuhinCheckInfo(header, meisai, false);
                if (txtRemainBusu != null)
                {
                    txtRemainBusu.Text = remainBusu(header).ToString();
                }
            }
        }

        private static int remainBusu(CopyRequestHeaderInfo header)
        {
            // The remaining count can be negative. Example: counts 5, 2 and 1 with 3 already
            // printed give 5.
            return header.BUSU_ALL + header.BUSU_SHIJISHO + header.BUSU_BUHINHYO_SHIJISHO - header.BUSU_ZUMI;
        }

        private int printBusu()
        {
            int busu;
            // A print-count box that is blank or not a number counts as 0.
            return int.TryParse((txtPrintBusu.Text ?? string.Empty).Trim(), out busu) ? busu : 0;
        }

        /// <summary>
        /// 出力前の印刷部数チェック：出力登録では 1 以上、未印刷部数以下。完了済みからの再出力は 1 以上。
        /// </summary>
        public void checkPrintBusu(CopyRequestHeaderInfo header, MODE gamenMode)
        {
            int busu = printBusu();
            // Printing needs at least one copy in every mode. The message argument is the text
            // box's Name.
            if (busu < 1)
            {
                txtPrintBusu.SetErrorColor();
                txtPrintBusu.Focus();
                throw new LogicException("E0001", txtPrintBusu.Name);
            }
            // Only when registering output is the print count limited to the remaining copies.
            // Reprinting in other modes only needs 1 or more.
            if (gamenMode == MODE.OUTPUT_REGIST && busu > remainBusu(header))
            {
                txtPrintBusu.SetErrorColor();
                txtPrintBusu.Focus();
                throw new LogicException("E0004", txtPrintBusu.Name, remainBusu(header).ToString(), busu.ToString());
            }
            txtPrintBusu.ResetErrorColor();
        }

        /// <summary>
        /// 出力した印刷部数を印刷済部数に足し、印刷済・未印刷部数の表示を更新する
        /// </summary>
        public void updateBusuZumi(CopyRequestHeaderInfo header)
        {
            // The current print count is added to the printed total, so calling this twice for one
            // output counts it twice.
            header.BUSU_ZUMI += printBusu();
            txtCompletePrintBusu.Text = header.BUSU_ZUMI.ToString();
            // The display is clamped at 0, while remainBusu itself can go negative after
            // over-printing.
            txtRemainBusu.Text = Math.Max(0, remainBusu(header)).ToString();
        }

        #endregion

        #region 登録前チェック

        /// <summary>
        /// 登録前のチェック：明細の図番・作業、作番か負担コードのどちらか、負担コードがマスタにあること、
        /// コピー依頼は全行部品照合済み（処理区分あり）、部数は 1 部以上。誤りは LogicException。
        /// </summary>
        public void checkInput(SheetView sheet, Dictionary<string, int> colIdxList, IList<CopyRequestMeisaiInfo> meisai,
                               DataTable futanCodeList, CopyRequestHeaderInfo header)
        {
            // The row checks run first, so a bad row is reported before any header problem.
            checkZubanAllRows(sheet, colIdxList, meisai);
            checkSagyoAllRows(sheet, colIdxList, meisai);

            if (string.IsNullOrWhiteSpace(header.SAKUBAN) && string.IsNullOrWhiteSpace(header.FUTAN_CODE))
            {
                // 作番か負担コードを入力してください
                throw new LogicException("E0001", "作番");
            }
            // The code lookup is skipped when no list was given or the list has no columns.
            if (!string.IsNullOrWhiteSpace(header.FUTAN_CODE) && futanCodeList != null && futanCodeList.Columns.Count > 0)
            {
                string code = header.FUTAN_CODE.Trim();
                // 負担コードの列（CD、無ければ先頭の列）
                int col = futanCodeList.Columns.Contains("CD") ? futanCodeList.Columns.IndexOf("CD") : 0;
                // Both sides are trimmed, so spaces around the code do not make it unknown.
                bool exists = futanCodeList.Rows.Cast<DataRow>().Any(r => code == r[col].ToString().Trim());
                if (!exists)
                {
                    throw new LogicException("E0112", code, "負担コード");
                }
            }
            // Counts and parts-check results are required only for the request type "コピー依頼".
            if ("コピー依頼" == header.REQUEST_KBN)
            {
                if (header.BUSU_ALL < 1)
                {
                    throw new LogicException("E0001", "部数");
                }
                // A blank SHORI_KBN on any row means the parts check has not been run since the
                // last change.
                if (meisai.Any(m => string.IsNullOrWhiteSpace(m.SHORI_KBN)))
                {
                    // 部品照合実行ボタンを押下した後に処理してください。
                    throw new LogicException("ES0018");
                }
            }
        }

        #endregion

        #region 画面

        /// <summary>
        /// 呼出元をたどってメイン画面を探す（大図課一覧などから開いたとき）。無ければ null。
        /// </summary>
        public DmsBaseForm getMainForm(DmsBaseForm form)
        {
            DmsBaseForm current = form;
            while (current != null)
            {
                if (current is DrawingManagementParking.Window.G0002P_Main) return current;
                // The chain goes through Owner when it is a DmsBaseForm, otherwise through
                // OwnerForm, and ends when both are null.
                current = (current.Owner as DmsBaseForm) ?? current.OwnerForm;
            }
            return null;
        }

        #endregion

        #region 入庫登録

        /// <summary>入庫登録で送る依頼・明細・レコードID と、登録できたときの画面の処理（setRegistSource で受け取る）</summary>
        private Func<CopyRequestHeaderInfo> headerSource;
        private Func<IList<CopyRequestMeisaiInfo>> meisaiSource;
        private Func<string> recordIdSource;
        private Action<string> registered;

        /// <summary>
        /// 入庫登録が使う画面の依頼・明細・レコードID と、登録後の処理（新しいレコードIDを受け取る）を受け取る
        /// </summary>
        public void setRegistSource(Func<CopyRequestHeaderInfo> header, Func<IList<CopyRequestMeisaiInfo>> meisai, Func<string> recordId, Action<string> registered)
        {
            // Delegates are stored instead of values, so registNyuko reads the screen's current
            // header, rows and record ID at the moment it runs.
            this.headerSource = header;
            this.meisaiSource = meisai;
            this.recordIdSource = recordId;
            this.registered = registered;
        }

        /// <summary>
        /// 入庫登録（原図庫）：確認のうえ、依頼を「納入」（IRAI_STATUS=2）にして登録・更新する。
        /// 登録できたら完了メッセージを出し、画面の登録後の処理を呼ぶ。
        /// </summary>
        public void registNyuko(string dataKbn)
        {
            CopyRequestHeaderInfo header = headerSource();
            IList<CopyRequestMeisaiInfo> meisai = meisaiSource();
            string recordId = recordIdSource() ?? string.Empty;
            // The form holding the spreadsheet is used for the request's wait cursor and messages.
            DmsBaseForm form = (DmsBaseForm)spread.FindForm();

            // If the confirmation is not answered Yes, it returns before any data is changed.
            if (DMSMessageBox.ShowMessage("Q0002", DmsLanguage.GetText(LabelId.LABEL_9991011), DmsLanguage.GetText(LabelId.Lbl_Toroku)) != DialogResult.Yes)
            {
                return;
            }

            // Blank rows are removed and the indent is stripped before checking and sending, so
            // the server receives bare drawing numbers. The finally block puts the indent back.
            deleteBlankZubanRows(meisai);
            delIndentZubanAllRow(meisai);
            try
            {
                checkZubanAllRows(spread.ActiveSheet, colIdxOf(spread.ActiveSheet), meisai);
                checkSagyoAllRows(spread.ActiveSheet, colIdxOf(spread.ActiveSheet), meisai);

                // The old status is kept so it can be restored on any failure below.
                string oldStatus = header.IRAI_STATUS;
                // Only a new or "0" request becomes "2". Any other status is sent unchanged.
                if (string.IsNullOrEmpty(header.IRAI_STATUS) || "0" == header.IRAI_STATUS)
                {
                    header.IRAI_STATUS = "2";
                }
                if (string.IsNullOrEmpty(header.HAKKO_NAME))
                {
                    header.HAKKO_NAME = DrawingManagementCommon.Data.UserInfo.GetInstance().UserName;
                }

                using (DmsWebRequest req = new DmsWebRequest(form))
                {
                    req.WebAPI = WebAPIDefine.SinseiTourokuParking;
                    req.ProcName = DmsLanguage.GetText(LabelId.Lbl_Toroku);
                    req.ProcId = ProcDefine.FORM_OPEN_UPDATE;
                    req.SetParams(JSON_REQ.CopyRequestHeaderInfo.ToString(), header);
                    req.SetParams(JSON_REQ.CopyRequestMeisaiList.ToString(), meisai);
                    // An empty record ID means a new registration. Otherwise the existing record
                    // is updated.
                    req.SetParams(JSON_REQ.ProcType.ToString(), (recordId.Length == 0 ? REQUEST_PROC_TYPE.REGIST : REQUEST_PROC_TYPE.UPDATE).ToString());
                    req.SetParams(JSON_REQ.RecordId_CopyRequest.ToString(), recordId);
                    req.SetParams(JSON_REQ.GroupIdList.ToString(), groupIdList);
                    req.SetParams(JSON_REQ.KomokuIdList.ToString(), komokuIdList);
                    req.SetParams(JSON_REQ.DataKbn.ToString(), dataKbn);

                    if (!req.DoPostAsync(true).Result || !string.IsNullOrWhiteSpace(req.ResMessageId))
                    {
                        header.IRAI_STATUS = oldStatus;
                        return;
                    }
                    // Per-record errors in ErrorRecords also fail the registration and are shown
                    // together.
                    List<DmsRecordFile> errors = req.DeserializeObject<List<DmsRecordFile>>("ErrorRecords");
                    if (errors != null && errors.Count > 0)
                    {
                        header.IRAI_STATUS = oldStatus;
                        DMSMessageBox.ShowProccessErrorBulk(req.ProcName, errors);
                        return;
                    }
                    DMSMessageBox.ShowMessage("I0001", DmsLanguage.GetText(LabelId.Lbl_Toroku));
                    // A new registration takes the record ID that the server returns. An update
                    // keeps the current one.
                    string newId = recordId.Length == 0 ? req.DeserializeObject<string>("CopyIraiRecordId") : recordId;
                    registered(newId);
                }
            }
            finally
            {
                // Runs after success, failure or an exception. An empty list gets one blank row so
                // the spreadsheet still has an input row, and a non-empty list gets its indent
                // back.
                if (meisai.Count == 0) meisai.Add(new CopyRequestMeisaiInfo());
                else addIndentZubanAllRow(meisai);
            }
        }

        /// <summary>
        /// 明細スプレッドの列名（DataField と TARGET などの見出し）→ 列番号
        /// </summary>
        private static Dictionary<string, int> colIdxOf(SheetView sheet)
        {
            Dictionary<string, int> list = new Dictionary<string, int>();
            for (int i = 0; i < sheet.ColumnCount; i++)
            {
                // A column without a DataField is named by its first header row's text. For
                // duplicate names the first column wins.
                string name = sheet.Columns[i].DataField ?? sheet.ColumnHeader.Cells[0, i].Text;
                if (!string.IsNullOrEmpty(name) && !list.ContainsKey(name)) list.Add(name, i);
            }
            return list;
        }

        #endregion

        #region 印刷・出力

        /// <summary>
        /// コピー依頼書を印刷する：サーバーが作る依頼書の PDF を受け取り、印刷する
        /// </summary>
        public void print(DmsBaseForm form, CopyRequestHeaderInfo header, IList<CopyRequestMeisaiInfo> meisai, string recordId, string kaiteiNo, bool isGenzukoUser)
        {
            // The dates are reformatted on a deep copy, so the screen's header keeps its display
            // strings.
            CopyRequestHeaderInfo hdr = header.getDeepCopy();
            DateTime date;
            // Dates that do not parse are sent unchanged.
            if (DateTime.TryParse(header.HAKKO_DATE, out date)) hdr.HAKKO_DATE = date.ToString("yyyyMMddHHmmss");
            if (DateTime.TryParse(header.KIBO_NOKI, out date)) hdr.KIBO_NOKI = date.ToString("yyyy/MM/dd HH:mm:ss");

            using (DmsWebRequest req = new DmsWebRequest(form))
            {
                req.WebAPI = WebAPIDefine.IX_QS0006;
                req.ProcName = DmsLanguage.GetText(LabelId.PG0006_PRINT);
                req.ProcId = ProcDefine.PRO0035;
                req.SetParams(JSON_REQ.CopyRequestHeaderInfo.ToString(), hdr);
                req.SetParams(JSON_REQ.CopyRequestMeisaiList.ToString(), meisai);
                req.SetParams(JSON_REQ.DownloadType.ToString(), "PREVIEW");
                req.SetParams(JSON_REQ.DataKbn.ToString(), this.DataKbn);

                DmsRecordFile recordFile = new DmsRecordFile();
                recordFile.RECORD_ID = recordId;
                recordFile.SetHiddenPath(false);
                string dir = recordFile.Hidden_PdfPath;
                // A timestamp in the name keeps each preview distinct inside the record's hidden
                // PDF folder.
                string name = "Preview_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".pdf";
                Directory.CreateDirectory(dir);

                // Printing happens only when a file was saved and no message came back.
                if (req.DoDownload(dir, name, true, false).Result && string.IsNullOrWhiteSpace(req.ResMessageId))
                {
                    int kaitei;
                    // A revision number that does not parse becomes 0, because TryParse sets its
                    // output to 0 on failure.
                    int.TryParse(kaiteiNo, out kaitei);
                    DmsPrint.PrintPdf(new List<DmsPrintItem>
                    {
                        new DmsPrintItem { RECORD_ID = recordId, KAITEI_NO = kaitei, FilePath = Path.Combine(dir, name) }
                    });
                }
            }
        }

        /// <summary>
        /// ブレインテック（出力機 1 号機・2 号機）の出力先などをサーバーから取る。取れなければ null。
        /// </summary>
        public Dictionary<string, string> getBrainTechInfo(DmsBaseForm form, string machineNo, string recordId)
        {
            using (DmsWebRequest req = new DmsWebRequest(form))
            {
                req.WebAPI = WebAPIDefine.PostRecord;
                req.ProcName = DmsLanguage.GetText(LabelId.PG0006_PRINT);
                req.ProcId = ProcDefine.PRO0004;
                req.SetParams(JSON_REQ.SearchType.ToString(), "PRINT");
                req.SetParams(JSON_REQ.RecordId_CopyRequest.ToString(), recordId);
                req.SetParams(JSON_REQ.BrainTechOutputTo.ToString(), machineNo);
                req.SetParams(JSON_REQ.DataKbn.ToString(), this.DataKbn);

                // The empty string passed to DoPostAsync means no message ID is silenced.
                if (req.DoPostAsync(true, "").Result && string.IsNullOrWhiteSpace(req.ResMessageId))
                {
                    // The result is null when the reply has no BrainTechInfo key.
                    return req.DeserializeObject<Dictionary<string, string>>(JSON_RES.BrainTechInfo.ToString());
                }
            }
            return null;
        }

        /// <summary>
        /// 出力する図面の最終版ファイルを一時フォルダに「図番.拡張子」で受け取る（既にあれば受け取らない）。
        /// ページの無い図面は出力できないので false。
        /// </summary>
        public bool getOutputFile(DmsBaseForm form, CopyRequestMeisaiInfo item, string tempFolderPath)
        {
            // A drawing with no pages cannot be output, so it returns false without calling the
            // server.
            if (item.PAGECOUNT_TOTAL <= 0) return false;
            string zuban = delIndent(item.ZUBAN);
            // tempFolderPath is joined by plain concatenation, so it must end with a separator. A
            // file already fetched as .pdf or .tif is reused.
            if (File.Exists(tempFolderPath + zuban + ".pdf") || File.Exists(tempFolderPath + zuban + ".tif")) return true;

            // Files are downloaded into an "Origin" subfolder under the server's name first, so
            // the rename below cannot collide with the server name.
            string destPath = tempFolderPath + "Origin" + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(destPath);
            using (DmsWebRequest req = new DmsWebRequest(form))
            {
                req.WebAPI = WebAPIDefine.IX_QS0006;
                req.ProcName = DmsLanguage.GetText(LabelId.PG0006_PRINT);
                req.SetParams(JSON_REQ.DownloadType.ToString(), "OUTPUT");
                req.SetParams("FileType", "PDF");
                req.SetParams("RECORD_ID", item.RECORD_ID);
                req.SetParams("KAITEI_NO", item.KAITEI_NO);

                if (req.DoDownload(destPath, null, true, false).Result && string.IsNullOrWhiteSpace(req.ResMessageId))
                {
                    string fileName = req.DownloadFileName;
                    // The file is renamed to the bare drawing number with the server's extension,
                    // which is the name doOutput looks for.
                    File.Move(destPath + fileName, tempFolderPath + zuban + Path.GetExtension(fileName));
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// ブレインテックへの出力：出力票（1 全体、2 指示書、3 部品表・指示書）ごとに、対象の図面ファイルを
        /// 出力先（info["PATH"]）へ「連番4桁+図番_作業-票番号.拡張子」で置き、ジョブ定義（依頼番号-票番号.lst）を書く。
        /// ジョブ定義は GP0003_CopyRequest と同じ形式（[JobDefine] に共通設定 info["COMMON_SETTING"]・用紙・折り・部数・押印、
        /// [Files] にファイル、[FileDefineN] に出力サイズ）。
        /// 部数は isPrint なら画面の印刷部数を未印刷の分から全体・指示書・部品表指示書の順に割り当て、そうでなければ依頼の部数。
        /// 図面ファイルが無ければメッセージを出して false。
        /// </summary>
        public bool doOutput(CopyRequestHeaderInfo header, List<CopyRequestMeisaiInfo> list, Dictionary<string, string> info, string tempFolderPath, bool isPrint)
        {
            string destPath = info["PATH"];
            // COMMON_SETTING is optional, and a missing or null value adds no lines. PATH is
            // required.
            string commonInfo = info.ContainsKey("COMMON_SETTING") ? info["COMMON_SETTING"] ?? string.Empty : string.Empty;
            int[] copies = sheetCopies(header, isPrint);

            for (int sheetNo = 1; sheetNo <= 3; sheetNo++)
            {
                // An output sheet with no copies is skipped, and no job file is written for it.
                if (copies[sheetNo - 1] <= 0) continue;

                List<string> files = new List<string>();
                List<string> defines = new List<string>();
                foreach (CopyRequestMeisaiInfo item in list.Where(m => isSheetTarget(sheetNo, m)))
                {
                    string zuban = delIndent(item.ZUBAN);
                    // A .pdf is preferred over a .tif when both exist.
                    string source = new[] { ".pdf", ".tif" }.Select(ext => tempFolderPath + zuban + ext).FirstOrDefault(File.Exists);
                    if (source == null)
                    {
                        DMSMessageBox.ShowMessage("E0099", tempFolderPath + zuban);
                        // It stops at the first missing file. Files and job definitions already
                        // written for earlier sheets stay in the output folder.
                        return false;
                    }
                    int count = files.Count + 1;
                    string ext = Path.GetExtension(source);
                    // The counter is per sheet and starts at 1. For example, the second file of
                    // sheet 2 with drawing "AB-1", work "X" and a .pdf becomes "0002AB-1_X-2.pdf".
                    string fileName = string.Format("{0:0000}{1}_{2}-{3}{4}", count, zuban, item.SAGYO ?? string.Empty, sheetNo, ext);
                    File.Copy(source, Path.Combine(destPath, fileName), true);
                    // The job entry uses the same number, for example
                    // "File2=0002AB-1_X-2.pdf,PDF". Any other extension is declared as TIFF.
                    files.Add(string.Format("File{0}={1},{2}", count, fileName, ".pdf" == ext ? "PDF" : "TIFF"));

                    // 変更サイズ（原寸は作図サイズ）。ページごとにサイズが混在する図面は指定しない
                    string pageSize = SIZE_GENSUN == item.PAPER_SIZE ? item.PAPER_SIZE_DEF : item.PAPER_SIZE;
                    // OutSize is the second character of the size, so "A3" gives "3". Sizes
                    // shorter than two characters produce no definition, so that file keeps its
                    // original size.
                    if (!string.IsNullOrEmpty(pageSize) && pageSize.Length >= 2 && SIZE_MIXED != pageSize)
                    {
                        // FileDefine numbers follow the File numbers, so they can skip values when
                        // some files have no size definition.
                        string define = string.Format("[FileDefine{0}]\nOutSize={1}", count, pageSize.Substring(1, 1));
                        // The A4 rotation is added only for an explicitly chosen A4, not when an
                        // original-size drawing happens to be A4.
                        if (SIZE_GENSUN != item.PAPER_SIZE && "A4" == pageSize) define += "\nDrawingRotateA4=1";
                        defines.Add(define);
                    }
                }
                // A sheet with no matching rows writes no job file.
                if (files.Count == 0) continue;

                // The job file is named after the request number and the sheet, for example
                // "{COPY_REQUEST_NO}-2.lst".
                string jobFileName = string.Format("{0}-{1}.lst", header.COPY_REQUEST_NO, sheetNo);
                StringBuilder job = new StringBuilder();
                job.AppendLine("[JobDefine]");
                job.AppendLine("Job=" + jobFileName);
                // The common settings are copied one line per line. Blank lines are dropped and a
                // trailing CR is removed, so CRLF and LF input give the same result.
                foreach (string line in commonInfo.Split('\n').Where(l => !string.IsNullOrWhiteSpace(l)))
                {
                    job.AppendLine(line.TrimEnd('\r'));
                }
                // Null paper and fold values default to "1".
                job.AppendLine("Paper=" + (header.YOUSHI_KBN ?? "1"));
                job.AppendLine("Fold=" + (header.ORI_KBN ?? "1"));
                job.AppendLine("Copy=" + copies[sheetNo - 1]);
                // Stamping is enabled when either flag is "1". StampNo is 9 when IN_SONAE is set,
                // and 8 when only IN_HIDUKE is set.
                if ("1" == header.IN_SONAE || "1" == header.IN_HIDUKE)
                {
                    job.AppendLine("Stamp=1");
                    job.AppendLine("StampNo=" + ("1" == header.IN_SONAE ? "9" : "8"));
                    job.AppendLine("StampColor=2");
                    job.AppendLine("StampDate=1");
                    job.AppendLine("StampPositionMode=0");
                }
                job.AppendLine();
                job.AppendLine("[Files]");
                files.ForEach(f => job.AppendLine(f));
                foreach (string define in defines)
                {
                    job.AppendLine();
                    foreach (string line in define.Split('\n')) job.AppendLine(line);
                }
                // The job file is written after all of its sheet's files have been copied.
                File.WriteAllText(Path.Combine(destPath, jobFileName), job.ToString());
            }
            return true;
        }

        /// <summary>
        /// 出力票の対象：1 全体は全行、2 指示書、3 部品表・購入仕様書・指示書
        /// </summary>
        private static bool isSheetTarget(int sheetNo, CopyRequestMeisaiInfo item)
        {
            switch (sheetNo)
            {
                case 1: return true;
                case 2: return "指示書".Equals(item.DOCUMENT_TYPE);
                // Sheet 3 also takes instruction documents, so an instruction row appears on all
                // three sheets.
                default: return "部品表".Equals(item.DOCUMENT_TYPE) || "(PG)購入仕様書".Equals(item.DOCUMENT_TYPE) || "指示書".Equals(item.DOCUMENT_TYPE);
            }
        }

        /// <summary>
        /// 出力票ごとの部数（全体、指示書、部品表・指示書）。isPrint なら印刷済部数の後から印刷部数の分だけを順に割り当てる。
        /// </summary>
        private int[] sheetCopies(CopyRequestHeaderInfo header, bool isPrint)
        {
            // Without isPrint, each sheet gets the full count from the request.
            int[] busu = { header.BUSU_ALL, header.BUSU_SHIJISHO, header.BUSU_BUHINHYO_SHIJISHO };
            if (!isPrint) return busu;

            int skip = header.BUSU_ZUMI;
            int rest = printBusu();
            int[] copies = new int[3];
            for (int i = 0; i < 3; i++)
            {
                // Copies already printed are used up sheet by sheet before the print count is
                // shared out. Example: counts 3, 2 and 2, with 4 already printed and 2 to print,
                // give 0, 1 and 1.
                int remain = Math.Max(0, busu[i] - skip);
                skip = Math.Max(0, skip - busu[i]);
                copies[i] = Math.Min(remain, rest);
                rest -= copies[i];
            }
            return copies;
        }

        #endregion
    }
}
