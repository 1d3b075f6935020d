/*
 * Holds the airport instruction-sheet A screen's shared state, its detail-spread column table and
 * its constructor. The constructor stores the header record ID and the screen ID, creates the
 * common helper bound to this form, and registers the column-index holder with it before any
 * control exists. After that it builds the designer controls. The status fields, preview and
 * update flags, cached extensions, detail data and context menu are private fields that the form's
 * other partial files share. ComplementMeisaiTable uses the same listConfAry that defines the
 * spread columns, so the detail table can gain every spread column.
 */
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.FormControl;
using DrawingManagementParking.Common;
using static DrawingManagementParking.Common.ShijishoCommonFunc;

namespace DrawingManagementParking.Window
{
    /// <summary>
    /// GP0002A：指示書Ａ画面（空港）。画面を開くときの引数と、各処理が共有する画面の状態。
    /// </summary>
    public partial class GP0002A_Shijisho : DmsBaseForm
    {
        #region 画面の状態

        /// <summary>データ区分（空港）。指示書共通処理（fnc）と各 API に渡す。</summary>
        public readonly string DataKbn = DrawingManagementParking.Const.DataKbn.KUKO;

        /// <summary>表示中の指示書ヘッダのレコードID（新規は採番時に決まる）</summary>
        private string recordIdShijishoHeader;

        /// <summary>表示中の指示書の改訂No.</summary>
        private string kaiteiNo;

        /// <summary>登録状態区分（0:新規 1:一時保存 2:登録済）</summary>
        private string tourokuStatusCD;

        /// <summary>承認状況区分（0:未承認 1:承認中 2:承認済）</summary>
        private string shoninStatusCD;

        /// <summary>貸出（チェックアウト）中か（"1"：貸出中）</summary>
        private string isCheckOut;

        /// <summary>採番済か（採番前は採番の項目だけを入力できる）</summary>
        private bool isSaiban;

        /// <summary>PDFプレビューを作ったか（添付ファイルを変えていなければ申請で再変換しない）</summary>
        private bool isPreview;

        /// <summary>保存・採番したか（閉じるときに呼び出し元を更新する）</summary>
        private bool isUpdated;

        /// <summary>画面を表示できたか（読込みが済んだとき true）</summary>
        public bool IsShow { get; private set; }

        /// <summary>画面の制御状態</summary>
        private ShijishoCommonFunc.GAMEN_MODE gamenMode;

        /// <summary>CADファイルのPDF変換対象の拡張子（申請時に一度だけ取得する）</summary>
        private List<string> convExtensions;

        /// <summary>明細の行挿入で使う明細スプレッドのデータ</summary>
        private DataTable dataSource;

        /// <summary>明細スプレッドの右クリックメニュー（クリックのたびに作る）</summary>
        private ContextMenuStrip context;

        /// <summary>指示書画面の共通処理</summary>
        private readonly ShijishoCommonFunc fnc;

        /// <summary>明細スプレッドの列位置（fnc.InitSpread が列の設定から埋める）</summary>
        private readonly ShijishoCommonFunc.MeisaiColumnIndex meisaiColumnIndex = new ShijishoCommonFunc.MeisaiColumnIndex();

        #endregion

        #region 明細スプレッドの列の設定

