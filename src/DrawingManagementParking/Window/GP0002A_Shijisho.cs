/*
 * Runs the instruction-sheet edit screen: loading, filling the header, detail grid and
 * attached-file list from server responses, and inserting or deleting detail rows. On load,
 * InitForm prepares the controls, then either a new sheet is started from server defaults or an
 * existing one is fetched by its record id; SearchLoadUpd can also be given a sheet number, and
 * that sheet's contents are pulled into the current form. Form fields such as
 * recordIdShijishoHeader, kaiteiNo, the status codes, isCheckOut, isSaiban and IsShow carry state
 * between these methods. Detail rows are ordered by a screen sort number counted from 100000, and
 * every rebind goes through fnc.SetKouban.
 */
using DrawingManagementCommon;
using DrawingManagementCommon.Const;
using DrawingManagementParking.Common;
using DrawingManagementCommon.Trans;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.Files;
using DrawingManagementCommon.Lang;
using DrawingManagementCommon.Error;
using DrawingManagementCommon.Data;
using DrawingManagementParking.Const;
using DrawingManagementParking.Common;
using DrawingManagementParking.Window;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Stec.Common.Utility;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Net.Http;
using System.Windows.Forms;
using static DrawingManagementParking.Common.ShijishoCommonFunc;

namespace DrawingManagementParking.Window
{
    public partial class GP0002A_Shijisho : DmsBaseForm
    {
        /// <summary>
        /// Appends one row to the given detail table. The row is marked as added and shown with the
        /// add marker. It is flagged as neither deleted nor cancelled and is tied to the current
        /// header record id and revision number.
        /// </summary>
        private void AddEmptyRowMeisaiTable(System.Data.DataTable dataTable)
        {
            System.Data.DataRow firstRow = dataTable.NewRow();
            firstRow[TBW_SHIJISHO_MEISAI.RECORD_ID.ToString()] = recordIdShijishoHeader;
            firstRow[TBW_SHIJISHO_MEISAI.SHIJISHO_KAITEI_NO.ToString()] = kaiteiNo;
            // The detail number is one more than what GetMaxValue returns for MEISAI_NO. If it
            // returns 5, the new row gets 6.
            firstRow[TBW_SHIJISHO_MEISAI.MEISAI_NO.ToString()] = GetMaxValue(dataTable, null, TBW_SHIJISHO_MEISAI.MEISAI_NO.ToString()) + 1;
            firstRow[TBW_SHIJISHO_MEISAI.ROW_DEL_FLG.ToString()] = "0";
            firstRow[TBW_SHIJISHO_MEISAI.ROW_ADD_FLG.ToString()] = "1";
            firstRow[SHIJISHO_MEISAI.ROW_ADD_FLG_VIEW.ToString()] = ROW_ADD_VIEW_STRING;
            firstRow[TBW_SHIJISHO_MEISAI.TEHAI_TORIKESHI_FLG.ToString()] = "0";
            // An empty table starts the screen sort order at 100000, the same base SetMeisaiInfo
            // uses. Otherwise the row goes after the current maximum: with a maximum of 100002 it
            // gets 100003.
            if (dataTable.Rows.Count == 0)
            {
                firstRow[SHIJISHO_MEISAI.SORT_NO_GAMEN.ToString()] = 100000;
            }
            else
            {
                firstRow[SHIJISHO_MEISAI.SORT_NO_GAMEN.ToString()] = GetMaxValue(dataTable, null, SHIJISHO_MEISAI.SORT_NO_GAMEN.ToString()) + 1;
            }
            firstRow[SHIJISHO_MEISAI.ZUBAN_INFO_GET_FLG.ToString()] = "0";
            dataTable.Rows.Add(firstRow);

            // The grid-dependent refreshes run after the row is in the table, so the delete-button
            // state and colours reflect the new row count.
            EnableJudgeBtn_DelLastRow();
            ChangeBackColorMaisaiSpread();
        }

        #region 呼び出し系

