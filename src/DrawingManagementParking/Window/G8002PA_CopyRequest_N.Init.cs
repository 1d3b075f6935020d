/*
 * Holds the copy request form's state, its three entry constructors and the first load. Each
 * constructor stores what its source provides: an existing record id, instruction-sheet values, or
 * a reused header and detail list. It then calls initForm, which loads data through
 * CopyRequestCommonFunc, hands the helper this form's controls and data, builds the spread columns
 * and sets up the other controls. initForm marks isShow true only when all of that succeeded.
 * colIdxList, filled by initSpread, maps detail column names to spread positions for the rest of
 * the form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Threading.Tasks;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Lang;
using DrawingManagementCommon.Trans;
using DrawingManagementParking.Common;
using DrawingManagementParking.Data;
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;

namespace DrawingManagementParking.Window
{
    /// <summary>
    /// G8002PA_CopyRequest_N：コンストラクタ、画面の状態、初期表示（サーバーからの読込と明細スプレッドの列）
    /// </summary>
    public partial class G8002PA_CopyRequest_N : DmsBaseForm
    {
        #region ウィンドウ間の連携

        /// <summary>コピー依頼のレコードID（新規は空）</summary>
        private string _recordId_CopyRequest = "";

        /// <summary>指示書一覧から受け取るRecordID</summary>
        private string _recordID_Shijisho = "";

        /// <summary>指示書一覧から受け取る作業</summary>
        private string _sagyo = "";

        /// <summary>指示書一覧から受け取る作番</summary>
        private string _sakuban = "";

        /// <summary>製品区分</summary>
        private string _seihinKbn = "";

        /// <summary>配布数</summary>
        private int _haifuCnt = 0;

        /// <summary>流用元のヘッダー・明細（流用ボタンから開いたとき）</summary>
        private CopyRequestHeaderInfo _ryuyoHeader;
        /// <summary>
        /// Filled only by the reuse constructor, as a new list holding the same detail objects as
        /// the caller's list.
        /// </summary>
        private BindingList<CopyRequestMeisaiInfo> _ryuyoMeisai;
        /// <summary>
        /// True only from the reuse constructor; initForm uses it to skip the new-record defaults
        /// and the auto-call selection.
        /// </summary>
        private bool ryuyoFlg = false;

        /// <summary>旧コピー依頼から流用するヘッダー・明細（旧依頼から開いたとき）</summary>
        private CopyRequestHeaderInfo _oldHeader;
        private List<GP0003_CopyRequest.CopyRequestMeisaiInfo> _oldMeisai = new List<GP0003_CopyRequest.CopyRequestMeisaiInfo>();
        private bool oldRyuyoFlg = false;

        #endregion

        /// <summary>初期表示に成功したか（Shown で false なら閉じる）</summary>
        private bool isShow = false;

        #region マスタ
        private DataTable productKbnList;
        private DataTable statusKbnList;
        private DataTable futanCodeList;
        private DataTable settingList;
        #endregion

        #region 前回値
        private string zenkaitiKbn = "";
        private string zenkaitiHaifu = "";
        /// <summary>
        /// Auto-call setting id from the load; initForm compares it with "" to decide on new-record
        /// defaults and selects it in Cmb_CallSetting.
        /// </summary>
        private string mainId = "";
        #endregion

        /// <summary>登録確認を出すコピー枚数（-1 は確認しない）</summary>
        private int warningPageNum = -1;

        /// <summary>
        /// Replaced by loadCopyRequest, so these initial objects stay only when loading fails.
        /// </summary>
        private CopyRequestHeaderInfo header = new CopyRequestHeaderInfo();
        private BindingList<CopyRequestMeisaiInfo> meisai = new BindingList<CopyRequestMeisaiInfo>();
        private CopyRequestCommonFunc fnc = new CopyRequestCommonFunc("K");

        private string _kaiteiNo = "";
        /// <summary>希望納期の初期値（サーバーが決める）</summary>
        private string kiboNoki = DateTime.Today.ToString("yyyy/MM/dd");

        /// <summary>明細スプレッドの列（COLUMNS_MEISAI_INFO の名前 → 列番号）</summary>
        public Dictionary<string, int> colIdxList = new Dictionary<string, int>();

        private bool isGenzukoUser;
        private bool isTalrabexPC;
        private bool isReadOnlyMode;
        private bool isBtnCompBookBindingEnabled;
        private CopyRequestCommonFunc.MODE gamenMode = CopyRequestCommonFunc.MODE.NONE;
        /// <summary>CO入力中のユーザー</summary>
        private string coUserId;
        /// <summary>登録したか（閉じるときにメイン画面を更新する）</summary>
        private bool isUpdated = false;

        /// <summary>
        /// 開いているコピー依頼のレコードID（CommonAction が同じ依頼の画面を探すのに使う）
        /// </summary>
        public string PARAM_ID { get { return _recordId_CopyRequest; } }

        /// <summary>
        /// 既存のコピー依頼を開く（新規のときは recordId が空）
        /// </summary>
        public G8002PA_CopyRequest_N(string recordId)
        {
            // Controls must exist before initForm, which configures them.
            InitializeComponent();
            // A null id becomes empty, so the IsNullOrWhiteSpace checks in initForm treat the form
            // as a new request.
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
        public G8002PA_CopyRequest_N(string recordIdShijisho, string sagyo, string sakuban, string seihinKbn, int haifuCnt)
        {
            InitializeComponent();
            this._recordID_Shijisho = recordIdShijisho ?? string.Empty;
            this._sagyo = sagyo ?? string.Empty;
            this._sakuban = sakuban ?? string.Empty;
            this._seihinKbn = seihinKbn ?? string.Empty;
            this._haifuCnt = haifuCnt;
            initForm();
        }

        /// <summary>
        /// 今のコピー依頼の内容を流用して新しいコピー依頼を作る
        /// </summary>
        public G8002PA_CopyRequest_N(CopyRequestHeaderInfo ryuyoHeader, IList<CopyRequestMeisaiInfo> ryuyoMeisai)
        {
            InitializeComponent();
            // The header is deep-copied so edits here leave the source header alone.
            this._ryuyoHeader = ryuyoHeader.getDeepCopy();
            this._ryuyoMeisai = new BindingList<CopyRequestMeisaiInfo>(new List<CopyRequestMeisaiInfo>(ryuyoMeisai));
            this.ryuyoFlg = true;
            initForm();
        }

        /// <summary>
        /// 初期表示：サーバーから依頼・マスタを読み、コントロールと明細を設定する。
        /// 読めなかったときは isShow が false のまま（Shown で閉じる）。
        /// </summary>
        private void initForm()
        {
            // Any exception is shown and isShow stays false.
            try
            {
                this.GamenId = DmsCommonConstValue.FormId.G8002PA_COPYREQUEST_N_E;
                this.SetFormTitle(this.GamenId);

                // On a failed load, initForm returns before any control is set up, leaving isShow
                // false.
                if (!loadCopyRequest()) return;

                fnc.setScreen(Spr_Detail, Txt_PrintBusu, Txt_CompletePrintBusu, Txt_RemainBusu);
                // The helper gets getters rather than values, so it always reads the current
                // header, meisai and record id, even after they are replaced. The callback stores
                // the id returned by registration and sets isUpdated.
                fnc.setRegistSource(() => header, () => meisai, () => _recordId_CopyRequest, id =>
                {
                    // 入庫登録後は閉じてメイン画面を更新する
                    _recordId_CopyRequest = id ?? string.Empty;
                    isUpdated = true;
                    Close();
                });
                initSpread();
                initContext();
                initTextBox();
                // New-record defaults apply only with no record id, no reuse and no auto-call
                // setting id, e.g. a new form with mainId "" calls initChkbox, while a non-empty
                // mainId skips it.
                if (string.IsNullOrWhiteSpace(this._recordId_CopyRequest) && !ryuyoFlg && mainId == "")
                {
                    // 新規：印刷設定の初期値（自動呼出の設定があれば、読込がその設定を入れている）
                    initChkbox();
                }
                initControlStatus();
                // Guarantees at least one detail row, so a new request has a row to type into.
                if (meisai.Count == 0) meisai.Add(new CopyRequestMeisaiInfo());
                setData();
                // 新規で自動呼出の設定を入れたときは、その設定を表示する（自動呼出のチェックは選択で付く）
                if (string.IsNullOrWhiteSpace(this._recordId_CopyRequest) && !ryuyoFlg) Cmb_CallSetting.SelectedValue = mainId;
                isShow = true;
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        /// コピー依頼（新規は初期値）とマスタをサーバーから読む（CopyRequestCommonFunc.loadCopyRequest）。
        /// </summary>
        private bool loadCopyRequest()
        {
            // A null result means the load did not succeed; false is returned and every field
            // keeps its previous value.
            CopyRequestCommonFunc.InitData data = fnc.loadCopyRequest(this, _recordId_CopyRequest, _recordID_Shijisho, _sagyo);
            if (data == null) return false;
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
            if (!string.IsNullOrWhiteSpace(data.KiboNoki)) kiboNoki = data.KiboNoki;
            return true;
        }

        /// <summary>
        /// 明細スプレッドの列を作り、colIdxList に列番号を入れる（TARGET・PRINT・並替ボタンは明細に持たない列）
        /// </summary>
        private void initSpread()
        {
            SheetView sheet = Spr_Detail.ActiveSheet;
            // Stops data binding from adding columns of its own, so only the columns built below
            // appear.
            sheet.AutoGenerateColumns = false;
            string[] columns = Enum.GetNames(typeof(CopyRequestCommonFunc.COLUMNS_MEISAI_INFO));
            List<string> fields = new List<string>(columns);
            // Column order is the enum names with SHORI_KBN inserted just before STATUS and
            // PAPER_SIZE appended, e.g. [ZUBAN, STATUS, HINMEI] becomes [ZUBAN, SHORI_KBN, STATUS,
            // HINMEI, PAPER_SIZE].
            fields.Insert(fields.IndexOf(CopyRequestCommonFunc.COLUMNS_MEISAI_INFO.STATUS.ToString()), "SHORI_KBN");
            fields.Add("PAPER_SIZE");
            sheet.ColumnCount = fields.Count;
            // Cleared first so a rerun maps names to the new positions only.
            colIdxList.Clear();
            for (int i = 0; i < fields.Count; i++)
            {
                string name = fields[i];
                // The name's index in fields is also its spread column, so colIdxList[name]
                // addresses the column directly.
                colIdxList[name] = i;
                Column col = sheet.Columns[i];
                sheet.ColumnHeader.Cells[0, i].Text = DmsLanguage.GetText(name);
                col.Width = 90;
                switch (name)
                {
                    // Checkbox and button columns get no DataField, so they are not bound to
                    // detail properties.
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
                        // Other columns bind to the detail property with the same name.
                        col.DataField = name;
                        col.CellType = new TextCellType();
                        // 入力できるのは図番・作業・変更サイズだけ
                        col.Locked = !(name == "ZUBAN" || name == "SAGYO" || name == "PAPER_SIZE");
                        break;
                }
            }
            // PRINT is hidden and RECORD_ID stays bound but hidden; these lookups need PRINT,
            // RECORD_ID, ZUBAN and HINMEI among the columns, otherwise they throw
            // KeyNotFoundException.
            sheet.Columns[colIdxList["PRINT"]].Visible = false;
            sheet.Columns[colIdxList["RECORD_ID"]].Visible = false;
            sheet.Columns[colIdxList["ZUBAN"]].Width = 200;
            sheet.Columns[colIdxList["HINMEI"]].Width = 200;
        }
    }
}
