/*
 * Imports an instruction sheet from an Excel file and handles the form's detail-spread and control
 * events. The import checks the document kind and downloads the file. It reads every sheet through
 * ExcelDataReader and checks the layout of the first one. It passes that sheet to
 * ImportShijishoSenIgai, then refreshes each spread row's attribute info and resets the form's
 * state. The spread's KeyDown handler sends clipboard keys through fnc: copy and cut put text on
 * the clipboard, cut and delete reset cells by replaying the cell-change handler, and paste adds
 * rows as needed before writing values.
 */
using DrawingManagementCommon.FormControl;
using DrawingManagementParking.Common;
using DrawingManagementParking.Const;
using DrawingManagementCommon.Validation;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Forms;
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.Model;
using DrawingManagementCommon;
using DrawingManagementCommon.Files;
using DrawingManagementParking.Window;
using Stec.Common;
using ExcelDataReader;
using DrawingManagementCommon.Lang;
using FarPoint.Win.Spread.CellType;
using Newtonsoft.Json;
using System.Linq;
using DrawingManagementCommon.Const;
using static System.Net.Mime.MediaTypeNames;
using FarPoint.Win;

namespace DrawingManagementParking.Window
{
    public partial class GP0002A_Shijisho : DmsBaseForm
    {
        #region コントロール初期化処理
        /// <summary>
        /// 指示書ファイルから指示書情報を取得うｒ
        /// </summary>
        /// <param name="mainFileInfo">親ファイル情報</param>
        private void ImportShijishoInfoFromMainFile(DmsRecordFile mainFileInfo)
        {
            try
            {
                // The document kind is lowercased before the check, so ".XLSX" passes; any other
                // kind shows ES0020 and returns before anything is downloaded.
                String kind = mainFileInfo.DOC_KIND_KBN.ToLower();
                if (kind != ".xls" && kind != ".xlsx")
                {
                    DMSMessageBox.ShowMessage("ES0020", DmsLanguage.GetText(LabelId.STR_ID_00118));
                    return;
                }

                // ダウンロード先フルパス
                mainFileInfo.SetHiddenPath(false);
                String downloadDirPath = mainFileInfo.Hidden_FilePath;

                StatusMessage = "";
                // If DowonloadSaveTo returns false, the else branch returns and the spread and
                // form are left untouched.
                if (mainFileInfo.DowonloadSaveTo(this, true, false))
                {
                    //カーソルを変更を「砂時計」にする(時間がかかる処理あり)
                    Cursor.Current = Cursors.WaitCursor;
                    DataSet ds = new DataSet();
                    downloadDirPath += Path.DirectorySeparatorChar + mainFileInfo.Hidden_FileName;
                    // FileShare.ReadWrite lets the file open even while another process still has
                    // it open for writing.
                    using (FileStream stream = File.Open(downloadDirPath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
                    {

                        // Auto-detect format, supports:
                        //  - Binary Excel files (2.0-2003 format; *.xls)
                        //  - OpenXml Excel files (2007 format; *.xlsx, *.xlsb)
                        using (var reader = ExcelReaderFactory.CreateReader(stream))
                        {
                            // とりあえず全てのシートを取得
                            ds = reader.AsDataSet();
                        }
                    }

                    // 指示書ファイルのフォーマットチェック
                    DataTable shijishoMeisai = ds.Tables[0];
                    // The first sheet must have at least 4 columns and 9 rows, because the marker
                    // is read from row index 8, column index 3 (cell D9). Each failed check shows
                    // the same ES0020 message.
                    if(shijishoMeisai.Columns.Count < 4)
                    {
                        DMSMessageBox.ShowMessage("ES0020", DmsLanguage.GetText(LabelId.STR_ID_00118));
                        return ;
                    }
                    if (shijishoMeisai.Rows.Count < 9)
                    {
                        DMSMessageBox.ShowMessage("ES0020", DmsLanguage.GetText(LabelId.STR_ID_00118));
                        return ;
                    }
                    // Only an exact "No." in that cell is accepted; any other text, or an empty
                    // cell, is treated as an unsupported format.
                    var checkHeader = shijishoMeisai.Rows[8].ItemArray[3].ToString();
                    if (checkHeader.Equals("No."))
                    {
                        // 専用指示書、その他指示書
                        ImportShijishoSenIgai(shijishoMeisai);
                    }
                    else
                    {
                        DMSMessageBox.ShowMessage("ES0020", DmsLanguage.GetText(LabelId.STR_ID_00118));
                        return ;
                    }

                    // 図番属性情報の取得
                    for (int i = 0; i < this.Spr_ShijishoMeisai.ActiveSheet.RowCount; i++)
                    {
                        // The loop uses the spread's RowCount after the import, so every row the
                        // import added gets its attribute info.
                        SetZubanZokuseiInfo(i, true);
                    }

                    // 次画面呼び出しフラグをリセット
                    ChangeValue();

                    // メール配信グループを初期化
                    Cmb_MailHaishinGroup.SelectedIndex = 0;

                    // 指示書明細（Spread）の背景色と編集可否を設定
                    ChangeBackColorMaisaiSpread();
                    // 一括セット切り取り貼り付け削除制御
                    EnabledShijishoMaisaiSpread(false);

                    // エラー背景色解除
                    DrawingManagementCommon.Validation.Validator.ResetErrorColor(this);

                    // 判定ボタン、削除ボタン、最終行Disabled
                    EnableJudgeBtn_DelLastRow();

                    // After the completion message, the call-up instruction number and Tehaiseqno
                    // fields are cleared. The form then no longer shows values from an earlier
                    // call-up.
                    DMSMessageBox.ShowMessage(MESSAGE_ID.I0001, DmsLanguage.GetText(LabelId.STR_ID_00549));

                    // インポートの呼び下し、指示書No・呼出回数クリア
                    this.Txt_ShijishoNoYobidashi.Text = "";
                    this.Txt_Tehaiseqno.Text = string.Empty;
                }
                else
                {
                    return;
                }
            }
            catch (Exception exc)
            {
                // Any failure in the download, read or import ends here. The finally block
                // restores the cursor on every path, early returns included.
                ShowException(exc);
            }
            finally
            {
                //カーソルを標準に戻す
                Cursor.Current = Cursors.Default;
            }
        }
        #endregion コントロール初期化処理

        #region イベントメソッド
        /// <summary>
        /// スプレッド上でキーが押された場合
        /// </summary>
        /// <param name="sender">イベント発生元。</param>
        /// <param name="e">キー押下情報が格納されているイベントデータ</param>
        private void Spr_ShijishoMeisai_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Designer guard: the handler does nothing in design mode.
                if (this.DesignMode) return;

                //cell範囲チェック
                SheetView activeSheet = Spr_ShijishoMeisai.ActiveSheet;
                // Only selection index 0 is used, so with several selected ranges, cut, delete and
                // paste act on the first one only.
                FarPoint.Win.Spread.Model.CellRange selection = Spr_ShijishoMeisai.ActiveSheet.GetSelection(0);

                //clip処理を定義
                DrawingManagementParking.Common.ShijishoCommonFunc.KEY_TYPE keyType;
                // IsClipBoardProc decides whether the key is a clipboard operation and which kind.
                // For any other key the handler returns at once and the spread's normal key
                // handling is untouched.
                var isClipBoard = fnc.IsClipBoardProc(e, out keyType);
                if (!isClipBoard) return;

                //セル範囲にロックがあるかチェック
                string lockViolation;
                // A false result from MeisaiCheckAndCopy stops all processing. The lockViolation
                // out value is the text that may go to the clipboard for copy or cut.
                if (!fnc.MeisaiCheckAndCopy(activeSheet, keyType, out lockViolation))
                {
                    return;
                }

                if (keyType == ShijishoCommonFunc.KEY_TYPE.COPY || keyType == ShijishoCommonFunc.KEY_TYPE.CUT)
                {
                    //一旦、クリップボードにコピーする
                    if (!string.IsNullOrWhiteSpace(lockViolation))
                    {
                        // The clipboard is only overwritten when that text is not blank. Copy ends
                        // here; cut goes on to clear cells.
                        Clipboard.SetText(lockViolation);
                    }

                    //コピー処理なら終了
                    if (keyType == ShijishoCommonFunc.KEY_TYPE.COPY) return;
                }

                // Cut, delete and paste change data, so they run only when isCheckOut is "1". Copy
                // has already returned, so it works in any state.
                if (!"1".Equals(isCheckOut)) return;            //貸出状態以外なら終了。

                Dictionary<ShijishoCommonFunc.KEY_RANGE, int> rangeObj = fnc.GetSelectedRange(selection);
                var rowFrom = rangeObj[ShijishoCommonFunc.KEY_RANGE.RowFrom];
                var rowTo = rangeObj[ShijishoCommonFunc.KEY_RANGE.RowTo];
                var colFrom = rangeObj[ShijishoCommonFunc.KEY_RANGE.ColFrom];
                var colTo = rangeObj[ShijishoCommonFunc.KEY_RANGE.ColTo];

                if (keyType == ShijishoCommonFunc.KEY_TYPE.CUT || keyType == ShijishoCommonFunc.KEY_TYPE.DELETE)
                {
                    // Each entry is a "row,col" string, for example "3,5" is row 3, column 5.
                    // Passing it to Spr_ShijishoDetailInfo_Change as a synthetic change event
                    // makes dependent cells update as they would on a manual edit. A malformed
                    // entry makes int.Parse throw, and the catch below handles it.
                    List<string> resetList = fnc.GetResetValueList(rangeObj);
                    foreach (var setValue in resetList)
                    {
                        //セル情報セット（受渡状態など連動してセットしてくれるやつです）
                        var tgt = setValue.Split(new char[] { ',' });
                        Spr_ShijishoDetailInfo_Change(sender
                             , new ChangeEventArgs(Spr_ShijishoMeisai.GetRootWorkbook(), int.Parse(tgt[0]), int.Parse(tgt[1])));
                    }
                    return;
                }
                else if (keyType == ShijishoCommonFunc.KEY_TYPE.PASTE)
                {
                    // Paste needs text on the clipboard and a successful parse into a jagged array
                    // of rows and cells; otherwise nothing happens.
                    if (!Clipboard.ContainsText()) return;
                    string[][] arrPasteValues;
                    if (!fnc.GetClipboardPasteString(out arrPasteValues)) return; //ペースト情報をロード

                    //行を追加
                    int newrows = arrPasteValues.Length - (activeSheet.RowCount - rowFrom);
                    if (newrows > 0)
                    {
                        for (int r = 0; r < newrows; r++)
                        {
                            Btn_AddRow_Click(sender, new EventArgs());
                        }
                    }

                    fnc.SetPasteValueList(arrPasteValues, rowFrom, colFrom);
                    return;
                }
            }
            catch (System.Exception exc)
            {
                ShowException(exc);
            }
        }
        /// <summary>
        /// Cell値変更イベントメソッド
        /// 対象位置のイベント処理呼び出しを行う
        /// </summary>
        /// <param name="rowIdx">行インデックス</param>
        /// <param name="colIdx">列インデックス</param>
        /// <param name="isCheckBoxType">チェックボックス型セルかどうか</param>
        public void ProcCellValueChange(int rowIdx, int colIdx, bool isCheckBoxType)
        {
            // Checkbox cells go to the ButtonClicked handler with a new FpCheckBox editor, and
            // other cells to the change handler. In both cases the spread is the sender, so
            // callers outside the spread can trigger the same follow-up logic as a user edit.
            if (isCheckBoxType)
            {
                var cell = Spr_ShijishoMeisai.ActiveSheet.Cells[rowIdx, colIdx];
                Spr_ShijishoMeisai_ButtonClicked(Spr_ShijishoMeisai, new EditorNotifyEventArgs(Spr_ShijishoMeisai.GetRootWorkbook(), new FarPoint.Win.FpCheckBox(), rowIdx, colIdx));
            }
            else
            {
                Spr_ShijishoDetailInfo_Change(Spr_ShijishoMeisai
                                    , new ChangeEventArgs(Spr_ShijishoMeisai.GetRootWorkbook(), rowIdx, colIdx));
            }
        }
        /// <summary>
        /// 使用しない項目をリセットする
        /// </summary>
        /// <param name="shijishoMeisai">指書明細データ</param>
        private void resetNonUsingColumnData(DataTable shijishoMeisai)
        {
            foreach (DataRow row in shijishoMeisai.Rows)
            {
                // The DataTable is changed in place: every row gets empty SOZAI and SIAGE and a
                // ROW_DEL_FLG of "0". An empty table is left as it is.
                row[TBW_SHIJISHO_MEISAI.SOZAI.ToString()] = String.Empty;
                row[TBW_SHIJISHO_MEISAI.SIAGE.ToString()] = String.Empty;
                row[TBW_SHIJISHO_MEISAI.ROW_DEL_FLG.ToString()] = "0";
            }
        }
        /// <summary>
        /// メール配信チェックボックスイベント
        /// </summary>
        /// <param name="sender">イベント発生元。</param>
        /// <param name="e">イベントデータ</param>
        private void Chk_MaileHaishin_ClickEvent(object sender, EventArgs e)
        {
            try
            {
            // Unchecking asks QP0002. Any answer other than Yes re-checks the box. Yes keeps it
            // unchecked, clears the group text and shows label STR_ID_00811. Checking the box
            // clears that label through LabelId.NULL.
            if (!Chk_MaileHaishin.Checked)
                {
                    if (DialogResult.Yes != DMSMessageBox.ShowMessage(MESSAGE_ID.QP0002))
                    {
                        Chk_MaileHaishin.Checked = true;
                    }
                    else
                    {
                        Chk_MaileHaishin.Checked = false;
                        Cmb_MailHaishinGroup.Text = "";
                        Lbl_MaileHaishinMessage.LabelTypeId = LabelId.STR_ID_00811;
                    }
                }
                else
                {
                    Lbl_MaileHaishinMessage.LabelTypeId = LabelId.NULL;
                }
            }
            catch (Exception exc)
            {
                ShowException(exc);
            }
        }
        /// <summary>
        /// 凡例のクリックイベント
        /// </summary>
        /// <param name="sender">イベント発生元。</param>
        /// <param name="e">マウスクリック情報が格納されているデータ</param>
        private void Lbl_Hanrei_Click(object sender, EventArgs e)
        {
            try
            {
                // The legend text is shown by fnc; any exception it raises is reported instead of
                // crashing the form.
                fnc.ShowExplanatory();
            }
            catch (Exception exc)
            {
                ShowException(exc);
            }
        }

        private void Form_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // Every key press on the form is handed to SetShortcutKeys.ShortcutKeyOpen, which
                // decides whether it opens anything.
                SetShortcutKeys.ShortcutKeyOpen(e);
            }
            catch (Exception exc)
            {
                ShowException(exc);
            }
        }

        #endregion 

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        /// <param name="disposing">マネージド リソースを破棄する場合は true</param>
        protected override void Dispose(bool disposing)
        {
            // Designer components are released only on explicit disposal; the base class releases
            // its own resources in both cases.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
