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
        private BindingList<CopyRequestMeisaiInfo> _ryuyoMeisai;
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
        private string mainId = "";
        #endregion

        /// <summary>登録確認を出すコピー枚数（-1 は確認しない）</summary>
        private int warningPageNum = -1;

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
            InitializeComponent();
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
            try
            {
                this.GamenId = DmsCommonConstValue.FormId.G8002PA_COPYREQUEST_N_E;
                this.SetFormTitle(this.GamenId);

                if (!loadCopyRequest()) return;

                fnc.setScreen(Spr_Detail, Txt_PrintBusu, Txt_CompletePrintBusu, Txt_RemainBusu);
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
                if (string.IsNullOrWhiteSpace(this._recordId_CopyRequest) && !ryuyoFlg)
                {
                    // 新規：印刷設定の初期値
                    initChkbox();
                }
                initControlStatus();
                if (meisai.Count == 0) meisai.Add(new CopyRequestMeisaiInfo());
                setData();
                isShow = true;
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        /// コピー依頼（新規は初期値）とマスタをサーバーから読む。
        /// 要求：ProcType=INIT、RecordId_CopyRequest、RecordId（指示書）、Sagyo、DataKbn=K。
        /// 応答：CopyRequestHeaderInfo、CopyRequestMeisaiList、KaiteiNo、ProductKbnList（CD, LIST_VALUE）、
        /// StatusKbnList（KOMOKU_ID, KOMOKU_NAME）、FutanCodeList、SettingList（Name, Id）、MainId、WarningPageNum、
        /// GenzukoUser・TalrabexPC・ReadOnlyMode（"1"/"0"）、CoUserId、ZenkaitiKbn、ZenkaitiHaifu、KiboNoki、GroupIdList、KomokuIdList。
        /// </summary>
        private bool loadCopyRequest()
        {
            using (DmsWebRequest req = new DmsWebRequest(this))
            {
                req.WebAPI = WebAPIDefine.PARKING_COPYREQUEST;
                req.ProcName = DmsLanguage.GetText(LabelId.CopyRequestLabel);
                req.ProcId = ProcDefine.INIT;
                req.SetParams(CopyRequestCommonFunc.JSON_REQ.ProcType.ToString(), ProcDefine.INIT.ToString());
                req.SetParams(CopyRequestCommonFunc.JSON_REQ.RecordId_CopyRequest.ToString(), _recordId_CopyRequest);
                req.SetParams(CopyRequestCommonFunc.JSON_REQ.RecordId.ToString(), _recordID_Shijisho);
                req.SetParams(CopyRequestCommonFunc.JSON_REQ.Sagyo.ToString(), _sagyo);
                req.SetParams(CopyRequestCommonFunc.JSON_REQ.DataKbn.ToString(), "K");

                Task<bool> res = req.DoPostAsync(true, "");
                if (!res.Result || !string.IsNullOrWhiteSpace(req.ResMessageId)) return false;

                header = req.DeserializeObject<CopyRequestHeaderInfo>(CopyRequestCommonFunc.JSON_RES.CopyRequestHeaderInfo.ToString()) ?? new CopyRequestHeaderInfo();
                List<CopyRequestMeisaiInfo> list = req.DeserializeObject<List<CopyRequestMeisaiInfo>>(CopyRequestCommonFunc.JSON_REQ.CopyRequestMeisaiList.ToString());
                meisai = new BindingList<CopyRequestMeisaiInfo>(list ?? new List<CopyRequestMeisaiInfo>());
                fnc.addIndentZubanAllRow(meisai);

                _kaiteiNo = req.DeserializeObject<string>("KaiteiNo") ?? string.Empty;
                productKbnList = req.DeserializeObject<DataTable>("ProductKbnList");
                statusKbnList = req.DeserializeObject<DataTable>("StatusKbnList");
                futanCodeList = req.DeserializeObject<DataTable>("FutanCodeList");
                settingList = req.DeserializeObject<DataTable>(CopyRequestCommonFunc.JSON_RES.SettingList.ToString());
                mainId = req.DeserializeObject<string>(CopyRequestCommonFunc.JSON_RES.MainId.ToString()) ?? string.Empty;
                int pages;
                warningPageNum = int.TryParse(req.DeserializeObject<string>("WarningPageNum"), out pages) ? pages : -1;
                isGenzukoUser = "1" == req.DeserializeObject<string>("GenzukoUser");
                isTalrabexPC = "1" == req.DeserializeObject<string>("TalrabexPC");
                isReadOnlyMode = "1" == req.DeserializeObject<string>("ReadOnlyMode");
                coUserId = req.DeserializeObject<string>("CoUserId") ?? string.Empty;
                zenkaitiKbn = req.DeserializeObject<string>("ZenkaitiKbn") ?? string.Empty;
                zenkaitiHaifu = req.DeserializeObject<string>("ZenkaitiHaifu") ?? string.Empty;
                string noki = req.DeserializeObject<string>("KiboNoki");
                if (!string.IsNullOrWhiteSpace(noki)) kiboNoki = noki;
                fnc.groupIdList = req.DeserializeObject<List<string>>(CopyRequestCommonFunc.JSON_REQ.GroupIdList.ToString()) ?? new List<string>();
                fnc.komokuIdList = req.DeserializeObject<List<string>>(CopyRequestCommonFunc.JSON_REQ.KomokuIdList.ToString()) ?? new List<string>();
                return true;
            }
        }

        /// <summary>
        /// 明細スプレッドの列を作り、colIdxList に列番号を入れる（TARGET・PRINT・並替ボタンは明細に持たない列）
        /// </summary>
        private void initSpread()
        {
            SheetView sheet = Spr_Detail.ActiveSheet;
            sheet.AutoGenerateColumns = false;
            string[] columns = Enum.GetNames(typeof(CopyRequestCommonFunc.COLUMNS_MEISAI_INFO));
            List<string> fields = new List<string>(columns);
            fields.Insert(fields.IndexOf(CopyRequestCommonFunc.COLUMNS_MEISAI_INFO.STATUS.ToString()), "SHORI_KBN");
            fields.Add("PAPER_SIZE");
            sheet.ColumnCount = fields.Count;
            colIdxList.Clear();
            for (int i = 0; i < fields.Count; i++)
            {
                string name = fields[i];
                colIdxList[name] = i;
                Column col = sheet.Columns[i];
                sheet.ColumnHeader.Cells[0, i].Text = name;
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
                        col.DataField = name;
                        col.CellType = new TextCellType();
                        // 入力できるのは図番・作業・変更サイズだけ
                        col.Locked = !(name == "ZUBAN" || name == "SAGYO" || name == "PAPER_SIZE");
                        break;
                }
            }
            sheet.Columns[colIdxList["PRINT"]].Visible = false;
            sheet.Columns[colIdxList["RECORD_ID"]].Visible = false;
            sheet.Columns[colIdxList["ZUBAN"]].Width = 200;
            sheet.Columns[colIdxList["HINMEI"]].Width = 200;
        }
    }
}