        /// <summary>
        /// フォームロードイベント
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void GP0002_Shijisho_Load(object sender, EventArgs e)
        {
            // Exceptions are reported through DmsSendException instead of propagating from this
            // async void handler. The finally block restores the cursor and reapplies mode and
            // enablement on every path, including the early returns.
            try
            {
                // Returning here still runs the finally block, so SetGamenMode and SetEnabledGamen
                // are called in the designer too.
                if (DesignMode)
                {
                    return;
                }

                // 砂時計にする
                this.Cursor = System.Windows.Forms.Cursors.WaitCursor;

                // InitForm must run before either load path, because both paths write into the
                // file control and the grid it sets up.
                InitForm();

                // An empty record id means a new sheet. Otherwise an existing record is loaded.
                bool isLoadInit = string.IsNullOrEmpty(recordIdShijishoHeader);
                if (isLoadInit)
                {
                    Lbl_ShijishoNo.Text = string.Empty;
                    using (DmsWebRequest req = new DmsWebRequest(this))
                    {
                        req.ProcId = ProcDefine.NG2111Shijisho;
                        // LOAD_INS asks the server for the data needed to start a new sheet.
                        fnc.SetCommonParams(req, PROC_TYPE.LOAD_INS);

                        // Reading Result blocks until the post completes, so the steps below run
                        // only after the response arrives.
                        var res = req.DoPostAsync(asynchro: true);
                        // On a failed post this returns with no message, and IsShow stays unset.
                        if (!res.Result)
                        {
                            return;
                        }
                        else if (!string.IsNullOrWhiteSpace(req.ResMessageId))
                        {
                            // A message id from the server is shown, and the form is left without
                            // combo data or initial status.
                            DMSMessageBox.ShowMessage(req.ResMessageId, req.ResMessageArgs);
                            return;
                        }

                        // Combo lists and default distribution names come from the same LOAD_INS
                        // response.
                        fnc.SetInitComboBox(req);
                        fnc.SetHaifuDefaultName(req);

                        // The status is reset only after the response was accepted, and IsShow is
                        // set last.
                        SetInitStatus();
                        IsShow = true;
                    }
                }
                else
                {
                    // With no sheet number, SearchLoadUpd treats the call as the initial load of
                    // recordIdShijishoHeader.
                    SearchLoadUpd();
                }
            }
            catch (Exception ex)
            {
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, this.Name);
            }
            finally
            {
                // 砂時計をもとに戻す
                this.Cursor = System.Windows.Forms.Cursors.Default;

                SetGamenMode();
                SetEnabledGamen();
            }
        }

        /// <summary>
        /// Resets the state of a new, unsaved sheet. Registration and approval codes become "0", it
        /// is not checked out, the revision becomes "0" and isSaiban is false. Only the
        /// registration label gets text.
        /// </summary>
        public void SetInitStatus()
        {
            isSaiban = false;
            Lbl_TourokuStatusName.Text = DmsLanguage.GetText(LabelId.TourokuStatusName);
            tourokuStatusCD = "0";
            Lbl_ShoninStatusName.Text = string.Empty;
            shoninStatusCD = "0";
            isCheckOut = "0";
            kaiteiNo = "0";
        }

