/*
 * Loads bill-of-materials detail rows into the Spr_Result grid from either a CSV file or an Excel
 * workbook, and handles grid edits, cell clicks and the detail context menu. Both imports build a
 * DataTable from initMeisaiImportColumns, fill it row by row, pass it to setMeisaiData tagged with
 * its source type, then call enableDelLastRow and show an info message. The Excel import can also
 * load the header and revision rows into Txt_DraftingName, Txt_DraftingDate and Spr_Kaitei when
 * migrationHeaderFlg is "1". It makes a second pass over cell fonts to find struck-through and
 * blank item rows. The handlers share form state such as displayKaiteiNo, workList, recordList and
 * the column index fields, and every async handler reports exceptions through
 * DmsSendException.doAsync instead of rethrowing.
 */
namespace DrawingManagementParking.Window
{
    using DrawingManagement.Common;
    using DrawingManagementCommon.Data;
    using DrawingManagementCommon;
    using DrawingManagementCommon.Error;
    using DrawingManagementCommon.Files;
    using DrawingManagementCommon.FormControl;
    using DrawingManagementCommon.Lang;
    using DrawingManagementParking.Common;
    using DrawingManagementParking.Const;
    using ExcelDataReader;
    using FarPoint.Win.Spread;
    using FarPoint.Win.Spread.CellType;
    using NPOI.SS.UserModel;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.IO;
    using System.Linq;
    using System.Text;
    using System.Threading.Tasks;
    using System.Windows.Forms;

    public partial class GP0001A_Buhinhyo : DmsBaseForm
    {
        #region Import CSV

