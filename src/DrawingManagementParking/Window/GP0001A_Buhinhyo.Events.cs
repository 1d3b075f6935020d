/*
 * Event handlers for the parts-list confirm/register form, all sharing the form's record state
 * (receiveRecordId, recordKaiteiNo, displayKaiteiNo, isReadOnly) and its two spreads. The load
 * handler takes one of two paths. With no handed-over record ID it fetches only the product and
 * technical-category lists and keeps every control locked until numbering. With an ID it fetches
 * header, revision and detail data from the same API and derives the lock state from the check-out
 * user and record status. Btn_Saiban_Click posts SAIBAN to that API, stores the returned record ID
 * and number, unlocks the form and seeds the detail rows. The area toggles and resize handlers all
 * call adjustMeisaiHeight, and every handler except Txt_DraftingDate_Leave reports exceptions
 * through DmsSendException.
 */
namespace DrawingManagementParking.Window
{
    /// <summary>
    /// 画面ID：GP0001A_部品表、名称：部品表確認・登録画面
    /// </summary>
    public partial class GP0001A_Buhinhyo : DrawingManagementCommon.FormControl.DmsBaseForm
    {
        /// <summary>
        /// 画面初期化
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void GP0001A_Buhinhyo_Load(object sender, System.EventArgs e)
        {
            // Every path through the load ends in the finally block that restores the default
            // cursor, including the early returns. Exceptions, such as the missing-header check
            // below, are reported by the catch instead of reaching the caller.
            try
            {
                this.Cursor = System.Windows.Forms.Cursors.WaitCursor;

                //　コントロール初期化
                initControl();

                // A null receiveRecordId means no record was handed over, so the screen opens as a
                // new sheet that has no number yet. Any other value loads that record for viewing
                // or editing.
                if (this.receiveRecordId == null)
                {
                    // 引継ぎIDがない場合（新規画面）
                    // コントロール無効
                    ControlEnabled(false);
                    // Both spreads are locked together with the other controls. They return to
                    // Normal only after Btn_Saiban_Click succeeds.
                    this.Spr_Kaitei.ActiveSheet.OperationMode = FarPoint.Win.Spread.OperationMode.ReadOnly;
                    this.Spr_Result.ActiveSheet.OperationMode = FarPoint.Win.Spread.OperationMode.ReadOnly;

                    //Lock status
                    if (isAccessReadOnly())
                    {
                        // Users with read-only access get a shown but fully locked screen: isShow
                        // is set and the numbering controls are disabled. The return skips the
                        // initial data fetch and the later enableDelLastRow call, while the
                        // finally still resets the cursor.
                        this.isShow = true;
                        saibanControlDisable();
                        return;
                    }
                    else
                    {

                        // isReadOnly is cleared because a new sheet becomes editable once it is
                        // numbered. The status label keeps the not-yet-numbered text until
                        // Btn_Saiban_Click replaces it.
                        this.isReadOnly = false;
                        Lbl_Zuban.Text = string.Empty;
                        Lbl_KaiteiNo.Text = string.Empty;
                        Lbl_Status.Text = "【" + DrawingManagementCommon.Lang.DmsLanguage.GetText(DrawingManagementCommon.Lang.LabelId.LABEL_1470) + "】"; // [未採番]

                        // 初期データ取得
                        using (var req = new DrawingManagementCommon.Trans.DmsWebRequest(this))
                        {
                            req.ProcId = DrawingManagementCommon.Const.ProcDefine.PROC_GP0001;
                            req.WebAPI = DrawingManagementCommon.Const.WebAPIDefine.GP0001A_LOAD;
                            // ProcType NEW with data kind K asks the load API for the product
                            // list, the technical-category list and a previous product value, not
                            // for any record data.
                            req.SetParams(LOAD_REQ_PARAMS.ProcType.ToString(), "NEW");
                            req.SetParams(LOAD_REQ_PARAMS.DataKbn.ToString(), "K");
                            // Result is read synchronously, so the handler waits for the reply
                            // before touching any control.
                            var res = req.DoPostAsync(true, "");
                            if (res.Result)
                            {
                                //アプリケーションの共通メッセージを共通처리にしました。
                                if (!DrawingManagementCommon.Message.DmsMessage.IsCanContinu(req.ResMessageId))
                                {
                                    // Returning inside the using block disposes the request.
                                    // isShow stays unset, and the revision area, drafter defaults
                                    // and attachment setup below are skipped.
                                    return;
                                }
                                if (!string.IsNullOrEmpty(req.ResMessageId)) //以外例外、エラーの場合
                                {
                                    // A message ID that passes IsCanContinu but is still non-empty
                                    // also ends the load here. Only a reply with no message counts
                                    // as a normal finish.
                                    return;
                                }
                                //正常終了

                                this.isShow = true;

                                // 製品コンボボックス初期化
                                var seihinList = req.DeserializeObject<System.Data.DataTable>(LOAD_RES_PARAMS.SeihinList.ToString());
                                Cmb_Seihin.Items.Clear();
                                // Both combo boxes are bound with the same VALUE/KEY column pair
                                // in both branches, and the UPDATE branch later selects entries
                                // through SelectedValue.
                                Cmb_Seihin.setDataTable(seihinList,
                                    DrawingManagementCommon.Const.TBM_ZOKUSEI_SELECT.VALUE.ToString(),
                                    DrawingManagementCommon.Const.TBM_ZOKUSEI_SELECT.KEY.ToString());

                                // 技術区分コンボボックス初期化
                                var techKbnList = req.DeserializeObject<System.Data.DataTable>(LOAD_RES_PARAMS.TechKbnList.ToString());
                                Cmb_TechKbn.Items.Clear();
                                Cmb_TechKbn.setDataTable(techKbnList,
                                    DrawingManagementCommon.Const.TBM_ZOKUSEI_SELECT.VALUE.ToString(),
                                    DrawingManagementCommon.Const.TBM_ZOKUSEI_SELECT.KEY.ToString());

                                // 使用先名取得
                                var zenkaiti = req.DeserializeObject<string>(LOAD_RES_PARAMS.ZenkaitiValue.ToString());
                                // A non-empty previous value is written into the product combo's
                                // text, so a new sheet starts with that product already entered.
                                if (!"".Equals(zenkaiti))
                                {
                                    Cmb_Seihin.Text = zenkaiti;
                                }
                            }
                        }
                        // 改訂開く
                        this.imgKaitei_Click(this.imgKaitei, new System.EventArgs());

                        // その他初期化
                        this.displayKaiteiNo = "0";
                        // A new sheet is pre-filled with the logged-in user's name and today's
                        // date as four-digit year, month and day separated by slashes. Attachments
                        // are switched off until the sheet is numbered.
                        this.Txt_DraftingName.Text = DrawingManagementCommon.Data.UserInfo.GetInstance().UserName;
                        this.Txt_DraftingDate.Text = System.DateTime.Now.ToString("yyyy/MM/dd");
                        this.setUcUploadAddedFiles(false);
                    }
                }
                else
                {
                    // The UPDATE request sends the handed-over record ID, so the reply carries
                    // that record's header, revision rows, detail rows and lock information.
                    using (var req = new DrawingManagementCommon.Trans.DmsWebRequest(this))
                    {
                        req.ProcId = DrawingManagementCommon.Const.ProcDefine.PROC_GP0001;
                        req.WebAPI = DrawingManagementCommon.Const.WebAPIDefine.GP0001A_LOAD;
                        req.SetParams(LOAD_REQ_PARAMS.ProcType.ToString(), "UPDATE");
                        req.SetParams(DrawingManagementCommon.Const.TBW_RECORD.RECORD_ID.ToString(), this.receiveRecordId);
                        req.SetParams(DATA_KBN_PARAMS.DataKbn.ToString(), "K");
                        var res = req.DoPostAsync(true, "");
                        if (res.Result)
                        {
                            //アプリケーションの共通メッセージを共通처리にしました。
                            if (!DrawingManagementCommon.Message.DmsMessage.IsCanContinu(req.ResMessageId))
                            {
                                return;
                            }
                            if (!string.IsNullOrEmpty(req.ResMessageId)) //以外例外、エラーの場合
                            {
                                return;
                            }
                            //正常終了
                            this.isShow = true;

                            // 製品コンボボックス初期化
                            var seihinList = req.DeserializeObject<System.Data.DataTable>(LOAD_RES_PARAMS.SeihinList.ToString());
                            Cmb_Seihin.Items.Clear();
                            Cmb_Seihin.setDataTable(seihinList,
                                DrawingManagementCommon.Const.TBM_ZOKUSEI_SELECT.VALUE.ToString(),
                                DrawingManagementCommon.Const.TBM_ZOKUSEI_SELECT.KEY.ToString());

                            // 技術区分コンボボックス初期化
                            var techKbnList = req.DeserializeObject<System.Data.DataTable>(LOAD_RES_PARAMS.TechKbnList.ToString());
                            Cmb_TechKbn.Items.Clear();
                            Cmb_TechKbn.setDataTable(techKbnList,
                                DrawingManagementCommon.Const.TBM_ZOKUSEI_SELECT.VALUE.ToString(),
                                DrawingManagementCommon.Const.TBM_ZOKUSEI_SELECT.KEY.ToString());

                            // recordKaiteiNo and displayKaiteiNo are read from different keys. The
                            // first comes from the record object and is parsed as an integer for
                            // the migrated Excel download; the second is the value shown to the
                            // user.
                            this.recordKaiteiNo = req.ResJson[LOAD_RES_PARAMS.Record.ToString()].SelectToken(DrawingManagementCommon.Const.TBW_RECORD.KAITEI_NO.ToString()).ToString();
                            this.recordRecordName = req.ResJson[LOAD_RES_PARAMS.Record.ToString()].SelectToken(DrawingManagementCommon.Const.TBW_RECORD.RECORD_NAME.ToString()).ToString();
                            this.displayKaiteiNo = req.ResJson[LOAD_RES_PARAMS.ZokuseiKaiteiNo.ToString()].ToString();

                            // The revision label is the triangle mark followed by the display
                            // number; for example, a value of 2 shows as △2.
                            this.Lbl_KaiteiNo.Text = "△" + this.displayKaiteiNo;

                            // The record starts locked, and only a check-out by the current user
                            // below can unlock it.
                            this.isReadOnly = true;

                            //チェックアウトフラグがNULLならチェックインステータス、NULLじゃないならログインユーザーIDと比較してロックステータスを出す
                            string checkOutUser = req.ResJson[LOAD_RES_PARAMS.Record.ToString()].SelectToken(DrawingManagementCommon.Const.TBW_RECORD_WORK.CHECK_OUT_USER.ToString()).ToString();
                            // A non-blank check-out user means the record is checked out, and the
                            // status label shows LABEL_1406, the same text Btn_Saiban_Click sets
                            // after numbering. Editing is allowed only when that user ID equals
                            // the logged-in user's ID; a check-out by anyone else stays read-only.
                            if (!string.IsNullOrWhiteSpace(checkOutUser))
                            {
                                this.Lbl_Status.Text = "【" + DrawingManagementCommon.Lang.DmsLanguage.GetText(DrawingManagementCommon.Lang.LabelId.LABEL_1406) + "】";
                                isReadOnly = checkOutUser.Equals(DrawingManagementCommon.Data.UserInfo.GetInstance().UserId) ? false : true;
                            }
                            else
                            {
                                this.isReadOnly = true;

                                //CheckInの場合は編集制限をかける
                                int status = int.Parse(req.ResJson[LOAD_RES_PARAMS.Record.ToString()].SelectToken(DrawingManagementCommon.Const.TBW_RECORD.STATUS.ToString()).ToString());
                                switch (status)
                                {
                                    // CHECHIN and KAITEI fall through to one label, so these two
                                    // statuses display identically.
                                    case (int)DrawingManagementCommon.Const.TBW_RECORD.STATUSVALUE.CHECHIN:
                                    case (int)DrawingManagementCommon.Const.TBW_RECORD.STATUSVALUE.KAITEI:
                                        this.Lbl_Status.Text = "【" + DrawingManagementCommon.Lang.DmsLanguage.GetText(DrawingManagementCommon.Lang.LabelId.LABEL_1411) + "】";
                                        break;

                                    case (int)DrawingManagementCommon.Const.TBW_RECORD.STATUSVALUE.CHECHOUT:
                                        this.Lbl_Status.Text = "【" + DrawingManagementCommon.Lang.DmsLanguage.GetText(DrawingManagementCommon.Lang.LabelId.LABEL_1412) + "】";
                                        break;

                                    case (int)DrawingManagementCommon.Const.TBW_RECORD.STATUSVALUE.SAIBAN:
                                        this.Lbl_Status.Text = "【" + DrawingManagementCommon.Lang.DmsLanguage.GetText(DrawingManagementCommon.Lang.LabelId.LABEL_1444) + "】";
                                        break;
                                }
                            }

                            // コントロール無効
                            if (isAccessReadOnly() || isReadOnly)
                            {
                                ControlEnabled(false);
                                this.Spr_Kaitei.ActiveSheet.OperationMode = FarPoint.Win.Spread.OperationMode.ReadOnly;
                                this.Spr_Result.ActiveSheet.OperationMode = FarPoint.Win.Spread.OperationMode.ReadOnly;

                                this.Btn_PDFPreview.Enabled = true;
                                this.Btn_OutputCSV.Enabled = true;

                                //閲覧者なら流用できない
                                this.Btn_Ryuyo.Enabled = !isAccessReadOnly() ? true : false;
                            }

                            // ヘッダー情報
                            var headers = req.DeserializeObject<System.Data.DataTable>(LOAD_RES_PARAMS.Header.ToString());
                            // A reply without any header row counts as an error. LogicException
                            // E0010 goes to the catch, and the rest of the screen stays unfilled.
                            if (headers == null || headers.Rows.Count == 0) throw new Stec.Common.Exception.LogicException("E0010");
                            // Only the first header row is used. The combo boxes are set by
                            // SelectedValue so they match the keys bound above.
                            var header = headers.Rows[0];
                            this.Lbl_Zuban.Text = header[DrawingManagementParking.Const.TBW_E_BOM_HEADER.ZUBAN.ToString()].ToString();
                            this.Cmb_Seihin.SelectedValue = header[DrawingManagementParking.Const.TBW_E_BOM_HEADER.SEIHIN_TYPE.ToString()].ToString();
                            this.Txt_Hinmei.Text = header[DrawingManagementParking.Const.TBW_E_BOM_HEADER.HINMEI.ToString()].ToString();
                            this.Txt_Katashiki.Text = header[DrawingManagementParking.Const.TBW_E_BOM_HEADER.KATASHIKI.ToString()].ToString();
                            this.Cmb_TechKbn.SelectedValue = header[CON_TECH_KBN].ToString();

                            //Lock status
                            if (isAccessReadOnly() || isReadOnly)
                            {
                                this.saibanControlDisable();

                            }
                            else
                            {
                                // コントロール無効
                                this.Btn_Saiban.Enabled = false;
                            }

                            this.Txt_DraftingName.Text = header[DrawingManagementParking.Const.TBW_E_BOM_HEADER.DRAFTING_NAME.ToString()].ToString();
                            this.Txt_DraftingDate.Text = header[DrawingManagementParking.Const.TBW_E_BOM_HEADER.DRAFTING_DATE.ToString()].ToString();
                            // Drafter name and date stay editable only while the displayed
                            // revision is the string 0. Any other value freezes them.
                            if (!this.displayKaiteiNo.Equals("0"))
                            {
                                this.Txt_DraftingName.Enabled = false;
                                this.Txt_DraftingDate.Enabled = false;
                            }

                            this.Txt_WorkA.Text = header[DrawingManagementParking.Const.TBW_E_BOM_HEADER.SAGYONAIYO_A.ToString()].ToString();
                            this.Txt_WorkB.Text = header[DrawingManagementParking.Const.TBW_E_BOM_HEADER.SAGYONAIYO_B.ToString()].ToString();
                            this.Txt_WorkC.Text = header[DrawingManagementParking.Const.TBW_E_BOM_HEADER.SAGYONAIYO_C.ToString()].ToString();
                            this.Txt_WorkD.Text = header[DrawingManagementParking.Const.TBW_E_BOM_HEADER.SAGYONAIYO_D.ToString()].ToString();
                            this.Txt_Kiji.Text = header[DrawingManagementParking.Const.TBW_E_BOM_HEADER.KIJI.ToString()].ToString();

                            // 改訂情報
                            var tempKaitei = req.DeserializeObject<System.Data.DataTable>(LOAD_RES_PARAMS.Kaitei.ToString());
                            // The revision spread is bound only when the reply has at least one
                            // row; otherwise its existing DataSource is kept.
                            if (tempKaitei != null && tempKaitei.Rows.Count > 0)
                            {
                                this.Spr_Kaitei.DataSource = req.DeserializeObject<System.Data.DataTable>(LOAD_RES_PARAMS.Kaitei.ToString());
                            }

                            // 見積明細
                            var tempMeisai = req.DeserializeObject<System.Data.DataTable>(LOAD_RES_PARAMS.Meisai.ToString());
                            // The same rule applies to the detail spread: an empty or missing
                            // detail table leaves Spr_Result's current DataSource in place.
                            if (tempMeisai != null && tempMeisai.Rows.Count > 0)
                            {
                                this.Spr_Result.DataSource = req.DeserializeObject<System.Data.DataTable>(LOAD_RES_PARAMS.Meisai.ToString());
                            }

                            // Excelデータ移行
                            this.migrationHeaderFlg = req.ResJson[LOAD_RES_PARAMS.MigrationHeaderFlg.ToString()].ToString();
                            this.migrationHeaderFileId = req.ResJson[LOAD_RES_PARAMS.MigrationHeaderFileId.ToString()].ToString();
                            // 明細に出力するため、先に開く
                            this.imgImport_Click(this.imgImport, new System.EventArgs());
                            // ソート完了後、明細部をグループ化(開き中文字列を数値で解釈してソートしてくれないので、グループ化行うように順番変更)
                            this.groupOnSpread();

                            // Only the exact string 1 triggers the migration import. The file ID
                            // is reused as the file name, and the document kind is the xls
                            // constant.
                            if (this.migrationHeaderFlg.Equals("1"))
                            {
                                // 添付ファイル情報設定
                                var mainfile = new DrawingManagementCommon.Files.DmsRecordFile();
                                mainfile.RECORD_ID = this.receiveRecordId;
                                // recordKaiteiNo must hold an integer here, or int.Parse throws
                                // into the catch.
                                mainfile.KAITEI_NO = int.Parse(this.recordKaiteiNo);
                                mainfile.FILE_ID = this.migrationHeaderFileId;
                                mainfile.FILE_NAME = this.migrationHeaderFileId;
                                mainfile.DOC_KIND_KBN = CON_EXCEL_EXTENTION_XLS; //xls

                                //ダウンロード先設定
                                mainfile.SetHiddenPath(false);
                                //ダウンロードファイル
                                if (mainfile.DowonloadSaveTo(this, true, false))
                                {
                                    string excelPath = "";
                                    excelPath = mainfile.Hidden_FilePath + System.IO.Path.DirectorySeparatorChar + mainfile.Hidden_FileName;

                                    importExcel(excelPath);
                                }
                            }

                            // 参照資料情報
                            if (!string.IsNullOrEmpty(header[DrawingManagementParking.Const.TBW_E_BOM_HEADER.ATTACH_FILE_NAME.ToString()].ToString()))
                            {
                                this.loadRefFile(header[DrawingManagementParking.Const.TBW_E_BOM_HEADER.ATTACH_FILE_NAME.ToString()].ToString());
                            }

                            // 添付ファイル
                            if (isAccessReadOnly() || isReadOnly)
                            {
                                setUcUploadAddedFiles(false);
                            }
                            else
                            {
                                setUcUploadAddedFiles(true);
                            }
                        }
                    }

                }
                // 行追加・削除ボタンを押下できない状態に
                enableDelLastRow();
            }
            catch (System.Exception ex)
            {
                // Exceptions are sent with the user ID and form name. This is the only awaited
                // call, so everything before it runs synchronously on the UI thread.
                await DrawingManagementCommon.Error.DmsSendException.doAsync(ex, DrawingManagementCommon.Data.UserInfo.GetInstance().UserId, this.Name);
            }
            finally
            {
                this.Cursor = System.Windows.Forms.Cursors.Default;
            }
        }

