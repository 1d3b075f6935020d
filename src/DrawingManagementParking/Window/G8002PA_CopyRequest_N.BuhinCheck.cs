/*
 * Runs the parts check on the copy request's detail rows and handles the option controls that
 * change the shared header. A check removes blank rows, validates every row, queries data for the
 * distinct drawing numbers and merges extra file values into the result rows. It then copies the
 * results into the matching meisai entries, classifies each entry's processing kind and adds copy
 * counts per paper size into header before redrawing Spr_Detail. All methods share the form's
 * header, meisai, fnc and Spr_Detail, and deleting duplicates refuses to run until every row has
 * been classified by a check. Option changes may clear the check results, so the check has to run
 * again afterwards.
 */
using DrawingManagementCommon;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Lang;
using DrawingManagementParking.Common;
using DrawingManagementParking.Data;
using FarPoint.Win.Spread; // SpreadJ
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using static DrawingManagementParking.Common.CopyRequestCommonFunc;

/// <summary>
/// コピー依頼
/// </summary>
namespace DrawingManagementParking.Window
{
    public partial class G8002PA_CopyRequest_N : DmsBaseForm
    {
        /// <summary>
        /// 部品照合情報取得
        /// </summary>
        /// <param name="isNeedConfirm">事前確認を行うか</param>
        /// <returns>成功/失敗</returns>
        private bool getBuhinCheckInfo(bool isNeedConfirm = true)
        {
            // ret stays false on every early exit and becomes true only after the results are
            // shown. Exceptions are not caught here and reach the caller, but the finally block
            // runs on every exit.
            bool ret = false;
            SheetView sheet = Spr_Detail.ActiveSheet;
            try
            {
                DataTable dtBuhinCheck;
                // With isNeedConfirm false the Q0002 dialog is skipped, so a caller that has
                // already asked can run the check directly.
                if (isNeedConfirm)
                {
                    // 事前確認
                    string message = "Q0002";
                    object[] parameter = new string[] { DmsLanguage.GetText(LabelId.LABEL_7000045), DmsLanguage.GetText(LabelId.CONFIRM_2031) };//部品照合実行 処理を実行しますか？
                    DMSMessageBoxResult result = DMSMessageBox.ShowMessage(message, parameter);
                    // Any answer other than Yes returns false before anything is removed, but the
                    // finally block still runs on the unchanged list.
                    if (result != DMSMessageBoxResult.Yes)
                    {
                        return ret;
                    }
                }
                // 空白行を削除(リスト)
                fnc.deleteBlankZubanRows(meisai);

                // 全行インデントを削除
                fnc.delIndentZubanAllRow(meisai);

                // 全件チェック
                fnc.checkZubanAllRows(sheet, colIdxList, meisai);
                // Blank rows are removed and indentation is stripped before both whole-list
                // checks, so the checks and the query below see bare drawing numbers. The finally
                // block puts the indent back.
                fnc.checkSagyoAllRows(sheet, colIdxList, meisai);

                // An empty list here means no drawing number was entered. ES0007 is shown and one
                // empty row is added so the spread keeps a line to edit. Because that row is added
                // before finally runs, the finally block then takes its re-indent branch.
                if (meisai.Count == 0)
                {
                    DMSMessageBox.ShowMessage("ES0007");    //指定した条件で該当データが一つも存在しない場合
                    meisai.Add(new CopyRequestMeisaiInfo());    // 空白行追加
                    return ret;
                }
                // 部品照合実行
                if (fnc.getZubanData(this, header, meisai, fnc.getZubanDistinct(meisai), out dtBuhinCheck))
                {
                    // getZubanData is given the distinct drawing numbers and fills dtBuhinCheck.
                    // If it returns false nothing below runs and false is returned.
                    foreach (DataRow item in dtBuhinCheck.Rows)
                    {
                        // Only result rows whose DL_FLG reads "1" get values from checkFileData.
                        // Other rows reach setBuhinCheckInfo exactly as fetched.
                        if ("1" == item["DL_FLG"].ToString())
                        {
                            // 処理区分の算出
                            string ryakuban = item[TBW_RECORD.RYAKUBAN.ToString()].ToString();
                            string bunsho = item[TBW_RECORD.BUNSHO_KANRI_NO.ToString()].ToString();
                            string documentType = item[COLUMNS_MEISAI_INFO.DOCUMENT_TYPE.ToString()].ToString();
                            // The returned map goes from column name to value, and each entry
                            // overwrites that column of this result row, so setBuhinCheckInfo
                            // reads the merged values. A key that is not a column of dtBuhinCheck
                            // makes the DataRow indexer throw.
                            var dic = fnc.checkFileData(this, header, meisai, ryakuban, bunsho, documentType);
                            if (dic != null)
                            {
                                foreach (string key in dic.Keys)
                                {
                                    item[key] = dic[key];
                                }
                            }
                            else
                            {
                                // A null map aborts the whole check: no detail row is updated,
                                // even from result rows that were already merged.
                                return ret;
                            }
                        }
                    }

                    // 部品照合画面の表示
                    setBuhinCheckInfo(dtBuhinCheck);

                    // Set only after setBuhinCheckInfo returned without throwing.
                    ret = true;
                }
            }
            finally
            {
                // 図番が空白の場合は空白行を表示する
                if (meisai.Count == 0)
                {
                    // Whatever path left the try block, meisai is never left empty.
                    meisai.Add(new CopyRequestMeisaiInfo());
                }
                else
                {
                    // 先頭行は必ずインデント解除
                    fnc.addIndentZubanAllRow(meisai);
                }
            }
            // Reached with true on success, or with false when getZubanData reported failure.
            return ret;
        }
        /// <summary>
        /// 部品照合画面の表示
        /// </summary>
        /// <param name="table"></param>
        private void setBuhinCheckInfo(DataTable table)
        {
            // 部品照合結果の初期化
            fnc.resetBuhinCheckInfo(header, meisai, false);

            // スプレッドの再描画を止める
            Spr_Detail.SuspendLayout();

            // 部品照合実行
            foreach (DataRow dr in table.Rows)
            {
                // Each result row carries a drawing number and a work value. "ALL" in SAGYO_TO
                // matches every detail row with that drawing number; any other value must match
                // SAGYO exactly. When several result rows match the same detail row, the last one
                // in table order wins because each overwrites the fields.
                string zuban = dr["ZUBAN"].ToString();
                string sagyo = dr["SAGYO_TO"].ToString();

                // 指定した図番・作業の行情報を取得する
                List<CopyRequestMeisaiInfo> filterMeisai = null;
                if ("ALL" == sagyo)
                {
                    filterMeisai = meisai.Where(s => s.ZUBAN == zuban).ToList();
                }
                else
                {
                    filterMeisai = meisai.Where(s => s.ZUBAN == zuban && s.SAGYO == sagyo).ToList();
                }
                // 指定した行情報の部品照合結果を設定する
                foreach (CopyRequestMeisaiInfo item in filterMeisai)
                {
                    // Text columns use as string ?? string.Empty, so DBNull or a non-string value
                    // becomes an empty string instead of throwing.
                    item.RECORD_ID = dr[COLUMNS_MEISAI_INFO.RECORD_ID.ToString()] as string ?? string.Empty;
                    item.KAITEI_NO = dr[COLUMNS_MEISAI_INFO.KAITEI_NO.ToString()] as string ?? string.Empty;
                    item.STATUS = dr[COLUMNS_MEISAI_INFO.STATUS.ToString()] as string ?? string.Empty;
                    item.HINMEI = dr[COLUMNS_MEISAI_INFO.HINMEI.ToString()] as string ?? string.Empty;
                    item.DOCUMENT_TYPE = dr[COLUMNS_MEISAI_INFO.DOCUMENT_TYPE.ToString()] as string ?? string.Empty;
                    item.DOCUMENT_KBN = dr[COLUMNS_MEISAI_INFO.DOCUMENT_KBN.ToString()] as string ?? string.Empty;
                    item.TECH_KBN = dr[COLUMNS_MEISAI_INFO.TECH_KBN.ToString()] as string ?? string.Empty;
                    item.SONAE = dr[COLUMNS_MEISAI_INFO.SONAE.ToString()] as string ?? string.Empty;
                    // Page counts are parsed from text, so these columns must hold integers.
                    // DBNull turns into an empty string, and that or any non-numeric text makes
                    // int.Parse throw FormatException.
                    item.PAGECOUNT_A1 = int.Parse(dr[COLUMNS_MEISAI_INFO.PAGECOUNT_A1.ToString()].ToString());
                    item.PAGECOUNT_A2 = int.Parse(dr[COLUMNS_MEISAI_INFO.PAGECOUNT_A2.ToString()].ToString());
                    item.PAGECOUNT_A3 = int.Parse(dr[COLUMNS_MEISAI_INFO.PAGECOUNT_A3.ToString()].ToString());
                    item.PAGECOUNT_A4 = int.Parse(dr[COLUMNS_MEISAI_INFO.PAGECOUNT_A4.ToString()].ToString());
                    item.PAGECOUNT_TOTAL = int.Parse(dr[COLUMNS_MEISAI_INFO.PAGECOUNT_TOTAL.ToString()].ToString());
                    // Plain ToString is used here, so DBNull yields an empty string;
                    // addPrintCount, however, reads PAPER_SIZE, not this field.
                    item.PAPER_SIZE_DEF = dr[COLUMNS_MEISAI_INFO.PAPER_SIZE_DEF.ToString()].ToString();
                    item.OLD_DATA_FLG = dr["OLD_DATA_FLG"].ToString();
                    // SIZE_PER_PAGE is overwritten only when PAPER_SIZE_DEF is "M"; for other
                    // values the row keeps whatever it held before.
                    if ("M".Equals(item.PAPER_SIZE_DEF))
                    {
                        item.SIZE_PER_PAGE = dr["SIZE_PER_PAGE"].ToString();
                    }
                }
            }

            // チェック用Dictionary
            Dictionary<string, object> dicChecker = new Dictionary<string, object>();
            // Second pass over every detail row in list order, with meisaiIdx also used as the
            // spread row index for coloring. One dicChecker is passed for all rows, so whatever
            // checkDuplication records for a row is visible when later rows are checked.
            for (int meisaiIdx = 0; meisaiIdx < meisai.Count; meisaiIdx++)
            {
                CopyRequestMeisaiInfo item = meisai[meisaiIdx];

                int meisaiCount = 0;    // 明細行の数。先頭行のみ件数を計算する。
                if (meisaiIdx == 0)
                {
                    meisaiCount = meisai.Count;
                }
                else
                {
                    meisaiCount--;
                }

                // 修正サイズの設定
                fnc.setModifySize(item);
                // 処理区分の判定
                setShoriKbn(dicChecker, item);

                // サイズ・枚数計算
                // 出力する以外は足さない
                Spr_Detail.ActiveSheet.Rows[meisaiIdx].ResetBackColor();
                // The background is reset first, so a row that was grey from an earlier check
                // loses the grey if it now outputs. Only "出力する" rows add to the per-size totals.
                if ("出力する" == item.SHORI_KBN)
                {
                    addPrintCount(item, meisaiCount);
                }
                else
                {
                    // 処理区分が「出力する」以外の行はグレー表示
                    Spr_Detail.ActiveSheet.Rows[meisaiIdx].BackColor = DmsConstColor.SPREAD_TORIKESHI_LINE_COLOR;
                }
            }
            // 文書区分ごとのソートキーの設定
            fnc.setSortKeyDoctypeAllRows(meisai);

            // 設定内容の再確認
            setSettings(true);

            // コピー枚数の合計
            header.COPY_NUM_A1 = header.BUSU_ALL_A1 + header.BUSU_SHIJISHO_A1 + header.BUSU_BUHINHYO_SHIJISHO_A1;
            // Each size total is the sum of the three categories accumulated by addPrintCount,
            // e.g. BUSU_ALL_A3 10, BUSU_SHIJISHO_A3 2 and BUSU_BUHINHYO_SHIJISHO_A3 4 give
            // COPY_NUM_A3 16.
            header.COPY_NUM_A2 = header.BUSU_ALL_A2 + header.BUSU_SHIJISHO_A2 + header.BUSU_BUHINHYO_SHIJISHO_A2;
            header.COPY_NUM_A3 = header.BUSU_ALL_A3 + header.BUSU_SHIJISHO_A3 + header.BUSU_BUHINHYO_SHIJISHO_A3;
            header.COPY_NUM_A4 = header.BUSU_ALL_A4 + header.BUSU_SHIJISHO_A4 + header.BUSU_BUHINHYO_SHIJISHO_A4;

            // 締機コピー枚数計算
            fnc.setBusuCopyCount(header);

            // スプレッドの表示
            setSpread();

            // スプレッドの再描画を再開する
            Spr_Detail.ResumeLayout();
        }
        /// <summary>
        /// 処理区分の判定
        /// </summary>
        /// <param name="checker"></param>
        /// <param name="item"></param>
        private void setShoriKbn(Dictionary<string, object> checker, CopyRequestMeisaiInfo item)
        {
            // 対象行のチェック
            bool isCheck = fnc.checkDuplication(checker, item);

            // 対象行の情報
            string status = item.STATUS;
            // Status strings are compared exactly, so only the literal "承認済み" counts as approved.
            bool approved = "承認済み" == status;
            // Both unregistered spellings lead to a registration request.
            bool notExist = "ファイル未登録" == status || "未登録" == status;
            bool scrapDrawing = "使用禁止(廃図)" == status;

            // 処理区分の選択(エラー優先度)
            string shoriKbn = "エラー";
            // Priority: an unregistered status beats duplication, duplication beats approval, and
            // anything else stays "エラー". Example: an approved row flagged by checkDuplication
            // becomes "同一図面未出力", while a "使用禁止(廃図)" row that is not duplicated ends as "エラー".
            // Every path sets a non-empty value, which deleteSameSonae relies on to know a row has
            // been classified.
            if (notExist)
            {
                // 登録依頼
                shoriKbn = "登録依頼する";
            }
            else
            {
                // 重複している場合は、同一図面未出力に変える
                if (isCheck)
                {
                    // checkDuplication is called for every row before the status test, including
                    // rows that end as "登録依頼する".
                    shoriKbn = "同一図面未出力";
                }
                else if (approved)
                {
                    // 出力する > エラー
                    shoriKbn = "出力する";
                }
            }
            // 処理区分
            item.SHORI_KBN = shoriKbn;
        }
        /// <summary>
        /// サイズ・ページ数計算
        /// </summary>
        /// <param name="item"></param>
        /// <param name="meisaiCount">明細行数</param>
        private void addPrintCount(CopyRequestMeisaiInfo item, int meisaiCount)
        {
            // 標記サイズの取得
            string paperSizeDef = item.PAPER_SIZE;
            // 文書区分
            string docType = item.DOCUMENT_TYPE;
            // 修正サイズ
            string changeSize = item.SIZE_PER_PAGE;
            string[] splitByChangeSize = changeSize.Split(',');

            // "原寸" keeps each page at its own size: per-size page counts are multiplied by
            // header.BUSU_ALL copies. Example: PAGECOUNT_A1 1, PAGECOUNT_A3 4 and BUSU_ALL 2 add 2
            // to BUSU_ALL_A1 and 8 to BUSU_ALL_A3.
            if ("原寸".Equals(paperSizeDef))
            {
                header.BUSU_ALL_A1 += item.PAGECOUNT_A1 * header.BUSU_ALL;
                header.BUSU_ALL_A2 += item.PAGECOUNT_A2 * header.BUSU_ALL;
                header.BUSU_ALL_A3 += item.PAGECOUNT_A3 * header.BUSU_ALL;
                header.BUSU_ALL_A4 += item.PAGECOUNT_A4 * header.BUSU_ALL;
                if ("指示書".Equals(item.DOCUMENT_TYPE))
                {
                    header.BUSU_SHIJISHO_A1 += item.PAGECOUNT_A1 * header.BUSU_SHIJISHO;
                    header.BUSU_SHIJISHO_A2 += item.PAGECOUNT_A2 * header.BUSU_SHIJISHO;
                    header.BUSU_SHIJISHO_A3 += item.PAGECOUNT_A3 * header.BUSU_SHIJISHO;
                    header.BUSU_SHIJISHO_A4 += item.PAGECOUNT_A4 * header.BUSU_SHIJISHO;
                }
                // "指示書" meets both conditions, so its pages are added to all three categories and
                // appear in each term of the COPY_NUM sums. "部品表" and "(PG)購入仕様書" go only to the
                // general and combined categories.
                if ("部品表".Equals(item.DOCUMENT_TYPE) || "(PG)購入仕様書".Equals(item.DOCUMENT_TYPE) || "指示書".Equals(item.DOCUMENT_TYPE))
                {
                    header.BUSU_BUHINHYO_SHIJISHO_A1 += item.PAGECOUNT_A1 * header.BUSU_BUHINHYO_SHIJISHO;
                    header.BUSU_BUHINHYO_SHIJISHO_A2 += item.PAGECOUNT_A2 * header.BUSU_BUHINHYO_SHIJISHO;
                    header.BUSU_BUHINHYO_SHIJISHO_A3 += item.PAGECOUNT_A3 * header.BUSU_BUHINHYO_SHIJISHO;
                    header.BUSU_BUHINHYO_SHIJISHO_A4 += item.PAGECOUNT_A4 * header.BUSU_BUHINHYO_SHIJISHO;
                }
            }
            else
            {
                // For a fixed size all pages (PAGECOUNT_TOTAL) go into that one size. Example: A3
                // with PAGECOUNT_TOTAL 5 and BUSU_ALL 3 adds 15 to BUSU_ALL_A3. A value other than
                // A1 to A4 matches no case and adds nothing.
                switch (paperSizeDef)
                {
                    case "A1":
                        header.BUSU_ALL_A1 += item.PAGECOUNT_TOTAL * header.BUSU_ALL;
                        if ("指示書".Equals(item.DOCUMENT_TYPE))
                        {
                            header.BUSU_SHIJISHO_A1 += item.PAGECOUNT_TOTAL * header.BUSU_SHIJISHO;
                        }
                        if ("部品表".Equals(item.DOCUMENT_TYPE) || "(PG)購入仕様書".Equals(item.DOCUMENT_TYPE) || "指示書".Equals(item.DOCUMENT_TYPE))
                        {
                            header.BUSU_BUHINHYO_SHIJISHO_A1 += item.PAGECOUNT_TOTAL * header.BUSU_BUHINHYO_SHIJISHO;
                        }
                        break;
                    case "A2":
                        header.BUSU_ALL_A2 += item.PAGECOUNT_TOTAL * header.BUSU_ALL;
                        if ("指示書".Equals(item.DOCUMENT_TYPE))
                        {
                            header.BUSU_SHIJISHO_A2 += item.PAGECOUNT_TOTAL * header.BUSU_SHIJISHO;
                        }
                        if ("部品表".Equals(item.DOCUMENT_TYPE) || "(PG)購入仕様書".Equals(item.DOCUMENT_TYPE) || "指示書".Equals(item.DOCUMENT_TYPE))
                        {
                            header.BUSU_BUHINHYO_SHIJISHO_A2 += item.PAGECOUNT_TOTAL * header.BUSU_BUHINHYO_SHIJISHO;
                        }
                        break;
                    case "A3":
                        header.BUSU_ALL_A3 += item.PAGECOUNT_TOTAL * header.BUSU_ALL;
                        if ("指示書".Equals(item.DOCUMENT_TYPE))
                        {
                            header.BUSU_SHIJISHO_A3 += item.PAGECOUNT_TOTAL * header.BUSU_SHIJISHO;
                        }
                        if ("部品表".Equals(item.DOCUMENT_TYPE) || "(PG)購入仕様書".Equals(item.DOCUMENT_TYPE) || "指示書".Equals(item.DOCUMENT_TYPE))
                        {
                            header.BUSU_BUHINHYO_SHIJISHO_A3 += item.PAGECOUNT_TOTAL * header.BUSU_BUHINHYO_SHIJISHO;
                        }
                        break;
                    case "A4":
                        header.BUSU_ALL_A4 += item.PAGECOUNT_TOTAL * header.BUSU_ALL;
                        if ("指示書".Equals(item.DOCUMENT_TYPE))
                        {
                            header.BUSU_SHIJISHO_A4 += item.PAGECOUNT_TOTAL * header.BUSU_SHIJISHO;
                        }
                        if ("部品表".Equals(item.DOCUMENT_TYPE) || "(PG)購入仕様書".Equals(item.DOCUMENT_TYPE) || "指示書".Equals(item.DOCUMENT_TYPE))
                        {
                            header.BUSU_BUHINHYO_SHIJISHO_A4 += item.PAGECOUNT_TOTAL * header.BUSU_BUHINHYO_SHIJISHO;
                        }
                        break;
                }
            }
        }
        /// <summary>
        /// 図番（標記サイズ）同じものをスプレッドから削除
        /// </summary>
        private void deleteSameSonae()
        {
            // There is no catch, so the ES0018 LogicException goes to the caller, while the
            // finally block still guarantees at least one row.
            try
            {
                // 空白行を削除(リスト)
                fnc.deleteBlankZubanRows(meisai);

                // 処理区分に何も設定されていない(エラー)ものが一つでも存在する場合は削除処理を中止する
                int countShoriBlankRow = meisai.Where(s => string.IsNullOrWhiteSpace(s.SHORI_KBN)).Count();
                // setShoriKbn always leaves a non-empty value, so a blank SHORI_KBN marks a row
                // that no check has classified. Blank drawing rows are removed first so empty
                // lines cannot block the deletion.
                if (countShoriBlankRow > 0)
                {
                    throw new Stec.Common.Exception.LogicException("ES0018");  // 部品照合実行ボタンを押下した後に処理してください。
                }

                // Only copy requests drop rows; other request kinds keep every row.
                if ("コピー依頼".Equals(header.REQUEST_KBN))
                {
                    // 備付図面未出力 or 同一図面未出力のものを削除
                    List<CopyRequestMeisaiInfo> deleteMeisai = meisai.Where(s => "備付図面未出力".Equals(s.SHORI_KBN) || "同一図面未出力".Equals(s.SHORI_KBN)).ToList();
                    Spr_Detail.SuspendLayout();
                    // The matches are first copied into their own list, because removing items
                    // from meisai while enumerating a lazy Where over it would throw
                    // InvalidOperationException.
                    for (int i = 0; i < deleteMeisai.Count; i++)
                    {
                        CopyRequestMeisaiInfo dtlItem = deleteMeisai[i];
                        // 削除
                        meisai.Remove(dtlItem);
                    }
                    Spr_Detail.ResumeLayout();
                }
            }
            finally
            {
                // 図面がすべてない場合は空白行を追加する
                if (meisai.Count == 0)
                {
                    // Same guard as in getBuhinCheckInfo; it also runs when ES0018 is thrown.
                    meisai.Add(new CopyRequestMeisaiInfo());
                }
            }
        }
        /// <summary>
        /// 入庫ボタン押下
        /// </summary>
        private void confirmNyuko()
        {
            // 本当によろしいですか
            string message = "Q0002";
            object[] parameter = new string[] { DmsLanguage.GetText(LabelId.LABEL_9991011), DmsLanguage.GetText(LabelId.CONFIRM_2031) };
            DMSMessageBoxResult result = DMSMessageBox.ShowMessage(message, parameter);
            // Anything other than Yes leaves the header and the controls untouched.
            if (result == DMSMessageBoxResult.Yes)
            {
                // Copy requests get status "3"; work and registration requests get "4". Any other
                // REQUEST_KBN keeps its status, but the controls below are still locked.
                if ("コピー依頼" == header.REQUEST_KBN)
                {
                    header.IRAI_STATUS = "3";
                }
                else if ("作業依頼" == header.REQUEST_KBN)
                {
                    header.IRAI_STATUS = "4";
                }
                else if ("登録依頼" == header.REQUEST_KBN)
                {
                    header.IRAI_STATUS = "4";
                }
                // Row editing and both nyuko buttons are locked and Btn_Regist is enabled. The new
                // status lives only in header; this method does not save it.
                Btn_NyukoConfirm.Enabled = Btn_NyukoRegist.Enabled = false;
                Btn_Regist.Enabled = true;
                Btn_AddRow.Enabled = false;
                Btn_DelLastRow.Enabled = false;
                Spr_Detail.Enabled = false;
            }
        }
        /// <summary>
        /// 合製本依頼
        /// </summary>
        private void compBookBindingRequest()
        {
            // 本当によろしいですか
            string message = "Q0002";
            object[] parameter = new string[] { DmsLanguage.GetText(LabelId.LABEL_9991028), DmsLanguage.GetText(LabelId.CONFIRM_2031) };
            DMSMessageBoxResult result = DMSMessageBox.ShowMessage(message, parameter);

            if (result == DMSMessageBoxResult.Yes)
            {
                // The same status value as a confirmed work request, plus BRAIN_NG_FLG "1".
                header.IRAI_STATUS = "4";
                header.BRAIN_NG_FLG = "1";
                // 合製本依頼
                Btn_CompBookBinding.Enabled = false;

                // All print-count and output controls are switched off once book binding is
                // requested.
                Btn_Output1.Enabled = Btn_Output2.Enabled = false;
                Lbl_PrintBusu.Enabled = Txt_PrintBusu.Enabled = false;
                Lbl_GenzukoKomoku.Enabled = false;
                Lbl_CompletePrintBusu.Enabled = Txt_CompletePrintBusu.Enabled = false;
                Lbl_RemainBusu.Enabled = Txt_RemainBusu.Enabled = false;

                // In WinForms a disabled panel disables its children, so the panel is re-enabled
                // only if it was off. Btn_Check and Btn_DelSameSonae are then switched off one by
                // one so the check and delete actions stay unavailable.
                if (!Pnl_BtnBase.Enabled)
                {
                    Pnl_BtnBase.Enabled = true;
                    Btn_Check.Enabled = false;
                    Btn_DelSameSonae.Enabled = false;
                }
                Btn_Regist.Enabled = true;
            }
        }
        /// <summary>
        /// 留用ボタン押下
        /// </summary>
        private void ryuyou()
        {
            // 現在の内容を引き継いだコピー依頼画面を表示する
            G8002PA_CopyRequest_N form = new G8002PA_CopyRequest_N(header, meisai);
            // The new form is constructed from this form's current header and meisai objects.
            form.ShowForm(null, true);
        }
        /// <summary>
        /// 選択したテンプレートを自動で呼び出すかを確認
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Cmb_CallSetting_SelectedIndexChanged(object sender, EventArgs e)
        {
            try
            {
                // The checkbox is ticked only when mainId is non-empty and equals the selected
                // value. A null SelectedValue throws NullReferenceException on ToString, which is
                // caught and shown below.
                if (mainId != "" && mainId == Cmb_CallSetting.SelectedValue.ToString())
                {
                    // 選択中の場合はチェック
                    Chk_AutomaticallyCall.Checked = true;
                }
                else
                {
                    // 選択中ではない場合はチェック解除
                    Chk_AutomaticallyCall.Checked = false;
                }
            }
            catch (Exception exp)
            {
                ShowException(exp);
            }
        }
        /// <summary>
        /// 反映ボタンイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Btn_ReflectSetting_Click(object sender, EventArgs e)
        {
            try
            {
                SheetView sheet = Spr_Detail.ActiveSheet;
                // セルの背景色を元に戻す
                fnc.resetErrorColor(sheet, colIdxList);

                // Error colors are already reset, so an empty or whitespace name shows only E0002
                // and stops.
                if (string.IsNullOrWhiteSpace(Cmb_CallSetting.Text))
                {
                    // レイアウトテンプレートを入力してください
                    DMSMessageBox.ShowMessage("E0002",
                        new string[] { DmsLanguage.GetText(LabelId.LABEL_9991012) });
                    return;
                }

                // コンボボックスに値があるか調べる
                // 値が無いならば反映処理を行わない
                int index = Cmb_CallSetting.FindStringExact(Cmb_CallSetting.Text);
                // FindStringExact returns a negative index when no item's text matches the typed
                // text; E0112 is then shown with an empty first argument.
                if (index < 0)
                {
                    // {レイアウトテンプレートコード}が存在しません
                    DMSMessageBox.ShowMessage("E0112",
                        new string[] { "",
                            DmsLanguage.GetText(LabelId.LABEL_9991012)});
                    return;
                }

                // Selecting the found index makes the selection agree with the typed text before
                // getTemplate is called.
                Cmb_CallSetting.SelectedIndex = index;

                // テンプレート呼び出し
                getTemplate();
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }
        /// <summary>
        /// テンプレート登録処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Btn_SaveSetting_Click(object sender, EventArgs e)
        {
            try
            {
                SheetView sheet = Spr_Detail.ActiveSheet;
                // セルの背景色を元に戻す
                fnc.resetErrorColor(sheet, colIdxList);

                // Only emptiness is checked here, with E0001. Unlike reflect and delete there is
                // no lookup in the list, so a name not yet listed still reaches registTmplate.
                if (string.IsNullOrWhiteSpace(Cmb_CallSetting.Text))
                {
                    // レイアウトテンプレートを入力してください
                    DMSMessageBox.ShowMessage("E0001",
                        new string[] { DmsLanguage.GetText(LabelId.LABEL_9991012) });
                    return;
                }

                registTmplate();
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }
        /// <summary>
        /// テンプレート削除処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Btn_DeleteSetting_Click(object sender, EventArgs e)
        {
            try
            {
                SheetView sheet = Spr_Detail.ActiveSheet;
                // セルの背景色を元に戻す
                fnc.resetErrorColor(sheet, colIdxList);

                if (string.IsNullOrWhiteSpace(Cmb_CallSetting.Text))
                {
                    // レイアウトテンプレートを入力してください
                    DMSMessageBox.ShowMessage("E0002",
                        new string[] { DmsLanguage.GetText(LabelId.LABEL_9991012) });
                    return;
                }

                // コンボボックスに値があるか調べる
                // 値が無いならば削除処理を行わない
                int index = Cmb_CallSetting.FindStringExact(Cmb_CallSetting.Text);
                // Same lookup as in the reflect handler, but E0112 receives a label as its first
                // argument instead of an empty string.
                if (index < 0)
                {
                    // {レイアウトテンプレートコード}が存在しません
                    DMSMessageBox.ShowMessage("E0112",
                        new string[] {
                            DmsLanguage.GetText(LabelId.LABEL_9400019),
                            DmsLanguage.GetText(LabelId.LABEL_9991012)});
                    return;
                }

                Cmb_CallSetting.SelectedIndex = index;

                // 削除モード
                delTmplate();
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }
        /// <summary>
        /// ラジオボタンイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void onRadioButtonClick(object sender, EventArgs e)
        {
            try
            {
                // 締切コピー枚数　表示リセット要
                resetStatusTxt();

                // resetStatusTxt runs before the cast. A sender that is not a DmsRadioButton
                // throws InvalidCastException, which the catch shows.
                DmsRadioButton control = (DmsRadioButton)sender;
                changeRadioButtonSettingStatus(control);
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }
        /// <summary>
        /// 締切コピー検査画面ラジオボタンイベント処理
        /// </summary>
        /// <param name="control"></param>
        private void changeRadioButtonSettingStatus(DmsRadioButton control)
        {
            // 部品表照合クリア要フラグ
            bool buhinCheckClearFlg = false;

            // Dispatch is by control Name, so a control whose name matches no case changes no
            // header field and still reaches setSettings(false).
            switch (control.Name)
            {
                case "Rad_IraiCopy":
                case "Rad_IraiSagyo":
                case "Rad_IraiRegist":
                    // 依頼内容ラジオボタン
                    changeRequestKbn(control);
                    break;
                // ORI_KBN codes: "1", "4" and "2" for the three fold options.
                case "Chk_OriFuyo":
                    header.ORI_KBN = ("1");
                    break;
                case "Chk_OriNormal":
                    header.ORI_KBN = ("4");
                    break;
                case "Chk_OriFile":
                    header.ORI_KBN = ("2");
                    break;
                // DAISHI "0", "1" and "2" clear DAISHI_COLOR and lock the color box. Only "3"
                // unlocks it and keeps the existing color.
                case "Chk_DaishiFuyo":
                    header.DAISHI = ("0");
                    header.DAISHI_COLOR = (string.Empty);
                    Txt_DaishiColor.Enabled = false;
                    break;
                case "Chk_Daishi":
                    header.DAISHI = ("1");
                    header.DAISHI_COLOR = (string.Empty);
                    Txt_DaishiColor.Enabled = false;
                    break;
                case "Chk_Vinyl":
                    header.DAISHI = ("2");
                    header.DAISHI_COLOR = (string.Empty);
                    Txt_DaishiColor.Enabled = false;
                    break;
                case "Chk_DaishiFile":
                    header.DAISHI = ("3");
                    Txt_DaishiColor.Enabled = true;
                    break;
                // Each of these three options stores its own code when Checked and a fallback
                // otherwise. Example: Chk_NoPrintSame checked gives "0", unchecked gives "2".
                case "Chk_NoPrintSame":
                    buhinCheckClearFlg = true;
                    header.SAME_ZUMEN_OUTPUT = control.Checked ? "0" : "2";
                    break;
                case "Chk_NoPrintSameBOM":
                    buhinCheckClearFlg = true;
                    header.SAME_ZUMEN_OUTPUT = control.Checked ? "1" : "2";
                    break;
                case "Chk_DoPrintSame":
                    buhinCheckClearFlg = true;
                    header.SAME_ZUMEN_OUTPUT = control.Checked ? "2" : "0";
                    break;
                // NYUSHUKKO gates editing only for 作業依頼: "0" locks the spread and the row buttons,
                // while "1" and "2" unlock them. Other request kinds leave the controls as they
                // are.
                case "Chk_NyushukkoFuyo":
                    buhinCheckClearFlg = true;
                    header.NYUSHUKKO = "0";
                    if (header.REQUEST_KBN == "作業依頼")
                    {
                        Spr_Detail.Enabled = false;
                        Btn_AddRow.Enabled = false;
                        Btn_DelLastRow.Enabled = false;
                    }
                    break;
                case "Chk_Nyuko":
                    buhinCheckClearFlg = true;
                    header.NYUSHUKKO = "1";
                    if (header.REQUEST_KBN == "作業依頼")
                    {
                        Spr_Detail.Enabled = true;
                        Btn_AddRow.Enabled = true;
                        Btn_DelLastRow.Enabled = true;
                    }
                    break;
                case "Chk_Syukko":
                    buhinCheckClearFlg = true;
                    header.NYUSHUKKO = "2";
                    if (header.REQUEST_KBN == "作業依頼")
                    {
                        Spr_Detail.Enabled = true;
                        Btn_AddRow.Enabled = true;
                        Btn_DelLastRow.Enabled = true;
                    }
                    break;
                case "Chk_HenkyakuFuyo":
                    buhinCheckClearFlg = true;
                    header.HENKYAKU = "0";
                    break;
                case "Chk_HenkyakuYo":
                    buhinCheckClearFlg = true;
                    header.HENKYAKU = "1";
                    break;
            }
            // 設定内容の再確認
            setSettings(buhinCheckClearFlg);

            // The same-drawing, nyushukko and henkyaku options set the flag. setSettings receives
            // it first, and only then are the check results cleared.
            if (buhinCheckClearFlg)
            {
                fnc.resetBuhinCheckInfo(header, meisai, false);
            }
        }
        /// <summary>
        /// 依頼内容を変更する
        /// </summary>
        /// <param name="radio">Rad_IraiCopy or Rad_IraiSagyo or Rad_IraiRegist</param>
        private void changeRequestKbn(DmsRadioButton radio)
        {
            string kbn = "";
            // The radio is compared by reference, so any radio other than the copy or work one
            // becomes a registration request.
            if (radio == this.Rad_IraiCopy)
            {
                kbn = "コピー依頼";
            }
            else if (radio == this.Rad_IraiSagyo)
            {
                kbn = "作業依頼";
            }
            else
            {
                kbn = "登録依頼";
            }

            // Choosing the current kind changes nothing. Otherwise the check results are reset
            // while header is still the old object, before it is replaced.
            if (header.REQUEST_KBN != kbn)
            {
                // 部品照合結果の初期化
                fnc.resetBuhinCheckInfo(header, meisai, false);

                // ヘッダ情報の初期化
                CopyRequestHeaderInfo newHeader = new CopyRequestHeaderInfo();
                // Non-copy kinds start with SIZE_A1 to SIZE_A4 set to "1" to "4"; a copy request
                // keeps the defaults of the new header.
                if (!kbn.Equals("コピー依頼"))
                {
                    newHeader.SIZE_A1 = "1";
                    newHeader.SIZE_A2 = "2";
                    newHeader.SIZE_A3 = "3";
                    newHeader.SIZE_A4 = "4";
                }
                // 依頼内容を設定する
                newHeader.REQUEST_KBN = kbn;
                // コピー依頼番号を引き継ぐ
                newHeader.COPY_REQUEST_NO = header.COPY_REQUEST_NO;
                // 備考は以前に入力した値が残っていたら引き継ぐ
                newHeader.BIKOU = string.IsNullOrWhiteSpace(header.BIKOU) ? string.Empty : header.BIKOU;
                // 上記以外はそのまま引き継ぐ
                newHeader.FEE_ETC = header.FEE_ETC;
                // Only COPY_REQUEST_NO, BIKOU (whitespace-only becomes empty), FEE_ETC, SAKUBAN,
                // FUTAN_CODE and HAIFUSAKI carry over. Every other header field, including copy
                // counts and option codes, takes the new object's defaults, while meisai itself is
                // kept.
                newHeader.SAKUBAN = header.SAKUBAN;
                newHeader.FUTAN_CODE = header.FUTAN_CODE;
                newHeader.HAIFUSAKI = header.HAIFUSAKI;

                // ヘッダ情報は新しいヘッダ情報で上書きする
                header = newHeader;

                // チラつき防止のため、更新が終わるまで表示を止めておく
                Pnl_Display.SuspendLayout();

                // 設定内容の再確認
                setSettings(true);
                // 締機コピー枚数計算
                fnc.setBusuCopyCount(header);

                // setSettings and setBusuCopyCount run on the new header before setControls, all
                // while Pnl_Display's layout is suspended.
                setControls();

                // 表示を継続
                Pnl_Display.ResumeLayout();
            }
        }
        /// <summary>
        /// チェックボックスイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void onCheckBoxClick(object sender, EventArgs e)
        {
            try
            {
                // 締切コピー枚数　表示リセット要
                resetStatusTxt();

                // Same pattern as the radio handler: status text is reset first, and a sender that
                // is not a DmsCheckbox throws InvalidCastException, which the catch shows.
                DmsCheckbox control = (DmsCheckbox)sender;
                changeCheckBoxSettingStatus(control);
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }
    }
}