        /// <summary>
        /// A null or blank shijishoNo loads the current record by its record id and fills every
        /// field. A sheet number instead loads that sheet and pulls its data into the current
        /// record: detail rows are re-tied to this record id, its files are downloaded and
        /// re-attached, and only part of the header is replaced.
        /// </summary>
        private void SearchLoadUpd(string shijishoNo = null)
        {
            bool isInitLoad = string.IsNullOrWhiteSpace(shijishoNo);

            using (DmsWebRequest req = new DmsWebRequest(this))
            {
                bool rt;
                req.ProcId = ProcDefine.NG2111Shijisho;
                fnc.SetCommonParams(req, PROC_TYPE.LOAD_UPD);

                // 表示対象レコードクラス
                if (isInitLoad)
                {
                    req.SetParams(Const.ConstValueParking.ReqParams.RecordId, recordIdShijishoHeader);
                }
                else
                {
                    req.SetParams(REQ_SHIJI.ShijishoNo, shijishoNo);
                }

                var res = req.DoPostAsync(asynchro: true);
                rt = res.Result;
                // A failed post or a returned message id leaves the screen unchanged. Unlike the
                // load handler, no message is shown here.
                if (!rt || !string.IsNullOrWhiteSpace(req.ResMessageId))
                {
                    return;
                }

                // A returned main-file entry takes priority. The file import replaces all of the
                // header, detail and file filling below, and isSaiban, IsShow and the mode refresh
                // are skipped.
                var mainFileInfo = req.DeserializeObject<DmsRecordFile>(REQ_SHIJI.MainFileInfo.ToString());
                // テンプレートから取り込んだ指示書情報を反映する場合はテンプレートの指示書情報を反映する
                if(mainFileInfo != null)
                {
                    ImportShijishoInfoFromMainFile(mainFileInfo);
                    return;
                }

                // ヘッダー情報
                SetHeaderInfo(req, isInitLoad);

                // 指示書明細情報(スプレッド)
                SetMeisaiInfo(req, isInitLoad);

                // 添付ファイル一覧(スプレッド)
                SetSubFileInfo(req, isInitLoad);

                // isSaiban is set only after header, details and files have been filled.
                isSaiban = true;

                // The mode is set before ChangeValue and the colouring. The detail grid is then
                // locked with EnabledShijishoMaisaiSpread(false) before the general enablement is
                // applied.
                SetGamenMode();

                ChangeValue();
                ChangeBackColorMaisaiSpread();
                EnabledShijishoMaisaiSpread(false);

                SetEnabledGamen();
                EnableJudgeBtn_DelLastRow();
                IsShow = true;

                // Only the initial load of an existing record reads the attribute revision-change
                // list. A non-empty list is shown to the user.
                if (isInitLoad)
                {
                    var zokuseiChangeList = req.DeserializeObject<DataTable>(REQ_SHIJI.ZokuseiKaiteiChgList);
                    if(zokuseiChangeList.Rows.Count > 0)
                    {
                        fnc.ShowKaiteiChangeList(zokuseiChangeList);
                    }
                }
            }
        }