        /// <summary>
        /// CSVインポートボタン押下時、インポート処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void Btn_ImportCSV_Click(object sender, EventArgs e)
        {
            // Any exception in the dialog, file read or grid update is caught below and reported
            // with the user id and form name, and the finally block restores the cursor even on
            // the early returns.
            try
            {
                // ダイアログ制御
                OpenFileDialog ofd = new OpenFileDialog();

                // ダイアログ見た目
                ofd.Filter = DmsLanguage.GetText(LabelId.GP0001A_Text_049);
                ofd.Title = DmsLanguage.GetText(LabelId.GP0001A_Text_050);

                // Cancelling the dialog leaves the form untouched, and the cursor has not been
                // changed yet at this point.
                if (ofd.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                // 処理中はカーソルを待機中にしておく
                Cursor.Current = Cursors.WaitCursor;

                //ファイル読取
                Encoding enc;
                // JudgeEndode picks the text encoding for the chosen file; a false result ends the
                // import before the file is opened, so nothing on the form has changed.
                if (!JudgeEndode(ofd.FileName, out enc))
                {
                    return;
                }

                // FileShare.ReadWrite lets the file be read while another program still has it
                // open for writing.
                using (FileStream stream = File.Open(ofd.FileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    StreamReader sr = new StreamReader(stream, enc);

                    int lineCnt = 0;
                    List<string> sagyo = new List<string>();
                    DataTable datMeisai = initMeisaiImportColumns();
                    bool firstLine = true;
                    // Set once from the header line by JudgeSplitChar and then used to split every
                    // line, the header included.
                    string splitChar = string.Empty;
                    while (!sr.EndOfStream)
                    {
                        string line = sr.ReadLine();

                        if (firstLine)
                        {   //1行目はヘッダー行なので取得しない：区切り文字判定実施
                            // The reader itself is passed along with the header line; a false
                            // result stops the import with no rows loaded and no message.
                            if (!JudgeSplitChar(sr, line, out splitChar))
                                return;
                            lineCnt++;
                            firstLine = false;
                        }

                        string[] values = splitLine(line, splitChar);

                        if (lineCnt == 0)
                        {   //1行目はヘッダー行なので取得しない

                        }
                        else if (lineCnt == 5)
                        {   //5行目 ⇒【A】とかに対して【】を取り除いて、外せたら作業Noとして取得する

                            foreach (string value in values)
                            {
                                // Only cells that are a single letter wrapped in 【 】 and listed in
                                // workList become work letters. For example, 【B】 adds "B", while
                                // 【AB】 or an unlisted letter is ignored, so that column gets no
                                // quantity later.
                                if (value.StartsWith("【") && value.EndsWith("】"))
                                {
                                    string alpha = value.Replace("【", "").Replace("】", "");
                                    if (alpha.Length == 1)
                                    {
                                        if (workList.Contains(alpha))
                                        {
                                            sagyo.Add(alpha);
                                        }
                                    }
                                }
                            }
                        }
                        else if (lineCnt == 6)
                        {   //6行目 作業名リスト取得

                            // idx walks the line-5 letters in step with the columns, so the n-th
                            // cell names the work for sagyo[n]. Blank cells keep the text box's
                            // current value but still advance idx.
                            int idx = 0;
                            foreach (string value in values)
                            {
                                if (!string.IsNullOrWhiteSpace(value))
                                {
                                    // The target text box is looked up by name in Lay_Work, built
                                    // from the constant prefix plus the letter.
                                    Lay_Work.Controls[CON_CONTROL_TEXT_WORK + sagyo[idx]].Text = value;
                                }
                                idx++;
                            }
                        }
                        else if (lineCnt == 9)
                        {   //9行目 記事取得
                            Txt_Kiji.Text = values[0].Replace("【改行】", Environment.NewLine);
                        }
                        else if (lineCnt >= 12)
                        {   //12行目から明細取得

                            // Each line from 12 on becomes one detail row, with fixed fields in
                            // columns 0 to 9 and quantities from column 10 onward. Column 0 sets
                            // KUMIZU to "1" only when it equals the GP0001C_Detail_008 label text,
                            // otherwise "0".
                            DataRow drIn = datMeisai.NewRow();

                            //組図の表示非表示
                            drIn[TBW_E_BOM_MEISAI.KUMIZU.ToString()] = values[0].Equals(DmsLanguage.GetText(LabelId.GP0001C_Detail_008)) ? "1" : "0";
                            drIn[TBW_E_BOM_MEISAI.KOBAN.ToString()] = values[1];
                            drIn[TBW_E_BOM_MEISAI.KAITEI_KIGO.ToString()] = values[2];
                            drIn[TBW_E_BOM_MEISAI.KOJI_KBN.ToString()] = values[3];
                            drIn[TBW_E_BOM_MEISAI.ZUBAN.ToString()] = values[4];
                            drIn[TBW_E_BOM_MEISAI.SAGYOU.ToString()] = values[5];
                            drIn[TBW_E_BOM_MEISAI.HINMEI.ToString()] = values[6];
                            drIn[TBW_E_BOM_MEISAI.ZAISHITSU.ToString()] = values[7];
                            drIn[TBW_E_BOM_MEISAI.SUNPOU.ToString()] = values[8];
                            drIn[TBW_E_BOM_MEISAI.BIKOU.ToString()] = values[9];

                            // Quantity columns are read in sagyo order. With letters A and C,
                            // column 10 fills the SURYO column for A and column 11 the one for C.
                            int idx = 10;
                            foreach (string alpha in sagyo)
                            {
                                drIn[CON_CONTROL_SURYO + alpha] = values[idx];
                                idx++;
                            }

                            datMeisai.Rows.Add(drIn);
                        }

                        lineCnt++;
                    }

                    // The whole table is handed over once, after the file has been read to the
                    // end, tagged as CSV input.
                    setMeisaiData(datMeisai, SET_MEISAI_TYPE.CSV);
                }

                // Runs after the file is closed and is followed by the completion message; neither
                // runs when JudgeEndode or JudgeSplitChar stops the import.
                enableDelLastRow();

                DMSMessageBox.ShowMessage("I0001", DmsLanguage.GetText(LabelId.GP0001Z_ProcName_025));
            }
            catch (Exception ex)
            {
                // The report is awaited here, so the exception ends in this handler and is not
                // rethrown to the caller.
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, Name);
            }
            finally
            {
                //カーソルを戻す
                Cursor.Current = Cursors.Default;
            }
        }

        #endregion

        #region Import Excel

        /// <summary>
        /// Excel読み込みボタン
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void Btn_ImportExcel_Click(object sender, EventArgs e)
        {
            // Exceptions from importExcel land here too, since that method has only a finally
            // block.
            try
            {
                // ダイアログ制御
                OpenFileDialog ofd = new OpenFileDialog();

                // ダイアログ見た目
                ofd.Filter = DmsLanguage.GetText(LabelId.LANG_617); //選択できるファイルの種類を絞る
                ofd.Title = DmsLanguage.GetText(LabelId.LANG_619);      //取込Excelを設定してください。

                // 選択したとき
                if (ofd.ShowDialog() != DialogResult.OK)
                {
                    return;
                }

                // 選択したファイルPathを使い、imoprt処理
                importExcel(ofd.FileName);
            }
            catch (Exception ex)
            {
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, Name);
            }
        }