        /// <summary>
        /// 画面サイズ変更時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void GP0001A_Buhinhyo_SizeChanged(object sender, System.EventArgs e)
        {
            try
            {
                // The detail height depends on the window size, so it is recalculated on every
                // resize.
                adjustMeisaiHeight();
            }
            catch (System.Exception ex)
            {
                await DrawingManagementCommon.Error.DmsSendException.doAsync(ex, DrawingManagementCommon.Data.UserInfo.GetInstance().UserId, this.Name);
            }
        }

        /// <summary>
        /// 取込エリア開閉アイコンのクリックイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void imgImport_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Image has no equality overload, so this is a reference comparison. The open
                // branch runs only when the icon holds that very ImgPlus instance; any other
                // image, including ImgMinus, closes the area.
                if (this.imgImport.Image == this.ImgPlus)
                {
                    // 開く
                    this.Lay_ImportBase.Visible = true;
                    this.imgImport.Image = this.ImgMinus;
                }
                else
                {
                    // 閉じる
                    this.Lay_ImportBase.Visible = false;
                    this.imgImport.Image = this.ImgPlus;
                }
                // Opening or closing changes the space left for the detail, so its height is
                // recomputed after each toggle.
                adjustMeisaiHeight();
            }
            catch (System.Exception ex)
            {
                await DrawingManagementCommon.Error.DmsSendException.doAsync(ex, DrawingManagementCommon.Data.UserInfo.GetInstance().UserId, this.Name);
            }
        }

        /// <summary>
        /// 改訂エリア開閉アイコンのクリックイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void imgKaitei_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Same reference-equality toggle as imgImport_Click, applied to the revision area
                // and its icon.
                if (this.imgKaitei.Image == this.ImgPlus)
                {
                    // 開く
                    this.Lay_Kaitei.Visible = true;
                    this.imgKaitei.Image = this.ImgMinus;
                }
                else
                {
                    // 閉じる
                    this.Lay_Kaitei.Visible = false;
                    this.imgKaitei.Image = this.ImgPlus;
                }
                adjustMeisaiHeight();
            }
            catch (System.Exception ex)
            {
                await DrawingManagementCommon.Error.DmsSendException.doAsync(ex, DrawingManagementCommon.Data.UserInfo.GetInstance().UserId, this.Name);
            }
        }

        /// <summary>
        /// 作業内容エリア開閉アイコンのクリックイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void imgWork_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Same toggle applied to the work-content area; its resize handler below also
                // recomputes the detail height.
                if (this.imgWork.Image == this.ImgPlus)
                {
                    // 開く
                    this.Lay_WorkBase.Visible = true;
                    this.imgWork.Image = this.ImgMinus;
                }
                else
                {
                    // 閉じる
                    this.Lay_WorkBase.Visible = false;
                    this.imgWork.Image = this.ImgPlus;
                }
                adjustMeisaiHeight();
            }
            catch (System.Exception ex)
            {
                await DrawingManagementCommon.Error.DmsSendException.doAsync(ex, DrawingManagementCommon.Data.UserInfo.GetInstance().UserId, this.Name);
            }
        }

        /// <summary>
        /// 記事エリア開閉アイコンのクリックイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void imgKiji_Click(object sender, System.EventArgs e)
        {
            try
            {
                // Same toggle applied to the notes area.
                if (this.imgKiji.Image == this.ImgPlus)
                {
                    // 開く
                    this.Lay_Kiji.Visible = true;
                    this.imgKiji.Image = this.ImgMinus;
                }
                else
                {
                    // 閉じる
                    this.Lay_Kiji.Visible = false;
                    this.imgKiji.Image = this.ImgPlus;
                }
                adjustMeisaiHeight();
            }
            catch (System.Exception ex)
            {
                await DrawingManagementCommon.Error.DmsSendException.doAsync(ex, DrawingManagementCommon.Data.UserInfo.GetInstance().UserId, this.Name);
            }
        }

        /// <summary>
        /// 作業内容エリアのサイズ変更時
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void Lay_WorkBase_SizeChanged(object sender, System.EventArgs e)
        {
            try
            {
                // Resizing the work area changes the space left for the detail, so its height is
                // recomputed.
                adjustMeisaiHeight();
            }
            catch (System.Exception ex)
            {
                await DrawingManagementCommon.Error.DmsSendException.doAsync(ex, DrawingManagementCommon.Data.UserInfo.GetInstance().UserId, this.Name);
            }
        }

        /// <summary>
        /// 明細を追加するボタンのクリックイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void Btn_AddRow_Click(object sender, System.EventArgs e)
        {
            try
            {
                // 成立図シートフラグはFALSE（通常見積）固定で行追加
                addRow(false);
                // resetMeisaiId renumbers the detail IDs after the append, giving the new row an
                // ID that Btn_DelLastRow_Click can compare when it looks for the highest one.
                resetMeisaiId(false);
            }
            catch (System.Exception ex)
            {
                await DrawingManagementCommon.Error.DmsSendException.doAsync(ex, DrawingManagementCommon.Data.UserInfo.GetInstance().UserId, this.Name);
            }
        }

        /// <summary>
        /// 明細の末行を削除するボタンのクリックイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void Btn_DelLastRow_Click(object sender, System.EventArgs e)
        {
            try
            {
                FarPoint.Win.Spread.SheetView wkSheet = this.Spr_Result.ActiveSheet;

                //開いている部品番の中で行番号が最大な行を選択する
                int maxMeisai = 0;

                //グループ化解除して削除後(再)グループ化する。グループ化されたまま行削除するとエラーになるため、予め解除した状態で行削除する
                groupOffSpread();

                //最大の明細番号を探す
                for (int idx = 0; idx < wkSheet.Rows.Count; idx++)
                {
                    // The first pass finds the highest detail ID. int.Parse throws on a blank or
                    // non-numeric ID cell, which the catch reports. Example: IDs 1, 2, 3 give
                    // maxMeisai 3.
                    if (maxMeisai < int.Parse(wkSheet.Cells[idx, this.colIdx_MEISAI_ID].Text))
                    {
                        maxMeisai = int.Parse(wkSheet.Cells[idx, this.colIdx_MEISAI_ID].Text);
                    }
                }

                //最大の明細番号と同じ行を消す
                for (int idx = 0; idx < wkSheet.Rows.Count; idx++)
                {
                    //部品番で判定してたけど、枝番号と連動がメンドウだからmeisai_idで判定することにした。stock_flg使って制御も考えたが横軸スクロールした場合が煩雑になるため係る使い方はしない
                    if (int.Parse(wkSheet.Cells[idx, this.colIdx_MEISAI_ID].Value.ToString()) == maxMeisai)
                    {
                        //記事を含めて該当行削除
                        wkSheet.Rows[idx].Remove();
                        // Only the first row carrying the highest ID is removed. With IDs 1, 2, 3,
                        // 3 the row at index 2 goes and the second 3 stays. An empty sheet skips
                        // both loops and removes nothing.
                        break;
                    }
                }

                //ソート完了後、明細部をグループ化
                groupOnSpread();

                // 行追加・削除ボタンを押下できない状態に
                enableDelLastRow();
            }
            catch (System.Exception ex)
            {
                await DrawingManagementCommon.Error.DmsSendException.doAsync(ex, DrawingManagementCommon.Data.UserInfo.GetInstance().UserId, this.Name);
            }
        }

        /// <summary>
        /// 製作日テキスト情報.フォーカスを失ったとき
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Txt_DraftingDate_Leave(object sender, System.EventArgs e)
        {
            // 日付の開始月末を調整
            this.Txt_DraftingDate.Text = this.reEditDate(this.Txt_DraftingDate.Text, false);
        }

        /// <summary>
        /// 採番ボタンのクリックイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void Btn_Saiban_Click(object sender, System.EventArgs e)
        {
            try
            {
                // If validateSaiban throws, the catch reports it and no numbering request is sent.
                validateSaiban();

                using (var req = new DrawingManagementCommon.Trans.DmsWebRequest(this))
                {
                    req.ProcId = DrawingManagementCommon.Const.ProcDefine.PROC_SAIBAN;
                    req.ProcName = DrawingManagementCommon.Lang.DmsLanguage.GetText(DrawingManagementCommon.Lang.LabelId.LABEL_1608);
                    // Numbering uses the same GP0001A_LOAD API as the load, told apart by ProcType
                    // SAIBAN and PROC_SAIBAN. Product code and text, technical category, item name
                    // and model come from the current inputs.
                    req.WebAPI = DrawingManagementCommon.Const.WebAPIDefine.GP0001A_LOAD;
                    req.SetParams(SAVE_REQ_PARAMS.ProcType.ToString(), "SAIBAN");
                    req.SetParams(SAVE_REQ_PARAMS.SEIHIN_CD.ToString(), this.Cmb_Seihin.SelectedValue);
                    req.SetParams(SAVE_REQ_PARAMS.SEIHIN_TYPE.ToString(), this.Cmb_Seihin.Text);
                    req.SetParams(SAVE_REQ_PARAMS.TECH_KBN.ToString(), this.Cmb_TechKbn.SelectedValue);
                    req.SetParams(SAVE_REQ_PARAMS.HINMEI.ToString(), this.Txt_Hinmei.Text);
                    req.SetParams(SAVE_REQ_PARAMS.KATASHIKI.ToString(), this.Txt_Katashiki.Text);
                    req.SetParams(DATA_KBN_PARAMS.DataKbn.ToString(), "K");
                    //流用中ならリクエスト前の画面表示を抑止
                    var res = (isRyuyo == true) ? req.DoPostAsync(false, "") : req.DoPostAsync(true, "");
                    if (res.Result)
                    {
                        //アプリケーションの共通メッセージを共通처리にしました。
                        if (!DrawingManagementCommon.Message.DmsMessage.IsCanContinu(req.ResMessageId))
                        {
                            // A message that cannot be continued closes the whole form, not just
                            // this request.
                            this.Close();
                            return;
                        }

                        // In reuse mode, any message other than I0001 is shown and stops
                        // numbering. Outside reuse, a message that passed IsCanContinu falls
                        // through and the numbering result is applied.
                        if (isRyuyo == true && !string.IsNullOrWhiteSpace(req.ResMessageId) && !req.ResMessageId.Equals("I0001"))
                        {
                            //流用時の部品表存在チェックだけは表示する
                            DrawingManagementCommon.DMSMessageBox.ShowMessage(req.ResMessageId, req.ResMessageArgs);
                            return;

                        }
                        // From here receiveRecordId holds the new record's ID, and the returned
                        // number fills both recordRecordName and the drawing-number label.
                        this.receiveRecordId = req.DeserializeObject<string>(SAVE_RES_PARAMS.RecordId.ToString());
                        this.recordRecordName = req.DeserializeObject<string>(SAVE_RES_PARAMS.SaibanVal.ToString());
                        // A freshly numbered sheet stores revision 1 internally but displays
                        // revision 0, so Lbl_KaiteiNo becomes △0.
                        this.recordKaiteiNo = "1";
                        this.displayKaiteiNo = "0";

                        this.Lbl_Zuban.Text = req.DeserializeObject<string>(SAVE_RES_PARAMS.SaibanVal.ToString());
                        this.Lbl_KaiteiNo.Text = "△" + this.displayKaiteiNo;
                        this.Lbl_Status.Text = "【" + DrawingManagementCommon.Lang.DmsLanguage.GetText(DrawingManagementCommon.Lang.LabelId.LABEL_1406) + "】";
                        this.Btn_Saiban.Enabled = false;

                        // コントロール有効
                        this.ControlEnabled(true);
                        // Controls and both spreads are unlocked only now, undoing the lock
                        // applied when the new screen loaded.
                        this.Spr_Kaitei.ActiveSheet.OperationMode = FarPoint.Win.Spread.OperationMode.Normal;
                        this.Spr_Result.ActiveSheet.OperationMode = FarPoint.Win.Spread.OperationMode.Normal;

                        // 初期行追加（成立図シートの初期行：5、通常見積の初期行：10…合計15）
                        System.Data.DataTable dtNewMeisai = (System.Data.DataTable)this.Spr_Result.DataSource;
                        // Five rows are added with the flag true, then ten with false, giving 15
                        // starting rows. resetMeisaiId then renumbers all of them once.
                        for (int rowIdx = 0; rowIdx < 5; rowIdx++)
                        {
                            addRow(true);
                        }
                        for (int rowIdx = 0; rowIdx < 10; rowIdx++)
                        {
                            addRow(false);
                        }
                        resetMeisaiId(false);

                        //登録済みフラグをオン
                        isUpdated = true;

                        // 添付ファイルを有効にする
                        setUcUploadAddedFiles(true);
                    }
                }
            }
            catch (System.Exception ex)
            {
                await DrawingManagementCommon.Error.DmsSendException.doAsync(ex, DrawingManagementCommon.Data.UserInfo.GetInstance().UserId, this.Name);
            }

        }

        /// <summary>
        /// 指図書から取込ボタンのクリックイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void Btn_ImportShijisho_Click(object sender, System.EventArgs e)
        {
            try
            {
                // The dialog is modal, and a null ShijishoList afterwards leaves the detail and
                // row buttons untouched.
                GP0001_Dialog f = new GP0001_Dialog();
                f.ShowDialog();

                if (f.ShijishoList != null)
                {
                    System.Data.DataTable retData = f.ShijishoList;
                    f.Dispose();
                    System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.WaitCursor;
                    // setMeisaiData runs only for a non-empty list, but enableDelLastRow runs for
                    // any non-null result, including an empty table.
                    if (retData.Rows.Count > 0)
                    {
                        setMeisaiData(retData, SET_MEISAI_TYPE.SHIJISHO);
                    }
                    // 行追加・削除ボタンを押下できない状態に
                    enableDelLastRow();
                }
            }
            catch (System.Exception ex)
            {
                await DrawingManagementCommon.Error.DmsSendException.doAsync(ex, DrawingManagementCommon.Data.UserInfo.GetInstance().UserId, this.Name);
            }
            finally
            {
                // The wait cursor set above is reset here even when setMeisaiData throws.
                System.Windows.Forms.Cursor.Current = System.Windows.Forms.Cursors.Default;
            }
        }
    }
}