        /// <summary>
        /// ヘッダーエリアのデータ表示を行う
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isInitLoad">初期表示かどうか</param>
        public void SetHeaderInfo(DmsWebRequest req, bool isInitLoad)
        {
            // The header is a JSON token from the response, indexed by column name. Keys read with
            // a plain .ToString() must be present, while those read with ?. may be missing.
            var shijishoHeader = req.ResJson[REQ_SHIJI.ShijishoHeader.ToString()];
            if(isInitLoad)
            {
                // 改定No.・登録状態区分・承認状況区分・承認状況ラベル文言・承認日時・(改定されてるか)・(改定識別区分名称)
                var recordInfo = fnc.GetRecordInfo(req);
                // The revision number, approval code, approval label and date come from
                // fnc.GetRecordInfo, not from the header token.
                kaiteiNo = recordInfo[TBW_RECORD.KAITEI_NO];
                shoninStatusCD = recordInfo[TBW_RECORD.SHONIN_KBN];
                Lbl_ShoninStatusName.Text = recordInfo[COLUMNS.STATUS_NAME];
                Lbl_ShoninDate.Text = recordInfo[TBW_RECORD.SHONIN_DATE];
                // Any check-out value other than "1" is stored as "0", so isCheckOut only ever
                // holds "1" or "0".
                isCheckOut = "1".Equals(recordInfo[REQ_SHIJI.CHECK_OUT]) ? "1" : "0";

                tourokuStatusCD = shijishoHeader[TBW_SHIJISHO_HEADER.TOUROKU_KBN.ToString()]?.ToString();
                Lbl_TourokuStatusName.Text = shijishoHeader[COLUMNS.TOROKU_NAME.ToString()]?.ToString();

                // The combos are filled before their SelectedValue is set below, so the stored
                // codes can match list items.
                fnc.SetInitComboBox(req);

                // 指示書NO
                Lbl_ShijishoNo.Text = shijishoHeader[TBW_SHIJISHO_HEADER.SHIJISHONO.ToString()].ToString();
                // 製品区分
                Cmb_SeihinKbn.SelectedValue = shijishoHeader[TBW_SHIJISHO_HEADER.SEIHIN_KBN.ToString()].ToString();
                // 文書区分
                Cmb_Bunsho.SelectedValue = shijishoHeader[TBW_SHIJISHO_HEADER.BUNSHO_CODE.ToString()].ToString();
                // サク番
                Txt_Sakuban.Text = shijishoHeader[TBW_SHIJISHO_HEADER.SAKUBAN.ToString()].ToString();
                // MG番
                Txt_Magoban.Text = shijishoHeader[TBW_SHIJISHO_HEADER.MAGOBAN.ToString()].ToString();
                // 発行者名
                Txt_HakkoName.Text = shijishoHeader[TBW_SHIJISHO_HEADER.HAKKO_NAME.ToString()].ToString();

                // 関連指示書No①
                Txt_KanrenShijishoNo1.Text = shijishoHeader[TBW_SHIJISHO_HEADER.KANREN_SHIJISHONO_1.ToString()].ToString();
                // 関連指示書No②
                Txt_KanrenShijishoNo2.Text = shijishoHeader[TBW_SHIJISHO_HEADER.KANREN_SHIJISHONO_2.ToString()].ToString();
                // 関連指示書No③
                Txt_KanrenShijishoNo3.Text = shijishoHeader[TBW_SHIJISHO_HEADER.KANREN_SHIJISHONO_3.ToString()].ToString();

                // 型式（生産タブ側の値）
                var seisanKatashiki = Stec.Common.Utility.ConvertUtility.ToString(shijishoHeader[TBW_SHIJISHO_HEADER.KATASHIKI.ToString()], "");
                // ConvertUtility.ToString falls back to "" for the model and delivery fields. The
                // literal text "null" is also shown as empty.
                var seisanNonyusaki = Stec.Common.Utility.ConvertUtility.ToString(shijishoHeader[TBW_SHIJISHO_HEADER.NONYUSAKI.ToString()], "");
                Txt_Katashiki.Text = "null".Equals(seisanKatashiki) ? string.Empty : seisanKatashiki;
                Txt_Nonyusaki.Text = "null".Equals(seisanNonyusaki) ? string.Empty : seisanNonyusaki;

            }
            else
            {
                // In copy mode the sheet number typed into the call-up box becomes related sheet
                // no. 1, and the other two related numbers are cleared. Sheet number, product,
                // document, work numbers and issuer are left as they were.
                Txt_KanrenShijishoNo1.Text = Txt_ShijishoNoYobidashi.Text;
                Txt_KanrenShijishoNo2.Text = "";
                Txt_KanrenShijishoNo3.Text = "";
            }
           
            // メール配信GrpID
            Cmb_MailHaishinGroup.SelectedValue = shijishoHeader[TBW_SHIJISHO_HEADER.MAIL_GROUP_ID.ToString()].ToString();
            // 発行理由
            Txt_HakkoRiyu.Text = shijishoHeader[TBW_SHIJISHO_HEADER.HAKKO_RIYU.ToString()].ToString();
            // 実施
            Txt_Jisshi.Text = shijishoHeader[TBW_SHIJISHO_HEADER.JISSHI.ToString()].ToString();
            // BAD Code
            Cmb_BadCode.Text = shijishoHeader[TBW_SHIJISHO_HEADER.BAD_CODE.ToString()].ToString();
            // 部品表No.
            Txt_BuhinhyoNo.Text = shijishoHeader[TBW_SHIJISHO_HEADER.BUHINHYO_NO.ToString()].ToString();
            // 原図訂正
            Chk_GenzuTeiseiSumi.Checked = ConvertUtility.ToBoolean(shijishoHeader[TBW_SHIJISHO_HEADER.GENZU_TEISEI_SUMI.ToString()]);
            // Each correction checkbox is set independently from its own column through
            // ConvertUtility.ToBoolean.
            Chk_GenzuTeiseiMi.Checked = ConvertUtility.ToBoolean(shijishoHeader[TBW_SHIJISHO_HEADER.GENZU_TEISEI_MI.ToString()]);
            Chk_GenzuTeiseiFuyo.Checked = ConvertUtility.ToBoolean(shijishoHeader[TBW_SHIJISHO_HEADER.GENZU_TEISEI_FUYO.ToString()]);
            Chk_GenzuTeiseiHikaeSumi.Checked = ConvertUtility.ToBoolean(shijishoHeader[TBW_SHIJISHO_HEADER.GENZU_TEISEI_HIKAESUMI.ToString()]);
            // 備考
            Txt_Biko.Text = shijishoHeader[TBW_SHIJISHO_HEADER.BIKO.ToString()].ToString();
            // Dﾀﾞﾝ
            Txt_DaisuD.Text = shijishoHeader[TBW_SHIJISHO_HEADER.DAISU_D.ToString()].ToString();
            // Cﾀﾞﾝ
            Txt_DaisuC.Text = shijishoHeader[TBW_SHIJISHO_HEADER.DAISU_C.ToString()].ToString();
            // Bﾀﾞﾝ
            Txt_DaisuB.Text = shijishoHeader[TBW_SHIJISHO_HEADER.DAISU_B.ToString()].ToString();
            // Aﾀﾞﾝ
            Txt_DaisuA.Text = shijishoHeader[TBW_SHIJISHO_HEADER.DAISU_A.ToString()].ToString();
            // 特記事項
            Txt_Tokki.Text = shijishoHeader["TOKKIJIKO"].ToString();
            
            // 手配SeqNo
            if(isInitLoad)
            {
                // The arrangement sequence number is kept only for the record's own load. A copied
                // sheet starts with it empty.
                Txt_Tehaiseqno.Text = shijishoHeader["TEHAISEQNO"].ToString();
            } else
            {
                Txt_Tehaiseqno.Text = string.Empty;
            }
            // メール配信チェックボックス
            Chk_MaileHaishin.Checked = "1".Equals(shijishoHeader["TEHAI_SHIJIMAIL_FLG"].ToString());

            // 希望納期
            var kiboNoki = fnc.InspectionDateTimeFormat(shijishoHeader[TBW_SHIJISHO_HEADER.KIBO_NOKI.ToString()].ToString(), "yyyy/MM/dd");
            // When the stored date cannot be read as yyyy/MM/dd, the raw text is put into the date
            // control instead of a value.
            if (!kiboNoki.HasValue)
            {
                Date_KiboNoki.Text = shijishoHeader[TBW_SHIJISHO_HEADER.KIBO_NOKI.ToString()].ToString();
            }
            else
            {
                Date_KiboNoki.Value = kiboNoki.Value;
            }

            // 配布先発行者
            fnc.SetHaifuSaki(shijishoHeader);

            if (!isInitLoad)
            {
                Txt_ShijishoNoYobidashi.Text = "";
            }
        }

