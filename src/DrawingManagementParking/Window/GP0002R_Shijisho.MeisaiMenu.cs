/*
 * Handles the menu actions and events for the instruction-sheet detail grid, Spr_ShijishoMeisai,
 * on the GP0002R_Shijisho form. It toggles the cancel flag on selected rows, flipping the sign of
 * quantities A to D. It also re-fetches drawing-number attributes and maker data through
 * DmsWebRequest posts, expands a parts list into new rows below the active row, and applies
 * revised numbers chosen in a dialog. The handlers work on the grid's active sheet, locate columns
 * through meisaiColumnIndex, and delegate most row work to the shared fnc helper and to
 * ChangeValue. getSelectedIds fills the selectedIds field, which editKaiteiNo then passes to the
 * revision dialog.
 */
using DrawingManagement.Common;
using DrawingManagementCommon;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.Data;
using DrawingManagementCommon.Error;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Lang;
using DrawingManagementCommon.Trans;
using DrawingManagementParking.Common;
using DrawingManagementParking.Const;
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;
using FarPoint.Win.Spread.Model;
using Stec.Common.Utility;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace DrawingManagementParking.Window
{
    /// <summary>
    /// GP0002R_Shijisho のサマリの説明
    /// </summary>
    public partial class GP0002R_Shijisho : DmsBaseForm
    {
        /// <summary>
        /// 手配取消：選択行を「手配取消（1）」にする
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void TehaiTorikeshi(object sender, EventArgs e)
        {
            // Exceptions are reported through DmsSendException with the current user id and form
            // name. They are not shown in a message box.
            try
            {
                // GetSelections can return several ranges, and those ranges may overlap. A row
                // inside two ranges is visited twice. The flag check below stops its quantities
                // from being negated a second time.
                CellRange[] ranges = Spr_ShijishoMeisai.ActiveSheet.GetSelections();

                foreach (CellRange range in ranges)
                {

                    // The loop covers rows Row through Row + RowCount - 1. For example, Row 3 with
                    // RowCount 2 visits rows 3 and 4.
                    for (int rowIndex = range.Row; rowIndex < range.Row + range.RowCount; rowIndex++)
                    {
                        //選択している行の【TEHAI_TORIKESHI_FLG】/【手配取消】がされていない場合のみ処理を実施
                        if ("1".Equals(Spr_ShijishoMeisai.ActiveSheet.Cells[rowIndex, meisaiColumnIndex.TEHAI_TORIKESHI_FLG].Text))
                        {
                            // Rows whose flag text is already "1" are left alone. Any other text,
                            // including blank, is treated as not cancelled and gets processed.
                            continue;
                        }

                        //画面表示【手配取消】を"1"（有効）とし、データを登録でき可能な状態とする
                        Spr_ShijishoMeisai.ActiveSheet.Cells[rowIndex, meisaiColumnIndex.TEHAI_TORIKESHI_FLG].Text = "1";


                        // 台数A
                        string suuA = Spr_ShijishoMeisai.ActiveSheet.Cells[rowIndex, meisaiColumnIndex.A].Text;
                        // Quantity A is negated only when the text is non-empty and
                        // NumberUtility.IsIntParse accepts it. Blank or other text is kept as is.
                        // For example, "5" becomes "-5".
                        if (!string.IsNullOrEmpty(suuA) && NumberUtility.IsIntParse(suuA))
                        {

                            // 台数Aをマイナス登録対象データに変更し表示域に設定
                            Spr_ShijishoMeisai.ActiveSheet.Cells[rowIndex, meisaiColumnIndex.A].Text = (int.Parse(suuA) * -1).ToString();
                        }

                        // 台数B
                        string suuB = Spr_ShijishoMeisai.ActiveSheet.Cells[rowIndex, meisaiColumnIndex.B].Text;
                        if (!string.IsNullOrEmpty(suuB) && NumberUtility.IsIntParse(suuB))
                        {

                            // 台数Bをマイナス登録対象データに変更し表示域に設定
                            Spr_ShijishoMeisai.ActiveSheet.Cells[rowIndex, meisaiColumnIndex.B].Text = (int.Parse(suuB) * -1).ToString();
                        }

                        // 台数C
                        string suuC = Spr_ShijishoMeisai.ActiveSheet.Cells[rowIndex, meisaiColumnIndex.C].Text;
                        if (!string.IsNullOrEmpty(suuC) && NumberUtility.IsIntParse(suuC))
                        {

                            // 台数Cをマイナス登録対象データに変更し表示域に設定
                            Spr_ShijishoMeisai.ActiveSheet.Cells[rowIndex, meisaiColumnIndex.C].Text = (int.Parse(suuC) * -1).ToString();
                        }

                        // 台数D
                        string suuD = Spr_ShijishoMeisai.ActiveSheet.Cells[rowIndex, meisaiColumnIndex.D].Text;
                        if (!string.IsNullOrEmpty(suuD) && NumberUtility.IsIntParse(suuD))
                        {

                            // 台数Dをマイナス登録対象データに変更し表示域に設定
                            Spr_ShijishoMeisai.ActiveSheet.Cells[rowIndex, meisaiColumnIndex.D].Text = (int.Parse(suuD) * -1).ToString();
                        }

                        //背景色再設定
                        ChangeBackColorMaisaiSpread(rowIndex);
                        // The row is recolored first and then ChangeValue recomputes it from the
                        // flag and signed quantities just written.
                        ChangeValue(rowIndex);
                    }

                }

            }
            catch (Exception ex)
            {
                // Because the handler is async void, awaiting the report here keeps the exception
                // from escaping to the UI thread.
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, Name);
            }
        }

        /// <summary>
        /// 手配取消解除：選択行を「手配取消（0）」にする
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void TehaiTorikeshiKaijo(object sender, EventArgs e)
        {
            // Mirrors TehaiTorikeshi with the opposite flag. Negating again restores each
            // quantity's sign.
            try
            {

                // Overlapping ranges are safe here as well. After the first visit a row's flag is
                // "0", so a second visit skips it.
                CellRange[] ranges = Spr_ShijishoMeisai.ActiveSheet.GetSelections();

                foreach (CellRange range in ranges)
                {

                    for (int rowIndex = range.Row; rowIndex < range.Row + range.RowCount; rowIndex++)
                    {
                        //選択している行の【TEHAI_TORIKESHI_FLG】/【手配取消】がされている場合のみ処理を実施
                        if ("0".Equals(Spr_ShijishoMeisai.ActiveSheet.Cells[rowIndex, meisaiColumnIndex.TEHAI_TORIKESHI_FLG].Text))
                        {
                            // Only text exactly "0" is skipped. A blank or any other flag value
                            // counts as cancelled, so it is set to "0" and its quantities are
                            // negated.
                            continue;
                        }

                        //画面表示【手配取消】を"0"（無効）とし、データを登録でき可能な状態とする
                        Spr_ShijishoMeisai.ActiveSheet.Cells[rowIndex, meisaiColumnIndex.TEHAI_TORIKESHI_FLG].Text = "0";


                        // 台数A
                        string suuA = Spr_ShijishoMeisai.ActiveSheet.Cells[rowIndex, meisaiColumnIndex.A].Text;
                        // For example, a cancelled "-5" becomes "5" again. Non-numeric text is
                        // left untouched.
                        if (!string.IsNullOrEmpty(suuA) && NumberUtility.IsIntParse(suuA))
                        {
                            // 確認用のためFLG「0」の場合表示域の符号を逆転する
                            Spr_ShijishoMeisai.ActiveSheet.Cells[rowIndex, meisaiColumnIndex.A].Text = (int.Parse(suuA) * -1).ToString();
                        }

                        // 台数B
                        string suuB = Spr_ShijishoMeisai.ActiveSheet.Cells[rowIndex, meisaiColumnIndex.B].Text;
                        if (!string.IsNullOrEmpty(suuB) && NumberUtility.IsIntParse(suuB))
                        {
                            // 確認用のためFLG「0」の場合表示域の符号を逆転する
                            Spr_ShijishoMeisai.ActiveSheet.Cells[rowIndex, meisaiColumnIndex.B].Text = (int.Parse(suuB) * -1).ToString();
                        }

                        // 台数C
                        string suuC = Spr_ShijishoMeisai.ActiveSheet.Cells[rowIndex, meisaiColumnIndex.C].Text;
                        if (!string.IsNullOrEmpty(suuC) && NumberUtility.IsIntParse(suuC))
                        {
                            // 確認用のためFLG「0」の場合表示域の符号を逆転する
                            Spr_ShijishoMeisai.ActiveSheet.Cells[rowIndex, meisaiColumnIndex.C].Text = (int.Parse(suuC) * -1).ToString();
                        }

                        // 台数D
                        string suuD = Spr_ShijishoMeisai.ActiveSheet.Cells[rowIndex, meisaiColumnIndex.D].Text;
                        if (!string.IsNullOrEmpty(suuD) && NumberUtility.IsIntParse(suuD))
                        {
                            // 確認用のためFLG「0」の場合表示域の符号を逆転する
                            Spr_ShijishoMeisai.ActiveSheet.Cells[rowIndex, meisaiColumnIndex.D].Text = (int.Parse(suuD) * -1).ToString();
                        }


                        //背景色再設定
                        ChangeBackColorMaisaiSpread(rowIndex);
                        // Same order as in TehaiTorikeshi: the color is reset before ChangeValue
                        // recomputes the row.
                        ChangeValue(rowIndex);

                    }
                }
            }
            catch (Exception ex)
            {
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, Name);
            }
        }

        /// <summary>
        /// 再取得処理
        /// ・明細の【図番】、【作業】項目を元に図番属性とメーカー納入仕様を再取得します。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SaiShutoku(object sender, EventArgs e)
        {
            // Errors here are shown to the user through ShowException, not sent through
            // DmsSendException.
            try
            {

                //複数明細に対して再取得を押した場合⇒複数行単位で図番属性検索をする
                if (isMultiRow(Spr_ShijishoMeisai))
                {
                    //選択範囲の図番を図番属性から取得し明細に反映
                    SetZubanZokuseiInfoList();
                }
                else
                {

                    // The single-row path works on the active row only, not on the selection. Each
                    // call below runs while this request object is open.
                    using (DmsWebRequest req = new DmsWebRequest(this))
                    {

                        int selectedIndex = Spr_ShijishoMeisai.ActiveSheet.ActiveRowIndex;

                        // Attributes are refreshed first, then maker data, and ChangeValue runs
                        // last so it sees both results.
                        SetZubanZokuseiInfo(selectedIndex);
                        SetMakerAndHacchuJouhou(selectedIndex);
                        ChangeValue(selectedIndex);

                    }
                }
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }


        /// <summary>
        /// 部品展開
        /// ・編集明細の行を１つ選択した状態で「部品展開」ボタンをクリックすることで、紐づけている部品表をもとに明細行を追加表示できます。
        /// ・選択した明細行の直下に部品表の情報（図番,作業）をもとに明細行を追加します。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TenkaiBuhin(object sender, EventArgs e)
        {
            // The expansion starts from the active row. Its record id, revision number and work
            // value identify the parts list to expand.
            try
            {

                using (DmsWebRequest req = new DmsWebRequest(this))
                {
                    int selectedIndex = Spr_ShijishoMeisai.ActiveSheet.ActiveRowIndex;

                    string recordId = Spr_ShijishoMeisai.ActiveSheet.Cells[selectedIndex, meisaiColumnIndex.RECORD_ID_MEISAI].Text;
                    string kaiteiNo = Spr_ShijishoMeisai.ActiveSheet.Cells[selectedIndex, meisaiColumnIndex.KAITEI_NO].Text;
                    string sagyo = Spr_ShijishoMeisai.ActiveSheet.Cells[selectedIndex, meisaiColumnIndex.SAGYO].Text;

                    req.WebAPI = WebAPIDefine.BUSINESS;
                    req.ProcId = (ProcDefine)BusinessDefine.GetList;
                    // The display name is taken from a language label lookup.
                    req.ProcName = DmsLanguage.GetText(LabelId.L0586);  // LabelId.L0586[部品展開情報取得]  

                    // The request's parameters are the expand-parts process type, the row's record
                    // id, the revision number, the work value and the form's DataKbn.
                    req.SetParams(ConstValueParking.ReqParams.ProcType.ToString(), ShijishoCommonFunc.PROC_TYPE.EXPAND_BUHINHYO.ToString());
                    req.SetParams(ConstValueParking.ReqParams.RecordId.ToString(), recordId);
                    req.SetParams(ConstValueParking.ReqParams.KaiteiNo.ToString(), kaiteiNo);
                    req.SetParams(ShijishoCommonFunc.REQ_SHIJI.Sagyo.ToString(), sagyo);
                    req.SetParams(ShijishoCommonFunc.REQ_SHIJI.DATA_KBN, DataKbn);

                    // Reading task.Result blocks the UI thread until the post finishes.
                    Task<bool> task = req.DoPostAsync(false);
                  
                    if (task.Result)
                    {
                        // When the server returns a message id, the message is shown and no rows
                        // are inserted.
                        if (!string.IsNullOrWhiteSpace(req.ResMessageId))
                        {
                            DMSMessageBox.ShowMessage(req.ResMessageId, req.ResMessageArgs);
                            return;
                        }

                        // Each dictionary in the list provides the drawing number and the work for
                        // one new row.
                        var tenkaiList = req.DeserializeObject<List<Dictionary<string, string>>>(ShijishoCommonFunc.REQ_SHIJI.TenkaiList.ToString());

                        // tmpIndex moves down one step per item, so the new rows keep the list's
                        // order. For example, active row 4 with two items fills rows 5 and 6.
                        int tmpIndex = selectedIndex;
                        foreach (Dictionary<string, string> dic in tenkaiList)
                        {

                            // The values below are written to tmpIndex + 1, the row directly below
                            // the current one.
                            InsertRow(tmpIndex, false);

                            Spr_ShijishoMeisai.ActiveSheet.Cells[tmpIndex + 1, meisaiColumnIndex.ZUBAN].Text = dic[ShijishoCommonFunc.REQ_SHIJI.ZUBAN.ToString()];
                            Spr_ShijishoMeisai.ActiveSheet.Cells[tmpIndex + 1, meisaiColumnIndex.SAGYO].Text = dic[ShijishoCommonFunc.REQ_SHIJI.SAGYOU.ToString()];
                            // Each expanded row starts with quantity A set to "1". B to D are left
                            // as InsertRow produced them.
                            Spr_ShijishoMeisai.ActiveSheet.Cells[tmpIndex + 1, meisaiColumnIndex.A].Text = "1";

                            // 展開情報行を図番属性検索実施
                            SetZubanZokuseiInfo(tmpIndex + 1);
                            // On these new rows ChangeValue runs between the attribute lookup and
                            // the maker lookup.
                            ChangeValue(tmpIndex + 1);

                            SetMakerAndHacchuJouhou(tmpIndex + 1);
                            tmpIndex++;

                        }

                        // This runs once, after all rows are inserted, so it sees the final row
                        // count.
                        EnableJudgeBtn_DelLastRow();

                    }
                }
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }


        /// <summary>
        /// 改訂No編集ボタン押下
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void editKaiteiNo(object sender, EventArgs e)
        {

            try
            {
                // The sheet is captured once and used for both the row scan and the writes.
                var activeSheet = Spr_ShijishoMeisai.ActiveSheet;

                //改訂No編集Pのレコードid一覧取得
                getSelectedIds();

                // getSelectedIds has just filled selectedIds with its default isDelBlank = true,
                // so the DelDupOrBlank result is passed to the dialog.
                using (var editKaiteiNoP = new G8012P_EditKaiteiNo(selectedIds))
                {

                    // The dialog is modal. KaiteiTable is read only after it closes.
                    editKaiteiNoP.ShowDialogForm(this);

                    var dt = editKaiteiNoP.KaiteiTable;
                    // If the table is null or empty, the grid is left unchanged.
                    if (dt != null && dt.Rows.Count > 0)
                    {

                        //レコードidと新改訂Noの辞書化
                        var newKaiteiNoDic = new Dictionary<string, string>();
                        foreach (DataRow dr in dt.Rows)
                        {
                            // Dictionary.Add throws on a duplicate or null record id. The
                            // exception reaches the catch and is shown, and no cells are changed.
                            newKaiteiNoDic.Add(dr[$"{TBW_RECORD.RECORD_ID}"]?.ToString(), dr["CHANGE_REVISION_NO"]?.ToString());
                        }

                        // Every grid row is scanned, not only the selected rows. Any row whose
                        // record id is in the dictionary gets the new number.
                        for (int i = 0; i < activeSheet.Rows.Count; i++)
                        {

                            //レコードidが空欄だったらスキップ
                            string tmpRecordId = fnc.GetMeisaiRecordId(i);
                            if (string.IsNullOrWhiteSpace(tmpRecordId))
                            {
                                continue;
                            }

                            //辞書に存在しなかった場合はスキップ
                            if (!newKaiteiNoDic.ContainsKey(tmpRecordId))
                            {
                                continue;
                            }

                            // The new number goes into ZOKUSEI_KAITEI_NO through fnc.SetCellText.
                            // This form writes no other column here.
                            fnc.SetCellText(activeSheet, i, meisaiColumnIndex.ZOKUSEI_KAITEI_NO, newKaiteiNoDic[tmpRecordId]);
                        }
                    }
                }

            }
            catch (Exception ex)
            { 
                ShowException(ex); 

            }
        }

        /// <summary>
        /// 編集明細のスプレッドで選択した行のレコードIDを取得
        /// </summary>
        private void getSelectedIds(bool isDelBlank = true)
        {
            //選択セルの情報を取得
            CellRange[] ranges = Spr_ShijishoMeisai.ActiveSheet.GetSelections();
            //図面属性から取得したデータを格納するテーブル
            DataTable dt = (DataTable)Spr_ShijishoMeisai.DataSource;
            // When isDelBlank is false, RemoveDuplication(..., false, false) is used instead of
            // DelDupOrBlank.
            int row;
            //レコードidを格納
            var lstRecordid = new List<string>();
            //選択行分ループ
            foreach (CellRange range in ranges)
            {
                // A one-row range reads its single row directly. The else loop gives the same
                // result for larger ranges.
                if (range.RowCount == 1)
                {
                    row = range.Row;
                    //レコードidを取得して格納
                    string recordid = fnc.GetMeisaiRecordId(row);
                    lstRecordid.Add(recordid);
                }
                else
                {
                    for (int i = 0; i < range.RowCount; i++)
                    {
                        // For example, Row 7 with RowCount 3 collects the ids of rows 7, 8 and 9.
                        row = range.Row + i;
                        //レコードidを取得して格納
                        string recordid = fnc.GetMeisaiRecordId(row);
                        lstRecordid.Add(recordid);
                    }
                }
            }

            //選択行のレコードidを格納
            selectedIds = isDelBlank? DmsCommand.DelDupOrBlank(lstRecordid.ToArray()): DmsCommand.RemoveDuplication(lstRecordid.ToArray(), false, false);
        }


        /// <summary>
        /// 編集明細のスプレッドのボタン押下イベント
        /// ・資料PDFのボタン押下時のイベントはここに実装
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void Spr_ShijishoMeisai_ButtonClicked(object sender, FarPoint.Win.Spread.EditorNotifyEventArgs e)
        {

            try
            {
                // The ZU button opens attachments only when fnc reports that the row has a file
                // and a security right for it. Otherwise the click does nothing.
                if (e.Column == meisaiColumnIndex.ZU)
                {
                    int rowIndex = e.Row;
                    string fileFlg = Spr_ShijishoMeisai.ActiveSheet.Cells[rowIndex, meisaiColumnIndex.FILE_FLG].Text;
                    string security = Spr_ShijishoMeisai.ActiveSheet.Cells[rowIndex, meisaiColumnIndex.SECURITY].Text;
                    //資料添付有、図面参照権限有
                    if (fnc.HasFile(rowIndex) && fnc.HasRecordSecurity(rowIndex))
                    {
                        string recordIdMeisai = fnc.GetMeisaiRecordId(rowIndex);
                        DmsCommand cmd = DmsCommand.GetInstance();
                        // Only this row's record id is passed, so exactly one reference is opened
                        // per click.
                        cmd.OpenRefFile(this, new string[] { recordIdMeisai });
                    }

                    // The return ends handling so the COPY_FLG_VIEW check below is not reached for
                    // this column.
                    return;
                }
                
                if (e.Column == meisaiColumnIndex.COPY_FLG_VIEW)
                {
                    // The cell text must parse as a boolean, such as "True" or "False". Other text
                    // throws a FormatException, which the catch reports.
                    bool chkVal = bool.Parse(Spr_ShijishoMeisai.ActiveSheet.Cells[e.Row, e.Column].Text);
                    // The checkbox state is mirrored into the hidden COPY_FLG column as "1" or
                    // "0".
                    fnc.SetCellText(fnc.GetMeisaiSheet(), e.Row, meisaiColumnIndex.COPY_FLG, chkVal ? "1" : "0");

                    return;
                }

            }
            catch (Exception ex)
            {
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, Name);
            }

        }
        /// <summary>
        /// 編集明細のスプレッドのエラーイベント
        /// ・セル入力規定外攻める場合このイベントで無視する。
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Spr_ShijishoMeisai_Error(object sender, FarPoint.Win.Spread.ErrorEventArgs e)
        {
            try
            {
                //入力値が不正な場合は発生したエラーを無視する
                if (e.EditError == EditError.ParseError)
                {
                    //入力文字数が不正なら警告出さず続ける
                    e.Cancel = true;
                }
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        /// 編集明細のスプレッドの値変更イベント
        /// ・図番を入力した場合は図番属性とメーカー納入仕様を再取得する。
        /// ・作業または台数を変更した場合は組図状を設定する。
        /// </summary> 
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Spr_ShijishoDetailInfo_Change(object sender, ChangeEventArgs e)
        {
            // The steps run in a fixed order: uppercase the drawing number, mark the row as
            // edited, run the lookups, highlight manual edits, refresh colors, and finally
            // ChangeValue.
            try
            {
                //図番が変化した場合セルの値を大文字に変更
                if (e.Column == meisaiColumnIndex.ZUBAN)
                {
                    //セルの値を大文字に変更
                    Spr_ShijishoMeisai.ActiveSheet.Cells[e.Row, e.Column].Text = Spr_ShijishoMeisai.ActiveSheet.Cells[e.Row, e.Column].Text.ToUpper();
                }

                //明細スプレッドの編集可能なセルを変更した時には行追加フラグを"1"にする
                if (!Spr_ShijishoMeisai.ActiveSheet.Cells[e.Row, e.Column].Locked
                && (e.Column == meisaiColumnIndex.A
                || e.Column == meisaiColumnIndex.B
                || e.Column == meisaiColumnIndex.C
                || e.Column == meisaiColumnIndex.D
                || e.Column == meisaiColumnIndex.ZUBAN
                || e.Column == meisaiColumnIndex.SAGYO
                || e.Column == meisaiColumnIndex.HINMEI
                || e.Column == meisaiColumnIndex.ZAISHITSU
                || e.Column == meisaiColumnIndex.KATASHIKI
                || e.Column == meisaiColumnIndex.BIKO))
                {
                    Spr_ShijishoMeisai.ActiveSheet.Cells[e.Row, meisaiColumnIndex.ROW_ADD_FLG].Text = "1";
                }


                //図番が変化した場合図番属性チェックを実施
                if (e.Column == meisaiColumnIndex.ZUBAN)
                {
                    // 図番より図番属性取得して明細に反映
                    SetZubanZokuseiInfo(e.Row);

                    // メーカー納入仕様、４．発注情報の項目を再取得
                    SetMakerAndHacchuJouhou(e.Row);
                }

                //作業に変更が合った場合
                if (e.Column == meisaiColumnIndex.SAGYO)
                {
                    // A work change refreshes only the maker data. The attributes stay as they
                    // were.
                    SetMakerAndHacchuJouhou(e.Row);
                }

                //台数変更時、作業が入力されていれば組図状を入れる
                if (   (e.Column == meisaiColumnIndex.A 
                    || e.Column == meisaiColumnIndex.B 
                    || e.Column == meisaiColumnIndex.C
                    || e.Column == meisaiColumnIndex.D)
                    || e.Column == meisaiColumnIndex.SAGYO)
                {
                    if (!string.IsNullOrWhiteSpace(Spr_ShijishoMeisai.ActiveSheet.Cells[e.Row, meisaiColumnIndex.SAGYO].Text))
                    {
                        // When the work value changes, SetKumizu runs after
                        // SetMakerAndHacchuJouhou.
                        SetKumizu(e.Row);
                    }
                }

                //メーカー納入仕様指定書が変化した場合背景色をAquamarine（浅い水色）に設定
                if (e.Column == meisaiColumnIndex.HINMEI)
                {
                    // The Aquamarine color marks a value edited by hand. SetMakerAndHacchuJouhou
                    // resets the background of ZAISHITSU and KATASHIKI when it rewrites them.
                    Spr_ShijishoMeisai.ActiveSheet.Cells[e.Row, meisaiColumnIndex.HINMEI].BackColor = Color.Aquamarine;
                }

                //メーカー納入仕様仕切書⇒材質 が変化した場合背景色をAquamarine（浅い水色）に設定
                if (e.Column == meisaiColumnIndex.ZAISHITSU)
                {
                    Spr_ShijishoMeisai.ActiveSheet.Cells[e.Row, meisaiColumnIndex.ZAISHITSU].BackColor = Color.Aquamarine;
                }

                //メーカー納入仕様仕切書⇒型式 が変化した場合背景色をAquamarine（浅い水色）に設定
                if (e.Column == meisaiColumnIndex.KATASHIKI)
                {
                    Spr_ShijishoMeisai.ActiveSheet.Cells[e.Row, meisaiColumnIndex.KATASHIKI].BackColor = Color.Aquamarine;
                }

                //スプレッドの背景色更新処理
                fnc.EnabledShijishoMaisaiSpread(e.Row, !Btn_Regist.Enabled);


                // ChangeValue runs last, after every lookup and color change made above.
                ChangeValue(e.Row);

            }

            catch (Exception ex)
            {
                // This handler is not async, so Wait blocks until the exception report finishes.
                DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, this.Name).Wait();
            }

        }


        /// <summary>
        /// 図番属性チェック
        /// </summary>
        /// <param name="rowIndex">対象行</param>
        /// <param name="isFileImport">ファイルインポートからの実行か</param>
        private void SetZubanZokuseiInfo(int rowIndex, bool isFileImport = false)
        {
            // This passes the call straight to fnc. isFileImport defaults to false for calls made
            // from this form's handlers.
            fnc.SetZubanZokuseiInfo(rowIndex, isFileImport);

        }


        /// <summary>
        /// 図番属性チェック(選択行ループ)
        /// </summary>
        /// <param name="isFileImport">ファイルインポート処理から呼出されたか</param>
        private void SetZubanZokuseiInfoList(bool isFileImport = false)
        {

            //選択セルの情報を取得
            CellRange[] ranges = Spr_ShijishoMeisai.ActiveSheet.GetSelections();

            //図面属性から取得したデータを格納するテーブル
            DataTable dt = (DataTable)Spr_ShijishoMeisai.DataSource;
            // The row indexes are collected as strings because DmsCommand.RemoveDuplication works
            // on string arrays.
            int row;

            //選択した行のインデックスを格納
            var indices = new List<string>();

            //選択行分ループ
            foreach (CellRange range in ranges)
            {
                for (int i = 0; i < range.RowCount; i++)
                {
                    // Overlapping ranges can add the same row more than once. The deduplication
                    // step below removes the repeats.
                    row = range.Row + i;

                    //選択行のインデックスを格納
                    indices.Add(row.ToString());
                }
            }

            //重複時を除外
            string[] uniqueIndices = DmsCommand.RemoveDuplication(indices.ToArray(), false, false);
            // All unique rows go to fnc in one batch call, and only then is each row's maker data
            // refreshed.
            fnc.SetZubanZokuseiInfoList(uniqueIndices, isFileImport);

            //図番属性再取得
            foreach (string index in uniqueIndices)
            {
                // Each index is converted back to an int. The strings come from int.ToString
                // above, so they always parse.
                int tmpindex = Convert.ToInt32(index);

                // 図番属性より、４．発注情報の項目を再取得
                SetMakerAndHacchuJouhou(tmpindex);

                // ChangeValue runs for each row after that row's maker data is set.
                ChangeValue(tmpindex);
            }


        }


        /// <summary>
        /// 図面属性より図番情報の取得
        /// </summary>
        /// <param name="kataban">図番</param>
        /// <param name="sagyo">作業</param>
        /// <param name="suuA">台数Ａ</param>
        /// <param name="suuB">台数Ｂ</param>
        /// <param name="suuC">台数Ｃ</param>
        /// <param name="suuD">台数Ｄ</param>
        /// <param name="uchisu_A_Flg">内数A情報</param>
        /// <param name="uchisu_B_Flg">内数B情報</param>
        /// <param name="uchisu_C_Flg">内数C情報</param>
        /// <param name="uchisu_D_Flg">内数D情報</param>        
        private Dictionary<string, string> SelectZokusei(string kataban, string sagyo, string suuA, string suuB, string suuC, string suuD, string uchisu_A_Flg, string uchisu_B_Flg, string uchisu_C_Flg, string uchisu_D_Flg)
        {
            // Returns the first entry of ZUBAN_ZOKUSEI_LIST. It returns null when the post fails,
            // when the server sends a message id, or when the list is empty.
            using (DmsWebRequest req = new DmsWebRequest(this))
            {

                req.WebAPI = WebAPIDefine.BUSINESS;
                req.ProcId = (ProcDefine)BusinessDefine.GetList;
                req.ProcName = DmsLanguage.GetText(LabelId.L0339);  // LabelId.L0339[図面属性]

                // The request's parameters are the GET_ZOKUSEI process type, the drawing number,
                // the work value, the four quantities, their four Uchisu flags and DataKbn.
                req.SetParams(ConstValueParking.ReqParams.ProcType.ToString(), ShijishoCommonFunc.PROC_TYPE.GET_ZOKUSEI.ToString());
                req.SetParams(ShijishoCommonFunc.REQ_SHIJI.Zuban.ToString(), kataban);
                req.SetParams(ShijishoCommonFunc.REQ_SHIJI.Sagyo.ToString(), sagyo);
                req.SetParams(ShijishoCommonFunc.REQ_SHIJI.SuuA.ToString(), suuA);
                req.SetParams(ShijishoCommonFunc.REQ_SHIJI.SuuB.ToString(), suuB);
                req.SetParams(ShijishoCommonFunc.REQ_SHIJI.SuuC.ToString(), suuC);
                req.SetParams(ShijishoCommonFunc.REQ_SHIJI.SuuD.ToString(), suuD);
                req.SetParams(ShijishoCommonFunc.REQ_SHIJI.Uchisu_A_Flg.ToString(), uchisu_A_Flg);
                req.SetParams(ShijishoCommonFunc.REQ_SHIJI.Uchisu_B_Flg.ToString(), uchisu_B_Flg);
                req.SetParams(ShijishoCommonFunc.REQ_SHIJI.Uchisu_C_Flg.ToString(), uchisu_C_Flg);
                req.SetParams(ShijishoCommonFunc.REQ_SHIJI.Uchisu_D_Flg.ToString(), uchisu_D_Flg);
                req.SetParams(ShijishoCommonFunc.REQ_SHIJI.DATA_KBN, DataKbn);

                // task.Result below blocks until this post completes.
                Task<bool> task = req.DoPostAsync();
              
                if (task.Result)
                {
                    if (!string.IsNullOrWhiteSpace(req.ResMessageId))
                    {
                        return null;
                    }

                    // 図番属性情報で返ってきたデータで表示する
                    var lstZuban = req.DeserializeObject<List<Dictionary<string, string>>>(ShijishoCommonFunc.REQ_SHIJI.ZUBAN_ZOKUSEI_LIST.ToString());

                    if (lstZuban.Count < 1)
                    {
                        return null;
                    }

                    // Any entries after the first are ignored.
                    return lstZuban[0];


                }
            }

            return null;
        }

        /// <summary>
        /// 発注情報の項目を再取得
        /// </summary>
        /// <param name="rowIndex">明細行</param>
        /// <param name="isZaishitsuKatashikiUpdate">材質と型式の更新条件</param>
        private void SetMakerAndHacchuJouhou(int rowIndex, bool isZaishitsuKatashikiUpdate = true)
        {

            //指示書情報の取得
            string shijishoNo = Lbl_ShijishoNo.Text;
            //図番取得
            string kataban = Spr_ShijishoMeisai.ActiveSheet.Cells[rowIndex, meisaiColumnIndex.ZUBAN].Text;
            // レコードidの取得
            string recordId = Spr_ShijishoMeisai.ActiveSheet.Cells[rowIndex, meisaiColumnIndex.RECORD_ID_MEISAI].Text;
            //作業取得
            string sagyo = Spr_ShijishoMeisai.ActiveSheet.Cells[rowIndex, meisaiColumnIndex.SAGYO].Text;

            // The instruction-sheet number, drawing number, record id and work value sent here are
            // all read from the current grid row.
            Dictionary<string, string> dicMaker = SelectMakerAndHacchuJouhou(shijishoNo, kataban, recordId, sagyo);

            // A null result, which comes from a server message id, leaves the row unchanged.
            if (dicMaker != null)
            {

                // When isZaishitsuKatashikiUpdate is false, neither cell is changed at all.
                if (isZaishitsuKatashikiUpdate)
                {
                    //値が空白の場合は横線展開しない為ここで判定する
                    if (!string.IsNullOrWhiteSpace(kataban))
                    {
                        // ZAISHITSU receives the MAKER_NAME value from the lookup.
                        Spr_ShijishoMeisai.ActiveSheet.Cells[rowIndex, meisaiColumnIndex.ZAISHITSU].Text = dicMaker[ShijishoCommonFunc.REQ_SHIJI.MAKER_NAME.ToString()];
                    }

                    // 反映
                    Spr_ShijishoMeisai.ActiveSheet.Cells[rowIndex, meisaiColumnIndex.ZAISHITSU].ResetBackColor();
                }

                if (isZaishitsuKatashikiUpdate)
                {
                    //値が空白の場合は横線展開しない為ここで判定する
                    if (!string.IsNullOrWhiteSpace(kataban))
                    {
                        // KATASHIKI receives the MODEL_NUMBER value from the lookup.
                        Spr_ShijishoMeisai.ActiveSheet.Cells[rowIndex, meisaiColumnIndex.KATASHIKI].Text = dicMaker[ShijishoCommonFunc.REQ_SHIJI.MODEL_NUMBER.ToString()];
                    }

                    // 反映
                    Spr_ShijishoMeisai.ActiveSheet.Cells[rowIndex, meisaiColumnIndex.KATASHIKI].ResetBackColor();
                }
            }

        }

        /// <summary>
        /// メーカー納入仕様の項目を再取得
        /// </summary>
        /// <param name="shijishoNo">指示書No</param>
        /// <param name="kataban">図番</param>
        /// <param name="recordId">レコードid</param>
        /// <param name="sagyo">作業</param>
        private Dictionary<string, string> SelectMakerAndHacchuJouhou(string shijishoNo, string kataban, string recordId, string sagyo)
        {
            // The method has four outcomes. It returns null on a server message id. It returns
            // both keys filled from the first list entry, or both keys set to empty strings when
            // the list is null or empty. It returns this empty dictionary when the post fails.
            Dictionary<string, string> retDictionary = new Dictionary<string, string>();

            using (DmsWebRequest req = new DmsWebRequest(this))
            {

                req.WebAPI = WebAPIDefine.BUSINESS;
                req.ProcId = (ProcDefine)BusinessDefine.GetList;
                req.ProcName = DmsLanguage.GetText(LabelId.L0434);  // LabelId.L0434[納入仕様指示名]

                // The request's parameters are the GET_MAKER process type, the instruction-sheet
                // number, the drawing number, the record id, the work value and DataKbn.
                req.SetParams(ConstValueParking.ReqParams.ProcType.ToString(), ShijishoCommonFunc.PROC_TYPE.GET_MAKER.ToString());
                req.SetParams(ShijishoCommonFunc.REQ_SHIJI.ShijishoNo.ToString(), shijishoNo);
                req.SetParams(ShijishoCommonFunc.REQ_SHIJI.Zuban.ToString(), kataban);
                req.SetParams(ConstValueParking.ReqParams.RecordId.ToString(), recordId);
                req.SetParams(ShijishoCommonFunc.REQ_SHIJI.Sagyo.ToString(), sagyo);
                req.SetParams(ShijishoCommonFunc.REQ_SHIJI.DATA_KBN, DataKbn);

                Task<bool> task = req.DoPostAsync();

                // task.Result blocks until the post finishes.
                if (task.Result) {
                    if (!string.IsNullOrWhiteSpace(req.ResMessageId))
                    {
                        return null;
                    }

                    // 更新情報で返ってきたデータで表示する
                    var list = req.DeserializeObject<List<Dictionary<string, string>>>(ShijishoCommonFunc.REQ_SHIJI.MakerList.ToString());

                    // Only the first entry is used. Any later makers in the list are ignored.
                    if (list != null && list.Count > 0) {

                        retDictionary.Add(ShijishoCommonFunc.REQ_SHIJI.MAKER_NAME.ToString(), list[0][ShijishoCommonFunc.REQ_SHIJI.MAKER_NAME.ToString()]);
                        retDictionary.Add(ShijishoCommonFunc.REQ_SHIJI.MODEL_NUMBER.ToString(), list[0][ShijishoCommonFunc.REQ_SHIJI.MODEL_NUMBER.ToString()]);

                    } else {
                        // Empty strings let the caller overwrite ZAISHITSU and KATASHIKI with
                        // blanks when the server finds no maker.
                        retDictionary.Add(ShijishoCommonFunc.REQ_SHIJI.MAKER_NAME.ToString(), string.Empty);
                        retDictionary.Add(ShijishoCommonFunc.REQ_SHIJI.MODEL_NUMBER.ToString(), string.Empty);
                    }
                }
            }

            return retDictionary;

        }

    }
}
