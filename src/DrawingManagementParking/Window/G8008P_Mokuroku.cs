/*
 * Code-behind for a drawing-catalogue form that loads one record's catalogue data from a web API
 * and numbers a new record. The form is constructed with a record id, which may be blank. Load
 * then asks the server for the catalogue's info, revision, header and detail tables, its
 * attributes, and a writable flag, all in one call. It uses these to build the two grids, set up
 * the single-file attachment control and fill the screen. Editing an instruction-number cell looks
 * that instruction up and fills its grid row, and clicking a reference cell opens the drawing
 * viewer. The numbering button sends the screen's attribute values to the numbering API. It then
 * adopts the returned record id and revision, stamps the creator into header row 0, and unlocks
 * attachments.
 */
using DrawingManagement.Form;
using DrawingManagementCommon;
using DrawingManagementCommon.Const;
using DrawingManagementCommon.Data;
using DrawingManagementCommon.Error;
using DrawingManagementCommon.FormControl;
using DrawingManagementCommon.Lang;
using DrawingManagementCommon.Saiban;
using DrawingManagementCommon.Trans;
using DrawingManagementCommon.Zokusei;
using DrawingManagementParking;
using DrawingManagementParking.Common;
using DrawingManagementParking.Const;
using FarPoint.Win.Spread;
using FarPoint.Win.Spread.CellType;
using Newtonsoft.Json;
using Stec.Common.Utility;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Net.Http;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace DrawingManagementParking.Window
{
    public partial class G8008P_Mokuroku : DmsBaseForm
    {
        /// <summary>
        /// Extensions that the attachment control accepts: Excel .xls/.xlsx and PDF, handed to it
        /// as an array in G8008P_Mokuroku_Load.
        /// </summary>
        public const string XLS = ".xls";
        public const string XLSX = ".xlsx";
        public const string PDF = ".pdf";
        public const string TEMPORARY_FILE_NAME = "RP0009_ADDED_";
        /// <summary>
        /// File-dialog filter in the Windows Forms "description|pattern" pair format, one pair for
        /// Excel books and one for PDF files; passed to the attachment control's filterDialog
        /// during load.
        /// </summary>
        public const string XLS_XLSX_PDF = "Excelブック(*.xls;*.xlsx)|*.xls;*.xlsx|PDFファイル(*.pdf*)|*.pdf";

        /// <summary>
        /// Record the form works on; blank for a catalogue that has not been numbered yet, and
        /// replaced by the server-issued id after a successful numbering.
        /// </summary>
        private string receiveRecordId;
        /// <summary>
        /// Revision number; it is first read from the server in setCustomControls and later
        /// overwritten with the KAITEI_NO returned by numbering.
        /// </summary>
        private string receiveKaiteiNo;
        private string mainFileId;
        private string pathOut;

        /// <summary>
        /// These tables are all deserialized from the INITIALIZE_CUSTOM_CONTROLS response;
        /// revision, header and detail are rebuilt by the *ColomsSet methods when the server sends
        /// none or an empty one, so later code can index their columns.
        /// </summary>
        protected DataTable MokurokuInfo = null;
        protected DataTable MokurokuKaitei = null;
        protected DataTable MokurokuHeader = null;
        protected DataTable MokurokuMeisai = null;
        protected DataTable UploadFileList = null;
        protected DataTable RecordInfo = null;
        /// <summary>
        /// Compared with "1" in the load handler: "1" makes the attachment control read-only, any
        /// other value leaves editability to whether a record id exists.
        /// </summary>
        protected string WritableFlg;

        /// <summary>
        /// Group id and item id that together identify the attribute holding the management number;
        /// the numbering handler uses them to pick the value shown in Lbl_MokurokuNo.
        /// </summary>
        protected string ZokuseiGroupIdCommon = null;
        protected string ZokuseiKomokuIdKanriNo = null;

        protected List<ZokuseiKomoku> ZumenMokurokuZokuseiKomoku;
        /// <summary>
        /// Attribute values sent as ZOKUSEI_VALUE_LIST in the numbering request; first loaded from
        /// the server and then updated from the screen before posting.
        /// </summary>
        protected List<DmsSaibanItem.ZokuseiValue> SaibanZokuseiList;
        protected Dictionary<string, ZokuseiKomoku> zokuseiKomokuList = null;

        protected ContextMenuStrip context_sijisyo;
        protected ContextMenuStrip context_kaitei;

        private System.ComponentModel.IContainer components = null;
        private TableLayoutPanel tableLayoutPanel1;
        private TableLayoutPanel tableLayoutPanel2;
        private DmsLabel Lbl_ShijisyoList;
        private DmsSpread Spr_ShijisyoList;
        private SheetView Spr_ShijisyoList_Sheet1;
        private TableLayoutPanel tableLayoutPanel3;
        private DmsTextBox Txt_Tokki;
        private DmsLabel Lbl_Tokki;
        private TableLayoutPanel tableLayoutPanel4;
        private DmsLabel Lbl_MokurokuNo;
        private DmsLabel Lbl_KaiteiNo;
        private TableLayoutPanel tableLayoutPanel5;
        private DmsTextBox Txt_SinsaYmd;
        private DmsTextBox Txt_SinsaUser;
        private DmsTextBox Txt_KenzuYmd;
        private DmsTextBox Txt_KenzuUser;
        private DmsTextBox Txt_Sakuban;
        private DmsTextBox Txt_SakuseiYmd;
        private DmsTextBox Txt_SakuseiUser;
        private DmsLabel Lbl_KanriBangou;
        private DmsLabel Lbl_Sakuban;
        private DmsLabel Lbl_BukkenNm;
        private DmsLabel Lbl_Katashiki;
        private DmsLabel Lbl_Zyuketusyo;
        private DmsLabel Lbl_Sakusei;
        private DmsLabel Lbl_Kenzu;
        private DmsLabel Lbl_Shonin;
        private DmsLabel Lbl_Shinsa;
        private DmsTextBox Txt_KanriBangou;
        private DmsTextBox Txt_ShoninUser;
        private DmsTextBox Txt_ShoninYmd;
        private DmsTextBox Txt_Katashiki;
        private DmsTextBox Txt_BukkenNm;
        private DmsButton Btn_SearchSijisho;
        private TableLayoutPanel tableLayoutPanel6;
        private DmsSpread Spr_Kaitei;
        private SheetView Spr_Kaitei_Sheet1;
        private TableLayoutPanel Pnl_Mokuji;
        private DmsLabel Lbl_Mokuji;
        private DmsLabel Lbl_Koban;
        private DmsLabel Lbl_KanriNo;
        private DmsLabel Lbl_Koban01;
        private DmsLabel Lbl_Koban02;
        private DmsLabel Lbl_Koban03;
        private DmsLabel Lbl_Koban04;
        private DmsLabel Lbl_Koban05;
        private DmsLabel Lbl_Koban06;
        private DmsLabel Lbl_Koban07;
        private DmsLabel Lbl_Koumoku01;
        private DmsLabel Lbl_Koumoku02;
        private DmsLabel Lbl_Koumoku04;
        private DmsLabel Lbl_Koumoku03;
        private DmsLabel Lbl_Koumoku05;
        private DmsLabel Lbl_Koumoku06;
        private DmsLabel Lbl_Koumoku07;
        private DmsLabel Lbl_Koban08;
        private DmsLabel Lbl_Koumoku08;
        private DmsLabel Lbl_Koban09;
        private DmsLabel Lbl_Koumoku09;
        private DmsLabel Lbl_Koumoku;
        private DmsLabel Lbl_Koumoku10;
        private DmsTextBox Txt_KenchikuKanriNo;
        private DmsTextBox Txt_KenchikuBiko;
        private DmsLabel Lbl_Koban10;
        private DmsTextBox Txt_ManualKanriNo;
        private DmsTextBox Txt_DenkiKanriNo;
        private DmsTextBox Txt_KikaiBiko;
        private DmsTextBox Txt_KikaiKanriNo;
        private DmsTextBox Txt_SekoKanriNo;
        private DmsTextBox Txt_SekoBiko;
        private DmsTextBox Txt_JuketuBiko;
        private DmsTextBox Txt_DenkiBiko;
        private DmsLabel Lbl_Biko;
        private DmsButton Btn_Saiban;
        private FlowLayoutPanel flowLayoutPanel1;
        private TableLayoutPanel tableLayoutPanel10;
        private DmsTextBox Txt_KaishuNm;
        private DmsTextBox Txt_KojiNm;
        private DmsLabel Lbl_KojiYmd;
        private DmsLabel Lbl_KojiNm;
        private DmsLabel Lbl_KaishuNm;
        private DmsLabel Lbl_KaishuYmd;
        private TableLayoutPanel tableLayoutPanel9;
        private DmsButton Btn_Save;
        private DmsButton Btn_CheckIn;
        private DmsButton Btn_Preview;
        private DmsDate Date_KojiYmd;
        private DmsDate Date_KaishuYmd;
        private DmsLabel Lbl_KaiteiInfo;
        private UcUploadAddedFiles ucUploadAddedFiles;
        private TableLayoutPanel tableLayoutPanel7;
        private TableLayoutPanel tableLayoutPanel11;
        private DmsLabel Lbl_SijisyoMemo;
        private DmsLabel Lbl_JyuketuMemo;
        private DmsLabel Lbl_SekoKanriName;
        private DmsLabel Lbl_Name;
        private DmsLabel Lbl_KikaiKanriName;
        private DmsLabel Lbl_DenkiKanriName;
        private DmsLabel Lbl_KenchikuKanriName;
        private DmsLabel Lbl_ManualKanriName;

        /// <summary>
        /// Exposes the current record id, so callers see the new id once numbering has succeeded.
        /// </summary>
        public string PARAM_ID { get { return receiveRecordId; } }

        /// <summary>
        /// Grid column settings, one row per column with seven values: label id, bound column name,
        /// width, which grid, a type code, a header label id, and a final flag. Rows whose fourth
        /// value is "0" name COLUMNS_KAITEI columns and rows with "1" name COLUMNS_SIJISYO columns.
        /// The file-list row binds no column name and carries its label id again in the sixth slot.
        /// </summary>
        string[,] listConfAry = new string[,]
        {
                { ((int)LabelId.LBL_1277).ToString(),  COLUMNS_KAITEI.DELTA_NO.ToString(),                 "50",   "0", "3",  "",                                        "0" },  // 変更No
                { ((int)LabelId.LBL_1288).ToString(),  COLUMNS_KAITEI.TEISEI_DATE.ToString(),              "150",  "0", "2",  "",                                        "0" },  // 訂正日
                { ((int)LabelId.LBL_1304).ToString(),  COLUMNS_KAITEI.TEISEI_RIYU.ToString(),              "600",  "0", "1",  "",                                        "0" },  // 訂正理由
                { ((int)LabelId.LBL_1289).ToString(),  COLUMNS_KAITEI.TEISEI_NAME.ToString(),              "150",  "0", "1",  "",                                        "0" },  // 訂正者

                { ((int)LabelId.LBL_1254).ToString(),  COLUMNS_SIJISYO.SHIJISHO_KANRI_NO.ToString(),       "120",  "1", "1",  "",                                        "0" },  // 指示書管理Ｎｏ
                { ((int)LabelId.LBL_3209).ToString(),  "",                                                 "40",   "1", "8",  ((int)LabelId.LBL_3209).ToString(),        "1" },  // ファイル一覧
                {((int)LabelId.LBL_1125).ToString(), COLUMNS_SIJISYO.HAKKO_DATE.ToString(), "100",  "1", "2",  "",                                        "1" },  // 発行日
                {((int)LabelId.LBL_1482).ToString(), COLUMNS_SIJISYO.HAKKO_RIYU.ToString(), "350",  "1", "1",  "",                                        "1" },  // 発行理由
                { ((int)LabelId.LBL_1126).ToString(),  COLUMNS_SIJISYO.ASSY_NAME.ToString(),               "150",  "1", "1",  "",                                        "1" },  // 装置名称
                { ((int)LabelId.LBL_1318).ToString(),  COLUMNS_SIJISYO.BAD_CODE.ToString(),                "150",  "1", "1",  "",                                        "1" },  // 不具合記事コード
                { ((int)LabelId.LBL_1481).ToString(),  COLUMNS_SIJISYO.HAKKO_NAME.ToString(),              "150",  "1", "1",  "",                                        "1" },  // 発行者名
        };

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public G8008P_Mokuroku(string recordId)
        {
            // Must run before DispForm, because the attachment control is created inside
            // InitializeComponent.
            InitializeComponent();
            this.receiveRecordId = recordId;

            // Gives the attachment control a reference to this form before any record id or
            // editability is set on it in the load handler.
            ucUploadAddedFiles.DispForm(this);
            // The Shown handler is attached only at run time, so the designer never runs the
            // re-parenting call.
            if (!DesignMode)
            {
                this.Shown += G8008P_Mokuroku_Shown;
            }
        }

        /// <summary>
        /// G8008P_Mokuroku_Shown
        /// </summary>
        private void G8008P_Mokuroku_Shown(object sender, EventArgs e)
        {
            try
            {
                // Re-parents the form under the main window once it is visible; any failure is
                // shown to the user instead of closing the form.
                CommonAction.SetParentToMain(this, false);
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        /// 画面初期化
        /// </summary>
        private async void G8008P_Mokuroku_Load(object sender, EventArgs e)
        {
            // The only await is in the catch block, so the whole setup runs synchronously on the
            // UI thread, and a failure is reported through DmsSendException rather than a message
            // box.
            try
            {
                // setCustomControls must come first, because it fills the tables, WritableFlg and
                // the record id state that the grid, menu and control setup and the editability
                // check below depend on.
                if (!DesignMode)
                {
                    /* 画面コントロールの初期化等 */
                    // カスタムコントロールの初期化
                    setCustomControls();

                    // 改訂一覧初期化
                    initSpread(LIST_TYPE.KAITEI);

                    // 関連指示書の一覧初期化
                    initSpread(LIST_TYPE.SHIJISYO);

                    // 右クリックメニュー初期化
                    initContextMenu();

                    // 画面コントロール初期化
                    initControl();

                    // The read-only case wins even for an existing record; when not read-only, a
                    // blank record id (a not-yet-numbered catalogue) leaves the control's
                    // editability as it was, and the numbering handler unlocks it later.
                    if (WritableFlg == "1")
                    {
                        // 読取専用の場合、ファイル画像添付コントロールを編集不可に
                        ucUploadAddedFiles.DispEditable(false);
                    }
                    else
                    {
                        if (!string.IsNullOrWhiteSpace(this.receiveRecordId))
                        {
                            // レコードIDがある場合は画像添付編集可
                            ucUploadAddedFiles.DispEditable(true);
                        }
                    }

                    // ファイル画像添付コントロールへレコードを設定
                    ucUploadAddedFiles.DispRecordId(this.receiveRecordId);

                    // ファイル画像添付コントロールへ添付可能数を設定
                    ucUploadAddedFiles.isMulti(false);

                    // ファイル画像添付コントロールへ添付可能ファイルを設定
                    string[] filter = { G8008P_Mokuroku.XLS, G8008P_Mokuroku.XLSX, G8008P_Mokuroku.PDF };
                    // Restricts attachments to the three extensions; isMulti(false) above limits
                    // the control to a single file.
                    ucUploadAddedFiles.filter(filter);

                    // ファイル画像添付コントロールへファイル選択ダイアログのタイトルを設定
                    ucUploadAddedFiles.filterDialog(G8008P_Mokuroku.XLS_XLSX_PDF);

                    // データからコントロールを設定
                    setData();

                    // Focus starts on the management-number box once all data is on screen.
                    ActiveControl = Txt_KanriBangou;
                }
            }
            catch (Exception ex)
            {
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, this.Name);
            }
        }

        /// <summary>
        /// 採番前のカスタムコントロールの設定
        /// </summary>
        private void setCustomControls()
        {
            // Local because it is only needed to build the attribute mapping at the end of this
            // method.
            DataTable zokuseiKoumokuList = null;

            using (DmsWebRequest req = new DmsWebRequest(this))
            {
                req.ProcId = ProcDefine.INITIALIZE_CUSTOM_CONTROLS;
                req.WebAPI = WebAPIDefine.API_G8008;
                req.SetParams(JSON_REQ.RecordId.ToString(), this.receiveRecordId);
                // DoPostAsync is started and then blocked on through task.Result, so the UI thread
                // waits here for the server before the rest of the load continues.
                Task<Boolean> task = req.DoPostAsync(true);

                if (task.Result)
                {
                    // A blank message id means success; otherwise the server's message is shown
                    // and every field keeps its previous value, which on first load means null.
                    if (string.IsNullOrWhiteSpace(req.ResMessageId))
                    {
                        this.MokurokuInfo = req.DeserializeObject<DataTable>(JSON_RES.MokurokuInfo.ToString());
                        this.MokurokuKaitei = req.DeserializeObject<DataTable>(JSON_RES.KaiteiInfo.ToString());
                        this.MokurokuHeader = req.DeserializeObject<DataTable>(JSON_RES.MokurokuHeader.ToString());
                        this.MokurokuMeisai = req.DeserializeObject<DataTable>(JSON_RES.MokurokuMeisai.ToString());
                        this.ZumenMokurokuZokuseiKomoku = req.DeserializeObject<List<ZokuseiKomoku>>(JSON_RES.ZumenMokurokuZokuseiKomoku.ToString());
                        zokuseiKoumokuList = req.DeserializeObject<DataTable>(JSON_RES.ZokuseiKoumokuList.ToString());
                        this.SaibanZokuseiList = req.DeserializeObject<List<DmsSaibanItem.ZokuseiValue>>(JSON_RES.SaibanZokuseiList.ToString());
                        this.RecordInfo = req.DeserializeObject<DataTable>(JSON_RES.RecordInfo.ToString());
                        this.ZokuseiGroupIdCommon = req.DeserializeObject<String>(JSON_RES.ZokuseiGroupIdCommon.ToString());
                        this.ZokuseiKomokuIdKanriNo = req.DeserializeObject<String>(JSON_RES.ZokuseiKomokuIdKanriNo.ToString());
                        this.receiveKaiteiNo = req.DeserializeObject<String>(JSON_RES.KaiteiNo.ToString());
                        this.mainFileId = req.DeserializeObject<String>(JSON_RES.MainFileId.ToString());
                        // WritableFlg comes from this same response, so a failed request leaves it
                        // null and the load handler treats the form as not read-only.
                        WritableFlg = req.DeserializeObject<string>(JSON_RES.WritableFlg.ToString());
                    }
                    else
                    {
                        DMSMessageBox.ShowMessage(req.ResMessageId, req.ResMessageArgs);
                    }
                }
            }
            // 採番元になるデータがない場合、Table再度作成
            if (this.MokurokuKaitei == null || this.MokurokuKaitei.Rows.Count == 0)
            {
                MokurokuKaiteiColomsSet();
            }

            // 目録ヘッダー情報がない場合、Table再度作成
            if (this.MokurokuHeader == null || this.MokurokuHeader.Rows.Count == 0)
            {
                MokurokuHeaderColomsSet();
            }

            // 目録明細情報がない場合、Table再度作成
            if (this.MokurokuMeisai == null || this.MokurokuMeisai.Rows.Count == 0)
            {
                MokurokuMeisaiColomsSet();
            }

            // The attribute mapping is built only when both the drawing-catalogue attribute list
            // and the attribute item table arrived with at least one entry.
            if (ZumenMokurokuZokuseiKomoku != null && ZumenMokurokuZokuseiKomoku.Count > 0 && zokuseiKoumokuList != null && zokuseiKoumokuList.Rows.Count > 0)
            {
                ZokuseiMap(zokuseiKoumokuList);
            }
        }

        /// <summary>
        /// 指示書一覧 セルバリュー変更イベント
        /// </summary>
        private async void Spr_ShijisyoList_Change(object sender, ChangeEventArgs e)
        {
            try
            {
                // Only edits to the instruction-number column trigger a lookup; other columns are
                // ignored.
                if (e.Column == (int)COLUMNS_SIJISYO.SHIJISHO_KANRI_NO)
                {
                    SheetView wkSheet = Spr_ShijisyoList.ActiveSheet;
                    string value = wkSheet.Cells[e.Row, e.Column].Text;

                    // A non-blank number is looked up by SET_SHIJISHO_INFO with an empty Sakuban;
                    // a cleared cell empties the row through SetRowMeisaiData(null, row).
                    if (!string.IsNullOrWhiteSpace(value))
                    {
                        using (DmsWebRequest req = new DmsWebRequest(this))
                        {
                            req.ProcId = ProcDefine.SET_SHIJISHO_INFO;
                            req.WebAPI = WebAPIDefine.API_G8008;
                            req.SetParams(JSON_REQ.Sakuban.ToString(), "");
                            req.SetParams(JSON_REQ.ShijishoNo.ToString(), value);
                            Task<Boolean> res = req.DoPostAsync(true);

                            // If the post itself reports failure the row is left untouched; a
                            // server message clears the row the same way as a blank entry, so an
                            // unknown number never keeps stale details.
                            if (res.Result)
                            {
                                if (string.IsNullOrWhiteSpace(req.ResMessageId))
                                {
                                    DataTable SearchTable = req.DeserializeObject<DataTable>(JSON_RES.MokurokuMeisai.ToString());

                                    // For example, typing a number into row 2 sends that number
                                    // and writes the returned detail table into row 2 only.
                                    SetRowMeisaiData(SearchTable, e.Row);
                                }
                                else
                                {
                                    SetRowMeisaiData(null, e.Row);
                                }
                            }
                        }
                    }
                    else
                    {
                        SetRowMeisaiData(null, e.Row);
                    }
                }
            }
            catch (Exception ex)
            {
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, this.Name);
            }
        }

        /// <summary>
        /// 指示書参照クリック 製図ビュワー画面表示
        /// </summary>
        private async void Spr_ShijisyoList_CellClick(object sender, CellClickEventArgs e)
        {
            try
            {
                // Only clicks on the reference column's data cells open the viewer; header clicks
                // are skipped.
                if (e.Column == (int)COLUMNS_SIJISYO.SHIJISHO_SANSHO)
                {
                    if (!e.ColumnHeader)
                    {
                        // 製図ビューワー画面処理
                        DrawingManagementCommon.Files.DmsRecordFile pdffile = new DrawingManagementCommon.Files.DmsRecordFile();
                        DrawingManagementCommon.Files.DmsRecordFile[] pdffiles = new DrawingManagementCommon.Files.DmsRecordFile[1];

                        SheetView wkSheet = Spr_ShijisyoList.ActiveSheet;
                        // The grid row index is used directly as an index into the bound DataTable
                        // to read that row's record id and revision.
                        DataRow selectionRow = ((DataTable)wkSheet.DataSource).Rows[e.Row];

                        // 製図ビュアー表示の情報を取得
                        string RecordId = ConvertUtility.ToString(selectionRow[COLUMNS_SIJISYO.SHIJISHO_RECORD_ID.ToString()], "");
                        string KaiteiNo = ConvertUtility.ToString(selectionRow[COLUMNS_SIJISYO.SHIJISHO_KAITEI_NO.ToString()], "");

                        if (!string.IsNullOrWhiteSpace(RecordId))
                        {
                            // Both values must be present; a revision that is not a number makes
                            // Int32.Parse throw, and that exception is shown by the catch block.
                            if (!string.IsNullOrWhiteSpace(KaiteiNo))
                            {
                                // Yields so the click event finishes before the viewer window is
                                // opened.
                                await Task.Yield();

                                CommonAction.OpenZumenViewer(this, RecordId, Int32.Parse(KaiteiNo));
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        /// 目次 ペイントイベント
        /// </summary>
        private void Pnl_Mokuji_CellPaint(object sender, TableLayoutCellPaintEventArgs e)
        {
            try
            {
                // Shades every cell in the first row of the table-of-contents panel grey, giving
                // it a header band.
                if (e.Row == 0)
                {
                    e.Graphics.FillRectangle(Brushes.LightGray, e.CellBounds);
                }
            }
            catch (Exception ex)
            {
                ShowException(ex);
            }
        }

        /// <summary>
        /// 採番
        /// </summary>
        private async void Btn_Saiban_Click(object sender, EventArgs e)
        {
            try
            {
                // Clears the error highlighting on the eight inputs that checkMustInput checks, so
                // only problems from this attempt stay marked.
                Txt_Katashiki.ResetErrorColor();
                Txt_Sakuban.ResetErrorColor();
                Txt_KanriBangou.ResetErrorColor();
                Txt_KojiNm.ResetErrorColor();
                Date_KojiYmd.ResetErrorColor();
                Txt_KaishuNm.ResetErrorColor();
                Date_KaishuYmd.ResetErrorColor();
                Txt_BukkenNm.ResetErrorColor();

                checkMustInput();

                using (DmsWebRequest req = new DmsWebRequest(this))
                {
                    List<DmsSaibanItem> recordList = new List<DmsSaibanItem>();
                    DmsSaibanItem record = new DmsSaibanItem();
                    List<DmsSaibanItem.ZokuseiValue> zokuseiValList = new List<DmsSaibanItem.ZokuseiValue>();
                    DmsSaibanItem.ZokuseiValue zokuseiVal = new DmsSaibanItem.ZokuseiValue();

                    // A single new record with no id, revision "0" and OI_NO "0" is sent, asking
                    // the server to issue a fresh id and number.
                    record.RECORD_ID = "";
                    record.KAITEI_NO = "0";
                    record.FILE_ID = "";
                    record.OI_NO = "0";

                    // 画面の情報を属性にセット
                    this.setZokuseiData();

                    // 画面の情報を再採番時のパラメータにセット
                    this.setSaibanData();

                    record.ZOKUSEI_VALUE_LIST = SaibanZokuseiList;

                    recordList.Add(record);

                    // Posted to the shared numbering API with the list under the "RecordList" key,
                    // without a ProcId.
                    req.WebAPI = WebAPIDefine.API_SAIBAN;
                    req.SetParams("RecordList", recordList);
                    Task<Boolean> res = req.DoPostAsync(true);

                    if (res.Result)
                    {
                        if (string.IsNullOrWhiteSpace(req.ResMessageId))
                        {
                            // The response list is read at index 0, matching the single record
                            // sent.
                            recordList = req.DeserializeObject<List<DmsSaibanItem>>(JSON_RES.RecordList.ToString());
                            record = new DmsSaibanItem();
                            record = recordList[0];
                            zokuseiValList = new List<DmsSaibanItem.ZokuseiValue>();
                            zokuseiValList = record.ZOKUSEI_VALUE_LIST;

                            // From here on the form works on the issued record, and PARAM_ID
                            // returns the new id.
                            receiveRecordId = record.RECORD_ID;
                            receiveKaiteiNo = record.KAITEI_NO;

                            ucUploadAddedFiles.DispRecordId(record.RECORD_ID);

                            // Revision display starts at Δ0, matching the KAITEI_NO "0" sent in
                            // the request.
                            Lbl_KaiteiNo.Text = "Δ0";
                            foreach (var item in zokuseiValList)
                            {
                                // The first attribute whose group and item ids match the stored
                                // pair supplies the catalogue number; if none match, the label
                                // keeps its previous text.
                                if (item.ZOKUSEI_GROUP_ID == this.ZokuseiGroupIdCommon &&
                                    item.ZOKUSEI_KOMOKU_ID == this.ZokuseiKomokuIdKanriNo)
                                {
                                    Lbl_MokurokuNo.Text = item.ZOKUSEI_VALUE;
                                    break;
                                }
                            }

                            // Header row 0 must exist here. The user id and the full timestamp
                            // ("yyyy/MM/dd HH:mm:ss") are stored in the table, and the chained
                            // assignments also put the user name and the date-only form
                            // ("yyyy/MM/dd") into the text boxes.
                            MokurokuHeader.Rows[0][TBW_MOKUROKU_HEADER.SAKUSEI_USER_ID.ToString()] = UserInfo.GetInstance().UserId;
                            MokurokuHeader.Rows[0][COLUMNS_HEADER.SAKUSEI_USER_NAME.ToString()] = Txt_SakuseiUser.Text = UserInfo.GetInstance().UserName;
                            MokurokuHeader.Rows[0][TBW_MOKUROKU_HEADER.SAKUSEI_DATE.ToString()] = DateTime.Now.ToString("yyyy/MM/dd HH:mm:ss");
                            MokurokuHeader.Rows[0][COLUMNS_HEADER.SAKUSEI_DATE_DISP.ToString()] = Txt_SakuseiYmd.Text = DateTime.Now.ToString("yyyy/MM/dd");

                            // Hiding the button stops the same screen from being numbered twice.
                            Btn_Saiban.Visible = false;

                            // ファイル画像添付コントロールを編集可能に
                            ucUploadAddedFiles.DispEditable(true);

                            // Attachments are unlocked only now, because before numbering there
                            // was no record id to attach files to.
                            ucUploadAddedFiles.SetRecordId();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                await DmsSendException.doAsync(ex, UserInfo.GetInstance().UserId, this.Name);
            }
        }
    }
}