        /// <summary>
        /// 指示書明細情報(スプレッド)のデータ表示を行う
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isInitLoad"></param>
        private void SetMeisaiInfo(DmsWebRequest req, bool isInitLoad)
        {
            // If the response has no detail table, the grid keeps its previous data source.
            var tableMeisai = req.DeserializeObject<DataTable>(REQ_SHIJI.ShijishoMeisai.ToString());
            if (tableMeisai != null)
            {
                // ComplementMeisaiTable runs first, because the loop writes SORT_NO_GAMEN and
                // RECORD_ID into each row.
                ComplementMeisaiTable(tableMeisai);
                for (int i = 0; i < tableMeisai.Rows.Count; i++)
                {
                    var row = tableMeisai.Rows[i];
                    // Sort numbers follow the received row order from 100000, so the third row
                    // gets 100002.
                    row[SHIJISHO_MEISAI.SORT_NO_GAMEN.ToString()] = i + 100000;
                    if (!isInitLoad)
                    {
                        // In copy mode each row is re-tied to the current record so it is saved
                        // under this sheet.
                        row[TBW_SHIJISHO_MEISAI.RECORD_ID.ToString()] = recordIdShijishoHeader;
                    }
                }

                // An empty result still gets one blank added row, so the grid never starts with
                // zero rows.
                if (tableMeisai.Rows.Count == 0)
                {
                    AddEmptyRowMeisaiTable(tableMeisai);
                }

                Spr_ShijishoMeisai.DataSource = fnc.SetKouban(tableMeisai);
            }
        }

