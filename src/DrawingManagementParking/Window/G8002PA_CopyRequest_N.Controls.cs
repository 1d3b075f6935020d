/*
 * Drives a copy-request window: it sets up the right-click menu and the initial state of the text
 * boxes and header codes, paints the two layout panels, and routes each button click to its
 * handler. The handlers share the form's `header` model, the `meisai` row list, the `Spr_Detail`
 * sheet with its `colIdxList` column map, and the `fnc` helper. Output to machine 1 or 2 and
 * registration both take the indented rows out of `meisai` first and put them back in a `finally`
 * block. That way a failed check, a "No" answer or an exception still leaves the rows as they
 * were. Registration and template save/delete post to the same web API with different process
 * types, and the form closes only after a successful registration.
 */
using DrawingManagementCommon;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.Data;
using DrawingManagementCommon.Files;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Lang;
using Stec.Common.Exception;
using DrawingManagementCommon.Lock;
using DrawingManagementCommon.Trans;
using DrawingManagementCommon.Utility;
using DrawingManagementCommon.Validation;
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;
using Newtonsoft.Json;
using NPOI.HSSF.Util;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using NPOI.XSSF.UserModel;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using static DrawingManagementParking.Common.CopyRequestCommonFunc;
using DrawingManagementParking.Data;
using SystemVariable = DrawingManagementCommon.Data.SystemVariable;
using DrawingManagementParking.Common;
using System.Threading.Tasks;

namespace DrawingManagementParking.Window
{
    /// <summary>
    /// G8002PA_CopyRequest(N)
    /// </summary>
    public partial class G8002PA_CopyRequest_N : DmsBaseForm
    {
        /// <summary>
        /// 右クリックメニュー初期化
        /// </summary>
        private void initContext()
        {
            // A new menu is built on each call, so calling this twice would attach the handlers
            // again to a second menu.
            this.context = new ContextMenuStrip();
            //行挿入
            this.context.Items.Add(DmsLanguage.GetText(LabelId.Lbl_Inssert), null, this.menuAdd_Click);
            //行削除
            this.context.Items.Add(DmsLanguage.GetText(LabelId.Lbl_RowDelete), null, this.menuDelete_Click);
            // 展開
            itemTenkai.LabelTypeId = LabelId.Lbl_Ten;
            (itemTenkai as ToolStripDropDownItem).DropDownItems.Add(DmsLanguage.GetText(LabelId.Lbl_ShijishoDenzu), null, this.menuTenkaiShiji_Click);
            (itemTenkai as ToolStripDropDownItem).DropDownItems.Add(DmsLanguage.GetText(LabelId.Lbl_BuhinDenzu), null, this.menuTenkaiBuhin_Click);
            (itemTenkai as ToolStripDropDownItem).DropDownItems.Add(DmsLanguage.GetText(LabelId.Lbl_BuhinAllDenzu), null, this.menuTenkaiBuhinAll_Click);
            (itemTenkai as ToolStripDropDownItem).DropDownOpening += new EventHandler(contextTenkaiOpening);
            // The expand submenu has three entries, and `contextTenkaiOpening` runs each time that
            // submenu opens, not only once when it is built.
            this.context.Items.Add(itemTenkai);
            // 並替
            itemSort.LabelTypeId = LabelId.Lbl_Sortchange;
            (itemSort as ToolStripDropDownItem).DropDownItems.Add(DmsLanguage.GetText(LabelId.Lbl_Buhyo), null, this.menuSortBuhyo_Click);
            (itemSort as ToolStripDropDownItem).DropDownItems.Add(DmsLanguage.GetText(LabelId.Lbl_DocumentType), null, this.menuSortDocumentType_Click);
            // The sort submenu is built and added to the menu but starts hidden, so it shows only
            // if other code sets `Visible` to true.
            itemSort.Visible = false;
            this.context.Items.Add(itemSort);

            // 右クリック表示イベント
            this.context.Opening += new System.ComponentModel.CancelEventHandler(contextOpening);

            // For this user type both submenus stay in the menu but are disabled, while row insert
            // and delete stay usable.
            if (isGenzukoUser)
            {
                // 「展開」「並替」非活性化
                itemTenkai.Enabled = false;
                itemSort.Enabled = false;
            }
        }

