/*
 * Button handlers for the directive-slip form: issuing a new number, calling up an existing slip,
 * importing arrangement-request data, previewing as PDF and temporary saving. Numbering posts to
 * the server and, on a clean response, fills the header, binds a fresh detail grid and sets the
 * mode flags that later saves rely on. Importing runs a selection dialog, then ImportSiyo, which
 * may post twice after a warning is accepted and rewrites the returned detail rows before binding
 * them. Preview either opens a stored file for display-only modes or saves first through
 * DoSaveProcess and downloads a generated PDF. All of them share form state such as
 * recordIdShijishoHeader, kaiteiNo, isUpdated, isPreview and DataKbn.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DrawingManagement;
using DrawingManagementCommon;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.Data;
using DrawingManagementCommon.Error;
using DrawingManagementCommon.Files;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Lang;
using DrawingManagementCommon.Trans;
using DrawingManagementCommon.Utility;
using DrawingManagementCommon.Validation;
using DrawingManagementParking.Const;
using DrawingManagementParking.Common;
using FarPoint.Win;
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;
using FarPoint.Win.Spread.Model;
using Stec.Common;
using static DrawingManagementParking.Const.ConstValueParking;
using static DrawingManagementParking.Const.ConstValueParking.ReqParams;

namespace DrawingManagementParking.Window
{
    /// <summary>
    /// 指図票発行 C#版
    /// 画面ID：GP0002
    /// </summary>
    public partial class GP0002A_Shijisho : DmsBaseForm
    {
        #region コントロールイベント
        /// <summary>採番ボタン（Btn_saiban）クリック時処理 </summary>
        private async void Btn_Saiban_Click(object sender, EventArgs e)
        {
            try
            {
                // Error colouring from an earlier attempt is cleared before ValidateSaiban runs.
                // ValidateSaiban returns nothing, so the request below is skipped only if it
                // throws, which lands in the catch.
                Validator.ResetErrorColor(this);
                ValidateSaiban();
                // 通信処理
                using (DmsWebRequest req = new DmsWebRequest(this))
                {
                    // The request goes to ShiijiShoAPI with the connection-and-authority
                    // procedure, and ProcType SAIBAN tells the server to issue a number.
                    req.WebAPI = WebAPIDefine.ShiijiShoAPI;
                    req.ProcId = ProcDefine.P_CheckConnectionAndUserAuthority;
                    req.ProcName = DmsLanguage.GetText(LabelId.LABEL_457);
                    req.SetParams(ReqParams.ProcType.ToString(), ShijishoCommonFunc.PROC_TYPE.SAIBAN.ToString());
                    // SelectedValue is cast to string, so a null selection sends null and a
                    // non-string value throws InvalidCastException into the catch.
                    req.SetParams(ShijishoCommonFunc.REQ_SHIJI.SeihinKbnId.ToString(), (string)Cmb_SeihinKbn.SelectedValue);
                    req.SetParams(ShijishoCommonFunc.REQ_SHIJI.SeihinKbnName.ToString(), Cmb_SeihinKbn.Text);
                    req.SetParams(ShijishoCommonFunc.REQ_SHIJI.BunshoShuruiId.ToString(), (string)Cmb_Bunsho.SelectedValue);
                    req.SetParams(ShijishoCommonFunc.REQ_SHIJI.BunshoShuruiName.ToString(), Cmb_Bunsho.Text);
                    req.SetParams(ShijishoCommonFunc.REQ_SHIJI.Sakuban.ToString(), Txt_Sakuban.Text);
                    req.SetParams(ShijishoCommonFunc.REQ_SHIJI.Magoban.ToString(), Txt_Magoban.Text);
                    // データ区分(存在しない時エラーと伝票ＮＯが空なら作成する)
                    req.SetParams(ShijishoCommonFunc.REQ_SHIJI.DATA_KBN, DataKbn);
                    // The handler blocks on .Result until the post completes, so the remaining
                    // steps run with the response already in req.
                    bool res = req.DoPostAsync(true, "").Result;
                    if (res)
                    {
                        // Any non-blank message ID ends the handler before any form state changes,
                        // so the form is only updated on a response without a message.
                        if (!string.IsNullOrWhiteSpace(req.ResMessageId))
                        {
                            return;
                        }
                        // 通信成功
                        isUpdated = true;
                        // データを取得できました。 と表示
                        DMSMessageBox.ShowMessage("I0001", req.ProcName);
                        // 修正時の比較用として追加
                        // JSONをDictionaryに変換
                        Dictionary<string, string> sakuban = req.DeserializeObject<Dictionary<string, string>>(ShijishoCommonFunc.REQ_SHIJI.Sakuban.ToString());
                        // Both values come from the dictionary held under the Sakuban key; a
                        // missing KATASHIKI or NONYU_SAKI key throws KeyNotFoundException after
                        // isUpdated is already set.
                        Txt_Katashiki.Text = sakuban[ShijishoCommonFunc.REQ_SHIJI.KATASHIKI.ToString()];
                        Txt_Nonyusaki.Text = sakuban[ShijishoCommonFunc.REQ_SHIJI.NONYU_SAKI.ToString()];
                        // The header record ID and revision "1" set here are the state later read
                        // by the preview (kaiteiNo must parse as an int), by ImportSiyo (each
                        // row's RECORD_ID) and by the attached-files control.
                        recordIdShijishoHeader = req.ResJson[RecordId.ToString()].ToString();
                        kaiteiNo = "1";
                        Lbl_ShijishoNo.Text = req.ResJson[ShijishoCommonFunc.REQ_SHIJI.ShijishoNo.ToString()].ToString();
                        // 画面表示
                        Con_AddedFiles.DispRecordId(recordIdShijishoHeader);
                        Con_AddedFiles.DispKaiteiNo(kaiteiNo);
                        Con_AddedFiles.DispEditable(true);
                        // CheckoutのSecurityKeyを取得している途中で取得できているコントロールがあるので、その時点で再度レコードIDを取得するメソッドを呼び出し
                        Con_AddedFiles.SetRecordId();
                        Txt_HakkoName.Text = UserInfo.GetInstance().UserName;
                        // 採番・明細行追加ボタン押下後のみダイアログを表示するためのフラグ
                        isSaiban = true;
                        // isCheckOut is held as the string "1", not a bool.
                        isCheckOut = "1";
                        // 明細テーブルデータ作成
                        DataTable meisaiTable = new DataTable(){ };
                        // テーブル明細に予備項目と行数を補充する。
                        ComplementMeisaiTable(meisaiTable);
                        // テーブル明細に空行を追加する。
                        AddEmptyRowMeisaiTable(meisaiTable);
                        // The grid is bound to whatever SetKouban returns, then the mode and
                        // enabled states are recomputed for the new slip.
                        Spr_ShijishoMeisai.DataSource = fnc.SetKouban(meisaiTable);
                        SetGamenMode();
                        SetEnabledGamen();
                    }
                }
            }
            catch (Exception ex)
            {
                // The handler is async void, so this awaited report is the only place a failure is
                // observed; it sends the exception with the user ID and form name.
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, this.Name);
            }
        }

        /// <summary>指図票番号呼出ボタンクリック時処理 </summary>
        private async void Btn_ShijishoNoYobidashi_Click(object sender, EventArgs e)
        {
            try
            {
                Validator.ResetErrorColor(this);
                // StatusMessage is cleared after validation, so a validation exception leaves the
                // previous status showing.
                ValidateShijishoYobidashi();
                StatusMessage = "";
                // Loading is delegated to SearchLoadUpd with the typed slip number as entered.
                SearchLoadUpd(Txt_ShijishoNoYobidashi.Text);
            }
            catch (Exception ex)
            {
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, this.Name);
            }
        }

        /// <summary>手配依頼取込ボタンクリック時処理 </summary>
        private async void Btn_TehaiIraiImport_Click(object sender, EventArgs e)
        {
            try
            {
                // GamenId is set through the initializer before ShowDialog, and the dialog is
                // disposed when the using block ends.
                using (GP0002_RicchuDialog frm = new GP0002_RicchuDialog()
                {
                    // 立注一覧_TILIST_画面ID
                    GamenId = DmsCommonConstValue.FormId.GP0002_Ricchu_Dialog
                })
                {
                    frm.ShowDialog();
                    // Nothing happens unless a sakuban was chosen in the dialog; closing it
                    // without a choice leaves the form untouched.
                    if (frm.IsSelectedSakuban())
                    {
                        // The wait cursor is set both for the current cursor and application-wide;
                        // the finally below restores both, even when the user declines the
                        // overwrite question.
                        Cursor.Current = Cursors.WaitCursor;
                        Application.UseWaitCursor = true;

                        string sakuban = frm.getSakuban();
                        string iraitanto = frm.getTehaiiraiTanto();
                        string iraitantocode = frm.getTehaiiraiTantoCode();
                        string iraiday = frm.getTehaiiraiday();
                        string eigyoushocode = frm.getEigyoshocode();
                        string uriagetuki = frm.getUriagetuki();
                        string bkname = frm.getBkname();
                        string seqno = frm.getSQNO();
                        string tistatus = frm.getTistatus();
                        try
                        {
                            // If the grid already holds detail records, only a Yes answer to
                            // QS0004 lets the import replace them; any other answer returns at
                            // once.
                            if (fnc.HasMeisaiRecord())
                            {
                                if (DialogResult.Yes != DMSMessageBox.ShowMessage("QS0004"))
                                {
                                    return;
                                }
                            }
                            // The first call always passes "0" as the warning flag; ImportSiyo
                            // repeats the call itself with "1" when the server warning is
                            // accepted.
                            ImportSiyo("0", sakuban, iraitanto, iraitantocode, iraiday, eigyoushocode, uriagetuki, bkname, seqno, tistatus);
                        }
                        catch (Exception ex)
                        {
                            await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, this.Name);
                        }
                        finally
                        {
                            Cursor.Current = Cursors.Default;
                            Application.UseWaitCursor = false;
                        }
                    }
                }

            }
            catch(Exception ex)
            {
                // Failures outside the inner try, such as in dialog creation or the getters, are
                // shown with ShowException rather than sent.
                ShowException(ex);
            }
        }

        /// <summary>
        /// Posts the arrangement data selected in the dialog, then branches on the response message
        /// ID: QS0001 asks, and on Yes repeats the whole call with warningOKFlg "1"; E0042 is shown
        /// with two joined labels; any other non-blank ID except QP0001 and QP0003 is shown and
        /// stops the import. QP0001 and QP0003 are asked only after the detail table is
        /// deserialized, and a No answer discards it. Each accepted QS0001 adds one nested call.
        /// </summary>
        public void ImportSiyo(string warningOKFlg, string sakuban , string iraitanto, string iraitantocode, string iraiday,
            string eigyoshocode, string uriagetuki, string bkname,string seqno, string tistatus)
        {
            // 通信処理
            using (DmsWebRequest req = new DmsWebRequest(this))
            {
                // 通信処理CS07：製番単独指示票に取込
                req.WebAPI = WebAPIDefine.ShiijiShoAPI;
                req.ProcId = ProcDefine.P_GetSeiban;
                req.ProcName = DmsLanguage.GetText(LabelId.LABEL_516);
                req.SetParams(ReqParams.ProcType.ToString(), ShijishoCommonFunc.PROC_TYPE.SIYO_IMPORT.ToString());
                req.SetParams(ShijishoCommonFunc.REQ_SHIJI.ShijishoNo.ToString(), Lbl_ShijishoNo.Text);
                req.SetParams(ShijishoCommonFunc.REQ_SHIJI.Sakuban.ToString(), sakuban);
                req.SetParams(ShijishoCommonFunc.REQ_SHIJI.Magoban.ToString(), Txt_Magoban.Text);
                req.SetParams(ShijishoCommonFunc.REQ_SHIJI.IraiTanto.ToString(), iraitanto);
                req.SetParams(ShijishoCommonFunc.REQ_SHIJI.IraiTantoCode.ToString(), iraitantocode);
                // iraiday is parsed with the current culture and sent as yyyyMMdd; a value that
                // cannot be parsed throws FormatException to the caller before anything is posted.
                req.SetParams(ShijishoCommonFunc.REQ_SHIJI.IraiDate.ToString(), DateTime.Parse(iraiday).ToString("yyyyMMdd"));
                req.SetParams(ShijishoCommonFunc.REQ_SHIJI.EigyoshoCode.ToString(), eigyoshocode);
                req.SetParams(ShijishoCommonFunc.REQ_SHIJI.UriageTuki.ToString(), uriagetuki);
                req.SetParams(ShijishoCommonFunc.REQ_SHIJI.BkName.ToString(), bkname);
                req.SetParams(ShijishoCommonFunc.REQ_SHIJI.SeqNo.ToString(), seqno);
                req.SetParams(ShijishoCommonFunc.REQ_SHIJI.Status.ToString(), tistatus);
                req.SetParams(ShijishoCommonFunc.REQ_SHIJI.WarningOKFlg.ToString(), warningOKFlg);
                req.SetParams(ShijishoCommonFunc.REQ_SHIJI.DATA_KBN, DataKbn);
                bool res = req.DoPostAsync(false, "").Result;

                if (res)
                {
                    if (req.ResMessageId.Equals("QS0001"))
                    {
                        if (DialogResult.Yes == DMSMessageBox.ShowMessage(req.ResMessageId, req.ResMessageArgs))
                        {
                            ImportSiyo("1", sakuban, iraitanto, iraitantocode, iraiday, eigyoshocode, uriagetuki, bkname, seqno, tistatus);
                        }
                        return;
                    }
                    else if (req.ResMessageId.Equals("E0042"))
                    {
                        string message = DmsLanguage.GetText(LabelId.LABEL_514) + "、" + DmsLanguage.GetText(LabelId.LABEL_515);
                        DMSMessageBox.ShowMessage(req.ResMessageId, message);
                        return;
                    }
                    // メッセージデータセットがある場合メッセージを表示する
                    else if (!string.IsNullOrWhiteSpace(req.ResMessageId)
                     && !req.ResMessageId.Equals("QP0001")
                     && !req.ResMessageId.Equals("QP0003"))
                    {
                        DMSMessageBox.ShowMessage(req.ResMessageId, req.ResMessageArgs);
                        return;
                    }

                    // Deserialization happens before the QP confirmation; if it yields null, the
                    // grid is left as it was but the success message still shows.
                    DataTable MeisaiData = req.DeserializeObject<DataTable>(ShijishoCommonFunc.REQ_SHIJI.OrderMeisai.ToString());
                    if (req.ResMessageId.Equals("QP0001")
                    || req.ResMessageId.Equals("QP0003"))
                    {
                        if (DialogResult.Yes != DMSMessageBox.ShowMessage(req.ResMessageId, req.ResMessageArgs))
                        {
                            return;
                        }
                    }
                    if (MeisaiData != null)
                    {
                        // テーブル明細に予備項目と行数を補充する。
                        ComplementMeisaiTable(MeisaiData);
                        // 明細データ再セット処理
                        for (int i = 0; i < MeisaiData.Rows.Count; i++)
                        {
                            // Each returned row is tied to the current header, numbered from 1 and
                            // marked as an added, undeleted, uncancelled row without fetched
                            // drawing info. SORT_NO_GAMEN is i + 100000, so the first row sorts as
                            // 100000 and the third as 100002.
                            DataRow row = MeisaiData.Rows[i];
                            // 指図票ヘッダ.RECORD_ID
                            row[TBW_SHIJISHO_MEISAI.RECORD_ID.ToString()] = recordIdShijishoHeader;
                            // 指図票明細.明細NO
                            row[TBW_SHIJISHO_MEISAI.MEISAI_NO.ToString()] = (i + 1).ToString();
                            // 行削除フラグ
                            row[TBW_SHIJISHO_MEISAI.ROW_DEL_FLG.ToString()] = "0";
                            // 行追加フラグ
                            row[TBW_SHIJISHO_MEISAI.ROW_ADD_FLG.ToString()] = "1";
                            // 行追加フラグ画面表示用
                            row[ShijishoCommonFunc.SHIJISHO_MEISAI.ROW_ADD_FLG_VIEW.ToString()] = ShijishoCommonFunc.ROW_ADD_VIEW_STRING;
                            // 手配取消フラグ
                            row[TBW_SHIJISHO_MEISAI.TEHAI_TORIKESHI_FLG.ToString()] = "0";
                            // 画面に表示している順番
                            row[ShijishoCommonFunc.SHIJISHO_MEISAI.SORT_NO_GAMEN.ToString()] = i + 100000;
                            //図番情報取得フラグ
                            row[ShijishoCommonFunc.SHIJISHO_MEISAI.ZUBAN_INFO_GET_FLG.ToString()] = "0";
                            // Only ZUBAN values longer than 7 characters are examined, and only
                            // those exactly 8 long whose first and eighth characters pass
                            // IsAlphabet are split. "ABC123-D" has '-' at index 6 and becomes
                            // ZUBAN "ABC123" with SAGYO "D"; "ABC1234D" becomes ZUBAN "ABC1234"
                            // with SAGYO "D".
                            if (!"".Equals(row["ZUBAN"].ToString()) && row["ZUBAN"].ToString().Length > 7)
                            {
                                var f = row["ZUBAN"].ToString().Substring(0, 1);
                                var l = row["ZUBAN"].ToString().Substring(7, 1);
                                char firstCh = f[0];
                                char lastCh = l[0];


                                // 8桁で先頭と末尾が英字の場合、末尾の1文字を作業内容として分ける
                                if (row["ZUBAN"].ToString().Length == 8 && IsAlphabet(firstCh) && IsAlphabet(lastCh))
                                {
                                    if ("-".Equals(row["ZUBAN"].ToString().Substring(6, 1)))
                                    {
                                        row["SAGYO"] = row["ZUBAN"].ToString().Substring(7, 1);
                                        row["ZUBAN"] = row["ZUBAN"].ToString().Substring(0, 6);
                                    }
                                    else
                                    {
                                        row["SAGYO"] = row["ZUBAN"].ToString().Substring(7, 1);
                                        row["ZUBAN"] = row["ZUBAN"].ToString().Substring(0, 7);
                                    }

                                }
                            }

                            // Rows flagged by uchisu_flg "1" show quantity A in parentheses, so
                            // "5" becomes "(5)".
                            if (row["uchisu_flg"].ToString().Equals("1"))
                            {
                                row["A"] = "(" + row["A"].ToString() + ")";
                            }
                        }

                        // 指示書明細
                        Spr_ShijishoMeisai.DataSource = fnc.SetKouban(MeisaiData);
                        // The arrangement sequence number is recorded only when detail data came
                        // back.
                        Txt_Tehaiseqno.Text = seqno;
                    }

                    DMSMessageBox.ShowMessage("I0001", req.ProcName);

                    // After binding, the grid's editable state, current values, row colours and
                    // the add and delete row buttons are all refreshed so they reflect the
                    // imported rows.
                    EnabledShijishoMaisaiSpread(false);
                    /** changeValue()メソッド呼び出し
                     * 動的や明細追加などで行が増えたときなど現在値としてセットしてあげる必要があるから呼びたしておく（Gp0002_furikomisaki InnerDoubleClickイベント参照）
                     * 他に採番や印刷後チェックアウトなどの現在値を求めているところでも呼び出しておく
                    */
                    ChangeValue();

                    ChangeBackColorMaisaiSpread();

                    // 行追加ボタン、行削除ボタンの動作を変える処理
                    EnableJudgeBtn_DelLastRow();
                }
            }
        }

        /// <summary>
        /// Compares by char code against the range 'A' through 'z' inclusive; ImportSiyo uses it on
        /// the first and eighth characters of ZUBAN.
        /// </summary>
        public static bool IsAlphabet(char c)
        {
            return ('A' <= c && c <= 'z');
        }



        /// <summary>PDFプレビューボタン (Btn_PreviewPDF) クリック時処理 </summary>
        private async void Btn_PreviewPDF_Click(object sender, EventArgs e)
        {
            try
            {
                // In the modes listed in dispPreviewDlList, the stored file for this record and
                // revision is opened instead of generating a PDF; a kaiteiNo that is not an
                // integer silently ends the click.
                if (fnc.dispPreviewDlList.Contains(gamenMode))
                {
                    // 喚起ボタンから起動したときは、(検図訂正一覧GP0010、検図指摘一覧GP0012、過去照会GP0011)データベースから取得するApiだからPreviewを開く
                    int intKaiteiNo;
                    if (int.TryParse(kaiteiNo, out _))
                    {
                        intKaiteiNo = Convert.ToInt32(kaiteiNo);
                    }
                    else
                    {
                        return;
                    }
                    DmsRecordFile pdffile = new DmsRecordFile();
                    pdffile.RECORD_ID = recordIdShijishoHeader;
                    pdffile.KAITEI_NO = intKaiteiNo;
                    pdffile.RECORD_NAME = Lbl_ShijishoNo.Text;
                    ((Common.DmsCommandParking)DrawingManagement.Common.DmsCommand.GetInstance()).OpenDisplayableRefFile(this, pdffile, false);
                    return;
                }
                // 一時的ファイル名称作成
                string fileName = "Preview_" + DateTime.Now.ToString("yyyyMMdd_HHmmss") + ".pdf";

                // ファイルのパス
                string filePath = Path.Combine(fnc.GetPdfConvertFolder(), fileName);

                Validator.ResetErrorColor(this);


                // プレビュー前に保存処理を行う
                if (!DoSaveProcess(ShijishoCommonFunc.SAVE_TYPE.PREVIEW, false))
                {
                    return;
                }

                using (DmsWebRequest req = new DmsWebRequest(this))
                {
                    req.WebAPI = WebAPIDefine.ShijishoCommonAPI;
                    req.ProcId = ProcDefine.P_ShijishoConvertToPdf;
                    req.ProcName = DmsLanguage.GetText(LabelId.LABEL_537);


                    // 指図票ヘッダ情報
                    Dictionary<string, string> shijishoHeader = GetHeaderData();

                    // 指図票明細情報
                    ((DataTable)Spr_ShijishoMeisai.DataSource).AcceptChanges();
                    //明細「画面に表示している順番[SORT_NO_GAMEN]」で全て取得（削除行も含む）
                    DataRow[] dataRows = ((DataTable)Spr_ShijishoMeisai.DataSource).Select("1=1", ShijishoCommonFunc.SHIJISHO_MEISAI.SORT_NO_GAMEN.ToString());
                    // MEISAI_NO is renumbered 1..n in display order on the bound rows themselves.
                    // CopyToDataTable then makes a separate table, so the later column resets and
                    // quantity edits do not touch the grid; an empty row array makes
                    // CopyToDataTable throw into the catch.
                    int meisaiNo = 1;
                    // 画面の順番で明細NOを振り直す
                    foreach (DataRow dr in dataRows)
                    {
                        dr[TBW_SHIJISHO_MEISAI.MEISAI_NO.ToString()] = meisaiNo.ToString();
                        meisaiNo++;
                    }
                    DataTable shijishoMeisai = dataRows.CopyToDataTable();
                    resetNonUsingColumnData(shijishoMeisai);

                    //編集　表示にのみ(括弧）付けるために　Prevew 前に付けるように
                    editUchisu(shijishoMeisai);

                    // The conversion folder is created if it is missing, because DoDownload writes
                    // into it.
                    if (!Directory.Exists(Path.GetDirectoryName(filePath)))
                    {
                        Directory.CreateDirectory(Path.GetDirectoryName(filePath));
                    }
                    req.SetParams(ShijishoCommonFunc.REQ_SHIJI.ShijishoHeader, shijishoHeader);
                    req.SetParams(ShijishoCommonFunc.REQ_SHIJI.ShijishoMeisai, shijishoMeisai);
                    req.SetParams(ShijishoCommonFunc.REQ_SHIJI.DATA_KBN, DataKbn);
                    // プレビューで添付ファイルの処理付け足し
                    req.SetParams(ShijishoCommonFunc.REQ_SHIJI.ShijishoAddedFiles, Con_AddedFiles.AllRows);
                    // The server's response is written to filePath; a true result only means the
                    // transfer succeeded, so the message ID is still checked below.
                    bool res = req.DoDownload(Path.GetDirectoryName(filePath), Path.GetFileName(filePath), true, false).Result;
                    if (res)
                    {
                        if (!string.IsNullOrWhiteSpace(req.ResMessageId))
                        {
                            DMSMessageBox.ShowMessage(req.ResMessageId, req.ResMessageArgs);
                            return;
                        }
                        // PDFを開く
                        isPreview = true;
                        // The downloaded PDF is passed by path to Process.Start to be opened.
                        System.Diagnostics.Process p = System.Diagnostics.Process.Start(filePath);
                    }
                }
            }
            catch (Exception ex)
            {
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, this.Name);
            }

        }

        /// <summary>
        /// 「一時保存」ボタン(Btn_TempSave)クリック時処理
        /// </summary>
        private async void Btn_TempSave_Click(object sender, EventArgs e)
        {
            try
            {
                // 一時保存処理
                DoSaveProcess(ShijishoCommonFunc.SAVE_TYPE.TEMP_SAVE, true);

            }
            catch (Exception ex)
            {
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, this.Name);
            }
        }
        #endregion
    }
}