        /// <summary>
        /// Reads the workbook twice: once with ExcelDataReader for the first sheet's cell values,
        /// and once with NPOI for cell fonts. The same row index is used for both reads, so the two
        /// row numberings must line up. It checks the title cell, locates marker rows, optionally
        /// loads header and revision rows, then work names, article text and detail rows.
        /// </summary>
        private void importExcel(string filePath)
        {
            try
            {
                DataSet dat = null;
                //カーソルを待機中状態にする。
                Cursor.Current = Cursors.WaitCursor;

                using (var stream = File.Open(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    using (var reader = ExcelReaderFactory.CreateReader(stream))
                    {
                        // AsDataSet loads every sheet as a table of raw values; only the first
                        // table is used below.
                        dat = reader.AsDataSet();
                    }
                }

                DataTable tbl = dat.Tables[0];

                //1行目の26列目のセルが「M」か「F」で始まることを確認します
                //問題がある場合は「ES0012」でメッセージを表示します
                int rowIndexTitleCheck = 0;
                // Row 0, column 25 is the 26th cell of the first row, which must start with M or
                // F.
                int colIndexTitleCheck = 25;
                // labelId picks the message text. GP0001F_ZuBan_002 is used when the sheet is too
                // small to have that cell, and GP0001F_ZuBan_003 when the cell exists but starts
                // with neither M nor F.
                LabelId labelId = LabelId.GP0001F_ZuBan_002;
                bool isTitleFlg = true;
                if (tbl.Rows.Count <= rowIndexTitleCheck)
                {
                    isTitleFlg = false;
                }
                else if (tbl.Rows[rowIndexTitleCheck].ItemArray.Length <= colIndexTitleCheck)
                {
                    isTitleFlg = false;
                }
                else
                {
                    // A null cell becomes empty text, which fails both prefix tests.
                    string columnTitle = (tbl.Rows[rowIndexTitleCheck].ItemArray[colIndexTitleCheck] ?? string.Empty).ToString();
                    isTitleFlg = (columnTitle.StartsWith("M") || columnTitle.StartsWith("F"));
                    labelId = LabelId.GP0001F_ZuBan_003;
                }
                if (!isTitleFlg)
                {
                    DMSMessageBox.ShowMessage("ES0012"
                        , DmsLanguage.GetText(labelId));
                    return;
                }

                //読み込む行数取得
                int noteIdx = -1;       //【A】組図右カラム_【備考】
                // This marker is searched in column 18, while the article text itself is read from
                // column 19 of that row and the next three.
                int kijiIdx = -1;       //【A】組図_【記事】
                // koubanIdx and kigouIdx stay -1 when their marker is never found; the detail
                // block below is skipped unless koubanIdx is above 0.
                int koubanIdx = -1;
                int kigouIdx = -1;
                // Each match overwrites the earlier one, so the last row holding a given marker
                // wins.
                for (int i = 0; i < tbl.Rows.Count; i++)
                {
                    if (tbl.Rows[i].ItemArray[1].ToString().Equals(CON_EXCEL_SAGYONAIYO))
                    {
                        noteIdx = i;
                    }
                    if (tbl.Rows[i].ItemArray[18].ToString().Equals(CON_EXCEL_KIJI))
                    {
                        kijiIdx = i;
                    }
                    if (tbl.Rows[i].ItemArray[1].ToString().Equals(CON_EXCEL_KOUBAN))
                    {
                        // Data starts two rows below the marker row. For example, a marker at row
                        // 10 gives koubanIdx 12.
                        koubanIdx = i + 2;      //ヘッダー行なので「行目 取得時」に「+2」する
                    }
                    if (tbl.Rows[i].ItemArray[1].ToString().Equals(CON_EXCEL_KIGOU))
                    {
                        kigouIdx = i + 2;       //ヘッダー行なので「行目 取得時」に「+2」する
                    }
                }

                // 打消し線・空行の確認
                List<int> delLineList = new List<int>();
                // ksLineList collects rows whose column 1 text is blank, and delLineList rows
                // whose column 1 font is struck through. A blank struck-through cell goes only to
                // ksLineList, since blank is tested first.
                List<int> ksLineList = new List<int>();
                // The file is reopened with NPOI because the values-only DataSet carries no font
                // information.
                using (var stream = File.Open(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                {
                    IWorkbook workbook = WorkbookFactory.Create(stream);
                    ISheet sheet1 = workbook.GetSheetAt(0);
                    for (int i = koubanIdx; i <= sheet1.LastRowNum; i++)
                    {
                        ICell cell = sheet1.GetRow(i)?.GetCell(1);
                        if (cell == null)
                        {
                            // Missing rows or cells go into neither list and are treated as normal
                            // rows later.
                            continue;
                        }
                        IFont font = cell.CellStyle.GetFont(workbook);
                        if (string.IsNullOrWhiteSpace(cell.ToString()))
                        {
                            ksLineList.Add(i);
                        }
                        else if (font.IsStrikeout)
                        {
                            delLineList.Add(i);
                        }
                    }
                }

                // With migrationHeaderFlg "1", the file's drafter, date and revision history are
                // loaded as well; any other value skips this block.
                if (migrationHeaderFlg.Equals("1"))
                {
                    // ---
                    // ヘッダー取得

                    // 見出しシートの一覧
                    SheetView activeSheetKaitei = Spr_Kaitei.ActiveSheet;

                    // 書図者＆日付を設定
                    string membTantoName = tbl.Rows[2].ItemArray[12].ToString();
                    // Name and date come from row 2, columns 12 and 17, falling back to columns 16
                    // and 19 when blank.
                    string kaiteiFin_Date = tbl.Rows[2].ItemArray[17].ToString();
                    if (string.IsNullOrWhiteSpace(membTantoName))
                    {
                        membTantoName = tbl.Rows[2].ItemArray[16].ToString();
                    }
                    if (string.IsNullOrWhiteSpace(kaiteiFin_Date))
                    {
                        kaiteiFin_Date = tbl.Rows[2].ItemArray[19].ToString();
                    }
                    Txt_DraftingName.Text = membTantoName;
                    // reEditDate's second argument is true unless the latest revision ("0") is
                    // displayed.
                    Txt_DraftingDate.Text = reEditDate(kaiteiFin_Date, !displayKaiteiNo.Equals("0"));

                    // Revision rows run from kigouIdx up to, but not including, the work marker
                    // row noteIdx.
                    for (int i = kigouIdx; i < noteIdx; i++)
                    {
                        // 空の記録は取得しない
                        if (string.IsNullOrWhiteSpace(tbl.Rows[i].ItemArray[1].ToString()) //改訂記号B
                            && string.IsNullOrWhiteSpace(tbl.Rows[i].ItemArray[8].ToString()) //来歴
                            && string.IsNullOrWhiteSpace(tbl.Rows[i].ItemArray[19].ToString()) //指示書番号
                            && string.IsNullOrWhiteSpace(tbl.Rows[i].ItemArray[23].ToString()) //承認
                            && string.IsNullOrWhiteSpace(tbl.Rows[i].ItemArray[26].ToString()) //最終承認日
                            && string.IsNullOrWhiteSpace(tbl.Rows[i].ItemArray[29].ToString())) //作成/審査
                            if (string.IsNullOrWhiteSpace(tbl.Rows[i].ItemArray[31].ToString())) //打消
                                continue;

                        // Reached unless all seven columns 1, 8, 19, 23, 26, 29 and 31 are blank;
                        // the nested ifs act as one combined test.
                        Spr_Kaitei.AddRows(1);
                        activeSheetKaitei.Cells[activeSheetKaitei.RowCount - 1, colIdx_Kaitei_No].Value = displayKaiteiNo;
                        // The id is the row count after the append, so revision rows get 1, 2, 3
                        // and so on, following any rows already present.
                        activeSheetKaitei.Cells[activeSheetKaitei.RowCount - 1, colIdx_Kaitei_Meisai_ID].Value = activeSheetKaitei.RowCount;
                        activeSheetKaitei.Cells[activeSheetKaitei.RowCount - 1, colIdx_Kaitei_kaitei_Kigou].Value = tbl.Rows[i].ItemArray[1].ToString(); // 改訂記号B
                        activeSheetKaitei.Cells[activeSheetKaitei.RowCount - 1, colIdx_Kaitei_Raireki].Value = tbl.Rows[i].ItemArray[8].ToString(); // 来歴
                        activeSheetKaitei.Cells[activeSheetKaitei.RowCount - 1, colIdx_Kaitei_Shijisho].Value = tbl.Rows[i].ItemArray[19].ToString(); // 指示書No
                        activeSheetKaitei.Cells[activeSheetKaitei.RowCount - 1, colIdx_Kaitei_Jisshi].Value = tbl.Rows[i].ItemArray[23].ToString(); // 承認
                        // The date cell goes through reEditDate with false, unlike the header date
                        // above.
                        activeSheetKaitei.Cells[activeSheetKaitei.RowCount - 1, colIdx_Kaitei_Date].Value = reEditDate(tbl.Rows[i].ItemArray[26].ToString(), false); // 日付
                        activeSheetKaitei.Cells[activeSheetKaitei.RowCount - 1, colIdx_Kaitei_Name].Value = tbl.Rows[i].ItemArray[29].ToString(); // 作成/審査
                        activeSheetKaitei.Cells[activeSheetKaitei.RowCount - 1, colIdx_Kaitei_Status].Value = tbl.Rows[i].ItemArray[31].ToString(); // 打消
                    }
                }

                // 作業名取得（Lay_workに作業名がはいる。）

                if (noteIdx > 0)
                {
                    // Work names A to D come from column 3 of four consecutive rows starting at
                    // the work marker; an index of 0 is treated the same as not found.
                    Txt_WorkA.Text = tbl.Rows[noteIdx].ItemArray[3].ToString();
                    Txt_WorkB.Text = tbl.Rows[noteIdx + 1].ItemArray[3].ToString();
                    Txt_WorkC.Text = tbl.Rows[noteIdx + 2].ItemArray[3].ToString();
                    Txt_WorkD.Text = tbl.Rows[noteIdx + 3].ItemArray[3].ToString();
                }

                // 記事取得

                if (kijiIdx > 0)
                {
                    // Four lines from column 19 are joined with CRLF, including empty ones.
                    Txt_Kiji.Text = tbl.Rows[kijiIdx].ItemArray[19].ToString() + "\r\n" + tbl.Rows[kijiIdx + 1].ItemArray[19].ToString() + "\r\n" + tbl.Rows[kijiIdx + 2].ItemArray[19].ToString() + "\r\n" + tbl.Rows[kijiIdx + 3].ItemArray[19].ToString();
                }

                if (koubanIdx > 0)
                {
                    // ---
                    // 明細取得

                    DataTable datMeisai = initMeisaiImportColumns();
                    // Layout stays suspended while rows are loaded and grouping is rebuilt, and is
                    // resumed after the group calls.
                    Spr_Result.SuspendLayout();
                    // Sequential item number, used only for unmigrated files and starting at 1.
                    int koban = 1;

                    // Every remaining row to the end of the table is read, whatever its content.
                    for (int i = koubanIdx; i < tbl.Rows.Count; i++)
                    {
                        if (migrationHeaderFlg.Equals("0"))
                        {
                            // For unmigrated files (flag "0"), struck-through and blank-number
                            // rows are dropped entirely. The counter advances only on kept rows,
                            // so rows 12, 13 and 14 with 13 struck through get item numbers 1 and
                            // 2.
                            if (delLineList.Contains(i))
                            {
                                continue;
                            }
                            if (ksLineList.Contains(i))
                            {
                                continue;
                            }
                        }

                        DataRow drIn = datMeisai.NewRow();
                        // Status defaults to "0"; the migrated branch below may change it to "2"
                        // for struck-through rows or "1" for blank rows.
                        drIn[TBW_E_BOM_MEISAI.MEISAI_STATUS.ToString()] = "0";

                        // 移行フラグで取得方法が異なる
                        if (migrationHeaderFlg.Equals("0"))
                        {   //移行前ファイルの場合、改訂記号は振り直しなので独自採番で取得します
                            drIn[TBW_E_BOM_MEISAI.KOBAN.ToString()] = koban++;
                            drIn[TBW_E_BOM_MEISAI.KAITEI_KIGO.ToString()] = string.Empty;
                        }
                        else
                        {
                            // Migrated files keep their own item number and revision symbol from
                            // columns 1 and 7.
                            drIn[TBW_E_BOM_MEISAI.KOBAN.ToString()] = tbl.Rows[i].ItemArray[1].ToString();
                            drIn[TBW_E_BOM_MEISAI.KAITEI_KIGO.ToString()] = tbl.Rows[i].ItemArray[7].ToString();

                            // 打消し線の行はステータス2にする
                            if (delLineList.Contains(i))
                            {
                                drIn[TBW_E_BOM_MEISAI.MEISAI_STATUS.ToString()] = "2";
                            }
                            // 項番が空の行はステータス1にする
                            if (ksLineList.Contains(i))
                            {
                                drIn[TBW_E_BOM_MEISAI.MEISAI_STATUS.ToString()] = "1";
                            }
                        }

                        // 数量(0又は整数→0.00)
                        drIn[TBW_E_BOM_MEISAI.SURYO_D.ToString()] = editSuryo(tbl.Rows[i].ItemArray[3].ToString());
                        // Quantity columns 3 to 6 map to D, C, B and A in that reverse order, each
                        // passed through editSuryo.
                        drIn[TBW_E_BOM_MEISAI.SURYO_C.ToString()] = editSuryo(tbl.Rows[i].ItemArray[4].ToString());
                        drIn[TBW_E_BOM_MEISAI.SURYO_B.ToString()] = editSuryo(tbl.Rows[i].ItemArray[5].ToString());
                        drIn[TBW_E_BOM_MEISAI.SURYO_A.ToString()] = editSuryo(tbl.Rows[i].ItemArray[6].ToString());

                        // The remaining fields come from fixed columns 8, 9, 14, 16, 22, 25 and
                        // 31.
                        drIn[TBW_E_BOM_MEISAI.KOJI_KBN.ToString()] = tbl.Rows[i].ItemArray[8].ToString();
                        drIn[TBW_E_BOM_MEISAI.ZUBAN.ToString()] = tbl.Rows[i].ItemArray[9].ToString();
                        drIn[TBW_E_BOM_MEISAI.SAGYOU.ToString()] = tbl.Rows[i].ItemArray[14].ToString();
                        drIn[TBW_E_BOM_MEISAI.HINMEI.ToString()] = tbl.Rows[i].ItemArray[16].ToString();
                        drIn[TBW_E_BOM_MEISAI.ZAISHITSU.ToString()] = tbl.Rows[i].ItemArray[22].ToString();
                        drIn[TBW_E_BOM_MEISAI.SUNPOU.ToString()] = tbl.Rows[i].ItemArray[25].ToString();
                        drIn[TBW_E_BOM_MEISAI.BIKOU.ToString()] = tbl.Rows[i].ItemArray[31].ToString();

                        datMeisai.Rows.Add(drIn);
                    }

                    // Tagged as Excel input, unlike the CSV path.
                    setMeisaiData(datMeisai, SET_MEISAI_TYPE.EXCEL);

                    // ---
                    // グループ化

                    //グループオフ
                    groupOffSpread();
                    //グループオン
                    groupOnSpread();

                    // Grouping is switched off and back on after the data is set, before layout
                    // resumes.
                    Spr_Result.ResumeLayout();
                }

                // Runs even when no item marker was found and no detail rows were loaded.
                enableDelLastRow();

                //プレビューファイル削除
                deletePreviewFile();

                // The completion message appears after the preview file has been deleted.
                DMSMessageBox.ShowMessage("I0001", DmsLanguage.GetText(LabelId.GP0001Z_ProcName_026));
            }
            finally
            {
                //カーソルを戻す
                Cursor.Current = Cursors.Default;
            }
        }
        #endregion

        #region Change

        /// <summary>
        /// セルクリック（図番の場合、図面参照起動）
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void Spr_Result_CellClick(object sender, CellClickEventArgs e)
        {
            try
            {
                // 図番の列且つ図番のセルの場合に起動
                if (e.Column == colIdx_Zu)
                {
                    // 起動は、クリックがリンクでのみ可能とする
                    SheetView wkSheet = Spr_Result.ActiveSheet;
                    // Only hyperlink cells in the drawing column open the viewer; plain text cells
                    // in that column do nothing.
                    if (!(wkSheet.GetCellType(e.Row, e.Column) is HyperLinkCellType))
                    {
                        return;
                    }
                    string recordId = wkSheet.Cells[e.Row, colIdx_RECORD_ID].Text;
                    // Rows without a record id are ignored.
                    if (string.IsNullOrEmpty(recordId))
                    {
                        return;
                    }

                    // Convert.ToInt32 throws on non-numeric revision text, which the catch below
                    // reports.
                    int kaiteiNo = Convert.ToInt32(wkSheet.Cells[e.Row, colIdx_KAITEI_NO].Text);
                    string recordName = wkSheet.Cells[e.Row, colIdx_Zuban].Text;

                    // 渡すDTO作成
                    DmsRecordFile pdffile = new DmsRecordFile();
                    pdffile.RECORD_ID = recordId;
                    pdffile.KAITEI_NO = kaiteiNo;
                    pdffile.RECORD_NAME = recordName;

                    // Task.Yield hands control back to the message loop, so the viewer opens after
                    // the click event itself has returned.
                    await Task.Yield();
                    ((DmsCommandParking)DmsCommand.GetInstance()).OpenDisplayableRefFile(this, pdffile, false);
                }
            }
            catch (Exception ex)
            {
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, Name);
            }
        }

        /// <summary>
        /// セルの変更イベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void Spr_Result_Change(object sender, ChangeEventArgs e)
        {
            try
            {
                // 図番と作業に関しては、値が変わった際に大文字に変換する
                if (e.Column == colIdx_Zuban)
                {
                    // Drawing numbers are forced to upper case in place.
                    Spr_Result.ActiveSheet.Cells[e.Row, e.Column].Text = Spr_Result.ActiveSheet.Cells[e.Row, e.Column].Text.ToUpper();
                }

                if (e.Column == colIdx_SAGYO)
                {
                    // NULL時の対応を実施
                    string sagyoVal = Spr_Result.ActiveSheet.Cells[e.Row, e.Column].Text ?? "";
                    // NFKC folds full-width characters to their plain forms before upper-casing,
                    // so full-width "ａ" becomes "A"; null text is treated as empty.
                    Spr_Result.ActiveSheet.Cells[e.Row, e.Column].Text = sagyoVal.Normalize(System.Text.NormalizationForm.FormKC).ToUpper();
                }

                // 図番・作業変更時は明細情報を再取得する
                if (e.Column == colIdx_Zuban || e.Column == colIdx_SAGYO)
                {
                    // getMeisai receives the row, whether the drawing number was the changed cell,
                    // and whether the drawing number is now blank.
                    getMeisai(e.Row, e.Column == colIdx_Zuban, string.IsNullOrWhiteSpace(Spr_Result.ActiveSheet.Cells[e.Row, colIdx_Zuban].Text));

                    // 図番変更時は部品名の背景色をクリアする
                    if (e.Column == colIdx_Zuban)
                    {
                        // Only a drawing number change clears the part name colour; both kinds of
                        // change clear the material and size colours.
                        Spr_Result.ActiveSheet.Cells[e.Row, colIdx_BUHIN].ResetBackColor();
                    }

                    // 材質、材料寸法の背景色をクリアする
                    Spr_Result.ActiveSheet.Cells[e.Row, colIdx_ZAISHITSU].ResetBackColor();
                    Spr_Result.ActiveSheet.Cells[e.Row, colIdx_SOZAI_SUNPOU].ResetBackColor();
                }

                //部品名、材質、寸法を変更された場合、セルを黄色にする
                if (e.Column == colIdx_BUHIN)
                {
                    // Manual edits of part name, material or size mark the cell with
                    // CHANGE_BACK_COLOR, which a later drawing or work change clears again.
                    Spr_Result.ActiveSheet.Cells[e.Row, colIdx_BUHIN].BackColor = CHANGE_BACK_COLOR;
                }
                if (e.Column == colIdx_ZAISHITSU)
                {
                    Spr_Result.ActiveSheet.Cells[e.Row, colIdx_ZAISHITSU].BackColor = CHANGE_BACK_COLOR;
                }
                if (e.Column == colIdx_SOZAI_SUNPOU)
                {
                    Spr_Result.ActiveSheet.Cells[e.Row, colIdx_SOZAI_SUNPOU].BackColor = CHANGE_BACK_COLOR;
                }

                // 最終行の場合は行を追加する
                if (displayKaiteiNo.Equals("0"))
                {
                    // A new part row is appended only when the latest revision is shown, the
                    // edited row is the last one, and its KUMIZU text is "0".
                    SheetView wkSheet = Spr_Result.ActiveSheet;
                    if (wkSheet.Cells[e.Row, colIdx_KUMIZU].Text.Equals("0"))
                    {
                        if (e.Row == wkSheet.RowCount - 1)
                        {
                            addRowBuhin(Spr_Result, new EventArgs());
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, Name);
            }
        }

        private void Spr_Result_Error(object sender, FarPoint.Win.Spread.ErrorEventArgs e)
        {
            // Only read-only edit errors are cancelled; other error kinds are left to the control.
            if (e.EditError == EditError.ReadOnly)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// 見出しシート
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void Spr_Kaitei_Change(object sender, ChangeEventArgs e)
        {
            try
            {
                // 【重要】
                //入力している箇所が、大文字へ自動変換される対象を判定しています。
                // 「指示書」
                if (e.Column == colIdx_Kaitei_Shijisho)
                {
                    // Instruction numbers are upper-cased in place.
                    Spr_Kaitei.ActiveSheet.Cells[e.Row, e.Column].Text = Spr_Kaitei.ActiveSheet.Cells[e.Row, e.Column].Text.ToUpper();
                }
                // 日付欄
                // 入力した日付データの整形を行う
                if (e.Column == colIdx_Kaitei_Date)
                {
                    // Dates are normalized by reEditDate with false, the same flag the Excel
                    // revision rows use.
                    Spr_Kaitei.ActiveSheet.Cells[e.Row, e.Column].Text = reEditDate(Spr_Kaitei.ActiveSheet.Cells[e.Row, e.Column].Text,false);
                }
            }
            catch (Exception ex)
            {
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, Name);
            }
        }

        #endregion

        #region Contextメニュー

        /// <summary>
        /// 表示前処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void MeisaiMenu_Opening(object sender, CancelEventArgs e)
        {
            // All listed items are first disabled, then re-enabled step by step; each early return
            // keeps whatever has been enabled up to that point.
            try
            {
                SheetView wkSheet = Spr_Result.ActiveSheet;
                ContextMenuStrip menu = (ContextMenuStrip)sender;

                // The menu does not open at all when several rows are selected or Btn_Saiban is
                // enabled.
                if (isMultiRow(Spr_Result))
                {   //非表示
                    e.Cancel = true;
                    return;
                }

                if (Btn_Saiban.Enabled)
                {   //採番が有効の場合非表示
                    e.Cancel = true;
                    return;
                }

                //明細追加の活性
                //基本不活性
                menu.Items[0].Enabled = false;

                //行挿入の活性
                //基本不活性
                menu.Items[1].Enabled = false;

                //ステータス変更(追加)の活性
                //基本不活性
                menu.Items[2].Enabled = false;

                //コピーの活性
                //基本不活性
                menu.Items[3].Enabled = false;

                //貼付の活性
                //基本不活性
                menu.Items[4].Enabled = false;

                //削除
                //基本不活性
                menu.Items[6].Enabled = false;

                //基本不活性
                menu.Items[7].Enabled = false;

                //基本不活性
                menu.Items[8].Enabled = false;

                //基本不活性
                menu.Items[9].Enabled = false;

                //基本不活性
                menu.Items[11].Enabled = false;

                // 変更開始日
                // 基本不活性
                menu.Items[13].Enabled = false;

                // 装備品変更開始日
                //基本不活性
                menu.Items[15].Enabled = false;
                // 行選択時
                if (wkSheet.ActiveRowIndex != -1)
                {
                    // 文書種別=「装備品調達」の時
                    if(wkSheet.Cells[wkSheet.ActiveRowIndex, colIdx_DOCTYPE].Text.Equals(DmsLanguage.GetText(LabelId.LANG_571)))
                    {
                        // Item 15 is enabled for the LANG_571 document type before the read-only
                        // check, so it stays enabled in read-only mode.
                        menu.Items[15].Enabled = true;
                    }
                }

                if (isAccessReadOnly()
                    || isReadOnly)
                {   //読み取り専用はすべて非活性
                    // In read-only mode, item 15 is the only item that can be enabled.
                    return;
                }

                //明細追加の活性
                menu.Items[0].Enabled = true;

                //行挿入の活性
                menu.Items[1].Enabled = true;

                if (wkSheet.ActiveRowIndex == -1
                    || isGroupHeader(wkSheet.ActiveRowIndex))
                {
                    // Without an active row, or on a group header row, only items 0 and 1 are
                    // enabled.
                    return;
                }

                // A value of -1 is treated as no copy source.
                int copyOriginRowIdx = getCopyOriginRowIdx();

                //ステータス変更(追加)の活性
                if (displayKaiteiNo.Equals("0"))
                {   //最新改訂の場合は活性
                    menu.Items[2].Enabled = true;
                }

                //コピーの活性
                menu.Items[3].Enabled = true;

                //貼付の活性
                if (copyOriginRowIdx > -1
                    && copyOriginRowIdx != wkSheet.ActiveRowIndex)
                {   //コピー元が選択行以外の場合は活性
                    // Paste needs a copy source that differs from the active row.
                    menu.Items[4].Enabled = true;
                }

                //ステータスによる活性
                if (wkSheet.Cells[wkSheet.ActiveRowIndex, colIdx_MEISAI_STATUS].Text.Equals("0"))
                {
                    // Status "0" enables items 8 and 11, plus item 6 only when an older revision
                    // is shown.
                    menu.Items[8].Enabled = true;

                    if (!displayKaiteiNo.Equals("0"))
                    {
                        menu.Items[6].Enabled = true;   //明細削除
                    }

                    menu.Items[11].Enabled = true;
                }
                else if (wkSheet.Cells[wkSheet.ActiveRowIndex, colIdx_MEISAI_STATUS].Text.Equals("1")
                    || wkSheet.Cells[wkSheet.ActiveRowIndex, colIdx_MEISAI_STATUS].Text.Equals("3"))
                {
                    // Statuses "1" and "3" enable item 7 only when the next row has status "0".
                    if (wkSheet.Cells[wkSheet.ActiveRowIndex + 1, colIdx_MEISAI_STATUS].Text.Equals("0"))
                    {   //次の行がステータス0の場合のみ活性
                        menu.Items[7].Enabled = true;
                    }
                }
                else if (wkSheet.Cells[wkSheet.ActiveRowIndex, colIdx_MEISAI_STATUS].Text.Equals("2"))
                {
                    // For status "2" on the last row, items 6 and 9 are both enabled. On other
                    // rows, item 6 needs the next row at status 0 or 1, and item 9 needs it not at
                    // 3.
                    if (wkSheet.ActiveRowIndex != wkSheet.Rows.Count - 1)
                    {   //最終行以外の場合

                        if (wkSheet.Cells[wkSheet.ActiveRowIndex + 1, colIdx_MEISAI_STATUS].Text.Equals("0")
                            || wkSheet.Cells[wkSheet.ActiveRowIndex + 1, colIdx_MEISAI_STATUS].Text.Equals("1"))
                        {   //1行下がステータス0か1の場合のみ活性
                            menu.Items[6].Enabled = true;   //明細削除
                        }
                        if (!wkSheet.Cells[wkSheet.ActiveRowIndex + 1, colIdx_MEISAI_STATUS].Text.Equals("3"))
                        {   //1行下がステータス3の場合非活性
                            menu.Items[9].Enabled = true;   //戻す
                        }
                    }
                    else
                    {   //最終行の場合
                        menu.Items[6].Enabled = true;   //明細削除
                        menu.Items[9].Enabled = true;   //戻す
                    }
                }
                else if (wkSheet.Cells[wkSheet.ActiveRowIndex, colIdx_MEISAI_STATUS].Text.Equals("4"))
                {
                    // Status "4" enables only item 9.
                    menu.Items[9].Enabled = true;     //戻す
                }

                if (displayKaiteiNo.Equals("0"))
                {
                    // 変更開始日
                    if (wkSheet.Cells[wkSheet.ActiveRowIndex, colIdx_KUMIZU].Text.Equals("0"))
                    {
                        // Item 13 needs the latest revision and a KUMIZU value of "0"; other
                        // statuses do not affect it.
                        menu.Items[13].Enabled = true;
                    }
                }
            }
            catch (Exception ex)
            {
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, Name);
            }
        }

        /// <summary>
        /// 明細追加クリック
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void addRowKumizu(object sender, EventArgs e)
        {
            try
            {
                // addRowKumizu passes true and addRowBuhin passes false; both then renumber with
                // resetMeisaiId(false).
                addRow(true);
                resetMeisaiId(false);
            }
            catch (Exception ex)
            {
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, Name);
            }
        }

        /// <summary>
        /// 明細追加クリック
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void addRowBuhin(object sender, EventArgs e)
        {
            try
            {
                addRow(false);
                resetMeisaiId(false);
            }
            catch (Exception ex)
            {
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, Name);
            }
        }

        /// <summary>
        /// 行挿入クリック
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void insertRow(object sender, EventArgs e)
        {
            try
            {
                SheetView wkSheet = Spr_Result.ActiveSheet;
                // int.Parse needs the active row's id text to be an integer.
                int meisaiId = int.Parse(wkSheet.Cells[wkSheet.ActiveRowIndex, colIdx_MEISAI_ID].Text);
                string kumizu = wkSheet.Cells[wkSheet.ActiveRowIndex, colIdx_KUMIZU].Text;

                groupOffSpread();

                // The new row is added straight to the grid's DataTable, with grouping switched
                // off around the change.
                recordList = (DataTable)Spr_Result.DataSource;
                DataRow dr = recordList.NewRow();
                dr[TBW_E_BOM_MEISAI.KUMIZU.ToString()] = kumizu;
                // The id is one hundredth below the active row's, so 5 becomes 4.99, between that
                // row's id and the one before. The row copies the active row's KUMIZU value and
                // starts at status "0".
                dr[TBW_E_BOM_MEISAI.MEISAI_ID.ToString()] = (meisaiId - 0.01).ToString();
                dr[TBW_E_BOM_MEISAI.MEISAI_STATUS.ToString()] = "0";
                recordList.Rows.Add(dr);

                groupOnSpread();

                enableDelLastRow();

                // Renumbering passes true here, whereas the add-row handlers pass false.
                resetMeisaiId(true);
            }
            catch (Exception ex)
            {
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, Name);
            }
        }

        #endregion
    }
}