        /// <summary>
        /// 添付ファイル一覧(スプレッド)のデータ表示を行う
        /// </summary>
        /// <param name="req"></param>
        /// <param name="isInitLoad"></param>
        private void SetSubFileInfo(DmsWebRequest req, bool isInitLoad)
        {
            // On the record's own load, the file control only points at this record and revision.
            // Editing is allowed only when the record is checked out.
            if (isInitLoad)
            {
                Con_AddedFiles.DispRecordId(recordIdShijishoHeader);
                Con_AddedFiles.DispKaiteiNo(kaiteiNo);
                Con_AddedFiles.DispEditable("1".Equals(isCheckOut));
                Con_AddedFiles.SetRecordId();
            }
            else
            {
                // In copy mode the files listed for the source sheet replace the current list,
                // which is emptied first.
                var tableFile = req.DeserializeObject<DataTable>(REQ_SHIJI.ShijishoAddedFiles.ToString());
                tableFile = fnc.ComplementFileDataTable(tableFile);
                DataTable dtSourceFile = (DataTable)Con_AddedFiles.Spd_FileRelated.ActiveSheet.DataSource;

                dtSourceFile.Rows.Clear();

                // With no source files, the list is simply left empty.
                if (tableFile.Rows.Count == 0)
                {
                    return;
                }

                // The user is told to choose a download folder. Cancelling the dialog leaves the
                // file list empty.
                DMSMessageBox.ShowMessage("IP0006");
                var selectFolder = new FolderBrowserDialog();
                selectFolder.Description = "フォルダを指定してください。";
                selectFolder.SelectedPath = "";
                selectFolder.ShowNewFolderButton = true;
                if (selectFolder.ShowDialog(this) != DialogResult.OK)
                {
                    return;
                }

                string folderName = selectFolder.SelectedPath;
                List<string> filePathList = new List<string>();
                foreach (DataRow row in tableFile.Rows)
                {
                    // KAITEI_NO is parsed with int.Parse, so a non-numeric value throws and is
                    // caught by the caller's handler.
                    DmsRecordFile file = new DmsRecordFile
                    {
                        RECORD_ID = row["RECORD_ID"].ToString(),
                        KAITEI_NO = int.Parse(row["KAITEI_NO"].ToString()),
                        RECORD_NAME = Lbl_ShijishoNo.Text,
                        FILE_ID = row["FILE_ID"].ToString(),
                        FILE_NAME = row["FILE_NAME"].ToString(),
                        DOC_KIND_KBN = row["DOC_KIND_KBN"].ToString(),
                    };

                    file.SetHiddenPath(false);
                    // Only files whose download succeeds are collected. Their path is built from
                    // the folder and the hidden file name set by SetHiddenPath.
                    if (file.DownloadSaveAt(this, folderName, true, true))
                    {
                        string filePath = Path.Combine(folderName, file.Hidden_FileName);
                        filePathList.Add(filePath);
                    }
                }

                // The downloaded files are added to the control together in one call, and only
                // when at least one succeeded.
                if (filePathList.Count > 0)
                {
                    Con_AddedFiles.addKanrenFile(filePathList.ToArray());
                }
            }
        }

        #endregion 呼び出し系

        #region フォーム操作系