        /// <summary>
        /// テキストボックス初期化
        /// </summary>
        private void initTextBox()
        {
            // 入力桁数を設定
            this.Txt_Tel.MaxLength = 80;
            // `MaxLength` only limits what the user can type into each box. `registTmplate` checks
            // the phone, mount-colour and remarks lengths again with `Validator` using the same
            // limits (80, 10 and 1024).
            this.Txt_Sakuban.MaxLength = 10;
            this.Txt_HutanCode.MaxLength = 3;
            this.Txt_DaishiColor.MaxLength = 10;
            this.Txt_FeeEtc.MaxLength = 5;
            this.Txt_Bikou.MaxLength = 1024;

            // The four copy-count boxes accept at most three characters, so a typed count can be
            // at most 999.
            this.Txt_BusuAll.MaxLength = 3;
            this.Txt_BusuShijisho.MaxLength = 3;
            this.Txt_BusuBuhinhyoAndShijisho.MaxLength = 3;
            this.Txt_PrintBusu.MaxLength = 3;
        }

        /// <summary>
        /// チェックボックス初期設定
        /// </summary>
        private void initChkbox()
        {
            //初期化
            this.header.ORI_KBN = "2";
            // These initial codes are written into the `header` model, not into controls, so the
            // header holds them until other code replaces them.
            this.header.SHIAGE_HODOME = "1";
            this.header.SHIAGE_ANAAKE = "1";
            this.header.DAISHI = "0";
            this.header.HYOJYUNZU = "1";
            this.header.SAME_ZUMEN_OUTPUT = "0";
            this.header.IN_HIDUKE = "1";
            this.header.SIZE_A1 = "2";
            this.header.SIZE_A2 = "3";
            this.header.SIZE_A3 = "3";
            this.header.SIZE_A4 = "4";
        }

        /// <summary>
        /// テキストボックス初期化
        /// </summary>
        private void initControlStatus()
        {
            // Every count and total box starts disabled, so none of them can be edited until other
            // code enables it again.
            this.Txt_DaishiColor.Enabled = false;
            this.Txt_BusuAll_A1.Enabled = false;
            this.Txt_BusuAll_A2.Enabled = false;
            this.Txt_BusuAll_A3.Enabled = false;
            this.Txt_BusuAll_A4.Enabled = false;
            this.Txt_BusuShijisho_A1.Enabled = false;
            this.Txt_BusuShijisho_A2.Enabled = false;
            this.Txt_BusuShijisho_A3.Enabled = false;
            this.Txt_BusuShijisho_A4.Enabled = false;
            this.Txt_BusuBuhinhyoAndShijisho_A1.Enabled = false;
            this.Txt_BusuBuhinhyoAndShijisho_A2.Enabled = false;
            this.Txt_BusuBuhinhyoAndShijisho_A3.Enabled = false;
            this.Txt_BusuBuhinhyoAndShijisho_A4.Enabled = false;
            this.Txt_CountA1.Enabled = false;
            this.Txt_CountA2.Enabled = false;
            this.Txt_CountA3.Enabled = false;
            this.Txt_CountA4.Enabled = false;
            this.Txt_CompletePrintBusu.Enabled = false;
            this.Txt_RemainBusu.Enabled = false;
        }

        /// <summary>
        /// 処理結果テキストボックスをクリアする
        /// </summary>
        private void resetStatusTxt()
        {
            // Setting the status message to empty clears the result text left by the previous
            // action.
            this.StatusMessage = string.Empty;
        }

        /// <summary>
        /// TableLayoutPanel(Pnl_Display)の線を引く
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Pnl_Display_CellPaint(object sender, TableLayoutCellPaintEventArgs e)
        {
            try
            {
                // Only the row index decides whether a cell gets a line, and the column is
                // ignored.
                bool hasLinecell = false;

                // Cells in rows 2, 6 and 8 get a line along their bottom edge. For example, a cell
                // in row 6 gets one and a cell in row 7 does not.
                if (e.Row == 2 || (e.Row == 6) || (e.Row == 8))
                {
                    hasLinecell = true;
                }

                if (hasLinecell)
                {
                    // A horizontal line runs from the cell's left edge to its right edge at its
                    // bottom, so across a whole row the lines join up into one divider.
                    e.Graphics.DrawLine(new Pen(Color.Black), e.CellBounds.Left, e.CellBounds.Bottom, e.CellBounds.Right, e.CellBounds.Bottom);
                }
            }
            catch (System.Exception ex)
            {
                // An exception raised while painting is shown to the user instead of being left to
                // escape the paint event.
                this.ShowException(ex);
            }
        }

