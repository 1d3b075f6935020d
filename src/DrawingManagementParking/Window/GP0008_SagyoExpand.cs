/*
 * Shows a record and its related records as an indented tree in the Spr_Result grid, for one
 * record id, sagyo value and seigyaku flag. On load the form posts an EXPAND request and builds
 * the grid's columns from the returned ZokuseiKomoku list in initSpread, which also fills the
 * colIdx_* fields that later steps read. It then binds the root row through setListData, styles it
 * in sheetDesign, and builds the right-click menu and the sortKey string. Clicking a branch's
 * checkbox fetches one level of children the first time and afterwards only hides or shows rows.
 * The expand-all menu item fetches every descendant, flattens them depth first on a worker task
 * into expandAllData, and inserts them below the clicked row. Each row's LEVEL value is what the
 * collapse, expand and removal loops use to find a row's descendants, so the bound DataTable must
 * stay in tree order.
 */
using DrawingManagement.Common;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.Data;
using DrawingManagementCommon.Error;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Lang;
using DrawingManagementCommon.Trans;
using DrawingManagementCommon.Zokusei;
using DrawingManagementParking.Const;
using DrawingManagementParking.Common;
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;
using FarPoint.Win.Spread.Model;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using DrawingManagementCommon.Files;
using static DrawingManagementCommon.Const.DmsCommonConstValue;

namespace DrawingManagementParking.Window
{
    public partial class GP0008_SagyoExpand : DmsBaseForm
    {
        /* 定数 */

        //ツリー表示するカラム:IDは定義ファイルへ
        private const string COLUMN_BTN_SEI_TENKAI = "BTN_SEI_TENKAI";
        /// <summary>
        /// These ids are compared with ZOKUSEI_KOMOKU_ID in initSpread to find column positions.
        /// CRECORD_COUNT, LEVEL, SECURITY, PRECORD_ID, RECORD_ID and ZUBAN_TENKAI are also read
        /// directly as DataRow column names, so the server's row data must use exactly these names.
        /// </summary>
        private const string COLUMN_BTN_GYAKU_TENKAI = "BTN_GYAKU_TENKAI";
        private const string COLUMN_SAGYO = "SAGYO";
        private const string COLUMN_BTN_OPEN = "BTN_OPEN";
        private const string COLUMN_ZUBAN_TENKAI = "ZUBAN_TENKAI";
        private const string COLUMN_FILE_IMAGE = "FILE_IMAGE";
        private const string COLUMN_RECORD_ID = "RECORD_ID";
        private const string COLUMN_KAITEI_NO = "KAITEI_NO";
        private const string COLUMN_CHILD_RECORDS = "CRECORD_COUNT";
        private const string COLUMN_LEVEL = "LEVEL";
        private const string COLUMN_CHILD_GET = "CGET_ZUMI";
        private const string COLUMN_SECURITY = "SECURITY";
        private const string COLUMN_PRECORD_ID = "PRECORD_ID";
        private const string COLUMN_RECORD_NAME = "RECORD_NAME";

        /// <summary>
        /// Only initSpread's second switch uses the _A and _R ids. The _A columns are shown when
        /// receiveDataKbn is "K" or "A", and the _R columns when it is "R" or "A".
        /// </summary>
        private const string COLUMN_KONYUHIN_NAME_A = "KONYUHIN_NAME_A";         // 購入品名(加工先)
        private const string COLUMN_KONYUHIN_NAME_R = "KONYUHIN_NAME_R";         // 購入品名(正式先)
        private const string COLUMN_MAKER_NAME_A = "MAKER_NAME_A";               // メーカ名(加工先)
        private const string COLUMN_MAKER_NAME_R = "MAKER_NAME_R";               // メーカ名(正式先)
        private const string COLUMN_MODEL_NUMBER_A = "MODEL_NUMBER_A";           // 型番(加工先)
        private const string COLUMN_MODEL_NUMBER_R = "MODEL_NUMBER_R";           // 型番(正式先)

        /// <summary>
        /// This is compared with the text of the DocType column, both to style the open-button cell
        /// and to pick the parts-table screen when that button is clicked.
        /// </summary>
        private const string CON_BUHINHYO = "部品表";
        
        /// <summary>
        /// getSelectedRecordIds fills this array with distinct, non-blank record ids. It stays null
        /// until the first left click or menu opening, which is why menuSaveAsPDF_Click checks for
        /// null.
        /// </summary>
        protected string[] selectedIds;



        #region パラメータ定義

        // スパッドカラム名リスト
        private List<ZokuseiKomoku> ColumnsInfo { get; set; }

        // スパッド行追加カウンタ
        private int intAddRow { get; set; }

        // 親フォームから引き継ぐパラメータ
        public string PARAM_ID
        {
            // Another GP0008 instance reads these three getters to decide whether a window for the
            // same record, sagyo and seigyaku is already open.
            get
            {
                return receiveRecordId;
            }
        }
        /// <summary>
        /// This is compared with the SAGYO cell of the row whose expand button was clicked.
        /// </summary>
        public string PARAM_SAGYO
        {
            get
            {
                return receiveSagyo;
            }
        }
        /// <summary>
        /// This is compared with the flipped seigyaku value that the expand button would open with.
        /// </summary>
        public string PARAM_SEIGYAKU
        {
            get
            {
                return receiveSeiGyaku;
            }
        }
        /// <summary>
        /// InputTypeごとのCellType
        /// </summary>
        private readonly Dictionary<string, ICellType> inputType = new Dictionary<string, ICellType>()
        {
            {"1", new TextCellType()}
            ,{"2", new DateTimeCellType()}
            ,{"3", new NumberCellType()}
            ,{"4", new CheckBoxCellType()}
            ,{"5", new HyperLinkCellType()}
            ,{"6", new TextCellType()}
            ,{"7", new TextCellType()}
            ,{"8", new ButtonCellType()}
            ,{"9", new ImageCellType()}
        };
        /// <summary>
        /// initContextMenu creates this only after the root row has loaded. A right click on a data
        /// cell shows it at the mouse position.
        /// </summary>
        ContextMenuStrip context;
        #endregion

        /// <summary>
        /// The shared command instance is cast to DmsCommandParking so that the parking-only calls
        /// checkDataKbn, GetParkingCustomType, IsUserPrintOk and DownloadOnlyRefFile are available.
        /// </summary>
        private DmsCommandParking cmd = (DmsCommandParking)DmsCommand.GetInstance();

        /// <summary>
        /// Load colours Lbl_Color with the first colour when receiveSeiGyaku is "1" and with the
        /// second for any other value.
        /// </summary>
        System.Drawing.Color BACK_COLOR_SEITENKAI = Color.FromArgb(128, 128, 255);
        System.Drawing.Color BACK_COLOR_GYAKUTENKAI = Color.FromArgb(255, 128, 0);

        #region カラム位置定義
        // 列番号
        int colIdx_ExpandButton = -1;
        /// <summary>
        /// Each index stays -1 until initSpread finds a column whose ZOKUSEI_KOMOKU_ID matches.
        /// initSpread therefore has to run before any code that reads cells by these indices.
        /// </summary>
        int colIdx_Zuban = -1;
        int colIdx_Sagyo = -1;
        int colIdx_FileImage = -1;
        int colIdx_OpenButton = -1;
        int colIdx_RecordId = -1;
        int colIdx_KaiteiNo = -1;
        int colIdx_ChildRecords = -1;
        int colIdx_Level = -1;
        int colIdx_ChildGetZumi = -1;
        int colIdx_BunshoShurui = -1;
        int colIdx_BunshoKubun = -1;
        int colIdx_RecordName = -1;
        #endregion


        /// <summary>
        /// The constructor sets these four values and nothing changes them afterwards. Every
        /// request sends them, and the PARAM_ getters expose the first three.
        /// </summary>
        private string receiveRecordId;
        private string receiveSagyo;
        private string receiveSeiGyaku;
        private string receiveDataKbn;
        /// <summary>
        /// expandAllRecords creates a new source for each run, and the worker task checks it after
        /// each top-level subtree.
        /// </summary>
        private System.Threading.CancellationTokenSource cancelToken;
        /// <summary>
        /// This is one indentation step in pixels. sheetDesign adds it to the parent's padding, and
        /// expandAllRecords multiplies it by (LEVEL-1).
        /// </summary>
        private const int paddingPx = 20;
        /// <summary>
        /// expandAllRecords resets this to the result table's schema with no rows. It then gets the
        /// descendants in depth-first order before they are copied into the grid.
        /// </summary>
        private DataTable expandAllData = new DataTable();
        /// <summary>
        /// This is a DataTable sort expression such as "A ASC,B DESC", built in Load from the
        /// RECORD_SORT_NO columns. It stays an empty string, meaning no sort, when no column has a
        /// sort number.
        /// </summary>
        private string sortKey;

        /// <summary>
        /// The ToString() names of these enum values are used as request parameter keys and
        /// response keys. Renaming a member changes what is sent to or read from the server.
        /// </summary>
        private enum LOAD_REQ_PARAMS
        {
            ProcType,
            SEIGYAKU
        }

        private enum LOAD_RES_PARAMS
        {
            ColumnsList,
            RootData,
            DocType,
            DocCat
        }

        private enum SEARCH_REQ_PARAMS
        {
            ProcType,
            SEIGYAKU,
            LEVEL
        }

        private enum SEARCH_RES_PARAMS
        {
            ExpandData
        }

        /// <summary>
        /// The integer values are indexes into context.Items: 0 is the expand-all item, 1 the
        /// separator, 2 the open submenu and 3 save-as. They must stay in the order initContextMenu
        /// adds the items.
        /// </summary>
        public enum SPR_CONTEXT_MENU
        {
            ZENTENKAI, // 全展開
            BAR0,
            OPEN,
            SAVEAS
        }
        public enum SPR_CONTEXT_SUBMENU_OPEN
        {
            SOURCE,
            OPEN_PDF,
            ZUMEN
        }

