/*
 * Searches instruction-sheet records through a web API and lists them in a FarPoint Spread grid.
 * It then returns the detail rows of one chosen record as a DataTable through ShijishoList. On
 * load, initControl builds the grid columns from listConfAry and records the hidden column
 * indexes, and one request fills the product and document-type combo boxes. The search button
 * posts the filter boxes and combos, binds the returned table to the grid, and setImage turns the
 * image cell into a preview link on qualifying rows. Clicking a row's detail button requests that
 * record's details, either rows sent by the server or rows read from its downloaded Excel file in
 * one of two layouts, and then closes the dialog unless the server returns a message ID or an
 * exception is thrown. The colIdx fields set in initSpread are shared by every later grid handler,
 * so initSpread must run first.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using DrawingManagement.Common;
using DrawingManagementCommon;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.Lang;
using DrawingManagementCommon.Trans;
using DrawingManagementParking.Const;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Error;
using DrawingManagementCommon.Common;
using DrawingManagementCommon.Files;
using DrawingManagementCommon.Data;
using FarPoint.Win;
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;
using ExcelDataReader;

namespace DrawingManagementParking.Window
{
    /// <summary>
    /// 作図画面指示書検索ダイアログ
    /// </summary>
    public class GP0001_Dialog : DmsBaseForm
    {
        //一覧の列名
        private const string COLUMN_NAME_CHECK = "SELECTCHECK";
        /// <summary>
        /// Bind name of the preview-link column, and also the name of that column in the
        /// placeholder DataTable built by initSpread.
        /// </summary>
        private const string CON_COLUMN_IMAGE = "Image";
        /// <summary>
        /// Serves as both label ID and bind name of the hidden security column, which is how
        /// initSpread finds colIdx_SECURITY.
        /// </summary>
        private const string CON_COLUMN_SECURITY = "Security";

        //作番・工番の区切り文字
        private const string SEPARATE_CHARACTER_SAKUBAN_KOBAN = "-";

        // コンフィグ定義用の列挙
        private enum listConfIdx
        {
            /// <summary>
            /// Second-dimension indexes into listConfAry: for row 7, [7, LIST_BIND_ID] is the
            /// RECORD_ID bind name and [7, LIST_VISIBLE] is "0", so that column is hidden.
            /// </summary>
            LIST_LABEL_ID = 0,
            LIST_BIND_ID = 1,
            LIST_WIDTH = 2,
            LIST_VISIBLE = 3
        }

        //専処理フォーマットの列
        private enum ExcelSenShoriColumn
        {
            /// <summary>
            /// Zero-based column indexes into the ItemArray of a sheet row read by ExcelDataReader,
            /// for the layout whose item-number header sits at row 9, column 1. Several members
            /// share a value because different fields sit in the same column on different rows; C#
            /// allows duplicate enum values, but a cast from an int maps back to only one name.
            /// </summary>
            KanrenShijishoNo1 = 27,
            KanrenShijishoNo2 = 27,
            HakkoRiyu = 11,
            Jisshi = 11,
            BadCode = 23,
            BuhinhyoNo = 11,
            DaisuD = 3,
            DaisuC = 4,
            DaisuB = 5,
            DaisuA = 6,
            KibouNoukiY = 5,
            KibouNoukiM = 8,
            KibouNoukiD = 11,
            HaifusakiHikae = 5,
            HaifusakiKomu = 6,
            HaifusakiSeisaku = 7,
            HaifusakiHinsho = 8,
            HaifusakiShizai = 9,
            HaifusakiService = 10,
            HaifusakiSeigi = 11,
            /// <summary>
            /// Detail-row columns: item number is column 1, the same column checked for the "No."
            /// header, and quantities D through A run from column 3 up to 6, the reverse of the
            /// letter order.
            /// </summary>
            Meisai_Koban = 1,
            Meisai_A = 6,
            Meisai_B = 5,
            Meisai_C = 4,
            Meisai_D = 3,
            Meisai_CODE = 7,
            Meisai_KATABAN = 8,
            Meisai_SAGYO = 13,
            Meisai_HINMEI = 14,
            Meisai_ZAISHITSU = 20,
            Meisai_KATASHIKI = 23,
            Meisai_SOZAI = 29,
            Meisai_SIAGE = 30
        }

        //専処理フォーマットの行
        private enum ExcelSenShoriRow
        {
            /// <summary>
            /// Zero-based row indexes for the same layout: row 9 must hold "No." in column
            /// Meisai_Koban, and detail rows are read from row 11 to the last row of the sheet.
            /// </summary>
            Koban = 9,
            MeisaiStart = 11,
            KanrenShijishoNo1 = 1,
            KanrenShijishoNo2 = 2,
            HakkoRiyu = 2,
            Jisshi = 3,
            BadCode = 3,
            BuhinhyoNo = 4,
            DaisuD = 6,
            DaisuC = 6,
            DaisuB = 6,
            DaisuA = 6,
            HaifusakiHikae = 36,
            HaifusakiKomu = 36,
            HaifusakiSeisaku = 36,
            HaifusakiHinsho = 36,
            HaifusakiShizai = 36,
            HaifusakiService = 36,
            HaifusakiSeigi = 36,
            kibouNoukiY = 8,
            kibouNoukiM = 8,
            kibouNoukiD = 8
        }

        //専処理以外フォーマットの列
        private enum ExcelSenIgaiColumn
        {
            /// <summary>
            /// Column indexes for the other layout; its detail columns are those of the first
            /// layout moved right by two, e.g. item number 1 becomes 3 and quantity D 3 becomes 5.
            /// </summary>
            Title = 13,
            Form = 35,
            KanrenShijishoNo1 = 29,
            KanrenShijishoNo2 = 29,
            HakkoRiyu = 13,
            Jisshi = 13,
            BadCode = 25,
            BuhinhyoNo = 13,
            DaisuD = 5,
            DaisuC = 6,
            DaisuB = 7,
            DaisuA = 8,
            HaifusakiHikae = 2,
            HaifusakiKomu = 2,
            HaifusakiSeisaku = 2,
            HaifusakiHinsho = 2,
            HaifusakiShizai = 2,
            HaifusakiService = 2,
            GenzuTeiseiZumi = 2,
            GenzuTeiseiMi = 2,
            GenzuTeiseiHuyou = 2,
            GenzuTeiseiHikaeZumi = 2,
            GenpinShoriShiyo = 2,
            GenpinShoriHaikyaku = 2,
            GenpinShoriRyuuyo = 2,
            GenpinShoriHokan = 2,
            ShijiNaiyoTehai = 2,
            ShijiNaiyoKumitate = 2,
            ShijiNaiyoZutei = 2,
            ShijiNaiyoTeisei = 2,
            ShijiNaiyoKounyu = 2,
            ShijiNaiyoShiken = 2,
            ShijiNaiyoHikiate = 2,
            ShijiNaiyoFurikae = 2,
            ShijiNaiyoTuikakou = 2,
            ShijiNaiyoShukkoReinyu = 2,
            /// <summary>
            /// Item-number column for this layout; the header check reads row Koban (8) of this
            /// column and expects "No.".
            /// </summary>
            Maisai_Koban = 3,
            Meisai_A = 8,
            Meisai_B = 7,
            Meisai_C = 6,
            Meisai_D = 5,
            Meisai_CODE = 9,
            Meisai_KATABAN = 10,
            Meisai_SAGYO = 15,
            Meisai_HINMEI = 16,
            Meisai_ZAISHITSU = 22,
            Meisai_KATASHIKI = 25,
            Meisai_SOZAI = 31,
            Meisai_SIAGE = 32
        }

        //専処理以外フォーマットの行
        private enum ExcelSenIgaiRow
        {
            /// <summary>
            /// Row indexes for the other layout: the "No." header is expected at row 8 and detail
            /// rows start at row 10, each one row above the first layout.
            /// </summary>
            Koban = 8,
            MeisaiStart = 10,
            KanrenShijishoNo1 = 1,
            KanrenShijishoNo2 = 2,
            HakkoRiyu = 2,
            Jisshi = 3,
            BadCode = 3,
            BuhinhyoNo = 4,
            DaisuD = 6,
            DaisuC = 6,
            DaisuB = 6,
            DaisuA = 6,
            HaifusakiHikae = 27,
            HaifusakiKomu = 28,
            HaifusakiSeisaku = 29,
            HaifusakiHinsho = 30,
            HaifusakiShizai = 31,
            HaifusakiService = 33,
            GenzuTeiseiZumi = 1,
            GenzuTeiseiMi = 2,
            GenzuTeiseiHuyou = 3,
            GenzuTeiseiHikaeZumi = 4,
            GenpinShoriShiyo = 6,
            GenpinShoriHaikyaku = 7,
            GenpinShoriRyuuyo = 8,
            GenpinShoriHokan = 9,
            ShijiNaiyoTehai = 11,
            ShijiNaiyoKumitate = 12,
            ShijiNaiyoZutei = 13,
            ShijiNaiyoTeisei = 14,
            ShijiNaiyoKounyu = 15,
            ShijiNaiyoShiken = 16,
            ShijiNaiyoHikiate = 17,
            ShijiNaiyoFurikae = 18,
            ShijiNaiyoTuikakou = 19,
            ShijiNaiyoShukkoReinyu = 20
        }

        //ロード時のリクエストパラメータ
        private enum LOAD_REQ_PARAMS
        {
            /// <summary>
            /// Member names, via ToString, become request parameter keys, so renaming a member
            /// changes the key sent to the API; here the key "ProcType" carries "SHIJISHO".
            /// </summary>
            ProcType = 0
        }

        //ロード時のレスポンスパラメータ
        private enum LOAD_RES_PARAMS
        {
            /// <summary>
            /// Response keys read on load; each deserializes to a DataTable whose
            /// TBM_ZOKUSEI_SELECT NAME and CODE columns feed a combo box.
            /// </summary>
            SeihinList = 0,
            DocCatList = 1
        }

        //検索時のリクエストパラメータ
        private enum SEARCH_REQ_PARAMS
        {
            /// <summary>
            /// Shared by the list search (ProcType "SHIJISHO" with members 1 to 6) and the detail
            /// request (ProcType "SHIJISHO_SELECT" with RecordId and KaiteiNo); only the member
            /// names are sent, never the numeric values.
            /// </summary>
            ProcType = 0,
            Shijisho = 1,
            Sakuban = 2,
            Koban = 3,
            Magoban = 4,
            Seihin = 5,
            DocCat = 6,
            RecordId = 7,
            KaiteiNo = 8
        }

        //検索時のレスポンスパラメータ
        private enum SEARCH_RES_PARAMS
        {
            /// <summary>
            /// ShijishoData answers the list search; the other three answer the detail request,
            /// where a flag of "1" selects ShijishoMeisaiList and any other value selects
            /// ShijishoFile.
            /// </summary>
            ShijishoData = 0,
            ShijishoMeisaiFlg = 1,
            ShijishoMeisaiList = 2,
            ShijishoFile = 3
        }

        //指示書Excelの判定用文字列
        private static class SIJISHO_EXCEL
        {
            /// <summary>
            /// Header text matched exactly, including case and the dot, against the item-number
            /// cell to tell which Excel layout a file uses.
            /// </summary>
            public const string KOUBAN = "No.";
        }

        //戻り値データ用
        private DataTable retData;

        /// <summary>
        /// Detail rows of the record whose button was clicked, with TBW_E_BOM_MEISAI column names.
        /// It is null until the first button click and is rebuilt as a new table on each click, so
        /// a click whose request fails leaves it with columns but no rows rather than holding
        /// earlier rows.
        /// </summary>
        [Browsable(true)]
        [Category("ElsaTro Drawing System")]
        [Description("選択した指示書明細データ")]
        public DataTable ShijishoList
        {
            get { return retData; }
        }

        /// <summary>
        /// 一覧作成用コンフィグ
        /// </summary>
        string[,] listConfAry=new string[,] {
            {LabelId.LABEL_551.ToString(),TBW_SHIJISHO_HEADER.SHIJISHONO.ToString(),"110","1"},
            {LabelId.LABEL_653.ToString(),TBW_SHIJISHO_HEADER.SAKUBAN.ToString(),"100","1"},
            {LabelId.LABEL_544.ToString(),TBW_SHIJISHO_HEADER.MAGOBAN.ToString(),"70","1"},
            {LabelId.LABEL_519.ToString(),CON_COLUMN_IMAGE,"20","1"},
            {LabelId.LABEL_455.ToString(),TBW_SHIJISHO_HEADER.SEIHIN_KBN.ToString(),"120","1"},
            {LabelId.LABEL_137.ToString(),TBW_SHIJISHO_HEADER.BUNSHO_CODE.ToString(),"120","1"},
            {LabelId.LABEL_452.ToString(),TBW_SHIJISHO_MEISAI.KATASHIKI.ToString(),"150","1"},
            {TBW_RECORD.RECORD_ID.ToString(),TBW_RECORD.RECORD_ID.ToString(),"99" ,"0"},
            {TBW_RECORD.KAITEI_NO.ToString(),TBW_RECORD.KAITEI_NO.ToString(),"99" ,"0"},
            {CON_COLUMN_SECURITY,CON_COLUMN_SECURITY,"99" ,"0"},
            {TBW_RECORD.FILE_FLG.ToString(),TBW_RECORD.FILE_FLG.ToString(),"99" ,"0"},
            {LabelId.LABEL_230.ToString(),COLUMN_NAME_CHECK,"50","1" }
        };

        //一覧のカラムインデックス保管用
        int colIdx_RECORD_ID;
        /// <summary>
        /// Grid column indexes found by initSpread; with the present listConfAry they come out as
        /// image 3, RECORD_ID 7, KAITEI_NO 8, security 9 and FILE_FLG 10, with the detail button in
        /// column 11.
        /// </summary>
        int colIdx_KAITEI_NO;
        int colIdx_FILE_FLG;
        int colIdx_SECURITY;
        /// <summary>
        /// CellClick acts only on this column and ButtonClicked ignores it, so this index separates
        /// the preview link from the detail button.
        /// </summary>
        int colIdx_Zu;

        /// <summary>
        /// Indexes start at -1 to mean not yet found; initSpread, run from the Load handler through
        /// initControl, replaces them.
        /// </summary>
        public GP0001_Dialog()
        {
            colIdx_RECORD_ID = -1;
            colIdx_KAITEI_NO = -1;
            colIdx_FILE_FLG = -1;
            colIdx_SECURITY = -1;
            colIdx_Zu = -1;
            // Dispose disposes components only when it is non-null.
            components = null;
            InitializeComponent();
        }

        //-----------------------------------
        //  Formイベント
        //-----------------------------------
        /// <summary>
        /// 作図画面指示書検索ダイアログ ロード処理
        /// </summary>
        private async void GP0001_Dialog_Load(object sender, EventArgs e)
        {
            // Any exception, including one raised while waiting on the request, is passed to
            // DmsSendException rather than rethrown, since an async void handler has no caller
            // that could catch it.
            try
            {
                // initControl runs before the request, so the grid columns and colIdx fields exist
                // even when the request fails.
                initControl();

                // 製品区分の取得処理を実行する。
                using (DmsWebRequest req = new DmsWebRequest(this))
                {
                    // ProcId P0001 with API RenewSJNG0001 and ProcType "SHIJISHO" asks for the
                    // combo contents.
                    req.ProcId = ProcDefine.P0001;

                    req.WebAPI = WebAPIDefine.RenewSJNG0001;
                    // リクエストパラメータの設定
                    req.SetParams(LOAD_REQ_PARAMS.ProcType.ToString()
                                , "SHIJISHO");

                    // Reading Result blocks the UI thread until the POST completes; a false result
                    // skips all combo setup in this handler.
                    var res = req.DoPostAsync(true, "");
                    if (res.Result)
                    {
                        //エラーメッセージIDが返ってきた場合はエラーダイアログを表示する
                        if (!string.IsNullOrWhiteSpace(req.ResMessageId))
                        {
                            // A non-blank message ID is shown and both combos are left as they
                            // were.
                            DMSMessageBox.ShowMessage(req.ResMessageId, req.ResMessageArgs);
                        }
                        else
                        {
                            // 製品区分取得結果を設定
                            DataTable seihinList = req.DeserializeObject<DataTable>(LOAD_RES_PARAMS.SeihinList.ToString());

                            //製品区分
                            Cmb_Seihin.Init();
                            // Init is called either way, but data is bound only when the table has
                            // rows; the table is used without a null check, so the response must
                            // include the SeihinList key.
                            if (seihinList.Rows.Count > 0)
                            {
                                Cmb_Seihin.setDataTable(seihinList
                                    , TBM_ZOKUSEI_SELECT.NAME.ToString()
                                    , TBM_ZOKUSEI_SELECT.CODE.ToString());
                            }

                            // 文書種類
                            DataTable docCatList = req.DeserializeObject<DataTable>(LOAD_RES_PARAMS.DocCatList.ToString());

                            // 文書種類
                            Cmb_Shurui.Init();
                            // Same rule for document types: the DocCatList key must be present,
                            // and an empty table binds nothing.
                            if (docCatList.Rows.Count > 0)
                            {
                                Cmb_Shurui.setDataTable(docCatList
                                    , TBM_ZOKUSEI_SELECT.NAME.ToString()
                                    , TBM_ZOKUSEI_SELECT.CODE.ToString());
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
        /// TextBoxのリーブイベント
        /// 入力された値を全て大文字に変換する。
        /// </summary>
        private async void Txt_Shijisho_Leave(object sender, EventArgs e)
        {
            try
            {
                // Wired to Txt_Shijisho's Leave event in InitializeComponent; for example "ab12"
                // becomes "AB12" once focus leaves the box.
                Txt_Shijisho.Text = Txt_Shijisho.Text.ToUpper();
            }
            catch (Exception ex)
            {
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, this.Name);
            }
        }

        /// <summary>
        /// Same upper-casing for the work-number box; Txt_Koban and Txt_Nengetsu have no Leave
        /// handler and are sent as typed.
        /// </summary>
        private async void Txt_Sakuban_Leave(object sender, EventArgs e)
        {
            try
            {
                Txt_Sakuban.Text = Txt_Sakuban.Text.ToUpper();
            }
            catch (Exception ex)
            {
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, this.Name);
            }
        }

        //-----------------------------------
        //  画面操作イベント
        //-----------------------------------
        /// <summary>
        /// 検索ボタンクリックイベント
        /// </summary>
        private async void Btn_ShijishoSearch_Click(object sender, EventArgs e)
        {
            // validateSearch only resets the status message and error colours and throws nothing,
            // so every click reaches the request.
            try
            {
                // 入力画面の入力チェック
                validateSearch();

                // Seven parameters are posted: ProcType "SHIJISHO" plus the text of four text
                // boxes and two combos; empty boxes are sent as empty strings, and the Magoban key
                // carries Txt_Nengetsu.
                using (DmsWebRequest req = new DmsWebRequest(this))
                {
                    req.ProcId = ProcDefine.P0004;
                    // ProcName uses LABEL_297, the same label shown on the search button.
                    req.ProcName = DmsLanguage.GetText(LabelId.LABEL_297);
                    req.WebAPI = WebAPIDefine.RenewSJNG0001;
                    // リクエストパラメータの設定
                    req.SetParams(SEARCH_REQ_PARAMS.ProcType.ToString()
                                , "SHIJISHO");

                    //指示書番号
                    req.SetParams(SEARCH_REQ_PARAMS.Shijisho.ToString()
                                , Txt_Shijisho.Text);
                    //作番
                    req.SetParams(SEARCH_REQ_PARAMS.Sakuban.ToString()
                                , Txt_Sakuban.Text);
                    //工番
                    req.SetParams(SEARCH_REQ_PARAMS.Koban.ToString()
                                , Txt_Koban.Text);
                    //月号
                    req.SetParams(SEARCH_REQ_PARAMS.Magoban.ToString()
                                , Txt_Nengetsu.Text);
                    //製品
                    req.SetParams(SEARCH_REQ_PARAMS.Seihin.ToString()
                                , Cmb_Seihin.Text);
                    //文書
                    req.SetParams(SEARCH_REQ_PARAMS.DocCat.ToString()
                                , Cmb_Shurui.Text);

                    // When Result is false the inner block is skipped and setImage still runs over
                    // whatever rows the grid already holds.
                    var res = req.DoPostAsync(true, "");
                    if (res.Result)
                    {
                        //検索完了以外のメッセージIDが返ってきた場合は処理を終了する
                        if (!string.IsNullOrWhiteSpace(req.ResMessageId)
                            && !req.ResMessageId.Equals("S0005"))
                        {
                            // S0005 counts as the search-complete message and lets the flow
                            // continue; any other ID ends the handler before the grid is touched,
                            // and nothing is shown here.
                            return;
                        }

                        // 結果データ取得
                        Spr_Result.DataSource = req.DeserializeObject<DataTable>(SEARCH_RES_PARAMS.ShijishoData.ToString());

                        // The grid is disabled when the result is empty, so no click handler can
                        // act on it; with rows it is enabled again, undoing the disable from
                        // initControl.
                        bool noData = ((DataTable)Spr_Result.DataSource).Rows.Count == 0;

                        Spr_Result.Enabled = !noData;

                        if (noData)
                        {
                            //指示書データが存在しない
                            DMSMessageBox.ShowMessage("E0010");
                            // Returning here skips setImage, which would have no rows to process.
                            return;
                        }
                    }
                }

                // Runs after each bind so every row of the new result gets either a link or a
                // plain cell in the image column.
                setImage();
            }
            catch (Exception ex)
            {
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, this.Name);
            }
        }

        //-----------------------------------
        //  サブルーチン
        //-----------------------------------
        /// <summary>
        /// 画面の初期化を行う。
        /// </summary>
        private void initControl()
        {
            // Captions come from language resources at run time rather than from the designer.
            Grp_Kousei.Text = DmsLanguage.GetText(LabelId.LABEL_546);

            // Joins the texts of LABEL_456, LABEL_541 and LABEL_542 with "-", in the same order as
            // Txt_Sakuban, Txt_Koban and Txt_Nengetsu on the same row of the group box.
            Lbl_SakubanKobanNengetsu.Text = DmsLanguage.GetText(LabelId.LABEL_456.ToString()) + SEPARATE_CHARACTER_SAKUBAN_KOBAN + DmsLanguage.GetText(LabelId.LABEL_541.ToString()) + SEPARATE_CHARACTER_SAKUBAN_KOBAN + DmsLanguage.GetText(LabelId.LABEL_542.ToString());

            // The grid starts disabled and is enabled only by a search that returns rows.
            Spr_Result.Enabled = false;
            initSpread();
        }

        /// <summary>
        /// Spreadの初期化を行う。
        /// </summary>
        private void initSpread()
        {
            //初期化
            Spr_Result.InitializeSpread();

            // ClearRange with dataOnly false clears both data and formatting of the whole sheet
            // before the column count is reset.
            SheetView svValue = Spr_Result.ActiveSheet;
            svValue.ClearRange(0, 0, svValue.Rows.Count, svValue.Columns.Count, false);
            svValue.RowHeader.Visible = false;

            //選択時の行ヘッダー反転表示の解除
            Spr_Result.PaintSelectionHeader = false;

            //表示用の列数設定
            svValue.ColumnCount = listConfAry.GetLength(0);
            // RowMode selects whole rows, so a click highlights the record rather than a single
            // cell.
            svValue.OperationMode = OperationMode.RowMode;

            //アクティブセルを分かるようにする
            Spr_Result.PaintActiveCellInSelection = true;
            // With automatic column generation off, only columns bound by BindDataColumn below
            // receive data, so a search result must use the bind names in listConfAry.
            svValue.AutoGenerateColumns = false;


            //共通 : S
            svValue.ColumnHeader.DefaultStyle.VisualStyles = FarPoint.Win.VisualStyles.Off;

            //一覧のヘッダー表示をWindowsのデフォルト表示にする
            Spr_Result.PaintSelectionHeader = false;
            // The header renderer uses system control colours so headers look like plain Windows
            // headers with visual styles off.
            EnhancedColumnHeaderRenderer eh = new EnhancedColumnHeaderRenderer(SystemColors.Control,
                                                                                SystemColors.Control,
                                                                               SystemColors.ControlDark,
                                                                               SystemColors.Control,
                                                                               SystemColors.Control,
                                                                               SystemColors.Control,
                                                                               false);
            eh.VisualStyles = FarPoint.Win.VisualStyles.Off;
            svValue.ColumnHeader.DefaultStyle.Renderer = eh;

            //共通 : E

            //一覧のデータ格納用
            DataTable dt = new DataTable();

            //Spreadの列作成
            for (int i = 0; i < listConfAry.GetLength(0); i++)
            {
                // Each listConfAry row becomes grid column i; visible rows get a localized header,
                // left alignment and the configured width parsed from text such as "110".
                if (listConfAry[i, (int)listConfIdx.LIST_VISIBLE].Equals("1"))
                {
                    //ラベル表示の場合
                    svValue.ColumnHeader.Cells[0, i].Text = DmsLanguage.GetText(listConfAry[i, (int)listConfIdx.LIST_LABEL_ID]);
                    svValue.ColumnHeader.Cells[0, i].HorizontalAlignment = CellHorizontalAlignment.Left;
                    svValue.SetColumnWidth(i, int.Parse(listConfAry[i, (int)listConfIdx.LIST_WIDTH]));
                }
                else
                {
                    //CONSTでの指示に従い、非表示に設定
                    svValue.Columns[i].Visible = false;
                }
                // Every column, hidden or not, is bound by name, so the hidden RECORD_ID,
                // KAITEI_NO, Security and FILE_FLG values still reach the cells that setImage and
                // the click handlers read.
                svValue.BindDataColumn(i, listConfAry[i, (int)listConfIdx.LIST_BIND_ID]);

                // The placeholder table gets one column per bind name and is bound, empty, at the
                // end of the loop.
                dt.Columns.Add(new DataColumn(listConfAry[i, (int)listConfIdx.LIST_BIND_ID]));

                //詳細ボタンの生成
                if (listConfAry[i, (int)listConfIdx.LIST_LABEL_ID].Equals(LabelId.LABEL_230.ToString()))
                {
                    // Only the LABEL_230 row, the SELECTCHECK column, becomes an unlocked button
                    // and every other column is locked; ButtonClicked relies on this and treats
                    // any button event outside the image column as a detail request.
                    ButtonCellType bct = new ButtonCellType();
                    bct.Text = DmsLanguage.GetText(LabelId.LABEL_230.ToString());
                    svValue.Columns[i].CellType = bct;
                    svValue.Columns[i].Locked = false;
                }
                else
                {
                    svValue.Columns[i].Locked = true;
                }

                //一覧のカラムインデックスを保管する。
                if (listConfAry[i, (int)listConfIdx.LIST_LABEL_ID].Equals(LabelId.LABEL_519.ToString()))
                {
                    //図面のカラムインデックスを保存
                    colIdx_Zu = i;
                }

                // Hidden rows use their bind name as label ID, which is what lets these
                // comparisons find them; changing a hidden row's first entry would leave its index
                // at -1.
                if (listConfAry[i, (int)listConfIdx.LIST_LABEL_ID].Equals(TBW_RECORD.RECORD_ID.ToString()))
                {
                    //RECORD_IDのカラムインデックスを保存
                    colIdx_RECORD_ID = i;
                }

                if (listConfAry[i, (int)listConfIdx.LIST_LABEL_ID].Equals(TBW_RECORD.KAITEI_NO.ToString()))
                {
                    //改訂Noのカラムインデックスを保存
                    colIdx_KAITEI_NO = i;
                }

                if (listConfAry[i, (int)listConfIdx.LIST_LABEL_ID].Equals(TBW_RECORD.FILE_FLG.ToString()))
                {
                    //ファイルフラグのカラムインデックスを保存
                    colIdx_FILE_FLG = i;
                }

                if (listConfAry[i, (int)listConfIdx.LIST_LABEL_ID].Equals(CON_COLUMN_SECURITY))
                {
                    //セキュリティ区分
                    colIdx_SECURITY = i;
                }
            }

            // The empty copy gives the sheet a data source carrying the bind names until a search
            // replaces it.
            svValue.DataSource = dt.Copy();
        }

        /// <summary>
        /// 検索画面の入力を検証する。
        /// </summary>
        /// <returns></returns>
        private void validateSearch()
        {
            // Only resets state before each search; no input rule can reject a search here.
            resetErrorColor();
            resetStatusTxt();
        }

        /// <summary>
        /// エラー項目の色を初期化する。
        /// </summary>
        private void resetErrorColor()
        {
        }

        /// <summary>
        /// ステータスメッセージを初期化する。
        /// </summary>
        private void resetStatusTxt()
        {
            StatusMessage = string.Empty;
        }

        /// <summary>
        /// 図面リンクの設定を行う。
        /// </summary>
        private void setImage()
        {
            // Walks every grid row. A row gets the preview link only when its Security text
            // differs from the description of SECURITY.KOUKAI and its FILE_FLG text is exactly
            // "1". Example: FILE_FLG "1" with any other security value gives a link, while
            // FILE_FLG "0" or a KOUKAI row gives a plain, empty, locked cell.
            SheetView worksheet = Spr_Result.ActiveSheet;

            for (int iRow = 0; iRow < worksheet.Rows.Count; iRow++)
            {
                //// 図面リンクの設定
                if (worksheet.Cells[iRow, colIdx_SECURITY].Text.ToString() != EnumUtility.GetDescription(DmsCommonConstValue.SECURITY.KOUKAI)
                    && worksheet.Cells[iRow, colIdx_FILE_FLG].Text.Equals("1"))
                {
                    // The link cell shows the preview image centred and is unlocked, so CellClick,
                    // which tests for HyperLinkCellType, will open the file.
                    HyperLinkCellType hlct = new HyperLinkCellType();
                    hlct.BackgroundImage = new Picture(Properties.Resources.preview);
                    hlct.BackgroundImage.AlignHorz = FarPoint.Win.HorizontalAlignment.Center;
                    worksheet.Cells[iRow, colIdx_Zu].CellType = hlct;
                    worksheet.Cells[iRow, colIdx_Zu].Locked = false;
                }
                else
                {
                    // Resetting to GeneralCellType also removes a link left on the same row index
                    // by an earlier search.
                    worksheet.Cells[iRow, colIdx_Zu].CellType = new GeneralCellType();
                    worksheet.Cells[iRow, colIdx_Zu].Value = string.Empty;
                    worksheet.Cells[iRow, colIdx_Zu].Locked = true;
                }
            }
        }

        /// <summary>
        /// Spreadのエラーイベント
        /// </summary>
        private void Spr_Result_Error(object sender, FarPoint.Win.Spread.ErrorEventArgs e)
        {
            // Cancels only parsing errors from cell editing; other edit errors keep the grid's
            // default handling.
            if (EditError.Parsing == e.EditError)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// 共通:CellClick
        /// 特定イベント前に、共通的に実行する必要のある処理を行う
        /// （一部の処理を実行不可にするなど）
        /// </summary>
        private async void Spr_Result_CellClick(object sender, CellClickEventArgs e)
        {
            try
            {
                // Only the image column reacts, and the cell-type test below further limits it to
                // rows that setImage turned into links.
                if (e.Column != colIdx_Zu)
                {
                    return;
                }

                //図面リンクが表示されている場合のみ処理を行う。
                SheetView wkSheet = Spr_Result.ActiveSheet;
                if (wkSheet.GetCellType(e.Row, e.Column) is HyperLinkCellType)
                {
                    // RECORD_ID is read from the hidden column of the same row; a blank ID opens
                    // nothing.
                    string recordId = wkSheet.Cells[e.Row, colIdx_RECORD_ID].Text.ToString();
                    if (string.IsNullOrEmpty(recordId))
                    {
                        return;
                    }

                    // OpenRefFile receives a one-element array holding only the record ID; the
                    // row's revision number is not passed.
                    DmsCommand.GetInstance().OpenRefFile(this, new string[] { recordId });
                }
            }
            catch (Exception ex)
            {
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, this.Name);
            }
        }

        /// <summary>
        /// PDF・同報PDFファイルの確認処理
        /// </summary>
        /// <param name="recordId"></param>
        /// <param name="kaiteiNo"></param>
        /// <param name="filePath"></param>
        /// <returns></returns>
        private bool checkPdfFilePath(string recordId, int kaiteiNo, out string filePath)
        {
            // Returns false with an empty path for a blank ID. Otherwise it builds Hidden_PdfPath,
            // a separator and recordId_kaiteiNo, then tries .pdf before .tif. For ID "R01" and
            // revision 2 it looks for R01_2.pdf, then R01_2.tif, and returns true with the first
            // one found.
            bool retVal = false;
            filePath = "";

            if (string.IsNullOrEmpty(recordId))
            {
                return retVal;
            }

            var dmsRecordFile = new DmsRecordFile();
            dmsRecordFile.RECORD_ID = recordId;
            dmsRecordFile.KAITEI_NO = kaiteiNo;
            // SetHiddenPath(false) is called after RECORD_ID and KAITEI_NO are set and before
            // Hidden_PdfPath is read, the same order ImportShijishoInfoFromMainFile follows before
            // reading its hidden paths.
            dmsRecordFile.SetHiddenPath(false);

            var filepath = dmsRecordFile.Hidden_PdfPath
                            + System.IO.Path.DirectorySeparatorChar
                            + recordId + "_" + kaiteiNo;

            // PDFが存在しているか確認 存在しなければ tifが存在しているか確認
            if (System.IO.File.Exists(filepath + ".pdf"))
            {
                filePath = filepath + ".pdf";
                retVal = true;
            }
            else if (System.IO.File.Exists(filepath + ".tif"))
            {
                filePath = filepath + ".tif";
                retVal = true;
            }

            return retVal;
        }

        /// <summary>
        /// Buttonのクリックイベント
        /// 共通:ButtonClicked
        /// 特定イベント前に、共通的に実行する必要のある処理を行う
        /// （一部の処理を実行不可にするなど）
        /// </summary>
        private async void Spr_Result_ButtonClicked(object sender, EditorNotifyEventArgs e)
        {
            // Events from the image column are ignored so the preview link, handled in CellClick,
            // never starts a detail request.
            try
            {
                // 詳細ボタンを押した際に、行を判定する。
                if (e.Column == colIdx_Zu) return;

                int rowIndex = e.Row;
                SheetView wkSheet = Spr_Result.ActiveSheet;

                // A new table replaces any earlier result before the request; its thirteen
                // TBW_E_BOM_MEISAI columns define the shape returned through ShijishoList.
                retData = new System.Data.DataTable();

                #region カラム作成処理
                retData.Columns.Add(TBW_E_BOM_MEISAI.SURYO_D.ToString());
                retData.Columns.Add(TBW_E_BOM_MEISAI.SURYO_C.ToString());
                retData.Columns.Add(TBW_E_BOM_MEISAI.SURYO_B.ToString());
                retData.Columns.Add(TBW_E_BOM_MEISAI.SURYO_A.ToString());
                retData.Columns.Add(TBW_E_BOM_MEISAI.KOBAN.ToString());
                retData.Columns.Add(TBW_E_BOM_MEISAI.ZUBAN.ToString());
                retData.Columns.Add(TBW_E_BOM_MEISAI.SAGYOU.ToString());
                retData.Columns.Add(TBW_E_BOM_MEISAI.HINMEI.ToString());
                retData.Columns.Add(TBW_E_BOM_MEISAI.ZAISHITSU.ToString());
                retData.Columns.Add(TBW_E_BOM_MEISAI.SUNPOU.ToString());
                retData.Columns.Add(TBW_E_BOM_MEISAI.SOZAI.ToString());
                retData.Columns.Add(TBW_E_BOM_MEISAI.SIAGE.ToString());
                retData.Columns.Add(TBW_E_BOM_MEISAI.BIKOU.ToString());
                #endregion


                // 指示書明細情報の検索を行い、結果を返却用データに設定する。
                using (DmsWebRequest req = new DmsWebRequest(this))
                {
                    // The record is identified by the hidden RECORD_ID and KAITEI_NO texts of the
                    // clicked row, posted with ProcType "SHIJISHO_SELECT".
                    req.ProcId = ProcDefine.P0004;
                    req.ProcName = DmsLanguage.GetText(LabelId.LABEL_230);
                    req.WebAPI = WebAPIDefine.RenewSJNG0001;
                    // リクエストパラメータの設定
                    req.SetParams(SEARCH_REQ_PARAMS.ProcType.ToString()
                                , "SHIJISHO_SELECT");

                    req.SetParams(SEARCH_REQ_PARAMS.RecordId.ToString()
                                , wkSheet.Cells[rowIndex, colIdx_RECORD_ID].Text);
                    req.SetParams(SEARCH_REQ_PARAMS.KaiteiNo.ToString()
                                , wkSheet.Cells[rowIndex, colIdx_KAITEI_NO].Text);

                    // A false Result skips straight to Close, so the dialog closes with retData
                    // holding columns but no rows.
                    var res = req.DoPostAsync(true, "");
                    if (res.Result)
                    {
                        //エラーメッセージIDが返ってきた場合は処理を終了する
                        if (!string.IsNullOrWhiteSpace(req.ResMessageId))
                        {
                            // A message ID returns before Close, so the dialog stays open and
                            // retData stays empty.
                            return;
                        }

                        // 指示書明細フラグを結果から取得
                        string meisaiFlg = req.ResJson[SEARCH_RES_PARAMS.ShijishoMeisaiFlg.ToString()].ToString();

                        if (meisaiFlg.Equals("1"))
                        {
                            // 指示書明細データ取得
                            DataTable meisai = req.DeserializeObject<DataTable>(SEARCH_RES_PARAMS.ShijishoMeisaiList.ToString());

                            #region 取得した情報の整形
                            // Each server row is copied field by field with renamed columns: D to
                            // A become SURYO_D to SURYO_A, MEISAI_NO becomes KOBAN, KATASHIKI
                            // becomes SUNPOU and BIKO becomes BIKOU. Blank rows are kept here,
                            // unlike on the Excel path.
                            foreach (DataRow drIn in meisai.Rows)
                            {
                                // 一画面分の行オブジェクトを生成する。
                                DataRow drOut = retData.NewRow();
                                // 共通画面に返却する項目のみを、返却用データに設定する。
                                drOut[TBW_E_BOM_MEISAI.SURYO_D.ToString()] = drIn[TBW_SHIJISHO_MEISAI.D.ToString()];
                                drOut[TBW_E_BOM_MEISAI.SURYO_C.ToString()] = drIn[TBW_SHIJISHO_MEISAI.C.ToString()];
                                drOut[TBW_E_BOM_MEISAI.SURYO_B.ToString()] = drIn[TBW_SHIJISHO_MEISAI.B.ToString()];
                                drOut[TBW_E_BOM_MEISAI.SURYO_A.ToString()] = drIn[TBW_SHIJISHO_MEISAI.A.ToString()];
                                drOut[TBW_E_BOM_MEISAI.KOBAN.ToString()] = drIn[TBW_SHIJISHO_MEISAI.MEISAI_NO.ToString()];
                                drOut[TBW_E_BOM_MEISAI.ZUBAN.ToString()] = drIn[TBW_SHIJISHO_MEISAI.ZUBAN.ToString()];
                                drOut[TBW_E_BOM_MEISAI.SAGYOU.ToString()] = drIn[TBW_SHIJISHO_MEISAI.SAGYO.ToString()];
                                drOut[TBW_E_BOM_MEISAI.HINMEI.ToString()] = drIn[TBW_SHIJISHO_MEISAI.HINMEI.ToString()];
                                drOut[TBW_E_BOM_MEISAI.ZAISHITSU.ToString()] = drIn[TBW_SHIJISHO_MEISAI.ZAISHITSU.ToString()];
                                drOut[TBW_E_BOM_MEISAI.SUNPOU.ToString()] = drIn[TBW_SHIJISHO_MEISAI.KATASHIKI.ToString()];
                                drOut[TBW_E_BOM_MEISAI.SOZAI.ToString()] = drIn[TBW_SHIJISHO_MEISAI.SOZAI.ToString()];
                                drOut[TBW_E_BOM_MEISAI.SIAGE.ToString()] = drIn[TBW_SHIJISHO_MEISAI.SIAGE.ToString()];
                                drOut[TBW_E_BOM_MEISAI.BIKOU.ToString()] = drIn[TBW_SHIJISHO_MEISAI.BIKO.ToString()];

                                retData.Rows.Add(drOut);
                            }
                            #endregion
                        }
                        else
                        {
                            // ファイルの文字列をオブジェクトへ変換する。
                            DmsRecordFile file = req.DeserializeObject<DmsRecordFile>(SEARCH_RES_PARAMS.ShijishoFile.ToString());

                            // A null file leaves retData empty, and the dialog still closes.
                            if (file != null)
                            {
                                //ファイルに記載されている指示書情報を返却用データに格納する。
                                ImportShijishoInfoFromMainFile(file);
                            }
                        }
                    }
                    // Reached after every path that does not return early, including the
                    // empty-result and no-file cases.
                    Close();
                }
            }
            catch (Exception ex)
            {
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, this.Name);
            }
        }

        /// <summary>
        /// FileからObjectに読み込む処理
        /// </summary>
        /// <param name="mainFileInfo">主FileInfo</param>
        private void ImportShijishoInfoFromMainFile(DmsRecordFile mainFileInfo)
        {
            try
            {
                // The value is lower-cased so ".XLSX" also passes; anything other than .xls or
                // .xlsx shows ES0020 and leaves retData empty.
                string extension = mainFileInfo.DOC_KIND_KBN.ToLower();
                switch (extension)
                {
                    case ".xls":
                    case ".xlsx":
                        break;
                    default:
                        //読み込む事ができるファイルではありません。
                        DMSMessageBox.ShowMessage("ES0020", new string[] { DmsLanguage.GetText(LabelId.LABEL_118) });
                        return;
                }

                //保存先パスの設定
                mainFileInfo.SetHiddenPath(false);
                //ファイルの保存先パス定義
                var filePath = mainFileInfo.Hidden_FilePath;

                this.StatusMessage = "";

                // ダウンロードへ
                if (mainFileInfo.DowonloadSaveTo(this, true, false))
                {
                    // The wait cursor appears only after a successful download; the finally block
                    // restores the default cursor on every exit, including the early format
                    // returns.
                    Cursor.Current = Cursors.WaitCursor;

                    // ファイルから書き出しを行う
                    DataSet ds = null;
                    // The full path is the hidden folder plus Hidden_FileName, both of which are
                    // read only after SetHiddenPath above.
                    filePath += System.IO.Path.DirectorySeparatorChar + mainFileInfo.Hidden_FileName;
                    // ファイルをExcelデータから構造体へ書き出す。
                    using (var stream = System.IO.File.Open(filePath, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.ReadWrite))
                    {
                        // ExcelReaderFactory detects .xls or .xlsx from the stream contents; the
                        // file was opened with FileShare.ReadWrite so it can be read while another
                        // process holds it open.
                        using (var reader = ExcelReaderFactory.CreateReader(stream))
                        {
                            // AsDataSet returns one DataTable per sheet; without a configuration
                            // the sheet's first row is row 0 rather than a header, matching the
                            // zero-based enum indexes.
                            ds = reader.AsDataSet();
                        }
                    }

                    // 1つ目のシートのみ確認を行う。
                    DataTable shijisho = ds.Tables[0];

                    // 列数・行数の確認
                    if (shijisho.Columns.Count < 4)
                    {
                        //読み込む事ができるファイルではありません。
                        DMSMessageBox.ShowMessage("ES0020", new string[] { DmsLanguage.GetText(LabelId.LABEL_118) });
                        return;
                    }
                    if (shijisho.Rows.Count < 9)
                    {
                        //読み込む事ができるファイルではありません。
                        DMSMessageBox.ShowMessage("ES0020", new string[] { DmsLanguage.GetText(LabelId.LABEL_118) });
                        return;
                    }

                    // Layout detection: "No." at row 9, column 1 selects the first layout;
                    // otherwise "No." at row 8, column 3 selects the second; a sheet matching
                    // neither is rejected with ES0020.
                    string kobanData = shijisho.Rows[(int)ExcelSenShoriRow.Koban].ItemArray[(int)ExcelSenShoriColumn.Meisai_Koban].ToString();
                    if (kobanData.Equals(SIJISHO_EXCEL.KOUBAN))
                    {
                        // Detail rows run from row 11 to the end of the sheet; lines that fail the
                        // checks are skipped rather than ending the loop, so data after a gap is
                        // still read.
                        int rowCnt = (int)ExcelSenShoriRow.MeisaiStart;
                        for (; rowCnt < shijisho.Rows.Count; rowCnt++)
                        {
                            // Only rows whose item number parses as a number are kept: "12" and
                            // "3.5" pass, while "", "abc" and "(3)" become empty and the row is
                            // skipped, because the parentheses option is off by default.
                            string kou = InspectionNumberFormat(shijisho.Rows[rowCnt].ItemArray[(int)ExcelSenShoriColumn.Meisai_Koban].ToString());

                            if (string.IsNullOrEmpty(kou))
                            {
                                continue;
                            }

                            DataRow drOut = retData.NewRow();
                            // 共通画面に返却する項目のみを、返却用データに設定する。
                            drOut[TBW_E_BOM_MEISAI.SURYO_D.ToString()] = shijisho.Rows[rowCnt].ItemArray[(int)ExcelSenShoriColumn.Meisai_D].ToString();
                            drOut[TBW_E_BOM_MEISAI.SURYO_C.ToString()] = shijisho.Rows[rowCnt].ItemArray[(int)ExcelSenShoriColumn.Meisai_C].ToString();
                            drOut[TBW_E_BOM_MEISAI.SURYO_B.ToString()] = shijisho.Rows[rowCnt].ItemArray[(int)ExcelSenShoriColumn.Meisai_B].ToString();
                            drOut[TBW_E_BOM_MEISAI.SURYO_A.ToString()] = shijisho.Rows[rowCnt].ItemArray[(int)ExcelSenShoriColumn.Meisai_A].ToString();
                            // The item number stored is the value returned by
                            // InspectionNumberFormat, not the raw cell text.
                            drOut[TBW_E_BOM_MEISAI.KOBAN.ToString()] = kou;
                            // ZUBAN comes from the Meisai_KATABAN column and SUNPOU from
                            // Meisai_KATASHIKI; BIKOU is never set on this path.
                            drOut[TBW_E_BOM_MEISAI.ZUBAN.ToString()] = shijisho.Rows[rowCnt].ItemArray[(int)ExcelSenShoriColumn.Meisai_KATABAN].ToString();
                            drOut[TBW_E_BOM_MEISAI.SAGYOU.ToString()] = shijisho.Rows[rowCnt].ItemArray[(int)ExcelSenShoriColumn.Meisai_SAGYO].ToString();
                            drOut[TBW_E_BOM_MEISAI.HINMEI.ToString()] = shijisho.Rows[rowCnt].ItemArray[(int)ExcelSenShoriColumn.Meisai_HINMEI].ToString();
                            drOut[TBW_E_BOM_MEISAI.ZAISHITSU.ToString()] = shijisho.Rows[rowCnt].ItemArray[(int)ExcelSenShoriColumn.Meisai_ZAISHITSU].ToString();
                            drOut[TBW_E_BOM_MEISAI.SUNPOU.ToString()] = shijisho.Rows[rowCnt].ItemArray[(int)ExcelSenShoriColumn.Meisai_KATASHIKI].ToString();
                            drOut[TBW_E_BOM_MEISAI.SOZAI.ToString()] = shijisho.Rows[rowCnt].ItemArray[(int)ExcelSenShoriColumn.Meisai_SOZAI].ToString();
                            drOut[TBW_E_BOM_MEISAI.SIAGE.ToString()] = shijisho.Rows[rowCnt].ItemArray[(int)ExcelSenShoriColumn.Meisai_SIAGE].ToString();


                            // 明細のいずれかのセルに入力がある場合のみDatatableへ書き込む。
                            if (isEmptyRow(drOut))
                            {
                                // isEmptyRow ignores KOBAN, so a numbered line with every other
                                // field blank is dropped.
                                continue;
                            }

                            // DataTableに1行分の行オブジェクトを追加する
                            retData.Rows.Add(drOut);
                        }
                    }
                    else
                    {
                        if (shijisho.Rows[(int)ExcelSenIgaiRow.Koban].ItemArray[(int)ExcelSenIgaiColumn.Maisai_Koban].ToString().Equals(SIJISHO_EXCEL.KOUBAN))
                        {
                            // Unlike the first layout, item numbers here are copied raw without
                            // the numeric check, so only isEmptyRow filters rows.
                            int rowCnt2 = (int)ExcelSenIgaiRow.MeisaiStart;
                            for (; rowCnt2 < shijisho.Rows.Count; rowCnt2++)
                            {
                                DataRow drOut = retData.NewRow();
                                // 共通画面に返却する項目のみを、返却用データに設定する。
                                drOut[TBW_E_BOM_MEISAI.SURYO_D.ToString()] = shijisho.Rows[rowCnt2].ItemArray[(int)ExcelSenIgaiColumn.Meisai_D].ToString();
                                drOut[TBW_E_BOM_MEISAI.SURYO_C.ToString()] = shijisho.Rows[rowCnt2].ItemArray[(int)ExcelSenIgaiColumn.Meisai_C].ToString();
                                drOut[TBW_E_BOM_MEISAI.SURYO_B.ToString()] = shijisho.Rows[rowCnt2].ItemArray[(int)ExcelSenIgaiColumn.Meisai_B].ToString();
                                drOut[TBW_E_BOM_MEISAI.SURYO_A.ToString()] = shijisho.Rows[rowCnt2].ItemArray[(int)ExcelSenIgaiColumn.Meisai_A].ToString();
                                drOut[TBW_E_BOM_MEISAI.KOBAN.ToString()] = shijisho.Rows[rowCnt2].ItemArray[(int)ExcelSenIgaiColumn.Maisai_Koban].ToString();
                                drOut[TBW_E_BOM_MEISAI.ZUBAN.ToString()] = shijisho.Rows[rowCnt2].ItemArray[(int)ExcelSenIgaiColumn.Meisai_KATABAN].ToString();
                                drOut[TBW_E_BOM_MEISAI.SAGYOU.ToString()] = shijisho.Rows[rowCnt2].ItemArray[(int)ExcelSenIgaiColumn.Meisai_SAGYO].ToString();
                                drOut[TBW_E_BOM_MEISAI.HINMEI.ToString()] = shijisho.Rows[rowCnt2].ItemArray[(int)ExcelSenIgaiColumn.Meisai_HINMEI].ToString();
                                drOut[TBW_E_BOM_MEISAI.ZAISHITSU.ToString()] = shijisho.Rows[rowCnt2].ItemArray[(int)ExcelSenIgaiColumn.Meisai_ZAISHITSU].ToString();
                                drOut[TBW_E_BOM_MEISAI.SUNPOU.ToString()] = shijisho.Rows[rowCnt2].ItemArray[(int)ExcelSenIgaiColumn.Meisai_KATASHIKI].ToString();
                                drOut[TBW_E_BOM_MEISAI.SOZAI.ToString()] = shijisho.Rows[rowCnt2].ItemArray[(int)ExcelSenIgaiColumn.Meisai_SOZAI].ToString();
                                drOut[TBW_E_BOM_MEISAI.SIAGE.ToString()] = shijisho.Rows[rowCnt2].ItemArray[(int)ExcelSenIgaiColumn.Meisai_SIAGE].ToString();


                                // 明細のいずれかのセルに入力がある場合のみDatatableへ書き込む。
                                if (isEmptyRow(drOut))
                                {
                                    continue;
                                }

                                // DataTableに1行分の行オブジェクトを追加する
                                retData.Rows.Add(drOut);
                            }
                        }
                        else
                        {
                            //読み込む事ができるファイルではありません。
                            DMSMessageBox.ShowMessage("ES0020", new string[] { DmsLanguage.GetText(LabelId.LABEL_118) });
                            return;
                        }
                    }

                    // ファイルインポート完了メッセージを表示する。
                    DMSMessageBox.ShowMessage("I0001", new string[] { DmsLanguage.GetText(LabelId.LABEL_549) });
                }
            }
            catch (Exception ex)
            {
                // Exceptions are shown here through ShowException and not rethrown, so the calling
                // button handler still reaches Close afterwards.
                ShowException(ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// 番号のフォーマット処理を行う。
        /// isCheckUchisuuが指定され、番号が()で囲われている場合は()を除く。</br>
        /// 数値でない番号は空文字列とする。
        /// </summary>
        /// <param name="number"></param>
        /// <returns></returns>
        private string InspectionNumberFormat(string number, bool isCheckUchisuu = false)
        {
            // With isCheckUchisuu true, "(12)" becomes "12" before parsing. The text, not the
            // parsed double, is returned, so " 12 " keeps its spaces because the default parse
            // allows leading and trailing white space.
            string formattedNumber = number;
            if (isCheckUchisuu && IsUchisuu(formattedNumber))
            {
                // Drops the first and last characters; IsUchisuu has already confirmed they are
                // parentheses around numeric text.
                formattedNumber = formattedNumber.Substring(1, formattedNumber.Length - 2);
            }
            double dNumber;
            if (double.TryParse(formattedNumber, out dNumber))
            {
                // 数値型の時はそのまま返す
                return formattedNumber;
            }
            return string.Empty;
        }

        /// <summary>
        /// 対象番号の前後に()が付いているもののみフォーマット対象とする
        /// </summary>
        /// <param name="number"></param>
        /// <returns></returns>
        private bool IsUchisuu(string number)
        {
            // True only for text that starts with "(" and ends with ")" and whose inner part
            // parses as a number: "(5)" is true, "()" and "(a)" are false, and "(" alone is false
            // because its last character is not ")".
            if (string.IsNullOrEmpty(number)) return false;

            if (number[0].Equals('(') && number[number.Length - 1].Equals(')'))
            {
                double dNumber;
                string subNumber = number.Substring(1, number.Length - 2);
                if (double.TryParse(subNumber, out dNumber))
                {
                    return true;
                }
                return false;
            }
            return false;
        }

        /// <summary>
        /// DataRowに行はすべて空欄であるかどうかを判定する。
        /// </summary>
        /// <param name="drOut"></param>
        /// <returns></returns>
        private bool isEmptyRow(DataRow drOut)
        {
            // Checks the eleven value fields with IsNullOrWhiteSpace, so cells holding only spaces
            // count as empty; KOBAN and BIKOU are not checked.
            if (string.IsNullOrWhiteSpace(drOut[TBW_E_BOM_MEISAI.SURYO_D.ToString()].ToString())
                && string.IsNullOrWhiteSpace(drOut[TBW_E_BOM_MEISAI.SURYO_C.ToString()].ToString())
                && string.IsNullOrWhiteSpace(drOut[TBW_E_BOM_MEISAI.SURYO_B.ToString()].ToString())
                && string.IsNullOrWhiteSpace(drOut[TBW_E_BOM_MEISAI.SURYO_A.ToString()].ToString())
                && string.IsNullOrWhiteSpace(drOut[TBW_E_BOM_MEISAI.ZUBAN.ToString()].ToString())
                && string.IsNullOrWhiteSpace(drOut[TBW_E_BOM_MEISAI.SAGYOU.ToString()].ToString())
                && string.IsNullOrWhiteSpace(drOut[TBW_E_BOM_MEISAI.HINMEI.ToString()].ToString())
                && string.IsNullOrWhiteSpace(drOut[TBW_E_BOM_MEISAI.ZAISHITSU.ToString()].ToString())
                && string.IsNullOrWhiteSpace(drOut[TBW_E_BOM_MEISAI.SUNPOU.ToString()].ToString())
                && string.IsNullOrWhiteSpace(drOut[TBW_E_BOM_MEISAI.SOZAI.ToString()].ToString())
                && string.IsNullOrWhiteSpace(drOut[TBW_E_BOM_MEISAI.SIAGE.ToString()].ToString()))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// 使用中のリソースをすべてクリーンアップします。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // components is disposed only when disposing is true, that is, from an explicit
            // Dispose call rather than from finalization.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// 画面コントロールの生成・配置を行う。
        /// </summary>
        private void InitializeComponent()
        {
            FarPoint.Win.Spread.EnhancedScrollBarRenderer enhancedScrollBarRenderer1 = new FarPoint.Win.Spread.EnhancedScrollBarRenderer();
            this.Spr_Result = new DmsSpread();
            this.Spr_Result_Sheet1 = new FarPoint.Win.Spread.SheetView();
            this.Pnl_Screen = new System.Windows.Forms.TableLayoutPanel();
            this.Grp_Kousei = new System.Windows.Forms.GroupBox();
            this.Lbl_Line2 = new DmsLabel();
            this.Lbl_Line1 = new DmsLabel();
            this.Cmb_Shurui = new DmsComboBox();
            this.Cmb_Seihin = new DmsComboBox();
            this.Lbl_Shurui = new DmsLabel();
            this.Lbl_Seihin = new DmsLabel();
            this.Lbl_SakubanKobanNengetsu = new DmsLabel();
            this.Lbl_ShijisoNo = new DmsLabel();
            this.Txt_Nengetsu = new DmsTextBox();
            this.Txt_Koban = new DmsTextBox();
            this.Txt_Sakuban = new DmsTextBox();
            this.Txt_Shijisho = new DmsTextBox();
            this.Btn_ShijishoSearch = new DmsButton();
            FarPoint.Win.Spread.InputMap inputMapFocused = new FarPoint.Win.Spread.InputMap();
            FarPoint.Win.Spread.InputMap inputMapAncestor = new FarPoint.Win.Spread.InputMap();
            this.panel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Spr_Result)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.Spr_Result_Sheet1)).BeginInit();
            this.Pnl_Screen.SuspendLayout();
            this.Grp_Kousei.SuspendLayout();
            this.SuspendLayout();
            //
            // panel
            //
            this.panel.Controls.Add(this.Pnl_Screen);
            this.panel.Size = new System.Drawing.Size(811, 473);
            //
            // Spr_Result
            //
            this.Spr_Result.AccessibleDescription = "";
            this.Spr_Result.AllowUserZoom = false;
            this.Spr_Result.BackColor = System.Drawing.SystemColors.Control;
            this.Spr_Result.ColumnSplitBoxPolicy = FarPoint.Win.Spread.SplitBoxPolicy.Never;
            this.Spr_Result.DisplayControled = false;
            this.Spr_Result.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Spr_Result.Location = new System.Drawing.Point(3, 173);
            this.Spr_Result.Name = "Spr_Result";
            this.Spr_Result.NoSortColumnIndex = new int[0];
            this.Spr_Result.PerpetuationSerialId = null;
            this.Spr_Result.RowSplitBoxPolicy = FarPoint.Win.Spread.SplitBoxPolicy.Never;
            this.Spr_Result.Sheets.AddRange(new FarPoint.Win.Spread.SheetView[] {
            this.Spr_Result_Sheet1});
            this.Spr_Result.Size = new System.Drawing.Size(805, 297);
            this.Spr_Result.Skin = FarPoint.Win.Spread.DefaultSpreadSkins.Default;
            this.Spr_Result.NamedStyles.AddRange(new FarPoint.Win.Spread.NamedStyle[] {
            new FarPoint.Win.Spread.NamedStyle("ColumnHeaders", "ColumnHeaderEnhanced"),
            new FarPoint.Win.Spread.NamedStyle("RowHeaders", "RowHeaderEnhanced"),
            new FarPoint.Win.Spread.NamedStyle("CornerHeaders", "CornerEnhanced"),
            new FarPoint.Win.Spread.NamedStyle("Default", "DataAreaDefault")});
            this.Spr_Result.TabIndex = 2;
            this.Spr_Result.UseClipboardCopy = false;
            this.Spr_Result.UseFrozen = false;
            this.Spr_Result.UseOutputCsv = false;
            this.Spr_Result.UseOutputExcel = false;
            this.Spr_Result.UsePreviewKeyDown = false;
            this.Spr_Result.UseSort = false;
            this.Spr_Result.VerticalScrollBar.Buttons = new FarPoint.Win.Spread.FpScrollBarButtonCollection("BackwardLineButton,ThumbTrack,ForwardLineButton");
            this.Spr_Result.VerticalScrollBar.Name = "";
            this.Spr_Result.VerticalScrollBar.Renderer = enhancedScrollBarRenderer1;
            this.Spr_Result.VisualStyles = FarPoint.Win.VisualStyles.Off;
            this.Spr_Result.CellClick += new FarPoint.Win.Spread.CellClickEventHandler(this.Spr_Result_CellClick);
            this.Spr_Result.ButtonClicked += new FarPoint.Win.Spread.EditorNotifyEventHandler(this.Spr_Result_ButtonClicked);
            this.Spr_Result.Error += new FarPoint.Win.Spread.ErrorEventHandler(this.Spr_Result_Error);
            inputMapFocused.Put(new FarPoint.Win.Spread.Keystroke(System.Windows.Forms.Keys.Escape, System.Windows.Forms.Keys.None), FarPoint.Win.Spread.SpreadActions.None);
            this.Spr_Result.SetInputMap(FarPoint.Win.Spread.InputMapMode.WhenFocused, FarPoint.Win.Spread.OperationMode.Normal, inputMapFocused);
            inputMapAncestor.Put(new FarPoint.Win.Spread.Keystroke(System.Windows.Forms.Keys.Escape, System.Windows.Forms.Keys.None), FarPoint.Win.Spread.SpreadActions.None);
            this.Spr_Result.SetInputMap(FarPoint.Win.Spread.InputMapMode.WhenAncestorOfFocused, FarPoint.Win.Spread.OperationMode.Normal, inputMapAncestor);
            //
            // Spr_Result_Sheet1
            //
            this.Spr_Result_Sheet1.Reset();
            this.Spr_Result_Sheet1.SheetName = "Sheet1";
            this.Spr_Result_Sheet1.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.R1C1;
            this.Spr_Result_Sheet1.ColumnFooter.DefaultStyle.HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.General;
            this.Spr_Result_Sheet1.ColumnFooter.DefaultStyle.NoteIndicatorColor = System.Drawing.Color.Red;
            this.Spr_Result_Sheet1.ColumnFooter.DefaultStyle.Parent = "ColumnHeaderDefaultEnhanced";
            this.Spr_Result_Sheet1.ColumnFooter.DefaultStyle.VerticalAlignment = FarPoint.Win.Spread.CellVerticalAlignment.General;
            this.Spr_Result_Sheet1.ColumnFooterSheetCornerStyle.HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.General;
            this.Spr_Result_Sheet1.ColumnFooterSheetCornerStyle.NoteIndicatorColor = System.Drawing.Color.Red;
            this.Spr_Result_Sheet1.ColumnFooterSheetCornerStyle.Parent = "CornerFooterDefaultEnhanced";
            this.Spr_Result_Sheet1.ColumnFooterSheetCornerStyle.VerticalAlignment = FarPoint.Win.Spread.CellVerticalAlignment.General;
            this.Spr_Result_Sheet1.ColumnHeader.DefaultStyle.HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.General;
            this.Spr_Result_Sheet1.ColumnHeader.DefaultStyle.NoteIndicatorColor = System.Drawing.Color.Red;
            this.Spr_Result_Sheet1.ColumnHeader.DefaultStyle.Parent = "ColumnHeaderDefaultEnhanced";
            this.Spr_Result_Sheet1.ColumnHeader.DefaultStyle.VerticalAlignment = FarPoint.Win.Spread.CellVerticalAlignment.General;
            this.Spr_Result_Sheet1.Columns.Get(0).Width = 0F;
            this.Spr_Result_Sheet1.Columns.Get(1).Width = 0F;
            this.Spr_Result_Sheet1.Columns.Get(2).Width = 0F;
            this.Spr_Result_Sheet1.Columns.Get(3).Width = 0F;
            this.Spr_Result_Sheet1.Columns.Get(4).Width = 0F;
            this.Spr_Result_Sheet1.DataAutoCellTypes = false;
            this.Spr_Result_Sheet1.DataAutoSizeColumns = false;
            this.Spr_Result_Sheet1.DefaultStyle.HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.General;
            this.Spr_Result_Sheet1.DefaultStyle.NoteIndicatorColor = System.Drawing.Color.Red;
            this.Spr_Result_Sheet1.DefaultStyle.Parent = "DataAreaDefault";
            this.Spr_Result_Sheet1.DefaultStyle.VerticalAlignment = FarPoint.Win.Spread.CellVerticalAlignment.General;
            this.Spr_Result_Sheet1.FilterBar.DefaultStyle.HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.General;
            this.Spr_Result_Sheet1.FilterBar.DefaultStyle.NoteIndicatorColor = System.Drawing.Color.Red;
            this.Spr_Result_Sheet1.FilterBar.DefaultStyle.Parent = "FilterBarDefaultEnhanced";
            this.Spr_Result_Sheet1.FilterBar.DefaultStyle.VerticalAlignment = FarPoint.Win.Spread.CellVerticalAlignment.General;
            this.Spr_Result_Sheet1.RowHeader.Columns.Default.Resizable = false;
            this.Spr_Result_Sheet1.RowHeader.DefaultStyle.HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.General;
            this.Spr_Result_Sheet1.RowHeader.DefaultStyle.NoteIndicatorColor = System.Drawing.Color.Red;
            this.Spr_Result_Sheet1.RowHeader.DefaultStyle.Parent = "RowHeaderDefaultEnhanced";
            this.Spr_Result_Sheet1.RowHeader.DefaultStyle.VerticalAlignment = FarPoint.Win.Spread.CellVerticalAlignment.General;
            this.Spr_Result_Sheet1.SheetCornerStyle.HorizontalAlignment = FarPoint.Win.Spread.CellHorizontalAlignment.General;
            this.Spr_Result_Sheet1.SheetCornerStyle.NoteIndicatorColor = System.Drawing.Color.Red;
            this.Spr_Result_Sheet1.SheetCornerStyle.Parent = "CornerDefaultEnhanced";
            this.Spr_Result_Sheet1.SheetCornerStyle.VerticalAlignment = FarPoint.Win.Spread.CellVerticalAlignment.General;
            this.Spr_Result_Sheet1.ReferenceStyle = FarPoint.Win.Spread.Model.ReferenceStyle.A1;
            //
            // Pnl_Screen
            //
            this.Pnl_Screen.ColumnCount = 1;
            this.Pnl_Screen.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.Pnl_Screen.Controls.Add(this.Spr_Result, 0, 1);
            this.Pnl_Screen.Controls.Add(this.Grp_Kousei, 0, 0);
            this.Pnl_Screen.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Pnl_Screen.Location = new System.Drawing.Point(0, 0);
            this.Pnl_Screen.Name = "Pnl_Screen";
            this.Pnl_Screen.RowCount = 2;
            this.Pnl_Screen.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 170F));
            this.Pnl_Screen.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.Pnl_Screen.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
            this.Pnl_Screen.Size = new System.Drawing.Size(811, 473);
            this.Pnl_Screen.TabIndex = 5;
            //
            // Grp_Kousei
            //
            this.Grp_Kousei.Controls.Add(this.Lbl_Line2);
            this.Grp_Kousei.Controls.Add(this.Lbl_Line1);
            this.Grp_Kousei.Controls.Add(this.Cmb_Shurui);
            this.Grp_Kousei.Controls.Add(this.Cmb_Seihin);
            this.Grp_Kousei.Controls.Add(this.Lbl_Shurui);
            this.Grp_Kousei.Controls.Add(this.Lbl_Seihin);
            this.Grp_Kousei.Controls.Add(this.Lbl_SakubanKobanNengetsu);
            this.Grp_Kousei.Controls.Add(this.Lbl_ShijisoNo);
            this.Grp_Kousei.Controls.Add(this.Txt_Nengetsu);
            this.Grp_Kousei.Controls.Add(this.Txt_Koban);
            this.Grp_Kousei.Controls.Add(this.Txt_Sakuban);
            this.Grp_Kousei.Controls.Add(this.Txt_Shijisho);
            this.Grp_Kousei.Controls.Add(this.Btn_ShijishoSearch);
            this.Grp_Kousei.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Grp_Kousei.Location = new System.Drawing.Point(3, 3);
            this.Grp_Kousei.Name = "Grp_Kousei";
            this.Grp_Kousei.Size = new System.Drawing.Size(805, 164);
            this.Grp_Kousei.TabIndex = 0;
            this.Grp_Kousei.TabStop = false;
            //
            // Lbl_Line2
            //
            this.Lbl_Line2.Location = new System.Drawing.Point(295, 60);
            this.Lbl_Line2.Name = "Lbl_Line2";
            this.Lbl_Line2.Size = new System.Drawing.Size(21, 25);
            this.Lbl_Line2.TabIndex = 9;
            this.Lbl_Line2.Text = "－";
            this.Lbl_Line2.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            //
            // Lbl_Line1
            //
            this.Lbl_Line1.Location = new System.Drawing.Point(195, 60);
            this.Lbl_Line1.Name = "Lbl_Line1";
            this.Lbl_Line1.Size = new System.Drawing.Size(21, 25);
            this.Lbl_Line1.TabIndex = 8;
            this.Lbl_Line1.Text = "－";
            this.Lbl_Line1.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            //
            // Cmb_Shurui
            //
            this.Cmb_Shurui.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Cmb_Shurui.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.Cmb_Shurui.FormattingEnabled = true;
            this.Cmb_Shurui.Location = new System.Drawing.Point(120, 125);
            this.Cmb_Shurui.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            this.Cmb_Shurui.Name = "Cmb_Shurui";
            this.Cmb_Shurui.Size = new System.Drawing.Size(200, 26);
            this.Cmb_Shurui.TabIndex = 6;
            //
            // Cmb_Seihin
            //
            this.Cmb_Seihin.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.Cmb_Seihin.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.Cmb_Seihin.FormattingEnabled = true;
            this.Cmb_Seihin.Location = new System.Drawing.Point(120, 90);
            this.Cmb_Seihin.Margin = new System.Windows.Forms.Padding(3, 1, 3, 1);
            this.Cmb_Seihin.Name = "Cmb_Seihin";
            this.Cmb_Seihin.Size = new System.Drawing.Size(200, 26);
            this.Cmb_Seihin.TabIndex = 5;
            //
            // Lbl_Shurui
            //
            this.Lbl_Shurui.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Lbl_Shurui.AutoSize = true;
            this.Lbl_Shurui.LabelTypeId = LabelId.LABEL_137;
            this.Lbl_Shurui.Location = new System.Drawing.Point(10, 130);
            this.Lbl_Shurui.Name = "Lbl_Shurui";
            this.Lbl_Shurui.Size = new System.Drawing.Size(0, 18);
            this.Lbl_Shurui.TabIndex = 5;
            //
            // Lbl_Seihin
            //
            this.Lbl_Seihin.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Lbl_Seihin.AutoSize = true;
            this.Lbl_Seihin.LabelTypeId = LabelId.LABEL_455;
            this.Lbl_Seihin.Location = new System.Drawing.Point(10, 95);
            this.Lbl_Seihin.Name = "Lbl_Seihin";
            this.Lbl_Seihin.Size = new System.Drawing.Size(0, 18);
            this.Lbl_Seihin.TabIndex = 4;
            //
            // Lbl_SakubanKobanNengetsu
            //
            this.Lbl_SakubanKobanNengetsu.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Lbl_SakubanKobanNengetsu.AutoSize = true;
            this.Lbl_SakubanKobanNengetsu.LabelTypeId = LabelId.LABEL_456;
            this.Lbl_SakubanKobanNengetsu.Location = new System.Drawing.Point(10, 60);
            this.Lbl_SakubanKobanNengetsu.Name = "Lbl_SakubanKobanNengetsu";
            this.Lbl_SakubanKobanNengetsu.Size = new System.Drawing.Size(0, 18);
            this.Lbl_SakubanKobanNengetsu.TabIndex = 3;
            //
            // Lbl_ShijisoNo
            //
            this.Lbl_ShijisoNo.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Lbl_ShijisoNo.AutoSize = true;
            this.Lbl_ShijisoNo.LabelTypeId = LabelId.LABEL_551;
            this.Lbl_ShijisoNo.Location = new System.Drawing.Point(10, 25);
            this.Lbl_ShijisoNo.Name = "Lbl_ShijisoNo";
            this.Lbl_ShijisoNo.Size = new System.Drawing.Size(0, 18);
            this.Lbl_ShijisoNo.TabIndex = 2;
            //
            // Txt_Nengetsu
            //
            this.Txt_Nengetsu.AllowFullWithCharacter = false;
            this.Txt_Nengetsu.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Txt_Nengetsu.Location = new System.Drawing.Point(320, 60);
            this.Txt_Nengetsu.Name = "Txt_Nengetsu";
            this.Txt_Nengetsu.Size = new System.Drawing.Size(69, 25);
            this.Txt_Nengetsu.TabIndex = 3;
            this.Txt_Nengetsu.WordWrap = false;
            //
            // Txt_Koban
            //
            this.Txt_Koban.AllowFullWithCharacter = false;
            this.Txt_Koban.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Txt_Koban.Location = new System.Drawing.Point(220, 60);
            this.Txt_Koban.Name = "Txt_Koban";
            this.Txt_Koban.Size = new System.Drawing.Size(69, 25);
            this.Txt_Koban.TabIndex = 2;
            this.Txt_Koban.WordWrap = false;
            //
            // Txt_Sakuban
            //
            this.Txt_Sakuban.AllowFullWithCharacter = false;
            this.Txt_Sakuban.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Txt_Sakuban.Location = new System.Drawing.Point(120, 60);
            this.Txt_Sakuban.Name = "Txt_Sakuban";
            this.Txt_Sakuban.Size = new System.Drawing.Size(69, 25);
            this.Txt_Sakuban.TabIndex = 1;
            this.Txt_Sakuban.WordWrap = false;
            this.Txt_Sakuban.Leave += new System.EventHandler(this.Txt_Sakuban_Leave);
            //
            // Txt_Shijisho
            //
            this.Txt_Shijisho.AllowFullWithCharacter = false;
            this.Txt_Shijisho.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.Txt_Shijisho.Location = new System.Drawing.Point(120, 25);
            this.Txt_Shijisho.Name = "Txt_Shijisho";
            this.Txt_Shijisho.Size = new System.Drawing.Size(150, 25);
            this.Txt_Shijisho.TabIndex = 0;
            this.Txt_Shijisho.WordWrap = false;
            this.Txt_Shijisho.Leave += new System.EventHandler(this.Txt_Shijisho_Leave);
            //
            // Btn_ShijishoSearch
            //
            this.Btn_ShijishoSearch.AutoSize = true;
            this.Btn_ShijishoSearch.LabelTypeId = LabelId.LABEL_297;
            this.Btn_ShijishoSearch.Location = new System.Drawing.Point(699, 118);
            this.Btn_ShijishoSearch.Name = "Btn_ShijishoSearch";
            this.Btn_ShijishoSearch.Size = new System.Drawing.Size(100, 30);
            this.Btn_ShijishoSearch.TabIndex = 7;
            this.Btn_ShijishoSearch.Click += new System.EventHandler(this.Btn_ShijishoSearch_Click);
            //
            // GP0001_Dialog
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 18F);
            this.ClientSize = new System.Drawing.Size(811, 498);
            this.GamenId = DmsCommonConstValue.FormId.GP0001;
            this.Name = "GP0001_Dialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Load += new System.EventHandler(this.GP0001_Dialog_Load);
            this.panel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.Spr_Result)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.Spr_Result_Sheet1)).EndInit();
            this.Pnl_Screen.ResumeLayout(false);
            this.Grp_Kousei.ResumeLayout(false);
            this.Grp_Kousei.PerformLayout();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// The designer-created controls follow; InitializeComponent places them in Pnl_Screen and
        /// Grp_Kousei and wires the Load, Leave, Click and grid events to the handlers above.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// The grid's input maps bind Escape to no action in normal operation mode, both when the
        /// grid has focus and when it is an ancestor of the focused control.
        /// </summary>
        private DmsSpread Spr_Result;
        /// <summary>
        /// The only sheet added to Spr_Result in InitializeComponent.
        /// </summary>
        private FarPoint.Win.Spread.SheetView Spr_Result_Sheet1;
        private System.Windows.Forms.TableLayoutPanel Pnl_Screen;
        private System.Windows.Forms.GroupBox Grp_Kousei;
        private DmsButton Btn_ShijishoSearch;
        /// <summary>
        /// Txt_Shijisho and Txt_Sakuban raise the upper-casing Leave handlers; their text is posted
        /// as the Shijisho and Sakuban search parameters.
        /// </summary>
        private DmsTextBox Txt_Shijisho;
        private DmsLabel Lbl_ShijisoNo;
        private DmsLabel Lbl_Shurui;
        private DmsLabel Lbl_Seihin;
        private DmsLabel Lbl_SakubanKobanNengetsu;
        private DmsTextBox Txt_Sakuban;
        private DmsTextBox Txt_Nengetsu;
        private DmsTextBox Txt_Koban;
        /// <summary>
        /// Both combos are drop-down lists, so their Text is either an item loaded on Load or
        /// empty.
        /// </summary>
        private DmsComboBox Cmb_Shurui;
        private DmsComboBox Cmb_Seihin;
        private DmsLabel Lbl_Line2;
        private DmsLabel Lbl_Line1;
    }
}
