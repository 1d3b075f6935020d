/*
 * Backs a search-and-edit grid screen. On load it posts to APIC105 and receives a drawing number,
 * a work list, a column definition list and a previously saved data category; it builds the grid
 * from the column list and restores the radio buttons. Search posts the filter fields and binds
 * the returned table, sorted by the key built at load. Editing a cell marks its row through a
 * hidden EDIT_FLG column; update checks byte lengths in marked rows and posts only those rows. The
 * colIdx fields that initSpread fills are read by the radio, validation and button handlers, so
 * initSpread must run first.
 */
using DrawingManagement.Common;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.Data;
using DrawingManagementCommon.Error;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Lang;
using DrawingManagementCommon.Trans;
using DrawingManagementCommon.Utility;
using DrawingManagementCommon.Zokusei;
using DrawingManagementParking.Common;
using DrawingManagementParking.Const;
using FarPoint.Win;
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;
using Stec.Common.Exception;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace DrawingManagementParking.Window
{
    /// <summary>
    /// GP0008_物配ほかリンク画面
    /// </summary>
    public partial class GP0008_SagyoLink : DmsBaseForm
    {
        /// <summary>列識別子：編集行フラグ</summary>
        private const string COLUMN_EDIT_FLG = "EDIT_FLG";

        /// <summary>列識別子：購入品名A</summary>
        private const string COLUMN_KONYUHIN_NAME_A = "KONYUHIN_NAME_A";

        /// <summary>列識別子：型番A</summary>
        private const string COLUMN_MODEL_NUMBER_A = "MODEL_NUMBER_A";

        /// <summary>列識別子：物配メーカーA</summary>
        private const string COLUMN_MAKER_NAME_A = "MAKER_NAME_A";

        /// <summary>列識別子：購入品名R</summary>
        private const string COLUMN_KONYUHIN_NAME_R = "KONYUHIN_NAME_R";

        /// <summary>列識別子：型番R</summary>
        private const string COLUMN_MODEL_NUMBER_R = "MODEL_NUMBER_R";

        /// <summary>列識別子：物配メーカーR</summary>
        private const string COLUMN_MAKER_NAME_R = "MAKER_NAME_R";

        /// <summary>列識別子：▼展開</summary>
        private const string COLUMN_SEI_TENKAI = "SEI_TENKAI";

        /// <summary>列識別子：▲展開</summary>
        private const string COLUMN_GYAKU_TENKAI = "GYAKU_TENKAI";

        /// <summary>呼出しキー(レコードID)</summary>
        private string receiveRecordId;

        /// <summary>列インデックス(購入品名A)</summary>
        private int colIdx_KonyuhinName_A;

        /// <summary>列インデックス(物配メーカーA)</summary>
        private int colIdx_MakerName_A;

        /// <summary>列インデックス(型番A)</summary>
        private int colIdx_ModelNumber_A;

        /// <summary>列インデックス(購入品名R)</summary>
        private int colIdx_KonyuhinName_R;

        /// <summary>列インデックス(物配メーカーR)</summary>
        private int colIdx_MakerName_R;

        /// <summary>列インデックス(型番R)</summary>
        private int colIdx_ModelNumber_R;

        /// <summary>列インデックス(▼展開)</summary>
        private int colIdx_SeiTenkai;

        /// <summary>列インデックス(▲展開)</summary>
        private int colIdx_GyakuTenkai;

        /// <summary>列インデックス(編集行フラグ)</summary>
        private int colIdx_EditFlg;

        #region プロパティ

        /// <summary>
        /// 使用AW情報列情報
        /// </summary>
        private List<ZokuseiKomoku> ColumnsInfo
        {
            // Holds the column definitions from the load response; initSpread and the sort-key
            // step both read this list.
            get;
            set;
        }

        /// <summary>
        /// ソートキー
        /// </summary>
        private string sortKey;

        #endregion プロパティ

        /// <summary>
        /// 全局
        /// </summary>
        private readonly Dictionary<string, ICellType> inputType = new Dictionary<string, ICellType>
        {
        { "1", new TextCellType() },
        { "2", new DateTimeCellType() },
        { "3", new NumberCellType() },
        { "4", new CheckBoxCellType() },
        { "5", new HyperLinkCellType() },
        { "6", new TextCellType() },
        { "7", new TextCellType() },
        { "8", new ButtonCellType() },
        { "9", new ImageCellType() }
        };

        /// <summary>
        /// Set only when the load request succeeds with an empty message id; the Shown handler
        /// closes the form while this is still false.
        /// </summary>
        private bool isOpen = false;

        #region RequestParam
        /// <summary>
        /// 初期表示リクエストパラメータ列挙型
        /// </summary>
        private enum LOAD_REQ_PARAMS
        {
            /// <summary>
            /// These enum names are sent as their ToString() text and act as parameter keys, so
            /// renaming a member changes the key the server receives.
            /// </summary>
            ProcType,
        }

        /// <summary>
        /// 更新リクエストパラメータ列挙型
        /// </summary>
        private enum SAVE_REQ_PARAMS
        {
            /// <summary>
            /// ProcType is sent as "MAKER_UPDATE", and MAKER_INFO carries the DataTable of edited
            /// rows.
            /// </summary>
            ProcType,
            MAKER_INFO
        }

        /// <summary>
        /// 初期表示レスポンスパラメータ列挙型
        /// </summary>
        private enum LOAD_RES_PARAMS
        {
            /// <summary>
            /// These names are the keys read back from the load response through DeserializeObject.
            /// </summary>
            Zuban,
            SagyoList,
            ColumnsList,
            PreviousValue
        }

        /// <summary>
        /// 検索リクエストパラメータ列挙型
        /// </summary>
        private enum SEARCH_REQ_PARAMS
        {
            ProcType,
        }

        /// <summary>
        /// 検索リクエストパラメータ列挙型
        /// </summary>
        private enum SEARCH_REQ_PARAMS_MAKER
        {
            /// <summary>
            /// The search handler fills these keys from the text boxes: MAKER_NAME from
            /// Txt_Zaishitsu, MODEL_NUMBER from Txt_SozaiSize, and DATA_KBN from checkedDataKbn.
            /// </summary>
            MAKER_NAME,
            MODEL_NUMBER,
            DATA_KBN,
        }

        /// <summary>
        /// 検索レスポンスパラメータ列挙型
        /// </summary>
        private enum SEARCH_RES_PARAMS
        {
            /// <summary>
            /// Key of the DataTable that the search response returns.
            /// </summary>
            SearchResult
        }
        #endregion RequestParam

        /// <summary>
        /// 初期化処理
        /// </summary>
        /// <param name="recordId">DRW075レコードID</param>
        public GP0008_SagyoLink(string recordId)
        {
            InitializeComponent();
            // A null or empty id is stored as "", so the RECORD_ID load parameter is never null.
            if (string.IsNullOrEmpty(recordId))
            {
                this.receiveRecordId = "";
            }
            else
            {
                this.receiveRecordId = recordId;
            }
        }

        #region イベント
        /// <summary>
        /// Form Loadイベント処理
        /// </summary>
        /// <param name="sender">イベント送信元オブジェクト</param>
        /// <param name="e">イベント引数</param>
        private async void GP0008_SagyoLink_Load(object sender, EventArgs e)
        {
            // Every failure in this handler, including one thrown while the grid is being built,
            // is sent to DmsSendException, and isOpen stays false.
            try
            {
                //初期化
                this.initControl();
                // Controls must be initialized before the request, because initControl disables
                // the update button and copies the label texts onto the radio buttons.
                using (var req = new DmsWebRequest(this))
                {
                    //データの初期化
                    req.ProcId = ProcDefine.ProcId_SL010;
                    req.WebAPI = WebAPIDefine.APIC105;
                    // The load call identifies this screen's row only through RECORD_ID, taken
                    // from the constructor argument.
                    req.SetParams(LOAD_REQ_PARAMS.ProcType.ToString(), "SEARCH");
                    req.SetParams(TBW_MAKER_INFO.RECORD_ID.ToString(), this.receiveRecordId);
                    //処理名を設定
                    req.ProcName = DmsLanguage.GetText(LabelId.MSG_SEARCH);

                    // res.Result is read at once, and the response fields below are used only when
                    // it is true.
                    var res = req.DoPostAsync(true);

                    if (res.Result)
                    {
                        // A non-empty message id leaves isOpen false, so the form closes itself
                        // when it is shown.
                        if (string.IsNullOrWhiteSpace(req.ResMessageId))
                        {
                            this.isOpen = true;
                            this.Txt_Zuban.Text = req.DeserializeObject<string>(LOAD_RES_PARAMS.Zuban.ToString());

                            //作業プルダウンの設定
                            DataTable sagyoList = req.DeserializeObject<DataTable>(LOAD_RES_PARAMS.SagyoList.ToString());
                            // Items are cleared before any data is set, so an empty or missing
                            // work list leaves the combo empty. The SAGYO column supplies both the
                            // display text and the value.
                            this.Cmb_Sagyo.Items.Clear();
                            if (sagyoList != null && sagyoList.Rows.Count > 0)
                            {
                                this.Cmb_Sagyo.setDataTable(sagyoList, TBW_MAKER_INFO.SAGYO.ToString(), TBW_MAKER_INFO.SAGYO.ToString());
                            }

                            //使用AW情報列情報取得
                            this.ColumnsInfo = req.DeserializeObject<List<ZokuseiKomoku>>(LOAD_RES_PARAMS.ColumnsList.ToString());
                            // Without column definitions the grid is not built, and the sort key
                            // and radio buttons are not set up either.
                            if (this.ColumnsInfo != null && this.ColumnsInfo.Count > 0)
                            {
                                //初期化Spread設定
                                this.initSpread(this.ColumnsInfo);

                                //ソート制御
                                this.sortKey = "";
                                // Collects "ID ASC/DESC" pieces keyed by RECORD_SORT_NO, and skips
                                // columns whose number is zero or negative. If two columns share a
                                // number, Add throws and the exception goes to the catch.
                                Dictionary<int, string> temp = new Dictionary<int, string>();
                                foreach (ZokuseiKomoku zk in this.ColumnsInfo)
                                {
                                    if (zk.RECORD_SORT_NO > 0)
                                    {
                                        temp.Add(zk.RECORD_SORT_NO, zk.ZOKUSEI_KOMOKU_ID + " " + zk.ASC_DESC);
                                    }
                                }
                                if (temp.Count > 0)
                                {
                                    // Ordering by key puts the sort pieces in priority order. For
                                    // example, entries {2: "B ASC", 1: "A DESC"} give the key "A
                                    // DESC,B ASC".
                                    var sorted = temp.OrderBy(x => x.Key).ToDictionary(x => x.Key, x => x.Value);
                                    this.sortKey = string.Join(",", new List<string>(sorted.Values));
                                }

                                //過去のデータ区分の復元
                                string dataKbn = req.DeserializeObject<string>(LOAD_RES_PARAMS.PreviousValue.ToString());
                                // Setting Checked raises CheckedChanged, and that handler shows or
                                // hides grid columns. This step therefore has to come after
                                // initSpread has filled the column indices.
                                if (string.IsNullOrWhiteSpace(dataKbn))
                                {
                                    this.Rdb_DataAll.Checked = true;
                                }
                                else
                                {
                                    // "A" selects all columns, "K" the A-side columns and "R" the
                                    // R-side columns. Any other value leaves every radio button
                                    // unchecked, and checkedDataKbn then reports "A".
                                    if (dataKbn.Equals("A"))
                                    {
                                        this.Rdb_DataAll.Checked = true;
                                    }
                                    if (dataKbn.Equals("K"))
                                    {
                                        this.Rdb_DataAirport.Checked = true;
                                    }
                                    if (dataKbn.Equals("R"))
                                    {
                                        this.Rdb_DataRichu.Checked = true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, this.Name);
            }
        }

        /// <summary>
        /// 検索ボタンクリックイベント処理
        /// </summary>
        /// <param name="sender">イベント送信元オブジェクト</param>
        /// <param name="e">イベント引数</param>
        private async void Btn_Search_Click(object sender, EventArgs e)
        {
            try
            {
                // The status line and any error colors left from an earlier update check are
                // cleared before the search runs.
                this.StatusMessage = string.Empty;
                this.serachResetErrorColor();
                resetStatusTxt();

                //物配リンク情報検索処理
                using (var req = new DmsWebRequest(this))
                {
                    req.ProcId = ProcDefine.ProcId_SL030;
                    req.WebAPI = WebAPIDefine.APIC105;
                    req.SetParams(SEARCH_REQ_PARAMS.ProcType.ToString(), "SEARCH");
                    // The drawing number, the selected work and the part name go out under keys
                    // taken from other table enums.
                    req.SetParams(TBW_E_BOM_HEADER.ZUBAN.ToString(), this.Txt_Zuban.Text);
                    req.SetParams(TBW_SAGYO_LINK.SAGYO.ToString(), this.Cmb_Sagyo.SelectedValue);
                    req.SetParams(TBW_E_BOM_HEADER.HINMEI.ToString(), this.Txt_PartsName.Text);
                    req.SetParams(SEARCH_REQ_PARAMS_MAKER.MAKER_NAME.ToString(), this.Txt_Zaishitsu.Text);
                    req.SetParams(SEARCH_REQ_PARAMS_MAKER.MODEL_NUMBER.ToString(), this.Txt_SozaiSize.Text);
                    // The data category comes from the radio buttons; when none is checked it is
                    // sent as "A".
                    req.SetParams(SEARCH_REQ_PARAMS_MAKER.DATA_KBN.ToString(), this.checkedDataKbn());
                    req.ProcName = DmsLanguage.GetText(LabelId.MSG_SEARCH);

                    var res = req.DoPostAsync(true);

                    if (res.Result)
                    {
                        // A message id other than "S0005" empties the grid. An empty id or "S0005"
                        // means the result table is read.
                        if (!string.IsNullOrWhiteSpace(req.ResMessageId) && !req.ResMessageId.Equals("S0005"))
                        {
                            this.Spr_Result.DataSource = null;
                            this.Spr_Result.ActiveSheet.Rows.Clear();
                        }
                        else
                        {
                            DataTable SearchResult = req.DeserializeObject<DataTable>(SEARCH_RES_PARAMS.SearchResult.ToString());
                            if (SearchResult.Rows.Count > 0)
                            {
                                // An empty filter with sortKey returns every row in key order, or
                                // in table order when the key is "". CopyToDataTable builds a new
                                // table, and the Change and update handlers later cast DataSource
                                // back to it.
                                var dr = SearchResult.Select("", this.sortKey);
                                this.Spr_Result.DataSource = dr.CopyToDataTable();
                            }
                            else
                            {
                                // Unbinding and clearing the rows keeps rows from an earlier
                                // search out of view.
                                this.Spr_Result.DataSource = null;
                                this.Spr_Result.ActiveSheet.Rows.Clear();
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, this.Name);
            }
        }

        /// <summary>
        /// 更新ボタンクリックイベント処理
        /// </summary>
        /// <param name="sender">イベント送信元オブジェクト</param>
        /// <param name="e">イベント引数</param>
        private async void Btn_Update_Click(object sender, EventArgs e)
        {
            try
            {
                //登録前の入力チェック
                this.validateRegist();

                // DataSource is the table bound by the last search; cloning it copies only its
                // schema, which gives an empty table of the same shape.
                DataTable dt = (DataTable)this.Spr_Result.DataSource;
                DataTable dtUpdate = dt.Clone();
                foreach (DataRow dr in dt.Rows)
                {
                    // Only rows that the Change handler marked "1" are copied. A DBNull or "" flag
                    // does not equal "1".
                    if (dr[COLUMN_EDIT_FLG].Equals("1"))
                    {
                        dtUpdate.ImportRow(dr);
                    }
                }
                // If no row is marked, no request is sent.
                if (dtUpdate.Rows.Count > 0)
                {
                    using (var req = new DmsWebRequest(this))
                    {
                        req.ProcId = ProcDefine.ProcId_SL020;
                        req.WebAPI = WebAPIDefine.APIC105;
                        req.SetParams(SAVE_REQ_PARAMS.ProcType.ToString(), "MAKER_UPDATE");
                        // The whole table of edited rows, hidden EDIT_FLG column included, is
                        // posted as MAKER_INFO.
                        req.SetParams(SAVE_REQ_PARAMS.MAKER_INFO.ToString(), dtUpdate);
                        req.ProcName = DmsLanguage.GetText(LabelId.MSG_UPDATE);
                        var res = req.DoPostAsync(true);
                        if (res.Result)
                        {
                            // After a successful post every flag is cleared and the button
                            // disabled, so the same rows are not sent twice. After a failed post
                            // the flags stay set, and a retry sends them again.
                            foreach (DataRow dr in dt.Rows)
                            {
                                dr[COLUMN_EDIT_FLG] = "";
                            }
                            this.Btn_Update.Enabled = false;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, this.Name);
            }
        }


        /// <summary>
        /// SpreadのChangeイベント処理
        /// </summary>
        /// <param name="sender">イベント送信元オブジェクト</param>
        /// <param name="e">イベント引数</param>
        private async void Spr_Result_Change(object sender, ChangeEventArgs e)
        {
            try
            {
                // e.Row is used as an index into the bound table, which relies on grid rows being
                // in the same order as the table rows set by the search.
                DataTable dt = (DataTable)this.Spr_Result.DataSource;
                DataRow dr = dt.Rows[e.Row];
                // Marks the row for the next update. The cell of the hidden EDIT_FLG column shows
                // the same value, and validateRegist reads it.
                dr[COLUMN_EDIT_FLG] = "1";
                this.Btn_Update.Enabled = true;
            }
            catch (Exception ex)
            {
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, this.Name);
            }
        }

        /// <summary>
        /// Spreadのボタン押下イベント処理
        /// </summary>
        /// <param name="sender">イベント送信元オブジェクト</param>
        /// <param name="e">イベント引数</param>
        private async void Spr_Result_ButtonClicked(object sender, EditorNotifyEventArgs e)
        {
            try
            {
                DataTable dt = (DataTable)this.Spr_Result.DataSource;
                DataRow dr = dt.Rows[e.Row];
                // The record id and work of the clicked row, together with the direction, identify
                // the detail window.
                string recordId = dr[TBW_MAKER_INFO.RECORD_ID.ToString()].ToString();
                string sagyo = dr[TBW_MAKER_INFO.SAGYO.ToString()].ToString();
                // A click in the ▼ column gives "1", and a click in any other button column, ▲
                // included, gives "0".
                string seiGyaku = e.Column == this.colIdx_SeiTenkai ? "1" : "0"; 

                bool isOpened = false; //選択したレコードの編集画面がすでに開いているかどうか
                // Looks for open detail windows with the same screen id whose record, work and
                // direction all match; each match is brought to the front, and none is opened
                // again.
                foreach (DmsBaseForm baseFrm in OwnerForm.ChildWindows)
                {
                    if (baseFrm.GamenId == DmsCommonConstValue.FormId.PARKING_GP0008 && !baseFrm.IsDisposed)
                    {
                        if (baseFrm is GP0008_SagyoExpand)
                        {
                            GP0008_SagyoExpand chk = (GP0008_SagyoExpand)baseFrm;
                            if (recordId == chk.PARAM_ID && sagyo == chk.PARAM_SAGYO && seiGyaku == chk.PARAM_SEIGYAKU)
                            {
                                isOpened = true;
                                DmsCommand.ActivateForm(baseFrm);
                            }
                        }
                    }
                }
                // With no match, a new detail window opens with the data category the radio
                // buttons show now: "A", "K", "R", or "" if none is checked.
                if (isOpened == false)
                {
                    string dataKbn = "";
                    if (Rdb_DataAll.Checked)
                    {
                        dataKbn = "A";
                    }
                    else if (Rdb_DataAirport.Checked)
                    {
                        dataKbn = "K";
                    }
                    else if (Rdb_DataRichu.Checked)
                    {
                        dataKbn = "R";
                    }
                    GP0008_SagyoExpand f = new GP0008_SagyoExpand(recordId, sagyo, seiGyaku, dataKbn);
                    // Casting a null Owner yields null, so OwnerForm becomes the parent when the
                    // form has no owner.
                    f.ShowForm((DmsBaseForm)this.Owner ?? this.OwnerForm, true);
                }
            }
            catch (Exception ex)
            {
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, this.Name);
            }
        }

        /// <summary>
        /// 図番入力フィールドのLeaveイベント
        /// </summary>
        /// <param name="sender">イベント送信元オブジェクト</param>
        /// <param name="e">イベント引数</param>
        private async void Txt_Zuban_Leave(object sender, EventArgs e)
        {
            try
            {
                // The drawing number is upper-cased whenever focus leaves the box, so the next
                // search sends upper-case text.
                this.Txt_Zuban.Text = this.Txt_Zuban.Text.ToUpper();
            }
            catch (Exception ex)
            {
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, this.Name);
            }
        }

        /// <summary>
        /// ショートカットキー
        /// </summary>
        /// <param name="sender">イベント送信元オブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void Form_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                // The form has KeyPreview set in the designer, so shortcut keys reach here before
                // the focused control. Errors are shown to the user here instead of being sent
                // through DmsSendException.
                SetShortcutKeys.ShortcutKeyOpen(e);
            }
            catch (Exception ex)
            {
                this.ShowException(ex);
            }
        }
        #endregion イベント

        #region メソッド
        /// <summary>
        /// コントロールの初期化
        /// </summary>
        private void initControl()
        {
            //更新ボタンを非活性化
            this.Btn_Update.Enabled = false;

            //データ区分ラジオボタンのテキスト設定
            this.Rdb_DataRichu.Text = this.Lbl_DataRichu.Text;
            // The radio buttons take their text from hidden labels, which carry the
            // language-specific LabelTypeId texts.
            this.Rdb_DataAirport.Text = this.Lbl_DataAirport.Text;
            this.Rdb_DataAll.Text = this.Lbl_DataAll.Text;
        }

        /// <summary>
        /// Spreadの初期化
        /// </summary>
        /// <param name="ColumnsInfo">項目リスト</param>
        private void initSpread(List<ZokuseiKomoku> ColumnsInfo)
        {
            // initSpread rebuilds the sheet from the column definitions: one column per definition
            // in list order, plus one hidden EDIT_FLG column at the end.
            SheetView sheet = this.Spr_Result.ActiveSheet;
            //クリア処理
            sheet.ClearRange(0, 0, sheet.Rows.Count, sheet.Columns.Count, false);

            //行ヘッダ非表示
            sheet.RowHeader.Visible = false;
            this.Spr_Result.PaintSelectionHeader = false;
            // The column count is set from the list, so grid column i always corresponds to
            // ColumnsInfo[i].
            sheet.ColumnCount = ColumnsInfo.Count;
            sheet.OperationMode = OperationMode.Normal;
            // AutoGenerateColumns is off, so only columns bound below appear, even when the result
            // table has extra fields.
            sheet.AutoGenerateColumns = false;
            sheet.ColumnHeader.DefaultStyle.VisualStyles = VisualStyles.Auto;
            this.Spr_Result.PaintSelectionHeader = false;
            EnhancedColumnHeaderRenderer defaultColumnHeaderRenderer = new EnhancedColumnHeaderRenderer(SystemColors.Control, SystemColors.Control,
            SystemColors.ControlDark, SystemColors.Control, SystemColors.Control, SystemColors.Control, false);
            defaultColumnHeaderRenderer.VisualStyles = VisualStyles.Auto;
            sheet.ColumnHeader.DefaultStyle.Renderer = defaultColumnHeaderRenderer;

            for (int i = 0; i < sheet.ColumnCount; i++)
            {
                ZokuseiKomoku Column = ColumnsInfo[i];
                // Binds by ZOKUSEI_KOMOKU_ID, so the search result table needs columns with these
                // names.
                sheet.BindDataColumn(i, Column.ZOKUSEI_KOMOKU_ID.ToString());
                sheet.ColumnHeader.Cells[0, i].HorizontalAlignment = CellHorizontalAlignment.Left;
                int width = Column.WIDTH;
                sheet.SetColumnWidth(i, width);
                // A width of zero or less hides the column and leaves its header text unset.
                if (width > 0)
                {
                    sheet.ColumnHeader.Cells[0, i].Text = Column.ZOKUSEI_KOMOKU_NAME.ToString();
                }
                else
                {
                    sheet.Columns[i].Visible = false;
                }

                //入力フォームの設定
                string inputFormType = Column.INPUT_TYPE;
                // INPUT_TYPE picks a cell type from the inputType table. An empty or unknown code
                // falls back to a text cell limited to 1024 characters.
                if (!string.IsNullOrEmpty(inputFormType) && inputType.ContainsKey(inputFormType))
                {
                    // Number, check box, hyperlink and image types are used as the dictionary's
                    // own instances, so columns with the same code share one object; text, button
                    // and date types are replaced by a new instance per column.
                    ICellType cellType = inputType[inputFormType];
                    if (cellType is TextCellType)
                    {
                        cellType = new TextCellType()
                        {
                            MaxLength = 1024
                        };
                    }
                    // The column name goes on the button itself and the header shows a single
                    // space, so the name is not shown twice.
                    if (cellType is ButtonCellType)
                    {
                        //ボタンに項目名を表示し、ヘッダは空白にする
                        ButtonCellType celType = new ButtonCellType()
                        {
                            Text = Column.ZOKUSEI_KOMOKU_NAME.ToString()
                        };
                        cellType = celType;
                        sheet.ColumnHeader.Cells[0, i].Text = " ";
                    }
                    if (cellType is DateTimeCellType)
                    {
                        cellType = new DateTimeCellType();
                    }
                    sheet.Columns[i].CellType = cellType;
                }
                // 指定しない場合はテキスト型
                else
                {
                    sheet.Columns[i].CellType = new TextCellType()
                    {
                        MaxLength = 1024
                    };
                }
                //入力フォームの設定
                if (!string.IsNullOrEmpty(Column.INPUT_FORM) && sheet.Columns[i].CellType != null)
                {
                    if ("2".Equals(inputFormType) && sheet.Columns[i].CellType is DateTimeCellType)
                    {
                        // Each date column got its own DateTimeCellType above, so setting its
                        // format here does not change other date columns.
                        DateTimeCellType celType = (DateTimeCellType)sheet.Columns[i].CellType;
                        celType.DateTimeFormat = DateTimeFormat.UserDefined;
                        celType.UserDefinedFormat = Column.INPUT_FORM.ToString();
                        sheet.Columns[i].CellType = celType;
                    }
                }


                // カラム個別の処理を追加
                switch (Column.ZOKUSEI_KOMOKU_ID)
                {
                    // 展開ボタンは押下可能にする
                    case COLUMN_SEI_TENKAI:
                        // Button columns are unlocked, because ButtonClicked only fires on
                        // unlocked cells. Their indices let the click handler tell ▼ from ▲.
                        this.colIdx_SeiTenkai = i;
                        sheet.Columns[i].Locked = false;
                        break;
                    // 展開ボタンは押下可能にする
                    case COLUMN_GYAKU_TENKAI:
                        this.colIdx_GyakuTenkai = i;
                        sheet.Columns[i].Locked = false;
                        break;
                    #region 表示・表示制御
                    // The six A/R columns are editable unless isAccessReadOnly() returns true, and
                    // they open with the IME on for Japanese input.
                    case COLUMN_KONYUHIN_NAME_A:
                        this.colIdx_KonyuhinName_A = i;
                        sheet.Columns[i].Locked = this.isAccessReadOnly();
                        sheet.Columns[i].ImeMode = ImeMode.On;
                        break;
                    case COLUMN_MAKER_NAME_A:
                        this.colIdx_MakerName_A = i;
                        sheet.Columns[i].Locked = this.isAccessReadOnly();
                        sheet.Columns[i].ImeMode = ImeMode.On;
                        break;
                    case COLUMN_MODEL_NUMBER_A:
                        this.colIdx_ModelNumber_A = i;
                        sheet.Columns[i].Locked = this.isAccessReadOnly();
                        sheet.Columns[i].ImeMode = ImeMode.On;
                        break;
                    case COLUMN_KONYUHIN_NAME_R:
                        this.colIdx_KonyuhinName_R = i;
                        sheet.Columns[i].Locked = this.isAccessReadOnly();
                        sheet.Columns[i].ImeMode = ImeMode.On;
                        break;
                    case COLUMN_MAKER_NAME_R:
                        this.colIdx_MakerName_R = i;
                        sheet.Columns[i].Locked = this.isAccessReadOnly();
                        sheet.Columns[i].ImeMode = ImeMode.On;
                        break;
                    case COLUMN_MODEL_NUMBER_R:
                        this.colIdx_ModelNumber_R = i;
                        sheet.Columns[i].Locked = this.isAccessReadOnly();
                        sheet.Columns[i].ImeMode = ImeMode.On;
                        break;
                    #endregion
                    //その他項目は編集不可
                    default:
                        // Every other column stays read-only.
                        sheet.Columns[i].Locked = true;
                        break;
                }
            }

            //編集行列を追加
            sheet.ColumnCount++;
            // With, for example, 12 defined columns, the count becomes 13 and EDIT_FLG sits at
            // index 12, hidden and bound to the EDIT_FLG field of the result table.
            this.colIdx_EditFlg = this.Spr_Result.ActiveSheet.ColumnCount - 1;
            this.Spr_Result.ActiveSheet.BindDataColumn(this.colIdx_EditFlg, COLUMN_EDIT_FLG);
            sheet.Columns[this.colIdx_EditFlg].Visible = false;

        }

        /// <summary>
        /// 登録前の入力チェック
        /// </summary>
        private void validateRegist()
        {
            // validateRegist clears the colors and status from the last check, then checks each
            // marked row in turn and stops at the first length error.
            this.resetErrorColor();
            this.resetStatusTxt();

            var sheet = this.Spr_Result.ActiveSheet;
            for (int i = 0; i < sheet.Rows.Count; i++)
            {
                // Reads the EDIT_FLG flag from the hidden sheet column and not from the DataTable;
                // both hold the value set in the Change handler.
                if (sheet.Cells[i, this.colIdx_EditFlg].Text.Equals("1"))
                {
                    //物配-購入品名Aの桁数チェック
                    this.validateSpreadLength(sheet, i, this.colIdx_KonyuhinName_A, DmsLanguage.GetText(LabelId.LBL_KONYU_HINMEI_A), 80);
                    //物配-メーカーAの桁数チェック
                    this.validateSpreadLength(sheet, i, this.colIdx_MakerName_A, DmsLanguage.GetText(LabelId.LBL_BUHAI_MAKER_A), 60);
                    //物配-型番Aの桁数チェック
                    this.validateSpreadLength(sheet, i, this.colIdx_ModelNumber_A, DmsLanguage.GetText(LabelId.LBL_BUHAI_KATABAN_A), 120);
                    //物配-購入品名Rの桁数チェック
                    this.validateSpreadLength(sheet, i, this.colIdx_KonyuhinName_R, DmsLanguage.GetText(LabelId.LBL_KONYU_HINMEI_R), 80);
                    //物配-メーカーRの桁数チェック
                    this.validateSpreadLength(sheet, i, this.colIdx_MakerName_R, DmsLanguage.GetText(LabelId.LBL_BUHAI_MAKER_R), 60);
                    //物配-型番Rの桁数チェック
                    this.validateSpreadLength(sheet, i, this.colIdx_ModelNumber_R, DmsLanguage.GetText(LabelId.LBL_BUHAI_KATABAN_R), 120);
                }
            }
        }

        /// <summary>
        /// エラー背景色を初期化する
        /// </summary>
        private void resetErrorColor()
        {
            this.Spr_Result.ResetErrorColor();
        }

        /// <summary>
        /// ステータスバーを初期化する
        /// </summary>
        private void resetStatusTxt()
        {
            this.StatusMessage = string.Empty;
        }

        /// <summary>
        /// Spreadのセルバリデーション
        /// </summary>
        private void validateSpreadLength(SheetView wkSheet, int rowIdx, int colIdx, string itemName, int maxLength)
        {
            // validateSpreadLength measures the cell's text with StringUtility.GetByteCount, not
            // by character count.
            var strSpecGrp = wkSheet.Cells[rowIdx, colIdx].Text;
            var length = StringUtility.GetByteCount(strSpecGrp);
            // For example, with a limit of 80 and a measured 85, the cell turns the error color
            // and E0004 is thrown with the item name, "80" and "85".
            if (length > maxLength)
            {
                wkSheet.Cells[rowIdx, colIdx].BackColor = DmsConstColor.ERROR_BACK_COLOR;
                string errorId = "E0004";
                object[] objArrayForMessage = { itemName, maxLength.ToString(), length.ToString() };
                throw new LogicException(errorId, objArrayForMessage);
            }
        }
        #endregion メソッド

        /// <summary>
        /// Runs after Load. A load that did not set isOpen closes the form at once; otherwise the
        /// form is attached to the main window.
        /// </summary>
        private void GP0008_SagyoLink_Shown(object sender, EventArgs e)
        {
            if (this.isOpen == false)
            {
                this.Close();
            }
            else
            {
                CommonAction.SetParentToMain(this, false);
            }
        }

        /// <summary>
        /// Shows only the A-side columns. The indices are 0 until initSpread finds the named
        /// columns, so these columns must appear in the column list.
        /// </summary>
        private void Rdb_DataAirport_CheckedChanged(object sender, EventArgs e)
        {
            if (Rdb_DataAirport.Checked)
            {
                SheetView sheet = this.Spr_Result.ActiveSheet;
                sheet.Columns[this.colIdx_KonyuhinName_A].Visible = true;
                sheet.Columns[this.colIdx_MakerName_A].Visible = true;
                sheet.Columns[this.colIdx_ModelNumber_A].Visible = true;
                sheet.Columns[this.colIdx_KonyuhinName_R].Visible = false;
                sheet.Columns[this.colIdx_MakerName_R].Visible = false;
                sheet.Columns[this.colIdx_ModelNumber_R].Visible = false;
            }
        }

        /// <summary>
        /// Shows only the R-side columns; it relies on the same indices as the A-side handler.
        /// </summary>
        private void Rdb_DataRichu_CheckedChanged(object sender, EventArgs e)
        {
            if (Rdb_DataRichu.Checked)
            {
                SheetView sheet = this.Spr_Result.ActiveSheet;
                sheet.Columns[this.colIdx_KonyuhinName_A].Visible = false;
                sheet.Columns[this.colIdx_MakerName_A].Visible = false;
                sheet.Columns[this.colIdx_ModelNumber_A].Visible = false;
                sheet.Columns[this.colIdx_KonyuhinName_R].Visible = true;
                sheet.Columns[this.colIdx_MakerName_R].Visible = true;
                sheet.Columns[this.colIdx_ModelNumber_R].Visible = true;
            }
        }

        /// <summary>
        /// Shows both the A-side and the R-side columns.
        /// </summary>
        private void Rdb_DataAll_CheckedChanged(object sender, EventArgs e)
        {
            if (Rdb_DataAll.Checked)
            {
                SheetView sheet = this.Spr_Result.ActiveSheet;
                sheet.Columns[this.colIdx_KonyuhinName_A].Visible = true;
                sheet.Columns[this.colIdx_MakerName_A].Visible = true;
                sheet.Columns[this.colIdx_ModelNumber_A].Visible = true;
                sheet.Columns[this.colIdx_KonyuhinName_R].Visible = true;
                sheet.Columns[this.colIdx_MakerName_R].Visible = true;
                sheet.Columns[this.colIdx_ModelNumber_R].Visible = true;
            }
        }

        /// <summary>
        /// Maps the radio buttons to the code sent with a search: "K" for airport, "R" for Richu,
        /// and "A" otherwise, including when nothing is checked.
        /// </summary>
        private string checkedDataKbn()
        {
            if (Rdb_DataAirport.Checked)
            {
                return "K";
            }
            else if (Rdb_DataRichu.Checked)
            {
                return "R";
            }
            else
            {
                return "A";
            }
        }

        /// <summary>
        /// 検索時のエラー行背景色リセット処理
        /// </summary>
        private void serachResetErrorColor()
        {
            // Unlike resetErrorColor, only cells painted with the error color go back to white;
            // other back colors are kept.
            SheetView sheet = Spr_Result.ActiveSheet;
            try
            {
                //色削除
                for (int i = 0; i < sheet.RowCount; i++)
                {
                    // Also covers hidden columns such as EDIT_FLG, since ColumnCount counts every
                    // column.
                    for (int j = 0; j < sheet.ColumnCount; j++)
                    {
                        if (sheet.Cells[i, j].BackColor == DmsConstColor.ERROR_BACK_COLOR)
                        {
                            sheet.Cells[i, j].BackColor = Color.White;
                        }
                    }
                }
            }
            catch
            {
                throw;
            }
        }
    }
}