        /// <summary>
        /// The values 0 to 5 match the order in which initContextMenu adds the open submenu's
        /// entries, the separator included. createSubContextList turns them into DropDownItems
        /// indexes.
        /// </summary>
        private enum SPR_CONTEXT_SUBMENU_OPEN_PARKING
        {
            SOURCE,
            OPEN_PDF,
            ZUMEN,
            SEPARATOR,
            BUHIN,
            SHIJI
        }
        /// <summary>
        /// スプレッド編集項目名
        /// </summary>
        private string Column_DocType;
        /// <summary>
        /// Load fills both of these from the DocType and DocCat response values before initSpread
        /// runs. Each names a column of the row data and of the grid.
        /// </summary>
        private string Column_DocCat;


        /// <summary>
        /// This maps each SPR_CONTEXT_SUBMENU_OPEN_PARKING value to its DropDownItems index. Boxed
        /// enum keys compare by type and value, so lookups with the enum constant work.
        /// </summary>
        protected Dictionary<Enum, int> subContextIdxList = new Dictionary<Enum, int>();


        /// <summary>
        /// The designer controls are created first, and then the parameters are stored. Nothing is
        /// fetched until the Load event.
        /// </summary>
        public GP0008_SagyoExpand(string recordId, string sagyo, string seiGyaku, string dataKbn)
        {
            InitializeComponent();
            receiveRecordId = recordId;
            receiveSagyo = sagyo;
            receiveSeiGyaku = seiGyaku;
            receiveDataKbn = dataKbn;
        }

        /// <summary>
        /// async void is used so that exceptions can be awaited into DmsSendException. The request
        /// itself is waited on synchronously through res.Result.
        /// </summary>
        private async void GP0008_SagyoExpand_Load(object sender, EventArgs e)
        {
            try
            {

                // コントロール初期化
                initControl();

                // Both the label colour and its text depend only on whether receiveSeiGyaku is
                // "1".
                Lbl_Color.BackColor = receiveSeiGyaku.Equals("1") ? BACK_COLOR_SEITENKAI : BACK_COLOR_GYAKUTENKAI;
                Lbl_Color.Text = DmsLanguage.GetText(receiveSeiGyaku.Equals("1") ? LabelId.ID348 : LabelId.ID349);


                #region コントロールデータ取得処理


                // 非同期API
                using (DmsWebRequest req = new DmsWebRequest(this))
                {

                    // A READ_FROM_DB call to TEKIYO_EXPAND with ProcType EXPAND returns the
                    // columns list, the root row and the DocType and DocCat column names in one
                    // response.
                    req.ProcId = DrawingManagementCommon.Const.ProcDefine.READ_FROM_DB;
                    req.WebAPI = DrawingManagementCommon.Const.WebAPIDefine.TEKIYO_EXPAND;
                    req.SetParams(LOAD_REQ_PARAMS.ProcType.ToString(), "EXPAND");

                    req.SetParams(TBW_MAKER_INFO.RECORD_ID.ToString(), receiveRecordId);
                    req.SetParams(TBW_MAKER_INFO.SAGYO.ToString(), receiveSagyo);
                    req.SetParams(LOAD_REQ_PARAMS.SEIGYAKU.ToString(), receiveSeiGyaku);
                    req.ProcName = DmsLanguage.GetText(LabelId.ID297);

                    // Reading res.Result blocks the UI thread until the post finishes. A false
                    // result skips all grid setup and leaves the form empty.
                    var res = req.DoPostAsync(true, "");
                    if (res.Result)
                    {
                        // A non-blank ResMessageId means the server returned a message instead of
                        // data, so nothing is bound.
                        if (string.IsNullOrWhiteSpace(req.ResMessageId))
                        {
                            //部品表、支給表かの判定値取得
                            Column_DocType = req.DeserializeObject<string>(LOAD_RES_PARAMS.DocType.ToString());
                            Column_DocCat = req.DeserializeObject<string>(LOAD_RES_PARAMS.DocCat.ToString());


                            // サーバーから取得したカラム情報を取得
                            ColumnsInfo = req.DeserializeObject<List<ZokuseiKomoku>>(LOAD_RES_PARAMS.ColumnsList.ToString());
                            // Without column definitions the grid is never configured and no
                            // context menu is created.
                            if (ColumnsInfo == null || ColumnsInfo.Count == 0) return;
                            // SPREADにカラム情報を適応
                            initSpread(ColumnsInfo);

                            // 情報取得
                            DataTable rootdata = req.DeserializeObject<DataTable>(LOAD_RES_PARAMS.RootData.ToString());
                            // When there is no root row, the columns exist but every row is
                            // removed, and the method returns before the context menu and sortKey
                            // are built.
                            if (rootdata == null || rootdata.Rows.Count == 0)
                            {
                                SheetView wkSheet = Spr_Result.ActiveSheet;
                                wkSheet.Rows.Clear();
                                return;
                            }
                            // SPREADにデータ設定
                            DataRow rootDataRow = rootdata.Rows[0];

                            // 1行目
                            setListData(rootDataRow, ColumnsInfo, 0, 0);

                            #region コンテキスト作成処理
                            // コンテキストメニューの作成
                            initContextMenu();
                            #endregion

                            #region 並び替え指定取得処理
                            // Example: KAITEI_NO with RECORD_SORT_NO 2 and DESC, and ZUBAN_TENKAI
                            // with 1 and ASC, give temp {2:"KAITEI_NO DESC",1:"ZUBAN_TENKAI ASC"}.
                            // After ordering, sortKey is "ZUBAN_TENKAI ASC,KAITEI_NO DESC". If two
                            // columns share a RECORD_SORT_NO, Dictionary.Add throws, and the
                            // exception goes to the outer catch.
                            sortKey = "";
                            var temp = new Dictionary<Int32, String>();
                            foreach (ZokuseiKomoku zk in ColumnsInfo)
                            {
                                if (zk.RECORD_SORT_NO > 0)
                                {
                                    temp.Add(zk.RECORD_SORT_NO, zk.ZOKUSEI_KOMOKU_ID + " " + zk.ASC_DESC);
                                }
                            }

                            if (temp.Count > 0)
                            {
                                // Ordering by the integer key makes the lowest RECORD_SORT_NO the
                                // primary sort column, whatever order the columns arrive in.
                                var sorted = temp.OrderBy(x => x.Key).ToDictionary(x => x.Key, x => x.Value);
                                sortKey = String.Join(",", new List<String>(sorted.Values));
                            }
                            #endregion
                        }
                    }
                }
                #endregion
            }
            catch (Exception ex)
            {
                // Any failure during load, including a deserialisation error, is reported to the
                // server and not shown to the user here.
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, this.Name);
            }
        }