        /// <summary>
        /// フォーム全体を部分的な初期化
        /// </summary>
        private void InitForm()
        {
            // The file control starts read-only, bound to this form, allows several files, and
            // filters dialogs to Excel and PDF. SearchLoadUpd later decides whether it is
            // editable.
            Con_AddedFiles.DispEditable(false);
            Con_AddedFiles.DispForm(this);
            Con_AddedFiles.SetRecordId();
            Con_AddedFiles.isMulti(true);
            Con_AddedFiles.filter(fnc.FilterList);
            Con_AddedFiles.filterDialog("Excelブック(*.xls;*.xlsx)|*.xls;*.xlsx|PDF(*.pdf)|*.pdf");

            SetIcon();
            SetLabel();
            InitSpread();
        }

        private void SetIcon()
        {
            // Each section icon starts as the minus image, and the view-only model label and text
            // box start hidden.
            Img_ShijishoHeader.Image = fnc.ImgMinus;
            Lbl_View_Katashiki.Visible = false;
            Txt_View_Katashiki.Visible = false;
            Img_SeisakuOrder.Image = fnc.ImgMinus;
            Img_Tokki.Image = fnc.ImgMinus;
        }

        private void SetLabel()
        {
            // The four drawing-correction checkboxes take their captions from the language
            // resources.
            Chk_GenzuTeiseiSumi.Text = DmsLanguage.GetText(LabelId.GenzuTeiseiFlg_Zumi);
            Chk_GenzuTeiseiMi.Text = DmsLanguage.GetText(LabelId.GenzuTeiseiFlg_UnComp);
            Chk_GenzuTeiseiFuyo.Text = DmsLanguage.GetText(LabelId.GenzuTeiseiFlg_Fuyo);
            Chk_GenzuTeiseiHikaeSumi.Text = DmsLanguage.GetText(LabelId.GenzuTeiseiFlg_HikaeAri);
        }

        /// <summary>
        /// 指示書明細を初期化
        /// </summary>
        private void InitSpread()
        {
            // Each call adds another Change and CellClick subscription, so this belongs in the
            // one-time InitForm path.
            fnc.InitSpread(listConfAry);
            Spr_ShijishoMeisai.Change += new FarPoint.Win.Spread.ChangeEventHandler(Spr_ShijishoDetailInfo_Change);
            Spr_ShijishoMeisai.CellClick += new FarPoint.Win.Spread.CellClickEventHandler(Spr_ShijishoDetailInfo_CellClick);
        }