        /// <summary>
        /// 明細スプレッドの列（ShijishoCommonFunc.ListConfIdx の順：ラベルID、連結する列名、幅、表示、文字の配置、IME）。
        /// 図（ZU）はプレビューのアイコンだけを出す列なので見出しを持たない。
        /// 連結する列名は明細テーブル（TBW_SHIJISHO_MEISAI）と画面用の列（ShijishoCommonFunc.SHIJISHO_MEISAI）。
        /// </summary>
        private readonly string[,] listConfAry = new string[,]
        {
            { "C_HIN_KOUBAN",           "KOUBAN",                   "40",  VISIBLE.ON,  "RIGHT",  "" },
            { "",                       "ZU",                       "24",  VISIBLE.ON,  "CENTER", "" },
            { "S_LABEL_45",             "ROW_ADD_FLG_VIEW",         "24",  VISIBLE.ON,  "CENTER", "" },
            { "Del",                    "ROW_DEL_FLG_VIEW",         "36",  VISIBLE.ON,  "CENTER", "" },
            { "ID300000023",            "TEHAI_TORIKESHI_FLG_VIEW", "36",  VISIBLE.ON,  "CENTER", "" },
            { "F80502_SpreadCol2",      "D",                        "40",  VISIBLE.ON,  "RIGHT",  IME_MODE.OFF },
            { "F80502_SpreadCol3",      "C",                        "40",  VISIBLE.ON,  "RIGHT",  IME_MODE.OFF },
            { "F80502_SpreadCol4",      "B",                        "40",  VISIBLE.ON,  "RIGHT",  IME_MODE.OFF },
            { "F80502_SpreadCol5",      "A",                        "40",  VISIBLE.ON,  "RIGHT",  IME_MODE.OFF },
            { "code",                   "CODE",                     "40",  VISIBLE.ON,  "LEFT",   IME_MODE.OFF },
            { "F80502_SpreadCol7",      "ZUBAN",                    "120", VISIBLE.ON,  "LEFT",   IME_MODE.OFF },
            { "KAITEI_NO",              "ZOKUSEI_KAITEI_NO",        "40",  VISIBLE.ON,  "RIGHT",  IME_MODE.OFF },
            { "F80502_SpreadCol8",      "SAGYO",                    "36",  VISIBLE.ON,  "CENTER", IME_MODE.OFF },
            { "F80502_SpreadCol9",      "HINMEI",                   "160", VISIBLE.ON,  "LEFT",   IME_MODE.ON },
            { "F80502_SpreadCol10",     "ZAISHITSU",                "100", VISIBLE.ON,  "LEFT",   IME_MODE.ON },
            { "F80301_Label41",         "KATASHIKI",                "160", VISIBLE.ON,  "LEFT",   IME_MODE.OFF },
            { "remarks",                "BIKO",                     "240", VISIBLE.ON,  "LEFT",   IME_MODE.ON },
            { "",                       "SOZAI",                    "0",   VISIBLE.OFF, "LEFT",   "" },
            { "",                       "SIAGE",                    "0",   VISIBLE.OFF, "LEFT",   "" },
            { "",                       "RECORD_ID",                "0",   VISIBLE.OFF, "LEFT",   "" },
            { "",                       "SHIJISHO_KAITEI_NO",       "0",   VISIBLE.OFF, "LEFT",   "" },
            { "",                       "MEISAI_NO",                "0",   VISIBLE.OFF, "LEFT",   "" },
            { "",                       "RECORD_ID_MEISAI",         "0",   VISIBLE.OFF, "LEFT",   "" },
            { "",                       "KAITEI_NO",                "0",   VISIBLE.OFF, "LEFT",   "" },
            { "",                       "SORT_NO_GAMEN",            "0",   VISIBLE.OFF, "LEFT",   "" },
            { "",                       "ZUBAN_INFO_GET_FLG",       "0",   VISIBLE.OFF, "LEFT",   "" },
            { "",                       "ROW_ADD_FLG",              "0",   VISIBLE.OFF, "LEFT",   "" },
            { "",                       "ROW_DEL_FLG",              "0",   VISIBLE.OFF, "LEFT",   "" },
            { "",                       "TEHAI_TORIKESHI_FLG",      "0",   VISIBLE.OFF, "LEFT",   "" },
            { "",                       "DALETE_MARK",              "0",   VISIBLE.OFF, "LEFT",   "" },
            { "",                       "UCHISU_A_FLG",             "0",   VISIBLE.OFF, "LEFT",   "" },
            { "",                       "UCHISU_B_FLG",             "0",   VISIBLE.OFF, "LEFT",   "" },
            { "",                       "UCHISU_C_FLG",             "0",   VISIBLE.OFF, "LEFT",   "" },
            { "",                       "UCHISU_D_FLG",             "0",   VISIBLE.OFF, "LEFT",   "" },
            { "",                       "BUNSHO_SHURUI",            "0",   VISIBLE.OFF, "LEFT",   "" },
            { "",                       "SECURITY",                 "0",   VISIBLE.OFF, "LEFT",   "" },
            { "",                       "FILE_FLG",                 "0",   VISIBLE.OFF, "LEFT",   "" },
            { "",                       "GROUPING",                 "0",   VISIBLE.OFF, "LEFT",   "" },
        };

        #endregion

        /// <summary>
        /// 指示書Ａ画面を開く
        /// </summary>
        /// <param name="recordId">指示書ヘッダのレコードID（新規作成は空）</param>
        public GP0002A_Shijisho(string recordId)
        {
            // Stored first, so PARAM_ID returns the passed ID from construction onward; an empty
            // ID stays empty until something else assigns the field.
            this.recordIdShijishoHeader = recordId;
            // Set before the helper is created, so the form already carries its screen ID when it
            // is handed to the helper.
            this.GamenId = DmsCommonConstValue.FormId.GP0002A_SHIJISHO_EDIT;
            // The helper receives this form instance; since the field is readonly, it can only be
            // assigned during construction, and this constructor assigns it exactly once.
            this.fnc = new ShijishoCommonFunc(this);
            // Registration happens before InitializeComponent, so the helper knows where to record
            // column positions before the spread or any other control exists.
            this.fnc.SetColumnIdxInfo(this.meisaiColumnIndex);
            // Runs last, so the controls are created and their event handlers attached only after
            // the record ID, screen ID and helper are in place.
            this.InitializeComponent();
        }

        /// <summary>表示中の指示書のレコードID（同じ指示書を二重に開かないための判定に使う）</summary>
        public string PARAM_ID
        {
            // Returns the field as it is, with no copy or conversion; a form opened for a new
            // sheet with an empty ID returns that empty value.
            get { return this.recordIdShijishoHeader; }
        }

        /// <summary>
        /// 明細テーブルに明細スプレッドの列（listConfAry）のうち無い列を足す。
        /// 内数フラグは数値の列（Excel取込は文字列の値の無い行を空の行とみて、そこで取込を終える）
        /// </summary>
        /// <param name="dataTable">明細テーブル</param>
        private void ComplementMeisaiTable(DataTable dataTable)
        {
            // The four inner-count flag columns are added here as int before the generic step
            // runs. Example: a table with none of them gains four int columns, while a table that
            // already has UCHISU_B_FLG keeps that column and its type and gains only A, C and D.
            foreach (string uchisu in new[] { "UCHISU_A_FLG", "UCHISU_B_FLG", "UCHISU_C_FLG", "UCHISU_D_FLG" })
            {
                // The Contains check is needed because DataColumnCollection.Add throws when a
                // column of that name already exists; an existing column is left untouched
                // whatever its type.
                if (!dataTable.Columns.Contains(uchisu)) dataTable.Columns.Add(uchisu, typeof(int));
            }
            // The same listConfAry that lays out the spread drives this step. A new row in that
            // array is therefore also considered for the table here. The flag columns already
            // exist at this point, so they count as present rather than missing.
            this.fnc.ComplementMeisaiTable(this.listConfAry, dataTable);
        }
    }
}
