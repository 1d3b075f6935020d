/*
 * Drives the parts-list (部品表) editing window: keyboard shortcuts, panel and spread setup, context
 * menus on the parts-list spread and on the revision spread, and the bottom buttons for saving,
 * check-in, CSV export and PDF preview. Row operations on Spr_Result work through hidden columns
 * (MEISAI_ID, COPY_ORIGIN, MEISAI_STATUS, KUMIZU). They share the copyOriginalMeisaiId field,
 * which setCopyOriginByRowIdx fills before rowCopy runs. Copy only marks a row with "1" in
 * COPY_ORIGIN, and paste later turns that mark back into an id, so a copy must happen before paste
 * does anything. Every handler except Form_KeyDown sends its exceptions to DmsSendException rather
 * than letting them escape the async void method.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using DrawingManagement.Common;
using DrawingManagementCommon;
using DrawingManagementCommon.Const;
using DrawingManagementParking.Common;
using DrawingManagementCommon.Data;
using DrawingManagementCommon.Error;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Lang;
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;


namespace DrawingManagementParking.Window
{
    public partial class GP0001A_Buhinhyo : DmsBaseForm
    {
        #region メソッド

        #region 初期化
        /// <summary>
        /// Hands every key press to SetShortcutKeys.ShortcutKeyOpen; unlike the other handlers,
        /// errors here are shown on screen through ShowException instead of being sent.
        /// </summary>
        private void Form_KeyDown(object sender, KeyEventArgs e)
    {
        try
        {
            //ショートカットキーで各画面をオープン
            SetShortcutKeys.ShortcutKeyOpen(e);
        }
        catch (Exception ex)
        {
            //エラー発生時
            ShowException(ex);
        }
    }

        /// <summary>
        /// コントロール初期化
        /// </summary>
        private void initControl()
        {
            //各パネルの折り畳み制御
            imgImport.Image = ImgMinus;
            // The other three panel toggles get the same ImgMinus as imgImport, so all four panels
            // start in one fold state before the spread and then the context menu are initialised.
            imgKaitei.Image = ImgMinus;
            imgWork.Image = ImgMinus;
            imgKiji.Image = ImgMinus;

            //Spread初期化
            initSpread();

            //コンテキストメニュー初期化
            initContextMenu();
        }

        #endregion 初期化

        #region コンテキストメニュー 部品表
        /// <summary>
        /// コピー
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">EventArgs</param>
        private async void menuCopyRow_Click(object sender, EventArgs e)
        {
            // Copy only writes a flag into the active row's COPY_ORIGIN cell. Because the flag is
            // a cell value rather than a stored index, it stays on the same row if rows are
            // regrouped before paste.
            try
            {
                //コンテキストメニューでの処理用に、コピー元のIDを設定
                setCopyOriginFlag(Spr_Result.ActiveSheet.ActiveRowIndex);
            }
            catch (Exception ex)
            {
                //エラー発生時
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, this.Name);
            }
        }

        /// <summary>
        /// 選択行の明細IDをコピー元として設定
        /// </summary>
        private void setCopyOriginByRowIdx(int rowIdx)
        {
            // Reads the row's MEISAI_ID as text; int.Parse throws on a non-integer such as "3.5"
            // or an empty cell, and the calling handler catches that.
            SheetView wkSheet = Spr_Result.ActiveSheet;
            // This field is the shared copy source for the paste, replace and move operations.
            copyOriginalMeisaiId = int.Parse(wkSheet.Cells[rowIdx, colIdx_MEISAI_ID].Text);
        }

        /// <summary>
        /// コピー元フラグをリセットし、選択行に対してフラグを設定する。
        /// </summary>
        /// <param name="rowIdx"></param>
        private void setCopyOriginFlag(int rowIdx)
        {
            SheetView wkSheet = Spr_Result.ActiveSheet;

            // Exactly one row ends up marked "1" and all others are cleared, so at most one copy
            // source exists; with rowIdx -1 every row is cleared.
            for (int idx = 0; idx < wkSheet.Rows.Count; idx++)
            {
                wkSheet.Cells[idx, colIdx_COPY_ORIGIN].Text = (idx == rowIdx) ? "1" : String.Empty;
            }
        }

        /// <summary>
        /// コピー元行を返却する (COPYORIGIN=1のものがなければ-1返す）
        /// </summary>
        private int getCopyOriginRowIdx()
        {
            SheetView wkSheet = Spr_Result.ActiveSheet;

            for (int idx = 0; idx < wkSheet.Rows.Count; idx++)
            {
                // Returns the first marked row, which is the only one because setCopyOriginFlag
                // clears every other row.
                if ("1".Equals(wkSheet.Cells[idx, colIdx_COPY_ORIGIN].Text))
                {
                    return idx;
                }
            }
            // -1 means nothing has been copied yet; menuPasteRow_Click checks for this value.
            return -1;
        }

        /// <summary>
        /// 貼り付け
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">EventArgs</param>
        private async void menuPasteRow_Click(object sender, EventArgs e)
        {
            try
            {
                //貼り付け先の行をコピー元の行で上書きする
                int copyFrom = this.getCopyOriginRowIdx();
                // Paste is silently ignored when no row carries the copy mark.
                if (copyFrom > -1)
                {
                    //貼り付け元の行を確定
                    setCopyOriginByRowIdx(copyFrom);
                    //そのあと行コピー（行削除はしない）
                    rowCopy(false);
                }
            }
            catch (Exception ex)
            {
                //エラー発生時
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, this.Name);
            }
        }

        /// <summary>
        /// 部品表の入れ替え
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">EventArgs</param>
        private async void changeRow(object sender, EventArgs e)
        {
            try
            {
                SheetView wkSheet = Spr_Result.ActiveSheet;
                int originRowIdx = wkSheet.ActiveRowIndex;
                // The active row is both the row being replaced and the copy source for the new
                // row.
                setCopyOriginByRowIdx(originRowIdx);

                //新しい行を追加
                int newMeisai = addRow(wkSheet.Cells[originRowIdx, colIdx_KUMIZU].Text.Equals("1"));

                //元の行のIDから新しい行を見つける
                int pasteidx = -1;
                for (int i = 0; i < wkSheet.Rows.Count; i++)
                {
                    // Group header rows are skipped before int.Parse, so the parse only runs on
                    // detail rows.
                    if (!isGroupHeader(i))
                    {
                        if (int.Parse(wkSheet.Cells[i, colIdx_MEISAI_ID].Text) == newMeisai)
                        {
                            pasteidx = i;
                            break;
                        }
                    }
                }

                //貼り付け
                wkSheet.SetActiveCell(pasteidx, 0); //貼り付け先の設定
                // rowCopy(true) fills the row made active just above with the copy source's
                // contents.
                rowCopy(true);

                //明細ID
                double temp = double.Parse(wkSheet.Cells[originRowIdx, colIdx_MEISAI_ID].Text) + .5;
                wkSheet.Cells[pasteidx, colIdx_MEISAI_ID].Text = temp.ToString();

                //改訂記号に現在の改訂情報を設定
                wkSheet.Cells[pasteidx, colIdx_KAITEI_KIGO].Text = numberKaiteiNo();

                //置き換え元の行を削除
                if (wkSheet.Cells[originRowIdx, colIdx_MEISAI_STATUS].Text.Equals("0"))
                {
                    //更新済データだった場合は削除
                    setDeleteRow(originRowIdx, "1");
                }
                else
                {
                    //新規追加のデータだった場合はメモリ上から削除
                    setDeleteRow(originRowIdx, "3");
                }

                //Spread並び替え
                groupOffSpread();
                // Grouping is turned off and on again after the original is marked deleted (status
                // "1" if its MEISAI_STATUS was "0", otherwise "3"), and ids are then renumbered
                // without the screen refresh that moveKumizu requests with true.
                groupOnSpread();
                resetMeisaiId(false);

                //選択行を置き換え元に設定
                wkSheet.SetActiveCell(originRowIdx, 0);
            }
            catch (Exception ex)
            {
                //エラー発生時
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, this.Name);
            }
        }

        /// <summary>
        /// 部品表の入れ替えキャンセル
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">EventArgs</param>
        private async void changeRowCancel(object sender, EventArgs e)
        {
            try
            {
                // Undo of a replace: the active row must be the original, and its replacement is
                // expected on the next row down.
                SheetView wkSheet = Spr_Result.ActiveSheet;

                //改訂管理状態が新規作成の行が削除されないように、一旦削除の取消処理を行う
                if (wkSheet.Cells[wkSheet.ActiveRowIndex, colIdx_MEISAI_STATUS].Text.Equals("1"))
                {
                    //更新済データだった場合は新規作成に戻す
                    deleteCancel("0", false);
                }
                else
                {
                    //新規で追加したデータだった場合は追加の取消状態に戻す
                    deleteCancel("2", false);
                }

                //選択行のひとつ下の行(削除対象行、組図行の可能性あり)
                int delRowMeisaiId = int.Parse(wkSheet.Cells[wkSheet.ActiveRowIndex + 1, colIdx_MEISAI_ID].Text);

                //Spread並び替え
                groupOffSpread();

                //対象行の削除
                for (int idx = 0; idx < wkSheet.Rows.Count; idx++)
                {
                    // The comparison uses Value rather than Text, and only the first row with that
                    // id is removed; if none matches, nothing is removed.
                    if (int.Parse(wkSheet.Cells[idx, colIdx_MEISAI_ID].Value.ToString()) == delRowMeisaiId)
                    {
                        wkSheet.Rows[idx].Remove();
                        break;
                    }
                }

                //Spread並び替え
                groupOnSpread();
                // Grouping is restored and ids are renumbered only after the row has been removed.
                resetMeisaiId(false);
            }
            catch (Exception ex)
            {
                //エラー発生時
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, this.Name);
            }
        }

        /// <summary>
        /// 部品表の行削除
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">EventArgs</param>
        private async void deleteRow(object sender, EventArgs e)
        {
            try
            {
                SheetView wkSheet = Spr_Result.ActiveSheet;
                //改訂記号がクリアされたときは即時削除
                if (displayKaiteiNo.Equals("0") || String.IsNullOrEmpty(wkSheet.Cells[wkSheet.ActiveRowIndex, colIdx_KAITEI_KIGO].Text))
                {
                    setDeleteRow(wkSheet.ActiveRowIndex, "2");
                }
                else
                {
                    setDeleteRow(wkSheet.ActiveRowIndex, "4");
                }
            }
            catch (Exception ex)
            {
                //エラー発生時
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, this.Name);
            }
        }

        /// <summary>
        /// 部品表の行削除キャンセル
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">EventArgs</param>
        private async void deleteRowCancel(object sender, EventArgs e)
        {
            try
            {
                SheetView wkSheet = Spr_Result.ActiveSheet;
                // Both branches restore status "0"; only deleteCancel's second argument changes,
                // and it is true when the row's current status is "2".
                if (wkSheet.Cells[wkSheet.ActiveRowIndex, colIdx_MEISAI_STATUS].Text.Equals("2"))
                {
                    deleteCancel("0", true);
                }
                else
                {
                    deleteCancel("0", false);
                }
            }
            catch (Exception ex)
            {
                //エラー発生時
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, this.Name);
            }
        }

        /// <summary>
        /// 再取得
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">EventArgs</param>
        private async void saiShutoku(object sender, EventArgs e)
        {
            try
            {
                SheetView wkSheet = Spr_Result.ActiveSheet;

                //明細データを再取得
                getMeisai(wkSheet.ActiveRowIndex, true, false);

                //背景色をリセット
                wkSheet.Cells[wkSheet.ActiveRowIndex, colIdx_BUHIN].ResetBackColor();
                wkSheet.Cells[wkSheet.ActiveRowIndex, colIdx_ZAISHITSU].ResetBackColor();
                wkSheet.Cells[wkSheet.ActiveRowIndex, colIdx_SOZAI_SUNPOU].ResetBackColor();
            }
            catch (Exception ex)
            {
                //エラー発生時
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, this.Name);
            }
        }

        /// <summary>
        /// 組図の後に移動
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">EventArgs</param>
        private async void moveKumizu(object sender, EventArgs e)
        {
            try
            {
                // Move works in three steps: remember the selected row's id, add an empty kumizu
                // row, copy into it, then mark the original deleted.
                SheetView wkSheet = Spr_Result.ActiveSheet;

                //選択行を保持しておく
                setCopyOriginByRowIdx(wkSheet.ActiveRowIndex);

                //組図行を作る
                int newId = addRow(true);

                //選択行を組図行にして、コピー元行をコピーする
                for (int idx = 0; idx < wkSheet.Rows.Count; idx++)
                {
                    if (!isGroupHeader(idx))
                    {
                        if (int.Parse(wkSheet.Cells[idx, colIdx_MEISAI_ID].Text) == newId)
                        {
                            // The new row must be active, because rowCopy(false) copies into the
                            // active row.
                            wkSheet.ActiveRowIndex = idx;
                            break;
                        }
                    }
                }

                rowCopy(false);

                //組図行を複製したらコピー元行を削除する
                int delIdx = -1;

                // The original is found again by its saved id rather than by index, because the
                // added row can shift indexes.
                for (int idx = 0; idx < wkSheet.Rows.Count; idx++)
                {
                    if (!isGroupHeader(idx))
                    {
                        if (int.Parse(wkSheet.Cells[idx, colIdx_MEISAI_ID].Text) == copyOriginalMeisaiId)
                        {
                            delIdx = idx;
                            break;
                        }
                    }
                }
                // The original is marked with status "2", the same value deleteRow uses for
                // immediate deletion.
                setDeleteRow(delIdx, "2");

                //明細番号を再採番し、画面上に反映する。
                resetMeisaiId(true);
            }
            catch (Exception ex)
            {
                //エラー発生時
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, this.Name);
            }
        }
        #endregion コンテキストメニュー 部品表

        #region コンテキストメニュー 部品
        /// <summary>
        /// 部品情報の遷移
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">EventArgs</param>
        private async void editBuhinhyo(object sender, EventArgs e)
        {
            try
            {
                SheetView wkSheet = Spr_Result.ActiveSheet;

                //選択行の図面IDと図面記号を渡し、部品表再編集画面を開く
                string record_Id = wkSheet.Cells[wkSheet.ActiveRowIndex, colIdx_RECORD_ID].Text;
                string record_Name = wkSheet.Cells[wkSheet.ActiveRowIndex, colIdx_Zuban].Text;

                G0002P_Main mainForm = (G0002P_Main)getMainForm(this);

                //開く前に該当部品表が開かれてないかチェック
                bool isOpened = false;
                // With no main form, the duplicate search is skipped and a new window is always
                // opened.
                if (mainForm != null)
                {
                    foreach (DmsBaseForm child in mainForm.ChildWindows)
                    {
                        // Only live GP0001A windows of this class are compared. The loop does not
                        // stop at a match, so every open window for the same record is activated.
                        if (child.GamenId == DmsCommonConstValue.FormId.GP0001A && !child.IsDisposed)
                        {
                            if (child is GP0001A_Buhinhyo)
                            {
                                if (record_Id == ((GP0001A_Buhinhyo)child).PARAM_ID)
                                {
                                    isOpened = true;
                                    DmsCommand.ActivateForm(child);
                                }
                            }
                        }
                    }
                }

                // A new window opens only when no existing window already shows that record.
                if (!isOpened)
                {
                    //画面を開く
                    var frm = new GP0001A_Buhinhyo(record_Id, record_Name);
                    frm.ShowForm(mainForm, false);
                }
            }
            catch (Exception ex)
            {
                //エラー発生時
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, this.Name);
            }
        }
        #endregion コンテキストメニュー 部品

        #region コンテキストメニュー 改訂
        /// <summary>
        /// コンテキストメニュー 開く前の表示可否制御
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">CancelEventArgs</param>
        private async void KaiteiMenu_Opening(object sender, CancelEventArgs e)
        {
            try
            {
                SheetView wkSheet = Spr_Kaitei.ActiveSheet;

                // The menu is cancelled entirely for read-only access, a read-only form, display
                // of revision "0", or a multi-row selection, checked in that order.
                if (isAccessReadOnly() || isReadOnly)
                {
                    e.Cancel = true;
                    return;
                }

                //表示している改訂が最新ではない
                if (displayKaiteiNo.Equals("0"))
                {
                    e.Cancel = true;
                    return;
                }

                //複数行選択の場合は編集不可
                if (isMultiRow(Spr_Kaitei))
                {
                    e.Cancel = true;
                    return;
                }

                // Menu items are addressed by position: index 0 is add and index 1 is delete.
                ContextMenuStrip menu = (ContextMenuStrip)sender;

                //追加は常にOK
                menu.Items[0].Enabled = true;

                //削除はレコードがない場合は制御
                menu.Items[1].Enabled = true;
                // Delete is disabled when the revision sheet has no rows, because there would be
                // nothing to remove.
                if (wkSheet.Rows.Count == 0)
                {
                    menu.Items[1].Enabled = false;
                }
            }
            catch (Exception ex)
            {
                //エラー発生時
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, this.Name);
            }
        }

        /// <summary>
        /// 改訂行を追加する
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">EventArgs</param>
        private async void addKaitei(object sender, EventArgs e)
        {
            try
            {
                SheetView wkSheet = Spr_Kaitei.ActiveSheet;

                // The new row is appended at the bottom, so RowCount - 1 below always points to
                // it.
                Spr_Kaitei.AddRows(1);

                wkSheet.Cells[wkSheet.RowCount - 1, colIdx_Kaitei_No].Value = displayKaiteiNo;
                // The id is set to the new row count, for example 3 for the third row, and is then
                // rewritten by reorderKaiteiMeisaiId anyway.
                wkSheet.Cells[wkSheet.RowCount - 1, colIdx_Kaitei_Meisai_ID].Value = wkSheet.RowCount;
                wkSheet.Cells[wkSheet.RowCount - 1, colIdx_Kaitei_Date].Value = DateTime.Today.ToString("yyyy/MM/dd");
                wkSheet.Cells[wkSheet.RowCount - 1, colIdx_Kaitei_Name].Value = UserInfo.GetInstance().UserName;
                // The revision symbol is the two-digit revision number plus "-"; for example, "3"
                // becomes "03-". int.Parse throws if displayKaiteiNo is not an integer.
                wkSheet.Cells[wkSheet.RowCount - 1, colIdx_Kaitei_kaitei_Kigou].Value = int.Parse(displayKaiteiNo).ToString("00") + "-";

                reorderKaiteiMeisaiId();
            }
            catch (Exception ex)
            {
                //エラー発生時
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, this.Name);
            }
        }

        /// <summary>
        /// 改訂行を削除する
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">EventArgs</param>
        private async void deleteKaitei(object sender, EventArgs e)
        {
            try
            {
                SheetView wkSheet = Spr_Kaitei.ActiveSheet;

                // Removes only the active row; the renumbering that follows closes the gap.
                wkSheet.RemoveRows(wkSheet.ActiveRowIndex, 1);

                reorderKaiteiMeisaiId();
            }
            catch (Exception ex)
            {
                //エラー発生時
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, this.Name);
            }
        }

        /// <summary>
        /// 改訂明細IDを採番しなおす
        /// </summary>
        private void reorderKaiteiMeisaiId()
        {
            // Ids are rewritten as 1..n in display order. For example, deleting the middle row of
            // 1,2,3 leaves 1,2.
            int i = 1;

            SheetView wkSheet = Spr_Kaitei.ActiveSheet;

            for (int rowIdx = 0; rowIdx < wkSheet.Rows.Count; rowIdx++)
            {
                wkSheet.Cells[rowIdx, colIdx_Kaitei_Meisai_ID].Value = i;
                i += 1;
            }
        }

        #endregion コンテキストメニュー 改訂

        #region 下部ボタン

        /// <summary>
        /// 一時保存ボタン押下後処理
        /// </summary>
        /// <param name="sender">イベント</param>
        /// <param name="e">EventArgs</param>
        private async void Btn_SaveTemp_Click(object sender, EventArgs e)
        {
            try
            {
                //画面データを登録する
                if (registData(false))
                {
                    //図面添付ファイルアップロード
                    if (ucUploadAddedFiles.Upload())
                    {
                        //図面添付ファイルの作業ID更新
                        ucUploadAddedFiles.SetRecordId();
                    }

                    //保存フラグを制御
                    isUpdated = true;
                }
            }
            catch (Exception ex)
            {
                //エラー発生時
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, this.Name);
            }
        }

        /// <summary>
        /// 登録確定ボタン
        /// </summary>
        /// <param name="sender">イベント</param>
        /// <param name="e">EventArgs</param>
        private async void Btn_CheckIn_Click(object sender, EventArgs e)
        {
            // CADコンバートする為のパラメータ
            bool cadcheck = false;
            // These objects are created before the try so that the same instances serve both the
            // pre-check and the conversion after saving.
            DmsCheckInUpload_Parking checkIn = new DmsCheckInUpload_Parking(this);
            CadToPdf cadToPdf = new CadToPdf();
            HashSet<string> recordIds = new HashSet<string>();
            try
            {
                //CADコンバート対象が存在するかチェックする
                if (receiveRecordId != null)
                {
                    //設定からCADコンバート対象拡張子リストを取得する
                    if (convExtensions == null)
                    {
                        // The extension list is loaded once and kept in convExtensions for later
                        // presses; if loading fails, the check-in stops.
                        if (!((DmsCommandParking)DmsCommand.GetInstance()).GetCadConvertExtensionList(this, out convExtensions))
                        {
                            return;
                        }
                    }

                    //メイン図面のファイル
                    recordIds.Add(receiveRecordId);

                    // Only the main drawing's record id is queried. A null table means the query
                    // failed, and an empty table means nothing needs converting.
                    DataTable convTarget = checkIn.GetConvertFileData(recordIds.ToArray(), true);
                    if (convTarget == null)
                    {
                        return;
                    }
                    if (convTarget.Rows.Count > 0)
                    {
                        //CAD<>PDFコンバートツールの存在チェック
                        if (!cadToPdf.CheckConsoleExists())
                        {
                            return;
                        }

                        // Conversion is queued only when targets exist and the console tool is
                        // present.
                        cadcheck = true;
                    }
                }

                //画面データを更新する
                if (!registData(true))
                {
                    //エラーの場合は処理中断
                    return;
                }

                //図面添付ファイルアップロード
                if (ucUploadAddedFiles.Upload())
                {
                    //図面添付ファイルの作業ID更新
                    ucUploadAddedFiles.SetRecordId();
                }

                //保存フラグを制御
                isUpdated = true;

                //CADコンバート対象が存在した場合処理実行
                if (cadcheck)
                {
                    // PDF conversion runs after the data and attachments are stored, and the
                    // window then closes.
                    checkIn.UploadPdfConvertFiles(recordIds.ToArray(), cadToPdf);
                }

                //画面を閉じる
                Close();
            }
            catch (Exception ex)
            {
                //エラー発生時
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, this.Name);
            }
        }

        /// <summary>
        /// 出力(CSV)ボタンの押下前処理
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">EventArgs</param>
        private async void Btn_OutputCSV_Click(object sender, EventArgs e)
        {
            try
            {
                SaveFileDialog sfd = new SaveFileDialog();
                // The file filter text comes from the language labels, and the default file name
                // is "Synchro_" followed by the drawing number.
                sfd.Filter = DmsLanguage.GetText(LabelId.LabelId0629);
                sfd.FileName = "Synchro_" + Lbl_Zuban.Text;

                // Cancelling the dialog writes no file and shows no message.
                if (sfd.ShowDialog() != DialogResult.OK)
                {
                    //保存処理キャンセル
                    return;
                }

                //CSVデータ作る
                using (StreamWriter sw = new StreamWriter(sfd.FileName, false, Encoding.GetEncoding("utf-8")))
                {
                    //共通ヘッダー
                    string tab = ",";
                    // Sections are written in this order: title, item header and values, work
                    // processes, notes, then detail rows, with blank lines between sections.
                    sw.WriteLine(csvEdit(CON_CSV_TITLE));

                    //アイテム情報
                    List<string> head1 = new List<string>()
                                        {
                                          getCSVHeader(LabelId.LabelId0433)
                                        , getCSVHeader(LabelId.LabelId0521)
                                        , getCSVHeader(LabelId.LabelId0380)
                                        , getCSVHeader(LabelId.LabelId0436)
                                        , getCSVHeader(LabelId.LabelId0452)};
                    sw.WriteLine(string.Join(tab, head1));

                    //アイテム情報
                    List<string> data1 = new List<string>()
                                        {
                                          csvEdit(Lbl_Zuban.Text)
                                        ,csvEdit(displayKaiteiNo)
                                        , csvEdit(Cmb_Seihin.Text)
                                        , csvEdit(Txt_Hinmei.Text)
                                        , csvEdit(Txt_Katashiki.Text) };
                    sw.WriteLine(string.Join(tab, data1));
                    sw.WriteLine("");

                    //工程情報
                    List<string> head2 = new List<string>();
                    List<string> data2 = new List<string>();

                    // Each process gives one header wrapped in 【】 and one value, read from the
                    // Lay_Work text box named CON_CONTROL_TEXT_WORK plus the process name.
                    foreach (string work in workList)
                    {
                        head2.Add(csvEdit("【"+work+"】"));
                        data2.Add(csvEdit(Lay_Work.Controls[CON_CONTROL_TEXT_WORK + work].Text));
                    }
                    sw.WriteLine(getCSVHeader(LabelId.LabelId0434));
                    sw.WriteLine(string.Join(tab, head2));
                    sw.WriteLine(string.Join(tab, data2));
                    sw.WriteLine("");

                    //特記情報
                    sw.WriteLine(getCSVHeader(LabelId.LabelId0557));
                    // Line breaks in the notes become the 【改行】 marker, so the notes stay on a
                    // single CSV line.
                    sw.WriteLine(csvEdit(Txt_Kiji.Text.Replace("\r\n", "【改行】")));
                    sw.WriteLine("");

                    //明細情報(ヘッダ部)
                    List<string> head3 = new List<string>()
                                        {
                                          csvEdit("【" + DmsLanguage.GetText(LabelId.LabelId0560) + "/" + DmsLanguage.GetText(LabelId.LabelId0621) + "】")
                                        , getCSVHeader(LabelId.LabelId0515)
                                        , getCSVHeader(LabelId.LabelId0206)
                                        , getCSVHeader(LabelId.LabelId0561)
                                        , getCSVHeader(LabelId.LabelId0562)
                                        , getCSVHeader(LabelId.LabelId0434)
                                        , getCSVHeader(LabelId.LabelId0563)
                                        , getCSVHeader(LabelId.LabelId0564)
                                        , getCSVHeader(LabelId.LabelId0565)
                                        , getCSVHeader(LabelId.LabelId0409)};
                    // The detail header gets one column per process, in the same workList order
                    // used for the data below.
                    foreach (string work in workList)
                    {
                        head3.Add(csvEdit("【" + work + "】"));
                    }
                    sw.WriteLine(string.Join(tab, head3));

                    //明細情報(データ部)
                    SheetView wkSheet = Spr_Result.ActiveSheet;

                    for (int rowIdx = 0; rowIdx < wkSheet.Rows.Count; rowIdx++)
                    {
                        // Only detail rows with MEISAI_STATUS "0" that are not blank are exported;
                        // header rows and rows with other statuses are left out.
                        if (!isGroupHeader(rowIdx))
                        {
                            if (wkSheet.Cells[rowIdx, colIdx_MEISAI_STATUS].Text.Equals("0"))
                            {
                                //空のデータは出さない
                                if (!isBlankMeisai(rowIdx))
                                {
                                    List<string> data3 = new List<string>()
                                    {
                                        csvEdit(wkSheet.Cells[rowIdx, colIdx_KUMIZU].Text.Equals("1") ? DmsLanguage.GetText(LabelId.LabelId0560) : DmsLanguage.GetText(LabelId.LabelId0621))
                                       ,csvEdit(wkSheet.Cells[rowIdx, colIdx_KOBAN].Text)
                                       ,csvEdit(wkSheet.Cells[rowIdx, colIdx_KAITEI_KIGO].Text)
                                       ,csvEdit(wkSheet.Cells[rowIdx, colIdx_KOJI_KBN].Text)
                                       ,csvEdit(wkSheet.Cells[rowIdx, colIdx_Zuban].Text)
                                       ,csvEdit(wkSheet.Cells[rowIdx, colIdx_SAGYO].Text)
                                       ,csvEdit(wkSheet.Cells[rowIdx, colIdx_BUHIN].Text)
                                       ,csvEdit(wkSheet.Cells[rowIdx, colIdx_ZAISHITSU].Text)
                                       ,csvEdit(wkSheet.Cells[rowIdx, colIdx_SOZAI_SUNPOU].Text)
                                       ,csvEdit(wkSheet.Cells[rowIdx, colIdx_BIKOU].Text)
                                };
                                    // Process columns are read leftwards from colIdx_A. For
                                    // example, with colIdx_A 40 and three processes, columns 40,
                                    // 39 and 38 are read.
                                    for (int colIdx = colIdx_A; colIdx > colIdx_A - workList.Count; colIdx--)
                                    {
                                        data3.Add(csvEdit(wkSheet.Cells[rowIdx, colIdx].Text));
                                    }

                                    sw.WriteLine(string.Join(tab, data3));
                                }
                            }

                        }
                    }
                }

                //正常終了の場合
                var msgId = "I0001";
                var sendMsg = DmsLanguage.GetText(LabelId.LabelId0183);
                DMSMessageBox.ShowMessage(msgId, sendMsg);
            }
            catch (Exception ex)
            {
                //エラー発生時
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, this.Name);
            }
        }

        /// <summary>
        /// PDFプレビューボタン
        /// </summary>
        /// <param name="sender">イベント</param>
        /// <param name="e">EventArgs</param>
        private async void Btn_PDFPreview_Click(object sender, EventArgs e)
        {
            try
            {
                //PDF作成
                string pdfFileName = makePDF(true);

                //取得できた場合のみ
                if (!string.IsNullOrEmpty(pdfFileName))
                {
                    //PDF表示
                    System.Diagnostics.Process.Start(pdfFileName);
                }
            }
            catch (Exception ex)
            {
                //エラー発生時
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, this.Name);
            }
        }
        #endregion 下部ボタン

        #endregion メソッド
    }
}