        /// <summary>
        /// Inserts a new detail row above the active row, then refreshes the enabling of the delete
        /// button.
        /// </summary>
        private async void InsertRow(object sender, EventArgs e)
        {
            try
            {
                var rowIndex = Spr_ShijishoMeisai.ActiveSheet.ActiveRowIndex;
                InsertRow(rowIndex, true);
                EnableJudgeBtn_DelLastRow();
            }
            catch (Exception ex)
            {
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, this.Name);
            }
        }

        private void InsertRow(int rowIndex, bool insertUp)
        {
            // The new row's position comes from the sort number shown in the active row's cell.
            // That text must be an integer or int.Parse throws.
            int columnSort = int.Parse(Spr_ShijishoMeisai.ActiveSheet.Cells[rowIndex, meisaiColumnIndex.SORT_NO_GAMEN].Text);

            // 行挿入
            dataSource = (DataTable)Spr_ShijishoMeisai.ActiveSheet.DataSource;
            var row = dataSource.NewRow();
            // The new row gets the same added, not-deleted, not-cancelled flags and the same
            // record and revision as rows made by AddEmptyRowMeisaiTable.
            row[TBW_SHIJISHO_MEISAI.MEISAI_NO.ToString()] = GetMaxValue(dataSource, null, TBW_SHIJISHO_MEISAI.MEISAI_NO.ToString()) + 1;
            row[TBW_SHIJISHO_MEISAI.ROW_ADD_FLG.ToString()] = "1";
            row[TBW_SHIJISHO_MEISAI.ROW_DEL_FLG.ToString()] = "0";
            row[TBW_SHIJISHO_MEISAI.TEHAI_TORIKESHI_FLG.ToString()] = "0";
            row[SHIJISHO_MEISAI.ZUBAN_INFO_GET_FLG.ToString()] = "0";
            row[TBW_SHIJISHO_MEISAI.RECORD_ID.ToString()] = recordIdShijishoHeader;
            row[TBW_SHIJISHO_MEISAI.SHIJISHO_KAITEI_NO.ToString()] = kaiteiNo;
            // IncrementTargetIntValue is called with the sort value the new row will take, before
            // that row joins the table. If the active row has 100003, inserting above gives the
            // new row 100003 and inserting below gives 100004.
            IncrementTargetIntValue(dataSource, SHIJISHO_MEISAI.SORT_NO_GAMEN.ToString(), insertUp ? columnSort : columnSort + 1);
            row[SHIJISHO_MEISAI.SORT_NO_GAMEN.ToString()] = insertUp ? columnSort : columnSort + 1;

            // The table index matches the sort placement: the active index when inserting above,
            // the next index when inserting below.
            dataSource.Rows.InsertAt(row, insertUp ? rowIndex : rowIndex + 1);
            // After rebinding, the new row becomes the active cell and is locked. Only that row is
            // revalued and recoloured.
            Spr_ShijishoMeisai.DataSource = fnc.SetKouban(dataSource);
            Spr_ShijishoMeisai.ActiveSheet.SetActiveCell(insertUp ? rowIndex : rowIndex + 1, 0);

            fnc.EnabledShijishoMaisaiSpread(insertUp ? rowIndex : rowIndex + 1, false);

            ChangeValue(insertUp ? rowIndex : rowIndex + 1);
            ChangeBackColorMaisaiSpread(insertUp ? rowIndex : rowIndex + 1);
        }

        /// <summary>
        /// Deletes every row in every selected range. Rows are first marked in the delete-mark
        /// column and then removed, so a selection's indexes are not shifted while it is being
        /// marked.
        /// </summary>
        private async void DeleteRow(object sender, EventArgs e)
        {
            try
            {

                // 削除対象行の行インデックス取得
                var cellRange = Spr_ShijishoMeisai.ActiveSheet.GetSelections();

                foreach (var range in cellRange)
                {
                    for (int rowIndex = range.Row; rowIndex < range.Row + range.RowCount; rowIndex++)
                    {
                        Spr_ShijishoMeisai.ActiveSheet.Cells[rowIndex, meisaiColumnIndex.DALETE_MARK].Text = "1";
                    }
                }

                // 削除マークの付いた行を除去
                for (int i = 0; i < Spr_ShijishoMeisai.ActiveSheet.Rows.Count; i++)
                {
                    // After removing a row, i is decremented so the row that moved up into index i
                    // is checked too.
                    if ("1".Equals(Spr_ShijishoMeisai.ActiveSheet.Cells[i, meisaiColumnIndex.DALETE_MARK].Text))
                    {
                        Spr_ShijishoMeisai.ActiveSheet.Rows.Remove(i, 1);
                        i--;
                    }
                }

                var src = (DataTable)Spr_ShijishoMeisai.DataSource;
                // AcceptChanges drops any rows left in the Deleted state and marks the remaining
                // rows Unchanged. Added rows are still recognised through their ROW_ADD_FLG
                // column.
                src.AcceptChanges();

                // 行削除
                src = (DataTable)Spr_ShijishoMeisai.DataSource;
                Spr_ShijishoMeisai.DataSource = fnc.SetKouban(src);

                // If every row was deleted, one blank added row is put back so the grid is never
                // left empty.
                if (Spr_ShijishoMeisai.ActiveSheet.Rows.Count == 0)
                {
                    //一行もなくなったので空行を追加
                    System.Data.DataTable dataTable = (System.Data.DataTable)Spr_ShijishoMeisai.DataSource;

                    AddEmptyRowMeisaiTable(dataTable);
                    Spr_ShijishoMeisai.DataSource = fnc.SetKouban(dataTable); ;
                }

                EnableJudgeBtn_DelLastRow();
            }
            catch (Exception ex)
            {
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, this.Name);
            }
        }

        #endregion フォーム操作系
    }
}
