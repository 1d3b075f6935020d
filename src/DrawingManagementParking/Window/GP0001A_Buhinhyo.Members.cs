/*
 * Holds the shared members of the 部品表 form: constants, request and response key enums, screen
 * state, and helpers for two FarPoint sheets, the detail sheet Spr_Result and the revision sheet
 * Spr_Kaitei. initSpread builds both layouts through addColumn and stores each position in a
 * colIdx_ field, which every other helper uses to address cells, so it has to run before them. The
 * detail sheet is bound to a DataTable; rebindMeisai sorts a copy of it, binds that copy and
 * repaints row status, so row additions, copies, deletion marks and imports change the table or
 * cells and then regroup. getMeisai fills one row from a server lookup by drawing number.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DrawingManagementCommon;
using DrawingManagementCommon.Data;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Lang;
using DrawingManagementCommon.Trans;
using DrawingManagementCommon.Validation;
using DrawingManagementParking.Const;
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;

namespace DrawingManagementParking.Window
{
    /// <summary>
    /// 部品表確認・登録画面（GP0001A）：コンストラクタ・定数・項目・スプレッド/メニュー初期化・明細操作
    /// </summary>
    public partial class GP0001A_Buhinhyo : DmsBaseForm
    {
        #region 定数

        /// <summary>CSV 1行目の見出し（出力・取込で共通）</summary>
        private const string CON_CSV_TITLE = "部品表データ";
        /// <summary>ダブルクオート</summary>
        private const string CON_DQ = "\"";
        /// <summary>
        /// These are the extensions accepted by the attachment list; the PDF one also forms the
        /// preview file pattern in deletePreviewFile.
        /// </summary>
        private const string CON_EXCEL_EXTENTION_XLS = ".xls";
        private const string CON_EXCEL_EXTENTION_XLSX = ".xlsx";
        private const string CON_PDF_EXTENTION = ".pdf";
        /// <summary>取込Excel：作業内容欄の見出し（2列目）</summary>
        private const string CON_EXCEL_SAGYONAIYO = "作業内容";
        /// <summary>取込Excel：記事欄の見出し（19列目）</summary>
        private const string CON_EXCEL_KIJI = "記事";
        /// <summary>取込Excel：明細の見出し（2列目、明細はこの2行下から）</summary>
        private const string CON_EXCEL_KOUBAN = "項番";
        /// <summary>取込Excel：改訂欄の見出し（2列目、改訂はこの2行下から）</summary>
        private const string CON_EXCEL_KIGOU = "記号";
        /// <summary>ヘッダー：技術区分の項目名</summary>
        private const string CON_TECH_KBN = "TECH_KBN";
        /// <summary>ヘッダー：製品の表示文字列の項目名（帳票用）</summary>
        private const string CON_HEADER_SEIHIN_TEXT = "SEIHIN_TEXT";
        /// <summary>明細：数量の項目名の前半（SURYO_ + 作業記号）</summary>
        private const string CON_CONTROL_SURYO = "SURYO_";
        /// <summary>明細：内数フラグの項目名（UCHISU_ + 作業記号 + _FLG）</summary>
        private const string CON_CONTROL_UCHISU = "UCHISU_";
        private const string CON_CONTROL_FLG = "_FLG";
        /// <summary>作業名テキストボックスの名前の前半（Txt_Work + 作業記号）</summary>
        private const string CON_CONTROL_TEXT_WORK = "Txt_Work";
        /// <summary>明細：図面の文書種別の項目名</summary>
        private const string CON_COLUMN_DOC_TYPE = "DOC_TYPE";
        /// <summary>明細：コピー元フラグの項目名（画面内だけで使う）</summary>
        private const string CON_COLUMN_COPY_ORIGIN = "COPY_ORIGIN";

        /// <summary>CSV 2行目の先頭項目（管理No.）。区切り文字はこの直後の1文字。</summary>
        private string CON_CSV_KANRI_NO
        {
            // This is a property rather than a constant because the label text comes from
            // DmsLanguage each time it is read, so it follows the current language.
            get { return "【" + DmsLanguage.GetText(LabelId.LabelId0433) + "】"; }
        }

        /// <summary>部品名・材質・素材寸法を手で変えたセルの背景色</summary>
        private static readonly Color CHANGE_BACK_COLOR = Color.Yellow;
        /// <summary>削除・入替済の明細行の文字色</summary>
        private static readonly Color DELETED_FORE_COLOR = Color.Gray;

        #endregion 定数

        #region JSON用データパラメータ列挙子

        /// <summary>読込リクエスト</summary>
        private enum LOAD_REQ_PARAMS
        {
            ProcType,
            DataKbn
        }

        /// <summary>読込レスポンス</summary>
        private enum LOAD_RES_PARAMS
        {
            SeihinList,
            TechKbnList,
            ZenkaitiValue,
            Record,
            ZokuseiKaiteiNo,
            Header,
            Kaitei,
            Meisai,
            MigrationHeaderFlg,
            MigrationHeaderFileId
        }

        /// <summary>採番・保存リクエスト</summary>
        private enum SAVE_REQ_PARAMS
        {
            ProcType,
            SEIHIN_CD,
            SEIHIN_TYPE,
            TECH_KBN,
            HINMEI,
            KATASHIKI,
            DisplayKaiteiNo,
            Header,
            Kaitei,
            Meisai
        }

        /// <summary>採番・保存レスポンス</summary>
        private enum SAVE_RES_PARAMS
        {
            RecordId,
            SaibanVal,
            ErrorRecords
        }

        /// <summary>検索リクエスト（図番からの明細情報取得・ファイルID取得）</summary>
        private enum SEARCH_REQ_PARAMS
        {
            /// <summary>
            /// Member names are sent as JSON keys through ToString, so renaming one changes the key
            /// that getMeisai posts.
            /// </summary>
            ProcType,
            Zuban,
            Sagyo
        }

        /// <summary>検索レスポンス</summary>
        private enum SEARCH_RES_PARAMS
        {
            ZokuseiList
        }

        /// <summary>データ区分（部品表A は "K"）</summary>
        private enum DATA_KBN_PARAMS
        {
            /// <summary>
            /// getMeisai sends "K" under this key.
            /// </summary>
            DataKbn
        }

        /// <summary>明細の取込元</summary>
        private enum SET_MEISAI_TYPE
        {
            /// <summary>
            /// For CSV and EXCEL, setMeisaiData clears all detail rows. For SHIJISHO, it fills
            /// blank part rows first and adds part rows for the rest.
            /// </summary>
            SHIJISHO,
            CSV,
            EXCEL
        }

        /// <summary>改訂スプレッドの項目名</summary>
        private enum KAITEI_COLUMNS
        {
            /// <summary>
            /// The names serve both as the sheet's DataField values and as the columns of the table
            /// that initSpread binds to the revision sheet.
            /// </summary>
            KAITEI_NO,
            MEISAI_ID,
            KAITEI_KIGO,
            RAIREKI,
            SHIJISHO_NO,
            JISSHI,
            KAITEI_DATE,
            KAITEI_NAME,
            KAITEI_STATUS
        }

        #endregion JSON用データパラメータ列挙子

        #region 引継ぎ・状態

        /// <summary>引継ぎ図面ID（新規は null）</summary>
        private string receiveRecordId = null;
        /// <summary>図面の改訂No</summary>
        private string recordKaiteiNo = null;
        /// <summary>表示している改訂No（"0" は初版）</summary>
        private string displayKaiteiNo = "0";
        /// <summary>図面名（図番）</summary>
        private string recordRecordName = null;

        /// <summary>開いている図面ID（同じ部品表を二重に開かないための照合用）</summary>
        public string PARAM_ID
        {
            // This is null for a new, unsaved 部品表, because the constructor turns an empty ID into
            // null.
            get { return receiveRecordId; }
        }

        /// <summary>初期データを取得できたか（できなければ表示時に閉じる）</summary>
        private bool isShow = false;
        /// <summary>参照のみ（他者がチェックアウト中・チェックイン済）</summary>
        private bool isReadOnly = false;
        /// <summary>流用処理中</summary>
        private bool isRyuyo = false;
        /// <summary>登録したか（閉じるときにメイン画面を更新する）</summary>
        private bool isUpdated = false;
        /// <summary>Excel移行データか（"1"：移行ヘッダーあり）</summary>
        private string migrationHeaderFlg = "0";
        /// <summary>移行元ExcelのファイルID</summary>
        private string migrationHeaderFileId = null;
        /// <summary>プレビューを作った時の添付ファイルのパス（チェックイン時にプレビュー済かを照合）</summary>
        private string previewPath = "";
        /// <summary>CADコンバート対象の拡張子</summary>
        private List<string> convExtensions = null;
        /// <summary>コピー元の明細ID</summary>
        private int copyOriginalMeisaiId = -1;
        /// <summary>明細のデータソース（行挿入で使う）</summary>
        private DataTable recordList = null;
        /// <summary>作業記号（作業内容 A～D、明細の数量列）</summary>
        private List<string> workList = new List<string>() { "A", "B", "C", "D" };

        /// <summary>エリアが閉じているときのアイコン</summary>
        private Image ImgPlus = global::DrawingManagementParking.Properties.Resources.expand;
        /// <summary>エリアが開いているときのアイコン</summary>
        private Image ImgMinus = global::DrawingManagementParking.Properties.Resources.collapse;

        #endregion 引継ぎ・状態

        #region 列Index（initSpread で決まる）

        /// <summary>
        /// These stay -1 until initSpread assigns them, and every cell access in the helpers below
        /// uses them.
        /// </summary>
        private int colIdx_KUMIZU = -1;
        private int colIdx_KOBAN = -1;
        private int colIdx_KAITEI_KIGO = -1;
        private int colIdx_KOJI_KBN = -1;
        /// <summary>数量 A の列（B,C,D はこの左に順に並ぶ）</summary>
        private int colIdx_A = -1;
        /// <summary>図面を開くリンクの列</summary>
        private int colIdx_Zu = -1;
        private int colIdx_Zuban = -1;
        private int colIdx_SAGYO = -1;
        private int colIdx_BUHIN = -1;
        private int colIdx_ZAISHITSU = -1;
        private int colIdx_SOZAI_SUNPOU = -1;
        private int colIdx_BIKOU = -1;
        private int colIdx_MEISAI_STATUS = -1;
        private int colIdx_MEISAI_ID = -1;
        private int colIdx_RECORD_ID = -1;
        private int colIdx_KAITEI_NO = -1;
        private int colIdx_DOCTYPE = -1;
        private int colIdx_COPY_ORIGIN = -1;

        /// <summary>
        /// Positions on the revision sheet; No and Meisai_ID are the hidden columns 0 and 1.
        /// </summary>
        private int colIdx_Kaitei_No = -1;
        private int colIdx_Kaitei_Meisai_ID = -1;
        private int colIdx_Kaitei_kaitei_Kigou = -1;
        private int colIdx_Kaitei_Raireki = -1;
        private int colIdx_Kaitei_Shijisho = -1;
        private int colIdx_Kaitei_Jisshi = -1;
        private int colIdx_Kaitei_Date = -1;
        private int colIdx_Kaitei_Name = -1;
        private int colIdx_Kaitei_Status = -1;

        #endregion 列Index

        #region コンストラクタ

        /// <summary>
        /// 既存の部品表を開く（recordId が null なら新規）
        /// </summary>
        /// <param name="recordId">図面ID</param>
        public GP0001A_Buhinhyo(string recordId)
        {
            // Creates the designer-built controls that the other members refer to.
            InitializeComponent();
            // 新規（メニューの新規作成は空文字）は null
            this.receiveRecordId = string.IsNullOrEmpty(recordId) ? null : recordId;
        }

        /// <summary>
        /// 明細の部品表から開く
        /// </summary>
        /// <param name="recordId">図面ID</param>
        /// <param name="recordName">図面名（図番）</param>
        public GP0001A_Buhinhyo(string recordId, string recordName) : this(recordId)
        {
            // Runs after the chained constructor, so the ID rule above applies here too; the name
            // is what deletePreviewFile builds its folder and file pattern from.
            this.recordRecordName = recordName;
        }

        #endregion コンストラクタ

        #region 初期化

        /// <summary>
        /// 明細・改訂スプレッドの列を作り、空のデータソースを連結する
        /// </summary>
        private void initSpread()
        {
            // 明細（左から 数量D,C,B,A／組図／項番／改訂記号／工事区分／図／図番／作業／部品／材質／素材寸法／備考、以降は非表示）
            SheetView meisai = Spr_Result.ActiveSheet;
            // With both settings off, binding a table neither adds sheet columns nor picks cell
            // types from the data, so only the columns made through addColumn appear.
            meisai.AutoGenerateColumns = false;
            meisai.DataAutoCellTypes = false;
            // Resets the sheet to no columns, so the layout is rebuilt from position 0.
            meisai.ColumnCount = 0;
            int col = 0;
            // Runs over workList backwards. With A, B, C, D the sheet gets SURYO_D at 0, SURYO_C
            // at 1, SURYO_B at 2 and SURYO_A at 3, so B, C and D sit at colIdx_A minus 1, 2 and 3.
            for (int i = workList.Count - 1; i >= 0; i--)
            {
                addColumn(meisai, col++, CON_CONTROL_SURYO + workList[i], workList[i], 40, true);
            }
            // After the four quantity columns col is 4, so colIdx_A becomes 3.
            colIdx_A = col - 1;
            // Hidden with width 0; it holds "1" for an assembly row and "0" for a part row, which
            // grouping and import rely on.
            colIdx_KUMIZU = addColumn(meisai, col++, TBW_E_BOM_MEISAI.KUMIZU.ToString(), "", 0, false);
            colIdx_KOBAN = addColumn(meisai, col++, TBW_E_BOM_MEISAI.KOBAN.ToString(), DmsLanguage.GetText(LabelId.LabelId0515), 50, true);
            colIdx_KAITEI_KIGO = addColumn(meisai, col++, TBW_E_BOM_MEISAI.KAITEI_KIGO.ToString(), DmsLanguage.GetText(LabelId.LabelId0206), 60, true);
            colIdx_KOJI_KBN = addColumn(meisai, col++, TBW_E_BOM_MEISAI.KOJI_KBN.ToString(), DmsLanguage.GetText(LabelId.LabelId0561), 60, true);
            // This column has no DataField, so the link is not bound to the table and its text is
            // the fixed 図 from the cell type.
            colIdx_Zu = addColumn(meisai, col++, null, "", 30, true);
            meisai.Columns[colIdx_Zu].CellType = new HyperLinkCellType() { Text = "図" };
            meisai.Columns[colIdx_Zu].Locked = true;
            colIdx_Zuban = addColumn(meisai, col++, TBW_E_BOM_MEISAI.ZUBAN.ToString(), DmsLanguage.GetText(LabelId.LabelId0562), 140, true);
            colIdx_SAGYO = addColumn(meisai, col++, TBW_E_BOM_MEISAI.SAGYOU.ToString(), DmsLanguage.GetText(LabelId.LabelId0434), 50, true);
            colIdx_BUHIN = addColumn(meisai, col++, TBW_E_BOM_MEISAI.HINMEI.ToString(), DmsLanguage.GetText(LabelId.LabelId0563), 180, true);
            colIdx_ZAISHITSU = addColumn(meisai, col++, TBW_E_BOM_MEISAI.ZAISHITSU.ToString(), DmsLanguage.GetText(LabelId.LabelId0564), 100, true);
            colIdx_SOZAI_SUNPOU = addColumn(meisai, col++, TBW_E_BOM_MEISAI.SUNPOU.ToString(), DmsLanguage.GetText(LabelId.LabelId0565), 120, true);
            colIdx_BIKOU = addColumn(meisai, col++, TBW_E_BOM_MEISAI.BIKOU.ToString(), DmsLanguage.GetText(LabelId.LabelId0409), 150, true);
            // The columns from here on are hidden. They carry the row status, its ID, the linked
            // drawing and the copy marker for the code rather than for the user.
            colIdx_MEISAI_STATUS = addColumn(meisai, col++, TBW_E_BOM_MEISAI.MEISAI_STATUS.ToString(), "", 0, false);
            colIdx_MEISAI_ID = addColumn(meisai, col++, TBW_E_BOM_MEISAI.MEISAI_ID.ToString(), "", 0, false);
            colIdx_RECORD_ID = addColumn(meisai, col++, DrawingManagementCommon.Const.TBW_RECORD.RECORD_ID.ToString(), "", 0, false);
            colIdx_KAITEI_NO = addColumn(meisai, col++, DrawingManagementCommon.Const.TBW_RECORD.KAITEI_NO.ToString(), "", 0, false);
            colIdx_DOCTYPE = addColumn(meisai, col++, CON_COLUMN_DOC_TYPE, "", 0, false);
            colIdx_COPY_ORIGIN = addColumn(meisai, col++, CON_COLUMN_COPY_ORIGIN, "", 0, false);
            // This comes after the columns are defined because ensureMeisaiColumns reads the
            // DataField of every sheet column to add missing table columns.
            Spr_Result.DataSource = createMeisaiTable();

            // 改訂（改訂No・明細IDは非表示）
            SheetView kaitei = Spr_Kaitei.ActiveSheet;
            kaitei.AutoGenerateColumns = false;
            kaitei.DataAutoCellTypes = false;
            kaitei.ColumnCount = 0;
            col = 0;
            colIdx_Kaitei_No = addColumn(kaitei, col++, KAITEI_COLUMNS.KAITEI_NO.ToString(), "", 0, false);
            colIdx_Kaitei_Meisai_ID = addColumn(kaitei, col++, KAITEI_COLUMNS.MEISAI_ID.ToString(), "", 0, false);
            colIdx_Kaitei_kaitei_Kigou = addColumn(kaitei, col++, KAITEI_COLUMNS.KAITEI_KIGO.ToString(), DmsLanguage.GetText(LabelId.C_JAKU_KAITEIKIGO), 60, true);
            colIdx_Kaitei_Raireki = addColumn(kaitei, col++, KAITEI_COLUMNS.RAIREKI.ToString(), DmsLanguage.GetText(LabelId.C_SPK_RAIREKI), 300, true);
            colIdx_Kaitei_Shijisho = addColumn(kaitei, col++, KAITEI_COLUMNS.SHIJISHO_NO.ToString(), DmsLanguage.GetText(LabelId.C_HIN_SHIJISHO), 110, true);
            colIdx_Kaitei_Jisshi = addColumn(kaitei, col++, KAITEI_COLUMNS.JISSHI.ToString(), DmsLanguage.GetText(LabelId.C_HIN_JISSHI), 80, true);
            colIdx_Kaitei_Date = addColumn(kaitei, col++, KAITEI_COLUMNS.KAITEI_DATE.ToString(), DmsLanguage.GetText(LabelId.C_HIN_JISSHIBI), 90, true);
            colIdx_Kaitei_Name = addColumn(kaitei, col++, KAITEI_COLUMNS.KAITEI_NAME.ToString(), DmsLanguage.GetText(LabelId.C_HANARE_KINYUSHA), 120, true);
            colIdx_Kaitei_Status = addColumn(kaitei, col++, KAITEI_COLUMNS.KAITEI_STATUS.ToString(), DmsLanguage.GetText(LabelId.C_HIN_KANSA), 120, true);
            // Columns are added by name only, which makes them string columns, one for each
            // KAITEI_COLUMNS member.
            DataTable kaiteiTable = new DataTable();
            foreach (KAITEI_COLUMNS c in Enum.GetValues(typeof(KAITEI_COLUMNS)))
            {
                kaiteiTable.Columns.Add(c.ToString());
            }
            Spr_Kaitei.DataSource = kaiteiTable;
        }

        /// <summary>
        /// 列を1つ作る
        /// </summary>
        /// <returns>作った列の位置</returns>
        private int addColumn(SheetView sheet, int index, string field, string label, int width, bool visible)
        {
            // Grows the column count when the target position is past the end; starting from 0
            // columns, index 0 makes the count 1.
            if (sheet.ColumnCount <= index)
            {
                sheet.ColumnCount = index + 1;
            }
            Column column = sheet.Columns[index];
            // A null field leaves the column unbound, as for the 図 link.
            column.DataField = field;
            column.Label = label;
            column.Width = width;
            column.Visible = visible;
            return index;
        }

        /// <summary>
        /// 明細の空のデータソース（取込用の列＋明細ID・図面情報・コピー元）
        /// </summary>
        private DataTable createMeisaiTable()
        {
            // Starts from the import columns and adds every bound sheet field that is still
            // missing, so the table fits the sheet.
            DataTable table = initMeisaiImportColumns();
            ensureMeisaiColumns(table);
            return table;
        }

        /// <summary>
        /// スプレッドの列が参照する項目がデータソースにない場合は追加する（サーバーの明細に画面用の項目を足す）
        /// </summary>
        private void ensureMeisaiColumns(DataTable table)
        {
            SheetView wkSheet = Spr_Result.ActiveSheet;
            for (int colIdx = 0; colIdx < wkSheet.ColumnCount; colIdx++)
            {
                string field = wkSheet.Columns[colIdx].DataField;
                // Unbound columns are skipped; missing ones are added as string columns.
                if (!string.IsNullOrEmpty(field) && !table.Columns.Contains(field))
                {
                    table.Columns.Add(field);
                }
            }
        }

        /// <summary>
        /// 明細・改訂スプレッドの右クリックメニュー（デザイナーでスプレッドに設定済）の項目を作り、各処理に結び付ける
        /// （項目の並びは MeisaiMenu_Opening / KaiteiMenu_Opening の Items[n] と対応）
        /// </summary>
        private void initContextMenu()
        {
            // The menu is cleared first so a second call does not add the items twice. The index
            // order noted on each line must stay aligned with the Opening handlers that use
            // Items[n].
            MeisaiMenu.Items.Clear();
            MeisaiMenu.Items.Add("組図行追加", null, addRowKumizu);                    // 0 明細追加（組図）
            MeisaiMenu.Items.Add("行挿入", null, insertRow);                          // 1 行挿入
            MeisaiMenu.Items.Add("部品行追加", null, addRowBuhin);                    // 2 明細追加（部品、初版のみ）
            // Existing menu items are added as they are, keeping their own click wiring.
            MeisaiMenu.Items.Add(menuCopyRow);                                        // 3 コピー
            MeisaiMenu.Items.Add(menuPasteRow);                                       // 4 貼付
            MeisaiMenu.Items.Add(new ToolStripSeparator());                          // 5
            MeisaiMenu.Items.Add("明細削除", null, deleteRow);                        // 6 明細削除
            MeisaiMenu.Items.Add("入替取消", null, changeRowCancel);                  // 7 入替の取消（入替元の行で）
            MeisaiMenu.Items.Add("入替", null, changeRow);                            // 8 入替
            MeisaiMenu.Items.Add("削除取消", null, deleteRowCancel);                  // 9 戻す
            MeisaiMenu.Items.Add(new ToolStripSeparator());                          // 10
            MeisaiMenu.Items.Add("明細情報の再取得", null, saiShutoku);               // 11 再取得
            MeisaiMenu.Items.Add(new ToolStripSeparator());                          // 12
            MeisaiMenu.Items.Add("組図の後に移動", null, moveKumizu);                 // 13 組図の後に移動（部品行、初版のみ）
            MeisaiMenu.Items.Add(new ToolStripSeparator());                          // 14
            MeisaiMenu.Items.Add("部品表を開く", null, editBuhinhyo);                 // 15 部品の部品表を開く

            KaiteiMenu.Items.Clear();
            KaiteiMenu.Items.Add("改訂追加", null, addKaitei);                        // 0 追加
            KaiteiMenu.Items.Add("改訂削除", null, deleteKaitei);                     // 1 削除
        }

        #endregion 初期化

        #region 画面制御

        /// <summary>
        /// 開閉するエリアを上から順に並べ、残りの高さを明細に割り当てる
        /// </summary>
        private void adjustMeisaiHeight()
        {
            // Starts below the header and stacks the four areas in this order; each call returns
            // the top for the next area.
            int top = Lay_Header.Bottom;
            top = placeArea(imgImport, Lay_ImportBase, top);
            top = placeArea(imgKaitei, Lay_Kaitei, top);
            top = placeArea(imgWork, Lay_WorkBase, top);
            top = placeArea(imgKiji, Lay_Kiji, top);

            Spr_Result.Top = top;
            // The detail sheet takes the space left above the buttons minus 4, but never less than
            // 60. With Lay_Buttons.Top at 600 and top at 400 it gets 196; with top at 560 it gets
            // 60.
            Spr_Result.Height = Math.Max(60, Lay_Buttons.Top - top - 4);
        }

        /// <summary>
        /// 開閉アイコンとエリアを top から置き、次の top を返す
        /// （開閉はアイコンの画像で判断する：表示前の画面では Visible が常に false のため）
        /// </summary>
        private int placeArea(PictureBox icon, Control area, int top)
        {
            icon.Top = top + 2;
            area.Top = top;
            // Open or closed is read from the icon image. If open, the next top is 4 below the
            // area. If closed, it is 4 below the icon; with top at 100 and a 16-pixel icon that is
            // 102 + 16 + 4 = 122.
            if (icon.Image == ImgMinus)
            {
                return area.Bottom + 4;
            }
            return icon.Bottom + 4;
        }

        /// <summary>
        /// 採番後に使う入力・ボタンの活性を切り替える（採番に使う製品・技術区分・品名・型式・採番ボタンは対象外）
        /// </summary>
        private void ControlEnabled(bool isEnabled)
        {
            Control[] controls =
            {
                Txt_DraftingName, Txt_DraftingDate, Txt_WorkA, Txt_WorkB, Txt_WorkC, Txt_WorkD, Txt_Kiji,
                Btn_ImportCSV, Btn_ImportExcel, Btn_ImportShijisho, Btn_AddRow, Btn_DelLastRow,
                Btn_SaveTemp, Btn_CheckIn, Btn_OutputCSV, Btn_PDFPreview, Btn_Ryuyo
            };
            foreach (Control control in controls)
            {
                control.Enabled = isEnabled;
            }
            // enableDelLastRow runs only when enabling. It re-checks Btn_AddRow and Btn_DelLastRow
            // against the record and sheet state instead of leaving them simply enabled.
            if (isEnabled)
            {
                enableDelLastRow();
            }
        }

        /// <summary>
        /// 採番に使うコントロールを無効にする
        /// </summary>
        private void saibanControlDisable()
        {
            Cmb_Seihin.Enabled = false;
            Cmb_TechKbn.Enabled = false;
            Txt_Hinmei.Enabled = false;
            Txt_Katashiki.Enabled = false;
            Btn_Saiban.Enabled = false;
        }

        /// <summary>
        /// 行追加・末行削除ボタンの活性（編集できる部品表で、末行削除は明細がある時だけ）
        /// </summary>
        private void enableDelLastRow()
        {
            // A new, unsaved record (null ID), a read-only one, or access-level read-only disables
            // both buttons.
            bool isEditable = receiveRecordId != null && !isReadOnly && !isAccessReadOnly();
            Btn_AddRow.Enabled = isEditable;
            // RowCount counts every sheet row, including rows already marked as deleted or
            // replaced.
            Btn_DelLastRow.Enabled = isEditable && Spr_Result.ActiveSheet.RowCount > 0;
        }

        /// <summary>
        /// 添付ファイル欄に図面を設定し、一覧を読み込む
        /// </summary>
        /// <param name="isEditable">添付ファイルを編集できるか</param>
        private void setUcUploadAddedFiles(bool isEditable)
        {
            ucUploadAddedFiles.DispForm(this);
            ucUploadAddedFiles.DispEditable(isEditable);
            ucUploadAddedFiles.DispRecordId(receiveRecordId);
            ucUploadAddedFiles.DispKaiteiNo(recordKaiteiNo);
            // 添付できるファイル（Excel・PDF：プレビューで Excel は PDF に変換して結合する）と選択ダイアログの種類
            ucUploadAddedFiles.filter(new[] { CON_EXCEL_EXTENTION_XLS, CON_EXCEL_EXTENTION_XLSX, CON_PDF_EXTENTION });
            ucUploadAddedFiles.filterDialog(Common.ShijishoCommonFunc.FILE_FILTER.XLS_XLSX_PDF);
            ucUploadAddedFiles.SetRecordId();
        }

        /// <summary>
        /// 参照資料（ヘッダーの添付ファイル名）を表示する
        /// </summary>
        private void loadRefFile(string fileName)
        {
            Lbl_TempFile.Text = fileName;
        }

        #endregion 画面制御

        #region 入力チェック

        /// <summary>
        /// 採番に必要な項目（製品・品名）のチェック
        /// </summary>
        private void validateSaiban()
        {
            Validator.ValidateRequiredSelected(DmsLanguage.GetText(LabelId.LabelId0380), Cmb_Seihin);
            Validator.ValidateRequired(DmsLanguage.GetText(LabelId.LabelId0436), Txt_Hinmei);
        }

        /// <summary>
        /// 登録前チェック（桁数・日付）。改訂の日付が日付でない場合はメッセージを出して false。
        /// </summary>
        /// <param name="checkIn">true:チェックイン（改訂記号も必須）</param>
        private bool validateRegist(bool checkIn)
        {
            // Txt_Hinmei, Txt_Katashiki and Txt_DraftingName are limited to 80, and Txt_Kiji below
            // to 540.
            Validator.ValidateLength(DmsLanguage.GetText(LabelId.LabelId0436), Txt_Hinmei, 80);
            Validator.ValidateLength(DmsLanguage.GetText(LabelId.C_TATE_KATASHIKI), Txt_Katashiki, 80);
            Validator.ValidateLength(DmsLanguage.GetText(LabelId.C_URAKE_SAKUSEISHI), Txt_DraftingName, 80);
            // The drafting date is checked only when something is entered; a blank date passes.
            if (!string.IsNullOrWhiteSpace(Txt_DraftingDate.Text))
            {
                Validator.ValidateDateFormat(DmsLanguage.GetText(LabelId.C_URAKE_SAKUSEISHI), Txt_DraftingDate, "yyyy/MM/dd");
            }
            Validator.ValidateLength(DmsLanguage.GetText(LabelId.C_HIN_KIJI), Txt_Kiji, 540);

            SheetView kaitei = Spr_Kaitei.ActiveSheet;
            // Stops at the first bad revision row. With checkIn every row needs a symbol; the date
            // check runs in both modes.
            for (int rowIdx = 0; rowIdx < kaitei.RowCount; rowIdx++)
            {
                if (checkIn && string.IsNullOrWhiteSpace(kaitei.Cells[rowIdx, colIdx_Kaitei_kaitei_Kigou].Text))
                {
                    showKaiteiError(rowIdx, colIdx_Kaitei_kaitei_Kigou, "E0001", DmsLanguage.GetText(LabelId.C_JAKU_KAITEIKIGO));
                    return false;
                }
                string date = kaitei.Cells[rowIdx, colIdx_Kaitei_Date].Text;
                DateTime wkDate;
                // Any text that DateTime.TryParse accepts under the current culture passes, not
                // only the yyyy/MM/dd form named in the message; a blank date passes.
                if (!string.IsNullOrWhiteSpace(date) && !DateTime.TryParse(date, out wkDate))
                {
                    showKaiteiError(rowIdx, colIdx_Kaitei_Date, "E0005", DmsLanguage.GetText(LabelId.C_HIN_JISSHIBI), "yyyy/MM/dd", date);
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// 改訂の誤りのあるセルをエラー色にして選び、メッセージを出す
        /// </summary>
        private void showKaiteiError(int rowIdx, int colIdx, string messageId, params object[] args)
        {
            SheetView kaitei = Spr_Kaitei.ActiveSheet;
            // The error colour is set here and is not cleared by this method.
            kaitei.Cells[rowIdx, colIdx].BackColor = DrawingManagementCommon.Const.DmsConstColor.ERROR_BACK_COLOR;
            kaitei.SetActiveCell(rowIdx, colIdx);
            DMSMessageBox.ShowMessage(messageId, args);
        }

        #endregion 入力チェック

        #region 明細操作

        /// <summary>
        /// 明細行（グループ見出しでない行）か：明細IDを持たない行はグループ見出し
        /// </summary>
        private bool isGroupHeader(int rowIdx)
        {
            // Any row whose MEISAI_ID text does not parse as a number counts as a header,
            // including an empty one: "" gives true and "12" gives false.
            double meisaiId;
            return !double.TryParse(Spr_Result.ActiveSheet.Cells[rowIdx, colIdx_MEISAI_ID].Text, out meisaiId);
        }

        /// <summary>
        /// 入力項目（数量・項番・工事区分・図番・作業・部品・材質・素材寸法・備考）がすべて空か
        /// </summary>
        private bool isBlankMeisai(int rowIdx)
        {
            SheetView wkSheet = Spr_Result.ActiveSheet;
            // The revision symbol is not in the list, so a row holding only a symbol still counts
            // as blank.
            List<int> cols = new List<int>() { colIdx_KOBAN, colIdx_KOJI_KBN, colIdx_Zuban, colIdx_SAGYO, colIdx_BUHIN, colIdx_ZAISHITSU, colIdx_SOZAI_SUNPOU, colIdx_BIKOU };
            for (int i = 0; i < workList.Count; i++)
            {
                // colIdx_A minus 0 to 3 covers the four quantity columns A, B, C and D.
                cols.Add(colIdx_A - i);
            }
            return cols.All(c => string.IsNullOrWhiteSpace(wkSheet.Cells[rowIdx, c].Text));
        }

        /// <summary>
        /// 明細ID（数値）の順に並べる。組図行を先、部品行を後にまとめる。
        /// （スプレッドは文字列の明細IDを数値として並べないため、データソースを並べ直して連結し直す）
        /// </summary>
        private void groupOnSpread()
        {
            rebindMeisai(true);
        }

        /// <summary>
        /// 組図・部品のまとまりを解き、明細IDの順に並べる（行の削除・データ取得の前に行う）
        /// </summary>
        private void groupOffSpread()
        {
            rebindMeisai(false);
        }

        /// <summary>
        /// 明細のデータソースを並べ直して連結し、行の状態（削除・入替）を表示に反映する
        /// </summary>
        private void rebindMeisai(bool isGroup)
        {
            // Nothing happens when the sheet is not bound to a DataTable.
            DataTable src = Spr_Result.DataSource as DataTable;
            if (src == null)
            {
                return;
            }
            // Adds screen columns that the current table lacks, such as COPY_ORIGIN in a table
            // from the server, before copying.
            ensureMeisaiColumns(src);
            string kumizu = TBW_E_BOM_MEISAI.KUMIZU.ToString();
            string meisaiId = TBW_E_BOM_MEISAI.MEISAI_ID.ToString();
            // Rows already deleted from the table are left out, so the new table holds only live
            // rows.
            IEnumerable<DataRow> rows = src.Rows.Cast<DataRow>().Where(r => r.RowState != DataRowState.Deleted);
            // Grouped order puts KUMIZU "1" rows first, then sorts by numeric ID: (0, ID 2), (1,
            // ID 5), (1, ID 3) becomes (1, 3), (1, 5), (0, 2). Numeric sorting keeps "10" after
            // "9".
            IOrderedEnumerable<DataRow> ordered = isGroup
                ? rows.OrderByDescending(r => "1".Equals(r[kumizu].ToString())).ThenBy(r => toMeisaiId(r[meisaiId]))
                : rows.OrderBy(r => toMeisaiId(r[meisaiId]));

            // Clone copies only the schema; ImportRow then copies each row's values and row state
            // in the new order.
            DataTable dst = src.Clone();
            foreach (DataRow row in ordered)
            {
                dst.ImportRow(row);
            }
            // The sorted copy replaces the bound table, so any reference to the earlier table no
            // longer matches the sheet.
            Spr_Result.DataSource = dst;

            SheetView wkSheet = Spr_Result.ActiveSheet;
            // Rows have moved, so colour and lock are set again for every row from its own status.
            for (int rowIdx = 0; rowIdx < wkSheet.RowCount; rowIdx++)
            {
                showMeisaiStatus(rowIdx);
            }
        }

        /// <summary>
        /// 明細IDを数値に（空・数値でないものは末尾）
        /// </summary>
        private static double toMeisaiId(object value)
        {
            double id;
            // Text that is not a number becomes double.MaxValue. That sorts such rows last, and
            // addRow and setMeisaiData filter it out.
            return double.TryParse(Convert.ToString(value), out id) ? id : double.MaxValue;
        }

        /// <summary>
        /// 明細の状態を表示に反映する（"0"以外＝削除・入替済は灰色で編集不可）
        /// </summary>
        private void showMeisaiStatus(int rowIdx)
        {
            SheetView wkSheet = Spr_Result.ActiveSheet;
            // An empty status counts as active, as well as "0". Any other code greys the row and
            // locks every cell except the 図 link.
            bool isActive = "0".Equals(wkSheet.Cells[rowIdx, colIdx_MEISAI_STATUS].Text)
                            || string.IsNullOrEmpty(wkSheet.Cells[rowIdx, colIdx_MEISAI_STATUS].Text);
            wkSheet.Rows[rowIdx].ForeColor = isActive ? Color.Empty : DELETED_FORE_COLOR;
            for (int colIdx = 0; colIdx < wkSheet.ColumnCount; colIdx++)
            {
                if (colIdx != colIdx_Zu)
                {
                    wkSheet.Cells[rowIdx, colIdx].Locked = !isActive;
                }
            }
        }

        /// <summary>
        /// 明細IDを表示順に 1 から振り直す
        /// </summary>
        /// <param name="isKobanReset">true:有効な明細の項番も表示順に振り直す</param>
        private void resetMeisaiId(bool isKobanReset)
        {
            SheetView wkSheet = Spr_Result.ActiveSheet;
            // Group header rows get no ID and do not advance either counter.
            int meisaiId = 1;
            int koban = 1;
            for (int rowIdx = 0; rowIdx < wkSheet.RowCount; rowIdx++)
            {
                if (isGroupHeader(rowIdx))
                {
                    continue;
                }
                wkSheet.Cells[rowIdx, colIdx_MEISAI_ID].Text = (meisaiId++).ToString();
                // Only rows whose status text is exactly "0" get new item numbers. For rows with
                // status 0, 2, 0 the IDs become 1, 2, 3 and the item numbers become 1, unchanged,
                // 2.
                if (isKobanReset && "0".Equals(wkSheet.Cells[rowIdx, colIdx_MEISAI_STATUS].Text))
                {
                    wkSheet.Cells[rowIdx, colIdx_KOBAN].Text = (koban++).ToString();
                }
            }
        }

        /// <summary>
        /// 明細を1行追加する（明細IDは最大＋1、組図・部品のまとまりに並べる）
        /// </summary>
        /// <param name="isKumizu">true:組図行 / false:部品行</param>
        /// <returns>追加した行の明細ID</returns>
        private int addRow(bool isKumizu)
        {
            DataTable table = (DataTable)Spr_Result.DataSource;
            // The new ID is the highest numeric ID among live rows, floored, plus one: IDs 1, 2
            // and 7.5 give 8, and an empty table gives 0 + 1 = 1.
            int newId = (int)Math.Floor(table.Rows.Cast<DataRow>()
                .Where(r => r.RowState != DataRowState.Deleted)
                .Select(r => toMeisaiId(r[TBW_E_BOM_MEISAI.MEISAI_ID.ToString()]))
                .Where(id => id != double.MaxValue)
                .DefaultIfEmpty(0).Max()) + 1;

            DataRow dr = table.NewRow();
            // The new row is active ("0") with only its kind and ID set; all input fields start
            // empty.
            dr[TBW_E_BOM_MEISAI.KUMIZU.ToString()] = isKumizu ? "1" : "0";
            dr[TBW_E_BOM_MEISAI.MEISAI_ID.ToString()] = newId.ToString();
            dr[TBW_E_BOM_MEISAI.MEISAI_STATUS.ToString()] = "0";
            table.Rows.Add(dr);

            // With the highest ID, the new row lands last in its group: an assembly row after the
            // other assembly rows, and a part row at the very end.
            groupOnSpread();
            enableDelLastRow();
            return newId;
        }

        /// <summary>
        /// コピー元（copyOriginalMeisaiId）の行の入力項目を選択行に写す（組図区分・明細ID・状態は選択行のまま）
        /// </summary>
        /// <param name="isCopyBackColor">true:変更を示す背景色も写す</param>
        private void rowCopy(bool isCopyBackColor)
        {
            SheetView wkSheet = Spr_Result.ActiveSheet;
            // The target is the active row. The source is found by its ID rather than by position,
            // so it is still found after regrouping has moved it.
            int toRow = wkSheet.ActiveRowIndex;
            int fromRow = -1;
            for (int rowIdx = 0; rowIdx < wkSheet.RowCount; rowIdx++)
            {
                if (!isGroupHeader(rowIdx) && toMeisaiId(wkSheet.Cells[rowIdx, colIdx_MEISAI_ID].Text) == copyOriginalMeisaiId)
                {
                    fromRow = rowIdx;
                    break;
                }
            }
            // Does nothing when no row has the source ID, no row is active, or the source and
            // target are the same row.
            if (fromRow < 0 || toRow < 0 || fromRow == toRow)
            {
                return;
            }

            // The hidden drawing link columns (RECORD_ID, KAITEI_NO, DOC_TYPE) are copied with the
            // inputs; KUMIZU, MEISAI_ID, MEISAI_STATUS and COPY_ORIGIN stay as they were on the
            // target.
            List<int> cols = new List<int>() { colIdx_KOBAN, colIdx_KAITEI_KIGO, colIdx_KOJI_KBN, colIdx_Zuban, colIdx_SAGYO, colIdx_BUHIN,
                                               colIdx_ZAISHITSU, colIdx_SOZAI_SUNPOU, colIdx_BIKOU, colIdx_RECORD_ID, colIdx_KAITEI_NO, colIdx_DOCTYPE };
            for (int i = 0; i < workList.Count; i++)
            {
                cols.Add(colIdx_A - i);
            }
            foreach (int colIdx in cols)
            {
                wkSheet.Cells[toRow, colIdx].Value = wkSheet.Cells[fromRow, colIdx].Value;
                if (isCopyBackColor)
                {
                    wkSheet.Cells[toRow, colIdx].BackColor = wkSheet.Cells[fromRow, colIdx].BackColor;
                }
            }
        }

        /// <summary>
        /// 明細行に削除・入替の状態を付ける
        /// </summary>
        /// <param name="rowIdx">行</param>
        /// <param name="status">"1":入替元（更新済）/"2":即時削除（改訂記号なし）/"3":入替元（新規）/"4":改訂記号付きの削除</param>
        private void setDeleteRow(int rowIdx, string status)
        {
            // Ignores a missing selection and group header rows, which have no ID.
            if (rowIdx < 0 || isGroupHeader(rowIdx))
            {
                return;
            }
            SheetView wkSheet = Spr_Result.ActiveSheet;
            wkSheet.Cells[rowIdx, colIdx_MEISAI_STATUS].Text = status;
            showMeisaiStatus(rowIdx);
            // Refreshes the row-button state after the status change.
            enableDelLastRow();
        }

        /// <summary>
        /// 選択行の削除・入替を取り消す
        /// </summary>
        /// <param name="status">戻す状態</param>
        /// <param name="isKigoClear">true:改訂記号も消す</param>
        private void deleteCancel(string status, bool isKigoClear)
        {
            SheetView wkSheet = Spr_Result.ActiveSheet;
            int rowIdx = wkSheet.ActiveRowIndex;
            if (rowIdx < 0 || isGroupHeader(rowIdx))
            {
                return;
            }
            wkSheet.Cells[rowIdx, colIdx_MEISAI_STATUS].Text = status;
            if (isKigoClear)
            {
                wkSheet.Cells[rowIdx, colIdx_KAITEI_KIGO].Text = string.Empty;
            }
            showMeisaiStatus(rowIdx);
        }

        /// <summary>
        /// 表示している改訂の改訂記号（"改訂No 2桁-"）を返す。改訂スプレッドになければ行を足す。
        /// </summary>
        private string numberKaiteiNo()
        {
            // displayKaiteiNo must be integer text: "3" gives "03-", "12" gives "12-" and "100"
            // gives "100-"; any other text makes int.Parse throw.
            string kaiteiKigou = int.Parse(displayKaiteiNo).ToString("00") + "-";
            SheetView kaitei = Spr_Kaitei.ActiveSheet;
            for (int rowIdx = 0; rowIdx < kaitei.RowCount; rowIdx++)
            {
                // This is a prefix match, so a row whose symbol is "03-A" already counts as
                // revision 3 and no row is added.
                if (kaitei.Cells[rowIdx, colIdx_Kaitei_kaitei_Kigou].Text.StartsWith(kaiteiKigou))
                {
                    return kaiteiKigou;
                }
            }

            // The added row takes the current revision number, its 1-based position as its ID,
            // today's date and the logged-in user's name; its other cells stay empty.
            Spr_Kaitei.AddRows(1);
            int newRow = kaitei.RowCount - 1;
            kaitei.Cells[newRow, colIdx_Kaitei_No].Value = displayKaiteiNo;
            kaitei.Cells[newRow, colIdx_Kaitei_Meisai_ID].Value = kaitei.RowCount;
            kaitei.Cells[newRow, colIdx_Kaitei_kaitei_Kigou].Value = kaiteiKigou;
            kaitei.Cells[newRow, colIdx_Kaitei_Date].Value = DateTime.Today.ToString("yyyy/MM/dd");
            kaitei.Cells[newRow, colIdx_Kaitei_Name].Value = UserInfo.GetInstance().UserName;
            return kaiteiKigou;
        }

        /// <summary>
        /// 図番・作業から図面の情報を取得して行に反映する
        /// </summary>
        /// <param name="rowIdx">行</param>
        /// <param name="isZubanChange">true:図番が変わった（部品名も図面のものにする）</param>
        /// <param name="isZubanBlank">true:図番が空（図面の情報を消すだけ）</param>
        private void getMeisai(int rowIdx, bool isZubanChange, bool isZubanBlank)
        {
            SheetView wkSheet = Spr_Result.ActiveSheet;
            // The link cells are cleared first, so a blank drawing number, a failed lookup or an
            // empty result all leave the row without a drawing link.
            wkSheet.Cells[rowIdx, colIdx_RECORD_ID].Value = null;
            wkSheet.Cells[rowIdx, colIdx_KAITEI_NO].Value = null;
            wkSheet.Cells[rowIdx, colIdx_DOCTYPE].Value = null;
            if (isZubanBlank)
            {
                return;
            }

            using (DmsWebRequest req = new DmsWebRequest(this))
            {
                req.ProcId = DrawingManagementCommon.Const.ProcDefine.PROC_GP0001;
                req.WebAPI = DrawingManagementCommon.Const.WebAPIDefine.GP0001A_LOAD;
                req.SetParams(SEARCH_REQ_PARAMS.ProcType.ToString(), "ZUBAN");
                req.SetParams(SEARCH_REQ_PARAMS.Zuban.ToString(), wkSheet.Cells[rowIdx, colIdx_Zuban].Text);
                req.SetParams(SEARCH_REQ_PARAMS.Sagyo.ToString(), wkSheet.Cells[rowIdx, colIdx_SAGYO].Text);
                req.SetParams(DATA_KBN_PARAMS.DataKbn.ToString(), "K");
                // Any non-empty ResMessageId ends the lookup, leaving the part name, material and
                // size as they were.
                if (!req.DoPostAsync(true, "").Result || !string.IsNullOrEmpty(req.ResMessageId))
                {
                    return;
                }
                DataTable zokusei = req.DeserializeObject<DataTable>(SEARCH_RES_PARAMS.ZokuseiList.ToString());
                if (zokusei == null || zokusei.Rows.Count == 0)
                {
                    return;
                }
                // Only the first returned row is used.
                DataRow row = zokusei.Rows[0];
                wkSheet.Cells[rowIdx, colIdx_RECORD_ID].Value = row[DrawingManagementCommon.Const.TBW_RECORD.RECORD_ID.ToString()].ToString();
                wkSheet.Cells[rowIdx, colIdx_KAITEI_NO].Value = row[DrawingManagementCommon.Const.TBW_RECORD.KAITEI_NO.ToString()].ToString();
                // DOC_TYPE is optional in the response and stays empty when it is absent.
                if (zokusei.Columns.Contains(CON_COLUMN_DOC_TYPE))
                {
                    wkSheet.Cells[rowIdx, colIdx_DOCTYPE].Value = row[CON_COLUMN_DOC_TYPE].ToString();
                }
                // The part name is overwritten only when the drawing number changed; material and
                // size are always taken from the drawing.
                if (isZubanChange)
                {
                    wkSheet.Cells[rowIdx, colIdx_BUHIN].Value = row[TBW_E_BOM_MEISAI.HINMEI.ToString()].ToString();
                }
                wkSheet.Cells[rowIdx, colIdx_ZAISHITSU].Value = row[TBW_E_BOM_MEISAI.ZAISHITSU.ToString()].ToString();
                wkSheet.Cells[rowIdx, colIdx_SOZAI_SUNPOU].Value = row[TBW_E_BOM_MEISAI.SUNPOU.ToString()].ToString();
            }
        }

        /// <summary>
        /// 取り込んだ明細を画面に反映する。
        /// CSV・Excel は部品表全体なので明細を置き換え、指図書は部品行として空行から順に入れる（足りなければ追加）。
        /// </summary>
        private void setMeisaiData(DataTable data, SET_MEISAI_TYPE type)
        {
            // Ungrouping rebinds a fresh table whose row order matches the sheet. The SHIJISHO
            // path needs this because it maps sheet row indexes straight to table.Rows.
            groupOffSpread();
            // table is the fresh copy bound by groupOffSpread, not the table bound before this
            // call.
            DataTable table = (DataTable)Spr_Result.DataSource;
            string statusCol = TBW_E_BOM_MEISAI.MEISAI_STATUS.ToString();
            string kumizuCol = TBW_E_BOM_MEISAI.KUMIZU.ToString();

            if (type != SET_MEISAI_TYPE.SHIJISHO)
            {
                // CSV and Excel hold the whole 部品表, so all existing rows are removed first.
                table.Rows.Clear();
            }

            // 空の部品行（指図書の入れ先）
            Queue<DataRow> blankRows = new Queue<DataRow>();
            if (type == SET_MEISAI_TYPE.SHIJISHO)
            {
                SheetView wkSheet = Spr_Result.ActiveSheet;
                for (int rowIdx = 0; rowIdx < wkSheet.RowCount; rowIdx++)
                {
                    // A target is a part row with status "0" and no input. Targets are queued in
                    // sheet order, so rows fill from the top.
                    if (!"1".Equals(wkSheet.Cells[rowIdx, colIdx_KUMIZU].Text)
                        && "0".Equals(wkSheet.Cells[rowIdx, colIdx_MEISAI_STATUS].Text)
                        && isBlankMeisai(rowIdx))
                    {
                        blankRows.Enqueue(table.Rows[rowIdx]);
                    }
                }
            }

            // Takes the highest numeric ID left in the table, or 0 after clearing, and each new
            // row takes the next one: with a maximum of 4, two added rows get 5 and 6.
            int newId = (int)Math.Floor(table.Rows.Cast<DataRow>()
                .Select(r => toMeisaiId(r[TBW_E_BOM_MEISAI.MEISAI_ID.ToString()]))
                .Where(id => id != double.MaxValue)
                .DefaultIfEmpty(0).Max());
            foreach (DataRow src in data.Rows)
            {
                // Blank rows are used up first; once the queue is empty, every further source row
                // becomes a new row.
                DataRow dr = blankRows.Count > 0 ? blankRows.Dequeue() : null;
                bool isNew = dr == null;
                if (isNew)
                {
                    dr = table.NewRow();
                    dr[TBW_E_BOM_MEISAI.MEISAI_ID.ToString()] = (++newId).ToString();
                }
                foreach (DataColumn dc in data.Columns)
                {
                    // Only columns present in both tables are copied, and MEISAI_ID never is, so
                    // blank rows keep their ID and new rows keep the one just assigned.
                    if (table.Columns.Contains(dc.ColumnName) && dc.ColumnName != TBW_E_BOM_MEISAI.MEISAI_ID.ToString())
                    {
                        dr[dc.ColumnName] = src[dc];
                    }
                }
                // A source row without a status makes the row active.
                if (string.IsNullOrEmpty(dr[statusCol].ToString()))
                {
                    dr[statusCol] = "0";
                }
                // Instruction-sheet rows are always parts. CSV and Excel rows keep the given kind
                // and default to part only when it is empty.
                if (type == SET_MEISAI_TYPE.SHIJISHO || string.IsNullOrEmpty(dr[kumizuCol].ToString()))
                {
                    dr[kumizuCol] = "0";
                }
                if (isNew)
                {
                    table.Rows.Add(dr);
                }
            }

            // After regrouping, IDs are renumbered from 1 in display order, while item numbers
            // stay as imported.
            groupOnSpread();
            resetMeisaiId(false);
        }

        #endregion 明細操作

        #region ファイル

        /// <summary>
        /// PDFプレビューで作ったファイル（図番_preview*.pdf）を消す。表示中で消せないものは残す。
        /// </summary>
        private void deletePreviewFile()
        {
            // Without a drawing name there is no folder or file pattern to build, so nothing is
            // deleted.
            if (string.IsNullOrEmpty(recordRecordName))
            {
                return;
            }
            // The folder is PrivateDataFileFolder, then the user ID, then the drawing name. The
            // pattern matches names such as "AB-1_preview2.pdf" for drawing "AB-1".
            string dir = DrawingManagementCommon.Data.SystemVariable.PrivateDataFileFolder + Path.DirectorySeparatorChar
                         + UserInfo.GetInstance().UserId + Path.DirectorySeparatorChar + recordRecordName;
            if (!Directory.Exists(dir))
            {
                return;
            }
            foreach (string file in Directory.GetFiles(dir, recordRecordName + "_preview*" + CON_PDF_EXTENTION))
            {
                try
                {
                    // Attributes are reset first because File.Delete refuses read-only files.
                    File.SetAttributes(file, FileAttributes.Normal);
                    File.Delete(file);
                }
                catch (IOException)
                {
                    // PDFビューアで開いたままのファイルは次回に消す
                }
            }
        }

        /// <summary>
        /// フォルダ以下のファイル・フォルダの読み取り専用属性を外す（フォルダごと消す前に）
        /// </summary>
        private void removeReadonlyAttribute(DirectoryInfo directory)
        {
            // Clears read-only on the folder, on each file in it, and then on each subfolder
            // through recursion, so a later delete of the whole tree is not refused.
            if ((directory.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
            {
                directory.Attributes &= ~FileAttributes.ReadOnly;
            }
            foreach (FileInfo file in directory.GetFiles())
            {
                if (file.IsReadOnly)
                {
                    file.IsReadOnly = false;
                }
            }
            foreach (DirectoryInfo sub in directory.GetDirectories())
            {
                removeReadonlyAttribute(sub);
            }
        }

        #endregion ファイル
    }
}