        /// <summary>
        /// ボタンクリックイベントハンドラ
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void Spr_Result_ButtonClicked(object sender, EditorNotifyEventArgs e)
        {
            try
            {
                // The handler uses the sheet's active row and column, not the event arguments, so
                // it relies on the click having made that cell active.
                SheetView wkSheet = Spr_Result.ActiveSheet;
                int clickRow = wkSheet.ActiveRowIndex;
                int clickColumn = wkSheet.ActiveColumnIndex;
                // The LEVEL of the clicked row is read first because lazy child loading sends
                // pLevel + 1 as the level of the rows it asks for.
                int pLevel = Convert.ToInt32(wkSheet.Cells[clickRow, colIdx_Level].Value);

                if (clickColumn == colIdx_ExpandButton)
                {
                    // 親フォーム情報引き継ぎ
                    string recordId = wkSheet.Cells[clickRow, colIdx_RecordId].Text;
                    string sagyo = wkSheet.Cells[clickRow, colIdx_Sagyo].Text;
                    // The new window gets the opposite seigyaku: "1" becomes "0", and any other
                    // value becomes "1".
                    string seiGyaku = receiveSeiGyaku.Equals("1") ? "0" : "1";
                    string dataKbn = receiveDataKbn;
                    // 表示中かを出し分ける
                    bool isOpened = false;
                    // Every undisposed GP0008 child of the owner with the same record id, sagyo
                    // and seigyaku is activated. The loop does not stop at the first match.
                    foreach (DmsBaseForm baseFrm in this.OwnerForm.ChildWindows)
                    {
                        if (baseFrm.GamenId == FormId.GP0008 && !baseFrm.IsDisposed)
                        {
                            if (baseFrm is GP0008_SagyoExpand chk)
                            {
                                if (recordId == chk.PARAM_ID && sagyo == chk.PARAM_SAGYO && seiGyaku == chk.PARAM_SEIGYAKU)
                                {
                                    isOpened = true;
                                    DmsCommand.ActivateForm(baseFrm);
                                }
                            }
                        }
                    }
                    // A new window is opened only when no matching window exists. It is shown
                    // under the same owner, not under this form.
                    if (!isOpened)
                    {
                        GP0008_SagyoExpand f = new GP0008_SagyoExpand(recordId, sagyo, seiGyaku, dataKbn);
                        f.ShowForm(this.OwnerForm, true);
                    }

                }
                // 子レコード開閉
                else if (clickColumn == colIdx_Zuban)
                {
                    // The row count is taken before any rows are added. The collapse and expand
                    // walks use it as their upper bound.
                    int rowsNum = wkSheet.Rows.Count;
                    // A checkbox text of "True" means the row is now marked open. Any other text
                    // sends control to the collapse branch at the else below.
                    if (wkSheet.Cells[clickRow, colIdx_Zuban].Text.Equals(true.ToString()))
                    {
                        // 子レコードを取得済みは表示(plus)
                        if (Convert.ToInt32(wkSheet.Cells[clickRow, colIdx_ChildGetZumi].Value) == 1)
                        {
                            // Children that were already loaded are only made visible again.
                            // Sub-branches that are marked open show their own children too.
                            chkChildRecordPlus(clickRow, rowsNum);
                        }
                        // 子レコードを取得していない時
                        else
                        {
                            // The first open of a branch loads only its direct children, using the
                            // row's own RECORD_ID and SAGYO.
                            string selectRecordId = wkSheet.Cells[clickRow, colIdx_RecordId].Text;
                            string selectSagyo = wkSheet.Cells[clickRow, colIdx_Sagyo].Text;
                            //クリックした行に直下の子レコードを表示
                            try
                            {
                                using (DmsWebRequest req = new DmsWebRequest(this))
                                {
                                    // This uses READ_SYSTEM_SERVICE, while Load uses READ_FROM_DB.
                                    // The API and the EXPAND ProcType are the same.
                                    req.ProcId = DrawingManagementCommon.Const.ProcDefine.READ_SYSTEM_SERVICE;
                                    req.WebAPI = DrawingManagementCommon.Const.WebAPIDefine.TEKIYO_EXPAND;
                                    req.SetParams(SEARCH_REQ_PARAMS.ProcType.ToString(), "EXPAND");

                                    req.SetParams(TBW_MAKER_INFO.RECORD_ID.ToString(), selectRecordId);
                                    req.SetParams(TBW_MAKER_INFO.SAGYO.ToString(), selectSagyo);
                                    req.SetParams(SEARCH_REQ_PARAMS.SEIGYAKU.ToString(), receiveSeiGyaku);
                                    // Example: if the clicked row's LEVEL is 2, the request asks
                                    // for level 3 rows.
                                    req.SetParams(SEARCH_REQ_PARAMS.LEVEL.ToString(), (pLevel + 1).ToString());


                                    var res = req.DoPostAsync(true, "");
                                    // The flags below are set as soon as the call succeeds, even
                                    // when no children come back, so later clicks only toggle
                                    // visibility.
                                    if (await res)
                                    {
                                        // 行抽出情報取得
                                        DataTable ChildData = JsonConvert.DeserializeObject<DataTable>(req.ResJson[SEARCH_RES_PARAMS.ExpandData.ToString()].ToString());

                                        // 対象行のデータ
                                        int pPaddLeft = wkSheet.Cells[clickRow, colIdx_Zuban].CellPadding.Left; // 次レベル用のインデント設定

                                        // 取得済フラグ
                                        wkSheet.Cells[clickRow, colIdx_ChildGetZumi].Value = "1";
                                        // チェック状態
                                        wkSheet.Cells[clickRow, colIdx_Zuban].Value = 1;

                                        // 子レコード
                                        if (ChildData.Rows.Count > 0)
                                        {
                                            // The padding of the parent's ZUBAN_TENKAI cell, read
                                            // before this point, becomes the base indentation that
                                            // sheetDesign adds to for each child.
                                            DataRow[] dr;

                                            // An empty filter selects every row, and sortKey
                                            // orders them. An empty sortKey keeps the server's
                                            // order.
                                            dr = ChildData.Select("", sortKey);

                                            // Each child goes at clickRow + 1 + cnt, so the
                                            // children appear directly under the parent in sorted
                                            // order, ahead of the rows that followed it.
                                            int cnt = 0;
                                            foreach (DataRow childItem in dr)
                                            {
                                                // ツリー情報セット 
                                                setListData(childItem, ColumnsInfo, clickRow + 1 + cnt, pPaddLeft);
                                                // The counter moves the next insertion point down
                                                // one row, below the child just added.
                                                cnt += 1;
                                            }
                                        }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // A failed child load is both shown to the user and reported. The
                                // parent's flags stay unchanged in that case, so the next click
                                // retries.
                                ShowException(ex);
                                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, this.Name);
                            }
                        }
                    }
                    else
                    {
                        // Unchecking the box hides the whole visible subtree below this row. The
                        // rows stay in the table.
                        chkChildRecordMinus(clickRow, rowsNum);
                    }
                }
                // PDF表示
                else if (clickColumn == colIdx_FileImage)
                {
                    // The FILE_IMAGE column only has a clickable cell type for rows that
                    // sheetDesign gave a preview icon.
                    this.showPdf(clickRow);
                }
                // 表示ボタン
                else if (clickColumn == colIdx_OpenButton)
                {
                    // 文書表示
                    if (!String.IsNullOrEmpty(wkSheet.Cells[clickRow, colIdx_BunshoKubun].Text))
                    {
                        // The two checks that follow are independent: a row with a DocCat value
                        // opens the instruction screen, a DocType of CON_BUHINHYO opens the
                        // parts-table screen, and a row that meets both opens both.
                        string recordId = wkSheet.Cells[clickRow, colIdx_RecordId].Value.ToString();
                        // 表示中かを出し分ける
                        bool isOpened = false;
                        // checkDataKbn returns the data kind for this record. "K" and "R" select
                        // different screen classes and form ids.
                        string dataKbn = cmd.checkDataKbn(this, recordId, ConstValueParking.CustomType.SagyoShijisyo.valString);

                        // This flag is set only inside the window loop when dataKbn is "R". It
                        // decides whether the R screen (GP0003) or the A screen (GP0002) is
                        // created.
                        bool isObtenix = false;
                        foreach (DmsBaseForm baseFrm in this.OwnerForm.ChildWindows)
                        {
                            if (dataKbn == "K")
                            {
                                if (baseFrm.GamenId == FormId.GP0002 && !baseFrm.IsDisposed)
                                {
                                    if (baseFrm is GP0002A_Shijisho chk)
                                    {
                                        if (recordId == chk.PARAM_ID)
                                        {
                                            isOpened = true;
                                            DmsCommand.ActivateForm(baseFrm);
                                        }
                                    }
                                }
                            }
                            else if (dataKbn == "R")
                            {
                                if (baseFrm.GamenId == FormId.GP0003 && !baseFrm.IsDisposed)
                                {
                                    if (baseFrm is GP0002R_Shijisho chk)
                                    {
                                        if (recordId == chk.PARAM_ID)
                                        {
                                            isOpened = true;
                                            DmsCommand.ActivateForm(baseFrm);
                                        }
                                    }
                                }
                                isObtenix = true;
                            }
                        }

                        // As with the expand button, an already-open window for the same record is
                        // activated instead of a duplicate being opened.
                        if (!isOpened)
                        {
                            if (isObtenix)
                            {
                                GP0002R_Shijisho frm = new GP0002R_Shijisho(recordId);
                                frm.GamenId = FormId.GP0003;
                                frm.ShowForm(this, false);
                            }
                            else
                            {
                                GP0002A_Shijisho frm = new GP0002A_Shijisho(recordId);
                                frm.GamenId = FormId.GP0002;
                                frm.ShowForm(this, false);
                            }
                        }
                    }

                    // 文書表示（部品表）
                    if (wkSheet.Cells[clickRow, colIdx_BunshoShurui].Text.Equals(CON_BUHINHYO))
                    {
                        // The parts-table path repeats the same pattern with GP0005 for "K" and
                        // GP0006 for "R".
                        string recordId = wkSheet.Cells[clickRow, colIdx_RecordId].Value.ToString();
                        // 表示中かを出し分ける
                        bool isOpened = false;
                        // The data kind is checked against the BuhinSetsumeisyo custom type here,
                        // not the SagyoShijisyo type used above.
                        string dataKbn = cmd.checkDataKbn(this, recordId, ConstValueParking.CustomType.BuhinSetsumeisyo.valString);

                        foreach (DmsBaseForm baseFrm in this.OwnerForm.ChildWindows)
                        {
                            if (dataKbn == "K")
                            {
                                if (baseFrm.GamenId == FormId.GP0005 && !baseFrm.IsDisposed)
                                {
                                    if (baseFrm is GP0001A_Buhinhyo chk)
                                    {
                                        if (recordId == chk.PARAM_ID)
                                        {
                                            isOpened = true;
                                            DmsCommand.ActivateForm(baseFrm);
                                        }
                                    }
                                }
                            }
                            else if (dataKbn == "R")
                            {
                                if (baseFrm.GamenId == FormId.GP0006 && !baseFrm.IsDisposed)
                                {
                                    if (baseFrm is GP0001R_Buhinhyo chk)
                                    {
                                        if (recordId == chk.PARAM_ID)
                                        {
                                            isOpened = true;
                                            DmsCommand.ActivateForm(baseFrm);
                                        }
                                    }
                                }
                            }
                        }
                        if (!isOpened)
                        {
                            // Only "R" opens the R screen. "K", a blank value or any other value
                            // opens the A screen under GP0005.
                            if (dataKbn == "R")
                            {
                                GP0001R_Buhinhyo frm = new GP0001R_Buhinhyo(recordId);
                                frm.GamenId = FormId.GP0006;
                                frm.ShowForm(this, false);
                            }
                            else
                            {
                                GP0001A_Buhinhyo frm = new GP0001A_Buhinhyo(recordId);
                                frm.GamenId = FormId.GP0005;
                                frm.ShowForm(this, false);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions from any branch are reported to the server without a message to the
                // user.
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, this.Name);
            }
        }

        private async void Spr_Result_CellClick(object sender, CellClickEventArgs e)
        {
            try
            {
                // The clicked cell is made active first, because the context menu and the drag
                // code both read the active row.
                var wkSheet = Spr_Result.ActiveSheet;

                // 行選択
                wkSheet.SetActiveCell(e.Row, e.Column);

                // 右クリックメニュー
                if (e.Button == System.Windows.Forms.MouseButtons.Right)
                {
                    // The menu opens only over data cells. Clicks on row or column headers and on
                    // footers show nothing.
                    if (!e.RowHeader && !e.ColumnHeader && !e.ColumnFooter)
                    {
                        context.Show(Spr_Result, e.X, e.Y);
                    }
                }
                // ドラッグ可能なファイル行なら左クリックでドラッグ開始
                if (e.Button == System.Windows.Forms.MouseButtons.Left)
                {

                    // getSelectedRecordIds always returns true. The real guard is the emptiness
                    // check on selectedIds.
                    if (getSelectedRecordIds())
                    {
                        if (selectedIds.Length == 0) return;

                        // A drag starts only if the clicked row's RECORD_ID is among the selected
                        // ids. An empty id was skipped when the selection was gathered.
                        string recordId = Spr_Result.ActiveSheet.Cells[e.Row, colIdx_RecordId].Value.ToString();
                        if (selectedIds.Contains(recordId))
                        {
                            var copyIds = new List<string>();
                            copyIds.AddRange(selectedIds);
                            // The drop data is a new List<string> holding the selected record ids.
                            // In WinForms, DoDragDrop does not return until the drag ends.
                            Spr_Result.DoDragDrop(copyIds, DragDropEffects.All);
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
        /// Only NotAllowValue edit errors are cancelled. Every other edit error is left as the
        /// spread reports it.
        /// </summary>
        private void Spr_Result_Error(object sender, ErrorEventArgs e)
        {
            if(e.EditError == EditError.NotAllowValue)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// 全階層展開
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private async void expandAllRecords(object sender, EventArgs e)
        {
            // キャンセル処理UI
            Lbl_Cancel.Visible = true;
            // While the expansion runs, the cancel panel is shown and the grid is hidden. Every
            // exit path below restores both.
            Pnl_Cancel.Visible = true;
            Btn_Cancel.Visible = true;
            Btn_Cancel.Enabled = true;
            Spr_Result.Visible = false;
            // A new cancellation source is made for each run, so a cancellation from an earlier
            // run does not carry over.
            cancelToken = new System.Threading.CancellationTokenSource();

            /*展開したい行番号 / 行数 / 選択したid取得 */
            SheetView wkSheet = Spr_Result.ActiveSheet;
            // The clicked row's id, sagyo, child count and level are all read before any rows are
            // removed.
            int clickRow = wkSheet.ActiveRowIndex;
            int clickColumn = wkSheet.ActiveColumnIndex;
            string selectRecordId = wkSheet.Cells[clickRow, colIdx_RecordId].Text;
            string selectSagyo = wkSheet.Cells[clickRow, colIdx_Sagyo].Text;
            // The row count is taken before the old descendant rows are removed, and the removal
            // loop uses it as its bound.
            int rowsNum = wkSheet.Rows.Count;
            // 子レコード数
            int cldRecordsNum = Convert.ToInt32(wkSheet.Cells[clickRow, colIdx_ChildRecords].Value);
            // 選択した行の階層
            int selectLV = Convert.ToInt32(wkSheet.Cells[clickRow, colIdx_Level].Value);

            // A row with CRECORD_COUNT 0 has nothing to expand. The UI is restored and no request
            // is made.
            if (cldRecordsNum == 0)
            {
                Lbl_Cancel.Visible = false;
                Pnl_Cancel.Visible = false;
                Btn_Cancel.Visible = false;
                Btn_Cancel.Enabled = false;
                Spr_Result.Visible = true;
                return;
            }

            // サーバーからデータ取得
            try
            {
                // The EXPANDALL ProcType asks for every descendant at once, in one flat table
                // linked by PRECORD_ID.
                using (DmsWebRequest req = new DmsWebRequest(this))
                {
                    req.ProcId = DrawingManagementCommon.Const.ProcDefine.READ_SYSTEM_SERVICE;
                    req.WebAPI = DrawingManagementCommon.Const.WebAPIDefine.TEKIYO_EXPAND;
                    req.SetParams(SEARCH_REQ_PARAMS.ProcType.ToString(), "EXPANDALL");

                    req.SetParams(TBW_MAKER_INFO.RECORD_ID.ToString(), selectRecordId);
                    req.SetParams(TBW_MAKER_INFO.SAGYO.ToString(), selectSagyo);
                    req.SetParams(SEARCH_REQ_PARAMS.SEIGYAKU.ToString(), receiveSeiGyaku);
                    // Example: for a clicked row at LEVEL 1 the request sends LEVEL 2.
                    req.SetParams(SEARCH_REQ_PARAMS.LEVEL.ToString(), (selectLV + 1).ToString());

                    var res = req.DoPostAsync(true, "");
                    if (await res)
                    {
                        // 行抽出情報取得
                        DataTable AllChildData = JsonConvert.DeserializeObject<DataTable>(req.ResJson[SEARCH_RES_PARAMS.ExpandData.ToString()].ToString());

                        // Descendants are the rows after clickRow whose LEVEL is greater than this
                        // value.
                        int level = Convert.ToInt32(wkSheet.Cells[clickRow, colIdx_Level].Value);

                        // すでにクリックした行に直下のレコードがあれば削除
                        int cnt = 0;
                        // Example: clickRow 3 at level 2, with rows 4 (level 3), 5 (level 4) and 6
                        // (level 2), gives cnt 2, and rows 4 and 5 are removed. The loop stops at
                        // the first row that is not deeper.
                        for (int i = clickRow + 1; i < rowsNum; i++)
                        {
                            if (!(level < Convert.ToInt32(wkSheet.Cells[i, colIdx_Level].Value))) { break; }
                            cnt += 1;
                        }
                        if (cnt != 0) { wkSheet.RemoveRows(clickRow + 1, cnt); }

                        // Clone copies only the columns, so ImportRow below can add rows with the
                        // same schema.
                        expandAllData = AllChildData.Clone();

                        //親IDを取得して表にセットする
                        string selectPRecordId = AllChildData.Rows[0][COLUMN_PRECORD_ID].ToString();

                        // Only DataTables and counters are used inside the task. The grid is
                        // written after the await, which resumes on the UI thread.
                        await Task.Run(() =>
                        {
                            // intAddRow starts one row below the clicked row and goes up by one
                            // for each imported row.
                            intAddRow = clickRow + 1;
                            // 直下の子レコードIDの子階層を表示
                            string parentId = receiveSeiGyaku.Equals("1") ? selectRecordId : selectPRecordId;
                            // When receiveSeiGyaku is "1", the top-level rows are those whose
                            // PRECORD_ID is the clicked record. Otherwise they are those whose
                            // PRECORD_ID equals the first result row's PRECORD_ID. Doubling
                            // apostrophes keeps the filter literal valid: ab'c becomes 'ab''c'.
                            DataRow[] r = AllChildData.Select($"[{COLUMN_PRECORD_ID}] = '{parentId.Replace("'", "''")}'", this.sortKey);
                            foreach (DataRow upperRow in r)
                            {
                                // Each top-level row is imported before its subtree. Example: A
                                // with children B and C, where B has child D, gives the order B,
                                // D, C.
                                expandAllData.ImportRow(upperRow);
                                // Only rows with a non-zero CRECORD_COUNT are searched for
                                // children.
                                if (Convert.ToInt32(upperRow[COLUMN_CHILD_RECORDS]) != 0)
                                {
                                    addAllChildRecords(clickColumn, AllChildData, upperRow[COLUMN_RECORD_ID].ToString(), receiveSeiGyaku);
                                }
                                // Cancellation is checked only after a top-level row's whole
                                // subtree has been imported, so a deep subtree finishes first.
                                intAddRow += 1;
                                // キャンセルボタン有:cancelAfterProc 無:以下のみ
                                if (cancelToken.IsCancellationRequested)
                                {
                                    // Returning here ends only the lambda. The code after the
                                    // await sees the cancelled token and takes the cancel branch.
                                    return;
                                }
                            }

                        });

                        // On cancel, cancelAfterProc resets the parent's flags so that a later
                        // checkbox click loads the children again.
                        if (cancelToken.IsCancellationRequested) { cancelAfterProc(clickRow); }
                        else
                        {
                            // 親の取得済フラグ
                            wkSheet.Cells[clickRow, colIdx_ChildGetZumi].Value = "1";
                            // 親のチェック状態
                            wkSheet.Cells[clickRow, colIdx_Zuban].Text = true.ToString();

                            // 行のデータを一気に表にセット
                            DataTable baseData = (DataTable)Spr_Result.DataSource;
                            // Rows are inserted into the bound table at consecutive indexes below
                            // the parent. sheetDesign then styles the sheet row at the same index,
                            // which assumes that sheet rows mirror table row order.
                            int currentRowIdx = clickRow+1;
                            foreach (DataRow dr in expandAllData.Rows)
                            {
                                DataRow newRow = baseData.NewRow();
                                newRow.ItemArray = dr.ItemArray;
                                // ItemArray copies the values by position, so expandAllData and
                                // the bound table must have the same column order.
                                baseData.Rows.InsertAt(newRow, currentRowIdx);
                                int lv = Convert.ToInt32(newRow[COLUMN_LEVEL]);
                                // The padding is derived from LEVEL instead of from the parent
                                // cell. Example: LEVEL 3 gives a base of 40, so a branch sits at
                                // 60 and a leaf at 80. The isAll flag shows branches as open.
                                sheetDesign(newRow, currentRowIdx, (lv-1)* paddingPx, true);
                                currentRowIdx++;
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ShowException(ex);
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, this.Name);
            }

            // This restore runs after success, after cancel and after a caught exception.
            Lbl_Cancel.Visible = false;
            Pnl_Cancel.Visible = false;
            Btn_Cancel.Visible = false;
            Btn_Cancel.Enabled = false;
            Spr_Result.Visible = true;
        }
        /// <summary>
        /// KeyPreview is on, so the form sees keys before the focused control and passes them to
        /// the shared shortcut handler.
        /// </summary>
        private void Form_KeyDown(object sender, KeyEventArgs e)
        {
            try
            {
                SetShortcutKeys.ShortcutKeyOpen(e);
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        #region スパッド設定

        /// <summary>
        /// コントロール初期化
        /// </summary>
        private void initControl()
        {
            
        }

        /// <summary>
        /// SPREAD カラム対応
        /// </summary>
        /// <param name="ColumnsInfo"></param>
        private void initSpread(List<ZokuseiKomoku> ColumnsInfo)
        {

            // The existing cell contents are cleared before the columns are rebuilt from the
            // server's definition.
            SheetView wkSheet = Spr_Result.ActiveSheet;

            // クリア
            wkSheet.ClearRange(0, 0, wkSheet.Rows.Count, wkSheet.Columns.Count, false);

            // The row header and selection-header painting are turned off, and the sheet is set to
            // row mode. getSelectedRecordIds later depends on that mode.
            wkSheet.RowHeader.Visible = false;
            Spr_Result.PaintSelectionHeader = false;

            // カラム数設定
            wkSheet.ColumnCount = ColumnsInfo.Count;

            // 行選択モード
            wkSheet.OperationMode = OperationMode.RowMode;
            // AutoGenerateColumnsは使用しない
            wkSheet.AutoGenerateColumns = false;
            // ヘッダー部の初期設定
            wkSheet.ColumnHeader.DefaultStyle.VisualStyles = FarPoint.Win.VisualStyles.Off;

            // 切り替えボタンは何も表示しないようにする
            Spr_Result.PaintSelectionHeader = false;
            // This renderer draws the column headers in flat control colours with visual styles
            // off.
            EnhancedColumnHeaderRenderer eheaderRenderer = new EnhancedColumnHeaderRenderer(SystemColors.Control, SystemColors.Control, SystemColors.ControlDark, SystemColors.Control, SystemColors.Control, SystemColors.Control, false);
            eheaderRenderer.VisualStyles = FarPoint.Win.VisualStyles.Off;
            wkSheet.ColumnHeader.DefaultStyle.Renderer = eheaderRenderer;

            // One grid column is made for each ZokuseiKomoku, in list order. The list order
            // therefore also fixes the column indexes.
            for (int i = 0; i < wkSheet.ColumnCount; i++)
            {
                ZokuseiKomoku zokuseiInfo = ColumnsInfo[i];

                // バインディング
                wkSheet.BindDataColumn(i, zokuseiInfo.ZOKUSEI_KOMOKU_ID.ToString());
                // BindDataColumn, on the line above, ties column i to the DataTable column named
                // by ZOKUSEI_KOMOKU_ID, so the row data must contain columns with those names.
                wkSheet.ColumnHeader.Cells[0, i].HorizontalAlignment = CellHorizontalAlignment.Left;


                // 表示サイズ設定
                int width = int.Parse(zokuseiInfo.WIDTH.ToString());
                // WIDTH is parsed from its string form, so a non-numeric value throws, and Load
                // catches it. A width of 0 hides the column and leaves its header text empty.
                wkSheet.SetColumnWidth(i, width);
                if (width > 0)
                {
                    wkSheet.ColumnHeader.Cells[0, i].Text = zokuseiInfo.ZOKUSEI_KOMOKU_NAME.ToString();
                }
                else
                {
                    wkSheet.Columns[i].Visible = false;
                }

                // CellType設定
                string script = zokuseiInfo.INPUT_TYPE;
                // INPUT_TYPE keys "1" to "9" pick a cell type from the dictionary. A missing or
                // unknown key falls back to a text cell limited to 1024 characters.
                if (!String.IsNullOrEmpty(script) && this.inputType.ContainsKey(script))
                {
                    ICellType cellTypes = this.inputType[script];
                    // Text types "1", "6" and "7" get a new TextCellType with MaxLength 1024 for
                    // this column.
                    if (cellTypes is TextCellType)
                    {
                        cellTypes = new TextCellType() { MaxLength = 1024 };
                    }

                    // Button columns show ID349's text when receiveSeiGyaku is "1" and ID348's
                    // text otherwise. This is the reverse of Lbl_Color, matching the flipped
                    // seigyaku that the expand button opens.
                    if (cellTypes is ButtonCellType)
                    {
                        cellTypes = new ButtonCellType() { Text = receiveSeiGyaku.Equals("1") ? DmsLanguage.GetText(LabelId.ID349) : DmsLanguage.GetText(LabelId.ID348) };
                    }

                    // A new DateTimeCellType per column means the format set below changes only
                    // this column and not the shared dictionary entry.
                    if (cellTypes is DateTimeCellType)
                    {
                        cellTypes = new DateTimeCellType();
                    }

                    

                    wkSheet.Columns[i].CellType = cellTypes;
                }
                else
                {
                    // Columns without a known INPUT_TYPE are plain text limited to 1024
                    // characters.
                    wkSheet.Columns[i].CellType = new TextCellType() { MaxLength = 1024 };
                }


                // 入力フォーマット設定
                if (!String.IsNullOrEmpty(zokuseiInfo.INPUT_FORM) && wkSheet.Columns[i].CellType != null)
                {
                    //日付フォーマット
                    if ("2".Equals(script) && wkSheet.Columns[i].CellType is DateTimeCellType)
                    {
                        // This changes the column's own DateTimeCellType in place to use
                        // INPUT_FORM as a user-defined format. It applies only when INPUT_TYPE is
                        // "2" and INPUT_FORM is not empty.
                        DateTimeCellType cellTypes = (DateTimeCellType)wkSheet.Columns[i].CellType;
                        cellTypes.DateTimeFormat = DateTimeFormat.UserDefined;
                        cellTypes.UserDefinedFormat = zokuseiInfo.INPUT_FORM.ToString();
                        wkSheet.Columns[i].CellType = cellTypes;
                    }
                }

                // Only button, checkbox and hyperlink columns are unlocked, so they can be
                // clicked. Every other column is locked for editing.
                if(wkSheet.Columns[i].CellType is ButtonCellType || wkSheet.Columns[i].CellType is CheckBoxCellType
                    || wkSheet.Columns[i].CellType is HyperLinkCellType)
                {
                    wkSheet.Columns[i].Locked = false;
                }
                else
                {
                    wkSheet.Columns[i].Locked = true;
                }

                // This switch records where each known column sits. Columns that are absent leave
                // their index at -1.
                switch (zokuseiInfo.ZOKUSEI_KOMOKU_ID)
                {
                    // 正順展開用
                    case COLUMN_BTN_SEI_TENKAI:
                        colIdx_ExpandButton= i;
                        break;
                    // 逆順展開用
                    case COLUMN_BTN_GYAKU_TENKAI:
                        // Both expand-button ids write the same index, so if both appear, the
                        // later column wins.
                        colIdx_ExpandButton = i;
                        break;
                    // 図番（展開用）
                    case COLUMN_ZUBAN_TENKAI:
                        colIdx_Zuban = i;
                        break;
                    case COLUMN_SAGYO:
                        colIdx_Sagyo = i;
                        break;
                    case COLUMN_FILE_IMAGE:
                        colIdx_FileImage = i;
                        break;
                    case COLUMN_BTN_OPEN:
                        colIdx_OpenButton = i;
                        break;
                    case COLUMN_RECORD_ID:
                        colIdx_RecordId = i;
                        break;
                    case COLUMN_KAITEI_NO:
                        colIdx_KaiteiNo = i;
                        break;
                    case COLUMN_CHILD_RECORDS:
                        colIdx_ChildRecords = i;
                        break;
                    case COLUMN_LEVEL:
                        colIdx_Level = i;
                        break;
                    case COLUMN_CHILD_GET:
                        colIdx_ChildGetZumi = i;
                        break;
                    case COLUMN_RECORD_NAME:
                        colIdx_RecordName = i;
                        break;
                    default:
                         // The DocType and DocCat names come from the load response, so they must
                         // be set before this runs, as Load does.
                         if (zokuseiInfo.ZOKUSEI_KOMOKU_ID.Equals(Column_DocType))
                        {
                            colIdx_BunshoShurui = i;
                        }
                        else if (zokuseiInfo.ZOKUSEI_KOMOKU_ID.Equals(Column_DocCat))
                        {
                            colIdx_BunshoKubun = i;
                        }
                        break;
                }
                // This second switch overrides the Visible value set from the width for the _A and
                // _R columns, based only on receiveDataKbn.
                switch (zokuseiInfo.ZOKUSEI_KOMOKU_ID)
                {
                    // 購入品名(加工先)
                    case COLUMN_KONYUHIN_NAME_A:
                        // For "K" or "A" the _A column is shown. For "R" or any other value it is
                        // hidden.
                        wkSheet.Columns[i].Visible = (receiveDataKbn.Equals("K") || receiveDataKbn.Equals("A")) ? true : false;
                        break;
                    // 購入品名(正式先)
                    case COLUMN_KONYUHIN_NAME_R:
                        wkSheet.Columns[i].Visible = (receiveDataKbn.Equals("R") || receiveDataKbn.Equals("A")) ? true : false;
                        break;
                    // メーカ名(加工先)
                    case COLUMN_MAKER_NAME_A:
                        wkSheet.Columns[i].Visible = (receiveDataKbn.Equals("K") || receiveDataKbn.Equals("A")) ? true : false;
                        break;
                    // メーカ名(正式先)
                    case COLUMN_MAKER_NAME_R:
                        wkSheet.Columns[i].Visible = (receiveDataKbn.Equals("R") || receiveDataKbn.Equals("A")) ? true : false;
                        break;
                    // 型番(加工先)
                    case COLUMN_MODEL_NUMBER_A:
                        wkSheet.Columns[i].Visible = (receiveDataKbn.Equals("K") || receiveDataKbn.Equals("A")) ? true : false;
                        break;
                    // 型番(正式先)
                    case COLUMN_MODEL_NUMBER_R:
                        wkSheet.Columns[i].Visible = (receiveDataKbn.Equals("R") || receiveDataKbn.Equals("A")) ? true : false;
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// スパッド行追加
        /// </summary>
        /// <param name="RootData">表示用取得した行情報</param>
        /// <param name="WriteRow">追加する行の位置</param>
        /// <param name="pPaddLeft">親レベルの左パディング</param>
        private void setListData(DataRow RootData, List<ZokuseiKomoku> ColumnsInfo, int WriteRow, int pPaddLeft)
        {
            // The sheet's DataSource is null before the first row is set, and later calls add to
            // that same table.
            SheetView wkSheet = Spr_Result.ActiveSheet;
            var tbl = (DataTable)wkSheet.DataSource;

            // On the first call, the table becomes a copy of the whole table the row belongs to,
            // with its schema and all of its rows.
            if (tbl == null)
            {
                tbl = RootData.Table.Copy();
            }
            else
            {
                // Later rows are copied by value into a new row of the bound table at WriteRow,
                // shifting the following rows down.
                DataRow newRow = tbl.NewRow();
                newRow.ItemArray = RootData.ItemArray;
                tbl.Rows.InsertAt(newRow, WriteRow);
            }
            // The DataSource is assigned again after each insert so the sheet shows the table's
            // current rows.
            wkSheet.DataSource = tbl;

            // Styling runs after the data is bound because the cell types are set per cell at
            // WriteRow.
            sheetDesign(RootData, WriteRow, pPaddLeft, false);
        }

        /// <summary>
        /// Each row is styled from its own data. The ZUBAN_TENKAI cell becomes a leaf text cell or
        /// a branch checkbox, and the file-image and open cells become icons or locked text.
        /// </summary>
        private void sheetDesign(DataRow RootData, int WriteRow, int pPaddLeft, bool isAll)
        {
            SheetView wkSheet = Spr_Result.ActiveSheet;

            // A CRECORD_COUNT of 0 marks a leaf. A leaf gets a locked text cell and no expand
            // checkbox.
            int intChildCount = Convert.ToInt32(RootData[COLUMN_CHILD_RECORDS]);
            if (intChildCount == 0)
            {

                // The same TextCellType instance is set through both the indexer and the Cell
                // object. Both refer to the same cell.
                TextCellType cellType = new TextCellType();
                Cell t = wkSheet.Cells.Get(WriteRow, colIdx_Zuban);
                wkSheet.Cells[WriteRow, colIdx_Zuban].CellType = cellType;
                t.CellType = cellType;

                // 表示しない
                t.Locked = true;

                // 木構造表現
                CellPadding p = new CellPadding();
                // Example: a leaf below a parent padded 20 gets 20 + 20 + 20 = 60. A leaf at row 0
                // gets 20.
                if(WriteRow != 0)
                {
                    // A leaf is indented one step more than a branch with the same parent.
                    p.Left = paddingPx + pPaddLeft + paddingPx;
                }
                else
                {
                    p.Left = paddingPx;
                }
                t.CellPadding = p;
            }
            else
            {
                // チェックボックスCell設定
                CheckBoxCellType cellType = new CheckBoxCellType();
                // The branch checkbox shows the row's ZUBAN_TENKAI value as its caption, with the
                // expand picture when unchecked and the collapse picture when checked.
                cellType.Caption = RootData[COLUMN_ZUBAN_TENKAI].ToString();
                cellType.FocusRectangle = FarPoint.Win.FocusRectangle.Always;

                // コントロールテキストにチェックが入っているときの表示
                cellType.Picture.False = global::DrawingManagementParking.Properties.Resources.expand;
                cellType.Picture.FalsePressed = global::DrawingManagementParking.Properties.Resources.expand;
                cellType.Picture.True = global::DrawingManagementParking.Properties.Resources.collapse;
                cellType.Picture.TruePressed = global::DrawingManagementParking.Properties.Resources.collapse;

                // Setting a per-cell type overrides the column type set in initSpread for this row
                // only.
                wkSheet.Cells.Get(WriteRow, colIdx_Zuban).CellType = cellType;

                // Expand-all passes isAll = true, so inserted branches show as open. Lazy loading
                // leaves them closed.
                if (isAll)
                {
                    wkSheet.Cells[WriteRow, colIdx_Zuban].Text = true.ToString();
                }

                // 木構造表現
                if (WriteRow != 0)
                {
                    // A branch is indented one step past its parent, for example 20 + 20 = 40. Row
                    // 0 keeps its default padding.
                    CellPadding p = new CellPadding();
                    p.Left = pPaddLeft + paddingPx;
                    wkSheet.Cells.Get(WriteRow, colIdx_Zuban).CellPadding = p;
                }
            }

            // アイコンCell設定
            if (RootData[COLUMN_SECURITY].ToString().Equals("1") || RootData[COLUMN_SECURITY].ToString().Equals("3") || RootData[COLUMN_SECURITY].ToString().Equals("7"))
            {
                // Only SECURITY values "1", "3" and "7" get a clickable preview icon. Any other
                // value gets locked text, so the click does nothing.
                HyperLinkCellType cellType = new HyperLinkCellType();
                cellType.BackgroundImage = new FarPoint.Win.Picture(global::DrawingManagementParking.Properties.Resources.preview);
                cellType.BackgroundImage.AlignHorz = FarPoint.Win.HorizontalAlignment.Center;
                wkSheet.Cells[WriteRow, colIdx_FileImage].CellType = cellType;
            }
            else
            {
                // A non-clickable row gets locked text in place of the icon.
                TextCellType cellType = new TextCellType();
                wkSheet.Cells[WriteRow, colIdx_FileImage].CellType = cellType;
                wkSheet.Cells[WriteRow, colIdx_FileImage].Locked = true;
            }

            // 表示ボタンセル設定
            if (RootData[Column_DocType].ToString().Equals(CON_BUHINHYO) || !String.IsNullOrEmpty(RootData[Column_DocCat].ToString()))
            {
                // The pencil icon appears under the same conditions Spr_Result_ButtonClicked
                // tests: a CON_BUHINHYO DocType or a non-empty DocCat.
                HyperLinkCellType cellType = new HyperLinkCellType();
                cellType.BackgroundImage = new FarPoint.Win.Picture(global::DrawingManagementParking.Properties.Resources.pencil);
                cellType.BackgroundImage.AlignHorz = FarPoint.Win.HorizontalAlignment.Center;
                wkSheet.Cells[WriteRow, colIdx_OpenButton].CellType = cellType;
            }
            else
            {
                // Rows with neither value get locked text, so the open button cannot be clicked.
                TextCellType cellType = new TextCellType();
                wkSheet.Cells[WriteRow, colIdx_OpenButton].CellType = cellType;
                wkSheet.Cells[WriteRow, colIdx_OpenButton].Locked = true;
            }
        }

        /// <summary>
        /// 子レコードが表示中の時に親行クリックを押したとき # +ボタンで展開した時は展開したノードすべてが対象
        /// </summary>
        /// <param name="row">親行</param>
        /// <param name="rowsNum">行数</param>
        private void chkChildRecordMinus(int row, int rowsNum)
        {
            // This hides every visible descendant of row. Sub-branches marked open are hidden
            // first, and then the direct child itself.
            SheetView wkSheet = Spr_Result.ActiveSheet;

            // Example: row 5 at level 1 with rows 6 (L2, open), 7 (L3), 8 (L2, closed), 9 (L3) and
            // 10 (L1). The walk recurses into 6 to hide 7, hides 6 and 8, skips 7 and 9, and stops
            // at 10.
            int level = Convert.ToInt32(wkSheet.Cells[row, colIdx_Level].Value);
            // The loop ends at the first row that is not deeper than row, so it never leaves row's
            // subtree.
            for (int i = row + 1; i < rowsNum; i++)
            {
                // 親がクリックした行より上の階層なら終了
                if (level >= Convert.ToInt32(wkSheet.Cells[i, colIdx_Level].Value)) break;
                // 階層が違えば次の行へ
                if (level + 1 != Convert.ToInt32(wkSheet.Cells[i, colIdx_Level].Value)) continue;

                // クリックした行を開いた状態であれば再帰的に実行
                if (Convert.ToInt32(wkSheet.Cells[i, colIdx_ChildRecords].Value) != 0
                    && wkSheet.Cells[i, colIdx_Zuban].Text.Equals(true.ToString()))
                {
                    // The recursion happens before the child is hidden. Grandchildren under a
                    // closed child were already hidden.
                    chkChildRecordMinus(i, rowsNum);
                }
                // 非表示にする
                wkSheet.Rows[i].Visible = false;
            }
        }
        /// <summary>
        /// 子レコードが非表示中の時に親行クリックを押したとき # -ボタンで縮小した時は直下の子レコードのみ表示
        /// </summary>
        /// <param name="row">親行</param>
        /// <param name="rowsNum">行数</param>
        private void chkChildRecordPlus(int row, int rowsNum)
        {
            // This mirrors the collapse walk. Direct children are shown, and so are the subtrees
            // of children whose checkbox reads "True".
            SheetView wkSheet = Spr_Result.ActiveSheet;
            // Example: with the same rows as the collapse walk, rows 6, 7 and 8 are shown, and row
            // 9 stays hidden because row 8 is closed.
            int level = Convert.ToInt32(wkSheet.Cells[row, colIdx_Level].Value);
            for (int i = row + 1; i < rowsNum; i++)
            {
                // 親がクリックした行より上の階層なら終了
                if (level >= Convert.ToInt32(wkSheet.Cells[i, colIdx_Level].Value)) break;
                // 階層が違えば次の行へ
                if (level + 1 != Convert.ToInt32(wkSheet.Cells[i, colIdx_Level].Value)) continue;

                // クリックした行を開いた状態であれば再帰的に実行
                if (Convert.ToInt32(wkSheet.Cells[i, colIdx_ChildRecords].Value) != 0
                    && wkSheet.Cells[i, colIdx_Zuban].Text.Equals(true.ToString()))
                {
                    // Open sub-branches are restored to their last state. Closed ones keep their
                    // children hidden.
                    chkChildRecordPlus(i, rowsNum);
                }
                // 表示する
                wkSheet.Rows[i].Visible = true;
            }
        }
        #endregion

        #region 右クリックメニュー

        /// <summary>
        /// The order in which items are added here sets the indexes that SPR_CONTEXT_MENU and
        /// SPR_CONTEXT_SUBMENU_OPEN_PARKING depend on.
        /// </summary>
        private void initContextMenu()
        {
            // A new menu is built each time this is called.
            context = new ContextMenuStrip();

            //全表示
            context.Items.Add(DmsLanguage.GetText(LabelId.ID347), null, expandAllRecords);
            // This separator is index 1, which is BAR0 in SPR_CONTEXT_MENU.
            context.Items.Add(new ToolStripSeparator());

            ToolStripMenuItem openButton = new ToolStripMenuItem();
            openButton.Text = DmsLanguage.GetText(LabelId.ID178);
            // The open submenu's entries are SOURCE at 0, OPEN_PDF at 1, ZUMEN at 2, the separator
            // at 3, BUHIN at 4 and SHIJI at 5.
            openButton.DropDownItems.Add(DmsLanguage.GetText(LabelId.ID697), null, menuOpen_Click);
            openButton.DropDownItems.Add(DmsLanguage.GetText(LabelId.ID179), null, menuOpenPDF_Click);
            openButton.DropDownItems.Add(DmsLanguage.GetText(LabelId.ID905), null, menuDrawingViewer_Click);


            // Adding the separator here places the two update entries at indexes 4 and 5, which is
            // what subContextIdxList expects.
            openButton.DropDownItems.Add(new ToolStripSeparator());
            openButton.DropDownItems.Add(DmsLanguage.GetText(LabelId.ID572), null, menuUpdateBuhin_Click);
            openButton.DropDownItems.Add(DmsLanguage.GetText(LabelId.ID696), null, menuUpdateShiji_Click);


            context.Items.Add(openButton);
            // The save-as item starts with a direct click handler, which customSaveAsContext then
            // replaces with two subitems.
            context.Items.Add(DmsLanguage.GetText(LabelId.ID223), null, menuSaveAs_Click);

            // customSaveAsContext finds this item by its text, so it must run after the item has
            // been added.
            customSaveAsContext();

            // The index map is rebuilt each time the menu is built.
            createSubContextList();

            // Opening the menu enables items according to the active row and the user's rights.
            context.Opening += Menu_Opening;
        }

        /// <summary>
        /// subContextIdxList作成
        /// </summary>
        private void createSubContextList()
        {
            // A new dictionary is made so that a repeated call does not throw on duplicate keys.
            subContextIdxList = new Dictionary<Enum, int>();

            // Each enum name is parsed back to its value and stored with its integer value, so the
            // map is {SOURCE:0, OPEN_PDF:1, ZUMEN:2, SEPARATOR:3, BUHIN:4, SHIJI:5}.
            foreach (var value in Enum.GetNames(typeof(SPR_CONTEXT_SUBMENU_OPEN_PARKING)))
            {
                SPR_CONTEXT_SUBMENU_OPEN_PARKING item = (SPR_CONTEXT_SUBMENU_OPEN_PARKING)Enum.Parse(typeof(SPR_CONTEXT_SUBMENU_OPEN_PARKING), value);
                subContextIdxList.Add(item, (int)item);
            }

        }

        /// <summary>
        /// コンテキスト
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void Menu_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Any exception is shown to the user, and the menu still opens with whatever states
            // were already set.
            try
            {
                var wkSheet = Spr_Result.ActiveSheet;

                var mouseRow = wkSheet.ActiveRowIndex;

                // With no active row, the menu is cancelled and does not open.
                if (mouseRow < 0)
                {
                    e.Cancel = true;
                    return;
                }

                // selectedIds is refreshed here so that the viewer and save-as-PDF items act on
                // the current row.
                getSelectedRecordIds();

                ContextMenuStrip menu = (ContextMenuStrip)sender;

                // The expand-all item is always enabled. expandAllRecords itself returns early for
                // rows without children.
                menu.Items[(int)SPR_CONTEXT_MENU.ZENTENKAI].Enabled = true;

                menu.Items[(int)SPR_CONTEXT_MENU.OPEN].Enabled = true;

                var openMenu = (ToolStripMenuItem)menu.Items[(int)SPR_CONTEXT_MENU.OPEN];
                // The PDF and drawing-viewer entries start enabled. The two update entries start
                // disabled until the record's doc type enables one of them.
                openMenu.DropDownItems[subContextIdxList[SPR_CONTEXT_SUBMENU_OPEN_PARKING.OPEN_PDF]].Enabled = true;
                openMenu.DropDownItems[subContextIdxList[SPR_CONTEXT_SUBMENU_OPEN_PARKING.ZUMEN]].Enabled = true;
                // These two defaults matter: only docType "1" re-enables BUHIN and only "2"
                // re-enables SHIJI.
                openMenu.DropDownItems[subContextIdxList[SPR_CONTEXT_SUBMENU_OPEN_PARKING.BUHIN]].Enabled = false;
                openMenu.DropDownItems[subContextIdxList[SPR_CONTEXT_SUBMENU_OPEN_PARKING.SHIJI]].Enabled = false;


                menu.Items[(int)SPR_CONTEXT_MENU.SAVEAS].Enabled = true;

                var saveAsMenu = (ToolStripMenuItem)menu.Items[(int)SPR_CONTEXT_MENU.SAVEAS];
                var openButton = (ToolStripMenuItem)menu.Items[(int)SPR_CONTEXT_MENU.OPEN];


                // IsUserPrintOk controls the first entries of the open and save-as submenus.
                // IsUserCanPrint controls the whole save-as item.
                var canPrint = cmd.IsUserPrintOk();
                var canUse = cmd.IsUserCanPrint();

                // This overrides the Enabled = true set a few lines above.
                saveAsMenu.Enabled = canUse ;

                // Index 0 of the open submenu is the menuOpen_Click entry. Index 0 of save-as is
                // the menuSaveAs_Click entry added by customSaveAsContext.
                openButton.DropDownItems[0].Enabled = canPrint; // プレビュー
                saveAsMenu.DropDownItems[0].Enabled = canPrint; // 保存(ダウンロード)

                // The record id comes from the active row's RECORD_ID text. The same id is used
                // for the doc-type lookup.
                string recordId = wkSheet.Cells[mouseRow, colIdx_RecordId].Text;

                Dictionary<string, string> custom;
                // If the lookup fails, BUHIN and SHIJI stay disabled.
                if (getRecordDocType(recordId, out custom))
                {
                    var docType = custom[ConstValueParking.GET_RECORDTYPE_PARKING.docType.ToString()];
                    var dataKbn = custom[ConstValueParking.GET_RECORDTYPE_PARKING.dataKbn.ToString()];

                    // Doc types other than "1" and "2" leave both update entries disabled.
                    switch (docType)
                    {
                        //部品表
                        case "1":
                            bool wkEnable;

                            // The entry is first enabled, and then wkEnable decides the final
                            // state written below.
                            openMenu.DropDownItems[subContextIdxList[SPR_CONTEXT_SUBMENU_OPEN_PARKING.BUHIN]].Enabled = wkEnable = true;

                            //正データを参照不可の場合
                            if (dataKbn == "K")
                            {
                                // For "K", the entry ends disabled when checkAccessLevel for
                                // GP0005 with SELECT returns true. For "R" the same test uses
                                // GP0006.
                                if (UserInfo.GetInstance().checkAccessLevel(FormId.GP0005, SECURITY.SELECT))
                                    wkEnable = false;
                            }
                            //逆データを参照不可の場合
                            else if (dataKbn == "R")
                            {
                                if (UserInfo.GetInstance().checkAccessLevel(FormId.GP0006, SECURITY.SELECT))
                                    wkEnable = false;
                            }
                            else
                            {
                                // Any other dataKbn disables the entry only when it is blank. A
                                // non-blank value other than "K" or "R" leaves it enabled.
                                if (String.IsNullOrWhiteSpace(dataKbn))
                                    wkEnable = false;
                            }
                            // Only this final assignment decides the BUHIN state.
                            openMenu.DropDownItems[subContextIdxList[SPR_CONTEXT_SUBMENU_OPEN_PARKING.BUHIN]].Enabled = wkEnable;
                            break;

                        //指示書
                        case "2":
                            bool wkEnable2;

                            // This follows the same pattern for instruction documents, checking
                            // GP0002 for "K" and GP0003 for "R".
                            openMenu.DropDownItems[subContextIdxList[SPR_CONTEXT_SUBMENU_OPEN_PARKING.SHIJI]].Enabled = wkEnable2 = true;

                            //正データを参照不可の場合
                            if (dataKbn == "K")
                            {
                                if (UserInfo.GetInstance().checkAccessLevel(FormId.GP0002, SECURITY.SELECT))
                                    wkEnable2 = false;
                            }
                            else if (dataKbn == "R")
                            {
                                if (UserInfo.GetInstance().checkAccessLevel(FormId.GP0003, SECURITY.SELECT))
                                    wkEnable2 = false;
                            }
                            else
                            {
                                if (String.IsNullOrWhiteSpace(dataKbn))
                                    wkEnable2 = false;
                            }
                            // Only this final assignment decides the SHIJI state.
                            openMenu.DropDownItems[subContextIdxList[SPR_CONTEXT_SUBMENU_OPEN_PARKING.SHIJI]].Enabled = wkEnable2;
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        /// The main file is opened for the active row only, not for every selected id.
        /// </summary>
        private void menuOpen_Click(object sender, EventArgs e)
        {
            try
            {
                // The status message is cleared before the command can write a new one.
                this.StatusMessage = "";

                var wkSheet = Spr_Result.ActiveSheet;
                var mouseRow = wkSheet.ActiveRowIndex;
                var recordId = GetRecordId(mouseRow);
                DmsCommand.GetInstance().OpenMainFile(this, new[] { recordId });
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        /// The PDF opens for the active row through showPdf, the same path the FILE_IMAGE cell
        /// uses.
        /// </summary>
        private void menuOpenPDF_Click(object sender, EventArgs e)
        {
            try
            {
                var wkSheet = Spr_Result.ActiveSheet;
                var mouseRow = wkSheet.ActiveRowIndex;
                showPdf(mouseRow);
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        /// showPdf is shared by the grid's preview cell and the context menu. Both pass a row index
        /// and open that row's reference file.
        /// </summary>
        protected virtual void showPdf(int rowIdx)
        {
            var recordId = GetRecordId(rowIdx);
            DmsCommand.GetInstance().OpenRefFile(this, new[] { recordId });
        }

        /// <summary>
        /// 行情報から記録ＩＤを取得する
        /// </summary>
        /// <param name="rowIdx"></param>
        /// <returns></returns>
        protected virtual string GetRecordId(int rowIdx)
        {
            // The record id is the Text of the RECORD_ID cell, so a blank cell gives an empty
            // string.
            var recordId = "";
            recordId = Spr_Result.ActiveSheet.Cells[rowIdx, colIdx_RecordId].Text;
            return recordId;
        }

        /// <summary>
        /// Like menuOpen_Click, this saves only the active row's file, while the PDF entry saves
        /// every id in selectedIds.
        /// </summary>
        private void menuSaveAs_Click(object sender, EventArgs e)
        {
            try
            {
                this.StatusMessage = "";
                var wkSheet = Spr_Result.ActiveSheet;
                var mouseRow = wkSheet.ActiveRowIndex;
                var recordId = GetRecordId(mouseRow);
                DmsCommand.GetInstance().SaveAsRealFile(this, new[] { recordId });
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        /// The lookup returns the record's docType and dataKbn through resultList, and Menu_Opening
        /// reads both keys.
        /// </summary>
        private bool getRecordDocType(string recordId, out Dictionary<string, string> resultList)
        {
            return cmd.GetParkingCustomType(this, recordId, out resultList);
        }

        /// <summary>
        /// 【右クリックメニュー】部品表更新[押印あり] クリック時処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected async void menuUpdateBuhin_Click(object sender, EventArgs e)
        {
            try
            {
                var wkSheet = Spr_Result.ActiveSheet;
                var mouseRow = wkSheet.ActiveRowIndex;
                var recordId = wkSheet.Cells[mouseRow, colIdx_RecordId].Text;

                // This opens the update screen for the active row's record, using the
                // BuhinSetsumeisyo custom type.
                await CommonAction.OpenCustomUpdateGamen(this, recordId, ConstValueParking.CustomType.BuhinSetsumeisyo.valString);
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        /// 【右クリックメニュー】指示書更新[押印あり] クリック時処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected async void menuUpdateShiji_Click(object sender, EventArgs e)
        {
            try
            {
                var wkSheet = Spr_Result.ActiveSheet;
                var mouseRow = wkSheet.ActiveRowIndex;
                var recordId = wkSheet.Cells[mouseRow, colIdx_RecordId].Text;

                // This opens the update screen for the active row's record, using the
                // SagyoShijisyo custom type.
                await CommonAction.OpenCustomUpdateGamen(this, recordId, ConstValueParking.CustomType.SagyoShijisyo.valString);
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        /// 再帰的に行を取得する
        /// </summary>
        /// <param name="clickColumn"></param>
        /// <param name="AllChildData"></param>
        /// <param name="recordId"></param>
        /// <param name="receiveSeiGyaku"></param>
        private void addAllChildRecords(int clickColumn, DataTable AllChildData, string recordId, string receiveSeiGyaku)
        {
            // Each call imports the rows whose PRECORD_ID is recordId, in sortKey order, and then
            // goes into each one's subtree before moving to the next sibling.
            SheetView wkSheet = Spr_Result.ActiveSheet;


            // 読取り済みのとき行情報取得しない
            DataRow[] r = AllChildData.Select($"[{COLUMN_PRECORD_ID}] = '{recordId.Replace("'", "''")}'", this.sortKey);
            // The recursion stops at rows with CRECORD_COUNT 0, or when no row lists recordId as
            // its parent.
            foreach (DataRow upperRow in r)
            {
                // intAddRow counts every imported descendant, one per row.
                intAddRow += 1;

                // データ追加
                expandAllData.ImportRow(upperRow);

                // 直下の子レコードがあるなら再帰的に実行
                if (Convert.ToInt32(upperRow[COLUMN_CHILD_RECORDS]) != 0)
                {
                    // clickColumn and receiveSeiGyaku are passed down unchanged.
                    addAllChildRecords(clickColumn, AllChildData, upperRow[COLUMN_RECORD_ID].ToString(), receiveSeiGyaku);
                }
            }
        }

        /// <summary>
        /// After a cancelled expand-all, this removes the clicked row's descendant rows and resets
        /// its flags so that the branch reads as not loaded.
        /// </summary>
        private void cancelAfterProc(int clickRow)
        {
            SheetView wkSheet = Spr_Result.ActiveSheet;
            // 展開済みのノードを削除(再描画不要)
            int level = Convert.ToInt32(wkSheet.Cells[clickRow, colIdx_Level].Value);


            int cnt = 0;
            // The loop bound is the live row count, because rows may already have been removed
            // before the cancel.
            for (int i = clickRow + 1; i < wkSheet.Rows.Count; i++)
            {
                if (!(level < Convert.ToInt32(wkSheet.Cells[i, colIdx_Level].Value))) { break; }
                cnt += 1;
            }
            // cnt counts the consecutive deeper rows, so only this row's subtree is removed.
            if (cnt != 0) { wkSheet.RemoveRows(clickRow + 1, cnt); }

            // 親行の取得済み情報を戻す
            wkSheet.Cells[clickRow, colIdx_ChildGetZumi].Value = "0";
            // Clearing the loaded flag ("0", set on the line above) and the checkbox means the
            // next checkbox click fetches the direct children again.
            wkSheet.Cells[clickRow, colIdx_Zuban].Value = 0;
        }

        /// <summary>
        /// 「名前を付けて保存」に「保存（PDF）」と「保存（ダウンロード）」を追加
        /// </summary>
        private void customSaveAsContext()
        {
            ToolStripMenuItem saveAsItem = null;
            // The save-as item is found by comparing its text with the ID223 label, so both places
            // must use the same label.
            for(int i = 0; i < context.Items.Count;i++)
            {
                if (context.Items[i].Text.Equals(DmsLanguage.GetText(LabelId.ID223)))
                {
                    saveAsItem = (ToolStripMenuItem)context.Items[i];
                    break;
                }
            }

            // If the item is not found, nothing changes and the item keeps its direct click
            // handler.
            if(saveAsItem != null) {
                // The parent's direct handler is removed so that clicking save-as only opens its
                // submenu.
                saveAsItem.Click -= menuSaveAs_Click;
                // Subitem 0 saves the active row's real file. Menu_Opening enables it through
                // IsUserPrintOk.
                saveAsItem.DropDownItems.Add(DmsLanguage.GetText(LabelId.ID697), null, menuSaveAs_Click);
                // Subitem 1 saves reference files for every id in selectedIds.
                saveAsItem.DropDownItems.Add(DmsLanguage.GetText(LabelId.ID179), null, menuSaveAsPDF_Click);
            }
        }

        /// <summary>
        /// This acts on selectedIds, not the active row. A null or empty array does nothing.
        /// </summary>
        protected void menuSaveAsPDF_Click(object sender, EventArgs e)
        {
            try
            {
                if (selectedIds == null || selectedIds.Length < 1) return;
                DmsCommand.GetInstance().SaveAsRefFile(this, selectedIds);
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        /// The selection is turned into distinct, non-blank record ids, and the result is always
        /// true.
        /// </summary>
        private bool getSelectedRecordIds()
        {
            SheetView wkSheet = Spr_Result.ActiveSheet;


            // In these three modes the user's selection is kept. Any other mode replaces it.
            var isSelect = ((wkSheet.OperationMode == OperationMode.ExtendedSelect)
                || (wkSheet.OperationMode == OperationMode.Normal)
                || (wkSheet.OperationMode == OperationMode.MultiSelect)
                );

            // initSpread sets RowMode, so this branch runs, and the selection becomes the single
            // active row.
            if (!isSelect)
            {
                wkSheet.ClearSelection();
                var r = wkSheet.ActiveRowIndex;
                wkSheet.AddSelection(r, 0, 1, 1);
            }

            // A HashSet drops duplicate ids when selection ranges overlap.
            var ids = new HashSet<string>();
            CellRange[] selects = Spr_Result.ActiveSheet.GetSelections();
            foreach (CellRange select in selects)
            {
                var from = select.Row;
                var nums = select.RowCount;
                for (var i = 0; i < nums; i++)
                {
                    var key = from + i;
                    var id = GetRecordId(key);
                    // Rows with a blank RECORD_ID are skipped, so selectedIds can be empty even
                    // when a row is selected.
                    if (String.IsNullOrWhiteSpace(id)) continue;
                    ids.Add(id);
                }
            }
            // selectedIds is replaced with a new array on each call and is never changed in place.
            selectedIds = ids.ToArray();
            return true;
        }

        /// <summary>
        /// The drawing viewer is opened with the reference files downloaded for every id in
        /// selectedIds.
        /// </summary>
        protected void menuDrawingViewer_Click(object sender, EventArgs e)
        {
            try
            {
                this.StatusMessage = "";

                // A failed download returns only when no file list came back. A partial result
                // still goes on to the viewer.
                if (!cmd.DownloadOnlyRefFile(this, selectedIds, out List<DmsRecordFile> recordFiles, out List<DmsRecordFile> errRecList))
                {
                    if (recordFiles == null) return;
                }

                // Per-record errors are shown together. The second argument tells ShowError
                // whether any ids were requested.
                if (errRecList.Count > 0)
                    DmsCommand.ShowError(errRecList, selectedIds.Length != 0, LabelId.ID99);

                // The downloaded files are passed to the viewer screen as an array, which is empty
                // if every record failed.
                CommonAction.OpenG8001P(this, recordFiles.ToArray());
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }
        #endregion
    }
}
