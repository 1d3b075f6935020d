/*
 * Builds and fills the copy request screen. Both constructors store their arguments, turning null
 * into empty, and call initForm. initForm wires the events, loads the request and master lists
 * through fnc.loadCopyRequest, and then sets the mode, the header and the detail sheet.
 * setGamenMode picks gamenMode from the request status and the user's rights and may take an
 * exclusive lock; setControls and setSpread read gamenMode, so they run after it. initSpread fills
 * colIdxList, which is passed to fnc together with the sheet.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Threading.Tasks;
using System.Windows.Forms;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Lang;
using DrawingManagementCommon.Trans;
using DrawingManagementParking.Common;
using DrawingManagementParking.Data;
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;
using static DrawingManagementParking.Common.CopyRequestCommonFunc;

namespace DrawingManagementParking.Window
{
    /// <summary>
    /// G8002PR_CopyRequest_N（立駐のコピー依頼）：コンストラクタ、初期表示（サーバーからの読込）、
    /// ヘッダー・印刷設定の表示、画面モードによる Enabled 制御、明細スプレッド
    /// </summary>
    public partial class G8002PR_CopyRequest_N : DmsBaseForm
    {
        /// <summary>
        /// 開いているコピー依頼のレコードID（CommonAction が同じ依頼の画面を探すのに使う）
        /// </summary>
        public string PARAM_ID { get { return _recordId_CopyRequest; } }

        /// <summary>
        /// 既存のコピー依頼を開く（新規のときは recordId が空）
        /// </summary>
        public G8002PR_CopyRequest_N(string recordId)
        {
            InitializeComponent();
            // A null id becomes empty, and an empty id is what later marks the request as new.
            this._recordId_CopyRequest = recordId ?? string.Empty;
            initForm();
        }

        /// <summary>
        /// 指示書からコピー依頼を作る
        /// </summary>
        /// <param name="recordIdShijisho">指示書のレコードID</param>
        /// <param name="sagyo">作業</param>
        /// <param name="sakuban">作番</param>
        /// <param name="seihinKbn">製品区分</param>
        /// <param name="haifuCnt">配布数（全体の部数）</param>
        public G8002PR_CopyRequest_N(string recordIdShijisho, string sagyo, string sakuban, string seihinKbn, int haifuCnt)
        {
            InitializeComponent();
            // The request id is always empty here, so the screen opens a new request built from
            // the instruction sheet's values.
            this._recordId_CopyRequest = string.Empty;
            this._recordID_Shijisho = recordIdShijisho ?? string.Empty;
            this._sagyo = sagyo ?? string.Empty;
            this._sakuban = sakuban ?? string.Empty;
            this._seihinKbn = seihinKbn ?? string.Empty;
            this._haifuCnt = haifuCnt;
            initForm();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 初期表示：サーバーから依頼・マスタを読み、画面モードを決めて表示する。
        /// 読めなかったときは isShow が false のまま。
        /// </summary>
        private void initForm()
        {
            try
            {
                // GamenId must be set before SetFormTitle, which is given it.
                this.GamenId = DmsCommonConstValue.FormId.G8002PR_COPYREQUEST_N_R;
                this.SetFormTitle(this.GamenId);
                // "R" is the same data kind that is sent as DataKbn with every post from this
                // screen.
                this.fnc = new CopyRequestCommonFunc("R");
                this.header = new CopyRequestHeaderInfo();
                this.meisai = new BindingList<CopyRequestMeisaiInfo>();
                // Default requested delivery date; loadCopyRequest replaces it only with a
                // non-blank date from the server.
                this.kiboNoki = DateTime.Today.ToString("yyyy/MM/dd");
                this._recordId_CopyRequest = this._recordId_CopyRequest ?? string.Empty;
                // Events are wired before loading so that the Shown handler exists even when
                // loading fails or throws.
                initEvents();

                // On failure isShow stays false and the form closes when it is shown.
                if (!loadCopyRequest()) return;

                initSpread();
                // The sheet always starts with at least one row, even for a request with no
                // detail.
                if (meisai.Count == 0) meisai.Add(new CopyRequestMeisaiInfo());

                // The product combo box is bound only when the list has rows; otherwise it is left
                // unbound here.
                if (productKbnList != null && productKbnList.Rows.Count > 0)
                {
                    Cmb_ProductKbn.setDataTable(productKbnList, TBM_ZOKUSEI_SELECT.LIST_VALUE.ToString(), TBM_ZOKUSEI_SELECT.CD.ToString());
                }
                // A missing or empty list is replaced by an empty table with Name and Id columns,
                // the display and value members the combo box is bound with.
                if (settingList == null || settingList.Rows.Count == 0)
                {
                    settingList = new DataTable();
                    settingList.Columns.Add("Name", typeof(string));
                    settingList.Columns.Add("Id", typeof(string));
                }
                Cmb_CallSetting.setDataTable(settingList, "Name", "Id");

                // setGamenMode comes before setSpread and setControls, which both read gamenMode;
                // seihonSetting clears the unused binding fields in header before setHeaderInfo
                // shows it.
                setGamenMode();
                seihonSetting();
                setHeaderInfo(false);
                setSpread();
                setControls();
                isShow = true;
            }
            catch (Exception ex)
            {
                // isShow stays false here as well, so the form closes on Shown.
                ShowException(ex);
            }
        }

        /// <summary>
        /// コピー依頼（新規は初期値）とマスタをサーバーから読む（CopyRequestCommonFunc.loadCopyRequest）。
        /// </summary>
        private bool loadCopyRequest()
        {
            CopyRequestCommonFunc.InitData data = fnc.loadCopyRequest(this, _recordId_CopyRequest, _recordID_Shijisho, _sagyo);
            if (data == null) return false;
            // header and meisai are replaced by the loaded objects, so the empty ones made in
            // initForm are dropped.
            header = data.Header;
            meisai = data.Meisai;
            _kaiteiNo = data.KaiteiNo;
            productKbnList = data.ProductKbnList;
            statusKbnList = data.StatusKbnList;
            futanCodeList = data.FutanCodeList;
            settingList = data.SettingList;
            mainId = data.MainId;
            warningPageNum = data.WarningPageNum;
            isGenzukoUser = data.GenzukoUser;
            isTalrabexPC = data.TalrabexPC;
            isReadOnlyMode = data.ReadOnlyMode;
            coUserId = data.CoUserId;
            zenkaitiKbn = data.ZenkaitiKbn;
            zenkaitiHaifu = data.ZenkaitiHaifu;
            zenkaitiHaitatsu = data.ZenkaitiHaitatsu;
            if (!string.IsNullOrWhiteSpace(data.KiboNoki)) kiboNoki = data.KiboNoki;
            return true;
        }

        /// <summary>
        /// 画面モード：新規は更新権限があれば NEW。既存は依頼状態（0 入力、2 納入、3 出力、4 完了）と
        /// 原図庫ユーザー・専用PC・参照モードで決め、編集できるときは排他ロックを取る。取れなければ参照。
        /// </summary>
        private void setGamenMode()
        {
            // No request number means the request is not registered yet: it is new if the user may
            // write, read-only otherwise, and no lock is taken.
            if (string.IsNullOrWhiteSpace(header.COPY_REQUEST_NO))
            {
                gamenMode = this.isAccessWritable() ? MODE.NEW : MODE.READ_ONLY;
                return;
            }

            // isReadOnlyMode from the load blocks editing even for a user with write access.
            bool writable = this.isAccessWritable() && !isReadOnlyMode;
            MODE mode = MODE.READ_ONLY;
            bool editable = false;
            isBtnCompBookBindingEnabled = false;
            // Any status not listed, such as "1", leaves mode READ_ONLY and editable false.
            switch (header.IRAI_STATUS)
            {
                case "0":
                    mode = MODE.UPDATE;
                    editable = writable;
                    break;
                case "2":
                    mode = MODE.NYUKO_REGIST;
                    editable = writable && isGenzukoUser;
                    break;
                case "3":
                    mode = MODE.OUTPUT_REGIST;
                    editable = writable && isGenzukoUser && isTalrabexPC;
                    // The binding completion button needs only write access and isGenzukoUser, not
                    // isTalrabexPC; for example status "3" on another PC gives READ_ONLY mode but
                    // an enabled button.
                    isBtnCompBookBindingEnabled = writable && isGenzukoUser;
                    break;
                case "4":
                    mode = MODE.COMPLETED;
                    editable = writable && isGenzukoUser && isTalrabexPC;
                    break;
            }

            // The screen stays read-only unless editing is allowed and the lock is actually held.
            gamenMode = MODE.READ_ONLY;
            if (editable)
            {
                // The lock is requested only when editing is allowed; regist releases it after
                // updating an existing request.
                this.HaitaLock(DrawingManagementCommon.Lock.HAITA.COPY_REQUEST, new string[] { _recordId_CopyRequest }, true);
                // When the lock cannot be obtained the mode stays READ_ONLY.
                if (this.isHaitaEditable())
                {
                    gamenMode = mode;
                }
            }
        }

        /// <summary>
        /// 明細スプレッドの列を作り、colIdxList に列番号を入れる（TARGET・PRINT・並替ボタンは明細に持たない列）
        /// </summary>
        private void initSpread()
        {
            SheetView sheet = Spr_Detail.ActiveSheet;
            sheet.AutoGenerateColumns = false;
            // Column order follows the enum, with SHORI_KBN put just before STATUS and PAPER_SIZE
            // added at the end; for example, if STATUS is the sixth name, SHORI_KBN becomes column
            // 5 and STATUS column 6.
            List<string> fields = new List<string>(Enum.GetNames(typeof(CopyRequestCommonFunc.COLUMNS_MEISAI_INFO)));
            fields.Insert(fields.IndexOf(CopyRequestCommonFunc.COLUMNS_MEISAI_INFO.STATUS.ToString()), "SHORI_KBN");
            fields.Add("PAPER_SIZE");
            sheet.ColumnCount = fields.Count;
            // colIdxList maps each column name to its index and is rebuilt from scratch here.
            colIdxList.Clear();
            for (int i = 0; i < fields.Count; i++)
            {
                string name = fields[i];
                colIdxList[name] = i;
                Column col = sheet.Columns[i];
                sheet.ColumnHeader.Cells[0, i].Text = DmsLanguage.GetText(name);
                col.Width = 90;
                switch (name)
                {
                    case "TARGET":
                    case "PRINT":
                        col.CellType = new CheckBoxCellType();
                        col.Width = 40;
                        break;
                    case "CHANGESORTUP":
                        col.CellType = new ButtonCellType() { Text = "↑" };
                        col.Width = 30;
                        break;
                    case "CHANGESORTDOWN":
                        col.CellType = new ButtonCellType() { Text = "↓" };
                        col.Width = 30;
                        break;
                    default:
                        // Every other column is bound to the meisai property of the same name;
                        // only ZUBAN, SAGYO and PAPER_SIZE can be typed into.
                        col.DataField = name;
                        col.CellType = new TextCellType();
                        col.Locked = !(name == "ZUBAN" || name == "SAGYO" || name == "PAPER_SIZE");
                        break;
                }
            }
            // These lookups take PRINT, RECORD_ID, ZUBAN and HINMEI from colIdxList, so these
            // names must be among the columns built above.
            sheet.Columns[colIdxList["PRINT"]].Visible = false;
            sheet.Columns[colIdxList["RECORD_ID"]].Visible = false;
            sheet.Columns[colIdxList["ZUBAN"]].Width = 200;
            sheet.Columns[colIdxList["HINMEI"]].Width = 200;
        }

        /// <summary>
        /// ヘッダー情報の設定：基本情報、印刷設定、部数（全体・指示書・部品表指示書とサイズ別）、コピー枚数
        /// </summary>
        private void setHeaderInfo(bool isTemplateImport)
        {
            // isTemplateImport is passed on only to setHeaderBasic; setSettings is always called
            // with true.
            setHeaderBasic(isTemplateImport);
            setSettings(true);

            // The counts are worked out in header first, so the text boxes below show the derived
            // values.
            fnc.setBusuCopyCount(header);

            Txt_BusuAll.Text = header.BUSU_ALL.ToString();
            Txt_BusuShijisho.Text = header.BUSU_SHIJISHO.ToString();
            Txt_BusuBuhinhyoAndShijisho.Text = header.BUSU_BUHINHYO_SHIJISHO.ToString();
            Txt_BusuAll_A1.Text = header.BUSU_ALL_A1.ToString();
            Txt_BusuAll_A2.Text = header.BUSU_ALL_A2.ToString();
            Txt_BusuAll_A3.Text = header.BUSU_ALL_A3.ToString();
            Txt_BusuAll_A4.Text = header.BUSU_ALL_A4.ToString();
            Txt_BusuShijisho_A1.Text = header.BUSU_SHIJISHO_A1.ToString();
            Txt_BusuShijisho_A2.Text = header.BUSU_SHIJISHO_A2.ToString();
            Txt_BusuShijisho_A3.Text = header.BUSU_SHIJISHO_A3.ToString();
            Txt_BusuShijisho_A4.Text = header.BUSU_SHIJISHO_A4.ToString();
            Txt_BusuBuhinhyoAndShijisho_A1.Text = header.BUSU_BUHINHYO_SHIJISHO_A1.ToString();
            Txt_BusuBuhinhyoAndShijisho_A2.Text = header.BUSU_BUHINHYO_SHIJISHO_A2.ToString();
            Txt_BusuBuhinhyoAndShijisho_A3.Text = header.BUSU_BUHINHYO_SHIJISHO_A3.ToString();
            Txt_BusuBuhinhyoAndShijisho_A4.Text = header.BUSU_BUHINHYO_SHIJISHO_A4.ToString();
            Txt_CountA1.Text = header.COPY_NUM_A1.ToString();
            Txt_CountA2.Text = header.COPY_NUM_A2.ToString();
            Txt_CountA3.Text = header.COPY_NUM_A3.ToString();
            Txt_CountA4.Text = header.COPY_NUM_A4.ToString();
        }

        /// <summary>
        /// 製本・末付の指定に合わせて製本種類・製本サイズの入力可否を決める。製本も末付も無ければ製本サイズは消す。
        /// </summary>
        private void seihonSetting()
        {
            // Example: SEIHON "0" with SUETSUKE "1" disables the binding-kind panel and clears
            // SEIHON_SHURUI, but keeps the size panel enabled and SEIHON_SIZE as it was.
            bool seihon = "1" == header.SEIHON;
            bool sizeNeeded = seihon || "1" == header.SUETSUKE;
            Pnl_Seihon.Enabled = seihon;
            Pnl_SeihonSize.Enabled = sizeNeeded;
            if (!sizeNeeded)
            {
                header.SEIHON_SIZE = string.Empty;
            }
            if (!seihon)
            {
                header.SEIHON_SHURUI = string.Empty;
            }
        }

        /// <summary>
        /// 印刷設定の表示用データ設定（作業依頼は印刷の設定を「*」、入出庫・返却だけ表示）
        /// </summary>
        private void setSettingsDisp()
        {
            string asterisk = DmsLanguage.GetText(LabelId.asuterisk);
            // The in/out label shows FUYO when that box is checked, NYUKO when the in box is
            // checked, and SYUKKO otherwise.
            Lbl_InfoNyusyukoValue.Text = DmsLanguage.GetText(Chk_NyushukkoFuyo.Checked ? LabelId.FUYO : Chk_Nyuko.Checked ? LabelId.NYUKO : LabelId.SYUKKO);
            Lbl_InfoHenkyakuValue.Text = DmsLanguage.GetText(Chk_HenkyakuFuyo.Checked ? LabelId.FUYO : LabelId.YO);

            // For a work request every print label becomes the asterisk text and the method stops
            // here, so only the in/out and return labels follow the screen.
            if (Rad_IraiSagyo.Checked)
            {
                foreach (DmsLabel label in new[] { Lbl_InfoPaperValue, Lbl_InfoOriValue, Lbl_InfoHodomeValue, Lbl_InfoAnaAkeValue, Lbl_InfoDaishiValue,
                                                  Lbl_InfoColorValue, Lbl_InfoBuhinhyoValue, Lbl_InfoHyojyunzuValue, Lbl_InfoDouitsuValue, Lbl_InfoSuetsukeValue,
                                                  Lbl_InfoSeihonShuruiValue, Lbl_InfoSeihonSizeValue, Lbl_InfoPaperSizeValue, Lbl_InfoStampValue })
                {
                    label.Text = asterisk;
                }
                return;
            }

            Lbl_InfoPaperValue.Text = DmsLanguage.GetText(LabelId.Setting_S_Copy);
            Lbl_InfoOriValue.Text = DmsLanguage.GetText(Chk_OriFile.Checked ? LabelId.FILE : Chk_OriNormal.Checked ? LabelId.Ori_S_Single : LabelId.FUYO);
            Lbl_InfoHodomeValue.Text = DmsLanguage.GetText(Chk_Hodome.Checked ? LabelId.Arri : LabelId.FUYO);
            Lbl_InfoAnaAkeValue.Text = DmsLanguage.GetText(Chk_AnaAke.Checked ? LabelId.Arri : LabelId.FUYO);
            Lbl_InfoDaishiValue.Text = DmsLanguage.GetText(Chk_DaishiFuyo.Checked ? LabelId.FUYO : Chk_Daishi.Checked ? LabelId.Daishi : Chk_Vinyl.Checked ? LabelId.Vinyl : LabelId.FILE);
            // An empty colour shows the uncheck label instead of a blank.
            Lbl_InfoColorValue.Text = string.IsNullOrEmpty(Txt_DaishiColor.Text) ? DmsLanguage.GetText(LabelId.uncheck) : Txt_DaishiColor.Text;
            Lbl_InfoDouitsuValue.Text = DmsLanguage.GetText(Chk_NoPrintSame.Checked ? LabelId.NoPrint : Chk_NoPrintSameBOM.Checked ? LabelId.NoPrintBom : LabelId.DoPrint);
            Lbl_InfoHyojyunzuValue.Text = DmsLanguage.GetText(Chk_HyojunzuYo.Checked ? LabelId.YO : LabelId.FUYO);

            // 出力対象（部品表の本体・工事・補修）
            List<string> targets = new List<string>();
            if (Chk_Unspecified.Checked) targets.Add(Chk_Unspecified.Text);
            if (Chk_Hontai.Checked) targets.Add(Chk_Hontai.Text);
            if (Chk_Koji.Checked) targets.Add(Chk_Koji.Text);
            if (Chk_Hosyu.Checked) targets.Add(Chk_Hosyu.Text);
            // Ticked targets are joined with "/" in the order Unspecified, Hontai, Koji, Hosyu, so
            // two ticks give their two texts with a "/" between them; no tick gives the asterisk.
            Lbl_InfoBuhinhyoValue.Text = targets.Count == 0 ? asterisk : string.Join("/", targets);

            Lbl_InfoSuetsukeValue.Text = DmsLanguage.GetText(Chk_Suetsuke.Checked ? LabelId.Arri : LabelId.FUYO);
            // Without binding the kind shows FUYO; with binding it shows the first ticked kind's
            // text, or the asterisk when none is ticked.
            Lbl_InfoSeihonShuruiValue.Text = !Chk_Seihon.Checked ? DmsLanguage.GetText(LabelId.FUYO)
                : Chk_CrossSeihon.Checked ? Chk_CrossSeihon.Text : Chk_SebariSeihon.Checked ? Chk_SebariSeihon.Text : Chk_Manual.Checked ? Chk_Manual.Text : asterisk;
            Lbl_InfoSeihonSizeValue.Text = Chk_SeihonSizeA1.Checked ? Chk_SeihonSizeA1.Text : Chk_SeihonSizeA2.Checked ? Chk_SeihonSizeA2.Text
                : Chk_SeihonSizeA3.Checked ? Chk_SeihonSizeA3.Text : asterisk;

            // 押印設定
            List<string> stamps = new List<string>();
            if (Chk_StampDate.Checked) stamps.Add(DmsLanguage.GetText(LabelId.Date));
            if (Chk_StampSonae.Checked) stamps.Add(DmsLanguage.GetText(LabelId.Sonae));
            if (Chk_StampCorrection.Checked) stamps.Add(DmsLanguage.GetText(LabelId.TeiKou));
            if (Chk_StampReference.Checked) stamps.Add(DmsLanguage.GetText(LabelId.SanKou));
            if (Chk_StampEibun.Checked) stamps.Add(DmsLanguage.GetText(LabelId.Tei_English));
            Lbl_InfoStampValue.Text = stamps.Count == 0 ? asterisk : string.Join("/", stamps);

            // 印刷出力サイズ（A1→A2 など、チェックの付いたもの）
            List<string> sizes = new List<string>();
            // The sixteen boxes are read one source size after another, so the joined text lists
            // the A1 choices first and the A4 choices last.
            foreach (DmsCheckbox chk in new[] { Chk_PrintPaperSizeA1toA1, Chk_PrintPaperSizeA1toA2, Chk_PrintPaperSizeA1toA3, Chk_PrintPaperSizeA1toA4,
                                               Chk_PrintPaperSizeA2toA1, Chk_PrintPaperSizeA2toA2, Chk_PrintPaperSizeA2toA3, Chk_PrintPaperSizeA2toA4,
                                               Chk_PrintPaperSizeA3toA1, Chk_PrintPaperSizeA3toA2, Chk_PrintPaperSizeA3toA3, Chk_PrintPaperSizeA3toA4,
                                               Chk_PrintPaperSizeA4toA1, Chk_PrintPaperSizeA4toA2, Chk_PrintPaperSizeA4toA3, Chk_PrintPaperSizeA4toA4 })
            {
                if (chk.Checked) sizes.Add(chk.Text);
            }
            Lbl_InfoPaperSizeValue.Text = sizes.Count == 0 ? asterisk : string.Join("/", sizes);
        }

        /// <summary>
        /// 画面モードによる Enabled・Visible の制御
        /// </summary>
        private void setControls()
        {
            // Only NEW and UPDATE allow editing the request; NYUKO_REGIST and OUTPUT_REGIST leave
            // just the bottom button panel enabled.
            bool editable = gamenMode == MODE.NEW || gamenMode == MODE.UPDATE;
            bool genzuko = gamenMode == MODE.NYUKO_REGIST || gamenMode == MODE.OUTPUT_REGIST;

            Pnl_BasicInfo.Enabled = editable;
            Pnl_Template.Enabled = editable;
            Pnl_Settings.Enabled = editable;
            // The counts panel opens only for a copy request, never for a work request.
            Pnl_BusuInfo.Enabled = editable && Rad_IraiCopy.Checked;
            Pnl_RowControl.Enabled = editable;
            Pnl_BtnBase.Enabled = editable || genzuko;
            Btn_Regist.Enabled = editable;
            Btn_DelSameSonae.Enabled = editable;
            // Btn_Ryuyou depends on write access rather than on the mode, but stays off in the two
            // genzuko modes.
            Btn_Ryuyou.Enabled = this.isAccessWritable() && !genzuko;
            // The sheet is disabled for a work request with no in/out card (NYUSHUKKO "0"), so
            // header.NYUSHUKKO has to be read from the screen before this runs, as the click
            // handlers do.
            Spr_Detail.Enabled = !(Rad_IraiSagyo.Checked && header.NYUSHUKKO == "0");
            Txt_HakkoDate.Enabled = false;
            Txt_HakkoUserName.Enabled = false;
            Txt_DaishiColor.Enabled = editable && Chk_DaishiFile.Checked;

            // Printing is offered only for a registered request that has left the entry status.
            Btn_Print.Visible = header.IRAI_STATUS != "0" && !string.IsNullOrWhiteSpace(header.COPY_REQUEST_NO);
            // Btn_NyukoRegist appears for a new request opened by an isGenzukoUser user and in
            // NYUKO_REGIST mode.
            Btn_NyukoRegist.Visible = (gamenMode == MODE.NEW && isGenzukoUser) || gamenMode == MODE.NYUKO_REGIST;
            Btn_NyukoConfirm.Visible = gamenMode == MODE.NYUKO_REGIST;

            // The output buttons need an output or completed mode together with isGenzukoUser and
            // isTalrabexPC.
            bool output = (gamenMode == MODE.OUTPUT_REGIST || gamenMode == MODE.COMPLETED) && isGenzukoUser && isTalrabexPC;
            Btn_Output1.Visible = Btn_Output2.Visible = output;
            foreach (Control ctl in new Control[] { Lbl_GenzukoMenu, Lbl_GenzukoKomoku, Lbl_PrintBusu, Txt_PrintBusu,
                                                    Lbl_CompletePrintBusu, Txt_CompletePrintBusu, Lbl_RemainBusu, Txt_RemainBusu })
            {
                // The print-count fields show in OUTPUT_REGIST and whenever the output buttons
                // show, so in COMPLETED they appear only when the output conditions are met.
                ctl.Visible = gamenMode == MODE.OUTPUT_REGIST || output;
            }
            Txt_CompletePrintBusu.ReadOnly = true;
            Txt_RemainBusu.ReadOnly = true;

            // The flag set in setGamenMode drives both the visibility and the enabled state.
            Btn_CompBookBinding.Visible = Btn_CompBookBinding.Enabled = isBtnCompBookBindingEnabled;
        }

        /// <summary>
        /// スプレッド制御：編集できるモードは通常操作、参照は行選択。末付は変更サイズを「-」にして明細を表示する。
        /// </summary>
        private void setSpread()
        {
            SheetView sheetview = Spr_Detail.ActiveSheet;
            // Every mode except READ_ONLY allows normal cell operation; READ_ONLY only allows
            // selecting rows.
            sheetview.OperationMode = (gamenMode == MODE.NEW || gamenMode == MODE.UPDATE
                || gamenMode == MODE.NYUKO_REGIST || gamenMode == MODE.OUTPUT_REGIST
                || gamenMode == MODE.COMPLETED) ? OperationMode.Normal : OperationMode.ExtendedSelect;

            // With SUETSUKE "1" every row's paper size is replaced in meisai itself, so the "-"
            // stays in the rows and is sent with them on registration unless it is changed.
            if ("1" == header.SUETSUKE)
            {
                foreach (CopyRequestMeisaiInfo item in meisai)
                {
                    item.PAPER_SIZE = "-";
                }
            }
            // Binding comes last so the sheet shows the rows as edited above.
            sheetview.DataSource = meisai;
        }
    }
}
