/*
 * Fills and checks the detail rows of the Spr_Result grid on this form. getMeisai handles one row
 * and getMeisaiList handles every selected row: each sends the drawing number (zuban) and work
 * (sagyo) to the GP0001R web API, copies the returned attributes into that row's cells and then
 * calls setImage. checkZuban asks the same API whether an output row may be deleted and throws a
 * LogicException if it may not. numberKaiteiNo writes a revision mark row into Spr_Kaitei,
 * getSelectedIds stores the selected record IDs in the selectedIds field, and the last three
 * methods build an import table and CSV strings. If the API answers with a message that
 * DmsMessage.IsCanContinu rejects, the whole form is closed.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DrawingManagement.Common;
using DrawingManagementCommon;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.Data;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Lang;
using DrawingManagementCommon.Message;
using DrawingManagementCommon.Trans;
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;
using FarPoint.Win.Spread.Model;
using Stec.Common.Exception;

namespace DrawingManagementParking.Window
{
    public partial class GP0001R_Buhinhyo : DmsBaseForm
    {
        /// <summary>
        /// 図番・作業に基づいて明細情報を取得し、指定行に反映する
        /// </summary>
        /// <param name="rowIdx">行インデックス</param>
        /// <param name="isZubanChange">図番か変更されたか</param>
        /// <param name="isVisibleItemNoChange">ロットか活用か変更されたか</param>
        private void getMeisai(int rowIdx, bool isZubanChange, bool isVisibleItemNoChange)
        {
            // Zuban and sagyo come from the cell text as displayed. A blank cell is sent as an
            // empty string, and the request is still posted.
            var sheet = Spr_Result.ActiveSheet;
            string zuban = sheet.Cells[rowIdx, colIdx_Zuban].Text;
            string sagyo = sheet.Cells[rowIdx, colIdx_SAGYO].Text;

            // The request lives until every cell has been written from its response, and it is
            // disposed when the using block ends.
            using (DmsWebRequest req = new DmsWebRequest(this))
            {
                req.ProcId = ProcDefine.PROCID_GP0001R;
                req.WebAPI = WebAPIDefine.WPI_D_GP0001R;
                req.SetParams(SEARCH_REQ_PARAMS.Zuban.ToString(), zuban);
                req.SetParams(SEARCH_REQ_PARAMS.Sagyo.ToString(), sagyo);
                // ProcType "ZUBAN" selects the single-row mode. getMeisaiList sends "ZUBAN_LIST"
                // and checkZuban sends "ZUBAN_CHECK" to the same ProcId and WebAPI.
                req.SetParams(SEARCH_REQ_PARAMS.ProcType.ToString(), "ZUBAN");
                req.SetParams(DATA_KBN_PARAMS.DataKbn.ToString(), "R");

                // システム通信を実行する
                var exeBool = req.DoPostAsync(true);
                // When the post reports false, the row is left unchanged and nothing is shown
                // here.
                if (exeBool.Result)
                {
                    // メッセージIDが存在する場合
                    if (!DmsMessage.IsCanContinu(req.ResMessageId))
                    {
                        // A message that does not allow continuing closes the whole form, not just
                        // this lookup. The return keeps the code from writing into the grid of a
                        // closing form.
                        base.Close();
                        return;
                    }

                    // 属性情報を取得する
                    DataTable metaDt = req.DeserializeObject<DataTable>(SEARCH_RES_PARAMS.ZokuseiList.ToString());
                    // Only the first returned row is used. With no rows, the cells keep their old
                    // values and setImage is not called.
                    if (metaDt.Rows.Count > 0)
                    {
                        // Record ID, revision number, document type, file flag, security and
                        // standard are always overwritten. The flags only guard the part name,
                        // material and size. Example: with isVisibleItemNoChange false and
                        // isZubanChange false, the part name stays while material and size are
                        // replaced. With isVisibleItemNoChange true, all three stay.
                        DataRow row = metaDt.Rows[0];
                        //明細ID
                        sheet.Cells[rowIdx, colIdx_RECORD_ID].Value = row[DrawingManagementCommon.Const.TBW_RECORD.RECORD_ID.ToString()];
                        //最終改訂NO
                        sheet.Cells[rowIdx, colIdx_KAITEI_NO].Value = row[DrawingManagementCommon.Const.TBW_RECORD.KAITEI_NO.ToString()];
                        //DOCTYPE
                        sheet.Cells[rowIdx, colIdx_DOCTYPE].Value = row[CON_COLUMN_DOC_TYPE];
                        //File有無フラグ
                        sheet.Cells[rowIdx, colIdx_FILE_FLG].Value = row[DrawingManagementCommon.Const.TBW_RECORD.FILE_FLG.ToString()];
                        //Security段階
                        sheet.Cells[rowIdx, colIdx_SECURITY].Value = row[CON_COLUMN_SECURITY];
                        //標準
                        sheet.Cells[rowIdx, colIdx_HYOJUN].Value = row[DrawingManagementParking.Const.TBW_E_BOM_MEISAI.HYOJUN.ToString()];

                        // 図面ツリーが非表示ではない場合、明細情報を上書く
                        if (!isVisibleItemNoChange)
                        {
                            // 図番が変更された場合、品名を上書く
                            if (isZubanChange)
                            {
                                //品名
                                sheet.Cells[rowIdx, colIdx_BUHIN].Value = row[DrawingManagementParking.Const.TBW_E_BOM_MEISAI.HINMEI.ToString()];
                            }

                            //材質
                            sheet.Cells[rowIdx, colIdx_ZAISHITSU].Value = row[DrawingManagementParking.Const.TBW_E_BOM_MEISAI.ZAISHITSU.ToString()];
                            //素材寸法
                            sheet.Cells[rowIdx, colIdx_SOZAI_SUNPOU].Value = row[DrawingManagementParking.Const.TBW_E_BOM_MEISAI.SUNPOU.ToString()];
                        }

                        //文書アイコンイメージ取得・設定
                        setImage(rowIdx);
                    }
                }
            }
        }

        /// <summary>
        /// 図番・作業に基づいて明細情報を一括取得する
        /// </summary>
        private void getMeisaiList()
        {
            // Each selected range adds RowCount rows starting at range.Row. A row inside two
            // overlapping selections is therefore sent twice.
            CellRange[] selectedCells = Spr_Result.ActiveSheet.GetSelections();
            // The cast assumes the grid is bound to a DataTable whose row order matches the sheet
            // rows, because sheet row indexes are used directly as table row indexes.
            DataTable meisaiDataSource = (DataTable)Spr_Result.DataSource;
            int rowIdx = -1;
            List<Dictionary<string, string>> sendData = new List<Dictionary<string, string>>();

            Dictionary<string, string> dataInfo = new Dictionary<string, string>();
            foreach (CellRange range in selectedCells)
            {
                for (int i = 0; i < range.RowCount; i++)
                {
                    // A new dictionary is needed for each row because every one is added to
                    // sendData by reference. Reusing a single dictionary would make all entries
                    // describe the same row.
                    dataInfo = new Dictionary<string, string>();

                    rowIdx = range.Row + i;

                    // ROW_INDEX travels with the request and comes back in each result row. That
                    // is how results find their grid row again.
                    dataInfo.Add("ROW_INDEX", rowIdx.ToString());
                    // Unlike getMeisai, zuban and sagyou are read from the bound DataTable, not
                    // from the cell text, so edits that have not reached the table are not sent.
                    dataInfo.Add(DrawingManagementParking.Const.TBW_E_BOM_MEISAI.ZUBAN.ToString(), meisaiDataSource.Rows[rowIdx][DrawingManagementParking.Const.TBW_E_BOM_MEISAI.ZUBAN.ToString()].ToString());
                    dataInfo.Add(DrawingManagementParking.Const.TBW_E_BOM_MEISAI.SAGYOU.ToString(), meisaiDataSource.Rows[rowIdx][DrawingManagementParking.Const.TBW_E_BOM_MEISAI.SAGYOU.ToString()].ToString());

                    sendData.Add(dataInfo);
                }
            }

            var sheet = Spr_Result.ActiveSheet;

            // システム通信処理設定
            using (DmsWebRequest req = new DmsWebRequest(this))
            {
                req.ProcId = ProcDefine.PROCID_GP0001R;
                req.WebAPI = WebAPIDefine.WPI_D_GP0001R;
                req.SetParams(SEARCH_REQ_PARAMS.ZubanList.ToString(), sendData);
                // The whole list goes out in one call. An empty selection still posts an empty
                // list.
                req.SetParams(SEARCH_REQ_PARAMS.ProcType.ToString(), "ZUBAN_LIST");
                req.SetParams(DATA_KBN_PARAMS.DataKbn.ToString(), "R");
                // システム通信を実行する
                var exeBool = req.DoPostAsync(true);

                if (exeBool.Result)
                {
                    // メッセージIDが存在する場合
                    if (!DmsMessage.IsCanContinu(req.ResMessageId))
                    {
                        base.Close();
                        return;
                    }

                    // 属性情報を取得する
                    DataTable metaDt = req.DeserializeObject<DataTable>(SEARCH_RES_PARAMS.ZokuseiList.ToString());
                    // Selected rows that are missing from the response keep their old values.
                    if (metaDt.Rows.Count > 0)
                    {
                        // There are no flags here, unlike getMeisai: part name, material and size
                        // are overwritten on every returned row.
                        foreach (DataRow row in metaDt.Rows)
                        {
                            // int.Parse throws if ROW_INDEX is missing or not a number. For
                            // example, a returned "3" writes into sheet row 3.
                            rowIdx = int.Parse(row["ROW_INDEX"].ToString());

                            //明細ID
                            sheet.Cells[rowIdx, colIdx_RECORD_ID].Value = row[DrawingManagementCommon.Const.TBW_RECORD.RECORD_ID.ToString()];
                            //最終改訂NO
                            sheet.Cells[rowIdx, colIdx_KAITEI_NO].Value = row[DrawingManagementCommon.Const.TBW_RECORD.KAITEI_NO.ToString()];
                            //DOCTYPE
                            sheet.Cells[rowIdx, colIdx_DOCTYPE].Value = row[CON_COLUMN_DOC_TYPE];
                            //File有無フラグ
                            sheet.Cells[rowIdx, colIdx_FILE_FLG].Value = row[DrawingManagementCommon.Const.TBW_RECORD.FILE_FLG.ToString()];
                            //Security段階
                            sheet.Cells[rowIdx, colIdx_SECURITY].Value = row[CON_COLUMN_SECURITY];
                            //標準
                            sheet.Cells[rowIdx, colIdx_HYOJUN].Value = row[DrawingManagementParking.Const.TBW_E_BOM_MEISAI.HYOJUN.ToString()];

                            //品名
                            sheet.Cells[rowIdx, colIdx_BUHIN].Value = row[DrawingManagementParking.Const.TBW_E_BOM_MEISAI.HINMEI.ToString()];

                            //材質
                            sheet.Cells[rowIdx, colIdx_ZAISHITSU].Value = row[DrawingManagementParking.Const.TBW_E_BOM_MEISAI.ZAISHITSU.ToString()];
                            //素材寸法
                            sheet.Cells[rowIdx, colIdx_SOZAI_SUNPOU].Value = row[DrawingManagementParking.Const.TBW_E_BOM_MEISAI.SUNPOU.ToString()];

                            //文書アイコンイメージ取得・設定
                            setImage(rowIdx);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 削除前図番チェック
        /// </summary>
        /// <param name="rowIdx"></param>
        private void checkZuban(int rowIdx)
        {
            // The check runs only when the status cell text is exactly "0". Any other status,
            // blank included, passes without a request. A failed check colours the offending cell
            // and throws LogicException, which propagates to the caller.
            var sheet = Spr_Result.ActiveSheet;

            //処理行の図番を取得する
            string zuban = sheet.Cells[rowIdx, colIdx_Zuban].Text;

            // 出力状態が出力済の場合
            if (sheet.Cells[rowIdx, colIdx_MEISAI_STATUS].Text.Equals("0"))
            {
                // The request object is created even for a blank zuban, but nothing is posted for
                // it.
                using (DmsWebRequest req = new DmsWebRequest(this))
                {

                    req.ProcId = ProcDefine.PROCID_GP0001R;
                    req.WebAPI = WebAPIDefine.WPI_D_GP0001R;
                    req.SetParams(SEARCH_REQ_PARAMS.Zuban.ToString(), zuban);

                    // 空白行の場合、何もしない
                    if (!string.IsNullOrWhiteSpace(zuban))
                    {
                        req.SetParams(SEARCH_REQ_PARAMS.ProcType.ToString(), "ZUBAN_CHECK");
                        // システム通信を実行する
                        var exeBool = req.DoPostAsync(true);

                        if (exeBool.Result)
                        {
                            // メッセージIDが存在する場合
                            if (!DmsMessage.IsCanContinu(req.ResMessageId))
                            {
                                base.Close();
                                return;
                            }

                            // メッセージが存在する場合
                            if (!string.IsNullOrWhiteSpace(req.ResMessageId))
                            {
                                // When the response carries a message that allows continuing, the
                                // message is only shown. No exception is thrown, so the row counts
                                // as passing.
                                DMSMessageBox.ShowMessage(req.ResMessageId, req.ResMessageArgs);
                            }
                            else
                            {
                                // 明細情報(部品図のみ）が存在しない場合
                                DataTable zubanDt = req.DeserializeObject<DataTable>(CHECK_ZUBAN_PARAMS.DataKbn.ToString());
                                // A null table ends the check without an error.
                                if (zubanDt == null)
                                {
                                    return;
                                }
                                // isCanDel starts false and only becomes true through a matching
                                // DATA_KBN or the katabanhin flag below.
                                bool isCanDel = false;
                                // The loop stops at the first row whose DATA_KBN is "A" or "R".
                                // For example, rows "X" then "R" set isCanDel on the second row.
                                for (int i = 0; i < zubanDt.Rows.Count; i++)
                                {
                                    DataRow row = zubanDt.Rows[i];

                                    string rowDataKbn = row[DrawingManagementParking.Const.TMP_ZOKUSEI_GROUP_P.DATA_KBN.ToString()].ToString();
                                    if ("A" == rowDataKbn || "R" == rowDataKbn)
                                    {
                                        isCanDel = true;
                                        break;
                                    }
                                }

                                // 取得情報に片端品FLG = trueの場合
                                bool isKatabanhinFlg = req.DeserializeObject<string>(CHECK_ZUBAN_PARAMS.KatabanhinFlg.ToString()).Equals("1");
                                // A KatabanhinFlg of exactly "1" allows deletion whatever the
                                // table held, and it also skips the work check.
                                if (isKatabanhinFlg)
                                {
                                    isCanDel = true;
                                }
                                else
                                {
                                    //作業が設定されていない場合、エラー
                                    var sagyoNoValue = sheet.Cells[rowIdx, colIdx_SAGYO].Value;
                                    // Without that flag the work cell must be filled, even when
                                    // isCanDel is already true. A null value counts as blank. This
                                    // error is thrown before the isCanDel test, so a row that
                                    // fails both checks reports the missing work.
                                    if (string.IsNullOrWhiteSpace(sagyoNoValue == null ? "" : sagyoNoValue.ToString()))
                                    {
                                        sheet.Cells[rowIdx, colIdx_SAGYO].BackColor = DrawingManagementCommon.Const.DmsConstColor.ERROR_BACK_COLOR;

                                        // 選択している行の作業が入力されていません。
                                        string msgKey = "E0001";
                                        // The message argument is the translated label text, not a
                                        // fixed string.
                                        string[] msgArg = new string[] { DmsLanguage.GetText(LabelId.E_0088) };
                                        throw new LogicException(msgKey, msgArg);
                                    }
                                }

                                // Reaching this line with isCanDel false means no row had DATA_KBN
                                // "A" or "R" and the flag was not "1".
                                if (!isCanDel)
                                {
                                    sheet.Cells[rowIdx, colIdx_Zuban].BackColor = DrawingManagementCommon.Const.DmsConstColor.ERROR_BACK_COLOR;

                                    //図番：[より図面が出力されていない場合、削除できません。
                                    string msgKey = "EP0017";
                                    // The argument starts with a line break so the drawing number
                                    // appears on its own line in the message.
                                    string[] msgArg = new string[] { "\r\n" + sheet.Cells[rowIdx, colIdx_Zuban].Text };
                                    throw new LogicException(msgKey, msgArg);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 更新改訂NO生成（明細部のチェックで利用）
        /// </summary>
        /// <returns></returns>
        private string numberKaiteiNo()
        {
            // The revision mark is the displayed revision number padded to two digits, followed by
            // a hyphen. "3" gives "03-", "12" gives "12-" and "123" gives "123-". int.Parse throws
            // if displayKaiteiNo is not a whole number. All later steps work on Spr_Kaitei.
            var sheet = Spr_Result.ActiveSheet;

            //改訂NOにより改訂記号生成
            string kaiteiKigou = int.Parse(displayKaiteiNo).ToString("00") + "-";
            sheet = Spr_Kaitei.ActiveSheet;
            // If any revision row already starts with the mark, the mark is returned and the sheet
            // is left unchanged, so repeated calls for one revision add only one row. Because of
            // StartsWith, a row marked "03-A" also counts for "03-".
            for (int i = 0; i < sheet.Rows.Count; i++)
            {
                if (sheet.Cells[i, colIdx_Kaitei_kaitei_Kigou].Text.StartsWith(kaiteiKigou))
                {
                    return kaiteiKigou;
                }
            }

            int rowidx = -1;
            // Otherwise the first row that isBlankKaitei reports as blank is reused.
            for (int i = 0; i < sheet.Rows.Count; i++)
            {
                if (isBlankKaitei(i))
                {
                    rowidx = i;
                    break;
                }
            }

            if (rowidx == -1)
            {
                // If no row is blank, a row is appended at the end. For example, with 4 rows the
                // new row gets index 4 and Meisai ID 5, the row count after the add.
                sheet.Rows.Add(sheet.Rows.Count, 1);
                rowidx = sheet.Rows.Count - 1;
                // Only an appended row receives the revision number and Meisai ID. A reused blank
                // row keeps whatever those cells already hold.
                sheet.Cells[rowidx, colIdx_Kaitei_No].Value = displayKaiteiNo;
                sheet.Cells[rowidx, colIdx_Kaitei_Meisai_ID].Value = sheet.Rows.Count;
            }

            // The mark, today's date as yyyy/MM/dd and the current user's name are written in both
            // cases. The same mark is then returned.
            sheet.Cells[rowidx, colIdx_Kaitei_kaitei_Kigou].Value = kaiteiKigou;
            sheet.Cells[rowidx, colIdx_Kaitei_Date].Value = DateTime.Today.ToString("yyyy/MM/dd");
            sheet.Cells[rowidx, colIdx_Kaitei_Name].Value = UserInfo.GetInstance().UserName;
            return kaiteiKigou;
        }

        /// <summary>
        /// 選択行の明細IDリストを取得する
        /// </summary>
        /// <param name="isRemoveBlank">空白削除処理を行うか否か</param>
        private void getSelectedIds(bool isRemoveBlank = true)
        {
            CellRange[] selectedCells = Spr_Result.ActiveSheet.GetSelections();
            DataTable meisaiDataSource = (DataTable)Spr_Result.DataSource;
            int rowIdx = -1;
            List<string> listRecordId = new List<string>();

            // Rows covered by overlapping selections are added once per range, so listRecordId can
            // hold repeats before the cleanup below.
            foreach (CellRange range in selectedCells)
            {
                for (int i = 0; i < range.RowCount; i++)
                {
                    // As in getMeisaiList, the sheet row index is used directly on the bound
                    // DataTable.
                    rowIdx = range.Row + i;
                    listRecordId.Add(meisaiDataSource.Rows[rowIdx][DrawingManagementCommon.Const.TBW_RECORD.RECORD_ID.ToString()].ToString());
                }
            }

            // The result goes into the selectedIds field rather than being returned. isRemoveBlank
            // chooses DelDupOrBlank; otherwise RemoveDuplication is called with both flags false.
            if (isRemoveBlank)
            {
                selectedIds = DmsCommand.DelDupOrBlank(listRecordId.ToArray());
            }
            else
            {
                selectedIds = DmsCommand.RemoveDuplication(listRecordId.ToArray(), false, false);
            }
        }

        /// <summary>
        /// 明細取込用データテーブル作成
        /// </summary>
        /// <returns></returns>
        private DataTable initMeisaiImportColumns()
        {
            // Returns a table with no rows. Each column is added by name only, so every column has
            // string type.
            var dt = new DataTable();

            // カラム作成
            dt.Columns.Add(DrawingManagementParking.Const.TBW_E_BOM_MEISAI.SURYO_Z.ToString());
            // The quantity columns run from SURYO_Z down to SURYO_A, and each column name is the
            // enum member's name.
            dt.Columns.Add(DrawingManagementParking.Const.TBW_E_BOM_MEISAI.SURYO_Y.ToString());
            dt.Columns.Add(DrawingManagementParking.Const.TBW_E_BOM_MEISAI.SURYO_X.ToString());
            dt.Columns.Add(DrawingManagementParking.Const.TBW_E_BOM_MEISAI.SURYO_W.ToString());
            dt.Columns.Add(DrawingManagementParking.Const.TBW_E_BOM_MEISAI.SURYO_V.ToString());
            dt.Columns.Add(DrawingManagementParking.Const.TBW_E_BOM_MEISAI.SURYO_U.ToString());
            dt.Columns.Add(DrawingManagementParking.Const.TBW_E_BOM_MEISAI.SURYO_T.ToString());
            dt.Columns.Add(DrawingManagementParking.Const.TBW_E_BOM_MEISAI.SURYO_S.ToString());
            dt.Columns.Add(DrawingManagementParking.Const.TBW_E_BOM_MEISAI.SURYO_R.ToString());
            dt.Columns.Add(DrawingManagementParking.Const.TBW_E_BOM_MEISAI.SURYO_Q.ToString());
            dt.Columns.Add(DrawingManagementParking.Const.TBW_E_BOM_MEISAI.SURYO_P.ToString());
            dt.Columns.Add(DrawingManagementParking.Const.TBW_E_BOM_MEISAI.SURYO_O.ToString());
            dt.Columns.Add(DrawingManagementParking.Const.TBW_E_BOM_MEISAI.SURYO_N.ToString());
            dt.Columns.Add(DrawingManagementParking.Const.TBW_E_BOM_MEISAI.SURYO_M.ToString());
            dt.Columns.Add(DrawingManagementParking.Const.TBW_E_BOM_MEISAI.SURYO_L.ToString());
            dt.Columns.Add(DrawingManagementParking.Const.TBW_E_BOM_MEISAI.SURYO_K.ToString());
            dt.Columns.Add(DrawingManagementParking.Const.TBW_E_BOM_MEISAI.SURYO_J.ToString());
            dt.Columns.Add(DrawingManagementParking.Const.TBW_E_BOM_MEISAI.SURYO_I.ToString());
            dt.Columns.Add(DrawingManagementParking.Const.TBW_E_BOM_MEISAI.SURYO_H.ToString());
            dt.Columns.Add(DrawingManagementParking.Const.TBW_E_BOM_MEISAI.SURYO_G.ToString());
            dt.Columns.Add(DrawingManagementParking.Const.TBW_E_BOM_MEISAI.SURYO_F.ToString());
            dt.Columns.Add(DrawingManagementParking.Const.TBW_E_BOM_MEISAI.SURYO_E.ToString());
            dt.Columns.Add(DrawingManagementParking.Const.TBW_E_BOM_MEISAI.SURYO_D.ToString());
            dt.Columns.Add(DrawingManagementParking.Const.TBW_E_BOM_MEISAI.SURYO_C.ToString());
            dt.Columns.Add(DrawingManagementParking.Const.TBW_E_BOM_MEISAI.SURYO_B.ToString());
            dt.Columns.Add(DrawingManagementParking.Const.TBW_E_BOM_MEISAI.SURYO_A.ToString());
            dt.Columns.Add(DrawingManagementParking.Const.TBW_E_BOM_MEISAI.KUMIZU.ToString());
            dt.Columns.Add(DrawingManagementParking.Const.TBW_E_BOM_MEISAI.KOBAN.ToString());
            dt.Columns.Add(DrawingManagementParking.Const.TBW_E_BOM_MEISAI.KAITEI_KIGO.ToString());
            dt.Columns.Add(DrawingManagementParking.Const.TBW_E_BOM_MEISAI.KOJI_KBN.ToString());
            dt.Columns.Add(DrawingManagementParking.Const.TBW_E_BOM_MEISAI.ZUBAN.ToString());
            dt.Columns.Add(DrawingManagementParking.Const.TBW_E_BOM_MEISAI.SAGYOU.ToString());
            dt.Columns.Add(DrawingManagementParking.Const.TBW_E_BOM_MEISAI.HINMEI.ToString());
            dt.Columns.Add(DrawingManagementParking.Const.TBW_E_BOM_MEISAI.ZAISHITSU.ToString());
            dt.Columns.Add(DrawingManagementParking.Const.TBW_E_BOM_MEISAI.SUNPOU.ToString());
            dt.Columns.Add(DrawingManagementParking.Const.TBW_E_BOM_MEISAI.MEISAI_STATUS.ToString());
            dt.Columns.Add(DrawingManagementParking.Const.TBW_E_BOM_MEISAI.BIKOU.ToString());
            dt.Columns.Add(DrawingManagementParking.Const.TBW_E_BOM_MEISAI.DELTA_NO.ToString());
            dt.Columns.Add(DrawingManagementParking.Const.TBW_E_BOM_MEISAI.HONTAI_FLG.ToString());
            dt.Columns.Add(DrawingManagementParking.Const.TBW_E_BOM_MEISAI.HOSYU_FLG.ToString());
            dt.Columns.Add(DrawingManagementParking.Const.TBW_E_BOM_MEISAI.KOJI_FLG.ToString());
            dt.Columns.Add(DrawingManagementParking.Const.TBW_E_BOM_MEISAI.HYOJUN.ToString());
            // The record update time comes from the common TBW_RECORD enum, unlike the detail
            // columns above.
            dt.Columns.Add(DrawingManagementCommon.Const.TBW_RECORD.UPDATE_DATETIME_TBW.ToString());

            // The attribute revision number column uses a name constant rather than an enum
            // member.
            dt.Columns.Add(CON_COLUMN_ZOKUSEI_KAITEI_NO);

            return dt;
        }

        /// <summary>
        /// CSVファイルに出力する文字列を整形する
        /// </summary>
        /// <param name="labelid">出力文字列のキー</param>
        /// <returns>整形した文字列</returns>
        private string getCSVHeader(LabelId labelid)
        {
            // Wraps the translated label in 【】 and then in double quotes. For example, label text
            // Zuban becomes "【Zuban】" including the quotes. Unlike csvEdit, quotes inside the
            // label are not doubled.
            return "\"【" + DmsLanguage.GetText(labelid) + "】\"";
        }

        /// <summary>
        /// CSVファイル内に出力する文字列を整形する
        /// </summary>
        /// <param name="value">出力する文字列</param>
        /// <returns>整形した文字列</returns>
        private string csvEdit(string value)
        {
            // Each line feed becomes a space and each double quote is doubled before the value is
            // wrapped in quotes, so a"b, line feed, c becomes "a""b c". Carriage returns are kept,
            // so a CRLF pair leaves a carriage return before the space. A null value throws at the
            // first Replace.
            return "\"" + value
                .Replace("\n", " ")
                .Replace("\"", "\"\"")
                + "\"";
        }
    }
}
