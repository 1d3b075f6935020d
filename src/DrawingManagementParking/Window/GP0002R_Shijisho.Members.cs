/*
 * Drives the parking-type instruction sheet edit form. The constructor hands `meisaiColumnIndex`
 * to the shared helper `fnc`. The Load handler then asks the server for either new-sheet or
 * existing-sheet data and fills the instruction-category dropdown column. A new sheet starts with
 * one blank detail row. An existing sheet loads its header, details and attachments, derives the
 * screen mode from registration status, approval status and checkout flag, and then locks or
 * unlocks the controls. `DoSaiban` posts the numbering request and, on success, moves the form
 * into the numbered, editable mode with a fresh one-row detail table. The status fields,
 * `recordIdShijishoHeader` and `kaiteiNo` are shared by these paths and by
 * `AddEmptyRowMeisaiTable`.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DrawingManagementCommon;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.Data;
using DrawingManagementCommon.Error;
using DrawingManagementCommon.Lang;
using DrawingManagementCommon.Trans;
using DrawingManagementCommon.Validation;
using DrawingManagementParking.Common;
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;
using Stec.Common.Exception;
using DrawingManagementCommon.Message;

namespace DrawingManagementParking.Window
{
    /// <summary>
    /// 組図台送指示書画面（立駐）：画面の状態、明細列の構成、採番、登録前チェック、明細表の補充
    /// </summary>
    public partial class GP0002R_Shijisho
    {
        #region 定数

        /// <summary>改訂番号の取得結果：最新でない</summary>
        private const string KAITEI_NG = "NG";

        #endregion

        #region 変数

        /// <summary>データ区分（R:立駐）。サーバーへの要求と共通処理に渡す。</summary>
        public string DataKbn = "R";

        /// <summary>指示書共通処理</summary>
        private ShijishoCommonFunc fnc;

        /// <summary>明細スプレッドの列位置</summary>
        private ShijishoCommonFunc.MeisaiColumnIndex meisaiColumnIndex = new ShijishoCommonFunc.MeisaiColumnIndex();

        /// <summary>
        /// 明細スプレッドの列構成（ShijishoCommonFunc.ListConfIdx の順：見出し, バインド列, 幅, 表示(1/0), 配置, IME）。
        /// 見出しは立駐指示書の CSV の項目名と同じ。列位置（meisaiColumnIndex）は InitSpread がバインド列名から設定する。
        /// </summary>
        private readonly string[,] listConfAry = new string[,]
        {
            { "No.", "KOUBAN", "40", "1", "RIGHT", "OFF" },
            { "行追加", "ROW_ADD_FLG_VIEW", "50", "1", "CENTER", "OFF" },
            { "行削除", "ROW_DEL_FLG_VIEW", "50", "1", "CENTER", "OFF" },
            { "手配取消", "TEHAI_TORIKESHI_FLG_VIEW", "60", "1", "CENTER", "OFF" },
            { "コピー依頼印刷", "COPY_FLG_VIEW", "60", "1", "CENTER", "OFF" },
            { "D", "D", "40", "1", "RIGHT", "OFF" },
            { "C", "C", "40", "1", "RIGHT", "OFF" },
            { "B", "B", "40", "1", "RIGHT", "OFF" },
            { "A", "A", "40", "1", "RIGHT", "OFF" },
            { "指示区分", "SHIJI_KBN", "70", "1", "LEFT", "OFF" },
            { "コード", "CODE", "60", "1", "LEFT", "OFF" },
            { "型番", "ZUBAN", "160", "1", "LEFT", "OFF" },
            { "改訂番号", "ZOKUSEI_KAITEI_NO", "60", "1", "RIGHT", "OFF" },
            { "作業", "SAGYO", "40", "1", "CENTER", "OFF" },
            { "品名", "HINMEI", "200", "1", "LEFT", "ON" },
            { "材質", "ZAISHITSU", "120", "1", "LEFT", "ON" },
            { "型式", "KATASHIKI", "120", "1", "LEFT", "OFF" },
            { "質量_素材", "SOZAI", "70", "1", "RIGHT", "OFF" },
            { "質量_仕上", "SIAGE", "70", "1", "RIGHT", "OFF" },
            { "備考", "BIKO", "200", "1", "LEFT", "ON" },
            { "RECORD_ID", "RECORD_ID", "0", "0", "LEFT", "OFF" },
            { "SHIJISHO_KAITEI_NO", "SHIJISHO_KAITEI_NO", "0", "0", "LEFT", "OFF" },
            { "RECORD_ID_MEISAI", "RECORD_ID_MEISAI", "0", "0", "LEFT", "OFF" },
            { "MEISAI_NO", "MEISAI_NO", "0", "0", "LEFT", "OFF" },
            { "SORT_NO_GAMEN", "SORT_NO_GAMEN", "0", "0", "LEFT", "OFF" },
            { "ZUBAN_INFO_GET_FLG", "ZUBAN_INFO_GET_FLG", "0", "0", "LEFT", "OFF" },
            { "ROW_ADD_FLG", "ROW_ADD_FLG", "0", "0", "LEFT", "OFF" },
            { "ROW_DEL_FLG", "ROW_DEL_FLG", "0", "0", "LEFT", "OFF" },
            { "TEHAI_TORIKESHI_FLG", "TEHAI_TORIKESHI_FLG", "0", "0", "LEFT", "OFF" },
            { "DALETE_MARK", "DALETE_MARK", "0", "0", "LEFT", "OFF" },
            { "UCHISU_A_FLG", "UCHISU_A_FLG", "0", "0", "LEFT", "OFF" },
            { "UCHISU_B_FLG", "UCHISU_B_FLG", "0", "0", "LEFT", "OFF" },
            { "UCHISU_C_FLG", "UCHISU_C_FLG", "0", "0", "LEFT", "OFF" },
            { "UCHISU_D_FLG", "UCHISU_D_FLG", "0", "0", "LEFT", "OFF" },
            { "BUNSHO_SHURUI", "BUNSHO_SHURUI", "0", "0", "LEFT", "OFF" },
            { "ZU", "ZU", "0", "0", "LEFT", "OFF" },
            { "SECURITY", "SECURITY", "0", "0", "LEFT", "OFF" },
            { "FILE_FLG", "FILE_FLG", "0", "0", "LEFT", "OFF" },
            { "KAITEI_NO", "KAITEI_NO", "0", "0", "LEFT", "OFF" },
            { "COPY_FLG", "COPY_FLG", "0", "0", "LEFT", "OFF" },
            { "HYOJUN", "HYOJUN", "0", "0", "LEFT", "OFF" },
        };

        /// <summary>画面を開いた指示書のレコードID</summary>
        private string receiveRecordId = string.Empty;

        /// <summary>指示書ヘッダのレコードID（採番で決まる）</summary>
        private string recordIdShijishoHeader = string.Empty;

        /// <summary>指示書の改訂番号</summary>
        private string kaiteiNo = string.Empty;

        /// <summary>承認状態コード</summary>
        private string shoninStatusCD = string.Empty;

        /// <summary>登録区分コード</summary>
        private string tourokuStatusCD = string.Empty;

        /// <summary>チェックアウト中か（"1"）</summary>
        private string isCheckOut = "0";

        /// <summary>画面モード</summary>
        private ShijishoCommonFunc.GAMEN_MODE gamenMode = ShijishoCommonFunc.GAMEN_MODE.SHOKI_HYOUJI;

        /// <summary>登録・採番したか</summary>
        private bool isUpdated = false;

        /// <summary>エビデンスファイルをプレビューするか</summary>
        private bool isPreview = false;

        /// <summary>手配ASSY の選択変更を処理するか（取り込み中は false）</summary>
        private bool isAssyCodeSelectedChanged = false;

        /// <summary>手配ASSY の一覧</summary>
        private DataTable assyCodeList;

        /// <summary>指示区分の一覧</summary>
        private DataTable kbnShijiKbnList;

        /// <summary>明細スプレッドのデータ</summary>
        private DataTable dataSource;

        /// <summary>選択行の明細レコードID</summary>
        private string[] selectedIds = new string[0];

        /// <summary>右クリックメニュー</summary>
        private ContextMenuStrip context;

        #endregion

        /// <summary>
        /// 画面を開いた指示書のレコードID（開いている画面を探すときに使う）
        /// </summary>
        public string PARAM_ID { get { return receiveRecordId; } }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="recordId">指示書のレコードID（新規は空）</param>
        public GP0002R_Shijisho(string recordId)
        {
            InitializeComponent();
            this.GamenId = DmsCommonConstValue.FormId.GP0002R_SHIJISHO_EDIT_R;
            // Null is turned into an empty string, so the `IsNullOrEmpty` test in Load treats a
            // null and an empty record ID alike as a new sheet.
            this.receiveRecordId = recordId ?? string.Empty;
            // The header record ID starts equal to the received ID; it stays empty for a new sheet
            // until `DoSaiban` stores the ID the server returns.
            this.recordIdShijishoHeader = this.receiveRecordId;
            this.fnc = new ShijishoCommonFunc(this);
            // The same column-index object is passed to the helper, so the indexes it sets are the
            // ones this form reads later, such as `meisaiColumnIndex.SHIJI_KBN` in Load.
            this.fnc.SetColumnIdxInfo(this.meisaiColumnIndex);
        }

        /// <summary>
        /// 画面表示：明細・添付ファイルの初期化のあと、新規なら選択肢と配布先の既定名を、
        /// 既存の指示書ならヘッダ・明細・添付ファイルをサーバーから取って表示する
        /// </summary>
        private async void GP0002R_Shijisho_Load(object sender, EventArgs e)
        {
            try
            {
                // In the designer the handler returns at once, so no server request is made there.
                if (DesignMode)
                {
                    return;
                }
                this.Cursor = Cursors.WaitCursor;

                this.InitForm();

                using (DmsWebRequest req = new DmsWebRequest(this))
                {
                    req.ProcId = ProcDefine.NG2111Shijisho;
                    // A new sheet is one whose header record ID is still empty; it selects the
                    // LOAD_INS request type, and only an existing sheet sends its record ID.
                    bool isNew = string.IsNullOrEmpty(this.recordIdShijishoHeader);
                    this.fnc.SetCommonParams(req, isNew ? ShijishoCommonFunc.PROC_TYPE.LOAD_INS : ShijishoCommonFunc.PROC_TYPE.LOAD_UPD);
                    if (!isNew)
                    {
                        req.SetParams(Const.ConstValueParking.ReqParams.RecordId, this.recordIdShijishoHeader);
                    }
                    // If the post fails, or its message ID does not allow continuing, the load
                    // stops without filling anything; the cursor is still reset in `finally`.
                    if (!req.DoPostAsync(asynchro: true).Result || !DmsMessage.IsCanContinuWithoutError(req.ResMessageId))
                    {
                        return;
                    }
                    // A message that allows continuing is still shown, and the load then stops
                    // before any data is put on the screen.
                    if (!string.IsNullOrWhiteSpace(req.ResMessageId))
                    {
                        DMSMessageBox.ShowMessage(req.ResMessageId, req.ResMessageArgs);
                        return;
                    }

                    this.kbnShijiKbnList = req.DeserializeObject<DataTable>(ShijishoCommonFunc.REQ_SHIJI.KbnShijiKbnList.ToString());
                    // 指示区分の選択肢（表示は区分、値は保存する値：読込・CSV取込・登録後の明細の値も区分で表示する）
                    ComboBoxCellType shijiKbn = (ComboBoxCellType)this.Spr_ShijishoMeisai.ActiveSheet.Columns[this.meisaiColumnIndex.SHIJI_KBN].CellType;
                    // `Items` and `ItemData` are built from the same rows in the same order, so
                    // display text i (`KUBUN`) pairs with stored value i (`KUBUN_VAL1`).
                    shijiKbn.Items = this.kbnShijiKbnList.Rows.Cast<DataRow>().Select(r => r[TBM_KUBUN.KUBUN.ToString()].ToString()).ToArray();
                    shijiKbn.ItemData = this.kbnShijiKbnList.Rows.Cast<DataRow>().Select(r => r[TBM_KUBUN.KUBUN_VAL1.ToString()].ToString()).ToArray();
                    if (isNew)
                    {
                        this.fnc.SetInitComboBox(req);
                        this.fnc.SetHaifuDefaultName(req);
                        this.Lbl_ShijishoNo.Text = string.Empty;
                        // Initial state of a new sheet: not registered, unapproved, not checked
                        // out and revision "0"; `DoSaiban` later sets revision "1" and checkout
                        // "1".
                        this.tourokuStatusCD = ShijishoCommonFunc.TOUROKU_KBN.SHINKI;
                        this.shoninStatusCD = ShijishoCommonFunc.SHONIN_STATUS.MI_SHONIN;
                        this.isCheckOut = "0";
                        this.kaiteiNo = "0";
                        // From here on, changes to the assembly selection are handled.
                        this.isAssyCodeSelectedChanged = true;
                        this.gamenMode = ShijishoCommonFunc.GAMEN_MODE.SHOKI_HYOUJI;

                        // Columns are added before the blank row because `AddEmptyRowMeisaiTable`
                        // writes to them by name; a `DataRow` throws on a column name the table
                        // lacks.
                        DataTable meisaiTable = new DataTable();
                        this.ComplementMeisaiTable(meisaiTable);
                        this.AddEmptyRowMeisaiTable(meisaiTable);
                        this.Spr_ShijishoMeisai.DataSource = this.fnc.SetKouban(meisaiTable);
                    }
                    else
                    {
                        // The mode is derived after the header, detail and attachment data are
                        // set, because `GetGamenModeOfRecord` reads the status fields and checkout
                        // flag.
                        this.SetHeaderInfo(req, true, null);
                        this.SetMeisaiInfo(req, true);
                        this.SetSubFileInfo(req, true);
                        this.gamenMode = this.GetGamenModeOfRecord();

                        this.ChangeValue();
                        this.ChangeBackColorMaisaiSpread();
                    }
                    // The last-row delete button state is judged for new and existing sheets
                    // alike, but controls are locked or unlocked by mode only for an existing
                    // sheet.
                    this.EnableJudgeBtn_DelLastRow();
                    if (!isNew)
                    {
                        this.SetEnabledGamen();
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception is sent with the user ID and form name; the cursor reset in
                // `finally` still runs.
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, this.Name);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// 採番済みの指示書の画面モード：未登録ならチェックアウト中は 採番済（編集可）、他は 参照。
        /// 登録済なら承認状況（2:承認済、1:承認中）、未承認ならチェックアウト中は 採番済、他は 登録済。
        /// </summary>
        private ShijishoCommonFunc.GAMEN_MODE GetGamenModeOfRecord()
        {
            // Only the exact string "1" counts as checked out. For example, an unregistered sheet
            // with `isCheckOut` "1" gives SAIBAN_ZUMI, and with "0" it gives SANSHO.
            bool isCheckedOut = "1".Equals(this.isCheckOut);
            if (!ShijishoCommonFunc.TOUROKU_KBN.TOROKU_ZUMI.Equals(this.tourokuStatusCD))
            {
                return isCheckedOut ? ShijishoCommonFunc.GAMEN_MODE.SAIBAN_ZUMI : ShijishoCommonFunc.GAMEN_MODE.SANSHO;
            }
            // Approval status is consulted only for a registered sheet. A registered sheet with
            // SHONIN_CHU gives SHOUNIN_CHU whatever the checkout flag is.
            switch (this.shoninStatusCD)
            {
                case ShijishoCommonFunc.SHONIN_STATUS.SHONIN_ZUMI:
                    return ShijishoCommonFunc.GAMEN_MODE.SHOUNIN_ZUMI;
                case ShijishoCommonFunc.SHONIN_STATUS.SHONIN_CHU:
                    return ShijishoCommonFunc.GAMEN_MODE.SHOUNIN_CHU;
                default:
                    return isCheckedOut ? ShijishoCommonFunc.GAMEN_MODE.SAIBAN_ZUMI : ShijishoCommonFunc.GAMEN_MODE.TOUROKU_ZUMI;
            }
        }

        /// <summary>
        /// 画面モードを画面に反映する：採番済（チェックアウト中）だけ編集でき、登録済・承認中・承認済・参照は見るだけ（CSV出力・コピー依頼は使える）
        /// </summary>
        private void SetEnabledGamen()
        {
            // Only SAIBAN_ZUMI is editable; every other mode, including SHOKI_HYOUJI, leaves the
            // header, work group, notes and edit buttons disabled.
            bool isEditable = this.gamenMode == ShijishoCommonFunc.GAMEN_MODE.SAIBAN_ZUMI;
            this.Grp_ShijishoHeader.Enabled = this.Grp_Sagyo.Enabled = isEditable;
            this.Txt_Tokki.ReadOnly = !isEditable;
            this.Btn_AddRow.Enabled = this.Btn_DelLastRow.Enabled = this.Btn_ImportCSV.Enabled = this.Btn_Regist.Enabled = isEditable;
            // The negated flag is passed, so this helper receives true when the sheet is not
            // editable.
            this.EnabledShijishoMaisaiSpread(!isEditable);
        }

        /// <summary>
        /// 明細表に列構成の列を補充する
        /// </summary>
        private void ComplementMeisaiTable(DataTable dataTable)
        {
            // Passing `listConfAry` keeps the table's columns in line with the spread's column
            // layout.
            this.fnc.ComplementMeisaiTable(this.listConfAry, dataTable);
        }

        /// <summary>
        /// 明細表に空行（追加行）を 1 行加える
        /// </summary>
        private void AddEmptyRowMeisaiTable(DataTable dataTable)
        {
            // The new row carries the current header record ID and revision, so a row added after
            // numbering belongs to the numbered sheet.
            DataRow firstRow = dataTable.NewRow();
            firstRow[Const.TBW_SHIJISHO_MEISAI.RECORD_ID.ToString()] = this.recordIdShijishoHeader;
            firstRow[Const.TBW_SHIJISHO_MEISAI.SHIJISHO_KAITEI_NO.ToString()] = this.kaiteiNo;
            // The detail number is one more than what `GetMaxValue` returns for `MEISAI_NO`; if
            // that is 5, the new row gets 6.
            firstRow[Const.TBW_SHIJISHO_MEISAI.MEISAI_NO.ToString()] = this.GetMaxValue(dataTable, null, Const.TBW_SHIJISHO_MEISAI.MEISAI_NO.ToString()) + 1;
            firstRow[Const.TBW_SHIJISHO_MEISAI.ROW_DEL_FLG.ToString()] = "0";
            // The row is flagged as added and not deleted, with request cancellation off.
            firstRow[Const.TBW_SHIJISHO_MEISAI.ROW_ADD_FLG.ToString()] = "1";
            firstRow[Const.TBW_SHIJISHO_MEISAI.TEHAI_TORIKESHI_FLG.ToString()] = "0";
            // An empty table takes `SORT_NO_GAMEN_INIT_VALUE`, so the first row's sort number
            // never depends on a maximum taken over no rows.
            firstRow[ShijishoCommonFunc.SHIJISHO_MEISAI.SORT_NO_GAMEN.ToString()] = dataTable.Rows.Count == 0
                ? ShijishoCommonFunc.SORT_NO_GAMEN_INIT_VALUE
                : this.GetMaxValue(dataTable, null, ShijishoCommonFunc.SHIJISHO_MEISAI.SORT_NO_GAMEN.ToString()) + 1;
            // The drawing-info-fetched flag starts at "0" for the blank row.
            firstRow[ShijishoCommonFunc.SHIJISHO_MEISAI.ZUBAN_INFO_GET_FLG.ToString()] = "0";
            // The row is added to the table only after all its fields are set.
            dataTable.Rows.Add(firstRow);
        }

        /// <summary>
        /// 使用しない項目をリセットする
        /// </summary>
        private void resetNonUsingColumnData(DataTable shijishoMeisai)
        {
            // Every row's delete flag is set to "0" whatever it held before; an empty table is
            // left unchanged.
            foreach (DataRow row in shijishoMeisai.Rows)
            {
                row[Const.TBW_SHIJISHO_MEISAI.ROW_DEL_FLG.ToString()] = "0";
            }
        }

        /// <summary>
        /// セル値変更を、その位置の変更イベント（チェックボックスはボタンクリック）として処理する
        /// </summary>
        public void ProcCellValueChange(int rowIdx, int colIdx, bool isCheckBoxType)
        {
            // The flag chooses which handler runs, so a value set in code takes the same path as a
            // user edit at that cell.
            if (isCheckBoxType)
            {
                // A new `FpCheckBox` is passed as the editor in the event arguments, so the
                // button-click handler runs as if the check box at (rowIdx, colIdx) had been
                // clicked.
                Spr_ShijishoMeisai_ButtonClicked(Spr_ShijishoMeisai, new EditorNotifyEventArgs(Spr_ShijishoMeisai.GetRootWorkbook(), new FarPoint.Win.FpCheckBox(), rowIdx, colIdx));
            }
            else
            {
                // Non-check-box cells go through the change handler with a `ChangeEventArgs` for
                // the same position.
                Spr_ShijishoDetailInfo_Change(Spr_ShijishoMeisai, new ChangeEventArgs(Spr_ShijishoMeisai.GetRootWorkbook(), rowIdx, colIdx));
            }
        }

        /// <summary>
        /// 登録前の入力チェック。不正な項目はエラー色にして LogicException。
        /// </summary>
        private bool ValidateSave(ShijishoCommonFunc.SAVE_TYPE type)
        {
            // The numbering checks run first, so a save is checked at least as strictly as
            // numbering.
            this.ValidateSaiban();
            // Issuer name and issue reason are length-checked only when filled in, against 80 and
            // 256 respectively; empty values pass.
            if (!string.IsNullOrEmpty(this.Txt_HakkoName.Text))
            {
                Validator.ValidateLength(DmsLanguage.GetText(LabelId.F80502_Label1.ToString()), this.Txt_HakkoName, 80);
            }
            if (!string.IsNullOrEmpty(this.Txt_HakkoRiyu.Text))
            {
                Validator.ValidateLength(DmsLanguage.GetText(LabelId.F80502_Label2.ToString()), this.Txt_HakkoRiyu, 256);
            }
            // The extra check runs only for a check-in save.
            if (type == ShijishoCommonFunc.SAVE_TYPE.CHECKIN)
            {
                this.ValidateSonaetsuke();
            }
            // There is no false path; true is returned once every check called here has returned.
            return true;
        }

        /// <summary>
        /// 採番：製品区分・文書種類・作番・孫番から指示書番号を取り、空の明細で画面を始める
        /// </summary>
        public void DoSaiban()
        {
            try
            {
                // Earlier error colors are cleared first, so only the fields that fail this time
                // are highlighted.
                Validator.ResetErrorColor(this);
                // The numbering inputs are checked before any request is built.
                this.ValidateSaiban();
                using (DmsWebRequest req = new DmsWebRequest(this))
                {
                    req.WebAPI = WebAPIDefine.ShiijiShoAPI;
                    req.ProcId = ProcDefine.P3006;
                    req.ProcName = DmsLanguage.GetText(LabelId.LABEL_457);
                    // The request carries the numbering type, the product category and document
                    // type as both ID and display text, the job and sub numbers, and the data
                    // category.
                    req.SetParams(Const.ConstValueParking.ReqParams.ProcType.ToString(), ShijishoCommonFunc.PROC_TYPE.SAIBAN.ToString());
                    req.SetParams(ShijishoCommonFunc.REQ_SHIJI.SeihinKbnId.ToString(), (string)this.Cmb_SeihinKbn.SelectedValue);
                    req.SetParams(ShijishoCommonFunc.REQ_SHIJI.SeihinKbnName.ToString(), this.Cmb_SeihinKbn.Text);
                    req.SetParams(ShijishoCommonFunc.REQ_SHIJI.BunshoShuruiId.ToString(), (string)this.Cmb_Bunsho.SelectedValue);
                    req.SetParams(ShijishoCommonFunc.REQ_SHIJI.BunshoShuruiName.ToString(), this.Cmb_Bunsho.Text);
                    req.SetParams(ShijishoCommonFunc.REQ_SHIJI.Sakuban.ToString(), this.Txt_Sakuban.Text);
                    req.SetParams(ShijishoCommonFunc.REQ_SHIJI.Magoban.ToString(), this.Txt_Magoban.Text);
                    req.SetParams(ShijishoCommonFunc.REQ_SHIJI.DATA_KBN, this.DataKbn);
                    // Any failure or any returned message ID ends numbering with no change to the
                    // form's state.
                    if (!req.DoPostAsync(true, "").Result || !string.IsNullOrWhiteSpace(req.ResMessageId))
                    {
                        return;
                    }
                    // `isUpdated` becomes true only after the server has numbered the sheet.
                    this.isUpdated = true;
                    DMSMessageBox.ShowMessage("I0001", req.ProcName);

                    // The job-number lookup comes back as a dictionary; its model and
                    // delivery-destination entries fill the header text boxes.
                    Dictionary<string, string> sakuban = req.DeserializeObject<Dictionary<string, string>>(ShijishoCommonFunc.REQ_SHIJI.Sakuban.ToString());
                    this.Txt_Katashiki.Text = sakuban[ShijishoCommonFunc.REQ_SHIJI.KATASHIKI.ToString()];
                    this.Txt_Nonyusaki.Text = sakuban[ShijishoCommonFunc.REQ_SHIJI.NONYU_SAKI.ToString()];
                    // The record ID and revision "1" are stored before the detail table is rebuilt
                    // below, so the blank row carries them.
                    this.recordIdShijishoHeader = req.ResJson[Const.ConstValueParking.ReqParams.RecordId.ToString()].ToString();
                    this.kaiteiNo = "1";
                    this.Lbl_ShijishoNo.Text = req.ResJson[ShijishoCommonFunc.REQ_SHIJI.ShijishoNo.ToString()].ToString();
                    // The attachment control gets the record ID and revision before it is made
                    // editable and told to take the record ID.
                    this.Con_AddedFiles.DispRecordId(this.recordIdShijishoHeader);
                    this.Con_AddedFiles.DispKaiteiNo(this.kaiteiNo);
                    this.Con_AddedFiles.DispEditable(true);
                    this.Con_AddedFiles.SetRecordId();
                    // The issuer name defaults to the logged-in user's name.
                    this.Txt_HakkoName.Text = UserInfo.GetInstance().UserName;
                    // Checkout "1" with an unregistered sheet is the state `GetGamenModeOfRecord`
                    // maps to SAIBAN_ZUMI, so this mode matches what a reload would derive.
                    this.isCheckOut = "1";
                    this.gamenMode = ShijishoCommonFunc.GAMEN_MODE.SAIBAN_ZUMI;

                    // Any detail rows already shown are replaced by a new table holding one blank
                    // row.
                    DataTable meisaiTable = new DataTable();
                    this.ComplementMeisaiTable(meisaiTable);
                    this.AddEmptyRowMeisaiTable(meisaiTable);
                    this.Spr_ShijishoMeisai.DataSource = this.fnc.SetKouban(meisaiTable);
                    this.EnableJudgeBtn_DelLastRow();
                }
            }
            catch (Exception ex)
            {
                // Exceptions from validation or the request are shown to the user instead of being
                // sent like the Load handler's.
                this.ShowException(ex);
            }
        }
    }
}
