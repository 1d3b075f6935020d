/*
 * Builds the in-memory tables behind the revision, header and instruction-sheet grids of the
 * catalogue form, handles the add-row and delete-row buttons of two spreads, and validates input
 * before saving. The column-set methods each create a DataTable with one starter row, which the
 * spreads are bound to. ZokuseiMap fills zokuseiKomokuList from a kubun table, and checkMustInput
 * later reads it to decide which fields are required and how many bytes they may hold. checkInput
 * runs its checks in a fixed order and throws a LogicException at the first failing field, after
 * colouring and focusing that field; the row handlers instead catch every exception and report it
 * through DmsSendException.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using FarPoint.Win.Spread;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Data;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.Error;
using DrawingManagementParking.Const;
using TBM_KUBUN = DrawingManagementParking.Const.TBM_KUBUN;
using Stec.Common.Utility;
using Stec.Common.Exception;
using DrawingManagementCommon.Zokusei;
using DrawingManagementCommon.Lang;
using DrawingManagementCommon.Validation;

namespace DrawingManagementParking.Window
{
    public partial class G8008P_Mokuroku : DmsBaseForm
    {
        #region 変数宣言

        //要求された属性情報を保持
        //属性情報を保持

        #endregion

        #region 列定義

        /// <summary>
        /// 画面対象列名
        /// </summary>
        private void MokurokuKaiteiColomsSet()
        {
            // Kaitei情報テーブル設定
            MokurokuKaitei = new DataTable();
            // Columns added by name alone get the string data type, so every cell in these tables
            // holds text; numbers written later, such as MEISAI_NO, are stored as their string
            // form.
            MokurokuKaitei.Columns.Add(COLUMNS_KAITEI.DELTA_NO.ToString());
            MokurokuKaitei.Columns.Add(COLUMNS_KAITEI.TEISEI_DATE.ToString());
            MokurokuKaitei.Columns.Add(COLUMNS_KAITEI.TEISEI_RIYU.ToString());
            MokurokuKaitei.Columns.Add(COLUMNS_KAITEI.TEISEI_NAME.ToString());

            // One blank row is added so the grid bound to this table opens with one empty line
            // ready for input.
            DataRow row = MokurokuKaitei.NewRow();
            MokurokuKaitei.Rows.Add(row);
        }

        private void MokurokuHeaderColomsSet()
        {
            // Header情報テーブル設定
            MokurokuHeader = new DataTable();
            // Column names come from two enums: TBW_MOKUROKU_HEADER names match stored header
            // columns, while COLUMNS_HEADER adds display-only columns such as the creator's name
            // and the date-only creation date.
            MokurokuHeader.Columns.Add(TBW_MOKUROKU_HEADER.RECORD_ID.ToString());
            MokurokuHeader.Columns.Add(TBW_MOKUROKU_HEADER.KAITEI_NO.ToString());
            MokurokuHeader.Columns.Add(TBW_MOKUROKU_HEADER.MOKUROKU_NO.ToString());
            MokurokuHeader.Columns.Add(TBW_MOKUROKU_HEADER.SAKUSEI_USER_ID.ToString());
            MokurokuHeader.Columns.Add(COLUMNS_HEADER.SAKUSEI_USER_NAME.ToString());
            MokurokuHeader.Columns.Add(TBW_MOKUROKU_HEADER.SAKUSEI_DATE.ToString());
            MokurokuHeader.Columns.Add(COLUMNS_HEADER.SAKUSEI_DATE_DISP.ToString());
            MokurokuHeader.Columns.Add(TBW_MOKUROKU_HEADER.JUKETSU_BIKO.ToString());
            MokurokuHeader.Columns.Add(TBW_MOKUROKU_HEADER.SEKO_RECORD_ID.ToString());
            MokurokuHeader.Columns.Add(TBW_MOKUROKU_HEADER.SEKO_KANRI_NO.ToString());
            MokurokuHeader.Columns.Add(TBW_MOKUROKU_HEADER.SEKO_BIKO.ToString());
            MokurokuHeader.Columns.Add(TBW_MOKUROKU_HEADER.KIKAI_RECORD_ID.ToString());
            MokurokuHeader.Columns.Add(TBW_MOKUROKU_HEADER.KIKAI_KANRI_NO.ToString());
            MokurokuHeader.Columns.Add(TBW_MOKUROKU_HEADER.KIKAI_BIKO.ToString());
            MokurokuHeader.Columns.Add(TBW_MOKUROKU_HEADER.DENKI_RECORD_ID.ToString());
            MokurokuHeader.Columns.Add(TBW_MOKUROKU_HEADER.DENKI_KANRI_NO.ToString());
            MokurokuHeader.Columns.Add(TBW_MOKUROKU_HEADER.DENKI_BIKO.ToString());
            MokurokuHeader.Columns.Add(TBW_MOKUROKU_HEADER.KENCHIKU_RECORD_ID.ToString());
            MokurokuHeader.Columns.Add(TBW_MOKUROKU_HEADER.KENCHIKU_KANRI_NO.ToString());
            MokurokuHeader.Columns.Add(TBW_MOKUROKU_HEADER.KENCHIKU_BIKO.ToString());
            MokurokuHeader.Columns.Add(TBW_MOKUROKU_HEADER.MANUAL_RECORD_ID.ToString());
            MokurokuHeader.Columns.Add(TBW_MOKUROKU_HEADER.MANUAL_KANRI_NO.ToString());
            MokurokuHeader.Columns.Add(TBW_MOKUROKU_HEADER.TOKKI_JIKO.ToString());
            DataRow row = MokurokuHeader.NewRow();
            // The starter row is prefilled with the logged-in user and the current time, so a new
            // catalogue shows its creator without any input.
            row[TBW_MOKUROKU_HEADER.SAKUSEI_USER_ID.ToString()] = UserInfo.GetInstance().UserId;
            row[COLUMNS_HEADER.SAKUSEI_USER_NAME.ToString()] = UserInfo.GetInstance().UserName;
            // SAKUSEI_DATE keeps the full timestamp, while SAKUSEI_DATE_DISP keeps only the day
            // for display; each reads DateTime.Now separately.
            row[TBW_MOKUROKU_HEADER.SAKUSEI_DATE.ToString()] = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss");
            row[COLUMNS_HEADER.SAKUSEI_DATE_DISP.ToString()] = DateTime.Now.ToString("yyyy/MM/dd");

            MokurokuHeader.Rows.Add(row);
        }

        private void MokurokuMeisaiColomsSet()
        {
            // 指示書情報テーブル設定
            MokurokuMeisai = new DataTable();
            // The instruction-sheet table uses COLUMNS_SIJISYO names; SetRowMeisaiData and
            // GetMaxValue index rows by these same names.
            MokurokuMeisai.Columns.Add(COLUMNS_SIJISYO.MEISAI_NO.ToString());
            MokurokuMeisai.Columns.Add(COLUMNS_SIJISYO.SHIJISHO_RECORD_ID.ToString());
            MokurokuMeisai.Columns.Add(COLUMNS_SIJISYO.SHIJISHO_KANRI_NO.ToString());
            MokurokuMeisai.Columns.Add(COLUMNS_SIJISYO.SHIJISHO_KAITEI_NO.ToString());
            MokurokuMeisai.Columns.Add(COLUMNS_SIJISYO.HAKKO_DATE.ToString());
            MokurokuMeisai.Columns.Add(COLUMNS_SIJISYO.HAKKO_RIYU.ToString());
            MokurokuMeisai.Columns.Add(COLUMNS_SIJISYO.ASSY_NAME.ToString());
            MokurokuMeisai.Columns.Add(COLUMNS_SIJISYO.BAD_CODE.ToString());
            MokurokuMeisai.Columns.Add(COLUMNS_SIJISYO.HAKKO_NAME.ToString());

            DataRow row = MokurokuMeisai.NewRow();
            // The starter row is indexed by the name of TBW_MOKUROKU_MEISAI.MEISAI_NO, which has
            // to equal the COLUMNS_SIJISYO.MEISAI_NO column added above or the indexer throws.
            // Numbering it 1 makes the next AddEmptyRowMeisaiTable call give 2.
            row[TBW_MOKUROKU_MEISAI.MEISAI_NO.ToString()] = 1;
            MokurokuMeisai.Rows.Add(row);

        }

        #endregion

        #region 属性情報取得

        /// <summary>
        /// Maps each kubun row to the attribute item whose ZOKUSEI_KOMOKU_ID matches, keyed by the
        /// row's KUBUN_ID, by checking every row against every entry of ZumenMokurokuZokuseiKomoku.
        /// checkMustInput looks fields up in this map by keys such as "JOB_NO", so a key with no
        /// matching item switches off all checks for that field.
        /// </summary>
        private void ZokuseiMap(DataTable ZokuseiKoumokuList)
        {
            // A new dictionary replaces any earlier one, so each call rebuilds the mapping from
            // scratch rather than merging into it.
            zokuseiKomokuList = new Dictionary<string, ZokuseiKomoku>();
            for (int i = 0; i < ZokuseiKoumokuList.Rows.Count; i++)
            {
                DataRow row = ZokuseiKoumokuList.Rows[i];
                for (int j = 0; j < ZumenMokurokuZokuseiKomoku.Count; j++)
                {
                    // Both ids pass through ConvertUtility.ToString with an empty-string fallback
                    // before comparison, so they are matched as text.
                    if (ConvertUtility.ToString(row[TBM_KUBUN.ZOKUSEI_KOMOKU_ID.ToString()], "") == ConvertUtility.ToString(ZumenMokurokuZokuseiKomoku[j].ZOKUSEI_KOMOKU_ID, ""))
                    {
                        String key = ConvertUtility.ToString(row[TBM_KUBUN.KUBUN_ID.ToString()], "");
                        // Dictionary.Add throws ArgumentException on a duplicate key, so two kubun
                        // rows with the same KUBUN_ID that both match an item, or one row matching
                        // two items, stops the mapping.
                        zokuseiKomokuList.Add(key, ZumenMokurokuZokuseiKomoku[j]);
                    }
                }
            }
            
        }
        #endregion

        #region 改定実績機能

        

        /// <summary>
        /// 実績行追加処理
        /// </summary>
        protected async virtual void insertRowKaitei(object sender, EventArgs e)
        {
            // Runs as an async void event handler, so any exception must be caught here; it is
            // sent with the user id and form name rather than shown to the caller.
            try
            {
                // The cast assumes the spread is bound to a DataTable; a null or other source
                // throws, and the catch below handles it.
                DataTable dataTable = (DataTable)Spr_Kaitei.DataSource;
                DataRow kaiteiRow = dataTable.NewRow();
                // InsertAt position 0 puts the new blank revision row at the top of the grid
                // rather than at the end.
                dataTable.Rows.InsertAt(kaiteiRow, 0);

                // The same table instance is assigned back to the spread's DataSource, rebinding
                // the grid to it.
                this.Spr_Kaitei.DataSource = dataTable;
            }
            catch (Exception ex)
            {
                // 例外メッセージを送信する
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, this.Name);
            }
        }

        /// <summary>
        /// 「行削除」ボタン押下処理
        /// </summary>
        protected async virtual void deleteRowKaitei(object sender, EventArgs e)
        {
            try
            {
                // スプレッド取得
                SheetView wkSheet = Spr_Kaitei.ActiveSheet;

                // The table is read from the active sheet's DataSource, whereas the insert handler
                // reads it from the spread itself.
                DataTable dataTable = (DataTable)wkSheet.DataSource;

                // The sheet's active row index is used directly as a table row index, which relies
                // on sheet rows matching table rows in order. With no rows, or an index outside
                // the table, the indexer throws and the catch reports it.
                DataRow row = dataTable.Rows[wkSheet.ActiveRowIndex];

                // Rows.Remove drops the row from the collection outright instead of marking it
                // Deleted as DataRow.Delete would, so no deleted-row state remains in the table.
                dataTable.Rows.Remove(row);

                this.Spr_Kaitei.DataSource = dataTable;
            }
            catch (Exception ex)
            {
                // 例外メッセージを送信する
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, this.Name);
            }
        }

        #endregion

        #region 指示書一覧機能

        /// <summary>
        /// 指示書一覧行追加処理
        /// </summary>
        protected async virtual void insertRowSijisyo(object sender, EventArgs e)
        {
            try
            {
                // Unlike the revision grid, new instruction-sheet rows go to the end and are
                // numbered by AddEmptyRowMeisaiTable.
                DataTable dataTable = (DataTable)Spr_ShijisyoList.DataSource;

                // For example, with rows numbered 1, 2 and 5 the new row gets MEISAI_NO 6.
                AddEmptyRowMeisaiTable(dataTable);

                this.Spr_ShijisyoList.DataSource = dataTable;
            }
            catch (Exception ex)
            {
                // 例外メッセージを送信する
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, this.Name);
            }
        }

        /// <summary>
        /// 指示書一覧行削除処理
        /// </summary>
        protected async virtual void deleteRowSijisyo(object sender, EventArgs e)
        {
            try
            {
                // スプレッド取得
                SheetView wkSheet = Spr_ShijisyoList.ActiveSheet;

                // Deletion works like the revision grid's handler: the active sheet row index
                // picks the table row, and an invalid index is caught and reported.
                DataTable dataTable = (DataTable)wkSheet.DataSource;

                //選択行を削除
                DataRow row = dataTable.Rows[wkSheet.ActiveRowIndex];

                // Remaining rows keep their MEISAI_NO values. Deleting 2 from rows 1, 2 and 3
                // leaves 1 and 3, and the next added row gets 4 because numbering follows the
                // current maximum.
                dataTable.Rows.Remove(row);

                this.Spr_ShijisyoList.DataSource = dataTable;
            }
            catch (Exception ex)
            {
                // 例外メッセージを送信する
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, this.Name);
            }
        }


        /// <summary>
        /// 指示書一覧テーブルの行を1行追加（空欄）
        /// </summary>
        /// <param name="dataTable"></param>
        private void AddEmptyRowMeisaiTable(DataTable dataTable)
        {
            DataRow dataRow = dataTable.NewRow();
            // A null group makes GetMaxValue scan every row, so the new number is one above the
            // highest MEISAI_NO present. On an empty table the maximum is 0, so the first row gets
            // 1.
            dataRow[TBW_MOKUROKU_MEISAI.MEISAI_NO.ToString()] = GetMaxValue(dataTable, null, TBW_MOKUROKU_MEISAI.MEISAI_NO.ToString()) + 1;
            dataTable.Rows.Add(dataRow);
        }

        /// <summary>
        /// 指示書一覧テーブルの行に明細情報取得データをセット
        /// </summary>
        /// <param name="dataTable"></param>
        /// <param name="RowIndex"></param>
        private void SetRowMeisaiData(DataTable dataTable, int RowIndex)
        {
            // Copies the first row of a lookup result into one row of the spread's table,
            // identified by RowIndex; a RowIndex outside that table makes the indexer throw.
            DataTable spread = (DataTable)Spr_ShijisyoList.DataSource;

            DataRow spreadRow = spread.Rows[RowIndex];
            //データが取得できなかった場合はブランクを表示
            if (dataTable == null || dataTable.Rows.Count == 0)
            {
                spreadRow[COLUMNS_SIJISYO.SHIJISHO_RECORD_ID.ToString()] = DBNull.Value;
                spreadRow[COLUMNS_SIJISYO.SHIJISHO_KAITEI_NO.ToString()] = DBNull.Value;
                spreadRow[COLUMNS_SIJISYO.HAKKO_DATE.ToString()] = DBNull.Value;
                spreadRow[COLUMNS_SIJISYO.HAKKO_RIYU.ToString()] = DBNull.Value;
                spreadRow[COLUMNS_SIJISYO.ASSY_NAME.ToString()] = DBNull.Value;
                spreadRow[COLUMNS_SIJISYO.BAD_CODE.ToString()] = DBNull.Value;
                spreadRow[COLUMNS_SIJISYO.HAKKO_NAME.ToString()] = DBNull.Value;
            }
            else
            {
                // Only the first result row is used; any further rows are ignored.
                DataRow dataTableRow = dataTable.Rows[0];

                // Every value, dates included, is written as a string with an empty-string
                // fallback, which fits the string-typed columns of this table.
                spreadRow[COLUMNS_SIJISYO.SHIJISHO_KANRI_NO.ToString()] = ConvertUtility.ToString(dataTableRow[COLUMNS_SIJISYO.SHIJISHO_KANRI_NO.ToString()], "");

                spreadRow[COLUMNS_SIJISYO.SHIJISHO_RECORD_ID.ToString()] = ConvertUtility.ToString(dataTableRow[COLUMNS_SIJISYO.SHIJISHO_RECORD_ID.ToString()], "");

                spreadRow[COLUMNS_SIJISYO.SHIJISHO_KAITEI_NO.ToString()] = ConvertUtility.ToString(dataTableRow[COLUMNS_SIJISYO.SHIJISHO_KAITEI_NO.ToString()], "");

                spreadRow[COLUMNS_SIJISYO.HAKKO_DATE.ToString()] = ConvertUtility.ToString(dataTableRow[COLUMNS_SIJISYO.HAKKO_DATE.ToString()], "");

                spreadRow[COLUMNS_SIJISYO.HAKKO_RIYU.ToString()] = ConvertUtility.ToString(dataTableRow[COLUMNS_SIJISYO.HAKKO_RIYU.ToString()], "");

                spreadRow[COLUMNS_SIJISYO.ASSY_NAME.ToString()] = ConvertUtility.ToString(dataTableRow[COLUMNS_SIJISYO.ASSY_NAME.ToString()], "");

                spreadRow[COLUMNS_SIJISYO.BAD_CODE.ToString()] = ConvertUtility.ToString(dataTableRow[COLUMNS_SIJISYO.BAD_CODE.ToString()], "");

                spreadRow[COLUMNS_SIJISYO.HAKKO_NAME.ToString()] = ConvertUtility.ToString(dataTableRow[COLUMNS_SIJISYO.HAKKO_NAME.ToString()], "");

                // The spread is reassigned only on the found branch; the blanking branch changes
                // the bound table without reassigning it.
                this.Spr_ShijisyoList.DataSource = spread;
            }
        }

        /// <summary>
        /// 指定列の最大値を取得
        /// </summary>
        /// <param name="dataTable"></param>
        /// <param name="group"></param>
        /// <param name="columnName"></param>
        /// <returns></returns>
        private int GetMaxValue(DataTable dataTable, string group, string columnName)
        {
            // Starting at 0 means the method never returns a negative number: if every value is
            // negative or the table is empty, the result is 0.
            int maxValue = 0;
            for (int i = 0; i < dataTable.Rows.Count; i++)
            {
                DataRow row = dataTable.Rows[i];
                //グループ化のキーがnull、または行のグループ化と一致しているか
                if (group == null || string.Equals(ConvertUtility.ToString(row["MEISAI_NO"], ""), group))
                {
                    // Cells are read through ConvertUtility.ToInt with 0 as the fallback argument.
                    // For example, values "3", blank and "7" give a maximum of 7, provided the
                    // blank cell yields the fallback.
                    int val = ConvertUtility.ToInt(row[columnName], 0);
                    if (val > maxValue)
                    {
                        maxValue = val;
                    }
                }
            }
            return maxValue;
        }


        #endregion


        #region 入力チェック

        /// <summary>
        /// 目録保存時の入力チェック
        /// </summary>
        protected virtual void checkInput()
        {
            //入力欄エラー設定を解除
            Txt_Katashiki.ResetErrorColor();
            // All error colours are cleared first, so after this run only the field that fails now
            // is highlighted.
            Txt_Sakuban.ResetErrorColor();
            Txt_KanriBangou.ResetErrorColor();
            Txt_KojiNm.ResetErrorColor();
            Date_KojiYmd.ResetErrorColor();
            Txt_KaishuNm.ResetErrorColor();
            Date_KaishuYmd.ResetErrorColor();
            Txt_BukkenNm.ResetErrorColor();
            Txt_SekoKanriNo.ResetErrorColor();
            Txt_KikaiKanriNo.ResetErrorColor();
            Txt_DenkiKanriNo.ResetErrorColor();
            Txt_KenchikuKanriNo.ResetErrorColor();
            Txt_ManualKanriNo.ResetErrorColor();

            // The form must carry a received record id and a catalogue number before any field is
            // checked; without them E0106 is thrown at once.
            if (string.IsNullOrWhiteSpace(this.receiveRecordId) || string.IsNullOrWhiteSpace(Lbl_MokurokuNo.Text))
            {
                throw new LogicException("E0106", DmsLanguage.GetText(LabelId.I0199));
            }


            //必須チェック
            checkMustInput();

            //■施工業者のチェック
            string hinmei = "";
            // hinmei and recordId are shared by all five lookups below. Only recordId is tested,
            // and an empty value counts as "not found"; empty text boxes are skipped without a
            // lookup.
            string recordId = "";
            if (Txt_SekoKanriNo.Text != "")
            {
                SearchHinmai(Txt_SekoKanriNo.Text, false, out hinmei, out recordId);
                if (recordId == "")
                {
                    Txt_SekoKanriNo.SetErrorColor();
                    Txt_SekoKanriNo.Focus();
                    // The first failing management number stops the check, so later fields and the
                    // revision list are not looked at until it is corrected.
                    throw new LogicException("E0010");
                }
            }

            //■機械のチェック
            if (Txt_KikaiKanriNo.Text != "")
            {
                SearchHinmai(Txt_KikaiKanriNo.Text, false, out hinmei, out recordId);
                if (recordId == "")
                {
                    Txt_KikaiKanriNo.SetErrorColor();
                    Txt_KikaiKanriNo.Focus();
                    throw new LogicException("E0010");
                }
            }

            //■電気のチェック
            if (Txt_DenkiKanriNo.Text != "")
            {
                SearchHinmai(Txt_DenkiKanriNo.Text, false, out hinmei, out recordId);
                if (recordId == "")
                {
                    Txt_DenkiKanriNo.SetErrorColor();
                    Txt_DenkiKanriNo.Focus();
                    throw new LogicException("E0010");
                }
            }

            //■建築のチェック
            if (Txt_KenchikuKanriNo.Text != "")
            {
                SearchHinmai(Txt_KenchikuKanriNo.Text, false, out hinmei, out recordId);
                if (recordId == "")
                {
                    Txt_KenchikuKanriNo.SetErrorColor();
                    Txt_KenchikuKanriNo.Focus();
                    throw new LogicException("E0010");
                }
            }

            //■取扱説明書のチェック
            if (Txt_ManualKanriNo.Text != "")
            {
                SearchHinmai(Txt_ManualKanriNo.Text, false, out hinmei, out recordId);
                if (recordId == "")
                {
                    Txt_ManualKanriNo.SetErrorColor();
                    Txt_ManualKanriNo.Focus();
                    throw new LogicException("E0010");
                }
            }

            //■改定一覧のチェック
            SheetView wkSheet = Spr_Kaitei.ActiveSheet;
            // Each non-blank DELTA_NO is compared with every other row, which takes time quadratic
            // in the row count. Blank numbers are skipped, so several empty rows are allowed.
            // Example: rows "A", blank, "A" fail when row 0 meets row 2 and throw E0027.
            DataTable dataTable = (DataTable)Spr_Kaitei.DataSource;
            for (int index = 0; index < dataTable.Rows.Count; index++)
            {
                DataRow row1 = dataTable.Rows[index];
                String deltaNo = ConvertUtility.ToString(row1[COLUMNS_KAITEI.DELTA_NO.ToString()], "");
                if (deltaNo != "")
                {
                    for (int r1 = 0; r1 < dataTable.Rows.Count; r1++)
                    {
                        if (index != r1)
                        {
                            DataRow row2 = dataTable.Rows[r1];
                            String deltaNo2 = ConvertUtility.ToString(row2[COLUMNS_KAITEI.DELTA_NO.ToString()], "");
                            if (deltaNo2 == deltaNo)
                            {
                                throw new LogicException("E0027", DmsLanguage.GetText(LabelId.I0507));
                            }
                        }
                    }

                }
            }

        }

        /// <summary>
        /// 必須チェック  
        /// </summary>
        protected virtual void checkMustInput()
        {
            //■カンリバンゴウを確認
            // 属性情報をゲットして必須チェック

            ZokuseiKomoku zokusei = null;
            // zokuseiKomokuList must already be built by ZokuseiMap; if it is null, TryGetValue
            // throws. Each field block runs only when its key is present and checks in this order:
            // required (MUST_INPUT_FLG "1"), then character set, then length.
            zokuseiKomokuList.TryGetValue("KANRIBANGOU", out zokusei);
            if (zokusei != null)
            {
                string mustInputFlg = zokusei.MUST_INPUT_FLG;
                // Only the exact string "1" makes the field required; any other flag value, or
                // null, leaves it optional.
                if (mustInputFlg == "1")
                {
                    Validator.ValidateRequired(Lbl_KanriBangou.Text, Txt_KanriBangou);
                }
                if (!string.IsNullOrEmpty(Txt_KanriBangou.Text))
                {
                    // The ASCII rule applies only to the management number and job number; the
                    // name fields below skip it.
                    if (!IsASCII(Txt_KanriBangou.Text))
                    {
                        // On failure the field is coloured and focused before the throw, so the
                        // user lands on the field that caused the message.
                        Txt_KanriBangou.SetErrorColor();
                        Txt_KanriBangou.Focus();
                        throw new LogicException("E0065", zokusei.ZOKUSEI_KOMOKU_NAME);
                    }
                    else if (DrawingManagementCommon.Utility.StringUtility.GetByteCount(Txt_KanriBangou.Text) > zokusei.LENGTH)
                    {
                        Txt_KanriBangou.SetErrorColor();
                        Txt_KanriBangou.Focus();
                        // The limit is compared with StringUtility.GetByteCount, not with the
                        // string length, so LENGTH is counted in that helper's bytes. E0004
                        // receives the item name, the limit and the actual count; for example, a
                        // limit of 10 and a count of 12 reports both numbers.
                        throw new LogicException("E0004", zokusei.ZOKUSEI_KOMOKU_NAME, zokusei.LENGTH.ToString(),
                            DrawingManagementCommon.Utility.StringUtility.GetByteCount(Txt_KanriBangou.Text).ToString());
                    }
                }

                
            }

            //■サクバン
            zokusei = null;
            // The job number follows the same pattern as the management number: required flag,
            // then ASCII, then byte length.
            zokuseiKomokuList.TryGetValue("JOB_NO", out zokusei);
            if (zokusei != null)
            {
                string mustInputFlg = zokusei.MUST_INPUT_FLG;
                if (mustInputFlg == "1")
                {
                    Validator.ValidateRequired(Lbl_Sakuban.Text, Txt_Sakuban);
                }
                if (!string.IsNullOrEmpty(Txt_Sakuban.Text))
                {
                    if (!IsASCII(Txt_Sakuban.Text))
                    {
                        Txt_Sakuban.SetErrorColor();
                        Txt_Sakuban.Focus();
                        throw new LogicException("E0065", zokusei.ZOKUSEI_KOMOKU_NAME);
                    }
                    else if (DrawingManagementCommon.Utility.StringUtility.GetByteCount(Txt_Sakuban.Text) > zokusei.LENGTH)
                    {
                        Txt_Sakuban.SetErrorColor();
                        Txt_Sakuban.Focus();
                        throw new LogicException("E0004", zokusei.ZOKUSEI_KOMOKU_NAME, zokusei.LENGTH.ToString(),
                            DrawingManagementCommon.Utility.StringUtility.GetByteCount(Txt_Sakuban.Text).ToString());
                    }
                }
            }

            //■物件名称
            zokusei = null;
            // Property name, model, construction name and the other name field are checked for
            // required input and byte length only, with no character-set rule.
            zokuseiKomokuList.TryGetValue("BUKKEN_NAME", out zokusei);
            if (zokusei != null)
            {
                string mustInputFlg = zokusei.MUST_INPUT_FLG;
                if (mustInputFlg == "1")
                {
                    Validator.ValidateRequired(Lbl_BukkenNm.Text, Txt_BukkenNm);
                }
                if (!string.IsNullOrEmpty(Txt_BukkenNm.Text))
                {
                    if (DrawingManagementCommon.Utility.StringUtility.GetByteCount(Txt_BukkenNm.Text) > zokusei.LENGTH)
                    {
                        Txt_BukkenNm.SetErrorColor();
                        Txt_BukkenNm.Focus();
                        throw new LogicException("E0004", zokusei.ZOKUSEI_KOMOKU_NAME, zokusei.LENGTH.ToString(),
                            DrawingManagementCommon.Utility.StringUtility.GetByteCount(Txt_BukkenNm.Text).ToString());
                    }
                }
            }

            //■型式
            zokusei = null;
            zokuseiKomokuList.TryGetValue("MODEL", out zokusei);
            if (zokusei != null)
            {
                string mustInputFlg = zokusei.MUST_INPUT_FLG;
                if (mustInputFlg == "1")
                {
                    Validator.ValidateRequired(Lbl_Katashiki.Text, Txt_Katashiki);

                }
                if (!string.IsNullOrEmpty(Txt_Katashiki.Text))
                {
                    if (DrawingManagementCommon.Utility.StringUtility.GetByteCount(Txt_Katashiki.Text) > zokusei.LENGTH)
                    {
                        Txt_Katashiki.SetErrorColor();
                        Txt_Katashiki.Focus();
                        throw new LogicException("E0004", zokusei.ZOKUSEI_KOMOKU_NAME, zokusei.LENGTH.ToString(),
                            DrawingManagementCommon.Utility.StringUtility.GetByteCount(Txt_Katashiki.Text).ToString());
                    }
                }
            }

            //■工事名
            zokusei = null;
            zokuseiKomokuList.TryGetValue("KOJINAME", out zokusei);
            if (zokusei != null)
            {
                string mustInputFlg = zokusei.MUST_INPUT_FLG;
                if (mustInputFlg == "1")
                {
                    Validator.ValidateRequired(Lbl_KojiNm.Text, Txt_KojiNm);
                }
                if (!string.IsNullOrEmpty(Txt_KojiNm.Text))
                {
                    if (DrawingManagementCommon.Utility.StringUtility.GetByteCount(Txt_KojiNm.Text) > zokusei.LENGTH)
                    {
                        Txt_KojiNm.SetErrorColor();
                        Txt_KojiNm.Focus();
                        throw new LogicException("E0004", zokusei.ZOKUSEI_KOMOKU_NAME, zokusei.LENGTH.ToString(),
                            DrawingManagementCommon.Utility.StringUtility.GetByteCount(Txt_KojiNm.Text).ToString());
                    }
                }
            }

            //■工事完成日
            zokusei = null;
            // Date fields have no length check; non-empty text must match the format "yyyy/MM/dd",
            // and the required check runs first.
            zokuseiKomokuList.TryGetValue("KOJIYMD", out zokusei);
            if (zokusei != null)
            {
                string mustInputFlg = zokusei.MUST_INPUT_FLG;
                if (mustInputFlg == "1")
                {
                    Validator.ValidateRequired(Lbl_KojiYmd.Text, Date_KojiYmd);

                }
                if (!string.IsNullOrEmpty(Date_KojiYmd.Text))
                {
                    Validator.ValidateDateFormat(Lbl_KojiYmd.Text, Date_KojiYmd, "yyyy/MM/dd");
                }

            }

            //■Kaishu名
            zokusei = null;
            zokuseiKomokuList.TryGetValue("KAISHUNAME", out zokusei);
            if (zokusei != null)
            {
                string mustInputFlg = zokusei.MUST_INPUT_FLG;
                if (mustInputFlg == "1")
                {
                    Validator.ValidateRequired(Lbl_KaishuNm.Text, Txt_KaishuNm);
                }
                if (!string.IsNullOrEmpty(Txt_KaishuNm.Text))
                {
                    if (DrawingManagementCommon.Utility.StringUtility.GetByteCount(Txt_KaishuNm.Text) > zokusei.LENGTH)
                    {
                        Txt_KaishuNm.SetErrorColor();
                        Txt_KaishuNm.Focus();
                        throw new LogicException("E0004", zokusei.ZOKUSEI_KOMOKU_NAME, zokusei.LENGTH.ToString(),
                            DrawingManagementCommon.Utility.StringUtility.GetByteCount(Txt_KaishuNm.Text).ToString());
                    }
                }
            }

            //■Kaishu日
            zokusei = null;
            // The second date field mirrors the construction date: required when flagged, and its
            // format is checked only when text is present.
            zokuseiKomokuList.TryGetValue("KAISHUYMD", out zokusei);
            if (zokusei != null)
            {
                string mustInputFlg = zokusei.MUST_INPUT_FLG;
                if (mustInputFlg == "1")
                {
                    Validator.ValidateRequired(Lbl_KaishuYmd.Text, Date_KaishuYmd);

                }
                if (!string.IsNullOrEmpty(Date_KaishuYmd.Text))
                {
                    Validator.ValidateDateFormat(Lbl_KaishuYmd.Text, Date_KaishuYmd, "yyyy/MM/dd");
                }

            }

        }


        /// <summary>
        /// The pattern accepts one or more characters from space to tilde, which is printable
        /// ASCII. An empty string fails because of the "+" quantifier, and tabs or full-width
        /// characters also fail. Callers test for empty text before calling.
        /// </summary>
        public static bool IsASCII(string target)
        {
            // A new Regex is built on every call; the pattern is anchored at both ends, so a
            // single character outside the range rejects the whole string.
            System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(@"^[ -~]+$");

            return regex.IsMatch(target);
        }
        #endregion

        #region コントロール
        #endregion
    }
}