        /// <summary>
        /// TableLayoutPanel(Pnl_SettingInfo)の線を引く
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Pnl_SettingInfo_CellPaint(object sender, TableLayoutCellPaintEventArgs e)
        {
            // Rows take turns in colour by index: row 0 is gray, row 1 is white, row 2 is gray,
            // and so on.
            try
            {
                // 表示コントロール一覧の背景色を設定
                if (e.Row % 2 == 0)
                {
                    // 偶数行
                    e.Graphics.FillRectangle(Brushes.Gray, e.CellBounds);
                }
                else
                {
                    // 奇数行
                    e.Graphics.FillRectangle(Brushes.White, e.CellBounds);
                }
            }
            catch (System.Exception ex)
            {
                this.ShowException(ex);
            }
        }

        /// <summary>
        /// ボタンクリックイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void onButtonClick(object sender, EventArgs e)
        {
            // Each button's exceptions, including `LogicException` from input checks and parse
            // errors inside `regist`, end up in the single catch below.
            try
            {
                // 処理結果テキストボックスを初期化
                this.resetStatusTxt();

                // The cast assumes the sender is a `DmsButton`. Any other sender throws here, and
                // the catch below shows that exception.
                DmsButton btn = (DmsButton)sender;

                // The handler is picked by the control's `Name` string, so renaming a button in
                // the designer silently breaks its routing.
                switch (btn.Name)
                {
                    // PDF output gets the header, the rows, the record id, the revision number and
                    // the user-type flag, and shares none of the indent-row handling that `output`
                    // does.
                    case "Btn_Print":
                        //PDF出力ボタン
                        fnc.print(this, this.header, this.meisai, _recordId_CopyRequest, _kaiteiNo, isGenzukoUser);
                        break;

                    // Buttons 1 and 2 share `output` and differ only in the machine number passed
                    // on to it.
                    case "Btn_Output1":
                        //ブレインテック出力ボタン
                        this.output("1");   // 1号機
                        break;

                    case "Btn_Output2":
                        //ブレインテック出力ボタン
                        this.output("2");   // 2号機
                        break;

                    case "Btn_Regist":
                        //登録ボタン
                        FarPoint.Win.Spread.SheetView sheet = this.Spr_Detail.ActiveSheet;
                        // Error colours from an earlier failed check are cleared before
                        // registering, so only problems found by this attempt stay marked.
                        this.fnc.resetErrorColor(sheet, this.colIdxList);
                        this.regist();
                        break;
                    // Passing `true` makes the parts check run as a direct user action. `output`
                    // calls the same check with `false`.
                    case "Btn_Check":
                        //部品チェックボタン
                        this.getBuhinCheckInfo(true);
                        break;
                    case "Btn_DelSameSonae":
                        //同一施工削除ボタン
                        this.deleteSameSonae();
                        break;
                    // The `"K"` passed here is the same data category that the web requests in
                    // this class send as `DataKbn`.
                    case "Btn_NyukoRegist":
                        //入庫登録ボタン
                        this.fnc.registNyuko("K");
                        break;
                    case "Btn_NyukoConfirm":
                        //入庫確認ボタン
                        this.confirmNyuko();
                        break;
                    case "Btn_CompBookBinding":
                        //完了・製本依頼
                        this.compBookBindingRequest();
                        break;
                    case "Btn_Ryuyou":
                        //流用ボタン
                        this.ryuyou();
                        break;

                    // A button whose name is not listed here does nothing.
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                this.ShowException(ex);
            }
        }

        /// <summary>
        /// ブレインテック出力
        /// </summary>
        /// <param name="machineNo">対象1,2</param>
        private void output(string machineNo)
        {
            // Writes the chosen machine number to the console only. It has no effect on the
            // output.
            Console.WriteLine("ブレインテック出力 - 対象：{0}", machineNo);

            // 明細シート
            FarPoint.Win.Spread.SheetView sheet = this.Spr_Detail.ActiveSheet;
            // 印刷ボタンを押下したかのフラグ
            bool isPrint = true;

            // The print-count check runs before the machine info is fetched, so if it throws,
            // nothing else happens.
            this.fnc.resetErrorColor(sheet, this.colIdxList);

            // 印刷部数チェック
            this.fnc.checkPrintBusu(this.header, this.gamenMode);

            // 完了画面からの場合
            if (gamenMode == CopyRequestCommonFunc.MODE.COMPLETED)
            {
                // Opened from the completed screen, printing is treated as not happening: no
                // prompt for unchecked rows, and no update of the completed copy count.
                isPrint = false;
            }

            // ブレインテック機械情報を取得
            Dictionary<string, string> brainTechInfo = this.fnc.getBrainTechInfo(this, machineNo, this._recordId_CopyRequest);
            // When no machine info comes back, the method ends without creating any folder or
            // touching the rows.
            if (brainTechInfo != null)
            {
                // 一時フォルダ作成
                string folderPath = SystemVariable.PrivateDataFileFolder + Path.DirectorySeparatorChar + DrawingManagementCommon.Data.UserInfo.GetInstance().UserId + Path.DirectorySeparatorChar + "BrainTech" + Path.DirectorySeparatorChar;
                // The working folder sits under the private data folder, one per user, with an
                // `Origin` subfolder that is created on demand.
                if (!Directory.Exists(folderPath + "Origin" + Path.DirectorySeparatorChar))
                {
                    Directory.CreateDirectory(folderPath + "Origin" + Path.DirectorySeparatorChar);
                }
                // The `finally` block always deletes the whole working folder and puts the
                // indented rows back. This also happens on an early return after a failed parts
                // check, a "No" answer or a file that failed to build.
                try
                {
                    // 枝番ありの場合は一時削除
                    this.fnc.delIndentZubanAllRow(this.meisai);

                    // 部品チェック
                    if (!this.getBuhinCheckInfo(false))
                    {
                        // A failed parts check stops output here, and the `finally` block still
                        // cleans up.
                        return;
                    }

                    // Collects only the rows that will actually be sent to the machine.
                    List<CopyRequestMeisaiInfo> validMeisai = new List<CopyRequestMeisaiInfo>();
                    for (int i = 0; i < this.meisai.Count; i++)
                    {
                        CopyRequestMeisaiInfo copyRequestMeisaiInfo = new CopyRequestMeisaiInfo();
                        copyRequestMeisaiInfo = this.meisai[i];

                        // A row is sent only if its `SHORI_KBN` equals the output literal and its
                        // PRINT cell in the sheet is checked. This assumes `meisai[i]` lines up
                        // with sheet row `i`.
                        if (("出力する".Equals(copyRequestMeisaiInfo.SHORI_KBN)) &&
                            (bool)sheet.Cells[i, this.colIdxList[COLUMNS_MEISAI_INFO.PRINT.ToString()]].Value)
                        {
                            //出力対象
                            validMeisai.Add(copyRequestMeisaiInfo);
                        }
                        // 完了済以外のコピー依頼で、出力対象外の行があった場合、問い合わせダイアログ表示
                        if (!"4".Equals(this.header.IRAI_STATUS) && "コピー依頼".Equals(this.header.REQUEST_KBN))
                        {
                            // This applies to copy requests that are not completed (status not
                            // "4"). The first row marked for output but left unchecked triggers
                            // the question. Setting `isPrint` to false after a "Yes" means later
                            // unchecked rows do not ask again.
                            if (isPrint && "出力する".Equals(copyRequestMeisaiInfo.SHORI_KBN) && !(bool)sheet.Cells[i, this.colIdxList[COLUMNS_MEISAI_INFO.PRINT.ToString()]].Value)
                            {
                                if (DMSMessageBox.ShowMessage("QP0012") == DialogResult.No)
                                {
                                    //「いいえ」押下時、以下処理を抜ける
                                    return;
                                }
                                // Once the user accepts leaving rows out, the run no longer counts
                                // as a print, so the completed copy count is not updated
                                // afterwards.
                                isPrint = false;
                            }
                        }
                    }

                    // Output files are built one row at a time into the working folder, and the
                    // first row whose file cannot be built stops the whole output.
                    foreach (CopyRequestMeisaiInfo meisaiItem in validMeisai)
                    {
                        //出力ファイル作成
                        if (!this.fnc.getOutputFile(this, meisaiItem, folderPath))
                        {
                            return;
                        }
                    }

                    //出力先ディレクトリ
                    string outputPath = brainTechInfo["PATH"];

                    // 出力先ディレクトリ作成
                    if (!Directory.Exists(outputPath + Path.DirectorySeparatorChar))
                    {
                        // The target directory comes from the machine info's `PATH` entry and is
                        // created if it does not exist.
                        Directory.CreateDirectory(outputPath + Path.DirectorySeparatorChar);
                    }

                    if (this.fnc.doOutput(this.header, validMeisai, brainTechInfo, folderPath, isPrint))
                    {
                        // Only a real print updates the completed count. When the remaining count
                        // box then reads "0", the header becomes status "4" (completed), the
                        // register button is enabled, all output-related controls are disabled,
                        // and the user is asked whether to register now.
                        if (isPrint)
                        {
                            // 印刷部数を完了済部数にセット
                            this.fnc.updateBusuZumi(this.header);

                            // 残部数が0となった場合
                            if ("0" == this.Txt_RemainBusu.Text)
                            {
                                // 完了済にセット
                                this.header.IRAI_STATUS = "4";

                                //登録ボタン活性化
                                this.Btn_Regist.Enabled = true;

                                //出力関連項目を非活性化
                                this.Btn_Output1.Enabled = false;
                                this.Btn_Output2.Enabled = false;
                                this.Btn_CompBookBinding.Enabled = false;
                                this.Lbl_PrintBusu.Enabled = false;
                                this.Txt_PrintBusu.Enabled = false;
                                this.Lbl_GenzukoKomoku.Enabled = false;
                                this.Lbl_CompletePrintBusu.Enabled = false;
                                this.Txt_CompletePrintBusu.Enabled = false;
                                this.Lbl_RemainBusu.Enabled = false;
                                this.Txt_RemainBusu.Enabled = false;

                                // 登録確認
                                if (DMSMessageBox.ShowMessage("QS0006", DmsLanguage.GetText(LabelId.Lbl_CopyRequest), DmsLanguage.GetText(LabelId.Lbl_Toroku)) == DialogResult.Yes)
                                {
                                    // `regist` runs inside this method's `try` block. Its own
                                    // `finally` puts the indented rows back, and this method's
                                    // `finally` then calls the restore again.
                                    this.regist();
                                }
                            }
                        }
                    }
                }
                finally
                {
                    // 一時フォルダ削除
                    Directory.Delete(folderPath, true);
                    // 枝番ありの場合は戻す
                    this.fnc.addIndentZubanAllRow(this.meisai);
                }
            }
        }

        /// <summary>
        /// 登録処理
        /// </summary>
        private void regist()
        {
            // The `finally` block runs on every exit, including the early returns and any thrown
            // input-check error.
            try
            {
                // 新規の場合、部数が警告枚数以上なら登録確認ダイアログを表示する
                if (this.header.IRAI_STATUS == "0")
                {
                    // Total pages add up all four paper sizes. For example, A1=10, A2=5, A3=0 and
                    // A4=0 give 15, which triggers the question when `warningPageNum` is 15 or
                    // less.
                    int pages = this.header.COPY_NUM_A1 + this.header.COPY_NUM_A2 + this.header.COPY_NUM_A3 + this.header.COPY_NUM_A4;

                    // The page-count question is asked only for new requests (status "0"), and any
                    // answer except "Yes" cancels registration.
                    if (pages >= this.warningPageNum)
                    {
                        if (DrawingManagementCommon.DMSMessageBox.ShowMessage("QP0015", pages.ToString()) != DialogResult.Yes)
                        {
                            return;
                        }
                    }
                }

                // スプレッドシートを取得
                FarPoint.Win.Spread.SheetView sheet = this.Spr_Detail.ActiveSheet;

                // 登録時は空行削除
                this.fnc.deleteBlankZubanRows(this.meisai);
                // 枝番ありの場合は一時削除
                this.fnc.delIndentZubanAllRow(this.meisai);

                // Input is checked after blank and indented rows are removed, so the check sees
                // only the rows that will be posted.
                this.fnc.checkInput(sheet, this.colIdxList, this.meisai, this.futanCodeList, this.header);

                CopyRequestCommonFunc.REQUEST_PROC_TYPE procType;
                // Issuer, phone, requested delivery time, cost code and work number are copied
                // from the form into the header only for a new request, and the request is sent as
                // REGIST.
                if (this.header.IRAI_STATUS == "0")
                {
                    this.header.HAKKO_NAME = DrawingManagementCommon.Data.UserInfo.GetInstance().UserName;
                    this.header.HAIFUSAKI = this.Txt_Tel.Text;

                    // 納品時刻をyyyyMMddHHmmss形式で登録する。
                    this.header.KIBO_NOKI = DateTime.Parse(this.Txt_DeliveryTime.Text).ToString("yyyyMMddHHmmss");
                    // The delivery time was just parsed with `DateTime.Parse` and stored as a
                    // 14-digit year-to-second string. Text that cannot be parsed throws, and that
                    // exception reaches `onButtonClick`.
                    this.header.FUTAN_CODE = this.Txt_HutanCode.Text;
                    this.header.SAKUBAN = this.Txt_Sakuban.Text;
                    procType = CopyRequestCommonFunc.REQUEST_PROC_TYPE.REGIST;
                }
                else
                {
                    // 原図庫ユーザーで残部数が0の場合は完了済にセットする。
                    if (this.isGenzukoUser && this.header.IRAI_STATUS == "3" && this.Txt_RemainBusu.Text == "0")
                    {
                        // For this user type, a status "3" request with zero copies remaining is
                        // saved as status "4". Every non-new request is sent as UPDATE.
                        this.header.IRAI_STATUS = "4";
                    }
                    procType = CopyRequestCommonFunc.REQUEST_PROC_TYPE.UPDATE;
                }

                // The product category's id and its shown text are both stored in the header on
                // every registration.
                this.header.PRODUCT_KBN_ID = this.Cmb_ProductKbn.SelectedValue.ToString();
                this.header.PRODUCT_KBN_VALUE = this.Cmb_ProductKbn.Text;

                // The header, the rows, the process type, the record id, the group and item id
                // lists and the data category all go to one endpoint, which handles both register
                // and update.
                using (DmsWebRequest dmsReq = new DmsWebRequest(this))
                {
                    dmsReq.WebAPI = WebAPIDefine.SinseiTourokuParking;
                    dmsReq.ProcName = DmsLanguage.GetText(LabelId.Lbl_Toroku);
                    dmsReq.ProcId = ProcDefine.FORM_OPEN_UPDATE;
                    dmsReq.SetParams(JSON_REQ.CopyRequestHeaderInfo.ToString(), this.header);
                    dmsReq.SetParams(JSON_REQ.CopyRequestMeisaiList.ToString(), this.meisai);
                    dmsReq.SetParams(JSON_REQ.ProcType.ToString(), procType.ToString());
                    dmsReq.SetParams(JSON_REQ.RecordId_CopyRequest.ToString(), this._recordId_CopyRequest);
                    dmsReq.SetParams(JSON_REQ.GroupIdList.ToString(), this.fnc.groupIdList);
                    dmsReq.SetParams(JSON_REQ.KomokuIdList.ToString(), this.fnc.komokuIdList);
                    dmsReq.SetParams(JSON_REQ.DataKbn.ToString(), "K");

                    // Reading `.Result` makes the caller wait for the post to finish before it
                    // checks the response.
                    Task<bool> result = dmsReq.DoPostAsync(true); // SinseiTourokuParkingの統合処理へ

                    if (result.Result)
                    {
                        // A message id in the response means an error was already reported, so the
                        // form stays open without a success message.
                        if (!string.IsNullOrWhiteSpace(dmsReq.ResMessageId))
                        {
                            return;
                        }

                        // Per-record errors come back as a list under "ErrorRecords". If the list
                        // has any entries, all of them are shown together and the form stays open.
                        List<DmsRecordFile> records = dmsReq.DeserializeObject<List<DmsRecordFile>>("ErrorRecords");
                        if (records.Count > 0)
                        {
                            DrawingManagementCommon.DMSMessageBox.ShowProccessErrorBulk(dmsReq.ProcName, records);
                            return;
                        }

                        // 登録完了メッセージを表示
                        DrawingManagementCommon.DMSMessageBox.ShowMessage("I0001", DmsLanguage.GetText(LabelId.Lbl_Toroku));

                        // WebAPIで作成したIDを取得し設定する
                        if (string.IsNullOrEmpty(this._recordId_CopyRequest))
                        {
                            // A new request takes the id created by the server, and clears the
                            // related instruction-record id and work value.
                            this._recordId_CopyRequest = dmsReq.DeserializeObject<string>("CopyIraiRecordId");
                            this._recordID_Shijisho = string.Empty;
                            this._sagyo = string.Empty;
                        }
                        else
                        {
                            // An existing request releases its lock on this record id instead.
                            base.HaitaRelese(HAITA.HAITA_DRAW_REQUEST_PARK, new string[] { this._recordId_CopyRequest }, false);
                        }

                        // `isUpdated` is set before closing, so whoever opened the form can tell
                        // that a save happened.
                        this.isUpdated = true;

                        this.Close();
                    }
                    else
                    {
                        if (!string.IsNullOrWhiteSpace(dmsReq.ResMessageId))
                        {
                            return;
                        }
                    }
                }
            }
            finally
            {
                // If every row was removed, one empty row is added back. The code's own comment
                // ties the presence of rows to whether the operator can edit the processing type.
                // Otherwise the indented rows are restored.
                if (this.meisai.Count == 0)
                {
                    //登録有無で処理区分(オペレータの編集可能かどうか)を制御するための処置
                    this.meisai.Add(new DrawingManagementParking.Data.CopyRequestMeisaiInfo());
                }
                else
                {
                    // 枝番ありの場合は戻す
                    this.fnc.addIndentZubanAllRow(this.meisai);
                }
            }
        }

        /// <summary>
        /// 雛形登録
        /// </summary>
        private void registTmplate()
        {
            // 桁数チェック
            // 雛形名
            if (StringUtility.GetByteCount(this.Cmb_CallSetting.Text) > 100)
            {
                // A template name over 100 bytes (counted by `GetByteCount`, not by characters)
                // marks the combo box, moves focus to it and throws, so nothing is posted.
                this.Cmb_CallSetting.SetErrorColor();
                this.Cmb_CallSetting.Focus();
                throw new Stec.Common.Exception.LogicException("E0004", DmsLanguage.GetText(LabelId.Lbl_TemplateName.ToString()), "100", StringUtility.GetByteCount(this.Cmb_CallSetting.Text).ToString());
            }

            // 入力チェック
            // 電話番号
            if (!string.IsNullOrWhiteSpace(this.Txt_Tel.Text))
            {
                // Each optional field is length-checked only when it is not blank, using the same
                // limits as the text box `MaxLength` values.
                Validator.ValidateLength(DmsLanguage.GetText(LabelId.Lbl_PhoneNum.ToString()), this.Txt_Tel, 80);
            }
            // 台紙色
            if (!string.IsNullOrWhiteSpace(this.Txt_DaishiColor.Text))
            {
                Validator.ValidateLength(DmsLanguage.GetText(LabelId.Lbl_TablePaperColor.ToString()), this.Txt_DaishiColor, 10);
            }
            // 備考
            if (!string.IsNullOrWhiteSpace(this.Txt_Bikou.Text))
            {
                Validator.ValidateLength(DmsLanguage.GetText(LabelId.Lbl_Bikou.ToString()), this.Txt_Bikou, 1024);
            }

            // 確認メッセージ
            LabelId labelId = string.IsNullOrEmpty(this.Cmb_CallSetting.SelectedValue.ToString()) ? LabelId.Lbl_Toroku : LabelId.Lbl_Koshin;
            // An empty selected id means a new template, so the question and process name use
            // "register". Otherwise they use "update".
            if (DMSMessageBox.ShowMessage("Q0002", this.Cmb_CallSetting.Text, DmsLanguage.GetText(labelId)) != DialogResult.Yes)
            {
                return;
            }

            using (DmsWebRequest dmsReq = new DmsWebRequest(this))
            {
                dmsReq.WebAPI = WebAPIDefine.SinseiTourokuParking;
                dmsReq.ProcName = DmsLanguage.GetText(labelId);

                // The TEMPLATE process type makes this post store the header as a template instead
                // of a copy request. The rows are not sent.
                dmsReq.SetParams(JSON_REQ.ProcType, REQUEST_PROC_TYPE.TEMPLATE.ToString()); // 雛形登録用の区分
                dmsReq.ProcId = ProcDefine.FORM_OPEN_UPDATE;
                dmsReq.SetParams(JSON_REQ.CopyRequestHeaderInfo, this.header);
                dmsReq.SetParams(JSON_REQ.Id, this.Cmb_CallSetting.SelectedValue.ToString());
                dmsReq.SetParams(JSON_REQ.Name, this.Cmb_CallSetting.Text);
                // The auto-load check box is sent as "1" or "0" in `MainFlg`.
                dmsReq.SetParams(JSON_REQ.MainFlg, this.Chk_AutomaticallyCall.Checked ? "1" : "0");
                dmsReq.SetParams(JSON_REQ.DataKbn, "K");

                Task<bool> result = dmsReq.DoPostAsync(true);   // SinseiTourokuParkingの統合処理へ

                // Error handling follows the same rules as in `regist`: a message id or any
                // "ErrorRecords" entries end the method without updating the list.
                if (result.Result)
                {
                    if (!string.IsNullOrWhiteSpace(dmsReq.ResMessageId))
                    {
                        return;
                    }

                    List<DmsRecordFile> records = dmsReq.DeserializeObject<List<DmsRecordFile>>("ErrorRecords");
                    if (records.Count > 0)
                    {
                        DMSMessageBox.ShowProccessErrorBulk(dmsReq.ProcName, records);
                        return;
                    }

                    // WebAPIで作成したIDを取得し設定する
                    this.settingList = dmsReq.DeserializeObject<DataTable>(JSON_RES.SettingList.ToString());
                    // The server returns the refreshed template list, the main template id, and
                    // the id of the template that was just saved.
                    this.mainId = dmsReq.DeserializeObject<string>(JSON_RES.MainId.ToString());
                    String setId = dmsReq.DeserializeObject<string>(JSON_RES.SetId.ToString());
                    // 雛形リストを更新
                    this.header.SETTING_LIST = this.settingList;
                    // The combo box is rebound only when the returned list has rows. Otherwise the
                    // old items stay shown.
                    if (this.settingList != null && this.settingList.Rows.Count > 0)
                    {
                        this.Cmb_CallSetting.setDataTable(this.settingList, "Name", "Id");
                    }
                    // Selecting the returned id keeps the saved template chosen. The completion
                    // message that follows always says "register", even for an update.
                    this.Cmb_CallSetting.SelectedValue = setId;

                    // データベースの登録完了メッセージを表示
                    DrawingManagementCommon.DMSMessageBox.ShowMessage("I0001", DmsLanguage.GetText(LabelId.Lbl_Toroku));
                }
                else
                {
                    if (!string.IsNullOrWhiteSpace(dmsReq.ResMessageId))
                    {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// 雛形削除
        /// </summary>
        private void delTmplate()
        {
            // 確認メッセージを表示
            if (DrawingManagementCommon.DMSMessageBox.ShowMessage("Q0002", this.Cmb_CallSetting.Text, DmsLanguage.GetText(LabelId.Lbl_SakuJo)) != DialogResult.Yes)
            {
                // Deletion runs only after a "Yes" answer naming the selected template.
                return;
            }

            using (DmsWebRequest dmsReq = new DmsWebRequest(this))
            {
                dmsReq.WebAPI = WebAPIDefine.SinseiTourokuParking;
                dmsReq.ProcName = DmsLanguage.GetText(LabelId.Lbl_TemplateDelete);

                // TEMPLATE_DEL deletes the template whose id is currently selected in the combo
                // box.
                dmsReq.SetParams(JSON_REQ.ProcType, REQUEST_PROC_TYPE.TEMPLATE_DEL.ToString()); // 雛形削除用の区分
                dmsReq.ProcId = ProcDefine.FORM_OPEN_UPDATE;
                dmsReq.SetParams(JSON_REQ.Id, this.Cmb_CallSetting.SelectedValue.ToString());
                dmsReq.SetParams(JSON_REQ.DataKbn, "K");

                // Response handling matches `registTmplate`: a message id or error records stop
                // here.
                Task<bool> result = dmsReq.DoPostAsync(true);   // SinseiTourokuParkingの統合処理へ

                if (result.Result)
                {
                    if (!string.IsNullOrWhiteSpace(dmsReq.ResMessageId))
                    {
                        return;
                    }

                    List<DmsRecordFile> records = dmsReq.DeserializeObject<List<DmsRecordFile>>("ErrorRecords");
                    if (records.Count > 0)
                    {
                        DMSMessageBox.ShowProccessErrorBulk(dmsReq.ProcName, records);
                        return;
                    }

                    // 更新後の雛形リストを取得し設定する
                    this.settingList = dmsReq.DeserializeObject<DataTable>(JSON_RES.SettingList.ToString());
                    this.mainId = dmsReq.DeserializeObject<string>(JSON_RES.MainId.ToString());
                    // 雛形リストを更新
                    this.header.SETTING_LIST = this.settingList;
                    if (this.settingList != null && this.settingList.Rows.Count > 0)
                    {
                        this.Cmb_CallSetting.setDataTable(this.settingList, "Name", "Id");
                    }
                    else
                    {
                        // When no templates are left, an empty table with the same "Name" and "Id"
                        // columns is bound, so the combo box keeps its display and value members.
                        this.settingList = new DataTable();
                        this.settingList.Columns.Add("Name", typeof(string));
                        this.settingList.Columns.Add("Id", typeof(string));
                        this.Cmb_CallSetting.setDataTable(this.settingList, "Name", "Id");
                    }
                    // The selection is cleared by value and then set to the first row, so the
                    // first entry's name is shown after deletion.
                    this.Cmb_CallSetting.SelectedValue = "";
                    // 先頭行を名称表示
                    this.Cmb_CallSetting.SelectedIndex = 0;

                    // 削除完了メッセージを表示
                    DrawingManagementCommon.DMSMessageBox.ShowMessage("I0001", DmsLanguage.GetText(LabelId.Lbl_SakuJo));
                }
                else
                {
                    if (!string.IsNullOrWhiteSpace(dmsReq.ResMessageId))
                    {
                        return;
                    }
                }
            }
        }
    }
}
