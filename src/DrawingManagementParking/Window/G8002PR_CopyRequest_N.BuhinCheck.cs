/*
 * Deletes a saved call setting, runs the drawing-number and business-rule checks on the detail
 * rows, and turns the checked rows into per-paper-size copy counts on the header.
 * getBuhinCheckInfo cleans and checks the meisai list, loads data through fnc.getZubanData, fills
 * rows flagged DL_FLG "1" from fnc.checkFileData, and passes the table to setBuhinCheckInfo. That
 * method copies the returned columns onto matching detail items, sets SHORI_KBN through
 * setShoriKbn, adds pages to the header through addPrintCount (or suetsukePrintCount), then
 * adjusts the totals and redraws the sheet. deleteSameSonae needs SHORI_KBN to have been set by an
 * earlier check.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Data;

using FarPoint.Win.Spread;

using Stec.Common;
using Stec.Common.Exception;

using DrawingManagementCommon.Lang;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.Files;
using DrawingManagementCommon.Trans;
using DrawingManagementParking.Common;
using DrawingManagementParking.Data;
using System.Windows.Forms;

namespace DrawingManagementParking.Window
{
    public partial class G8002PR_CopyRequest_N : DrawingManagementCommon.FormControl.DmsBaseForm
    {
        #region Fields

        /// <summary>
        /// Asks for confirmation, then posts a TEMPLATE_DEL request for the selected call setting
        /// with data kind "R". On success it rebinds Cmb_CallSetting from the returned setting
        /// list. It returns without change when the user does not answer Yes, when the response
        /// carries a message id, or when error records come back.
        /// </summary>
        private void delTmplate()
        {
            if (DialogResult.Yes != DrawingManagementCommon.DMSMessageBox.ShowMessage("Q0002", Cmb_CallSetting.Text, DmsLanguage.GetText(LabelId.I0094)))
            {
                return;
            }

            using (DmsWebRequest request = new DmsWebRequest(this))
            {
                request.WebAPI = WebAPIDefine.TransCallSetting;
                request.ProcName = DmsLanguage.GetText(LabelId.I1149);
                request.ProcId = ProcDefine.Index_3;

                request.SetParams(Common.CopyRequestCommonFunc.JSON_REQ.ProcType, Common.CopyRequestCommonFunc.REQUEST_PROC_TYPE.TEMPLATE_DEL.ToString());
                request.SetParams(Common.CopyRequestCommonFunc.JSON_REQ.Id, Cmb_CallSetting.SelectedValue.ToString());
                request.SetParams(Common.CopyRequestCommonFunc.JSON_REQ.DataKbn, "R");

                if (request.DoPostAsync(true, "").Result)
                {
                    if (!string.IsNullOrWhiteSpace(request.ResMessageId))
                    {
                        return;
                    }

                    // Error records returned by the server are shown together, and the combo box
                    // and settingList are left as they were.
                    List<DmsRecordFile> list = request.DeserializeObject<List<DmsRecordFile>>("ErrorRecords");
                    if (list.Count > 0)
                    {
                        DrawingManagementCommon.DMSMessageBox.ShowProccessErrorBulk(request.ProcName, list);
                        return;
                    }

                    // settingList and mainId are replaced by the response values, and
                    // header.SETTING_LIST is pointed at the same table so both stay in step.
                    settingList = request.DeserializeObject<DataTable>(Common.CopyRequestCommonFunc.JSON_RES.SettingList.ToString());
                    this.mainId = request.DeserializeObject<string>(Common.CopyRequestCommonFunc.JSON_RES.MainId.ToString());

                    header.SETTING_LIST = settingList;

                    // When the server returns a null or empty list, an empty table with Name and
                    // Id columns is bound so the combo box still has its display and value
                    // columns.
                    if (settingList != null && settingList.Rows.Count > 0)
                    {
                        Cmb_CallSetting.setDataTable(settingList, "Name", "Id");
                    }
                    else
                    {
                        settingList = new DataTable();
                        settingList.Columns.Add("Name", typeof(string));
                        settingList.Columns.Add("Id", typeof(string));
                        Cmb_CallSetting.setDataTable(settingList, "Name", "Id");
                    }

                    // The selection is cleared and then moved to the first entry, so the deleted
                    // setting is no longer selected.
                    Cmb_CallSetting.SelectedValue = "";
                    Cmb_CallSetting.SelectedIndex = 0;

                    DrawingManagementCommon.DMSMessageBox.ShowMessage("I0001", DmsLanguage.GetText(LabelId.I0094));
                    return;
                }

                // After a failed post, this returns early when there is a message id; otherwise
                // control simply reaches the end of the method.
                if (!string.IsNullOrWhiteSpace(request.ResMessageId))
                {
                    return;
                }
            }
        }

        /// <summary>
        /// Returns true only when fnc.getZubanData succeeds and every row with DL_FLG "1" gets a
        /// non-null result from fnc.checkFileData; setBuhinCheckInfo runs only in that case.
        /// Passing false for isNeedConfirm skips the Yes/No question.
        /// </summary>
        private bool getBuhinCheckInfo(bool isNeedConfirm = true)
        {
            bool result = false;
            // The active sheet is read once and passed to both row checks, which use colIdxList to
            // find columns in it.
            SheetView activeSheet = Spr_Detail.ActiveSheet;

            try
            {
                if (isNeedConfirm)
                {
                    if (DialogResult.Yes != DrawingManagementCommon.DMSMessageBox.ShowMessage("Q0002",
                            DmsLanguage.GetText(LabelId.I0445),
                            DmsLanguage.GetText(LabelId.I0704)
                            ))
                        return result;
                }


                //3:図面番号チェック
                //3-1.空白行削除
                fnc.deleteBlankZubanRows(meisai);

                //3-2.インデント部図番コピー
                fnc.delIndentZubanAllRow(meisai);

                //3-3.図番方式前提チェック(観点2)
                fnc.checkZubanAllRows(activeSheet, colIdxList, meisai);

                //3-4.作業欄未入力チェック
                fnc.checkSagyoAllRows(activeSheet, colIdxList, meisai);

                // When the checks leave no rows, ES0007 is shown and one blank item is added. The
                // finally block then sees Count 1 rather than 0, so it calls addIndentZubanAllRow
                // on that blank row.
                if (meisai.Count == 0)
                {
                    //図番が入力されていない行があります。
                    DrawingManagementCommon.DMSMessageBox.ShowMessage("ES0007");
                    meisai.Add(new CopyRequestMeisaiInfo());

                    return result;
                }
                else
                {
                    //4：ビジネスルールチェック(3.5.6.参照）
                    DataTable tmpDt;

                    //4-1：ビジネスルールチェック
                    if (fnc.getZubanData(this, header, meisai, fnc.getZubanDistinct(meisai), out tmpDt))
                    {
                        //4-2：ビジネスルールチェック
                        foreach (DataRow dr in tmpDt.Rows)
                        {
                            // Only rows whose DL_FLG text is "1" are sent to checkFileData, keyed
                            // by the ITKEY, VERSION and document-type columns.
                            if ("1" == dr["DL_FLG"].ToString())
                            {
                                string id = dr[TBW_RECORD.ITKEY.ToString()].ToString();
                                string ver = dr[TBW_RECORD.VERSION.ToString()].ToString();
                                string doctype = dr[CopyRequestCommonFunc.COLUMNS_MEISAI_INFO.DOCUMENT_TYPE.ToString()].ToString();

                                Dictionary<string, object> infoList = fnc.checkFileData(this, header, meisai, id, ver, doctype);
                                if (infoList != null)
                                {
                                    foreach (string key in infoList.Keys)
                                    {
                                        // Each returned key is written into the tmpDt column of
                                        // the same name. A key that is not a column makes the
                                        // DataRow indexer throw ArgumentException.
                                        dr[key] = infoList[key];
                                    }
                                }
                                else
                                {
                                    // A null result stops the whole check and returns false. Rows
                                    // already filled stay changed in tmpDt, but nothing is written
                                    // to meisai or the sheet.
                                    return result;
                                }
                            }
                        }

                        setBuhinCheckInfo(tmpDt);
                        result = true;
                    }
                }
            }
            finally
            {
                // The finally block runs on every exit after confirmation, including early returns
                // and exceptions from the fnc checks. It puts back one blank row when the list is
                // empty and otherwise calls addIndentZubanAllRow, the call that pairs with
                // delIndentZubanAllRow at the start.
                if (meisai.Count == 0)
                {
                    meisai.Add(new CopyRequestMeisaiInfo());
                }
                else
                {
                    fnc.addIndentZubanAllRow(meisai);
                }
            }

            return result;
        }

        /// <summary>
        /// Copies the checked table onto meisai, sets SHORI_KBN and row colours, builds the header
        /// page totals, and then refreshes the spread. Layout stays suspended from the first loop
        /// until setSpread has run.
        /// </summary>
        private void setBuhinCheckInfo(DataTable table)
        {
            fnc.resetBuhinCheckInfo(header, meisai, false);

            // ビジネスルールチェック後、データを再設定する

            Spr_Detail.SuspendLayout();
            // 図面種類などの情報を設定する
            foreach (DataRow dr in table.Rows)
            {
                // Table rows are matched to detail items by ZUBAN. When SAGYO_TO is "ALL", every
                // item with that ZUBAN matches whatever its SAGYO is; otherwise SAGYO must also
                // match. For example, a row for drawing X with "ALL" updates both X/1 and X/2.
                var zuban = dr["ZUBAN"].ToString();
                var sagyo = dr["SAGYO_TO"].ToString();
                List<CopyRequestMeisaiInfo> showDetail = null;
                if ("ALL" == sagyo)
                {
                    showDetail = meisai.Where(s => s.ZUBAN == zuban)
                                                      .ToList();
                }
                else
                {
                    showDetail = meisai.Where(s => s.ZUBAN == zuban && s.SAGYO == sagyo).ToList();
                }

                foreach (CopyRequestMeisaiInfo rowItem in showDetail)
                {
                    // The as-string-or-empty pattern turns DBNull or non-string cell values into
                    // an empty string, not null.
                    rowItem.RECORD_ID = dr[CopyRequestCommonFunc.COLUMNS_MEISAI_INFO.RECORD_ID.ToString()] as string ?? string.Empty;
                    rowItem.KAITEI_NO = dr[CopyRequestCommonFunc.COLUMNS_MEISAI_INFO.KAITEI_NO.ToString()] as string ?? string.Empty;
                    rowItem.STATUS = dr[CopyRequestCommonFunc.COLUMNS_MEISAI_INFO.STATUS.ToString()] as string ?? string.Empty;
                    rowItem.HINMEI = dr[CopyRequestCommonFunc.COLUMNS_MEISAI_INFO.HINMEI.ToString()] as string ?? string.Empty;
                    rowItem.DOCUMENT_TYPE = dr[CopyRequestCommonFunc.COLUMNS_MEISAI_INFO.DOCUMENT_TYPE.ToString()] as string ?? string.Empty;
                    rowItem.DOCUMENT_KBN = dr[CopyRequestCommonFunc.COLUMNS_MEISAI_INFO.DOCUMENT_KBN.ToString()] as string ?? string.Empty;
                    rowItem.TECH_KBN = dr[CopyRequestCommonFunc.COLUMNS_MEISAI_INFO.TECH_KBN.ToString()] as string ?? string.Empty;
                    //追加
                    rowItem.SONAE = string.Empty;
                    // The page-count columns must hold integer text. DBNull converts to an empty
                    // string, and that makes int.Parse throw FormatException.
                    rowItem.PAGECOUNT_A1 = int.Parse(dr[CopyRequestCommonFunc.COLUMNS_MEISAI_INFO.PAGECOUNT_A1.ToString()].ToString());
                    rowItem.PAGECOUNT_A2 = int.Parse(dr[CopyRequestCommonFunc.COLUMNS_MEISAI_INFO.PAGECOUNT_A2.ToString()].ToString());
                    rowItem.PAGECOUNT_A3 = int.Parse(dr[CopyRequestCommonFunc.COLUMNS_MEISAI_INFO.PAGECOUNT_A3.ToString()].ToString());
                    rowItem.PAGECOUNT_A4 = int.Parse(dr[CopyRequestCommonFunc.COLUMNS_MEISAI_INFO.PAGECOUNT_A4.ToString()].ToString());
                    rowItem.PAGECOUNT_TOTAL = int.Parse(dr[CopyRequestCommonFunc.COLUMNS_MEISAI_INFO.PAGECOUNT_TOTAL.ToString()].ToString());
                    rowItem.PAPER_SIZE_DEF = dr[CopyRequestCommonFunc.COLUMNS_MEISAI_INFO.PAPER_SIZE_DEF.ToString()].ToString();
                    rowItem.OLD_DATA_FLG = dr["OLD_DATA_FLG"].ToString();

                    // SIZE_PER_PAGE is copied only for PAPER_SIZE_DEF "M"; for other sizes the
                    // item keeps whatever value it already had.
                    if ("M".Equals(rowItem.PAPER_SIZE_DEF))
                    {
                        rowItem.SIZE_PER_PAGE = dr["SIZE_PER_PAGE"].ToString();
                    }
                }
            }

            // One checker dictionary is shared by every row in this pass, so fnc.checkDuplication
            // can compare each item with the items before it.
            Dictionary<string, object> checker = new Dictionary<string, object>();

            bool lastFlg = false;

            // 処理区分を設定してスプレッドを更新する
            for (int iLoop = 0; iLoop < meisai.Count; iLoop++)
            {
                CopyRequestMeisaiInfo item = meisai[iLoop];
                // The size is adjusted before the processing kind is set, and the kind is set
                // before the row is coloured.
                fnc.setModifySize(item);

                setShoriKbn(checker, item, iLoop);
                // Sheet rows are assumed to line up one-to-one with meisai indexes. Any row not
                // marked "出力する" gets the cancelled-line colour.
                Spr_Detail.ActiveSheet.Rows[iLoop].ResetBackColor();
                if (item.SHORI_KBN != "出力する")
                {
                    Spr_Detail.ActiveSheet.Rows[iLoop].BackColor = DmsConstColor.SPREAD_TORIKESHI_LINE_COLOR;
                }
            }

            // Only rows marked "出力する" are counted. lastFlg becomes true for the final one only, so
            // the suetsuke tally can close a partly used sheet; with three output rows the flags
            // are false, false, true.
            List<CopyRequestMeisaiInfo> meisaiOut = meisai.Where(m => m.SHORI_KBN.Equals("出力する")).ToList();
            for (int cnt = 0; cnt < meisaiOut.Count; cnt++) {
                CopyRequestMeisaiInfo item = meisaiOut[cnt];
                if (cnt == meisaiOut.Count -1) {
                    lastFlg = true;
                }
                addPrintCount(item, lastFlg);
            }

            // With SUETSUKE "1", each A1–A4 total built above is multiplied by BUSU_ALL; for
            // example, an A3 total of 5 with BUSU_ALL 3 becomes 15.
            if (header.SUETSUKE == "1")
            {
                header.BUSU_ALL_A1 = header.BUSU_ALL_A1 * header.BUSU_ALL;
                header.BUSU_ALL_A2 = header.BUSU_ALL_A2 * header.BUSU_ALL;
                header.BUSU_ALL_A3 = header.BUSU_ALL_A3 * header.BUSU_ALL;
                header.BUSU_ALL_A4 = header.BUSU_ALL_A4 * header.BUSU_ALL;
            }

            // With HYOSHI_FLG "1", two sheets per copy are added to each of the three totals in
            // the size chosen by SEIHON_SIZE ("1" A2, "2" A3, "3" A4). For example, BUSU_ALL 3
            // with SEIHON_SIZE "2" adds 6 to BUSU_ALL_A3. Any other SEIHON_SIZE adds nothing.
            if (header.HYOSHI_FLG == "1")
            {
                switch (header.SEIHON_SIZE)
                {
                    case "1":
                        header.BUSU_ALL_A2 += (header.BUSU_ALL * 2);
                        header.BUSU_SHIJISHO_A2 += (header.BUSU_SHIJISHO * 2);
                        header.BUSU_BUHINHYO_SHIJISHO_A2 += (header.BUSU_BUHINHYO_SHIJISHO * 2);
                        break;
                    case "2":
                        header.BUSU_ALL_A3 += (header.BUSU_ALL * 2);
                        header.BUSU_SHIJISHO_A3 += (header.BUSU_SHIJISHO * 2);
                        header.BUSU_BUHINHYO_SHIJISHO_A3 += (header.BUSU_BUHINHYO_SHIJISHO * 2);
                        break;
                    case "3":
                        header.BUSU_ALL_A4 += (header.BUSU_ALL * 2);
                        header.BUSU_SHIJISHO_A4 += (header.BUSU_SHIJISHO * 2);
                        header.BUSU_BUHINHYO_SHIJISHO_A4 += (header.BUSU_BUHINHYO_SHIJISHO * 2);
                        break;
                }
            }

            // Sort keys are set and settings applied before the per-size COPY_NUM sums below are
            // built from the BUSU totals.
            fnc.setSortKeyDoctypeAllRows(meisai);
            setSettings(true);

            // 部数を計算してセットする
            header.COPY_NUM_A1 = header.BUSU_ALL_A1 + header.BUSU_SHIJISHO_A1 + header.BUSU_BUHINHYO_SHIJISHO_A1;
            header.COPY_NUM_A2 = header.BUSU_ALL_A2 + header.BUSU_SHIJISHO_A2 + header.BUSU_BUHINHYO_SHIJISHO_A2;
            header.COPY_NUM_A3 = header.BUSU_ALL_A3 + header.BUSU_SHIJISHO_A3 + header.BUSU_BUHINHYO_SHIJISHO_A3;
            header.COPY_NUM_A4 = header.BUSU_ALL_A4 + header.BUSU_SHIJISHO_A4 + header.BUSU_BUHINHYO_SHIJISHO_A4;
            //2012-02-09 部数１部から設定する
            fnc.setBusuCopyCount(header);

            // The spread is refreshed only after the header totals are final, and the layout is
            // then resumed to match the SuspendLayout call above.
            setSpread();
            Spr_Detail.ResumeLayout();
        }

        /// <summary>
        /// Checks for a duplicate first for every item, whatever its status, so the checker sees
        /// each row. Then: "ファイル未登録" gives "登録依頼する" even for a duplicate. Otherwise a duplicate
        /// gives "同一図面未出力". Otherwise "承認済み" gives "出力する", or "出力しない" when header.HYOJYUNZU is "0"
        /// and HYOJUN is "(標)". Any other status stays "エラー"; for example, an approved duplicate
        /// becomes "同一図面未出力".
        /// </summary>
        private void setShoriKbn(Dictionary<string, object> checker, CopyRequestMeisaiInfo item, int rowIdx)
        {
            bool already = fnc.checkDuplication(checker, item);

            //7-2(観点①)
            string status = item.STATUS;
            bool validStatus = "承認済み" == status;
            bool fileMissing = "ファイル未登録" == status;
            bool isAbolished = "使用禁止(廃図)" == status;

            string result = "エラー";
            if (fileMissing)
            {
                result = "登録依頼する";
            }
            else
            {
                //7-3:二重払い出し確認(観点②)
                if (already)
                {
                    result = "同一図面未出力";
                }
                else if (validStatus)
                {
                    result = "出力する";
                    if ("0" == header.HYOJYUNZU && "(標)".Equals(item.HYOJUN))
                    {
                        result = "出力しない";
                    }
                }
            }

            item.SHORI_KBN = result;
        }

        /// <summary>
        /// When Chk_Suetsuke is checked, all counting goes to suetsukePrintCount. Otherwise pages
        /// times copies are added to the header: BUSU_ALL for every document, BUSU_SHIJISHO only
        /// for "指示書", and BUSU_BUHINHYO_SHIJISHO for "(PF)部品表", "(PG)購入仕様書" and "指示書". A paperSize
        /// that matches no case adds nothing.
        /// </summary>
        private void addPrintCount(CopyRequestMeisaiInfo item, bool lastFlg)
        {
            string paperSizeDef = item.PAPER_SIZE_DEF;  //作図サイズ
            string paperSize = item.PAPER_SIZE;     //変更サイズ
            string docType = item.DOCUMENT_TYPE;         //帳票種類
            string sizePerPage = item.SIZE_PER_PAGE;     //帳票内ページ毎原本サイズ
            string[] strs = sizePerPage.Split(',');

            if (Chk_Suetsuke.Checked)
            {
                suetsukePrintCount(item, lastFlg);
            }
            else
            {
                switch (paperSize)
                {
                    // "原寸" keeps each page at its own size; for example, 1 A1 page and 3 A4 pages
                    // with BUSU_ALL 2 add 2 to BUSU_ALL_A1 and 6 to BUSU_ALL_A4.
                    case "原寸":
                        header.BUSU_ALL_A1 += (item.PAGECOUNT_A1 * header.BUSU_ALL);
                        header.BUSU_ALL_A2 += (item.PAGECOUNT_A2 * header.BUSU_ALL);
                        header.BUSU_ALL_A3 += (item.PAGECOUNT_A3 * header.BUSU_ALL);
                        header.BUSU_ALL_A4 += (item.PAGECOUNT_A4 * header.BUSU_ALL);
                        if ("指示書".Equals(item.DOCUMENT_TYPE))
                        {
                            header.BUSU_SHIJISHO_A1 += (item.PAGECOUNT_A1 * header.BUSU_SHIJISHO);
                            header.BUSU_SHIJISHO_A2 += (item.PAGECOUNT_A2 * header.BUSU_SHIJISHO);
                            header.BUSU_SHIJISHO_A3 += (item.PAGECOUNT_A3 * header.BUSU_SHIJISHO);
                            header.BUSU_SHIJISHO_A4 += (item.PAGECOUNT_A4 * header.BUSU_SHIJISHO);
                        }
                        if ("(PF)部品表".Equals(item.DOCUMENT_TYPE) || "(PG)購入仕様書".Equals(item.DOCUMENT_TYPE) || "指示書".Equals(item.DOCUMENT_TYPE))
                        {
                            header.BUSU_BUHINHYO_SHIJISHO_A1 += (item.PAGECOUNT_A1 * header.BUSU_BUHINHYO_SHIJISHO);
                            header.BUSU_BUHINHYO_SHIJISHO_A2 += (item.PAGECOUNT_A2 * header.BUSU_BUHINHYO_SHIJISHO);
                            header.BUSU_BUHINHYO_SHIJISHO_A3 += (item.PAGECOUNT_A3 * header.BUSU_BUHINHYO_SHIJISHO);
                            header.BUSU_BUHINHYO_SHIJISHO_A4 += (item.PAGECOUNT_A4 * header.BUSU_BUHINHYO_SHIJISHO);
                        }
                        break;
                    // A changed size puts every page on one size through PAGECOUNT_TOTAL; for
                    // example, "A3" with 4 pages and BUSU_ALL 2 adds 8 to BUSU_ALL_A3.
                    default:
                        switch (paperSize)
                        {
                            case "A1":
                                header.BUSU_ALL_A1 += (item.PAGECOUNT_TOTAL * header.BUSU_ALL);
                                if ("指示書".Equals(item.DOCUMENT_TYPE))
                                {
                                    header.BUSU_SHIJISHO_A1 += (item.PAGECOUNT_TOTAL * header.BUSU_SHIJISHO);
                                }
                                if ("(PF)部品表".Equals(item.DOCUMENT_TYPE) || "(PG)購入仕様書".Equals(item.DOCUMENT_TYPE) || "指示書".Equals(item.DOCUMENT_TYPE))
                                {
                                    header.BUSU_BUHINHYO_SHIJISHO_A1 += (item.PAGECOUNT_TOTAL * header.BUSU_BUHINHYO_SHIJISHO);
                                }
                                break;

                            case "A2":
                                header.BUSU_ALL_A2 += (item.PAGECOUNT_TOTAL * header.BUSU_ALL);
                                if ("指示書".Equals(item.DOCUMENT_TYPE))
                                {
                                    header.BUSU_SHIJISHO_A2 += (item.PAGECOUNT_TOTAL * header.BUSU_SHIJISHO);
                                }
                                if ("(PF)部品表".Equals(item.DOCUMENT_TYPE) || "(PG)購入仕様書".Equals(item.DOCUMENT_TYPE) || "指示書".Equals(item.DOCUMENT_TYPE))
                                {
                                    header.BUSU_BUHINHYO_SHIJISHO_A2 += (item.PAGECOUNT_TOTAL * header.BUSU_BUHINHYO_SHIJISHO);
                                }
                                break;

                            case "A3":
                                header.BUSU_ALL_A3 += (item.PAGECOUNT_TOTAL * header.BUSU_ALL);
                                if ("指示書".Equals(item.DOCUMENT_TYPE))
                                {
                                    header.BUSU_SHIJISHO_A3 += (item.PAGECOUNT_TOTAL * header.BUSU_SHIJISHO);
                                }
                                if ("(PF)部品表".Equals(item.DOCUMENT_TYPE) || "(PG)購入仕様書".Equals(item.DOCUMENT_TYPE) || "指示書".Equals(item.DOCUMENT_TYPE))
                                {
                                    header.BUSU_BUHINHYO_SHIJISHO_A3 += (item.PAGECOUNT_TOTAL * header.BUSU_BUHINHYO_SHIJISHO);
                                }
                                break;

                            case "A4":
                                header.BUSU_ALL_A4 += (item.PAGECOUNT_TOTAL * header.BUSU_ALL);
                                if ("指示書".Equals(item.DOCUMENT_TYPE))
                                {
                                    header.BUSU_SHIJISHO_A4 += (item.PAGECOUNT_TOTAL * header.BUSU_SHIJISHO);
                                }
                                if ("(PF)部品表".Equals(item.DOCUMENT_TYPE) || "(PG)購入仕様書".Equals(item.DOCUMENT_TYPE) || "指示書".Equals(item.DOCUMENT_TYPE))
                                {
                                    header.BUSU_BUHINHYO_SHIJISHO_A4 += (item.PAGECOUNT_TOTAL * header.BUSU_BUHINHYO_SHIJISHO);
                                }
                                break;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Counts sheets for pasted output. SUETSUKE_REMAIND_PAGE on the header holds the free
        /// slots left on the current sheet, and it carries over between items, so call order
        /// matters. max is the number of slots on a sheet: 2 for SEIHON_SIZE "3", otherwise 8. The
        /// count goes to BUSU_ALL_A1, A2 or A3 for SEIHON_SIZE "1", "2" or "3". For any other
        /// SEIHON_SIZE the count is dropped, but the slot state still changes.
        /// </summary>
        private void suetsukePrintCount(CopyRequestMeisaiInfo item, bool lastFlg)
        {

            int count = 0;
            int max = "3".Equals(header.SEIHON_SIZE) ? 2 : 8;
            if (item.PAPER_SIZE_DEF.Equals("M"))
            {
                // For "M", each comma-separated entry is one page with its own size. The same slot
                // rules apply per entry, and the final partly-used-sheet check fires only on the
                // last entry of the last item.
                string[] strs = item.SIZE_PER_PAGE.Split(',');

                int curCount = 0;
                foreach (string paper in strs)
                {
                    curCount++;
                    switch (paper)
                    {
                        // A1 and A2 pages close an open sheet (+1 when slots remain) and take one
                        // whole sheet each, so no slots are left afterwards.
                        case "A1":
                            count += (header.SUETSUKE_REMAIND_PAGE > 0) ? 1 : 0;
                            count++;
                            header.SUETSUKE_REMAIND_PAGE = 0;
                            break;
                        case "A2":
                            count += (header.SUETSUKE_REMAIND_PAGE > 0) ? 1 : 0;
                            count++;
                            header.SUETSUKE_REMAIND_PAGE = 0;
                            break;
                        case "A3":
                            if ("1".Equals(header.SEIHON_SIZE))
                            {
                                // With SEIHON_SIZE "1", an A3 page takes two slots. One slot left
                                // cannot hold it, so that sheet is counted and closed. An odd
                                // remainder is first rounded down to even.
                                if (header.SUETSUKE_REMAIND_PAGE == 1)
                                {
                                    count ++;
                                    header.SUETSUKE_REMAIND_PAGE = 0;
                                }
                                if (header.SUETSUKE_REMAIND_PAGE > 0)
                                {
                                    header.SUETSUKE_REMAIND_PAGE -= (header.SUETSUKE_REMAIND_PAGE % 2) > 0 ? 1 : 0;
                                }
                                if (header.SUETSUKE_REMAIND_PAGE < 1)
                                {
                                    // When no sheet is open, a new one starts with max-2 slots
                                    // left; it is counted later, when it fills up or at the final
                                    // check. For example, three A3 pages from 0 leave 6, 4, 2, and
                                    // the last item adds 1.
                                    header.SUETSUKE_REMAIND_PAGE = max - 2;
                                }
                                else
                                {
                                    header.SUETSUKE_REMAIND_PAGE -= 2;
                                    count += (header.SUETSUKE_REMAIND_PAGE == 0) ? 1 : 0;
                                }
                            }
                            else
                            {
                                count += (header.SUETSUKE_REMAIND_PAGE > 0) ? 1 : 0;
                                count++;
                                header.SUETSUKE_REMAIND_PAGE = 0;
                            }

                            count += ((header.SUETSUKE_REMAIND_PAGE > 0) && lastFlg && (curCount == strs.Count())) ? 1 : 0;

                            break;
                        case "A4":
                            // An A4 page takes one slot. From 0 with max 8, pages leave 7, 6 … 0,
                            // and reaching 0 counts one sheet; so eight A4 pages give count 1, and
                            // three on the last item give 1 through the final check.
                            if (header.SUETSUKE_REMAIND_PAGE < 1)
                            {
                                header.SUETSUKE_REMAIND_PAGE = max - 1;
                            }
                            else
                            { 
                                header.SUETSUKE_REMAIND_PAGE -= 1;
                                count += (header.SUETSUKE_REMAIND_PAGE == 0) ? 1 : 0;
                            }

                            count += ((header.SUETSUKE_REMAIND_PAGE > 0) && lastFlg && (curCount == strs.Count())) ? 1 : 0;
                            break;
                    }

                }
            }
            else
            {
                switch (item.PAPER_SIZE_DEF)
                {
                    case "A1":
                        count += (header.SUETSUKE_REMAIND_PAGE > 0) ? 1 : 0;
                        // Outside "M", whole A1 or A2 pages each add one sheet, after closing any
                        // open sheet.
                        count += item.PAGECOUNT_A1;
                        header.SUETSUKE_REMAIND_PAGE = 0;
                        break;
                    case "A2":
                        count += (header.SUETSUKE_REMAIND_PAGE > 0) ? 1 : 0;
                        count += item.PAGECOUNT_A2;
                        header.SUETSUKE_REMAIND_PAGE = 0;
                        break;
                    case "A3":
                        if ("1".Equals(header.SEIHON_SIZE))
                        {
                            // The same A3 slot rules run once per page. For example, with 3 slots
                            // left from earlier A4 pages, one A3 page rounds down to 2, uses both
                            // and counts the sheet.
                            for (int page = 0; page < item.PAGECOUNT_A3; page++)
                            {
                                if (header.SUETSUKE_REMAIND_PAGE == 1)
                                {
                                    count ++;
                                    header.SUETSUKE_REMAIND_PAGE = 0;
                                }
                                if (header.SUETSUKE_REMAIND_PAGE > 0)
                                {
                                    header.SUETSUKE_REMAIND_PAGE -= (header.SUETSUKE_REMAIND_PAGE % 2) > 0 ? 1 : 0;
                                }
                                if (header.SUETSUKE_REMAIND_PAGE < 1)
                                {
                                    header.SUETSUKE_REMAIND_PAGE = max - 2;
                                }
                                else
                                {
                                    header.SUETSUKE_REMAIND_PAGE -= 2;
                                    count += (header.SUETSUKE_REMAIND_PAGE == 0) ? 1 : 0;
                                }
                            }
                            // Here the partly-used-sheet check comes after the loop, so even
                            // PAGECOUNT_A3 of 0 adds 1 on the last item if an earlier item left
                            // slots open.
                            count += ((header.SUETSUKE_REMAIND_PAGE > 0) && lastFlg) ? 1 : 0;
                        }
                        else
                        {
                            count += (header.SUETSUKE_REMAIND_PAGE > 0) ? 1 : 0;
                            count += item.PAGECOUNT_A3;
                            header.SUETSUKE_REMAIND_PAGE = 0;
                        }
                        break;
                    case "A4":
                        // With SEIHON_SIZE "3", max is 2, so A4 pages pair up: the first leaves 1
                        // slot and the second fills the sheet and counts it.
                        for (int page = 0; page < item.PAGECOUNT_A4; page++)
                        {
                            if (header.SUETSUKE_REMAIND_PAGE < 1)
                            {
                                header.SUETSUKE_REMAIND_PAGE = max - 1;
                            }
                            else
                            {
                                header.SUETSUKE_REMAIND_PAGE -= 1;
                                count += (header.SUETSUKE_REMAIND_PAGE == 0) ? 1 : 0;
                            }
                        }
                        count += ((header.SUETSUKE_REMAIND_PAGE > 0) && lastFlg) ? 1 : 0;
                        break;
                }
            }

            switch (header.SEIHON_SIZE)
            {
                case "1":
                    header.BUSU_ALL_A1 += count;
                    break;
                case "2":
                    header.BUSU_ALL_A2 += count;
                    break;
                case "3":
                    header.BUSU_ALL_A3 += count;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Removes blank rows, then requires every remaining row to have a SHORI_KBN, otherwise it
        /// throws LogicException ES0018. Only for REQUEST_KBN "コピー依頼" does it drop rows marked
        /// "備付図面未出力" or "同一図面未出力".
        /// </summary>
        private void deleteSameSonae()
        {
            try
            {
                fnc.deleteBlankZubanRows(meisai);

                int num = meisai.Where(s => string.IsNullOrWhiteSpace(s.SHORI_KBN)).Count();
                if (num > 0)
                {
                    // ビジネスルールチェックを行ってから処理をしてください
                    throw new LogicException("ES0018");
                }
                if ("コピー依頼".Equals(header.REQUEST_KBN))
                {
                    //7-3で二重払出しと問題なしになったものは、備付図面ファイルが存在していないといけない
                    List<CopyRequestMeisaiInfo> targets = meisai.Where(s => "備付図面未出力".Equals(s.SHORI_KBN) || "同一図面未出力".Equals(s.SHORI_KBN)).ToList();

                    Spr_Detail.SuspendLayout();
                    for (int i = 0; i < targets.Count; i++)
                    {
                        CopyRequestMeisaiInfo item = targets[i];
                        // The targets are gathered into a separate list first, so meisai is not
                        // changed while the Where query is still reading it.
                        meisai.Remove(item);
                    }
                    Spr_Detail.ResumeLayout();
                }
            }
            finally
            {
                // The finally block also runs when ES0018 is thrown; if removal or blank-row
                // deletion emptied the list, one blank item is added back.
                if (meisai.Count == 0)
                {
                    meisai.Add(new CopyRequestMeisaiInfo());
                }
            }
        }
        #endregion
    }
}
