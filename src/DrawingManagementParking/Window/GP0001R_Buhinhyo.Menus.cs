/*
 * Backs the parts-list form's context menus, buttons and exports, working on two grids: Spr_Result
 * holds detail rows and Spr_Kaitei holds revision rows. Each handler finds cells through the
 * colIdx_ fields, which start at -1 and must hold real column positions before any handler runs.
 * Several handlers share state: getSelectedIds fills selectedIds before the detail menu, revision
 * edit and viewer use it, and openGP0001R_DialogSelectSheet sets dialogSelectSheets, which
 * check-in and PDF preview read before going on. Most handlers catch their own exceptions and
 * report them through DmsSendException.doAsync, while save, check-in and the viewer use
 * ShowException.
 */
using DrawingManagement.Common;
using DrawingManagementCommon;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.Data;
using DrawingManagementCommon.Error;
using DrawingManagementCommon.Files;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Lang;
using DrawingManagementParking.Common;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DrawingManagementParking.Window
{
    /// <summary>
    /// 部品表
    /// </summary>
    public partial class GP0001R_Buhinhyo : DmsBaseForm
    {
        #region 定数

        /// <summary>
        /// Written as the first line of the CSV export, ahead of the header block.
        /// </summary>
        private const string CON_CSV_TITLE = "部品表データ";
        /// <summary>
        /// Matched against Path.GetExtension(mainFileName), which includes the leading dot; any of
        /// the three Excel values sends check-in and PDF preview through sheet selection.
        /// </summary>
        private const string CON_EXCEL_EXTENTION_XLS = ".xls";
        private const string CON_EXCEL_EXTENTION_XLSX = ".xlsx";
        private const string CON_EXCEL_EXTENTION_XLSM = ".xlsm";
        /// <summary>
        /// A main file with this extension skips sheet selection in PDF preview and is copied as it
        /// is.
        /// </summary>
        private const string CON_PDF_EXTENTION = ".pdf";
        /// <summary>
        /// Each prefix is joined with a work name to find controls by name, so work "X" gives the
        /// panel "Lay_WorkX" inside Lay_Work and the text box "Txt_WorkX" inside that panel.
        /// </summary>
        private const string CON_CONTROL_LAY_WORK = "Lay_Work";
        private const string CON_CONTROL_TEXT_WORK = "Txt_Work";

        #endregion

        #region 引継ぎ

        /// <summary>
        /// 引継ぎ図番
        /// </summary>
        private string receiveRecordId = null;
        /// <summary>
        /// 引継ぎ改訂No
        /// </summary>
        private string recordKaiteiNo = null;
        /// <summary>
        /// 引継ぎ表示改訂No
        /// </summary>
        private string displayKaiteiNo = null;
        /// <summary>
        /// 引継ぎ図面名
        /// </summary>
        private string recordRecordName = null;

        #endregion

        #region 列Index

        /// <summary>
        /// スプレッド編集列Idx - 組図
        /// </summary>
        private int colIdx_KUMIZU = -1;

        /// <summary>
        /// スプレッド編集列Idx - 工番
        /// </summary>
        private int colIdx_KOBAN = -1;

        /// <summary>
        /// スプレッド編集列Idx - 改訂記号
        /// </summary>
        private int colIdx_KAITEI_KIGO = -1;

        /// <summary>
        /// スプレッド編集列Idx - 工事区分
        /// </summary>
        private int colIdx_KOJI_KBN = -1;

        /// <summary>
        /// スプレッド編集列Idx - ○
        /// </summary>
        private int colIdx_A = -1;

        /// <summary>
        /// スプレッド編集列Idx - 図番
        /// </summary>
        private int colIdx_Zuban = -1;

        /// <summary>
        /// スプレッド編集列Idx - 作業
        /// </summary>
        private int colIdx_SAGYO = -1;

        /// <summary>
        /// スプレッド編集列Idx - 部品
        /// </summary>
        private int colIdx_BUHIN = -1;

        /// <summary>
        /// スプレッド編集列Idx - 材質
        /// </summary>
        private int colIdx_ZAISHITSU = -1;

        /// <summary>
        /// スプレッド編集列Idx - 素材寸法
        /// </summary>
        private int colIdx_SOZAI_SUNPOU = -1;

        /// <summary>
        /// スプレッド編集列Idx - 備考
        /// </summary>
        private int colIdx_BIKOU = -1;

        /// <summary>
        /// スプレッド編集列Idx - 明細ID
        /// </summary>
        private int colIdx_MEISAI_ID = -1;

        /// <summary>
        /// スプレッド編集列Idx - 明細状態
        /// </summary>
        private int colIdx_MEISAI_STATUS = -1;

        /// <summary>
        /// スプレッド編集列Idx - 図面ID
        /// </summary>
        private int colIdx_RECORD_ID = -1;

        /// <summary>
        /// スプレッド編集列Idx - 計画変更番号
        /// </summary>
        private int colIdx_DELTA_NO = -1;

        /// <summary>
        /// スプレッド編集列Idx - 標準
        /// </summary>
        private int colIdx_HYOJUN = -1;

        /// <summary>
        /// スプレッド編集列Idx - EXCEL上の計画変更
        /// </summary>
        private int colIdx_EXCEL_KAITEI_NO = -1;

        /// <summary>
        /// スプレッド編集列Idx - 改訂Excel-改訂No
        /// </summary>
        private int colIdx_Kaitei_No = -1;

        /// <summary>
        /// スプレッド編集列Idx - 改訂Excel-明細ID
        /// </summary>
        private int colIdx_Kaitei_Meisai_ID = -1;

        /// <summary>
        /// スプレッド編集列Idx - 改訂Excel-改訂記号
        /// </summary>
        private int colIdx_Kaitei_kaitei_Kigou = -1;

        /// <summary>
        /// スプレッド編集列Idx - 改訂Excel-日付
        /// </summary>
        private int colIdx_Kaitei_Date = -1;

        /// <summary>
        /// スプレッド編集列Idx - 改訂Excel-部署
        /// </summary>
        private int colIdx_Kaitei_Name = -1;

        #endregion

        #region 共通変数

        /// <summary>
        /// 参照専用起動フラグ
        /// </summary>
        private bool isReadOnly = false;


        /// <summary>
        /// 作業リスト
        /// </summary>
        private List<string> workList = null;

        #endregion

        #region "VSのフォーム デザイナで生成された変数"

        // 列固定
        private Image ImgMinus;

        // 更新フラグ
        private bool isUpdated = false;

        //Excelのパス
        private string mainFileName;
        //ダイアログ選択のシート
        private List<string> dialogSelectSheets = null;

        //本体支給価格参照リスト
        private List<string> hontaiValueList = null;

        //工事支給価格参照リスト
        private List<string> kojiValueList = null;

        //保守支給価格参照リスト
        private List<string> hosyuValueList = null;

        #endregion

        /// <summary>
        /// 選択行の図面IDリスト
        /// </summary>
        protected String[] selectedIds;

        /// <summary>
        /// Used by the viewer menu to download the reference files for the selected record ids.
        /// </summary>
        private DmsCommandParking cmd;

        #region イベント

        /// <summary>
        /// 明細ポップアップ表示イベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void MeisaiMenu_Opening(Object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                FarPoint.Win.Spread.SheetView wkSheet = Spr_Result.ActiveSheet;

                // Menu items are addressed by position: 0 is re-fetch, 1 is revision info edit and
                // 2 opens the viewer, so the menu's item order must stay as it is.
                ContextMenuStrip menu = (ContextMenuStrip)sender;
                // メニュー項目を全て非表示
                if (Btn_Saiban.Enabled)
                {
                    // While Btn_Saiban is enabled the menu is not shown at all.
                    e.Cancel = true;
                    return;
                }
                // All three items are disabled first, so each early return below still opens the
                // menu but with nothing usable.
                menu.Items[0].Enabled = false;
                menu.Items[1].Enabled = false;
                menu.Items[2].Enabled = false;

                // check access level.
                if (isAccessReadOnly() || isReadOnly)
                {
                    return;
                }

                // Nothing is enabled when there is no active row.
                if (wkSheet.ActiveRowIndex == -1)
                {
                    return;
                }

                // Group header rows get no menu items.
                if (isGroupHeader(wkSheet.ActiveRowIndex))
                {
                    return;
                }

                // メニュー項目の表示設定
                // 本体計画は表示しない
                if (displayKaiteiNo.Equals("0"))
                {
                    // Re-fetch is offered only when the displayed revision No is "0"; a null
                    // displayKaiteiNo would throw here and be reported by the catch.
                    menu.Items[0].Enabled = true;   //差異が存在する場合に再取得メニューを表示
                }

                // Refreshes selectedIds from the current selection before it is checked below.
                getSelectedIds(false);

                // Stays false unless there is a valid selection, the user holds update rights on
                // GP4001R and DmsCommandParking allows the change.
                bool isEditKaiteiNo = false;
                // One empty id anywhere in the selection keeps both the viewer item and the edit
                // item disabled.
                if (selectedIds.Length > 0 && !selectedIds.Contains(""))
                {
                    if (UserInfo.GetInstance().checkAccessLevelOver(DmsCommonConstValue.FormId.GP4001R, DmsCommonConstValue.SECURITY.UPDATE))
                    {
                        isEditKaiteiNo = DmsCommandParking.isChangeEditKaiteiNo(this, selectedIds);
                    }

                    menu.Items[2].Enabled = true;  //DVを開くメニューを表示 
                }

                // Set after the block, so the edit item ends up disabled whenever the selection
                // check above fails.
                menu.Items[1].Enabled = isEditKaiteiNo;  //改訂情報変更メニューを表示
            }
            catch (Exception ex)
            {
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, Name);
            }

        }

        /// <summary>
        /// 再取得イベント
        /// </summary>
        private async void saiShutoku(object sender, EventArgs e)
        {
            try
            {

                // A multi-row selection is re-fetched as a list; otherwise only the active row is
                // refreshed.
                if (isMultiRow(Spr_Result))
                {
                    getMeisaiList();
                }
                else
                {
                    // アクティブ行取得
                    FarPoint.Win.Spread.SheetView wkSheet = Spr_Result.ActiveSheet;
                    getMeisai(wkSheet.ActiveRowIndex, true, false);

                    // After a single-row re-fetch, clears any back colour on the part, material
                    // and material-size cells so they show the default colour.
                    wkSheet.Cells[wkSheet.ActiveRowIndex, colIdx_BUHIN].ResetBackColor();
                    wkSheet.Cells[wkSheet.ActiveRowIndex, colIdx_ZAISHITSU].ResetBackColor();
                    wkSheet.Cells[wkSheet.ActiveRowIndex, colIdx_SOZAI_SUNPOU].ResetBackColor();

                }
            }
            catch (Exception ex)
            {
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, Name);
            }
        }

        /// <summary>
        /// 改訂情報変更イベント
        /// </summary>
        private async void editKaiteiNo(object sender, EventArgs e)
        {
            try
            {
                // アクティブ行取得
                FarPoint.Win.Spread.SheetView wkSheet = Spr_Result.ActiveSheet;

                // 選択状態の取得
                getSelectedIds(true);

                // The dialog is modal; its KaiteiTable is read only after it closes.
                G8012P_EditKaiteiNo frm = new G8012P_EditKaiteiNo(selectedIds);
                frm.ShowDialogForm(this);

                // 画面上の計画番号を更新
                DataTable dt = frm.KaiteiTable;
                // A null or empty table leaves the grid untouched.
                if (dt != null)
                {
                    if (dt.Rows.Count > 0)
                    {
                        // Compares every grid row with every returned record, so a record id that
                        // appears on several rows updates each of them.
                        for (int rowIdx = 0; rowIdx < wkSheet.Rows.Count; rowIdx++)
                        {
                            for (int recordCnt = 0; recordCnt < dt.Rows.Count; recordCnt++)
                            {
                                if (Spr_Result.ActiveSheet.Cells[rowIdx, colIdx_RECORD_ID].Text == dt.Rows[recordCnt][TBW_RECORD.RECORD_ID.ToString()].ToString())
                                {
                                    // Spr_Result.ActiveSheet is the same sheet as wkSheet; the
                                    // returned CHANGE_REVISION_NO replaces the change number shown
                                    // for that record.
                                    Spr_Result.ActiveSheet.Cells[rowIdx, colIdx_DELTA_NO].Text = dt.Rows[recordCnt]["CHANGE_REVISION_NO"].ToString();
                                    //計画変更の更新後、EXCEL上の計画変更番号と最新の計画変更番号が同じだった場合、文字色を黒くする
                                    String excelKaitei = Spr_Result.ActiveSheet.Cells[rowIdx, colIdx_EXCEL_KAITEI_NO].Text;
                                    // Turns the drawing number and change number black only when
                                    // the Excel change number is non-empty and now equals the new
                                    // one; for example Excel "3" and new "3" become black, while
                                    // Excel "2" and new "3" keep their current colours.
                                    if (!excelKaitei.Equals("") && excelKaitei.Equals(Spr_Result.ActiveSheet.Cells[rowIdx, colIdx_DELTA_NO].Text))
                                    {
                                        Spr_Result.ActiveSheet.Cells[rowIdx, colIdx_Zuban].ForeColor = System.Drawing.Color.Black;
                                        // 計画番号の文字色も黒く変更
                                        Spr_Result.ActiveSheet.Cells[rowIdx, colIdx_DELTA_NO].ForeColor = System.Drawing.Color.Black;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, Name);
            }
        }

        /// <summary>
        /// ドローイングビュワー起動イベント
        /// </summary>
        private void menuDrawingViewer_Click(object sender, EventArgs e)
        {
            try
            {
                // Clears any earlier status text before the download starts.
                this.StatusMessage = "";
                // 選択状態の取得
                getSelectedIds(true);
                // With no selection the handler returns without a message.
                if (selectedIds == null || selectedIds.Length == 0)
                {
                    return;
                }

                List<DmsRecordFile> fileList;
                List<DmsRecordFile> unavailableFileList;
                //Excelファイルのみ開きます。
                if (!cmd.DownloadOnlyRefFile(this, selectedIds, out fileList, out unavailableFileList))
                {
                    // A failed download stops here only when no file list came back; a partial
                    // list still goes to the viewer.
                    if (fileList == null)
                        return;
                }

                // エラー処理
                if (unavailableFileList.Count > 0)
                {
                    // Lists the files that could not be opened; the viewer then opens with the
                    // files that remain.
                    DmsCommand.ShowError(unavailableFileList, selectedIds.Length > 0, LabelId.L0099);
                }

                //// ビューワー起動
                CommonAction.OpenG8001P(this, fileList.ToArray());
            }
            catch (Exception excep)
            {
                // Errors here are shown to the user rather than sent through DmsSendException.
                ShowException(excep);
            }
        }

        /// <summary>
        /// 改訂ポップアップ表示イベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void KaiteiMenu_Opening(Object sender, System.ComponentModel.CancelEventArgs e)
        {
            try
            {
                FarPoint.Win.Spread.SheetView wkSheet = Spr_Kaitei.ActiveSheet;

                // check access level.
                if (isAccessReadOnly() || isReadOnly)
                {
                    // Unlike the detail menu, which opens with disabled items, this menu is
                    // cancelled outright for read-only access.
                    e.Cancel = true;
                    return;
                }

                // Revision rows cannot be edited while the displayed revision No is "0".
                if (displayKaiteiNo.Equals("0"))
                {
                    e.Cancel = true;
                    return;
                }

                // A multi-row selection cancels the menu, so add and delete always act on a single
                // row.
                if (isMultiRow(Spr_Kaitei))
                {
                    e.Cancel = true;
                    return;
                }
                // メニュー項目の表示設定
                ContextMenuStrip menu = (ContextMenuStrip)sender;

                // Adding is always allowed here; deleting needs at least one row.
                menu.Items[0].Enabled = true;

                menu.Items[1].Enabled = true;

                if (wkSheet.Rows.Count == 0)
                {
                    menu.Items[1].Enabled = false;
                }

            }
            catch (Exception ex)
            {
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, Name);
            }
        }

        /// <summary>
        /// 行追加イベント
        /// </summary>
        private async void addKaitei(object sender, EventArgs e)
        {
            try
            {
                FarPoint.Win.Spread.SheetView wkSheet = Spr_Kaitei.ActiveSheet;

                // 行を追加
                Spr_Kaitei.AddRows(1);
                // The new last row gets the displayed revision No, today's date as yyyy/MM/dd and
                // the current user's name.
                wkSheet.Cells[wkSheet.RowCount - 1, colIdx_Kaitei_No].Value = displayKaiteiNo;
                // The row count is only a placeholder; reorderKaiteiMeisaiId renumbers every row
                // below.
                wkSheet.Cells[wkSheet.RowCount - 1, colIdx_Kaitei_Meisai_ID].Value = wkSheet.RowCount;
                wkSheet.Cells[wkSheet.RowCount - 1, colIdx_Kaitei_Date].Value = DateTime.Today.ToString("yyyy/MM/dd");
                wkSheet.Cells[wkSheet.RowCount - 1, colIdx_Kaitei_Name].Value = UserInfo.GetInstance().UserName;

                // 改訂記号
                string kaiteiKigo = int.Parse(displayKaiteiNo).ToString("00") + "-";
                // The revision mark is the revision No padded to two digits plus "-", so "3" gives
                // "03-" and "12" gives "12-"; a non-numeric value throws FormatException, which
                // the catch reports.
                wkSheet.Cells[wkSheet.RowCount - 1, colIdx_Kaitei_kaitei_Kigou].Value = kaiteiKigo;

                // 明細IDの設定
                reorderKaiteiMeisaiId();
            }
            catch (Exception ex)
            {
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, Name);
            }
        }

        /// <summary>
        /// 行削除イベント
        /// </summary>
        private async void deleteKaitei(object sender, EventArgs e)
        {
            try
            {
                FarPoint.Win.Spread.SheetView wkSheet = Spr_Kaitei.ActiveSheet;

                // Removes the active row; the delete item is enabled only when rows exist.
                wkSheet.RemoveRows(wkSheet.ActiveRowIndex, 1);

                // 明細IDの設定
                reorderKaiteiMeisaiId();
            }
            catch (Exception ex)
            {
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, Name);
            }
        }

        /// <summary>
        /// 改訂明細IDの振り直し
        /// </summary>
        private void reorderKaiteiMeisaiId()
        {
            // 改訂IDの設定
            int meisaiId = 1;
            // Renumbers ids from 1 in row order; after the second of three rows is deleted, ids 1
            // and 3 become 1 and 2.
            FarPoint.Win.Spread.SheetView wkSheet = Spr_Kaitei.ActiveSheet;
            for (int rowIdx = 0; rowIdx < wkSheet.Rows.Count; rowIdx++)
            {
                wkSheet.Cells[rowIdx, colIdx_Kaitei_Meisai_ID].Value = meisaiId;
                meisaiId++;
            }
        }

        /// <summary>
        /// 一時保存ボタンクリック時イベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void Btn_SaveTemp_Click(object sender, System.EventArgs e)
        {
            try
            {
                // registData(false) is the non-check-in save; its result is not checked, so
                // isUpdated is set whenever it does not throw.
                Cursor.Current = Cursors.WaitCursor;

                // DB更新
                registData(false);

                isUpdated = true;
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
            finally
            {
                // Restores the cursor on both success and failure.
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// チェックインボタンクリック時イベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Btn_CheckIn_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Only an Excel main file needs to exist and go through sheet selection; any other
                // extension, including a null name, goes straight to the revision check.
                if (CON_EXCEL_EXTENTION_XLS.Equals(Path.GetExtension(mainFileName)) ||
                    CON_EXCEL_EXTENTION_XLSX.Equals(Path.GetExtension(mainFileName)) ||
                    CON_EXCEL_EXTENTION_XLSM.Equals(Path.GetExtension(mainFileName)))
                {
                    if (!File.Exists(mainFileName))
                    {
                        // The check-in stops with message EP0019 when the Excel file is no longer
                        // on disk.
                        DMSMessageBox.ShowMessage("EP0019");
                        return;
                    }

                    // The dialog sets dialogSelectSheets; a null result stops the check-in.
                    openGP0001R_DialogSelectSheet(mainFileName, true);
                    if (dialogSelectSheets == null)
                    {
                        return;
                    }
                }

                // The wait cursor is set only after the dialogs, so it does not show while the
                // user chooses sheets.
                Cursor.Current = Cursors.WaitCursor;

                //改訂チェック
                this.checkKaiteiNo();

                // DB更新
                if (!registData(true))
                {
                    // When registration fails, the form stays open and isUpdated keeps its earlier
                    // value.
                    return;
                }
                
                // Set before Close so anything that reads the flag during closing sees the update.
                isUpdated = true;

                this.Close();
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// CSV出力イベント
        /// </summary>
        private async void Btn_OutputCSV_Click(object sender, System.EventArgs e)
        {
            try
            {
                // The default file name is "Synchro_" followed by the drawing number; the filter
                // text comes from label L0629.
                SaveFileDialog sfd = new SaveFileDialog();
                sfd.Filter = DmsLanguage.GetText(LabelId.L0629);
                sfd.FileName = "Synchro_" + Lbl_Zuban.Text;

                // When the user confirms, the chosen file is overwritten, not appended to, and
                // written as UTF-8.
                if (sfd.ShowDialog() == DialogResult.OK)
                {
                    // ファイル書き込み
                    using (StreamWriter sw = new StreamWriter(sfd.FileName, false, System.Text.Encoding.GetEncoding("utf-8")))
                    {
                        // セパレータ
                        string tab = ",";
                        // タイトル
                        sw.WriteLine(csvEdit(CON_CSV_TITLE));
                        // ヘッダー
                        List<string> head1 = new List<string>()
                        {
                            getCSVHeader(LabelId.L0433),
                            getCSVHeader(LabelId.L0521),
                            getCSVHeader(LabelId.L0380),
                            getCSVHeader(LabelId.L0437),
                            getCSVHeader(LabelId.L0436),
                            getCSVHeader(LabelId.L0452),
                        };
                        // The header block holds one label row and one value row: drawing number,
                        // displayed revision No, product, document, item name and model, followed
                        // by a blank line.
                        sw.WriteLine(string.Join(tab, head1));
                        List<string> data1 = new List<string>()
                        {
                            csvEdit(Lbl_Zuban.Text),
                            csvEdit(displayKaiteiNo),
                            csvEdit(Cmb_Seihin.Text),
                            csvEdit(Cmb_Bunsho.Text),
                            csvEdit(Txt_Hinmei.Text),
                            csvEdit(Txt_Katashiki.Text)
                        };
                        sw.WriteLine(string.Join(tab, data1));
                        sw.WriteLine("");

                        // 工事区分
                        List<string> head2 = new List<string>();
                        List<string> data2 = new List<string>();
                        // workList sets the order of the work columns in both the header and the
                        // value row; a work with no matching panel in Lay_Work makes the lookup
                        // return null and throw.
                        foreach (string work in workList)
                        {
                            head2.Add(csvEdit("【" + work + "】"));
                            data2.Add(csvEdit(Lay_Work.Controls[CON_CONTROL_LAY_WORK + work].Controls[CON_CONTROL_TEXT_WORK + work].Text));
                        }
                        sw.WriteLine(getCSVHeader(LabelId.L0434));
                        sw.WriteLine(string.Join(tab, head2));
                        sw.WriteLine(string.Join(tab, data2));
                        sw.WriteLine("");

                        //お知らせ
                        sw.WriteLine(getCSVHeader(LabelId.L0557));
                        // CRLF line breaks in the notice text become the marker 【改行】 so the notice
                        // stays on one CSV line.
                        sw.WriteLine(csvEdit(Txt_Kiji.Text.Replace("\r\n", "【改行】")));
                        sw.WriteLine("");

                        // 明細
                        List<string> head3 = new List<string>()
                        {
                            csvEdit("【" + DmsLanguage.GetText(LabelId.L0560) + "/" + DmsLanguage.GetText(LabelId.L0621) + "】"),
                            getCSVHeader(LabelId.L0515),
                            getCSVHeader(LabelId.L0206),
                            getCSVHeader(LabelId.L0561),
                            getCSVHeader(LabelId.L0562),
                            getCSVHeader(LabelId.L1045),
                            getCSVHeader(LabelId.L0434),
                            getCSVHeader(LabelId.L0563),
                            getCSVHeader(LabelId.L0564),
                            getCSVHeader(LabelId.L0565),
                            getCSVHeader(LabelId.L0409),
                            getCSVHeader(LabelId.L0982),
                            getCSVHeader(LabelId.L0983),
                            getCSVHeader(LabelId.L0984),
                            getCSVHeader(LabelId.L1028),
                        };
                        // The detail header ends with one column per work, in workList order.
                        foreach (string work in workList)
                        {
                            head3.Add(csvEdit("【" + work + "】"));
                        }
                        sw.WriteLine(string.Join(tab, head3));
                        FarPoint.Win.Spread.SheetView wkSheet = Spr_Result.ActiveSheet;
                        // Writes only rows whose status is "0", skipping group header rows and
                        // rows that isBlankMeisai reports as blank.
                        for (int rowIdx = 0; rowIdx < wkSheet.Rows.Count; rowIdx++)
                        {
                            // 変更前の行が存在しない場合は空白行のためスキップ
                            if (isGroupHeader(rowIdx))
                            {
                            }
                            else
                            {
                                // 変更後の明細は除外する
                                if (wkSheet.Cells[rowIdx, colIdx_MEISAI_STATUS].Text.Equals("0"))
                                {
                                    // 空白かどうか判定
                                    if (isBlankMeisai(rowIdx))
                                    {
                                        continue;
                                    }

                                    string bikou = wkSheet.Cells[rowIdx, colIdx_BIKOU].Text;
                                    // The remark comes from the cell Value with "\n" replaced by
                                    // 【改行】; the plain Text is used only when Value is null.
                                    if (wkSheet.Cells[rowIdx, colIdx_BIKOU].Value != null)
                                    {
                                        bikou = wkSheet.Cells[rowIdx, colIdx_BIKOU].Value.ToString().Replace("\n", "【改行】");
                                    }

                                    // The three price-supply lists are indexed by grid row number,
                                    // so each must hold at least as many entries as the grid has
                                    // rows; only the value "1" is written, and anything else
                                    // becomes empty.
                                    List<string> data3 = new List<string>()
                                    {
                                        csvEdit(wkSheet.Cells[rowIdx,colIdx_KUMIZU].Text.Equals("○") ? DmsLanguage.GetText(LabelId.L0560) : DmsLanguage.GetText(LabelId.L0621)),
                                        csvEdit(wkSheet.Cells[rowIdx,colIdx_KOBAN].Text),
                                        csvEdit(wkSheet.Cells[rowIdx,colIdx_KAITEI_KIGO].Text),
                                        csvEdit(wkSheet.Cells[rowIdx,colIdx_KOJI_KBN].Text),
                                        csvEdit(wkSheet.Cells[rowIdx,colIdx_Zuban].Text),
                                        csvEdit(wkSheet.Cells[rowIdx,colIdx_DELTA_NO].Text),
                                        csvEdit(wkSheet.Cells[rowIdx,colIdx_SAGYO].Text),
                                        csvEdit(wkSheet.Cells[rowIdx,colIdx_BUHIN].Text),
                                        csvEdit(wkSheet.Cells[rowIdx,colIdx_ZAISHITSU].Text),
                                        csvEdit(wkSheet.Cells[rowIdx,colIdx_SOZAI_SUNPOU].Text),
                                        csvEdit(bikou),
                                        csvEdit(hontaiValueList[rowIdx].Equals("1") ? "1" : string.Empty),
                                        csvEdit(kojiValueList[rowIdx].Equals("1") ? "1" : string.Empty),
                                        csvEdit(hosyuValueList[rowIdx].Equals("1") ? "1" : string.Empty),
                                        csvEdit(wkSheet.Cells[rowIdx,colIdx_HYOJUN].Text),
                                    };
                                    // 工事区分
                                    for (int colIdx = colIdx_A; colIdx > colIdx_A - workList.Count; colIdx--)
                                    {
                                        // Work cells are read leftward from colIdx_A, one per
                                        // work; with colIdx_A at 20 and three works, columns 20,
                                        // 19 and 18 are written.
                                        data3.Add(csvEdit(wkSheet.Cells[rowIdx, colIdx].Text));
                                    }
                                    sw.WriteLine(string.Join(tab, data3));
                                }
                            }
                        }
                    }
                    // The completion message shows after the file is closed, and only when the
                    // user confirmed the dialog.
                    DMSMessageBox.ShowMessage("I0001", new string[] { DmsLanguage.GetText(LabelId.L0183) });
                }
            }
            catch (Exception ex)
            {
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, Name);
            }
        }

        /// <summary>
        /// PDFプレビューボタンクリック時イベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void Btn_PDFPreview_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Stays empty when the main file is neither Excel nor PDF.
                string mainFilePathRaw = "";
                if (CON_EXCEL_EXTENTION_XLS.Equals(Path.GetExtension(mainFileName)) ||
                        CON_EXCEL_EXTENTION_XLSX.Equals(Path.GetExtension(mainFileName)) ||
                        CON_EXCEL_EXTENTION_XLSM.Equals(Path.GetExtension(mainFileName)))
                {
                    if (!File.Exists(mainFileName))
                    {
                        DMSMessageBox.ShowMessage("EP0019");
                        return;
                    }

                    // Same sheet dialog as check-in but with false as its second argument; a null
                    // result or an empty sheet list ends the preview.
                    openGP0001R_DialogSelectSheet(mainFileName, false);
                    if (dialogSelectSheets == null)
                    {
                        return;
                    }
                    // PDF印刷ページ数
                    if (dialogSelectSheets.Count > 0)
                    {
                        // editExcel builds the output from the chosen sheets; a blank path or a
                        // page count below 1 ends the preview.
                        mainFilePathRaw = this.editExcel(this.mainFileName, this.dialogSelectSheets);
                        if (string.IsNullOrWhiteSpace(mainFilePathRaw)) return;
                        if (getNumberOfPdfPages(mainFilePathRaw, Path.GetFileName(this.mainFileName)) < 1)
                        {
                            return;
                        }
                    }
                    else
                    {
                        return;
                    }
                }
                else if (CON_PDF_EXTENTION.Equals(Path.GetExtension(mainFileName)))
                {
                    // A PDF main file is previewed directly, without sheet selection.
                    mainFilePathRaw = mainFileName;
                }

                //明細ID再設定(空白行削除してしまったため)
                resetMeisaiId(false);

                // After the detail ids are reset, read-only users get the stored preview through
                // OpenDisplayableRefFile, and everyone else gets a new timestamped copy.
                if (isAccessReadOnly() || isReadOnly)
                {
                    DmsRecordFile pdffile = new DmsRecordFile();
                    pdffile.RECORD_ID = receiveRecordId;
                    // recordKaiteiNo must be numeric; int.Parse throws otherwise and the catch
                    // reports it.
                    pdffile.KAITEI_NO = int.Parse(recordKaiteiNo);
                    pdffile.FILE_NAME = recordRecordName;
                    pdffile.RECORD_NAME = recordRecordName;
                    pdffile.SetHiddenPath(false);

                    String prePath = pdffile.Hidden_PdfPath + Path.DirectorySeparatorChar + pdffile.Hidden_PdfFileName;
                    // The generated file is moved only when no preview exists yet at that path; an
                    // existing preview is opened as it is.
                    if (!File.Exists(prePath))
                    {
                        File.Move(mainFilePathRaw, prePath);
                    }
                    //改訂前後を見るプレビューをそのまま見る
                    ((DmsCommandParking)DmsCommand.GetInstance()).OpenDisplayableRefFile(this, pdffile, false);
                }
                else
                {
                    DmsRecordFile pdffile = new DmsRecordFile();
                    pdffile.RECORD_ID = receiveRecordId;
                    pdffile.KAITEI_NO = int.Parse(recordKaiteiNo);
                    pdffile.RECORD_NAME = recordRecordName;
                    pdffile.SetHiddenPath(false);


                    // The name is built as RECORD_NAME, "_", a 14-digit yyyyMMddHHmmss stamp and
                    // then Hidden_PdfFileName, so each preview gets a new file.
                    String prePath = pdffile.Hidden_PdfPath
                                            + Path.DirectorySeparatorChar
                                            + pdffile.RECORD_NAME
                                            + "_"
                                            + DateTime.Now.ToString("yyyyMMddHHmmss")
                                            + pdffile.Hidden_PdfFileName;
                    if (CON_EXCEL_EXTENTION_XLS.Equals(Path.GetExtension(mainFileName)) ||
                    CON_EXCEL_EXTENTION_XLSX.Equals(Path.GetExtension(mainFileName)) ||
                    CON_EXCEL_EXTENTION_XLSM.Equals(Path.GetExtension(mainFileName)))
                    {
                        // Output built from Excel is moved into place, while a PDF main file is
                        // copied so the original stays where it was.
                        File.Move(mainFilePathRaw, prePath);
                    }
                    else
                    {
                        File.Copy(mainFilePathRaw, prePath);
                    }
                    //そのまま見る
                    System.Diagnostics.Process.Start(prePath);
                }
            }
            catch (Exception ex)
            {
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, Name);
            }
        }

        #endregion

        #region 制御系メソッド

        /// <summary>
        /// 画面初期化
        /// 　各コントロール初期化
        /// </summary>
        private void initControl()
        {
            // 列固定の画像を設定
            imgImport.Image = this.ImgMinus;
            // The same ImgMinus image goes on all four picture boxes, and the spread is set up
            // before the context menus.
            imgKaitei.Image = this.ImgMinus;
            imgWork.Image = this.ImgMinus;
            imgKiji.Image = this.ImgMinus;

            // スプレッド初期化
            this.initSpread();

            // ポップアップ設定
            initContextMenu();
        }

        #endregion
    }
}
